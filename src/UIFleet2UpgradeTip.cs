/*
 * Prompt showing the fleet level and management cap, with an upgrade button that closes the prompt
 * and opens the "UIFleetUpgrade" window. It also hides itself when the fleet free event arrives.
 */
using UnityEngine;

public class UIFleet2UpgradeTip : UIBase
{
    public UILabel m_title;

    public UILabel m_txt_lv;
    public UILabel m_txt_manage;
    public UILabel m_txt_1;

    public UIButton m_btnUpgrade;

    // Use this for initialization
    void Start()
    {
        m_title.text = Localization.Get("FLEET_UPGRADE_TIP_1");
        m_txt_1.text = Localization.Get("FLEET_UPGRADE_TIP_6");

        m_btnUpgrade.GetComponentInChildren<UILabel>().text = Localization.Get("FLEET_UPGRADE_TIP_7");

        ShowInfo();
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_FREE, OnFreeFleet);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_FREE, OnFreeFleet);
    }

    private void ShowInfo()
    {
        // Each number sits between localized text pieces and is wrapped in NGUI color markup,
        // where a bracketed hex color starts the color and [-] ends it.
        m_txt_lv.text = Localization.Get("FLEET_UPGRADE_TIP_2") + "[50bdff]" + FleetMyData.Instance().lv + "[-]" + Localization.Get("FLEET_UPGRADE_TIP_3");
        m_txt_manage.text = Localization.Get("FLEET_UPGRADE_TIP_4") + "[feff04]" + FleetMyData.Instance().maxManageNum + "[-]" + Localization.Get("FLEET_UPGRADE_TIP_5");
    }

    public void OnClickExit()
    {
        LogManager.Log("click -> OnClickExit");

        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
    }

    public void OnClickUpgrade()
    {
        LogManager.Log("click -> OnClickUpgrade");
        // Hides itself first, then asks for the upgrade window by name.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleetUpgrade");
    }

    private object OnFreeFleet(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
        return null;
    }
}
