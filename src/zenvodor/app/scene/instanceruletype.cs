namespace zenvodor.app.scene
{
    // 战局成员类型
    public enum InstanceRuleType : byte
    {
	// 无效
	IRT_INVALID			= 0,
	// 生涯
	IRT_CARRER			= 1,
	// 缎带大奖赛
	IRT_CAR_MASTER		= 2,
	// 金发烧友周末派对
	IRT_GOLD			= 3,

	// 接力赛
	IRT_RELAY		= 5,
	// 赏金赛
	IRT_REWARD		= 6,
	// 车队对抗赛
	IRT_CAR_TEAM		= 7,
	// 快速竞技场
	IRT_PVP_ARENA		= 8,
	// !!! 大奖赛
	IRT_BIG_AWARD		= 9,

	// !!! 极速竞赛
	IRT_CLASSICAL_DIST	= 10,
	// !!! 漂移竞赛
	IRT_CLASSICAL_DRIFT	= 11,
	// !!! 喷射大赛
	IRT_CLASSICAL_JET	= 12,
	// !!! 躲避竞赛
	IRT_CLASSICAL_CHASE	= 13,
	// !!! 距离竞赛
	IRT_DISTANCE	= 14,
	// !!! 漂移竞赛
	IRT_DRIFT	= 15,
	// !!! 疯狂冲刺
	IRT_MAD_RACE	= 16,
	// !!! 疯狂漂移
	IRT_MAD_DRIFT	= 17,
	// !!! 狂野喷射
	IRT_MAD_JET	= 18,
	// !!! 疯狂躲闪
	IRT_MAD_CHASE	= 19,

	// !!! 車辆挑战赛 20
	IRT_CAR_CHALLENGE		= 20,
	// !!! 车队挑战赛 21
	IRT_CAR_TEAM_CHALL		= 21,
	// !!! 材料收集赛 22
	IRT_MATERIAL		= 22,

	// !!! 联赛 23
	IRT_LEAGUE		= 23,
	// !!! 自由世界赛 24
	IRT_WORLD		= 24,

	/// <summary>
	/// One above the highest rule, 24; value 4 is never assigned, so this is not a count of the
	/// kinds.
	/// </summary>
	MAX_IRT_TYPE		= 25,
    }

public enum InstanceSubRuleType : byte
{

	/// <summary>
	/// 0 is the default and marks no sub-rule.
	/// </summary>
	IRT_SUB_INVALID		= 0,
	IRT_SUB_PLUNDER 	= 1,
	IRT_SUB_GRAD 		= 2,
}
}
