/*
 * Holds two numbering schemes as public uint instance fields: EVENT_WEB_ codes built from bit
 * fields, and kMSGIDX message numbers built as a block base plus an offset. Every EVENT_WEB_ code
 * puts 14 in the top byte, a group number of at most 15 in bits 20 to 23, and a small sub-code in
 * the low bits. All of them are therefore at least 234881024, while every kMSGIDX number is below
 * 40000, so the two sets never meet. Because these are instance fields, code reads them through an
 * EventWeb object, and assigning one changes only that object.
 */
using UnityEngine;
public class EventWeb
{
	/// <summary>
	/// 14 &lt;&lt; 0x18 is 14 * 16777216 = 234881024 (0x0E000000), and adding 0 &lt;&lt; 20 leaves
	/// group 0, so this is the bare base of the block. The shifts are int constant arithmetic, and
	/// the total must stay positive and below 2147483648 for the implicit conversion to uint to
	/// compile, which holds for top values up to 127.
	/// </summary>
	public uint EVENT_WEB_REQUEST_CONNECT = (14 << 0x18) + (0 << 20);
	/// <summary>
	/// Each group step of 1 &lt;&lt; 20 adds 1048576, so this code is 234881024 + 1048576 =
	/// 235929600 (0x0E100000).
	/// </summary>
	public uint EVENT_WEB_CONNECTED = (14 << 0x18) + (1 << 20);
	public uint EVENT_WEB_DISCONNECT = (14 << 0x18) + (2 << 20);
	public uint EVENT_WEB_DATAREPLAY = (14 << 0x18) + (3 << 20);
	public uint EVENT_WEB_CONNECT_TIME_OUT = (14 << 0x18) + (4 << 20);
	public uint EVENT_WEB_REQUEST_SEND = (14 << 0x18) + (5 << 20);
	/// <summary>
	/// Group 6 doubles as a base: this entry takes sub-code 0, and the next three add 1, 2 and 4 in
	/// the low bits, giving 241172480, 241172481, 241172482 and 241172484.
	/// </summary>
	public uint EVENT_WEB_REQUEST_DISCONNECT = (14 << 0x18) + (6 << 20);
	public uint EVENT_WEB_REQUEST_TIME_OUT = (14 << 0x18) + (6 << 20) + 1;
	public uint EVENT_WEB_CLEAR_RELOG = (14 << 0x18) + (6 << 20) + 2;
	public uint EVENT_WEB_BREAK_CONNECT = (14 << 0x18) + (6 << 20) + 4;
	/// <summary>
	/// Groups 7 to 11 each take sub-code 0; group 7, for example, is 234881024 + 7340032 =
	/// 242221056.
	/// </summary>
	public uint EVENT_WEB_CHANGE_CHARINFO_FROM_SERVER = (14 << 0x18) + (7 << 20); // 收到角色信息已经被修改
	public uint EVENT_WEB_RELOGIN_START = (14 << 0x18) + (8 << 20); // 开始重新登录
	public uint EVENT_WEB_RELOGIN_FINISH = (14 << 0x18) + (9 << 20); // 结束重新登录
	public uint EVENT_WEB_REQ_RECORD_LAST_SCENE_ID = (14 << 0x18) + (10 << 20); // 发送记录角色上次场景id请求
	public uint EVENT_WEB_ENABLE_NETWORK_CONDITION_CHECK = (14 << 0x18) + (11 << 20); // 开启含外网连通性的网络状况检测
	/// <summary>
	/// Group 15 is the highest value four bits can hold: 15 &lt;&lt; 20 = 15728640 gives a block
	/// base of 250609664, and the server-list codes take offsets 1, 2, 4, 6 and 8 from it. A group
	/// of 16 would spill into the top byte and turn 14 into 15.
	/// </summary>
	public uint EVENT_WEB_RECEIVE_SERVER_LIST = (14 << 0x18) + (15 << 20) + 1; // 收到新的服务器列表
	public uint EVENT_WEB_REQUEST_SERVER_LIST = (14 << 0x18) + (15 << 20) + 2; // 请求服务器列表
	public uint EVENT_WEB_RECEIVE_SERVER_SELECT = (14 << 0x18) + (15 << 20) + 4; // 收到默认服务器选择
	public uint EVENT_WEB_RECEIVE_CONNECT_SERVER = (14 << 0x18) + (15 << 20) + 6; // 收到连接服务器选择
	public uint EVENT_WEB_REQUEST_SERVER_SELECT = (14 << 0x18) + (15 << 20) + 8; // 请求服务器选择
	/// <summary>
	/// Offset 0 of group 15 is the block base 250609664 itself; it is declared after its sub-codes,
	/// and declaration order does not change any value.
	/// </summary>
	public uint EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER = (14 << 0x18) + (15 << 20); // 服务器返回的信息
	/// <summary>
	/// From here on, message numbers are written as a thousands or hundreds block plus an offset,
	/// as in 5000 + 2 = 5002. Names tagged REQ mostly use blocks 2000 to 5700, 37000 and 38000, and
	/// names tagged REP mostly use 6000, 14000, 15000, 19000 to 19700, 27000 and 39000.
	/// </summary>
	public uint kMSGIDX_DEBUG_COMMAND = 5000 + 2;
	/// <summary>
	/// Heartbeat, speed check, encrypt info and login pair up by offset: adding 4000 to a
	/// 2000-block number gives its 6000-block partner, such as 2004 and 6004 here.
	/// </summary>
	public uint kMSGIDX_REQ_HEART_BEAT = 2000 + 4;
	public uint kMSGIDX_REP_HEART_BEAT = 6000 + 4;
	public uint kMSGIDX_REQ_SPEED_HACK_CHECK = 2000 + 3;
	public uint kMSGIDX_REP_SPEED_HACK_CHECK = 6000 + 3;
	public uint kMSGIDX_REQ_ENCRYPT_INFO = 2000 + 2;
	public uint kMSGIDX_REP_ENCRYPT_INFO = 6000 + 2;
	public uint kMSGIDX_REQ_LOGIN_INFO_LOG = 2000 + 6;
	public uint kMSGIDX_REQ_LOGIN = 2000 + 1;
	public uint kMSGIDX_REP_LOGIN = 6000 + 1;
	/// <summary>
	/// Character list and creation keep their offsets but jump from block 3000 to block 15000, so
	/// 3001 pairs with 15001 and 3002 with 15002.
	/// </summary>
	public uint kMSGIDX_REQ_CHARACTER_LIST = 3000 + 1;
	public uint kMSGIDX_REP_CHARACTER_LIST = 15000 + 1;
	public uint kMSGIDX_REQ_CREATE_CHARACTER = 3000 + 2;
	public uint kMSGIDX_REP_CREATE_CHARACTER = 15000 + 2;
	/// <summary>
	/// Enter-game keeps offset 1 between 4001 and 14001, but enter-scene goes from 4002 to 19002,
	/// so a reply's block cannot be inferred from its request's block.
	/// </summary>
	public uint kMSGIDX_REQ_ENTERGAME = 4000 + 1;
	public uint kMSGIDX_REP_ENTERGAME = 14000 + 1;
	public uint kMSGIDX_REQ_ENTER_SCENE = 4000 + 2;
	public uint kMSGIDX_REP_ENTER_SCENE = 19000 + 2;
	public uint kMSGIDX_REQ_TRANSFER = 5000 + 4;
	public uint kMSGIDX_REQ_PING = 2000 + 5;
	public uint kMSGIDX_CHARACTER_INFO = 19000 + 1;
	public uint kMSGIDX_SCENE_RES_LOADED = 5000 + 1;
	public uint kMSGIDX_REP_CD_TIME_LIST = 19000 + 8;
	/// <summary>
	/// Block 5300 uses offsets 1, 2, 4 and 9 here, and many other offsets from 0 to 91 further
	/// down, so any new 5300 entry must be checked against the whole table.
	/// </summary>
	public uint kMSGIDX_REQ_INSTANCE_PASS_INFO = 5300 + 1;
	public uint kMSGIDX_REQ_GLOBAL_REFLASH_SCENE_INFO = 5300 + 2;
	public uint kMSGIDX_REQ_COMPETITION_RESET_TIME = 5300 + 4;
	public uint kMSGIDX_REQ_TOTAL_OFFER_REWARD_TIMES = 5300 + 9;
	public uint kMSGIDX_REP_TOTAL_OFFER_REWARD_TIMES = 19100 + 6;
	public uint kMSGIDX_REP_GLOBAL_NAME_INIT_LIST = 19300 + 20;
	public uint kMSGIDX_REQ_CHAR_NAME_LIST = 5000 + 20;
	public uint kMSGIDX_REQ_CHANE_CITY = 5000 + 16;
	public uint kMSGIDX_REP_AWARD_RESULT = 19200 + 91;
	/// <summary>
	/// 19500 + 0 is 19500 itself; the notify, chest and client entries take 19501 to 19503 in the
	/// same block.
	/// </summary>
	public uint kMSGIDX_REP_ITEM_OPERATION_RESULT = 19500 + 0;
	public uint kMSGIDX_NOTIFY_ITEM_LIST = 19500 + 1;
	public uint kMSGIDX_REP_CHEST_EFFECT_LIST = 19500 + 2;
	public uint kMSGIDX_REP_ITEM_CLIENT_RESULT = 19500 + 3;
	public uint kMSGIDX_RACE_CAR_OPT_RESULT = 19000 + 70;
	public uint kMSGIDX_RACE_CAR_LIST = 19000 + 71;
	/// <summary>
	/// 19000 + 800 = 19800 sits well apart from the other race-car numbers in this group, 19070 to
	/// 19074.
	/// </summary>
	public uint kMSGIDX_RACE_CAR_SUIT_PAINT_LIST = 19000 + 800;
	public uint kMSGIDX_RACE_CAR_PAINTING_UPDATE = 19000 + 73;
	public uint kMSGIDX_RACE_CAR_DECALS_FLAG_UPDATE = 19000 + 74;
	public uint kMSGIDX_REQ_ITEM_USE = 5500 + 0; // 使用道具
	public uint kMSGIDX_REQ_ITEM_EQUIP = 5500 + 1; // 装备道具
	public uint kMSGIDX_REQ_ITEM_UNEQUIP = 5500 + 2; // 卸下道具
	public uint kMSGIDX_REQ_ITEM_LEVELUP = 5500 + 3; // 强化道具
	public uint kMSGIDX_REQ_ITEM_COMPOSE = 5500 + 4; // 合成道具
	public uint kMSGIDX_REQ_ITEM_CREATE = 5500 + 5; // 道具创建请求
	public uint kMSGIDX_REQ_ITEM_QUERYBAG = 5500 + 6; // 查询背包
	public uint kMSGIDX_REQ_MAIN_THING_LEVELUP = 5500 + 7; // 系统道具商店升级
	/// <summary>
	/// Offset 8 of block 5500 is unused; selling takes 5509 and material compose takes 5510.
	/// </summary>
	public uint kMSGIDX_REQ_ITEM_SELL = 5500 + 9; // 系统道具商店出售
	public uint kMSGIDX_REQ_ITEM_COMPOSE_MATER = 5500 + 10; // 道具材料合成
	/// <summary>
	/// Item requests and their results can share an offset across blocks 5500 and 19500, as 5551
	/// does here with 19551.
	/// </summary>
	public uint kMSGIDX_REQ_OPEN_INDIANA = 5500 + 51; // 时来运转开启
	public uint kMSGIDX_REP_INDIANA_RESULT = 19500 + 51; // 时来运转开启返回
	/// <summary>
	/// The three car-girl requests are written as plain numbers 5150, 5151 and 5152, which equal
	/// 5100 + 50 to 52; the entries named for their results are 19076 to 19078.
	/// </summary>
	public uint kMSGIDX_REQ_SELECT_CAR_GIRL = 5150;//请求选择车娘
	public uint kMSGIDX_REQ_OPERATOR_CAR_GIRL = 5151;//请求操作车娘
	public uint kMSGIDX_REQ_BUY_CAR_GIRL = 5152;//请求购买车娘
	public uint kMSGIDX_CAR_GIRL_LIST = 19000 + 76;//请求车娘列表
	public uint kMSGIDX_CAR_GIRL_OPT_RESULT = 19000 + 77;//请求操作车娘返回
	public uint kMSGIDX_CAR_GIRL_BUY_RESULT = 19000 + 78;//请求车娘购买返回
	/// <summary>
	/// 19000 + 490 = 19490 and 5000 + 340 = 5340; these two offsets do not match each other.
	/// </summary>
	public uint kMSGIDX_TREASURE_RESULT = 19000+ 490;//宝藏结果
	public uint kMSGIDX_REQ_GET_TREASURE = 5000+ 340;//获取宝藏
	
	public uint kMSGIDX_REQ_GET_ACHIEVEMENT_AWARD = 5100 + 20; // 领取成就奖励请求
	public uint kMSGIDX_REQ_ACHIEVEMENT_TEST = 5100 + 21; // 成就测试
	public uint kMSGIDX_REQ_LOTTERY_AWARD = 5300 + 76; // 领取转盘奖励请求
	public uint kMSGIDX_REP_LOTTTERY_AWARD_LIST = 19600 + 20; // 转盘奖励列表
	public uint kMSGIDX_REP_SHOW_ACHIEVEMENT_LIST_INFO = 19200 + 10; // 请求成就列表
	public uint kMSGIDX_REP_ACHIEVEMENT_CHANGE = 19200 + 19; // 成就变更
	public uint kMSGIDX_REQ_DRIVE_LEVEL = 5100 + 70; // 请求驾驶证级别
	public uint kMSGIDX_REP_DRIVE_RESULT = 19200 + 31; // 驾驶证结果
	/// <summary>
	/// Block 37000 holds REQ names and block 27000 holds REP names, but offsets are not shared:
	/// this car-team level rank request is 37101, while kMSGIDX_REP_CAR_TEAM_RANK is 27261.
	/// </summary>
	public uint kMSGIDX_REQ_CAR_TEAM_LEVEL_RANK = 37000 + 101; // 车队级别排行榜
	public uint kMSGIDX_REQ_CAR_TEAM_OPERATION = 5600 + 50; // 车队操作
	public uint kMSGIDX_REQ_RANK_OBJ = 5600 + 0; // 排行榜数据
	public uint kMSGIDX_REQ_GROUP_SET_PLACARD = 5600 + 51; // 车队设置公告宣言
	public uint kMSGIDX_REP_GROUP_OPERATION_ERROR = 19600 + 51; // 车队操作错误
	public uint kMSGIDX_REP_GROUP_OPERATION_RESULT = 19600 + 52; // 车队操作
	public uint kMSGIDX_REP_GROUP_LIST = 19600 + 53; // 车队列表
	public uint kMSGIDX_REP_GROUP_MEMBER_LIST = 19600 + 54; // 车队成员列表
	public uint kMSGIDX_REP_CAR_TEAM_RANK = 27000 + 261; // 车队级别排行榜
	public uint kMSGIDX_REP_GROUP_SET_PLACARD = 19600 + 55; // 车队设置公告宣言
	public uint kMSGIDX_REP_GROUP_APPLY_LIST = 19600 + 56; // 车队申请列表
	public uint kMSGIDX_REP_GROUP_RANK_LIST = 19600 + 57; // 车队级别排行榜
	/// <summary>
	/// Offsets 120, 121 and 122 line up in order with 301, 302 and 303 in block 27000, giving 37120
	/// to 37122 against 27301 to 27303.
	/// </summary>
	public uint kMSGIDX_REQ_CARRER_TOP_RANK = 37000 + 120; // 请求荣耀正文排行榜
	public uint kMSGIDX_REQ_MORALE_TOP_RANK = 37000 + 121; // 请求士气排行榜
	public uint kMSGIDX_REQ_PVP_TOP_RANK = 37000 + 122; // 请求PVP排行榜
	public uint kMSGIDX_REP_CARRER_TOP_RANK = 27000 + 301; // 更新荣耀正文排行榜
	public uint kMSGIDX_REP_MORALE_TOP_RANK = 27000 + 302; // 更新士气排行榜
	public uint kMSGIDX_REP_PVP_TOP_RANK = 27000 + 303; // 更新PVP排行榜
	/// <summary>
	/// 5500 + 230 = 5730 and 5500 + 240 = 5740 fall inside the 5700s used by rune and shop
	/// requests. None of those takes 5730, 5731, 5740 or 5741, so any new 5700 entry must avoid
	/// these numbers.
	/// </summary>
	public uint kMSGIDX_REQ_DRIVER_ENTRY = 5500 + 230; // 驾驶员入库
	public uint kMSGIDX_REQ_DRIVER_TRAIN = 5500 + 231; // 驾驶员培训
	/// <summary>
	/// The REP side repeats the same offsets on block 19500, giving 19730, 19731, 19740 and 19741,
	/// which also lie among the 19700 numbers.
	/// </summary>
	public uint kMSGIDX_REP_DRIVER_ENTRY = 19500 + 230; // 驾驶员入库结果
	public uint kMSGIDX_REP_DRIVER_TRAIN = 19500 + 231; // 驾驶员培训结果
	public uint kMSGIDX_REQ_HONOR_GAIN = 5500 + 240; // 请求车主头衔获取
	public uint kMSGIDX_REQ_HONOR_SELECTED = 5500 + 241; // 车主头衔选择
	public uint kMSGIDX_REP_HONOR_GAIN = 19500 + 240; // 车主头衔获取结果
	public uint kMSGIDX_REP_HONOR_SELECTED = 19500 + 241; // 车主头衔选择结果
	public uint kMSGIDX_REQ_PRESENT_ENERGY = 5300 + 15; // 请求赠送体力
	public uint kMSGIDX_REQ_LOAD_TX_FRIEND_LIST = 5300 + 16; // 获取腾讯好友列表
	public uint kMSGIDX_REQ_FRIEND_OPERATOR = 5300 + 17; // 好友操作
	public uint kMSGIDX_REQ_PLAYER_DETAIL_INFO = 5300 + 18; // 请求玩家详细信息
	public uint kMSGIDX_REQ_SEARCH_PLAYER = 5300 + 19; // 查找玩家
	public uint kMSGIDX_REP_FRIEND_DETAIL_INFO = 19300 + 0; // 玩家详细信息
	public uint kMSGIDX_REP_FRIEND_OP_RESULT = 19300 + 1; // 好友操作结果
	public uint kMSGIDX_ROBOT_REP_PLAYER_DETAIL_INFO = 19300 + 3; // 机器人请求详细玩家信息
	public uint kMSGIDX_REP_PRESENT_RESULT = 19300 + 5; // 赠送体力结果
	public uint kMSGIDX_REP_GLOBAL_PLAYER_CARRER_INDEX = 19300 + 21; // 全局玩家荣耀正文唯一ID
	public uint kMSGIDX_REQ_GET_TASK_AWARD = 5600 + 20; // 领取任务奖励请求
	public uint kMSGIDX_REQ_TASK_TEST = 5600 + 21; // 任务测试
	public uint kMSGIDX_REP_SHOW_TASK_LIST_INFO = 19600 + 10; // 请求任务列表
	public uint kMSGIDX_REP_TASK_CHANGE = 19600 + 11; // 任务变更
	public uint kMSGIDX_REQ_AWACD_COST_GIFT = 5600 + 10; // 请求消费奖励领取
	public uint kMSGIDX_REQ_RECEIVE_VIP_PRESENT = 5300 + 20; // 请求领取VIP赠送的体力
	public uint kMSGIDX_REQ_RECEIVE_VIP_CARD_REWARD = 5300 + 21; // 请求领取VIP月卡赠送的礼包
	public uint kMSGIDX_ACTIVE_AWARD = 5600 + 40; // 活动奖励请求
	public uint kMSGIDX_REQ_ACTIVE_TEST = 5600 + 41; // 活动测试请求
	public uint kMSGIDX_REQ_GET_ACTIVE_CODE_PRIZE = 5200 + 10; // 领取活动码奖励请求
	public uint kMSGIDX_REP_VIP_CARD_REWARD = 19500 + 60; // 请求领取VIP月卡赠送的礼包
	public uint kMSGIDX_REP_SHOW_ACTIVE_LIST_INFO = 19600 + 30; // 请求活动列表
	public uint kMSGIDX_REP_ACTIVE_CHANGE = 19600 + 31; // 活动变更
	public uint kMSGIDX_REP_ACTIVE_CODE_RESULT = 19600 + 40; // 领取活动码奖励结果
	/// <summary>
	/// Blocks 38000 and 39000 pair by offset: 38010 with 39010 here, and likewise offsets 1, 2, 3
	/// and 11 further down.
	/// </summary>
	public uint kMSGIDX_REQ_WORLD_LEAGUE_RANK = 38000 + 10; // 世界冠军赛-自己当前排名
	public uint KMSGIDX_REP_WORLD_LEAGUE_RANK = 39000 + 10; // 世界冠军赛-自己当前排名
	/// <summary>
	/// Rune requests 5760 to 5766 and the REP entries 19760 to 19763 share offsets 60 to 63; the
	/// requests at offsets 64, 65 and 66 have no like-numbered REP entry.
	/// </summary>
	public uint kMSGIDX_REQ_RUNE_LIST = 5700 + 60; // 符石列表
	public uint kMSGIDX_REQ_RUNE_CELL = 5700 + 61; // 符石格子请求
	public uint kMSGIDX_REQ_RUNE_CELL_DEBLOCK = 5700 + 62; // 符石格子解锁
	public uint kMSGIDX_REQ_RUNE_FIX = 5700 + 63; // 符石装备
	public uint kMSGIDX_REQ_RUNE_UNFIX = 5700 + 64; // 符石卸载
	public uint kMSGIDX_REQ_RUNE_BUY = 5700 + 65; // 符石购买
	public uint kMSGIDX_REQ_RUNE_COMPOSE = 5700 + 66; // 符石合成
	public uint kMSGIDX_REP_RUNE_LIST = 19700 + 60; // 符石列表
	public uint kMSGIDX_REP_RUNE_CELL = 19700 + 61; // 符石格子
	public uint kMSGIDX_REP_RUNE_OPERATE_RESULT = 19700 + 62; // 符石操作结果
	public uint kMSGIDX_REP_RUNE_OPERATE_ATTACH = 19700 + 63; // 符石操作附加
	/// <summary>
	/// The mystic shop entries 19720 to 19722 match the requests 5720 to 5722 offset for offset.
	/// </summary>
	public uint kMSGIDX_REP_MYSTIC_SHOP = 19700 + 20; // 玄妙商店物品
	public uint kMSGIDX_REP_MYSTIC_SHOP_BUY = 19700 + 21; // 玄妙商店购买
	public uint kMSGIDX_REP_MYSTIC_SHOP_REFRESH = 19700 + 22; // 玄妙商店刷新
	public uint kMSGIDX_REQ_MYSTIC_SHOP = 5700 + 20; // 玄妙商店请求
	public uint kMSGIDX_REQ_MYSTIC_SHOP_BUY = 5700 + 21; // 玄妙商店购买
	public uint kMSGIDX_REQ_MYSTIC_SHOP_REFRESH = 5700 + 22; // 玄妙商店刷新
	public uint KMSGIDX_REQ_BUY_SUIT_PAINT = 5000 + 142; //请求购买化妆武器
	public uint KMSGIDX_REQ_SWITCH_SUIT_PAINT = 5000 + 143; //切换装扮
	public uint kMSGIDX_RACE_CAR_SUIT_PAINT_RESULT = 19000 + 75;  //返回化妆信息
	public uint kMSGIDX_REQ_MALL_BUY_TYPE = 5100 + 10; // 请求商城购买
	public uint kMSGIDX_REP_MARKET_RESULT = 19200 + 0; // 市场操作结果
	public uint kMSGIDX_REQ_BUY_PHYSICAL = 5000 + 80; // 购买体力
	public uint kMSGIDX_PYHSICAL_OPT_RESULT = 19000 + 60; // 体力操作返回
	public uint kMSGIDX_REP_SHOP_ITEM_COUNT_LIST_INFO = 19200 + 1; // 商城限量商品显示
	
	public uint kMSGIDX_REQ_BIG_LEAGUE_RANK_LAST = 38000 + 3; // 大联赛 - 上周排行榜
	public uint KMSGIDX_REP_BIG_LEAGUE_RANK_LAST = 39000 + 3; // 大联赛 - 上周排行榜
	public uint kMSGIDX_REQ_ONLINE_RECEIVE_AWARDS = 5100 + 30; // 请求在线奖励领取
	public uint kMSGIDX_REP_ONLINE_AWARDS_INFO = 19200 + 30; // 在线奖励信息
	public uint kMSGIDX_REQ_CALC_INSTANCE_RESULT = 5300 + 0; // 实例结果计算请求
	public uint kMSGIDX_REQ_INSTANCE_BUY_ITEM = 5300 + 3; // 实例购买道具请求
	public uint kMSGIDX_REQ_INS_DELETE_USED_ITEM = 5300 + 5; // 删除使用技能道具的请求
	/// <summary>
	/// The turn table request is 5307 and the entry for its result is 19104; their offsets are
	/// unrelated.
	/// </summary>
	public uint kMSGIDX_REQ_TURN_TABLE = 5300 + 7;//请求转盘
	public uint kMSGIDX_REP_TURN_TABLE_RESULT = 19000 + 104;
	public uint kMSGIDX_REP_INSTANCE_RESULT = 19000 + 95; // 实例结果计算返回
	public uint kMSGIDX_REP_INSTANCE_PASS_INFO = 19000 + 96; // 通关界面数据
	public uint kMSGIDX_REP_GLOBAL_INSTANCE = 27000 + 251; // 全局实例数据刷新
	public uint kMSGIDX_REP_CARMASTER_INSTANCE = 19000 + 98; // 车主实例数据刷新
	/// <summary>
	/// 14000 + 11 = 14011 places this competition entry in the same block as enter-game and
	/// kick-out, not with the 19000 competition updates.
	/// </summary>
	public uint kMSGIDX_REP_COMPETITION_RESET_TIME = 14000 + 11; // 竞速实例的重置时间
	public uint kMSGIDX_REP_RESET_COMPETITION_TIMES = 19000 + 100; // 竞速实例的挑战次数重置
	public uint kMSGIDX_REP_SINGLE_COMPETITION_TIMES = 19000 + 101; // 竞速实例的挑战次数更新
	public uint kMSGIDX_REP_PLAYER_COMPETITION_INFO = 19000 + 102; // 请求玩家的竞速信息
	public uint kMSGIDX_NOTIFY_CHAR_MODIFICATION = 19000 + 5; // 角色属性改变信息
	public uint kMSGIDX_REP_RANK_OBJ = 19600 + 0; // 排行榜数据
	public uint kMSGIDX_REP_RANK_OBJ_RESULT = 19600 + 1; // 排行榜结果
	public uint kMSGIDX_REQ_SELECT_RACE_CAR = 5100 + 40; // 请求选择车辆
	public uint KMSGIDX_REQ_PAINT_RACE_CAR = 5000 + 141; // 请求改色车辆
	public uint kMSGIDX_REQ_INS_CAR_AI_INFO = 5300 + 6; // 实例中的某个AI的车辆信息的请求
	public uint kMSGIDX_REP_AI_CAR_LIST = 19000 + 103; // 车辆列表返回
	public uint kMSGIDX_REQ_OPEN_ACTIVITY_INIT_LIST = 5100 + 90; // 请求开启的活动类型列表
	public uint kMSGIDX_REP_ACTIVITY_OPEN_INIT_LIST = 19200 + 70; // 活动开启类型列表返回
	public uint kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE = 14000 + 20; // 通知活动状态信息更新（广播给服务器内所有在线玩家）
	public uint kMSGIDX_REQ_NOTICE_AWARD = 5100 + 60; // 请求领取公告通知类奖励
	public uint kMSGIDX_REQ_GET_CHAR_NOTICE_LIST = 5100 + 61; // 请求角色公告列表
	public uint kMSGIDX_REP_GAME_NOTICE_UPDATE = 19200 + 20; // 公告通知更新
	public uint kMSGIDX_REP_GAME_NOTICE_DELETE = 19200 + 21; // 公告通知删除
	public uint kMSGIDX_REP_CHAR_NOTICE_AWARD_LIST = 19200 + 22; // 可领取的公告奖励列表返回
	public uint kMSGIDX_REP_GAME_NOTICE_LIST = 19200 + 23; // 公告列表返回
	public uint kMSGIDX_REP_GET_NOTICE_RESULT = 19200 + 24; // 领取公告奖励结果返回
	/// <summary>
	/// Mail requests take 5090 to 5095 and mail entries on the other side take 19011 to 19019,
	/// skipping 19016; the offsets do not correspond.
	/// </summary>
	public uint kMSGIDX_REQ_MAIL_LIST = 5000 + 90; // 请求邮件列表
	public uint kMSGIDX_REQ_READ_MAIL = 5000 + 91; // 请求读取邮件
	public uint kMSGIDX_REQ_SEND_MAIL = 5000 + 92; // 请求发送邮件
	public uint kMSGIDX_REQ_TAKE_MAIL = 5000 + 93; // 请求提取邮件物品
	public uint kMSGIDX_REQ_DELETE_MAIL = 5000 + 94; // 请求删除邮件
	public uint kMSGIDX_REQ_MAIL_TEST = 5000 + 95; // 请求发邮件测试
	public uint kMSGIDX_REP_MAIL_LIST = 19000 + 11; // 返回邮件列表
	public uint kMSGIDX_REP_READ_MAIL = 19000 + 12; // 返回读取邮件内容
	public uint kMSGIDX_NOTIFY_MAIL_COUNT = 19000 + 13; // 通知未邮件数量
	public uint kMSGIDX_REP_MAIL_COMMAND = 19000 + 14; // 返回邮件提示
	public uint kMSGIDX_NOTIFY_DELETE_MAIL = 19000 + 15; // 通知删除邮件
	public uint kMSGIDX_DELETE_MSG = 19000 + 17; // 删除邮件成功
	public uint kMSGIDX_REFRESH_MAIL_TIPS = 19000 + 18; // 刷新领取邮件统计
	public uint kMSGIDX_UPDATE_MAIL_SHOW = 19000 + 19; // 刷新邮件状态
	public uint kMSGIDX_REP_KICKOUT = 14000 + 2; // 服务器通知玩家被踢（或者手机键盘被弹出）
	public uint kMSGIDX_REQ_CHANGE_WINDOWS_SYS_TIME = 5200 + 99; // 改变系统时间
	public uint kMSGIDX_REQ_GLOBAL_TIME_RANK_AWARD_LIST = 5700 + 0; // 请求最高排名表
	public uint kMSGIDX_REQ_GAIN_GLOBAL_TIME_RANK_AWARD = 5700 + 1; // 请求领取奖励
	public uint kMSGIDX_REQ_TEST_CREATE_GLOBAL_TIEM_RANK_AWARD = 5700 + 9; // 请求全局时间排行奖励创建请求
	public uint kMSGIDX_REP_RANK_AWARD_INFO_LIST = 19700 + 0; // 全局排行奖励信息列表
	public uint kMSGIDX_REP_GAIN_RANK_AWARD_RESULT = 19700 + 1; // 领取全局排行奖励的请求结果
	public uint kMSGIDX_REP_RANK_AWARD_OPERATOR = 19700 + 2; // 全局排行奖励的操作信息
	/// <summary>
	/// Chat pairs 5003 with 19003, using the same offset in blocks 5000 and 19000.
	/// </summary>
	public uint kMSGIDX_REQ_CHAT = 5000 + 3; // 玩家聊天请求
	public uint kMSGIDX_CHAT = 19000 + 3; // 玩家聊天
	public uint kMSGIDX_REP_CALC_RESULT_MULTIPLE_RESULT = 19100 + 22; // 服务器返回结算到五倍的结果
	public uint kMSGIDX_REQ_CALC_RESULT_MULTIPLE = 5400 + 1; // 请求结算到五倍
	public uint kMSGIDX_REP_SELF_RANKING = 27000 + 284; // 请求自己排名
	public uint kMSGIDX_REQ_CAR_MASTER_SELF_RANK = 37000 + 115; // 自己的排名
	public uint kMSGIDX_REQ_BIG_AWARD_SELF_RANK = 37000 + 116; // 自己的排名
	public uint kMSGIDX_REQ_BIG_LEAGUE_RANK = 38000 + 1; // 大联赛 - 排行榜
	public uint KMSGIDX_REP_BIG_LEAGUE_RANK = 39000 + 1; // 大联赛 - 排行榜
	public uint kMSGIDX_REP_COMPETITION_TIMES_UPDATE = 19100 + 26; // 离线期间挑战积分奖励次数改变
	public uint kMSGIDX_REQ_BIG_LEAGUE_SELF_RANK = 38000 + 2; // 大联赛 - 排行榜
	public uint KMSGIDX_REP_BIG_LEAGUE_SELF_RANK = 39000 + 2; // 大联赛 - 排行榜
	public uint kMSGIDX_REQ_SIGN_NAME_SETTINGS = 5000 + 12; // 玩家签名请求
	public uint kMSGIDX_REP_SIGN_NAME_OP_RESULT = 19100 + 90; // 玩家签名返回
	public uint kMSGIDX_REQ_CHANE_NAME = 5000 + 17; // 修改玩家名字请求
	public uint kMSGIDX_REP_CHANGE_NAME_OP_RESULT = 19100 + 91; // 修改玩家名返回
	public uint kMSGIDX_REP_GAG_RESULT = 19200 + 90; // 举报玩家操作结果
	public uint kMSGIDX_REQ_CAR_BAND_CHAT_LIST = 5300 + 30; // 请求车队频道聊天内容列表
	public uint kMSGIDX_REP_CAR_BAND_CHAT_LIST = 19200 + 50; // 服务器返回车队频道聊天内容列表
	public uint kMSGIDX_REP_NOTICE_SYSTEM = 19200 + 80; // 服务器返回通用通知消息
	public uint kMSGIDX_REQ_NOTICE_SYSTEM = 5200 + 0; // 请求通用通知消息
	public uint kMSGIDX_REQ_SYNC_CAR_INFO = 5300 + 61; // 分屏的时候需要请求同步赛车信息
	public uint kMSGIDX_REP_INSTANCE_CAR_INFO = 19300 + 51; // 实例中车辆的信息
	/// <summary>
	/// 6005 matches the ping request 2005 with the same step of 4000 as the heartbeat pair.
	/// </summary>
	public uint kMSGIDX_REP_PING = 6000 + 5; // ping均值的回复
	public uint kMSGIDX_REQ_GROUP_OPERATOR = 5300 + 10; // 分组操作
	public uint kMSGIDX_REP_PVP_GROUP_ADD = 19300 + 40; // 可以开始进合并分组
	public uint kMSGIDX_REP_PVP_QUIT = 19300 + 41; // pvp中离开
	public uint kMSGIDX_NOTIFY_PVP_CAR_INFO = 19300 + 42; // 这个车辆信息有这个specilHP部分
	public uint kMSGIDX_REP_CHANGE_PVP_SCENE = 27000 + 202; // 替换pvp场景信息
	/// <summary>
	/// Block 37000 also holds the PVP numbers 37200 and 37203, well above the rank requests at
	/// 37101 to 37124.
	/// </summary>
	public uint kMSGIDX_PVP_RES_LOADED = 37000 + 200; // pvp场景资源加载完毕
	public uint kMSGIDX_REQ_QUIT_PVP = 37000 + 203; // 退出pvp组队
	public uint kMSGIDX_REP_INSTANCE_UDPATE = 19300 + 50; // 实例进度刷新信息
	public uint kMSGIDX_CALC_PVP_RESULT = 5300 + 60; // pvp实例结算
	public uint kMSGIDX_REQ_FRIEND_SPECIAL_DATA = 5300 + 19; //  和我相关性强的玩家杯赛或赏金赛数据
	public uint kMSGIDX_REP_FRIEND_COMP_DATA = 27000 + 220; //  ：竞速数据
	public uint kMSGIDX_REP_FRIEND_BIG_AWARD_DATA = 27000 + 221; //  赏金赛挑战数据
	public uint kMSGIDX_REQ_CARRER_RANK_CHANGE = 5300 + 11; // 请求改变荣耀正文聊天频道数量
	public uint kMSGIDX_REQ_SAVE_MONEY_COUNT = 5600 + 11;//请求存款多少数目
	public uint kMSGIDX_RACE_CAR_ADD = 19000 + 72; // 新增车辆通知
	public uint kMSGIDX_REQ_CLASSICAL_INTEGRAL_REWARD = 5300 + 12; // 请求获取经典模式积分奖励
	public uint kMSGIDX_REP_CLASSIACL_MODEL_REWARD = 19100 + 8; // 获取经典积分奖励的结果
	public uint kMSGIDX_NEW_HAND_AWARD = 5600 + 30; // 请求新手打擂活动奖励
	public uint kMSGIDX_REQ_CLIENT_SETTINGS = 5000 + 10; // 请求更新玩家客户端设置
	public uint kMSGIDX_REP_CLIENT_SETTINGS = 19000 + 6; // 返回请求更新玩家客户端设置
	public uint kMSGIDX_REP_CLASSICAL_INSTANCE_RESULT = 27000 + 222; // 服务器通知PK双方经典实例结果
	public uint kMSGIDX_REQ_INTEGRAL_PVP_FAIL = 5300 + 13; // 请求pvp失败后减少大赛积分
	public uint kMSGIDX_REQ_INVITE_PVP = 5300 + 52; // 请求邀请玩家组队
	public uint kMSGIDX_REQ_PVP_ADD = 5300 + 50; // 请求加入v天梯或者表白墙的组队
	public uint kMSGIDX_REQ_PVP_QUIT = 5300 + 51; // 请求退出v天梯或者表白墙的组队
	public uint kMSGIDX_REQ_CHATER_REWARD = 5300 + 71; // 请求荣耀正文奖励数据
	public uint kMSGIDX_REP_CARRER_CHATER_REWARD = 19100 + 9; // 返回请求荣耀正文奖励数据
	/// <summary>
	/// 15003 continues block 15000 after the character list and creation entries at 15001 and
	/// 15002.
	/// </summary>
	public uint kMSGIDX_REP_NEW_TOKEN = 15000 + 3; // 服务器返回登录更新密钥
	public uint kMSGIDX_REQ_CHALLENGE_RANG_LIST = 5300 + 80; // 请求挑战显示列表（以车辆为单位的）
	public uint kMSGIDX_REP_CHALLENGE_RANGE_LIST = 19100 + 10; // 发送挑战显示列表
	public uint kMSGIDX_REQ_MADMAN_RANK_LIST = 5300 + 81; // 请求疯车排行榜
	public uint kMSGIDX_REP_MADMAN_RACE_LIST = 19100 + 11; // 返回疯车的排行榜
	public uint kMSGIDX_REQ_CAR_MASTER_RANK = 37000 + 111; // 请求车主排行榜
	public uint kMSGIDX_REP_CAR_MASTER_RANK = 27000 + 281; // 请求车主排行榜
	public uint kMSGIDX_REQ_BIG_AWARD_RANK = 37000 + 112; // 请求赏金赛排行榜
	public uint kMSGIDX_REP_BIG_AWARD_RANK = 27000 + 282; // 请求赏金赛排行榜
	public uint kMSGIDX_REQ_BIG_AWARD_RANK_FRIST = 37000 + 113; // 请求赏金赛首名排行榜
	public uint kMSGIDX_REQ_RANK_CAR_MASTER_FRIST = 37000 + 114; // 请求车主首名排行榜
	public uint kMSGIDX_REP_BIG_AWARD_RANK_FRIST = 27000 + 283; // 请求赏金赛排行榜
	public uint kMSGIDX_REQ_CAR_CHALLENGE_INFO_LIST = 5300 + 82; // 请求挑战玩家可挑战玩家列表信息
	public uint kMSGIDX_REP_CAR_CHALLENGE_INFO_LIST = 19100 + 12; // 返回挑战玩家可挑战玩家列表信息
	public uint kMSGIDX_REP_COMPETITION_TRANSFER_RESULT = 19100 + 13; // 竞速积分转移结果
	public uint kMSGIDX_REP_CAR_CHALLENGE_AWARD_RESULT = 19100 + 14; // 领取挑战奖励或者刷新结果
	public uint kMSGIDX_REP_CAR_CHALLENGE_EVENT = 19100 + 15; // 挑战中的广播事件
	public uint kMSGIDX_REQ_CAR_CHALLENGE_ACCEPT_AWARD = 5300 + 84; // 请求挑战收到任务
	/// <summary>
	/// These four numbers pair 37123 with 27304 and 37124 with 27305, continuing the ordered rank
	/// sequence that started at 37120 and 27301.
	/// </summary>
	public uint kMSGIDX_REQ_LANBETEC_TOP_RANK = 37000 + 123;
	public uint kMSGIDX_REQ_LANBETEC_TOP_RANK_AWARD = 37000 + 124;
	public uint kMSGIDX_REP_LANBETEC_TOP_RANK = 27000 + 304;
	public uint kMSGIDX_REP_LANBETEC_TOP_RANK_AWARD = 27000 + 305;
	public uint kMSGIDX_REP_CAR_TEAM_CHALLENGE_GLOBAL_INFO_LIST = 19100 + 20; // 车队挑战全局信息接收列表
	public uint kMSGIDX_REQ_CAR_TEAM_CHALL_ACCEPT_AWARD = 5300 + 90; // 请求接受车队挑战任务
	public uint kMSGIDX_REP_CAR_TEAM_CHALLENGE_AWARD_RESULT = 19100 + 21; // 车队挑战领取奖励，或者挑战完成的结果返回
	public uint kMSGIDX_REQ_CAR_TEAM_CHALL_GLOBAL_INFO_LIST = 5300 + 91; // 请求详细的车队挑战信息列表
	public uint kMSGIDX_REP_CAR_SHOP_LIST_INFO = 19700 + 10; // 车辆商店信息返回
	public uint kMSGIDX_REQ_CAR_SHOP_TIME = 19700 + 11; // 车辆商店信息
	public uint kMSGIDX_REQ_CALC_RESULT_AT_ONCE = 5400 + 2; // 直接发奖请求
	public uint kMSGIDX_REP_CALC_RESULT_AT_ONCE_RESULT = 19100 + 23; // 直接发奖结果
	public uint kMSGIDX_REP_CALC_AT_ONCE_TIMES = 19100 + 25; // 每日结算完毕的次数
	/// <summary>
	/// The world-matching requests 5410 and 5411 sit beside REP entries 19380 and 19381, while the
	/// other 5400 requests, 5401 and 5402, sit beside REP entries in block 19100.
	/// </summary>
	public uint kMSGIDX_REQ_WORLD_MACHING = 5400 + 10; // 请求世界冠军赛
	public uint kMSGIDX_REP_COMP_WORLD_MACHING_LIST = 19300 + 80; // 世界冠军赛挑战列表
	public uint kMSGIDX_REQ_WORLD_ACCEPT_AWARD = 5400 + 11; // 请求世界冠军赛奖励
	public uint kMSGIDX_REP_COMP_WORLD_ACCEPT_AWARD_RESULT = 19300 + 81; // 世界冠军赛奖励结果
	public uint kMSGIDX_REP_CAR_TEAM_FUND_CD = 19100 + 24; // 获取车队基金的冷却时间
	public uint kMSGIDX_REP_SUPER_EJECT_TIMES = 19300 + 61;//超越弹射次数提示
	public uint kMSGIDX_REQ_WORLD_LEAGUE_SELF_RANKING = 38000 + 11; // 世界冠军赛-自己当前排名
	public uint KMSGIDX_REP_WORLD_LEAGUE_SELF_RANK = 39000 + 11; // 世界冠军赛-自己当前排名
	/// <summary>
	/// 38050 pairs with 27320 rather than 39050, so league join times do not follow the
	/// 38000-to-39000 pattern.
	/// </summary>
	public uint kMSGIDX_REQ_LEAGUE_JOIN_TIMES = 38000 + 50; // 请求大联赛可参赛次数
	public uint kMSGIDX_REP_LEAGUE_JOIN_TIMES = 27000 + 320; // 返回大联赛可参赛次数
	/// <summary>
	/// Speed verify uses 5385 and 19127; 19100 + 27 follows 19126, which is used above.
	/// </summary>
	public uint kMSGIDX_REQ_SPEED_VERIFY = 5300 + 85; // 速度校验信息
	public uint kMSGIDX_REP_SPEED_VERIFY_RESULT = 19100 + 27; // 速度校验返回
	/// <summary>
	/// 5200 + 20 = 5220, which lies between the active-code request 5210 and the system-time
	/// request 5299 in block 5200.
	/// </summary>
	public uint kMSGIDX_REQ_VERIFY_INSTANCE_RESULT = 5200 + 20; // 请求实例校验
}
