using zenvodor.app.team;

/// <summary>
/// One member of the player's team (from TeamMemberList or a join notice) or one applicant (from
/// RepGroupApplyDataList, with no seat and no role).
/// </summary>
public class FleetMemberInfo
{
    public uint char_idx;
    public byte pos;//车队里的位置
    public string name = string.Empty;
    public PurviewType purview_type;
    public uint alms_funds;//累计捐献
    public CarTeamAwardState award_state;
    public uint[] branch_integer = new uint[10];//每张车队赛地图的积分
    public uint integer;//总积分
    public byte avatar_idx;
    public uint pvp_score;
    public uint op_time;//入队时间
    public byte honor_type;
    public uint honor_count;

    //申请者
    public uint apply_time;
    public uint morale;

    /// <summary>
    /// From the member list.
    /// </summary>
    public void Init(CarTeamMemberData data)
    {
        if (data == null)
        {
            return;
        }
        char_idx = data.char_idx;
        pos = data.pos;
        name = data.name;
        purview_type = data.purview_type;
        alms_funds = data.alms_funds;
        award_state = data.award_state;
        branch_integer = (uint[])data.branch_integer.Clone();
        integer = data.integer;
        avatar_idx = data.avatar_idx;
        pvp_score = data.pvp_score;
        op_time = data.op_time;
        honor_type = data.honor_type;
        honor_count = data.honor_count;
    }

    /// <summary>
    /// From the list of players applying to join.
    /// </summary>
    public void Init(zenvodor.protocol.ss2c.RepGroupApplyListElem data)
    {
        if (data == null)
        {
            return;
        }
        char_idx = data.char_idx;
        apply_time = (uint)data.apply_time;
        name = data.name;
        avatar_idx = data.avatar_idx;
        pvp_score = data.pvp_score;
        morale = data.morale;
        honor_type = data.honor_type;
        honor_count = data.honor_count;
        purview_type = PurviewType.GROUP_PURVIEW_TYPE_NULL;
    }

    public bool isLeader
    {
        get { return purview_type == PurviewType.GROUP_PURVIEW_TYPE_MASTER; }
    }

    //副队长
    public bool isViceLeader
    {
        get { return purview_type == PurviewType.GROUP_PURVIEW_TYPE_ASSISTANT; }
    }

    //管理
    public bool isManage
    {
        get { return purview_type == PurviewType.GROUP_PURVIEW_TYPE_OFFICER; }
    }

    //普通成员
    public bool isMember
    {
        get { return purview_type == PurviewType.GROUP_PURVIEW_TYPE_MEMBER; }
    }

    /// <summary>
    /// Leader, vice leader and managers may run the team.
    /// </summary>
    public bool hasPower
    {
        get { return isLeader || isViceLeader || isManage; }
    }

    /// <summary>
    /// Applicants have no role yet.
    /// </summary>
    public bool isInFleet
    {
        get { return purview_type != PurviewType.GROUP_PURVIEW_TYPE_NULL; }
    }

    public bool isSelf
    {
        get { return char_idx == DataUserManager.Singleton().GetUserInfo().ID; }
    }

    /// <summary>
    /// A member who joined less than CarTeam_ProtectTime seconds ago can be neither kicked nor
    /// leave.
    /// </summary>
    public bool isKickAegisTime
    {
        get { return TimeUtils.CurrentServerTime < op_time + DataConfigGame.CarTeam_ProtectTime; }
    }

    //已领取终极奖励
    public bool hadAward
    {
        get { return award_state == CarTeamAwardState.CAR_TEAM_AWARD_STATE_HAVE; }
    }

    //无法领取
    public bool notAward
    {
        get { return award_state == CarTeamAwardState.CAR_TEAM_AWARD_STATE_NOT; }
    }

    //未领取
    public bool nullAward
    {
        get { return award_state == CarTeamAwardState.CAR_TEAM_AWARD_STATE_NULL; }
    }

    /// <summary>
    /// Team contribution the player can still spend in the team shop: what was donated less what
    /// the character record says has been spent (UMT_group_consume_funds_count).
    /// </summary>
    public uint contribution
    {
        get
        {
            uint used = DataUserManager.Singleton().GetUserInfo().group_consume_funds_count;
            return alms_funds > used ? alms_funds - used : 0;
        }
    }
}
