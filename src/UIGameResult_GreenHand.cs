/*
 * Shows the beginner result screen for level 2000001: Start looks up the level, fills five items
 * with a one-star sprite and the level's star rule texts, after one second plays each item's show
 * animation, and after one more second enables the background click that opens the new-car screen
 * for car config 1001 and stops background music.
 */
using UnityEngine;

public class UIGameResult_GreenHand : UIBase {
    public UIResultCareerItem[] m_itemList;

    public UISprite m_cupSp;

    public UILabel m_tip_label;

    bool m_needShowNext;

    LevelDataInfo m_CurrentLevelInfo;

    int itemInfoCount = 5;

    // Use this for initialization
    void Start() {
        m_needShowNext = false;
        uint vLevelId = 2000001;
        m_tip_label.text = Localization.Get("RACE_RESULT_52");
        if (vLevelId != 0) {
            m_CurrentLevelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(vLevelId);
            initItems();
        }
    }

    void initItems() {
        // m_itemList needs at least five items and StarsRule at least five entries, or indexing
        // fails.
        itemInfoCount = 5;
        UIResultCareerItem vTempInfo;
        for (int i = 0; i < itemInfoCount; i++) {
            vTempInfo = m_itemList[i];
            vTempInfo.SetStarSprite(1);
            vTempInfo.m_tf.text = m_CurrentLevelInfo.StarsRule[i];
        }

        Invoke("OnCallbackShowMainAniOver",1f);
    }

    public override void ShowUI(object pSender) {
        base.ShowUI(pSender);
        SoundManager.Singleton().m_SoundEffect.Play("FinishGame");
    }

    public override void HideUI(string Name) {
        base.HideUI(Name);
    }

    public void OnCallbackShowMainAniOver() {
        {
            UIResultCareerItem vTempInfo;
            for (int i = 0; i < itemInfoCount; i++) {
                vTempInfo = m_itemList[i];
                // Item i starts after 0.2 * i seconds, so the fifth item (i = 4) starts 0.8
                // seconds in.
                vTempInfo.showView((float)(0.2 * i));
            }
        }

        Invoke("setCanClick", 1f);
    }

    void setCanClick() {
        m_needShowNext = true;
    }

    public void OnClickMaskBg() {
        LogManager.Log("点击了界面");
        // Clicks before setCanClick has run, about two seconds after initItems, are ignored.
        if (!m_needShowNext) {
            return;
        }

        ShowUIInfo tempInfo = new ShowUIInfo();
        tempInfo.UIName = "UIGetNewCarInterface_GreenHand";
        tempInfo.pSender = DataConfigCar.Singleton().getCarConfigInfo(1001);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, tempInfo);

        SoundManager.Singleton().m_SoundBackground.Stop();
    }
}
