/*
 * Gathers process-wide static helpers and state. CommonFunction wraps string comparison and parses
 * delimited text into typed lists. GlobalCacheValueManager is a set of static fields holding
 * session values such as account, server address and port, realm and per-channel login tokens,
 * which other code reads and writes. GlobalConst holds view names, keys and limits as constants,
 * together with debug switches that can change at runtime and thin wrappers over Unity path and
 * device properties, while GlobalLanguage holds text keys. Every field and method shown is static,
 * so no instance is needed, and field initializers run before a class is first used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using static GameEvent;
using CodeStage;
using Object = UnityEngine.Object;

static public class CommonFunction 
{
    /// <summary>
    /// Returns String.Compare's culture-sensitive ordering, not a boolean: negative when vStr1
    /// sorts first, zero when the two are equal, positive otherwise. For example, ("a", "b") gives
    /// a negative value. A null argument sorts before any string, and two nulls compare equal.
    /// </summary>
    public static int CheckStringIsNew(string vStr1, string vStr2)
    {
        return String.Compare(vStr1, vStr2);
    }
   
    // 获取单个山豆建筑的最大等级
    public static int GetSingleBuildMaxLV(int vBuildType)
    {
        // 暂时都为1级
        return 1;
    }

    /// <summary>
    /// Splits str on one delimiter and converts every piece to T; only int, uint, float and string
    /// are handled. For example, Split&lt;int&gt;("3|5|8", '|') yields [3, 5, 8]. A null str throws
    /// before anything is parsed.
    /// </summary>
    public static List<T> Split<T>(string str, char split)
    {
        // Empty pieces are kept, so "1,,2" or an empty input produces an empty element. For the
        // numeric types that element makes Parse throw FormatException; for string it is added as
        // an empty string.
        string[] strValues = str.Split(split);
        List<T> valueList = new List<T>();
        // T is matched by exact type, so a nullable type such as int? does not match int and falls
        // through to the error branch.
        if (typeof(T) == typeof(int))
        {
            for (int i = 0; i < strValues.Length; ++i)
            {
                // The parsed value is boxed to object before the cast to T, because C# allows no
                // direct conversion from int to a generic parameter; the unbox succeeds because T
                // is int in this branch. int.Parse uses the current culture and accepts
                // surrounding whitespace and a leading sign.
                valueList.Add((T)((object)int.Parse(strValues[i])));
            }
        }
        else if (typeof(T) == typeof(uint))
        {
            for (int i = 0; i < strValues.Length; ++i)
            {
                // uint.Parse throws OverflowException on a negative piece such as "-1" and on
                // values above 4294967295.
                valueList.Add((T)((object)uint.Parse(strValues[i])));
            }
        }
        else if (typeof(T) == typeof(float))
        {
            for (int i = 0; i < strValues.Length; ++i)
            {
                // float.Parse uses the invariant culture, so "1.5" reads the same on locales
                // whose decimal mark is a comma.
                valueList.Add((T)((object)float.Parse(strValues[i], System.Globalization.CultureInfo.InvariantCulture)));
            }
        }
        else if (typeof(T) == typeof(string))
        {
            for (int i = 0; i < strValues.Length; ++i)
            {
                // Strings are added untouched, with no trimming, so "a, b" split on ',' gives "a"
                // and " b".
                valueList.Add((T)((object)strValues[i]));
            }
        }
        else
        {
            // For any other T nothing is parsed: the error is logged and the caller receives an
            // empty list, not an exception.
            Debug.LogError("Split : type error");
        }

        // If a Parse call throws partway through the loop, no partly filled list is returned; the
        // exception reaches the caller instead.
        return valueList;
    }
   
}
/// <summary>
/// Holds session and login values as static fields only, so every reader sees whatever any code in
/// the process last wrote.
/// </summary>
public class GlobalCacheValueManager
{
    /// <summary>
    /// Connection and credential values start as null or zero and are filled in elsewhere; nothing
    /// here checks that they are set before use.
    /// </summary>
    public static string account;
    public static string ip;
    public static uint port;
    public static string token;
    public static int state;
    public static string gameCheck;
    public static string hash;
    public static string userName;
    public static string password;
    public static uint serverRealmID;
    public static bool isUsePortal;
    public static float m_LastConnectTime;      //上一次链接时间



    public static string PPToken_Key;
    /// <summary>
    /// Starts at 1000, but as a mutable static it can be replaced at runtime.
    /// </summary>
    public static uint MainUISceneId = 1000;
    /// <summary>
    /// Copies WebEvent.kMSGIDX_REP_CD_TIME_LIST during this class's static initialization; as a
    /// plain static field it can be overwritten afterwards.
    /// </summary>
    public static uint SceneLoadedFinishProtocol = WebEvent.kMSGIDX_REP_CD_TIME_LIST;
    /// <summary>
    /// Channel-specific token and id fields follow. Those with no initializer start as null, while
    /// some later ones start as String.Empty, so a presence test needs string.IsNullOrEmpty rather
    /// than a check for only one of the two.
    /// </summary>
    public static string Token_Key360;
    public static string Token_keyBaidu;
    public static string Token_KeyBaiduNet;
    public static string UID_Key360;
    public static string UID_KeyBaidu;
    public static string UID_KeyBaiduNet;
    /// <summary>
    /// A string that starts as "0", so it is never null or empty before it is first assigned.
    /// </summary>
    public static string userId = "0";
    public static string CUR_BILL_NO;

    public static string Token_KeyXiaomi;
    public static string UID_KeyXiaomi;
    public static string Token_Vivo;
    public static string Token_Anzhi;

    /// <summary>
    /// These device identifiers start as String.Empty rather than null.
    /// </summary>
    public static string Phone_IMei = String.Empty;
    public static string Phont_Mac = String.Empty;
    public static string UID_Anzhi;
    public static string OpenID_Coolpad;
    public static string Auth_KeyCoolpad;
    public static string Token_KeyCoolpad;
    public static string Token_Lanbetec;
    public static string SID_Lanbetec;
    public static string Token_Lenovo;
    public static string Token_keyUC;

    public static string UID_GoogleHK = String.Empty;
    public static string Token_GoogleHK = String.Empty;
    public static string Token_keyHuawei;
    public static string UID_Amigo;
    public static string Token_keyAmigo;
    public static string Token_keyWDJ;
    public static string UID_WDJ;
    public static string Token_keyBelravel;
    public static string UID_Belravel;
    //RALVILOR
    public static string Token_UIDRalvilor = String.Empty;
    public static string Token_KeyRalvilor = String.Empty;
    public static string Token_TimeRalvilor = String.Empty;

    public static string UID_4399;
    public static string Token_key4399;
    //移动
    public static string Token_keyTelecom = String.Empty;
    public static string Token_keyUnicom;
    public static string Token_UserIDMobile = String.Empty;

    /// <summary>
    /// Unlike the string identifiers above, this is an int that defaults to 0.
    /// </summary>
    public static int openid = 0;
    public static bool isGreenHandCheck = false;//是否是新手引导期间的检查(在新手引导中，服务器会自己从8011中选取对应最合适的对手)
    /// <summary>
    /// Starts false until other code sets it.
    /// </summary>
    public static bool whiteListFlag = false;

    /// <summary>
    /// Holds a ReqTransfer reference that stays null until something assigns it, so readers must
    /// allow for null.
    /// </summary>
    public static ReqTransfer m_LastReqTransfer = null;
    //最近发送的数数协议
    public static object m_LastDataLevelSendInfo = null;

    public static CodeStage.ObscuredString mCacheMD5; // 包体MD5
    /// <summary>
    /// The bool true converts implicitly to ObscuredBool, so validation is on by default.
    /// </summary>
    public static ObscuredBool mValidateMD5 = true; // 是否校验MD5

    // 审核期间控制提审和审核用
    // 0 提审 1审核
    public static int iOSLoginType = 0;

    /// <summary>
    /// Starts at 0, so anything multiplied by it is 0 until it is assigned.
    /// </summary>
    public static float iOSTouchForceScale = 0;
}

/// <summary>
/// Mixes two kinds of members. Consts are fixed at compile time and copied into every place that
/// uses them, so changing one only affects recompiled code. Public static fields can be changed
/// while the game runs.
/// </summary>
public static class GlobalConst
{
    /// <summary>
    /// View name constants. Callers receive the string value, and in several entries below that
    /// value differs from the identifier.
    /// </summary>
    public const string UILogin = "UILogin";
    public const string UILoginTencent = "UILoginTencent";
    public const string UILoginPPHelper = "UILoginPPHelper";
    public const string UILogin360 = "UILogin360";
    public const string UILoginBaidu = "UILoginBaidu";
    public const string UILoginVivo = "UILoginVivo";
    public const string UILoginXiaomi = "UILoginXiaomi";
    public const string UILoginLanbetec = "UILoginLanbetec";
    public const string UILoginAnzhi = "UILoginAnzhi";
    public const string UILogin4399 = "UILogin4399";
    public const string UILoginLenovo = "UILoginLenovo";
    public const string UILoginCoolpad = "UILoginCoolpad";
    public const string UILoginiOS = "UILoginiOS";
    public const string UILoginHongKong = "UILoginHongKong";
    public const string UILoginGoogleHK = "UILoginGoogleHK";
    public const string UILoginHuawei = "UILoginHuawei";
    public const string UILoginUC = "UILoginUC";
    public const string UILoginAmigo = "UILoginAmigo";
    public const string UILoginWDJ = "UILoginWDJ";
    public const string UILoginBelravel = "UILoginBelravel";
    public const string UILoginRalvilor = "UILoginRalvilor";
    public const string UILoginUnicom = "UILoginUnicom";
    public const string UILoginMobile = "UILoginMobile";
    public const string UILoginTelecom = "UILoginTelecom";
    public const string UILoginBaiduNet = "UILoginBaiduNet";
    public const string UILoginTEMP = "UILoginTemp";
    public const string UILoading = "UILoading";
    public const string UILoadingProgress = "UILoadingProgress";
    public const string UIShowLogo4399 = "UILogo4399";
    public const string UIShowLogoAnzhi = "UILogoAnzhi";
    public const string UILoginAccount = "UILoginAccount";
    public const string UIAccountHongKong = "UIAccountHongKong";
    public const string UIMainInterface = "UIMainInterface";
    public const string UIShowCarDetailInterface = "UIShowCarDetailInterface";
    public const string UIBuyCarInterface = "UIBuyCarInterface";
    public const string UIBuyCarInterface_NoCar = "UIBuyCarInterface_NoCar";
    public const string UIUpdateCarInterface = "UIUpdateCarInterface";
    public const string UIUnitUpdateGrade = "UIUnitUpdateGrade";
    public const string UICarPaintDetailPane = "UICarPaintDetailPane";
    public const string UIUpdateCarPartInterface = "UIUpdateCarPartInterface";
    public const string UIGetNewCarInterface = "UIGetNewCarInterface";
    public const string UICreateCharacter = "UICreateCharacter";
    public const string UIPPCreateCharacter = "UIPPCreateCharacter";
    public const string UIShowAllPortrait = "UIShowAllPortrait";
    public const string UIShowActivitylInterface = "UIShowActivitylInterface";
    public const string UIRankInFriendsInterface = "UIRankInFriendsInterface";
    public const string UIRacingSelection = "UIRacingSelectionInterface";
    public const string UIShowRaceTips = "UIShowRaceTips";
    public const string UIGoldRacingInterface = "UIGoldRacingInterface";
    public const string UIGoldRacingStartInterface = "UIGlodenRacingStartInterface";
    public const string UICarChallengeRacingStartInterface = "UICarChallengeRacingStartInterface";
    public const string UICareerChapterInterface = "UICareerChapterInterface";
    public const string UICareerRacingInterface = "UICareerRacingInterface";
    public const string UICareerMapInterface = "UICareerMapInterface";
    public const string UICareerRacingStartInterface = "UICareerRacingStartInterface";
    public const string UIShowFuncitonInfoInterface = "UIShowFuncitonInfoInterface";
    public const string UIOwnersRacingInterface = "UIOwnersRacingInterface";
    public const string UIOwnersRacingStartInterface = "UIOwnersRacingStartInterface";
    public const string UIClassicRacingSelectionInterface = "UIClassicRacingSelectionInterface";
    public const string UIClassicRacingLevelInterface = "UIClassicRacingLevelInterface";
    public const string UIClassicRacingStartInterface = "UIClassicRacingStartInterface";
    public const string UIClassicGetReward = "UIClassicGetReward";
    public const string UITeamRacingInterface = "UITeamRacingInterface";
    public const string UITeamRacingStartInterface = "UITeamRacingStartInterface";
    public const string UITeamChallengeRacingStartInterface = "UICarTeamChallengeRacingStartInterface";
    public const string UIRewardRacingStartInterface = "UIRewardRacingStartInterface";
    public const string UIRelayRaceSelectionCar = "UIRelayRaceSelectionCar";
    public const string UIRelayRaceInterface = "UIRelayRaceInterface";
    public const string UIRelayRacingStartInterface = "UIRelayRacingStartInterface";
    public const string UIGlodenRacingInterface = "UIGlodenRacingInterface";
    public const string UIOnlineRaceModelSelection = "UIOnlineRaceModelSelection";
    public const string UIOnlineRaceCarSelection = "UIOnlineRaceCarSelection";
    public const string UIOnlineRaceGradeSelection = "UIOnlineRaceGradeSelection";
    public const string UIOnlineRaceGradeSelectionDiamondFour = "UIOnlineRaceGradeSelectionDiamondFour";
    public const string UIOnlineRaceStartInterface = "UIOnlineRaceStartInterface";
    public const string UIOnlineRacingStartInterface = "UIOnlineRacingStartInterface";
    public const string UIDailyRewardRacingInterface = "UIDailyRewardRacingInterface";
    public const string UIBigRewardRacingInterface = "UIBigRewardRacingInterface";
    public const string UIDailyRewardCarSelection = "UIDailyRewardCarSelection";
    public const string UIBigRewardSelectCar = "UIBigRewardSelectCar";
    public const string UIDailyRewardLevelInterface = "UIDailyRewardLevelInterface";
    public const string UIDailyRwardRacingStartInterface = "UIDailyRwardRacingStartInterface";
    public const string UIBigRewardRacingStartInterface = "UIBigRewardRacingStartInterface";
    public const string UIBigLeagueRacingStartInterface = "UIBigLeagueRacingStartInterface";
    public const string UIDistanceChallengeInterface = "UIDistanceChallengeInterface";
    public const string UIDriftChallengeInterface = "UIDriftChallengeInterface";
    public const string UICarChallengeRacingInterface = "UICarChallengeRacingInterface";
    public const string UICarChallengeParkingInterface = "UICarChallengeParkingInterface";
    public const string UICarTeamChallengeRacingInterface = "UICarTeamChallengeRacingInterface";
    public const string UIWorldLeagueRaceInterface = "UIWorldLeagueRaceInterface";
    public const string UIRewardRuleInterface = "UIRewardRuleInterface";
    public const string UIPVPRewardRuleInterface = "UIPVPRewardRuleInterface";
    public const string UICrazyMenRankInterface = "UICrazyMenRankInterface";
    public const string UIGameStoryInterface = "UIGameStoryInterface";
    public const string UILoadingSingleFileProgress = "UILoadingSingleFileProgress";
    public const string UIGameSetting = "UIGameSetting";
    public const string UIShop = "UIShop";
    public const string UISecretShop = "UISecretShop";
    public const string UIUpdateBuffPane = "UIUpdateBuffPane";
    public const string UIShopBuyMater = "UIShopBuyMater";
    public const string UIGameSettingMainUI = "UIGameSettingMainUI";
    public const string UILoginReward = "UILoginReward";
    public const string UILoginRewardVip = "UILoginRewardVip";
    public const string UIPack = "UIPack";
    public const string UIItemInfoBox = "UIItemInfoBox";
    public const string UIItemCompseBox = "UIItemComposeBox";
    public const string UILottery = "UILottery";
    public const string UILotteryReward = "UILotteryReward";
    public const string UILotteryAward = "UILotteryAward";
    public const string UILottery2 = "UILottery2";
    public const string UIGetReward = "UIGetReward";
    public const string UIGirl = "UIGirl";
    public const string UIGirlInfoPanel = "UIGirlInfoPanel";
    public const string UIGirlSendRose = "UIGirlSendRose";
    public const string UINewGirlOpen = "UINewGirlOpen";
    public const string UIProfile = "UIProfile";
    public const string Main_UIProfile = "Main_UIProfile";
    public const string Main_UIBuyCarInterface = "Main_UIBuyCarInterface";
    public const string Main_UIUpdateCarInterface = "Main_UIUpdateCarInterface";
    /// <summary>
    /// The identifier and value differ here: UIFleet yields "UIFleet2", while the UIFleet2* names
    /// below yield strings without the 2.
    /// </summary>
    public const string UIFleet = "UIFleet2";
    public const string UIFleetCreateWorld = "UIFleetCreateWorld";
    public const string UIFleetCreateFriends = "UIFleetCreateFriends";
    public const string UIFleetAward = "UIFleetAward";
    public const string UIFleet2Upgrade = "UIFleetUpgrade";
    public const string UIFleet2UpgradeTip = "UIFleetUpgradeTip";
    public const string UIFleet2Maintain = "UIFleetMaintain";
    public const string UIFleet2Donate = "UIFleetDonate";
    public const string UIFleet2GroupEmail = "UIFleetGroupEmail";
    public const string UIFleet2Placard = "UIFleetPlacard";
    public const string UIFleet2Info = "UIFleetInfo";
    public const string UIFleet2Find = "UIFleetFind";
    public const string UIPlayerDetailInfo_FleetA = "UIPlayerDetailInfo_FleetA";
    public const string UIFleet2Skill = "UIFleetSkill";
    public const string UIFleet2SkillUpgrade = "UIFleetSkillUpgrade";
    public const string UIFleet2Build = "UIFleetBuild";
    public const string UIFleet2Shop = "UIFleetShop";
    public const string UITopRank = "UITopRank";
    public const string UIBigLeague = "UIBigLeague";
    public const string UIBigLeagueTop = "UIBigLeagueTop";
    public const string UIBigLeagueIntro = "UIBigLeagueIntro";
    public const string UIBigLeagueTopReward = "UIBigLeagueTopReward";
    public const string UIWorldMatchEnter = "UIWorldMatchEnter";
    public const string UIWorldMatch = "UIWorldMatch";
    public const string UIWorldMatchMain = "UIWorldMatchMain";
    public const string UIWorldMatchTop = "UIWorldMatchTop";
    public const string UIWorldMatchAward = "UIWorldMatchAward";
    public const string UIRune = "UIRune";
    public const string UIRuneList = "UIRuneList";
    public const string UIRuneBuySelect = "UIRuneBuySelect";
    public const string UIPlayerDetailInfo = "UIPlayerDetailInfo";
    public const string UIPreviewCar = "UIPreviewCar";
    public const string UIPlayerHonor = "UIPlayerHonor";
    public const string UITask = "UITask";
    public const string UIActivity = "UIActivity";
    public const string UIActive = "UIActive";
    public const string UICarSale = "UICarSale";
    public const string UIInvest = "UIInvest";
    public const string UIWebview = "UIWebview";
    public const string UIAnnouncement = "UIAnnouncement";
    public const string UISetting = "UISetting";
    public const string UIRewardCar = "UIRewardCar";
    public const string UIShare = "UIShare";
    public const string UIShareLogo = "UIShareLogo";
    public const string UIGetAchievement = "UIGetAchievement";
    public const string UIHonor = "UIHonor";
    public const string UIMessageCenter = "UIMessageCenter";
    public const string UiMessageDetail = "UiMessageDetail";
    public const string UiMessageNoticeDetail = "UiMessageNoticeDetail";
    public const string UiMessageAwardsDetail = "UiMessageAwardsDetail";
    public const string UIPartEnhance = "UIPartEnhance";
    public const string UIPartUpStar = "UIPartUpStar";
    /// <summary>
    /// The value, "UIPartUpGrade2", is not the identifier's own text.
    /// </summary>
    public const string UIPartUpGrade = "UIPartUpGrade2";
    public const string UIPartMaterTip = "UIPartMaterTip";
    public const string UIResultGold = "UIResultGold";
    public const string UILoadingDownloadScene = "UILoadingDownloadScene";
    public const string UIResultPVP = "UIResultPVP";
    public const string UIResultCareer = "UIResultCareer";
    public const string UIResultCarHost = "UIResultCarHost";
    public const string UIResultClassic = "UIResultClassic";
    public const string UIResultCarTeam = "UIResultCarTeam";
    public const string UIResultRelay = "UIResultRelay";
    public const string UIResultBounty = "UIResultBounty";
    public const string UIResultPVPNew = "UIResultPVPNew";
    public const string UIResultCareerNew = "UIResultCareerNew";
    public const string UIResultCareerReward = "UIResultCareerReward";
    public const string UIResultCarHostNew = "UIResultCarHostNew";
    public const string UIResultClassicNew = "UIResultClassicNew";
    public const string UIResultCarTeamNew = "UIResultCarTeamNew";
    public const string UIResultGrandPrix = "UIResultGrandPrix";
    public const string UIResultBigLeague = "UIResultBigLeague";
    public const string UIResultWorldLeague = "UIResultWorldLeague";
    public const string UIResultMadMan = "UIResultMad";
    public const string UIResultDriftChallenge = "UIResultDriftChallenge";
    public const string UIResultDistanceChallenge = "UIResultDistanceChallenge";
    public const string UIResultLanbetecChallenge = "UIResultLanbetecChallenge";
    public const string UIResultLanbetecChallengeShare = "UIResultLanbetecChallengeShare";
    public const string UIResultOwner = "UIResultOwner";
    public const string UIResultCarMasterChallenge = "UIResultCarMasterChallenge";
    public const string UIResultCarTeamChallenge = "UIResultCarTeamChallenge";
    public const string UIResultRelayNew = "UIResultRelayNew";
    public const string UIResultBountyNew = "UIResultBountyNew";
    public const string UIBigReward = "UIBigReward";
    public const string UIResultCount = "UIResultCount";
    public const string UILackStarTip = "UILackStarTip";
    /// <summary>
    /// The value has a "_B" suffix that the identifier lacks.
    /// </summary>
    public const string UIResultRankAnimation = "UIResultRankAnimation_B";
    public const string UIChat = "UIChat";
    public const string UISignSetting = "UISignSetting";
    public const string BUILDING_RESOURCES = "Building_Resources";
    public const string BUILDING_TECHNOLOGY = "Building_Technology";
    public const string BUILDING_SOLDIERS = "Building_Soldiers";
    public const string BUILDING_ATTACK = "Building_Attack";
    /// <summary>
    /// Platform tags are lowercase, and ordinary string equality is case-sensitive, so "Android"
    /// would not match.
    /// </summary>
    public const string PLATFORM_ANDROID = "android";
    public const string PLATFORM_IOS = "ios";
    /// <summary>
    /// Operation codes: 0 and 1 are the only values defined here.
    /// </summary>
    public const int RESOURCES_OPERATE_ADD = 0;
    public const int RESOURCES_OPERATE_DEC = 1;
    public const int MAX_POPULATION = 500;
    public const string ENEMY_LAYER = "Actor";
    /// <summary>
    /// Holds a method name as text, not a view name.
    /// </summary>
    public const string UIBUTTONEVENT_FUNCTIONNAME = "ClickButton";
    public const string GameStoryPrefs = "GameStory";
    public const string SelectedCarIDsPrefs = "CarIDs";
    public const int SUPER_SPEEDUP_MAX_LEVEL = 2;

    /// <summary>
    /// Members take the default underlying values 0, 1 and 2 in declaration order, so casting the
    /// int 2 gives high. Reordering the members changes those numbers.
    /// </summary>
    public enum EQuality
    {
        low,
        mid,
        high,
    }

    /// <summary>
    /// Unlike the constants above, these switches are static fields, so they can be flipped at
    /// runtime; every one of them starts false.
    /// </summary>
    public static bool IsDebugReceive = false;           // 是否开启接受协议的拦截      默认false
    public static bool IsDebugSend = false;              // 是否开启发送协议的拦截      默认false
    public static bool IsDebugTranslate = false;         // 是否开启自动获取本地化文本  默认false
    public static bool IsAutoDriveInPVP = false;         // 是否开启PVP模式自动操作功能 默认false
    public static bool IsDebugPVP = false;               // 是否进入PVP调试模式         默认false
    public static bool IsDebugResult = false;            // 是否进入结算调试模式        默认false
    public static bool IsRelease = false;                // 是否是发布版本
    public static bool IsSocketEncode = false;           // 是否开启SOCKET加密
    public static bool IsConnect = false;                // 是否连接SOCKET              默认false 
    public static bool IsLog = false;                    // 是否显示日志信息             默认false 产品环境控制台不打印日志

    /// <summary>
    /// Defaults to 0 until assigned.
    /// </summary>
    public static int mCPSID;  // 渠道ID
    public static bool AutoDownloadPathWhenUpload = false; // 主动上传时 是否自动下载配置文件 

    /// <summary>
    /// Starts true, unlike the false-by-default switches before it.
    /// </summary>
    public static bool UpLoadRecordPath = true; // 是否每次上传记录一下路径
    public static bool isShowMoreIcon = false;      /*展示登陆界面更多按钮*/
    
    /// <summary>
    /// 游戏客户端当前版本 
    /// </summary>
    public static String PackVersion = "1.0";

    /// <summary>
    /// Each path helper reads its Application property on every call rather than caching the
    /// result.
    /// </summary>
    public static string GetDataPath()
    {
        return Application.dataPath;
    }

    /// <summary>
    /// 热更路径
    /// </summary>
    /// <returns></returns>
    public static string GetPersistentPath()
    {
        return Application.persistentDataPath;
    }
    /// <summary>
    /// 内置补丁路径
    /// </summary>
    /// <returns></returns>
    public static string GetStreamAssetPath()
    {
        return Application.streamingAssetsPath;
    }

    /// <summary>
    /// A read-only property with no setter; every get returns the same literal.
    /// </summary>
    public static string gameName
    {
        get
        {
            return "belravel_car";
        }
    }
    /// <summary>
    /// Starts true, but as a mutable static its value depends on what other code has written since
    /// startup.
    /// </summary>
    public static bool IsFirstLogin = true;

    /// <summary>
    /// 如果是第三方平台登陆
    /// </summary>
    public static bool IsTrirdPlatform = true;

    /// <summary>
    /// 目前游戏跳转UI需要可逆,先用一个简单的所有scene可存活,防止读取相应scene
    /// </summary>
    public static bool isFirstEnter = true;

    /// <summary>
    /// Tuning values kept as mutable statics rather than constants, so they can be adjusted at
    /// runtime.
    /// </summary>
    public static float SLIDE_SPEED = 2f;
    public static float E = 0.1f;
    public static float CAR_START_MOVE_SPEED = 150f;

    // Guide
    public static bool isNewHand = false;

    /// <summary>
    /// Returns Unity's SystemInfo.deviceUniqueIdentifier on each call. The value comes from the
    /// platform and is not stored here.
    /// </summary>
    public static string UDID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// The explicit values make each member equal to its frame count, so (int)FPSQuality.high is 60
    /// and can be used directly as a frame rate.
    /// </summary>
    public enum FPSQuality
    {
        low = 30,
        high = 60,
    }

    /// <summary>
    /// Defaults to false.
    /// </summary>
    public static bool isLanbetecShow = false;
}
/// <summary>
/// Derives from MonoBehaviour but holds only static strings. Unity does not serialize static
/// fields, so these values belong to the class and cannot be set per component in the Inspector.
/// </summary>
public class GlobalLanguage : MonoBehaviour
{
    /// <summary>
    /// 知道了按钮上文本
    /// </summary>
    public static String COMMON_KNOW = "COMMON_KNOW";

    /// <summary>
    /// Each value repeats its field name, so the key text equals the identifier.
    /// </summary>
    public static String UITIP_HINT = "UITIP_HINT";
}
