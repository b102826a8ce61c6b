using zenvodor.app.unit;

/// <summary>
/// Character fields the screens watch through EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + field,
/// under the names each screen gives them. DataUserInfo raises that event with the field's
/// UnitModType number, so every name keeps that number.
/// </summary>
public enum CharInfoField
{
    vip_level = (int)UnitModType.UMT_vip_level,
    vip_forever_reward_flag = (int)UnitModType.UMT_vip_forever_reward_flag,
    // VIP progress is counted in bought diamonds.
    resource_money = (int)UnitModType.UMT_total_buy_diamond,
    // The top bar names these through ss2c.CharInfoField and also unqualified, which finds this
    // enum first; both carry the same numbers.
    FIELD_DIAMOND = (int)UnitModType.UMT_gold,
    FIELD_COIN = (int)UnitModType.UMT_copper,
    FIELD_ENERGY = (int)UnitModType.UMT_physical,
    FIELD_ENERGYNEXT = (int)UnitModType.UMT_physical_auto_recover_count,
    FIELD_VIP = (int)UnitModType.UMT_vip_level,
}

/// <summary>
/// Field the team donation screen watches: the diamonds it shows.
/// </summary>
public enum CHARINFO_FIELD
{
    PBI_FIELD_MONEY = (int)UnitModType.UMT_gold,
}

/// <summary>
/// Month-card fields the month-card screen watches.
/// </summary>
public enum EChar_Filed
{
    vip_card_lv = (int)UnitModType.UMT_vip_card_level,
    has_rec_vip_card_reward = (int)UnitModType.UMT_vip_card_has_reward,
}
