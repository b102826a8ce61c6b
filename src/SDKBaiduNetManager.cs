/*
 * SDKBaiduNetManager is a controller that Awake publishes through the static Singleton accessor.
 * SDKBaiduNetJavaMsgReceiver calls its ShowFloat after login messages and its CloseFloat on
 * logout, so those calls depend on an instance having awoken. DelayFinishPay sends
 * ACT_CARD_PAY_NOT_FINISHED through the base class.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SDKBaiduNetManager : Controller
{
    private static SDKBaiduNetManager m_Interface;
    public static SDKBaiduNetManager Singleton()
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

    public void ShowFloat()
    {
    }

    public void CloseFloat()
    {
    }

    object OnHandleBaiduNetLoginResult(object pSender)
    {
        return null;
    }

    public void Logout()
    {

    }
    public void SetScreenOffTime(int SetScreenOffTime)
    {
    }

    public void DoPay(int Price, uint ProductID, string BillNo, string ItemName, string UID, int Count, string callbackURL)
    {
    }

    private void DelayFinishPay()
    {
        base.SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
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
