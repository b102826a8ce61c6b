/*
 * Runs a login screen that requests the WDJ SDK login by event and sets mIsLogin when the boolean
 * result event reports success. The character-info reply starts the level only while that flag
 * holds and no relogin is underway. The login timeout clears the flag. ShowUI can also log out of
 * the SDK when the saved login type is 1.
 */
using UnityEngine;

public class UILoginWDJ : UILoginBase
{
    #region Enable/Disable function
    protected override void OnEnable()
    {
        base.OnEnable();
        RegistListen(GameEvent.SysEvent.EVENT_SYS_PLATFORM_WDJ_LOGIN_RESULT, OnHandleWDJLoginResult);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.SysEvent.EVENT_SYS_PLATFORM_WDJ_LOGIN_RESULT, OnHandleWDJLoginResult);
    }
    #endregion

    #region ShowUI function
    public override void ShowUI(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, -1f);

        // pSender must be null or a boxed int. A value of 1 logs in, 2 calls the SDK logout only
        // for login type 1, 3 starts tourist login, and anything else sends a total logout.
        base.ShowUI(pSender);
        mIsAutoLogin = false;
        if (pSender != null && (int)pSender == 1)
        {
            Login();

            // 自动登录
            mIsAutoLogin = true;
        }

        else if (pSender != null && (int)pSender == 2)
        {
            // For any other login type, a pSender of 2 does nothing, and no total logout is sent
            // on this path.
            if (GlobalValueManager.GetLoginType() == 1)
            {
                SDKWDJManager.Singleton().Logout();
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

    #region OnHandleRepCharInfo function
    protected override object OnHandleRepCharInfo(object arg)
    {
        // The base handler runs first in every case. Then the level is started only while mIsLogin
        // holds and no relogin is in progress.
        base.OnHandleRepCharInfo(arg);
        if (mIsLogin == false) return null;             // 如果是手动登出,则处理
        if( NetReLoginFlow.Singleton().GetIsRelogin() ) return null;
    
        zenvodor.protocol.ss2c.CharacterInfo pRepSuccess = arg as zenvodor.protocol.ss2c.CharacterInfo;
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

        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            InitSimulateOnPC();
        }
        else
        {
            // 请求登陆
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_WDJ_LOGIN_SDK);
        }
    }
    #endregion

    #region OnHandleWDJLoginResult function
    object OnHandleWDJLoginResult(object pSender)
    {
        Debug.Log(pSender);
        // pSender must be a boxed bool. A false result returns without changing mIsLogin.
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
    }
    #endregion
}
