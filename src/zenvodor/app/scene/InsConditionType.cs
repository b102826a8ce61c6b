namespace zenvodor.app.scene
{

    //!!! 不要随便修改
public enum InsConditionType
{
	eINVALID_CONDITION_TYPE				= 0,

	/// <summary>
	/// The negative kinds are kept apart from the positive kinds 1 to 19; the enum is int-backed,
	/// so negative values need no wrap-around.
	/// </summary>
	eCON_Time							= -1,
	eCON_Bonus							= -2,
	eCON_Integral						= -3,

	//竞速指定名次
	eCON_RANKING						= 1,
	//完美驾驶（N侧滑）
	eCON_PERFECT_DRIVE					= 2,
	//完美漂移指定秒
	eCON_PERFECT_DRIFT					= 3,
	//单次漂移指定距离内
	eCON_SINGLE_DRIFT					= 4,
	//完美冲刺
	eCON_PERFECT_STRIKE					= 5,
	//规定时间内通过终点
	eCON_PASS_CERTAIN_TIME				= 6,
	//収集指定数量的铜币
	eCON_COLLECT_COPPER					= 7,
	//赛车完整指定百分比
	eCON_HP								= 8,
	//击毀指定数量的對手
	eCON_DESTORY_CAR					= 9,
	//击毀指定數量的其他道具
	eCON_DESTORY_ITEM					= 10,
	//指定時間內击毀指定數量的對手
	eCON_CERTAIN_TIME_DESTORY_CAR		= 11,
	//击毀指定數量的安全錐
	eCON_TRIGGER_THIRD_N2				= 12,
	//指定距离内连续漂移
	eCON_TOTAL_DRIFT_DISTANCE			= 13,
	//指定数量显示个三颗星
	eCON_GET_FIVE_STAR					= 14,
	//获取指定数量的第三N2
	eCON_TRIFFIC_CONES					= 15,
	//撞击車辆指定次数
	eCON_CRASH_COUNT					= 16,

	//门槛类型 单次获得N2不超过指定时间
	eCON_SINGLE_N2_TIME					= 17,
	//获得N2不超过指定次数
	eCON_TRIGGER_N2_COUNT				= 18,
	//通过终点玩家最高速度达到指定值
	eCON_MAX_SPEED						= 19,
}
}
