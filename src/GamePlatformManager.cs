/*
 * A Unity controller that sets platform login addresses and decides the startup update and login
 * path. Awake stores the instance that Singleton returns. Init copies each platform portal's
 * LoginServer from DataConfigAppPlatform into that portal's URL field. InitUpdate branches on the
 * configured update type: some types show a tip whose button callbacks open an install URL, start
 * an incremental update or end the process. Types it does not list go on to
 * RequestEnterGamePortal, whose HTTP reply EnterGame parses into an EVENT_SYS_RECEIVE_ENTER_LIST
 * event. OnEnable and OnDisable subscribe the handlers for client-version errors and relogin
 * requests.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Xml;

public class GamePlatformManager : Controller
{
	/// <summary>
	/// Set only in Awake; if more than one instance wakes, the last one replaces the earlier
	/// reference.
	/// </summary>
	private static GamePlatformManager mInterface = null;
	
	public GamePlatformManager()
	{
	}
	
	/// <summary>
	/// Returns null until some instance's Awake has run, so callers running earlier in startup can
	/// get null.
	/// </summary>
	public static GamePlatformManager Singleton()
	{
		return mInterface;
	}
	
	void Awake()
	{
		mInterface = this;
	}
	
	void OnEnable()
	{
		// Registered in OnEnable and removed in OnDisable, so the handlers get events only while
		// the component is enabled; each pair must stay matched.
		RegistEvent(GameEvent.SysEvent.EVENT_SYS_ERROR_CLIENT_VERSION, OnHandleErrorVersion);
		RegistEvent(GameEvent.SysEvent.EVENT_SYS_REQ_PLATFORM_RELOGIN, OnHandlePlatformRelogin);
	}
	
	void OnDisable()
	{
		UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_ERROR_CLIENT_VERSION, OnHandleErrorVersion);
		UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_REQ_PLATFORM_RELOGIN, OnHandlePlatformRelogin);
	}
	
	/// <summary>
	/// All assignments share one try block, so an exception from any lookup or assignment is logged
	/// and every later portal keeps its previous URL.
	/// </summary>
	public void Init()
	{
		//初始化IP
		try
		{
			// The "Tencent" entry feeds both IxvoNoThirdParty and PlatformsPortal_Tencent below.
			IxvoNoThirdParty.Singleton().mPortalURL 					= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Tencent").LoginServer;
			
			PlatformsPortal_PP.Singleton().mURL 						= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("PPHelper").LoginServer;
			PlatformsPortal_360.Singleton().mURL 						= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("360").LoginServer;
			PlatformsPortal_Amigo.Singleton().mURL						= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Amigo").LoginServer;
			PlatformsPortal_Anzhi.Singleton().mURL						= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Anzhi").LoginServer;
			PlatformsPortal_Baidu.Singleton().mURL						= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Baidu").LoginServer;
			PlatformsPortal_BaiduNet.Singleton().mURL					= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("BaiduNet").LoginServer;
			PlatformsPortal_Coolpad.Singleton().mURL					= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Coolpad").LoginServer;
			PlatformsPortal_Huawei.Singleton().mURL						= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("HW").LoginServer;
			PlatformsPortal_Lenovo.Singleton().mURL						= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Lenovo").LoginServer;
			PlatformsPortal_iOS.Singleton().mURL 						= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("iOS").LoginServer;
			PlatformsPortal_Tencent.Singleton().mURL					= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Tencent").LoginServer;
			PlatformsPortal_UC.Singleton().mURL							= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("UC").LoginServer;
			PlatformsPortal_WDJ.Singleton().mURL						= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("WDJ").LoginServer;
			PlatformsPortal_Vivo.Singleton().mURL 						= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Vivo").LoginServer;
			PlatformsPortal_Xiaomi.Singleton().mURL 					= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Xiaomi").LoginServer;
			PlatformsPortal_4399.Singleton().mURL 						= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("4399").LoginServer;
			
			PlatformsPortal_Unicom.Singleton().mURL 					= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Unicom").LoginServer;
			PlatformsPortal_Mobile.Singleton().mURL 					= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Mobile").LoginServer;
			PlatformsPortal_Telecom.Singleton().mURL 					= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Telecom").LoginServer;
			PlatformsPortal_Ralvilor.Singleton().mURL 						= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("Ralvilor").LoginServer;
			PlatformsPortal_GoogleMyCard.Singleton().mURL 				= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("GoogleHK").LoginServer;
			PlatformsPortal_iOSHongKong.Singleton().mURL 				= DataConfigAppPlatform.Singleton().GetConfigInfoWithName("iOSHK").LoginServer;
			
		}
		catch(Exception e)
		{
			// The exception is logged and not rethrown, so the caller of Init cannot tell that
			// some URLs were not set.
			UnityEngine.Debug.LogError(e);
		}
		
	}
	
	public void InitVideoTape()
	{
		// When video-tape login is off, no event is sent at all.
		if(DataConfigAppMaster.Singleton().m_Info.GetPlatformVideoTapeLogin())
		{
			base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_INIT_VIDEOTAPE);
		}
	}
	
	public void ShowVideoTape()
	{
		// Both the config flag and GetAllowVideo() == 1 are needed; any other allow value, such as
		// 0 or 2, sends the hide event instead.
		if(DataConfigAppMaster.Singleton().m_Info.GetPlatformVideoTapeLogin()&& GlobalValueManager.GetAllowVideo()==1)
		{
			base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_SHOW_VIDEOTAPE);
		}
		else
		{
			base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_HIDE_VIDEOTAPE);
		}
	}

	/// <summary>
	/// Handles only update types 0 to 3, with the same meanings as in InitUpdate. It returns 1 for
	/// type 0, 0 once a tip or incremental update has started, and null for any other type,
	/// including 4, 5, 9 and 10.
	/// </summary>
	private object OnHandleErrorVersion(object pSender)
	{
		int vType = DataConfigAppMaster.Singleton().m_Info.GetPlatformUpdateType();
		
		// 服务器校验版本与客户端不符，但不能热更新
		if(vType == 0)
		{
			return 1;
		}
		//有一些渠道不允许在login界面下载新包，所以添加了方法区分
		else if(vType == 1)
		{
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), DataConfigAppMaster.Singleton().m_Info.GetPlatformNormalUpdateHint(), new string[]{Localization.Get("UITIP_SUBMIT")}, null, null, null, true, true));
			return 0;
		}
		else if(vType == 2)
		{
			// Builds the same single-button tip as OpenURLHint, so OnHandleOpenURL opens the
			// install URL when button 0 is pressed.
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), DataConfigAppMaster.Singleton().m_Info.GetPlatformOpenURLHint(), new string[]{Localization.Get("UITIP_SUBMIT")}, null, new UITipShowInfo.TipButtonClickCallBack(OnHandleOpenURL), null, true, true));
			return 0;
		}
		// 提示玩家进行增量更新以修复错误
		else if(vType == 3)
		{
			IncrementalUpdateManager.Singleton().SetStartIncrementalUpdate(DataConfigAppMaster.Singleton().m_Info.GetPlatformID(), GlobalValueManager.GetClientVersion(false));
			return 0;
		}
		
		return null;		
	}
	
	private object OnHandleUpdateClient(object pSender)
	{
		return null;		
	}
	
	/// <summary>
	/// Returns the same UI name whatever platform is set.
	/// </summary>
	public string GetCurrentCreateCharacterUI()
	{
		return "UIPPCreateCharacter";
	}
	
	/// <summary>
	/// Every relogin request becomes the GoogleHK relogin event, whatever the current platform is.
	/// </summary>
	private object OnHandlePlatformRelogin(object pSender)
	{
		base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_GOOGLEHK_RELOGIN);
		return null;
	}
	
	public string GetCurrentLoginUI()
	{
		// Sets IxvoNoDef.m_Platform as a side effect. Release builds always get the GoogleHK
		// login UI, other builds get Platform.None.
		if (GlobalConst.IsRelease)
		{
			IxvoNoDef.m_Platform = Platform.GoogleHK;
			return "UILoginGoogleHK";
		}
		IxvoNoDef.m_Platform = Platform.None;
		return "UILogin";
	}

	/// <summary>
	/// 请求-初始化更新
	/// </summary>
	/// <returns>
	/// 返回值: 
	///  0 流程终止
	///  1 需要更新客户端
	///  2 进入游戏流程
	/// </returns>
	public int InitUpdate()
	{
		int vType = DataConfigAppMaster.Singleton().m_Info.GetPlatformUpdateType();

		// 服务器校验版本与客户端不符，但不能热更新
		if(vType == 0)
		{
			return 1;
		}
		else if(vType == 1)
        {
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), DataConfigAppMaster.Singleton().m_Info.GetPlatformNormalUpdateHint(), new string[]{Localization.Get("UITIP_SUBMIT")}, null, null, null, true, true));
            return 0;
		}
		//需要在服务器后台打开网页手动更新
		else if(vType == 2)
        {
            OpenURLHint();
            return 0;
		}
		// 提示玩家进行增量更新以修复错误
		else if(vType == 3)
		{
			IncrementalUpdateManager.Singleton().SetStartIncrementalUpdate(DataConfigAppMaster.Singleton().m_Info.GetPlatformID(), GlobalValueManager.GetClientVersion(false));
			return 0;
		}
        else if (vType == 4)
        {
            return 0;            
        }
		// 提示玩家下载客户端的实际版本进行更新
		else if(vType == 5)
		{
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), DataConfigAppMaster.Singleton().m_Info.GetPlatformNormalUpdateHint(), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
			// Shows the same tip as type 1 but returns 1, meaning the client needs an update, not
			// 0.
			return 1;
		}
		else if(vType == 9)
		{
			// The close callback ends the game whichever button the player presses.
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), DataConfigAppMaster.Singleton().m_Info.GetPlatformNormalUpdateHint(), new string[]{Localization.Get("UITIP_SUBMIT")}, null, new UITipShowInfo.TipButtonClickCallBack(OnHandleCloseGame), null, true, true));
			return 0;
		}
		// 更新切换方式
		else if(vType == 10)
		{
		    // Button index 0 (Incremental_13) starts an incremental update; index 1
		    // (Incremental_12) opens the install URL, as OnHandleSwitchUpdate does.
		    base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), DataConfigAppMaster.Singleton().m_Info.GetPlatformSwitchUpdateHint(), new string[]{Localization.Get("Incremental_13"),Localization.Get("Incremental_12")}, null, new UITipShowInfo.TipButtonClickCallBack(OnHandleSwitchUpdate), null, true, true));
			return 0;	
		}
		
		// Reached for every type except 0 to 5, 9 and 10.
		RequestEnterGamePortal();
		return 2;
	}
	
	public void OpenURLHint()
	{
		base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), DataConfigAppMaster.Singleton().m_Info.GetPlatformOpenURLHint(), new string[]{Localization.Get("UITIP_SUBMIT")}, null, new UITipShowInfo.TipButtonClickCallBack(OnHandleOpenURL), null, true, true));
	}
	
	// 向入口服发起请求
	protected void RequestEnterGamePortal()
	{
        string vPlatformID = DataConfigAppMaster.Singleton().m_Info.GetPlatformID().ToString();
        // With platform ID 12, this appends /up_inc?key=&platform=12 to the configured login URI.
        string vURL = string.Format("{0}/up_inc?key=&platform={1}", DataConfigAppMaster.Singleton().m_Info.GetPlatformLoginURI(), vPlatformID);

		LogManager.Log("Enter url="+vURL);
		HttpRequest vHttpRequest = HttpRequest.Singleton();
		// The reply comes back asynchronously to EnterGame through the GETCB delegate.
		vHttpRequest.GET(vURL, new HttpRequest.GETCB(EnterGame));
	}
	
	/// <summary>
	/// Returns without sending any event when there is an error or the reply is empty, so the flow
	/// that InitUpdate started with a return of 2 gets no outcome.
	/// </summary>
	protected void EnterGame(string url, string error, string reply, object userData)
	{
        if (error != null)
        {
            return;
        }

        if (reply == string.Empty)
        {
            return;
        }

        LogManager.Log("EnterList reply=" + reply);
		
		XmlDocument xmlDoc = new XmlDocument();		
		// With a null resolver, LoadXml does not fetch external DTDs or entities that the reply
		// refers to.
		xmlDoc.XmlResolver = null;
		// Malformed XML makes LoadXml throw an XmlException, which this method does not catch.
		xmlDoc.LoadXml(reply);
		
		string value = string.Empty;
		// Expects a reply shaped like <belravel><state value="..."/></belravel>.
		XmlNode belravel = (XmlNode)xmlDoc.SelectSingleNode("belravel");
		XmlNode state = (XmlNode)belravel.SelectSingleNode("state");
		XmlElement xmlElement = state as XmlElement;
		// If the state node is missing or is not an element, no event is sent.
		if (xmlElement != null)
		{
			value = xmlElement.GetAttribute("value");
			if(value != null){
				// "0" starts an incremental update and reports 1. Any other value, including a
				// missing attribute (GetAttribute then returns an empty string), reports 2.
				if(value == "0")
				{
					IncrementalUpdateManager.Singleton().SetStartIncrementalUpdate(DataConfigAppMaster.Singleton().m_Info.GetPlatformID(), GlobalValueManager.GetClientVersion(false));
					base.SendEvent(GameEvent.SysEvent.EVENT_SYS_RECEIVE_ENTER_LIST, 1);
				}
                else
                {
				    base.SendEvent(GameEvent.SysEvent.EVENT_SYS_RECEIVE_ENTER_LIST, 2);
                }
				return;
			}
		}
	}
    
    /// <summary>
    /// The button index is ignored. Kill ends the process at once; Application.Quit runs only when
    /// no process object is returned.
    /// </summary>
    public void OnHandleCloseGame(int vIndex, object vObj)
    {
        Process vProcess = Process.GetCurrentProcess();
        if(vProcess != null)
        {
            vProcess.Kill();
        }
        else
        {
            UnityEngine.Application.Quit();
        }
    }
    
    public void OnHandleSwitchUpdate(int vIndex, object vObj)
    {
        if(vIndex == 0)
        {
            IncrementalUpdateManager.Singleton().SetStartIncrementalUpdate(DataConfigAppMaster.Singleton().m_Info.GetPlatformID(), GlobalValueManager.GetClientVersion(false));
        }
        else
        {
            UnityEngine.Application.OpenURL(DataConfigAppMaster.Singleton().m_Info.GetPlatformInstallURL());
        }
    }
    
    /// <summary>
    /// Only index 0 opens the install URL; other indices do nothing here.
    /// </summary>
    public void OnHandleOpenURL(int vIndex, object vObj)
    {
        if(vIndex == 0)
        {
            UnityEngine.Application.OpenURL(DataConfigAppMaster.Singleton().m_Info.GetPlatformInstallURL());
        }
    }
}
