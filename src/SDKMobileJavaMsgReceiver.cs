/*
 * Receives string callbacks from the Java SDK for the player's own login and for two kinds of SMS
 * billing. A login result of "ok|userid" marks the SDK initialized and logged in and caches the
 * user id in GlobalCacheValueManager.Token_UserIDMobile. Both pay callbacks map only "ok" to the
 * success event and every other string to the not-finished event. The logout hook opens this
 * platform's login UI only for login type 1.
 */
using UnityEngine;

public class SDKMobileJavaMsgReceiver : PlatformReveiceBase
{

    /// <summary>
    /// Set only by onLogin, never by onSDKInitialized; exposed read-only through isSDKInited.
    /// </summary>
    private bool mSDKInited = false;


    public bool isSDKInited
    {
        get { return mSDKInited; }
    }


    /// <summary>
    /// 初始化回调
    /// </summary>
    /// <param name="str"></param>
    private void onSDKInitialized(string str)
    {
    }

    

    /// <summary>
    /// 自己盒子登陆返回
    /// </summary>
    /// <param name="str">ok|userid代表：成功|用户登录成功生成的userid,can't login代表：登录失败</param>
    private void onLogin(string str)
    {
        // Reset first, so any string other than "ok|userid" ends logged out.
        mLogined = false;
        string[] ss = str.Split('|');
        // For "ok|42" the split gives ["ok", "42"], so "42" is cached as the user id; a bare "ok"
        // fails the length check and stays logged out.
        if (ss.Length > 1 && ss[0].Equals("ok"))
        {
            mSDKInited = true;
            mLogined = true;
            GlobalCacheValueManager.Token_UserIDMobile = ss[1];

        }
        else if (str.Equals("failed"))
        {
            // Only the exact string "failed" clears mSDKInited; other failing strings leave it as
            // it was.
            mSDKInited = false;
            mLogined = false;
        }
        // No login event is raised here, unlike the other receivers; callers read isLogined or the
        // cached id.
        UnityEngine.Debug.Log(str);
    }

    /// <summary>
    /// 自己盒子 游服切换账户 暂未使用
    /// </summary>
    /// <param name="str">switch_to_new_user代表：切换账户成功
    ///                   logout代表：退出切换账户(window的返回键退出)
    ///                   error|param is empty.代表：游戏启动或切换游队函数的指定回调参数为空,异常
    /// </param>
    private void onLogout(string str)
    {
    }

    /// <summary>
    /// 请求SDK注销
    /// </summary>
    protected override void RequsetLogout()
    {

        // Other login types get no UI change.
        if (GlobalValueManager.GetLoginType() == 1)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoginBelravel");
        }
    }

    /// <summary>
    /// 退出游戏回调
    /// </summary>
    /// <param name="str"></param>
    private void onQuitSDK(string str)
    {
        
    }


    /// <summary>
    /// 付计费点回调
    /// </summary>
    /// <param name="str">send_sms_timeout代表：短信发送超时
    ///                   failed代表：短信发送失败
    ///                   cancel代表：短信发送被取消
    ///                   ok代表：付款成功
    /// </param>
    private void onPayForRightProps(string str)
    {

        if (str.Equals("send_sms_timeout"))
        {
        }
        else if (str.Equals("failed"))
        {
        }
        else if (str.Equals("cancel"))
        {
        }
        else if (str.Equals("ok"))
        {
        }

        // Timeout, failure, cancel and unknown strings all send ACT_CARD_PAY_NOT_FINISHED; only
        // "ok" counts as paid.
        if (str.Equals("ok"))
        {
            SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS);
        }
        else
        {
            SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
        }
    }
    
    /// <summary>
    /// 付计费点回调
    /// </summary>
    /// <param name="str">send_sms_timeout代表：短信发送超时
    ///                   failed代表：短信发送失败
    ///                   cancel代表：短信发送被取消
    ///                   ok代表：付款成功
    /// </param>
    private void onPayForNotRightProps(string str)
    {

        if (str.Equals("send_sms_timeout"))
        {
        }
        else if (str.Equals("failed"))
        {
        }
        else if (str.Equals("cancel"))
        {
        }
        else if (str.Equals("ok"))
        {
        }

        // Same mapping as onPayForRightProps: "ok" sends success, anything else sends not
        // finished.
        if (str.Equals("ok"))
        {
            SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS);
        }
        else
        {
            SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);
        }
    }

    /// <summary>
    /// 自己盒子强制切换账户回调
    /// </summary>
    /// <param name="str">switch_to_new_user代表：切换账户成功
    ///                   logout代表：退出切换账户(window的返回键退出)
    ///                   error|param is empty.代表：游戏启动或切换游队函数的指定回调参数为空,异常
    /// </param>
    private void onSwitchAccount(string str)
    {
        if ("switch_to_new_user".Equals(str))
        {
            //切换账户成功
        }
        else if ("logout".Equals(str))
        {
        }
        else
        {
            // "error|param is empty." splits into exactly two parts with "error" first.
            string[] ss = str.Split('|');
            if (ss != null && ss.Length == 2 && ss[0].Equals("error"))
            {
            }
        }
    }
}
