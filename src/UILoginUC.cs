/*
 * Runs a login screen that asks the UC SDK to log in through an event and listens for its boolean
 * result. A true result sets mIsLogin, which the character-info reply needs before it reports zone
 * and role to the SDK and starts the level. A login timeout clears the flag and logs out of the
 * SDK manager.
 */
using UnityEngine;

public class UILoginUC :  UILoginBase
{
    #region Enable/Disable function
    protected override void OnEnable()
    {
        base.OnEnable();
        RegistListen(GameEvent.SysEvent.EVENT_SYS_PLATFORM_UC_LOGIN_RESULT, OnHandleUCLoginResult);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.SysEvent.EVENT_SYS_PLATFORM_UC_LOGIN_RESULT, OnHandleUCLoginResult);
    }
    #endregion

    #region ShowUI function
    public override void ShowUI(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, -1f);

        // pSender must be null or a boxed int: 1 logs in and only afterwards marks auto-login, 3
        // starts tourist login, and anything else sends a total logout.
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

    #region OnHandleRepCharInfo function
    protected override object OnHandleRepCharInfo(object arg)
    {
        base.OnHandleRepCharInfo(arg);
        if (mIsLogin == false) return null;             // 如果是手动登出,则处理
        if( NetReLoginFlow.Singleton().GetIsRelogin() ) return null;
    
        zenvodor.protocol.ss2c.CharacterInfo pRepSuccess = arg as zenvodor.protocol.ss2c.CharacterInfo;
        // Reports a fixed zone label, the character id as text and the name prefixed with "Role".
        // This runs before InitLevel, with guide_race_flag 0 marking a new player.
        UCGameSdk.notifyZone("1区", pRepSuccess.char_info.char_id.ToString(), "Role" + pRepSuccess.char_info.name);
        bool isNewPlayer = pRepSuccess.char_info.bin_client_settings.client_settings.guide_race_flag == 0 ? true : false;
        InitLevel(isNewPlayer);
        
        return null;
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

        // Desktop players and editors go to the empty PC simulation instead of sending the SDK
        // request.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            InitSimulateOnPC();
        }
        else
        {
            // 请求登陆
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_UC_LOGIN_SDK);
        }
    }
    #endregion
    
    #region OnHandleUCLoginResult function
    object OnHandleUCLoginResult(object pSender)
    {
        // pSender must be a boxed bool. A false result leaves mIsLogin unchanged rather than
        // clearing it.
        if ((bool)pSender)
        {
            mIsLogin = true;
            return null;
        }
        else
        {
            return null;
        }
    }
    #endregion

    #region InitSimulateOnPC function
    protected override void InitSimulateOnPC()
    {

    }
    #endregion

    #region OnLoginOverTime function
    protected override void OnLoginOverTime(int index, object vObj)
    {
        mIsLogin = false;
        SDKUCManager.Singleton().Logout();
    }
    #endregion
}
