/*
 * Declares numeric codes for game notices: the change state of a notice record, length and count
 * limits, the requirement kinds that gate a system award or its display, the two notice styles,
 * and the kinds of award a notice can carry.
 */
namespace zenvodor.app.game_notice
{
	public enum ENoticeStatus
	{
		NOTICE_STATUS_NORMAL = 0,
		NOTICE_STATUS_NEW = 1,			// 新增的
		NOTICE_STATUS_DEL	= 2,			// 被删除
		NOTICE_STATUS_UPDATE = 3,		// 被更新
		/// <summary>
		/// The jump to 10 keeps this finished-deletion state apart from the pending change states 1
		/// to 3.
		/// </summary>
		NOTICE_STATUS_IS_DEL = 10		// 已经被DB处理完成的被删除的, 这类数据库已经做了删除, 无需DB再处理
	}

	public enum ENoticeConst
	{
		MAX_SYSTEM_AWARD_REQUIRE_AMOUNT = 3,
		MAX_SYSTEM_AREAD_TYPE_AMOUNT = 4,
		MAX_CAPTION_LENGTH = 18,
		NAX_BRIEFLY_CAPTION_LENGTH = 72,
		MAX_IMAGE_PATH_LENGTH = 255
	}
	
	public enum ESystemAwardRequireType
	{
		SYSTEM_AWARD_REQUIRE_INVALID = 0,
		SYSTEM_AWARD_REQUIRE_CREATE_TIME = 1,
		SYSTEM_AWARD_REQUIRE_FILL_MONEY = 2,	// 充值的金额, eValueFormat = 10000 = 1
		SYSTEM_AWARD_REQUIRE_VIP_CARD = 3,		// VIP卡的级别
		
		// 展示需求
		SYSTEM_SHOW_REQUIRE_CHANNEL_IDX = 10	// 渠道编号
	}

	public enum JalvoLiaNotice
	{
		GAME_NOTICE_TYPE_NOTICE = 0,			// 普通通知
		GAME_NOTICE_TYPE_TROTTING = 1			// 游戏跑马灯
	}

	public enum EAwardType
	{
		AWARD_TYPE_INVALID = 0,
		AWARD_TYPE_ITEM = 1,						// 道具
		AWARD_TYPE_CURRENT = 2,						// 金币(阳光)
		AWARD_TYPE_GRIL = 3,						// 女郎
		AWARD_TYPE_CAR = 4,							// 跑车
		AWARD_TYPE_FILL_MONEY_PERCENT = 5,			// 充值的钱百分比
		AWARD_TYPE_FILL_VIP_CARD_PERCENT = 6		// VIP卡百分比
	}

}
