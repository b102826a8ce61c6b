/*
 * Login screen that asks the platform for a cached account map, fills a popup with its keys, and
 * logs in with the token stored under the selected account. For codes 4, 1 or 3, ShowUI hides the
 * login panel and marks auto login, so the account reply starts login straight away. Any failure
 * event, a disconnect, or a missing or unknown account shows the panel again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILoginBaidu : UILoginBase
{
	// Fields
	public GameObject mLoginPanel;
	public UIPopupList mPopup;
	private string CurrentAccount;
	/// <summary>
	/// Maps account name to token. Each account reply replaces the whole map.
	/// </summary>
	private Dictionary<string, string> mCacheAccount = new Dictionary<string, string>();

	// Methods
	protected override void OnEnable()
	{
		base.OnEnable();
		base.RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_FAIL_SDK_LOGIN, new RegistFunction(this.OnHandleBaiduLoginFailed));
		base.RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BAIDU_RECEIVE_ACCOUNT, new RegistFunction(this.OnHandleReceiveAccount));
		base.RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BAIDU_LOGIN_FAILED, new RegistFunction(this.OnHandleBaiduLoginFailed));
		base.RegistEvent(GameEvent.WebEvent.EVENT_WEB_DISCONNECT, new RegistFunction(this.OnHandleBaiduLoginFailed));
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		base.UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_FAIL_SDK_LOGIN, new RegistFunction(this.OnHandleBaiduLoginFailed));
		base.UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BAIDU_RECEIVE_ACCOUNT, new RegistFunction(this.OnHandleReceiveAccount));
		base.UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BAIDU_LOGIN_FAILED, new RegistFunction(this.OnHandleBaiduLoginFailed));
		base.UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_DISCONNECT, new RegistFunction(this.OnHandleBaiduLoginFailed));
	}
	
	public override void ShowUI(object pSender)
	{
		this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, -1f);
		base.ShowUI(pSender);
		this.StartGetAccount();
		// The flag is set after the account request, so auto login works only if the reply arrives
		// after this point.
		this.mIsAutoLogin = false;
		if (pSender != null && (((int)pSender == 4) || ((int)pSender == 1) || ((int)pSender == 3)))
		{
			this.mLoginPanel.SetActive(false);
			this.mIsAutoLogin = true;
		}
		else
		{
			this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, null);
		}
	}
	
	private object OnHandleBaiduLoginFailed(object pSender)
	{
		if (!this.mLoginPanel.activeSelf)
		{
			this.mLoginPanel.SetActive(true);
		}
		return null;
	}
	
	public override void Login()
	{
		base.Login();
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			this.InitSimulateOnPC();
		}
		else
		{
			this.StartLogin();
		}
	}
	
	private void StartGetAccount()
	{
		this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BAIDU_LOGIN_ACCOUNT, null);
	}
	
	private object OnHandleReceiveAccount(object pSender)
	{
		// The argument must be a Dictionary<string,string>, or the cast throws.
		this.mCacheAccount = (Dictionary<string, string>)pSender;
		this.Init();
		if (this.mIsAutoLogin)
		{
			this.StartLogin();
		}
		return null;
	}
	
	private void Init()
	{
		int num = 0;
		using (Dictionary<string, string>.KeyCollection.Enumerator enumerator = this.mCacheAccount.Keys.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				string current = enumerator.Current;
				// The key whose position equals the stored account ID becomes the selection; for
				// example, keys [a,b,c] with ID 1 select b. Every key is added to the popup.
				if (num == GlobalValueManager.GetLoginAccountID())
				{
					this.mPopup.value = current;
					this.CurrentAccount = current;
				}
				this.mPopup.items.Add(current);
				num++;
			}
		}
	}
	
	private void StartLogin()
	{
		// Having no accounts and having no valid selection both fall back to showing the panel.
		if (this.mCacheAccount.Count <= 0)
		{
			this.OnHandleBaiduLoginFailed(null);
			return;
		}
		if (string.IsNullOrEmpty(this.CurrentAccount) || !this.mCacheAccount.ContainsKey(this.CurrentAccount))
		{
			this.OnHandleBaiduLoginFailed(null);
			return;
		}
		// The selected account's value becomes the token. Its position is saved so that Init
		// preselects it next time.
		GlobalCacheValueManager.Token_keyBaidu = this.mCacheAccount[this.CurrentAccount];
		GlobalValueManager.SetLoginAccountID(this.GetCurrentAccountIndex());
		this.mIsLogin = true;
		this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BAIDU_LOGIN_START, null);
	}
	
	private int GetCurrentAccountIndex()
	{
		int num = 0;
		using (Dictionary<string, string>.KeyCollection.Enumerator enumerator = this.mCacheAccount.Keys.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				string current = enumerator.Current;
				if (current == this.CurrentAccount)
				{
					return num;
				}
				num++;
			}
		}
		// Falls back to position 0 when the account is not found.
		return 0;
	}
	
	protected override void InitSimulateOnPC()
	{
	}
	
	public void SetCurrentSelection()
	{
		if (UIPopupList.current != null)
		{
			// UIPopupList.current is the list firing the change. For localized lists, the stored
			// value is passed through Localization.Get.
			this.CurrentAccount = (UIPopupList.current.isLocalized ? Localization.Get(UIPopupList.current.value, true) : UIPopupList.current.value);
		}
	}
}
