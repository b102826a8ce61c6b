using zenvodor.app.scene;

/// <summary>
/// Competition type of the big-league result (RaceInfo.competitionType).
/// </summary>
public enum BaseInstance
{
    VERSUS_GOLDRANKING = (int)CompetitionType.eBIG_LEAGUE,
}

/// <summary>
/// Competition type the diamond race is entered as: the online race, which is where every other
/// way into the diamond race grade selection sends it.
/// </summary>
public enum DiamondConstant
{
    PK_ID = (int)CompetitionType.eONLINE_COMPETITION,
}

/// <summary>
/// MainType of a row of the instance reward table: the competition type.
/// </summary>
public enum InstanceRewardType
{
    CarteamRace = (int)CompetitionType.eCARTEAM_COMPETITION,
}

/// <summary>
/// Grades of the online race (RaceInfo.carQuality, the SubType of the PVP reward and cost rows),
/// 1 to 4 as the start screen names them; SUPER only in the four-car diamond race.
/// </summary>
public enum PvpMode1
{
    QUICK = 1,      //初级赛
    FINE = 2,       //中级赛
    SELECT = 3,     //高级赛
    SUPER = 4,
}

/// <summary>
/// ExType of the career levels the career map shows (DataConfigLevel.GetTargetRaceInfo filters by
/// it; 0 would take every career level). The value is a guess: the Instance table in the repo
/// has placeholder rows, all of ExType 1.
/// </summary>
public enum SelectType
{
    MainScreen = 1,
}

/// <summary>
/// MainType of the driver skill rows (DataConfigDriver.GetConfigDriverWithType), the numbers
/// ProfileDataManager.GetDriveType gives the skills: 1 reaction (the car's driver level), 2
/// control, 3 drift, 4 and 5 the two nitro levels.
/// </summary>
public static class DRIVER_TYPE
{
    public const uint Driver = 1;
    public const uint Control = 2;
    public const uint Drift = 3;
    public const uint Phylogenesis_Lv2 = 4;
    public const uint Phylogenesis_Lv3 = 5;
}

/// <summary>
/// RepCarChallengeAwardResult.result_type: 1 is a claimed reward (as the challenge screens read
/// it); RECYCLE_PART_SUCCESS is a claim paid out as parts, which leaves the car's challenge
/// progress. Its value is a guess.
/// </summary>
public static class CAR_CHALLENGE_AWARD_RESULT
{
    public const byte RECYCLE_PART_SUCCESS = 2;
}

/// <summary>
/// What a career level unlocks (LevelDataInfo.RewardParam_Type), the numbers the career map
/// node shows icons for.
/// </summary>
public enum EIdName
{
    Car = 1,
    Level = 2,
    Skill = 3,
    Role = 5,
    Lottery = 6,
    ChoiceCase = 7,
}

/// <summary>
/// Tutorial guide ids shown around the first car. The values are guesses in the tens the other
/// tutorial guides use (150, 160, 170); the Guide table in the repo has placeholder rows.
/// </summary>
public enum GuideCameraPosSetting
{
    ChangeCarBack = 120,
    ShowCar2 = 130,
}
