using UnityEngine;
using System;
using zenvodor.app.scene;
using zenvodor.app.unit;
using System.Collections.Generic;
using zenvodor.protocol;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;
using zenvodor.app.rank;
using zenvodor.app.activity;

/// <summary>
/// Builds on DataUserBase, from which it takes RegistEvent, UnRegistEvent, SendEvent and SetIsInit.
/// Every handler receives the message payload as object, casts it to the expected reply type and
/// returns null.
/// </summary>
public class DataUserInstance : DataUserBase
{
    /// <summary>
    /// UpdateCarrerInfo sets this when a career level gains stars, or when a level is first
    /// recorded with at least one star. ClearCareerPlayedInfo and SetIsInit(false) reset it to
    /// null.
    /// </summary>
    public CarrerClientEle playedEleInfo;
	/// <summary>
	/// RefreshClassicELe sets this when a classic score improves, or when a first play scores at
	/// least 10. SetIsInit(false) does not reset it.
	/// </summary>
	public ClientCompetitionEle playedClassicEleInfo;

    public ChapterInfo unlockChapter;

    /// <summary>
    /// These countdowns are the server's reset times minus the time elapsed since they were
    /// received.
    /// </summary>
    public uint weeklyResetTime{ get{ return TimeUtils.RemainTime((uint)weekly_reset_time, receivedTime);}}
    /// <summary>
    /// Each property counts down from a server reset time. Elapsed time is measured against
    /// receivedTime, which OnHandleCompetitionResetTime records.
    /// </summary>
    public uint classicalResetTime{ get{ return TimeUtils.RemainTime(classical_reset_time, receivedTime);}}	
    public uint carMasterResetTime{ get{ return TimeUtils.RemainTime(car_master_reset_time, receivedTime);}}
    public uint relayRestTime{ get{ return TimeUtils.RemainTime(gold_reset_time, receivedTime);}}	
	/// <summary>
	/// Stays 0 until the first RepCompetitionResetTime arrives, so until then the countdowns
	/// measure elapsed time from 0.
	/// </summary>
	private uint receivedTime;
	/// <summary>
	/// Seconds since startup, truncated to uint. It is stamped whenever car-challenge data arrives
	/// through either the global instance list or the player competition list.
	/// </summary>
	public uint receiveCarChallengeTime = 0;

    public uint car_master_times;
    public uint worldLeagueGradeRecord;
    public uint gold_total_times;

    /// <summary>
    /// Held as ulong but cast to uint in weeklyResetTime, so only its low 32 bits reach
    /// TimeUtils.RemainTime.
    /// </summary>
    private ulong weekly_reset_time;
    private uint classical_reset_time;
    private uint car_master_reset_time;
    private uint gold_reset_time;

    RepInstancePassInfo tmpPassInfo;
    NotifyPlayerCompetitionList tmpCompetitionInfo;

    /// <summary>
    /// Written by OnHandleLeagueJoinTimes and read by GetBigLeagueTop3Reward, where each join
    /// raises the reward for the top three.
    /// </summary>
    public uint BigLeagueJoinTimes = 0;

    /// <summary>
    /// UpdateCarrerInfo stores the furthest unlocked level of its latest call in the first field
    /// and the previous call's result in the second. Comparing the two references detects a level
    /// that has just become unlocked.
    /// </summary>
    LevelDataInfo m_CurrentUnLockedInfo;
    LevelDataInfo m_CacheUnlockedInfo;

    /// <summary>
    /// OnHandleRankInfo and OnHandleClassicRankInfo share this accumulator. Each handler starts a
    /// new board when the incoming scene differs, and the friend handler also does so when the
    /// competition type differs.
    /// </summary>
    LevelRankInfo tempRankInfo;
    /// <summary>
    /// Holds the rank from the first world-league self-rank reply after OnEnable.
    /// </summary>
    public uint m_worldLeagueSelfRank = 0;
    /// <summary>
    /// One accumulator for each kind of rank message. Each is null between lists, is created by the
    /// first packet of a list and is set back to null once is_finish commits it.
    /// </summary>
    LevelRankInfo tempRewardRank;
    LevelRankInfo tempMadMenRank;
    LevelRankInfo tempCarMasterRank;
    LevelRankInfo tempBigRewardRank;
    LevelRankInfo tempBigLeagueRank;
    /// <summary>
    /// Replaced by every league rank packet, not only by the finishing one, so it holds the latest
    /// packet's distances.
    /// </summary>
    public RaceMaxDistance[] m_BigLeagueMaxDistance;
    LevelRankInfo tempLanbetecRank;

    /// <summary>
    /// Filled lazily by AddMySelfRankItem on its first match and then reused.
    /// </summary>
    DataUserInfo userInfo;

    /// <summary>
    /// Committed boards, keyed by competitionType and ID. The rank handlers remove an older board
    /// with the same key before they add a new one. SetIsInitInSwitchUser(false) clears the whole
    /// list.
    /// </summary>
    public List<LevelRankInfo> myLevelRankInfos = new List<LevelRankInfo>();
    /// <summary>
    /// Levels newly unlocked by UpdateCarrerInfo, kept in unlock order. IsNewLevel and
    /// GetUnlockIndex search it, and ClearLevelUnLockInfo or SetIsInit(false) empty it.
    /// </summary>
    public List<LevelDataInfo> unLockCareerInfo = new List<LevelDataInfo>();
    public List<CompetitionType> unLockCompetition = new List<CompetitionType>();
    /// <summary>
    /// Holds scene elements from RepGlobalInstanceList packets until a packet with is_finish
    /// arrives, and is then emptied.
    /// </summary>
    private List<GlobalSceneEle> tmpList = new List<GlobalSceneEle>();
    /// <summary>
    /// Holds one entry for each career level, identified by pass_info.instance_id. Every writer
    /// here looks an entry up by that ID before it adds one.
    /// </summary>
    public List<CarrerClientEle> CarrerList = new List<CarrerClientEle>();
    /// <summary>
    /// Mixes entries of every competition type, and the fields mean different things per type. For
    /// classic, param_1 is the best rank score and param_2 the score divided by ten. For the grand
    /// prix, param_1 is the station index and param_2 the best time in seconds. For the big league,
    /// param_1 is the car ID. For car challenge, id is the mapped scene ID.
    /// </summary>
    public List<ClientCompetitionEle> CompetitionList = new List<ClientCompetitionEle>();

    /// <summary>
    /// Maps the numeric competition type to a count from RepCalcAtOnceTimesList. A later packet
    /// overwrites the count for the same type.
    /// </summary>
    public Dictionary<uint, uint> m_raceType2TimeDic = new Dictionary<uint, uint>();

    /// <summary>
    /// Unity calls this when the component is enabled. Each registration binds one server reply ID
    /// to its handler.
    /// </summary>
    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_PASS_INFO, OnHandleInstancePassInfo);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PLAYER_COMPETITION_INFO, OnHandlePlayerCompetitionInfo);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CALC_AT_ONCE_TIMES, OnHandleCalcAtOnceTimes);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_TIMES_UPDATE, OnHandleCompetitionTimesUpdate);
        RegistEvent(GameEvent.WebEvent.KMSGIDX_REP_WORLD_LEAGUE_SELF_RANK, OnHandleWorldLeagueRankInfo);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_RESET_TIME, OnHandleCompetitionResetTime);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_LEAGUE_JOIN_TIMES, OnHandleLeagueJoinTimes);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_COMP_DATA, OnHandleRankInfo);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CLASSICAL_INSTANCE_RESULT, OnHandleClassicRankInfo);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_BIG_AWARD_DATA, OnHandleDailyRewardRankInfo);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MADMAN_RACE_LIST, OnHandleMadMenRankList);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_MASTER_RANK, OnHandleCarMasterRankList);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_BIG_AWARD_RANK, OnHandleBigRewardRankList);
        RegistEvent(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK, OnHandleBigLeagueRankList);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_LANBETEC_TOP_RANK, OnHandleLanbetecRankList);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_AWARD_RESULT, OnHandleGetAwardResult);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_EVENT, OnHandleCarChallengeEvent);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, OnHandleActivityStatusUpdate);
	}
	
	/// <summary>
	/// Unregisters the handlers OnEnable registered. The world-league self-rank handler is absent
	/// because it unregisters itself after its first reply.
	/// </summary>
	void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_PASS_INFO, OnHandleInstancePassInfo);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PLAYER_COMPETITION_INFO, OnHandlePlayerCompetitionInfo);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CALC_AT_ONCE_TIMES, OnHandleCalcAtOnceTimes);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_TIMES_UPDATE, OnHandleCompetitionTimesUpdate);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_RESET_TIME, OnHandleCompetitionResetTime);
		
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_LEAGUE_JOIN_TIMES, OnHandleLeagueJoinTimes);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_COMP_DATA, OnHandleRankInfo);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CLASSICAL_INSTANCE_RESULT, OnHandleClassicRankInfo);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_BIG_AWARD_DATA, OnHandleDailyRewardRankInfo);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MADMAN_RACE_LIST, OnHandleMadMenRankList);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_MASTER_RANK, OnHandleCarMasterRankList);
        UnRegistEvent(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK, OnHandleBigLeagueRankList);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_BIG_AWARD_RANK, OnHandleBigRewardRankList);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_LANBETEC_TOP_RANK, OnHandleLanbetecRankList);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_AWARD_RESULT, OnHandleGetAwardResult);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_EVENT, OnHandleCarChallengeEvent);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, OnHandleActivityStatusUpdate);
    }
	
	public override void SetIsInit( bool IsInit )
    {
		// The base flag is updated before any clearing, so base-class state changes even when
		// IsInit is true and the method returns early.
		base.SetIsInit( IsInit );
		
		// Data is cleared only when the flag is turned off, for example on logout. Ranks are kept,
		// since those are cleared by SetIsInitInSwitchUser.
		if(IsInit)
		{
			return;
		}
		
        // Clearing tmpList also drops any global-instance list that is only partly received.
        tmpList.Clear();
        CarrerList.Clear();
        CompetitionList.Clear();
        playedEleInfo = null;
        unLockCareerInfo.Clear();
        unLockCompetition.Clear();
		
		string OutPutString = "<color=red>清除所有关卡信息！</color>";
		LogManager.Log(OutPutString);
    }

	/// <summary>
	/// Clears only the rank boards and does not call the base class, so a user switch uses this
	/// together with SetIsInit(false) to reset everything.
	/// </summary>
	public void SetIsInitInSwitchUser( bool IsInit )
    {
		if(IsInit)
		{
			return;
		}
		
		myLevelRankInfos.Clear();
    }
	
	/// <summary>
	/// Returns true only if the race exists in DataConfigRace, is not permanently locked and its
	/// opening main task has been passed.
	/// </summary>
	public bool CanRaceEnter( CompetitionType m_CompetitionType )
    {
		RaceDataInfo mRaceDataInfo = DataConfigRace.Singleton().GetTargetRace((uint)m_CompetitionType);
		
        if (mRaceDataInfo != null && mRaceDataInfo.LockEver == false && TaskDataManager.Instance.IsPassMainTask(mRaceDataInfo.TaskOpenID))
            return true;
        else
            return false;

    }

    public void ClearCompetitionUnlockInfo()
    {
        unLockCompetition.Clear();
		LogManager.Log("清除赛事解锁信息！");
    }
	
	/// <summary>
	/// When the race names an opening level, the race opens once that level has been played and has
	/// at least OpenValue stars. HadPlayedEle is called on the user instance returned by
	/// DataUserManager.
	/// </summary>
	public bool IsRaceOpen( uint m_CompetitionType )
    {
        RaceDataInfo mRaceDataInfo = DataConfigRace.Singleton().GetTargetRace(m_CompetitionType);
        if (mRaceDataInfo != null)
        {
            // A race with no opening task is always open, and an unknown race is also treated as
            // open.
            if (mRaceDataInfo.TaskOpenID == 0)
                return true;
         
            return DataUserManager.Singleton().GetUserInstance().HadPlayedEle(mRaceDataInfo.TaskOpenID, mRaceDataInfo.OpenValue);
        }
      
        return true;
    }

    /// <summary>
    /// Returns the first entry that matches both type and scene, or null.
    /// </summary>
    public ClientCompetitionEle GetSingleCompetitionEle(CompetitionType competitionType, uint sceneID)
    {
        if (CompetitionList.Count == 0)
        {
            return null;
        }

        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i].competition_type == competitionType && CompetitionList[i].scene_id == sceneID)
            {

                return CompetitionList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on id rather than scene. Car-challenge entries store the mapped scene ID in id,
    /// which is why the handlers look them up this way.
    /// </summary>
    public ClientCompetitionEle GetSingleCompetitionEleWithID(CompetitionType competitionType, uint id)
    {
        if (CompetitionList.Count == 0)
        {
            return null;
        }
        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i].competition_type == competitionType && CompetitionList[i].id == id)
            {
                return CompetitionList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns a new list on every call. A non-zero subType is compared with param_1 for the grand
    /// prix and with id for madman, car master and car challenge; other types ignore it. Example:
    /// eBIG_AWARD_COMPETITION with subType 2 keeps only entries whose param_1 is 2. Null entries
    /// are skipped.
    /// </summary>
    public List<ClientCompetitionEle> GetTargetCompitionList(CompetitionType competitionType, uint subType = 0)
    {
        List<ClientCompetitionEle> m_Eles = new List<ClientCompetitionEle>();

        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i] == null)
                continue;
            if (CompetitionList[i].competition_type == competitionType)
            {
                if (competitionType == CompetitionType.eBIG_AWARD_COMPETITION && subType != 0 && CompetitionList[i].param_1 != subType)
                {
                    continue;
                }
                else if (competitionType == CompetitionType.eMADMAN_COMPETITION && subType != 0 && CompetitionList[i].id != subType)
                {
                    continue;
                }else if (competitionType == CompetitionType.eCAR_MASTER_COMPETITION && subType != 0 && CompetitionList[i].id != subType)
                    continue;
                else if (competitionType == CompetitionType.eCAR_CHALLENGE_COMPETITION && subType != 0 && CompetitionList[i].id != subType)
                    continue;

                // Only the first entry for each scene is kept.
                if (IsInList(m_Eles, CompetitionList[i].scene_id))
                    continue;
                else
                {
                    m_Eles.Add(CompetitionList[i]);
                }
            }
        }
        return m_Eles;
    }

    /// <summary>
    /// Scans linearly by scene_id, so removing duplicates in GetTargetCompitionList takes time
    /// proportional to the square of the list length.
    /// </summary>
    private bool IsInList(List<ClientCompetitionEle> eles, uint sceneID)
    {
        for (int i = 0; i < eles.Count; i++)
        {
            if (eles[i].scene_id == sceneID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Routes a local post-race update by type. The meaning of the arguments depends on the type:
    /// for car master and car challenge sceneID is a car ID, and for car challenge index is the
    /// remaining time; car team treats index as the level ID; the grand prix treats index as the
    /// station index. Types with empty cases change nothing.
    /// </summary>
    public void UpdateCompetitionEleInfo(CompetitionType competitionType, uint sceneID, uint score = 0, uint level = 0, uint index = 0)
    {
        switch (competitionType)
        {
            case CompetitionType.eCAR_MASTER_COMPETITION:
                {
                    RefreshCarMasterEle(sceneID);
                }
                break;
            case CompetitionType.eCLASSICAL_COMPETITION:
                {
                    RefreshClassicELe(sceneID, score);
                }
                break;
            case CompetitionType.eRELAY_COMPETITION:
                { }
                break;
            case CompetitionType.eREWARD_COMPETITION:
                { }
                break;
            case CompetitionType.eCARTEAM_COMPETITION:
                {
                    RefreshCarTeamEle(index);
                }
                break;
            case CompetitionType.eONLINE_COMPETITION:
                {
                }
                break;
            case CompetitionType.eBIG_AWARD_COMPETITION:
                {
                    RefreshBigRewardEle(index, sceneID, score);
                }
                break;
            case CompetitionType.eWORLD_COMPETITION:
                {
                }
                break;
            case CompetitionType.eDISTANCE_COMPETITION:
                {
                }
                break;
            case CompetitionType.eCAR_CHALLENGE_COMPETITION:
                {
                    RefreshCarChallengeEle(sceneID, index);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Uses the first entry for the car, then overwrites param_2 with the remaining time and adds
    /// one to times.
    /// </summary>
    void RefreshCarChallengeEle(uint carID, uint leftTime)
    {
        var eles = GetTargetCompitionList(CompetitionType.eCAR_CHALLENGE_COMPETITION, carID);
        ClientCompetitionEle targetEle;
        if (eles.Count == 0)
        {
            // A new entry is not added to CompetitionList, so the update is lost when no entry
            // exists.
            targetEle = new ClientCompetitionEle();
            targetEle.competition_type = CompetitionType.eCAR_CHALLENGE_COMPETITION;
            targetEle.id = carID;
        }
        else
        {
            targetEle = eles[0];
        }
        targetEle.param_2 = leftTime;
        targetEle.times++;
    }

    /// <summary>
    /// Adds one play to the first entry whose id equals carID. When no entry matches it only logs.
    /// </summary>
    void RefreshCarMasterEle(uint carID)
    {
        var eles = GetTargetCompitionList(CompetitionType.eCAR_MASTER_COMPETITION, carID);
        if (eles.Count == 0)
        {
            LogManager.Log("没有找到当前车主赛的副本！");
            return;
        }
        var targetEle = eles[0];
        targetEle.times++;
    }

    /// <summary>
    /// The list here is not filtered by subtype, so only the first entry for each scene is searched
    /// for the level ID.
    /// </summary>
    void RefreshCarTeamEle(uint levelIndex)
    {
        var eles = GetTargetCompitionList(CompetitionType.eCARTEAM_COMPETITION);
        if (eles.Count != 0)
        {
            for (int i = 0; i < eles.Count; i++)
            {
                if (eles[i].id == levelIndex)
                {
                    // A team race is counted at most once, and replays do not add to it.
                    if (eles[i].times == 0)
                        eles[i].times++;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Reads the player's best score from the cached classic board without sending a request. The
    /// stored entry is then found by scene_id alone, without checking competition_type.
    /// </summary>
    void RefreshClassicELe(uint sceneID, uint score)
    {
        float maxScore = 0;
        ClientCompetitionEle m_TemporaryShortEle;
        var shortType = (InstanceRuleType)(byte)DataConfigLevel.Singleton().GetLevelInfoByID(sceneID).ExType;
        // Passing canReq as false means a missing or stale board leaves maxScore at 0 and triggers
        // no request.
        LevelRankInfo m_RankInfo = GetRankInfo(sceneID, CompetitionType.eCLASSICAL_COMPETITION, false);
        if (m_RankInfo != null)
        {
            // Selects the row whose char_idx equals the logged-in user's ID.
            var m_ItemInfo = m_RankInfo.m_RankDataList.Find(p => p.char_idx == DataUserManager.Singleton().GetUserInfo().ID);
            if (m_ItemInfo != null)
            {
                maxScore = m_ItemInfo.score;
            }
            else
            {
                Debug.LogError("aRankItemInfo = null");
            }
        }
        m_TemporaryShortEle = CompetitionList.Find(p => p.scene_id == sceneID);
        if (m_TemporaryShortEle != null)
        {
            // Classic scores are stored divided by ten, and only an improvement is kept. The gain
            // is added to the friend-list total. Example: a score of 850 against a stored 70 adds
            // 15.
            if (score / 10 > m_TemporaryShortEle.param_2)
            {
                FriendsDataManager.Instance.GetSelfInfo().classicScore += (score / 10 - m_TemporaryShortEle.param_2);
                m_TemporaryShortEle.param_2 = score / 10;

                // param_1 is raised only inside the improvement branch. A replay that does not
                // raise the divided score therefore leaves the stored best rank score unchanged.
                if (maxScore > m_TemporaryShortEle.param_1)
                {
                    m_TemporaryShortEle.param_1 = (uint)maxScore;
                }

                playedClassicEleInfo = m_TemporaryShortEle;
            }
        }
        // A first play creates the entry with one play. It is shown as played only when the score
        // is at least 10, because 9 divides down to 0.
        if (m_TemporaryShortEle == null)
        {
            m_TemporaryShortEle = new ClientCompetitionEle();
            m_TemporaryShortEle.competition_type = CompetitionType.eCLASSICAL_COMPETITION;
            // id takes the level's ExType, which GetClaasicTotalScore and ClearClassicScore
            // compare as a rule type.
            m_TemporaryShortEle.id = DataConfigLevel.Singleton().GetLevelInfoByID(sceneID).ExType;
            m_TemporaryShortEle.scene_id = sceneID;
            m_TemporaryShortEle.param_2 = score / 10;
            m_TemporaryShortEle.times = 1;
            FriendsDataManager.Instance.GetSelfInfo().classicScore += (score / 10);
            if (maxScore > m_TemporaryShortEle.param_1)
            {
                m_TemporaryShortEle.param_1 = (uint)maxScore;
            }
            CompetitionList.Add(m_TemporaryShortEle);
            if (score / 10 > 0)
            {
                playedClassicEleInfo = m_TemporaryShortEle;
            }
        }
    }

    /// <summary>
    /// Finds the entry by station index in param_1. A scene mismatch is only logged, and that entry
    /// is still updated.
    /// </summary>
    void RefreshBigRewardEle(uint index, uint sceneID, uint score)
    {
        ClientCompetitionEle Ele = CompetitionList.Find(p => p.competition_type == CompetitionType.eBIG_AWARD_COMPETITION && p.param_1 == index);
        if (Ele != null && Ele.scene_id != sceneID)
        {
            LogManager.LogError("大奖赛的副本ID有误，更新副本出现问题！");
        }

        // GetScore turns the inverted server time into seconds with three decimals, and the uint
        // cast then drops the fraction. Example: 13.5 seconds is stored as 13.
        uint inTScore = (uint) GetScore(score, CompetitionType.eBIG_AWARD_COMPETITION, InstanceRuleType.IRT_INVALID);
        if (Ele != null)
        {           
			// For grand-prix times a lower value is better, so only a smaller time replaces the
			// stored one, and any time is kept when none is stored yet.
			if(Ele.param_2 == 0 || inTScore < Ele.param_2)
            {
				Ele.param_2 = inTScore;
			}
			
            // times is unsigned, so this test only catches 0 and makes a played station count as
            // at least one play.
            if(Ele.times <= 0)
            {
                Ele.times = 1;
            }
        }
        if (Ele == null)
        {
            Ele = new ClientCompetitionEle();
            Ele.competition_type = CompetitionType.eBIG_AWARD_COMPETITION;
            Ele.id = sceneID;
            Ele.param_1 = index;
            Ele.param_2 = inTScore;
            Ele.times = 1;
            Ele.scene_id = sceneID;
            CompetitionList.Add(Ele);
        }
    }
    
    /// <summary>
    /// Acts only on OPEN events. Each opening activity resets its own competition entries, and some
    /// also discard their cached rank boards.
    /// </summary>
    object OnHandleActivityStatusUpdate(object pSender)
    {
        var rep = pSender as RepActivityStatusUpdate;

        if (rep.activity_type == ActivityType.ACTIVITY_TYPE_DISTANCE && rep.status == ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
        {
            for (int i = 0; i < CompetitionList.Count; i++)
            {
                if (CompetitionList[i].competition_type == CompetitionType.eDISTANCE_COMPETITION)
                {
                    CompetitionList[i].times = 0;
                }
            }
            LogManager.Log("距离挑战赛 更新" + rep.activity_type + "已完次数！");
        }
        else if (rep.activity_type == ActivityType.ACTIVITY_TYPE_DRIFT && rep.status == ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
        {
            for (int i = 0; i < CompetitionList.Count; i++)
            {
                if (CompetitionList[i].competition_type == CompetitionType.eDRIFT_COMPETITION)
                {
                    CompetitionList[i].times = 0;
                }
            }
            LogManager.Log("漂移挑战赛 更新" + rep.activity_type + "已完次数！");
        }
        else if (rep.activity_type == ActivityType.ACTIVITY_TYPE_CLASSICAL && rep.status == ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
        {
            for (int i = 0; i < CompetitionList.Count; i++)
            {
                if (CompetitionList[i].competition_type == CompetitionType.eCLASSICAL_COMPETITION)
                {
                    // A new classic season clears both stored scores as well as the play count,
                    // while distance and drift reset only their counters.
                    CompetitionList[i].param_1 = 0;
                    CompetitionList[i].param_2 = 0;
                    CompetitionList[i].times = 0;
                }
            }
            LogManager.Log("经典赛 更新" + rep.activity_type + "已完次数！");
        }
        else if (rep.activity_type == ActivityType.ACTIVITY_TYPE_CAR_TEAM_INSTANCE && rep.status == ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
        {
            for (int i = 0; i < CompetitionList.Count; i++)
            {
                if (CompetitionList[i].competition_type == CompetitionType.eCARTEAM_COMPETITION)
                {
                    CompetitionList[i].times = 0;
                }
            }
            // RemoveOldRank's default ID of 0 removes every car-team board, whatever its scene.
            RemoveOldRank(CompetitionType.eCARTEAM_COMPETITION);
            LogManager.Log("车队赛 更新" + rep.activity_type + "已完次数！");
        }
        else if (rep.activity_type == ActivityType.ACTIVITY_TYPE_BIG_AWARD && rep.status == ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
        {
            for (int i = 0; i < CompetitionList.Count; i++)
            {
                if (CompetitionList[i].competition_type == CompetitionType.eBIG_AWARD_COMPETITION)
                {
                    CompetitionList[i].param_2 = 0;
                    CompetitionList[i].times = 0;
                }
            }
            RemoveOldRank(CompetitionType.eBIG_AWARD_COMPETITION);
            LogManager.Log("大奖赛 更新" + rep.activity_type + "已完次数！");
        }
        else if (rep.activity_type == ActivityType.ACTIVITY_TYPE_CAR_MASTER && rep.status == ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
        {
            // For car master, only the rank boards are discarded, and the CompetitionList counters
            // are left unchanged.
            RemoveOldRank(CompetitionType.eCAR_MASTER_COMPETITION);
        }
        else if (rep.activity_type == ActivityType.ACTIVITY_TYPE_MADMAN && rep.status == ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
        {
            // All four madman boards, IDs 16 to 19, are cleared when a new madman season begins.
            RemoveOldRank(CompetitionType.eMADMAN_COMPETITION, 19);
            RemoveOldRank(CompetitionType.eMADMAN_COMPETITION, 17);
            RemoveOldRank(CompetitionType.eMADMAN_COMPETITION, 18);
            RemoveOldRank(CompetitionType.eMADMAN_COMPETITION, 16);

            LogManager.Log("清除狂人赛排行榜！");
        }

        return null;
    }

    object OnHandleUpdateInstance(object pSender)
    {
        // A direct cast is used here, so a payload of another type throws instead of giving null.
        RepGlobalInstanceList packet = ((RepGlobalInstanceList)pSender);

        // Scene packets accumulate in tmpList until is_finish. Only then is the whole type
        // replaced at once, with its counters reset to zero.
        for (int i = 0; i < packet.amount; i++)
        {
            tmpList.Add(packet.elems[i]);
        }

        List<ClientCompetitionEle> removeEles = new List<ClientCompetitionEle>();
        List<ClientCompetitionEle> tmpCompetition = new List<ClientCompetitionEle>();

        if (packet.is_finish == 1)
        {
            for (int i = 0; i < CompetitionList.Count; i++)
            {
                // Only entries of the packet's own competition type are replaced, and entries of
                // every other type stay.
                if (CompetitionList[i].competition_type == packet.competition_type)
                {
                    removeEles.Add(CompetitionList[i]);
                }
            }

            for (int i = 0; i < tmpList.Count; i++)
            {
                ClientCompetitionEle CompetitionEle = new ClientCompetitionEle();
                CompetitionEle.competition_type = packet.competition_type;
                CompetitionEle.scene_id = tmpList[i].scene_id;
                CompetitionEle.param_1 = 0;
                CompetitionEle.param_2 = 0;
                CompetitionEle.times = 0;
                // How id is set depends on the type: madman uses the level's ExType, the grand
                // prix keeps id at 0 and puts the server ID in param_1, the big league also copies
                // car_id into param_1, car master maps through GetSceneID, and other types copy
                // the raw ID.
                if (packet.competition_type == CompetitionType.eMADMAN_COMPETITION)
                {
                    CompetitionEle.id = DataConfigLevel.Singleton().GetLevelInfoByID(tmpList[i].scene_id).ExType;
                }
                else if (packet.competition_type == CompetitionType.eBIG_AWARD_COMPETITION)
                {
                    CompetitionEle.param_1 = tmpList[i].id;
                }
                else if (packet.competition_type == CompetitionType.eBIG_LEAGUE)
                {
                    CompetitionEle.id = tmpList[i].id;
                    CompetitionEle.param_1 = tmpList[i].car_id;
                    CompetitionEle.scene_id = tmpList[i].scene_id;
                    CompetitionEle.param_2 = 0;
                    CompetitionEle.times = 0;
                }
                else if (packet.competition_type == CompetitionType.eCAR_MASTER_COMPETITION)
                {
                    // Example: a server ID of 3 becomes scene 1004 through the car-master offset.
                    CompetitionEle.id = GetSceneID((byte)tmpList[i].id, CompetitionType.eCAR_MASTER_COMPETITION);
                }
                else if (packet.competition_type == CompetitionType.eCAR_CHALLENGE_COMPETITION)
                {
                    // Car-challenge entries get no ID here; the call only stamps the receive time
                    // once for each element.
                    this.receiveCarChallengeTime = (uint)Time.realtimeSinceStartup;
                }
                else
                {
                    CompetitionEle.id = tmpList[i].id;
                }
                tmpCompetition.Add(CompetitionEle);
            }

            // Old entries are removed only after the new ones are built, so readers never see the
            // type half filled.
            for (int i = 0; i < removeEles.Count; i++)
            {
                CompetitionList.Remove(removeEles[i]);
            }

            removeEles.Clear();

            for (int i = 0; i < tmpCompetition.Count; i++)
            {
                CompetitionList.Add(tmpCompetition[i]);
            }

            tmpCompetition.Clear();

            tmpList.Clear();
        }
        return null;
    }

    /// <summary>
    /// Each listed type overwrites its count, and types not in the packet keep their earlier
    /// values.
    /// </summary>
    object OnHandleCalcAtOnceTimes(object pSender)
    {
        var packet = (RepCalcAtOnceTimesList)pSender;

        foreach (var iter in packet.infoList)
        {
            m_raceType2TimeDic[(uint)iter.competition_type] = (uint)iter.times;
        }

        return null;
    }

    /// <summary>
    /// The same amount is added to every big-league entry, not to one chosen scene.
    /// </summary>
    object OnHandleCompetitionTimesUpdate(object pSender)
    {
        var packet = (RepCompetitionTimesUpdate)pSender;

        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i] != null && CompetitionList[i].competition_type == CompetitionType.eBIG_LEAGUE)
            {
                CompetitionList[i].times += packet.times;
            }
        }

        return null;
    }

    /// <summary>
    /// Merges career pass info by instance_id. An unknown level is added as the packet's own
    /// object, and for a known level the four result fields are overwritten with the server values,
    /// even when the new star count is lower. times is left unchanged.
    /// </summary>
    object OnHandleInstancePassInfo(object pSender)
    {
        RepInstancePassInfo tmpInfo = ((RepInstancePassInfo)pSender);
        for (int i = 0; i < tmpInfo.amount; i++)
        {
			CarrerClientEle Ele = CarrerList.Find(p=>p.pass_info.instance_id == tmpInfo.pass_info[i].pass_info.instance_id);
            if (Ele == null)
            {
                CarrerList.Add(tmpInfo.pass_info[i]);
            }
            else
            {
				Ele.pass_info.cost_time = tmpInfo.pass_info[i].pass_info.cost_time;
				Ele.pass_info.destory_car = tmpInfo.pass_info[i].pass_info.destory_car;
				Ele.pass_info.drift_distance = tmpInfo.pass_info[i].pass_info.drift_distance;
				Ele.pass_info.star = tmpInfo.pass_info[i].pass_info.star;
            }
		}
		LogManager.Log("InstancePassInfo:" + CarrerList.Count);
        return null;
    }

    /// <summary>
    /// Converts each incoming element into client units and then stores that same object in
    /// CompetitionList. Main-career elements also update CarrerList.
    /// </summary>
    object OnHandlePlayerCompetitionInfo(object pSender)
    {
        NotifyPlayerCompetitionList tmpInfo = ((NotifyPlayerCompetitionList)pSender);
        bool hasUpdateCarChallenge = false;
        for (int i = 0; i < tmpInfo.amount; i++)
        {
            if (tmpInfo.elems[i].competition_type == CompetitionType.eBIG_AWARD_COMPETITION)
            {
                // Grand-prix best times are converted into seconds here, so later comparisons in
                // RefreshBigRewardEle use the same unit.
                tmpInfo.elems[i].param_2 = (uint)GetScore(tmpInfo.elems[i].param_2, CompetitionType.eBIG_AWARD_COMPETITION, InstanceRuleType.IRT_INVALID);
            }
            else if (tmpInfo.elems[i].competition_type == CompetitionType.eBIG_LEAGUE)
            {
                LogManager.Log("收到大联赛信息");
            }
            else if (tmpInfo.elems[i].competition_type == CompetitionType.eMADMAN_COMPETITION)
            {
                tmpInfo.elems[i].id = DataConfigLevel.Singleton().GetLevelInfoByID(tmpInfo.elems[i].scene_id).ExType;
            }
            else if (tmpInfo.elems[i].competition_type == CompetitionType.eCAR_MASTER_COMPETITION)
            {
                // Example: an id of 2 maps to scene 1003. param_2 is divided by 100 as a float and
                // truncated by the cast, so 12345 becomes 123.
                tmpInfo.elems[i].id = GetSceneID((byte)tmpInfo.elems[i].id, CompetitionType.eCAR_MASTER_COMPETITION);
                tmpInfo.elems[i].param_2 = (uint)GetScore(tmpInfo.elems[i].param_2, CompetitionType.eCAR_MASTER_COMPETITION);
            }
            else if (tmpInfo.elems[i].competition_type == CompetitionType.eCAR_CHALLENGE_COMPETITION)
            {
                hasUpdateCarChallenge = true;
                // Car-challenge IDs go through the same +1001 mapping, so a later
                // GetSingleCompetitionEleWithID call can find them by scene-style ID.
                tmpInfo.elems[i].id = GetSceneID((byte)tmpInfo.elems[i].id, CompetitionType.eCAR_CHALLENGE_COMPETITION);
                this.receiveCarChallengeTime = (uint)Time.realtimeSinceStartup;
            }
            else if (tmpInfo.elems[i].competition_type == CompetitionType.eCLASSICAL_COMPETITION)
            {
                // The server's total is ten times the displayed classic score. RefreshClassicELe
                // divides new scores the same way.
                tmpInfo.elems[i].param_2 = tmpInfo.elems[i].param_2 / 10; //总分得除10
                tmpInfo.elems[i].id = DataConfigLevel.Singleton().GetLevelInfoByID(tmpInfo.elems[i].scene_id).ExType;
                switch ((InstanceRuleType)(byte)tmpInfo.elems[i].id)
                {
                    case InstanceRuleType.IRT_CLASSICAL_DIST:
                        // Stunt and combo values arrive in hundredths. Dive and burst are already
                        // in display units.
                        tmpInfo.elems[i].param_1 = tmpInfo.elems[i].param_1 / 100;
                        break;
                    case InstanceRuleType.IRT_CLASSICAL_DRIFT:
                        tmpInfo.elems[i].param_1 = tmpInfo.elems[i].param_1 / 100;
                        break;
                    // Dive and burst values are assigned back to themselves unchanged.
                    case InstanceRuleType.IRT_CLASSICAL_JET:
                        tmpInfo.elems[i].param_1 = tmpInfo.elems[i].param_1;
                        break;
                    case InstanceRuleType.IRT_CLASSICAL_CHASE:
                        tmpInfo.elems[i].param_1 = tmpInfo.elems[i].param_1;
                        break;
                }
            }

            ClientCompetitionEle ClientEle = null;
            // Only car-challenge entries are merged by ID. Every other type is appended, so
            // repeated notifications can add duplicates.
            if (tmpInfo.elems[i].competition_type == CompetitionType.eCAR_CHALLENGE_COMPETITION)
            {
                ClientEle = GetSingleCompetitionEleWithID(tmpInfo.elems[i].competition_type, tmpInfo.elems[i].id);
            }
            if (ClientEle != null)
            {
                ClientEle.param_1 = tmpInfo.elems[i].param_1;
                ClientEle.param_2 = tmpInfo.elems[i].param_2;
                ClientEle.scene_id = tmpInfo.elems[i].scene_id;
                ClientEle.times = tmpInfo.elems[i].times;
            }
            else
            {
                CompetitionList.Add(tmpInfo.elems[i]);
            }

            // The career handling below runs only for main-career entries.
            if (tmpInfo.elems[i].competition_type != CompetitionType.eCAREER_COMPETITION)
            {
                continue;
            }

            // For career elements, param_1 carries the play count, which is copied into times. A
            // level not seen before is added with zero stars and zero results.
            CarrerClientEle m_Ele = CarrerList.Find(p => p.pass_info.instance_id == tmpInfo.elems[i].scene_id);
            if (m_Ele != null)
            {
                m_Ele.times = tmpInfo.elems[i].param_1;
            }
            else
            {
                m_Ele = new CarrerClientEle();
                m_Ele.pass_info.star = 0;
                m_Ele.pass_info.cost_time = 0;
                m_Ele.pass_info.destory_car = 0;
                m_Ele.pass_info.drift_distance = 0;
                m_Ele.times = tmpInfo.elems[i].param_1;
                m_Ele.pass_info.instance_id = tmpInfo.elems[i].scene_id;
                CarrerList.Add(m_Ele);
            }
        }

        // hasUpdateCarChallenge is local to this call, so the refresh event is sent only when the
        // finishing packet itself contained a car-challenge element.
        if (tmpInfo.is_finish == 1 && hasUpdateCarChallenge)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_REFRESH_CAR_CHALLENGE);
        }

        // Receiving this list marks the instance data as initialised, which keeps SetIsInit from
        // clearing it.
        SetIsInit(true);

        return null;
    }

    /// <summary>
    /// The `as` cast gives the four reset times, which replace the previous ones together.
    /// </summary>
    object OnHandleCompetitionResetTime(object pSender)
    {
        RepCompetitionResetTime rep = pSender as RepCompetitionResetTime;
        LogManager.Log("ResetCompetitionTime: "+ rep.header);
        weekly_reset_time = rep.weekly_reset_time;
        classical_reset_time = rep.classical_reset_time;
        car_master_reset_time = rep.car_master_reset_time;
        gold_reset_time = rep.gold_reset_time;
        // Recording the receive time here is what the reset-time properties measure elapsed time
        // against.
        receivedTime = TimeUtils.RealtimeSinceStartup;

        return null;
    }

    /// <summary>
    /// Scans CarrerList from the end, so the most recently added entries are checked first. A level
    /// needs at least 3 stars and a gift in DataConfigInstanceGift. It matches only when that
    /// gift's ID is one more than newHandAwardStep, so at step 2 only gift 3 counts. When nothing
    /// matches, the result is false and canShowWin is true.
    /// </summary>
    public bool CheckForNewCar(out bool canShowWin)
    {
        List<CarrerClientEle> tempCarrList = CarrerList;
        for (int i = tempCarrList.Count - 1; i >= 0; i--)
        {
            if (tempCarrList[i] == null)
                continue;
            if (tempCarrList[i].pass_info.star >= 3)
            {
                LevelDataInfo currentLevelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(tempCarrList[i].pass_info.instance_id);
                InstanceGiftConfigInfo instanceGift = DataConfigInstanceGift.Singleton().GetInstanceGiftByLevelID(currentLevelInfo.ID);
                if (instanceGift == null)
                {
                    continue;
                }
                // Only the gift that follows the player's current newcomer step counts. When that
                // car is already owned, the pop-up is suppressed.
                if (DataUserManager.Singleton().GetUserInfo().newHandAwardStep + 1 == instanceGift.ID)
                {
                    if (DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(instanceGift.GiftID))//已拥有该车辆，第一次无完美过关奖励，不弹出奖励界面
                        canShowWin = false;
                    else
                        canShowWin = true;
                    return true;
                }
            }
        }
        canShowWin = true;
        return false;
    }

    /// <summary>
    /// Adds one play to the first non-null entry that matches type and scene. No entry is created
    /// when none matches.
    /// </summary>
    public void UpdateCompitionTimes(CompetitionType competitionType, uint sceneID)
    {
        if (CompetitionList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i] == null)
                continue;
            if (CompetitionList[i].competition_type == competitionType && CompetitionList[i].scene_id == sceneID)
            {
                CompetitionList[i].times += 1;
                break;
            }
        }
    }

	/// <summary>
	/// Works like UpdateCompitionTimes but subtracts one play from the first matching entry.
	/// </summary>
	public void UpdateBigLeagueCompitionTimes(CompetitionType competitionType, uint sceneID)
    {
        if (CompetitionList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i] == null)
                continue;
            if (CompetitionList[i].competition_type == competitionType && CompetitionList[i].scene_id == sceneID)
            {
                // Decrements a uint, so it wraps to uint.MaxValue when the count is already 0.
                CompetitionList[i].times -= 1;
                break;
            }
        }
    }
    object OnHandleLeagueJoinTimes(object pSender)
    {
        // A direct cast is used, so the null check only catches a null payload.
        RepLeagueJoinTimes rep = (RepLeagueJoinTimes)pSender;
        if (rep != null)
        {
            BigLeagueJoinTimes = rep.times;
        }
        return null;
    }

    /// <summary>
    /// Ranks outside 1 to 3 are logged and give 0. Example with made-up config values: a base of
    /// 100 and a per-join amount of 2.5 with four joins gives FloorToInt(110) = 110.
    /// </summary>
    public int GetBigLeagueTop3Reward(uint top)
    {
        if (top < 1 || top > 3)
        {
            LogManager.LogError("top is invalid,top = " + top);
            return 0;
        }
        switch (top)
        {
            case 1:
                // The reward is a base amount plus a fixed amount per league entry, rounded down.
                return Mathf.FloorToInt(DataConfigGame.BigLeagueRewardLimit1 + DataConfigGame.BigLeagueRewardNum1 * BigLeagueJoinTimes);
            case 2:
                return Mathf.FloorToInt(DataConfigGame.BigLeagueRewardLimit2 + DataConfigGame.BigLeagueRewardNum2 * BigLeagueJoinTimes);
            case 3:
                return Mathf.FloorToInt(DataConfigGame.BigLeagueRewardLimit3 + DataConfigGame.BigLeagueRewardNum3 * BigLeagueJoinTimes);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Returns the index of the cureent chapter.
    /// </summary>
    public uint GetCurrentChapter()
    {
        // Returns the SubType of the level chosen by GetLastCanPlayLevel, so it throws in the same
        // way when no main levels are configured.
        return GetLastCanPlayLevel().SubType;
    }

    /// <summary>
    /// Returns the index of the maxim chapter player played.
    /// </summary>
    public uint GetPlayedChapter()
    {
        // Returns one less than the current chapter index, so it underflows to uint.MaxValue when
        // the current chapter is 0.
        return GetLastCanPlayLevel().SubType - 1;
    }

    /// <summary>
    /// Example with levels A, B and C where only A has been played, with 3 stars. If B's
    /// Unlock_Stars is at most the total and 3 reaches FrontStarOpen, B is returned; otherwise A is
    /// returned. If A itself is unplayed, the i != 0 test sends control to the fallback, which
    /// returns A because lastLevel is null.
    /// </summary>
    public LevelDataInfo GetLastCanPlayLevel()
    {
        // The star total is computed once, before the walk, and every level's unlock threshold is
        // compared with it.
        uint totalStar = GetTotalStar();
        CarrerClientEle tmpEle = null;
        LevelDataInfo lastLevel = null;

        List<LevelDataInfo> m_LevelData = DataConfigLevel.Singleton().GetTargetRaceInfo(CompetitionType.eCAREER_COMPETITION, 0);

        // Walks the main levels in order and stops at the first one not yet played. The next level
        // is returned only if it is unlocked by total stars and the previous level reached
        // FrontStarOpen stars. Otherwise the last played level is returned, or the first level
        // when none has been played.
        for (int i = 0; i < m_LevelData.Count; i++)
        {
            // Levels are matched by ID against CarrerList. An entry there counts as played
            // whatever its stars or times.
            var tmpEle2 = CarrerList.Find(p => p.pass_info.instance_id == m_LevelData[i].ID);
            if (tmpEle2 != null)
            {
                tmpEle = tmpEle2;
                lastLevel = m_LevelData[i];
            }
            else
            {
                if (i != 0 && m_LevelData[i].Unlock_Stars <= totalStar)
                {
                    if (tmpEle != null && tmpEle.pass_info.star >=DataConfigGame.FrontStarOpen)
                        return m_LevelData[i];

                    return lastLevel == null ? m_LevelData[0] : lastLevel;
                }
                else
                {
                    return lastLevel == null ? m_LevelData[0] : lastLevel;
                }
            }
        }
        // When every level has been played, the last configured level is returned. An empty
        // configuration throws here.
        return m_LevelData[m_LevelData.Count - 1];
    }

    /// <summary>
    /// Returns the first career entry with this instance_id, or null. UpdateCarrerInfo relies on it
    /// for both lookups.
    /// </summary>
    public CarrerClientEle GetCarrerInfoWithID(uint ID)
    {
        for (int i = 0; i < CarrerList.Count; i++)
        {
            if (CarrerList[i].pass_info.instance_id == ID)
            {
                return CarrerList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Needs both a positive play count and at least the given number of stars, so a star argument
    /// of 0 asks only whether the level was played. An unknown ID gives false.
    /// </summary>
    public bool HadPlayedEle(uint ID, uint star)
    {
        for (int i = 0; i < CarrerList.Count; i++)
        {
            if (CarrerList[i].pass_info.instance_id == ID)
            {
                // 这个接口识别的是times的判断
                if ((CarrerList[i].times > 0) && (CarrerList[i].pass_info.star >= star))
                    return true;
                else
                    return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Caps the stored stars at the level's configured maximum. Example: 5 stored stars on a 3-star
    /// level give 3. An unplayed level gives 0.
    /// </summary>
    public int GetStarCountByID(uint ID)
    {
        for (int i = 0; i < CarrerList.Count; i++)
        {
            if (CarrerList[i].pass_info.instance_id == ID)
            {
                int maxStar = (int)DataConfigLevel.Singleton().GetLevelInfoByID(ID).Stars;
                return CarrerList[i].pass_info.star > maxStar ? maxStar : CarrerList[i].pass_info.star;
            }
        }
        return 0;
    }

    /// <summary>
    /// Records a finished career run, then recomputes the furthest unlocked level in that level's
    /// chapter. A newly unlocked level is queued in unLockCareerInfo.
    /// </summary>
    public void UpdateCarrerInfo(uint ID, byte StarCount)
    {
        CarrerClientEle tmpEle = GetCarrerInfoWithID(ID);

        // Stars only increase. A lower result on a replay neither changes them nor marks the level
        // as just played.
        if (tmpEle != null && StarCount > tmpEle.pass_info.star)
        {
            tmpEle.pass_info.star = StarCount;
            playedEleInfo = tmpEle;
        }
        else if (tmpEle == null)
        {
            // A first run counts one play, and it is shown as just played only when it earned at
            // least one star.
            tmpEle = new CarrerClientEle();
            tmpEle.times = 1;
            tmpEle.pass_info.instance_id = ID;
            tmpEle.pass_info.star = StarCount;
            CarrerList.Add(tmpEle);
            if (StarCount > 0)
            {
                playedEleInfo = tmpEle;
            }
        }

        // This also rebuilds m_CacheUnLockedLevel for the chapter of the level just played.
        m_CurrentUnLockedInfo = UpdateUnLockedLevel(ID);

        // tmpEle is reused here to hold the career entry of the unlocked level, not the level just
        // played.
        tmpEle = GetCarrerInfoWithID(m_CurrentUnLockedInfo.ID);

        // Only a change in the furthest unlocked level is announced, and only while that level has
        // not been played yet.
        if (m_CurrentUnLockedInfo != m_CacheUnlockedInfo)
        {
            if (tmpEle == null || (tmpEle != null && tmpEle.times == 0))
                unLockCareerInfo.Add(m_CurrentUnLockedInfo);
        }
        m_CacheUnlockedInfo = m_CurrentUnLockedInfo;
    }

    /// <summary>
    /// Filled by UpdateUnLockedLevel. GetUnLockedLevel returns this same list object, so a caller
    /// holding it sees later rebuilds.
    /// </summary>
    private List<LevelDataInfo> m_CacheUnLockedLevel = new List<LevelDataInfo>();
    public List<LevelDataInfo> GetUnLockedLevel()
    {
        return m_CacheUnLockedLevel;
    }
    /// <summary>
    /// Example with FrontStarOpen at 2: the chapter's first level is always unlocked. L2 is
    /// unlocked if the total reaches its Unlock_Stars and L1 has 2 stars. If L3 fails that test, L3
    /// is still listed and the walk stops, so L2 is returned.
    /// </summary>
    public LevelDataInfo UpdateUnLockedLevel(uint id)
    {
        m_CacheUnLockedLevel.Clear();
        LevelDataInfo lastUnLockInfor = null;
        DataConfigLevel dataLevel = DataConfigLevel.Singleton();
        LevelDataInfo levelInfo = dataLevel.GetLevelInfoByID(id);
        // Only main and opposition levels unlock others. Any other ID returns null, which makes
        // UpdateCarrerInfo throw when it reads the ID.
        if (levelInfo == null || (levelInfo.MainType != CompetitionType.eCAREER_COMPETITION && levelInfo.MainType != CompetitionType.eDISTANCE_COMPETITION))
            return lastUnLockInfor;
        List<LevelDataInfo> dataInfoList = dataLevel.GetLevelInfoByChapterID(levelInfo.SubType);

        for (int i = 0; i < dataInfoList.Count; i++)
        {
            // Within a chapter, a level counts as unlocked when the total stars reach its
            // requirement and the previous level has at least FrontStarOpen stars. The first
            // locked level is still listed, then the loop stops.
            if (i == 0 || (dataInfoList[i].Unlock_Stars <= GetTotalStar() && GetStarCountByID(dataInfoList[i - 1].ID)>=DataConfigGame.FrontStarOpen))
            {
                m_CacheUnLockedLevel.Add(dataInfoList[i]);
                lastUnLockInfor = dataInfoList[i];
            }
            else
            {
                m_CacheUnLockedLevel.Add(dataInfoList[i]);
                break;
            }
        }

        return lastUnLockInfor;
    }

    /// <summary>
    /// Returns the last entry in list order with at least one star. That is the order entries were
    /// added, not level order, and the result is null when no level has stars.
    /// </summary>
    public CarrerClientEle GetLastPlayedCareerEleInfo()
    {
        CarrerClientEle lastEle = null;
        for (int i = 0; i < CarrerList.Count; i++)
        {
            if (CarrerList[i].pass_info.star >= 1)
            {
                lastEle = CarrerList[i];
            }
        }
        return lastEle;
    }

    /// <summary>
    /// Counts a run without touching stars. An unknown level is added with one play and zero
    /// results.
    /// </summary>
    public void UpdateCareerCompitionTimes(uint sceneID)
    {
        var m_Ele = CarrerList.Find(p => p.pass_info.instance_id == sceneID);
        if (m_Ele == null)
        {
            m_Ele = new CarrerClientEle();
            m_Ele.times = 1;
            m_Ele.pass_info.instance_id = sceneID;
            m_Ele.pass_info.star = 0;
            m_Ele.pass_info.drift_distance = 0;
            m_Ele.pass_info.destory_car = 0;
            m_Ele.pass_info.cost_time = 0;
            CarrerList.Add(m_Ele);
        }
        else
        {
            m_Ele.times++;
        }
    }

    /// <summary>
    /// Looks up each entry's level configuration, so every instance_id in CarrerList is expected to
    /// exist in DataConfigLevel.
    /// </summary>
    public uint GetTotalStar()
    {
        uint totalStar = 0;
        uint maxShowStar = 0;
        for (int i = 0; i < CarrerList.Count; i++)
        {
            if (CarrerList[i] != null)
            {
                maxShowStar = DataConfigLevel.Singleton().GetLevelInfoByID(CarrerList[i].pass_info.instance_id).Stars;
                // Stars are capped at each level's configured maximum, so extra stars from the
                // server do not inflate the total.
                totalStar += CarrerList[i].pass_info.star > maxShowStar ? maxShowStar : CarrerList[i].pass_info.star;
            }
        }
        return totalStar;
    }

    /// <summary>
    /// Reports whether the level is waiting in the newly unlocked queue.
    /// </summary>
    public bool IsNewLevel(uint raceID)
    {
        if (unLockCareerInfo.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < unLockCareerInfo.Count; i++)
        {
            if (unLockCareerInfo[i].ID == raceID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the position of the level in the unlock queue. 0 is returned both for the first
    /// entry and when the ID is absent.
    /// </summary>
    public int GetUnlockIndex(uint raceID)
    {
        if (unLockCareerInfo.Count == 0)
        {
            return 0;
        }
        for (int i = 0; i < unLockCareerInfo.Count; i++)
        {
            if (unLockCareerInfo[i].ID == raceID)
            {
                return i;
            }
        }
        return 0;
    }

    public void ClearLevelUnLockInfo()
    {
        unLockCareerInfo.Clear();
    }

    public void ClearCareerPlayedInfo()
    {
        playedEleInfo = null;
    }

    /// <summary>
    /// 清除当前经典赛积分
    /// </summary>
    public void ClearClassicScore(CompetitionType competitionType, uint ruleType = 0)
    {
        // Zeroes both scores of every entry of the given type whose id equals ruleType, and play
        // counts are kept. The default ruleType of 0 matches only entries whose id is 0.
        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i].competition_type == competitionType && CompetitionList[i].id == ruleType)
            {
                CompetitionList[i].param_1 = 0u;
                CompetitionList[i].param_2 = 0u;
            }
        }
    }

    /// <summary>
    /// 计算经典赛积分(ruleType不需要传参时赋值为25)
    /// </summary>
    public uint GetClaasicTotalScore(InstanceRuleType ruleType = InstanceRuleType.IRT_INVALID)
    {
        // Adds up param_2, which for classic entries is the score divided by ten. With the default
        // IRT_INVALID every classic entry is counted; otherwise only entries whose id, read as a
        // byte rule type, equals ruleType.
        uint totalScore = 0;
        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i].competition_type != CompetitionType.eCLASSICAL_COMPETITION)
            {
                continue;
            }
            // TIME doubles as "all rules" here, so the default sums every classic entry.
            if (ruleType != InstanceRuleType.IRT_INVALID && ruleType != ((InstanceRuleType)(byte)CompetitionList[i].id))
            {
                continue;
            }
            totalScore += CompetitionList[i].param_2;
        }
        return totalScore;
    }

    /// <summary>
    /// Returns param_2 of the first classic entry for the scene, or 0 when the scene has none.
    /// </summary>
    public uint GetClassicLevelScore(uint sceneID)
    {
        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i].competition_type != CompetitionType.eCLASSICAL_COMPETITION)
            {
                continue;
            }
            if (CompetitionList[i].scene_id == sceneID)
            {
                return CompetitionList[i].param_2;
            }
        }
        return 0;
    }

    /// <summary>
    /// Adds up param_2 of non-null entries whose type and id both match, with no classic-specific
    /// conversion.
    /// </summary>
    public uint GetClassicSubTotalScore(CompetitionType competitionType, uint exType)
    {
        uint totalScore = 0;
        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i] != null && CompetitionList[i].competition_type == competitionType && CompetitionList[i].id == exType)
            {
                totalScore += CompetitionList[i].param_2;
            }
        }

        return totalScore;
    }

    /// <summary>
    /// Scans every board of the type and scene. The last row with the logged-in user's ID wins, and
    /// its float score is truncated to uint.
    /// </summary>
    public uint GetClassicScoreInRank(CompetitionType m_CompetitionType, uint m_sceneID)
    {
        uint loginCharIdx = DataUserManager.Singleton().GetUserInfo().ID;

        uint maxScore = 0;
        for (int i = 0; i < myLevelRankInfos.Count; i++)
        {

            // Ranks for other types or scenes are skipped.
            if (myLevelRankInfos[i].competitionType != m_CompetitionType ||
                myLevelRankInfos[i].ID != m_sceneID)
                continue;

            for (int rankDataCount = 0; rankDataCount < myLevelRankInfos[i].m_RankDataList.Count; rankDataCount++)
            {
                if (myLevelRankInfos[i].m_RankDataList[rankDataCount].char_idx == loginCharIdx)
                {
                    maxScore = (uint)myLevelRankInfos[i].m_RankDataList[rankDataCount].score;
                }
            }
        }
        return maxScore;
    }

    /// <summary>
    /// 车主赛大联赛专用次数接口
    /// </summary>
    public List<ClientCompetitionEle> GetBigLeagueCompetitionList()
    {
        // Returns a new list on every call, so changing the list does not change CompetitionList,
        // though its entries are the same objects.
        List<ClientCompetitionEle> tmpCompetitionList = new List<ClientCompetitionEle>();
        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i] == null)
                continue;
            if (CompetitionList[i].competition_type == CompetitionType.eBIG_LEAGUE)
            {
                tmpCompetitionList.Add(CompetitionList[i]);
            }
        }
        return tmpCompetitionList;
    }

    /// <summary>
    /// Returns the first big-league entry for the scene by scanning CompetitionList directly, or
    /// null.
    /// </summary>
    public ClientCompetitionEle GetBigLeagueCompetition(uint sceneID)
    {
        List<ClientCompetitionEle> tmpCompetitionList = GetBigLeagueCompetitionList();
        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i] == null)
                continue;
            if (CompetitionList[i].competition_type == CompetitionType.eBIG_LEAGUE && CompetitionList[i].scene_id == sceneID)
            {
                return CompetitionList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// levelIndex is compared with the uint param_1 after both are widened, so a negative index
    /// never matches.
    /// </summary>
    public ClientCompetitionEle GetDailyRewardCompetition(int levelIndex)
    {
        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i] == null)
                continue;
            if (CompetitionList[i].competition_type == CompetitionType.eBIG_AWARD_COMPETITION && CompetitionList[i].param_1 == levelIndex)
            {
                return CompetitionList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Requires the station index in param_1 and the scene ID to match together.
    /// </summary>
    public ClientCompetitionEle GetDailyRewardCompitionWithID(uint exType, uint StationID)
    {
        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i] == null)
                continue;
            if (CompetitionList[i].competition_type == CompetitionType.eBIG_AWARD_COMPETITION && CompetitionList[i].param_1 == exType && CompetitionList[i].scene_id == StationID)
                return CompetitionList[i];
        }
        return null;
    }

    /// <summary>
    /// Adds up the best times stored for one station index. These are whole seconds, because
    /// RefreshBigRewardEle truncates them.
    /// </summary>
    public uint GetRewardSubStationTotalScore(uint exType)
    {
        uint score = 0;

        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i] == null)
                continue;
            if (CompetitionList[i].competition_type == CompetitionType.eBIG_AWARD_COMPETITION && CompetitionList[i].param_1 == exType)
            {
                score += CompetitionList[i].param_2;
            }
        }

        return score;
    }

    /// <summary>
    /// Adds the player's float scores from every grand-prix board and truncates only the total.
    /// Example: 12.4 and 13.7 give 26.1, returned as 26.
    /// </summary>
    public uint GetBigRewardTotalScore(uint charIdx)
    {
        float score = 0;
        for (int i = 0; i < myLevelRankInfos.Count; i++)
        {
            if (myLevelRankInfos[i].competitionType != CompetitionType.eBIG_AWARD_COMPETITION)
                continue;

            for (int j = 0; j < myLevelRankInfos[i].m_RankDataList.Count; j++)
            {
                if (myLevelRankInfos[i].m_RankDataList[j].char_idx == charIdx)
                {
                    score += myLevelRankInfos[i].m_RankDataList[j].score;
                }
            }
        }
        return (uint)score;
    }

    object OnHandleGetAwardResult(object pSender)
    {
        // Only car-challenge entries are examined, and every one whose id equals the car's ID is
        // affected.
        var rep = pSender as RepCarChallengeAwardResult;
        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i].competition_type != CompetitionType.eCAR_CHALLENGE_COMPETITION)
                continue;
            if (CompetitionList[i].id == rep.car_tid && rep.result_type != CAR_CHALLENGE_AWARD_RESULT.RECYCLE_PART_SUCCESS)
            {
                // Claiming any reward except a part recycle clears the car's scene and progress
                // and counts the claim.
                CompetitionList[i].scene_id = 0;
                CompetitionList[i].param_1 = 0;
                CompetitionList[i].times += 1;
            }
        }
        return null;
    }

    object OnHandleCarChallengeEvent(object pSender)
    {
        // Clears param_1 of the car's entry when it exists; otherwise the event is ignored.
        var rep = (NotifyCarChallengeEvent)pSender;

        var targetEle = GetSingleCompetitionEleWithID(CompetitionType.eCAR_CHALLENGE_COMPETITION, rep.car_idx);
        if (targetEle != null)
        {
            targetEle.param_1 = 0;
        }
        return null;
    }

    object OnHandleRankInfo(object pSender)
    {
        var rep = pSender as RepFriendCompDataList;

        // Types without a case in GetSceneID map to scene 0.
        uint LevelSceneID = GetSceneID(rep.idx, rep.data_type);

        // Packets are merged into one temporary rank until is_finish. A packet for another scene
        // or type starts over and drops the partial list.
        if (tempRankInfo == null || tempRankInfo.ID != LevelSceneID || rep.data_type != tempRankInfo.competitionType)
        {
            tempRankInfo = new LevelRankInfo();
            tempRankInfo.ID = LevelSceneID;
            tempRankInfo.competitionType = rep.data_type;
            tempRankInfo.receiveTime = Time.realtimeSinceStartup;
        }

        InstanceRuleType classicPlayed = InstanceRuleType.IRT_INVALID;

        if (rep.data_type == CompetitionType.eCLASSICAL_COMPETITION)
        {
            classicPlayed = (InstanceRuleType)(byte)DataConfigLevel.Singleton().GetLevelInfoByID(LevelSceneID).ExType;
            tempRankInfo.ruleType = classicPlayed;
        }

        for (int i = 0; i < rep.amount; i++)
        {
            RankItemInfo item = new RankItemInfo();
            item.char_idx = rep.elems[i].char_idx;
            // Scores are converted with the board's type. Only classic boards pass a rule type, so
            // other types use GetScore's type-level branch.
            item.score = (GetScore(rep.elems[i].score, tempRankInfo.competitionType, classicPlayed));
            // Names are kept only for rows flagged as global, and never for relay boards.
            if (rep.elems[i].is_global == 1 && rep.data_type != CompetitionType.eRELAY_COMPETITION)
            {
                item.name = rep.elems[i].name;
            }
            tempRankInfo.m_RankDataList.Add(item);
        }

        if (rep.is_finish == 1)
        {
            // An older list for the same type and scene is removed first, so only one rank per
            // type and scene is kept.
            if (HadRank(rep.data_type, LevelSceneID))
            {
                RemoveOldRank(rep.data_type, LevelSceneID);
            }

            // Called on the finished board before it is published in myLevelRankInfos.
            tempRankInfo.RefreshRank();

            myLevelRankInfos.Add(tempRankInfo);

            // Clearing the temporary rank lets the next packet start a new list.
            tempRankInfo = null;
        }
        return null;
    }

    object OnHandleWorldLeagueRankInfo(object pSender)
    {
        var rep = pSender as RepWorldLeagueSelfRank;
        // The `as` cast gives the rank, which overwrites any earlier value.
        m_worldLeagueSelfRank = rep.rank;
        // This handler unregisters itself, so only the first self-rank reply after OnEnable is
        // stored.
        UnRegistEvent(GameEvent.WebEvent.KMSGIDX_REP_WORLD_LEAGUE_SELF_RANK, OnHandleWorldLeagueRankInfo);
        return null;
    }

    object OnHandleClassicRankInfo(object pSender)
    {
        // Works like OnHandleRankInfo but fixed to classic boards. The rule type comes from the
        // level's ExType and decides how GetScore converts each score.
        var rep = pSender as RepClassicalInstnaceResultList;

        //经典赛等级对应的情景ID
        uint LevelSceneID = GetSceneID(rep.idx, CompetitionType.eCLASSICAL_COMPETITION);

        if (tempRankInfo == null || tempRankInfo.ID != LevelSceneID)
        {
            tempRankInfo = new LevelRankInfo();
            tempRankInfo.ID = LevelSceneID;
            tempRankInfo.ruleType = (InstanceRuleType)(byte)DataConfigLevel.Singleton().GetLevelInfoByID(LevelSceneID).ExType;
            tempRankInfo.competitionType = CompetitionType.eCLASSICAL_COMPETITION;
            tempRankInfo.receiveTime = Time.realtimeSinceStartup;
        }

        for (int i = 0; i < rep.amount; i++)
        {
            RankItemInfo item = new RankItemInfo();
            item.char_idx = rep.elems[i].char_idx;
            item.score = (GetScore(rep.elems[i].score, tempRankInfo.competitionType, tempRankInfo.ruleType));
            if (rep.elems[i].is_global == 1)
            {
                item.name = rep.elems[i].name;
            }
            tempRankInfo.m_RankDataList.Add(item);
        }

        if (rep.is_finish == 1)
        {
            if (HadRank(CompetitionType.eCLASSICAL_COMPETITION, LevelSceneID))
            {
                RemoveOldRank(CompetitionType.eCLASSICAL_COMPETITION, LevelSceneID);
            }

            tempRankInfo.RefreshRank();

            myLevelRankInfos.Add(tempRankInfo);

            tempRankInfo = null;
        }
        return null;
    }

    object OnHandleDailyRewardRankInfo(object pSender)
    {
        var rep = pSender as RepFriendBigAwardDataList;

        // Uses the same GetSceneID conversion as the friend board, so a grand-prix level index
        // maps to index plus one.
        uint LevelSceneID = GetSceneID(rep.level, rep.competition_type);

        // This accumulator never checks the scene, so a second request that arrives before
        // is_finish would mix into the first.
        if (tempRewardRank == null)
        {
            tempRewardRank = new LevelRankInfo();
            tempRewardRank.competitionType = rep.competition_type;
            tempRewardRank.ID = LevelSceneID;
        }

        for (int i = 0; i < rep.amount; i++)
        {
            RankItemInfo item = new RankItemInfo();
            item.char_idx = rep.elems[i].char_idx;

            // Each row's array length follows its own score array, and the scores are copied into
            // float values.
            float[] scores = new float[rep.elems[i].score.Length];
            for (int j = 0; j < rep.elems[i].score.Length; j++)
            {
                // An item's score is the sum of its stage scores, and the per-stage values are
                // kept in param.
                item.score += rep.elems[i].score[j];
                scores[j] = rep.elems[i].score[j];
            }
            item.param = scores;

            if (rep.elems[i].is_global == 1)
            {
                item.name = rep.elems[i].name;
            }

            // A player repeated across packets keeps only the latest entry.
            var Ele = tempRewardRank.m_RankDataList.Find(p => p.char_idx == item.char_idx);
            if (Ele!=null)
            {
                tempRewardRank.m_RankDataList.Remove(Ele);
            }
            tempRewardRank.m_RankDataList.Add(item);
        }

        if (rep.is_finish == 1)
        {
            // HadRank matches the exact scene ID computed above.
            if (HadRank(rep.competition_type, LevelSceneID))
            {
                // An existing board is merged in place rather than replaced, so references held
                // elsewhere stay valid.
                UpdateOldRank(tempRewardRank);
            }
            else
            {
                tempRewardRank.RefreshRank();
                myLevelRankInfos.Add(tempRewardRank);
            }
            tempRewardRank = null;
        }
        return null;
    }

    object OnHandleMadMenRankList(object pSender)
    {
        RepMadManRankList rep = pSender as RepMadManRankList;

        // Madman rank types are stored as rule types shifted by 16. ReqMadMenRankList subtracts
        // the same 16, so both sides must change together.
        InstanceRuleType sceneRuleType = (InstanceRuleType)((byte)(rep.rank_type + 16));

        // The rule type doubles as the board ID. Example: rank_type 1 is stored as ID and rule
        // type 17.
        uint LevelSceneID = (uint)sceneRuleType;

        // The ID is fixed when the board is created, so every packet until is_finish is stored
        // under the first packet's rank type.
        if (tempMadMenRank == null)
        {
            tempMadMenRank = new LevelRankInfo();
            tempMadMenRank.ID = LevelSceneID;
            tempMadMenRank.ruleType = sceneRuleType;
            tempMadMenRank.competitionType = CompetitionType.eMADMAN_COMPETITION;
            tempMadMenRank.receiveTime = Time.realtimeSinceStartup;
        }

        for (int i = 0; i < rep.amount; i++)
        {
            RankItemInfo item = new RankItemInfo();
            item.char_idx = rep.elems[i].char_idx;
            item.score = (GetScore(rep.elems[i].score, tempMadMenRank.competitionType, tempMadMenRank.ruleType));
            item.poriraitID = rep.elems[i].avatar_idx;
            item.name = rep.elems[i].name;
            // param holds two values: the player's PvP score first, then the car template ID.
            uint[] temp = new uint[2];
            temp[0] = rep.elems[i].pvp_score;
            temp[1] = rep.elems[i].car_tmp_id;
            item.param = temp;
            tempMadMenRank.m_RankDataList.Add(item);
        }

        if (rep.is_finish == 1)
        {
            if (HadRank(CompetitionType.eMADMAN_COMPETITION, LevelSceneID))
            {
                RemoveOldRank(CompetitionType.eMADMAN_COMPETITION, LevelSceneID);
            }

            tempMadMenRank.RefreshRank();

            myLevelRankInfos.Add(tempMadMenRank);

            tempMadMenRank = null;
        }
        return null;
    }

    object OnHandleCarMasterRankList(object pSender)
    {
        RepCarMasterRankList rep = pSender as RepCarMasterRankList;

        // The server index maps to a car-master scene through the +1001 offset. Example: index 0
        // gives 1001.
        uint LevelSceneID = GetSceneID(rep.idx, CompetitionType.eCAR_MASTER_COMPETITION);

        if (tempCarMasterRank == null)
        {
            tempCarMasterRank = new LevelRankInfo();
            tempCarMasterRank.ID = LevelSceneID;
            tempCarMasterRank.competitionType = CompetitionType.eCAR_MASTER_COMPETITION;
            tempCarMasterRank.receiveTime = Time.realtimeSinceStartup;
        }

        for (int i = 0; i < rep.amount; i++)
        {
            RankItemInfo item = new RankItemInfo();
            item.char_idx = rep.elems[i].char_idx;
            item.score = (GetScore(rep.elems[i].score, tempCarMasterRank.competitionType, InstanceRuleType.IRT_INVALID));
            // The ranking continues from the server's begin_ranking, so a page starting at 51
            // numbers its items 51, 52 and so on.
            item.ranking = (uint)i + rep.begin_ranking;
            if (DataUserManager.Singleton().GetUserInfo().ID == rep.elems[i].char_idx)
            {
                // selfIndex is the position within the current packet, not within the whole list.
                tempCarMasterRank.selfIndex = i;
            }
            tempCarMasterRank.m_RankDataList.Add(item);
        }

        if (rep.is_finish == 1)
        {
            if (HadRank(CompetitionType.eCAR_MASTER_COMPETITION, LevelSceneID))
            {
                RemoveOldRank(CompetitionType.eCAR_MASTER_COMPETITION, LevelSceneID);
            }

            // This board is published without calling RefreshRank.
            myLevelRankInfos.Add(tempCarMasterRank);

            tempCarMasterRank = null;
        }
        return null;
    }

    object OnHandleBigRewardRankList(object pSender)
    {
        RepBigAwardRankList rep = pSender as RepBigAwardRankList;

        // The server index is used as the board ID directly, without the +1 that GetSceneID
        // applies to grand-prix friend boards.
        uint LevelSceneID = rep.idx;

        if (tempBigRewardRank == null)
        {
            tempBigRewardRank = new LevelRankInfo();
            tempBigRewardRank.ID = LevelSceneID;
            tempBigRewardRank.competitionType = CompetitionType.eBIG_AWARD_COMPETITION;
            tempBigRewardRank.receiveTime = Time.realtimeSinceStartup;
        }

        for (int i = 0; i < rep.amount; i++)
        {
            RankItemInfo item = new RankItemInfo();
            item.char_idx = rep.elems[i].char_idx;
            item.score = (GetScore(rep.elems[i].score, tempBigRewardRank.competitionType));
            // param holds the car template ID of each row.
            item.param = rep.elems[i].car_tid;
            item.ranking = (uint)i + rep.begin_ranking;
            if (DataUserManager.Singleton().GetUserInfo().ID == rep.elems[i].char_idx)
            {
                tempBigRewardRank.selfIndex = i;
            }
            tempBigRewardRank.m_RankDataList.Add(item);
        }

        if (rep.is_finish == 1)
        {
            if (HadRank(CompetitionType.eBIG_AWARD_COMPETITION, LevelSceneID))
            {
                RemoveOldRank(CompetitionType.eBIG_AWARD_COMPETITION, LevelSceneID);
            }

            myLevelRankInfos.Add(tempBigRewardRank);

            tempBigRewardRank = null;
        }
        return null;
    }

    object OnHandleBigLeagueRankList(object pSender)
    {
        RepBigLeagueRankList rep = pSender as RepBigLeagueRankList;
        m_BigLeagueMaxDistance = rep.raceDisList;

        // League ranks are always stored under ID 0, so a new list always replaces the previous
        // one.
        uint LevelSceneID = 0;

        if (tempBigLeagueRank == null)
        {
            tempBigLeagueRank = new LevelRankInfo();
            tempBigLeagueRank.ID = LevelSceneID;
            tempBigLeagueRank.competitionType = CompetitionType.eBIG_LEAGUE;
            tempBigLeagueRank.receiveTime = Time.realtimeSinceStartup;
        }

        for (int i = 0; i < rep.amount; i++)
        {
            RankItemInfo item = new RankItemInfo();
            item.char_idx = rep.itemList[i].char_idx;
            item.name = rep.itemList[i].char_name;
            item.score = rep.itemList[i].distance;
            // param holds the avatar index. score is the raw distance, without a GetScore
            // conversion.
            item.param = rep.itemList[i].avatar_idx;
            // The ranking counts items across every packet of this list, because the temporary
            // rank survives until is_finish.
            item.ranking = (uint)tempBigLeagueRank.m_RankDataList.Count + 1;

            if (DataUserManager.Singleton().GetUserInfo().ID == rep.itemList[i].char_idx)
            {
                // selfIndex uses the position within the packet, while ranking counts across
                // packets, so the two can differ on later packets.
                tempBigLeagueRank.selfIndex = i;
            }
            tempBigLeagueRank.m_RankDataList.Add(item);
        }

        if (rep.is_finish == 1)
        {
            if (HadRank(CompetitionType.eBIG_LEAGUE, LevelSceneID))
            {
                RemoveOldRank(CompetitionType.eBIG_LEAGUE, LevelSceneID);
            }

            myLevelRankInfos.Add(tempBigLeagueRank);

            tempBigLeagueRank = null;
        }
        return null;
    }

    object OnHandleLanbetecRankList(object pSender)
    {
        RepLanbetecTopRank rep = pSender as RepLanbetecTopRank;

        // rank_type is the board ID: 0 for the distance ranking and 1 for the timed one.
        uint LevelSceneID = rep.rank_type;

        if (tempLanbetecRank == null)
        {
            tempLanbetecRank = new LevelRankInfo();
            tempLanbetecRank.ID = LevelSceneID;
            tempLanbetecRank.competitionType = CompetitionType.eDISTANCE_COMPETITION;
            tempLanbetecRank.receiveTime = Time.realtimeSinceStartup;
        }

        for (int i = 0; i < rep.amount; i++)
        {
            RankItemInfo item = new RankItemInfo();
            item.char_idx = rep.elems[i].char_idx;
            // Distance arrives in hundredths and the time in thousandths. Example: 123456 becomes
            // 1234.56 and 65000 becomes 65.0.
            item.score = (float)rep.elems[i].distance / 100;
            if (rep.rank_type == 1)
            {
                item.param = (float)rep.elems[i].time / 1000;
            }
            // Rankings restart at 1 in every packet rather than continuing from the earlier
            // packets.
            item.ranking = (uint)(i + 1);
            if (DataUserManager.Singleton().GetUserInfo().ID == rep.elems[i].char_idx)
            {
                // Unlike the other rank lists, this self index is one-based.
                tempLanbetecRank.selfIndex = i + 1;
            }
            tempLanbetecRank.m_RankDataList.Add(item);
        }

        if (rep.is_finish == 1)
        {
            if (HadRank(CompetitionType.eDISTANCE_COMPETITION, LevelSceneID))
            {
                RemoveOldRank(CompetitionType.eDISTANCE_COMPETITION, LevelSceneID);
            }

            myLevelRankInfos.Add(tempLanbetecRank);

            tempLanbetecRank = null;
        }
        return null;
    }

    /// <summary>
    /// Returns the first board that matches the ID and type, or null. Example: a board received at
    /// 100 s with a RefreshTime of 60 is stale after 160 s, so a call at 161 s with canReq true
    /// sends a request and still returns the old board.
    /// </summary>
    public LevelRankInfo GetRankInfo(uint ID, CompetitionType ranType, bool canReq = false)
    {
        LevelRankInfo mRankInfo = null;
        for (int i = 0; i < myLevelRankInfos.Count; i++)
        {
            if (myLevelRankInfos[i].ID == ID && myLevelRankInfos[i].competitionType == ranType)
            {
                mRankInfo = myLevelRankInfos[i];
                break;
            }
        }

        // A cached rank counts as stale after DataConfigGame.RefreshTime seconds. It is still
        // returned, and a refresh is only requested when canReq is true.
        if (mRankInfo == null || (Time.realtimeSinceStartup - mRankInfo.receiveTime > DataConfigGame.RefreshTime))
        {
            if (canReq)
            {
                if (ranType == CompetitionType.eMADMAN_COMPETITION)
                {
                    // For madman boards the ID is the rule type, so it is cast back to
                    // InstanceRuleType before the 16 is subtracted.
                    ReqMadMenRankList(ranType, (InstanceRuleType)((byte)ID));
                }
                else if (ranType == CompetitionType.eCAR_MASTER_COMPETITION)
                {
                    // Car-master and grand-prix requests carry the stored ID, which the request
                    // helpers convert back to a wire index.
                    ReqCarMasterRankList(ID);
                }
                else if (ranType == CompetitionType.eBIG_AWARD_COMPETITION)//大奖赛词条
                {
                    ReqBigRewardRankList(ID);
                }
                else if (ranType == CompetitionType.eBIG_LEAGUE)
                {
                    ReqBigLeagueRankList();
                }
                else if (ranType == CompetitionType.eDISTANCE_COMPETITION)
                {
                    // For distance boards the ID is the rank type, 0 or 1, sent as a byte.
                    ReqLanbetecTopRank((byte)ID);
                }
                else
                {
                    // Every other type goes through the friend-data request, which converts the
                    // scene ID back into a wire index.
                    ReqTargetStationFriendRank(ranType, ID);
                    //大奖赛
                    if (ranType == CompetitionType.eBIG_AWARD_COMPETITION)
                    {
                        if (mRankInfo == null)
                        {
                            mRankInfo = new LevelRankInfo();
                            mRankInfo.competitionType = CompetitionType.eBIG_AWARD_COMPETITION;
                            mRankInfo.ID = ID;
                            myLevelRankInfos.Add(mRankInfo);
                        }
                    }
                }
            }
        }
        return mRankInfo;
    }

    /// <summary>
    /// Example: classic scene 400003 is sent as index 2. Types without an offset case in
    /// GetInstanceIdx send 0.
    /// </summary>
    public void ReqTargetStationFriendRank(CompetitionType comType, uint ID)
    {
        ReqFriendSpecialData mReqData = new ReqFriendSpecialData();
        mReqData.idx = this.GetInstanceIdx(ID, comType);
        mReqData.data_type = comType;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_FRIEND_SPECIAL_DATA, mReqData);
    }

    public void ReqMadMenRankList(CompetitionType comType, InstanceRuleType ruleType)
    {
        // The shifted value is sent as the request's rank type.
        ReqMadManRankList mReqData = new ReqMadManRankList();
        // This is the inverse of the +16 shift in OnHandleMadMenRankList. Example: rule type 17
        // becomes rank type 1.
        mReqData.rank_type = (MadManRankType)(((int)ruleType) - 16);
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CHALLENGE_RANG_LIST, mReqData);
    }

    /// <summary>
    /// Example: scene 1004 is requested as index 3, together with the logged-in user's ID.
    /// </summary>
    void ReqCarMasterRankList(uint sceneID)
    {
        ReqCarMasterRank mReqData = new ReqCarMasterRank();
        mReqData.char_idx = DataUserManager.Singleton().GetUserInfo().ID;
        mReqData.idx = GetInstanceIdx(sceneID, CompetitionType.eCAR_MASTER_COMPETITION);
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_MASTER_RANK, mReqData);
    }

    /// <summary>
    /// The index is cast to a byte as it stands, so values above 255 wrap.
    /// </summary>
    void ReqBigRewardRankList(uint index)
    {
        ReqBigAwardRank mReqData = new ReqBigAwardRank();
        mReqData.char_idx = DataUserManager.Singleton().GetUserInfo().ID;
        mReqData.idx = (byte)index;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_BIG_AWARD_RANK, mReqData);
    }

    void ReqBigLeagueRankList()
    {
        ReqBigLeagueRank mReqData = new ReqBigLeagueRank();
        mReqData.char_id = DataUserManager.Singleton().GetUserInfo().ID;
        // The league rank request is sent on the grand-prix rank message ID.
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_BIG_AWARD_RANK, mReqData);
    }

    void ReqLanbetecTopRank(byte rankIndex)
    {
        ReqLanbetecTopRank mReqData = new ReqLanbetecTopRank();
        mReqData.char_idx = DataUserManager.Singleton().GetUserInfo().ID;
        mReqData.rank_type = rankIndex;//0,距离排行,1,计时
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_LANBETEC_TOP_RANK, mReqData);
    }


    /// <summary>
    /// Needs an exact ID match, unlike RemoveOldRank, where 0 matches any ID. HadRank(type, 0) is
    /// therefore true only for a board stored under ID 0.
    /// </summary>
    private bool HadRank(CompetitionType competitionType, uint ID = 0)
    {
        for (int i = 0; i < myLevelRankInfos.Count; i++)
        {
            if (myLevelRankInfos[i].ID == ID && myLevelRankInfos[i].competitionType == competitionType)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// A scratch list reused between calls. It is emptied at the end of each RemoveOldRank call.
    /// </summary>
    List<LevelRankInfo> oldRemoveRank = new List<LevelRankInfo>();
    public void RemoveOldRank(CompetitionType competitionType, uint ID = 0)
    {
        for (int i = 0; i < myLevelRankInfos.Count; i++)
        {
            // An ID of 0 acts as a wildcard and removes every rank of the type, which is why
            // league ranks stored under ID 0 clear them all.
            if (myLevelRankInfos[i].competitionType != competitionType || (ID != 0 && myLevelRankInfos[i].ID != ID))
                continue;

            // Matches are collected first because removing while iterating forward would skip
            // entries.
            oldRemoveRank.Add(myLevelRankInfos[i]);
        }

        for (int i = 0; i < oldRemoveRank.Count; i++)
        {
            myLevelRankInfos.Remove(oldRemoveRank[i]);
        }
        oldRemoveRank.Clear();
    }

    /// <summary>
    /// Merges the new board into every stored board with the same ID and type. Matching rows take
    /// the new param, score and ranking, and unmatched new rows are appended as the same objects.
    /// Old rows absent from the new list are then removed, and the board keeps its identity.
    /// </summary>
    private void UpdateOldRank(LevelRankInfo TmpInfo)
    {
        for (int i = 0; i < myLevelRankInfos.Count; i++)
        {
            if (myLevelRankInfos[i].ID == TmpInfo.ID && myLevelRankInfos[i].competitionType == TmpInfo.competitionType)
            {
                myLevelRankInfos[i].receiveTime = TmpInfo.receiveTime;
                myLevelRankInfos[i].ruleType = TmpInfo.ruleType;
                var rankDataList = new List<RankItemInfo>();
                var temp = TmpInfo.m_RankDataList;
                for (int j = 0; j < temp.Count; j++)
                {
                    // Items are matched by char_idx. New entries update or append, and entries
                    // missing from the new list are removed afterwards.
                    var targetInfo = GetIsContainsTarget(myLevelRankInfos[i].m_RankDataList, temp[j]);
                    if (targetInfo != null)
                    {
                        targetInfo.param = temp[j].param;
                        targetInfo.score =temp[j].score;
                        targetInfo.ranking = temp[j].ranking;
                    }
                    else
                    {
                        myLevelRankInfos[i].m_RankDataList.Add(temp[j]);
                    }
                }
                for (int oldInfoCount = 0; oldInfoCount < myLevelRankInfos[i].m_RankDataList.Count; oldInfoCount++)
                {
                    var targetInfo = GetIsContainsTarget(temp, myLevelRankInfos[i].m_RankDataList[oldInfoCount]);
                    if (targetInfo != null)
                        continue;

                    rankDataList.Add(myLevelRankInfos[i].m_RankDataList[oldInfoCount]);
                }
                for (int l = 0; l < rankDataList.Count; l++)
                {
                    RemoveItemInList(myLevelRankInfos[i].m_RankDataList, rankDataList[l]);
                }
                rankDataList.Clear();
                // The list is re-sorted only after the merge and the removals.
                myLevelRankInfos[i].RefreshRank();
            }
        }
    }

    /// <summary>
    /// Removes only the first row with the same char_idx, and does nothing when none matches.
    /// </summary>
    void RemoveItemInList(List<RankItemInfo> TargetList, RankItemInfo TargetInfo)
    {
        for (int i = 0; i < TargetList.Count; i++)
        {
            if (TargetList[i].char_idx == TargetInfo.char_idx)
            {
                TargetList.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Returns the first row in the list with the same char_idx, or null. Rows are compared by
    /// player ID, not by reference.
    /// </summary>
    RankItemInfo GetIsContainsTarget(List<RankItemInfo> TargetList, RankItemInfo TargetInfo)
    {
        for (int i = 0; i < TargetList.Count; i++)
        {
            if (TargetList[i].char_idx == TargetInfo.char_idx)
            {
                return TargetList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Builds a rank row for the logged-in user from the first entry matching type and scene. The
    /// result is null when no entry matches or that entry has no recorded score.
    /// </summary>
    RankItemInfo AddMySelfRankItem(CompetitionType m_CompetitionType, uint m_SceneID)
    {
        RankItemInfo m_TemporarytRankItemInfo = null;

        for (int i = 0; i < CompetitionList.Count; i++)
        {
            if (CompetitionList[i].competition_type == m_CompetitionType && CompetitionList[i].scene_id == m_SceneID)
            {
                // No entry is made for a race with no recorded score.
                if (CompetitionList[i].param_2 == 0)
                    break;
                if (userInfo == null)
                {
                    userInfo = DataUserManager.Singleton().GetUserInfo();
                }
                m_TemporarytRankItemInfo = new RankItemInfo();
                m_TemporarytRankItemInfo.char_idx = userInfo.ID;
                m_TemporarytRankItemInfo.name = userInfo.UserName;
                // For classic races the rank shows the best raw score kept in param_1, not the
                // summed score in param_2.
                if (m_CompetitionType == CompetitionType.eCLASSICAL_COMPETITION)
                    m_TemporarytRankItemInfo.score = CompetitionList[i].param_1;
                else
                    m_TemporarytRankItemInfo.score = CompetitionList[i].param_2;
                break;
            }
        }

        return m_TemporarytRankItemInfo;
    }

    /// <summary>
    /// Reverses the scene ID offsets used by GetSceneID. Example: car-master scene 1004 gives index
    /// 3, and classic scene 400003 gives 2.
    /// </summary>
    byte GetInstanceIdx(uint sceneID, CompetitionType competitionType)
    {
        uint idx = 0;
        switch (competitionType)
        {
            case CompetitionType.eCAREER_COMPETITION:
                // Scene IDs are offset per race type, so only differences below 256 survive the
                // byte cast at the end. Example: scene 100005 gives index 4.
                idx = sceneID - 100001;
                break;
            case CompetitionType.eCAR_MASTER_COMPETITION:
                idx = sceneID - 1001;
                break;
            case CompetitionType.eBIG_AWARD_COMPETITION:
                idx = sceneID;
                break;
            case CompetitionType.eCLASSICAL_COMPETITION:
                idx = sceneID - 400001;
                break;
            case CompetitionType.eRELAY_COMPETITION:
                break;
            case CompetitionType.eREWARD_COMPETITION:
                break;
            default:
                break;
        }
        // Types without an offset case send index 0, and any difference of 256 or more wraps
        // modulo 256.
        return (byte)idx;
    }

    /// <summary>
    /// Turns a wire index into a scene ID using a fixed offset per type. Example: career index 4
    /// gives 100005, and classic index 2 gives 400003. Types without a case give 0.
    /// </summary>
    public uint GetSceneID(byte InstanceIdx, CompetitionType competitionType)
    {
        uint SceneID = 0;
        switch (competitionType)
        {
            case CompetitionType.eCAREER_COMPETITION:
                SceneID = (uint)InstanceIdx + 100001;
                break;
            case CompetitionType.eCAR_MASTER_COMPETITION:
                SceneID = (uint)InstanceIdx + 1001;
                break;
            case CompetitionType.eCAR_CHALLENGE_COMPETITION:
                // Car-challenge IDs share the car-master offset of 1001.
                SceneID = (uint)InstanceIdx + 1001;
                break;
            case CompetitionType.eCLASSICAL_COMPETITION:
                SceneID = (uint)InstanceIdx + 400001;
                break;
            case CompetitionType.eRELAY_COMPETITION:
                // Global and sporty races map to one fixed scene whatever the index.
                SceneID = 500001;
                break;
            case CompetitionType.eREWARD_COMPETITION:
                SceneID = 600001;
                break;
			case CompetitionType.eBIG_AWARD_COMPETITION:
                // Grand-prix indices are zero-based on the wire but one-based here. GetInstanceIdx
                // passes them through without subtracting 1, so the conversion is not symmetric
                // for this type.
                SceneID = (uint)InstanceIdx + 1;
                break;
            default:                
                break;
        }
        return SceneID;
    }

    /// <summary>
    /// Converts a raw server score into the value shown. Distances and drift arrive in hundredths,
    /// and times arrive inverted against 268435455 in thousandths of a second.
    /// </summary>
    float GetScore(uint ssScore, CompetitionType competitionType, InstanceRuleType ruleType = InstanceRuleType.IRT_INVALID)
    {
        if (competitionType == CompetitionType.eCLASSICAL_COMPETITION)
        {
            switch (ruleType)
            {
                case InstanceRuleType.IRT_CLASSICAL_DIST:
                    // Example: a stunt value of 12345 becomes 123.45.
                    return (float)ssScore / 100;
                case InstanceRuleType.IRT_CLASSICAL_DRIFT:
                    return (float)ssScore / 100;
                case InstanceRuleType.IRT_CLASSICAL_JET:
                    // Dive scores arrive in display units and are only widened to float.
                    return (float)ssScore;
                case InstanceRuleType.IRT_CLASSICAL_CHASE:
                    // BURST scores arrive inverted against the constant 268435455 so that a
                    // smaller time ranks higher on the server; subtracting and dividing by 1000
                    // restores seconds. Example: 268435455 - 268423455 = 12000, which becomes
                    // 12.00.
                    return (float)Math.Round((float)(268435455 - ssScore) / 1000, 2);
                default:
                    break;
            }
        }
        else if (competitionType == CompetitionType.eCAREER_COMPETITION || competitionType == CompetitionType.eRELAY_COMPETITION)
        {
            // Career and global races use the inverted time with two decimals. Example: 268435455
            // - 268423455 = 12000, which becomes 12.00.
            return (float)Math.Round((float)(268435455 - ssScore) / 1000, 2);
		}
		else if (competitionType == CompetitionType.eBIG_AWARD_COMPETITION)
        { 
			// Grand-prix times use the same inversion but keep three decimals. Example: 268435455
			// - 268421955 = 13500, which becomes 13.5.
			return (float)Math.Round((float)(268435455 - ssScore) / 1000, 3);
        }
        else if (competitionType == CompetitionType.eCAR_MASTER_COMPETITION)
        {
            // Example: a car-master score of 4567 becomes 45.67.
            return (float)ssScore / 100;
        }
        else if (competitionType == CompetitionType.eMADMAN_COMPETITION)
        {
            switch (ruleType)
            {
                case InstanceRuleType.IRT_MAD_RACE:
                    // Dividing and then casting to uint drops the fraction. Example: 12345 becomes
                    // 123, not 123.45.
                    ssScore = (uint)((float)ssScore / 100);
                    break;
                case InstanceRuleType.IRT_MAD_DRIFT:
                    ssScore = (uint)((float)ssScore / 100);
                    break;
                case InstanceRuleType.IRT_MAD_JET:
                    break;
                case InstanceRuleType.IRT_MAD_CHASE:
                    // For the madman burst ranking, the cast to uint drops the fraction of the
                    // restored seconds, so 12345 becomes 12 and not 12.345.
                    ssScore = (uint)((float)(268435455 - ssScore) / 1000);
                    break;
                default:
                    break;
            }
        }
        // Anything not matched above, including the madman dive, world-league and opposition
        // paths, returns the raw server value unchanged.
        return (float)ssScore;
    }

    /// <summary>
    /// Looks for the main car with the highest unlock level whose unlock level has been played with
    /// its full configured stars and which the player does not own yet. It returns null when no car
    /// qualifies.
    /// </summary>
    public CarConfigInfo GetBestUnlockedCar()
    {
        LogManager.Log("++++++++++++++++++++++++");
        CarConfigInfo temp = null;

        //按解锁关卡降序排列车辆id
        List<CarConfigInfo> carList = new List<CarConfigInfo>();
        // Only entries with MainType 1 are considered.
        foreach (var item in DataConfigCar.Singleton().infoDic.Values)
        {
            if (item.MainType == 1)//主车
                carList.Add(item);
        }
        for (int i = 0; i < carList.Count; i++)
        {
            for (int j = 0; j < carList.Count; j++)
            {
                // This swap over all pairs leaves the cars in descending order of unlock level.
                if (carList[i].UnlockValue > carList[j].UnlockValue)//越大的越靠前
                {
                    temp = carList[i];
                    carList[i] = carList[j];
                    carList[j] = temp;
                }
            }
        }
        var userCarPort = DataUserManager.Singleton().GetUserCarPort();
        for (int i = 0; i < carList.Count; i++)
        {
            // Cars with an unlock value of 0 are skipped, and they sort last.
            if (carList[i].UnlockValue == 0)
                continue;
            // The unlock value is used as a career level ID, and that level's configured Stars is
            // the number HadPlayedEle requires.
            var levelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(carList[i].UnlockValue); //解锁关卡

            //是否解锁 未拥有
            if (HadPlayedEle(carList[i].UnlockValue, levelInfo.Stars) && !userCarPort.GetIsOwnCar(carList[i].TypeId))
            {
                return carList[i];
            }
        }

        return null;
    }
}
