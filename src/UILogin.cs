/*
 * Login form that fills its fields from stored values. On the login button it either starts the
 * battle level directly, connects to the entered server, or loads the level offline. Clicks are
 * throttled to one per 7 seconds, and any login reply other than success or wrong credentials
 * clears that throttle. A character-info reply then hides the form and starts either the guided
 * first level or the normal level with the main interface. In release mode the objects in
 * m_ReleaseCloseList are hidden and the connect path is always taken.
 */
using System;
using zenvodor.protocol;
using zenvodor.protocol.fep2c;
using zenvodor.protocol.login;
using static zenvodor.protocol.ss2c;
using UnityEngine;

public class UILogin : UIBase
{
	// Fields
	public UILabel m_Account;
	public UILabel m_Password;
	public UILabel m_IP;
	public UILabel m_Port;
	public UIToggle m_ConnectToggle;
	public UIToggle m_BattleToggle;
	public UIPopupList m_SocketList;
	public UIPopupList m_ResourcesList;
	public UIButton m_LoginButton;
	public UIToggle m_GreenHandCheckBox;
	public bool m_IsRelease;
	public GameObject[] m_ReleaseCloseList;
	/// <summary>
	/// Real time of the last accepted login click. A value of 0 means there is none yet, and
	/// OnHandleLogin resets it to 0.
	/// </summary>
	private float m_MarkTime;

	// Methods
	private void Awake()
	{
		m_ResourcesList.gameObject.SetActive(false);
	}
	
	private void Start()
	{
		m_Account.text = GlobalValueManager.GetAccount();
		m_Password.text = GlobalValueManager.GetPSW();
		m_Port.text = GlobalValueManager.GetPort().ToString();
		m_ConnectToggle.value = GlobalValueManager.GetConnect();
		m_SocketList.value = GlobalValueManager.GetIP();
		m_GreenHandCheckBox.value = GlobalValueManager.GetGreenHandOpen();
		if (m_IsRelease)
		{
			InitRelease();
		}
		base.SendEvent(GameEvent.WebEvent.EVENT_WEB_CLEAR_RELOG, null);
	}
	
	private void InitRelease()
	{
		for (int i = 0; i < m_ReleaseCloseList.Length; i++)
		{
			m_ReleaseCloseList[i].SetActive(false);
		}
	}
	
	private void OnEnable()
	{
		InitButtonMessage(base.transform);
		RegistFunctionWithButtonID(ButtonID.UILogin.Login, new RegistFunction(this.OnLoginClicked));
		base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, new RegistFunction(this.OnHandleEnterScene));
		base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_LOGIN, new RegistFunction(this.OnHandleLogin));
		base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST, new RegistFunction(this.onHandleCharacterList));
		base.RegistEvent(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, new RegistFunction(this.OnHandleRepCharInfo));
		m_SocketList.onSelectionChange += new UIPopupList.LegacyEvent(onServerListChange);
		m_ResourcesList.onSelectionChange += new UIPopupList.LegacyEvent(onResourcesListChange);
	}
	
	private void OnDisable()
	{
		UnRegistFunctionWithButtonID(ButtonID.UILogin.Login, new RegistFunction(this.OnLoginClicked));
		base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, new RegistFunction(this.OnHandleEnterScene));
		base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_LOGIN, new RegistFunction(this.OnHandleLogin));
		base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST, new RegistFunction(this.onHandleCharacterList));
		base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, new RegistFunction(this.OnHandleRepCharInfo));
		m_SocketList.onSelectionChange -= new UIPopupList.LegacyEvent(onServerListChange);
		m_ResourcesList.onSelectionChange -= new UIPopupList.LegacyEvent(onResourcesListChange);
	}
	
	private object OnLoginClicked(object arg)
	{
		// These flags are cleared before the throttle check, so even an ignored click turns them
		// off.
		GlobalCacheValueManager.isGreenHandCheck = false;
		GlobalValueManager.SetGreenHandOpen(false);
		// Throttle example: a click accepted at 10 s marks the time. A click at 15 s is ignored (5
		// < 7), and one at 18 s is accepted and marks again.
		if (Mathf.Approximately(this.m_MarkTime, 0f))
		{
			this.m_MarkTime = Time.realtimeSinceStartup;
		}
		else
		{
			if (Time.realtimeSinceStartup - this.m_MarkTime < 7f)
			{
				return null;
			}
			this.m_MarkTime = Time.realtimeSinceStartup;
		}
		// The battle toggle is honoured only outside release mode, and it skips any server
		// connection.
		if (this.m_BattleToggle.value && !this.m_IsRelease)
		{
			DataLevelSendInfo dataLevelSendInfo = new DataLevelSendInfo();
			dataLevelSendInfo.ID = 1000u;
			dataLevelSendInfo.MainType = 13u;
			dataLevelSendInfo.SubType = 0u;
			dataLevelSendInfo.MapPrefab = "Scene_0_1";
			base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, dataLevelSendInfo);
			return null;
		}
		GlobalValueManager.SetConnect(m_ConnectToggle.value);
		if (m_ConnectToggle.value || this.m_IsRelease)
		{
			string text = this.m_IP.text.Trim();
			string s = this.m_Port.text.Trim();
			// Every "test" substring is removed from the account before it is stored; for example,
			// "test42" becomes "42".
			GlobalValueManager.SetAccount(this.m_Account.text.Replace("test", string.Empty).Trim());
			GlobalValueManager.SetPSW(this.m_Password.text.Trim());
			GlobalValueManager.SetIP(text);
			// int.Parse throws on a non-numeric port. By then the account, password and IP are
			// already saved, and no connect request is sent.
			GlobalValueManager.SetPort(int.Parse(s));
			// The connect request carries the IP and port as trimmed strings.
			base.SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new string[]
			{
				text,
				s
			});
		}
		else
		{
			// Offline path: loads the level locally without contacting a server.
			DataLevelSendInfo dataLevelSendInfo2 = new DataLevelSendInfo();
			dataLevelSendInfo2.ID = 1000u;
			dataLevelSendInfo2.MainType = 13u;
			dataLevelSendInfo2.SubType = 0u;
			dataLevelSendInfo2.MapPrefab = "Scene_0_1";
			base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, dataLevelSendInfo2);
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
		}
		return null;
	}
	
	private object OnHandleEnterScene(object arg)
	{
		EnterScene enterScene = arg as EnterScene;
		if (enterScene == null)
		{
			Debug.LogError("elem == null");
		}
		return null;
	}
	
	private object OnHandleLogin(object arg)
	{
		RepLogin evt = arg as RepLogin;
		DataConfigGame.client_ip = evt.ipToString;
		// Only results other than success and wrong credentials clear the throttle mark, which
		// allows an immediate retry.
		switch (evt.login_result)
		{
		case LoginResult.kLoginAccountOrPasswordError:
			break;
		case LoginResult.kLoginSuccess:
			break;
		default:
			m_MarkTime = 0f;
			break;
		}
		return null;
	}
	
	private object onHandleCharacterList(object arg)
	{
		return null;
	}
	
	private object OnHandleRepCharInfo(object arg)
	{
		zenvodor.protocol.ss2c.CharacterInfo characterInfo = arg as zenvodor.protocol.ss2c.CharacterInfo;
		// A guide_race_flag of 0 selects the guided first level. Any other value loads the normal
		// level and the main interface.
		InitLevel(characterInfo.char_info.bin_client_settings.client_settings.guide_race_flag == 0);
		return null;
	}
	
	public void OnConnectChange(bool value)
	{
	}
	
	public void onServerListChange(string arg)
	{
		if (string.IsNullOrEmpty(arg))
		{
			return;
		}
		// Choosing a server copies its entry into the IP label, which OnLoginClicked reads. Empty
		// selections are ignored.
		m_IP.text = arg;
	}
	
	public void onResourcesListChange(string arg)
	{
		if (string.IsNullOrEmpty(arg))
		{
			return;
		}
		// Only the part before the first '-' is stored; for example, "0.1-label" stores "0.1".
		GlobalValueManager.SetResourcesVersion(LoginHelper.VersionByStr(arg));
	}
	
	private void TestTencentSuccess()
	{
		// Acts only while visible. It hides the transparent loading overlay, shows a localized
		// notice, then opens the login UI.
		if (!IsHide)
		{
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, null);
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
				Localization.Get("UITIP_HINT", true),
				Localization.Get("Net_15", true), new string[]
				{
					Localization.Get("COMMON_KNOW", true)
				}, null, null, null, true, true));
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoginTencent");
		}
	}
	
	private void InitLevel(bool vGreenHandle)
	{
		// The form hides itself by its GameObject name before starting either path.
		base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
		if (!vGreenHandle)
		{
			DataLevelSendInfo dataLevelSendInfo = new DataLevelSendInfo();
			dataLevelSendInfo.ID = 1000u;
			dataLevelSendInfo.MainType = 13u;
			dataLevelSendInfo.SubType = 0u;
			dataLevelSendInfo.MapPrefab = "Scene_0_1";
			base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, dataLevelSendInfo);
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
		}
		else
		{
			// Needs a GameObject named Main that has a MainGreenHand component.
			UnityEngine.GameObject.Find("Main").GetComponent<MainGreenHand>().StartGreenHandLevelAni();
		}
	}
}
