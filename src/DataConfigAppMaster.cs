/*
 * Loads the app's master settings from the first child element of an AppMaster XML root into a
 * DataConfigAppMasterInfo. It answers client-version checks, MD5 checks and install-URL lookups
 * from those settings. DataConfigAppMaster is a component reached through its static Singleton;
 * the base loader calls OnReadNode, which replaces m_Info. Plain settings live in the info's own
 * fields, while most platform values are read at call time from the GoogleHK entry of the shared
 * DataConfigAppPlatform singleton, so that platform config must be loaded before those getters
 * run. A missing info or an empty version list makes validation accept any version.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System;

/// <summary>
/// Holds settings parsed from one XML element; each field keeps its initializer unless the element
/// carries a matching attribute.
/// </summary>
public class DataConfigAppMasterInfo
{
	public string NoticeScrollId;
	public string Tecncent_Share_urlFormatOpenId;
	public bool EnabelSendDeviceModel;
	public int Crash_Type;
	public bool IsTrirdPlatform = false;
	public bool IsRelease = false;              //是否打release包？生成apk时，判断是否是release包
	
	public string InstallURL_Directly = "http://www.baidu.com";
	public string InstallURL_UsePortal = "http://www.baidu.com";
	// accept config
	public bool LocalizationInResource = true;
	public bool EnableIAP = true;
	public string BBSURL = "http://bbs.g.qq.com/forum.php?mod=forumdisplay&fid=56625";
	
	public string Tecncent_Share_title = "default_title";
	public string Tecncent_Share_desc = "default_message";
	public string Tecncent_Share_imgUrl = "http://res.gamecdn.example/ARaceGame/Share/shareicon.png";
	public string Tecncent_Share_shareUrl = "http://www.qq.com";
	public float Tecncent_Share_Big_Pic_Quality = 20;
	
	public List<string> ValidateClientVersion = new List<string>();		  // (string=>bool)
	public List<string> ValidateClientVersionBeforeLogin = new List<string>(); // only valid under pengyou/login platform
	
	public string UpdateClientHint = "此次更新内容：\n1.优化了UI操作 \n2.减少宕机bug";
	public bool UpdateClientByTencent = true;
	public bool EnableAutoChangeTencentPicRelateToNetwork = true;

	public string Crash_URL = "http://res.gamecdn.example/ARaceGame/Crash";
	public string GetOutIPRequestURL = "http://www.ip.cn/";
	public string GetOutIPStarter = "<code>";
	public string GetOutIPEnder = "</code>";
	
	public uint LTT_BELRAVEL_Android_1 = 11;
	public uint LTT_BELRAVEL_Android_2 = 12;
	public uint LTT_BELRAVEL_Android_3 = 13;
	public uint LTT_BELRAVEL_Android_4 = 14;

	public  string URL_TiaoLi = "http://www.baidu.com";
	public  string URL_YinSi = "http://www.baidu.com";
	public  string URL_Push = "http://www.baidu.com";

	public string HongKongPayUrl = "http://pay-platform.example/pay.php";

	// platform
	public uint PlatformID_TENCENT = 108;
	public uint PlatformID_QQ = 108;
	public uint PlatformID_WEIXIN = 109;
	public uint PlatformID_IOSWeChat = 111;
	
	DataConfigAppPlatform m_PlatformInfo;
	public DataConfigAppMasterInfo(XmlElement xe = null)
	{
		// Built with no element, m_PlatformInfo stays null. GetHongKongPayUrl and GetPlatformID
		// then return their fixed defaults, GetBeforeLoginVersion, GetBeforeLoginMD5 and
		// GetLoginVersion return empty lists, and every other platform getter throws.
		if (xe == null) return;
		
		// Keeps a reference to the shared platform singleton, which creates its component on first
		// use. Entries are looked up only when a getter is called, so the platform XML may load
		// after this constructor as long as it is in place before the getters run.
		m_PlatformInfo = DataConfigAppPlatform.Singleton();
		if (xe.HasAttribute("InstallURL_Directly") == true)
		{
			InstallURL_Directly = xe.GetAttribute("InstallURL_Directly");
			
		}
		if (xe.HasAttribute("InstallURL_UsePortal") == true)
		{
			InstallURL_UsePortal = xe.GetAttribute("InstallURL_UsePortal");
			
		}
		if (xe.HasAttribute("LocalizationInResource") == true)
		{
			// Only the exact lowercase text "true" enables this; "True" or "1" give false. The
			// same rule holds for the other true/false attributes below that compare against
			// "true".
			LocalizationInResource = (xe.GetAttribute("LocalizationInResource") == "true");
			LogManager.Log("Use Local Language.xml:" + LocalizationInResource);
		}

		if (xe.HasAttribute("Tecncent_Share_title") == true)
		{
			Tecncent_Share_title = xe.GetAttribute("Tecncent_Share_title");
		}
		if (xe.HasAttribute("Tecncent_Share_desc") == true)
		{
			Tecncent_Share_desc = xe.GetAttribute("Tecncent_Share_desc");
		}
		if (xe.HasAttribute("Tecncent_Share_imgUrl") == true)
		{
			Tecncent_Share_imgUrl = DataConfigBase.UrlFromXMLString(xe.GetAttribute("Tecncent_Share_imgUrl"));
		}

		if (xe.HasAttribute("Tecncent_Share_shareUrl") == true)
		{
			Tecncent_Share_shareUrl = DataConfigBase.UrlFromXMLString(xe.GetAttribute("Tecncent_Share_shareUrl"));
		}

		if (xe.HasAttribute("Tecncent_Share_urlFormatOpenId") == true)
		{
			Tecncent_Share_urlFormatOpenId = DataConfigBase.UrlFromXMLString(xe.GetAttribute("Tecncent_Share_urlFormatOpenId"));
		}
		
		if (xe.HasAttribute("BBSURL")==true)
		{
			BBSURL = DataConfigBase.UrlFromXMLString(xe.GetAttribute("BBSURL"));
		}

		if (xe.HasAttribute("ValidateClientVersion") == true)
		{
			string validate = xe.GetAttribute("ValidateClientVersion");
			// Empty items and repeats are dropped and first-seen order is kept, so "1.0,,1.0,1.1"
			// gives ["1.0", "1.1"]. Items are not trimmed, so " 1.1" stays distinct from "1.1".
			string[] validateStrings = validate.Split(new char[] { ',' });
			foreach (string item in validateStrings)
			{
                if (!ValidateClientVersion.Contains(item) && !string.IsNullOrEmpty(item))
				{
					ValidateClientVersion.Add(item);
				}
			}
		}

		if (xe.HasAttribute("ValidateClientVersionBeforeLogin") == true)
		{
			string validate = xe.GetAttribute("ValidateClientVersionBeforeLogin");
			// Same splitting rule as ValidateClientVersion: empty items and repeats are skipped.
			string[] validateStrings = validate.Split(new char[] { ',' });
			foreach (string item in validateStrings)
			{
                if (!ValidateClientVersionBeforeLogin.Contains(item) && !string.IsNullOrEmpty(item))
                {
                    ValidateClientVersionBeforeLogin.Add(item);
                }
			}
		}

		if(xe.HasAttribute("UpdateClientHint") == true){
			UpdateClientHint = xe.GetAttribute("UpdateClientHint");
			// The attribute holds the two characters backslash and n; each such pair becomes a
			// real line break for display.
			UpdateClientHint = UpdateClientHint.Replace("\\n", "\n");
		}
		
		if(xe.HasAttribute("URL_TiaoLi") == true){
			URL_TiaoLi = xe.GetAttribute("URL_TiaoLi");
		}
		if(xe.HasAttribute("URL_YinSi") == true){
			URL_YinSi  = xe.GetAttribute("URL_YinSi");
		}
		if(xe.HasAttribute("URL_Push") == true){
			URL_Push   = xe.GetAttribute("URL_Push");
		}
		
		if(xe.HasAttribute("UpdateClientByTencent") == true){
			UpdateClientByTencent = (xe.GetAttribute("UpdateClientByTencent")=="true");
		}
		if (xe.HasAttribute("EnabelSendDeviceModel") == true)
		{
			EnabelSendDeviceModel = (xe.GetAttribute("EnabelSendDeviceModel") == "true");
		}

		if(xe.HasAttribute("Tecncent_Share_Big_Pic_Quality") == true){
			// float.Parse uses the invariant culture and throws FormatException on text that is not
			// a number.
			Tecncent_Share_Big_Pic_Quality = float.Parse(xe.GetAttribute("Tecncent_Share_Big_Pic_Quality"), System.Globalization.CultureInfo.InvariantCulture);
		}

		if(xe.HasAttribute("EnableAutoChangeTencentPicRelateToNetwork") == true){
			EnableAutoChangeTencentPicRelateToNetwork = (xe.GetAttribute("EnableAutoChangeTencentPicRelateToNetwork") == "true");
		}

		if(xe.HasAttribute("Crash_URL") == true){
			Crash_URL = xe.GetAttribute("Crash_URL");
		}

		if(xe.HasAttribute("Crash_Type") == true){
			// int.Parse throws FormatException on an empty or non-numeric value, and the remaining
			// attributes are then not read.
			Crash_Type = int.Parse(xe.GetAttribute("Crash_Type"));
		}

		if(xe.HasAttribute("TrirdPlatform") == true){
			// Unlike the true/false attributes above, this one is an integer and only 1 means
			// true. Both 0 and 2 give false, and non-numeric text throws.
			IsTrirdPlatform = ((int.Parse(xe.GetAttribute("TrirdPlatform"))) == 1);
		}
		
		if(xe.HasAttribute("Release") == true){
			IsRelease = ((int.Parse(xe.GetAttribute("Release"))) == 1);
		}

		if(xe.HasAttribute("GetOutIPRequestURL") == true){
			GetOutIPRequestURL = DataConfigBase.UrlFromXMLString(xe.GetAttribute("GetOutIPRequestURL"));
		}

		if(xe.HasAttribute("GetOutIPStarter") == true){
			GetOutIPStarter = xe.GetAttribute("GetOutIPStarter");
		}

		if(xe.HasAttribute("GetOutIPEnder") == true){
			GetOutIPEnder = xe.GetAttribute("GetOutIPEnder");
		}
	}
	
	/// <summary>
	/// Reads the pay URL from the platform entry named iOSHK. Once m_PlatformInfo is set, that
	/// entry must exist, because the looked-up entry is dereferenced without a null check.
	/// </summary>
	public string GetHongKongPayUrl()
	{
		if(m_PlatformInfo == null)
		{
			return HongKongPayUrl;
		}
		AppPlatformConfigInfo configInfo = m_PlatformInfo.GetConfigInfoWithName("iOSHK");
		return configInfo.payurl;
	}

	/// <summary>
	/// Falls back to 100 when there is no platform config. Otherwise it returns the GoogleHK ID,
	/// which is 0 if that entry had no ID attribute or an empty one.
	/// </summary>
	public uint GetPlatformID()
	{
		if(m_PlatformInfo == null)
			return 100;
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").ID;
	}

	/// <summary>
	/// This getter and all those below read the "GoogleHK" entry. They need m_PlatformInfo to be
	/// set (except GetBeforeLoginVersion, GetBeforeLoginMD5 and GetLoginVersion) and that
	/// entry to exist.
	/// </summary>
	public string GetPlatformName()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").Name;
	}

	public string GetPlatformServerName()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").ServerName;
	}
	
	public int GetPlatformUpdateType()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").UpdateType;
	}
	
	public string GetPlatformLoginURI()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").LoginServer;
	}
	
	public string GetPlatformNotifyURI()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").URL;
	}
	
	public string GetPlatformNormalUpdateHint()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").NormalHint;
	}
	
	public string GetPlatformSwitchUpdateHint()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").SwitchUpdateHint;
    }

    public string GetPlatformOpenURLHint()
    {
        return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").OpenURLHint;
    }

    

    public string GetPlatformBBSURI()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").BBS;
	}
	
	public string GetPlatformInstallURL()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").InstallURL;
	}

	public string GetPlatformVoiceURL()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").VoiceURL;
	}

	public string GetPlatformFAQURL()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").FAQURL;
	}

	public string GetPlatformBaoDianURL()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").BaoDianURL;
	}

	public bool GetPlatformIsEnableVoice()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").EnableVoiceRecord;
	}

	public bool GetPlatformGreenHandLogin()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").GreenHand;
	}
	public bool GetPlatformVideoTapeLogin()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").VideoTape;
	}
	public bool GetPlatformTouristLogin()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").Tourist;
	}

	public bool GetPlatformMonitorLogin()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").IsMonitor;
	}
	
	public bool GetPlatformUploadLog()
	{
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").UploadLog;
	}

	/// <summary>
	/// With no platform config, these three list getters return a new empty list, which the
	/// validators read as accept-all. Otherwise they return the entry's own list object, so changes
	/// a caller makes to it persist.
	/// </summary>
	public List<string> GetBeforeLoginVersion()
	{
		if (m_PlatformInfo == null)
			return new List<string>();
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").ValidateClientVersionBeforeLogin;
	}

    /// <summary>
    /// MD5版本也可以强更
    /// </summary>
    /// <returns></returns>
    public List<string> GetBeforeLoginMD5()
    {
        if (m_PlatformInfo == null)
            return new List<string>();
        return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").ValidateClientMD5;
    }

	public List<string> GetLoginVersion()
	{
		if (m_PlatformInfo == null)
			return new List<string>();
		return m_PlatformInfo.GetConfigInfoWithName("GoogleHK").ValidateClientVersion;
	}
}

/// <summary>
/// Component that owns the parsed master settings. m_Info starts as an info built without an
/// element, so until OnReadNode runs the validators accept everything and the platform-URL methods
/// throw.
/// </summary>
public class DataConfigAppMaster : DataConfigBase {

	static DataConfigAppMaster m_Instance = null;
	public DataConfigAppMasterInfo m_Info = new DataConfigAppMasterInfo();
	
	public DataConfigAppMaster()
	{
		// Nothing To Do 
	}
	
	/// <summary>
	/// On the first call this adds the component to the GameObject named UserDataConfigInfo, so
	/// that object must already be in the scene; later calls return the cached instance.
	/// </summary>
	public static DataConfigAppMaster Singleton()
	{
		if (m_Instance == null)
		{
			// need create gameobect before configmanager singleton
			m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigAppMaster>();
		}
		
		return m_Instance;
	}
	
	public override void OnReadNode(XmlDocument xmlDoc)
	{		
		// m_Info is cleared first, so an AppMaster root with no children leaves it null, and the
		// validators then accept any version.
		m_Info = null;
		XmlNodeList nodeList;
		nodeList = xmlDoc.SelectSingleNode("AppMaster").ChildNodes;
		// Only the first child is used because of the break. The foreach cast means that child
		// must be an element, since a comment or text node there throws InvalidCastException. If
		// the document has no AppMaster root, SelectSingleNode returns null and reading ChildNodes
		// throws.
		foreach (XmlElement xe in nodeList)
		{
			m_Info = new DataConfigAppMasterInfo(xe);
			break;
		}
	}
	
	/// <summary>
	/// Checks the version against the GoogleHK ClientVersion list by exact, case-sensitive match.
	/// With ["1.0.2", "1.0.3"], "1.0.3" passes and "1.0.4" fails. A missing info or an empty list
	/// lets every version pass.
	/// </summary>
	public bool ValidateClient(string vVersion)
	{
		bool ret;
		if (m_Info == null)
		{
			ret = true;

		}
		else if (m_Info.GetLoginVersion().Count == 0)
		{
			ret = true;
            LogManager.Log("version cont:" + m_Info.GetLoginVersion().Count);
		}
		else
		{
            ret = m_Info.GetLoginVersion().Contains(vVersion);
            LogManager.Log("version cont:" + m_Info.GetLoginVersion().Count);
		}
		LogManager.Log("<color=yellow>ValidateClient:" + ret + "</color>");
		return ret;
	}
	
	/// <summary>
	/// Same rule as ValidateClient, but checked against the ClientVersionBefore list of the
	/// GoogleHK entry.
	/// </summary>
	public bool ValidateClientBeforeLogin(string vVersion)
	{
		bool ret;
		if(m_Info == null)
        {
            ret = true;
        }
        else if(m_Info.GetBeforeLoginVersion().Count == 0)
        {
            ret = true;
            Debug.Log("version count:" + m_Info.GetBeforeLoginVersion().Count);
        }
		else
		{
			ret  = m_Info.GetBeforeLoginVersion().Contains(vVersion);
            Debug.Log("version check:" + ret);
		}
        LogManager.Log("<color=yellow>ValidateClient:" + ret + "</color>");
        return ret;
	}

    /// <summary>
    /// MD5也可以强更
    /// </summary>
    /// <param name="MD5"></param>
    /// <returns></returns>
    public bool ValidateClientMD5(string MD5)
    {
        if (string.IsNullOrEmpty(MD5))
            return false;

        if (m_Info == null)
            return true;

        if (m_Info.GetBeforeLoginMD5().Count == 0)
            return true;
        return m_Info.GetBeforeLoginMD5().Contains(MD5);
    }
	
	public override void Purge()
	{

	}
    /// <summary>
    /// Needs a loaded element and a platform config that holds GoogleHK. The default m_Info has no
    /// platform config, so this call throws until OnReadNode has run.
    /// </summary>
    public string UpdateURL()
    {
        return m_Info.GetPlatformInstallURL();
	}
	
	/// <summary>
	/// 平台更新客户端
	/// </summary>
	public void UpdateClientByYW()
	{
		// With the portal flag set, the install URL comes from the GoogleHK platform entry;
		// otherwise the master's InstallURL_Directly attribute is opened.
		if(GlobalCacheValueManager.isUsePortal) {
			Application.OpenURL(m_Info.GetPlatformInstallURL());
		}else{
			Application.OpenURL(m_Info.InstallURL_Directly);
		}
	}

}
