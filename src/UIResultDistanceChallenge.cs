/*
 * Shows a distance challenge result: the run distance, the level's maximum distance and a status
 * text chosen by the reply's score, then gathers rewards on a mask click. ShowUI stores the
 * GoldenResult_info and plays a sound. Start clears the labels, hides m_btn and fills them through
 * OnCallbackShowMainAniOver, which reads m_Info directly, so ShowUI must have stored data before
 * Start runs. That method also loads the reward tiers and opens the click gate 0.2 s later. A mask
 * click collects the level-index rewards when the score is above zero, plus a tier chosen by the
 * purchase count. It runs the list through ResultClassicHelper.dealList, then either sends a
 * ReqTransfer or opens UIResultCareerReward.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using UnityEngine;

public class UIResultDistanceChallenge : UIBase
{
    public UILabel m_title_label;

    public UILabel m_distanceLabel_1;

    public UILabel m_distanceLabel_2;

    public UILabel m_tip_label;

    public UILabel m_statusLabel;

    public GameObject m_btn;

    public UILabel m_btn_label;

    private GoldenResult_info m_Info;

    private LevelDataInfo m_CurrentLevelInfo;

    /// <summary>
    /// Reward tiers from the game config: index 0 applies to one successful purchase, index 1 to
    /// two or more.
    /// </summary>
    private List<List<RewardElemInfo>> m_rewardList;

    private bool canClickNext;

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
        // During a relogin the reply is ignored and this screen stays up.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
            return null;
        LogManager.Log("OnHandleEnterScene2:" + pSender);
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
        DataLevelSendInfo infoMainMenu = new DataLevelSendInfo();
        infoMainMenu.ID = 1000;
        infoMainMenu.MainType = (uint)GameModeType.GAME_MODEL_TYPE_HOME;
        infoMainMenu.SubType = 0;
        infoMainMenu.MapPrefab = "Scene_0_1";
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, infoMainMenu);
        // Unlike the car challenge screens, the follow-up interface is shown by event after the
        // level init instead of being queued.
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIDistanceChallengeInterface");
        return null;
    }

    void Start()
    {
        m_title_label.text = string.Empty;
        m_distanceLabel_1.text = string.Empty;
        m_distanceLabel_2.text = string.Empty;
        m_statusLabel.text = string.Empty;
        canClickNext = false;
        m_tip_label.text = Localization.Get("RACE_RESULT_52");
        m_btn.SetActive(false);
        m_btn_label.text = Localization.Get("RACE_RESULT_1");
        OnCallbackShowMainAniOver();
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
    }

    public void OnCallbackShowMainAniOver()
    {
        m_title_label.text = Localization.Get("RACE_RESULT_30");
        // Both distances are truncated by the cast to long; for example, 987.6 shows as 987.
        m_distanceLabel_1.text = (long)m_Info.carPlayerInfo.mCurrentMoveDistance + Localization.Get("RACE_RESULT_4");
        m_distanceLabel_2.text = (long)m_Info.resultInfo.m_MaxDistance + Localization.Get("RACE_RESULT_4");

        // A score of 0 picks RACE_RESULT_24 and any other value RACE_RESULT_22, while
        // OnClickMaskBg adds level rewards only for a score above 0.
        if (m_Info.m_repResult.score == 0)
        {
            m_statusLabel.text = Localization.Get("RACE_RESULT_24");
        }
        else
        {
            m_statusLabel.text = Localization.Get("RACE_RESULT_22");
        }

        // Reloaded from the config string every time the labels are filled.
        m_rewardList = DataConfigGame.Singleton().getRaceRewardList(DataConfigGame.m_ChallengeN2ORaceBuyRewardStr);

        Invoke("setCanClickNext", 0.2f);
    }

    private void setCanClickNext()
    {
        canClickNext = true;
    }

    public void OnClickGetRewardBtn()
    {
        if (!canClickNext)
        {
            return;
        }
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

        List<RewardElemInfo> tempList = new List<RewardElemInfo>();
        RewardElemInfo rewardInfo;

        // Looked up again here from the result ID rather than taken from m_CurrentLevelInfo.
        LevelDataInfo tLevelDataInfo = DataConfigLevel.Singleton().GetLevelInfoByID(m_Info.resultInfo.m_ID);
        if (m_Info.m_repResult.score > 0)
        {
            // The config is looked up with the next index, so an m_LevelIndex of 2 asks for entry
            // 3, though the log prints 2. Each entry adds only its first reward type, value and
            // ID.
            List<InstanceRewardConfigInfo> blockRewardConfigInfoList = DataConfigInstanceReward.Singleton().GetRewardConfigInfo((uint)tLevelDataInfo.MainType, (uint)(m_Info.resultInfo.m_LevelIndex + 1));
            LogManager.Log("mainType:" + tLevelDataInfo.MainType + "   index:" + m_Info.resultInfo.m_LevelIndex);
            for( int i = 0 ; i < blockRewardConfigInfoList.Count ; i++ )
            {
                InstanceRewardConfigInfo  blockReward = blockRewardConfigInfoList[i];
                rewardInfo = new RewardElemInfo();
                rewardInfo.type = AwardHandle.GetRewardType(blockReward.RewardType[0]);
                rewardInfo.value = blockReward.RewardValue[0];
                rewardInfo.id = blockReward.RewardID[0];
                tempList.Add(rewardInfo);
            }

        }
        if (m_rewardList != null )
        {

            // A purchase count of 0 adds no tier, 1 adds tier 0, and 2 or more add tier 1, which
            // then must exist in the list.
            if (m_Info.carPlayerInfo.mBuySuccessTimeCount > 1)
            {
                tempList.AddRange(m_rewardList[1]);
            }
            else if (m_Info.carPlayerInfo.mBuySuccessTimeCount > 0)
            {
                tempList.AddRange(m_rewardList[0]);
            }
        }

        // When dealList leaves nothing, the screen transfers directly instead of opening the
        // reward screen.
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
        // Only the reward list, race type and distance flag are passed to the reward screen.
        info.m_distanceChallenge = true;
        mShowUiInfo.pSender = info;
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, mShowUiInfo);
    }
}
