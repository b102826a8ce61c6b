/*
 * Runs automatic reconnection and relogin after the network drops. A disconnect event either
 * starts ReConnect, if auto-reconnect is on, the player is not kicked or in an online match, the
 * last connection was under an hour ago and drops are not frequent, or shows a tip whose button
 * can retry or log out. A full reconnect sets the base class trigger flag, shows a loading overlay
 * and starts a 10-second watchdog that Update checks against m_IsConnected. When the server's
 * EnterScene arrives during the trigger, the flow either finishes at once or sets
 * m_StartTestUserData so that Update, once user data is ready, transfers back to the saved scene
 * or rebuilds the main UI. m_MarkTime then clears the trigger a moment after finishing.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 重登流程Controller
/// </summary>
public class NetReLoginFlow : NetFlowBase
{
    /// <summary>
    /// Set in Awake, so Singleton returns null until this component has awakened; a later instance
    /// replaces an earlier one.
    /// </summary>
    private static NetReLoginFlow m_Instance;

    /// <summary>
    /// Backup scene to return to after relogin, taken from character info; 0 means none, and it is
    /// cleared once the relogin finishes.
    /// </summary>
    public uint m_LastSceneId;
	public uint m_LastCacheSceneId;
    public bool m_AutoConnectWhenDisconnect;
    public bool m_ReConnectBeforMainUI;
    private bool isAlwaysJumpToMainUI;

    public bool m_IsKickOut = false;
    private string m_KickOutString = null;
    /// <summary>
    /// Set together with m_IsKickOut in OnHandleKickOut; HandleNetDisconnnect reads its reason only
    /// when that flag is true.
    /// </summary>
    private zenvodor.protocol.ws2c.KickoutAccount m_KickoutAccount;

    public bool m_IsConnected = false;
    /// <summary>
    /// True when a disconnect arrives while the trigger flag is set; it makes NotInEnterScene
    /// return false so the next retry takes the full relogin path.
    /// </summary>
    private bool m_DisconnectDuringConnection = false;

    /// <summary>
    /// Realtime at which a relogin finished; -1 means inactive.
    /// </summary>
    private float m_MarkTime = -1;
    /// <summary>
    /// Realtime at which a reconnect request was sent; -1 means no watchdog is running.
    /// </summary>
    private float m_ReConnectMarkTime = -1;

    /// <summary>
    /// Disconnect timestamps gathered by IsFrequentlyDisConnect; cleared each time three or more
    /// have been judged.
    /// </summary>
    private List<float> m_DisConnectTimeList = new List<float>();

    public static NetReLoginFlow Singleton()
    {
        return m_Instance;
    }

    private void Awake()
    {
        m_Instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Runs once, in the first frame after OnHandleEnterScene sets m_StartTestUserData in which
        // DataUserManager reports its data as initialized.
        if (m_StartTestUserData && DataUserManager.Singleton().GetIsInit())
        {
			
            // A saved backup scene means the player was in a match: ask the server to transfer
            // back instead of rebuilding the main UI.
            if(m_LastSceneId>0)
            {
                LogManager.Log("m_LastSceneId = " + m_LastSceneId);
                zenvodor.protocol.c2ss.ReqTransfer t = new zenvodor.protocol.c2ss.ReqTransfer();
                t.is_backup = true;
                t.dst_scene_type_idx = m_LastSceneId;

                zenvodor.app.scene.RelayCarIDx relay_car_idx = new zenvodor.app.scene.RelayCarIDx();

                //乱斗的重连，需要在城池中切换到对应的状态
                GameSceneMainGame aGameSceneMainGame = GameSceneManager.Singleton().mCurrentLevel as GameSceneMainGame;

                if(aGameSceneMainGame==null)
                {
                    LogManager.LogError("aGameSceneMainGame = null");
                }

                // In a relay match the first three cars fill the three slots in list order; with
                // fewer cars the remaining slots keep their default values.
                if(aGameSceneMainGame!=null && aGameSceneMainGame.MainType == zenvodor.app.scene.CompetitionType.eRELAY_COMPETITION)
                {
                    List<GameCarPlayer> data = aGameSceneMainGame.m_UserCarList;                                        
                    for(int i=0;i<data.Count; ++i)
                    {   
                        if (i == 0)
                        {
                            relay_car_idx.car_idx = data[i].mParameter.m_Info.TypeId;                            
                        }
                        else if (i == 1)
                        {
                            relay_car_idx.car_idx2 = data[i].mParameter.m_Info.TypeId;
                        }
                        else if (i == 2)
                        {
                            relay_car_idx.car_idx3 = data[i].mParameter.m_Info.TypeId;
                        }
                    }

                    LogManager.Log("Relay relogin"+ relay_car_idx.car_idx + " " + relay_car_idx.car_idx2 + " " + relay_car_idx.car_idx3);                   
                }
                else if (aGameSceneMainGame != null && aGameSceneMainGame.MainType == zenvodor.app.scene.CompetitionType.eCAR_CHALLENGE_COMPETITION)
                {
                    // In a challenge match the slots carry the target's ID and slot plus the
                    // player's first car, rather than three cars.
                    relay_car_idx.car_idx = (aGameSceneMainGame as GameSceneMainChallengeMaster).TargetID;
                    relay_car_idx.car_idx2 = (aGameSceneMainGame as GameSceneMainChallengeMaster).TargetSlot;
                    relay_car_idx.car_idx3 = aGameSceneMainGame.m_UserCarList[0].mParameter.m_Info.TypeId;
                }
                else
                {
                    // Every other scene sends only the currently selected car, with the other two
                    // slots zeroed.
                    relay_car_idx.car_idx = DataUserManager.Singleton().GetUserCarPort().GetCarDataWithUniID(DataUserManager.Singleton().GetUserCarPort().GetCurrentSelectCarID()).m_CarID;
                    relay_car_idx.car_idx2 = 0;
                    relay_car_idx.car_idx3 = 0;
                }

                t.condition.m_InnerUnion.relayCarIDs = relay_car_idx;
               
                SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, t);
            }
            else
            {
                // No scene to return to: finish the relogin here and load the fixed main-interface
                // level and UI.
                SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);

                SendEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH);

                // Starts the short countdown below that clears the trigger flag.
                m_MarkTime = Time.realtimeSinceStartup;
                LogManager.Log("1 set MarkTime:" + m_MarkTime);

                DataLevelSendInfo aDataLevelSendInfo = new DataLevelSendInfo();
                aDataLevelSendInfo.ID = 1000;
                aDataLevelSendInfo.MainType = 13;
                aDataLevelSendInfo.SubType = 0;
                aDataLevelSendInfo.MapPrefab = "Scene_0_1";
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, aDataLevelSendInfo); ;

                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
            }



            // Cleared so the transfer or rebuild is sent once per EnterScene.
            m_StartTestUserData = false;
        }

        // The trigger flag stays on for a little over 0.02 seconds after the relogin finishes,
        // then it and the saved scene are cleared.
        if (m_MarkTime > 0 && Time.realtimeSinceStartup - m_MarkTime > 0.02f)
        {
            SetIsTrigger(false);
            m_MarkTime = -1;
            m_LastSceneId = 0;
        }

        // If 10 seconds pass after a reconnect request, CheckWebEnvironment shows the disconnect
        // tip unless OnHandleConnected has run meanwhile.
        if (m_ReConnectMarkTime > 0 && Time.realtimeSinceStartup - m_ReConnectMarkTime > 10)
        {
            m_ReConnectMarkTime = -1;
            CheckWebEnvironment();
        }
    }
    /// <summary>
    /// 强制退出Relogin Status
    /// </summary>
    public void ResetRelogin()
    {       
		// Clearing both timers keeps Update from later clearing the flag again or showing the
		// disconnect tip for an abandoned attempt.
		SetIsTrigger(false);
        m_ReConnectMarkTime = -1;
        m_MarkTime = -1;
        m_LastSceneId = 0;
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
        LogManager.Log("Reset Relogin Flag");
    }
    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_DISCONNECT, new RegistFunction(OnHandleDisconnect));
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, new RegistFunction(OnHandleEnterScene));
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_KICKOUT, new RegistFunction(OnHandleKickOut));
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CONNECTED, new RegistFunction(OnHandleConnected));
        RegistEvent(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, new RegistFunction(OnHandleReceiveUserInfo));
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_REQ_RECORD_LAST_SCENE_ID, new RegistFunction(OnHandleReqRecordLastSceneID));
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHANGE_PVP_SCENE, new RegistFunction(OnHandleRepEnterScene));
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_PORTAL_FORBID_USER_LOGIN, new RegistFunction(OnHandlePortalForbidUserLogin));
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CONNECT_TIME_OUT, new RegistFunction(OnListenNotReachable));
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CLEAR_RELOG, new RegistFunction(OnHandleClearRelog));
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_NEW_TOKEN, new RegistFunction(OnHandleRepNewToken));
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_DISCONNECT, new RegistFunction(OnHandleDisconnect));
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, new RegistFunction(OnHandleEnterScene));
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_KICKOUT, new RegistFunction(OnHandleKickOut));
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CONNECTED, new RegistFunction(OnHandleConnected));
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, new RegistFunction(OnHandleReceiveUserInfo));
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_REQ_RECORD_LAST_SCENE_ID, new RegistFunction(OnHandleReqRecordLastSceneID));
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHANGE_PVP_SCENE, new RegistFunction(OnHandleRepEnterScene));
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_PORTAL_FORBID_USER_LOGIN, new RegistFunction(OnHandlePortalForbidUserLogin));
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CONNECT_TIME_OUT, new RegistFunction(OnListenNotReachable));
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CLEAR_RELOG, new RegistFunction(OnHandleClearRelog));
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_NEW_TOKEN, new RegistFunction(OnHandleRepNewToken));
    }

    private object OnHandleRepNewToken(object pSender)
    {
        // Stores the refreshed token globally for later connections; a message of another type
        // makes t null and the next line throws.
        zenvodor.protocol.ss2c.RepNewToken t = pSender as zenvodor.protocol.ss2c.RepNewToken;
        GlobalCacheValueManager.token = t.token;
        LogManager.Log("!!!!!Receive Token:"
            + "|" + GlobalCacheValueManager.ip
            + "|" + GlobalCacheValueManager.port + "|" + GlobalCacheValueManager.account
            + "|" + GlobalCacheValueManager.gameCheck);
        return null;
    }

    private object OnHandleReceiveUserInfo(object pSender)
    {
        zenvodor.protocol.ss2c.CharacterInfo aCharacterInfo = pSender as zenvodor.protocol.ss2c.CharacterInfo;
        // Takes the backup scene from DataUserManager rather than from the message, so that data
        // must already hold this character info.
        Singleton().m_LastSceneId = DataUserManager.Singleton().GetUserInfo().instance_backup_id;
		return null;
    }
	
	private object OnHandleReqRecordLastSceneID(object pSender)
	{
		// Outside a relogin every recorded scene is kept; during one, the relogin's own scene
		// changes cannot overwrite the cached scene. pSender must be a boxed uint, or the cast
		// throws.
		if (!Singleton().GetIsRelogin())
		{
	        m_LastCacheSceneId = (uint)pSender;
		}
		return null;
	}
    
    private object OnHandleRepEnterScene(object arg)
    {
        
        // A PVP scene change outside a relogin makes the next relogin into the main UI take the
        // m_StartTestUserData path even if the cached scene is the main UI.
        if (!Singleton().GetIsRelogin())
        {
            isAlwaysJumpToMainUI = true;
        }
        
        return null;
    }




    private object OnHandlePortalForbidUserLogin(object arg)
    {
        ResetRelogin();
        return null;
    }
    private object OnListenNotReachable(object pSender) 
    {
        ResetRelogin();
        LogManager.Log("连接超时，可能是关了服务器");
        // A connection timeout abandons any relogin and logs the player out completely.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
        return null;
    }

    private object OnHandleClearRelog(object pSender)
    {
        ResetRelogin();
        return null;
    }
     
    private object OnHandleDisconnect(object arg)
    {
        // Outside a relogin, decide between an automatic retry and the tip; during one, a second
        // drop always shows the tip.
        if (!IsTrigger())
        {
            m_DisconnectDuringConnection = false;
            // IsFrequentlyDisConnect is evaluated last, so a disconnect timestamp is recorded only
            // when every earlier condition holds.
            if (m_AutoConnectWhenDisconnect && !m_IsKickOut && !IsInPVP() && IsWithin1h() && !IsFrequentlyDisConnect())
            {
                ReConnect();
            }
            else
            {
                HandleNetDisconnnect();
            }
        }
        else
        {
            m_DisconnectDuringConnection = true;
            LogManager.Log(" 断网重连期间，再断网了。shit！");
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, 0.1f);
            HandleNetDisconnnect();
        }
        return null;
    }

    private object OnHandleEnterScene(object arg)
    {
        // EnterScene messages that arrive outside a relogin are left to other listeners.
        if (!IsTrigger())
        {
            return null;
        }
        bool isNeedSendRefreshClient = false;

        zenvodor.protocol.ss2c.EnterScene nEnterScene = arg as zenvodor.protocol.ss2c.EnterScene;

        // Returning to the main UI scene: tell the server resources are loaded and resend the
        // initial protocol before choosing how to finish.
        if (nEnterScene.location.scene_obj_idx == GlobalCacheValueManager.MainUISceneId)
        {
            SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, new zenvodor.protocol.c2ss.SceneResLoaded());
            NetGameFlow.Singleton().SendInitialProtocol();
			
			// If the player was last somewhere other than the main UI, or a PVP scene change was
			// noted, Update finishes the work once user data is ready; otherwise the relogin ends
			// here.
			if (m_LastCacheSceneId != GlobalCacheValueManager.MainUISceneId)
				m_StartTestUserData = true;
			else
			{
				if (isAlwaysJumpToMainUI)
				{
					isAlwaysJumpToMainUI = false;
					m_StartTestUserData = true;
				}
				else
				{
			        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);

			        SendEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH);

			        m_MarkTime = Time.realtimeSinceStartup;
                    // Only this direct finish asks for a client state check at the end.
                    isNeedSendRefreshClient = true;
				}
			}
        }
        else
        {
            // Any other scene finishes the relogin at once, with a short delay before the loading
            // overlay hides.
            SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, new zenvodor.protocol.c2ss.SceneResLoaded());
            LogManager.LogWarning("EVENT_UI_HIDE_LOADING_TRANSPARENT");
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, 0.1f);

            SendEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH);

            m_MarkTime = Time.realtimeSinceStartup;
        }

        // If the relogin left the user info or instance uninitialized, the player is logged out,
        // this component is disabled (which drops its event listeners in OnDisable) and an error
        // tip is shown.
        if (!DataUserManager.Singleton().GetUserInfo().GetIsInit() || !DataUserManager.Singleton().GetUserInstance().GetIsInit())
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
            this.enabled = false;

            // The tip's button calls OnHandleFailInAccessToken, which sends the logout event
            // again.
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("NET_ERROR_5"), new string[] { Localization.Get("Net_18") }, null, OnHandleFailInAccessToken, null, true, true));
            return null;
        }
        if (isNeedSendRefreshClient)
        {
            SendEvent(GameEvent.SysEvent.EVENT_SYS_CHECK_CLIENT_STATE);
        }
        return null;
    }

    
    public void OnHandleFailInAccessToken(int vIndex, object vObj)
    {
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
    }

    private object OnHandleKickOut(object arg)
    {
        m_KickoutAccount = arg as zenvodor.protocol.ws2c.KickoutAccount;
        // The kick reason's enum name is used as a localization key and later inserted into the
        // kick-out message.
        m_KickOutString = Localization.Get(m_KickoutAccount.m_Reason.ToString());
        m_IsKickOut = true;

        return null;
    }

    private object OnHandleConnected(object arg)
    {
        // Read by CheckWebEnvironment; ReConnectAsync sets it back to false for each attempt.
        m_IsConnected = true;
        return null;
    }

    /// <summary>
    /// Button handler for the disconnect tip: index 0 or -1 retries; any other index, or any press
    /// after a kick-out, resets user data, restores the time scale and logs out.
    /// </summary>
    private void OnTipButtonClicked(int vIndex, object vObj)
    {
        if (!m_IsKickOut)
        {
            LogManager.Log("Index:" + vIndex);
            switch (vIndex)
            {
                case -1:
				case 0:
                    ReConnect();
                    break;
                default:
                    SetIsTrigger(false);
                    DataUserManager.Singleton().ResetData();
                    Time.timeScale = 1;
                    SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
                    break;
            }
        }
        else
        {
            // The kick flag is cleared here so later disconnects can reconnect automatically
            // again.
            m_IsKickOut = false;
            SetIsTrigger(false);
            DataUserManager.Singleton().ResetData();
            Time.timeScale = 1;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
        }
    }

    private void OnNetIsNotConnectedTipButtonClicked(int vIndex, object vObj)
    {
        // Only the first button retries; every other index resets data and logs out.
        if (vIndex == 0)
        {
            ReConnect();
        }
        else
        {
            DataUserManager.Singleton().ResetData();
            Time.timeScale = 1;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
        }
    }

    //disconnect之前，是否是在EnterScene中（目前只有主UI会阻塞EnterScene，所以只需要对主UI做重连判断 或者 连接过程中再次断网
    private bool NotInEnterScene()
    {
        // A drop during an ongoing relogin always goes back through the full relogin path.
        if (m_DisconnectDuringConnection)
        {
            return false;
        }
        GameSceneBase curLevel = GameSceneManager.Singleton().mCurrentLevel;
        if (curLevel == null)
        {
            //没有场景说明，应该是在做场景切换，释放回到了登录界面
            return true;
        }
        if (curLevel is GameSceneMainUI)
        {
            GameSceneMainUI mainUI = curLevel as GameSceneMainUI;
           // Main UI still in its initial scene without user data counts as not in EnterScene.
           if (mainUI.IsInitScene && !DataUserManager.Singleton().GetIsInit())
                {
                return true;
            }
        }

        return false;
    }

    private void ReConnect()
    {
        StartCoroutine(ReConnectAsync());
    }

    /// <summary>
    /// The body has no yield return, so it runs to completion during the StartCoroutine call.
    /// </summary>
    private IEnumerator ReConnectAsync()
    {
        // With no network, only a tip is shown; its first button calls ReConnect again.
        if (!DownLoadManager.Singleton().isConnected())
        {
            UITipShowInfo vInfo = new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("NET_3"),
                new string[] { Localization.Get("UITIP_OK") }, null, OnNetIsNotConnectedTipButtonClicked, null, true, true);
            vInfo.m_Depth = 100;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, vInfo);
            yield break;
        }
        if (NotInEnterScene())
        {
            //不在登陆场景
            LogManager.Log("NotInEnterScene ReConnect");

            // User data is kept only while the character creation UI is open; otherwise it is
            // reset before reconnecting.
            if (UIManager.Singleton().GetCurrentUIWithName("UIPPCreateCharacter") != null)
            {
            }   //先disconnect，再connect,防止被串数据
            else
            {
                DataUserManager.Singleton().ResetData();
                m_ReConnectBeforMainUI = true;
            }

            // Portal builds ask the platform to relogin; others connect straight to the stored IP
            // and port.
            if (GlobalCacheValueManager.isUsePortal)
            {
                SendEvent(GameEvent.SysEvent.EVENT_SYS_REQ_PLATFORM_RELOGIN);
            }
            else
            {
                SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new string[] { GlobalValueManager.GetIP(), GlobalValueManager.GetPort().ToString() });//重新请求连接
            }
            yield break;
        }
        // The trigger is set before any request goes out, so a drop during this attempt reaches
        // the relogin branch of OnHandleDisconnect.
        SetIsTrigger(true);
        DataUserManager.Singleton().ResetData();
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_LOADING_TRANSPARENT);
        SendEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_START);

		if (GlobalCacheValueManager.isUsePortal)
		{
            SendEvent(GameEvent.SysEvent.EVENT_SYS_REQ_PLATFORM_RELOGIN);
		}
		else
		{
			SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new string[] { GlobalValueManager.GetIP(), GlobalValueManager.GetPort().ToString() });//重新请求连接			
		}

        //断网的标示消除
        m_IsConnected = false;
        // Starts the 10-second watchdog checked in Update.
        m_ReConnectMarkTime = Time.realtimeSinceStartup;
    }

    private void CheckWebEnvironment()
    {
        bool delayReLogOut = false;

        // m_IsConnected was set to false when the request went out, so it is true here only if
        // OnHandleConnected ran within the 10 seconds.
        if (!m_IsConnected)
        {
            delayReLogOut = true;
        }

        if (delayReLogOut)
        {
            LogManager.LogWarning("EVENT_UI_HIDE_LOADING_TRANSPARENT");
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
            HandleNetDisconnnect();
        }
    }

    private void HandleNetDisconnnect()
    {
        string tmpDisconnectReason = string.Empty;
        // Banned and duplicated-login kicks both show NET_4; every other reason fills the
        // NET_KITOUT format with the localized reason.
        if (m_IsKickOut)
        {
            switch (m_KickoutAccount.m_Reason)
            {                
                case zenvodor.protocol.ws2c.KickoutAccount.LogoutClientReason.LCR_BANNED:
                    tmpDisconnectReason = Localization.Get("NET_4");
                    break;                
                case zenvodor.protocol.ws2c.KickoutAccount.LogoutClientReason.LCR_DUPLICATED:
                    tmpDisconnectReason = Localization.Get("NET_4");
                    break;
                default:
                    tmpDisconnectReason = string.Format(Localization.Get("NET_KITOUT"), m_KickOutString);
                    break;                
            }
        }

        //在本状态进行check联网，断开后直接退出账号重新打开客户端。
		UITipShowInfo vInfo = new UITipShowInfo(Localization.Get("UITIP_HINT"),
                                                m_IsKickOut ? tmpDisconnectReason : Localization.Get("DISCONNECT_HINT"),
                                                new string[] { UITipButtonType.S_WithAction + UITipButtonFontColor.S_WithAction + Localization.Get("UITIP_SUBMIT") },
                                                this, OnTipButtonClicked, null, true, true);
        vInfo.m_Depth = 100;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, vInfo);
    }

    private bool IsInPVP()
    {
        if (GameSceneManager.Singleton().mCurrentLevel != null)
        {
            // True only when the current level's main type is the online competition type; no
            // current level counts as not in PVP.
            if (GameSceneManager.Singleton().mCurrentLevel.m_MainType == (uint)zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private bool IsWithin1h()
    {        
        // Automatic reconnect is allowed only within 3600 seconds of realtime since the last
        // recorded connection.
        if (( Time.realtimeSinceStartup - GlobalCacheValueManager.m_LastConnectTime ) < 60 * 60)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// Records this disconnect and, once three or more are stored, reports whether every gap
    /// between them was under 10 seconds.
    /// </summary>
    private bool IsFrequentlyDisConnect()
    {
        bool Frequently = false;

        m_DisConnectTimeList.Add(Time.realtimeSinceStartup);
        // The first two calls after each clear return false; for drops at 100, 105 and 112 seconds
        // the gaps 5 and 7 give true, while 100, 105 and 130 give false.
        if (m_DisConnectTimeList.Count > 2)
        {
            for (int i = 0; i < m_DisConnectTimeList.Count - 1; i++)
            {
                if (m_DisConnectTimeList[i + 1] - m_DisConnectTimeList[i] < 10)
                {
                    Frequently = true;
                }
                else
                {
                    Frequently = false;
                    break;
                }
            }

            // Cleared after every judgement, so each new run of drops needs three fresh
            // timestamps.
            m_DisConnectTimeList.Clear();
        }

        return Frequently;
    }
}
