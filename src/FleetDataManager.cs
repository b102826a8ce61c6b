/*
 * Caches fleet (car team) data that the server sends, and checks and sends the player's own fleet
 * requests. Server replies arrive through handlers registered in OnEnable. Each handler casts its
 * payload, updates the local lists or the shared FleetMyData object, and raises a
 * GameEvent.EventFleet event for the UI. The global fleet list and the applicant list keep a
 * cursor id and a per-request count, and fetch their next page themselves; ranking lists are
 * cleared only when the first packet after a finished reply arrives. Public Req methods first run
 * a matching Can or Check method, which shows a localized tip when showWarn is set, then call
 * FleetNetManager; confirmation dialogs hand packed arguments to private callbacks that check
 * again before sending. SetIsInit(false) wipes all cached state, including the static request
 * timestamps.
 */
using System;
using System.Collections.Generic;
using static GameEvent;
using zenvodor.app.activity;
using UnityEngine;
using zenvodor.app.unit;
using zenvodor.app.team;
using zenvodor.app.task;
using static zenvodor.protocol.rl2c;
using static zenvodor.protocol.ss2c;
using Random = UnityEngine.Random;

/// <summary>
/// Manager derived from DataUserBase, whose RegistEvent, UnRegistEvent, SendEvent and SetIsInit it
/// relies on for all server traffic and UI notification.
/// </summary>
public class FleetDataManager: DataUserBase
{
    /// <summary>
    /// Set only by the constructor, with no lazy creation, so Instance is null until an object has
    /// been constructed and afterwards returns the most recently constructed one.
    /// </summary>
    private static FleetDataManager m_instance = null;

    /// <summary>
    /// Maps fleet id to FleetInfo for the global list and is filled together with fleetList. It
    /// serves GetCarTeamData and the 200-entry paging cap. Fleets reported as full are never
    /// stored.
    /// </summary>
    private Dictionary<uint, FleetInfo> m_teamDataDic = new Dictionary<uint, FleetInfo>();

    /// <summary>
    /// Global fleet list in arrival order; it grows across pages until CheckClearList or
    /// SetIsInit(false) empties it.
    /// </summary>
    public List<FleetInfo> fleetList = new List<FleetInfo>();

    /// <summary>
    /// Paging cursor for the applicant list: the time_char_idx of the last element of the last
    /// finished reply, sent with the next request. A value of 0 asks for the first page.
    /// </summary>
    public ulong last_apply_id = 0;

    /// <summary>
    /// Level ranking entries; each carries a rank computed from begin_ranking plus its position
    /// across packets.
    /// </summary>
    public List<FleetLvInfo> fleetLvList = new List<FleetLvInfo>();

    /// <summary>
    /// Point ranking entries, kept index-for-index with m_fleetRankList because both are appended
    /// in the same loop and cleared together.
    /// </summary>
    private List<FleetPointInfo> m_fleetPointList = new List<FleetPointInfo>();

    /// <summary>
    /// RankItemInfo conversions of the point ranking, read by GetCarTeamRankInfo,
    /// GetCarMasterInfoForce and GetFleetRankList.
    /// </summary>
    private List<RankItemInfo> m_fleetRankList = new List<RankItemInfo>();

    /// <summary>
    /// Paging cursor for the global fleet list: the team_idx of the last element of the last
    /// finished reply. CheckClearList resets it to 0 so paging restarts.
    /// </summary>
    public uint last_fleet_id = 0;

    /// <summary>
    /// Ranking of the first point-rank entry minus one, written when a point-rank reply finishes;
    /// e.g. a first ranking of 11 gives 10.
    /// </summary>
    public uint m_CarTeamRankOffset = 0;

    /// <summary>
    /// Set when a quit notice arrives whose master_char_idx differs from the leader id held at that
    /// moment; PopUpTeamLeaderChangeTip reads and clears it.
    /// </summary>
    private bool LeaderChange = false;

    /// <summary>
    /// Deferred-reset flag: a finished member-list reply sets it, and the first packet of the next
    /// reply reinitialises the member list before adding. The list is not cleared when the reply
    /// finishes.
    /// </summary>
    private bool initMemberList = false;

    /// <summary>
    /// Same deferred-clear flag for fleetLvList, set by a finished level-rank reply and consumed by
    /// the next one.
    /// </summary>
    private bool needClearFleetLvList = false;

    /// <summary>
    /// Same deferred-clear flag for both point ranking lists.
    /// </summary>
    private bool needClearFleetPointList = false;

    /// <summary>
    /// Fleet instance period from the last open notice. A value of 0 means none has been seen, and
    /// isSamePeriod then falls back to the user info period.
    /// </summary>
    private uint m_activityPeriod = 0;

    /// <summary>
    /// Elements received for the current global-list request, summed over its packets. It is
    /// compared with 50 when the request finishes, then reset.
    /// </summary>
    private uint fleet_back_num = 0;

    /// <summary>
    /// Elements received for the current applicant request, summed over its packets. It is compared
    /// with 40 when the request finishes, then reset.
    /// </summary>
    private uint apply_back_num = 0;

    public static FleetDataManager Instance 
    {
        get
        {
            return m_instance;
        }
    }

    public FleetDataManager()
    {
        m_instance = this;
    }

    /// <summary>
    /// Subscribes the ten server-reply handlers, each keyed by message id. The first key offsets
    /// the char-info field change event by the group_idx field, so OnUserChange runs only for
    /// changes to that field. The manager is marked initialised only after every handler is
    /// attached.
    /// </summary>
    private void OnEnable()
    {
        RegistEvent(WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.app.unit.UnitModType.UMT_group_idx, OnUserChange);
        RegistEvent(WebEvent.kMSGIDX_REP_GROUP_OPERATION_ERROR, OnHandleCarTeamOperationError);
        RegistEvent(WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT, OnHandleCarTeamOperationResult);
        RegistEvent(WebEvent.kMSGIDX_REP_GROUP_LIST, OnHandleCarTeamList);
        RegistEvent(WebEvent.kMSGIDX_REP_GROUP_MEMBER_LIST, OnHandleMemberList);
        RegistEvent(WebEvent.kMSGIDX_REP_CAR_TEAM_RANK, OnHandleFleetLvRank);
        RegistEvent(WebEvent.kMSGIDX_REP_GROUP_RANK_LIST, OnHandleFleetPointRank);
        RegistEvent(WebEvent.kMSGIDX_REP_GROUP_APPLY_LIST, OnHandleFleetApplyList);
        RegistEvent(WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, OnHandleActivityStatusUpdate);
        RegistEvent(WebEvent.kMSGIDX_REP_GROUP_SET_PLACARD, OnHandleSetPlacard);
        SetIsInit(true);
    }

    /// <summary>
    /// Removes the same registrations OnEnable made, with identical keys and delegates; the two
    /// lists must stay in step or a handler stays attached. Cached data is left as it is.
    /// </summary>
    private void OnDisable()
    {
        UnRegistEvent(WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.app.unit.UnitModType.UMT_group_idx, OnUserChange);
        UnRegistEvent(WebEvent.kMSGIDX_REP_GROUP_OPERATION_ERROR, OnHandleCarTeamOperationError);
        UnRegistEvent(WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT, OnHandleCarTeamOperationResult);
        UnRegistEvent(WebEvent.kMSGIDX_REP_GROUP_LIST, OnHandleCarTeamList);
        UnRegistEvent(WebEvent.kMSGIDX_REP_GROUP_MEMBER_LIST, OnHandleMemberList);
        UnRegistEvent(WebEvent.kMSGIDX_REP_CAR_TEAM_RANK, OnHandleFleetLvRank);
        UnRegistEvent(WebEvent.kMSGIDX_REP_GROUP_RANK_LIST, OnHandleFleetPointRank);
        UnRegistEvent(WebEvent.kMSGIDX_REP_GROUP_APPLY_LIST, OnHandleFleetApplyList);
        UnRegistEvent(WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, OnHandleActivityStatusUpdate);
        UnRegistEvent(WebEvent.kMSGIDX_REP_GROUP_SET_PLACARD, OnHandleSetPlacard);
    }

    #region 缓存

    /// <summary>
    /// The base flag is always updated first. When IsInit is true nothing else happens. When it is
    /// false, every list, dictionary, flag, cursor and counter is cleared, and so are the static
    /// request timestamps, so each throttled Req method lets its next call through. FleetMyData is
    /// reset last.
    /// </summary>
    public override void SetIsInit(bool IsInit)
    {
        base.SetIsInit(IsInit);
        if (IsInit)
        {
            return;
        }
        LeaderChange = false;
        initMemberList = false;
        needClearFleetLvList = false;
        needClearFleetPointList = false;
        m_activityPeriod = 0;
        fleetList.Clear();
        fleetLvList.Clear();
        m_fleetPointList.Clear();
        m_fleetRankList.Clear();
        applyMemberList.Clear();
        applyMemberDic.Clear();
        tmpApplyDic.Clear();
        fleetLvRankOldReqTime = 0;
        fleetPointRankOldReqTime = 0;
        globalFleetOldReqTime = 0;
        fleetApplyOldReqTime = 0;
        m_CarTeamRankOffset = 0;
        last_apply_id = 0;
        last_fleet_id = 0;
        fleet_back_num = 0;
        apply_back_num = 0;
        FleetMyData.Instance().resetData();
    }

    #endregion

    #region 通知处理
    /// <summary>
    /// Turns a failed-operation reply into a localized tip. Each result code picks one message key,
    /// and two codes also depend on event_type. When a message is chosen, the tip is shown and
    /// EVENT_FLEET_OPERATION_ERROR is raised.
    /// </summary>
    private object OnHandleCarTeamOperationError(object pSender)
    {
        zenvodor.protocol.ss2c.RepCarTeampOperationError pResult = pSender as zenvodor.protocol.ss2c.RepCarTeampOperationError;
        if (pResult != null)
        {
            string vMsg = string.Empty;

            switch (pResult.result)
            {
                case CarTeamResultType.GROUP_RESULT_TYPE_CHAR_POSITION_NULL:  // 没有权限
                    vMsg = Localization.Get("FLEET_ERROR_1");
                    break;
                case CarTeamResultType.CAR_TEAM_HAS_DONATE:
                    vMsg = Localization.Get("FLEET_ERROR_2");
                    break;
                case CarTeamResultType.CAR_TEMP_RESULT_TYPE_TEAM_NOT_EXIST:
                    vMsg = Localization.Get("FLEET_ERROR_3");
                    break;
                // The server reports an application that is already pending, so the team is also
                // recorded in tmpApplyDic with only its id set; CanJoinFleet then refuses another
                // application to it.
                case CarTeamResultType.GROUP_RESULT_TYPE_IN_APPLY_LIST:
                    vMsg = Localization.Get("FLEET_ERROR_4");
                    FleetInfo info = new FleetInfo();
                    info.fleet_id = pResult.team_idx;
                    AddAppList(info);
                    break;
                case CarTeamResultType.GROUP_RESULT_TYPE_GROUP_FUNDS:
                    vMsg = Localization.Get("FLEET_ERROR_5");
                    break;
                case CarTeamResultType.CAR_TEAM_APPLY_WITHDRAW_FAIL:
                    vMsg = Localization.Get("FLEET_ERROR_6");
                    break;
                case CarTeamResultType.CAR_TEMP_RESULT_TYPE_PEOPLE_FULL:
                    vMsg = Localization.Get("FLEET_ERROR_7");
                    break;
                // Only the purview event type and the join or apply-list event types have messages
                // here. Any other event type leaves vMsg empty, and the reply is dropped by the
                // check below.
                case CarTeamResultType.CAR_TEAM_MEMBER_MANAGER:
                    if (pResult.event_type == CarTeamEventType.GROUP_EVENT_TYPE_PURVIEW_TYPE)
                        vMsg = Localization.Get("FLEET_ERROR_8");
                    else if (pResult.event_type == CarTeamEventType.CAR_TEAM_EVENT_TYPE_JOIN || pResult.event_type == CarTeamEventType.GROUP_EVENT_TYPE_APPLY_LIST_TYPE)
                        vMsg = Localization.Get("FLEET_ERROR_13");
                    break;
                case CarTeamResultType.GROUP_RESULT_TYPE_UP_LEVLE_NULL:
                    vMsg = Localization.Get("FLEET_ERROR_11");
                    break;
                // A join attempt gets one message; every other event type gets the second one.
                case CarTeamResultType.CAR_TEAM_ONLY_ADD_VICE:
                    if (pResult.event_type == CarTeamEventType.CAR_TEAM_EVENT_TYPE_JOIN)
                        vMsg = Localization.Get("FLEET_ERROR_12");
                    else
                        vMsg = Localization.Get("FLEET_ERROR_9");
                    break;
                case CarTeamResultType.CAR_TEAM_RESULT_TYPE_TEAM_NAME_REPEAT:
                    vMsg = Localization.Get("FLEET_ERROR_10");
                    break;
                default:
                    break;
            }

            // A result code without a case, or a lookup that yields empty text or "0", ends the
            // handler here with no tip and no error event.
            if (string.IsNullOrEmpty(vMsg) || vMsg == "0")
            {
                return null;
            }

            TipManager.Instance.ShowTip(vMsg);
            SendEvent(GameEvent.EventFleet.EVENT_FLEET_OPERATION_ERROR);
        }
        return null;
    }

    /// <summary>
    /// Dispatches a successful operation reply by event_type to FleetMyData updates or the Op
    /// helpers, and ignores event types that have no case. Each branch reads only the payload
    /// member that belongs to its event type.
    /// </summary>
    private object OnHandleCarTeamOperationResult(object pSender)
    {
        zenvodor.protocol.ss2c.RepCarTeamOperationResult pResult = pSender as zenvodor.protocol.ss2c.RepCarTeamOperationResult;
        if (pResult == null)
        {
            return null;
        }
        switch (pResult.event_type)
        {
            // A newly created team initialises FleetMyData from the create payload;
            // PopUpCreateTeamTip only plays the creation sound.
            case CarTeamEventType.CAR_TEAM_EVENT_TYPE_CREATE:
                FleetMyData.Instance().Init(pResult.createTeam, true);
                PopUpCreateTeamTip();
                break;
            case CarTeamEventType.CAR_TEAM_EVENT_TYPE_DATA:
                FleetMyData.Instance().UpdateData(pResult.teamData);
                SendEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE);
                break;
            case CarTeamEventType.CAR_TEAM_EVENT_TYPE_NOTICE_MEMBER_JOIN:
                OpNoticeMemberJoin(pResult.memberJoin);
                break;
            case CarTeamEventType.CAR_TEAM_EVENT_TYPE_NOTICE_MEMBER_QUIT:
                // Read before MemberQuit runs, so the comparison uses the leader id held before
                // that call. A mismatch with master_char_idx sets LeaderChange for
                // PopUpTeamLeaderChangeTip.
                bool now_leader = FleetMyData.Instance().leader_id != pResult.memberQuit.master_char_idx;
                FleetMyData.Instance().MemberQuit(pResult.memberQuit);
                if (now_leader)
                {
                    LeaderChange = true;
                }
                break;
            case CarTeamEventType.CAR_TEAM_EVENT_TYPE_INTEGER_CHANGE:
                FleetMyData.Instance().MemberIntegerUpdate(pResult.member_integer_change);
                break;
            // Deleting the team and quitting it both reset all own-team data and announce that the
            // player is free.
            case CarTeamEventType.CAR_TEAM_EVENT_TYPE_DELETE:
            case CarTeamEventType.CAR_TEAM_EVENT_TYPE_QUIT:
                FleetMyData.Instance().resetData();
                SendEvent(GameEvent.EventFleet.EVENT_FLEET_FREE);
                break;
            case CarTeamEventType.CAR_TEAM_EVENT_TYPE_RANK_AWARD_TEAM:
                OpRankAwardFinished();
                break;
            case CarTeamEventType.CAR_TEAM_EVENT_TYPE_DP_RANK:
                FleetMyData.Instance().UpdateRankData(pResult.rankData);
                SendEvent(GameEvent.EventFleet.EVENT_FLEET_RANK_DATA_UPDATE);
                break;
            case CarTeamEventType.GROUP_EVENT_TYPE_AIMS_FUNDS:
                OpDonateFunds(pResult.memberDonate);
                break;
            case CarTeamEventType.GROUP_EVENT_TYPE_PURVIEW_TYPE:
                OpChangeMemberPower(pResult.memberPower);
                break;
            case CarTeamEventType.GROUP_EVENT_TYPE_SET_JOIN_TYPE:
                OpChangeFleetSet(pResult.joinStyle);
                break;
            case CarTeamEventType.GROUP_EVENT_TYPE_UP_LEVEL_TYPE:
                OpUpgradeFleet(pResult.teamBaseData);
                break;
            case CarTeamEventType.GROUP_EVENT_TYPE_MAINTAINING_TYPE:
                OpMaintainFleet(pResult.teamBaseData);
                break;
            case CarTeamEventType.CAR_TEAM_EVENT_TYPE_DELETE_MEMBER:
                OpKickMember(pResult.memberQuit);
                break;
            case CarTeamEventType.GROUP_EVENT_TYPE_ADD_APPLY_LIST_TYPE:
                OpAddApplyList(pResult.teamBaseData);
                break;
            case CarTeamEventType.GROUP_EVENT_TYPE_GROUP_DATA:
                OpFleetInfo(pResult.lookFleetInfo);
                break;
            // Only the enlist time is copied from the base data; CheckEnlistTime uses it to block
            // the next enlist until that time has passed.
            case CarTeamEventType.GROUP_EVENT_TYPE_ADD_GROUP_LIST_TYPE:
                FleetMyData.Instance().enlist_time = pResult.teamBaseData.enlist_time;
                SendEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE);
                break;
            // The upgraded skill type goes out with its own event, followed by the general data
            // update.
            case CarTeamEventType.GROUP_EVENT_TYPE_SKIL_LEVEL_UP:
                FleetMyData.Instance().UpdateSkill(pResult.skill_up);
                SendEvent(GameEvent.EventFleet.EVENT_FLEET_SKILL_UPGRADE, pResult.skill_up.skill_type);
                SendEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE);
                break;
            case CarTeamEventType.GROUP_EVENT_TYPE_SKIL_LEVEL:
                FleetMyData.Instance().UpdateSkill(pResult.skill_data);
                SendEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE);
                break;
            // The old leader id is captured before UpdateLeader so that both the demoted and the
            // promoted member get a power-change event. Either lookup may return null when the id
            // is not in the member list, and the event is then sent with null.
            case CarTeamEventType.GROUP_EVENT_TYPE_SET_MASTER:
                uint old_leader = FleetMyData.Instance().leader_id;
                FleetMyData.Instance().UpdateLeader(pResult.char_idx);
                FleetMemberInfo old_info = FleetMyData.Instance().GetMemberData(old_leader);
                FleetMemberInfo new_info = FleetMyData.Instance().GetMemberData(pResult.char_idx);
                SendEvent(GameEvent.EventFleet.EVENT_FLEET_CHANG_EMEMBER_POWER, old_info);
                SendEvent(GameEvent.EventFleet.EVENT_FLEET_CHANG_EMEMBER_POWER, new_info);
                SendEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE);
                break;
        }
        return null;
    }

    /// <summary>
    /// 车队列表
    /// </summary>
    private object OnHandleCarTeamList(object pSender)
    {
        zenvodor.protocol.ss2c.RepCarTeamList pResult = pSender as zenvodor.protocol.ss2c.RepCarTeamList;
        if (pResult == null)
        {
            return null;
        }

        for (int i = 0; i < pResult.num; i++)
        {
            zenvodor.protocol.ss2c.RepCarTeamListElem elem = pResult.elems[i];
            if (elem == null || elem.team_idx == 0)
            {
                continue;
            }

            FleetInfo data = new FleetInfo();
            data.Init(elem);
            if (data.isFullMember)
                continue;
            // The indexer is used rather than Add, so a repeated fleet id replaces the dictionary
            // entry instead of throwing.
            m_teamDataDic[data.fleet_id] = data;
            fleetList.Add(data);
        }
        fleet_back_num += pResult.num;

        //判断是否主动拉取下一个列表数据
        if(pResult.is_over != 0)
        {
            // An empty last packet or a null last element leaves the cursor at its earlier value.
            if(pResult.num > 0 && pResult.elems[pResult.num - 1] != null)
            {
                last_fleet_id = pResult.elems[pResult.num - 1].team_idx;
            }
            // The cap counts distinct cached fleet ids, not fleetList entries.
            bool is_full = m_teamDataDic.Count >= 200;
            if (!is_full && fleet_back_num == 50) 
            {
                ReqGlobalFleetList(false, false, false);
            }
            // Reset after the follow-up request is issued; that request's packets arrive later and
            // count from zero.
            fleet_back_num = 0;
        }
        
        // Raised for every packet, not only the last one, so listeners may redraw with a partial
        // list.
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_LIST_UPDATE);
        return null;
    }

    /// <summary>
    /// 成员列表
    /// </summary>
    private object OnHandleMemberList(object pSender)
    {
        var pResult = pSender as zenvodor.protocol.ss2c.TeamMemberList;
        if (pResult == null)
        {
            return null;
        }

        CheckClearMemberList(pResult.is_over);

        for (int i = 0; i < pResult.num; i++)
        {
            if (pResult.elems[i] == null)
            {
                continue;
            }
            if (pResult.elems[i].char_idx == 0)
            {
                continue;
            }
            FleetMemberInfo data = new FleetMemberInfo();
            data.Init(pResult.elems[i]);

            FleetMyData.Instance().AddMember(data);
        }
        return null;
    }

    /// <summary>
    /// Appends one packet of the fleet level ranking. Each entry's rank is begin_ranking plus the
    /// list length before this packet plus its index in the packet. Example: with begin_ranking 1,
    /// a first packet of 20 gives ranks 1 to 20, and the next packet starts at 1 + 20 + 0 = 21.
    /// Skipped entries still use up an index, so their rank number is left unused. The update event
    /// fires only on the final packet.
    /// </summary>
    private object OnHandleFleetLvRank(object pSender)
    {
        zenvodor.protocol.rl2c.RepCarTeamLevelList pResult = pSender as zenvodor.protocol.rl2c.RepCarTeamLevelList;
        if (pResult == null)
        {
            return null;
        }
        // The deferred clear runs before cur_length is read, so cur_length is 0 for the first
        // packet of a new ranking.
        CheckClearFleetLevelList(pResult.is_finish);
        int cur_length = fleetLvList.Count;
        for (int i = 0; i < pResult.amount; i++)
        {
            if (pResult.elems[i] == null)
            {
                continue;
            }
            if (pResult.elems[i].car_team_idx == 0)
            {
                LogManager.LogError("OnHandleFleetLvRank -> car_team_idx = 0,i = " + i);
                continue;
            }
            FleetLvInfo data = new FleetLvInfo();
            data.Init(pResult.elems[i]);
            data.rank = (uint)(pResult.begin_ranking + cur_length + i);
            fleetLvList.Add(data);
        }
        if (pResult.is_finish != 0)
        {
            SendEvent(GameEvent.EventFleet.EVENT_FLEET_LEVEL_LIST_UPDATE);
        }
        return null;
    }

    /// <summary>
    /// Appends one packet of the point ranking to both the FleetPointInfo list and its RankItemInfo
    /// conversion. On the final packet it records the rank offset and raises the update event. Both
    /// lists stay readable until the first packet of the next reply clears them.
    /// </summary>
    private object OnHandleFleetPointRank(object pSender)
    {
        zenvodor.protocol.ss2c.RepCarTeamRankList pResult = pSender as zenvodor.protocol.ss2c.RepCarTeamRankList;
        if (pResult == null)
        {
            return null;
        }
        CheckClearFleetPointList(pResult.is_over);
        for (int i = 0; i < pResult.num; i++)
        {
            if (pResult.elems[i] == null)
            {
                continue;
            }
            if (pResult.elems[i].team_idx == 0)
            {
                LogManager.LogError("OnHandleFleetPointRank -> team_idx = 0,i = " + i);
                continue;
            }
            FleetPointInfo data = new FleetPointInfo();
            data.Init(pResult.elems[i]);
            m_fleetPointList.Add(data);
            RankItemInfo changeData = data.change();
            m_fleetRankList.Add(changeData);

        }
        if (pResult.is_over)
        {
            if(m_fleetRankList.Count>0)
            {
                try
                {
                    // A list that starts at ranking 1 gives an offset of 0. Any exception in this
                    // step is caught, so the update event below is still raised.
                    m_CarTeamRankOffset = m_fleetRankList[0].ranking - 1;
                }
                catch(Exception) { }
            }
            
            SendEvent(GameEvent.EventFleet.EVENT_FLEET_POINT_LIST_UPDATE);
        }
        return null;
    }

    /// <summary>
    /// Merges one packet of join applicants into applyMemberDic, keyed by char_idx. If 120 or more
    /// applicants are already held when a packet arrives, all applicant state, tmpApplyDic
    /// included, is cleared first. Null entries, char_idx 0 and ids already present are skipped
    /// with an error log. Paging works like the global list, with a page size of 40 and a cap of
    /// 120.
    /// </summary>
    private object OnHandleFleetApplyList(object pSender)
    {
        var pResult = pSender as zenvodor.protocol.ss2c.RepGroupApplyDataList;
        if (pResult == null)
        {
            return null;
        }

        bool isClear = applyMemberDic.Count >= 120;
        CheckClearFleetApplyList(isClear);
        for (int i = 0; i < pResult.num; i++)
        {
            if (pResult.elems[i] == null)
            {
                continue;
            }
            uint char_id = pResult.elems[i].char_idx;
            if (char_id == 0)
            {
                LogManager.LogError("OnHandleFleetApplyList -> char_idx = 0,i = " + i);
                continue;
            }
            if (applyMemberDic.ContainsKey(char_id))
            {
                LogManager.LogError("OnHandleFleetApplyList -> has same char_idx = " + char_id);
                continue;
            }
            FleetMemberInfo data = new FleetMemberInfo();
            data.Init(pResult.elems[i]);
            applyMemberDic.Add(char_id, data);
        }
        apply_back_num += pResult.num;
        if (pResult.is_over != 0)
        {
            // An empty last packet or a null last element leaves last_apply_id unchanged.
            if (pResult.num > 0 && pResult.elems[pResult.num - 1] != null)
            {
                last_apply_id = pResult.elems[pResult.num - 1].time_char_idx;
            }
            //用户最大申请列表
            bool is_full = applyMemberDic.Count >= 120;
            if (!is_full && apply_back_num == 40)
            {
                ReqFleetApplyList(false, false, false);
            }
            apply_back_num = 0;
        }
        // A new List is built from the dictionary values and sorted by SortFleetMemberApply after
        // every packet. A list handed out with an earlier event is therefore not modified by later
        // packets.
        applyMemberList = new List<FleetMemberInfo>(applyMemberDic.Values);
        applyMemberList.Sort(new SortFleetMemberApply());
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_MEMBER_APPLY_LIST, applyMemberList);
        return null;
    }

    /// <summary>
    /// Stores the fleet instance period only when the fleet instance activity opens; other activity
    /// types and statuses are ignored. isSamePeriod prefers this value over the user info.
    /// </summary>
    private object OnHandleActivityStatusUpdate(object pSender)
    {
        zenvodor.protocol.ss2c.RepActivityStatusUpdate pResult = pSender as zenvodor.protocol.ss2c.RepActivityStatusUpdate;
        if (pResult == null)
        {
            return null;
        }
        if (pResult.activity_type == ActivityType.ACTIVITY_TYPE_CAR_TEAM_INSTANCE)
        {
            if (pResult.status == ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
            {
                m_activityPeriod = pResult.innerUnion.activityInfo.car_team_period;
            }
        }
        return null;
    }

    /// <summary>
    /// Replaces the cached placard with the one the server confirmed, then asks the UI to refresh.
    /// </summary>
    private object OnHandleSetPlacard(object pSender)
    {
        zenvodor.protocol.ss2c.RepSetGroupPlacard pResult = pSender as zenvodor.protocol.ss2c.RepSetGroupPlacard;
        if (pResult == null)
        {
            return null;
        }
        FleetMyData.Instance().fleet_placard = pResult.placard;
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE);
        return null;
    }

    /// <summary>
    /// Runs on changes to the user's group index field. All applicant state is dropped each time.
    /// If HasCarTeam now reports no team, the free event goes out before FleetMyData is reset, so
    /// listeners still see the old data while handling it.
    /// </summary>
    private object OnUserChange(object pSender)
    {
        DelApplyMemberInfo(0, true);
        if (!HasCarTeam)
        {
            SendEvent(GameEvent.EventFleet.EVENT_FLEET_FREE);
            FleetMyData.Instance().resetData();
        }
        return null;
    }
    #endregion

    #region 业务逻辑处理(收)

    /// <summary>
    /// A member who joins is also removed from the applicant list, and both events carry the new
    /// member. Nothing is sent when MemberJoin returns null.
    /// </summary>
    private void OpNoticeMemberJoin(NoticeMemberJoin join_member)
    {
        FleetMemberInfo data = FleetMyData.Instance().MemberJoin(join_member);
        if (data != null)
        {
            DelApplyMemberInfo(data.char_idx);
            SendEvent(GameEvent.EventFleet.EVENT_FLEET_NOTICE_MEMBER_JOIN, data);
            SendEvent(GameEvent.EventFleet.EVENT_FLEET_MEMBER_NUMBER_UPDATE, data);
        }
    }

    /// <summary>
    /// Marks the player's own award as drawn in FleetMyData, then notifies listeners.
    /// </summary>
    private void OpRankAwardFinished()
    {
        FleetMyData.Instance().ChangeSelfDrawAwardState();
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_RANK_AWARD_FINISHED);
    }

    /// <summary>
    /// Finds the member whose pos matches the reply's position, sets the new purview and keeps
    /// FleetMyData's manager and vice-leader counters in step. isManage and isViceLeader are read
    /// before the assignment, so they describe the earlier role. Example: an officer made assistant
    /// gives managerNum - 1 and viceLeaderNum + 1, while an unchanged role leaves both counters
    /// alone. When no member matches, the event is still sent with null.
    /// </summary>
    private void OpChangeMemberPower(zenvodor.protocol.ss2c.MemberPower member_power)
    {
        int count = FleetMyData.Instance().memberList.Count;
        FleetMemberInfo new_info = null;
        for (int i = 0; i < count; i++)
        {
            if (FleetMyData.Instance().memberList[i].pos == member_power.position)
            {
                bool old_manage = FleetMyData.Instance().memberList[i].isManage;
                bool old_vice = FleetMyData.Instance().memberList[i].isViceLeader;
                FleetMyData.Instance().memberList[i].purview_type = member_power.purview_type;
                new_info = FleetMyData.Instance().memberList[i];
                if (!old_manage && member_power.purview_type == PurviewType.GROUP_PURVIEW_TYPE_OFFICER)
                {
                    FleetMyData.Instance().managerNum += 1;
                }
                else if (old_manage && member_power.purview_type != PurviewType.GROUP_PURVIEW_TYPE_OFFICER)
                {
                    FleetMyData.Instance().managerNum -= 1;
                }
                if (!old_vice && member_power.purview_type == PurviewType.GROUP_PURVIEW_TYPE_ASSISTANT)
                {
                    FleetMyData.Instance().viceLeaderNum += 1;
                }
                else if (old_vice && member_power.purview_type != PurviewType.GROUP_PURVIEW_TYPE_ASSISTANT)
                {
                    FleetMyData.Instance().viceLeaderNum -= 1;
                }
                break;
            }
        }

        SendEvent(GameEvent.EventFleet.EVENT_FLEET_CHANG_EMEMBER_POWER, new_info);
    }

    /// <summary>
    /// Takes the fleet funds from the reply and, when a member with that position exists, sets that
    /// donor's donated total. The donate event carries that member, or null, and is followed by the
    /// data update.
    /// </summary>
    private void OpDonateFunds(zenvodor.protocol.ss2c.MemberDonate member_donate)
    {
        FleetMyData.Instance().funds = member_donate.group_funds;
        int count = FleetMyData.Instance().memberList.Count;
        FleetMemberInfo info = null;
        for (int i = 0; i < count; i++)
        {
            if (FleetMyData.Instance().memberList[i].pos == member_donate.position)
            {
                FleetMyData.Instance().memberList[i].alms_funds = member_donate.alms_funds_count;
                info = FleetMyData.Instance().memberList[i];
                break;
            }
        }
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_MEMBER_DONATE, info);
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE);
    }

    /// <summary>
    /// Both settings are replaced together; ReqChangeWorth and ReqChangeJoinStyle always send the
    /// pair.
    /// </summary>
    private void OpChangeFleetSet(zenvodor.protocol.ss2c.JoinStyle join_style)
    {
        FleetMyData.Instance().join_type = join_style.join_type;
        FleetMyData.Instance().morale_index = join_style.morale_index;
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE);
    }

    /// <summary>
    /// The member is removed by its position in the quit notice, not by char id.
    /// </summary>
    private void OpKickMember(zenvodor.protocol.ss2c.NoticeMemberQuit kick_member)
    {
        FleetMyData.Instance().DelMember(kick_member.quit_position);
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_NOTICE_MEMBER_KICK);
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_MEMBER_NUMBER_UPDATE);
    }

    /// <summary>
    /// The application tip is shown every time. A fleet already in tmpApplyDic is logged and not
    /// added again; otherwise a FleetInfo holding only the id and name is recorded.
    /// </summary>
    private void OpAddApplyList(zenvodor.protocol.ss2c.TeamBaseData team_data)
    {
        string msg = Localization.Get("CAR_TEAM_74");
        TipManager.Instance.ShowTip(msg);
        if (tmpApplyDic.ContainsKey(team_data.fleet_idx))
        {
            LogManager.Log("OpAddApplyList -> has fleet_id = " + team_data.fleet_idx);
            return;
        }
        FleetInfo data = new FleetInfo();
        data.fleet_id = team_data.fleet_idx;
        data.name = team_data.team_name;
        AddAppList(data);
    }

    /// <summary>
    /// Builds a standalone FleetInfo from the reply and hands it out with the event. It is not
    /// stored in m_teamDataDic, so GetCarTeamData cannot find it.
    /// </summary>
    private void OpFleetInfo(zenvodor.protocol.ss2c.LookFleetInfo fleet_info)
    {
        if (fleet_info == null)
        {
            return;
        }
        FleetInfo info = new FleetInfo();
        info.fleet_id = fleet_info.team_idx;
        info.name = fleet_info.team_name;
        info.leader_id = fleet_info.master_char_idx;
        info.leader_name = fleet_info.master_name;
        info.lv = fleet_info.fleet_level;
        info.morale_index = fleet_info.morale_index;
        info.placard = fleet_info.fleet_placard;
        info.funds = fleet_info.fleet_funds;
        info.join_type = fleet_info.join_type;
        info.member_count = fleet_info.member_count;
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_INFO_BACK, info);
    }

    /// <summary>
    /// Dictionary.Add throws on an existing key, so the fleet id must not already be in
    /// tmpApplyDic; OpAddApplyList checks this before calling.
    /// </summary>
    private void AddAppList(FleetInfo info)
    {
        if (info == null)
        {
            LogManager.LogError("AddAppList -> info = null");
            return;
        }
        tmpApplyDic.Add(info.fleet_id, info);
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_ADD_APPLY_LIST, info);
    }

    /// <summary>
    /// Upgrade and maintenance replies both carry the funds left after the charge.
    /// </summary>
    private void OpUpgradeFleet(zenvodor.protocol.ss2c.TeamBaseData team_data)
    {
        FleetMyData.Instance().lv = team_data.lv;
        FleetMyData.Instance().funds = team_data.funds;
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE);
    }

    /// <summary>
    /// maintaining_time is the end of maintenance; CanMaintain and GetIsInMaintainingTime subtract
    /// server time from it to get the time left.
    /// </summary>
    private void OpMaintainFleet(zenvodor.protocol.ss2c.TeamBaseData team_data)
    {
        FleetMyData.Instance().maintaining_time = team_data.maintain_time;
        FleetMyData.Instance().funds = team_data.funds;
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE);
    }

    /// <summary>
    /// With isAll, clears every applicant collection, tmpApplyDic and the paging cursor, so the
    /// next applicant request starts from the first page. Otherwise only the first entry with
    /// char_id is removed, and only from applyMemberList.
    /// </summary>
    public void DelApplyMemberInfo(uint char_id, bool isAll = false)
    {
        if(isAll)
        {
            last_apply_id = 0;
            applyMemberList.Clear();
            tmpApplyDic.Clear();
            applyMemberDic.Clear();
        }
        else
        {
            int length = applyMemberList.Count;
            for (int i = 0; i < length; i++ )
            {
                if(applyMemberList[i].char_idx == char_id)
                {
                    applyMemberList.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Called by ReqGlobalFleetList; clearing resets the cursor, so the request that follows starts
    /// from the first page.
    /// </summary>
    private void CheckClearList(bool isClear)
    {
        if (isClear)
        {
            last_fleet_id = 0;
            fleetList.Clear();
            m_teamDataDic.Clear();
        }
    }

    /// <summary>
    /// The flag set by one finished reply is acted on at the start of the next reply. The member
    /// list therefore stays complete between refreshes and is rebuilt only when new data arrives.
    /// Only an is_over value of exactly 1 sets the flag.
    /// </summary>
    private void CheckClearMemberList(byte is_over)
    {
        if(initMemberList)
        {
            initMemberList = false;
            FleetMyData.Instance().InitMemeber();
        }
        if (is_over == 1)
        {
            initMemberList = true;
        }
    }

    /// <summary>
    /// Same deferred clear for the level ranking, but any non-zero is_over sets the flag.
    /// </summary>
    private void CheckClearFleetLevelList(byte is_over)
    {
        if (needClearFleetLvList)
        {
            needClearFleetLvList = false;
            fleetLvList.Clear();
        }
        if (is_over != 0)
        {
            needClearFleetLvList = true;
        }
    }

    /// <summary>
    /// Clears both point lists together so they stay aligned.
    /// </summary>
    private void CheckClearFleetPointList(bool is_over)
    {
        if (needClearFleetPointList)
        {
            needClearFleetPointList = false;
            m_fleetPointList.Clear();
            m_fleetRankList.Clear();
        }
        if (is_over)
        {
            needClearFleetPointList = true;
        }
    }

    /// <summary>
    /// OnHandleFleetApplyList calls this with true once the applicant dictionary holds 120 or more
    /// entries.
    /// </summary>
    private void CheckClearFleetApplyList(bool isClear)
    {
        if (isClear)
        {
            applyMemberList.Clear();
            applyMemberDic.Clear();
            tmpApplyDic.Clear();
        }
    }
    #endregion

    #region  外部请求
    #region  基础
    /// <summary>
    /// 请求自己的车队数据
    /// </summary>
    public void ReqMyFleetData(bool showWarn = true)
    {
        // The request is sent only when the player has a team; the member entry itself is not
        // required here.
        if (!CanReqMyFleetData(showWarn))
        {
            return;
        }
        FleetNetManager.Instance.ReqMyCarTeamData();
    }

    /// <summary>
    /// 创建世界车队
    /// </summary>
    /// <param name="team_name"></param>
    /// <param name="morale_index"></param>
    public bool ReqCreateWorldFleet(string team_name, int morale_index, bool showWarn = true)
    {
        // Returns true only if the request was sent. A failed open, name or cost check or a morale
        // shortfall returns false, with a tip when showWarn is set.
        if (!CanCreateFleet(team_name, showWarn))
        {
            return false;
        }
        if (!CheckEnoughMorale(morale_index, showWarn))
        {
            return false;
        }
        FleetNetManager.Instance.ReqCreateWorldCarTeam(team_name, morale_index);
        return true;
    }

    /// <summary>
    /// 加入车队
    /// </summary>
    /// <param name="team_id">车队编号</param>
    /// <param name="info">车队数据</param>
    /// <param name="checkFleet">是否检查车队</param>
    /// <param name="showWarn"></param>
    public void ReqJoinFleet(uint team_id, FleetInfo info, bool checkFleet = true, bool showWarn = true,bool showCostWarn = true)
    {
        if (!CanJoinFleet(team_id, info, checkFleet, showWarn))
        {
            return;
        }

        // A non-zero join cost with showCostWarn asks for confirmation first; the team id is
        // packed in an object array that ShowTip passes back to OnClickJoin. Otherwise OnClickJoin
        // is called directly with index 0, the confirm value.
        if (showCostWarn && DataConfigGame.CarTeam_JoinCost > 0)
        {
            string vTip = Localization.Get("CAR_TEAM_4") + AwardTool.GetTypeName(DataConfigGame.CarTeam_JoinCostType) + AwardTool.ChangeValue(DataConfigGame.CarTeam_JoinCost) + Localization.Get("CAR_TEAM_5");
            TipManager.Instance.ShowTip(vTip, OnClickJoin, null, new object[] { team_id });
        }
        else
        {
            OnClickJoin(0, new object[] { team_id });
        }
    }

    /// <summary>
    /// 请求全服车队列表
    /// </summary>
    public void ReqGlobalFleetList(bool isClear = false, bool checkTime = true, bool showWarn = true)
    {
        // Throttle: the call passes when no request has been made yet (timestamp 0) or at least
        // globalFleetReqSpaceTime has passed. Example: with a spacing of 5, a call 3 units after
        // the last one is dropped, and one 5 units after goes through. Follow-up page requests
        // pass checkTime false and skip this check.
        if (checkTime)
        {
            bool isOverTime = globalFleetOldReqTime == 0 || (float)TimeUtils.RealtimeSinceStartup - globalFleetOldReqTime >= globalFleetReqSpaceTime;
            if (!isOverTime)
            {
                LogManager.Log("ReqGlobalFleetList -> isOverTime = false");
                return;
            }
        }
        CheckClearList(isClear);
        // The timestamp is written even for unchecked calls, so an automatic page fetch also
        // delays the next checked request.
        globalFleetOldReqTime = TimeUtils.RealtimeSinceStartup;
        FleetNetManager.Instance.ReqCarTeamList(last_fleet_id);
    }

    /// <summary>
    /// 请求车队等级榜
    /// </summary>
    public void ReqFleetLvList(uint begin = 1, uint count = 100, bool checkTime = true, bool showWarn = true)
    {
        // Same throttle as the global list. begin and count choose the ranking window, 1 and 100
        // by default.
        if (checkTime)
        {
            bool isOverTime = fleetLvRankOldReqTime == 0 || (float)TimeUtils.RealtimeSinceStartup - fleetLvRankOldReqTime >= fleetLvRankReqSpaceTime;
            if (!isOverTime)
            {
                LogManager.Log("ReqFleetLvList -> isOverTime = false");
                return;
            }
        }
        fleetLvRankOldReqTime = TimeUtils.RealtimeSinceStartup;
        FleetNetManager.Instance.ReqFleetLvList(begin, count);
    }

    /// <summary>
    /// 请求车队积分榜
    /// </summary>
    public void ReqFleetPointList(bool checkTime = true, bool showWarn = true)
    {
        if (checkTime)
        {
            // Same throttle; GetFleetRankList bypasses it with checkTime false.
            bool isOverTime = fleetPointRankOldReqTime == 0 || (float)TimeUtils.RealtimeSinceStartup - fleetPointRankOldReqTime >= fleetPointRankReqSpaceTime;
            if (!isOverTime)
            {
                LogManager.Log("ReqFleetPointList -> isOverTime = false");
                return;
            }
        }
        fleetPointRankOldReqTime = TimeUtils.RealtimeSinceStartup;
        FleetNetManager.Instance.ReqFleetPointList();
    }

    /// <summary>
    /// 请求申请者列表
    /// </summary>
    public void ReqFleetApplyList(bool isClear = false,bool checkTime = true, bool showWarn = true)
    {
        if(checkTime)
        {
            bool isOverTime = fleetApplyOldReqTime == 0 || (float)TimeUtils.RealtimeSinceStartup - fleetApplyOldReqTime >= fleetApplyReqSpaceTime;
            if (!isOverTime)
            {
                LogManager.Log("ReqFleetApplyList -> isOverTime = false");
                return;
            }
        }
        // Clearing also resets last_apply_id, so this request asks for the first page.
        if(isClear)
        {
            DelApplyMemberInfo(0, true);
        }
        fleetApplyOldReqTime = TimeUtils.RealtimeSinceStartup;
        FleetNetManager.Instance.ReqFleetApplyList( last_apply_id );
    }

    /// <summary>
    /// 请求修改宣言
    /// </summary>
    /// <param name="placard"></param>
    public void ReqSetGroupPlacard(string placard, bool showWarn = true)
    {
        // Sent only when the player has power and the text differs from the current placard and
        // has no forbidden words.
        if (!CanModifyPlacard(placard, showWarn))
        {
            return;
        }
        FleetNetManager.Instance.ReqSetGroupPlacard(placard);
    }

    #endregion

    #region  管理
    /// <summary>
    /// 请求通过加入军团
    /// </summary>
    public void ReqCheckPassJoinFleet(uint id, bool showWarn = true)
    {
        // Approves an applicant into the player's own fleet, identified by FleetMyData's fleet id
        // and the applicant's char id.
        if (!CanCheckPassJoinFleet(id, showWarn))
        {
            return;
        }
        FleetNetManager.Instance.ReqApplyMemberJoin(FleetMyData.Instance().fleet_id, id);
    }

    /// <summary>
    /// 请求升级车队
    /// </summary>
    public void ReqUpgradeFleet(bool showWarn = true)
    {
        if (!CanUpgradeFleet(showWarn))
        {
            return;
        }
        // Asks for the level after the current one; CanUpgradeFleet has already refused a fleet at
        // maximum level.
        byte lv = (byte)(FleetMyData.Instance().lv + 1);
        FleetNetManager.Instance.ReqUpgradeFleet(lv);
    }

    /// <summary>
    /// 请求物品捐献
    /// </summary>
    /// <param name="count"></param>
    public void ReqItemDonate(uint count, bool showWarn = true)
    {
        // Spends count donation tickets across the player's item stacks in list order, taking from
        // each stack before moving on. Example: count 5 with stacks of 3 and 4: the first stack
        // sends 3 (need becomes 2), the second sends min(2, 4) = 2, then total 7 reaches 5 and the
        // loop stops. One use request is sent per stack touched.
        if (!CanItemDonate(count, showWarn))
        {
            return;
        }
        List<DataItemInfo> items = ItemDataManager.Instance.GetItemList(DataConfigGame.CarTeam_ticketID);
        uint total = 0;
        int need = (int)count;
        for (int i = 0; i < items.Count; ++i)
        {
            if (total >= count)
            {
                break;
            }
            total += items[i].elem.amount;
            int temp = Mathf.Min(need, (int)items[i].elem.amount);
            need -= temp;
            ItemDataManager.Instance.ReqUseItem(items[i], (ushort)temp, showWarn);
        }
    }

    /// <summary>
    /// 请求钻石捐献
    /// </summary>
    /// <param name="money"></param>
    public void ReqMoneyDonate(uint money, bool showWarn = true)
    {
        // CanMoneyDonate checks the VIP requirement and the gold amount before the request goes
        // out.
        if (!CanMoneyDonate(money, showWarn))
        {
            return;
        }
        FleetNetManager.Instance.ReqMoneyDonateFleet(money);
    }

    /// <summary>
    /// 请求一键维护
    /// </summary>
    public void ReqMaintain(bool showWarn = true)
    {
        if (!CanMaintain(showWarn))
        {
            return;
        }
        FleetNetManager.Instance.ReqMaintainFleet();
    }

    /// <summary>
    /// 请求改变成员权限
    /// </summary>
    /// <param name="id"></param>
    /// <param name="pos"></param>
    /// <param name="purview_type"></param>
    public void ReqChangeMemberPower(uint id, byte pos, PurviewType purview_type, bool showWarn = true,bool isPop = true)
    {
        // Routes by target role. Promotion to officer is checked with CanRenderManager, and
        // promotion to assistant with CanSetViceLeader, then sent below. Demotion to plain member
        // either opens a confirmation dialog or goes straight to SendReqChangeMemberPower; both
        // paths return before the send below. Any other type is logged and dropped.
        switch (purview_type)
        {
            case PurviewType.GROUP_PURVIEW_TYPE_OFFICER:        //任命经理
                if (!CanRenderManager(id, showWarn))
                {
                    return;
                }
                break;
            case PurviewType.GROUP_PURVIEW_TYPE_MEMBER:      //罢免
                if (isPop)
                {
                    PopupChangeJob(id, pos, purview_type, showWarn);
                    return;
                }
                else
                {
                    SendReqChangeMemberPower(id, pos, purview_type, showWarn);
                    return;
                }
            case PurviewType.GROUP_PURVIEW_TYPE_ASSISTANT:    //设为副官
                if (!CanSetViceLeader(id, showWarn))
                {
                    return;
                }
                break;
            default:
                LogManager.LogError("ReqChangeMemberPower -> purview_type = error,purview_type = " + (int)purview_type);
                return;
        }
        FleetNetManager.Instance.ReqChangeMemberPower(id, pos, purview_type);
    }

    /// <summary>
    /// Demotion path, checked with CanFreeManager at send time, which is also when a confirmation
    /// dialog is accepted.
    /// </summary>
    private void SendReqChangeMemberPower(uint id, byte pos, PurviewType purview_type, bool showWarn = true)
    {
        if (!CanFreeManager(id, showWarn))
        {
            return;
        }
        FleetNetManager.Instance.ReqChangeMemberPower(id, pos, purview_type);
    }

    /// <summary>
    /// 请求踢出成员
    /// </summary>
    public void ReqKickMember(uint id,string vName, bool showWarn = true,bool pop_up = true)
    {
        // pop_up shows a confirmation whose accept runs SendReqKickMember; without it the kick is
        // checked and sent at once.
        if (pop_up)
        {
            PopupKickMemberTip(id, vName, showWarn);
        }
        else
        {
            if (pop_up && DataConfigGame.CarTeam_KickMemberCost > 0)
            {
                return;
            }
            SendReqKickMember(id, showWarn);
        }
    }

    /// <summary>
    /// CanKickMember has already confirmed the member exists through CheckIsFleetMember, so data is
    /// not null here. The request needs the member's pos as well as its id.
    /// </summary>
    private void SendReqKickMember(uint id, bool showWarn = true)
    {
        if (!CanKickMember(id, showWarn))
        {
            return;
        }
        FleetMemberInfo data = FleetMyData.Instance().GetMemberData(id);
        FleetNetManager.Instance.ReqKickMember(data.pos, id);
    }

    /// <summary>
    /// 请求离开车队
    /// </summary>
    public void ReqLeaveFleet(bool showWarn = true, bool showAssert = true)
    {
        // The leave checks run before the dialog. With showAssert a confirmation precedes the quit
        // request; otherwise OnClickQuit is called with index 0 and sends it directly.
        if (!CanLeaveFleet(showWarn))
        {
            return;
        }
        if (showAssert)
        {
            string vTip = Localization.Get("CAR_TEAM_6");
            TipManager.Instance.ShowTip(vTip, OnClickQuit);
        }
        else
        {
            OnClickQuit(0, null);
        }
    }
    /// <summary>
    /// 邮件发送
    /// </summary>
    /// <param name="id"></param>
    public void ReqSendEmail(uint id, bool showWarn = true)
    {
        if (!CanSendEmail(id, showWarn))
        {
            return;
        }
    }

    /// <summary>
    /// 请求更改士气
    /// </summary>
    /// <param name="morale_index"></param>
    public void ReqChangeWorth(int morale_index, bool showWarn = true)
    {
        // The current join type is sent unchanged because the server call sets both values at
        // once.
        if (!CanChangeWorth(morale_index, showWarn))
        {
            return;
        }
        FleetNetManager.Instance.ReqChangeFleetSet(morale_index, FleetMyData.Instance().join_type);
    }
    /// <summary>
    /// 请求更改加入方式
    /// </summary>
    /// <param name="join_type"></param>
    public void ReqChangeJoinStyle(GroupJoinType join_type, bool showWarn = true)
    {
        if (!CanChangeJoinStyle(join_type, showWarn))
        {
            return;
        }
        // The current morale index is sent unchanged, for the same reason as in ReqChangeWorth.
        FleetNetManager.Instance.ReqChangeFleetSet(FleetMyData.Instance().morale_index, join_type);
    }

    /// <summary>
    /// 请求领取奖励
    /// </summary>
    public void ReqDrawAward(bool showWarn = true)
    {
        // CanDrawAward holds all eligibility rules; the completion reply reaches
        // OpRankAwardFinished.
        if (!CanDrawAward(showWarn))
        {
            return;
        }
        FleetNetManager.Instance.ReqDrawAward();
    }

    /// <summary>
    /// 请求单个车队数据
    /// </summary>
    /// <param name="fleet_id"></param>
    public void ReqFleetInfo(uint fleet_id, bool showWarn = true)
    {
        if (!CanGetFleetInfo(fleet_id, showWarn))
        {
            return;
        }
        FleetNetManager.Instance.ReqFleetInfo(fleet_id);
    }

    /// <summary>
    /// 广而告之
    /// </summary>
    public void ReqFleetEnlist(bool showWarn = true)
    {
        // CanFleetEnlist requires power, a fleet that is not full, a passed enlist time and
        // running maintenance.
        if (!CanFleetEnlist(showWarn))
        {
            return;
        }
        FleetNetManager.Instance.ReqEnlistFleet();
    }

    /// <summary>
    /// 登录时查找车队数据
    /// </summary>
    /// <param name="id"></param>
    public void ReqFindFleet(uint id, bool showWarn = true)
    {
        // Sends the lookup with no checks at all, unlike ReqFleetInfo.
        FleetNetManager.Instance.ReqFleetInfo(id);
    }

    /// <summary>
    /// 删除一个申请者
    /// </summary>
    /// <param name="char_idx"></param>
    public void ReqDelApplyMember(uint char_idx, bool showWarn = true)
    {
        // The local list is updated and broadcast again right after sending, without waiting for a
        // server reply.
        if (!CanDelApplyMember(char_idx,showWarn))
        {
            return;
        }
        FleetNetManager.Instance.ReqDelApplyMember(char_idx);
        DelApplyMemberInfo(char_idx);
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_MEMBER_APPLY_LIST, applyMemberList);
    }
    #endregion

    #region  技能
    /// <summary>
    /// 请求升级技能
    /// </summary>
    /// <param name="type"></param>
    /// <param name="lv"></param>
    public void ReqUpgradeSkill(GroupSkillType type, byte lv, bool showWarn = true)
    {
        // lv is the skill's current level; the request asks for lv + 1.
        if (!CanUpgradeSkill(type, lv, showWarn))
        {
            return;
        }
        FleetNetManager.Instance.ReqUpgradeSkill(type, (byte)(lv + 1));
    }

    #endregion

    #region 转让队长
    /// <summary>
    /// 请求更换队长
    /// </summary>
    /// <param name="id"></param>
    /// <param name="pos"></param>
    public void ReqChangeLeader(uint id, byte pos, bool showWarn = true, bool pop_up = true)
    {
        // Like ReqKickMember: pop_up asks for confirmation through PopupChangeLeaderTip, and both
        // paths end in SendReqChangeLeader.
        if (pop_up)
        {
            PopupChangeLeaderTip(id, pos, showWarn);
        }
        else
        {
            SendReqChangeLeader(id, pos,showWarn);
        }
    }

    /// <summary>
    /// CanChangeLeader runs at send time, including after the confirmation dialog.
    /// </summary>
    private void SendReqChangeLeader(uint id, byte pos, bool showWarn)
    {
        if (!CanChangeLeader(id, showWarn))
        {
            return;
        }
        FleetNetManager.Instance.ReqChangeLeader(id, pos);
    }
    #endregion

    #region 车队商店
    /// <summary>
    /// type is used only by the configuration checks; the request carries just the next shop level.
    /// </summary>
    public void ReqUpgradeShop(uint type, uint shop_lv, bool showWarn = true)
    {
        if (!CanUpgradeShop(type, shop_lv, showWarn))
        {
            return;
        }
        FleetNetManager.Instance.ReqUpgradeShop(shop_lv + 1);
    }

    /// <summary>
    /// Buys a single unit through ShopDataManager once the fleet shop checks pass.
    /// </summary>
    public void ReqBuyFleetShopItem(uint item_id, bool showWarn = true)
    {
        if (!CanBuyFleetShopItem(item_id, showWarn))
        {
            return;
        }
        ShopDataManager.Singleton().reqBuy(item_id, 1);
    }
    #endregion
    #endregion

    #region 判断是否可以操作

    /// <summary>
    /// Fleet features unlock once the configured level has been played with enough stars; a
    /// configured id of 0 means there is no requirement. When the warning needs the level name but
    /// its config is missing, the method logs the error and still returns false.
    /// </summary>
    public bool CanOpenFleet(bool showWarn = true)
    {
        uint id = DataConfigGame.fleet_open_copy_id;
        uint need_star = DataConfigGame.fleet_open_copy_star;
        if (id != 0 && !DataUserManager.Singleton().GetUserInstance().HadPlayedEle(id, need_star))
        {
            if (showWarn)
            {
                LevelDataInfo level_config = DataConfigLevel.Singleton().GetLevelInfoByID(id);
                if (level_config == null)
                {
                    LogManager.LogError("CanOpenFleet -> config = null,id = " + id);
                    return false;
                }
                string msg = string.Format(Localization.Get("TIP_3"), need_star, level_config.Name);
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断是否可以请求自己的车队数据
    /// </summary>
    /// <returns></returns>
    public bool CanReqMyFleetData(bool showWarn = true)
    {
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断是否可以创建车队
    /// </summary>
    /// <param name="team_name"></param>
    /// <returns></returns>
    public bool CanCreateFleet(string team_name, bool showWarn = true)
    {
        // Checks run in this order: feature unlocked, not already in a team, non-empty name, no
        // forbidden words, length within CarTeam_TeamNameLength (string.Length counts UTF-16 code
        // units), and enough of the creation cost resource. The first failure shows its tip and
        // ends the check.
        if (!CanOpenFleet(showWarn))
        {
            return false;
        }
        string msg = string.Empty;
        if (HasCarTeam)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_14");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (team_name == null || team_name.Length == 0)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_15");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (DataConfigForbidden.Singleton().ContainForbiddenWords(team_name))
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_16");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        int length = team_name.Length;
        if (length > DataConfigGame.CarTeam_TeamNameLength)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_17");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        if (!userInfo.GetIsEnough(DataConfigGame.CarTeam_CreatCostType, DataConfigGame.CarTeam_CreatCost))
        {
            if (showWarn)
            {
                string msgCost = AwardTool.GetTypeName(DataConfigGame.CarTeam_CreatCostType);
                msg = string.Format(Localization.Get("CAR_TEAM_18"), msgCost, DataConfigGame.CarTeam_CreatCost) + string.Format(Localization.Get("CAR_TEAM_12"), msgCost);
                // The shortage tip offers a shop shortcut through PopUpGoShop.
                TipManager.Instance.ShowTip(msg, PopUpGoShop);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断士气是否足够
    /// </summary>
    /// <param name="morale_index"></param>
    /// <returns></returns>
    public bool CheckEnoughMorale(int morale_index, bool showWarn = true)
    {
        // Passes at once when CarTeam_NeedWorth is off. morale_index indexes CarTeam_Worth, so it
        // must be a valid index into that array.
        if (!DataConfigGame.CarTeam_NeedWorth)
        {
            return true;
        }
        string msg = string.Empty;
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        if (DataConfigGame.CarTeam_Worth[morale_index] > userInfo.morale)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_19");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断能否加入车队
    /// </summary>
    /// <param name="team_id"></param>
    /// <returns></returns>
    public bool CanJoinFleet(uint team_id, FleetInfo info, bool checkFleet, bool showWarn = true)
    {
        // After the unlock and no-team checks, checkFleet checks the target fleet. It uses the
        // passed info or else the cached global list, and an unknown, full or banned fleet, or one
        // whose morale requirement is too high, fails. A pending application to the same id in
        // tmpApplyDic and the join cost are checked whether or not checkFleet is set.
        string msg = string.Empty;
        if (!CanOpenFleet(showWarn))
        {
            return false;
        }
        if (HasCarTeam)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_7");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        if (checkFleet)
        {
            // A fleet that was neither passed in nor found in the current global list counts as
            // unknown.
            FleetInfo fleetInfo = info != null ? info : GetCarTeamData(team_id);
            if (fleetInfo == null)
            {
                if (showWarn)
                {
                    msg = Localization.Get("CAR_TEAM_8");
                    TipManager.Instance.ShowTip(msg);
                }
                return false;
            }
            if (fleetInfo.isFullMember)
            {
                if (showWarn)
                {
                    msg = fleetInfo.name + Localization.Get("CAR_TEAM_13");
                    TipManager.Instance.ShowTip(msg);
                }
                return false;
            }
            if (fleetInfo.isBan)
            {
                if (showWarn)
                {
                    msg = Localization.Get("CAR_TEAM_52");
                    TipManager.Instance.ShowTip(msg);
                }
                return false;
            }
            if(DataConfigGame.CarTeam_NeedWorth &&   DataConfigGame.CarTeam_Worth[fleetInfo.morale_index] > userInfo.morale)
            {
                if (showWarn)
                {
                    msg = Localization.Get("CAR_TEAM_9") + AwardTool.ChangeValue(userInfo.morale) + "\n[-]"
                        + Localization.Get("CAR_TEAM_10") + AwardTool.ChangeValue(DataConfigGame.CarTeam_Worth[fleetInfo.morale_index]) + "\n" + Localization.Get("CAR_TEAM_11");
                    TipManager.Instance.ShowTip(msg);

                }
                return false;
            }
        }
        FleetInfo applyInfo = null;
        if (tmpApplyDic.TryGetValue(team_id, out applyInfo))
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_53") + " - " + applyInfo.name;
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (!userInfo.GetIsEnough(DataConfigGame.CarTeam_JoinCostType, DataConfigGame.CarTeam_JoinCost))
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_4") + AwardTool.GetTypeName(DataConfigGame.CarTeam_JoinCostType) + AwardTool.ChangeValue(DataConfigGame.CarTeam_JoinCost) + Localization.Get("CAR_TEAM_12");
                TipManager.Instance.ShowTip(msg, PopUpGoShop);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断能否修改宣言
    /// </summary>
    /// <param name="Placard"></param>
    /// <returns></returns>
    public bool CanModifyPlacard(string Placard, bool showWarn = true)
    {
        // Requires a team and power. A placard equal to the current one, or containing forbidden
        // words, is refused.
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!CheckPower(showWarn))
        {
            return false;
        }
        if(Placard == FleetMyData.Instance().fleet_placard)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_68");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if(DataConfigForbidden.Singleton().ContainForbiddenWords(Placard))
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_69");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断能否通过加入军团
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool CanCheckPassJoinFleet(uint id, bool showWarn = true)
    {
        // Requires power. An applicant who is already in the member list is refused, and so is any
        // applicant when the fleet is full.
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!CheckPower(showWarn))
        {
            return false;
        }
        FleetMemberInfo data = FleetMyData.Instance().GetMemberData(id);
        if (data != null)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_67");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (FleetMyData.Instance().isFullMember)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_66");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断能否升级车队
    /// </summary>
    /// <returns></returns>
    public bool CanUpgradeFleet(bool showWarn = true, bool checkCost = true)
    {
        // checkCost false limits the check to permission and level and skips the funds comparison.
        // The cost of the next level is the Up_Value in the config row for the current level.
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!CheckPower(showWarn))
        {
            return false;
        }
        if (FleetMyData.Instance().isMaxLevel)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_50");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (checkCost)
        {
            var info = DataConfigFleetLv.Singleton().GetConfigInfo(FleetMyData.Instance().lv);
            if (info == null)
            {
                LogManager.LogError("DataConfigFleetLv is null, lv = " + FleetMyData.Instance().lv);
                return false;
            }
            if (info.Up_Value > FleetMyData.Instance().funds)
            {
                if (showWarn)
                {
                    msg = Localization.Get("CAR_TEAM_51");
                    TipManager.Instance.ShowTip(msg);
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 判断能否物品捐献
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public bool CanItemDonate(uint count, bool showWarn = true)
    {
        // The donation needs only a team and enough tickets; CostDataManager shows its own tip
        // when showWarn is set.
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!CostDataManager.CheckItemCost(DataConfigGame.CarTeam_ticketID, count, showWarn))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 判断能否钻石捐献
    /// </summary>
    /// <param name="money"></param>
    /// <returns></returns>
    public bool CanMoneyDonate(uint money, bool showWarn = true)
    {
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        // The VIP requirement applies only when it is configured above 0; after that the gold
        // amount must be affordable.
        if (DataConfigGame.CarTeam_donateDiamondNeedVipLv > 0)
        {
            DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
            if (userInfo.VipLevel < DataConfigGame.CarTeam_donateDiamondNeedVipLv)
            {
                if (showWarn)
                {
                    msg = string.Format(Localization.Get("FLEET_DONATE_11"), DataConfigGame.CarTeam_donateDiamondNeedVipLv);
                    TipManager.Instance.ShowTip(msg);
                }
                return false;
            }
        }
        if (!CostDataManager.CheckCostEnough((uint)UnitModType.UMT_gold, money))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断能否进行一键维护
    /// </summary>
    /// <returns></returns>
    public bool CanMaintain(bool showWarn = true)
    {
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!CheckPower(showWarn))
        {
            return false;
        }
        // time is the maintenance time left, with an end time already in the past clamped to 0.
        // Maintenance is allowed only while time is at most CarTeam_MinMaintainTime and below
        // CarTeam_MaxMaintainTime, and FleetMyData reports enough funds. Example with a minimum of
        // 600 and a maximum of 1000: 300 left passes, 700 left is refused by the first test.
        int time = Mathf.Max(0, (int)(FleetMyData.Instance().maintaining_time - TimeUtils.CurrentServerTime));
        if (time > DataConfigGame.CarTeam_MinMaintainTime)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_62");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (time >= DataConfigGame.CarTeam_MaxMaintainTime)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_63");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (!FleetMyData.Instance().isEnoughMaintain)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_51");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断自己的车队是否开启了维护未过时间
    /// </summary>
    /// <returns></returns>
    public bool GetIsInMaintainingTime()
    {
        if (!HasCarTeam)
        {
            return false;
        }
        // Counts as running only with more than 10 left, so maintenance that is about to end is
        // treated as already over.
        return Mathf.Max(0, (int)(FleetMyData.Instance().maintaining_time - TimeUtils.CurrentServerTime)) > 10;
    }

    /// <summary>
    /// 判断能否任命管理
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool CanRenderManager(uint id, bool showWarn = true)
    {
        // Promotion to officer needs a leader or vice-leader caller, a target who is a member and
        // not already an officer, and a free manager slot. When the slots are full, the tip offers
        // the upgrade dialog unless the fleet is at maximum level.
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!CheckHighPower(showWarn))
        {
            return false;
        }
        if (!CheckIsFleetMember(id, showWarn))
        {
            return false;
        }
        FleetMemberInfo data = FleetMyData.Instance().GetMemberData(id);
        if(data.isManage)
        {
            if (showWarn)
            {
                msg = data.name + Localization.Get("CAR_TEAM_56");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if(FleetMyData.Instance().isFullManager)
        {
            if (showWarn)
            {
                if (FleetMyData.Instance().isMaxLevel)
                {
                    msg = Localization.Get("CAR_TEAM_78");
                    TipManager.Instance.ShowTip(msg);
                }
                else
                {
                    msg = Localization.Get("CAR_TEAM_55");
                    TipManager.Instance.ShowTip(msg, PopupUpgradeFleetTip, null, null);
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断能否罢免管理
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool CanFreeManager(uint id, bool showWarn = true)
    {
        // The target must hold a role. Officers can be removed by the leader or a vice-leader,
        // vice-leaders only by the leader. Any other role is logged as an error and refused.
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!CheckIsFleetMember(id, showWarn))
        {
            return false;
        }
        FleetMemberInfo data = FleetMyData.Instance().GetMemberData(id);
        if(data.isMember)
        {
            if (showWarn)
            {
                msg = data.name + Localization.Get("CAR_TEAM_58");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if(data.isManage)
        {
            if (!CheckHighPower(showWarn))
            {
                return false;
            }
        }
        else if(data.isViceLeader)
        {
            if(!FleetMyData.Instance().IsLeader)
            {
                if (showWarn)
                {
                    msg = Localization.Get("CAR_TEAM_57");
                    TipManager.Instance.ShowTip(msg);
                }
                return false;
            }
        }
        else
        {
            LogManager.LogError("CanFreeManager type is error,type = " + (int)data.purview_type);
            return false;
        }

        return true;
    }

    /// <summary>
    /// 判断能否任命副队长
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool CanSetViceLeader(uint id, bool showWarn = true)
    {
        // Only the leader may appoint vice-leaders; the target must be a member who is not already
        // one, and a vice-leader slot must be free. The full-slot tip offers an upgrade below
        // maximum level.
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!FleetMyData.Instance().IsLeader)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_57");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (!CheckIsFleetMember(id, showWarn))
        {
            return false;
        }
        FleetMemberInfo data = FleetMyData.Instance().GetMemberData(id);
        if (data.isViceLeader)
        {
            if (showWarn)
            {
                msg = data.name + Localization.Get("CAR_TEAM_58");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (FleetMyData.Instance().isFullViceLeader)
        {
            if (showWarn)
            {
                if (FleetMyData.Instance().isMaxLevel)
                {
                    msg = Localization.Get("CAR_TEAM_82");
                    TipManager.Instance.ShowTip(msg);
                }
                else
                {
                    msg = Localization.Get("CAR_TEAM_83");
                    TipManager.Instance.ShowTip(msg, PopupUpgradeFleetTip, null, null);
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断能否踢人
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool CanKickMember(uint id, bool showWarn = true)
    {
        // Kicking requires power. Targets who hold any power, or who are still inside their
        // kick-protection window, cannot be kicked.
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!CheckPower(showWarn))
        {
            return false;
        }
        if (!CheckIsFleetMember(id, showWarn))
        {
            return false;
        }
        FleetMemberInfo data = FleetMyData.Instance().GetMemberData(id);
        if(data.hasPower)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_61");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (data.isKickAegisTime)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_65");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    public bool CanLeaveFleet(bool showWarn = true)
    {
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        // The player's own id must be in the member list. Only non-leaders are bound by the
        // protection window, so a leader always passes this check.
        uint char_id = DataUserManager.Singleton().GetUserInfo().ID;
        if (!CheckIsFleetMember(char_id, showWarn))
        {
            return false;
        }
        FleetMemberInfo data = FleetMyData.Instance().GetMemberData(char_id);
        if (!data.isLeader && data.isKickAegisTime)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_72");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// 判断能否发送邮件
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool CanSendEmail(uint id, bool showWarn = true)
    {
        // Requires only a team and power.
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!CheckPower(showWarn))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断能否更改士气
    /// </summary>
    /// <param name="morale"></param>
    /// <returns></returns>
    public bool CanChangeWorth(int morale, bool showWarn = true)
    {
        // Requires power, and refuses a morale index equal to the current one.
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!CheckPower(showWarn))
        {
            return false;
        }
        if(morale == FleetMyData.Instance().morale_index)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_59");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断能否修改加入方式
    /// </summary>
    /// <param name="join_type"></param>
    /// <returns></returns>
    public bool CanChangeJoinStyle(GroupJoinType join_type, bool showWarn = true)
    {
        // Requires power, and refuses a join type equal to the current one.
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!CheckPower(showWarn))
        {
            return false;
        }
        if(join_type == FleetMyData.Instance().join_type)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_60");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    public bool CanDrawAward(bool showWarn)
    {
        // A claim requires the player's own member entry, an award state where nullAward is true,
        // a non-zero fleet rank and an open award activity. A blocked award state shows the
        // already-drawn tip or the not-eligible tip, depending on which flag is set.
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        FleetMemberInfo data = FleetMyData.Instance().GetMemberData(userInfo.ID);
        if (data == null)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_21");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (!data.nullAward)
        {
            if (showWarn)
            {
                if (data.hadAward)
                {
                    msg = Localization.Get("CAR_TEAM_22");
                }
                else if (data.notAward)
                {
                    msg = Localization.Get("CAR_TEAM_23");
                }
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (FleetMyData.Instance().rank == 0)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_24");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        ActivityInfo info = DataUserManager.Singleton().GetUserActivity().GetActivityInfo(ActivityType.ACTIVITY_TYPE_CAR_TEAM_AWARD);
        if (info == null || info.activityStatus != ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_25");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    public bool CanGetFleetInfo(uint id, bool showWarn = true)
    {
        return true;
    }

    /// <summary>
    /// 判断是否可以广而告之
    /// </summary>
    /// <returns></returns>
    public bool CanFleetEnlist(bool showWarn = true)
    {
        // Enlisting requires power, a fleet that is not full, a passed enlist time and running
        // maintenance. When the fleet is full below maximum level, the tip offers the upgrade
        // screen.
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!CheckPower(showWarn))
        {
            return false;
        }
        if (FleetMyData.Instance().isFullMember)
        {
            if (showWarn)
            {
                if (FleetMyData.Instance().isMaxLevel)
                {
                    msg = Localization.Get("CAR_TEAM_77");
                    TipManager.Instance.ShowTip(msg);
                }
                else
                {
                    msg = Localization.Get("CAR_TEAM_75");
                    TipManager.Instance.ShowTip(msg, PopupUpgradeFleet, new string[] { Localization.Get("FLEET_UPGRADE_TIP_7") }, null);
                }
            }
            return false;
        }
        if (!CheckEnlistTime(showWarn))
        {
            return false;
        }
        if (!CheckMaintainTime(showWarn))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Requires only a team and power; the applicant id is not looked up.
    /// </summary>
    public bool CanDelApplyMember(uint char_idx, bool showWarn = true)
    {
        if(!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!CheckPower(showWarn))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断能否升级技能
    /// </summary>
    /// <param name="type"></param>
    /// <param name="lv"></param>
    /// <returns></returns>
    public bool CanUpgradeSkill(GroupSkillType type, byte lv, bool showWarn = true)
    {
        // Checks, in order: power, running maintenance (with its own tip text), a config row for
        // type and current lv, lv below the fleet level, a next level (NextID not 0), and funds
        // covering LevelUp_Value. Example: with fleet level 3, a skill at lv 2 may be upgraded and
        // one at lv 3 may not.
        string msg = string.Empty;
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        if (!CheckPower(showWarn))
        {
            return false;
        }
        if (!CheckMaintainTime(showWarn, Localization.Get("CAR_TEAM_46")))
        {
            return false;
        }
        FleetSkillConfigInfo info = DataConfigFleetSkill.Singleton().GetConfigDriverWithType((uint)type, lv);
        if (info == null)
        {
            LogManager.LogError("FleetSkillConfigInfo = null,type = " + type + ",lv = " + lv);
            return false;
        }
        if (lv >= FleetMyData.Instance().lv)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_45");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (info.NextID == 0)
        {
            if (showWarn)
            {
                msg = string.Format(Localization.Get("CAR_TEAM_80"), info.Name);
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if(info.LevelUp_Value > FleetMyData.Instance().funds)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_51");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    public bool CanChangeLeader(uint id, bool showWarn = true)
    {
        // Also requires the player's own member entry. The target membership check always shows
        // its tip, whatever showWarn is.
        if (!CheckFleet(showWarn, true))
        {
            return false;
        }
        string msg = string.Empty;
        if (!FleetMyData.Instance().IsLeader)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_57");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (!CheckIsFleetMember(id, true))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Requires power and running maintenance. A config row for the current shop level must exist,
    /// and the fleet level must reach its TeamLevel. A row for lv + 1 must also exist, or the shop
    /// is already at its top level, and funds must cover LevelupValue.
    /// </summary>
    public bool CanUpgradeShop(uint type, uint lv,bool showWarn = true)
    {
        if (!CheckFleet(showWarn,false))
        {
            return false;
        }
        if (!CheckPower(showWarn))
        {
            return false;
        }
        if (!CheckMaintainTime(showWarn, Localization.Get("FLEET_SHOP_7")))
        {
            return false;
        }
        string msg = string.Empty;
        FleetBuildCfgInfo info = DataConfigFleetBuild.Singleton().GetCfgInfo(type, lv);
        if(info == null)
        {
            LogManager.LogError("FleetBuildCfgInfo is null,type = " + type + ",lv = " + lv);
            return false;
        }
        if(info.TeamLevel > FleetMyData.Instance().lv)
        {
            if (showWarn)
            {
                msg = string.Format(Localization.Get("FLEET_BUILD_1"), info.TeamLevel);
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        FleetBuildCfgInfo other = DataConfigFleetBuild.Singleton().GetCfgInfo(type, lv + 1);
        if (other == null)
        {
            if (showWarn)
            {
                msg = string.Format(Localization.Get("FLEET_BUILD_3"), info.Name);
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (info.LevelupValue > FleetMyData.Instance().funds)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_51");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// The item's shop level must be reached, today's buy count must be below DailyLimit, and the
    /// cost must be affordable.
    /// </summary>
    public bool CanBuyFleetShopItem(uint item_id,bool showWarn = true)
    {
        if (!CheckFleet(showWarn, false))
        {
            return false;
        }
        FleetShopCfgInfo shop_cfg = DataConfigFleetShop.Singleton().GetCfgInfo(item_id);
        if (shop_cfg == null)
        {
            LogManager.LogError("shop_cfg is null, id = " + item_id);
            return false;
        }
        string msg = string.Empty;
        if (shop_cfg.ShopLevel > FleetMyData.Instance().shop_lv)
        {
            if (showWarn)
            {
                msg = Localization.Get("FLEET_SHOP_9");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (ShopDataManager.Singleton().GetFleetShopBuyCount(shop_cfg.Key) >= shop_cfg.DailyLimit)
        {
            if (showWarn)
            {
                msg = Localization.Get("FLEET_SHOP_8");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (!CostDataManager.CheckCostEnough(shop_cfg.CostInfo))
        {
            return false;
        }
        return true;
    }
    #endregion

    #region 判断
    /// <summary>
    /// 判断是否拥有自己的车队
    /// </summary>
    /// <param name="showWarn"></param>
    /// <param name="isCheckMember">是否判断自身数据是否存在</param>
    /// <returns></returns>
    public bool CheckFleet(bool showWarn = true, bool isCheckMember = false)
    {
        // Base check for nearly every Can method. isCheckMember also requires the player's own
        // FleetMemberInfo to be present in FleetMyData.
        string msg = string.Empty;
        if (!HasCarTeam)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_21");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (isCheckMember)
        {
            FleetMemberInfo self = FleetMyData.Instance().GetMyMemberData;
            if (self == null)
            {
                if (showWarn)
                {
                    msg = Localization.Get("CAR_TEAM_48");
                    TipManager.Instance.ShowTip(msg);
                }
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// The player's own entry must exist and have hasPower; used by the officer-level operations.
    /// </summary>
    public bool CheckPower(bool showWarn = true)
    {
        string msg = string.Empty;
        FleetMemberInfo self = FleetMyData.Instance().GetMyMemberData;
        if (self == null)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_48");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (!self.hasPower)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_49");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Stricter than CheckPower: only the leader or a vice-leader passes.
    /// </summary>
    public bool CheckHighPower(bool showWarn = true)
    {
        string msg = string.Empty;
        FleetMemberInfo self = FleetMyData.Instance().GetMyMemberData;
        if (self == null)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_48");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (!self.isLeader && !self.isViceLeader)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_57");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// True when the id is found in FleetMyData's member list.
    /// </summary>
    public bool CheckIsFleetMember(uint id, bool showWarn = true)
    {
        string msg = string.Empty;
        FleetMemberInfo data = FleetMyData.Instance().GetMemberData(id);
        if (data == null)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_54");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// enlist_time is the earliest time of the next enlist; the check fails while that time is
    /// still in the future.
    /// </summary>
    public bool CheckEnlistTime(bool showWarn = true)
    {
        string msg = string.Empty;
        uint enlist_time = FleetMyData.Instance().enlist_time;
        if (enlist_time > TimeUtils.CurrentServerTime)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_73");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// When maintenance is not running, a member with power sees vTip, or the default text when
    /// vTip is empty. That tip has a button that opens fleet management, or runs
    /// maintaining_callback instead when one is given. Everyone else gets a plain tip.
    /// </summary>
    public bool CheckMaintainTime(bool showWarn = true, string vTip = "",RegistFunction maintaining_callback = null)
    {
        string msg = string.Empty;
        if (!GetIsInMaintainingTime())
        {
            if (showWarn)
            {
                FleetMemberInfo data = FleetMyData.Instance().GetMyMemberData;
                if (data != null && data.hasPower)
                {
                    msg = vTip == string.Empty ? Localization.Get("CAR_TEAM_76") : vTip;
                    TipManager.Instance.ShowTip(msg, PopupGoFleetManage, new string[] { Localization.Get("CAR_TEAM_38") }, maintaining_callback);
                }
                else
                {
                    msg = Localization.Get("CAR_TEAM_71");
                    TipManager.Instance.ShowTip(msg);
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Checks the unlock, team membership (the tip offers to open the fleet UI), the race config
    /// for the fixed id 6 and whether that race is open, the instance activity (missing info counts
    /// as closed), and running maintenance.
    /// </summary>
    public bool CanGoPlayGame(bool showWarn = true, RegistFunction maintaining_callback = null)
    {
        string msg = string.Empty;
        if (!CanOpenFleet(showWarn))
        {
            return false;
        }
        if (!HasCarTeam)
        {
            if (showWarn)
            {
                msg = Localization.Get("CAR_TEAM_30");
                TipManager.Instance.ShowTip(msg, OnGoToMyFleet);
            }
            return false;
        }
        uint id = 6;
        RaceDataInfo race_info = DataConfigRace.Singleton().GetTargetRace(id);
        if (race_info == null)
        {
            Debug.LogError("xml error -> DataConfigRace -> id" + id);
            return false;
        }
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen(id))
        {
            if (showWarn)
            {
                msg = race_info.Name + Localization.Get("CAR_TEAM_47");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        ActivityInfo info = DataUserManager.Singleton().GetUserActivity().GetActivityInfo(ActivityType.ACTIVITY_TYPE_CAR_TEAM_INSTANCE);
        if (info == null || info.activityStatus == ActivityEvent.ACTIVITY_EVENT_TYPE_CLOSE)
        {
            if (showWarn)
            {
                string time = TimeUtils.GetTimeToHoursMinutes(DataConfigGame.CarTeam_gameStartTime);
                msg = Localization.Get("CAR_TEAM_31") + time + Localization.Get("CAR_TEAM_32");
                TipManager.Instance.ShowTip(msg);
            }
            return false;
        }
        if (!CheckMaintainTime(showWarn, string.Empty, maintaining_callback))
        {
            return false;
        }
        return true;
    }
    #endregion

    #region  弹窗提示

    /// <summary>
    /// Only plays the creation sound; no tip is shown.
    /// </summary>
    private void PopUpCreateTeamTip()
    {
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.FLEET_CREATE);
    }
    private void PopUpJoinTeamTip()
    {
        string vTip = string.Format(Localization.Get("CAR_TEAM_34"), FleetMyData.Instance().name);
        TipManager.Instance.ShowTip(vTip);
    }

    /// <summary>
    /// In every dialog callback here, index 0 counts as the confirming button. The fleet UI opens
    /// only if the feature is still unlocked.
    /// </summary>
    private void OnGoToMyFleet(int index, object vObj)
    {
        if (index == 0 && CanOpenFleet())
        {
            SendEvent(UIEvent.EVENT_UI_SHOW_UI, "UIFleet2");
        }
    }

    /// <summary>
    /// One-shot tip: shown only after a flagged leader change and only when the player is now the
    /// leader, after which the flag is cleared. Returns whether the tip was shown; when the player
    /// is not the leader the flag stays set.
    /// </summary>
    public bool PopUpTeamLeaderChangeTip()
    {
        if (LeaderChange && FleetMyData.Instance().leader_id == DataUserManager.Singleton().GetUserInfo().ID)
        {
            LeaderChange = false;
            string vTip = Localization.Get("CAR_TEAM_37");
            TipManager.Instance.ShowTip(vTip, OnGoToMyFleet, new string[] { Localization.Get("CAR_TEAM_38") });
            return true;
        }
        return false;
    }
    /// <summary>
    /// Closes the current UI and opens the shop on the page that matches the creation cost type.
    /// </summary>
    private void PopUpGoShop(int index, object vObj)
    {
        if (index == 0)
        {
            SendEvent(UIEvent.EVENT_UI_HIDE_UI, UIManager.Singleton().GetCurrentUI().name);
            ShowUIInfo info = new ShowUIInfo();
            info.UIName = "UIShop";
            info.pSender = (uint)DataConfigShop.Singleton().ChangeType((zenvodor.app.unit.UnitModType)DataConfigGame.CarTeam_CreatCostType);
            SendEvent(UIEvent.EVENT_UI_SHOW_UI, info);
        }
    }

    /// <summary>
    /// vObj is the object array given to ShowTip; element 0 is the team id.
    /// </summary>
    private void OnClickJoin(int index, object vObj)
    {
        if (index == 0)
        {
            uint team_id = (uint)((object[])vObj)[0];
            FleetNetManager.Instance.ReqJoinCarTeam(team_id);
        }
    }

    private void OnClickQuit(int index, object vObj)
    {
        if (index == 0)
        {
            FleetNetManager.Instance.ReqQuitCarTeam();
        }
    }

    /// <summary>
    /// When kicking costs something, the tip includes the amount and its type. The id and showWarn
    /// are packed for OnKickMember in that order.
    /// </summary>
    private void PopupKickMemberTip(uint vId, string vName, bool showWarn)
    {
        string vTip = string.Empty;
        if (DataConfigGame.CarTeam_KickMemberCost > 0)
        {
            vTip = string.Format(Localization.Get("CAR_TEAM_33"), DataConfigGame.CarTeam_KickMemberCost + AwardTool.GetTypeName(DataConfigGame.CarTeam_KickMemberCostType), vName);
        }
        else
        {
            vTip = string.Format(Localization.Get("CAR_TEAM_34"), vName);
        }
        TipManager.Instance.ShowTip(vTip, OnKickMember, null, new object[2] { vId, showWarn });
    }

    /// <summary>
    /// Unpacks the array in the order PopupKickMemberTip built it; SendReqKickMember checks again
    /// before sending.
    /// </summary>
    private void OnKickMember(int index, object vObj)
    {
        if (index == 0)
        {
            uint id = (uint)((object[])vObj)[0];
            bool showWarn = (bool)((object[])vObj)[1];
            SendReqKickMember(id, showWarn);
        }
    }

    /// <summary>
    /// Looks up the member's name for the tip; a missing member is logged and no dialog appears.
    /// The array order id, pos, showWarn must match OnChangeLeader.
    /// </summary>
    private void PopupChangeLeaderTip(uint id, byte pos, bool showWarn)
    {
        FleetMemberInfo info = FleetMyData.Instance().GetMemberData(id);
        if (info == null)
        {
            LogManager.LogError("(FleetMemberInfo)info is null");
            return;
        }
        string msg = string.Format(Localization.Get("CAR_TEAM_84"), info.name);
        TipManager.Instance.ShowTip(msg, OnChangeLeader, null, new object[] { id, pos,showWarn });
    }

    /// <summary>
    /// Unpacks id, pos and showWarn in the order PopupChangeLeaderTip packed them.
    /// </summary>
    private void OnChangeLeader(int index, object vObj)
    {
        if (index == 0)
        {
            uint id = (uint)((object[])vObj)[0];
            byte pos = (byte)((object[])vObj)[1];
            bool showWarn = (bool)((object[])vObj)[2];
            SendReqChangeLeader(id, pos, showWarn);
        }
    }

    /// <summary>
    /// The tip names the member and the job they hold now. The array order id, pos, type, showWarn
    /// must match OnChangeJob.
    /// </summary>
    private void PopupChangeJob(uint id, byte pos, PurviewType type, bool showWarn)
    {
        FleetMemberInfo info = FleetMyData.Instance().GetMemberData(id);
        if (info == null)
        {
            LogManager.LogError("(FleetMemberInfo)info is null");
            return;
        }
        string msg = string.Format(Localization.Get("CAR_TEAM_85"), info.name, GetJobName(info.purview_type));
        TipManager.Instance.ShowTip(msg, OnChangeJob, null, new object[] { id, pos, type, showWarn });
    }

    private void OnChangeJob(int index, object vObj)
    {
        if (index == 0)
        {
            uint id = (uint)((object[])vObj)[0];
            byte pos = (byte)((object[])vObj)[1];
            PurviewType type = (PurviewType)(byte)((object[])vObj)[2];
            bool showWarn = (bool)((object[])vObj)[3];
            SendReqChangeMemberPower(id, pos, type,showWarn);
        }
    }

    /// <summary>
    /// Opens the upgrade tip screen from the full-slot warnings in CanRenderManager and
    /// CanSetViceLeader.
    /// </summary>
    private void PopupUpgradeFleetTip(int index, object vObj)
    {
        if (index == 0)
        {
            SendEvent(UIEvent.EVENT_UI_SHOW_UI, "UIFleetUpgradeTip");
        }
    }

    /// <summary>
    /// Opens the upgrade screen from the full-fleet warning in CanFleetEnlist.
    /// </summary>
    private void PopupUpgradeFleet(int index, object vObj)
    {
        if (index == 0)
        {
            SendEvent(UIEvent.EVENT_UI_SHOW_UI, "UIFleetUpgrade");
        }
    }

    /// <summary>
    /// A RegistFunction passed as vObj is called with null instead of opening the fleet operation
    /// tab.
    /// </summary>
    private void PopupGoFleetManage(int index, object vObj)
    {
        if (index == 0)
        {
            if (vObj != null && vObj is RegistFunction)
            {
                (vObj as RegistFunction)(null);
            }
            else
            {
                if (CanOpenFleet())
                {
                    ShowUIInfo info = new ShowUIInfo();
                    info.UIName = "UIFleet2";
                    info.pSender = (uint)(Enum_TabType.TAB_TYPE_FLEET_OPERATION);
                    SendEvent(UIEvent.EVENT_UI_SHOW_UI, info);
                }
            }
        }
    }
    #endregion

    #region 辅助接口
    /// <summary>
    /// A group value of 0 in the user info means the player has no team; every CheckFleet call goes
    /// through this.
    /// </summary>
    public bool HasCarTeam
    {
        get
        {
            return DataUserManager.Singleton().GetUserInfo().group != 0;
        }
    }

    /// <summary>
    /// Covers only fleets from the global list; full fleets and fleets seen only through
    /// OpFleetInfo are absent.
    /// </summary>
    public FleetInfo GetCarTeamData(uint team_id)
    {
        FleetInfo info = null;
        if (m_teamDataDic.TryGetValue(team_id, out info))
        {
            return info;
        }
        return null;
    }

    /// <summary>
    /// First searches the point ranking for an entry whose char_idx equals vIdx and returns that
    /// char_idx. Otherwise it returns the leader id when vIdx is the player's own fleet id, and 0
    /// in every other case.
    /// </summary>
    public uint GetCarMasterInfoForce(uint vIdx)
    {
        RankItemInfo info = GetCarTeamRankInfo(vIdx);
        if (info != null)
        {
            return info.char_idx;
        }
        if (FleetMyData.Instance().fleet_id == vIdx)
            return FleetMyData.Instance().leader_id;
        return 0;
    }

    /// <summary>
    /// Linear search of the point ranking that returns the first entry whose char_idx matches;
    /// returns null when there is none or the list is empty.
    /// </summary>
    public RankItemInfo GetCarTeamRankInfo(uint vIdx)
    {
        for (int i = 0; i < m_fleetRankList.Count; i++)
        {
            if (m_fleetRankList[i].char_idx == vIdx)
            {
                return m_fleetRankList[i];
            }
        }
        return null;
    }

    public List<FleetPointInfo> fleetPointList
    {
        get
        {
            return m_fleetPointList;
        }
    }

    /// <summary>
    /// An empty list triggers an unthrottled point-rank request and is returned empty. The filled
    /// list arrives later with EVENT_FLEET_POINT_LIST_UPDATE.
    /// </summary>
    public List<RankItemInfo> GetFleetRankList()
    {
        if (m_fleetRankList.Count == 0)
        {
            ReqFleetPointList(false,true);
        }
        return m_fleetRankList;
    }

    private void CheckIsClearPointList()
    {
        if(!isSamePeriod && HasCarTeam)
        {
            m_fleetPointList.Clear();
            m_fleetRankList.Clear();
        }
    }

    /// <summary>
    /// Compares FleetMyData.instance_num with the period from the last open notice, or with the
    /// user info's car_team_period when no notice has arrived. Both values are logged on every
    /// read.
    /// </summary>
    public bool isSamePeriod
    {
        get
        {
            if (m_activityPeriod != 0)
            {
                LogManager.Log("车队赛届数-----" + m_activityPeriod + "  车队届数---" + FleetMyData.Instance().instance_num);
                return FleetMyData.Instance().instance_num == m_activityPeriod;
            }
            LogManager.Log("角色信息车队届数-----" + DataUserManager.Singleton().GetUserInfo().car_team_period + "  车队届数---" + FleetMyData.Instance().instance_num);
            return FleetMyData.Instance().instance_num == DataUserManager.Singleton().GetUserInfo().car_team_period;
        }
    }

    /// <summary>
    /// The key suffix is type + 1, so type 0 reads the key ending in _1.
    /// </summary>
    public string GetJoinStyle(int type)
    {
        return Localization.Get("FLEET_MANAGE_JOIN_" + (type + 1));
    }

    /// <summary>
    /// The key suffix is the numeric value of the PurviewType.
    /// </summary>
    public string GetJobName(PurviewType type)
    {
        return Localization.Get("FLEET_MANAGE_JOB_" + ((int)type));
    }
    #endregion
    #region 变量
    /// <summary>
    /// Public value with no reader in this class.
    /// </summary>
    public uint rankRefreshTime = 0;

    /// <summary>
    /// Static request timestamps, in TimeUtils.RealtimeSinceStartup units and shared by all
    /// instances; 0 means no request yet, and SetIsInit(false) zeroes them.
    /// </summary>
    public static uint fleetLvRankOldReqTime = 0;

    public static uint fleetPointRankOldReqTime = 0;

    public static uint globalFleetOldReqTime = 0;

    public static uint fleetApplyOldReqTime = 0;

    /// <summary>
    /// Minimum spacing between checked requests of each kind, compared with the matching timestamp
    /// above.
    /// </summary>
    public static uint fleetLvRankReqSpaceTime = 5;

    public static uint fleetPointRankReqSpaceTime = 5;

    public static uint globalFleetReqSpaceTime = 5;

    public static uint fleetApplyReqSpaceTime = 5;

    /// <summary>
    /// Fleets the player has applied to, keyed by fleet id. CanJoinFleet uses it to refuse a second
    /// application, and clearing the applicant state empties it too.
    /// </summary>
    public Dictionary<uint, FleetInfo> tmpApplyDic = new Dictionary<uint, FleetInfo>();

    /// <summary>
    /// Sorted copy of applyMemberDic's values, replaced after every applicant packet and handed out
    /// with EVENT_FLEET_MEMBER_APPLY_LIST.
    /// </summary>
    public List<FleetMemberInfo> applyMemberList = new List<FleetMemberInfo>();

    /// <summary>
    /// Applicants keyed by char_idx. It rejects duplicates within and across packets, and its size
    /// drives the 120-entry clear and the paging cap.
    /// </summary>
    private Dictionary<uint, FleetMemberInfo> applyMemberDic = new Dictionary<uint, FleetMemberInfo>();
    #endregion
}
