/// <summary>
/// A team's score in a team race ranking, sorted by CarTeamRankInfoSortor1.
/// </summary>
public class FleetRankInfo
{
    public uint char_idx;
    public float score;
}
