/*
 * Interprets WDJ Java callback strings, which are mostly pipe-separated with a status first. Init
 * status sets a flag. A successful login stores the token and user id in GlobalCacheValueManager
 * and fires the WDJ login-result event, and a token refresh replaces the stored token. Pay results
 * become pay-success or not-finished events, and every logout clears mLogined before the login-UI
 * request.
 */
using System;
using UnityEngine;
using static GameEvent;



//WDJ登陆、退出、支付、切换账号回调操作
public class SDKWDJJavaMsgReceiver : PlatformReveiceBase
{
    private bool mSDKInited = false;
    public SDKWDJJavaMsgReceiver()
    {

    }

    public bool isSDKInited
    {
        get
        {
            return mSDKInited;
        }
    }

    private void onSDKInitialized(string str)
    {

        // Only "init_sdk_success" sets the flag; "force_relogin" and "force_upgrade" clear it, and
        // other text leaves it unchanged.
        if (str.Equals("init_sdk_success"))
        {
            mSDKInited = true;
        }
        else if (str.Equals("force_relogin"))
        {
            mSDKInited = false;
        }
        else if (str.Equals("force_upgrade"))
        {
            mSDKInited = false;
        }

    }

    //登陆回调
    private void onLogin(string str)
    {
        // Expected form is status|token|uid: "login_success|abc|42" stores "abc" as Token_keyWDJ
        // and "42" as UID_WDJ, while text with no pipe counts as failure.
        string[] strs = str.Split('|');
		Debug.Log(str);
        if (strs.Length <= 1)
        {
            mLogined = false;
        }
        else if (strs[0].Equals("login_success"))
        {
            mLogined = true;
            GlobalCacheValueManager.Token_keyWDJ = strs[1];
            GlobalCacheValueManager.UID_WDJ = strs[2];
        }
        else if (strs[0].Equals("login_failed"))
        {
            mLogined = false;
        }
        // An unrecognized first field keeps the previous mLogined, and the event reports it either
        // way.
        SendEvent((GameEvent.SysEvent.EVENT_SYS_PLATFORM_WDJ_LOGIN_RESULT), mLogined);
    }

    private void onRequestToken(string str)
    {
        // For "success|tok", only Token_keyWDJ is replaced and UID_WDJ is kept; messages without a
        // pipe are ignored.
        string[] strs = str.Split('|');
        if (strs.Length <= 1)
        {
            return;
        }
        if (strs[0].Equals("success"))
        {
            GlobalCacheValueManager.Token_keyWDJ = strs[1];			
            Debug.Log("LoginSuccess AccessToken updated");

        }
        else if (strs[0].Equals("failed"))
        {

        }
    }



    //退出的回调
    private void onLogout(string str)
    {
        Debug.Log(str);
		if(str.Equals("logout_success"))
		{

		}else if(str.Equals("logout_fail"))
		{
			
		}else if(str.Equals("logout_cancel"))
		{
			
		}
        // Cleared for success, failure and cancel alike.
        mLogined = false;     
        RequsetLogout();
    }

    protected override void RequsetLogout()
    {
        // Login type 1 is the only case that shows UILoginWDJ.
        if (GlobalValueManager.GetLoginType() == 1)
        {
            SendEvent((UIEvent.EVENT_UI_SHOW_UI), "UILoginWDJ");
        }

    }


    private void onQuitSDK(string str)
    {
        if (str.Equals("destroy_sdk"))
        {

        }
    }


    private void onPay(string str)
    {
        // Pay messages need at least one pipe, so a bare "pay_success" is dropped and sends no
        // event.
        string[] strs = str.Split('|');
        if (strs.Length <= 1)
        {
			
            return;
        }
        Debug.Log("on pay--:"+str);
        if (strs[0].Equals("pay_success"))
        {
            SendEvent(SysEvent.kMSGIDX_REQ_PAY_SUCCESS, null);
        }
        else if (strs[0].Equals("pay_failed"))
        {
            SendEvent(SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);

        }
    }

    /// <summary>
    /// 切换账号
    /// </summary>
    /// <param name="str"></param>
    private void onSwitchAccount(string str)
    {
        string[] strs = str.Split('|');
        if (strs.Length <= 1)
        {
            return;
        }
        if (strs[0].Equals("success"))
        {

        }
        if (strs[0].Equals("failed"))
        {

        }


    }

    /// <summary>
    /// 提交用户信息
    /// </summary>
    /// <param name="str"></param>
    private void onSubmitUserInfo(string str)
    {
        string[] strs = str.Split('|');
        if (strs.Length <= 1)
        {
            return;
        }
        if (strs[0].Equals("success"))
        {

        }
        if (strs[0].Equals("failed"))
        {

        }
    }
}
