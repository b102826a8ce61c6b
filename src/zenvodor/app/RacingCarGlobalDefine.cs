/*
 * Holds the shared numeric codes and limits for a racing game: account limits, activities, chat,
 * achievements, online awards, cooldowns, cars and device types, grouped by namespace. The file
 * holds only enums and one struct, with no methods or state. Several enums use byte or uint as
 * their underlying type, so a value cast to that type stays within its range. Some enums carry MAX
 * markers or alias members that mark ranges inside the same enum. The activity namespace is opened
 * twice, and both blocks add to the same namespace.
 */
namespace zenvodor.app
{
    /// <summary>
    /// These are int length limits. The MD5 entries are 32, the length of a hex-encoded MD5 digest,
    /// and 15 is the longest dotted IPv4 text, such as 255.255.255.255.
    /// </summary>
    public enum EDef
    {
        LIMIT_ACCOUNT_STR_LENGTH = 70, 
        LIMIT_PASSWORD_STR_LENGTH = 24, 
        LIMIT_PASSWORD_MD5_STR_LENGTH = 32, 
        LIMIT_ACCOUNT_MD5_STR_LENGTH = 32, 
        LIMIT_AUTHENTICATION_STRING_LENGTH = 32, 
        LIMIT_IP_ADDRESS_LENGTH = 15, 
        LIMIT_LOGIN_DATA_LENGTH = 300, 
        LIMIT_KEY_LENGTH = 32, 
        LIMIT_TOKEN_LENGTH = 42, 
    }
}
namespace zenvodor.app.activity
{
    public enum ActiveUpdataEvent : byte
    {
        UPDATE_ACTIVE_EVENT_INVALID, 
        UPDATA_ACTIVE_EVENT_ACHIEVEMENT_STAGE, 
        UPDATA_ACTIVE_EVENT_PROGRESS_COUNT, 
    }
    /// <summary>
    /// This enum is byte-backed. CARRER through CAR_TEAM_INTEGRAL are 0 to 6, and MAX_ACTIVE_TYPE
    /// takes 255, the largest byte, so no member can follow it without a compile error.
    /// </summary>
    public enum ActiveType : byte
    {
        ACTIVE_TYPE_CARRER = 0, 
        ACTIVE_TYPE_PVP_WIN, 
        ACTIVE_TYPE_INTEGRAL, 
        ACTIVE_TYPE_FRIEND_PHYSICAL, 
        ACTIVE_TYPE_BIG_AWARD_INTEGRAL, 
        ACTIVE_TYPE_INDIANA_COPPER_SUM, 
        ACTIVE_TYPE_CAR_TEAM_INTEGRAL, 
        MAX_ACTIVE_TYPE = 255, 
    }
}
namespace zenvodor.app.chat
{
    public enum HornType
    {
        HORN_ITEM_TYPE, 
        HORN_GOID_TYPE, 
    }
    /// <summary>
    /// Both chat-text limits are 60, so one value has two names, and ToString on 60 may return
    /// either name.
    /// </summary>
    public enum Limit_Text_Len
    {
        LIMIT_CAR_BAND_CHAT_TEXT_LENGTH = 60,
        LIMIT_CHAT_TEXT_LENGTH = 60,//@固定大小
        LIMIT_SENDER_NAME_LENGTH = 32,//@固定大小
    }
    /// <summary>
    /// Values are explicit and out of declaration order. 2 and 8 have no name, and
    /// default(ChatType), which is 0, matches no member.
    /// </summary>
    public enum ChatType{
        CT_SYSTEM = 1,
        CT_PRIVATE = 5,
        CT_WORLD =3,
        CT_HORN = 4,
        CT_GUILD = 6,
        CT_GM = 7,
        CT_Tip = 9,
    }
    public enum ChatSender{
        CS_SYSTEM = 1,
        CS_GM_SYSTEM =2,
        CS_GAME_EVENT =3
    }
    /// <summary>
    /// Implicit numbering runs from NULL at 0 to NOTICE_SYSTEM_TYPE_MAX at 22. Inserting a member
    /// before MAX shifts every later value, including the entry after MAX.
    /// </summary>
    public enum NoticeSystemType : byte
    {
        NOTICE_SYSTEM_TYPE_NULL = 0,
        NOTICE_SYSTEM_TYPE_BUY_CAR,
        NOTICE_SYSTEM_TYPE_COLLECT_CAR_COUNT_MAX,
        NOTICE_SYSTEM_TYPE_MAIN_THING_LEVEL_5,
        NOTICE_SYSTEM_TYPE_CAR_ALL_MAIN_THING_LEVEL_5,
        NOTICE_SYSTEM_TYPE_PARTS_LEVEL,
        NOTICE_SYSTEM_TYPE_SKILL_LEVEL,
        NOTICE_SYSTEM_TYPE_CAREER_COMPETITION_ALL_5_STAR,
        NOTICE_SYSTEM_TYPE_VIP_LEVEL,
        NOTICE_SYSTEM_TYPE_REWARD_COMPETITION_WANTED,
        NOTICE_SYSTEM_TYPE_SERVICING_BULLETIN,
        NOTICE_SYSTEM_TYPE_INDIANA,
        NOTICE_SYSTEM_TYPE_RANK_AWARD,
        NOTICE_SYSTEM_TYPE_PVP_JOIN,
        NOTICE_SYSTEM_TYPE_GROUP_LEVEL,
        NOTICE_SYSTEM_TYPE_GROUP_RECRUIT,
        NOTICE_SYSTEM_TYPE_GROUP_RANK,
        NOTICE_SYSTEM_TYPE_PVE_RANK,
        NOTICE_SYSTEM_TYPE_PVP_WIN_STREAK,
        NOTICE_SYSTEM_TYPE_ALLENGE_COMPETITION,
        NOTICE_SYSTEM_TYPE_GROUP_SET_MASTER,
        NOTICE_SYSTEM_TYPE_GROUPCHALL_NOFITY_BE_ATTACK,
        NOTICE_SYSTEM_TYPE_MAX,
        //! client-only: update check finished; value (23) is a guess
        CHECK_UPDATES_SUCCESS,
    }
}
namespace zenvodor.app.achievement
{
    public enum AchievementOpAddEvent : byte
    {
        CACHES_OP_EVENT_ADD, 
        CACHES_OP_EVENT_REDUCE, 
        OP_CACHES_SUBSTITUTE, 
    }
    /// <summary>
    /// Five progress types are numbered 0 to 4, so ACHIEVEMENT_PROGRESS_TYPE_MAX equals 5, the
    /// count.
    /// </summary>
    public enum AchievementProgressType : byte
    {
        ACHIEVEMENT_PROGRESS_TYPE_0, 
        ACHIEVEMENT_PROGRESS_TYPE_1, 
        ACHIEVEMENT_PROGRESS_TYPE_2, 
        ACHIEVEMENT_PROGRESS_TYPE_3, 
        ACHIEVEMENT_PROGRESS_TYPE_4, 
        ACHIEVEMENT_PROGRESS_TYPE_MAX, 
    }
    public enum AchievementUpdataEvent : byte
    {
        UPDATE_ACHIEVEMENT_EVENT_INVALID, 
        UPDATA_ACHIEVEMENT_EVENT_ACHIEVEMENT_STAGE, 
        UPDATA_ACHIEVEMENT_EVENT_PROGRESS_COUNT, 
        UPDATA_ACHIEVEMENT_EVENT_PRAISE_STAGE, 
    }
    /// <summary>
    /// These achievement counts are backed by uint. ACH_LIMIT_COUNT_MAX and ACH_PRAISE_COUNT_MAX
    /// share the value 3.
    /// </summary>
    public enum Base : uint
    {
        MAX_CHAR_BIN_ACHIEVEMENT_COUNT = 30, 
        ACH_LIMIT_COUNT_MAX = 3, 
        ACH_PRAISE_COUNT_MAX = 3, 
        MAX_CHAR_LOOK_ACHIEVEMENT_COUNT = 1, 
    }
    /// <summary>
    /// ACHIEVEMENT_NULL is explicitly 255 and numbering restarts at 0. CAR_COUNT_TYPE is 0 and the
    /// rest count up to ACHIEVEMENT_TYPE_MAX at 24.
    /// </summary>
    public enum AchievementType : byte
    {
        ACHIEVEMENT_NULL = 255, 
        ACHIEVEMENT_CAR_COUNT_TYPE = 0, 
        ACHIEVEMENT_CAR_COMPETE_RELIEVE, 
        ACHIEVEMENT_PVE_PRAISE_COPPER, 
        ACHIEVEMENT_PRAISE_CUP, 
        ACHIEVEMENT_PRAISE_STARS, 
        ACHIEVEMENT_DRIFTING_COUNT_RICE, 
        ACHIEVEMENT_BUMP_DESTROY_COUNT_CAR, 
        ACHIEVEMENT_PVE_PERFECT_NITROGEN, 
        ACHIEVEMENT_PVE_GIRL_COUNT, 
        ACHIEVEMENT_CAREER_COMPETE_RANK_PRAISE, 
        ACHIEVEMENT_CAR_COMPETE_RANK_PRAISE, 
        ACHIEVEMENT_CLASSIC_COMPETE_RANK_PRAISE, 
        ACHIEVEMENT_GOLD_COMPETE_RANK_PRAISE, 

        /// <summary>
        /// This group spans 13 for ENGING_APPOINTED_LEVEL through 18 for CAR_LEVEL_MAX_COUNT.
        /// </summary>
        ACHIEVEMENT_ENGING_APPOINTED_LEVEL, 
        ACHIEVEMENT_GEAR_BOX_APPOINTED_LEVEL, 
        ACHIEVEMENT_CAR_FRAME_APPOINTED_LEVEL, 
        ACHIEVEMENT_CHASSIS_APPOINTED_LEVEL, 
        ACHIEVEMENT_NITROGEN_APPOINTED_LEVEL, 
        ACHIEVEMENT_CAR_LEVEL_MAX_COUNT, 

        /// <summary>
        /// This group spans 19 for TURBINE through 23 for the fitting NITROGEN level.
        /// </summary>
        ACHIEVEMENT_FITTING_TURBINE_LEVEL, 
        ACHIEVEMENT_FITTING_EUC_LEVEL, 
        ACHIEVEMENT_FITTING_CARBON_LEVEL, 
        ACHIEVEMENT_FITTING_BALANCER_LEVEL, 
        ACHIEVEMENT_FITTING_NITROGEN_LEVEL, 

        ACHIEVEMENT_TYPE_MAX, 
        /// <summary>
        /// These aliases reuse 19 and 13, so each range start has two names, and ToString on those
        /// values may return either name.
        /// </summary>
        ACHIEVEMENT_FITTING_BEGIN_TYPE = ACHIEVEMENT_FITTING_TURBINE_LEVEL, 
        ACHIEVEMENT_MAIN_THING_BEGIN_TYPE = ACHIEVEMENT_ENGING_APPOINTED_LEVEL, 
    }
}
namespace zenvodor.app.award
{
    /// <summary>
    /// Pairs an online award category with an operation. A default instance holds
    /// ONLINE_EVERYDAY_TYPE and OP_TYPE_ONLINE_UPDATA, both 0.
    /// </summary>
    public struct OnlineAwardsData2C
    {
        public OnlineType online_type;
        public OpOnlineAwardsType op_type;
    }
    public enum OnlineType
    {
        ONLINE_EVERYDAY_TYPE, 
        ONLINE_VIP_TYPE, 
        ONLINE_VACATION_TYPE, 
    }
    public enum OpOnlineAwardsType
    {
        OP_TYPE_ONLINE_UPDATA, 
        OP_TYPE_ONLINE_ACCEPT_AWARDS, 
    }
}
namespace zenvodor.app.car{
    /// <summary>
    /// This enum shares the name Base with the achievement enum, so code importing both namespaces
    /// must qualify it.
    /// </summary>
    public enum Base
    {
        RACE_CAR_MAX_COUNT = 24
    }
}
namespace zenvodor.app.activity
{
    public enum ActivityEvent
    {
        ACTIVITY_EVENT_TYPE_OPEN, 
        ACTIVITY_EVENT_TYPE_CLOSE, 
        MAX_ACTIVITY_EVENT_TYPE, 
        //! client-only: the empty notice sent before a level starts; value (3) is a guess
        EVT_NONE,
    }
    /// <summary>
    /// Explicit jumps leave gaps: 26 is unnamed, RUNE_GIFTBAG is 28 and server-wide awards start at
    /// 1000. INVESTMENT_CAR's explicit 1004 equals its implicit value, which makes
    /// MAX_ACTIVITY_TYPE 1005.
    /// </summary>
    public enum ActivityType : uint
    {
        ACTIVITY_TYPE_CAR_TEAM_INSTANCE = 1, 
        ACTIVITY_TYPE_CAR_TEAM_AWARD, 
        ACTIVITY_TYPE_PVP, 
        ACTIVITY_TYPE_BIG_AWARD, 
        ACTIVITY_TYPE_BIG_AWARD_SEND_AWARD, 
        ACTIVITY_TYPE_CLASSICAL, 
        ACTIVITY_TYPE_RELAY,
        ACTIVITY_TYPE_DISTANCE,
        ACTIVITY_TYPE_DRIFT,
        ACTIVITY_TYPE_MADMAN,
        ACTIVITY_TYPE_CAR_MASTER,
        ACTIVITY_TYPE_CAR_MASTER_SEND_AWARD,
        ACTIVITY_TYPE_PVP_DOUBLE_AWARD,
        ACTIVITY_TYPE_TEN_ONE_PVP_DOUBLE_AWARD,
        ACTIVITY_TYPE_TEN_ONE_COPPER_INSTANCE_DOUBLE_AWARD,
        ACTIVITY_TYPE_TEN_ONE_MATERIAL_INSTANCE_DOUBLE_AWARD,
        ACTIVITY_TYPE_TEN_ONE_RECHARGE_REBATE,
        ACTIVITY_TYPE_TEN_ONE_GOLD_MODIFY,
        ACTIVITY_TYPE_BLACK_FAST_SPEED_PVP,
        ACTIVITY_TYPE_BIG_LEAGUE,
        ACTIVITY_TYPE_BIG_LEAGUE_SEND_AWARD,
        ACTIVITY_TYPE_WORLD_LEAGUE,
        ACTIVITY_TYPE_WORLD_LEAGUE_SEND_AWARD,
        ACTIVITY_TYPE_BIG_LOTTERY_AWARD_PLAYER,
        ACTIVITY_TYPE_BIG_LOTTERY_AWARD_COUNT_MAX,
		ACTIVITY_TYPE_MYSTIC_SHOP = 27,
        ACTIVITY_TYPE_RUNE_GIFTBAG,
        //全服奖励
        ACTIVITY_TYPE_SERVER_CAR_TEAM_RANK_AWARD = 1000,
        ACTIVITY_TYPE_SERVER_MORALE_RANK_AWARD,
        ACTIVITY_TYPE_SERVER_CARRER_RANK_AWARD,
        ACTIVITY_TYPE_SERVER_PVP_RANK_AWARD,
        #region 车辆投资活动
        ACTIVITY_TYPE_INVESTMENT_CAR = 1004,
        #endregion
        MAX_ACTIVITY_TYPE, 
        /// <summary>
        /// uint.MaxValue lies far above MAX_ACTIVITY_TYPE, so it cannot collide with any implicit
        /// value.
        /// </summary>
        INVALID_ACTIVITY_TYPE = uint.MaxValue, 
    }
}
namespace zenvodor.app.cooldown
{
    /// <summary>
    /// Values 0, 1 and 2 are distinct bits, but the enum has no Flags attribute, so a combination
    /// such as 3 prints as a plain number.
    /// </summary>
    public enum CooldownFlags_1
    {
        CDF_NONE = 0, 
        CDF_NEEDSAVE = 1, 
        CDF_NEEDSENDTOCLIENT = 2, 
    }
    /// <summary>
    /// Numbering starts at 1, so a zero value matches no cooldown type.
    /// </summary>
    public enum CooldownFlags_2
    {
        CDT_NORMAL = 1, 
        CDT_DAILY_RET = 2, 
    }
}
namespace zenvodor.app
{
    /// <summary>
    /// This enum is byte-backed. Zero is DEVICE_TYPE_INVALID, so an unset field reads as invalid.
    /// </summary>
    public enum RaceGameDeviceType : byte
    {
        DEVICE_TYPE_INVALID = 0, 
        DEVICE_TYPE_ANDROID, 
        DEVICE_TYPE_IPHONE, 
        DEVICE_TYPE_IPAD, 
    }
}
