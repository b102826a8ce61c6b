/*
 * Carries what the race statistics screen needs: the race type code, the finished player's car
 * data, and one result payload per race mode, of which UIResultCount forwards only the one that
 * matches m_RaceType.
 */
using UnityEngine;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;

public class ResultCountInfo{
	/// <summary>
	/// Codes read by UIResultCount.OnClickMaskBg, for example 3 for the classic race and 2 for the
	/// gold race.
	/// </summary>
	public uint m_RaceType;
	public StructResult_Info m_ResultInfo;
	public GameCarPlayer carPlayerInfo;
	
	public UIResultCareerInfo m_CareerInfo;

	public GoldenResult_info m_CarTeamInfo;

    public ClassicResult_info m_ClassicInfo;//经典

	public GoldenResult_info m_GrandPrixInfo;//大奖赛

	public GoldenResult_info m_BigLeaguePInfo;// 大联赛

	public GoldenResult_info m_WorldLeaguePInfo;//世界赛

	public GoldenResult_info m_DriftChallengeInfo;//漂移挑战

	public GoldenResult_info m_DistanceChallengeInfo;//速度挑战

	public UIResultRelayInfo m_RelayInfo;

    public UIResultPVPInfo m_PVPInfo;

    public GoldenResult_info m_MadManInfo;

    public GoldenResult_info m_OwnerInfo;

    public GoldenResult_info m_CarMasterChallengeInfo;

    public GoldenResult_info m_CarTeamChallengeInfo;

    public GoldenResult_info m_GoldInfo;

    public GoldenResult_info m_MaterInfo;
}
