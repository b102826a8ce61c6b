/*
 * Shows the result screen for an owner's distance race. ShowUI stores the GoldenResult_info, looks
 * up the level and sends the player's rank request, and Start then fills the labels.
 * OnCallbackShowMainAniOver builds the rank animation data through initRankInfo, compares this
 * run's distance with the best score held in the rank list, and after 0.2 seconds sets
 * canClickNext so that OnClickMaskBg may act. A mask click gathers the rewards and either opens
 * the reward screen or sends a transfer request. Replies for the self rank and for scene entry
 * arrive through handlers registered in OnEnable.
 */
using System.Collections.Generic;
using UnityEngine;
using zenvodor.protocol;
using System;
using static zenvodor.protocol.c2ss;
using zenvodor.app.scene;

/// <summary>
/// 车主赛结果
/// </summary>
public class UIResultOwner : UIBase {

	#region UIComponent
	public UILabel m_title_label;
    public UILabel m_distanceLabel_1;
    public UILabel m_distanceLabel_2;
    public UILabel m_tip_label;
	public UILabel m_statusLabel;
	public GameObject m_btn;
    public UILabel m_btn_label;
	#endregion UIComponent

    /// <summary>
    /// Set by ShowUI. Start and OnHandleEnterScene read it without a null check, so ShowUI must run
    /// before Start.
    /// </summary>
    GoldenResult_info m_Info;
    LevelDataInfo m_CurrentLevelInfo;
    List<List<RewardElemInfo>> m_rewardList; //得到依次的相信天数和奖励信息
	/// <summary>
	/// Stays false until setCanClickNext runs 0.2 seconds after the labels are filled; both click
	/// handlers return early while it is false.
	/// </summary>
	bool canClickNext = false;
	
	/// <summary>
	/// Built by initRankInfo and handed to the reward screen in OnClickMaskBg, where its m_NewList
	/// is replaced by the refreshed rank list when one is held.
	/// </summary>
	UIResultRankAnimationInfo rankInfo;

    int new_rank;
    /// <summary>
    /// Best distance taken from the rank list; initRankInfo loads it before
    /// OnCallbackShowMainAniOver compares it with this run.
    /// </summary>
    float best_dis = 0.0f;
	void Awake()
	{
        m_title_label.text = string.Empty;
        m_distanceLabel_1.text = Localization.Get("RACE_RESULT_2");
        m_distanceLabel_2.text = string.Empty;
		m_statusLabel.text = string.Empty;
		canClickNext = false;
		m_btn.SetActive (false);
        m_tip_label.text = Localization.Get("RACE_RESULT_52");
        m_btn_label.text = Localization.Get("RACE_RESULT_1");
	}

	// Use this for initialization
	void Start ()
	{
		// Runs the fill step as soon as the component starts, so m_Info must already be set by
		// ShowUI.
		OnCallbackShowMainAniOver ();
	}

	public override void ShowUI (object pSender)
	{
		base.ShowUI (pSender);
		
		m_Info = pSender as GoldenResult_info;
		if(m_Info == null)
		{
			Debug.LogError ("m_Info == null, pSender:" + pSender);
			return;
		}
		
		if(m_Info.resultInfo == null)
		{
			Debug.LogError ("m_Info.resultInfo == null, pSender:" + pSender);
			return;
		}
		
		m_CurrentLevelInfo = DataConfigLevel.Singleton ().GetLevelInfoByID (m_Info.resultInfo.m_ID);

        reqRankInfo();
		SoundManager.Singleton().m_SoundEffect.Play("FinishGame",-1);
    }

    private void reqRankInfo()
    {
        ReqCarMasterRanking reqMsg = new ReqCarMasterRanking();
        reqMsg.char_id = DataUserManager.Singleton().GetUserInfo().ID;
        // race_id is the car ID minus 1001, narrowed to a byte; for example, car 1003 gives 2.
        reqMsg.race_id = (byte)(m_Info.carPlayerInfo.mParameter.m_Data.m_CarID - 1001);

        reqMsg.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_MASTER_SELF_RANK, reqMsg);
        // The car's ranking after the race (the one held is older than RefreshTime), handed on to
        // the rank animation.
        DataUserManager.Singleton().GetUserInstance().GetRankInfo(m_Info.carPlayerInfo.mParameter.m_Data.m_CarID, CompetitionType.eCAR_MASTER_COMPETITION, true);
    }

    /// <summary>
    /// 显示完主界面的动画，开始刷新数据
    /// </summary>
    public void OnCallbackShowMainAniOver()
    {
		// Must run first, because initRankInfo sets best_dis from the player's stored score and
		// the comparison below depends on it.
		initRankInfo ();
		// A tie counts as a new record: with a best of 120.5 and a current distance of 120.5,
		// RACE_RECORD_BREAK is chosen. When the player has no rank entry, best_dis stays 0, so any
		// distance counts as a record.
		if(m_Info.carPlayerInfo.mCurrentMoveDistance >= best_dis)
		{
            m_title_label.text = Localization.Get("RACE_RECORD_BREAK");
		}
        else
		{
            m_title_label.text = Localization.Get("RACE_RECORD_KEEP");
		}
		
        // Keeps the larger of the two values, then rounds it to two decimals through decimal
        // before showing it; for example, 130.456 becomes 130.46.
        best_dis = best_dis > m_Info.carPlayerInfo.mCurrentMoveDistance ? best_dis : m_Info.carPlayerInfo.mCurrentMoveDistance;
        best_dis = (float)decimal.Round((decimal)(best_dis), 2);
        m_distanceLabel_2.text = Localization.Get("RACE_DRIVE_DISTANCE") +" " + best_dis + Localization.Get("RACE_RESULT_4");
		m_statusLabel.text = string.Empty;
        m_rewardList =  DataConfigGame.Singleton().getRaceRewardList(DataConfigGame.m_ChallengeN2ORaceBuyRewardStr);
		// Invoke calls setCanClickNext by name after 0.2 seconds, so clicks made while the screen
		// settles are ignored.
		Invoke ("setCanClickNext", 0.2f);
	}

	/// <summary>
	/// 设置mask可以点击
	/// </summary>
	private void setCanClickNext(){
		canClickNext = true;
	}
	
  
    /// <summary>
    /// 点击领取按钮
    /// </summary>
	public void OnClickGetRewardBtn()
	{
		if(!canClickNext)
		{
			return;
		}
		
	}

	/// <summary>
	/// 创建大奖赛ANI的判断数据
	/// </summary>
	private void initRankInfo(){
        // Leaves rankInfo unset when there is no server result; OnClickMaskBg makes the same check
        // before it uses rankInfo.
        if (m_Info == null || m_Info.m_repResult == null)
        {
            return;
        }

        rankInfo = new UIResultRankAnimationInfo();

        LevelRankInfo rank = m_Info.resultInfo.rankInfo;
        // A new empty LevelRankInfo is used so the lookups below still run, against an empty list.
        if (rank == null)
        {
            LogManager.Log("大奖赛 排行榜为空");
            rank = new LevelRankInfo();
        }
        uint char_id = DataUserManager.Singleton().GetUserInfo().ID;
        // m_OldIndex records the player's position before this race is applied.
        rankInfo.m_OldIndex = rank.GetPosWithID(char_id, out rankInfo.m_CanNotFind);

        float time = m_Info.carPlayerInfo.mCurrentMoveDistance;
        bool isBreak = false;

        rankInfo.m_NewList = rank.m_RankDataList;

        bool can_not_find;
        new_rank = rank.GetPosWithID(char_id, out can_not_find);
        RankItemInfo self = rank.RankItemInfoByPlayerID(char_id);
        if (self != null)
        {
            // The stored score becomes the best distance used for the record check.
            best_dis = self.score;
                 
        }

        if (rankInfo.m_RaceInfo == null)
        {
            rankInfo.m_RaceInfo = new RaceInfo();
        }

        rankInfo.m_CarId = m_Info.carPlayerInfo.mParameter.mCarID;
        rankInfo.m_RaceInfo.param = m_Info.resultInfo.m_LevelIndex;
        rankInfo.m_RaceInfo.carQuality = m_Info.resultInfo.m_Level;

        rankInfo.m_RaceInfo.competitionType = CompetitionType.eCAR_MASTER_COMPETITION;

        // selectedCarIDs takes the car's type ID, while m_CarId above uses mParameter.mCarID.
        rankInfo.m_RaceInfo.selectedCarIDs.Add(m_Info.carPlayerInfo.mParameter.m_Info.TypeId);

	}

    /// <summary>
	/// 问候MASK结束后的各种跳转
	/// </summary>
	public void OnClickMaskBg()
	{
		if(!canClickNext)
		{
			return;
		}
        if (m_Info == null || m_Info.m_repResult == null)
        {
            return;
        }

        List<RewardElemInfo> rewardinfo = new List<RewardElemInfo>();

		RewardElemInfo elem;


        LevelDataInfo levelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(m_Info.resultInfo.m_ID);
        // Stage rewards are added only when the server reports a score above zero. The config is
        // looked up by the level's main type and the one-based stage index, which is m_LevelIndex
        // plus 1.
        if (m_Info.m_repResult.score > 0)
        {
			List<InstanceRewardConfigInfo>  instancelist = DataConfigInstanceReward.Singleton().GetRewardConfigInfo((uint)levelInfo.MainType ,(uint)(m_Info.resultInfo.m_LevelIndex+1));
			LogManager.Log ("mainType:"+levelInfo.MainType+"   index:"+m_Info.resultInfo.m_LevelIndex);
			for(int i =0;i<instancelist.Count;i++)
			{
				InstanceRewardConfigInfo tempinfo = instancelist[i];
				elem = new RewardElemInfo ();
				// Only the first entry of each reward array in a config row is used.
				elem.type = AwardHandle.GetRewardType(tempinfo.RewardType[0]);
				elem.value = tempinfo.RewardValue [0];
				elem.id = tempinfo.RewardID[0];
				rewardinfo.Add (elem);
			}
        }
        // Gold collected during the run is added as an ATTR reward with id 4.
        if (m_Info.carPlayerInfo.mCurrentGold > 0)
        {
			elem =  new RewardElemInfo();
			elem.type = RewardType.ATTR;
			elem.value = (uint)m_Info.carPlayerInfo.mCurrentGold;
			elem.id = 4;
			rewardinfo.Add (elem);
        }

        // The list returned by dealList is the one checked and sent below.
        rewardinfo = ResultClassicHelper.dealList(rewardinfo);

		ShowUIInfo showUI = new ShowUIInfo();
        // With no rewards, no reward screen opens; a transfer request is sent to the server
        // instead.
        if (rewardinfo == null || rewardinfo.Count < 1)
        {
            ReqTransfer req = new ReqTransfer();
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);
            return;
        }
        showUI.UIName = "UIResultCareerReward";
		UIResultRewardInfo sendInfo = new UIResultRewardInfo();
		sendInfo.m_rewardInfoList = rewardinfo;
        sendInfo.m_isCarOwner = true;
        sendInfo.m_CarId = m_Info.carPlayerInfo.mParameter.m_Data.m_CarID;
		sendInfo.m_RaceType = m_Info.resultInfo.m_MainType;
		// Reads the rank info now held for this car, after the request made in reqRankInfo, and
		// uses its list for the animation when one exists.
		LevelRankInfo after = DataUserManager.Singleton().GetUserInstance().GetRankInfo(sendInfo.m_CarId, CompetitionType.eCAR_MASTER_COMPETITION);
		if (after != null)
		{
			rankInfo.m_NewList = after.m_RankDataList;
		}
		sendInfo.m_RankInfo = rankInfo;
	    showUI.pSender = sendInfo;
		SendEvent (GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUI);
	}
	/// <summary>
	/// Handlers are added on enable and removed on disable, so a hidden screen does not react to
	/// these replies.
	/// </summary>
	protected virtual void OnEnable()
	{
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SELF_RANKING, OnHandleRankInfo);
	}

	protected virtual void OnDisable()
	{
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SELF_RANKING, OnHandleRankInfo);
	}

    object OnHandleRankInfo(object pSender)
    {
        zenvodor.protocol.ss2c.RepSelfRank info = pSender as zenvodor.protocol.ss2c.RepSelfRank;
        // The reply's rank replaces the distance caption set in Awake.
        m_distanceLabel_1.text = string.Format(Localization.Get("UIResultOwner_1"), info.rank);
		return null;
	}
	object OnHandleEnterScene(object pSender)
	{
        LogManager.Log("OnHandleEnterScene1:" + pSender);
        // During relogin the scene entry reply is ignored and this screen stays open.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }
        LogManager.Log("OnHandleEnterScene2:" + pSender);
        // Hides this screen by its GameObject name, then loads the level and opens the start
        // screen for the same car ID.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);


		DataLevelSendInfo info = new DataLevelSendInfo();

        info.ID = 1000;
        info.MainType = 13;
        info.SubType =  0;

        info.MapPrefab = "Scene_0_1";
        
		SendEvent (GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, info);

        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.UIName = "UIOwnersRacingStartInterface";
        showInfo.pSender = m_Info.carPlayerInfo.mParameter.m_Data.m_CarID;

        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
		return null;
	}
}
