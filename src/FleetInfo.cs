using System.Collections.Generic;

public class FleetSkillInfo
{
    public byte skil_lv_0;
    public byte skil_lv_1;
    public byte skil_lv_2;
    public byte skil_lv_3;
    public byte skil_lv_4;
    public byte skil_lv_5;

    public List<byte> skillList
    {
        get
        {
            // Builds a new list on every read, index 0 to 5 matching skil_lv_0 to skil_lv_5;
            // editing the list leaves the fields unchanged.
            List<byte> _temp = new List<byte>();
            _temp.Add(skil_lv_0);
            _temp.Add(skil_lv_1);
            _temp.Add(skil_lv_2);
            _temp.Add(skil_lv_3);
            _temp.Add(skil_lv_4);
            _temp.Add(skil_lv_5);
            return _temp;
        }
    }
}

/// <summary>
/// A team as the team list, the team view and the player's own team (FleetMyData) hold it. The
/// costs and limits of the level come from DataConfigFleetLv.GetInfoByLV(lv).
/// </summary>
public class FleetInfo : FleetBaseInfo
{
    public uint leader_id;
    public uint funds;//车队资金

    /// <summary>
    /// From one entry of the team list (RepCarTeamList).
    /// </summary>
    public void Init(zenvodor.protocol.ss2c.RepCarTeamListElem elem)
    {
        if (elem == null)
        {
            return;
        }
        fleet_id = elem.team_idx;
        name = elem.team_name;
        leader_id = elem.master_char_idx;
        leader_name = elem.master_name;
        morale_index = elem.morale_index;
        join_type = elem.join_type;
        lv = elem.team_lv;
        member_count = elem.member_count;
    }

    public bool IsLeader
    {
        get
        {
            return leader_id != 0 && leader_id == DataUserManager.Singleton().GetUserInfo().ID;
        }
    }

    //禁止加入
    public bool isBan
    {
        get
        {
            return join_type == zenvodor.app.team.GroupJoinType.GROUP_JOIN_TYPE_PROHIBIT;
        }
    }

    /// <summary>
    /// The top level is the one the level table has no next row for.
    /// </summary>
    public bool isMaxLevel
    {
        get
        {
            return DataConfigFleetLv.Singleton().GetInfoByLV(lv + 1) == null;
        }
    }

    //管理人数上限
    public uint maxManageNum
    {
        get
        {
            FleetLvConfigInfo config = lvConfig;
            return config != null ? config.Board_Num : 0;
        }
    }

    //副队长人数上限
    public uint maxViceLeaderNum
    {
        get
        {
            FleetLvConfigInfo config = lvConfig;
            return config != null ? config.Vice_Chairman_Num : 0;
        }
    }

    //维护消耗
    public uint maintainCost
    {
        get
        {
            FleetLvConfigInfo config = lvConfig;
            return config != null ? config.Keep_Value : 0;
        }
    }

    //升级消耗
    public uint upgradeCost
    {
        get
        {
            FleetLvConfigInfo config = lvConfig;
            return config != null ? config.Up_Value : 0;
        }
    }

    //车队赛地图数
    public uint copyNum
    {
        get
        {
            FleetLvConfigInfo config = lvConfig;
            return config != null ? config.Map_Num : 0;
        }
    }

    //车队赛奖励
    public uint copyReward
    {
        get
        {
            FleetLvConfigInfo config = lvConfig;
            return config != null ? config.CopyReward : 0;
        }
    }
}

public class SortFleetMemberApply : IComparer<FleetMemberInfo>
{
    public int Compare(FleetMemberInfo x, FleetMemberInfo y)
    {
        // A negative result puts x first, so earlier apply times sort first.
        return (int)x.apply_time - (int)y.apply_time;
    }
}
