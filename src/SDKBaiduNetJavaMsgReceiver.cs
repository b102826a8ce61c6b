/*
 * Handles '|'-separated status strings for SDKBaiduNet. Login results set mLogined, show the float
 * view through SDKBaiduNetManager and send the login-result event. Logout, session-invalid and
 * switch-account messages end in RequsetLogout, which shows "UILoginBaiduNet" only for
 * PLT_BAIDU_NET. Pay results become success or not-finished events, and "destroy_sdk" ends the
 * process. Calls through SDKBaiduNetManager.Singleton() need that manager to have run Awake,
 * because the accessor returns null before then.
 */
using UnityEngine;
using System;

public class SDKBaiduNetJavaMsgReceiver : PlatformReveiceBase
{
    private bool mSDKInited = false;

    public bool isSDKInited
    {
        get
        {
            return mSDKInited;
        }
    }

    /// <summary>
    /// RequsetLogout runs whatever the first field is. The "session_invalid" tag reads fields 1 and
    /// 2, so it expects at least three fields, as in "session_invalid|u|n".
    /// </summary>
    private void onSessionInvalid(string str)
    {
        string loginUin = null;
        string userName = null;
        string[] t_Args = str.Split('|');
        if(t_Args[0].Equals("session_invalid"))
        {
            loginUin = t_Args[1];
            loginUin = t_Args[2];
        }

        RequsetLogout();
    }

    /// <summary>
    /// Each of the three switch tags reads fields 1 and 2. Every message, recognised or not, ends
    /// in RequsetLogout.
    /// </summary>
    private void onSwitchAccount(string str)
    {
        string loginUin = null;
        string userName = null;
        string[] t_Args = str.Split('|');
        if(t_Args[0].Equals("switch_account_success"))
        {
            loginUin = t_Args[1];
            loginUin = t_Args[2];
        }
        else if(t_Args[0].Equals("switch_account_failed"))
        {
            loginUin = t_Args[1];
            loginUin = t_Args[2];
        }
        else if(t_Args[0].Equals("switch_account_cancel"))
        {
            loginUin = t_Args[1];
            loginUin = t_Args[2];
        }

        RequsetLogout();
    }
    private void onSDKInitialized(string str)
    {
        string[] t_Args = str.Split('|');
        // Compares the whole string, not the split fields. "true" sets the flag, "false" clears
        // it, and anything else, such as "true|x", leaves it unchanged.
        if (str.Equals("true"))
        {
            mSDKInited = true;

        }
        else if (str.Equals("false"))
        {
            mSDKInited = false;
        }
    }

    private void onContinueGame(string str)
    {

    }

    private void onPauseGame(string str)
    {
        if (str.Equals("ok"))
        {

        }
    }

    private void onLogin(string str)
    {
        string loginUin = null;
        string userName = null;
        // Clearing mLogined first means that an unrecognised tag reports a failed login rather
        // than a stale success.
        mLogined = false;
        string[] t_Args = str.Split('|');
        if(t_Args[0].Equals("login_success"))
        {
            mLogined = true;
            loginUin = t_Args[1];
            loginUin = t_Args[2];
        
        }
        else if(t_Args[0].Equals("login_cancel"))
        {
            mLogined = false;
            loginUin = t_Args[1];
            loginUin = t_Args[2];
        }
        else if(t_Args[0].Equals("login_failed"))
        {
            mLogined = false;
            loginUin = t_Args[1];
            loginUin = t_Args[2];
        }

        Debug.Log(str);
        // The float view is shown after every login message, whether the login succeeded, was
        // cancelled or failed.
        SDKBaiduNetManager.Singleton().ShowFloat();

        base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BAIDU_NET_LOGIN_RESULT, mLogined);
    }

    private void onLogout(string str)
    {
        if (str != null && str.Equals("logout_success"))
        {
 
        }
        // The float view is closed on every logout message. The null check guards only the status
        // comparison, not these calls.
        SDKBaiduNetManager.Singleton().CloseFloat();
        RequsetLogout();
    }

    protected override void RequsetLogout()
    {
        if (GlobalValueManager.GetLoginType() == (int)PluginLoginType.PLT_BAIDU_NET)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoginBaiduNet"); 
        }
    }

    private void onQuitSDK(string str)
    {
        // Only the exact text "destroy_sdk" ends the process; other text returns without effect.
        if (str.Equals("destroy_sdk"))
        {
            if (System.Diagnostics.Process.GetCurrentProcess() != null)
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            else Application.Quit();

        }
        else
        {
            return;
        }
    }

    private void onPay(string str)
    {
        string orderID = null;
        string cooperatorOrderSerial = null;
        string[] t_Args = str.Split('|');
        // All four pay tags carry the order ID and cooperator order serial in fields 1 and 2.
        if (t_Args[0].Equals("pay_success"))
        {
            orderID = t_Args[1];
            cooperatorOrderSerial = t_Args[2];
        }
        else if (t_Args[0].Equals("pay_cancel"))
        {
            orderID = t_Args[1];
            cooperatorOrderSerial = t_Args[2];
        }
        else if (t_Args[0].Equals("pay_failed"))
        {
            orderID = t_Args[1];
            cooperatorOrderSerial = t_Args[2];
        }
        else if (t_Args[0].Equals("pay_result_unknown"))
        {
            orderID = t_Args[1];
            cooperatorOrderSerial = t_Args[2];
        }

        Debug.Log(str);

        // Only "pay_success" is reported as success; "pay_result_unknown", cancels and failures
        // all send ACT_CARD_PAY_NOT_FINISHED.
        if (t_Args[0].Equals("pay_success"))
        {
            base.SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, null);
        }
        else
        {
            base.SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
        }
    }
}
