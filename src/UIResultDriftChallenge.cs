/*
 * Shows the result of a drift challenge, then leads to a reward screen or back to the drift
 * challenge interface. ShowUI stores the race result and plays the finish sound; Start clears the
 * labels and fills them at once, so m_Info must already be set by then, since the fill does not
 * check it for null. The fill also loads the purchase reward tiers and unlocks clicks 0.2 s later.
 * A background tap gathers level and purchase rewards and either opens the shared reward screen or
 * requests a transfer, whose scene-enter reply, heard only while enabled, hides this screen and
 * loads home.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using UnityEngine;

/// <summary>
/// Result screen for a drift challenge: shows drift distance against the best, then collects the
/// level and purchase rewards.
/// </summary>
public class UIResultDriftChallenge : UIBase
{
    public UILabel m_title_label;

    public UILabel m_distanceLabel_1;

    public UILabel m_distanceLabel_2;

    public UILabel m_tip_label;

    public UILabel m_statusLabel;

    public GameObject m_btn;

    public UILabel m_btn_label;

    /// <summary>
    /// Purchase reward tiers, filled when the labels are filled; OnClickMaskBg adds none of them
    /// while this is null.
    /// </summary>
    private List<List<RewardElemInfo>> m_rewardList;

    private GoldenResult_info m_Info;

    private LevelDataInfo m_CurrentLevelInfo;

    /// <summary>
    /// Gates OnClickMaskBg; false from Start until the delayed setCanClickNext call runs.
    /// </summary>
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
        // A scene-enter reply that arrives while a relogin is in progress is ignored, and this
        // screen stays as it is.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
            return null;
        LogManager.Log("OnHandleEnterScene2:" + pSender);
        // Hides this screen by its GameObject name before the home level is requested.
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
        DataLevelSendInfo infoMainMenu = new DataLevelSendInfo();
        infoMainMenu.ID = 1000;
        infoMainMenu.MainType = (uint)GameModeType.GAME_MODEL_TYPE_HOME;
        infoMainMenu.SubType = 0;
        infoMainMenu.MapPrefab = "Scene_0_1";
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, infoMainMenu);
        // Goes back to the drift challenge interface once the home level is set up.
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIDriftChallengeInterface");
        return null;
    }

    void Start()
    {
        m_title_label.text = string.Empty;
        m_distanceLabel_1.text = string.Empty;
        m_distanceLabel_2.text = string.Empty;
        m_statusLabel.text = string.Empty;
        // Only the call that OnCallbackShowMainAniOver schedules sets this back to true.
        canClickNext = false;
        // The get-reward button stays hidden; rewards are collected by tapping the background
        // instead.
        m_btn.SetActive(false);
        m_tip_label.text = Localization.Get("RACE_RESULT_52");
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
        // Stored here, but OnClickMaskBg looks the level up again by the same id into
        // tLevelDataInfo.
        m_CurrentLevelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(m_Info.resultInfo.m_ID);
        SoundManager.Singleton().m_SoundEffect.Play("FinishGame");
    }

    public void OnCallbackShowMainAniOver()
    {
        m_title_label.text = Localization.Get("RACE_RESULT_30");
        // Shows drift distance, cut to a whole number by the long cast, e.g. 123.9 shows as 123.
        m_distanceLabel_1.text = (long)m_Info.carPlayerInfo.mCurrentDriftDistance + Localization.Get("RACE_RESULT_4");
        // The best distance is cut to a whole number the same way.
        m_distanceLabel_2.text = (long)m_Info.resultInfo.m_MaxDistance + Localization.Get("RACE_RESULT_4");
        // Score 0 shows RACE_RESULT_24 and any other score RACE_RESULT_22, while level rewards
        // below need score > 0, so the two texts track different tests.
        if (m_Info.m_repResult.score == 0)
        {
            m_statusLabel.text = Localization.Get("RACE_RESULT_24");
        }
        else
        {
            m_statusLabel.text = Localization.Get("RACE_RESULT_22");
        }

        // Same reward tier layout as the distance challenge, read from the drift config string.
        m_rewardList = DataConfigGame.Singleton().getRaceRewardList(DataConfigGame.m_ChallengeDriftRaceBuyRewardStr);

        Invoke("setCanClickNext", 0.2f);
    }

    private void setCanClickNext()
    {
        canClickNext = true;

    }

    /// <summary>
    /// Empty handler; the button stays hidden from Start.
    /// </summary>
    public void OnClickGetRewardBtn()
    {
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

        // Used only when score is above 0, for the level's main type.
        LevelDataInfo tLevelDataInfo = DataConfigLevel.Singleton().GetLevelInfoByID(m_Info.resultInfo.m_ID);
        if (m_Info.m_repResult.score > 0)
        {
            // The config is keyed by level main type and 1-based index; failed runs (score 0) get
            // no level rewards.
            List<InstanceRewardConfigInfo> blockRewardConfigInfoList = DataConfigInstanceReward.Singleton().GetRewardConfigInfo((uint)tLevelDataInfo.MainType, (uint)(m_Info.resultInfo.m_LevelIndex + 1));
            LogManager.Log("mainType:" + tLevelDataInfo.MainType + "   index:" + m_Info.resultInfo.m_LevelIndex);
            for (int i = 0; i < blockRewardConfigInfoList.Count; i++)
            {
                InstanceRewardConfigInfo blockReward = blockRewardConfigInfoList[i];
                // A new object for each config entry, so every list item keeps its own values.
                rewardInfo = new RewardElemInfo();
                rewardInfo.type = AwardHandle.GetRewardType(blockReward.RewardType[0]);
                rewardInfo.value = blockReward.RewardValue[0];
                rewardInfo.id = blockReward.RewardID[0];
                tempList.Add(rewardInfo);
            }

        }
        if (m_rewardList != null)
        {

            // Two or more purchases give only tier 1; one purchase gives tier 0; none adds
            // nothing.
            if (m_Info.carPlayerInfo.mBuySuccessTimeCount > 1)
            {
                // Needs at least two tiers in m_rewardList; with only one, index 1 throws.
                tempList.AddRange(m_rewardList[1]);
            }
            else if (m_Info.carPlayerInfo.mBuySuccessTimeCount > 0)
            {
                tempList.AddRange(m_rewardList[0]);
            }
        }

        // If nothing remains after processing, the screen transfers back with no reward screen.
        tempList = ResultClassicHelper.dealList(tempList);

        // Whatever dealList returns decides the path, so an empty result never opens the reward
        // screen.
        if (tempList.Count < 1)
        {
            ReqTransfer reqTransfer = new ReqTransfer();
            // This screen stays open until the scene-enter reply arrives and OnHandleEnterScene
            // hides it.
            this.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, reqTransfer);
            return;
        }
        ShowUIInfo mShowUiInfo = new ShowUIInfo();
        mShowUiInfo.UIName = "UIResultCareerReward";
        UIResultRewardInfo info = new UIResultRewardInfo();
        info.m_rewardInfoList = tempList;
        info.m_RaceType = m_Info.resultInfo.m_MainType;
        // Only the drift flag, race type and list are passed, with no server result or pass id, so
        // the reward screen gets less here than from the car team result.
        info.m_driftChallenge = true;
        mShowUiInfo.pSender = info;
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, mShowUiInfo);
    }
}
