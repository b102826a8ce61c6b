/*
 * Runs a login screen offering QQ and Weixin sign-in through the Tencent platform, plus tourist
 * login. ShowUI can auto-login with the platform used last time. Each platform button is debounced
 * by m_IsCanLogin and a delayed reset. The SDK's reply event either marks the session as logged
 * in, or hides the transparent loader and shows a tip chosen by the failure flag.
 */
using UnityEngine;

public class UILoginTencent : UILoginBase
{
    #region variable
    /// <summary>
    /// Guards QQLogin and WeixinLogin against repeated taps. Each accepted tap clears it,
    /// SetIsCanLoginTrue sets it back after a delay, and every ShowUI also sets it to true.
    /// </summary>
    private bool m_IsCanLogin;
    #endregion

    #region Enable/Disable function
    protected override void OnEnable()
    {
        base.OnEnable();
        RegistListen(GameEvent.EventTencent.Event_Tencent_REP_LOGIN, onHandleTencentRepLogin);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.EventTencent.Event_Tencent_REP_LOGIN, onHandleTencentRepLogin);
    }
    #endregion

    #region ShowUI function
    public override void ShowUI(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, -1f);

        // pSender must be null or a boxed int: 1 tries auto-login, 3 starts tourist login, and
        // anything else sends a total logout.
        base.ShowUI(pSender);
        m_IsCanLogin = true;
        mIsAutoLogin = false;
        // 是否自动登录
        if (pSender != null && (int)pSender == 1)
        {
            bool isInstallWeixin = TencentPlatform.Singleton().WGIsPlatformInstalled(EPlatform.ePlatform_Weixin);
            bool isInstallQQ = TencentPlatform.Singleton().WGIsPlatformInstalled(EPlatform.ePlatform_QQ);
            bool isGuestSupport = DataConfigAppMaster.Singleton().m_Info.GetPlatformTouristLogin();
            // Counts the login options: installed Weixin, installed QQ and enabled guest login.
            // Guest support alone makes the count 1, so auto-login to QQ can still be attempted
            // with neither app installed. With all three absent, nothing is tried.
            int installSum = 0;
            if (isInstallWeixin)
            {
                installSum += 1;
            }
            if (isInstallQQ)
            {
                installSum += 1;
            }
            if (isGuestSupport)
            {
                installSum += 1;
            }

            // Auto-login only follows the last platform. For any other last platform, or a zero
            // count, this branch does nothing and, unlike the other pSender values, sends no total
            // logout.
            if (installSum != 0 && TencentPlatform.Singleton().GetLastPlatform() == EPlatform.ePlatform_QQ)
            {
                QQLogin();
                // 自动登录
                mIsAutoLogin = true;
            }
            else if (installSum != 0 && TencentPlatform.Singleton().GetLastPlatform() == EPlatform.ePlatform_Weixin)
            {
                WeixinLogin();

                // 自动登录
                mIsAutoLogin = true;
            }
        }

        // 游客登录
        else if (pSender != null && (int)pSender == 3)
        {
            TouristLogin();
        }

        else
        {
            // 通知总登出
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
        }
    }
    #endregion

    #region QQLogin function
    public void QQLogin()
    {
        LogManager.Log("QQLogin Time:" + Time.realtimeSinceStartup);
        // 如果可以则登陆
        if (m_IsCanLogin)
        {
            LogManager.Log("Can QQLogin");
            // SDK登陆前发送
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_BEFOR_SDK_LOGIN);

            // 请求QQ登陆
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_TENCENT_LOGIN_SDK, (int)EPlatform.ePlatform_QQ);

            // 设置不可用
            m_IsCanLogin = false;
            // The buttons stay blocked for 2 seconds after a QQ tap, while WeixinLogin uses 4
            // seconds. A tap during the wait is ignored silently.
            Invoke("SetIsCanLoginTrue", 2f);
        }
    }
    #endregion

    #region WeixinLogin function
    public void WeixinLogin()
    {
        LogManager.Log("WeixinLogin:" + Time.realtimeSinceStartup);
        // 如果可以则登陆
        if (m_IsCanLogin)
        {
            LogManager.Log("Can WeixinLogin");
            // SDK登陆前发送
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_BEFOR_SDK_LOGIN);

            // 请求微信登陆
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_TENCENT_LOGIN_SDK, (int)EPlatform.ePlatform_Weixin);

            // 设置不可用
            m_IsCanLogin = false;
            Invoke("SetIsCanLoginTrue", 4f);
        }
    }
    #endregion

    #region TouristLogin function
    public override void TouristLogin()
    {
        // The platform selection is cleared before the base tourist flow runs.
        TencentPlatform.Singleton().m_Platform = EPlatform.ePlatform_None;
        base.TouristLogin();
    }
    #endregion

    #region SetIsCanLoginTrue function
    void SetIsCanLoginTrue()
    {
        m_IsCanLogin = true;
    }
    #endregion
    
    #region OnLoginOverTime function
    protected override void OnLoginOverTime(int index, object vObj)
    {
        // A login timeout only clears mIsLogin; no SDK logout is sent here.
        mIsLogin = false;
    }
    #endregion

    #region onHandleTencentRepLogin function
    object onHandleTencentRepLogin(object arg)
    {
        TencentLoginResult tencentRepLogin = arg as TencentLoginResult;
        // Only eFlag_Succ marks the session logged in and records login type 1. Every other flag
        // leaves mIsLogin as it is, hides the transparent loader and shows a tip. Cancel by either
        // app, missing Weixin, an unsupported Weixin API and all other flags each use their own
        // text key.
        switch (tencentRepLogin.m_Flag)
        {
            // 登陆成功
            case TencentFlag.eFlag_Succ:
            {
                
                mIsLogin = true;
                // Login type 1 is the value the Unicom, Vivo and WDJ screens check before calling
                // their SDK logout.
                GlobalValueManager.SetLoginType(1);
                break;
            }
            // 取消授权
            case TencentFlag.eFlag_WX_UserCancel:
            case TencentFlag.eFlag_QQ_UserCancel:
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);

                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                        Localization.Get("UITIP_HINT"),
                        Localization.Get("TENCENT_1"),
                        new string[] { Localization.Get("UITIP_OK") },
                        null,
                        null,
                        null,
                        true,
                        true));
                break;
            }

            // 未安装微信客户端，请先安装微信应用
            case TencentFlag.eFlag_WX_NotInstall:
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);

                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                        Localization.Get("UITIP_HINT"),
                        Localization.Get("TENCENT_2"),
                        new string[] { Localization.Get("UITIP_OK") },
                        null,
                        null,
                        null,
                        true,
                        true));
                break;
            }

            // 微信版本不支持该接口
            case TencentFlag.eFlag_WX_NotSupportApi:
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);

                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                        Localization.Get("UITIP_HINT"),
                        Localization.Get("TENCENT_3"),
                        new string[] { Localization.Get("UITIP_OK") },
                        null,
                        null,
                        null,
                        true,
                        true));
                break;
            }

            // 其他授权错误
            default:
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);

                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                        Localization.Get("UITIP_HINT"),
                        Localization.Get("TENCENT_4"),
                        new string[] { Localization.Get("UITIP_OK") },
                        null,
                        null,
                        null,
                        true,
                        true));
                break;
            }
        }

        return null;
    }
    #endregion
    
}
