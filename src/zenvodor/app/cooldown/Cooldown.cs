			    
namespace zenvodor.app.cooldown {
	/// <summary>
	/// Numeric codes shared with the server. Values are not contiguous: 284 is skipped and 111–142,
	/// 148–200 are unused, so a new entry must take a value the server also knows.
	/// </summary>
	public enum CooldownSort
	{
		CDS_PVP_BATTLE	= 102,	 // PVP战斗
		CDS_PVE_BATTLE	= 103,	 // PVE战斗
		CDS_PER_PAY_SALARY	= 104,	 // 每日领取发放工资
		CDS_GUILD_JOIN	= 105,	 // 同一老板只能加入一次战队
		CDS_PVE_GROUP_BATTLE	= 106,	 // GROUPPVE
		CDS_REQ_INSTANCE_OBSERVE	= 107,	 // 观战
		CDS_REQ_YWC_ARENA	= 108,	 // 小车队的推倒重的CD
		CDS_REQ_GUILD_WAR	= 109,	 // 公会联赛的CD
		CDS_EQUIP_UP_LEVEL	= 110,
		/// <summary>
		/// BEGIN has no meaning of its own and only marks where the ban-operation codes start, so
		/// the kick and mute codes must stay at or above it.
		/// </summary>
		CDS_BAN_OPERATE_TYPE_BEGIN	= 143,
		CDS_BAN_OPERATE_TYPE_KICK	= 144,	 // 踢人
		CDS_BAN_OPERATE_TYPE_TALK	= 145,	 // 禁言一天
		CDS_BAN_OPERATE_TYPE_TALK_10	= 146,	 // 禁言10分钟
		CDS_BAN_OPERATE_TYPE_TALK_60	= 147,	 // 禁言60分钟
		CDS_REQ_CHAT_PRIVATE	= 201,	 // 私聊
		CDS_REQ_CHAT_CURRENT	= 202,	 // 当前地图
		CDS_REQ_CHAT_WORLD	= 203,	 // 全部聊天最小时间间隔
		CDS_REQ_CHAT_GUILD	= 204,	 // 同盟聊天最小时间间隔
		CDS_REQ_INSTANCE_SCENE_LIST	= 205,	 // 观战列表最小时间间隔
		CDS_REQ_UNITINFO	= 206,	 // 请求英雄属性最小时间间隔
		CDS_REQ_CLIENTSETTINGS	= 207,	 // 角色设置最小时间间隔
		CDS_REQ_STARTCOMBAT	= 208,	 // 战斗开始请求最小时间间隔
		CDS_REQ_OPENLIST	= 209,	 // 查看商店最小时间间隔
		CDS_REQ_SHOPITEMBUY	= 210,	 // 购买商店道具最小时间间隔
		CDS_REQ_SHOPITEMSELL	= 211,	 // 出售商店道具最小时间间隔
		CDS_REQ_AREASHOWCITYLIST	= 212,	 // 请求城市列表最小时间间隔
		CDS_REQ_INSTANCEUNITMOVE	= 213,	 // 移动请求最小时间间隔
		CDS_REQ_INSTANCEAPPLYCOMBAT	= 214,	 // 战斗挑战请求最小时间间隔
		CDS_REQ_INSTANCEUNITBORN	= 215,	 // 角色播放结束最小时间间隔
		CDS_REQ_INSTANCEUNITCHANGEDEST	= 216,	 // 角色修改最终目的地最小时间间隔
		CDS_REQ_INSTANCEOVER	= 217,	 // 副本播放结束最小时间间隔
		CDS_REQ_CITYINFO	= 218,	 // 请求城市信息最小时间间隔
		CDS_REQ_BUILDADD	= 219,	 // 建筑添加最小时间间隔
		CDS_REQ_BUILDDEL	= 220,	 // 建筑删除最小时间间隔
		CDS_REQ_BUILDLEVELUP	= 221,	 // 建筑升级最小时间间隔
		CDS_REQ_BUILDRESOURCE	= 222,	 // 建筑资源获取最小时间间隔
		CDS_REQ_BUILDMOVE	= 223,	 // 建筑移动最小时间间隔
		CDS_REQ_EXPEDITEADDBUILD	= 224,	 // 加速建造建筑最小时间间隔
		CDS_REQ_EXPEDITEDELBUILD	= 225,	 // 加速拆除建筑最小时间间隔
		CDS_REQ_EXPEDITELEVELUP	= 226,	 // 加速升级建筑最小时间间隔
		CDS_REQ_CANCELADDBUILD	= 227,	 // 取消建造最小时间间隔
		CDS_REQ_CANCELDELBUILD	= 228,	 // 取消拆除最小时间间隔
		CDS_REQ_CACHEBUILDLEVELUP	= 229,	 // 加速升级最小时间间隔
		CDS_REQ_MAILLIST	= 230,	 // 邮件列表请求最小时间间隔
		CDS_REQ_MAILREAD	= 231,	 // 邮件读取最小时间间隔
		CDS_REQ_MAILSEND	= 232,	 // 邮件发送最小时间间隔
		CDS_REQ_MAILTAKE	= 233,	 // 邮件提取最小时间间隔
		CDS_REQ_MAILDELETE	= 234,	 // 邮件删除最小
		CDS_REQ_CALLBROWSERHERO	= 235,	 // 招募英雄最小时间间隔
		CDS_REQ_GIVEUPBROWSERHERO	= 236,	 // 放弃招募英雄最小时间间隔
		CDS_REQ_CALLHERO	= 237,	 // 请求英雄最小时间间隔
		CDS_REQ_TRAINHERO	= 238,	 // 调教英雄最小时间间隔
		CDS_REQ_CITYLEVELUPHERO	= 239,	 // 角色升级英雄最小时间间隔
		CDS_REQ_CITYLEVELUPEROSKILL	= 240,	 // 英雄技能升级最小时间间隔
		CDS_REQ_CITYFIREHERO	= 241,	 // 角色解雇英雄最小时间间隔
		CDS_REQ_CITYBUYTRAINTIMES	= 242,	 // 购买调教次数最小时间间隔
		CDS_REQ_CITYBUILDADDHERO	= 243,	 // 角色派遣英雄到建筑最小时间间隔
		CDS_REQ_CITYBUILDDELHERO	= 244,	 // 角色从建筑召回英雄最小时间间隔
		CDS_REQ_CITYBUILDMODIFYHERO	= 245,	 // 修改建筑上的英雄最小时间间隔
		CDS_REQ_CITYREQHEROLIST	= 246,	 // 请求英雄列表最小时间间隔
		CDS_REQ_CITYHEROLEARNSKILL	= 247,	 // 英雄领悟技能最小时间间隔
		CDS_REQ_CITYHEROCLEANTRAINCD	= 248,	 // 取消英雄调教cd
		CDS_REQ_CITYHEROCLEANSKILLCD	= 249,	 // 取消领悟技能cd
		CDS_REQ_CHAT_GROUP	= 250,	 // 世界聊天最小时间间隔
		CDS_REQ_CHAT_GROUP_ROOM	= 251,	 // 世界聊天房间最小时间间隔
		CDS_REQ_CITYDISPATCHHERO	= 252,	// 雇佣英雄
		CDS_REQ_CITYRECEIVEHERO	= 253,	// 雇佣英雄
		CDS_REQ_MULIT_BUILDHEROOPERATION	= 254,	// 派遣英雄组合操作
		CDS_REQ_MATCHOPERATION	= 255,	// 匹配操作
		CDS_REQ_RELATIONMEMBERLIST	= 256,	// 朋友请求信息
		CDS_REQ_RELATIONREQUEST	= 257,	// 向别人申请为朋友
		CDS_REQ_RELATIONADDREQUEST	= 258,	// 加别人为好友
		CDS_REQ_RELATIONREQUESTOP	= 259,	// 添加别人为好友
		CDS_REQ_RELATIONDELETE	= 260,	// 批量或单个删除
		CDS_REQ_SHOWCITYDATA	= 261,	// 请求显示城市
		CDS_REQ_GUILDTYPEGREAD	= 262,	// 联盟加入的请求时间
		CDS_REQ_GUILDTYPEAPPLYJOIN	= 263,	// 联盟请求加入别人的联盟
		CDS_REQ_GUILDTYPEADDMEMBER	= 264,	// 联盟盟主通过加入成员的时间
		CDS_REQ_GUILDTYPEMEMBERLEAVE	= 265,	// 请求离开联盟
		CDS_REQ_GUILDTYPESHOWAPPLYLIST	= 266,	// 请求显示自己申请加入的联盟列表
		CDS_REQ_GUILDTYPELIST	= 267,	// 请求联盟列表
		CDS_REQ_GUILDTYPEMEMBERLIST	= 268,	// 请求联盟列表
		CDS_REQ_GUILDTYPEBASE	= 269,	// 请求联盟基础信息
		CDS_REQ_ARENA_RANKING	= 270,	// 请求武斗场排名
		CDS_REQ_SET_PRIOR_PET	= 271,	// 设置寵物信息
		CDS_REQ_ITEM_TRAP_GEMS_SOCKET	= 272,	// 镶嵌宝石
		CDS_REQ_ITEM_LOTTERY_GEMS	= 273,	// 砸蛋抽宝石
		CDS_REQ_ITEM_PURCHASE_ITEMS_PRICE	= 274,	// 购买道具
		CDS_REQ_MOUNT_STRENTH	= 275,	// 强化装备
		CDS_REQ_TENCENT_ITEM_BUY_ITEMS	= 276,	// 购买道具
		CDS_REQ_GET_GIFT	= 277,	// 礼包兑换码
		CDS_REQ_VIP_REDEEM	= 278,	// 领取vip每日奖励
		CDS_REQ_CACULATE_ONLINE_EXP	= 279,	// 计算在线经验奖励
		CDS_REQ_CHANGE_CITY_NAME = 280, //改名
		CDS_REQ_GET_ALL_CITY_INFO = 281,//获取建筑和英雄的信息
		CDS_REQ_BATTLE_LOG = 282,//请求战报
		CDS_REQ_AUTO_TRAIN_ALL_HERO = 283,//一键调教英雄
		CDS_REQ_PURCHASE_CITY_PROTECT_1 = 285,//购买新手保护神符(超时)
		CDS_REQ_PURCHASE_CITY_PROTECT_2 = 286,//购买保护神符(10分钟)
		CDS_REQ_PURCHASE_CITY_PROTECT_3 = 287,//购买保护神符(1小时)
		CDS_REQ_PURCHASE_CITY_PROTECT_4 = 288,//购买保护神符(4小时)
		CDS_REQ_GUILD_MAIL = 289,//联盟邮件
		CDS_REQ_GRAB_1 = 290,//抢夺1(随机战斗)
		CDS_REQ_GRAB_2 = 291,//抢夺2(自选道具)
		CDS_REQ_GRAB_3 = 292,//抢夺3(复仇)
		CDS_REQ_GRAB_4 = 293,//抢夺4(生死之战)
		CDS_REQ_GRAB_5 = 294,//抢夺5(万叠夺隆弓)，系统赠送
		CDS_REQ_GUILD_SUPPORT = 295,//支援
		CDS_REQ_LIMIT = 296,//瞬移

		/// <summary>
		/// This value is smaller than most of the codes, so it can't serve as an array bound or
		/// loop limit over the values in this enum.
		/// </summary>
		CDS_REQ_COUNT	= 95,	 // CDCommand请求个数
		/// <summary>
		/// Sentinel chosen far above every real code so it can't collide with one.
		/// </summary>
		CDS_INVALID	= 0x0FFFFFFF

	}

	/// <summary>
	/// Says how a cooldown value is read: remaining time, remaining uses, a gap in seconds, or a
	/// cap.
	/// </summary>
	public enum CooldownType
	{
		CDT_COUNTDOWN	= 0,	 // 倒计时
		CDT_REMAIN	= 1,	 // 剩余次数
		CDT_INTERVAL	= 2,	 // 间隔, 单位时间(秒)
		CDT_MAX_LIMIT	= 3,	 // 最大上限
	}
	
}
