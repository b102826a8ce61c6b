/*
 * Receives string callbacks from the Java SDK wrapped by SDKLenovo. Login and token callbacks
 * carry "status|token" strings, and a successful one stores the token in
 * GlobalCacheValueManager.Token_Lenovo. Login always ends by raising the login-result event with
 * the shared flag. A successful quit callback ends the process, and pay results are mapped onto
 * success or not-finished events.
 */
using UnityEngine;
using System;
using System.Diagnostics;


/// <summary>
/// 
/// SDKLenovoJavaMsgReceiver Java调用C#
/// 
/// </summary>
public class SDKLenovoJavaMsgReceiver : PlatformReveiceBase
{

    /// <summary>
    /// Set by onSDKInitialized; exposed read-only through isSDKInited.
    /// </summary>
    private bool mSDKInited = false;

    public bool isSDKInited
    {
        get { return mSDKInited; }
    }
    

    /// <summary>
    /// 初始化成功回调
    /// </summary>
    /// <param name="str">true代表：初始化成功</param>
    ///                          
    private void onSDKInitialized(string str)
    {
        // Values other than "true" and "false" leave the flag unchanged.
        if (str.Equals("true"))//成功
        {
            mSDKInited = true;
        }
        else if (str.Equals("false"))//失败
        {
            mSDKInited = false;
        }
    }

    /// <summary>
    /// 登陆回调
    /// </summary>
    /// <param name="str">success：登陆成功
    ///                   failed：登陆失败
    /// </param>
    private void onLogin(string str)
    {
        UnityEngine.Debug.Log(str);
        if (str.Equals("failed"))
        {
            mLogined = false;
        }
        else if (str.Equals("login_exception"))
        {
            mLogined = false;
        }

        // For "success|abc" the split gives ["success", "abc"], so the player is logged in and
        // "abc" becomes the token.
        string[] ss = str.Split('|');
        // Any one-part string, including "failed", "login_exception" and a bare "success", ends as
        // logged out.
        if (ss.Length <= 1)
        {
            mLogined = false;
        }
        else if (ss[0].Equals("success"))
        {
            mLogined = true;
            GlobalCacheValueManager.Token_Lenovo = ss[1];
        }

        // Raised on every login callback; a multi-part string with another first part keeps the
        // previous login state and sends it.
        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_LENOVO_LOGIN_RESULT, isLogined);
    }

    /// <summary>
    /// 获取token回调
    /// </summary>
    /// <param name="str">success：获取token成功
    ///                   failed：获取token失败 
    /// </param>
    private void onRequestToken(string str)
    {
        // Only "success|token" updates the cached token; every other shape leaves it unchanged.
        string[] ss = str.Split('|');
        UnityEngine.Debug.Log(str);
        if (ss.Length <= 1)
        {
        }
        else if (ss[0].Equals("success"))
        {
            GlobalCacheValueManager.Token_Lenovo = ss[1];
        }
        else if (ss[0].Equals("failed"))
        {

        }
    }
	
	/// <summary>
    /// SDK退出回调
    /// </summary>
    /// <param name="str">success代表：退出成功
    ///                   failed代表：退出失败
    ///                   other代表：第三方游戏退出
    /// </param>
    private void onQuitSDK(string str)
    {

        // Only "success" ends the game; "failed" and other values return with no action.
        if (str.Equals("success"))
        {
            if (Process.GetCurrentProcess() != null)
            {
                Process.GetCurrentProcess().Kill();//退出游戏进程
            }
            else
            {
                Application.Quit(); //退出
            }
        }
    }

    /// <summary>
    /// 付费结果回调
    /// </summary>
    /// <param name="str">success:支付成功
    ///                   failed:支付失败
    ///                   cancel:支付取消
    /// </param>
    private void onPay(string str)
    {
        // "exception" is checked before splitting because it carries no '|' part.
        if (str.Equals("exception"))
        {
            SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
        }
        else
        {
            string[] ss = str.Split('|');
            // Other one-part strings return without raising any event.
            if (ss.Length <= 1)
            {
                return;
            }
            if (ss[0].Equals("success"))
            {
                SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS);
                
            }
            else if (ss[0].Equals("failed"))
            {
                SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
            }
            else if (ss[0].Equals("cancel"))
            {
                SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
            }
        }

    }

}
