/// <summary>
/// One row of the team points ranking (RepCarTeamRankList). change() gives the same row in the
/// form the race rank lists use.
/// </summary>
public class FleetPointInfo
{
    public uint fleet_id;
    public string name = string.Empty;
    public uint leader_id;
    public string leader_name = string.Empty;
    public uint rank;
    public uint show_integer;
    public uint lv;
    public uint member_count;

    public void Init(zenvodor.protocol.ss2c.RepCarTeamRankListElem elem)
    {
        if (elem == null)
        {
            return;
        }
        fleet_id = elem.team_idx;
        name = elem.team_name;
        leader_id = elem.master_char_idx;
        leader_name = elem.master_name;
        rank = elem.rank;
        show_integer = elem.show_integer;
        lv = elem.lv;
        member_count = elem.member_count;
    }

    //人数上限
    public uint maxPerson
    {
        get
        {
            FleetLvConfigInfo config = DataConfigFleetLv.Singleton().GetInfoByLV(lv);
            return config != null ? config.person : 0;
        }
    }

    /// <summary>
    /// A rank entry keyed by the team: char_idx is the team id, as the team race rank lists key
    /// their rows, and the portrait is the leader's.
    /// </summary>
    public RankItemInfo change()
    {
        RankItemInfo info = new RankItemInfo(fleet_id, name, rank, show_integer);
        info.poriraitID = leader_id;
        return info;
    }
}
