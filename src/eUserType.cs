using zenvodor.app.unit;

/// <summary>
/// Player attribute ids as an ATTR reward names them (RewardElemInfo.id, a UnitModType number).
/// SILVER_COUNT is the soft currency, the server's copper field that the screens call gold coins
/// (UMT_gold being the diamonds).
/// </summary>
public enum eUserType
{
    SILVER_COUNT = (int)UnitModType.UMT_copper,
}
