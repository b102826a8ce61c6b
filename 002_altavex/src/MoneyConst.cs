/// <summary>
/// Character fields of the money counters that screens watch through
/// EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + field.
/// </summary>
public enum MoneyType
{
    //! values are guesses: the server's field ids are not in the repo
    MT_ACC_TOTAL_BUY_DIAMOND = 60,  //累计购买钻石
    MT_COST_GIFT_COUNT = 61,        //消费礼包次数
    MT_NOBLE_GIFT = 62,             //贵族礼包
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
    //! values below are guesses
    TARGUNITMONEY_PHYSICAL = 7,
    TARGUNITMONEY_HONOR = 20,
    TARGUNITMONEY_GROUP_GOLD = 21,
}

/// <summary>
/// Item table ids of the currencies.
/// </summary>
public enum ItemIDReference
{
    GOLD = 1,
    DIAMOND = 2,
}
