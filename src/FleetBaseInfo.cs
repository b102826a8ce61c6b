using zenvodor.app.team;

/// <summary>
/// What a team shows to players outside it: name, leader, level, members, worth needed and how
/// to join. The level-based limits come from the team level table; uiName is the screen the
/// leader link returns to.
/// </summary>
public class FleetBaseInfo
{
    public uint fleet_id;
    public string name = string.Empty;
    public string leader_name = string.Empty;
    public uint lv;
    public uint member_count;
    /// <summary>
    /// Index into DataConfigGame.CarTeam_Worth, 0-based as the protocol readers leave it.
    /// </summary>
    public int morale_index;
    public GroupJoinType join_type;
    public string placard = string.Empty;
    public string uiName = string.Empty;

    /// <summary>
    /// The row of the team level table for the current level, or null for a level it lacks.
    /// </summary>
    protected FleetLvConfigInfo lvConfig
    {
        get
        {
            return DataConfigFleetLv.Singleton().GetInfoByLV(lv);
        }
    }

    //人数上限
    public uint maxPerson
    {
        get
        {
            FleetLvConfigInfo config = lvConfig;
            return config != null ? config.person : 0;
        }
    }

    //入队身价要求
    public uint morale
    {
        get
        {
            uint[] worth = DataConfigGame.CarTeam_Worth;
            if (worth == null || morale_index < 0 || morale_index >= worth.Length)
            {
                return 0;
            }
            return worth[morale_index];
        }
    }

    //加入方式文字
    public string joinTypeTxt
    {
        get
        {
            return FleetDataManager.Instance.GetJoinStyle((int)join_type);
        }
    }

    /// <summary>
    /// Full once the members reach the head count of the level. A level missing from the table
    /// gives no limit to judge by, so such a team is not counted full.
    /// </summary>
    public bool isFullMember
    {
        get
        {
            FleetLvConfigInfo config = lvConfig;
            return config != null && member_count >= config.person;
        }
    }
}
