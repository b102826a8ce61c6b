/// <summary>
/// Argument of EVENT_UI_SHOW_UI when the screen needs an argument: UIManager opens the prefab named
/// UIName and hands pSender to its ShowUI. A plain string argument opens the screen with a null
/// pSender.
/// </summary>
public class ShowUIInfo
{
    public string UIName;
    public object pSender;

    public ShowUIInfo()
    {
    }

    public ShowUIInfo(string vUIName, object vSender)
    {
        UIName = vUIName;
        pSender = vSender;
    }
}
