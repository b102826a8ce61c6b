/// <summary>
/// What every screen may show of any player (name, portrait, fleet, scores), from
/// RepGlobalNameInitList or built from the player's own data.
/// </summary>
public class playerGlobalData
{
    public uint char_id;
    public byte pic_id;
    public string name = string.Empty;
    public uint group_idx;
    public string group_name = string.Empty;
    public uint pvp_score;
    public uint morale;
}
