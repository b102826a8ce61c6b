/// <summary>
/// Stores the most recently awakened SDKUCManager in a static field returned by Singleton(), which
/// is null until some instance's Awake has run; the other methods have empty bodies, and
/// OnHandleLoginResult always returns null.
/// </summary>
public class SDKUCManager : Controller
{
    private static SDKUCManager m_Interface = null;

    public static SDKUCManager Singleton()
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

    public void Quit()
    {
    }

    protected object OnHandleLoginResult(object pSender)
    {
        return null;
    }

    public void DoPay(string UserID, string UserName, string BillNO, string ItemName, uint ProductID, int Price, string NotifyURI)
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
