/// <summary>
/// Data for one world-league player, read by UIWorldLeaguePlayerItem.ShowPlayerInfo.
/// </summary>
public class WorldLeagueItemInfo
{
    public string Name;
    public string Icon;
    public string sginName;
    public string path = string.Empty;
    public uint char_id;
    public byte headID;
}
