/*
 * Fleet upgrade window that shows the fleet's current level, member and management caps, map
 * count, upkeep and reward from FleetMyData, next to the same figures for the next level from
 * DataConfigFleetLv, plus the funds needed. The upgrade button only sends the request. The screen
 * redraws when the fleet data update event arrives and closes itself when the fleet free event
 * arrives.
 */
using UnityEngine;

public class UIFleet2Upgrade : UIBase 
{
    public UILabel m_title;
    public UILabel m_cur_txt_1;
    public UILabel m_cur_txt_2;
    public UILabel m_cur_txt_3;
    public UILabel m_cur_txt_4;
    public UILabel m_cur_txt_5;
    public UILabel m_next_txt_1;
    public UILabel m_next_txt_2;
    public UILabel m_next_txt_3;
    public UILabel m_next_txt_4;
    public UILabel m_next_txt_5;

    public UILabel m_txt_1;

    public UILabel m_cur_lv;
    public UILabel m_cur_person;
    public UILabel m_cur_manage;
    public UILabel m_cur_copy;
    public UILabel m_cur_maintainCost;
    public UILabel m_cur_reward;

    public UILabel m_next_lv;
    public UILabel m_next_person;
    public UILabel m_next_manage;
    public UILabel m_next_copy;
    public UILabel m_next_maintainCost;
    public UILabel m_next_reward;

    public UILabel m_needFunds;

    public UIButton m_btnUpgrade;

    // Use this for initialization
    void Start()
    {
        // Static labels are set once here; only the values written by ShowInfo change afterwards.
        m_title.text = Localization.Get("FLEET_UPGRADE_1");
        m_txt_1.text = Localization.Get("FLEET_UPGRADE_2");

        m_cur_txt_1.text = Localization.Get("FLEET_UPGRADE_3");
        m_cur_txt_2.text = Localization.Get("FLEET_UPGRADE_4");
        m_cur_txt_3.text = Localization.Get("FLEET_UPGRADE_5");
        m_cur_txt_4.text = Localization.Get("FLEET_UPGRADE_6");
        m_cur_txt_5.text = Localization.Get("FLEET_UPGRADE_9");

        m_next_txt_1.text = Localization.Get("FLEET_UPGRADE_3");
        m_next_txt_2.text = Localization.Get("FLEET_UPGRADE_4");
        m_next_txt_3.text = Localization.Get("FLEET_UPGRADE_5");
        m_next_txt_4.text = Localization.Get("FLEET_UPGRADE_6");
        m_next_txt_5.text = Localization.Get("FLEET_UPGRADE_9");

        m_btnUpgrade.GetComponentInChildren<UILabel>().text = Localization.Get("FLEET_UPGRADE_7");
        
        ShowInfo();
    }

    void OnEnable()
    {
        // Both events are registered only while the window is enabled and removed in OnDisable.
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE, OnUpdateFleet);
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_FREE, OnFreeFleet);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE, OnUpdateFleet);
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_FREE, OnFreeFleet);
    }

    private void ShowInfo()
    {
        FleetMyData data = FleetMyData.Instance();
        m_cur_lv.text = "LV" + data.lv;
        m_cur_person.text = data.maxPerson.ToString();
        m_cur_manage.text = data.maxManageNum.ToString();
        m_cur_copy.text = data.copyNum.ToString();
        m_cur_maintainCost.text = data.maintainCost.ToString() + Localization.Get("FLEET_UPGRADE_8");
        m_cur_reward.text = data.copyReward.ToString();

        m_needFunds.text = data.upgradeCost.ToString();

        // The next level is looked up as lv + 1; no entry, as past the last configured level,
        // blanks the next-level labels in the else branch.
        FleetLvConfigInfo info = DataConfigFleetLv.Singleton().GetConfigInfo(data.lv + 1);
        if (info != null)
        {
            m_next_lv.text = "LV" + info.lv;
            m_next_person.text = info.person.ToString();
            // Config fields map by position: Board_Num fills the manage label, Map_Num the copy
            // label, Keep_Value the upkeep label with the same suffix as the current side.
            m_next_manage.text = info.Board_Num.ToString();
            m_next_copy.text = info.Map_Num.ToString();
            m_next_maintainCost.text = info.Keep_Value.ToString() + Localization.Get("FLEET_UPGRADE_8");
			m_next_reward.text = info.CopyReward.ToString ();
        }
        else
        {
            m_next_lv.text = string.Empty;
            m_next_person.text = string.Empty;
            m_next_manage.text = string.Empty;
            m_next_copy.text = string.Empty;
            m_next_maintainCost.text = string.Empty;
        }
    }

    public void OnClickExit()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
    }

    public void OnClickUpgrade()
    {
        LogManager.Log("click -> OnClickUpgrade");
        // Only sends the request; nothing here changes the screen, which waits for
        // EVENT_FLEET_DATA_UPDATE to call ShowInfo.
        FleetDataManager.Instance.ReqUpgradeFleet(true);
    }

    private object OnUpdateFleet(object pSender)
    {
        ShowInfo();
        return null;
    }

    private object OnFreeFleet(object pSender)
    {
        // When the fleet free event arrives, the window hides itself by its GameObject name.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
        return null;
    }
}
