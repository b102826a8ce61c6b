/*
 * Login screen where the player first picks a login kind. Each button stores a type in
 * MycardUtil.AndroidHongKongLoginType and then either starts an SDK call or opens
 * UIAccountHongKong. When the EVENT_SYS_PLATFORM_HONGKONG_UILOGIN listener fires, Login checks the
 * lock and raises the start event for the stored type. ShowUI only records auto-login; any other
 * load type sends a total logout.
 */
using UnityEngine;

using static zenvodor.protocol.c2ss;
using zenvodor.protocol.fep2c;
using static zenvodor.protocol.ss2c;
using zenvodor.protocol.login;

public class UILoginGoogleHK : UILoginHKBase
{
	public GameObject m_FacebookLogin;
	public GameObject m_AccountLogin;

	#region Enable && Disable...
	protected override void OnEnable()
	{
		base.OnEnable();

		this.RegistListen(GameEvent.SysEvent.EVENT_SYS_PLATFORM_HONGKONG_UILOGIN, new RegistFunction(this.OnHandleLoginSuccess));
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();

		this.UnRegistListen(GameEvent.SysEvent.EVENT_SYS_PLATFORM_HONGKONG_UILOGIN, new RegistFunction(this.OnHandleLoginSuccess));
	}
	#endregion

	#region UILoginBase
	public override void ShowUI(object pSender)
	{
		this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, -1.0f);
		
		base.ShowUI(pSender);
		
		this.mIsAutoLogin = false;
		
		if (pSender != null && (int)pSender == (int)FightEnum.FightLoadType.AutoLogin)
		{
			this.mIsAutoLogin = true;
		}
		else
		{
			this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
		}
	}

	private object OnHandleLoginSuccess(object pSender)
	{
		this.Login();
		return null;
	}

	#endregion

	#region 平台SDK逻辑
	public void GoogleLogin()
	{
		LogManager.Log("GoogleLogin");

		MycardUtil.AndroidHongKongLoginType = 0;

		SDKGoogleHKManager.Singleton().GPLoginSDK();
	}

	public void AccountLogin()
	{
		// The app link is set before the type so the SDK manager has it when the account screen or
		// SDK login runs.
		SDKGoogleHKManager.Singleton().AppLink = Localization.Get("FBAppLink");
		LogManager.Log("AccountLogin");
		
		MycardUtil.AndroidHongKongLoginType = 1;

		base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIAccountHongKong");
		
	}
	
	public void FacebookLogin()
	{
		SDKGoogleHKManager.Singleton().AppLink = Localization.Get("FBAppLink");
		LogManager.Log("FacebookLogin");
		
		MycardUtil.AndroidHongKongLoginType = 2;
		
		SDKGoogleHKManager.Singleton().FBLoginSDK();
	}

	public override void Login()
	{
		if (!GetIsCanLogin())
			return;
		
		base.Login();

		// Reads the type stored by the last button pressed. Type 0 raises the plain start event, 1
		// and 2 both raise the MYCARD start event, and any other value raises nothing after the
		// lock is already set.
		switch (MycardUtil.AndroidHongKongLoginType)
		{
		case 0:
			this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_LOGIN_START);
			break;
		case 1:
			this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_MYCARD_LOGIN_START);
			break;
		case 2:
			this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_MYCARD_LOGIN_START);
			break;
		default:
			break;
		}
	}
	#endregion
}
