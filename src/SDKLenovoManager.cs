/*
 * Scene-attached controller that exposes itself through a static accessor assigned in Awake. Its
 * public methods take the same shape as the other platform managers. DelayFinishPay raises the
 * pay-not-finished event. Callers must wait for the component to awaken before using the accessor.
 */
using UnityEngine;

/// <summary>
/// 
/// 联想SDK的管理类
/// 
/// </summary>
public class SDKLenovoManager : Controller
{

    /// <summary>
    /// 实例化的对象,单例模式
    /// </summary>
    private static SDKLenovoManager m_Interface;

    /// <summary>
    /// Unity constructs components itself, so the static instance is assigned in Awake.
    /// </summary>
    public SDKLenovoManager()
    {

    }

    /// <summary>
    /// Null until an instance's Awake runs; the last instance to wake is returned.
    /// </summary>
    public static SDKLenovoManager Singleton()
    {
        return m_Interface;
    }

    private void Awake()
    {
        // Replaces any earlier instance without a check.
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

    public void InitSDK()
    {
    }

    public void Login()
    {
    }

	public void Logout()
	{
	}
	
	public void Quit()
	{
	}

    public void SetScreenOffTime(int SetScreenOffTime)
    {
    }

	/// <summary>
    /// 付款
    /// </summary>
    /// <param name="UserID"></param>
    /// <param name="BillNO"></param>
    /// <param name="ItemName"></param>
    /// <param name="ProductID"></param>
    /// <param name="LenovoItemID"></param>
    /// <param name="Price"></param>
    public void DoPay(string UserID, string BillNO, string ItemName, uint ProductID, int LenovoItemID, int Price)
    {
    }
	
	
	/// <summary>
    /// 延迟完成付钱接口
    /// </summary>
    private void DelayFinishPay()
    {
        // Same event the receivers raise on a failed or cancelled payment.
        SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
    }
	
	/// <summary>
    /// 发送本地推动
    /// </summary>
    /// <param name="url"></param>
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
