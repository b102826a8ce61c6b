/*
 * Runs the client login handshake as a chain of event handlers. A socket connect asks for an
 * encryption key. Its reply installs the key and sends a first login, and a successful login reply
 * sends the credentials. The character-list reply leads to character creation, automatic entry or
 * a chooser UI, and entering the game asks to enter the scene. Scene and level loading then
 * trigger the initial data requests, guarded by m_InitGame. Request timeouts show a
 * retry-or-logout tip; a retry is timed in Update and settled when a data reply carries the same
 * message id.
 */
using System;
using zenvodor.app.unit;
using zenvodor.protocol.c2ls;
using zenvodor.protocol;
using zenvodor.protocol.login;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;
using zenvodor.protocol.ls2c;
using zenvodor.protocol.fep2c;
using zenvodor.protocol.c2fep;
using zenvodor.protocol.ws2c;
using zenvodor.protocol.c2ws;
using UnityEngine;
using target_type = zenvodor.protocol.ls2c.RepRandomName.target_type;


public class NetGameFlow : Controller
{
	/// <summary>
	/// Assigned in Awake, so Singleton returns null before any instance has woken, and the most
	/// recent instance to wake replaces earlier ones.
	/// </summary>
	static NetGameFlow m_Instance;
	/// <summary>
	/// Makes onInitGame send the initial protocol only once; the change-user event clears it so the
	/// next user sends it again.
	/// </summary>
	public bool m_InitGame = false;
	/// <summary>
	/// Combined with OR with the app config flag, so either one turns on the device-model log.
	/// </summary>
	public bool m_EnabelSendDeviceModel;
	
	#region override
	
	public static NetGameFlow Singleton()
	{
		return m_Instance;
	}
	
	void Awake()
	{
		
		m_Instance = this;
	}
	
	void OnEnable()
	{
		RegistEvent(GameEvent.WebEvent.EVENT_WEB_CONNECTED, OnHandleSocketConnect);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENCRYPT_INFO, OnHandleRepEncryptInfo);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_LOGIN, OnHandleRepLogin);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST, onHandleCharacterList);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CREATE_CHARACTER, OnHandleCreateCharacter);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTERGAME, OnHandleRepEnterGame);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, OnHandleCharacterInfo);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelStart);
		RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, OnHandleChangleUser);
		RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, onHandleTotalLogout);
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_TIME_OUT, OnHandleRequestTimeOut);
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_DATAREPLAY, OnHandleDataReplay);
	}
	
	void OnDisable()
	{
		UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CONNECTED, OnHandleSocketConnect);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENCRYPT_INFO, OnHandleRepEncryptInfo);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_LOGIN, OnHandleRepLogin);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST, onHandleCharacterList);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CREATE_CHARACTER, OnHandleCreateCharacter);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTERGAME, OnHandleRepEnterGame);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, OnHandleCharacterInfo);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelStart);
		UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, OnHandleChangleUser);
		UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, onHandleTotalLogout);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_TIME_OUT, OnHandleRequestTimeOut);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_DATAREPLAY, OnHandleDataReplay);
	}
	
	#endregion override
	#region  request time out
	/// <summary>
	/// -1 means no retry is being timed; a positive value is the realtimeSinceStartup at which the
	/// player chose to retry.
	/// </summary>
	private float m_MarkTimeForRequestTimeOut = -1;
    /// <summary>
    /// Message id of the request that last timed out, or eDevelop_NONE when none is pending;
    /// OnHandleDataReplay compares it with incoming data.
    /// </summary>
    private EventWebEnum m_EventWebEnum;
    #endregion
	void Update()
	{
		// The mark is reset to -1 first, so each retry can time out only once.
		if(m_MarkTimeForRequestTimeOut > 0 && Time.realtimeSinceStartup - m_MarkTimeForRequestTimeOut > NetResponseTimer.S_TimeOutMax)
		{
			m_MarkTimeForRequestTimeOut = -1;
			SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1f);
			// During relogin the overlay is still hidden, but no timeout tip is shown.
			if(!NetReLoginFlow.Singleton().GetIsRelogin())
			{
				// Passing null keeps the previously stored m_EventWebEnum, so the tip names the
				// same request again.
				OnHandleRequestTimeOut(null);
			}
		}
	}
	
	#region handle connect	#region handle connect
	/// <summary>
	/// 处理 socket 连接成功. 连接成功后发送 ReqEncryptInfo 协议用来请求秘钥.
	/// </summary>
	private object OnHandleSocketConnect(System.Object arg)
	{
		zenvodor.protocol.c2fep.ReqEncryptInfo encrypt = new zenvodor.protocol.c2fep.ReqEncryptInfo();
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ENCRYPT_INFO, encrypt);
		GlobalCacheValueManager.m_LastConnectTime = Time.realtimeSinceStartup;
		return null;
	}

	private object OnHandleRepEncryptInfo(System.Object arg)
	{
		var refEncryptInfo = arg as zenvodor.protocol.fep2c.RepEncryptInfo;
		if (refEncryptInfo == null)
		{
			Debug.LogError("elem == null");
		}

		// The key from the reply is installed before any of the login requests below are sent.
		GenericsSingleton<yw.YwEncrypt>.Singleton().SetKey(refEncryptInfo.key);
		if (m_EnabelSendDeviceModel || DataConfigAppMaster.Singleton().m_Info.EnabelSendDeviceModel)
		{
			zenvodor.protocol.c2fep.ReqLoginInfoLog ReqLogInfo = new zenvodor.protocol.c2fep.ReqLoginInfoLog();
			ReqLogInfo.machine_no = SystemInfoManger.DeviceModel();
			ReqLogInfo.client_version = GlobalValueManager.GetClientVersion(true);
			SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_LOGIN_INFO_LOG, ReqLogInfo);
		}

		if(!CheckMemory())
		{
			return null;
		}

		// Portal mode sends the openid first; otherwise the first login carries the account
		// string.
		if (GlobalCacheValueManager.isUsePortal)
		{
			sendLoginFirstAccountInfo_Portal();
		}
		else
		{
			SendReqLogin(GlobalValueManager.GetClientVersion(true), GlobalValueManager.GetAccount());
		}

		return null;
	}
	#endregion handle connect

	/// <summary>
	/// 处理登陆
	/// </summary>
	private object OnHandleRepLogin(System.Object arg)
	{
		var refLogin = arg as zenvodor.protocol.fep2c.RepLogin;
		if (refLogin == null)
		{
			Debug.LogError("elem == null");
		}
		switch (refLogin.login_result)
		{
			case LoginResult.eLogin_successful:
				{
					// A successful first login leads to the second request: the openid and token
					// in portal mode, or the MD5 of the stored password otherwise.
					if (GlobalCacheValueManager.isUsePortal)
					{
						sendAccountAndPasswdToGameServer_Portal();
					}
					else
					{
						SendReqLogin(GlobalValueManager.GetClientVersion(true), TextEncode.Convert.MD5ByString(GlobalValueManager.GetPSW()));
					}
					break;
				}
			case LoginResult.eLogin_no_character:
				{
					zenvodor.protocol.c2ls.ReqCharacterList arg1 = new zenvodor.protocol.c2ls.ReqCharacterList();
					SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CHARACTER_LIST, arg1);
				}
				break;
			// On a version error or frozen version, the relogin flow component is disabled after
			// logout, so it does not try to reconnect.
			case LoginResult.elogin_version_error:
				SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, null);
				NetReLoginFlow.Singleton().enabled = false;
				SendEvent(GameEvent.SysEvent.EVENT_SYS_ERROR_CLIENT_VERSION);
				break;
			case LoginResult.elogin_version_frozen:
				SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, null);
				NetReLoginFlow.Singleton().enabled = false;
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
				  Localization.Get("NET_ERROR_0"),
				 new string[] { Localization.Get("Net_18") }, null, OnHandleFailInAccessToken));
				break;
			default:
				Debug.LogError("login error:" + refLogin.login_result);
				SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, null);
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
				   Localization.Get("NET_ERROR_3") + refLogin.login_result,
				  new string[] { Localization.Get("Net_18") }));
				break;
		}

		return null;
	}

	/// <summary>
	/// 处理角色列表
	/// </summary>
	private object onHandleCharacterList(System.Object arg)
	{


		var refCharacterList = arg as zenvodor.protocol.ls2c.RepCharacterList;
		if (refCharacterList == null)
		{
			Debug.LogError("elem == null");
		}

		// No characters opens the create-character UI chosen by the platform manager.
		if (refCharacterList.char_count == 0)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,GamePlatformManager.Singleton().GetCurrentCreateCharacterUI());
		}
        else if (NetReLoginFlow.Singleton().GetIsRelogin())//如果是从 relogin中来按照之前的登陆角色登陆
        {
            var Info = refCharacterList.char_data[refCharacterList.last_sel_idx];
            zenvodor.protocol.c2ws.ReqEnterGame req = new zenvodor.protocol.c2ws.ReqEnterGame();
            req.char_idx = Info.char_data.char_id;
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ENTERGAME, req);
        }
		else if (refCharacterList.char_data.Length == 1)
		{
			LoginInfo Info = refCharacterList.char_data[refCharacterList.last_sel_idx];
			zenvodor.protocol.c2ws.ReqEnterGame req = new zenvodor.protocol.c2ws.ReqEnterGame();
			req.char_idx = Info.char_data.char_id;
			SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ENTERGAME, req);
		}
		else if (refCharacterList.char_data.Length > 1)
		{
			// With several characters, the whole reply is passed to the chooser UI as pSender.
			var showInfo = new ShowUIInfo();
			showInfo.UIName = "UIChooseList";
			showInfo.pSender = refCharacterList;
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
		}
		return null;
	}

	/// <summary>
	/// kMSGIDX_REP_CREATE_CHARACTER 处理创建角色
	/// </summary>
	private object OnHandleCreateCharacter(System.Object arg)
	{
		var refCreateCharacter = arg as zenvodor.protocol.ls2c.RepCreateCharacter;
		if (refCreateCharacter == null)
		{
			Debug.LogError("elem == null");
		}

		switch (refCreateCharacter.e_result)
		{
			case zenvodor.protocol.ls2c.RepCreateCharacter.e_result_.e_result_ok:
				LogManager.Log("create success");
				break;
			case zenvodor.protocol.ls2c.RepCreateCharacter.e_result_.e_result_repeat_char:
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
				   Localization.Get("NET_2"),
				   new string[] { Localization.Get("UITIP_OK") }));
				break;
			default:
				Debug.LogError("create error:" + refCreateCharacter.e_result);
				break;
		}
		return null;
	}

	/// <summary>
	/// 处理进入游戏
	/// </summary>
	private object OnHandleRepEnterGame(System.Object arg)
	{
		var refEnterGame = arg as zenvodor.protocol.ws2c.RepEnterGame;
		if (refEnterGame == null)
		{
			Debug.LogError("elem == null");
		}

		switch (refEnterGame.result)
		{
			// Only Success moves on to the enter-scene request; any other result shows a tip and
			// stops there.
			case zenvodor.protocol.ws2c.RepEnterGame.Result.Success:
				var ReqEnterScene = new zenvodor.protocol.c2ws.EnterScene();
				SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ENTER_SCENE,ReqEnterScene);
				break;
			default:
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo("Error",
				   refEnterGame.result + "",
				   new string[] { "(⊙﹏⊙)b" }));
				Debug.LogError("RepEnterGame error:" + refEnterGame.result);
				break;
		}
		return null;
	}

	private object OnHandleCharacterInfo(System.Object arg)
	{
		var characterInfo = new zenvodor.protocol.ss2c.CharacterInfo();
		if (characterInfo == null)
		{
			Debug.LogError("elem == null");
		}
		return null;
	}

	/// <summary>
	/// 请求进入场景部分return 触发场景加载，加入战场请求
	/// </summary>
	/// <param name="arg"></param>
	private object OnHandleEnterScene(System.Object arg)
	{
		zenvodor.protocol.ss2c.EnterScene Info = arg as zenvodor.protocol.ss2c.EnterScene;
		// Only a reconnect made before the main UI takes this path. The flag is cleared so it runs
		// once, and SendInitialProtocol is called directly, without the m_InitGame guard.
		if (NetReLoginFlow.Singleton().m_ReConnectBeforMainUI)
		{
			NetReLoginFlow.Singleton().m_ReConnectBeforMainUI = false;
			SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, new zenvodor.protocol.c2ss.SceneResLoaded());
			SendInitialProtocol();

		}
		return null;
	}

	/// <summary>
	/// 场景切换资源加载完成
	/// </summary>
	/// <param name="arg"></param>
	private object OnHandleInitLevelStart(System.Object arg)
	{
		// Goes through onInitGame, so repeated level-finish events send the initial protocol only
		// once per user.
		onInitGame();
		return null;
	}

	private object OnHandleChangleUser(System.Object pSender)
	{
		m_InitGame = false;
		return null;
	}

	private object onHandleTotalLogout(System.Object arg)
	{

		// Resets user data and then raises the change-user event, whose handler clears m_InitGame.
		DataUserManager.Singleton().ResetData();
		DataUserManager.Singleton().GetUserInstance().SetIsInitInSwitchUser(false);
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, null);
		return null;
	}
	#region request time out
	private object OnHandleRequestTimeOut(System.Object arg)
	{
		// Only an EventWebEnum argument updates the stored id; the null sent from Update keeps the
		// last one.
		if (arg is EventWebEnum)
		{
			m_EventWebEnum = (EventWebEnum)(int)arg;
		}
		
        if (m_EventWebEnum == EventWebEnum.eDevelopRelogingGame)
        {
            LogManager.LogError("robin 请求 登陆消息超时");
        }
        EventWebEnum hm = m_EventWebEnum;
        // The tip's callback treats button index 1 as logout and any other index as retry.
        UITipShowInfo UIinfo = new UITipShowInfo(Localization.Get("UITIP_HINT"), 
			Localization.Get("NET_9")
            + hm, new string[] { Localization.Get("NET_7"), Localization.Get("NET_8") }, null, RequestTimeOutTipCallBack, null, true, true);
        UIinfo.m_Tag = (int)m_EventWebEnum;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, UIinfo);
		return null;

	}

    /// <summary>
    /// 有数据回来, 数据正常.
    /// </summary>
    /// <param name="arg"></param>
    private object OnHandleDataReplay(System.Object arg)
    {
        // Replies are only inspected while a timed-out request is pending.
        if(m_EventWebEnum != EventWebEnum.eDevelop_NONE)
        {
            byte[] refdata = arg as byte[];
            if (refdata == null)
            {
                LogManager.LogError("byteArray == null");
            }

            // Reads the first two bytes as a message id in the platform's byte order; on
            // little-endian, the bytes 0x34 0x12 give 0x1234.
            ushort temp = System.BitConverter.ToUInt16(refdata, 0);
            // Only a reply carrying the pending id clears it and hides the retry overlay; other
            // replies leave the timer running.
            if ((int)m_EventWebEnum == temp)
            {
                m_EventWebEnum = EventWebEnum.eDevelop_NONE;
                if (m_MarkTimeForRequestTimeOut > 0)
                {
                    m_MarkTimeForRequestTimeOut = -1;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1f);
                }
            }

        }
        
        return null;
    }
	#endregion


    #region common
    public void OnHandleFailInAccessToken(int vIndex, object vObj)
	{
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
	}

	private void RequestTimeOutTipCallBack(int vIndex, object vUserINfo)
	{
		// Tip clicks are ignored while a relogin is in progress.
		if (NetReLoginFlow.Singleton().GetIsRelogin())
		{
			return;
		}

		if (vIndex == 1)
		{
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
		}
		else
		{
            // If the matching reply has already arrived, retry does nothing.
            if (m_EventWebEnum == EventWebEnum.eDevelop_NONE)
            {
                return;
            }

            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_LOADING_TRANSPARENT);
            // Starts the timer that Update checks against NetResponseTimer.S_TimeOutMax.
            m_MarkTimeForRequestTimeOut = Time.realtimeSinceStartup;
		}

	}

	/// <summary>
	/// 发送事件 kMSGIDX_REQ_LOGIN
	/// </summary>
    private void SendReqLogin(string version, string data)
	{
		var ReqLogin = new zenvodor.protocol.c2fep.ReqLogin();
		// Both strings are fitted into the request's existing arrays using their lengths. data_len
		// counts one byte more than the server-bin length; for example, a length of 32 gives 33.
		ReqLogin.client_version = TextEncode.Convert.UTFString2ServerBin(version, ReqLogin.client_version.Length);
        ReqLogin.data = TextEncode.Convert.UTFString2ServerBin(data, ReqLogin.data.Length);
        ReqLogin.data_len = (ushort) (TextEncode.Convert.GetServerBinLen(data) + 1);
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_LOGIN, ReqLogin);
	}

	private void sendLoginFirstAccountInfo_Portal()
	{
		var ReqLogin = new zenvodor.protocol.c2fep.ReqLogin();
		var ltmp = GlobalValueManager.GetClientVersion(true);
		var lNameCommon = TextEncode.Convert.UTFString2ServerBin(ltmp, 0);
		 // The whole encoded version is copied into client_version.
		 Array.Copy(lNameCommon, ReqLogin.client_version, lNameCommon.Length);

		string openidString = string.Empty;
		if (GlobalCacheValueManager.isUsePortal)
		{
			openidString = GlobalCacheValueManager.openid.ToString();
		}
		else
		{
			openidString = GlobalCacheValueManager.account.ToString();
		}
		// The openid is encoded with a length argument of 70. If that gives 70 bytes, lByteCount
		// is 70, data_len is 71 and data[70] holds the zero terminator.
		var binary = TextEncode.Convert.UTFString2ServerBin(openidString, 70);
		int lByteCount = Math.Min(299, binary.Length);
		ReqLogin.data_len = (ushort)(lByteCount + 1);
		Array.Copy(binary, ReqLogin.data, lByteCount);
		ReqLogin.data[lByteCount] = System.Convert.ToByte('\0');
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_LOGIN, ReqLogin);
	}

	private void sendAccountAndPasswdToGameServer_Portal()
	{
		var ReqLogin = new zenvodor.protocol.c2fep.ReqLogin();
		var ltmp = GlobalValueManager.GetClientVersion(true);
		byte[] lNameCommon = TextEncode.Convert.UTFString2ServerBin(ltmp, 0);
		Array.Copy(lNameCommon, ReqLogin.client_version, lNameCommon.Length);
		int tmpCursor = 0;

		string openidString = GlobalCacheValueManager.openid.ToString();
		byte[] openidbinary = TextEncode.Convert.UTFString2ServerBin(openidString, 70);
		// The openid bytes start at offset 0, and the cursor moves past them so the token follows
		// directly after.
		Array.Copy(openidbinary, ReqLogin.data, openidbinary.Length);
		tmpCursor += openidbinary.Length;
		string tokenString = GlobalCacheValueManager.token;
		byte[] tokenbinary = TextEncode.Convert.UTFString2ServerBin(tokenString, 42);
		Array.Copy(tokenbinary, 0, ReqLogin.data, tmpCursor, tokenbinary.Length);
		tmpCursor += tokenbinary.Length;

		// Unlike the first portal login, no terminator is added. If the openid and token encode to
		// 70 and 42 bytes, data_len is 112, capped at 299.
		int lByteCount = Math.Min(299, tmpCursor);
		ReqLogin.data_len = (ushort)lByteCount;

		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_LOGIN, ReqLogin);
	}

	public void onInitGame()
	{
		// Later calls return at once until m_InitGame is cleared by a change-user event.
		if (m_InitGame)
		{
			return;
		}
		m_InitGame = true;

		SendInitialProtocol();
	}
	
	/// <summary>
	/// 发送初始化协议请求协议
	/// </summary>
	public void SendInitialProtocol()
	{
		LogManager.Log("=========SendInitialProtocol===========");
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_QUERYBAG, new zenvodor.protocol.c2ss.ReqQueryItemBag());
		FleetDataManager.Instance.ReqMyFleetData(false);
		SendEvent(GameEvent.EventTencent.Event_Tencent_REQ_QUERY_USERINFO);
	}

	private bool CheckMemory()
	{
		
		return true;
	}

	private void OnHandleMemory(int index, object vObj)
	{
		
	}
	#endregion
}
