using UnityEngine;

/// <summary>
/// Scene-side wrapper of the 360 channel SDK, called by PlatformsPortal_360 and LoactionNotification. The SDK itself runs on the
/// phone and answers through its JavaMsgReceiver; in this build, as in the other SDK managers,
/// the calls go nowhere.
/// </summary>
public class SDK360Manager : Controller
{
    private static SDK360Manager m_Interface;

    public static SDK360Manager Singleton()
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

    /// <summary>
    /// Tells the SDK which portal user is signed in.
    /// </summary>
    public void SetUserInfo(string UserID)
    {
    }

    // 支付接口
    public void DoPay(string UID360, string UID, string ProductID, int Price, string UserName, string BillNO, string ItemName, string NotifyURI)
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
