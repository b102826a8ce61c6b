/*
 * Panel listing upgrade buffs for one car. ShowUI stores the sender as the car parameters and
 * calls fillInfo, which finds the lowest level among the car's main units and hands it to one
 * BuffInfoItem per buff config entry. Close and submit both just log and send a hide event for
 * this panel.
 */
using UnityEngine;

public class UIUpdateBuffPane : UIBase {

    public UILabel m_titleLabel;
    public UILabel m_Label_left;
    public UILabel m_Label_right;
    public BuffInfoItem[] m_itemList;
    public UILabel m_btnLabel;

    public GameCarParameter m_carInfo;
    // Use this for initialization
    void Start () {
        m_titleLabel.text = Localization.Get("PART_54");
        m_Label_left.text = Localization.Get("PART_55");
        m_Label_right.text = Localization.Get("PART_56");
        m_btnLabel.text = Localization.Get("UITIP_SUBMIT");
    }

    void Update() {

    }

    public void OnCloseBtnClicked() {
        LogManager.Log("关闭");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIUpdateBuffPane");
    }

    public void OnSubmitBtnClicked() {
        LogManager.Log("确定");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIUpdateBuffPane");
    }

    private void fillInfo() {
        int highLv = getLowLv();

        for (int i = 0; i < DataConfigUpdateBuff.Singleton().GetConfigCount(); i++) {
            UpdateBuffConfigInfo l_info = DataConfigUpdateBuff.Singleton().getConfigInfo(i);
            // Item slots are matched to config entries by index, so m_itemList needs at least
            // GetConfigCount() elements.
            BuffInfoItem item = m_itemList[i];
            item.setConfigInfo(l_info, (uint)highLv);
        }
    }

    private int getLowLv() {
        // Starts at 100, so with no configured main unit the result is 100; units at levels 4 and
        // 7 give 4.
        int lowLv = 100;
        DataConfigMainUnitInfo l_mainUnitInfo;
        foreach (DataUnitInfo l_data in m_carInfo.m_Data.m_MainUnit.Values) {
            l_mainUnitInfo = DataConfigMainUnit.Singleton().getMainUnitConfigInfo(l_data.m_ID);
            if (l_mainUnitInfo != null) {
                lowLv = lowLv > (int)l_mainUnitInfo.Level ? (int)l_mainUnitInfo.Level : lowLv;
            }
        }
        return lowLv;
    }

    public override void ShowUI(object pSender) {
        base.ShowUI(pSender);
        m_carInfo = pSender as GameCarParameter;
        // fillInfo reads m_carInfo, so it must be assigned first.
        fillInfo();
    }

    public override void HideUI(string Name) {
        base.HideUI(Name);
    }
}
