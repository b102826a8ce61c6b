/*
 * Shows this login screen and dispatches on the load type given to ShowUI. Auto-login calls Login
 * and then marks auto-login, and tourist calls TouristLogin. Any other or null load type,
 * including plain login, sends a total logout. Login honours the base 4-second lock and raises the
 * platform SDK event, except on Windows or the macOS editor, where the empty PC simulation runs.
 */
using UnityEngine;

using static zenvodor.protocol.c2ss;
using zenvodor.protocol.fep2c;
using static zenvodor.protocol.ss2c;
using zenvodor.protocol.login;

public class UILoginHuawei : UILoginBase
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
            // Set after Login; the base server-list handler reads it to decide whether to connect
            // automatically.
            this.mIsAutoLogin = true;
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
            base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_HUAWEI_LOGIN_SDK);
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
