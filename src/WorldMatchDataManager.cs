/*
 * Keeps the world league leaderboards for the current and the last period plus the player's own
 * entry in each, filled from paged server responses, and reacts to the league activity opening or
 * closing. OnEnable registers the two network handlers and OnDisable removes them;
 * SetIsInit(false) resets all lists and own entries. Each response page is appended with ranks
 * taken from list position, and when the final page arrives the own entry is filled, TOP_LIST is
 * sent and a flag makes the next response for that period clear its list first. It also checks
 * whether the player may enter the league or claim a grade award, reading claimed grades as bits
 * of the user's grade_award_flag.
 */
using UnityEngine;
using System.Collections.Generic;
using zenvodor.protocol;
using static zenvodor.protocol.rl2c;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.rank;
using zenvodor.app.activity;

public class WorldMatchDataManager: DataUserBase
{	
    /// <summary>
    /// Set once a period's final page arrives, so the next response for that period starts a fresh
    /// list instead of appending to the finished one.
    /// </summary>
    private bool isClearTopList = false;
    private bool isClearTopLastList = false;
	public List<TopWorldMatchInfo> topList = new List<TopWorldMatchInfo>();
	public List<TopWorldMatchInfo> topLastList = new List<TopWorldMatchInfo>();
	public TopWorldMatchInfo selfTopInfo = new TopWorldMatchInfo();
    public TopWorldMatchInfo selfLastTopInfo = new TopWorldMatchInfo();
	public WorldMatchDataManager()
	{
		m_instance = this;
	}
	
	private static WorldMatchDataManager m_instance = null;
    public static WorldMatchDataManager Singleton()
	{
		return m_instance;
	}
	
	/// <summary>
	/// Only false resets state; true, as passed from OnEnable, changes nothing here.
	/// </summary>
	public override void SetIsInit(bool IsInit)
	{
		if (IsInit == false)
		{
            isClearTopList = false;
            isClearTopLastList = false;
			selfTopInfo = new TopWorldMatchInfo();
            selfLastTopInfo = new TopWorldMatchInfo();
            topLastList.Clear();
            topList.Clear();
		}
	}
	
	
	private void OnEnable()
	{
		RegistEvent(GameEvent.WebEvent.KMSGIDX_REP_WORLD_LEAGUE_RANK, new RegistFunction(OnWorldLeagueRank));
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, new RegistFunction(OnHandleActivityStatusUpdate));
		SetIsInit(true);
	}
	
	private void OnDisable()
	{
		UnRegistEvent(GameEvent.WebEvent.KMSGIDX_REP_WORLD_LEAGUE_RANK, new RegistFunction(OnWorldLeagueRank));
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, new RegistFunction(OnHandleActivityStatusUpdate));
	}
	
	private object OnWorldLeagueRank(object pSender)
	{
		RepWorldLeagueRankList msg = pSender as RepWorldLeagueRankList;
		if(msg != null)
        {
            if (msg.rankType == ERankPeriodType.eRank_Period_Curr && isClearTopList)
            {
                topList.Clear();
                isClearTopList = false;
            }
            else if (msg.rankType == ERankPeriodType.eRank_Period_Last && isClearTopLastList)
            {
                topLastList.Clear();
                isClearTopLastList = false;
            }

			// Ranks come from the list position, not the server entry: a first page of 20 gets
			// ranks 1 to 20 and the second page starts at 21, overwriting whatever Init set.
			for(int i = 0; i < msg.amount; i++)
			{
				TopWorldMatchInfo rd = new TopWorldMatchInfo();
				rd.Init(msg.elems[i]);

                if (msg.rankType == ERankPeriodType.eRank_Period_Curr)
                {
                    rd.rank = (uint)(topList.Count + 1);
                    topList.Add(rd);
                }
                else if (msg.rankType == ERankPeriodType.eRank_Period_Last)
                {
                    rd.rank = (uint)(topLastList.Count + 1);
                    topLastList.Add(rd);
                }
			}

			if(msg.is_over != 0)
			{
                if (msg.rankType == ERankPeriodType.eRank_Period_Curr)
                {
                    isClearTopList = true;

                    if (selfTopInfo == null)
                    {
                        selfTopInfo = new TopWorldMatchInfo();
                    }

                    DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
                    // Only rank, grade and score come from the message; name, id and avatar are
                    // taken from the local user info.
                    selfTopInfo.rank = msg.self_ranking;
                    selfTopInfo.char_idx = userInfo.ID;
                    selfTopInfo.char_name = userInfo.UserName;
                    selfTopInfo.avatar_idx = userInfo.pic_id;
                    selfTopInfo.grade = msg.self_grade;
                    selfTopInfo.score = msg.self_score;
                }
                else if (msg.rankType == ERankPeriodType.eRank_Period_Last)
                {
                    isClearTopLastList = true;

                    if (selfLastTopInfo == null)
                    {
                        selfLastTopInfo = new TopWorldMatchInfo();
                    }

                    DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
                    selfLastTopInfo.rank = msg.self_ranking;
                    selfLastTopInfo.char_idx = userInfo.ID;
                    selfLastTopInfo.char_name = userInfo.UserName;
                    selfLastTopInfo.avatar_idx = userInfo.pic_id;
                    selfLastTopInfo.grade = msg.self_grade;
                    selfLastTopInfo.score = msg.self_score;
                }

				// The payload is topList for either period.
				SendEvent(GameEvent.EventWorldMatch.TOP_LIST, topList);
			}
		}
		return null;
	}

	private object OnHandleActivityStatusUpdate(object pSender)
	{
		RepActivityStatusUpdate msg = pSender as RepActivityStatusUpdate;
		if(msg == null)
			return null;

		// Messages for any other activity type are ignored.
		if(msg.activity_type == ActivityType.ACTIVITY_TYPE_WORLD_LEAGUE)
		{
			if(msg.status == ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
			{
				DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
				// Opening a new league resets the user's league progress, grade to the configured
				// starting value cast to byte, and all award claim bits.
				userInfo.world_grade = (byte)DataConfigGame.WorldMatchInitGrade;
				userInfo.world_comp_join_times = 0;
				userInfo.world_integral = 0;
                userInfo.classify_times = 0;
                userInfo.grade_award_flag = 0;

				// The grade image is refreshed only when the main interface is the current UI.
				UIBase tmpUI = UIManager.Singleton().GetCurrentUIWithName("UIMainInterface");
				if(tmpUI != null)
                {
					(tmpUI as UIMainInterface).UpdateGradeTex();
                }
            }
			else if(msg.status == ActivityEvent.ACTIVITY_EVENT_TYPE_CLOSE)
			{
                // If any of these screens is current, one tip is shown and the method returns, so
                // at most one tip appears per message.
                string[] UIs = new string[]{"UIWorldMatchAward", "UIWorldMatchTop", "UIWorldMatch", "UIWorldMatchMain"};
                for (int i = 0; i < UIs.Length; i++)
                {
                    UIBase tmpUI = UIManager.Singleton().GetCurrentUIWithName(UIs[i]);
                    if(tmpUI != null)
					{
                        GoToMainInterface();
                        return null;
                    }
                }
            }
        }
        return null;
	}
	
	private void GoToMainInterface()
	{
        // The tip callback sends a show-UI event for the main interface whatever button index it
        // receives.
        TipManager.Instance.ShowTip(Localization.Get("WORLD_MATCH_15"), HandleMainInterface);
	}
	
	private void HandleMainInterface(int index, object vObj)
	{
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
	}

	public void ReqWorldMatchTop(ERankPeriodType rank_type)
	{
        WorldMatchNetManager.instance.ReqWorldMatchTop(rank_type);
	}

	public void ReqWorldAcceptAward(uint lv)
	{
		// Refusal here shows a tip, since CanDrawAward is called with its default showWarn of
		// true.
		if(CanDrawAward(lv) == false)
			return;

		WorldMatchNetManager.instance.ReqWorldAcceptAward(lv);
	}

	/// <summary>
	/// Checks in order that the league is unlocked, that lv does not exceed world_grade_show, and
	/// that the grade's award bit is not already set.
	/// </summary>
	public bool CanDrawAward(uint lv, bool showWarn = true)
	{
		if(CanOpenWorldMatch(showWarn) == false)
			return false;
		
		string warn = string.Empty;
		
		DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
		if(lv > userInfo.world_grade_show)
        {
            if (showWarn)
            {
                warn = Localization.Get("WORLD_MATCH_16");
                TipManager.Instance.ShowTip(warn);
            }
			return false;
        }

		if(IsDrawAward(lv))
		{
			if(showWarn)
			{
				warn = Localization.Get("WORLD_MATCH_25");
				TipManager.Instance.ShowTip(warn);
			}
			return false;
		}
		return true;
	}

	public bool CanOpenWorldMatch(bool showWarn = true)
	{
		uint copyId = DataConfigGame.world_match_open_copy_id;
		uint starNum = DataConfigGame.world_match_open_copy_star;

        // A copy id of 0 means no unlock requirement; otherwise the level must have been played
        // with the required stars.
        if (copyId != 0 && !DataUserManager.Singleton().GetUserInstance().HadPlayedEle(copyId, starNum))
        {
            if (showWarn)
            {  
                LevelDataInfo tmpCfg = DataConfigLevel.Singleton().GetLevelInfoByID(copyId);
                // A missing level config logs an error and refuses without showing a tip.
                if (tmpCfg == null)
                {
                    LogManager.LogError("CanOpenFleet -> config = null,id = " + copyId);
                    return false;
                }

                string tips = string.Format(Localization.Get("TIP_3"), starNum, tmpCfg.Name);
                TipManager.Instance.ShowTip(tips);
            }
            return false;
        }
		return true;
    }

	public bool CanEnterWorldMatch(bool CheckJoinTime = true, bool ShowWarn = true)
	{
		string warn = string.Empty;

		if(DataUserManager.Singleton().GetUserActivity().IsRaceOpen(ActivityType.ACTIVITY_TYPE_WORLD_LEAGUE) == false)
		{
            if (ShowWarn)
            {
				warn = Localization.Get("WORLD_MATCH_26");
				TipManager.Instance.ShowTip(warn);
            }
			return false;
		}

		if(CheckJoinTime == true)
		{
			DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
            VipConfigInfo vipInfo = DataConfigVip.Singleton().GetConfigInfo(userInfo.VipLevel);
			// For example a VIP allowance of 3 with 3 joins already used is refused.
			if (userInfo.world_comp_join_times >= vipInfo.WorldMatchTimes)
 			{
                if (ShowWarn)
                {
					warn = Localization.Get("WORLD_MATCH_27");
					TipManager.Instance.ShowTip(warn);
                }
				return false;
			}
		}
		
		return true;
	}

	public bool IsDrawAward(uint grade)
	{
		// Grade 3 gives mask 8; a flag of 10 (binary 1010) and 8 is nonzero, so grade 3 counts as
		// claimed. The shift is on int, so only grades 0 to 31 have their own bit.
		int bit = 1 << (int)grade;
		return ((long)DataUserManager.Singleton().GetUserInfo().grade_award_flag & bit) != 0;
	}
	
	public bool HasAward
	{
		get
		{
            // Walks the config list in order, skipping null entries and SubType 0, stops at the
            // first SubType above the shown grade, and reports true at the first reached grade
            // whose bit is unset. With shown grade 3, sub types 1 to 4 and bits 1 and 2 set, sub
            // type 3 gives true.
            int worldInfoSize = DataConfigWorldMatch.Singleton().m_InfoList.Count;
			DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
			for(int index = 0; index < worldInfoSize; index++)
			{
                WorldMatchCfg cfg = DataConfigWorldMatch.Singleton().m_InfoList[index];
				if(cfg == null)
				{
					LogManager.LogError("world_cfg is null, index = " + index);
					continue;
				}
				
				if(cfg.SubType == 0)
					continue;
				
				if(userInfo.world_grade_show < cfg.SubType)
					break;
				
				if(!IsDrawAward(cfg.SubType))
					return true;
			}
			return false;
		}
	}
}
