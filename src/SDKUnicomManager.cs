/*
 * Controller that keeps a static reference to itself so other code can reach it through
 * Singleton(). The reference is set in Awake, so it is null until an instance has awakened and
 * then points to the last one that did.
 */
using UnityEngine;
using static GameEvent;


public class SDKUnicomManager : Controller
{

    /// <summary>
    /// Shared by all instances and overwritten by each Awake, with no check for an existing one.
    /// </summary>
    static SDKUnicomManager m_Interface;

    /// <summary>
    /// Returns null if called before any instance's Awake, for example from another object's Awake
    /// that runs earlier.
    /// </summary>
    public static SDKUnicomManager Singleton()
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

    #region -------------------------------------------------  接口 -------------------------------------------------
    //初始化SDK
    public void InitSDK()
    {

    }

    public void Login()
    {

    }

    public void Logout()
    {

    }

    //屏幕常亮
    public void SetScreenOffTime(int SetScreenOffTime)
    {


    }

    private object OnHandleLoginResult(object pSender)
    {
        return null;
    }

    /// <summary>
    /// Returns string.Empty rather than null.
    /// </summary>
    public string GetImsi()
    {
        return string.Empty;
    }

    /// <summary>
    /// Same as GetImsi: an empty string, never null.
    /// </summary>
    public string GetMacAddress()
    {
        return string.Empty;
    }

    //支付接口
    public void DoPay(string UserID,
            string BillNO,
            string ItemName,
            string ProductID,
            int Price,
            string NotifyURI,
            string PlatformID)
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
    #endregion------------------------------------------------- 接口end -------------------------------------------------

}
