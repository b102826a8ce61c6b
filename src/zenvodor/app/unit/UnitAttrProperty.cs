namespace zenvodor.app.unit
{

    /// <summary>
    /// Int-backed, so codes above 255 such as 999 fit.
    /// </summary>
    public enum UnitModType
{
	//角色性别	
	UMT_char_type	 					= 0,			
	//输出的角色等级			
	UMT_level				= 1,				
	//角色标志	
	UMT_flags					= 2,					
	//角色金币	
	UMT_gold					= 3,					
	//角色铜币	
	UMT_copper 					= 4,						
	//最大铜币数	
	UMT_max_copper				= 5,					
	//角色称号	
	UMT_title 					= 6,						
	//角色体力	
	UMT_physical					= 7,					
	//最大称号	
	UMT_title_max			= 8, 				
	//VIP等级	
	UMT_vip_level				= 9,						
	//车队标识	
	UMT_car_team_idx 					= 10,					
	//体力消耗标志	
	UMT_consume_flags 					= 11,					
	//上次更新的体力时间	
	UMT_last_update_physical_time		= 12,		
	//上次日常重置时间	
	UMT_last_daily_reset_time			= 13,		
	//上次周常重置时间	
	UMT_last_weekly_reset_time			= 14,		
	//角色奖杯	
	UMT_cup 					= 15,						
	//当前比赛车辆	
	UMT_curr_race_car_idx					=  16,				
	//缎带大奖次数
	UMT_car_master_times							=  17,				
	//总星数
	UMT_total_star							=  18,				
	//!! VIP永久性奖励标志
	UMT_vip_forever_reward_flag				=  19,				
	//!总共购买钻石数量
	UMT_total_buy_diamond 					= 20,						
	UMT_physical_auto_recover_count			= 21,				//体力自动恢复间隔
	UMT_be_present_energy_count 			= 22,						//被赠送能量总数量
	UMT_be_present_energy_resettime 		= 23,						//被赠送能量重置时间
	//記錄角色總在线天數
	UMT_online_record_day							=  24,				//记录在线天数
	//! 记录角色最后一次进入游戏的天數（香港時間）
	UMT_last_enter_day_count				=  25,				
	//免费开启铜钱箱
	UMT_treasure_box_free_count				=  26,				
	//VIP天數查詢標誌
	UMT_vip_verify_day						=  27,				
	//假期天數查询標誌
	UMT_vacation_verify_day					=  28,
	//!軍心值
	UMT_morale 							= 29,						
	//玩家角色IDX
	UMT_char_idx	 				= 30,					
	//玩家USERIDX
	UMT_user_idx	 				= 31,					
	//!! 反应技巧等级
	UMT_reaction_level				=  32,
	//!! 操控技巧等级
	UMT_control_level 				=  33,
	//!! 漂移技巧等级(弯道技巧)
	UMT_drift_level 				=  34,
	//!! 喷射技巧等级
	UMT_injection_two_level  		=  35,
	//!! 狂喷技巧等级
	UMT_injection_ultimate_level 	=  36,
	//!! 当前完成多少步
	UMT_treasure_step_count    		=  37,
	//!! 当前可以翻牌次数
	UMT_treasure_play_count    		=  38,
	//!! 当前可以免费翻牌次数
	UMT_treasure_free_count		    =  39,
	//!体力的购买次数等级字段
	UMT_buy_physical_count			=  40,		
	//!! 断线重连离线时间
	UMT_instance_backup_duration 	= 41,
	//!! 断线重连BACKID
	UMT_instance_backup_id		    =  42,
	//赠送掩码次数（送出时间）
	UMT_cost_gift_count	=  43,			
	//積分
	UMT_pvp_score					=  44,
	//总场数
	UMT_pvp_total_times				=  45,
	//胜利场数
	UMT_pvp_win_times				=  46,
	//车队成员IDX
	UMT_car_team_member_idx 				= 47,
	//角色姓名
	UMT_char_name					=  48,
	//闯劲总積分
	UMT_classical_total_score		 		= 49,
	//!! 断线重连历史完成时间
	UMT_player_instance_duration 	= 50,
	//! 玩家最后一次在线時光
	UMT_last_online_time			= 	51,		
	//! 玩家最后一次记录的在线时光
	UMT_last_online_time_record		=  52,			
	//总共购买钻石次数
	UMT_total_buy_diamond_times	=  53,			
	//!生涯模式未开发场数
	UMT_carrer_open_idx	 	= 54,			
	//!新手奖励次数
	UMT_new_hand_award_step	=  55,			
	//!聊天奖励标识
	UMT_chater_reward_flag	=  56,			
	//!荣誉值
	UMT_honor	 	= 57,			
	//!城市编号
	UMT_city_idx		 	= 58,			
	//!头像编号
	UMT_avatar_idx		 	= 59,			
	/// <summary>
	/// Implicit from here: this is 60, and adding or removing a member before
	/// UMT_item_equip_up_buff_time shifts every code after it.
	/// </summary>
	UMT_vip_card_level,//月卡等级
	UMT_vip_card_end_time,//月卡到期时间
	UMT_vip_card_has_reward,//月卡每日领取标志
	UMT_noble_gift_level,//贵族礼包等级
	UMT_create_time,//创建时间（毫秒格式）

	UMT_lottery_free_count,	//!!免费抽奖次数
	UMT_lottery_op_time,	//!! 抽奖操作时间
	UMT_lottery_copper_count,//!! 一共几个铜币的库存（根据玩家的VIP等级决定）
	UMT_active_sum, //当前活跃度总和
	UMT_active_award_flag, //!领取活跃度奖励记录
	UMT_treasure_honour_count,//!! 当前可以免费翻牌次数
	UMT_qudao_id,//渠道id
	UMT_code_key_flag,//! 激活码领取标志
	UMT_pvp_first_win_time,//每日首胜玩家<UMT_char_name>
	UMT_group_idx,	//!! 军团的IDX
	UMT_has_exchange_classical_integral,	//! 经典已经兑换积分
	UMT_group_gift_flag,	//! 军团礼物标志（玩家没有军团可领取的情况下）
	UMT_gold_crown,		//!  胜利的冠军奖杯；
	UMT_silver_crown,	//!  失败的亚军奖杯；
	UMT_copper_crown,	//!  失败的季军奖杯；
	UMT_sign_name,			//!! 玩家个性签名
	UMT_group_op_time,		//!! 军团操作时间（创建/加入/退出军团系列）
	UMT_car_team_reward_flag,	//!车队排行奖励领取情况
	UMT_pvp_win_streak_times,	//!闯劲赛连胜场数
	UMT_lanbetec_today_distance, //! 今天里程
	UMT_lanbetec_today_time, //! 今天玩的时间
	UMT_lanbetec_last_week_distance, //! 上周结算前的里程
	UMT_lanbetec_today_period,		//! 期数（特殊，一到星期日就加1）
	UMT_lanbetec_last_week_period,  //!  上周的期数
	UMT_car_team_chall_cd,		//!! 挑战赛的CD完成时间
	UMT_car_team_chall_fight_times,	//!!我的战队内参加比赛后剩余次数
	UMT_pvp_win_streak_award_times,	//!闯劲赛连胜奖励领取记录
	UMT_vip_activity_forever_flag,			// VIP活动领取记录-永久
	UMT_gold_fight_cd,	//!! 金币赛CD完成时间

	UMT_material_fight_cd,	//!! 材料赛CD完成时间
	UMT_vip_activity_daily_flag,			// VIP活动领取记录-每日

	/// <summary>
	/// Restarts numbering at 99 and leaves 96 to 98 unused; the implicit run above ends at 95, so
	/// it can gain at most three members before it collides with this value.
	/// </summary>
	UMT_item_equip_up_buff_time=99,
	/// <summary>
	/// Implicit again: 100, rising by one up to UMT_world_max_grade at 116.
	/// </summary>
	UMT_invest,	//! 投资领奖情况
	UMT_driver_level,	//! 车手等级

	UMT_league_left_join_times,	//!联赛剩余参赛次数
	UMT_league_ticket_flag,	//!联赛奖章领取标记
	UMT_world_comp_join_times,	//!世界赛剩余参赛次数
	UMT_world_grade,	//!世界赛当前段位
	UMT_world_integral,	//!世界赛当前积分
	UMT_classify_times,	//!世界赛入围赛剩余次数
	UMT_grade_award_flag,	//!世界赛段位奖励领取标记
	UMT_lottery_period,	//! 幸运抽奖期数
	UMT_lottery_gold_count,	//! 当前期数还有多少个铅笔
	UMT_src_world_integral,	//!上一场的原始积分
	UMT_selected_honor_type,	//! 玩家自选的荣誉类型

	UMT_world_period,	//!自由赛当前所在期数
	UMT_group_rec_funds_flag, //! 军团领取奖励标记
	UMT_group_consume_funds_count,	//! 玩家贡献的军团资金
	UMT_world_max_grade,	//！世界赛当前段位

	/// <summary>
	/// Implicitly 117, one above the last attribute.
	/// </summary>
	UMT_CHARACTER_MAX_COUNT,

	/// <summary>
	/// Implicitly 118.
	/// </summary>
	UMT_UNIT_MAX_COUNT,

	/// <summary>
	/// Fixed at 999, outside the implicit run.
	/// </summary>
	UMT_CLIENT_MONEY				= 999,

	/// <summary>
	/// The implicit run ends at 118; if it grows to 255, it collides with this value.
	/// </summary>
	UMT_INVALID = 255
	};

	//!! 计算属性的时候用到，主要是因为GENES 计算属性的时候需要除数，不能除于0
	enum Base : uint
	{
		MAX_DRIVE_LEVEL_PARAM_COUNT = 2,
	};
}
