/*
 * Drives a login screen whose sign-in is done by the PP SDK, which is reached through events, with
 * mIsLogin tracking the session. The SDK's success event sets mIsLogin and its logout event clears
 * it. When the character-info reply arrives, that flag decides whether the level is started. A
 * login timeout clears the flag and quits the helper.
 */
using UnityEngine;

public class UILoginPPHelper : UILoginBase
{
    #region Enable/Disable function
    protected override void OnEnable()
    {
        base.OnEnable();
        // Each listener added here is removed in OnDisable with the same handler, so the pairs
        // stay matched across enable cycles.
        RegistListen(GameEvent.SysEvent.kMSGIDX_REQ_LOGIN_PP_SUCCESS, OnHandlePPLoginSuccess);
        RegistListen(GameEvent.SysEvent.kMSGIDX_REQ_LOGOUT_PP, OnHandlePPLogout);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.SysEvent.kMSGIDX_REQ_LOGIN_PP_SUCCESS, OnHandlePPLoginSuccess);
        UnRegistListen(GameEvent.SysEvent.kMSGIDX_REQ_LOGOUT_PP, OnHandlePPLogout);
    }
    #endregion

    #region ShowUI function
    public override void ShowUI(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1f);

        // pSender must be null or a boxed int. A value of 1 sends the SDK login request directly,
        // skipping the desktop check in PPLogin. Any other value, null included, notifies a total
        // logout.
        base.ShowUI(pSender);
        // 是否自动登录
        if (pSender != null && (int)pSender == 1)
        {
			// 自动登录
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_PP_LOGIN_SDK);
        }
        else
        {
            // 通知总登出
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
        }
		// This runs on every path, so the time scale is back to 1 whatever pSender was.
		Time.timeScale = 1f;
    }
    #endregion

    #region OnHandleRepCharInfo function
    protected override object OnHandleRepCharInfo(object arg)
    {
        // The base handler always runs first. The level starts only while mIsLogin holds and no
        // relogin is underway. A guide_race_flag of 0 gives InitLevel(true); any other value gives
        // InitLevel(false).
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
    public void PPLogin()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            InitSimulateOnPC();
        }
        else
        {
            // 请求登陆
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_PP_LOGIN_SDK);
        }
    }     
    #endregion

    #region OnHandlePPLoginSuccess function
    object OnHandlePPLoginSuccess(object pSender)
    {
        mIsLogin = true;
        return null;
    }
    #endregion

    #region InitSimulateOnPC function
    protected override void InitSimulateOnPC()
    {

    }
    #endregion

    #region OnHandlePPLogout function
    object OnHandlePPLogout(object pSender)
    {
        mIsLogin = false;
        return null;
    }
    #endregion

    #region OnLoginOverTime function
    protected override void OnLoginOverTime(int index, object vObj)
    {
        mIsLogin = false;
        // Clearing the flag first means a late character reply is ignored after the helper quits.
        PPHelper.Singleton().Quit();
    }
    #endregion
}
