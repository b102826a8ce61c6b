/// <summary>
/// Price currency handed to GoToShop with the "not enough money" tip; the shop tab is chosen by
/// it (diamond is money type 3, as in UIOnlineracegradeselection).
/// </summary>
public enum CheckPlatformType
{
    PRICE_TYPE_COIN = 2,
    PRICE_TYPE_DIAMOND = 3,
}
