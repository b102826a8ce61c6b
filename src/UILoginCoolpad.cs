/*
 * Shows this login screen and dispatches on the load type given to ShowUI. Auto-login calls Login
 * and then marks auto-login. A plain login switches account when GlobalValueManager reports login
 * type 1, tourist calls TouristLogin, and anything else sends a total logout. Login and
 * SwitchAccount share the base 4-second lock and the PC simulation path, and differ only in the
 * SDK event raised on devices. Character info runs the base handler and then the same guard and
 * InitLevel call.
 */
using UnityEngine;

using static zenvodor.protocol.c2ss;
using zenvodor.protocol.fep2c;
using static zenvodor.protocol.ss2c;
using zenvodor.protocol.login;

public class UILoginCoolpad : UILoginBase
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

        this.mIsAutoLogin = false;

        if (pSender != null && (int)pSender == (int)FightEnum.FightLoadType.AutoLogin)
        {         
            Login();
            // Set after Login returns; OnHandleReceiveServerList reads it when the server list
            // arrives.
            this.mIsAutoLogin = true;
        }
        else if (pSender != null && (int)pSender == (int)FightEnum.FightLoadType.Login)
        {
            // Any login type other than 1 leaves the screen waiting for the player.
            if (GlobalValueManager.GetLoginType() == 1)
            {
                SwitchAccount();
            }           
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

    protected override object OnHandleRepCharInfo(object arg)
    {
        base.OnHandleRepCharInfo(arg);

        if (!mIsLogin || NetReLoginFlow.Singleton().GetIsRelogin())
            return null;

        zenvodor.protocol.ss2c.CharacterInfo lInfo = arg as zenvodor.protocol.ss2c.CharacterInfo;
        InitLevel(lInfo.char_info.bin_client_settings.client_settings.guide_race_flag == 0);

        return null;
    }

    #endregion

    #region 平台SDK逻辑
    public override void Login()
    {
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
            base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_COOLPAD_LOGIN_SDK);
        }
    }

    // 酷派专属的切换账号
    public void SwitchAccount()
    {
        if (!GetIsCanLogin())
        {
            return;
        }

        // Calls UILoginBase.Login directly rather than this class's Login, so it arms the lock and
        // login flag while raising only the switch event.
        base.Login();

        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.OSXEditor)
        {
            this.InitSimulateOnPC();
        }
        else
        {
            base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_COOLPAD_LOGIN_SWITCH);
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
