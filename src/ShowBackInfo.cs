/// <summary>
/// Sender of a screen opened from another screen: which tab to open, and which screen and tab
/// to reopen on return (UIShop.OnClickReturn). arg carries the offer that led there.
/// </summary>
public class ShowBackInfo
{
    public int openTab;
    public string backName;
    public int backTab;
    public ShopConfigInfo arg;
}
