/*
 * Login screen whose ShowUI reads a boxed int code: 1 logs in automatically, 3 starts tourist
 * login, and anything else sends a total-logout event. Login is gated by GetIsCanLogin and sends
 * its SDK login event on devices.
 */
using UnityEngine;

public class UILoginAnzhi : UILoginBase
{
	// Methods
	protected override void OnEnable()
	{
		base.OnEnable();
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
	}
	
	public override void ShowUI(object pSender)
	{
		this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, -1f);
		base.ShowUI(pSender);
		this.mIsAutoLogin = false;
		if (pSender != null && (int)pSender == 1)
		{
			// Here the flag is set before Login, so it is already true while Login runs.
			this.mIsAutoLogin = true;
			this.Login();
		}
		else if (pSender != null && (int)pSender == 3)
		{
			this.TouristLogin();
		}
		else
		{
			this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT, null);
		}
	}
	
	public override void Login()
	{
		if (!this.GetIsCanLogin())
		{
			return;
		}
		base.Login();
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			this.InitSimulateOnPC();
		}
		else
		{
			this.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_ANZHI_LOGIN_SDK, null);
		}
	}
	
	protected override void InitSimulateOnPC()
	{
	}
}
