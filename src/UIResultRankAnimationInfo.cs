using System.Collections.Generic;

/// <summary>
/// What a mode's result screen hands to the rank animation ("UIResultRankAnimation_B"), directly
/// or through UIResultCareerReward: the rank list after the race, where the player stood before
/// (m_OldIndex, 0-based; m_CanNotFind when the player was not on it), the race for "race again",
/// and the mode's own figures.
/// </summary>
public class UIResultRankAnimationInfo
{
    public List<RankItemInfo> m_NewList;
    public int m_OldIndex;
    public bool m_CanNotFind;
    public JalvoLiaMainType m_GameMainType;

    /// <summary>
    /// Integral won, as shown (the server's figure / 10).
    /// </summary>
    public uint integral;

    /// <summary>
    /// The player's time or distance this race.
    /// </summary>
    public float m_MoveTime;

    /// <summary>
    /// Level index of the race (team race).
    /// </summary>
    public int race_index;

    public uint m_CarId;

    /// <summary>
    /// Car type ids of the relay team, in running order.
    /// </summary>
    public List<uint> m_CarList;

    public RaceInfo m_RaceInfo;
}
