/*
 * Turns string messages from the Unicom Java SDK into game state and events. Login results set the
 * inherited mLogined flag and fire the Unicom login-result event. Pay results become pay-success
 * or pay-not-finished events. Logout and account-switch messages end by asking for the Unicom
 * login UI.
 */
using System;
using UnityEngine;
using static GameEvent;



//Unicom登陆、退出、支付、切换账号回调操作
public class SDKUnicomJavaMsgReceiver : PlatformReveiceBase
{
    private bool mSDKInited = false;
    public SDKUnicomJavaMsgReceiver()
    {

    }

    public bool isSDKInited
    {
        get
        {
            return mSDKInited;
        }
    }

    /// <summary>
    /// Only "ok" sets the flag; "failed" and "sdk_busy" clear it, and any other text leaves it
    /// unchanged.
    /// </summary>
    private void onSDKInitialized(string str)
    {
        if (str.Equals("ok"))
        {
            mSDKInited = true;
        }
        else if (str.Equals("failed"))
        {
            mSDKInited = false;
        }
        else if (str.Equals("sdk_busy"))
        {
            mSDKInited = false;
        }
    }

    //登陆回调
    private void onLogin(string str)
    {
        mLogined = false;
        if (str.Equals("ok"))
        {
            mLogined = true;
        }
        else
        {
            mLogined = false;
            string[] strs = str.Split('|');
            if (strs != null && strs.Length >= 2)
            {
            }
        }
        Debug.Log(str);
        // The event carries the final mLogined, so any text other than "ok" is reported as a
        // failed login.
        SendEvent((GameEvent.SysEvent.EVENT_SYS_PLATFORM_UNICOM_LOGIN_RESULT) , mLogined);
    }

    //退出的回调
    private void onLogout(string str)
    {
        if(str.Equals("logout_success"))
        {
            mLogined = false;
            RequsetLogout();
        }
        else
        {
            string[] strs = str.Split('|');
            if (strs.Length == 3)
            {
            }
        }
        // Reached for every logout message, so unrecognized text still leads to the login-UI
        // request.
        RequsetLogout();
    }

    protected override void RequsetLogout()
    {
        // Only login type 1 shows UILoginUnicom; other types get no UI event.
        if (GlobalValueManager.GetLoginType() == 1)
        {
            SendEvent(UIEvent.EVENT_UI_SHOW_UI, "UILoginUnicom");
        }
    }

    private void onQuitSDK(string str)
    {
        if (str.Equals("quit_sdk"))
        {

        }
    }

    private void onPayOnline(string str)
    {
        // A reply such as "ok|21|x|y" has four fields; Convert.ToInt32 throws FormatException if
        // the second field is not numeric.
        string[] strs = str.Split('|');
        if (strs != null && strs.Length >= 4)
        {
            if (strs[0].Equals("ok"))
            {
                //成功，并返回 报文码|已订购业务代码|订单金额|计费号码
                int code = Convert.ToInt32(strs[1]);
                if (code == 21)
                {
                    //已订购业务
                }
                else
                {
                }
            }
            else if (strs[0].Equals("failed"))
            {
                //失败，并返回 报文码|失败原因|订单金额|计费号码

            }
            else if (strs[0].Equals("cancel"))
            {
                //取消了支付

            }
        }

        Debug.Log("Unicom.DoPayOnline Result:" + str);

        // Success is either the whole text "success" or a first field of "ok", whatever the field
        // count; "failed", "cancel" and anything else send the not-finished event.
        if (str.Equals("success") || strs[0].Equals("ok"))
        {
            SendEvent(SysEvent.kMSGIDX_REQ_PAY_SUCCESS, null);
        }
        else
        {
            SendEvent(SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
        }
    }

    private void onSwitchAccount(string str)
    {
        if (str.Equals("switch_to_new_user"))
        {

        }
        else if(str.Equals("logout"))
        {

        }
        else
        {
            string[] strs = str.Split('|');
            if (strs != null && strs.Length == 2 && strs[0].Equals("error"))
            {
 
            }
        }
        // Every switch-account message, whatever its text, ends here.
        RequsetLogout();
    }
}
