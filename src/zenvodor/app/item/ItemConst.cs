/*
 * Declares the item system's codes: size limits, item actions and flags, storage groups, main and
 * sub types, the kind of change an item update carries, race-car and inventory result codes, use
 * targets and effects, list sort filters, reward kinds and slot sizes. Most are byte-backed, so
 * each value fits in one byte; Base, ItemFlags and Size are unsigned ints.
 */
namespace zenvodor.app.item
{
	/// <summary>
	/// Another enum named Base exists in zenvodor.app.girl; importing both namespaces needs a
	/// qualified name here.
	/// </summary>
	public enum Base : uint
	{
		INVALID_ITEM_TYPE_ID = 0,
		MAX_BASEITEM_TYPE_REQUIREMENT_AMOUNT = 6,
		MAX_EXPENDABLEITEM_TYPE_EFFECT_AMOUNT = 4,
	}


	public enum ItemAction : byte
	{
		ITEM_ACTION_UNINITED = 0,  // 未初始化
		ITEM_ACTION_CREATE = 1,    // 获取得
		ITEM_ACTION_EQUIP = 2,     // 装备
		ITEM_ACTION_UNEQUIP = 3,   // 脱下装备
		ITEM_PART_LEVELUP = 4,     // 部件强化
		ITEM_MAIN_THING_LEVELUP = 5, // 主要部件强化
		ITEM_PART_STEP_LEVELUP = 6,  // 品阶强化
		ITEM_ACTION_USE = 7,       // 使用消耗品
		ITEM_ACTION_DISCARD = 8,   // 丢弃
		ITEM_ACTION_SELL = 9,		// 出售道具
		ITEM_ACTION_COMPOSE = 10,   // 合成道具
	}

	public enum ItemFlags : uint			   // see: http://www.wowwiki.com/ItemBonuses#item_type
	{
		/// <summary>
		/// Members are separate bits, so they combine with |: CANTSELL | CANTDESTROY = 3 carries
		/// both restrictions and 0 carries none. Without a [Flags] attribute, ToString on 3 prints
		/// the number rather than both names.
		/// </summary>
		ITEM_FLAG_NONE = 0,
		ITEM_FLAG_CANTSELL = 1,
		ITEM_FLAG_CANTDESTROY = 2
	}

	public enum ItemGroupID : byte
	{
		ITEM_STORAGE_TYPE_ANY = 0,  //任意
		ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE = 1, //仓库背包
		ITEM_STORAGE_TYPE_INVENTORY_PARTS = 2,	   //配件装备背包
		ITEM_STORAGE_TYPE_INVENTORY_MASTER = 3,	   //主件装备背包
		/// <summary>
		/// Equals the number of real groups, 0 to 3.
		/// </summary>
		ITEM_GROUP_MAX_TYPE = 4,

	}

	/// <summary>
	/// ITEM_MAIN_TYPE_MAX_COUNT, 3, is the count of the values 0 to 2.
	/// </summary>
	public enum ItemMainType : byte
	{
		ITEM_MAIN_TYPE_INVALID = 0,
		ITEM_MAIN_TYPE_EXPENDABLE = 1,		// 消耗品
		ITEM_MAIN_TYPE_PARTS = 2,			// 配件
		// 可装的跑车部件  全局唯一
		ITEM_MAIN_TYPE_MAX_COUNT = 3,		// 最大
	}

	public enum ItemOperationType : byte
	{
		ITEM_OPERATION_TYPE_ADD_ITEM = 0,		// 物品新生成
		ITEM_OPERATION_TYPE_AMOUNT_UPDATE = 1,	//物品更新数量
		ITEM_OPERATION_TYPE_POSITION_CHANGE = 2,	// 物品移动Update	
		ITEM_OPERATION_TYPE_DATA_CHANGE = 3		//数据变更 Update
	}

	/// <summary>
	/// The numbers 1 to 5 are reused by three name families (misc material, parts, main thing), so
	/// a value in that range names a different sub type depending on which family the caller means,
	/// and Enum.ToString on it may return any of its names. From 6 on every value is unique,
	/// running without gaps to 27.
	/// </summary>
	public enum ItemSubType : byte
	{
		ITEM_SUB_TYPE_INVALID = 0,

		ITEM_SUB_TYPE_MISC_MATERIAL_TURBINE = 1,
		ITEM_SUB_TYPE_MISC_MATERIAL_GEARBOX = 2,
		ITEM_SUB_TYPE_MISC_MATERIAL_CARBONFIBRE = 3,
		ITEM_SUB_TYPE_MISC_MATERIAL_STABILIZER = 4,
		ITEM_SUB_TYPE_MISC_MATERIAL_NITROGEN = 5,

		// 材料	
		ITEM_SUB_TYPE_PARTS_TURBINE = 1, // 涡轮
		ITEM_SUB_TYPE_PARTS_GEARBOX = 2,	// 变速箱
		ITEM_SUB_TYPE_PARTS_CARBONFIBRE = 3, // 碳纤维套件
		ITEM_SUB_TYPE_PARTS_STABILIZER = 4,  // 定风尾翼
		ITEM_SUB_TYPE_PARTS_NITROGEN = 5,	// 氮气装置

		ITEM_SUB_TYPE_MAIN_THING_ENGINE = 1,
		ITEM_SUB_TYPE_MAIN_THING_GEARBOX = 2,
		ITEM_SUB_TYPE_MAIN_THING_FRAME = 3,
		ITEM_SUB_TYPE_MAIN_THING_CHASSIS = 4,
		ITEM_SUB_TYPE_MAIN_THING_NITROGEN = 5,

		// 材料	装备碎片合成主体用
		ITEM_SUB_TYPE_MATERIAL_TURBINE = 6,	// 装备碎片-涡轮配件
		ITEM_SUB_TYPE_MATERIAL_GEARBOX = 7,	// 装备碎片-变速箱
		ITEM_SUB_TYPE_MATERIAL_CARBONFIBRE = 8,	// 装备碎片-碳纤维
		ITEM_SUB_TYPE_MATERIAL_STABILIZER = 9,	// 装备碎片-定风翼
		ITEM_SUB_TYPE_MATERIAL_NITROGEN = 10,// 装备碎片-氮气瓶

		// 任务道具
		ITEM_SUB_TYPE_MISC_KEY = 11,					// 钥匙

		// 功能类道具
		ITEM_SUB_TYPE_CHEST = 12,					// 宝箱
		ITEM_SUB_TYPE_MISSILE = 13,						// 导弹
		ITEM_SUB_TYPE_REPAIR = 14,						// 维修包
		ITEM_SUB_TYPE_HORN = 15,						// 牛角号

		// 消耗类道具
		ITEM_SUB_TYPE_ENGINE_EXP_MATERIAL = 16,			// 引擎经验材料（涡轮强化石）
		ITEM_SUB_TYPE_GEARBOX_EXP_MATERIAL = 17,		// 变速箱经验材料（变速箱强化石）
		ITEM_SUB_TYPE_FRAME_EXP_MATERIAL = 18,			// 车身经验材料（碳纤维强化石）
		ITEM_SUB_TYPE_CHASSIS_EXP_MATERIAL = 19,		// 底盘经验材料（尾翼强化石）
		ITEM_SUB_TYPE_NITROGEN_EXP_MATERIAL = 20,		// 氮气箱经验材料（氮气瓶强化石）
		ITEM_SUB_TYPE_ROSE = 21,						// 花

		// 消耗性道具（使用后汽车直接获得经验）
		ITEM_SUB_TYPE_CAR_TEAM_COUPON = 22,				// 道具卷

		ITEM_SUB_TYPE_NITROGEN_EXP_ALL = 23,			// 氮气+经验
		ITEM_SUB_TYPE_REFIT_BUFF_COUPON = 24,			// buff抵用券
		ITEM_SUB_TYPE_LEAGUE_TICKET = 25,
		ITEM_SUB_TYPE_LEAGUE_TICKET_STUB = 26,
		// 车队称号，改色
		ITEM_SUB_TYPE_CAR_SUIT_PAINT = 27  //车队涂装
	};

	public enum PartActionTypeLevelUpType : byte
	{
		PART_ACTION_TYPE_LEVELUP_EXP = 0,
		PART_ACTION_TYPE_LEVELUP_STEP = 1,
	}

	/// <summary>
	/// Unlike the byte enums around it, this one uses the default int backing; its values run
	/// without gaps from 0 to 26.
	/// </summary>
	public enum ERaceCarOptResult
	{
		ERaceCar_Opt_Fail = 0,			//操作失败
		ERaceCar_Opt_Succed = 1,		//操作成功
		ERaceCar_Opt_Not_Exist_ID = 2, //不存在RaceCarID
		ERaceCar_Opt_Add_Fail_Exist_TemplateID = 3, //已经存在TemplateID物品
		ERaceCar_Opt_Module_Part_ID_Error = 4,	   //主件id不对，图纸传的是部件
		ERaceCar_Opt_Item_Group_Id_Error = 5,   //group id不对
		ERaceCar_Opt_Not_Is_Module_Type = 6,	// 改变主件，但不是模块
		ERaceCar_Opt_Not_Is_Part_Type = 7,		// 不是部件类型
		ERaceCar_Opt_Module_Slot_Index_Error = 8,
		ERaceCar_Opt_Part_Slot_Index_Error = 9, //不是合法的部件槽
		ERaceCar_Opt_Not_Equip_This_Part = 10,  //不是穿戴的部件
		ERaceCar_Opt_Req_Param_Error = 11,      //请求参数不对
		ERaceCar_Opt_Money_Not_Enough_Error = 12, //钱不足
		//! client-only results with no server code above; values (13 to 26) are guesses
		NO_USER_INFO = 13,
		NO_UNIT_INFO = 14,
		JOIN_ACTIVITY = 15,
		RACING = 16,
		em_race_car_opt_fail_busy = 17,
		em_race_car_opt_fail_resolve = 18,
		em_race_car_opt_fail_lv = 19,
		em_race_car_opt_fail_star = 20,
		em_race_car_opt_fail_type = 21,
		em_race_car_opt_fail_num = 22,
		em_race_car_opt_not_reach_power = 23,
		em_race_car_opt_add_used_num = 24,
		em_race_car_opt_add_action = 25,
		em_race_car_opt_not_support = 26,
	}

	public enum InventoryError : byte
	{
		/// <summary>
		/// Only NULL has an explicit value and the others count up from it, so DEST_ERROR is 2,
		/// NOT_ENOUGH_MONEY is 6 and ITEM_TYPE_INVALID is 11; inserting a member shifts every later
		/// code.
		/// </summary>
		INVENTORY_ERROR_NULL = 0,
		INVENTORY_ERROR_TYPE_NOT_FIND_DP_ERROR,			// 找不到数据集
		INVENTORY_ERROR_DEST_ERROR,					// 目标位置错误
		INVENTORY_ERROR_GROUP,						// 组内相应的同类物品错误等
		INVENTORY_ERROR_NOT_ENOUGH_FREESLOT,			// 没有空位置了
		INVENTORY_ERROR_INTERNALERR,					// 内部错误
		INVENTORY_ERROR_NOT_ENOUGH_MONEY,			// 没有足够的钱
		INVENTORY_ERROR_BAD_ARGUMENT,				// BAD
		INVENTORY_ERROR_CANT_USE,					// 不可用
		INVENTORY_NOT_ENOUGH_ITEM,					// 物品数量不足
		INVENTORY_ERROR_NOT_ALLOW_LEVEL,             //未达到开启等级
		INVENTORY_ERROR_ITEM_TYPE_INVALID,					// 物品无效

	}


	public enum UseDstObjectType : byte
	{
		USE_DST_OBJECT_TYPE_INVALID = 0,
		USE_DST_OBJECT_TYPE_CHARACTER = 1,
		USE_DST_OBJECT_TYPE_ITEM = 2,
		USE_DST_OBJECT_TYPE_CAR = 3,
	}

	public enum UseEffectType : byte
	{
		USE_ITEM_EFFECT_INVALID = 0,
		USE_ITEM_EFFECT_SPECIFY_ITEM = 1,
		USE_ITEM_EFFECT_SPECIFY_CAR = 2,
		USE_ITEM_EFFECT_INTEGRAL = 3,
		USE_ITEM_EFFECT_COPPER = 4,
		USE_ITEM_EFFECT_GOLD = 5,
		USE_ITEM_EFFECT_GIRL = 6,
		USE_ITEM_EFFECT_CHESK = 7,
		USE_ITEM_EFFECT_EXP = 8,
		USE_ITEM_EFFECT_CUP = 9,
		USE_ITEM_EFFECT_HONOUR = 10,
		USE_ITEM_EFFECT_GROUP_FUND = 11,
		USE_ITEM_EFFECT_VIP = 12,
		USE_ARREARS_GOLD = 13,
		USE_ITEM_EFFECT_REFIT_BUFF_REBATE = 14,
		USE_ITEM_EFFECT_LEAGUE_TICKET = 15,
		USE_ITEM_EFFECT_LEAGUE_TICKET_STUB = 16,
		USE_ITEM_EFFECT_CAR_SUIT_PAINT = 17,//车队涂装
		USE_ITEM_EFFECT_RUNE = 18,//增加赛车属性
		/// <summary>
		/// One past the last effect, 18, so it equals the count of values 0 to 18.
		/// </summary>
		USE_MISC_EFFECT_MAX_TYPE = 19,
	}

	public enum SortType : int
	{
		SORT_ALL = 0,
		SORT_MATERIAL = 1, //材料
		SORT_DRAWING = 2, //图纸
		SORT_KEY = 3, //钥匙
		SORT_CHEST = 4, //宝箱
		SORT_PARTS = 5, //零件
		SORT_RACING_ITEM = 6, //跑车道具
	}

	/// <summary>
	/// Its numbering differs from UseEffectType, where the car is 2 and the girl 6, so a direct
	/// cast between the two changes the meaning.
	/// </summary>
	public enum ConfigRewardType : int
	{
		NULL = 0,
		COIN = 1, //金币
		ITEM = 2,
		CAR = 3,
		GIRL = 4,
	}

	public enum Size : uint
	{
		/// <summary>
		/// All three sizes are 100 but are separate members, so changing one leaves the others as
		/// they are.
		/// </summary>
		WAREHOUSE_BAG_SLOT_SIZE = 100,
		WAREHOUSE_BEG_SLOG_BEGIN_SIZE = 100,
		CHARACTER_ITEM_SLOT_TOTALSIZE = 100
	}

}
