/*
 * Turns status strings into state and events. The init result sets mSDKInited. A login message
 * sets mLogined and sends the login-result event. A logout message clears mLogined and may show
 * the login UI. A pay message sends a success or not-finished event, and OnQuit ends the process.
 */
using UnityEngine;
using System;

public class SDKAnzhiJavaMsgReceiver : PlatformReveiceBase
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
        // Only the exact text "true" marks the SDK as initialised; any other text, including
        // "True", clears the flag.
        if (str.Equals("true"))
        {
            mSDKInited = true;
        }
        else
        {
            mSDKInited = false;
        }

    }


    private void onLogin(string str)
    {
        string[] args = str.Split('|');
        if (args == null || args.Length == 0)
        {
            return;
        }

        Debug.Log("Login String:" + str);
        // A first field of "success" sets mLogined and "failed" clears it. Any other first field
        // keeps the previous value, which is still sent in the event.
        if (args[0].Equals("success"))
        {
            mLogined = true;
        }
        else if (args[0].Equals("failed"))
        {
            mLogined = false;
        }

        base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_ANZHI_LOGIN_RESULT, mLogined);
    }
     

  
    private void OnQuit(string str)
    {
        LogManager.Log("DoQuit");
        // Ends the current process when GetCurrentProcess returns an object, and falls back to
        // Application.Quit otherwise.
        if(System.Diagnostics.Process.GetCurrentProcess() != null)
        {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
        else Application.Quit();
    }
    private void onLogout(string str)
    {
        if (str.Equals("logout_success"))
        {
            mLogined = false;
        }
        else
        {
        }

        // mLogined is cleared whatever the status text was, and RequsetLogout then decides whether
        // to show the login screen.
        mLogined = false;
        RequsetLogout();
    }

    /// <summary>
    /// The "UILoginAnzhi" screen is shown only when the stored login type is PLT_ANZHI.
    /// </summary>
    protected override void RequsetLogout()
    {
        if (GlobalValueManager.GetLoginType() == (int)PluginLoginType.PLT_ANZHI)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoginAnzhi");
        }
    }

    private void onPay(string str)
    {
        string[] args = str.Split('|');
        if(args.Length == 0)
        {
            base.SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
            return;
        }
        if (args[0].Equals("pay_success"))
        {
        }
        else if (str.Equals("paying") || str.Equals("pay_failed"))
        {
             
        } 
        // Only a first '|' field of "pay_success" counts as success. For example, "pay_success|x"
        // succeeds, while "paying" sends ACT_CARD_PAY_NOT_FINISHED.
        if (args[0].Equals("pay_success"))
        {
            base.SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, null);
        }
        else
        {
            base.SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED,null);
        }
    } 

}
