/*
 * Receives string callbacks from the Java SDK wrapped by SDKHuawei and turns them into init state,
 * the shared login flag and game events. The login callback queries SDKHuawei for token and user
 * details after a success, then always raises the login-result event with the current flag. Pay
 * results are reduced to a success event or a not-finished event. An account switch clears the
 * login flag and calls the overridden logout hook, which opens the login UI only for login type 1.
 */
using System;
using UnityEngine;

/// <summary>
/// 
/// SDKHuaweiJavaMsgReceiver java--->cs
/// 
/// </summary>
public class SDKHuaweiJavaMsgReceiver : PlatformReveiceBase
{
    /// <summary>
    /// Only onInit ever sets this field, and only to true; once set it stays true.
    /// </summary>
    private bool mSDKInited = false;

    /// <summary>
    /// 是否初始化
    /// </summary>
    /// <returns></returns>
    public bool isSDKInited() { return mSDKInited; }

    /// <summary>
    /// 初始化回调
    /// </summary>
    /// <param name="str">init_success代表：成功
    ///                   init_failed代表：失败
    /// </param>
    private void onInit(string str)
    {
        Debug.Log("onInit -- " + str);
        // Any value other than "init_success" leaves the flag as it was.
        if (str.Equals("init_success"))//成功
        {
            mSDKInited = true;
        }
        else if (str.Equals("init_failed"))//失败
        {
        }
    }

    /// <summary>
    /// 登陆回调
    /// </summary>
    /// <param name="str">login_success代表：登陆成功
    ///                   login_failed代表：登陆失败
    /// </param>
    private void onLogin(string str)
    {
        Debug.Log("onLogin -- " + str);
        if (str.Equals("login_success"))
        {
            // Set before the SDKHuawei getters run, so the event sent below reports true for a
            // successful login.
            mLogined = true;
            //登陆成功
            string accessToken = SDKHuawei.GetInstance().GetAccessToken();
            string userName = SDKHuawei.GetInstance().GetUserName();
            string userID = SDKHuawei.GetInstance().GetUserID();
            Debug.Log(string.Format("userName = {0}  userID = {1}", userName, userID));
        }
        else if (str.Equals("login_failed"))
        {
            mLogined = false;
        }
        // Raised for every login callback; a string that is neither known value leaves mLogined
        // unchanged and that old value is sent.
        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_HUAWEI_LOGIN_RESULT, mLogined);

    }

    /// <summary>
    /// 支付回调
    /// </summary>
    /// <param name="str">
    ///                      pay_success代表：付款成功
    ///                      pay_failed代表：付款失败
    ///                      pay_overtime代表：付款超时
    /// </param>
    private void onPay(string str)
    {
        Debug.Log("onPay -- " + str);
        if (str.Equals("pay_success"))
        {
        }
        else if (str.Equals("pay_failed") || str.Equals("pay_overtime"))
        {
        }
        // Only "pay_success" counts as paid; "pay_failed", "pay_overtime" and any unknown string
        // all send ACT_CARD_PAY_NOT_FINISHED.
        if (str.Equals("pay_success"))
        {
            SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS);
        }
        else
        {
            SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
        }

    }

    /// <summary>
    /// 切换账户回调
    /// </summary>
    /// <param name="str"></param>
    private void onSwitch(string str)
    {
        Debug.Log("onSwitch -- " + str);
        if (str.Equals("switch_success"))
        {
        }
        else if (str.Equals("switch_failed"))//失败
        {
        }

        // Runs whatever the switch result was: the player is treated as logged out and the logout
        // hook runs.
        mLogined = false;
        RequsetLogout();

    }

    /// <summary>
    /// 请求SDK注销
    /// </summary>
    protected override void RequsetLogout()
    {
        // Only login type 1 reopens the UILoginHuawei screen; other login types get no UI change
        // here.
        if (GlobalValueManager.GetLoginType() == 1)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoginHuawei");
        }
        
    }

}
