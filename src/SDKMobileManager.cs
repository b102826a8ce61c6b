/*
 * Scene-attached controller that exposes itself through a static accessor assigned in Awake. Its
 * public methods take the same shape as the other platform managers. GetUserID returns an empty
 * string rather than the id cached by the receiver.
 */
using System;
using UnityEngine;

/// <summary>
/// 
/// 移动计费SDK的管理类
/// 
/// </summary>
public class SDKMobileManager : Controller
{

    /// <summary>
    /// 实例化的对象,单例模式
    /// </summary>
    private static SDKMobileManager m_Interface;

    /// <summary>
    /// Unity constructs components itself, so the static instance is assigned in Awake.
    /// </summary>
    public SDKMobileManager()
    {

    }

    /// <summary>
    /// Null until an instance's Awake runs; the last instance to wake is returned.
    /// </summary>
    public static SDKMobileManager Singleton()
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
    
	public string GetUserID()	
	{        
        // Returns string.Empty, never null, so callers can test the length directly.
        return string.Empty;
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
    /// <param name="Price"></param>
    /// <param name="NotifyURI"></param>
    /// <param name="PlatformID"></param>
    public void DoPay(string UserID, string BillNO, string ItemName, string ProductID, int Price, string NotifyURI, string PlatformID)
    {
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
