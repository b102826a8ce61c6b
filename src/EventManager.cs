/// <summary>
/// Defines numeric event identifiers, grouped by feature into classes whose public uint fields each
/// carry one ID, plus classes of string identifiers for UI buttons. GameEvent builds one instance
/// of each event class into static fields, so callers read an ID as
/// GameEvent.FightingEvent.EVENT_FIGHT_GAME_START rather than creating their own. Most event
/// classes keep their values under one leading hex byte, for example 0x06 for EventScene and 0x04
/// for EventData. The button classes hold strings built from a panel prefix, an underscore and a
/// name. GameEvent does not reference the button classes, so reading one of their strings takes an
/// instance.
/// </summary>
public class EventFighting
{
    /// <summary>
    /// Match lifecycle IDs sit at 0x03000000 to 0x0300000D, but numeric order does not follow the
    /// order of play: READY is 0x0300000D and PRE_START is 0x0300000A, both above START at
    /// 0x03000000. A listener therefore cannot compare IDs to infer which phase comes first.
    /// </summary>
    public uint EVENT_FIGHT_GAME_READY = 0x0300000D;
    public uint EVENT_FIGHT_GAME_START = 0x03000000;
    public uint EVENT_FIGHT_GAME_PRE_START = 0x0300000A;
    public uint EVENT_FIGHT_GAME_BEGIN = 0x03000001;
    public uint EVENT_FIGHT_GAME_STOP = 0x30000002;
    public uint EVENT_FIGHT_GAME_PRE_CONTINUE = 0x03000003;
    public uint EVENT_FIGHT_GAME_STOP_PRE_CONTINUE = 0x0300000C;
    public uint EVENT_FIGHT_GAME_CONTINUE = 0x03000004;
    public uint EVENT_FIGHT_GAME_OVER = 0x03000005;
    public uint EVENT_FIGHT_GAME_PRE_END = 0x03000006;
    public uint EVENT_FIGHT_GAME_END = 0x03000007;
    public uint EVENT_FIGHT_GAME_LOSE = 0x03000008;
    public uint EVENT_FIGHT_GAME_WIN = 0x03000009;
    /// <summary>
    /// These two use the 0x031000xx block rather than 0x030000xx, so they stay apart from the
    /// lifecycle values above even though they also stop and continue play.
    /// </summary>
    public uint EVENT_FIGHT_GREENHAND_STOP = 0x03100000;
    public uint EVENT_FIGHT_GREENHAND_CONTINUE = 0x03100002;

    /// <summary>
    /// Main character IDs run 0x03000052, 0x53, 0x54 and 0x56; no field here uses 0x03000055.
    /// </summary>
    public uint EVENT_FIGHT_INIT_MAINCHARACTER = 0x03000052;
    public uint EVENT_FIGHT_SWITCH_MAINACHARACTER = 0x03000053;
    public uint EVENT_FIGHT_STOP_MAINCHARACTER = 0x03000054;
    public uint EVENT_FIGHT_RESUME_MAINCHARACTER = 0x03000056;

    public uint EVENT_FIGHT_HIDE_LEVEL = 0x03000010;
    public uint EVENT_FIGHT_SHOW_LEVEL = 0x03000011;
    /// <summary>
    /// Literals are hexadecimal, so TRY_INIT at 0x03000019 and INIT at 0x03000020 are 7 apart, not
    /// 1; no field here uses 0x0300001A through 0x0300001F. Read values as hex before picking a new
    /// one in this block.
    /// </summary>
    public uint EVENT_FIGHT_TRY_INIT_LEVEL = 0x03000019;
    public uint EVENT_FIGHT_INIT_LEVEL = 0x03000020;
    public uint EVENT_FIGHT_INIT_LEVEL_FINISH = 0x03000021;
    public uint EVENT_FIGHT_INIT_LEVEL_START = 0x03000022;
    public uint EVENT_FIGHT_REINIT_LEVEL = 0x03000023;
    public uint EVENT_FIGHT_START_SHOW_PROPS = 0x03000024;

    /// <summary>
    /// NPC IDs take 0x03000030 and 0x03000031, between the level block ending at 0x03000024 and the
    /// enemy block starting at 0x03000042.
    /// </summary>
    public uint EVENT_FIGHT_INIT_NPC = 0x03000030;
    public uint EVENT_FIGHT_HIDE_NPC = 0x03000031;

    /// <summary>
    /// Each init ID is followed directly by its finish ID, so ENEMY pairs 0x42 with 0x43 and ROB
    /// pairs 0x44 with 0x45.
    /// </summary>
    public uint EVENT_FIGHT_INIT_ENEMY = 0x03000042;
    public uint EVENT_FIGHT_INIT_ENEMY_FINISH = 0x03000043;
    public uint EVENT_FIGHT_INIT_ROB = 0x03000044;
    public uint EVENT_FIGHT_INIT_ROB_FINISH = 0x03000045;

    /// <summary>
    /// The INTI spelling is part of the field names, so callers must use it exactly as written.
    /// </summary>
    public uint EVENT_FIGHT_INTI_RAIN = 0x03000047;
    public uint EVENT_FIGHT_INTI_SNOW = 0x03000048;

    /// <summary>
    /// Boss init and finish use 0x03000064 and 0x03000065, and the missile trigger below takes the
    /// next value, 0x03000066.
    /// </summary>
    public uint EVENT_FIGHT_INIT_BOSS = 0x03000064;
    public uint EVENT_FIGHT_INIT_BOSS_FINISH = 0x03000065;
    
    public uint EVENT_FIGHT_TRIGGER_ATK_MISSILE = 0x03000066;
    
    
    /// <summary>
    /// The weather toggles fill 0x03000049 and 0x03000050, directly after the snow ID at
    /// 0x03000048.
    /// </summary>
    public uint EVENT_FIGHT_ENABLE_WEATHER_EFFECT = 0x03000049;  //未使用
    public uint EVENT_FIGHT_DISABLE_WEATHER_EFFECT = 0x03000050; //未使用

    /// <summary>
    /// Dark and day use 0x03000060 and 0x03000061, leaving 0x62 and 0x63 free before the boss IDs
    /// at 0x64.
    /// </summary>
    public uint EVENT_FIGHT_INIT_DARK = 0x03000060;
    public uint EVENT_FIGHT_INIT_DAY = 0x03000061;

    /// <summary>
    /// Story start and end are 0x03002000 and 0x03002002; 0x03002001 is not used by any field here.
    /// </summary>
    public uint EVENT_FIGHT_START_STORY = 0x03002000;
    public uint EVENT_FIGHT_END_STORY = 0x03002002;

    /// <summary>
    /// The download block spans 0x03002006 to 0x0300200E but is declared out of numeric order:
    /// DOWNDLOAD_START, 0x0300200E, comes last, and no field here uses 0x0300200D.
    /// </summary>
    public uint EVENT_FIGHT_DOWNDLOAD_FINISH = 0x03002006;
    public uint EVENT_FIGHT_DOWNDLOAD_ERROR = 0x03002007;
    public uint EVENT_FIGHT_DOWNDLOAD_ONE_FILE_FINISH = 0x03002008;
    public uint EVENT_FIGHT_DOWNDLOAD_ONE_FILE_PROGRESS = 0x03002009;
    public uint EVENT_FIGHT_DOWNDLOAD_ONE_FILE_START = 0x0300200A;
    public uint EVENT_FIGHT_DOWNDLOAD_ONE_FILE_Cancel = 0x0300200B;
    /// <summary>
    /// This portal ID falls inside the download range at 0x0300200C, between the cancel ID at
    /// 0x0300200B and the start ID at 0x0300200E.
    /// </summary>
    public uint EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL = 0x0300200C;
    public uint EVENT_FIGHT_DOWNDLOAD_START = 0x0300200E;

    /// <summary>
    /// Car state IDs share the 0x030040xx prefix. Start and end pairs take adjacent values, such as
    /// drift start 0x03004006, loop 0x07 and end 0x08.
    /// </summary>
    public uint EVENT_FIGHT_CAR_COLLIDE = 0x03004000;
    public uint EVENT_FIGHT_CAR_PERFECT_COLLIDE = 0x03004001;
    public uint EVENT_FIGHT_CAR_HURT = 0x03004002;
    public uint EVENT_FIGHT_CAR_DESTROY = 0x03004004;
    public uint EVENT_FIGHT_CAR_DRIFT_START = 0x03004006;
    public uint EVENT_FIGHT_CAR_DRIFT_LOOP = 0x03004007;
    public uint EVENT_FIGHT_CAR_DRIFT_END = 0x03004008;
    public uint EVENT_FIGHT_CAR_MAXSPEED_START = 0x0300400A;
    public uint EVENT_FIGHT_CAR_MAXSPEED_END = 0x0300400B;
    public uint EVENT_FIGHT_CAR_NO2_START = 0x0300400C;
    public uint EVENT_FIGHT_CAR_NO2_END = 0x0300400D;
    public uint EVENT_FIGHT_CAR_CANT_MOVE_START = 0x03004030;
    public uint EVENT_FIGHT_CAR_CANT_MOVE_END = 0x03004031;
    public uint EVENT_FIGHT_CAR_REFRESH = 0x03004034;
    public uint EVENT_FIGHT_CAR_STOP = 0x03004035;
    public uint EVENT_FIGHT_CAR_RESUME = 0x03004036;

    /// <summary>
    /// Prop IDs move to 0x030041xx, so the car state block above and this block cannot overlap
    /// however large the state block grows below 0x03004100.
    /// </summary>
    public uint EVENT_FIGHT_CAR_ACTIVE_PROPS = 0x03004100;
    public uint EVENT_FIGHT_CAR_ARCHIVE_ITEM = 0x03004101;
    public uint EVENT_FIGHT_CAR_USE_PROPS = 0x03004102;
    /// <summary>
    /// Prop effects mostly step by 2, such as 0x03004110 for gold and 0x03004112 for hp; the speed
    /// start and end pair and the missile bomb and over pair use adjacent values.
    /// </summary>
    public uint EVENT_FIGHT_CAR_PROPS_ADD_GOLD = 0x03004110;
    public uint EVENT_FIGHT_CAR_PROPS_ADD_HP = 0x03004112;
    public uint EVENT_FIGHT_CAR_PROPS_ADD_SPEED_START = 0x03004114;
    public uint EVENT_FIGHT_CAR_PROPS_ADD_SPEED_END = 0x03004115;
    public uint EVENT_FIGHT_CAR_PROPS_ADD_NO2 = 0x03004116;
    public uint EVENT_FIGHT_CAR_PROPS_ADD_LAP = 0x03004117;
    public uint EVENT_FIGHT_CAR_PROPS_ADD_TIME = 0x03004118;
    public uint EVENT_FIGHT_CAR_PROPS_FIX = 0x0300411A;
    public uint EVENT_FIGHT_CAR_PROPS_MISSILE = 0x0300411C;
    public uint EVENT_FIGHT_CAR_MISSILE_BOMB = 0x0300411D;
    public uint EVENT_FIGHT_CAR_MISSILE_OVER = 0x0300411E;

    /// <summary>
    /// SHOW_HINT takes 0x030041FF, the last value of the 0x030041xx block, directly before the time
    /// and lap IDs that begin at 0x03004200.
    /// </summary>
    public uint EVENT_FIGHT_SHOW_HINT = 0x030041FF;
    public uint EVENT_FIGHT_CAR_TIME_OUT = 0x03004200;
    public uint EVENT_FIGHT_CAR_TIME_FEW = 0x03004201;
    public uint EVENT_FIGHT_CAR_LAP_FINISH = 0x03004202;
    public uint EVENT_FIGHT_CAR_LAP_CHANGE = 0x03004203;
    public uint EVENT_FIGHT_CAR_RANK_CHANGE = 0x03004205;    //未使用

    /// <summary>
    /// Buy-time results, child count, camera visibility and player angle all share the 0x030043xx
    /// block, numbered 0x00 to 0x04 in declaration order.
    /// </summary>
    public uint EVENT_FIGHT_BUY_TIME_SUCCESS = 0x03004300;
    public uint EVENT_FIGHT_BUY_TIME_FAILED = 0x03004301;

    public uint EVENT_FIGHT_CHILDCOUNT_CHANGE = 0x03004302;

    public uint EVENT_FIGHT_CAMERA_VISIBLE = 0x03004303;

    public uint EVENT_FIGHT_CAR_PLAYER_ANGLE_CHANGER = 0x03004304;	


    /// <summary>
    /// This lottery ID uses 0x03005000, so it belongs to the fight range even though its name has
    /// no FIGHT part.
    /// </summary>
    public uint EVENT_KEEP_ON_LOTTERY = 0x03005000;

	/// <summary>
	/// Change user, the two result slide-out IDs and clear scene take 0x03006005 through 0x03006008
	/// in declaration order.
	/// </summary>
	public uint EVENT_FIGHT_CHANGE_USER = 0x03006005;
    public uint EVENT_FIGHT_UIRESULT_RIGHT_SLIDE_OUTED = 0x03006006;
    public uint EVENT_FIGHT_UIRESULT_RELAY0ST_RIGHT_SLIDE_OUTED = 0x03006007;
    public uint EVENT_FIGHT_CLEAR_SCENE = 0x03006008;

    /// <summary>
    /// Throttle enable and disable use 0x03007005 and 0x03007006, followed by the phase offset at
    /// 0x03007007 and the five-star result at 0x03007008.
    /// </summary>
    public uint EVENT_FIGHT_ENABLE_THROTTLE = 0x03007005;
    public uint EVENT_FIGHT_DISABLE_THROTTLE = 0x03007006;


    public uint EVENT_FIGHT_PHASE_OFFSET = 0x03007007;				//允许限时相位关联的事件偏移

    public uint EVENT_FIGHT_UIRESULT_5STAR_ACHIEVE = 0x03007008;
    /// <summary>
    /// The PVP lose-time hint takes 0x03008000, directly below the portal login sequence that runs
    /// from 0x03008001 to 0x03008007 in the order its names describe.
    /// </summary>
    public uint EVENT_FIGHT_HINT_PVP_LOSE_TIME = 0x03008000;

    // portal 登陆事件
    public uint EVENT_FIGHT_BEFOR_SDK_LOGIN = 0x03008001;
    public uint EVENT_FIGHT_FAIL_SDK_LOGIN = 0x03008002;
    public uint EVENT_FIGHT_SUCCESS_SDK_LOGIN = 0x03008003;
    public uint EVENT_FIGHT_BEFORE_CREATE_CHAR = 0x03008004; // 发type=2的登录协议之前
    public uint EVENT_FIGHT_SUCCESS_CREATE_CHAR = 0x03008005; // 确定createchardone返回，onSelectServer返回成功
    public uint EVENT_FIGHT_SUCCESS_ENTER_GAME_SCENE = 0x03008006;
    public uint EVENT_FIGHT_SUCCESS_LOAD = 0x03008007;

    // tip：此处的id数值上需要保证唯一，不能和上面的重复
    public uint EVENT_FIGHT_INIT_BOSS_ATTACK_POS = 0x03009000;
    
	/// <summary>
	/// Each of these opens its own 0x0300?000 block: A000 for the overtake nitro and B000 for the
	/// boss missile.
	/// </summary>
	public uint EVENT_FIGHT_ADD_OVERTAKED_NO2 = 0x0300A000;
	public uint EVENT_FIGHT_BOSS_ATK_MISSILE = 0x0300B000;

    /// <summary>
    /// The B block steps by 0x100 for skills, control and the star and tutorial finish IDs, with
    /// 0x0300B201 and 0x0300B301 placed one above their neighbours.
    /// </summary>
    public uint EVENT_FIGHT_ACTIVE_SKILL = 0x0300B100;      //显示技能
    public uint EVENT_FIGHT_INACTIVE_SKILL = 0x0300B200;    //隐藏技能
    public uint EVENT_FIGHT_PORTAL_FORBID_USER_LOGIN = 0x0300B201;
    public uint EVENT_FIGHT_SWITCH_CONTROL = 0x0300B300;
    public uint EVENT_FIGHT_ENABLE_ARROW = 0x0300B301;

    public uint EVENT_FIGHT_FINISH_ALL_STAR = 0x0300B400;// 达成所有星星
    public uint EVENT_FIGHT_FINISH_GREENHAND = 0x0300B500;// 完成新手指导
    /// <summary>
    /// Logout takes 0x0300B600, the last value in the 0x0300Bx00 steps before the C block.
    /// </summary>
    public uint EVENT_FIGHT_TOTAL_LOGOUT = 0x0300B600;

    public uint EVENT_FIGHT_GRIL_REMIND = 0x0300C000;					// 提示角标逻辑

	
    /// <summary>
    /// Being overtaken uses 0x0300D000, its own block, separate from EVENT_FIGHT_ADD_OVERTAKED_NO2
    /// at 0x0300A000.
    /// </summary>
    public uint EVENT_FIGHT_MAINCHARACTER_OVERTAKED = 0x0300D000;

    /// <summary>
    /// The E block is declared out of numeric order: 0x0300E005 and 0x0300E006 come before
    /// 0x0300E002 and 0x0300E003, and 0x0300E004 is unused, so scan the whole block when choosing a
    /// new value.
    /// </summary>
    public uint EVENT_FIGHT_LOSE_HP = 0x0300E000;
    public uint EVENT_FIGHT_ENABLE_MAINUISCENE_AUTO_ROTATE = 0x0300E001;
    public uint EVENT_FIGHT_CHALLENGE_MASTER_FAILED = 0x0300E005;     //车神场失败. 
    public uint EVENT_FIGHT_CHALLENGE_TEAM_FAILED = 0x0300E006;     //车队场失败.
    /// <summary>
    /// The gate IP request and reply are adjacent values, 0x0300E002 and 0x0300E003.
    /// </summary>
    public uint EVENT_FIGHT_GATE_IP_REQ = 0x0300E002;     //获取IP请求
    public uint EVENT_FIGHT_GATE_IP_REP = 0x0300E003;     //获取IP返回
    // 停止掉时
    public uint EVENT_FIGHT_HINT_STOP_LOSE_TIME = 0x0300F000;




}

/// <summary>
/// Data IDs use the 0x04 prefix. The (uint) casts leave the values unchanged, because each literal
/// is a non-negative int constant that converts to uint.
/// </summary>
public class EventData
{
    public uint EVENT_DATA_FAIL_UPDATEFILE = (uint)(0x04000000);
    public uint EVENT_DATA_FAIL_SETTASKLIST = (uint)(0x04000001);
    public uint EVENT_DATA_FAIL_GETLOCALLIST = (uint)(0x04000002);
    public uint EVENT_DATA_FAIL_GETSERVERLIST = (uint)(0x04000003);
    public uint EVENT_DATA_FAIL_SETLOCALLIST = (uint)(0x04000004);

    /// <summary>
    /// Copy events run start, status, single file, finished at 0x05 to 0x08. The update events
    /// below repeat the same four steps at 0x09 to 0x0C.
    /// </summary>
    public uint EVENT_DATA_STARTCOPY = (uint)(0x04000005);
    public uint EVENT_DATA_SETCOPYSTATUS = (uint)(0x04000006);
    public uint EVENT_DATA_SUCCESSCOPYSINGLEFILE = (uint)(0x04000007);
    public uint EVENT_DATA_FINISHEDCOPY = (uint)(0x04000008);

    public uint EVENT_DATA_STARTUPDATE = (uint)(0x04000009);
    public uint EVENT_DATA_SETUPDATESTATUS = (uint)(0x0400000A);
    public uint EVENT_DATA_SUCCESSUPDATESINGLEFILE = (uint)(0x0400000B);
    public uint EVENT_DATA_FINISHEDUPDATE = (uint)(0x0400000C);

    /// <summary>
    /// The web log ID, 0x0400000D, comes directly after the update sequence ends at 0x0400000C.
    /// </summary>
    public uint EVENT_DATA_WEBLOG = (uint)(0x0400000D);

    public uint EVENT_DATA_CLEAN_BIG_AWARD_RANKING = (uint)(0x0400000E);   //清除大奖排榜
}

/// <summary>
/// Input stop and resume are the only two IDs in the 0x05 range, at 0x05000000 and 0x05000001.
/// </summary>
public class EventInput
{
    public uint EVENT_INPUT_STOP_INPUT = (uint)(0x05000000);
    public uint EVENT_INPUT_RESUME_INPUT = (uint)(0x05000001);
}

/// <summary>
/// Scene IDs use the 0x06 prefix, with switch, unloaded and loaded first at 0x06000000 to
/// 0x06000002.
/// </summary>
public class EventScene
{
    public uint EVENT_SCENE_SWITCH = (uint)(0x06000000);
    public uint EVENT_SCENE_UNLOADED = (uint)(0x06000001);
    public uint EVENT_SCENE_LOADED = (uint)(0x06000002);

    /// <summary>
    /// The small map and car node IDs continue the scene sequence at 0x06000003 and 0x06000004,
    /// before the load-check IDs.
    /// </summary>
    public uint EVENT_SCENE_SMALLMAPWORK = (uint)(0x06000003);
    public uint EVENT_SCENE_CAR_NODE_CHANGE = (uint)(0x06000004);

    public uint EVENT_SCENE_WILL_LOAD = (uint)(0x06000005);             // 将要加载场景
    public uint EVENT_SCENE_DOESNNOT_EXISTS = (uint)(0x06000006);       // 场景不存在
    public uint EVENT_SCENE_MD5_NOTMATCH = (uint)(0x06000007);          // 场景MD5不匹配
}


/// <summary>
/// Part upgrade, unpack and equip IDs use the 0x07 prefix, numbered 0x00 to 0x04 in declaration
/// order.
/// </summary>
public class EventPart
{
    public uint EVENT_UP_STAR_MAIN_UNIT = (uint)(0x07000000);
    public uint EVENT_UP_STAR_SUB_UNIT = (uint)(0x07000001);
    public uint EVENT_UP_GRADE_SUB_UNIT = (uint)(0x07000002);
    public uint EVENT_UNPACK_SUB_UNIT = (uint)(0x07000003);
    public uint EVENT_EQUIP_SUB_UNIT = (uint)(0x07000004);
}

/// <summary>
/// Tutorial IDs use uncast literals, which the compiler accepts because each is a non-negative int
/// constant that converts to uint.
/// </summary>
public class EventGreenHand
{
    public uint EVENT_GREENHAND_START_STEER	= 0x08000000	;
    public uint EVENT_GREENHAND_SHOW_FINGER	= 0x08000001	;
    public uint EVENT_GREENHAND_HIDE_FINGER	= 0x08000002	;
    public uint EVENT_GREENHAND_BRAKE_START	= 0x08000003	;
    public uint EVENT_GREENHAND_BRAKE_END		= 0x08000004	;
    public uint EVENT_GREENHAND_SHOOT_NO2		= 0x08000005	;
    /// <summary>
    /// SHOW_GREENHAND jumps to 0x0800000A after 0x08000005, so 0x08000006 to 0x08000009 are not
    /// used by any field here.
    /// </summary>
    public uint EVENT_GREENHAND_SHOW_GREENHAND = 0x0800000A	;
    public uint EVENT_GREENHAND_HIDE_GREENHAND = 0x0300000B	;
    /// <summary>
    /// Written with seven hex digits, 0x8000020 has the same value as 0x08000020, and the next
    /// three read the same way. They step by 2 up to 0x08000026.
    /// </summary>
    public uint EVENT_GREENHAND_RESUME_GREENHAND_POS = 0x8000020;
    public uint EVENT_GREENHAND_SHOW_GREENHAND_MASK = 0x8000022; //新手引导mask。通知NGUI游戏组件以全屏开启一块mask。
    public uint EVENT_GREENHAND_HIDE_GREENHAND_MASK = 0x8000024; //新手引导mask。通知NGUI游戏组件移除全屏的一块mask。
    public uint EVENT_GREENHAND_CAR_COLLIDE = 0x8000026;//新手可以撞击汽车
    
}

/// <summary>
/// Chat and voice IDs use 0x090000xx. Voice upload, download, record begin and record completed
/// follow at 0x02 to 0x05.
/// </summary>
public class EventChat
{
    public uint EVENT_INFO_UPDATE = (uint)(0x09000000);
    public uint EVENT_GUIDE_CHAT_INFO_UPDATE = (uint)(0x09000001);
    public uint EVENT_VOICE_UPLOAD_COMPLETED = (uint)(0x09000002);
    public uint EVENT_VOICE_DOWNLOAD_COMPLETED = (uint)(0x09000003);
    public uint EVENT_VOICE_RECORD_BEGIN = (uint)(0x09000004);
    public uint EVENT_VOICE_RECORD_COMPLETED = (uint)(0x09000005);
}

/// <summary>
/// Guide IDs move to 0x091000xx, so they stay separate from the chat values above while sharing the
/// 0x09 lead byte.
/// </summary>
public class EventGuide
{
    public uint EVENT_GUIDE_UPDATE = (uint)(0x09100000);
    public uint EVENT_GUIDE_OPEN_MENU_BAR = (uint)(0x09100001);
}

/// <summary>
/// Fleet IDs begin the 0x10 range, which the friend, lottery, item, girl, task and other classes
/// below also share, so a new value must avoid those sub-blocks too.
/// </summary>
public class EventFleet
{
	//rank list
	public uint EVENT_FLEET_RANK_LIST            = (uint)(0x10000000);//get rank list
    public uint EVENT_FLEET_CHAMPION_LIST        = (uint)(0x10000001);

	//相关 rank 协议回复成功后的 事件
	public uint EVENT_FLEET_RANK_DATA_UPDATE     = (uint)(0x10000002);
	/// <summary>
	/// The list, level and point updates continue at 0x10000003 to 0x10000005, directly after the
	/// rank data update at 0x10000002.
	/// </summary>
	public uint EVENT_FLEET_LIST_UPDATE          = (uint)(0x10000003);// 更新界面列表
	public uint EVENT_FLEET_LEVEL_LIST_UPDATE    = (uint)(0x10000004);// 更新等级界面
	public uint EVENT_FLEET_POINT_LIST_UPDATE    = (uint)(0x10000005);// 更新社会实力
	public uint EVENT_FLEET_FREE                 = (uint)(0x10000006);// 无使用

	public uint EVENT_FLEET_MEMBER_NUMBER_UPDATE = (uint)(0x10000007);// 成员数量更新
	public uint EVENT_FLEET_NOTICE_MEMBER_JOIN   = (uint)(0x10000008);// 广播消息加入
	public uint EVENT_FLEET_NOTICE_MEMBER_KICK   = (uint)(0x10000009);// 广播消息驱逐

	/// <summary>
	/// Values jump from 0x10000009 to 0x10000010 in hex, so no field here uses 0x1000000A through
	/// 0x1000000F.
	/// </summary>
	public uint EVENT_FLEET_CHANG_EMEMBER_POWER  = (uint)(0x10000010);// 成员权限更改m大广播，自己推送
	public uint EVENT_FLEET_MEMBER_DONATE        = (uint)(0x10000011);// 成员捐献给自己推送

	public uint EVENT_FLEET_ADD_APPLY_LIST       = (uint)(0x10000012);// 添加申请列表

	public uint EVENT_FLEET_OPERATION_ERROR      = (uint)(0x10000013);
    public uint EVENT_FLEET_DATA_UPDATE			 = (uint)(0x10000014);	//车队相关的数据改变
    public uint EVENT_FLEET_RANK_AWARD_FINISHED = (uint)(0x10000015);	// 领取排行榜奖励完毕事件

    public uint EVENT_FLEET_INFO_BACK = (uint)(0x10000016);
    public uint EVENT_FLEET_MEMBER_APPLY_LIST = (uint)(0x10000017);// 申请列表
    public uint EVENT_FLEET_CHAGE_TAG = (uint)(0x10000018);		//励精图治回复
    public uint EVENT_FLEET_SKILL_UPGRADE            = (uint)(0x10000019);
    /// <summary>
    /// The shop result takes 0x10000020 after the skill upgrade at 0x10000019, another hex jump
    /// that leaves 0x1000001A to 0x1000001F unused here.
    /// </summary>
    public uint EVENT_FLEET_SHOP_BUY_RESULT			 = (uint)(0x10000020);// 车队商店购买结果	
}

/// <summary>
/// Friend IDs start at 0x10000030; the uppercase 0X prefix is the same hex literal as 0x.
/// </summary>
public class EventFriend
{
    public uint EVENT_PLAYER_DETAIL_INFO = (uint)0X10000030;
    public uint EVENT_FRIEND_UPDATE = (uint)0X10000031;
    public uint EVENT_SEARCH_PLAYER_INFO = (uint)(0x10000032);
    public uint EVENT_PLAYER_UPDATE = (uint)(0x10000033);// 通知头像信息刷新
}

/// <summary>
/// Lottery IDs take 0x10000040 and 0x10000041, directly above the friend block.
/// </summary>
public class EventLottery
{
	public uint EVENT_LOTTERY_COMEBACK = (uint)0x10000040;
    public uint EVENT_LOTTERY_UPDATE_PERIOD = (uint)0x10000041;
}

/// <summary>
/// Item IDs have no EVENT_ prefix in their names; their values run 0x10000050 to 0x10000053.
/// </summary>
public class EventItem
{
	public uint UPDATE_ITEM_COUNT = (uint)0x10000050;
	public uint UPDATE_ITEM_DATA = (uint)0x10000051;
	public uint DEL_ITEM = (uint)0x10000052;
    public uint ADD_ITEM = (uint)0x10000053;
}

/// <summary>
/// Girl IDs run 0x10000060 to 0x10000062, the block just above the item IDs.
/// </summary>
public class EventGirl
{
    public uint SELECT_GIRL = (uint)0x10000060;
    public uint OPEN_NEW_GIRL = (uint)0x10000061; //通知女郎界面当奖券达到一定累积出现新的女郎时，刷新界面
    public uint GIRL_UPDATE = (uint)0x10000062;

}

/// <summary>
/// This class has a single ID at 0x10000071; 0x10000070 is not used by any field here.
/// </summary>
public class EventUserOpt
{
    public uint USER_UPDATE_DRIVE_LV = (uint)0x10000071; //驾龄
}

/// <summary>
/// Task IDs start a 0x100-sized step at 0x10000100, and activity, reward car, web view, top rank,
/// world match and rune IDs below each take the next step.
/// </summary>
public class EventTask
{
    public uint TASK_ADD = (uint)0x10000100;
	public uint TASK_DEL = (uint)0x10000101;
	public uint TASK_UPDATE = (uint)0x10000102;
    public uint TASK_DRAW_AWARD = (uint)0x10000103;
}

public class EventActivity
{
    public uint ACT_UPDATE = (uint)0x10000200;
    public uint CLOSE_ACTIVITY = (uint)0x10000201;
    public uint SHOW_ACTIVITY_CODE_REWARD = (uint)0x10000202;
}

public class EventRewardCar
{
    public uint CLOSE_REWARDCAR = (uint)0x10000300;
}

public class EventWebView
{
    public uint CLOSE_WEBVIEW = (uint)0x10000400;
}

/// <summary>
/// Top rank IDs take 0x10000500 to 0x10000502, between the web view step at 0x10000400 and the
/// world match step at 0x10000600.
/// </summary>
public class EventTop
{
    public uint EVENT_TOP_RANK_INSTANCE = (uint)(0x10000500);//get rank list
    public uint EVENT_TOP_RANK_MORALE = (uint)(0x10000501);//士气
    public uint EVENT_TOP_RANK_PVP = (uint)(0x10000502);
}

//世界联赛
public class EventWorldMatch
{
    public uint TOP_LIST = (uint)0x10000600;
}

/// <summary>
/// Rune IDs run 0x10000700 to 0x10000707 in declaration order, covering rune selection and each
/// rune operation.
/// </summary>
public class EventRune
{
    public uint EVE_SELECT_RUNE_FORM_PACK = (uint)0x10000700;
    public uint EVE_OPERATE_DEBLOCK = (uint)0x10000701;
    public uint EVE_OPERATE_FIX = (uint)0x10000702;
    public uint EVE_OPERATE_UNFIX = (uint)0x10000703;
    public uint EVE_OPERATE_ATTACH_ADD = (uint)0x10000704;
    public uint EVE_OPERATE_ATTACH_CHANGE = (uint)0x10000705;
    public uint EVE_OPERATE_ATTACH_DEL = (uint)0x10000706;
    public uint EVE_OPERATE_COMPOSE = (uint)0x10000707;
}

/// <summary>
/// Platform login, pay, share and download IDs use the 0x11 prefix, numbered 0x00 to 0x1E in
/// declaration order with no gaps.
/// </summary>
public  class EventTencent
{
    public uint Event_Tencent_REQ_LOGIN_WITH_LOCAL_INFO = (uint)0x11000000;			//腾讯本地登录请求
    public uint Event_Tencent_REQ_QQ_LOGIN = (uint)0x11000001;						//QQ登录请求
    public uint Event_Tencent_REQ_WEIXIN_LOGIN = (uint)0x11000002;					//微信登录请求
    public uint Event_Tencent_REP_LOGIN = (uint)0x11000003;							//登录回复
    public uint Event_Tencent_REQ_QUERY_ME = (uint)0x11000004;
    public uint Event_Tencent_REP_QUERY_USERINFO = (uint)0x11000005;
    public uint Event_Tencent_REQ_Logout = (uint)0x11000006;						//退出登录
    public uint Event_Tencent_REP_FRIENDS_INFO_DETAIL = (uint)0x11000007;
    public uint Event_Tencent_REQ_LoadingPortrait = (uint)0x11000008;
    public uint Event_Tencent_REQ_QUERY_USERINFO = (uint)0x11000009;
    public uint Event_Tencent_REP_LoadedPortrait = (uint)0x1100000A;
    public uint Event_Tencent_REQ_Pay = (uint)0x1100000B;
    public uint Event_Tencent_REP_Pay = (uint)0x1100000C;
    public uint Event_Tencent_SHOW_ALERT_NOTICE = (uint)0x1100000D;
    public uint Event_Tencent_SHOW_SCROLL_NOTICE = (uint)0x1100000E;
    public uint Event_Tencent_REQ_UPDATE_APK = (uint)0x1100000F;
    public uint Event_Tencent_DOWNLOAD_APP_PROGRESS_CHANGED = (uint)0x11000010;
    public uint Event_Tencent_DOWNLOAD_APP_STATE_CHANGED = (uint)0x11000011;
    public uint Event_Tencent_DOWNLOAD_YYB_PROGRESS_CHANGED = (uint)0x11000012;
    public uint Event_Tencent_DOWNLOAD_YYB_STATE_CHANGED = (uint)0x11000013;
    public uint Event_Tencent_UPDATE_CLIENT = (uint)0x11000014;						//升级游戏
    public uint Event_Tencent_INVITE_TO_FRIEND = (uint)0x11000015;					//邀请好友（微信）
    public uint Event_Tencent_INVITE_TO_ZONE = (uint)0x11000016;					//邀请空间（微信）
    public uint Event_Tencent_REP_SHARE = (uint)0x11000017;							//分享回复
    public uint Event_Tencent_SHARE_BIG_PIC_TO_FRIEND = (uint)0x11000018;			//分享大图给好友（微信）
    public uint Event_Tencent_SHARE_BIG_PIC_TO_ZONE = (uint)0x11000019;				//分享大图到空间（微信）
    public uint Event_Tencent_SHARE_SCREEN_SHOT_START = (uint)0x1100001A;			//分享界面截图开始
    public uint Event_Tencent_SHARE_SCREEN_SHOT_FINISH = (uint)0x1100001B;			//分享界面截图完成
    public uint Event_Tencent_CHANGE_QEQ_PIC_SIZE = (uint)0x1100001C;				//通知界面调整QQ大小
    public uint Event_Tencent_CHANGE_Money = (uint)0x1100001D;
    public uint Event_Tencent_Direct_Recharge = (uint)0x1100001E;						//开始直购充值
}

/// <summary>
/// Shop IDs use the 0x12 prefix starting at 0x12000001; no field here uses 0x12000000.
/// </summary>
public class EventShop
{
    public uint BUY_RMB_START = (uint)0x12000001;
    public uint BUY_RMB_END = (uint)0x12000002;
    public uint BUY_MATER_CHANGE_SHOP_TYPE = (uint)0x12000003;

    public uint CAR_SALE_CALL_BACK = (uint)0x12000004;
    public uint REFIT_SALE_CALL_BACK = (uint)0x12000005;

    public uint MYSTIC_ITEM_BUY_SUCCESS = (uint)0x12000006; //购买神秘物品成功的回调
    public uint MYSTIC_SHOP_INFO_REFRESH = (uint)0x12000007; 
}


/// <summary>
/// Gives global access to one shared instance of each event class, so every caller reads the same
/// object. The fields are not readonly, so assigning a new instance to one changes what every later
/// reader sees.
/// </summary>
public class GameEvent
{
    /// <summary>
    /// All other members are static, so an instance made with this empty constructor carries no
    /// data of its own.
    /// </summary>
    public GameEvent()
    { }

    /// <summary>
    /// With no static constructor, these initializers run in declaration order before the first
    /// static field of GameEvent is read. Each field then holds one instance that lives for the
    /// rest of the app domain.
    /// </summary>
    public static EventUI UIEvent = new EventUI();
	public static EventWeb WebEvent = new EventWeb();
    public static EventSys SysEvent = new EventSys();
    public static EventFighting FightingEvent = new EventFighting();
    public static EventData DataEvent = new EventData();
    public static EventInput InputEvent = new EventInput();
    public static EventScene SceneEvent = new EventScene();
    /// <summary>
    /// A field may share its type's name, as in EventPart EventPart, and GameEvent.EventPart then
    /// reads the field.
    /// </summary>
    public static EventPart EventPart = new EventPart();
    public static EventGreenHand GreenHandEvent = new EventGreenHand();
    public static EventChat EventChat = new EventChat();

    public static EventFleet EventFleet = new EventFleet();
    public static EventTop EventTop = new EventTop();
    public static EventFriend EventFriend = new EventFriend();
    public static EventLottery EventLottery = new EventLottery();
    public static EventItem EventItem = new EventItem();

    public static EventGuide EventGuide = new EventGuide();
    public static EventTencent EventTencent = new EventTencent();
    public static EventGirl EventGirl = new EventGirl();

    public static EventUserOpt EventUserOpt = new EventUserOpt();
    public static EventTask EventTask = new EventTask();
    public static EventActivity EventActivity = new EventActivity();
    public static EventRewardCar EventRewardCar = new EventRewardCar();
    public static EventWebView EventWebView = new EventWebView();
    public static EventShop EventShop = new EventShop();
    public static EventWorldMatch EventWorldMatch = new EventWorldMatch();
    public static EventRune EventRune = new EventRune();
}

/// <summary>
/// Button IDs are plain instance strings, formed as a panel prefix, an underscore and a button
/// name, for example "UILogin_Login".
/// </summary>
public class UILoginButtonID
{
    public string Login = "UILogin_Login";
}

public class UICreateCharacterButtonID
{
    public string Create = "UICreateCharacter_Create";
}

/// <summary>
/// Main screen button strings all start with UIMainInterface_, but the suffix does not always match
/// the field name, as with OpenTreasureButton holding "UIMainInterface_TreasureButton".
/// </summary>
public class UIMainInterfaceButtonID
{
    public string SettingButton = "UIMainInterface_SettingButton";
    public string EffortButton = "UIMainInterface_EffortButton";
    public string RankButton = "UIMainInterface_RankButton";
    public string PrevoiusCarButton = "UIMainInterface_PrevoiusCarButton";
    public string NextCarButton = "UIMainInterface_NextCarButton";
    public string TaskButton = "UIMainInterface_TaskButton";
    public string ActiveButton = "UIMainInterface_ActiveButton";
    public string OpenPackButton = "UIMainInterface_OpenPackButton";
    public string ShowFleetButton = "UIMainInterface_ShowFleetButton";
    public string FriendsButton = "UIMainInterface_FriendsButton";
    public string StartGameButton = "UIMainInterface_StartGameButton";

    public string OpenCupsInterButton = "UIMainInterface_OpenCupsInterButton";
    public string OpenShopButton = "UIMainInterface_OpenShopButton";
    public string OpenSecretShopButton = "UIMainInterface_OpenSecretShopButton";
    public string OpenTreasureButton = "UIMainInterface_TreasureButton";
    public string ShowCarDetailButton = "UIMainInterface_ShowCarDetailButton";
    public string ShowGirlButton = "UIMainInterface_ShowGirlButton";
    public string BuyCarButton = "UIMainInterface_BuyCarButton";
    public string OpenMessageButton = "UIMainInterface_OpenMessageButton";
    public string OpenMailButton = "UIMainInterface_OpenMailButton";

    public string DailyRewardRaceButton = "UIMainInterface_DailyRewardRaceButton";
    public string LeagueMatchButton = "UIMainInterface_LeagueMatchButton";

    public string ShowButton = "UIMainInterface_ShowButton";

    /// <summary>
    /// activityButton and ActivityButton differ only in case. C# treats them as separate fields,
    /// and they hold different strings: "UIMainInterface_ActivityButton" and
    /// "UIMainInterface_OpenActivityButton".
    /// </summary>
    public string missionButton = "UIMainInterface_MissionButton";
    public string activityButton = "UIMainInterface_ActivityButton";
    public string InviteButton = "UIMainInterface_InviteButton";
    public string TopRankButton = "UIMainInterface_TopRankButton";
    /// <summary>
    /// This field holds the shorter string "UIMainInterface_BaoDian" without the Button suffix, so
    /// code comparing against it must use this exact value.
    /// </summary>
    public string BaoDianButton = "UIMainInterface_BaoDian";
    public string WorthUpButton = "UIMainInterface_WorthUp";
    public string DriverButton = "UIMainInterface_DriverButton";
    public string honorBuyCarButton = "UIMainInterface_HonorBuyCarButton";
    public string CarModificationButton = "UIMainInterface_CarModificationButton";
    /// <summary>
    /// BuyCarButton_2 has its own string, "UIMainInterface_BuyCarButton_2", distinct from
    /// BuyCarButton's value.
    /// </summary>
    public string BuyCarButton_2 = "UIMainInterface_BuyCarButton_2";
    public string ChatButton = "UIMainInterface_ChatButton";
    public string ActivityButton = "UIMainInterface_OpenActivityButton";
    public string RewardCarButton = "UIMainInterface_RewardCarButton";
    public string CrazyMenRaceButton = "UIMainInterface_CrazyMenRaceButton";
    public string LanbetecChallengeRaceButton = "UIMainInterface_LanbetecChallengeRaceButton";
    public string SkillButton = "UIMainInterface_SkillButton";
}

/// <summary>
/// The three title bar buttons share the UITitle_ prefix rather than the class name.
/// </summary>
public class UITitlePanelButtonID
{
    public string OpenBuyPhysicalButton = "UITitle_BuyPhysicalButton";
    public string OpenBuyGoldButton = "UITitle_BuyGoldButton";
    public string OpenBuyDiamondButton = "UITitle_BuyDiamondButton";
}

/// <summary>
/// This class declares no fields, so an instance carries no button strings.
/// </summary>
public class UIRacingSelectionInterfaceButtonID
{


}
/// <summary>
/// Car update buttons use the UIUpdateCar_ prefix, except CloseUnitBtn, which holds
/// "UIUnitUpdateGrade_CloseBnt".
/// </summary>
public class UIUpdateCarButtonID
{
    public string OpenAccessoriesButton = "UIUpdateCar_OpenButton";
    public string TabMainUnitButton = "UIUpdateCar_MainUnitBtn";
    public string TabSubUnitButton = "UIUpdateCar_SubUnitBtn";
    public string UnitBtn = "UIUpdateCar_UnitBtn";
    public string CloseUnitBtn = "UIUnitUpdateGrade_CloseBnt";
}

public class UIUpdateCarPartButtonID
{
    public string PackButton = "UIUpdateCarPart_PackButton";
}

public class UIShowCarDetailButtonID
{
    public string BuyColorButton = "UIShowCarDetail_BuyColorButton";
}

/// <summary>
/// Each preparation class holds one StartButton string, and the prefix tells them apart: Classic,
/// Gold, Career or Owner RacingPreparation.
/// </summary>
public class UIClassicRacingPreparationInterID
{
    public string StartButton = "UIClassicRacingPreparation_StartButton";
}

public class UIGoldRacingPreparationInterID
{
    public string StartButton = "UIGoldRacingPreparation_StartButton";
}

public class UICareerRacingPreparationInterID
{
    public string StartButton = "UICareerRacingPreparation_StartButton";
}

public class UIOwnerRacingPreparationInterID
{
    public string StartButton = "UIOwnerRacingPreparation_StartButton";
}

/// <summary>
/// The five numbered buttons map to strings ending Button1 through Button5, without the underscore
/// that the field names use.
/// </summary>
public class UIAccessoriesInterButtonID
{
    public string Button_1 = "UIAccessoriesInterface_Button1";
    public string Button_2 = "UIAccessoriesInterface_Button2";
    public string Button_3 = "UIAccessoriesInterface_Button3";
    public string Button_4 = "UIAccessoriesInterface_Button4";
    public string Button_5 = "UIAccessoriesInterface_Button5";
    public string OpenBackPackButton = "UIAccessoriesInterface_BackPack";
}

/// <summary>
/// Shop button strings all share the UIShop_ prefix, from the return and buy buttons to the
/// material buy and close buttons.
/// </summary>
public class UIShopButtonID
{
    public string ReturnBtn = "UIShop_ReturnButton";
    public string BuyBtn = "UIShop_BuyButton";
    public string AddBtn = "UIShop_AddBtn";
    public string ReduceBtn = "UIShop_ReduceBtn";
    public string BuyMaterBtn = "UIShop_BuyMaterBtn";
    public string BuyMaterCloseBtn = "UIShop_BuyMaterCloseBtn";

}

/// <summary>
/// Part button strings mix three prefixes, UIPart_, UIPartEnhance_ and UIPartMaterTip_, so the
/// prefix alone does not name the class that holds them.
/// </summary>
public class UIPartButtonID
{
    public string ReturnBtn = "UIPart_ReturnButton";
    public string EnhancenBtn = "UIPartEnhance_EnhanceBtn";
    public string UnpackBtn = "UIPartEnhance_UnpackBtn";
    public string CloseBtn = "UIPartEnhance_CloseBtn";

    public string UpLvBtn = "UIPart_BtnUpGrade";
    /// <summary>
    /// The yellow, purple, blue, green and all buttons use UIPart_Btn followed by the name.
    /// PupleBtn and its string keep the spelling Puple.
    /// </summary>
    public string YellowBtn = "UIPart_BtnYellow";
    public string PupleBtn = "UIPart_BtnPuple";
    public string BlueBtn = "UIPart_BtnBlue";
    public string GreenBtn = "UIPart_BtnGreen";
    public string AllBtn = "UIPart_BtnAll";

    public string AllSelectBtn = "UIPart_BtnAllSelect";

    public string MaterTipCloseBtn = "UIPartMaterTip_CloseBtn";
}

/// <summary>
/// Pack open and equip buttons share the UIPack_ prefix.
/// </summary>
public class UIPackButtonID
{
    public string OpenButton = "UIPack_OpenButton";
    public string EquipButton = "UIPack_EquipButton";
}
