/*
 * Receives string callbacks from the Java SDK and turns them into an init flag, the shared login
 * flag and game events. Every login callback raises the login-result event carrying the current
 * flag. Every pay callback raises exactly one event: success only for "payment_success",
 * not-finished for anything else.
 */
using UnityEngine;
using System.Diagnostics;


/// <summary>
/// 
/// SDKMiJavaMsgReceiver Java--->Cs
///  
/// </summary>
public class SDKMiJavaMsgReceiver : PlatformReveiceBase
{
    /// <summary>
    /// Written only by onSDKInitialized.
    /// </summary>
    private bool mSDKInited = false;

    /// <summary>
    /// 是否已初始化
    /// </summary>
    /// <returns></returns>
    public bool isSDKInited() { return mSDKInited; }


    /// <summary>
    /// 初始化回调
    /// </summary>
    /// <param name="str">true代表：初始化成功</param>
    private  void onSDKInitialized(string str)
    {
        UnityEngine.Debug.Log("onSDKInitialized -- " + str);
        // Any string other than "true", including empty, marks the SDK as not initialized.
        if (str.Equals("true"))//成功
        {
            mSDKInited = true;    
        }
        else//失败
        {
            mSDKInited = false;      
        }    
    }

    /// <summary>
    /// 登陆回调
    /// </summary>
    /// <param name="str">login_success代表：登陆成功
    ///                   login_fail代表：登陆失败
    /// </param>
    private void onLogin(string str)
    {
        UnityEngine.Debug.Log("onLogin -- " + str);
        // "action_executed" and unknown strings leave mLogined unchanged, and that old value is
        // what the event below carries.
        if (str.Equals("login_success"))
        {
            mLogined = true;
        }
        else if (str.Equals("login_fail"))
        {
            mLogined = false;          
        }
        else if (str.Equals("action_executed"))
        {
        }
        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_XIAOMI_LOGIN_RESULT, mLogined);
    }

    /// <summary>
    /// 支付回调
    /// </summary>
    /// <param name="str">payment_success代表：付款成功
    ///                   pay_cancel代表：付款取消
    ///                   pay_failure代表：付款失败
    ///                   pay_repeat代表：订单重复
    /// </param>
    private void onPay(string str)
    {
        UnityEngine.Debug.Log("onPay -- " + str);
        if (str.Equals("payment_success"))
        {
        }
        else if (str.Equals("pay_cancel")
            || str.Equals("pay_failure")
            || str.Equals("pay_repeat")
            || str.Equals("action_executed")
            )
        {
        }

        // Only "payment_success" counts as paid; cancel, failure, repeated order and any other
        // string send ACT_CARD_PAY_NOT_FINISHED.
        if (str.Equals("payment_success"))
        {
            SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS);
        }
        else
        {
            SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
        }

        // A "login_fail" arriving on the pay callback also logs the player out, after the
        // not-finished event has been sent.
        if (str.Equals("login_fail"))
        {
            mLogined = false;  
        }
    }
}
