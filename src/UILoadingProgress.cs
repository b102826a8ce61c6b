/*
 * Loading screen that reports download and load progress, rotates random tips, and then sends the
 * player on to the next screen. OnEnable hooks the download and load managers' callbacks and
 * several server events, and OnDisable unhooks the same set. Download progress fills roughly the
 * lower half of the percentage label and load progress the upper half. When loading ends, a
 * coroutine opens the current login screen with a numeric login code, and character replies lead
 * to character creation, the guided first level or the main interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using zenvodor.protocol.ls2c;
using static zenvodor.protocol.ss2c;
using UnityEngine;

public class UILoadingProgress : UIBase
{
	// Fields
	public UILabel m_HitLabel;
	public UISlider m_Progress;
	public UILabel m_ProgressLabel;
	public UILabel m_VersionLabel;
	public UILabel m_ServerQQLabel;
	public UILabel m_txtTip;
	/// <summary>
	/// Tips not on screen. The tip being shown is held out of this list, so it cannot be picked
	/// twice in a row.
	/// </summary>
	private List<string> s_list = new List<string>();
	private string s_tip = string.Empty;

	// Methods
	private void Start()
	{
	}
	
	public override void ShowUI(object pSender)
	{
		base.ShowUI(pSender);
		this.m_ServerQQLabel.text = string.Empty;
		this.m_Progress.value = 0f;
		base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_START, null);
		this.m_VersionLabel.text = "v...";
		string text = Localization.Get("Loading1", true);
		// The tips come from one localized string split on '|'.
		s_list = CommonFunction.Split<string>(text, '|');
		// The version text appears after 0.2 s. Tips start at once and repeat every LoadingTipTime
		// seconds until OnDisable cancels them.
		base.Invoke("ShowVersion", 0.2f);
		base.InvokeRepeating("ShowTip", 0f, DataConfigGame.LoadingTipTime);
	}
	
	private object OnHandleRalvilorReceiveResURL(object pSender)
	{
		base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_DOWNDLOAD_START, null);
		return null;
	}
	
	private void ShowVersion()
	{
		IOSRecNowUtil.hideControl();
		this.m_VersionLabel.text = "v" + GlobalValueManager.GetClientVersion(false);
	}
	
	private void ShowTip()
	{
		// The index is drawn before the previous tip is put back, so the tip just shown cannot be
		// drawn. Example: with [A,B,C], the first call draws 1 and shows B, leaving [A,C]. The
		// next call draws from 0..1, appends B, then shows and removes the drawn item.
		int num = UnityEngine.Random.Range(0, s_list.Count);
		if (!string.IsNullOrEmpty(s_tip))
		{
			s_list.Add(s_tip);
		}
		s_tip = s_list[num];
		m_txtTip.text = s_tip;
		s_list.RemoveAt(num);
	}
	
	private void Update()
	{
	}
	
	private void OnEnable()
	{
		DownLoadManager downLoadManager = DownLoadManager.Singleton();
		// Delegate.Remove in OnDisable matches by target and method, so the new delegate instances
		// created there undo these combines.
		downLoadManager.delegatePerDownLoad = (DownLoadManager.DownloadedCB)Delegate.Combine(downLoadManager.delegatePerDownLoad, new DownLoadManager.DownloadedCB(this.PerDownload));
		DownLoadManager downLoadManager2 = DownLoadManager.Singleton();
		downLoadManager2.delegateAllDownLoad = (DownLoadManager.AllDownloadedCB)Delegate.Combine(downLoadManager2.delegateAllDownLoad, new DownLoadManager.AllDownloadedCB(this.DoneDownload));
		LoadProgressManager.Singleton().m_DelegateLoadedCB += new LoadProgressManager.LoadedCB(this.PerLoaded);
		LoadProgressManager.Singleton().m_DelegateAllLoadedCB += new LoadProgressManager.AllLoadedCB(this.AllLoaded);
		base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, new RegistFunction(this.OnHandleEnterScene));
		base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST, new RegistFunction(this.onHandleCharacterList));
		base.RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LOGIN, new RegistFunction(this.onHandleTencentRepLogin));
		base.RegistEvent(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, new RegistFunction(this.OnHandleRepCharInfo));
		base.RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_RALVILOR_RECEIVE_RES_URL, new RegistFunction(this.OnHandleRalvilorReceiveResURL));
	}
	
	private void OnDisable()
	{
		base.CancelInvoke("ShowTip");
		DownLoadManager downLoadManager = DownLoadManager.Singleton();
		downLoadManager.delegatePerDownLoad = (DownLoadManager.DownloadedCB)Delegate.Remove(downLoadManager.delegatePerDownLoad, new DownLoadManager.DownloadedCB(this.PerDownload));
		DownLoadManager downLoadManager2 = DownLoadManager.Singleton();
		downLoadManager2.delegateAllDownLoad = (DownLoadManager.AllDownloadedCB)Delegate.Remove(downLoadManager2.delegateAllDownLoad, new DownLoadManager.AllDownloadedCB(this.DoneDownload));
		LoadProgressManager.Singleton().m_DelegateLoadedCB -= new LoadProgressManager.LoadedCB(this.PerLoaded);
		LoadProgressManager.Singleton().m_DelegateAllLoadedCB -= new LoadProgressManager.AllLoadedCB(this.AllLoaded);
		base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, new RegistFunction(this.OnHandleEnterScene));
		base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST, new RegistFunction(this.onHandleCharacterList));
		base.UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LOGIN, new RegistFunction(this.onHandleTencentRepLogin));
		base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO, new RegistFunction(this.OnHandleRepCharInfo));
		base.UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_RALVILOR_RECEIVE_RES_URL, new RegistFunction(this.OnHandleRalvilorReceiveResURL));
	}
	
	private void PerDownload(string fileName, uint percent)
	{
		// Download percent maps onto the lower part of the label. For example, percent 98 gives
		// (100/200)*100 = 50, shown as "50%". Only the label changes here, not the slider.
		m_ProgressLabel.text = ((int)((percent + 2f) / 200f * 100f)).ToString() + "%";
	}
	
	private void DoneDownload(bool assetVersionInServer)
	{
	}
	
	private void PerLoaded(uint percent)
	{
		// Load progress covers 50 to 100. percent/2 is integer division, so 0 shows "50%" and 100
		// shows "100%".
		m_ProgressLabel.text = ((int)((percent / 2 + 50) / 100f * 100f)).ToString() + "%";
	}
	
	private void AllLoaded()
	{
		m_Progress.value = 1f;
		// The screen-off time is forwarded only on Android, and only when the configured value is
		// above 10.
		if ((UnityEngine.Application.platform == RuntimePlatform.Android) && (DataConfigGame.m_ScreenOffTime > 10f))
		{
			base.SendEvent(GameEvent.SysEvent.EVENT_SYS_SET_SCREEN_OFF_TIME, DataConfigGame.m_ScreenOffTime);
		}
		base.StartCoroutine(StartNext());
	}
	
	private IEnumerator StartNext()
	{
		// The login screen opens 0.4 s of scaled time after loading completes.
		yield return new WaitForSeconds(0.4f);
		// The login type becomes a code: 4, 1 or 3 for the three recognised types, 0 otherwise.
		// The login screens below compare their ShowUI argument against 1, 3 and 4.
		int LoginType = 0;
		if (GlobalValueManager.GetLoginType() == GlobalValueManager.E_LOGIN_TYPE.kTencent)
		{
			LoginType = 4;
		}
		else if (GlobalValueManager.GetLoginType() == GlobalValueManager.E_LOGIN_TYPE.kPingTai)
		{
			LoginType = 1;
		}
		else if (GlobalValueManager.GetLoginType() == GlobalValueManager.E_LOGIN_TYPE.kGuest)
		{
			LoginType = 3;
		}
		ShowUIInfo uiInfo = new ShowUIInfo(GamePlatformManager.Singleton().GetCurrentLoginUI(), LoginType);
		base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, uiInfo);
	}
	
	private object onHandleCharacterList(object arg)
	{
		RepCharacterList repCharacterList = arg as RepCharacterList;
		if (repCharacterList == null)
		{
			Debug.LogError("elem == null");
			return null;
		}
		// Only an empty character list acts here. It opens the character-creation UI with the
		// string "true".
		if (repCharacterList.char_count == 0)
		{
			ShowUIInfo uiInfo = new ShowUIInfo(GamePlatformManager.Singleton().GetCurrentCreateCharacterUI(), "true");
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, uiInfo);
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
	
	private object onHandleTencentRepLogin(object arg)
	{
		TencentLoginResult tencentLoginResult = arg as TencentLoginResult;
		// Only a success flag goes on, and it requests the server list with true.
		if (tencentLoginResult.m_Flag == TencentFlag.eFlag_Succ)
		{
			LogManager.Log("加载完资源直接登录");
			IxvoNoThirdParty.Singleton().RequestServerList(true);
		}
		return null;
	}
	
	private void TestTencentSuccess()
	{
		if (!this.IsHide)
		{
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoginTencent");
		}
	}
	
	private object OnHandleRepCharInfo(object arg)
	{
		zenvodor.protocol.ss2c.CharacterInfo characterInfo = arg as zenvodor.protocol.ss2c.CharacterInfo;
		// A guide_race_flag of 0 sends InitLevel down the guided first-level path. Any other value
		// loads the normal level.
		InitLevel(characterInfo.char_info.bin_client_settings.client_settings.guide_race_flag == 0);
		return null;
	}
	
	private void InitLevel(bool vGreenHandle)
	{
		base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
		if (!vGreenHandle)
		{
			DataLevelSendInfo dataLevelSendInfo = new DataLevelSendInfo();
			// These are the same level parameters that UILogin uses on its battle and offline
			// paths.
			dataLevelSendInfo.ID = 1000u;
			dataLevelSendInfo.MainType = 13u;
			dataLevelSendInfo.SubType = 0u;
			dataLevelSendInfo.MapPrefab = "Scene_0_1";
			base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, dataLevelSendInfo);
			// online_awards takes precedence over vip_online_awards. Either one replaces the main
			// interface with its reward screen; if neither is set, the main interface is shown.
			if (DataUserManager.Singleton().GetUserInfo().online_awards == 1)
			{
				base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIMainInterface");
				base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoginReward");
			}
			else if (DataUserManager.Singleton().GetUserInfo().vip_online_awards == 1)
			{
				base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIMainInterface");
				base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILoginRewardVip");
			}
			else
			{
				base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
			}
		}
		else
		{
			// Requires a GameObject named Main that carries a MainGreenHand component.
			UnityEngine.GameObject.Find("Main").GetComponent<MainGreenHand>().StartGreenHandLevelAni();
		}
	}

	public UILoadingProgress()
	{
	}
}
