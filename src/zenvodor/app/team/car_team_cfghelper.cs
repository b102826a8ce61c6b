/*
 * Byte-backed constants for car teams and groups: award claim states, size and length limits,
 * event codes, result codes, list kinds, join modes, skill kinds, join requests and permission
 * levels. Every enum here is a byte, so each value, including any added later, has to fit in 0 to
 * 255.
 */
namespace zenvodor.app.team
{

    public enum CarTeamAwardState : byte
    {
	//!! 未领取
	CAR_TEAM_AWARD_STATE_NULL	= 0,
	//!! 已经领取
	CAR_TEAM_AWARD_STATE_HAVE	=1,
	//!! 无法领取
	CAR_TEAM_AWARD_STATE_NOT	=2
    }
    
     /// <summary>
     /// These are separate limits, not a sequence. 0 and 0xff (255, the byte maximum) mark an
     /// invalid index and position. Several limits share a value: MIN_CAR_TEAM_NAME_LEN and
     /// MIN_TEAM_MEMBER_COUNT are both 1, the two show-list caps are both 20, and the apply and
     /// station caps are both 10, so casting such a value back cannot tell them apart. The response
     /// caps are larger than the per-request caps: 120 against 40 and 200 against 50.
     /// </summary>
     public enum CarTeamBase : byte
	{
		//车队IDX
		INVALID_CAR_TEAM_IDX = 0,

		//车队职位无效
		INVALID_CAR_TEAM_POSITION = 0xff,

		//车队名称最短长度
		MIN_CAR_TEAM_NAME_LEN = 1,

		//车队名称最长长度
		MAX_CAR_TEAM_NAME_LEN = 18,

		MIN_TEAM_MEMBER_COUNT = 1,
		//车队最大成员
		MAX_TEAM_MEMBER_COUNT = 100,

		//全局车队显示上限
		MAX_GLOBAL_TEAM_SHOW_LIST = 20,

		//排行车队显示上限
		MAX_RANK_SHOW_LIST = 20,

		//军团公告长度上限
		MAX_GROUP_PLACARD_LEN = 192,

		//军团申请玩家上限
		MAX_GROUP_APPLY_MEMBER_COUNT  = 10,

		//军团团长职位上限
		MAX_GROUP_MEMBER_STATION_COUNT = 10,

		//申请玩家请求上限个数（一次）
		MAX_REQ_APPLY_LIST_COUNT 	= 40,
		//申请响应量上限
		MAX_APPLY_LIST_COUNT	 	= 120,

		//军团列表请求上限个数（一次）
		MAX_REQ_FLEET_LIST_COUNT 	= 50,
		//军团列表响应上限个数
		MAX_FLEET_LIST_COUNT 	= 200,


	}
	/// <summary>
	/// Event codes have gaps at 8, 14 and 16 to 18. MAX_CAR_TEAM_EVENT takes the next value after
	/// GROUP_EVENT_TYPE_SHOP_LEVEL_UP, so it is 41; to keep it the largest, new events go before
	/// it.
	/// </summary>
	public enum CarTeamEventType : byte
	{
		//车队创建成功
		CAR_TEAM_EVENT_TYPE_CREATE = 0,
		//车队加入成功
		CAR_TEAM_EVENT_TYPE_JOIN = 1,
		//车队退出成功
		CAR_TEAM_EVENT_TYPE_QUIT = 2,
		//车队解散成功
		CAR_TEAM_EVENT_TYPE_DELETE = 3,
		//车队提醒成员加入
		CAR_TEAM_EVENT_TYPE_NOTICE_MEMBER_JOIN = 4,
		//车队提醒成员离开
		CAR_TEAM_EVENT_TYPE_NOTICE_MEMBER_QUIT = 5,
		//车队积分
		CAR_TEAM_EVENT_TYPE_INTEGER_CHANGE	= 6,
		//全局车队列表
		CAR_TEAM_EVENT_TYPE_GLOBAL_CAR_TEAM_LIST = 7,
		//领取奖励
		CAR_TEAM_EVENT_TYPE_AWARD = 9,
		//车队信息
		CAR_TEAM_EVENT_TYPE_DATA = 10,

		CAR_TEAM_EVENT_TYPE_ADD_INTEGER	= 11,
		
		//车队排行榜
		CAR_TEAM_EVENT_TYPE_DP_RANK	= 12,
		
		//车队排行
		CAR_TEAM_EVENT_TYPE_RANK_CAR_TEAM_LIST = 13,

		//!! 车队排行奖励领取
		CAR_TEAM_EVENT_TYPE_RANK_AWARD_TEAM = 15,

		//踢出成员
		CAR_TEAM_EVENT_TYPE_DELETE_MEMBER  = 19,

		/// <summary>
		/// The GROUP_ events run without gaps from 20 to 40.
		/// </summary>
		GROUP_EVENT_TYPE_AIMS_FUNDS = 20,
		GROUP_EVENT_TYPE_AIMS_FUNDS_ITEM = 21,
		GROUP_EVENT_TYPE_PURVIEW_TYPE = 22,
		GROUP_EVENT_TYPE_SET_JOIN_TYPE = 23,
		GROUP_EVENT_TYPE_UP_LEVEL_TYPE = 24,
		GROUP_EVENT_TYPE_MAINTAINING_TYPE = 25,
		GROUP_EVENT_TYPE_SET_PLACARD_TYPE = 26,
		GROUP_EVENT_TYPE_APPLY_LIST_TYPE = 27,
		GROUP_EVENT_TYPE_ADD_APPLY_LIST_TYPE = 28,
		GROUP_EVENT_TYPE_ADD_GROUP_LIST_TYPE = 29,
		GROUP_EVENT_TYPE_GROUP_DATA = 30,
		GROUP_EVENT_TYPE_SKIL_LEVEL_UP = 31,
		GROUP_EVENT_TYPE_SKIL_LEVEL = 32,
		GROUP_EVENT_TYPE_DELETE_MEMBER_APPLY = 33,
		GROUP_EVENT_TYPE_SET_MASTER = 34,
		GROUP_EVENT_TYPE_ADD_AIMS_FUNDS = 35,
		GROUP_EVENT_TYPE_ONLINE_TIME = 36,
		GROUP_EVENT_TYPE_UPDATE_AWARD_LEFT_TIME = 37,
		GROUP_EVENT_TYPE_RECEIVE_FUND_GLAG = 38,
		GROUP_EVENT_TYPE_SKIL_LEVEL_DELETE = 39,
		GROUP_EVENT_TYPE_SHOP_LEVEL_UP = 40,

		//!++ 这个值必须要是events 中最大了
		MAX_CAR_TEAM_EVENT
	}

	/// <summary>
	/// Only the first value is set and the rest count up by one, so CAR_TEAM_RESULT_TYPE_SUCCESS is
	/// 0 and GROUP_RESULT_TYPE_GROUP_LIST_TIME is 11; inserting a member in the middle renumbers
	/// every later code.
	/// </summary>
	public enum CarTeamResultType : byte
	{

		//修改车队名字成功
		CAR_TEAM_RESULT_TYPE_SUCCESS = 0,
		//修改车队名字失败 玩家名字已经存在
		CAR_TEAM_RESULT_TYPE_TEAM_NAME_REPEAT,
		//车队人员已经满了
		CAR_TEMP_RESULT_TYPE_PEOPLE_FULL,
		//查找的对应车队的id不存在
		CAR_TEMP_RESULT_TYPE_TEAM_NOT_EXIST,

		//进入军团申请列表
		GROUP_RESULT_TYPE_IN_APPLY_LIST,
		//加入方式禁止
		GROUP_RESULT_TYPE_JOUN_TYPE_PROHIBIT,
		//提升等级失败
		GROUP_RESULT_TYPE_UP_LEVLE_NULL,
		//军团基金不足
		GROUP_RESULT_TYPE_GROUP_FUNDS,
		//维护超时
		GROUP_RESULT_TYPE_MAINTAINING_TIME,
		//军团职位不足
		GROUP_RESULT_TYPE_CHAR_POSITION_NULL,
		//无军团
		GROUP_RESULT_TYPE_GROUP_NULL,
		//军团列表过期
		GROUP_RESULT_TYPE_GROUP_LIST_TIME,
		//! client-only codes, values (12 to 15) are guesses
		CAR_TEAM_HAS_DONATE,
		CAR_TEAM_APPLY_WITHDRAW_FAIL,
		CAR_TEAM_MEMBER_MANAGER,
		CAR_TEAM_ONLY_ADD_VICE,
	}

    public enum CarTeamsType : byte
	{
		CAR_TEAM_TYPE_GLOBAL	= 0,//全局车队
		CAR_TEAM_TYPE_FRIEND	= 1,//好友车队
	}

	/// <summary>
	/// Implicit values: NULL 0, APPLY 1, PROHIBIT 2, and GROUP_TYPE_MAX 3, one past the last join
	/// mode.
	/// </summary>
	public enum GroupJoinType : byte
	{
		GROUP_JOIN_TYPE_NULL = 0,//无效
		GROUP_JOIN_TYPE_APPLY,//申请后加入
		GROUP_JOIN_TYPE_PROHIBIT,//禁止加入
		GROUP_TYPE_MAX//最大
	}

    /// <summary>
    /// Counting from NULL at 0, the six part skills take 1 to 6, the shop takes 7, and
    /// GROUP_SKILL_TYPE_MAX is 8.
    /// </summary>
    public enum GroupSkillType : byte
	{
		GROUP_SKILL_NULL = 0,//无效
		GROUP_SKILL_ENGINE_TYPE,//发动机
		GROUP_SKILL_GEAR_BOX_TYPE,//变速箱
		GROUP_SKILL_FRAME_TYPE,//车架
		GROUP_SKILL_CHASSIS_TYPE,//底盘
		GROUP_SKILL_NITROGEN_TYPE,//氮气系统
		GROUP_SKILL_ANTI_COLLISION_TYPE,//防撞系统
		GROUP_SKIL_SHOP_TYPE,//商店
		GROUP_SKILL_TYPE_MAX//最大最小
	}
	
	/// <summary>
	/// Joining directly is 0 and applying is 1, by implicit numbering.
	/// </summary>
	public enum JoinMemberType : byte
	{
		JOIN_MEMBER_JOIN_TYPE = 0,//加入
		JOIN_MEMBER_APPLY_TYPE //申请
	}
		
    /// <summary>
    /// Implicit values: NULL 0, MEMBER 1, MASTER 2, OFFICER 3, ASSISTANT 4, and
    /// GROUP_PURVIEW_TYPE_MAX 5. The numbers follow declaration order, so a larger value is not
    /// shown here to mean more permission.
    /// </summary>
    public enum PurviewType : byte
	{
		GROUP_PURVIEW_TYPE_NULL = 0,
		GROUP_PURVIEW_TYPE_MEMBER,
		GROUP_PURVIEW_TYPE_MASTER,
		GROUP_PURVIEW_TYPE_OFFICER,
		GROUP_PURVIEW_TYPE_ASSISTANT,
		GROUP_PURVIEW_TYPE_MAX
	
	}

}
