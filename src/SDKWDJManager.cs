/*
 * Controller exposing itself through the static Singleton(), which is set in Awake. Before any
 * instance has awakened, Singleton() returns null; with several instances, it returns the one that
 * awakened last.
 */
using UnityEngine;
using static GameEvent;


public class SDKWDJManager : Controller
{

    /// <summary>
    /// Written only in Awake; nothing here clears it.
    /// </summary>
    static SDKWDJManager m_Interface;

    public static SDKWDJManager Singleton()
    {
        return m_Interface;
    }

    /// <summary>
    /// Assigning in Awake rather than Start makes the reference available to other objects' Start
    /// methods.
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

    public void Logout()
    {

    }

    //屏幕常亮
    public void SetScreenOffTime(int SetScreenOffTime)
    {


    }

    //支付接口
    public void DoPay(string UserID,
            string BillNO,
            string ItemName,
            uint ProductID,
            int Price,
            string NotifyURI)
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
