/*
 * Rank honour kinds: invalid 0, then career, morale, PVP and PVP score as 1 to 4.
 */
namespace zenvodor.app.unit
{
	public enum RankHonorType
	{
		RankHonorType_Invalid		= 0,
		RankHonorType_Carrer		= 1,
		RankHonorType_Morale		= 2,
		RankHonorType_PVP			= 3,
		HonorType_PVP_Score			= 4
	}
}
