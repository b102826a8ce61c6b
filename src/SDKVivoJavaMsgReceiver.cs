/*
 * Handles Vivo Java callback strings. Login results set the inherited mLogined flag and fire the
 * Vivo login-result event, and pay results become pay-success or pay-not-finished events.
 */
using UnityEngine;
using static GameEvent;


public class SDKVivoJavaMsgReceiver : PlatformReveiceBase
{

    /// <summary>
    /// Never assigned in this class, so isSDKInited() returns false.
    /// </summary>
    private bool mSDKInited = false;
    public SDKVivoJavaMsgReceiver()
    {

    }

    public bool isSDKInited()
    {
        return mSDKInited;
    }

    //登陆回调
    private void onLogin(string str)
    {
        Debug.Log("onLogin -- " + str);


        // On success, name, openid and auth token are fetched from Java at once; any unrecognized
        // text keeps the previous mLogined, but the event still fires.
        if (str.Equals("login_success"))//		登陆成功
        {
            mLogined = true;
            string name = SDKVivo.GetInstance().GetName();
            string openid = SDKVivo.GetInstance().GetOpenId();
            string authtoken = SDKVivo.GetInstance().GetAuthToken();
            Debug.Log(string.Format("name = {0}  openid = {1}", name, openid));

        }
        else if (str.Equals("login_failed"))//登录失败
        {
            mLogined = false;
        }
        SendEvent((GameEvent.SysEvent.EVENT_SYS_PLATFORM_VIVO_LOGIN_RESULT), mLogined);
    }

    //支付回调
    private void onPay(string str)
    {
        Debug.Log("onPay -- " + str );

        // Text other than these two known values sends no event.
        if (str.Equals("pay_success"))//	 支付成功
        {
            SendEvent(SysEvent.kMSGIDX_REQ_PAY_SUCCESS, null);
        }
        else if (str.Equals("pay_failed"))//支付失败
        {
            SendEvent(SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
        }
    }

}
