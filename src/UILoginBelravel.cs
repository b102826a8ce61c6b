/*
 * Shows the Belravel login screen on top of UILoginBase. ShowUI picks auto login, tourist login or
 * a logout event from its argument. Login either runs the PC simulation or asks the SDK to log in,
 * depending on the running platform. The SDK result event, registered while enabled, sets
 * mIsLogin. Character info only starts the level once that flag is set and no relogin is in
 * progress, and a login timeout clears the flag and logs the SDK out.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;

/// <summary>
///  用于显示 Game登陆界面的Mono类
/// </summary>
public class UILoginBelravel : UILoginBase
{
    public UILoginBelravel() 
    {
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        RegistListen(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BELRAVEL_LOGIN_RESULT, OnHandleBelravelLoginResult);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BELRAVEL_LOGIN_RESULT, OnHandleBelravelLoginResult);
    }
    /// <summary>
    /// pSender 1 starts an automatic login, 3 a tourist login, and null or any other value raises
    /// the total logout event.
    /// </summary>
    public override void ShowUI(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, -1f);
        base.ShowUI(pSender);

        // The flag is cleared first and only set after Login returns, so it is false while Login
        // runs.
        mIsAutoLogin = false;
        if (pSender != null && (int)pSender == 1)
        {
            Login();
            mIsAutoLogin = true;
        }
        else if (pSender != null && (int)pSender == 3)
        {
            TouristLogin();
        }
        else
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
        }
    }

    protected override object OnHandleRepCharInfo(object arg)
    {
        base.OnHandleRepCharInfo(arg);

        // Character info that arrives before a successful SDK result, or during a relogin, only
        // runs the base handling.
        if (!mIsLogin || NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }
        zenvodor.protocol.ss2c.CharacterInfo charInfo = arg as zenvodor.protocol.ss2c.CharacterInfo;
        // A guide_race_flag of 0 passes true to InitLevel, and any other value passes false.
        InitLevel(charInfo.char_info.bin_client_settings.client_settings.guide_race_flag == 0);
        return null;
    }

    public override void Login()
    {
        if (!GetIsCanLogin())
        {
            return;
        }
        base.Login();
        // Windows editor, Windows player and macOS editor use InitSimulateOnPC instead of the SDK
        // event.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            InitSimulateOnPC();
        }
        else 
        {
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BELRAVEL_LOGIN_SDK);
        }
    }

    private object OnHandleBelravelLoginResult(object pSender)
    {
        // Only a true result marks the login done. A false result changes nothing, and both paths
        // return null.
        if ((bool) pSender)
        {
            mIsLogin = true;
            return null;
        }
        else 
        {
            return null;
        }
    }

    protected override void InitSimulateOnPC()
    {

    }

    protected override void OnLoginOverTime(int index, object vObj)
    {
        // The flag is cleared before the SDK logout, so character info arriving later is not used
        // to start a level.
        mIsLogin = false;
        SDKBelravelManager.Singleton().Logout();
    }
}
