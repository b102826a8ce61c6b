namespace zenvodor.app.mail {
	public enum EMailConst
	{
		MIN_SUBJECT_LENGTH = 2,
		MAX_SUBJECT_LENGTH = 24,
		MAX_BODY_LENGTH = 300,
		MAX_GUILD_BODY_LENGTH = 200,
		MAX_CHAR_MOD_COUNT = 4,
		MAX_ITEM_TUPE_COUNT = 6,
		MAX_RANK_ITEM_TUPE_COUNT = 3,
		MAX_RANK_CHAR_MOD_COUNT = 3,
		MIN_SEND_MAIL_LEVEL = 10,
		/// <summary>
		/// 7 × 86400 = 604800 seconds, which is seven days.
		/// </summary>
		MAX_UNREAD_EXPIRE_TIME = 7 * 86400, // 秒为单位, 未读邮件过期时间
		MAX_READED_EXPIRE_TIME = 7 * 86400,	// 秒为单位, 已读邮件过期时间
		MAX_NOTICE_SHOW_COUNT_LIMIT = 50,
		/// <summary>
		/// Delay before a sent mail is delivered.
		/// </summary>
		MAX_DELIVER_TIME = 60,				// 发送延迟时间
		MAX_AWARD_INFO_COUNT = 2			// 联盟活动奖励文客户端显示个数 
	}

	//邮件类型
	public enum EMailContentType
	{
		MAIL_CONTENT_TYPE_NORMAL = 0,				// 正常邮件信息
		MAIL_CONTENT_TYPE_PVP_RES_RECOVER = 1,		// PVP资源回收
		NOTICE_TYPE_RELATION_PHYSICAL = 2,			// 朋友之间赠送物品
		NOTICE_TYPE_ADD_RELATION = 3,				// 加为朋友信息
		MAIL_CONTENT_TYPE_NOTICE = 4,				// 公告邮件
		MAIL_CONTENT_TYPE_WAREHOUSE_FULL = 5,		// 仓库满了以后的通知

		// 发送邮件的方式
		MAIL_CONTENT_TYPE_RANKING_CAREER = 6,		//英雄荣耀
		MAIL_CONTENT_TYPE_RANKING_CAR_MASTER = 7,	//神车谱
		MAIL_CONTENT_TYPE_RANKING_GOLD = 8,			//车手黄金
		MAIL_CONTENT_TYPE_RANKING_CLASSICAL = 9,	//十八泥面
		MAIL_CONTENT_TYPE_RANKING_RELAY = 10,		//历代赛车王
		MAIL_CONTENT_TYPE_RANKING_BIG_AWARD = 11,	// 首区奖励
		MAIL_CONTENT_TYPE_RANKING_BIG_MADMAN = 12,	// 首区疯人榜
        MAIL_CONTENT_TYPE_ALLENGE_COMPETITION = 13, // 跑酷挑战奖励
		MAIL_CONTENT_TYPE_SERVE = 14,				// 系统邮件
		MAIL_CONTENT_TYPE_GROUP_SET_MASTER = 15,	// 团队任命分队长
		MAIL_CONTENT_TYPE_GROUP_CHALL_PLAYER_BE_ATTACK = 16,//团队挑战玩家被抢夺
		MAIL_CONTENT_TYPE_GROUP_CHALL_FUND_AWARD	= 17,//团队挑战成员基金的奖励通知
		MAIL_CONTENT_TYPE_GROUP_CHALL_CAPTURE_OVER_TIME	= 18,//团队挑战镇守倒计时结束通知
		MAIL_CONTENT_TYPE_GROUP_ITEM				= 19,//团队征集仓库道具资源
		/// <summary>
		/// Codes from 100 upward sit in a separate block for ranking mails, clear of the 0–19
		/// content types.
		/// </summary>
		MAIL_CONTENT_TYPE_RANKING_CAR_TEAM		= 100,//ERank_Type_CarTeam
		MAIL_CONTENT_TYPE_RANKING_INVALID		= 101,//ERank_Type_Invalid
		MAIL_CONTENT_TYPE_RANKING_MORALE			= 102,//ERank_Type_Morale
		MAIL_CONTENT_TYPE_RANKING_CARRER			= 103,//ERank_Type_Career
		MAIL_CONTENT_TYPE_RANKING_PVP			= 104,//ERank_Type_PVP
		MAIL_CONTENT_TYPE_RANKING_BIG_LEAGUE		= 105,
		//! client-only: impeach-captain mail and its reply; values are guesses
		EMT_PQ_CAR_TEAM_CAPTAIN					= 106,
		EMT_PQ_CAR_TEAM_CAPTAIN_RES				= 107,
	}

	//邮件标签
	public enum EMailFlags
	{
		MAIL_FLAG_NONE = 0,
		MAIL_FLAG_READED = 1,						// 已读
		MAIL_FLAG_CANTRETURN = 2,					// 禁止回复
		MAIL_FLAG_COD_PAYMENT = 4,					// 邮资已付
		MAIL_FLAG_RETURNED = 8,						// 邮件被退回
		MAIL_FLAG_CARRY_ITEM = 16,					// 邮件附件
		MAIL_FLAG_TENCENT_PROVIDE = 32,				// 腾讯赠送
		MAIL_FLAG_CASH = 64							// 钱
	}

	public enum CharRankAwardType {
		CharRankAwardType_Invalid = 0,
		CharRankAwardType_CarMaster = 1,//谁是车神
		CharRankAwardType_CarTeam = 2,//车队排名
		CharRankAwardType_Morale = 3,//车队士气
		CharRankAwardType_Carrer = 4,//悟空巅峰
		CharRankAwardType_PVP = 5,//武斗疯人
		/// <summary>
		/// 6 and 7 are unused; the codes are fixed by the server.
		/// </summary>
		CharRankAwardType_BigAward = 8,//首区---机会之神
		CharRankAwardType_BigLeague = 9,//盟战联盟积分排行
		//! client-only award kinds with no server code above; values (10 to 20) are guesses
		CHAR_RANK_AWARD_EXTREM = 10,
		CHAR_RANK_AWARD_FISSION = 11,
		CHAR_RANK_AWARD_BEAST = 12,
		CHAR_RANK_AWARD_RUN = 13,
		CHAR_RANK_AWARD_IMP_COIN = 14,
		CHAR_RANK_AWARD_LIMIT = 15,
		CHAR_RANK_AWARD_ACTIVITY = 16,
		CHAR_RANK_AWARD_TYPE_LEVEL = 17,
		CHAR_RANK_AWARD_TYPE_VIP = 18,
		CHAR_RANK_AWARD_TYPE_GIRL = 19,
		CHAR_RANK_AWARD_TYPE_PK = 20,
	}

	public enum EMRankAwardType
	{
		ERank_Award_Prop = 1,
		ERank_Award_Attrib = 2,
	}

	//邮件当前状态
	// 这信息同时需要向客户端, 这信息别轻易改
	public enum EMailCommandType
	{
		MAIL_COMMAND_TYPE_INVALID = 0,
		MAIL_COMMAND_TYPE_SEND_MAIL = 1,			// 发送信件
		MAIL_COMMAND_TYPE_TAKE_MAIL = 2,			// 收取一件COD邮件
		MAIL_COMMAND_TYPE_TAKE_DELETE_MAIL = 3,		// 删除附件的邮件
		MAIL_COMMAND_TYPE_TAKE_MAIL_BUT_RETAIN = 4,	// 收取一件邮件，但保留附件
	}

	//邮件命令
	// 这信息同时需要向客户端, 这信息别轻易改
	public enum EMailCommandError
	{
		MAIL_COMMAND_ERROR_NULL = 0,
		MAIL_COMMAND_ERROR_CANNOT_SEND_TO_SELF = 1,			// 无法向自已发送邮件
		MAIL_COMMAND_ERROR_RECIPIENT_NOT_FOUND = 2,			// 邮件的收件人找不到
		MAIL_COMMAND_ERROR_INTERNAL_ERROR = 3,				// 内部错误
		MAIL_COMMAND_ERROR_CANT_CARRY_MORE_OF_THIS = 4,		// 无法拿取和携带该物品，已达携带上限
		MAIL_COMMAND_ERROR_ERROR_NOT_NOUGH_FREESLOT = 5		// 空间不足
	}

	public enum EMailStationeryType
	{
		MAIL_STATIONERY_TYPE_NORMAL = 0,
		MAIL_STATIONERY_TYPE_TEST = 1, // 来自测试账号的
		MAIL_STATIONERY_TYPE_GM = 2,

	}
}
