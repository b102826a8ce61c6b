/*
 * Drives the classic race result screen. ShowUI stores the ClassicResult_info and plays the finish
 * sound, and Start then calls OnCallbackShowMainAniOver, which returns early until that info is
 * set. The callback picks the title, the measured value, a reward table and the fun_type/fun_val
 * pair from the race sub-type, slides the score up and arms the click gate after 0.2 seconds.
 * OnClickMaskBg then gathers the rewards, merges them by id and opens either the reward screen or
 * the rank animation.
 */
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;

public class UIResultClassicNew : UIBase {
	public UILabel m_title_label;
	public UILabel m_tip_label;
	public UILabel m_distance_label;
	public UILabel m_score_title;
	public UILabel m_score_label;
	
	private ClassicResult_info m_Info = null;
	private LevelDataInfo m_CurrentLevelInfo = null;

	/// <summary>
	/// Two reward tiers from the game config; it stays null for Pursue and for unknown sub-types,
	/// so no tier rewards are given then.
	/// </summary>
	private List<List<RewardElemInfo>> m_rewardList;

	private bool canClickNext = false;

    /// <summary>
    /// fun_type is 1 to 4 for None, Drift, No2 and Pursue, and fun_val is the value shown for that
    /// mode; both go to DataConfigInstanceReward.getRewardInfo and stay 0 for an unknown sub-type.
    /// </summary>
    private uint fun_type = 0;
    private uint fun_val = 0;


	void Awake()
	{
		canClickNext = false;
		
		m_distance_label.text = string.Empty;
		m_tip_label.text = Localization.Get("RACE_RESULT_52");
		m_score_label.text = "0";
	}
	
	// Use this for initialization
	void Start()
	{
		OnCallbackShowMainAniOver();
	}
	
	public override void ShowUI(object pSender)
	{
		base.ShowUI (pSender);
		
		m_Info = pSender as ClassicResult_info;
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
		if (m_Info == null)
		{
			return;
		}

		m_distance_label.text = "0";

		JalvoLiaRuleType typeID = (JalvoLiaRuleType)m_Info.resultInfo.m_SubType;
		string disStr;
		switch (typeID)
		{
			case JalvoLiaRuleType.None:
				m_title_label.text = Localization.Get("RACE_RESULT_31");
				m_distance_label.text = (long)m_Info.carPlayerInfo.mCurrentMoveDistance + Localization.Get("RACE_RESULT_4");
			m_rewardList = DataConfigGame.Singleton().getRaceRewardList(DataConfigGame.m_TimeRaceBuyRewardStr);
            fun_type = 1;
            // The cast drops the fraction, so 152.9 counts as 152.
            fun_val = (uint)m_Info.carPlayerInfo.mCurrentMoveDistance;
			disStr = string.Empty + (long)m_Info.carPlayerInfo.mCurrentMoveDistance;
			break;
			case JalvoLiaRuleType.Drift:
				m_title_label.text = Localization.Get("RACE_RESULT_32");
				m_distance_label.text = (long)m_Info.carPlayerInfo.mCurrentDriftDistance + Localization.Get("RACE_RESULT_4");
            m_rewardList = DataConfigGame.Singleton().getRaceRewardList(DataConfigGame.m_DriftRaceBuyRewardStr);
            fun_type = 2;
            fun_val = (uint)m_Info.carPlayerInfo.mCurrentDriftDistance;
			disStr = string.Empty + (long)m_Info.carPlayerInfo.mCurrentDriftDistance;
			break;
			case JalvoLiaRuleType.No2:
				m_title_label.text = Localization.Get("RACE_RESULT_33");
				// Boosts are weighted by level: 2 level-1, 1 level-2 and 1 level-3 give 2 + 2 + 3
				// = 7.
				int n2Times = (int)m_Info.carPlayerInfo.mCurrentNo2Times_1 * 1 + (int)m_Info.carPlayerInfo.mCurrentNo2Times_2 * 2 + (int)m_Info.carPlayerInfo.mCurrentNo2Times_3 * 3;
				m_distance_label.text = n2Times + Localization.Get("RACE_RESULT_34");
			m_rewardList = DataConfigGame.Singleton().getRaceRewardList(DataConfigGame.m_N2ORaceBuyRewardStr);
            fun_type = 3;
            fun_val = (uint)n2Times;
			disStr = string.Empty + (long)n2Times;
			break;
			case JalvoLiaRuleType.Pursue:
				m_title_label.text = Localization.Get("RACE_RESULT_35");
				m_distance_label.text = (long)m_Info.carPlayerInfo.mCurrentMoveTime + Localization.Get("RACE_RESULT_27");
            fun_type = 4;
            fun_val = (uint)m_Info.carPlayerInfo.mCurrentMoveTime;
			disStr = string.Empty + (long)m_Info.carPlayerInfo.mCurrentMoveTime;
			break;
			default:
				disStr = string.Empty;
			break;
		}
		// The server integral is divided by 10 before display, so 1234 shows as 123.
		m_score_label.SlideToByDuration(0L, (long)(m_Info.m_repResult.integral/10), 0.2f);
		// Clicks are accepted only once the 0.2 second score slide has finished.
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
		if (m_Info == null || m_Info.m_repResult == null)
		{
			return;
		}

        SoundManager.Singleton().m_SoundEffect.Play("Button_Normal");

        List<RewardElemInfo> rewardList = new List<RewardElemInfo>();
        
        if (m_rewardList != null)
        {
            // A finish score index above 1 grants tier 1, exactly 1 grants tier 0, and anything
            // lower grants nothing; the cast requires the current level to be a GameSceneMainGame.
            if (((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).GetFinishScoreIndex() > 1)
            {
                rewardList.AddRange(m_rewardList[1]);
            }
            else if (((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).GetFinishScoreIndex() > 0)
            {
                rewardList.AddRange(m_rewardList[0]);
            }
        }

        // Extra rewards come from the instance reward config, keyed by main type, sub type and the
        // mode value recorded in the callback.
        InstanceRewardConfigInfo extConfigRewardInfo = DataConfigInstanceReward.Singleton().getRewardInfo(m_Info.resultInfo.m_MainType, m_Info.resultInfo.m_SubType, fun_type, fun_val);


        if (extConfigRewardInfo != null)
        {
            rewardList.AddRange(extConfigRewardInfo.rewards);
        }

        //合计
        rewardList = ResultClassicHelper.dealList(rewardList);

		UIResultRankAnimationInfo rankAnimationInfo = new UIResultRankAnimationInfo();
		if (m_Info.resultInfo.rankInfo == null) 
		{
			rankAnimationInfo.m_NewList = null;
			rankAnimationInfo.m_OldIndex = 0;
		}
		else 
		{
			uint myID = DataUserManager.Singleton().GetUserInfo().ID;
			rankAnimationInfo.m_NewList = m_Info.resultInfo.rankInfo.m_RankDataList;
			// A negative old rank means the player was not on the board; otherwise the server's
			// 1-based rank becomes a 0-based index, so rank 3 gives index 2.
			if (m_Info.m_old_rank < 0) 
			{
				rankAnimationInfo.m_OldIndex = 0;
				rankAnimationInfo.m_CanNotFind = true;
			}
			else 
			{
				rankAnimationInfo.m_OldIndex = m_Info.m_old_rank - 1;//服务器给的是名次
			}
			
			rankAnimationInfo.m_NewList = m_Info.resultInfo.rankInfo.m_RankDataList;
		}
		rankAnimationInfo.m_GameMainType = (JalvoLiaMainType)m_Info.resultInfo.m_MainType;
		rankAnimationInfo.integral = (uint)(m_Info.m_repResult.integral/10);
		
		ShowUIInfo sui = new ShowUIInfo();
		// With rewards, the rank animation travels inside the reward screen's payload; with none,
		// the rank animation screen opens directly.
		if (rewardList.Count > 0)
		{
			sui.UIName = "UIResultCareerReward";
			UIResultRewardInfo rri = new UIResultRewardInfo();
			rri.m_rewardInfoList = rewardList;
			rri.m_RaceType = m_Info.resultInfo.m_MainType;
			rri.m_RankInfo = rankAnimationInfo;
			sui.pSender = rri;
		}
		else 
		{
			sui.UIName = "UIResultRankAnimation_B";
			sui.pSender = rankAnimationInfo;
		}
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, sui);
	}
}
