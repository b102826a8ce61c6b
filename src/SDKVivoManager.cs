/*
 * Controller reachable through the static Singleton(), which returns the instance whose Awake ran
 * last, or null before any has run.
 */
using UnityEngine;
using static GameEvent;


public class SDKVivoManager : Controller
{

    /// <summary>
    /// Assigned in Awake without checking for an earlier instance, so a second object replaces the
    /// first.
    /// </summary>
    static SDKVivoManager m_Interface;

    public static SDKVivoManager Singleton()
    {
        return m_Interface;
    }

    /// <summary>
    /// Awake runs before Start, so other objects' Start methods can already use Singleton().
    /// </summary>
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

    public void ReportRole(string RoleID,string RoleLevel,string ServerID,string RoleName)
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

    //支付接口
    public void DoPay(uint UserID,
            string BillNO,
            string ItemName,
            int Price)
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
