namespace zenvodor.app.unit{

//单位的类型
public enum UnitType 
{
    //玩家
    UNITTYPE_PLAYER = 0,
    //怪物
    UNITTYPE_MONSTER = 1,
    //系统
    UNITTYPE_SYSTEM = 2,
    //车
    UNITTYPE_CAR = 3,
    /// <summary>
    /// Counts the four real types 0 to 3; INVALID, 0xFF, lies outside that range.
    /// </summary>
    UNITTYPE_COUNT = 4,
    UNITTYPE_INVALID = 0xFF,
};
}
