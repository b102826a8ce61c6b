/*
 * Keeps the local player's own fleet as a single lazily created instance, filled from server
 * messages. Init handles a newly created fleet, UpdateData a full team snapshot, the UpdateSkill
 * overloads skill levels, and the Member* handlers join, quit and score notices. Members are held
 * twice, in memberList and in m_memberDic keyed by char_idx. AddMemberData, DelMember and
 * InitMemeber keep both in step with member_count, managerNum and viceLeaderNum. Lookups by
 * position or character id scan the list. The properties derive the local player's rights from the
 * member whose id matches the logged-in user, and a rank-refresh countdown from rankRefreshTime.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 玩家自己车队info
/// </summary>
public class FleetMyData : FleetInfo
{
    /// <summary>
    /// Created on the first Instance() call and reused after that.
    /// </summary>
    static FleetMyData m_instance;

    public string fleet_placard = string.Empty;
    public List<FleetMemberInfo> memberList = new List<FleetMemberInfo>();//成员信息list
    /// <summary>
    /// AddMemberData puts the same object into this dictionary and into memberList, so a change
    /// made through either one shows in both.
    /// </summary>
    private Dictionary<uint, FleetMemberInfo> m_memberDic = new Dictionary<uint, FleetMemberInfo>();//成员信息Dic
    public FleetSkillInfo skill_info = new FleetSkillInfo();

    public uint maintaining_time;//车队维护时间
    public uint integer;//车队总积分
    public uint fleet_integer;//车队展示积分

    public uint rank;//车队排名
    public uint instance_num;//车队届数
    public uint rankRefreshTime;//本届排名刷新时间

    public uint managerNum;//管理层数
    public uint viceLeaderNum;//副队长数
    public uint enlist_time;//入队时间

    public uint shop_lv;
    

    public FleetMyData()
    {

    }
    public static FleetMyData Instance()
    {
        if (m_instance == null)
        {
            m_instance = new FleetMyData();
        }
        return m_instance;
    }
    //玩家自己创建车队时调用
    public void Init(zenvodor.protocol.ss2c.CreateCarTeam data, bool isSelf)
    {
        if (data == null)
        {
            return;
        }
        // A new fleet starts with one member, no funds, level 1 and shop level 0. Fields the
        // server sends are copied below.
        member_count = 1;
        funds = 0;
        lv = 1;
        shop_lv = 0;
        maintaining_time = data.maintaining_time;
        fleet_placard = string.Empty;

        fleet_id = data.team_idx;
        name = data.team_name;
        leader_id = data.master_char_idx;
        rank = data.rank;
        fleet_integer = data.show_integer;
        integer = data.integer;
        // Random.Range with ints excludes its maximum, so the stored time is 5 to 19 seconds after
        // the server's. For example, 1000 becomes 1005 to 1019. UpdateRankData stores the server
        // value without this offset.
        rankRefreshTime = data.rank_time_refresh + (uint)Random.Range(5, 20);
        LogManager.Log("服务器返回的刷新时间->->->" + rankRefreshTime);
        // nextRankRefreshTimeStr reads the rankRefreshTime just assigned, so the log shows the
        // countdown with the offset included.
        LogManager.Log("倒计时->" + nextRankRefreshTimeStr);
        join_type = zenvodor.app.team.GroupJoinType.GROUP_JOIN_TYPE_NULL;//默认创建车队 加入方式为自动
        morale_index = 0;
    }
    //更新数据时调用
    public void UpdateData(zenvodor.protocol.ss2c.TeamData data)
    {
        if (data == null)
        {
            return;
        }

        fleet_id = data.team_idx;
        funds = data.fleet_funds;
        lv = data.fleet_level;
        name = data.team_name;
        leader_id = data.master_char_idx;
        rank = data.rank;
        fleet_integer = data.show_integer;
        integer = data.integer;
        enlist_time = data.enlist_time;
        // Overwrites the count with the server value. AddMemberData and DelMember then add or
        // subtract from it, so it can differ from memberList.Count.
        member_count = data.member_count;//总人数  本届结算时 总人数得到终极奖励需要的人数
        instance_num = data.instance_num;
        rankRefreshTime = data.rank_time_refresh + (uint)Random.Range(5, 20);
        LogManager.Log("服务器返回的刷新时间->->->" + rankRefreshTime);
        LogManager.Log("倒计时->" + nextRankRefreshTimeStr);
        maintaining_time = data.maintaining_time;
        join_type = data.join_type;
        morale_index = data.morale_index;
        fleet_placard = data.fleet_placard;
        shop_lv = data.shop_lv;
        LogManager.Log("车队信息 届数-----" + data.instance_num);
    }
    //更新车队技能信息
    public void UpdateSkill(zenvodor.protocol.ss2c.FleetSkillData skill_data)
    {
        if (skill_data == null)
        {
            return;
        }

        // Slots 0 to 5 match engine, gearbox, frame, chassis, nitrogen and anti-collision, in the
        // same order the other UpdateSkill overload and GetSkillLv use. Funds are replaced by the
        // message's group funds.
        skill_info.skil_lv_0 = skill_data.skil_0;
        skill_info.skil_lv_1 = skill_data.skil_1;
        skill_info.skil_lv_2 = skill_data.skil_2;
        skill_info.skil_lv_3 = skill_data.skil_3;
        skill_info.skil_lv_4 = skill_data.skil_4;
        skill_info.skil_lv_5 = skill_data.skil_5;
        funds = skill_data.group_funds;
    }
    //技能升级
    public void UpdateSkill(zenvodor.protocol.ss2c.FleetSkillUpgrade skill_up)
    {
        if (skill_up == null)
        {
            return;
        }

        // The shop type sets shop_lv rather than a skill_info slot. A type with no case changes no
        // level, but funds are still updated below.
        switch (skill_up.skill_type)
        {
            case zenvodor.app.team.GroupSkillType.GROUP_SKILL_ENGINE_TYPE:
                skill_info.skil_lv_0 = skill_up.skill_lv;
                break;
            case zenvodor.app.team.GroupSkillType.GROUP_SKILL_GEAR_BOX_TYPE:
                skill_info.skil_lv_1 = skill_up.skill_lv;
                break;
            case zenvodor.app.team.GroupSkillType.GROUP_SKILL_FRAME_TYPE:
                skill_info.skil_lv_2 = skill_up.skill_lv;
                break;
            case zenvodor.app.team.GroupSkillType.GROUP_SKILL_CHASSIS_TYPE:
                skill_info.skil_lv_3 = skill_up.skill_lv;
                break;
            case zenvodor.app.team.GroupSkillType.GROUP_SKILL_NITROGEN_TYPE:
                skill_info.skil_lv_4 = skill_up.skill_lv;
                break;
            case zenvodor.app.team.GroupSkillType.GROUP_SKILL_ANTI_COLLISION_TYPE:
                skill_info.skil_lv_5 = skill_up.skill_lv;
                break;
            case zenvodor.app.team.GroupSkillType.GROUP_SKIL_SHOP_TYPE:
                shop_lv = skill_up.skill_lv;
                break;

        }
        funds = skill_up.funds;
    }
    //获取技能等级
    public uint GetSkillLv(zenvodor.app.team.GroupSkillType type)
    {
        // There is no shop case, so asking for the shop type returns 0. The shop level is kept in
        // shop_lv.
        switch (type)
        {
            case zenvodor.app.team.GroupSkillType.GROUP_SKILL_ENGINE_TYPE:
                return skill_info.skil_lv_0;
            case zenvodor.app.team.GroupSkillType.GROUP_SKILL_GEAR_BOX_TYPE:
                return skill_info.skil_lv_1;
            case zenvodor.app.team.GroupSkillType.GROUP_SKILL_FRAME_TYPE:
                return skill_info.skil_lv_2;
            case zenvodor.app.team.GroupSkillType.GROUP_SKILL_CHASSIS_TYPE:
                return skill_info.skil_lv_3;
            case zenvodor.app.team.GroupSkillType.GROUP_SKILL_NITROGEN_TYPE:
                return skill_info.skil_lv_4;
            case zenvodor.app.team.GroupSkillType.GROUP_SKILL_ANTI_COLLISION_TYPE:
                return skill_info.skil_lv_5;
        }
        return 0;
    }
    //技能数据list
    public List<FleetSkillConfigInfo> GetSkillList(zenvodor.app.team.GroupSkillType type = 0)
    {
        List<FleetSkillConfigInfo> list = new List<FleetSkillConfigInfo>();
        List<uint> typeList = new List<uint>();
        typeList.Add((uint)zenvodor.app.team.GroupSkillType.GROUP_SKILL_ENGINE_TYPE);
        typeList.Add((uint)zenvodor.app.team.GroupSkillType.GROUP_SKILL_GEAR_BOX_TYPE);
        typeList.Add((uint)zenvodor.app.team.GroupSkillType.GROUP_SKILL_FRAME_TYPE);
        typeList.Add((uint)zenvodor.app.team.GroupSkillType.GROUP_SKILL_CHASSIS_TYPE);
        typeList.Add((uint)zenvodor.app.team.GroupSkillType.GROUP_SKILL_NITROGEN_TYPE);
        typeList.Add((uint)zenvodor.app.team.GroupSkillType.GROUP_SKILL_ANTI_COLLISION_TYPE);

        for (int i = 0; i < typeList.Count; i++)
        {
            uint skillType = typeList[i];
            // Assumes index i of skillList holds the level for typeList[i], so both must keep the
            // same six-skill order.
            byte skillLv = skill_info.skillList[i];
            FleetSkillConfigInfo configInfo = DataConfigFleetSkill.Singleton().GetConfigDriverWithType(skillType, skillLv);//这是当前等级
            if (configInfo == null)
            {
                LogManager.LogError("FleetSkillConfigInfo is null, type = " + skillType + ",lv = " + skillLv);
                // A missing config drops that skill. The list can then hold fewer than six
                // entries, and positions in it stop matching typeList.
                continue;
            }
            // Example: with type set to the frame skill, the third entry becomes the config named
            // by NextID. When NextID is 0, the current-level config stays.
            if (type == (zenvodor.app.team.GroupSkillType)skillType)
            {
                //点了升级 就要返回下一级数据
                if (configInfo.NextID != 0)
                {
                    configInfo = DataConfigFleetSkill.Singleton().GetConfigInfo(configInfo.NextID);
                }
            }

            // Guards the case where the NextID lookup returns null, so that entry is left out.
            if (configInfo != null)
            {
                list.Add(configInfo);
            }
        }
        return list;
    }
    //重置车队数据
    public void resetData()
    {
        // Resets only the id, name, display score, leader, rank, skills and members. Funds, lv,
        // integer, shop_lv and the timing fields keep their values until the next Init or
        // UpdateData.
        fleet_id = 0;
        name = null;
        fleet_integer = 0;
        leader_id = 0;
        rank = 0;
        skill_info = new FleetSkillInfo();
        InitMemeber();
    }
    //初始化车队成员数据
    public void InitMemeber()
    {
        // Clears both collections and all three counters together, so the list, the dictionary and
        // the counts stay consistent.
        memberList.Clear();
        m_memberDic.Clear();
        member_count = 0;
        managerNum = 0;
        viceLeaderNum = 0;
    }
    /// <summary>
    /// 有人加入车队
    /// </summary>
    public FleetMemberInfo MemberJoin(zenvodor.protocol.ss2c.NoticeMemberJoin data)
    {
        if (data == null)
        {
            return null;
        }
        // Returns null when the character id is already present or the position is taken, because
        // CanAddMember rejects both.
        return AddMember(data.join_char_idx, data.name, data.join_position, data.avatar_idx, data.pvp_score, data.honor_type, data.honor_count, data.op_time);
    }
    //队长变化了
    public void MemberQuit(zenvodor.protocol.ss2c.NoticeMemberQuit data)
    {
        if (data == null)
        {
            return;
        }

        // The notice carries the fleet's current master. If it differs from leader_id, the new
        // leader found by character id is marked master before the quitting member is removed.
        if (leader_id != data.master_char_idx)
        {
            leader_id = data.master_char_idx;
            FleetMemberInfo member = GetMemberData(leader_id);
            if (member != null)
            {
                member.purview_type = zenvodor.app.team.PurviewType.GROUP_PURVIEW_TYPE_MASTER;
            }
        }
        // No character id is passed, so whoever sits at quit_position is removed.
        DelMember(data.quit_position);
    }
    //成员积分变化
    public void MemberIntegerUpdate(zenvodor.protocol.ss2c.MemberIntegerChange data)
    {
        if (data == null)
        {
            return;
        }
        instance_num = data.instance_num;
        // A nonzero isClear zeroes every member's branch and total scores and the team total
        // before this change is applied.
        if (data.isClear != 0)
        {
            ClearAllMemberInteger();//本届新的开始了
            integer = 0;
        }
        // The cast to int picks the position overload rather than the character-id overload.
        FleetMemberInfo memberInfo = GetMemberData((int)data.member_position);
        if (memberInfo == null)
        {
            Debug.LogError("MemberIntegerUpdate -> pos not have person,pos = " + data.member_position);
            return;
        }

        if (!m_memberDic.ContainsKey(memberInfo.char_idx))
        {
            LogManager.LogError("MemberIntegerUpdate ->m_memberDic not have id,id = " + memberInfo.char_idx);
            return;
        }

        // The total is updated by difference. Example: branches 10 and 5 give a total of 15.
        // Setting index 1 to 8 gives 15 - 5 + 8 = 18. integer_index must be a valid branch index,
        // which ClearAllMemberInteger treats as 0 to 5.
        uint old = memberInfo.branch_integer[data.integer_index];
        memberInfo.branch_integer[data.integer_index] = data.member_integer;
        memberInfo.integer -= old;
        memberInfo.integer += data.member_integer;
        m_memberDic[memberInfo.char_idx].branch_integer[data.integer_index] = data.member_integer;
        m_memberDic[memberInfo.char_idx].integer = memberInfo.integer;
        // The team total is taken from the server, not summed from the members.
        integer = data.team_integer;
    }

    /// <summary>
    /// Demotes the previous leader to member and promotes vId to master. When vId held a manager or
    /// vice-leader role, that counter is decremented. leader_id and leader_name change only if vId
    /// is found in memberList. The loop stops once both members have been handled.
    /// </summary>
    public void UpdateLeader(uint vId)
    {
        uint pre_leader_id = leader_id;
        int memberNum = memberList.Count;
        bool isSet = false;
        bool isUnset = false;
        for (int i = 0; i < memberNum; i++)
        {
            if (memberList[i].char_idx == pre_leader_id)
            {
                memberList[i].purview_type = zenvodor.app.team.PurviewType.GROUP_PURVIEW_TYPE_MEMBER;
                isSet = true;
            }

            if (memberList[i].char_idx == vId)
            {
                if (memberList[i].isManage)
                {
                    managerNum--;
                }
                if (memberList[i].isViceLeader)
                {
                    viceLeaderNum--;
                }
                leader_id = vId;
                leader_name = memberList[i].name;
                memberList[i].purview_type = zenvodor.app.team.PurviewType.GROUP_PURVIEW_TYPE_MASTER;
                isUnset = true;
            }
            if (isSet && isUnset)
            {
                break;
            }
        }
    }


    /// <summary>
    /// Builds a new entry with a zero score and plain member rights, then stores it through
    /// AddMemberData.
    /// </summary>
    private FleetMemberInfo AddMember(uint id, string name, byte pos, byte pic_id, uint pvp_score, byte HonorType, uint HonorScore, uint op_time)
    {
        if (!CanAddMember(id, pos))
        {
            return null;
        }

        FleetMemberInfo info = new FleetMemberInfo();
        info.pos = pos;
        info.char_idx = id;
        info.name = name;
        info.avatar_idx = pic_id;
        info.pvp_score = pvp_score;
        info.honor_type = HonorType;
        info.honor_count = HonorScore;
        info.op_time = op_time;
        info.integer = 0;
        info.purview_type = zenvodor.app.team.PurviewType.GROUP_PURVIEW_TYPE_MEMBER;
        AddMemberData(info);
        return info;
    }
    //军团列表进入的军团信息 没有pos和积分信息
    public void AddMember(FleetMemberInfo member)
    {
        if (member == null)
        {
            LogManager.LogError("AddMember -> member = null");
            return;
        }
        if (!CanAddMember(member.char_idx, member.pos))
        {
            return;
        }

        AddMemberData(member);
    }
    /// <summary>
    /// The byte position converts best to int, so GetMemberData looks it up by position. A
    /// duplicate id or an occupied position is logged and refused.
    /// </summary>
    private bool CanAddMember(uint char_id, byte pos)
    {
        if (m_memberDic.ContainsKey(char_id))
        {
            LogManager.LogError("AddMember -> error,have same id,id = " + char_id);
            return false;
        }

        if (GetMemberData(pos) != null)
        {
            Debug.LogError("[ivo]fleet member join : join position had person");
            return false;
        }
        return true;
    }
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, which is why callers check CanAddMember first. The
    /// role counters are raised from the member's flags.
    /// </summary>
    private void AddMemberData(FleetMemberInfo member_info)
    {
        if (member_info.isManage)
            managerNum++;

        if (member_info.isViceLeader)
            viceLeaderNum++;

        memberList.Add(member_info);
        m_memberDic.Add(member_info.char_idx, member_info);
        member_count++;
    }

    /// <summary>
    /// Removes the first member found at pos. When char_id is given and does not match that member,
    /// the error is logged and nothing is removed. When nobody is at pos, the call only logs.
    /// </summary>
    public void DelMember(byte pos, int char_id = -1)
    {
        for (int i = 0; i < memberList.Count; i++)
        {
            if (memberList[i].pos == pos)
            {
                if (char_id != -1 && char_id != memberList[i].char_idx)
                {
                    Debug.LogError("DelMember -> error -> char_id = " + char_id);
                    return;
                }

                if (memberList[i].isManage)
                    managerNum--;

                if (memberList[i].isViceLeader)
                    viceLeaderNum--;

                // Removes the dictionary entry first, while index i still points at the member,
                // then removes it from the list and lowers the counters.
                m_memberDic.Remove(memberList[i].char_idx);
                memberList.RemoveAt(i);
                member_count--;
                return;
            }
        }
        Debug.LogError("[ivo]DelMember : pos not have person, pos = " + pos);
    }
    //更新排名信息数据
    public void UpdateRankData(zenvodor.protocol.ss2c.CarTeamRankData data)
    {
        if (data == null)
        {
            return;
        }

        fleet_integer = data.show_integer;
        rank = data.rank;
        // Stores the server time directly, without the random offset that Init and UpdateData add.
        rankRefreshTime = data.rank_time_refresh;
    }

    //发放终极奖励给自己，本地修改状态
    public void ChangeSelfDrawAwardState()
    {
        // Callers must make sure the local player is in memberList, because myInfo is dereferenced
        // without a null check.
        FleetMemberInfo myInfo = GetMyMemberData;
        myInfo.award_state = zenvodor.app.team.CarTeamAwardState.CAR_TEAM_AWARD_STATE_HAVE;
        if (!m_memberDic.ContainsKey(myInfo.char_idx))
        {
            LogManager.LogError("ChangeSelfDrawAwardState ->m_memberDic not have id,id = " + myInfo.char_idx);
            return;
        }
        m_memberDic[myInfo.char_idx].award_state = zenvodor.app.team.CarTeamAwardState.CAR_TEAM_AWARD_STATE_HAVE;
    }

    /// <summary>
    /// Zeroes the six branch scores and the total for each member. Null list entries are skipped,
    /// and dictionary values are cleared as well.
    /// </summary>
    private void ClearAllMemberInteger()
    {
        int num = memberList.Count;
        for (int i = 0; i < num; i++)
        {
            FleetMemberInfo info = memberList[i];
            if (info == null)
            {
                continue;
            }
            for (int j = 0; j < 6; j++)
            {
                info.branch_integer[j] = 0;
            }
            info.integer = 0;
        }

        foreach (FleetMemberInfo info in m_memberDic.Values)
        {
            for (int j = 0; j < 6; j++)
            {
                info.branch_integer[j] = 0;
            }
            info.integer = 0;
        }
    }

    /// <summary>
    /// Positions outside 0 to 99 return null without scanning. Otherwise the first member at that
    /// position is returned.
    /// </summary>
    public FleetMemberInfo GetMemberData(int pos)
    {
        if (pos < 0 || pos >= 100)
        {
            return null;
        }
        for (int i = 0; i < memberList.Count; i++)
        {
            if (memberList[i].pos == pos)
            {
                return memberList[i];
            }
        }
        return null;
    }

    public FleetMemberInfo GetMemberData(uint char_id)
    {
        // Character id 0 is treated as no member.
        if (char_id == 0)
        {
            return null;
        }
        for (int i = 0; i < memberList.Count; i++)
        {
            if (memberList[i].char_idx == char_id)
            {
                return memberList[i];
            }
        }
        return null;
    }

    public FleetMemberInfo GetMyMemberData
    {
        get
        {
            // Looks up the logged-in user's id, so the result is null while that user is not in
            // memberList.
            return GetMemberData(DataUserManager.Singleton().GetUserInfo().ID);
        }
    }

    /// <summary>
    /// This property and the two after it return false when the local player is not a member.
    /// </summary>
    public bool isManager
    {
        get
        {
            FleetMemberInfo info = GetMyMemberData;
            if (info == null)
            {
                return false;
            }
            return info.isManage;
        }
    }

    public bool isViceLeader
    {
        get
        {
            FleetMemberInfo info = GetMyMemberData;
            if (info == null)
            {
                return false;
            }
            return info.isViceLeader;
        }
    }

    public bool hasPower
    {
        get
        {
            FleetMemberInfo info = GetMyMemberData;
            if (info == null)
            {
                return false;
            }
            return info.hasPower;
        }
    }

    /// <summary>
    /// Compares the maintained counter with the base class limit. The counter depends on
    /// AddMemberData, DelMember and UpdateLeader adjusting it correctly.
    /// </summary>
    public bool isFullManager
    {
        get
        {
            return managerNum >= maxManageNum;
        }
    }

    public bool isFullViceLeader
    {
        get
        {
            return viceLeaderNum >= maxViceLeaderNum;
        }

    }
    //维护消耗是否足够
    public bool isEnoughMaintain
    {
        get
        {
            return funds >= maintainCost;
        }
    }

    public bool isEnoughUpgrade
    {
        get
        {
            return funds >= upgradeCost;
        }
    }

    /// <summary>
    /// Seconds left until the rank refresh. Example: refresh time 1000 and server time 940 give 60.
    /// The result is clamped at 0 once the time has passed.
    /// </summary>
    public int nextRankRefreshTime
    {
        get
        {
            return Mathf.Max(0, (int)(rankRefreshTime - TimeUtils.CurrentServerTime));
        }
    }

    public string nextRankRefreshTimeStr
    {
        get
        {
            return TimeUtils.GetTimeFormat((uint)nextRankRefreshTime, true);
        }
    }
}
