/// <summary>
/// Character fields of the money counters that screens watch through
/// EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + field.
/// </summary>
public enum MoneyType
{
    // the character fields DataUserInfo raises their changes with (zenvodor.app.unit.UnitModType)
    MT_ACC_TOTAL_BUY_DIAMOND = (int)zenvodor.app.unit.UnitModType.UMT_total_buy_diamond,  //累计购买钻石
    MT_COST_GIFT_COUNT = (int)zenvodor.app.unit.UnitModType.UMT_cost_gift_count,          //消费礼包次数
    MT_NOBLE_GIFT = (int)zenvodor.app.unit.UnitModType.UMT_noble_gift_level,              //贵族礼包
}

/// <summary>
/// Currency ids in reward and cost rows: the unit attributes of the character
/// (zenvodor.app.unit.UnitModType: UMT_gold 3 = diamonds, UMT_copper 4 = gold coins).
/// </summary>
public enum ItemMoneyType
{
    DIAMOND = 3,
    MONEY = 4,
}

/// <summary>
/// Currency ids DataUserInfo.GetIsEnough checks: GOLD is diamonds, COPPER gold coins.
/// </summary>
public enum TargUnitMoney
{
    TARGUNITMONEY_GOLD = 3,
    TARGUNITMONEY_COPPER = 4,
    TARGUNITMONEY_PHYSICAL = 7,
    TARGUNITMONEY_HONOR = 57,
    //! value is a guess: fleet contribution is not a unit attribute
    TARGUNITMONEY_GROUP_GOLD = 1001,
}

/// <summary>
/// What a shop row or a paint costs (Buy_Resource_Type, Cost_Type): real money, or a unit
/// attribute of the character (UnitModType: gold 3 = diamonds, copper 4 = gold coins, physical 7,
/// honor 57).
/// </summary>
public enum ResourceType
{
    RMB = 1,
    Diamond = 3,
    Gold = 4,
    Power = 7,
    Honor = 57,
}

/// <summary>
/// Item table ids of the currencies.
/// </summary>
public enum ItemIDReference
{
    GOLD = 1,
    DIAMOND = 2,
}
