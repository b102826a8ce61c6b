/*
 * Parses the AppPlat XML into one AppPlatformConfigInfo per child element and keeps the results in
 * a dictionary keyed by each element's Name attribute. DataConfigAppPlatform is a component
 * reached through its static Singleton, and the base loader calls OnReadNode. Other code, such as
 * the master config, reads entries by name through GetConfigInfoWithName and gets null for names
 * that were not loaded. Purge empties the dictionary.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System;

/// <summary>
/// dont inherit from 'DataConfigBase'
/// </summary>
public class AppPlatformConfigInfo{

    public string payurl;
    public string Name;
    public string ServerName = "1区";
    public string LoginServer;
    public uint ID;
    public string URL;
    public string BBS;
    public bool Tourist;
    public string InstallURL;
    public bool GreenHand;
    public bool VideoTape;
    public bool UploadLog;

    public string VoiceURL = "http://203.0.113.10";
    public bool EnableVoiceRecord;
	public int UpdateType;
	public string NormalHint;
	public string SwitchUpdateHint = "请选择更新方式";
    public string OpenURLHint;
	public string PushURL;
	public string FAQURL;
	public string BaoDianURL;
	public bool IsMonitor;
    public bool EnableShare;

    public List<string> ValidateClientVersion = new List<string>();        // (string=>bool)
    public List<string> ValidateClientVersionBeforeLogin = new List<string>(); // only valid under pengyou/login platform
    public List<string> ValidateClientMD5 = new List<string>();

    public AppPlatformConfigInfo(XmlElement xe = null)
	{
		if (xe == null) return;
		if(xe.HasAttribute("Name") == true){
			Name = xe.GetAttribute("Name");
		}
		
		// extract login server field
		if(xe.HasAttribute("LoginServer") == true){
			LoginServer = xe.GetAttribute("LoginServer");
		}

		// An empty ID is skipped and ID stays 0. XmlConvert.ToUInt32 throws on text that is not an
		// unsigned integer, such as "-1" or "12a".
		if(xe.HasAttribute("ID") == true && !string.IsNullOrEmpty(xe.GetAttribute("ID"))){
			ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
		}

		if(xe.HasAttribute("URL") == true){
			URL = xe.GetAttribute("URL");
		}

		if(xe.HasAttribute("BBS") == true){
			BBS = xe.GetAttribute("BBS");
		}
		
		if(xe.HasAttribute("Tourist") == true){
			
			// This flag and GreenHand, VideoTape, IsMonitor, UploadLog and EnableVoice are true
			// only for the exact text "1"; "true" or "yes" give false.
			Tourist = xe.GetAttribute("Tourist") == "1";
		}
		
		if(xe.HasAttribute("InstallURL") == true){
			InstallURL = xe.GetAttribute("InstallURL");
		}
		if(xe.HasAttribute("FAQ_URL") == true){
			FAQURL = xe.GetAttribute("FAQ_URL");
		}
		if(xe.HasAttribute("HELP_URL") == true){
			BaoDianURL = xe.GetAttribute("HELP_URL");
		}
		
		if(xe.HasAttribute("GreenHand") == true){
			
			GreenHand = xe.GetAttribute("GreenHand") == "1";
		}
		
		if(xe.HasAttribute("UpdateType") == true){
			
			// XmlConvert.ToInt32 throws on empty or non-numeric text; unlike ID, this attribute
			// has no empty check.
			UpdateType = XmlConvert.ToInt32(xe.GetAttribute("UpdateType"));
		}
		
		if(xe.HasAttribute("NormalHint") == true){
			NormalHint = xe.GetAttribute("NormalHint");
		}
		
		if(xe.HasAttribute("OpenURLHint") == true){
			OpenURLHint = xe.GetAttribute("OpenURLHint");
		}
		if(xe.HasAttribute("SwitchUpdateHint") == true){
			SwitchUpdateHint = xe.GetAttribute("SwitchUpdateHint");
		}

		if(xe.HasAttribute("PushURL") == true){
			PushURL = xe.GetAttribute("PushURL");
		}
		
		if(xe.HasAttribute("VideoTape") == true){
			VideoTape = xe.GetAttribute("VideoTape") == "1";
		}

		if(xe.HasAttribute("IsMonitor") == true){
			IsMonitor = xe.GetAttribute("IsMonitor") == "1";
		}
		
		if(xe.HasAttribute("UploadLog") == true){
			UploadLog = xe.GetAttribute("UploadLog") == "1";
		}
		
		if(xe.HasAttribute("ServerName") == true){
			ServerName = xe.GetAttribute("ServerName");
		}
		
		if(xe.HasAttribute("EnableVoice") == true){
            EnableVoiceRecord = xe.GetAttribute("EnableVoice") == "1";
		}
		if(xe.HasAttribute("payurl") == true){
			payurl = xe.GetAttribute("payurl");
		}
		
		if(xe.HasAttribute("ClientVersionBefore") == true){
			// Each of the three version and MD5 lists drops empty items and repeats while keeping
			// first-seen order.
			string[] Result = OtherTool.SplitToString (xe.GetAttribute("ClientVersionBefore"),',');
			for (int i = 0; i < Result.Length; i ++) {
                if (!string.IsNullOrEmpty(Result[i]))
                {
                    if (!ValidateClientVersionBeforeLogin.Contains(Result[i]))
                        ValidateClientVersionBeforeLogin.Add(Result[i]);
                }
			}
		}

		if(xe.HasAttribute("ClientVersion") == true){
			string[] result = OtherTool.SplitToString(xe.GetAttribute("ClientVersion"),',');
			for(int i =0;i < result.Length;i ++){
                if (!string.IsNullOrEmpty(result[i]))
                {
                    if (!ValidateClientVersion.Contains(result[i]))
                        ValidateClientVersion.Add(result[i]);
                }
			}
        }

        if (xe.HasAttribute("ClientMD5") == true)
        {
            string[] result = OtherTool.SplitToString(xe.GetAttribute("ClientMD5"), ',');
            for (int i = 0; i < result.Length; i++)
            {
                if (!string.IsNullOrEmpty(result[i]))
                {
                    if (!ValidateClientMD5.Contains(result[i]))
                        ValidateClientMD5.Add(result[i]);
                }
            }
        }

        if(xe.HasAttribute("VoiceURL") == true){
            VoiceURL = xe.GetAttribute("VoiceURL");
		}

        if(xe.HasAttribute("EnableShare") == true){
		    // Unlike the other flags, this is true for any value except "0", including an empty
		    // string.
		    EnableShare = xe.GetAttribute("EnableShare") != "0";
        }
	}
	
	
}

public class DataConfigAppPlatform : DataConfigBase
{
	static DataConfigAppPlatform m_Instance = null;
	Dictionary <string, AppPlatformConfigInfo> infoDic = new Dictionary<string, AppPlatformConfigInfo>();
		
    public DataConfigAppPlatform()
	{
		// Nothing To Do 
	}
	
	/// <summary>
	/// Adds the component to the UserDataConfigInfo GameObject on the first call, the same object
	/// the master config uses.
	/// </summary>
	public  static DataConfigAppPlatform Singleton()
	{
		if (m_Instance == null)
		{
			// need create gameobect before configmanager singleton
			m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent <DataConfigAppPlatform>();
		}
		
		return m_Instance;
	}

	public override void OnReadNode(XmlDocument xmlDoc)
	{		
	    XmlNodeList nodeList;
		
		nodeList = xmlDoc.SelectSingleNode("AppPlat").ChildNodes;
		
		// Every child must be an element for the cast to succeed, and each needs a Name attribute,
		// because a null Name makes the dictionary indexer throw ArgumentNullException. A later
		// element with the same Name replaces the earlier one. The dictionary is not cleared here,
		// so a second load adds to or overwrites earlier entries until Purge runs.
		foreach (XmlElement xe in nodeList)
		{
			AppPlatformConfigInfo info = new AppPlatformConfigInfo(xe);
            infoDic[info.Name] = info;
		}
     }
	
	/// <summary>
	/// Returns null for unknown names. Callers that use the result directly need the entry to
	/// exist.
	/// </summary>
	public AppPlatformConfigInfo GetConfigInfoWithName(string Name)
	{
		if (infoDic.ContainsKey (Name)) {
			return infoDic [Name];
		} else {
			return null;
     	}
     }
	
	public int GetActiveCount()
	{
		return infoDic.Count;
    }
	
	public override void Purge()
	{
		infoDic.Clear ();
    }
}
