/*
 * Login screen that needs no separate SDK callback. On devices, Login calls
 * OnHandleMobileLoginResult directly, which stores the user ID from SDKMobileManager, restarts the
 * 15-second timeout and raises the mobile login start event. Load type handling matches the other
 * screens, with plain login doing nothing. The timeout override clears only mIsLogin, so
 * auto-login survives a timeout.
 */
using UnityEngine;


using static zenvodor.protocol.c2ss;
using zenvodor.protocol.fep2c;
using static zenvodor.protocol.ss2c;
using zenvodor.protocol.login;

public class UILoginMobile : UILoginBase
{
	public UILoginMobile()
	{
	}

	#region Enable && Disable...
	protected override void OnEnable()
	{
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}
	#endregion

	#region UI逻辑

	public override void ShowUI(object pSender)
	{
		base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_BLOCK, -1.0f);

		base.ShowUI(pSender);

		this.mIsAutoLogin = false;

		if (pSender != null && (int)pSender == (int)FightEnum.FightLoadType.AutoLogin)
		{
			Login();

			this.mIsAutoLogin = true;
		}
		else if (pSender != null && (int)pSender == (int)FightEnum.FightLoadType.Login)
		{
		}
		else if (pSender != null && (int)pSender == (int)FightEnum.FightLoadType.Tourist)
		{
			this.TouristLogin();
		}
		else
		{
			base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
		}
	}

	protected override object OnHandleRepCharInfo(object arg)
	{
		base.OnHandleRepCharInfo(arg);
		
		if (!mIsLogin || NetReLoginFlow.Singleton().GetIsRelogin())
			return null;
		
		zenvodor.protocol.ss2c.CharacterInfo lInfo = arg as zenvodor.protocol.ss2c.CharacterInfo;
		InitLevel(lInfo.char_info.bin_client_settings.client_settings.guide_race_flag == 0);
		
		return null;
	}
	#endregion

	#region 平台SDK逻辑
	public override void Login()
	{
		if (!GetIsCanLogin())
			return;

		base.Login();

		if (Application.platform == RuntimePlatform.WindowsEditor ||
		    Application.platform == RuntimePlatform.WindowsPlayer ||
		    Application.platform == RuntimePlatform.OSXEditor)
        {
            this.InitSimulateOnPC();
        }
        else
        {
			// The handler does not read its argument, so null is passed.
			this.OnHandleMobileLoginResult(null);
        }
	}

	private object OnHandleMobileLoginResult(object pSender)
	{
		// mIsLogin is already set by base.Login; because the timer is cancelled before being
		// restarted, repeated calls keep a single pending hint.
		mIsLogin = true;
		GlobalCacheValueManager.Token_UserIDMobile = SDKMobileManager.Singleton().GetUserID();
		CancelInvoke("ShowLoginOverTimeHint");
		Invoke("ShowLoginOverTimeHint", 15.0f);
		
		base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MOBILE_LOGIN_START);
		return null;
	}

	/// <summary>
	/// PC端模拟登录
	/// </summary>
	protected override void InitSimulateOnPC()
	{
	}

	#endregion

	#region Others
	protected override void OnLoginOverTime(int index, object vObj)
	{
		mIsLogin = false;
	}
	#endregion
}
