/*
 * Scene-attached controller that exposes itself through a static accessor set in Awake. Its public
 * methods take the same shape as the other platform managers. DelayFinishPay raises the
 * pay-not-finished system event. Callers must wait until the component has awoken before using the
 * accessor.
 */
using UnityEngine;

/// <summary>
/// 
/// 华为平台,当在unity中实现部分SDK功能时使用
///
/// </summary>
public class SDKHuaweiManager : Controller
{

    /// <summary>
    /// 实例化的对象,单例模式
    /// </summary>
    private static SDKHuaweiManager m_Interface;

    /// <summary>
    /// Unity creates MonoBehaviour-derived components itself, so the static instance is set in
    /// Awake rather than here.
    /// </summary>
    public SDKHuaweiManager()
    {

    }

    /// <summary>
    /// Returns null until some instance's Awake has run; with several instances the last to wake is
    /// the one returned.
    /// </summary>
    public static SDKHuaweiManager Singleton()
    {
        return m_Interface;
    }

    private void Awake()
    {
        // Overwrites any earlier instance with no check.
        m_Interface = this;
    }

    /// <summary>
    /// 加载添加回调监听
    /// </summary>
    private void OnEnable()
    {
       
    }

    /// <summary>
    /// 移除回调监听
    /// </summary>
    private void OnDisable()
    {

    }

    private void Start()
    {
    }

    /// <summary>
    /// 初始化SDK
    /// </summary>
    public void InitSDK()
    {
    }

    /// <summary>
    /// 登陆
    /// </summary>
    public void Login()
    {
    }

    /// <summary>
    /// 注销
    /// </summary>
    public void Logout()
    {
    }
  
    /// <summary>
    /// 设置LCD触发关闭态调度时间（单位：秒）
    /// </summary>
    public void SetScreenOffTime(int SetScreenOffTime)
    {
    }

    private object OnHandleLoginResult(object pSender)
    {
        return null;
    }

    /// <summary>
    /// 付款
    /// </summary>
    /// <param name="UserID"></param>
    /// <param name="UserName"></param>
    /// <param name="BillNO"></param>
    /// <param name="ItemName"></param>
    /// <param name="ProductID"></param>
    /// <param name="Price"></param>
    /// <param name="NotifyURI"></param>
    public void DoPay(string UserID, string UserName, string BillNO, string ItemName, uint ProductID, int Price, string NotifyURI)
    {
    }

    /// <summary>
    /// 发送本地推动
    /// </summary>
    /// <param name="url"></param>
    public void LocationNotification(string url)
    {
    }

	/// <summary>
    /// 延迟完成付钱接口
    /// </summary>
    private void DelayFinishPay()
    {
        // Raises the same not-finished event the receivers send on a failed or cancelled payment.
        SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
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
