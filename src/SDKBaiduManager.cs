/*
 * SDKBaiduManager is a controller that Awake stores in a static field so other code can reach it
 * through Singleton. Singleton returns null until an instance has run Awake, and a later
 * instance's Awake replaces the earlier reference.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SDKBaiduManager : Controller
{
    private static SDKBaiduManager m_Interface;
    public static SDKBaiduManager Singleton()
    {
        return m_Interface;
    }
    void Awake() { m_Interface = this; }

    void OnEnable() { }

    void OnDisable() { }

    void Start() { }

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

    // 百度充值
    public void DoPay(string UserID, string BillNO, string ItemName, uint ProductID, int BaiduItemID, int Price, string NotifyURI)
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
