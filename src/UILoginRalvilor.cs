/*
 * Defers load-type dispatch by a short coroutine wait and hides mLoginButton while a login is in
 * flight. Both auto-login and plain login call Login here. Tourist calls TouristLogin, and
 * anything else sends a total logout. The button is shown again when either the platform login
 * result or a total-logout event reaches OnHandleLoginResult.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using static zenvodor.protocol.c2ss;
using zenvodor.protocol.fep2c;
using static zenvodor.protocol.ss2c;
using zenvodor.protocol.login;

/// <summary>
/// Login screen for the Ralvilor platform; the login button is hidden while a request is pending.
/// </summary>
public class UILoginRalvilor : UILoginBase
{
    public GameObject mLoginButton;

    #region 注册事件处理...

    protected override void OnEnable()
    {
        base.OnEnable();

        this.RegistListen(GameEvent.SysEvent.EVENT_SYS_PLATFORM_RALVILOR_LOGIN_RESULT, new RegistFunction(this.OnHandleLoginResult));
        this.RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, new RegistFunction(this.OnHandleLoginResult));
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        this.UnRegistListen(GameEvent.SysEvent.EVENT_SYS_PLATFORM_RALVILOR_LOGIN_RESULT, new RegistFunction(this.OnHandleLoginResult));
        this.UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, new RegistFunction(this.OnHandleLoginResult));
    }

    #endregion

    #region UILoginBase

    public override void ShowUI(object pSender)
    {
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, -1.0f);

        base.ShowUI(pSender);

        this.mIsAutoLogin = false;

        //将延时送到外面处理，以免影响主线程逻辑
        StartCoroutine(DelayShowLogin(pSender));
    }

    /// <summary>
    /// Waits 0.01 seconds before dispatching, so the login starts only after ShowUI has returned.
    /// </summary>
    IEnumerator DelayShowLogin(object pSender)
    {
        yield return new WaitForSeconds(0.01f);
        if (pSender != null && (int)pSender == (int)FightEnum.FightLoadType.AutoLogin)
        {
            Login();
            this.mIsAutoLogin = true;
        }

        else if (pSender != null && (int)pSender == (int)FightEnum.FightLoadType.Tourist)
        {
            this.TouristLogin();
        }
        else if (pSender != null && (int)pSender == (int)FightEnum.FightLoadType.Login)
        {
            this.Login();
        }
        else
        {
            this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
        }
    }

    private object OnHandleLoginResult(object pSender)
    {
        mLoginButton.SetActive(true);

        return null;
    }

    #endregion

    #region 平台SDK逻辑
    public override void Login()
    {
        // When the lock is active this returns before the button is hidden, so the button stays
        // visible.
        if (!GetIsCanLogin())
            return;

        base.Login();

        if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.OSXEditor)
        {
            this.InitSimulateOnPC();
        }
        else
        {
            base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_RALVILOR_LOGIN_SDK);
        }

        // Hidden on every path that passes the lock, including the PC simulation, and shown again
        // only by OnHandleLoginResult.
        mLoginButton.SetActive(false);
    }

    /// <summary>
    /// PC端模拟登录
    /// </summary>
    protected override void InitSimulateOnPC()
    {
    }

    #endregion
}
