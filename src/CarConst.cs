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
    //! values as UIOnlineSelectCar lists each grade's cars: grades 1-3 take 1/2, 3/4, 5/6, the diamond model's tiers 1-4 take 3-6
    SILVER_YI = 1,
    SILVER_ER = 3,
    SILVER_SAN = 5,
    GOLD_YI = 2,
    GOLD_ER = 4,
    GOLD_SAN = 6,
    DIAMOND_YI = 4,
    DIAMOND_ER = 5,
    DIAMOND_SAN = 6,
    DIAMOND_ZHU = 3,
}
