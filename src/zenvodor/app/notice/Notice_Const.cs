/*
 * Declares notice count and name-length limits and the notice type codes.
 */
namespace zenvodor.app.notice {
	public enum ENoticeConst
	{
		MAX_HERO_NOTICE_COUNT = 5,
		MAX_NOTICE_COUNT_LIMIT = 10,
		MAX_NOTICE_SHOW_COUNT_LIMIT = 50,
		MAX_GROUP_NAME_LEN = 18
	}

	/// <summary>
	/// Values 2, 3, 13 and 15 to 18 match EMailContentType entries with matching names, while 1
	/// there means something else.
	/// </summary>
	public enum ENoticeType
	{
		NOTICE_TYPE_CHARGE_SUCCESS = 1,				//冲值成功
		NOTICE_TYPE_RELATION_PHYSICAL = 2,			// 朋友之间赠送物品体力
		NOTICE_TYPE_ADD_RELATION = 3,				// 加为朋友信息
		NOTICE_TYPE_ALLENGE_COMPETITION = 13,		// 跑酷挑战奖励
		NOTICE_TYPE_GROUP_SET_MASTER = 15,			// 职位任命消息
		NOTICE_TYPE_GROUP_CHALL_PLAYER_BE_ATTACK = 16,//团队挑战玩家被抢夺
		NOTICE_TYPE_GROUP_CHALL_FUND_AWARD	= 17,//团队挑战成员基金的奖励通知
		NOTICE_TYPE_GROUP_CHALL_CAPTURE_OVER_TIME	= 18,//团队挑战镇守倒计时结束通知
	}
}
