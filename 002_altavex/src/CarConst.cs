/// <summary>
/// How a car is obtained (CarConfigInfo.CostType entries).
/// </summary>
public enum CarBuyResource
{
    Car_GOLD = 3,
    Car_COPPER = 4,
    //! value is a guess
    Car_REWARD_CAR = 99,        //奖励车辆，不能购买
}

/// <summary>
/// Car quality grades (CarConfigInfo.Quality) that open the online race grades: silver, gold and
/// diamond, each in grades one to three, plus the top diamond grade.
/// </summary>
public enum CarQualityControl
{
    //! values are guesses: the car table's quality numbering is not in the repo
    SILVER_YI = 1,
    SILVER_ER = 2,
    SILVER_SAN = 3,
    GOLD_YI = 4,
    GOLD_ER = 5,
    GOLD_SAN = 6,
    DIAMOND_YI = 7,
    DIAMOND_ER = 8,
    DIAMOND_SAN = 9,
    DIAMOND_ZHU = 10,
}
