/*
 * Reacts to '|'-separated status strings for the SDKBaidu wrapper. The init status sets
 * mSDKInited, an "ok" quit message ends the process, and pay results become success or
 * not-finished events. RequsetLogout shows "UILoginBaidu" only when the stored login type is
 * PLT_BAIDU.
 */
using UnityEngine;
using System;

public class SDKBaiduJavaMsgReceiver : PlatformReveiceBase
{
    private bool mSDKInited = false;

    public bool isSDKInited
    {
        get
        {
            return mSDKInited;
        }
    }

    private void onSDKInitialized(string str)
    {
        string[] t_Args = str.Split('|');
        // "success" sets the init flag and "failed" clears it. "exception" or any other first
        // field leaves the flag as it was.
        if (t_Args[0].Equals("success"))
        {
            mSDKInited = true;

        }
        else if (t_Args[0].Equals("failed"))
        {
            mSDKInited = false;
        }
        else if (t_Args[0].Equals("exception"))
        {
            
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
    }

    private void onLogout(string str)
    {
    }

    protected override void RequsetLogout()
    {
        if (GlobalValueManager.GetLoginType() == (int)PluginLoginType.PLT_BAIDU)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoginBaidu");
        }
    }

    private void onQuitSDK(string str)
    {
        // Only the exact text "ok" ends the process; any other text returns and the game keeps
        // running.
        if (str.Equals("ok"))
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
        string[] t_Args = str.Split('|');
        // A success payload has six '|' fields, for example "success|t|u|p|6|n": transaction ID,
        // user token, props ID, price and title follow the tag.
        if (t_Args[0].Equals("success"))
        {
            string transactionID = t_Args[1];
            string userToken = t_Args[2];
            string propsId = t_Args[3];
            string price = t_Args[4];
            string title = t_Args[5];
 
        }
        else if (t_Args[0].Equals("recharge_userdata_error") || t_Args[0].Equals("recharge_activity_closed") || t_Args[0].Equals("recharge_fail") || t_Args[0].Equals("recharge_exception")
                 || t_Args[0].Equals("recharge_cancel") || t_Args[0].Equals("unknown_reason") || t_Args[0].Equals("code_exception"))
        {
             
        }

        // Only "success" sends kMSGIDX_REQ_PAY_SUCCESS. Every listed recharge error, and any
        // unlisted text, sends ACT_CARD_PAY_NOT_FINISHED.
        if (t_Args[0].Equals("success"))
        {
            base.SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, null);
        }
        else
        {
            base.SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
        }
    }

}
