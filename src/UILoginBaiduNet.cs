/*
 * Shows this login screen and starts the flow that matches the load type passed to ShowUI.
 * Auto-login runs Login and tourist runs TouristLogin. A plain login waits for the player, and any
 * other value or null sends a total-logout event. Login honours the base 4-second lock. On Windows
 * or the macOS editor it takes the empty PC simulation path instead of raising
 * EVENT_SYS_PLATFORM_BAIDU_NET_LOGIN_SDK.
 */
using UnityEngine;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using zenvodor.protocol.fep2c;
using static zenvodor.protocol.ss2c;
using zenvodor.protocol.login;

public class UILoginBaiduNet : UILoginBase
{
    #region Enable && Disable...

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    #endregion

    #region UI逻辑

    public override void ShowUI(object pSender)
    {
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, -1.0f);

        base.ShowUI(pSender);

        // Cleared on every show so a previous auto-login cannot leak into a manual one; only the
        // AutoLogin branch sets it again.
        this.mIsAutoLogin = false;

        if (pSender != null && (int)pSender == (int)FightEnum.FightLoadType.AutoLogin)
        {
            // Set before Login, so OnHandleReceiveServerList in UILoginBase already sees
            // auto-login when the server list comes back.
            this.mIsAutoLogin = true;

            Login();
        }
        else if (pSender != null && (int)pSender == (int)FightEnum.FightLoadType.Login)
        {
        }
        else if (pSender != null && (int)pSender == (int)FightEnum.FightLoadType.Tourist)
        {
            this.TouristLogin();
        }
        else
        {
            base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
        }
    }

    #endregion

    #region SDK逻辑

    /// <summary>
    /// 登录
    /// </summary>
    public override void Login()
    {
        // Returns while the lock from an earlier Login is still active, which lasts 4 seconds
        // after that call.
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
            Debug.Log("StartLogin");
            base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BAIDU_NET_LOGIN_SDK);
        }
    }

    /// <summary>
    /// PC端模拟登录
    /// </summary>
    protected override void InitSimulateOnPC()
    {
    }

    #endregion
}
