/*
 * Shows a mad-mode race result and hands off to the reward or rank screens. ShowUI takes a
 * GoldenResult_info, looks up the level, plays the finish sound and 0.1 seconds later fills the
 * title, score and rank labels per rule subtype, storing fun_type and fun_val for the later reward
 * lookup. Clicks are accepted 0.2 seconds after that; a click gathers purchase, honour and
 * configured rewards and shows the reward screen, or sends a transfer request when there are none.
 * The enter-scene reply, outside a relogin, hides this screen, starts level 1000 and opens the
 * rank screen for the same mode.
 */
using UnityEngine;
using System.Collections.Generic;
using zenvodor.app.scene;

public class UIResultMad : UIBase {
    public UILabel m_title_label;
    public UILabel m_tip_label;
    public UILabel m_distance_label;
    public UILabel m_rank_label;

    GoldenResult_info m_Info = null;
    LevelDataInfo m_CurrentLevelInfo;
    List<List<RewardElemInfo>> m_rewardList = null;

    private bool canClickNext = false;

    /// <summary>
    /// Mode number 1 to 4 set per subtype (Race, Drift, Shoot, Pursue), and the score it was
    /// reached with; both select the instance reward on click.
    /// </summary>
    uint fun_type = 0;
    uint fun_val = 0;

    void Awake() {
        canClickNext = false;
        m_distance_label.text = string.Empty;
        m_tip_label.text = Localization.Get("RACE_RESULT_52");
    }

    // Use this for initialization
    void Start() {
        // Does nothing until m_Info is set; if ShowUI has already run, the labels are filled here
        // as well as by ShowUI's delayed call.
        OnCallbackShowMainAniOver();
    }

    protected virtual void OnEnable() {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    protected virtual void OnDisable() {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    object OnHandleEnterScene(object pSender) {
        LogManager.Log("OnHandleEnterScene1:" + pSender);
        // While a relogin is in progress the reply is ignored, so this screen stays up.
        if (NetReLoginFlow.Singleton().GetIsRelogin()) {
            return null;
        }
        LogManager.Log("OnHandleEnterScene2:" + pSender);
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
        DataLevelSendInfo vDataSendInfo = new DataLevelSendInfo();
        vDataSendInfo.ID = 1000;
        vDataSendInfo.MainType = 13;
        vDataSendInfo.SubType = 0;
        vDataSendInfo.MapPrefab = "Scene_0_1";
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, vDataSendInfo);
        ShowUIInfo vShowInfo = new ShowUIInfo();
        vShowInfo.UIName = "UICrazyMenRankInterface";
        // Turns mode 1 to 4 into a 0-based index 0 to 3 for the rank screen.
        vShowInfo.pSender = (int)fun_type - 1;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vShowInfo);
        return null;
    }

    public override void ShowUI(object pSender) {
        base.ShowUI(pSender);
        m_Info = pSender as GoldenResult_info;

        // A missing payload or resultInfo returns before the level lookup and the delayed label
        // update are scheduled.
        if (m_Info == null) {
            Debug.LogError("m_Info == null, pSender:" + pSender);
            return;
        }

        if (m_Info.resultInfo == null) {
            Debug.LogError("m_Info.resultInfo == null, pSender:" + pSender);
            return;
        }

        m_CurrentLevelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(m_Info.resultInfo.m_ID);
        SoundManager.Singleton().m_SoundEffect.Play("FinishGame");
        Invoke("OnCallbackShowMainAniOver", 0.1f);
    }

    public void OnCallbackShowMainAniOver() {
        if (m_Info == null) {
            return;
        }

        // Default text kept when the subtype matches no case below; title, reward table and
        // fun_type then stay as they were.
        m_distance_label.text = "0";

        // Each mad subtype picks its title, shown value, reward table and fun_type/fun_val;
        // Mad_Pursue sets no reward table, so m_rewardList keeps its earlier value, null on a
        // fresh screen.
        switch ((JalvoLiaRuleType)m_Info.resultInfo.m_SubType) {
            case JalvoLiaRuleType.Mad_Race:
                m_title_label.text = Localization.Get("RACE_RESULT_31");
                m_distance_label.text = (int)(m_Info.carPlayerInfo.mCurrentMoveDistance) + Localization.Get("RACE_RESULT_4");
                m_rewardList = DataConfigGame.Singleton().getRaceRewardList(DataConfigGame.m_MadTimeRaceBuyRewardStr);
                fun_type = 1;
                fun_val = (uint)m_Info.carPlayerInfo.mCurrentMoveDistance;

                break;
            case JalvoLiaRuleType.Mad_Drift:
                m_title_label.text = Localization.Get("RACE_RESULT_32");
                m_distance_label.text = (int)(m_Info.carPlayerInfo.mCurrentDriftDistance) + Localization.Get("RACE_RESULT_4");
                m_rewardList = DataConfigGame.Singleton().getRaceRewardList(DataConfigGame.m_MadDriftRaceBuyRewardStr);
                fun_type = 2;
                fun_val = (uint)m_Info.carPlayerInfo.mCurrentDriftDistance;

                break;
            case JalvoLiaRuleType.Mad_Shoot:
                m_title_label.text = Localization.Get("RACE_RESULT_33");

                // Weighs the three counters by 1, 2 and 3: counts of 4, 2 and 1 give 4 + 4 + 3 =
                // 11.
                int score = ((int)m_Info.carPlayerInfo.mCurrentNo2Times_1) * 1 + ((int)m_Info.carPlayerInfo.mCurrentNo2Times_2) * 2 + ((int)m_Info.carPlayerInfo.mCurrentNo2Times_3) * 3;

                m_distance_label.text = score + Localization.Get("RACE_RESULT_34");
                m_rewardList = DataConfigGame.Singleton().getRaceRewardList(DataConfigGame.m_MadTimeRaceBuyRewardStr);

                fun_type = 3;
                fun_val = (uint)score;

                break;
            case JalvoLiaRuleType.Mad_Pursue:
                m_title_label.text = Localization.Get("RACE_RESULT_35");
                m_distance_label.text = (int)(m_Info.carPlayerInfo.mCurrentMoveTime) + Localization.Get("RACE_RESULT_27");

                fun_type = 4;
                fun_val = (uint)m_Info.carPlayerInfo.mCurrentMoveTime;

                break;
            default:
                break;
        }

        // Rank 0 shows a fixed text; otherwise XX in the localized string is replaced by the rank,
        // so rank 3 puts 3 in place of XX.
        if (m_Info.m_repResult.madManResult.rank==0) {
            m_rank_label.text = Localization.Get("RACE_RESULT_45");
        }
        else {
            m_rank_label.text = Localization.Get("RACE_RESULT_5").Replace("XX", m_Info.m_repResult.madManResult.rank.ToString());
        }
        // Clicks stay blocked for 0.2 seconds after the labels are filled.
        Invoke("setCanClickNext", 0.2f);
        UpdateRank();
    }

    /// <summary>
    /// Writes the player's score into the level's rank info, creating it if absent; the value
    /// follows the same subtype choice as the label, except Shoot uses GetNo2Score instead of the
    /// weighted sum above.
    /// </summary>
    void UpdateRank() {
        uint userID = DataUserManager.Singleton().GetUserInfo().ID;
        if (m_Info.resultInfo.rankInfo == null) {
            m_Info.resultInfo.rankInfo = new LevelRankInfo();
        }
        float score = 0;
        switch ((JalvoLiaRuleType)m_Info.resultInfo.m_SubType) {
            case JalvoLiaRuleType.Mad_Race:
                score = m_Info.carPlayerInfo.mCurrentMoveDistance;
                break;
            case JalvoLiaRuleType.Mad_Drift:
                score = m_Info.carPlayerInfo.mCurrentDriftDistance;
                break;
            case JalvoLiaRuleType.Mad_Shoot:
                score = m_Info.carPlayerInfo.GetNo2Score();
                break;
            case JalvoLiaRuleType.Mad_Pursue:
                score = m_Info.carPlayerInfo.mCurrentMoveTime;
                break;
            default:
                break;
        }
        m_Info.resultInfo.rankInfo.UpdateRankWithValue(userID, m_Info.carPlayerInfo.mParameter.m_Info.TypeId, DataUserManager.Singleton().GetUserInfo().pvp_score, DataUserManager.Singleton().GetUserInfo().UserName, (uint)DataUserManager.Singleton().GetUserInfo().pic_id, score,
             GameSceneManager.Singleton().mCurrentLevel.MainType, (JalvoLiaRuleType)GameSceneManager.Singleton().mCurrentLevel.m_SubType,0);
    }

    void setCanClickNext() {
        canClickNext = true;
    }

    public void OnClickMaskBg() {
        if (!canClickNext) {
            return;
        }

        if (m_Info == null || m_Info.m_repResult == null) {
            return;
        }
        SoundManager.Singleton().m_SoundEffect.Play("Button_Normal");

        List<RewardElemInfo> vRewards = new List<RewardElemInfo>();
        if (m_rewardList != null) {
            // More than one successful purchase takes the second reward tier, exactly one the
            // first, zero none; three purchases still give index 1.
            if (m_Info.carPlayerInfo.mBuySuccessTimeCount > 1) {
                vRewards.AddRange(m_rewardList[1]);
            }
            else if (m_Info.carPlayerInfo.mBuySuccessTimeCount > 0) {
                vRewards.AddRange(m_rewardList[0]);
            }
        }

        // Honour gained is added as an ATTR reward with id 57.
        if (m_Info.m_repResult.madManResult.add_honour > 0) {
            RewardElemInfo vElem = new RewardElemInfo();
            vElem.type = RewardType.ATTR;
            vElem.id = 57;
            vElem.value = (uint)m_Info.m_repResult.madManResult.add_honour;
            vRewards.Add(vElem);
        }

        // Looks up the configured reward by main type, subtype and the fun_type/fun_val pair
        // stored when the labels were filled.
        InstanceRewardConfigInfo ConfigInfo = DataConfigInstanceReward.Singleton().getRewardInfo(m_Info.resultInfo.m_MainType, m_Info.resultInfo.m_SubType, fun_type, fun_val);
        if (ConfigInfo != null) {
            vRewards.AddRange(ConfigInfo.rewards);
        }
        vRewards = ResultClassicHelper.dealList(vRewards);

        // With nothing to show, the reward screen is skipped and a transfer request is sent
        // instead.
        if (vRewards == null || vRewards.Count < 1) {

            zenvodor.protocol.c2ss.ReqTransfer vProtocal = new zenvodor.protocol.c2ss.ReqTransfer();

            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, vProtocal);
            return;
        }

        UIResultRewardInfo tempInfo = new UIResultRewardInfo();
        tempInfo.m_rewardInfoList = vRewards;

        tempInfo.m_isMadMan = true;
        // Same 0-based mode index as the rank screen gets.
        tempInfo.madIndex = (int)fun_type - 1;

        tempInfo.m_RaceType = m_Info.resultInfo.m_MainType;
        ShowUIInfo vShowInfo = new ShowUIInfo();
        vShowInfo.UIName = "UIResultCareerReward";
        vShowInfo.pSender = tempInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vShowInfo);
    }
}
