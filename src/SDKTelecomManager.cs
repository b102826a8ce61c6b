/// <summary>
/// Stores the most recently awakened SDKTelecomManager in a static field returned by Singleton(),
/// which is null until some instance's Awake has run; every other method has an empty body, so
/// calls to them have no effect.
/// </summary>
public class SDKTelecomManager : Controller
{
    private static SDKTelecomManager m_Interface = null;

    public static SDKTelecomManager Singleton()
    {
        return m_Interface;
    }

    void Awake()
    {
        m_Interface = this;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Start()
    {
    }

    public void InitSDK()
    {
    }

    public void Login()
    {
    }

    public void Logout()
    {
    }

    public void SetScreenOffTime(int SetScreenOffTime)
    {
    }

    public void DoPay(string UserID, string BillNO, string ItemName, string ProductID, int Price, string NotifyURI, string PlatformID)
    {
    }

    public void LocationNotification(string url)
    {
    }

    public void InitVideoTape()
    {
    }

    public void ShowVideoTapeFloat()
    {
    }

    public void HideVideoTapeFloat()
    {
    }
}
