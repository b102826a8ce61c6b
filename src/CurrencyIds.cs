using zenvodor.app.unit;

/// <summary>
/// Character attributes a mail or cost row names by number (UnitModType): UMT_gold 3 is
/// diamonds, UMT_copper 4 gold coins.
/// </summary>
public enum CharModType
{
    CHAR_MOD_TYPE_DIAMOND = (int)UnitModType.UMT_gold,
    CHAR_MOD_TYPE_COIN = (int)UnitModType.UMT_copper,
}

/// <summary>
/// Attribute ids of what a car picks up in a race (GameCarPlayer.GetPickItemList keys): 3 and 4
/// are the diamond and coin attributes, added to the rewards as ATTR; any other key is an item.
/// </summary>
public class DataConfigItemPackage
{
    public enum ItemConfig
    {
        GIFTBAG = (int)UnitModType.UMT_gold,
        COIN = (int)UnitModType.UMT_copper,
    }
}

/// <summary>
/// Entry fee currency of a level (EntryFee_Type2): 0 free, 3 diamonds, 4 gold coins.
/// </summary>
public class DataConfigSupply
{
    public enum CurrencyTypes
    {
        NONE = 0,
        DIAMOND = (int)UnitModType.UMT_gold,
        GOLD = (int)UnitModType.UMT_copper,
    }
}

/// <summary>
/// Entry fee currency of a classic race (InstanceRewardConfigInfo.CostID).
/// </summary>
public enum LeagueRewardCostType
{
    DIAMOND = (int)UnitModType.UMT_gold,
    COIN = (int)UnitModType.UMT_copper,
}

/// <summary>
/// Entry fee currency of a team race (InstanceRewardConfigInfo.CostID).
/// </summary>
public class PublicStruct
{
    public enum EnumCurrencyTypeID
    {
        DIAMOND = (int)UnitModType.UMT_gold,
        COIN = (int)UnitModType.UMT_copper,
    }
}

/// <summary>
/// Reward currency of a car-team challenge (RewardID, RewardResource_Type).
/// </summary>
public class ProgressDefinition
{
    public enum GetKeyType
    {
        kOwnDia = (int)UnitModType.UMT_gold,
        kOwnMoney = (int)UnitModType.UMT_copper,
    }
}

/// <summary>
/// Attribute ids of the career result's rewards (RewardElemInfo.id of an ATTR reward).
/// </summary>
public static class UserConstant
{
    public const uint TYPE_DIAMOND = (uint)UnitModType.UMT_gold;
    public const uint TYPE_COPPER = (uint)UnitModType.UMT_copper;
}
