/// <summary>
/// Settings SDK4399.InitSDK passes to the Java initSDK, in that order: debug flag, screen
/// orientation, logo style, pop-up window position, over-pay support, game key.
/// </summary>
public class SDK4399InitInfo : SDKInitInfo
{
    public bool isDebugEnable = false;
    public int orientation = 0;
    public int popLogoStyle = 0;
    public int popWinPosition = 0;
    public bool isSupportExcess = false;
    public string gameKey = "YOUR_GAME_KEY";
}
