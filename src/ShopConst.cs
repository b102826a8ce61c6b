/// <summary>
/// Shop list ids of the client screens (DataConfigShop.getShopInfoList ids). UIShop maps them to
/// its tabs: 5 diamonds (tab 0), 1 gold (tab 1), 15 paint graphs (tab 2); 4 lists the car girls
/// from the model table and 7 is the mystic shop.
/// </summary>
public enum ShopType
{
    Shop_Null = 0,
    Shop_Gold = 1,
    Shop_Girl = 4,
    Shop_Diamond = 5,
    Shop_Mystic = 7,
    Shop_Graph = 15,
}

/// <summary>
/// Function kinds of a shop row (ShopConfigInfo.FunValue).
/// </summary>
public enum ShopFunType
{
    FUN_TYPE_ITEM_ID = 1,       //对应道具ID
}

/// <summary>
/// Shop list ids that are not shop tabs.
/// </summary>
public enum ShopTypeConst
{
    SHOP_INVEST = 13,           //投资计划 (UIInvest reads list 13)
}

/// <summary>
/// Shop tab opened from the profile (same ids as ShopType).
/// </summary>
public enum CShopType
{
    ST_GOLD = 1,
    ST_DIAMOND = 5,
}

/// <summary>
/// Shop tab opened from the activities.
/// </summary>
public enum SHOP_UI_IDX
{
    SHOP_UI_IDX_PURCHASE = 5,   //充值 (diamond tab)
}

/// <summary>
/// Shop tab sent as a uint, since UIShop.ShowUI reads a uint sender as the shop type.
/// </summary>
public static class SHOPNPC
{
    public const uint GOLD = 1;
    public const uint DIAMOND = 5;
}

/// <summary>
/// Shop tab ids held as uint fields, reached through ShopUI.UIShopType.
/// </summary>
public class ShopUI
{
    public static ShopUI UIShopType = new ShopUI();

    public uint GoldShop = 1;
    public uint DiamondShop = 5;
}
