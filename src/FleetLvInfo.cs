/// <summary>
/// One row of the team level ranking (rl2c.RepCarTeamLevelList); FleetDataManager sets rank from
/// the batch's begin_ranking.
/// </summary>
public class FleetLvInfo
{
    public uint fleet_id;
    public uint lv;
    public uint funds;
    public string name = string.Empty;
    public uint leader_id;
    public string leader_name = string.Empty;
    public uint rank;

    public void Init(zenvodor.protocol.rl2c.CarTeamLevelRankItem item)
    {
        if (item == null)
        {
            return;
        }
        fleet_id = item.car_team_idx;
        lv = item.level;
        funds = item.funds;
        name = item.name;
        leader_id = item.leader_id;
        leader_name = item.leader_name;
    }
}
