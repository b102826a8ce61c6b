/*
 * Holds the game's tuning values as static fields and fills them from one XML document. OnReadNode
 * looks up fixed DataSet paths one after another. Most values are assigned only when their node
 * exists; the buy-time and reward sections near the end require their nodes. Scalars and arrays
 * are replaced on each read, but several lists are appended to and unlockStar_Cars is updated by
 * key, so their contents depend on how many times a document is read. The getters and the reward
 * parser then read these shared static values, while Singleton supplies a component instance for
 * the instance members.
 */
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using CodeStage;
using System;
using UnityEngine;

/// <summary>
/// Every value is static, so a read run by any instance is seen through the class from anywhere.
/// </summary>
public class DataConfigGame : DataConfigBase 
{
    /// <summary>
    /// 在客户端主线中对配件进行维修, 会退出主线进行维修 
    /// </summary>
    public static bool isInMainUnitRePair;

    /// <summary>
    /// 门户地址
    /// </summary>
    public static string protalURL = "http://203.0.113.10/portal";

    /// <summary>
    /// 添加赛车时 总价值是否足够 判断字段
    /// </summary>
    public static string Car_Sale_Full_Flag = "-6";

    #region 车队
    /// <summary>
    /// Stays null until a CarTeam/Worth node is read; each read replaces the whole array.
    /// </summary>
    public static uint[] CarTeam_Worth;            // 区分等级值

    /// <summary>
    /// The type and amount come from one "type_amount" node and are written in the same step. Both
    /// change or neither does.
    /// </summary>
    public static uint CarTeam_CreatCostType;      // 战队组队花费资源 类型
    public static uint CarTeam_CreatCost;          // 战队组队花费资源 数量
    public static uint CarTeam_JoinCostType;       // 战队加入花费资源 类型
    public static uint CarTeam_JoinCost;           // 战队加入花费资源 数量
    public static uint CarTeam_ticketID;           // 战队贡献所需道具ID
    public static uint CarTeam_TeamNameLength;     // 车队名称长度
    public static uint CarTeam_KickMemberCostType; // 踢队员花费资源 类型
    public static uint CarTeam_KickMemberCost;     // 踢队员花费资源 数量
    /// <summary>
    /// Read as a number rather than as text, so "0" turns it off and any other unsigned value turns
    /// it on.
    /// </summary>
    public static bool CarTeam_NeedWorth = false;  // 车队是否需要价值
    /// <summary>
    /// The start time comes from TeamRace/RaceSecond and the reward time from
    /// TeamRace/RewardSecond. IsTeamRaceRewardTime compares both with the seconds passed today.
    /// </summary>
    public static uint CarTeam_gameStartTime;      // 车队比赛开始时间 配置00:00开始到这个时间
    public static uint CarTeam_gameRewardTime;     // 车队比赛结束时间
    /// <summary>
    /// The display texts come from the separate RaceTime and RewardTime nodes. They are not derived
    /// from the numeric seconds, so the file must keep the two forms in step.
    /// </summary>
    public static string CarTeam_gameStartTimeTxt; // 文本比赛开始时间  给玩家显示
    public static string CarTeam_gameRewardTimeTxt;// 文本比赛结束时间
    public static uint CarTeam_RankReqSpaceTime;   // 拉取车队排行榜间隔时间
    /// <summary>
    /// Filled as a pair from a "min,max" node such as "60,300", which gives a minimum of 60 and a
    /// maximum of 300.
    /// </summary>
    public static uint CarTeam_MinMaintainTime;    // 最小维护时间
    public static uint CarTeam_MaxMaintainTime;    // 最大维护时间
    public static uint CarTeam_ProtectTime;        // 加入战队保护时间(单位:秒)
    public static uint CarTeam_KickedCD;           // 世界大赛被踢后卡冷却时间
    /// <summary>
    /// Filled from the CarTeam/OutLimitTime node, whose name differs from the field's.
    /// </summary>
    public static uint CarTeam_EscapeCD;           // 逃出比赛后停留冷却时间
    public static uint CaptainOutlineTime;         // 车队最高权限者离线超过多久，弹出可替换框
    public static uint AccuseTime;				   // 玩家举报多久之后才可以举报
    public static uint CarTeam_donateDiamondNeedVipLv; //玩家钻石捐赠所需VIP等级
    #endregion

    #region Indiana
    /// <summary>
    /// These three come from the Indiana section; LotteryHonorRatio is read from the
    /// IndianahonorRatio node.
    /// </summary>
    public static uint IndianaDiamond;              // 消耗钻石
    public static uint FreeLimit;                   // 单次免费次数限制
    public static uint LotteryHonorRatio;           // 积分兑换比例
    #endregion

    #region Common
    public static bool IsOpenActivityAD = true;
    /// <summary>
    /// Index 0 is level 1. If the Lv1 node is missing but Lv2 is present, the Lv2 values land at
    /// index 0 and act as level 1.
    /// </summary>
    public static List<List<float>> SuperSpeedUpValue = new List<List<float>>();    // VIP剑气强度附件

    /// <summary>
    /// Read from Campaign/GoldenRaceActivity as a double, so fractional factors such as 1.5 are
    /// kept.
    /// </summary>
    public static double GoldActivityFactor = 2;                // 黄金赛活动倍率

    public static uint LotteryCopperLimit = 10;                 // 招募金币补领次数
    /// <summary>
    /// Overwritten from Indiana/LotteryMaxTimes, not from a lottery section.
    /// </summary>
    public static uint LotteryMaxTimes = 10;                    // 抽奖次数限制

    public static bool Girl_intoPlaySound = false;

    /// <summary>
    /// Keeps 100001 unless Instance/ServerDefaultInsID is present.
    /// </summary>
    public static uint CarrerStartID = 100001;              // 服务器默认开放主线ID
    /// <summary>
    /// As a const, the value is compiled into each place that uses it, and no node overrides it.
    /// </summary>
    public const uint CareerMapID = 1000;                   // level id of the lobby scene Scene_0_1, as every other load of it passes
    #endregion

    public static string LanbetecShareAppID = string.Empty;

    #region 游戏刷新
    /// <summary>
    /// Filled from RankList/RefreshTime.
    /// </summary>
    public static uint RefreshTime; // 刷新时间
    #endregion

    #region 生命币
    public static uint EnergyRecovery;      // 生命币恢复量
    public static uint EnergyRecoveryTime;  // 生命币恢复时间
    public static uint EnergyBuying;        // 生命币单次购买数量
    #endregion

    #region SubUnit
    public static uint PartUpCostType;
    public static uint PartUpCostNum;
    /// <summary>
    /// Null until the first OnReadNode. After any read it is a list, which is empty when the
    /// ReturnMain node is absent.
    /// </summary>
    public static List<string[]> m_ReturnMainList;      // 返回主线列表
    #endregion

    #region 好友
    /// <summary>
    /// Read from the Friend/Linmit node.
    /// </summary>
    public static uint Friend_Limit;            // 好友上限
    public static bool Friend_CanDel;           // 是否可以删除
    /// <summary>
    /// These two are signed because the Friend/Delete values are parsed with SplitToInt.
    /// </summary>
    public static int Friend_CostType;          // 删除好友消耗类型
    public static int Friend_CancelCost;        // 删除好友消耗数量
    public static uint Friend_BeGivenCount;     // 可赠送次数
    public static uint Friend_GivenType;        // 赠送道具类型0赠送的好友不一样，1赠送的所有好友一样
    /// <summary>
    /// Third position of the Friend/Given node.
    /// </summary>
    public static uint Friend_PresentResetTime; //14：00和18：00
    #endregion

    #region activity
    public static uint activity_pass_checkpoint;
    public static uint refitSaleBuffID;
    /// <summary>
    /// Keeps 600 until Campaign/InvestGain supplies a value.
    /// </summary>
    public static uint investGain = 600;
    public static uint InvestGainOpenTime;						// 投资界面开启时间
    public static uint InvestGainEffectTime;					// 投资 有效期
    #endregion

    #region platform
    public static string client_ip;          // ios platform 支付 获取客户端ip
    #endregion

    /// <summary>
    /// Read from Instance/FrontStarOpen.
    /// </summary>
    public static uint FrontStarOpen; // 前置条件星级（开启）

    #region Task

    /// <summary>
    /// Read from the OpenTask/UpdateTask node.
    /// </summary>
    public static uint OpenTask; // 开启任务

    #endregion

    #region 赛车场PVP参数
    /// <summary>
    /// Both come from the PVPRace section as unsigned whole numbers.
    /// </summary>
    public static uint PVPOpenTime;             // PVP每周开放时间
    public static uint PVPCloseTime;            // PVP每周结束时间
    public static uint Ping;                    // 单词战斗最大等待时间
    public static uint FirstWin;                // 首胜奖励
    public static uint FirstWinTime;
    /// <summary>
    /// Each read appends the streak thresholds and their notify texts as separate lists. Their
    /// indexes line up only when both nodes list the same number of entries.
    /// </summary>
    public static List<uint> pvp_winning_streak = new List<uint>();// 连胜条件
    public static List<string> pvp_winning_notify = new List<string>();// 连胜广播
    #endregion

    #region 功能开放副本
    /// <summary>
    /// Each id/star pair stays 0 until its OpenIns node holds exactly two ',' separated values.
    /// </summary>
    public static uint fleet_open_copy_id = 0;
    public static uint fleet_open_copy_star = 0;
    public static uint lottery_open_copy_id = 0;
    public static uint lottery_open_copy_star = 0;
    public static uint update_open_copy_id = 0;
    public static uint update_open_copy_star = 0;
    public static uint world_match_open_copy_id = 0;
    public static uint world_match_open_copy_star = 0;
    #endregion

    #region 玩家不同开启副本的位置
    /// <summary>
    /// Keeps 11 unless Instance/CarrerPlayerPos is present; it is parsed as a signed int.
    /// </summary>
    public static int CarrerPlayerPos = 11;         // 玩家不同开步图的位置
    public static bool CarrerAIPosWithVIP = true;   // 玩家位置是否与VIP对齐
    public static bool BigRewardAIPosWithVIP = true;   // 玩家位置是否与VIP对齐
    #endregion

    /// <summary>
    /// Filled from Portrait/PlayerPortrait at the very end of OnReadNode.
    /// </summary>
    public static uint PlayerPortraitCount;
    /// <summary>
    /// The speed-report values come from the Game section and are parsed as floats with '.' as the
    /// decimal point.
    /// </summary>
    public static float ReportGameCarSpeedStartTime = 18;		// 发送实时车速开始时间
    public static float ReportGameCarSpeedSpaceTime = 8;		// 发送实时车速间隔时间
    public static bool ReportGameCarState = true;				// 是否开启发送实时车速
    public static float RecordCarPathMaxTime = 120;             // 记录最大路线时间

    /// <summary>
    /// Each Ralvilor string stays empty unless its node exists. The node text is then stored
    /// unchanged.
    /// </summary>
    public static string RalvilorLinkURL = string.Empty;
    public static string RalvilorDefaultTitle = string.Empty;
    public static string RalvilorDefaultSubTitle = string.Empty;
    public static string RalvilorDefaultDescrition = string.Empty;
    public static string RalvilorPictureURL = string.Empty;

    public static uint activationCodeLimit = 16;                // 每次充值激活码使用次数限制

    /// <summary>
    /// Read from the lowercase DataSet/platform/RefitType path.
    /// </summary>
    public static uint platformItemRefitType = 3;               //购买道具获得类型1常规,2系统,3活动

    /// <summary>
    /// Parsed as a signed int from Common/OpenChatLevelID.
    /// </summary>
    public static int OpenChatLevelID = 100006;

    public static bool IsMonitor = true;

    #region 赛道长度

    /// <summary>
    /// All four come from the Challenge section.
    /// </summary>
    public static uint LengthStart;
    public static uint LengthEnd;
    public static uint DriftStart;
    public static uint DriftEnd;

    #endregion

    #region 车队挑战参数

    /// <summary>
    /// CarTeamChallengeLv is read under CarTeam, while TargetReward and CarTeamReward are read
    /// under Instance. CarTeamReward stays null until its node exists.
    /// </summary>
    public static uint CarTeamChallengeLv;                  // 车队挑战奖励精英难度开启等级
    public static uint TargetReward;                        // 达成以后战队可领取奖励
    public static uint[] CarTeamReward;                     // 战队奖励

    #endregion

    #region 开放参数

    /// <summary>
    /// Stays false unless the Common/IOS3DTouch node holds exactly "1".
    /// </summary>
    public static bool IOS3DTouch = false;                  // 是否开启
    /// <summary>
    /// The open and activity values are kept as the raw numbers from the Campaign section. They are
    /// not reduced to booleans.
    /// </summary>
    public static uint BigRewardOpen;                       // 世界大奖赛开放
    public static uint LeagueMatchOpen;                     // 联赛开放
    public static uint HotActivity;                         // 热血倍率活动
    public static uint BmwRace;                             // 宝马倍率活动
    public static uint MadRace;                             // 疯狂倍率活动
    public static uint[] LanbetecResourceID;                    // lanbetec icon开时活动资源ID
    public static uint LanbetecActivityOpen;                    // oppo是否开启弹费性上报
    /// <summary>
    /// Parsed as a float from Campaign/CarSaleReqWaitTime.
    /// </summary>
    public static float CarSaleReqWaitTime = 10;
    /// <summary>
    /// Both come from the CarAppear section.
    /// </summary>
    public static uint Appear;
    public static uint HalfPriceTime;
    #endregion

    #region 大奖赛参数
    /// <summary>
    /// Min, Mid and Max are read from Great/Porps_great_MinGold, MidGold and BigGold, and
    /// m_CrashSpeed from CrashSpeed/SpeedUpPercent.
    /// </summary>
    public static CodeStage.ObscuredInt m_GreatGlodNum_Min;
    public static CodeStage.ObscuredInt m_GreatGlodNum_Mid;
    public static CodeStage.ObscuredInt m_GreatGlodNum_Max;
    public static CodeStage.ObscuredFloat m_CrashSpeed;

    /// <summary>
    /// Stored as an int, so a fractional PlayTime such as "2.5" makes int.Parse throw.
    /// </summary>
    public static int BigLeaguePlayTime = 2;
    public static float BigLeaguePlaySpeed = 0.2f;
    /// <summary>
    /// The main and vice ticket ids come from Great/JoinTicketID and Great/ExtraTicketID.
    /// </summary>
    public static uint BigLeagueTicketID;
    public static uint BigLeagueViceTicketID;
    public static uint BigLeagueJoinTicketShopID;
    public static uint BigLeagueExtraTicketShopID;
    /// <summary>
    /// Each Num and Limit is read from its own node. A file with RewardNum2 but no RewardLimit2
    /// leaves the limit at its previous value.
    /// </summary>
    public static float BigLeagueRewardNum0;
    public static float BigLeagueRewardLimit0;
    public static float BigLeagueRewardNum1;
    public static float BigLeagueRewardLimit1;
    public static float BigLeagueRewardNum2;
    public static float BigLeagueRewardLimit2;
    public static float BigLeagueRewardNum3;
    public static float BigLeagueRewardLimit3;
    #endregion

    /// <summary>
    /// Read from Portrait/PortraitCount, a different node from the one PlayerPortraitCount uses.
    /// </summary>
    public static uint LocationPortraitCount;

    // 赛道参数
    public static string m_N2ORaceBuyRewardStr;
    /// <summary>
    /// Each of these strings is replaced on every read, unlike the parsed reward lists built from
    /// the same nodes, which grow.
    /// </summary>
    public static string m_DriftRaceBuyRewardStr;
    public static string m_TimeRaceBuyRewardStr;
    public static string m_ChallengeN2ORaceBuyRewardStr;
    public static string m_ChallengeDriftRaceBuyRewardStr;
    public static string m_MadN2ORaceBuyRewardStr;
    public static string m_MadDriftRaceBuyRewardStr;
    public static string m_MadTimeRaceBuyRewardStr;
    public static string m_TeamRaceBuyRewardStr;
    /// <summary>
    /// Holds the ',' separated floats of the required TeamRace/TeamRaceParam node.
    /// </summary>
    public static float[] m_TeamRaceParamList;
    /// <summary>
    /// Filled from Energy/UpTimes.
    /// </summary>
    public static uint m_BuyPhysicalMax;

    /// <summary>
    /// Both intervals come from the Chat section.
    /// </summary>
    public static uint WorldInterval;
    public static uint FirendInterval;

    public static string m_NoticeURL;
    /// <summary>
    /// Kept as the raw '_' parts of PlayerName/Change, so "1_100" is stored as the strings "1" and
    /// "100" and is never parsed here.
    /// </summary>
    public static string[] m_changeNameCost;

    // 修理
    public static uint[] m_HalfPriceRepairStart;
    /// <summary>
    /// Start and end come from separate nodes split on '_', not ','. The two arrays can therefore
    /// differ in length.
    /// </summary>
    public static uint[] m_HalfPriceRepairEnd;
    public static float m_RepairActiveParam;
    /// <summary>
    /// True only when Agent/AgentOpen parses to exactly 1.
    /// </summary>
    public static bool m_canAgent = false;

    /// <summary>
    /// Update keeps every value of OpenIns/Update, and BuyCar every value of OpenIns/BuyCar.
    /// </summary>
    public static uint[] Update;
    public static uint[] BuyCar;

    public static uint PopBmw;

    /// <summary>
    /// Both limits come from the RankList section.
    /// </summary>
    public static uint GreatRankMax;
    public static uint MasterRankMax;

    /// <summary>
    /// Filled from the Cache/Max node.
    /// </summary>
    public static uint MinLimitMemory;

    /// <summary>
    /// These defaults apply unless LeagueMatch/DefaultRank, ClassifyTimes or DefaultGrade are
    /// present. DefaultGrade feeds WorldMatchInitGrade.
    /// </summary>
    public static uint WorldMatchDefaultRank = 4;
    public static uint WorldMatchClassifyTimes = 3;
    public static uint WorldMatchInitGrade = 5;
    public static uint RuneNotShowMaxLevel = 5;

    /// <summary>
    /// Keeps 10000 until Worth/unit supplies a value.
    /// </summary>
    public static uint Worth_unit = 10000;

    /// <summary>
    /// Overwritten from TeamRace/Power.
    /// </summary>
    public static uint m_CarTeamPower = 30;

    public static uint m_ScreenOffTime = 0;
    public static float LoadingTipTime = 2;
    public static bool m_OpenChatFlag = true;
    public static bool m_ISMonthCardOpen = false;
    public static bool m_ISActivityCodeOpen = false;

    public static float m_RefreshReqPlayerInfoTime = 60;

    public static bool DefaultPlayerHighMesh = true;        // 是否默认开启玩家高模

    public static ObscuredInt m_MaxSpeedWithNo2Type = 0;    // 氮气期间最大速度回弹类型
    /// <summary>
    /// Values of m_MaxSpeedWithNo2Type (DataSet/Common/MaxSpeedWithNo2): the car's speed limit is
    /// its max speed (None, the default), its level-3 nitro max speed (Fixed) or none (Breaking).
    /// </summary>
    public static class eMaxSpeedWithNo2Type { public const int None = 0, Fixed = 1, Breaking = 2; }
    // 经典赛参数
    /// <summary>
    /// 购买次数的上下限
    /// </summary>
    public static uint LimitTime = 1;
    /// <summary>
    /// LimitTime and MaxTime are read from Chat/LimitTime and Chat/MaxTime.
    /// </summary>
    public static uint MaxTime = 10;

    /// <summary>
    /// Read from Common/ExchangeRate.
    /// </summary>
    public static uint m_ExchangeRate = 1;

    /// <summary>
    /// The GRemind floats and this flag come from the GRemind section. The flag is on only for the
    /// exact text "1".
    /// </summary>
    public static bool GRemindDefaultSelect = true;			    // 押线提醒默认勾选
    public static float GRemindCollectNo2Time = 12;			    // 摄氧量统计时间段
    public static float GRemindDriftTime = 1.5f;				// 持续漂移加速时长
    public static float GRemindSpaceTime = 3;				    // 持续摄氧间隔时长
    public static float GRemindFullNo2Time = 6;				    // 持续满摄氧判断时长
    public static float GRemindFrctionTime = 3;                 // 摩擦提醒间隔时间
    public static float GRemindBreakTime = 1;                   // 连续几秒 车子回弹段剑气

    /// <summary>
    /// Each Price list and the Add list beside it are filled in one pass by ConvertToBuyTimeInfo.
    /// The Classical_Distance pair comes from ClassicRace/TimeRaceBuyTime.
    /// </summary>
    public static List<uint> Classical_Distance_Time_Price = new List<uint>();
    public static List<ObscuredInt> Classical_Distance_Time_Add = new List<ObscuredInt>();
    public static List<uint> Classical_Drift_Time_Price = new List<uint>();
    public static List<ObscuredInt> Classical_Drift_Time_Add = new List<ObscuredInt>();
    public static List<uint> Classical_No2_Time_Price = new List<uint>();
    public static List<ObscuredInt> Classical_No2_Time_Add = new List<ObscuredInt>();

    /// <summary>
    /// The Challenge pairs come from ChallengeN2ORaceBuyTime and ChallengeDriftRaceBuyTime.
    /// </summary>
    public static List<uint> Challenge_No2_Time_Price = new List<uint>();
    public static List<ObscuredInt> Challenge_No2_Time_Add = new List<ObscuredInt>();
    public static List<uint> Challenge_Drift_Time_Price = new List<uint>();
    public static List<ObscuredInt> Challenge_Drift_Time_Add = new List<ObscuredInt>();

    /// <summary>
    /// The MadMan_Distance pair is filled from MadMan/MadTimeRaceBuyTime.
    /// </summary>
    public static List<uint> MadMan_Distance_Time_Price = new List<uint>();
    public static List<ObscuredInt> MadMan_Distance_Time_Add = new List<ObscuredInt>();
    public static List<uint> MadMan_Drift_Time_Price = new List<uint>();
    public static List<ObscuredInt> MadMan_Drift_Time_Add = new List<ObscuredInt>();
    public static List<uint> MadMan_No2_Time_Price = new List<uint>();
    public static List<ObscuredInt> MadMan_No2_Time_Add = new List<ObscuredInt>();

    /// <summary>
    /// Filled from TeamRace/TeamRaceBuyTime.
    /// </summary>
    public static List<uint> Team_Distance_Time_Price = new List<uint>();
    public static List<ObscuredInt> Team_Distance_Time_Add = new List<ObscuredInt>();

    // 经典赛奖励
    public static List<StructBuyTimeReward> BuyTimeNo2RewardList = new List<StructBuyTimeReward>();
    /// <summary>
    /// The Distance reward list takes the ClassicRace/TimeRaceBuyReward node.
    /// </summary>
    public static List<StructBuyTimeReward> BuyTimeDriftRewardList = new List<StructBuyTimeReward>();
    public static List<StructBuyTimeReward> BuyTimeDistanceRewardList = new List<StructBuyTimeReward>();

    // 挑战赛奖励
    public static List<StructBuyTimeReward> ChallengeBuyTimeDistanceRewardList = new List<StructBuyTimeReward>();
    /// <summary>
    /// ChallengeBuyTimeDistanceRewardList is filled from ChallengeN2ORaceBuyReward.
    /// </summary>
    public static List<StructBuyTimeReward> ChallengeBuyTimeDriftRewardList = new List<StructBuyTimeReward>();

    // 狂人赛奖励
    public static List<StructBuyTimeReward> MadManBuyTimeDistanceRewardList = new List<StructBuyTimeReward>();
    /// <summary>
    /// The MadMan reward lists come from MadN2ORaceBuyReward, MadDriftRaceBuyReward and
    /// MadTimeRaceBuyReward.
    /// </summary>
    public static List<StructBuyTimeReward> MadManBuyTimeNo2RewardList = new List<StructBuyTimeReward>();
    public static List<StructBuyTimeReward> MadManBuyTimeDriftRewardList = new List<StructBuyTimeReward>();

    // 车队赛奖励
    public static List<StructBuyTimeReward> TeamBuyTimeDistanceRewardList = new List<StructBuyTimeReward>();

    // 车辆获取参数
    public static Dictionary<uint, uint> unlockStar_Cars = new Dictionary<uint, uint>();   // 钻石消耗 和 赛车ID

    // PVP积分
    private static List<uint> m_PVPSixIntegralList = new List<uint>();		// 六人对战PVP积分
    /// <summary>
    /// Only the TwoFirst node feeds this list, so each read adds at most one value.
    /// </summary>
    private static List<uint> m_PVPTwoIntegralList = new List<uint>();		// 二人对战PVP积分

    /// <summary>
    /// Level is 1-based. Any level above the configured count falls back to the last configured
    /// level; for example, with two levels, Level 5 returns the level-2 list. Level 0 or below
    /// throws. The method returns null when no level was read.
    /// </summary>
    public static List<float> GetSuperSpeedValue(int Level)
    {
        // Levels exist only when the Lv1 and Lv2 nodes were present. They are appended on every
        // read, so reading the file twice adds them again.
        if (SuperSpeedUpValue.Count <= 0)
            return null;
        // With two lists and Level 1, Count 2 is not below 1, so the method returns index 0.
        if (SuperSpeedUpValue.Count < Level)
            return SuperSpeedUpValue[SuperSpeedUpValue.Count - 1];
        return SuperSpeedUpValue[Level - 1];
    }

    /// <summary>
    /// Gets the PVPS ix integral max.
    /// </summary>
    /// <returns>The PVPS ix integral max.</returns>
    public static uint PVPSixIntegralMax()
    {
        // When no SixFirst value was read, indexing the empty list throws, and the catch makes the
        // result 3.
        try
        {
            // After repeated reads the list grows, but index 0 still holds the SixFirst value from
            // the first read.
            return m_PVPSixIntegralList[0];
        }
        catch (Exception e)
        {
            return 3;
        }

    }
    /// <summary>
    /// Gets the PVPS ix integral by index.
    /// </summary>
    /// <returns>The PVPS ix integral by index.</returns>
    /// <param name="vIndex">V index.</param>
    public static uint PVPSixIntegralByIndex(int vIndex)
    {
        // vIndex must be non-negative. An index at or past the end returns 0, so a missing place
        // means no points.
        if (vIndex < m_PVPSixIntegralList.Count)
        {
            // After one read of all three Six nodes, vIndex 2 returns the SixThird value and
            // vIndex 3 returns 0.
            return m_PVPSixIntegralList[vIndex];
        }
        return 0;
    }

    /// <summary>
    /// Returns index 0 of the two-player list. That stays the TwoFirst value from the first read,
    /// even if later reads append new ones.
    /// </summary>
    public static uint PVPTwoIntegralMax()
    {
        try
        {
            // When no TwoFirst value was read, the result is 3.
            return m_PVPTwoIntegralList[0];
        }
        catch (Exception e)
        {
            return 3;
        }
    }
    /// <summary>
    /// Gets the PVPT wo integral by index.
    /// </summary>
    /// <returns>The PVPT wo integral by index.</returns>
    /// <param name="vIndex">V index.</param>
    public static uint PVPTwoIntegralByIndex(int vIndex)
    {
        // An index at or past the end returns 0. Only TwoFirst is ever added, so any index above 0
        // yields 0.
        if (vIndex < m_PVPTwoIntegralList.Count)
        {
            return m_PVPTwoIntegralList[vIndex];
        }
        return 0;
    }

    /// <summary>
    /// Set once by Singleton and never reset here.
    /// </summary>
    private static DataConfigGame m_Instance = null;

    /// <summary>
    /// This needs a scene object named "UserDataConfigInfo"; without one, Find returns null and
    /// AddComponent throws. The first component created is cached and returned afterwards.
    /// </summary>
    public static DataConfigGame Singleton()
    {
        if (m_Instance == null)
        {
            // GameObject.Find matches only active objects, so an inactive "UserDataConfigInfo"
            // counts as missing.
            GameObject go = GameObject.Find("UserDataConfigInfo");
            m_Instance = go.AddComponent<DataConfigGame>();
        }
        return m_Instance;
    }

    /// <summary>
    /// A node that is absent leaves the field at its declared default or its previous value. A node
    /// with malformed text throws and stops every read after it. The XmlConvert calls parse
    /// culture-invariantly, while int.Parse and uint.Parse follow the current culture.
    /// </summary>
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        // One variable is reused for every lookup. Each block reassigns it before testing for
        // null, so no block sees another's node.
        XmlNode tmpNode = null;

        tmpNode = xmlDoc.SelectSingleNode("DataSet/protalURL");
        if (tmpNode != null)
        {
            // The text is stored without trimming, so whitespace inside the node stays part of the
            // value.
            protalURL = tmpNode.InnerText;
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Car_Sale_Full_Flag");
        if(tmpNode != null)
        {
            // Kept as text; it is never parsed into a number here.
            Car_Sale_Full_Flag = tmpNode.InnerText;
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/Worth");
        if (tmpNode != null)
        {
            // InnerXml is used rather than InnerText. For plain number lists the two match, but
            // child elements or entity references would reach the splitter unresolved.
            string valueStr = tmpNode.InnerXml;
            CarTeam_Worth = CommonFunction.Split<uint>(valueStr, ',').ToArray<uint>();
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/CreatCost");
        if (tmpNode != null)
        {
            // For example, "1_500" gives type 1 and cost 500, while "1_500_9" has three parts and
            // changes neither.
            uint[] v = CommonFunction.Split<uint>(tmpNode.InnerXml, '_').ToArray<uint>();
            // The type and amount are assigned only when exactly two values are present; otherwise
            // both keep their previous values.
            if (v != null && v.Length == 2)
            {
                CarTeam_CreatCostType = v[0];
                CarTeam_CreatCost = v[1];
            }
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/MaintainTime");
        if (tmpNode != null)
        {
            uint[] v = CommonFunction.Split<uint>(tmpNode.InnerXml, ',').ToArray<uint>();
            // The minimum and maximum are assigned together only when exactly two values are
            // given.
            if (v != null && v.Length == 2)
            {
                CarTeam_MinMaintainTime = v[0];
                CarTeam_MaxMaintainTime = v[1];
            }
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/JoinCost");
        if (tmpNode != null)
        {
            // Same "type_amount" layout and two-value rule as CreatCost.
            uint[] v = CommonFunction.Split<uint>(tmpNode.InnerXml, '_').ToArray<uint>();
            if (v != null && v.Length == 2)
            {
                CarTeam_JoinCostType = v[0];
                CarTeam_JoinCost = v[1];
            }
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/NeedWorth");
        if (tmpNode != null)
        {
            // Any nonzero number counts as true.
            CarTeam_NeedWorth = (XmlConvert.ToUInt32(tmpNode.InnerText) == 0) ? false : true;
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/ProtectTime");
        if (tmpNode != null)
        {
            // XmlConvert.ToUInt32 throws on negative, fractional or empty text. The same holds for
            // every ToUInt32 read below.
            CarTeam_ProtectTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/KickedCD");
        if (tmpNode != null)
        {
            CarTeam_KickedCD = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/OutLimitTime");
        if (tmpNode != null)
        {
            // The OutLimitTime node feeds CarTeam_EscapeCD.
            CarTeam_EscapeCD = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Campaign/GoldenRaceActivity");
        if (tmpNode != null)
        {
            // This Campaign value is read here, among the CarTeam reads, with the invariant '.'
            // decimal point.
            GoldActivityFactor = XmlConvert.ToDouble(tmpNode.InnerText);
        }
        
        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/TeamNameLength");
        if (tmpNode != null)
        {
            CarTeam_TeamNameLength = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/Contribution");
        if (tmpNode != null)
        {
            // The Contribution node feeds CarTeam_ticketID.
            CarTeam_ticketID = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/CaptainOutlineTime");
        if (tmpNode != null)
        {
            CaptainOutlineTime  = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/AccuseTime");
        if (tmpNode != null)
        {
            AccuseTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/DiamondDonateLevel");
        if(tmpNode != null)
        {
            // The DiamondDonateLevel node feeds the VIP level needed for diamond donations.
            CarTeam_donateDiamondNeedVipLv = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/IsOpenActivityAD");
        // Only the exact text "1" enables this; "true" or " 1" reads as false.
        if (tmpNode != null)
            IsOpenActivityAD = tmpNode.InnerText == "1";

        tmpNode = xmlDoc.SelectSingleNode("DataSet/GRemind/GRemindDefaultSelect");
        // Like IsOpenActivityAD, only the exact text "1" sets this true.
        if (tmpNode != null)
            GRemindDefaultSelect = tmpNode.InnerText == "1";

        tmpNode = xmlDoc.SelectSingleNode("DataSet/GRemind/GRemindCollectNo2Time");
        // Each GRemind time is parsed as a float, so "1.5" is accepted here.
        if (tmpNode != null)
            GRemindCollectNo2Time = XmlConvert.ToSingle(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/GRemind/GRemindDriftTime");
        if (tmpNode != null)
            GRemindDriftTime = XmlConvert.ToSingle(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/GRemind/GRemindSpaceTime");
        if (tmpNode != null)
            GRemindSpaceTime = XmlConvert.ToSingle(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/GRemind/GRemindFullNo2Time");
        if (tmpNode != null)
            GRemindFullNo2Time = XmlConvert.ToSingle(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/GRemind/GRemindFrctionTime");
        if (tmpNode != null)
            GRemindFrctionTime = XmlConvert.ToSingle(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/GRemind/GRemindBreakTime");
        if (tmpNode != null)
            GRemindBreakTime = XmlConvert.ToSingle(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/SpeedUp/SuperSpeedUpLv1");
        if (tmpNode != null)
        {
            // The parsed floats are copied into a new list, and that list is appended as the next
            // level.
            SuperSpeedUpValue.Add(new List<float>(OtherTool.SplitToFloat(tmpNode.InnerText, ',')));
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/SpeedUp/SuperSpeedUpLv2");
        if (tmpNode != null)
        {
            // With only this node present, it becomes index 0 and is returned for every level.
            SuperSpeedUpValue.Add(new List<float>(OtherTool.SplitToFloat(tmpNode.InnerText, ',')));
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/KickCost");
        // valueS is shared by the KickCost, Friend/Delete and Friend/Given blocks, and each block
        // overwrites it before use.
        string valueS = string.Empty;
        if (tmpNode != null)
        {
            valueS = tmpNode.InnerXml;
            // KickCost is separated by ',', unlike CreatCost and JoinCost, which use '_'. Each
            // field is optional, so a single value sets only the type.
            uint[] vv = OtherTool.SplitToUInt(valueS, ',');
            if (vv != null && vv.Length > 0)
            {
                // For example, "2" sets only the type to 2, while "2,50" sets the type to 2 and
                // the cost to 50.
                if (vv.Length >= 1)
                    CarTeam_KickMemberCostType = vv[0];
                if (vv.Length >= 2)
                    CarTeam_KickMemberCost = vv[1];
            }

        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Indiana/IndianaDiamond");
        if (tmpNode != null)
        {
            IndianaDiamond = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Indiana/FreeLimit");
        if (tmpNode != null)
        {
            FreeLimit = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Indiana/IndianahonorRatio");
        if (tmpNode != null)
        {
            LotteryHonorRatio = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Indiana/LotteryMaxTimes");
        if (tmpNode != null)
        {
            LotteryMaxTimes = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Girl/IntoPlaySound");
        if (tmpNode != null)
        {
            // Any nonzero number turns the sound on.
            Girl_intoPlaySound = XmlConvert.ToUInt32(tmpNode.InnerText) != 0;
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/ScreenOffTime");
        if (tmpNode != null)
        {
            m_ScreenOffTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/LoadingTipTime");
        if (tmpNode != null)
        {
            // The value is parsed as an unsigned integer, so a fractional value such as "1.5"
            // throws, even though the field is a float.
            LoadingTipTime = (float)XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        // 聊天
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/OpenChatFlag");
        if (tmpNode != null)
        {
            // Any nonzero number opens chat, so "2" counts as on.
            m_OpenChatFlag = XmlConvert.ToUInt32(tmpNode.InnerText) != 0;
        }

        // 月卡是否显示
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/MonthCardOpen");
        if (tmpNode != null)
        {
            // Like the chat flag, any nonzero value shows the month card.
            m_ISMonthCardOpen = XmlConvert.ToUInt32(tmpNode.InnerText) != 0;
        }

        // 激活码充值
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/ActiveCodeOpen");
        if (tmpNode != null)
        {
            m_ISActivityCodeOpen = XmlConvert.ToUInt32(tmpNode.InnerText) != 0;
        }

        // 活动系数
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/ExchangeRate");
        if (tmpNode != null)
        {
            m_ExchangeRate = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/RefreshReqPlayerInfoTime");
        if (tmpNode != null)
        {
            // Parsed as a float, unlike LoadingTipTime.
            m_RefreshReqPlayerInfoTime = XmlConvert.ToSingle(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/DefaultPlayerHighMesh");
        if (tmpNode != null)
        {
            // Only the exact text "1" keeps the high mesh on.
            DefaultPlayerHighMesh = tmpNode.InnerText == "1";
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/MaxSpeedWithNo2");
        if (tmpNode != null)
        {
            // Any int is stored as given, with no check against the eMaxSpeedWithNo2Type
            // constants, so 5 is kept as 5.
            m_MaxSpeedWithNo2Type = XmlConvert.ToInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/TeamRace/RaceSecond");
        if (tmpNode != null)
        {
            // For example, 72000 here and 3600 for RewardSecond make IsTeamRaceRewardTime true
            // between 01:00 and 20:00.
            CarTeam_gameStartTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/TeamRace/RewardSecond");
        if (tmpNode != null)
        {
            CarTeam_gameRewardTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/TeamRace/RaceTime");
        if (tmpNode != null)
        {
            // The display text replaces the old one as given and is not checked against
            // RaceSecond.
            CarTeam_gameStartTimeTxt = tmpNode.InnerText;
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/TeamRace/RewardTime");
        if (tmpNode != null)
        {
            CarTeam_gameRewardTimeTxt = tmpNode.InnerText;
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/TeamRace/Power");
        if (tmpNode != null)
        {
            // The TeamRace/Power node overwrites the default of 30.
            m_CarTeamPower = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/RankList/TeamRefreshTime");
        if (tmpNode != null)
        {
            // TeamRefreshTime feeds CarTeam_RankReqSpaceTime.
            CarTeam_RankReqSpaceTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }


        tmpNode = xmlDoc.SelectSingleNode("DataSet/PVPRace/SixFirst");
        if (tmpNode != null)
        {
            // Points are appended in first, second, third order, so index 0 is first place only
            // when SixFirst is present. A missing earlier node shifts the later ones down.
            m_PVPSixIntegralList.Add(XmlConvert.ToUInt32(tmpNode.InnerText));
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/PVPRace/SixSecond");
        if (tmpNode != null)
        {
            m_PVPSixIntegralList.Add(XmlConvert.ToUInt32(tmpNode.InnerText));
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/PVPRace/SixThird");
        if (tmpNode != null)
        {
            m_PVPSixIntegralList.Add(XmlConvert.ToUInt32(tmpNode.InnerText));
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/PVPRace/TwoFirst");
        if (tmpNode != null)
        {
            // This is the only value the two-player list receives.
            m_PVPTwoIntegralList.Add(XmlConvert.ToUInt32(tmpNode.InnerText));
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/Porps_great_MinGold");
        if (tmpNode != null)
        {
            // The int converts implicitly into ObscuredInt.
            m_GreatGlodNum_Min = XmlConvert.ToInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/Porps_great_MidGold");
        if (tmpNode != null)
        {
            // The MidGold node fills the middle amount.
            m_GreatGlodNum_Mid = XmlConvert.ToInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/Porps_great_BigGold");
        if (tmpNode != null)
        {
            // The BigGold node fills m_GreatGlodNum_Max.
            m_GreatGlodNum_Max = XmlConvert.ToInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/CrashSpeed/SpeedUpPercent");
        if (tmpNode != null)
        {
            // The float converts into ObscuredFloat.
            m_CrashSpeed = XmlConvert.ToSingle(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/PlayTime");
        if (tmpNode != null)
            BigLeaguePlayTime = int.Parse(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/PlaySpeed");
        if (tmpNode != null)
            BigLeaguePlaySpeed = XmlConvert.ToSingle(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/JoinTicketID");
        // uint.Parse is used here, and it throws on empty, negative or fractional text.
        if (tmpNode != null)
            BigLeagueTicketID = uint.Parse(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/ExtraTicketID");
        if (tmpNode != null)
            BigLeagueViceTicketID = uint.Parse(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/JoinTicketShopID");
        if (tmpNode != null)
            BigLeagueJoinTicketShopID = uint.Parse(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/ExtraTicketShopID");
        if (tmpNode != null)
            BigLeagueExtraTicketShopID = uint.Parse(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/RewardNum0");
        // Each reward number and limit is read on its own, so the file may set one without the
        // other.
        if (tmpNode != null)
            BigLeagueRewardNum0 = XmlConvert.ToSingle(tmpNode.InnerText);
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/RewardLimit0");
        if (tmpNode != null)
            BigLeagueRewardLimit0 = XmlConvert.ToSingle(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/RewardNum1");
        if (tmpNode != null)
            BigLeagueRewardNum1 = XmlConvert.ToSingle(tmpNode.InnerText);
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/RewardLimit1");
        if (tmpNode != null)
            BigLeagueRewardLimit1 = XmlConvert.ToSingle(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/RewardNum2");
        if (tmpNode != null)
            BigLeagueRewardNum2 = XmlConvert.ToSingle(tmpNode.InnerText);
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/RewardLimit2");
        if (tmpNode != null)
            BigLeagueRewardLimit2 = XmlConvert.ToSingle(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/RewardNum3");
        if (tmpNode != null)
            BigLeagueRewardNum3 = XmlConvert.ToSingle(tmpNode.InnerText);
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Great/RewardLimit3");
        if (tmpNode != null)
            BigLeagueRewardLimit3 = XmlConvert.ToSingle(tmpNode.InnerText);


        tmpNode = xmlDoc.SelectSingleNode("DataSet/LeagueMatch/DefaultRank");
        if (tmpNode != null)
            WorldMatchDefaultRank = uint.Parse(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/LeagueMatch/ClassifyTimes");
        if (tmpNode != null)
            WorldMatchClassifyTimes = uint.Parse(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/LeagueMatch/DefaultGrade");
        // The DefaultGrade node feeds WorldMatchInitGrade.
        if (tmpNode != null)
            WorldMatchInitGrade = uint.Parse(tmpNode.InnerText);

        // 副卡不显示最大等级
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Rune/RuneNotShowMaxLevel");
        if (tmpNode != null)
            RuneNotShowMaxLevel = uint.Parse(tmpNode.InnerText);

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Energy/EnergyRecovery");
        if (tmpNode != null)
        {
            // The three Energy values are read independently of one another.
            EnergyRecovery = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Energy/EnergyRecoveryTime");
        if (tmpNode != null)
        {
            EnergyRecoveryTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Energy/EnergyBuying");
        if (tmpNode != null)
        {
            EnergyBuying = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Instance/FrontStarOpen");
        if (tmpNode != null)
        {
            FrontStarOpen = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Instance/TargetReward");
        if (tmpNode != null)
        {
            TargetReward = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Instance/CarTeamReward");
        if (tmpNode != null)
        {
            // The CarTeamReward array is replaced as a whole each time the node exists.
            CarTeamReward = OtherTool.SplitToUInt(tmpNode.InnerText, ',');
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/IsMonitor");
        if(tmpNode != null)
        {
            // Only the value 1 enables monitoring; unlike the flags read with "!= 0", a value of 2
            // disables it.
            IsMonitor = XmlConvert.ToUInt32(tmpNode.InnerText) == 1;
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/OpenChatLevelID");
        if(tmpNode != null)
        {
            // Parsed as a signed int, matching the field.
            OpenChatLevelID = XmlConvert.ToInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/LanbetecShareAppID");
        if (tmpNode != null)
        {
            // Stored as the raw node text.
            LanbetecShareAppID = tmpNode.InnerText;
        }
        #region Instance

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Instance/ReturnMain");
        // This list is recreated on every read, unlike the other lists, which keep appending.
        m_ReturnMainList = new List<string[]>();
        if (tmpNode != null)
        {
            // For example, "a_b,c_d" yields the arrays {"a","b"} and {"c","d"}. String.Split keeps
            // empty entries, so a trailing ',' adds the array {""}.
            foreach (string value in tmpNode.InnerText.Split (','))
            {
                // Each ',' entry is split on '_' as given, without a length check, so consumers
                // see arrays of whatever length the file holds.
                m_ReturnMainList.Add (value.Split ('_'));
            }
        }

        tmpNode = xmlDoc.SelectSingleNode ("DataSet/Instance/ServerDefaultInsID");
        if(tmpNode != null)
        {
            // Replaces the default 100001.
            CarrerStartID = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        #endregion

        #region Task

        tmpNode = xmlDoc.SelectSingleNode("DataSet/OpenTask/UpdateTask");

        if (tmpNode != null)
        {
            // The OpenTask/UpdateTask node feeds OpenTask.
            OpenTask = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        #endregion

        #region SubUnit

        tmpNode = xmlDoc.SelectSingleNode("DataSet/SubUnit/ExpGold");

        if (tmpNode != null)
        {
            // The text must contain a '_' with a number on each side, or parsing throws.
            string[] v = tmpNode.InnerText.Split('_');

            // For example, "3_200" gives type 3 and cost 200. Parts after the second are ignored.
            PartUpCostType = uint.Parse(v[0]);
            PartUpCostNum = uint.Parse(v[1]);
        }
        #endregion

        #region Change Name
        tmpNode = xmlDoc.SelectSingleNode("DataSet/PlayerName/Change");
        // Stored as strings, so no part is checked to be numeric.
        if (tmpNode != null)
            m_changeNameCost = tmpNode.InnerText.Split('_');
        #endregion

        #region 修理
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Repair/HalfPriceRepairStart");
        if (tmpNode != null)
            m_HalfPriceRepairStart = OtherTool.SplitToUInt(tmpNode.InnerText, '_');

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Repair/HalfPriceRepairEnd");
        if (tmpNode != null)
            m_HalfPriceRepairEnd = OtherTool.SplitToUInt(tmpNode.InnerText, '_');

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Repair/RepairActiveParam");
        if (tmpNode != null)
            m_RepairActiveParam = XmlConvert.ToSingle(tmpNode.InnerText);
        #endregion

        #region 替换账号
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Agent/AgentOpen");
        if (tmpNode != null)
            m_canAgent = int.Parse(tmpNode.InnerText) == 1;
        #endregion

        #region 车辆价值
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Worth/unit");
        if (tmpNode != null)
        {
            Worth_unit = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        #endregion

        #region 叫好友
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Friend/Linmit");
        if (tmpNode != null)
        {
            // Read from the Friend/Linmit node.
            Friend_Limit = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Friend/Delete");
        if (tmpNode != null)
        {
            valueS = tmpNode.InnerXml;
            // The fields are positional: the can-delete flag, then the cost type, then the cost
            // amount. Fields that are absent keep their previous values.
            int[] vv = OtherTool.SplitToInt(valueS, ',');
            if (vv != null && vv.Length > 0)
            {
                // For example, "1,2,50" allows deletion at a cost of type 2 and amount 50, while
                // "0" only turns deletion off.
                if (vv.Length >= 1)
                    Friend_CanDel = vv[0] != 0;
                if (vv.Length >= 2)
                    Friend_CostType = vv[1];
                if (vv.Length >= 3)
                    Friend_CancelCost = vv[2];
            }
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Friend/Given");
        if (tmpNode != null)
        {
            valueS = tmpNode.InnerXml;
            // The fields are positional: the give count, then the give type, then the reset time.
            uint[] vv = OtherTool.SplitToUInt(valueS, ',');
            if (vv != null && vv.Length > 0)
            {
                // For example, "5,1,14" gives 5 gifts, give type 1 and reset value 14.
                if (vv.Length >= 1)
                    Friend_BeGivenCount = vv[0];
                if (vv.Length >= 2)
                    Friend_GivenType = vv[1];
                if (vv.Length >= 3)
                    Friend_PresentResetTime = vv[2];
            }
        }

        #endregion
        #region activity
        tmpNode = xmlDoc.SelectSingleNode ("DataSet/Campaign/ActiveIns");
        if (tmpNode != null) {
            // The Campaign/ActiveIns node feeds activity_pass_checkpoint.
            activity_pass_checkpoint = XmlConvert.ToUInt32 (tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode ("DataSet/Campaign/UpdateOffID");
        if (tmpNode != null) {
            // The UpdateOffID node feeds refitSaleBuffID.
            refitSaleBuffID = XmlConvert.ToUInt32 (tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/platform/RefitType");
        if (tmpNode != null)
        {
            platformItemRefitType = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Campaign/InvestGain");
        if (tmpNode != null) {
            // Replaces the default 600.
            investGain = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Campaign/InvestGainOpenTime");
        if (tmpNode != null) {
            InvestGainOpenTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Campaign/InvestGainEffectTime");
        if (tmpNode != null) {
            InvestGainEffectTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        #endregion

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Game/ReportGameCarSpeedStartTime");
        if (tmpNode != null) {
            // The report timings from the Game section are read as floats.
            ReportGameCarSpeedStartTime = XmlConvert.ToSingle(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Game/ReportGameCarSpeedSpaceTime");
        if (tmpNode != null) {
            ReportGameCarSpeedSpaceTime = XmlConvert.ToSingle(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Game/ReportGameCarState");
        if (tmpNode != null) {
            // Only the exact text "1" keeps speed reports on.
            ReportGameCarState = tmpNode.InnerText == "1";
        }

        tmpNode = xmlDoc.SelectSingleNode ("DataSet/Game/RecordCarPathMaxTime");
        if (tmpNode != null) {
            RecordCarPathMaxTime = XmlConvert.ToSingle(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode ("DataSet/Ralvilor/RalvilorLinkURL");
        if (tmpNode != null) {
            // The Ralvilor nodes each replace one string with their raw text.
            RalvilorLinkURL = tmpNode.InnerText;
        }

        tmpNode = xmlDoc.SelectSingleNode ("DataSet/Ralvilor/RalvilorDefaultTitle");
        if (tmpNode != null) {
            RalvilorDefaultTitle = tmpNode.InnerText;
        }

        tmpNode = xmlDoc.SelectSingleNode ("DataSet/Ralvilor/RalvilorDefaultSubTitle");
        if (tmpNode != null) {
            RalvilorDefaultSubTitle = tmpNode.InnerText;
        }

        tmpNode = xmlDoc.SelectSingleNode ("DataSet/Ralvilor/RalvilorDefaultDescrition");
        if (tmpNode != null) {
            RalvilorDefaultDescrition = tmpNode.InnerText;
        }

        tmpNode = xmlDoc.SelectSingleNode ("DataSet/Ralvilor/RalvilorPictureURL");
        if (tmpNode != null) {
            RalvilorPictureURL = tmpNode.InnerText;
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/PVPRace/pvpWinning");
        if (tmpNode != null)
        {
            // Values are appended, so a repeated read duplicates the streak thresholds.
            uint[] wNumber = CommonFunction.Split<uint>(tmpNode.InnerXml, ',').ToArray<uint>();
            if (wNumber!=null) {
                for (int i = 0; i < wNumber.Length; i++)
                {
                    pvp_winning_streak.Add(wNumber[i]);
                }
            }
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/PVPRace/pvpWinningLang");
        if (tmpNode != null)
        {
            // The notify texts are appended in file order and so pair by index with
            // pvp_winning_streak only if both lists have the same length.
            string[] pvpWinningNotify = CommonFunction.Split<string>(tmpNode.InnerXml, ',').ToArray<string>();
            if (pvpWinningNotify != null)
            {
                for (int i = 0; i < pvpWinningNotify.Length; i++)
                {
                    pvp_winning_notify.Add(pvpWinningNotify[i]);
                }
            }
        }



        // 功能开放副本
        tmpNode = xmlDoc.SelectSingleNode ("DataSet/OpenIns/CarTeam");
        if (tmpNode != null) {
            // OpenIns/CarTeam feeds the fleet_open_copy pair; "100,3" gives id 100 and star count
            // 3.
            uint[] fleetbonus = CommonFunction.Split<uint>(tmpNode.InnerXml, ',').ToArray<uint>();
            // Both the id and the star count are set only when exactly two values are given.
            if (fleetbonus != null && fleetbonus.Length == 2) {
                fleet_open_copy_id = fleetbonus [0];
                fleet_open_copy_star = fleetbonus [1];
            }
        }
        tmpNode = xmlDoc.SelectSingleNode ("DataSet/OpenIns/Lottery");
        if (tmpNode != null) {
            // OpenIns/Lottery follows the same two-value rule.
            uint[] fleetbonus = CommonFunction.Split<uint>(tmpNode.InnerXml, ',').ToArray<uint>();
            if (fleetbonus != null && fleetbonus.Length == 2) {
                lottery_open_copy_id = fleetbonus [0];
                lottery_open_copy_star = fleetbonus [1];
            }
        }
        tmpNode = xmlDoc.SelectSingleNode ("DataSet/OpenIns/Update");
        if (tmpNode != null) {
            // The same OpenIns/Update node is read again further down into Update, which keeps all
            // of its values.
            uint[] fleetbonus = CommonFunction.Split<uint>(tmpNode.InnerXml, ',').ToArray<uint>();
            if (fleetbonus != null && fleetbonus.Length == 2) {
                update_open_copy_id = fleetbonus [0];
                update_open_copy_star = fleetbonus [1];
            }
        }
        tmpNode = xmlDoc.SelectSingleNode ("DataSet/OpenIns/LeagueMatch");
        if (tmpNode != null) {
            // OpenIns/LeagueMatch feeds the world_match_open_copy pair.
            uint[] fleetbonus = CommonFunction.Split<uint>(tmpNode.InnerXml, ',').ToArray<uint>();
            if (fleetbonus != null && fleetbonus.Length == 2) {
                world_match_open_copy_id = fleetbonus [0];
                world_match_open_copy_star = fleetbonus [1];
            }
        }
        #region 3DTouch
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/IOS3DTouch");
        // Only the exact text "1" enables this.
        if (tmpNode != null)
            IOS3DTouch = tmpNode.InnerText == "1";
        #endregion

        #region 开放参数
        tmpNode = xmlDoc.SelectSingleNode("DataSet/RankList/GreatRankMax");
        if (tmpNode != null) {
            // The RankList maxima are stored as unsigned values.
            GreatRankMax = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/RankList/MasterRankMax");
        if (tmpNode != null) {
            MasterRankMax = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/RankList/RefreshTime");
        if (tmpNode != null) {
            // RankList/RefreshTime feeds RefreshTime.
            RefreshTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/PVPRace/PVPOpenTime");
        if (tmpNode != null) {
            PVPOpenTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/PVPRace/PVPCloseTime");
        if (tmpNode != null) {
            PVPCloseTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/PVPRace/Ping");
        if (tmpNode != null) {
            // PVPRace/Ping feeds the Ping field.
            Ping = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/PVPRace/FirstWin");
        if (tmpNode != null) {
            FirstWin = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/PVPRace/FirstWinTime");
        if (tmpNode != null) {
            FirstWinTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Instance/CarrerPlayerPos");
        if (tmpNode != null) {
            // A signed int, so negative positions parse without error.
            CarrerPlayerPos =XmlConvert.ToInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Instance/CarrerAIPosWithVIP");
        if (tmpNode != null)
        {
            // Only the exact text "1" sets this true.
            CarrerAIPosWithVIP = tmpNode.InnerText == "1";
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Instance/BigRewardAIPosWithVIP");
        // Only the exact text "1" sets this true.
        if (tmpNode != null)
        {
            BigRewardAIPosWithVIP = tmpNode.InnerText == "1";
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Chat/WorldInterval");
        if (tmpNode != null) {
            // The Chat/FirendInterval node feeds FirendInterval.
            WorldInterval = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Chat/FirendInterval");
        if (tmpNode != null) {
            FirendInterval = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Chat/LimitTime");
        if (tmpNode != null) {
            // LimitTime is read from the Chat section.
            LimitTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Chat/MaxTime");
        if (tmpNode != null) {
            MaxTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Portrait/PortraitCount");
        if (tmpNode != null) {
            // Portrait/PortraitCount feeds LocationPortraitCount.
            LocationPortraitCount = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Cache/Max");
        if (tmpNode != null) {
            // The Cache/Max node feeds MinLimitMemory.
            MinLimitMemory = XmlConvert.ToUInt32(tmpNode.InnerText);
        }


        tmpNode = xmlDoc.SelectSingleNode("DataSet/Challenge/LengthStart");
        if (tmpNode != null) {
            // The four Challenge length and drift bounds are read one by one, with no check that
            // start is below end.
            LengthStart = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Challenge/LengthEnd");
        if (tmpNode != null) {
            LengthEnd = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Challenge/DriftStart");
        if (tmpNode != null) {
            DriftStart = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Challenge/DriftEnd");
        if (tmpNode != null) {
            DriftEnd = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarTeam/CarTeamChallengeLv");
        if (tmpNode != null) {
            CarTeamChallengeLv = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Campaign/BigRewardOpen");
        if (tmpNode != null) {
            // The Campaign open values stay numbers, so callers decide what each value means.
            BigRewardOpen = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Campaign/LeagueMatchOpen");
        if (tmpNode != null) {
            LeagueMatchOpen = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Campaign/HotActivity");
        if (tmpNode != null) {
            HotActivity = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Campaign/BmwRace");
        if (tmpNode != null) {
            BmwRace = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Campaign/MadRace");
        if (tmpNode != null) {
            MadRace = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Lanbetec/LanbetecResourceID");
        if (tmpNode != null) {
            // Replaced as a whole array each time the node exists.
            LanbetecResourceID = OtherTool.SplitToUInt(tmpNode.InnerText, ',');
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Lanbetec/LanbetecActivityOpen");
        if (tmpNode != null) {
            LanbetecActivityOpen = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/Common/PopBmw");
        if (tmpNode != null) {
            PopBmw = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Campaign/CarSaleReqWaitTime");
        if (tmpNode != null) {
            // Parsed as a float, so fractional waits are allowed.
            CarSaleReqWaitTime = XmlConvert.ToSingle(tmpNode.InnerText);
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarAppear/Appear");
        if (tmpNode != null) {
            // The CarAppear nodes feed Appear and HalfPriceTime.
            Appear = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarAppear/HalfPriceTime");
        if (tmpNode != null) {
            HalfPriceTime = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        // This re-reads the node used for update_open_copy_id and update_open_copy_star, keeping
        // the whole array whatever its length.
        tmpNode = xmlDoc.SelectSingleNode("DataSet/OpenIns/Update");
        if (tmpNode != null) {
            // With "100,3", both the update_open_copy pair and this array are set. With "100,3,7",
            // only this array changes.
            Update = OtherTool.SplitToUInt(tmpNode.InnerText, ',');
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/OpenIns/BuyCar");
        if (tmpNode != null) {
            BuyCar = OtherTool.SplitToUInt(tmpNode.InnerText, ',');
        }
        #endregion

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Energy/UpTimes");
        if (tmpNode != null) {
            // The Energy/UpTimes node feeds m_BuyPhysicalMax.
            m_BuyPhysicalMax = XmlConvert.ToUInt32(tmpNode.InnerText);
        }

        #region 比赛设定
        // Unlike the optional reads above, every buy-time node from here down must exist, or
        // reading throws.
        ConvertToBuyTimeInfo(ref Classical_Distance_Time_Add, ref Classical_Distance_Time_Price, xmlDoc, "DataSet/ClassicRace/TimeRaceBuyTime");
        ConvertToBuyTimeInfo(ref Classical_Drift_Time_Add, ref Classical_Drift_Time_Price, xmlDoc, "DataSet/ClassicRace/DriftRaceBuyTime");
        ConvertToBuyTimeInfo(ref Classical_No2_Time_Add, ref Classical_No2_Time_Price, xmlDoc, "DataSet/ClassicRace/N2ORaceBuyTime");

        // If a node is missing partway through, the lists filled by the earlier calls keep their
        // new entries and the later lists are left untouched.
        ConvertToBuyTimeInfo(ref Challenge_No2_Time_Add, ref Challenge_No2_Time_Price, xmlDoc, "DataSet/Challenge/ChallengeN2ORaceBuyTime");
        ConvertToBuyTimeInfo(ref Challenge_Drift_Time_Add, ref Challenge_Drift_Time_Price, xmlDoc, "DataSet/Challenge/ChallengeDriftRaceBuyTime");

        // MadTimeRaceBuyTime feeds the MadMan_Distance lists.
        ConvertToBuyTimeInfo(ref MadMan_Distance_Time_Add, ref MadMan_Distance_Time_Price, xmlDoc, "DataSet/MadMan/MadTimeRaceBuyTime");
        ConvertToBuyTimeInfo(ref MadMan_Drift_Time_Add, ref MadMan_Drift_Time_Price, xmlDoc, "DataSet/MadMan/MadDriftRaceBuyTime");
        ConvertToBuyTimeInfo(ref MadMan_No2_Time_Add, ref MadMan_No2_Time_Price, xmlDoc, "DataSet/MadMan/MadN2ORaceBuyTime");

        ConvertToBuyTimeInfo(ref Team_Distance_Time_Add, ref Team_Distance_Time_Price, xmlDoc, "DataSet/TeamRace/TeamRaceBuyTime");


        // 奖励 经典赛
        ConvertTobuyTimeReward(ref BuyTimeNo2RewardList, xmlDoc, "DataSet/ClassicRace/N2ORaceBuyReward");
        ConvertTobuyTimeReward(ref BuyTimeDriftRewardList, xmlDoc, "DataSet/ClassicRace/DriftRaceBuyReward");
        // TimeRaceBuyReward fills the Distance reward list, matching how TimeRaceBuyTime fills
        // Classical_Distance.
        ConvertTobuyTimeReward(ref BuyTimeDistanceRewardList, xmlDoc, "DataSet/ClassicRace/TimeRaceBuyReward");

        // 疯狂赛奖励
        ConvertTobuyTimeReward(ref MadManBuyTimeNo2RewardList, xmlDoc, "DataSet/MadMan/MadN2ORaceBuyReward");
        ConvertTobuyTimeReward(ref MadManBuyTimeDriftRewardList, xmlDoc, "DataSet/MadMan/MadDriftRaceBuyReward");
        ConvertTobuyTimeReward(ref MadManBuyTimeDistanceRewardList, xmlDoc, "DataSet/MadMan/MadTimeRaceBuyReward");

        // 挑战赛奖励
        ConvertTobuyTimeReward(ref ChallengeBuyTimeDistanceRewardList, xmlDoc, "DataSet/Challenge/ChallengeN2ORaceBuyReward");
        ConvertTobuyTimeReward(ref ChallengeBuyTimeDriftRewardList, xmlDoc, "DataSet/Challenge/ChallengeDriftRaceBuyReward");

        // 车队赛
        ConvertTobuyTimeReward(ref TeamBuyTimeDistanceRewardList, xmlDoc, "DataSet/TeamRace/TeamRaceBuyReward");


        // These direct reads require the nodes to be present. They keep the raw text that
        // getRaceRewardList can parse later.
        m_TeamRaceBuyRewardStr = xmlDoc.SelectSingleNode("DataSet/TeamRace/TeamRaceBuyReward").InnerText;
        // TeamRaceParam has no null check, so its absence throws before any later field is set.
        string param = xmlDoc.SelectSingleNode("DataSet/TeamRace/TeamRaceParam").InnerText;
        m_TeamRaceParamList = OtherTool.SplitToFloat(param, ',');

        // These strings are replaced on each read, while the lists parsed from the same nodes are
        // appended.
        m_N2ORaceBuyRewardStr = xmlDoc.SelectSingleNode("DataSet/ClassicRace/N2ORaceBuyReward").InnerText;
        m_DriftRaceBuyRewardStr = xmlDoc.SelectSingleNode("DataSet/ClassicRace/DriftRaceBuyReward").InnerText;
        m_TimeRaceBuyRewardStr = xmlDoc.SelectSingleNode("DataSet/ClassicRace/TimeRaceBuyReward").InnerText;

        m_ChallengeN2ORaceBuyRewardStr = xmlDoc.SelectSingleNode("DataSet/Challenge/ChallengeN2ORaceBuyReward").InnerText;
        m_ChallengeDriftRaceBuyRewardStr = xmlDoc.SelectSingleNode("DataSet/Challenge/ChallengeDriftRaceBuyReward").InnerText;

        m_MadN2ORaceBuyRewardStr = xmlDoc.SelectSingleNode("DataSet/MadMan/MadN2ORaceBuyReward").InnerText;
        m_MadDriftRaceBuyRewardStr = xmlDoc.SelectSingleNode("DataSet/MadMan/MadDriftRaceBuyReward").InnerText;
        m_MadTimeRaceBuyRewardStr = xmlDoc.SelectSingleNode("DataSet/MadMan/MadTimeRaceBuyReward").InnerText;
        #endregion

        //解锁车辆
        tmpNode = xmlDoc.SelectSingleNode("DataSet/CarGiven/Instance");
        if (tmpNode != null)
        {
            // For example, "3_10001,5_10002" maps 3 to 10001 and 5 to 10002. Keys from earlier
            // reads that the new text does not mention are kept.
            string[] s1 = OtherTool.SplitToString(tmpNode.InnerText, ',');
            foreach (string s in s1)
            {
                string[] ss = OtherTool.SplitToString(s, '_');
                // Each entry is "key_value" and needs both parts. A repeated key keeps the last
                // value.
                unlockStar_Cars[XmlConvert.ToUInt32(ss[0])] = XmlConvert.ToUInt32(ss[1]);
            }
        }

        tmpNode = xmlDoc.SelectSingleNode("DataSet/Portrait/PlayerPortrait");
        if (tmpNode != null)
        {
            // The last value OnReadNode sets. Any throw above leaves it at its previous value.
            PlayerPortraitCount = XmlConvert.ToUInt32(tmpNode.InnerText);
        }
    }

    /// <summary>
    /// Parses "price_time" pairs separated by ','. For example, "10_5,20_10" appends prices 10 and
    /// 20 and times 5 and 10. Entries are appended, so the two lists stay index-aligned only if
    /// they start with equal lengths. The node must exist and every entry must hold at least two
    /// numbers, or the call throws.
    /// </summary>
    private void ConvertToBuyTimeInfo(ref List<ObscuredInt> TimeList, ref List<uint> PriceList, XmlDocument xmlDoc, string NodeName)
    {
        string[] result = OtherTool.SplitToString(xmlDoc.SelectSingleNode(NodeName).InnerText, ',');

        foreach (string s in result)
        {
            // Fields past the second are ignored, so "10_5_9" adds the same as "10_5".
            uint[] buyInfo = OtherTool.SplitToUInt(s, '_');
            PriceList.Add(buyInfo[0]);
            // The uint is narrowed to int before being stored as an ObscuredInt. Values above
            // int.MaxValue therefore do not keep their size.
            TimeList.Add(((int)buyInfo[1]));
        }
    }

    /// <summary>
    /// Each ',' entry becomes one reward, and each '|' part within it becomes one item written as
    /// "x_id_count". Only the second and third fields are kept. For example, "1_5_100|1_6_2" yields
    /// items (5,100) and (6,2). Every part needs three fields, and the node must exist.
    /// </summary>
    private void ConvertTobuyTimeReward(ref List<StructBuyTimeReward> RewardList, XmlDocument xmlDoc, string NodeName)
    {
        string[] result = OtherTool.SplitToString(xmlDoc.SelectSingleNode(NodeName).InnerText, ',');

        foreach (string s in result)
        {
            // A fresh reward is made for each ',' entry, so items from different entries never
            // mix.
            StructBuyTimeReward rewardInfo = new StructBuyTimeReward();

            foreach (string t in OtherTool.SplitToString(s, '|'))
            {
                // The first field is dropped. "2_7_30" and "9_7_30" both add the item (7, 30).
                uint[] v = OtherTool.SplitToUInt(t, '_');
                rewardInfo.mRewardInfo.Add(new StructBuyTimeRewardItemInfo(v[1], v[2]));
            }
            RewardList.Add(rewardInfo);
        }
    }

    /// <summary>
    /// Same ',' then '|' then '_' layout as the stored reward strings. Here, empty parts and parts
    /// with fewer than three fields are skipped rather than throwing. An entry with no usable part
    /// still adds an empty list, so outer indexes keep matching the entry order.
    /// </summary>
    public List<List<RewardElemInfo>> getRaceRewardList(string xml)
    {
        // A new object is assigned before each use, so no item reuses the previous one's fields.
        RewardElemInfo rewardInfo;

        List<List<RewardElemInfo>> awardList = new List<List<RewardElemInfo>>();

        foreach (string s in OtherTool.SplitToString(xml, ','))
        {
            List<RewardElemInfo> list = new List<RewardElemInfo>();
            // Plain Split keeps empty parts, so "1_5_100||" yields two empty strings, and the next
            // check skips them.
            string[] components = s.Split('|');
            for (int i = 0; i < components.Length; i++)
            {
                if (components[i] != string.Empty)
                {
                    string[] c = components[i].Split('_');
                    // A part such as "1_5" has only two fields and is skipped. Fields past the
                    // third are ignored.
                    if (c.Length >= 3)
                    {
                        rewardInfo = new RewardElemInfo();
                        // The first field is mapped through AwardHandle.GetRewardType. The
                        // remaining two fields are taken as id and amount.
                        rewardInfo.type = AwardHandle.GetRewardType(uint.Parse(c[0]));
                        // uint.Parse throws on non-numeric id or amount text, which ends the whole
                        // call.
                        rewardInfo.id = uint.Parse(c[1]);
                        rewardInfo.value = uint.Parse(c[2]);
                        list.Add(rewardInfo);
                    }
                }
            }
            // For example, "1_5_100|x,1_6_2" gives two lists: the first holds the 5/100 item, and
            // the second holds the 6/2 item.
            awardList.Add(list);
        }
        return awardList;
    }
    /// <summary>
    /// An instance property that reads only static fields, so every instance gives the same answer
    /// at a given moment.
    /// </summary>
    public bool IsTeamRaceRewardTime
    {
        get
        {
            uint passTime = TimeUtils.GetTodayPassSeconds;
            // True only while the seconds passed today lie in [CarTeam_gameRewardTime,
            // CarTeam_gameStartTime). For example, with 3600 and 72000 it is true from 01:00:00 up
            // to but not including 20:00:00. If the reward time is not below the start time, it is
            // never true.
            return (passTime >= CarTeam_gameRewardTime && passTime < CarTeam_gameStartTime);
        }
    }

    /// <summary>
    /// Nothing is cleared here, so the static values and appended lists stay as they are after
    /// Purge.
    /// </summary>
    public override void Purge()
    {
    }
}
