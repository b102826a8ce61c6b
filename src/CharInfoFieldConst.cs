using zenvodor.app.unit;

/// <summary>
/// Character fields the screens watch through EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + field,
/// under the names each screen gives them. DataUserInfo raises that event with the field's
/// UnitModType number, so every name keeps that number.
/// uint constants, as the top bar adds them to the event id uncast.
/// </summary>
public static class CharInfoField
{
    public const uint vip_level = (uint)UnitModType.UMT_vip_level;
    public const uint vip_forever_reward_flag = (uint)UnitModType.UMT_vip_forever_reward_flag;
    // VIP progress is counted in bought diamonds.
    public const uint resource_money = (uint)UnitModType.UMT_total_buy_diamond;
    // The top bar names these through ss2c.CharInfoField and also unqualified, which finds this
    // class first; both carry the same numbers.
    public const uint FIELD_DIAMOND = (uint)UnitModType.UMT_gold;
    public const uint FIELD_COIN = (uint)UnitModType.UMT_copper;
    public const uint FIELD_ENERGY = (uint)UnitModType.UMT_physical;
    public const uint FIELD_ENERGYNEXT = (uint)UnitModType.UMT_physical_auto_recover_count;
    public const uint FIELD_VIP = (uint)UnitModType.UMT_vip_level;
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
