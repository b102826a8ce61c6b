using UnityEngine;

/// <summary>
/// Login screen for the Lanbetec account service; sign-in itself runs in the SDK, which is asked for it
/// through an event.
/// </summary>
public class UILoginLanbetec : UILoginBase
{
    #region Enable/Disable function
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }
    #endregion

    #region ShowUI function
    /// <summary>
    /// pSender selects the entry mode: 1 starts an automatic SDK login, 3 a guest login, and
    /// anything else, including null, broadcasts a full logout.
    /// </summary>
    public override void ShowUI(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, -1f);

        base.ShowUI(pSender);
        mIsAutoLogin = false;
        // 是否自动登录
        if (pSender != null && (int)pSender == 1)
        {
            Login();

            // 自动登录
            mIsAutoLogin = true;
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

    #region Login function
    public override void Login()
    {
        // 是否可以登陆
        if (GetIsCanLogin() == false)
        {
            return;
        }

           
        base.Login();

        // Desktop players and editors have no Lanbetec SDK, so they take the PC simulation path
        // instead.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            InitSimulateOnPC();
        }
        else
        {
            // 请求登陆
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_LANBETEC_LOGIN_SDK);
        }
    }
    #endregion

    #region InitSimulateOnPC function
    protected override void InitSimulateOnPC()
    {

    }
    #endregion
}
