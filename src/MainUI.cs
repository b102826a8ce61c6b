/*
 * Starts the client and sets its global flags, and lets the player quit with Return or Escape. At
 * startup it copies the inspector switches into the static GlobalConst and LogManager settings,
 * and may clear saved PlayerPrefs. On low-quality release builds it lowers the full-screen
 * resolution to 600 pixels high, then asks for the loading UI through an event. While the login
 * menu is showing, a check-state event starts a 5-second timer. A ping reply stops that timer; if
 * none comes, the game logs out and shows a network error tip.
 */
using System;
using zenvodor.protocol;
using ICSharpCode.SharpZipLib.GZip;
using UnityEngine;
using System.Collections;


public class MainUI : Controller
{
	#region 开关
	public bool mIsDebugReceive;
	public bool mIsDebugSend;
	public bool mIsDebugTranslate;	//接受在队列中显示
	public bool mIsAutoDriveInPVP;
	public bool mIsDebugResult;
	public bool mIsRelease;
	public bool m_IsEnableTX;
	public bool mIsConnect;
	public bool m_IsTrirdPlatform;
	public bool m_IsClearPrefs;
	public bool m_IsSocketEncode = true;
	public bool m_IsCrashCatch;
	public bool m_IsDebugLog = true;
	#endregion

	public int Belravel_Channel_ID;

	public string ResourceVersion = "0.2";
	private int mOriginWidth;
	private int mOriginHeight;
	void Start ()
	{
		Debug.Log(Application.persistentDataPath);

		// Runs before any other setting, so every PlayerPrefs-backed value read afterwards starts
		// out empty.
		if(m_IsClearPrefs)
		{
			PlayerPrefs.DeleteAll();
		}
		GlobalValueManager.SetResourcesVersion(ResourceVersion);

	#region 
		GlobalConst.IsDebugReceive = mIsDebugReceive;
		GlobalConst.IsDebugSend = mIsDebugSend;
		GlobalConst.IsDebugTranslate = mIsDebugTranslate;
		GlobalConst.IsAutoDriveInPVP = mIsAutoDriveInPVP;
		GlobalConst.IsDebugResult = mIsDebugResult;
		GlobalConst.IsRelease = mIsRelease;
		GlobalConst.IsConnect = mIsConnect;
		GlobalConst.IsSocketEncode = m_IsSocketEncode;
		GlobalConst.IsTrirdPlatform = m_IsTrirdPlatform;
		GlobalConst.IsLog = m_IsCrashCatch;
		LogManager.IsLog = m_IsDebugLog;
		GlobalConst.mCPSID = Belravel_Channel_ID;
	#endregion

		// Both sides start at the native resolution and are only changed by the low-quality branch
		// below.
		mOriginWidth = Screen.currentResolution.width;
		mOriginHeight = Screen.currentResolution.height;
		// Only on release builds whose quality level is 1 or lower.
		if (GlobalValueManager.GetGlobalQuality() <= 1 && mIsRelease)
		{
			 // Keeps the screen's aspect ratio at a height of 600; for example, 1920x1080 gives
			 // 1920 / 1080 * 600 = 1066.67, which the cast truncates to 1066.
			 mOriginWidth = (int)(((float)Screen.currentResolution.width / (float)Screen.currentResolution.height) * 600F);
			 mOriginHeight = 600;
			Screen.SetResolution(mOriginWidth, mOriginHeight, true);
			Debug.Log(mOriginWidth +" "+  mOriginHeight);
			Debug.Log(Screen.currentResolution.width +" "+  Screen.currentResolution.height);
			Debug.Log(Screen.width +" "+  Screen.height);
		}

		try
		{
			// If starting the coroutine throws, the catch shows the loading UI at once instead.
			StartCoroutine(WaitShowUI());
		}
		catch (Exception)
		{
			StopCoroutine("WaitShowUI");
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoadingProgress");
		}

		Time.timeScale = 1.0F;
		Application.targetFrameRate = 40;
	}

	IEnumerator WaitShowUI()
	{
		 // Waits a short moment so the loading UI event is sent after startup rather than during
		 // Start.
		 yield return new WaitForSeconds(0.01f);
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoadingProgress");
	}

	void OnGUI()
	{
	}

	void OnDrawGizmos()
	{
	}

    /// <summary>
    /// Set while the exit tip is open, so pressing the keys again opens no second tip until
    /// OnClickCloseGame clears it.
    /// </summary>
    bool IsHint;
	bool IsExit;
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Escape))
		{
			if(!IsHint)
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("TIP_10"),
				   new string[]{Localization.Get("COMMON_KNOW"), Localization.Get("UITIP_CANCEL")}, null , OnClickCloseGame));
				IsHint = true;
			}
		}
	}

	private void OnClickCloseGame(int vIndex, object vUserInfo)
	{
		// Cleared for every button, so the tip can be opened again after Cancel.
		IsHint = false;
		// Index 0 is the first button in the tip's button array; only that button exits.
		if(vIndex == 0)
		{
			IsExit = true;
			if(System.Diagnostics.Process.GetCurrentProcess() != null)
			{
				System.Diagnostics.Process.GetCurrentProcess().Kill();
			}
			else
			{
				Application.Quit();
			}
		}
	}

	#region  检测网络状态

	void OnEnable()
	{
		RegistEvent(GameEvent.SysEvent.EVENT_SYS_CHECK_CLIENT_STATE, OnHandleReceiveCheckClientState);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PING, OnHandleReceivePing);
	}

	void OnDisable()
	{
		UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_CHECK_CLIENT_STATE, OnHandleReceiveCheckClientState);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PING, OnHandleReceivePing);

	}
	/// <summary>
	/// True while a ping reply is awaited; it stops duplicate checks and tells CheckTimeOut and
	/// OnHandleReceivePing whether a check is in progress.
	/// </summary>
	bool m_IsSendCheckState = false;
	private System.Object OnHandleReceiveCheckClientState(System.Object pSender)
	{
		if(m_IsSendCheckState)
		{
			return null;
		}

		// A check is only started when the current level is the login menu; elsewhere the event is
		// ignored.
		if(GameSceneManager.Singleton().mCurrentLevel != null && GameSceneManager.Singleton().mCurrentLevel.m_MainType == (uint)bigmenu_enum.BIG_MENU_LOGIN)
        {
            m_IsSendCheckState = true;
            // The method is called by name, so renaming CheckTimeOut would quietly stop the
            // timeout.
            Invoke("CheckTimeOut",5);
        }
		return null;
	}

	void CheckTimeOut()
	{
        //接收超时!
        if (!m_IsSendCheckState)
        {
            return;
        }

        // Clears the flag before logging out, so a later check-state event can start a new check.
        m_IsSendCheckState = false;
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, 
            new UITipShowInfo(Localization.Get("UITIP_HINT"),
            Localization.Get("NET_ERROR_6"),
            new string[] {
				Localization.Get("重新登陆")
			}, null));
	}

	private System.Object OnHandleReceivePing(System.Object pSender)
	{
		// Pings that arrive when no check is running are ignored.
		if(!m_IsSendCheckState)
		{
			return null;
		}
		// Stops the pending timeout, so CheckTimeOut never logs out after a reply has arrived.
		CancelInvoke("CheckTimeOut");
		m_IsSendCheckState = false;
		return null;
	}

	#endregion
}
