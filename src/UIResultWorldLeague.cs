/*
 * Shows the result of a world league race. ShowUI stores the GoldenResult_info, and Start fills
 * the screen. The player's place is found in the server's rank list. Depending on how many world
 * league races have been run, either the classification pane with up to three placings or the
 * score pane with points and progress is shown. After 0.2 seconds the clicks become active.
 * OnClickGetRewardBtn then gathers the placing reward, builds the rank animation data, and either
 * opens the reward screen, opens the new grade screen or sends a transfer request.
 */
using System.Collections.Generic;
using UnityEngine;
using zenvodor.protocol;
using System;
using static zenvodor.protocol.c2ss;
using zenvodor.app.scene;

public class UIResultWorldLeague : UIBase {
	
	#region UIComponent
	public UILabel m_time_label;
    public GameObject m_icon;
    public UILabel m_rank_label;
    public GameObject m_btn;
    public UILabel m_btn_label;
	public GameObject m_preRacePane;
    public UILabel m_label_1;
	public UILabel m_label_2;
    public UILabel m_label_3;
    public GameObject m_circleObj_1;
    public GameObject m_circleObj_2;
    public GameObject m_circleObj_3;
	public GameObject m_raceAttPane;
	public UILabel m_curScoreLabel;
	public UILabel m_scoreLabel;
    public UILabel m_rankLabel;
    public GameObject m_upObj;
    public GameObject m_downObj;
    public UIProgressBar m_bar;
	#endregion UIComponent
	
	GoldenResult_info m_Info;
	LevelDataInfo m_CurrentLevelInfo;
	bool canClickNext = false;
    /// <summary>
    /// Hides both result panes, the arrows and the button; OnCallbackShowMainAniOver later shows
    /// the matching pane and the button.
    /// </summary>
    void Awake()
    {
        canClickNext = false;
        m_upObj.SetActive(false);
        m_downObj.SetActive(false);
        m_preRacePane.SetActive(false);
        m_raceAttPane.SetActive(false);
        m_rankLabel.gameObject.SetActive(false);
        m_upObj.SetActive(false);
        m_downObj.SetActive(false);
        m_btn.SetActive(false);
        m_btn_label.text = Localization.Get("RACE_RESULT_1");
        m_rankLabel.text = Localization.Get("RACE_RESULT_2");        
    }
    /// <summary>
    /// The player's 1-based place from getSelfRank, or 0 when not found; it is used, minus one, as
    /// an index into the score and reward lists.
    /// </summary>
    private int _rank = 0;
	// Use this for initialization
	void Start ()
	{
        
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
		SoundManager.Singleton().m_SoundEffect.Play("FinishGame",-1);   
	}
    
    private void reqRankInfo()
    {
        ReqWorldLeagueSelfRanking reqMsg = new ReqWorldLeagueSelfRanking();
        reqMsg.char_idx = DataUserManager.Singleton().GetUserInfo().ID;
        reqMsg.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_WORLD_LEAGUE_SELF_RANKING, reqMsg);
    }
    int getSelfRank()
    {
        // Only the first four entries of rank_list are searched, so it must have at least four. A
        // match at index i gives place i+1, so index 2 gives 3, and no match gives 0.
        for (int i = 0; i < 4; i++)
        {
            if (DataUserManager.Singleton().GetUserInfo().ID == m_Info.m_repResult.worldResult.rank_list[i]) {
                return i+1;
            }
        }
        return 0;
    }
    /// <summary>
    /// 显示完主界面的动画，开始刷新数据
    /// </summary>
    public void OnCallbackShowMainAniOver()
    {
        uint rank = (uint)m_Info.carPlayerInfo.mCurrentMoveTime;
        _rank = getSelfRank();
        m_rank_label.text = Localization.Get("RACE_RESULT_5").Replace("XX", _rank.ToString());
        // The move time is rounded to three decimals through decimal; for example, 62.34567 shows
        // as 62.346.
        m_time_label.text = Localization.Get("RACE_RESULT_36") + " " + ((float)decimal.Round((decimal)(m_Info.carPlayerInfo.mCurrentMoveTime),3)).ToString()+Localization.Get("RACE_RESULT_27");

        DataUserInfo info = DataUserManager.Singleton().GetUserInfo();
        //世界赛分级赛战斗力
        WorldMatchCfg cfg = DataConfigWorldMatch.Singleton().GetCfgInfo(m_Info.resultInfo.m_ID);
        // Races up to and including WorldMatchClassifyTimes use the classification pane; later
        // races use the score pane.
        if (m_Info.resultInfo.m_WorldLeagueTimes <= DataConfigGame.WorldMatchClassifyTimes)
        {
            //分级赛
            m_preRacePane.SetActive(true);
            m_raceAttPane.SetActive(false);

            // A placing of 0 is shown as 4 once m_WorldLeagueTimes has reached that slot's race
            // number; otherwise the slot is left blank and its circle is grayed. For a race count
            // of 2 and placings {1, 0, 0}, the labels read 1, 4 and blank.
            int team_1 = m_Info.m_repResult.worldResult.rank[0];
            if (m_Info.resultInfo.m_WorldLeagueTimes>=1 && team_1==0) {
                team_1 = 4;
            }
            m_label_1.text =""+team_1;
            
            if (m_Info.m_repResult.worldResult.rank[1] == 0)
            {
                if (m_Info.resultInfo.m_WorldLeagueTimes >= 2)
                {
                    m_label_2.text = "4";
                }
                else
                {
                    m_label_2.text = string.Empty;
                    m_circleObj_2.GetComponent<UISprite>().SetIsGray(true);
                }
            }
            else
            {
                m_label_2.text = "" + m_Info.m_repResult.worldResult.rank[1];
            }

            if (m_Info.m_repResult.worldResult.rank[2] == 0)
            {
                if (m_Info.resultInfo.m_WorldLeagueTimes >= 3)
                {
                    m_label_3.text = "4";
                }
                else {
                    m_label_3.text = string.Empty;
                    m_circleObj_3.GetComponent<UISprite>().SetIsGray(true);
                }

            }
            else
            {
                m_label_3.text = "" + m_Info.m_repResult.worldResult.rank[2];
            }
            // Copies the three classification placings into the user's data; classifyRankInfo.rank
            // must hold at least three entries.
            for (int i = 0; i < 3; i++)
            {
                info.classifyRankInfo.rank[i] = m_Info.m_repResult.worldResult.rank[i];
            }
        }
        else
        {
            m_preRacePane.SetActive(false);
            m_raceAttPane.SetActive(true);
           
            // MatchScoreList is indexed by place minus one, so _rank must be at least 1 here;
            // place 2 reads entry 1.
            m_curScoreLabel.text = Localization.Get("RACE_RESULT_48") +" "+ cfg.MatchScoreList[_rank - 1];
            m_scoreLabel.text = Localization.Get("RACE_RESULT_49")+" "+info.world_integral;
            // Progress is the user's world integral divided by the config's end score; for
            // example, 300 over 1200 gives 0.25.
            m_bar.value =  (float)info.world_integral / (float)cfg.EndScore;
        }
         
		Invoke ("setCanClickNext", 0.2f);
        // The button is shown at once, but its handler waits for canClickNext.
        m_btn.SetActive(true);
	}
	
	/// <summary>
	/// 设置mask可以点击
	/// </summary>
	private void setCanClickNext(){
		canClickNext = true;
	}

    /// <summary>
    /// 领取按钮
    /// </summary>
	public void OnClickGetRewardBtn()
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

        // This config is looked up by the user's displayed grade, not by the level ID used in
        // OnCallbackShowMainAniOver.
        WorldMatchCfg cfg = DataConfigWorldMatch.Singleton().GetCfgInfoBySubType(DataUserManager.Singleton().GetUserInfo().world_grade_show);
        // Placing rewards are given only after the third race, and only when the config holds
        // exactly four reward lists, one per place; place 1 takes list 0.
        if (cfg != null && cfg.machRewardList.Count == 4 && m_Info.resultInfo.m_WorldLeagueTimes>3)
        {
            rewardinfo.AddRange(cfg.machRewardList[_rank - 1]);
        }


        rewardinfo = ResultClassicHelper.dealList(rewardinfo);
        //rankInfo
        UIResultRankAnimationInfo info = new UIResultRankAnimationInfo();
        LevelRankInfo rank = m_Info.resultInfo.rankInfo;
        if (rank == null)
        {
            LogManager.Log("大奖赛 排行榜为空");
            rank = new LevelRankInfo();
        }
        
        uint char_id = DataUserManager.Singleton().GetUserInfo().ID; 
        
        // Takes the player's old position from the stored rank list, and that same list becomes
        // m_NewList unchanged.
        info.m_OldIndex = rank.GetPosWithID(char_id, out info.m_CanNotFind);
        float time = m_Info.carPlayerInfo.mCurrentMoveTime;
        bool isBreak = false;
        
        info.m_NewList = rank.m_RankDataList;

        if (info.m_RaceInfo == null)
        {
            info.m_RaceInfo = new RaceInfo();
        }
        info.m_RaceInfo.param = m_Info.resultInfo.m_LevelIndex;
        info.m_RaceInfo.carQuality = m_Info.resultInfo.m_Level;
        info.m_RaceInfo.competitionType = CompetitionType.eWORLD_COMPETITION;
        info.m_RaceInfo.selectedCarIDs.Add(m_Info.carPlayerInfo.mParameter.m_Info.TypeId);
		ShowUIInfo showUI = new ShowUIInfo();
        // With no rewards, the new grade screen opens in two cases: the grade differs from the
        // recorded one after the third race, or this is exactly the third race. Otherwise a
        // transfer request is sent. With a race count of 3, the grade screen always opens.
        if (rewardinfo == null || rewardinfo.Count < 1)
        {
            //判断是否有升级奖励
            if ((DataUserManager.Singleton().GetUserInstance().worldLeagueGradeRecord != DataUserManager.Singleton().GetUserInfo().world_grade && m_Info.resultInfo.m_WorldLeagueTimes>3) || m_Info.resultInfo.m_WorldLeagueTimes == 3)
            {
                showUI.UIName = "UIGetNewGrade";
                showUI.pSender = m_Info.resultInfo.m_WorldLeagueTimes;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUI);//世界赛分级奖励界面
            }
            else
            {
                ReqTransfer req = new ReqTransfer();
                SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);//世界赛发 协议回城
            }
          return;
        }
		showUI.UIName = "UIResultCareerReward";
		UIResultRewardInfo sendInfo = new UIResultRewardInfo();
		sendInfo.m_rewardInfoList = rewardinfo;
        sendInfo.m_RaceType = m_Info.resultInfo.m_MainType;
        sendInfo.m_lvIndex = m_Info.resultInfo.m_LevelIndex;
        sendInfo.m_CarId = m_Info.carPlayerInfo.mParameter.m_Data.m_CarID;
		sendInfo.m_WorldLeagueTimes = m_Info.resultInfo.m_WorldLeagueTimes;
		sendInfo.m_RankInfo = info;
	    showUI.pSender = sendInfo;
		SendEvent (GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUI);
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
	}

    protected virtual void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        RegistEvent(GameEvent.WebEvent.KMSGIDX_REP_WORLD_LEAGUE_SELF_RANK, OnHandleRankInfo);
    }


    protected virtual void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        UnRegistEvent(GameEvent.WebEvent.KMSGIDX_REP_WORLD_LEAGUE_SELF_RANK, OnHandleRankInfo);
    }
    object OnHandleRankInfo(object pSender)
    {
        zenvodor.protocol.ss2c.RepWorldLeagueSelfRank info = pSender as zenvodor.protocol.ss2c.RepWorldLeagueSelfRank;
        // Rank 0 shows the unranked text and hides both arrows.
        if (info.rank == 0)
        {
            m_rankLabel.text = Localization.Get("RACE_RESULT_45");
            m_upObj.SetActive(false);
            m_downObj.SetActive(false);
        }
        else
        {
            m_rankLabel.text = Localization.Get("RACE_RESULT_50") + " " + info.rank;
            // A rank number larger than the stored self rank shows the down arrow; an equal or
            // smaller one shows the up arrow. A stored 10 and a new 12 shows the down arrow.
            if (info.rank > DataUserManager.Singleton().GetUserInstance().m_worldLeagueSelfRank)
            {
                m_upObj.SetActive(false);
                m_downObj.SetActive(true);
            }
            else
            {
                m_upObj.SetActive(true);
                m_downObj.SetActive(false);
            }
        }
        return null;
    }
    object OnHandleEnterScene(object pSender)
    {
        LogManager.Log("OnHandleEnterScene1:" + pSender);
        // During relogin the reply is ignored and this screen stays open.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }
        LogManager.Log("OnHandleEnterScene2:" + pSender);
        // Hides this screen, loads the level with the same fixed values as the owner result
        // screen, and opens UIWorldMatch with no sender.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);

        DataLevelSendInfo info = new DataLevelSendInfo();

        info.ID = 1000;
        info.MainType = 13;
        info.SubType = 0;

        info.MapPrefab = "Scene_0_1";

        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, info);

        ShowUIInfo showInfo = new ShowUIInfo();
        RaceInfo raceInfo = new RaceInfo();
        showInfo.UIName = "UIWorldMatch";
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        return null;
    }
}
