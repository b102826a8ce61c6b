/*
 * Declares two payloads. SDKCoolpadPayInfo carries a transaction ID, access token and open ID.
 * SDKCoolpadInitInfo holds the debug flag, upload interval, app credentials, orientation and
 * float-icon settings, with defaults.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SDKCoolpadPayInfo : SDKPayInfo
{   
    public string transid = string.Empty;
    // 支付token
    public string accessToken = string.Empty; 		 
	public string openID = string.Empty;  
}

public class SDKCoolpadInitInfo : SDKInitInfo
{
    public bool enableDCAgentDebugMode;
    /// <summary>
    /// The default of 300 seconds is a five-minute upload interval.
    /// </summary>
    public int DCAgentUploadInterval = 300; //(second)
    public string appID = "YOUR_APP_ID"; //奇酷SDK初始化的appID,由奇酷SDK提供
    public string appKey = "YOUR_APP_KEY";  //奇酷SDK初始化的AppKey,由奇酷SDK提供
    public bool isLandScape = true;
    /// <summary>
    /// 0.6 is the default opacity factor on a 0 to 1 scale.
    /// </summary>
    public double floatIconTransparency = 0.6;  //float icon transparency
}
