/// <summary>
/// Carries an online race result, the player's car and win data to the result screen.
/// </summary>
public class UIResultPVPInfo {
    public StructResult_Info resultInfo;
    public int m_CarPlayerRank;
    public uint[] RankList;
    public uint m_PlayerNum;
    public bool m_IsFinish;
    public GameCarPlayer carPlayerInfo;
    public bool isFirstWin;
    public uint pvp_win_streak_times;
}
