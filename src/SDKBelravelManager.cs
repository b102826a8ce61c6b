using UnityEngine;

/// <summary>
/// Scene-side wrapper of the Belravel channel SDK, called by PlatformsPortal_Belravel, UILoginBelravel and LoactionNotification. The SDK itself runs on the
/// phone and answers through its JavaMsgReceiver; in this build, as in the other SDK managers,
/// the calls go nowhere.
/// </summary>
public class SDKBelravelManager : Controller
{
    private static SDKBelravelManager m_Interface;

    public static SDKBelravelManager Singleton()
    {
        return m_Interface;
    }

    void Awake()
    {
        m_Interface = this;
    }

    public void Login()
    {
    }

    public void Logout()
    {
    }

    // 屏幕常亮
    public void SetScreenOffTime(int SetScreenOffTime)
    {
    }

    // 支付接口
    public void DoPay(string UID, string BillNO, string ItemName, uint ProductID, int Price, string NotifyURI, string PlatformID)
    {
    }

    // 通知
    public void LocationNotification(string url)
    {
    }

    // video 录像上传的初始化
    public void InitVideoTape()
    {
    }

    // 展示video按钮
    public void ShowVideoTapeFloat()
    {
    }

    // 隐藏video按钮
    public void HideVideoTapeFloat()
    {
    }
}
