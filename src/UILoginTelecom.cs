/*
 * Runs a login screen that starts the Telecom login through an event. It sets mIsLogin as soon as
 * the request is sent, not when a result arrives. The character-info reply then starts the level
 * if the flag still holds. Each device login restarts a 15-second timer, and the timeout override
 * clears the flag.
 */
using UnityEngine;

public class UILoginTelecom : UILoginBase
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
    public override void ShowUI(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, -1f);

        base.ShowUI(pSender);
        mIsAutoLogin = false;
        // 是否自动登录
        if (pSender != null && (int)pSender == 1)
        {
            // Login runs before mIsAutoLogin is set to true, so the flag still reads false while
            // Login is running.
            Login();

            // 自动登录
            mIsAutoLogin = true;
        }
        // 是否显示电信账号
        else if (pSender != null && (int)pSender == 2)
        {
            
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
        // The base handler runs first every time. The level starts only while mIsLogin holds and
        // no relogin is in progress.
        base.OnHandleRepCharInfo(arg);
        if (mIsLogin == false) return null;             // 如果是手动登出,则处理
        if( NetReLoginFlow.Singleton().GetIsRelogin() ) return null;
    
        zenvodor.protocol.ss2c.CharacterInfo pRepSuccess = arg as zenvodor.protocol.ss2c.CharacterInfo;
        // guide_race_flag 0 gives InitLevel(true); any other value gives InitLevel(false).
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
            mIsLogin = true;
            // Cancelling first means repeated logins restart the 15-second window rather than
            // queuing several ShowLoginOverTimeHint calls.
            CancelInvoke("ShowLoginOverTimeHint");
            Invoke("ShowLoginOverTimeHint", 15f);

            // 请求登陆
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_TELECOM_LOGIN_START);
            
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
