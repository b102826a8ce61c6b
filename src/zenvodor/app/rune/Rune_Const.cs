namespace zenvodor.app.rune {
	public enum RuneEffectType
	{
		RUNE_EFFECT_TYPE_INVALID = 0,
		RUNE_EFFECT_TYPE_SPEED = 1,			// 速度
		RUNE_EFFECT_TYPE_GAS = 2,			// 氮气总量
		RUNE_EFFECT_TYPE_INJECT = 3			// 充气效率
	}

	public enum RuneBase
	{
		/// <summary>
		/// Upper bounds for socket index and rune bag slot.
		/// </summary>
		RUNE_CELL_MAX = 30,				// 神符孔最大值
		RUNE_BAG_MAX = 100,				// 背包格子最大值
		RUNE_SHOP_EXPEND_MAX = 2		// 一次交易购买或分解种类数
	}

	public enum CellStateType
	{
		CELL_STATE_LOCK = 0,			// 未解锁
		CELL_STATE_UNLOCK = 1,			// 已解锁未镶嵌
		CELL_STATE_FIXRUNE = 2,			// 已镶嵌
	}

	public enum OperateType
	{
		RUNE_OPERATE_DEBLOCK = 1,	// 解锁	DeblockType
		RUNE_OPERATE_FIX = 2,		// 镶嵌
		RUNE_OPERATE_UNFIX = 3,		// 卸下
		RUNE_OPERATE_BUY = 4,		// 购买 ResultErrorType
		RUNE_OPERATE_COMPOSE = 5,	// 合成 RuneComposeNode
		RUNE_OPERATE_GIFTBAT = 6,   // 赠品 ? ? ?
		RUNE_OPERATE_OTHER = 255
	}

	public enum AttachType
	{
		RUNE_OPERATE_ATTACH_ADD = 1,		// 增加附加值 AttachEffect
		RUNE_OPERATE_ATTACH_CHANGE = 2,		// 更改附加后的状态 Attach
		RUNE_OPERATE_ATTACH_DEBLOCK = 3,	// 解锁附加值 AttachEffect
		RUNE_OPERATE_ATTACH_DEL = 4			// 删除
	}

	public enum ResultErrorType
	{
		RUNE_ERROR_NONE = 0,
		RUNE_ERROR_WROLD_GRADE = 1,		// 世界等级不达标
		RUNE_ERROR_COIN = 2,			// 金币不足
		RUNE_ERROR_CELL_IDX = 3,		// 孔位置不正确
		/// <summary>
		/// Error for a bad rune index.
		/// </summary>
		RUNE_ERROR_RUNE_IDX = 4,		// 孔位置不正确
		RUNE_ERROR_RUNE_TYPE = 5,		// 符类型错误
		RUNE_ERROR_CELL_LOCK = 6,		// 该孔已解锁
		RUNE_ERROR_COMPOSE_LVL = 7,		// (合成)合成的孔必须是相同等级的
		/// <summary>
		/// Composing takes three runes of the same level.
		/// </summary>
		RUNE_ERROR_COMPOSE_NUM = 8,		// (合成)没有3个相同等级的孔
		//! client-only codes; values (9 to 11) are guesses
		cell_not_free = 9,
		cell_is_fixed = 10,
		vip_verify_failed = 11,
		RUNE_ERROR_OTHER = 255
	}

	// 解锁类型
	public enum DeblockType
	{
		DeblockType_WorldGrade = 1,		// 世界等级
		DeblockType_Diamond = 2,		// 钻石

		/// <summary>
		/// Upper bound for unlock kinds; only 1 and 2 are defined, so checks should test against
		/// the defined values, not only this bound.
		/// </summary>
		DeblockType_Max = 5				// 目前最大值
	}
}
