/*
 * Shared logic for the platform login screens. On enable it subscribes handlers for character
 * info, login replies, relogin, forbidden login, server list, user change and connect requests.
 * Subclasses call Login or TouristLogin, which set mIsLogin. The server-list reply then either
 * opens UIServerList or, during auto-login, picks a server and requests a connection, which arms a
 * 15-second timeout hint. Character info arriving while mIsLogin is set and no relogin runs leads
 * to InitLevel. InitLevel hides this screen and enters either the fixed level or the green-hand
 * animation.
 */
using System.Collections.Generic;
using UnityEngine;

using static zenvodor.protocol.c2ss;
using zenvodor.protocol.fep2c;
using static zenvodor.protocol.ss2c;
using zenvodor.protocol.login;

//! 基础登录界面
public class UILoginBase : UIBase
{
    //! 登录锁
    protected bool mIsLogin = false;
    /// <summary>
    /// Set by subclasses when ShowUI gets the auto-login load type and read by
    /// OnHandleReceiveServerList. Cleared on relogin, forbidden login, user change, failed login
    /// replies and the base timeout handler.
    /// </summary>
    protected bool mIsAutoLogin = false;
    /// <summary>
    /// Lock against repeated Login calls; set in Login and cleared by ResetCanLogin 4 seconds
    /// later.
    /// </summary>
    bool mIsAlreadyLogin = false;

    #region 注册事件处理...
    /// <summary>
    /// OnDisable unregisters the same seven events with delegates built the same way, so a handler
    /// added here must also be removed there.
    /// </summary>
    protected virtual void OnEnable()
	{
		//Event
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, new RegistFunction(this.OnHandleRepCharInfo));
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_LOGIN, new RegistFunction(this.OnHandleRepLogin));
        base.RegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_START, new RegistFunction(this.OnHandleRelogin));
        base.RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_PORTAL_FORBID_USER_LOGIN, new RegistFunction(this.OnHandlePortalForbidUserLogin));
        base.RegistEvent(GameEvent.WebEvent.EVENT_WEB_RECEIVE_SERVER_LIST, new RegistFunction(this.OnHandleReceiveServerList));
        base.RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, new RegistFunction(this.OnHandleChangeUser));
        base.RegistEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new RegistFunction(this.OnHandleConnectServer));
    }

    protected virtual void OnDisable()
    {
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, new RegistFunction(this.OnHandleRepCharInfo));
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_LOGIN, new RegistFunction(this.OnHandleRepLogin));
        base.UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_START, new RegistFunction(this.OnHandleRelogin));
        base.UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_PORTAL_FORBID_USER_LOGIN, new RegistFunction(this.OnHandlePortalForbidUserLogin));
        base.UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_RECEIVE_SERVER_LIST, new RegistFunction(this.OnHandleReceiveServerList));
        base.UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, new RegistFunction(this.OnHandleChangeUser));
        base.UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new RegistFunction(this.OnHandleConnectServer));
    }
    #endregion

    public override void HideUI(string Name)
    {
        base.HideUI(Name);

        // Stops a pending timeout hint so it cannot appear after the screen has been hidden.
        if (IsInvoking("ShowLoginOverTimeHint"))
            CancelInvoke("ShowLoginOverTimeHint");
    }

    #region 事件解析
    protected virtual object OnHandleRepCharInfo(object arg)
    {
        // Ignores character info unless a login from this screen is in progress and no relogin is
        // running.
        if (!mIsLogin || NetReLoginFlow.Singleton().GetIsRelogin())
            return null;

        zenvodor.protocol.ss2c.CharacterInfo lInfo = arg as zenvodor.protocol.ss2c.CharacterInfo;
        // A guide_race_flag of 0 passes true and may take the green-hand branch; any other value
        // passes false and always loads the fixed level.
        InitLevel(lInfo.char_info.bin_client_settings.client_settings.guide_race_flag == 0);

        return null;
    }

    protected virtual object OnHandleConnectServer(object pSender)
    {
        // Restarts rather than adds the timer, so only the latest attempt can time out. For
        // example, requests at 0 s and 10 s give a single hint at 25 s.
        CancelInvoke("ShowLoginOverTimeHint");
        Invoke("ShowLoginOverTimeHint", 15.0f);
        return null;
    }

    protected virtual object OnHandleChangeUser(object pSender)
    {
        this.mIsAutoLogin = false;
        return null;
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        // Every show resets the login reward flag, stops all sounds and clears relogin state when
        // NetReLoginFlow exists.
        LoginRewardDataManager.is_show = false;
        SoundManager.Singleton().StopAll();

        if (NetReLoginFlow.Singleton() != null)
            NetReLoginFlow.Singleton().ResetRelogin();
    }

    protected void InitLevel(bool vGreenHandle)
    {
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
        // 360 is the same tag given to the timeout tip in ShowLoginOverTimeHint, so an open
        // timeout tip is removed here.
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UITIP_BY_TAG, 360);

        // Enters green-hand only when both the flag asks for it and the platform config allows
        // green-hand login; in every other case the fixed level and UIMainInterface are shown.
        if (!vGreenHandle || !DataConfigAppMaster.Singleton().m_Info.GetPlatformGreenHandLogin())
        {
            DataLevelSendInfo lSendInfo = new DataLevelSendInfo();
            lSendInfo.ID = 1000;
            lSendInfo.MainType = 13;
            lSendInfo.SubType = 0;
            lSendInfo.MapPrefab = "Scene_0_1";
            base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, lSendInfo);
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.gameObject.name);
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
        }
        else
        {
            Debug.Log("InitGreenHand");
            // Relies on a scene object named Main that carries a MainGreenHand component.
            UnityEngine.GameObject.Find("Main").GetComponent<MainGreenHand>().StartGreenHandLevelAni();
        }
    }

    protected virtual object OnHandleRelogin(object arg)
    {
        // Stopping the timer, hiding the transparent loading layer and dropping auto-login means a
        // later server list opens UIServerList instead of connecting.
        CancelInvoke("ShowLoginOverTimeHint");
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1.0f);
        this.mIsAutoLogin = false;
        return null;
    }

    protected virtual object OnHandlePortalForbidUserLogin(object arg)
    {
        CancelInvoke("ShowLoginOverTimeHint");
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1.0f);
        this.mIsAutoLogin = false;
        return null;
    }

    protected virtual object OnHandleRepLogin(object arg)
    {
        RepLogin data = arg as RepLogin;

        if (data == null)
            Debug.LogError("elem == null");

        // OK and forbidden-client results leave the timer and flags untouched. Password expiry and
        // any unlisted result stop the timeout and clear auto-login, and unlisted results also log
        // an error.
        switch (data.login_result)
        {
            case LoginResult.RESLOGIN_OK:
                break;
            case LoginResult.RESLOGIN_FORBIDDEN_CLIENT:
                break;
            case LoginResult.RESLOGIN_PASSWORD_EXPIRED:
                {
                    this.mIsAutoLogin = false;
                    CancelInvoke("ShowLoginOverTimeHint");
                    this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1.0f);
                }
                break;
            default:
                Debug.LogError("login error:" + data.login_result);
                this.mIsAutoLogin = false;
                CancelInvoke("ShowLoginOverTimeHint");
                this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1.0f);
                break;
        }

        return null;
    }

    protected virtual object OnHandleReceiveServerList(object arg)
    {
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SUCCESS_SDK_LOGIN);

        // Manual login shows the list. Auto-login tries the first entry from GetClosePlayServer,
        // then the recommended server, and falls back to the list when neither passes IsCanEnter.
        if (!mIsAutoLogin)
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIServerList");
        else
        {
            List<DataServerNodeInfo> m_Node = DataUserServerInfo.Singleton().GetClosePlayServer();

            if (m_Node.Count > 0 && DataUserServerInfo.Singleton().IsCanEnter(false, m_Node[0].IsFull, m_Node[0].AlreadyLogin, m_Node[0].ServerState, m_Node[0].Msg))
            {
                // Caches address, port and realm for the connection; the realm is the first
                // ServerID, or 0 when that list is empty.
                GlobalCacheValueManager.ip = m_Node[0].ServerIP;
                GlobalCacheValueManager.port = uint.Parse(m_Node[0].ServerPort);
                GlobalCacheValueManager.serverRealmID = m_Node[0].ServerID.Count > 0 ? m_Node[0].ServerID[0] : 0;
                LogManager.Log("EVENT_WEB_REQUEST_CONNECT");
                // Sends ip and port as strings under the same event id that OnHandleConnectServer
                // is registered for.
                this.SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new string[] { GlobalCacheValueManager.ip, GlobalCacheValueManager.port.ToString() });
            }
            else
            {
                DataServerNodeInfo pServerNode = DataUserServerInfo.Singleton().GetRecommendServer();

                if (pServerNode != null && DataUserServerInfo.Singleton().IsCanEnter(false, pServerNode.IsFull, pServerNode.AlreadyLogin, pServerNode.ServerState, pServerNode.Msg))
                {
                    GlobalCacheValueManager.ip = pServerNode.ServerIP;
                    GlobalCacheValueManager.port = uint.Parse(pServerNode.ServerPort);
                    GlobalCacheValueManager.serverRealmID = pServerNode.ServerID.Count > 0 ? pServerNode.ServerID[0] : 0;
                    LogManager.Log("EVENT_WEB_REQUEST_CONNECT");
                    this.SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new string[] { GlobalCacheValueManager.ip, GlobalCacheValueManager.port.ToString() });
                }
                else
                    this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIServerList");
            }
        }
        return null;
    }

    /// <summary>
    /// 跨服跳转
    /// </summary>
    protected virtual object OnHandleReceiveSelectServer(object arg)
    {
        // Reuses the ip, port and realm already cached in GlobalCacheValueManager and only checks
        // that the node for that realm can be entered.
        DataServerNodeInfo pServerNode = DataUserServerInfo.Singleton().GetServerNodeInfoWithID(GlobalCacheValueManager.serverRealmID);

        if (pServerNode != null && DataUserServerInfo.Singleton().IsCanEnter(false, pServerNode.IsFull, pServerNode.AlreadyLogin, pServerNode.ServerState, pServerNode.Msg))
        {       
            LogManager.Log("EVENT_WEB_REQUEST_CONNECT");
            this.SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new string[] { GlobalCacheValueManager.ip, GlobalCacheValueManager.port.ToString() });
        }
        else
        {
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIServerList");
        }

        return null;
    }

    protected virtual void InitSimulateOnPC()
    {
       
    }

    void ShowLoginOverTimeHint()
    {
        // Does nothing if the screen is already hidden when the 15 seconds run out.
        if (!IsHide)
        {
            this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_FAIL_SDK_LOGIN);
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);

            // Single OK button; its callback is OnLoginOverTime.
            UITipShowInfo lInfo = new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                        Localization.Get("PPHelper_2"),
                                        new string[] { Localization.Get("UITIP_OK") }, null,
                                        OnLoginOverTime, null);
            lInfo.m_Tag = 360;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, lInfo);
        }
    }

    protected virtual void OnLoginOverTime(int index, object vObj)
    {
        // With mIsLogin cleared, character info is ignored until a new Login.
        mIsLogin = false;
        mIsAutoLogin = false;
    }

    #endregion

    #region 平台SDK逻辑
    public virtual void Login()
    {
        // Subclasses check GetIsCanLogin before calling this. For example, a second call 2 s after
        // the first is dropped, and one at 5 s goes through.
        mIsLogin = true;
        mIsAlreadyLogin = true;
        Invoke("ResetCanLogin", 4.0f);
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_BEFOR_SDK_LOGIN);
    }

    private void ResetCanLogin()
    {
        mIsAlreadyLogin = false;
    }

    protected bool GetIsCanLogin()
    {
        return !mIsAlreadyLogin;
    }

    public virtual void TouristLogin()
    {
        // Sets mIsLogin but not the 4-second lock, then sends the tourist and quit-login events in
        // that order.
        mIsLogin = true;
        base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_TOURSIT_LOGIN);
		base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_QUIT_LOGIN);
		
    }
    #endregion
}
