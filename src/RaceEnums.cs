/// <summary>
/// Race main types as GameSceneManager picks a scene script by them. The numbers are the server's
/// competition types (zenvodor.app.scene.CompetitionType): DataLevelSendInfo.MainType carries the same value.
/// </summary>
public enum GameMainType
{
    MainType_0_Carrer = 0,          //常规赛
    MainType_1_Master = 1,          //缎带大奖赛
    MainType_2_Gold = 2,            //黄金赛
    MainType_3_Classics = 3,        //动作竞速
    MainType_4_Relay = 4,           //组队接力
    MainType_5_Rob = 5,             //纯净模式
    MainType_6_Team = 6,            //2v2
    MainType_7_Competition = 7,     //竞速赛
    MainType_8_Great = 8,           //大师赛
    MainType_9_Distance = 9,        //极速竞赛
    MainType_10_Drift = 10,         //漂移竞赛
    MainType_11_Mad = 11,           //狂人模式
    MainType_12_ChallengeMaster = 12,   //追风挑战
    MainType_13_ChallengeTeam = 13,     //血拼挑战
    MainType_14_Material = 14,      //金币车库
    MainType_15_League = 15,        //腕带赛
    MainType_16_Qualifying = 16,    //淘汰赛
    MainType_20_GreenHand = 20,     //新手
}

/// <summary>
/// Race type numbers that GameSceneMainGame uses when it stores a result: each is the number of
/// the UIResultCount case that forwards the ResultCountInfo field GameSceneMainGame fills for it
/// (GameMainType / CompetitionType numbering; 13 is also the type the main interface scene is
/// entered with).
/// </summary>
public enum gameRaceType
{
    kRaceTypeCareer = 0,
    kRaceTypeMasterRace = 1,        //m_OwnerInfo: UIResultOwner
    kRaceTypeCarGold = 2,
    kRaceTypeRelay = 4,
    kRaceTypeGrandPrix = 6,         //m_CarTeamInfo: UIResultCarTeamNew
    kRaceTypeOnline = 7,
    kRaceTypeCarMaster = 8,         //m_GrandPrixInfo: UIResultGrandPrix
    kRaceTypeDistanceChallenge = 9,
    kRaceTypeDriftChallenge = 10,
    kRaceTypeMaddingMan = 11,
    kRaceTypeCarMasterCompetition = 12,
    kRaceTypeCarTeamCompetition = 13,
    kRaceTypeBattleTech = 14,       //m_MaterInfo: the material reward
    kRaceTypeLeagueBattle = 15,     //m_BigLeaguePInfo: UIResultBigLeague
    kRaceTypeWorldLeague = 16,
    kRaceTypeCoupleAgent = 20,      //m_CareerInfo: UIResultCareerNew
}

/// <summary>
/// The main type as the car and the in-race UI read it ((JalvoLiaMainType)m_MainType). The race
/// types keep the CompetitionType numbers; the older mode names that no level uses any more sit
/// above 100 so they never match a loaded level.
/// </summary>
public enum JalvoLiaMainType
{
    EGMT_CAREERRANK = 0,
    Master = 1,
    Golden = 2,
    Classics = 3,
    Relay = 4,
    Reward = 5,
    Team = 6,
    PVP = 7,
    Great = 8,
    ChallengeDistance = 9,
    ChallengeDirft = 10,
    MadMan = 11,
    ChallengeMaster = 12,
    ChallengeTeam = 13,
    GoldenMaterial = 14,
    League = 15,
    Qualifying = 16,
    GreenHand = 20,
    None = 100,
    BATTLE = 101,
    DASHING = 102,
    ELIMINATE = 103,
    KNOCKOUT = 104,
    MOC_START = 105,
    PURSUE = 106,
    QUICKEN = 107,
}

/// <summary>
/// Sub type (rule) of a level: the Instance table's ExType as the start screens send it
/// (UIRaceStartBase; the career start screen sends 10, or 40 for a boss). Classic rules are
/// 10-13 (distance and drift in metres, boosts counted, pursuit in seconds: UIPlayerInfo), the
/// mad ones 16-19. The pursue rules carry the scenario numbers GameSceneManager tests
/// (ClassicsScenarioEnum 13, MadManScenarioEnum 19, CarrerScenarioEnum 40).
/// </summary>
public enum JalvoLiaRuleType
{
    BET_FIGHT = 3,
    None = 10,
    Drift = 11,
    No2 = 12,
    Pursue = 13,
    Mad_Race = 16,
    Mad_Drift = 17,
    Mad_Shoot = 18,
    Mad_Pursue = 19,
    Carrer_Pursue = 40,
}

public enum CarrerScenarioEnum
{
    Scenario_0_Normal = 0,
    Scenario_40_Pursue = 40,
}

public enum ClassicsScenarioEnum
{
    Scenario_0_Normal = 0,
    Scenario_13_Pursue = 13,
}

public enum MadManScenarioEnum
{
    Scenario_0_Normal = 0,
    Scenario_19_Pursue = 19,
}

/// <summary>
/// How a car is driven in a networked race (DataLevelCarSendInfo.ActiveNet): 0 = offline.
/// </summary>
public enum JalvoLiaCarNetType
{
    None = 0,
    MainCharacter = 1,
    MainCharacterRobot = 2,
    AI = 3,
    OtherRobot = 4,
}

/// <summary>
/// Buff types of the car's buff list (UpdateBuffConfigInfo.BuffType).
/// </summary>
public enum JalvoLiaBuffType
{
    BuffType_BaseProp_ATK = 1,
    BuffType_BaseProp_Speed_1 = 2,
    BuffType_BaseProp_Speed_2 = 3,
}

/// <summary>
/// In-race hint ids sent with EVENT_FIGHT_SHOW_HINT (StructShowGameHint.m_HintType).
/// </summary>
public enum JalvoLiaHintType
{
    Common_0 = 0,
    Common_1,
    Common_2,
    Common_3,
    Common_4,
    Common_5,
    Common_6,
    Common_7,
    Common_8,
    Common_9,
    Common_10,
    Special_0 = 100,
    Special_1,
    Special_2,
    Special_3,
    Special_4,
    Special_5,
    Special_6,
    Special_7,
    Special_8,
    Special_9,
    Special_10,
    Special_11,
    Special_12,
    Special_13,
    Career_0 = 200,
    Career_1,
    Classics_0 = 300,
    Classics_1,
    Gold_0 = 400,
    RobHint_1 = 501,
    RobHint_2 = 502,
}

/// <summary>
/// Tutorial hints of the career races (GameCarHint); also the index of the girl's remind sound.
/// </summary>
public enum E_CARRER_HINT_TYPE
{
    PressWheel = 0,
    PressBreak,
    CarFrction,
    PressNo2,
    CollectNo2,
    FullNo2,
    SuperSpeed,
}

public enum EPropsType
{
    AddNo2 = 0,
    AddGold,
    AddTime,
    AddLap,
    AddMissile,
    AddCollide,
    Box,
    Fix,
    NoHurt,
    Mission,
    MissionBoss,
    OilDrum,
    RandomProps,
    SpeedUP_1,
    SpeedUP_2,
    SpeedUP_3,
    TargetProps,
    Virtual,
}

public enum ECarType
{
    Player = 0,
    AI,
    NPC,
    Rob = 4,
    Pursue,
}

/// <summary>
/// Where a change of nitro came from (GameCarProperty.SetNo2).
/// </summary>
public enum ERecoverNo2
{
    None = 0,
    Init,
    Cost,
    Drift,
    OverTake,
    Props,
    Skill,
}

/// <summary>
/// Kind of camera shake sent with EVENT_FIGHT_CAR_COLLIDE: side wall, another car, friction along a wall.
/// </summary>
public enum ECollideShackType
{
    ECollideSaid = 0,
    ECollideCar,
    ECollideFrction,
}

public enum EAIDiscreetDirector
{
    None = 0,
    Left,
    Right,
}

/// <summary>
/// Skills the props and buffs give a car (GameCarSkill.SetOwnSkill). No-hurt and super speed are the
/// model skills of the same effect, so GetIsOwnSkill_NoHurt and GetSuperSpeedUP see them; the buff
/// skills are EOST_Attract + the buff type.
/// </summary>
public enum OwnSkillType
{
    EOST_NoHurt = DataModelSkill.EModelSkill.eInvincible,
    EOST_SuperSpeedUP = DataModelSkill.EModelSkill.eSuperSpeedUP,
    EOST_Attract = 20,
}

/// <summary>
/// Model skill types (ModelConfigInfo.skill_Type, DataModelsSkill.xml).
/// </summary>
public class DataModelSkill
{
    public static class EModelSkill
    {
        public const int eN2InitSpeedUP = 1;                 //初始氮气
        public const int eN2AutoRevert = 2;                  //氮气自动恢复
        public const int ePowerRideN2Recover = 3;            //漂移集氮
        public const int ePowerRideN2StrengthPlus = 4;       //氮气时间
        public const int ePowerRideN2StrengthPlusMin = 5;    //一档氮气时间
        public const int ePowerRideN2StrengthPlusMedium = 6; //二档氮气时间
        public const int ePowerRideN2StrengthPlusMax = 7;    //三档氮气时间
        public const int eInvincible = 8;                    //无敌
        public const int eSuperSpeedUP = 9;                  //超级加速
        public const int eHPAutoRevert = 17;                 //生命自动恢复
    }
}

public enum GameModeType
{
    GAME_MODEL_TYPE_HOME = 0,
    GAME_MODEL_TYPE_RACE = 1,
}

/// <summary>
/// The online models' PVPReward MainType, which UIOnlineracegradeselection shows: the numbering
/// UIResultOnline.MainType pays by (1 double, 2 four, 3 diamond double, 4 diamond four).
/// </summary>
public enum RaceType
{
    ZAIXIANSAI = 1,     //在线赛
    LIANCHUANGSAI = 2,  //连闯赛
    T3DIAMOND = 3,
    T4DIAMOND = 4,
}

public enum ECareerMapNodeType
{
    None = 0,
    Lock,
    UnLock,
    Normal,
    Refresh,
    LastLevel,
}
