/*
 * Shows a car team challenge result: the run time, a title and rank line chosen by result_val and,
 * on a win, a tip with a time derived from the reply's score. ShowUI stores the GoldenResult_info,
 * looks up the level config and schedules the label fill 0.1 s later. Start also calls the fill,
 * which does nothing while m_Info is null. Once the 0.2 s gate opens, a mask click builds the win
 * reward from the level config and runs it through ResultClassicHelper.dealList. It then either
 * sends a ReqTransfer when nothing is left or opens UIResultCareerReward. The enter-scene reply,
 * outside a relogin, returns home with the team racing interface queued.
 */
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using ProtoBuf;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIResultCarTeamChallenge : UIBase
{
    public UILabel m_title_label;

    public UILabel m_tip_label;

    public UILabel m_distance_label;

    public UILabel m_rank_label;

    public UILabel m_Result_Tip_label;

    private GoldenResult_info m_Info;

    /// <summary>
    /// Read by OnClickMaskBg for the reward, so ShowUI's lookup must have run before a mask click.
    /// </summary>
    private LevelDataInfo m_CurrentLevelInfo;

    private bool canClickNext;
    void Awake()
    {
        canClickNext = false;
        m_tip_label.text = Localization.Get("RACE_RESULT_52");
        m_distance_label.text = string.Empty;
        // Cleared here and set only on a win, so for other results the tip stays empty.
        m_Result_Tip_label.text = string.Empty;
    }

    void Start()
    {
        OnCallbackShowMainAniOver();
    }

    protected virtual void OnEnable()
    {
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    protected virtual void OnDisable()
    {
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    private object OnHandleEnterScene(object pSender)
    {
        LogManager.Log("OnHandleEnterScene1:" + pSender);
        if (NetReLoginFlow.Singleton().GetIsRelogin())
            return null;
        LogManager.Log("OnHandleEnterScene2:" + pSender);
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
        ShowUIInfo mShowUiInfo = new ShowUIInfo();
        // No pSender is attached, so the queued interface receives no result data.
        mShowUiInfo.UIName = "UICarTeamChallengeRacingInterface";

        DataLevelSendInfo infoMainMenu = new DataLevelSendInfo();
        infoMainMenu.ID = 1000;
        infoMainMenu.MainType = (uint)GameModeType.GAME_MODEL_TYPE_HOME;
        infoMainMenu.SubType = 0;
        infoMainMenu.MapPrefab = "Scene_0_1";
        infoMainMenu.mCacheShowUIInfo.Add(mShowUiInfo);
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, infoMainMenu);
        return null;
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        m_Info = pSender as GoldenResult_info;
        if (m_Info == null)
        {
            Debug.LogError("m_Info == null, pSender:" + pSender);
            return;
        }
        if (m_Info.resultInfo == null)
        {
            Debug.LogError("m_Info.resultInfo == null, pSender:" + pSender);
            return;
        }
        m_CurrentLevelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(m_Info.resultInfo.m_ID);
        SoundManager.Singleton().m_SoundEffect.Play("FinishGame");
        Invoke("OnCallbackShowMainAniOver", 0.1f);
    }

    public void OnCallbackShowMainAniOver()
    {
        if (m_Info == null)
        {
            return;
        }
        m_distance_label.text = (float)decimal.Round((decimal)m_Info.carPlayerInfo.mCurrentMoveTime, 3) + Localization.Get("TXT_20");

        // A result_val outside 0 to 3 leaves the title and rank text as they were.
        if (m_Info.m_repResult.carTeamChallengeResult.result_val == 0) // 0:成功, 1:失败, 2:我方堵车了, 3:犯规
        {
            m_title_label.text = Localization.Get("RACE_RESULT_24");
            m_rank_label.text = Localization.Get("RACE_RESULT_25");
            // The tip time is (268435455 - score) / 1000 rounded to three places; a score of
            // 268422789 gives 12666, shown as 12.666.
            m_Result_Tip_label.text = Localization.Get("RACE_RESULT_26") + "  " + (float)Math.Round((float)(268435455 - m_Info.m_repResult.carTeamChallengeResult.score) / 1000f , 3) + Localization.Get("RACE_RESULT_27");
        }
        else if (m_Info.m_repResult.carTeamChallengeResult.result_val == 1)
        {
            m_title_label.text = Localization.Get("RACE_RESULT_22");
            m_rank_label.text = Localization.Get("RACE_RESULT_23");
        }
        else if (m_Info.m_repResult.carTeamChallengeResult.result_val == 2)
        {
            m_title_label.text = Localization.Get("RACE_RESULT_22");
            m_rank_label.text = Localization.Get("RACE_RESULT_28");
        }
        else if (m_Info.m_repResult.carTeamChallengeResult.result_val == 3)
        {
            m_title_label.text = Localization.Get("RACE_RESULT_22");
            m_rank_label.text = Localization.Get("RACE_RESULT_29");
        }

        Invoke("setCanClickNext", 0.2f);
    }

    private void setCanClickNext()
    {

        canClickNext = true;

    }

    public void OnClickMaskBg()
    {
        if (!canClickNext)
        {
            return;
        }
        if (m_Info == null)
        {
            return;
        }
        if (m_Info.m_repResult == null)
        {
            return;
        }

        SoundManager.Singleton().m_SoundEffect.Play("Button_Normal");

        List<RewardElemInfo> tempList = new List<RewardElemInfo>();
        RewardElemInfo rewardInfo = new RewardElemInfo();
        // Only the first entries of the level's RewardResource_Value and RewardResource_Type are
        // used, so each must hold at least one element.
        rewardInfo.type = AwardHandle.GetRewardType(m_CurrentLevelInfo.Reward_Type);
        rewardInfo.value = m_CurrentLevelInfo.RewardResource_Value[0];
        rewardInfo.id = m_CurrentLevelInfo.RewardResource_Type[0];

        // The level's reward is a won challenge's (the slot list's "won challenge gets").
        if (m_Info.m_repResult.carTeamChallengeResult.result_val == 0)
        {
            tempList.Add(rewardInfo);
        }

        // The list returned by dealList replaces tempList, and only its count decides between a
        // transfer and the reward screen.
        tempList = ResultClassicHelper.dealList(tempList);

        if (tempList.Count < 1)
        {
            ReqTransfer reqTransfer = new ReqTransfer();
            this.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, reqTransfer);
            return;
        }
        
        ShowUIInfo mShowUiInfo = new ShowUIInfo();
        mShowUiInfo.UIName = "UIResultCareerReward";
        UIResultRewardInfo info = new UIResultRewardInfo();
        info.m_rewardInfoList = tempList;
        info.m_RaceType = m_Info.resultInfo.m_MainType;
        // Besides the rewards, the reward screen gets the race type, the team flag, the full reply
        // and the level ID.
        info.m_isCarTeamChallenge = true;
        info.resultInfo = m_Info.m_repResult;
        info.m_PassID = m_Info.resultInfo.m_ID;
        mShowUiInfo.pSender = info;
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, mShowUiInfo);
    }
}
