/*
 * Plain data holders for one platform SDK's payment, start-up and logout settings. Each subclasses
 * a shared base type so it can be passed wherever that base is expected, and none of them contains
 * logic.
 */
using UnityEngine;


public class SDKBelravelPayInfo : SDKPayInfo	
{
    public int exchange_rato;
    public string gamebi_name;
    public string orderId;
    public int amount;
    public string desc;
    public string serverId;
    public string custom_1;
    public string custom_2;
    public string custom_3;

    public SDKBelravelPayInfo()
    {

    }
}

public class SDKBelravelInitInfo : SDKInitInfo
{
    public string appID = "YOUR_APP_ID";
    public string appKey = "YOUR_APP_KEY";
    public bool isDebugMode = false;
    public bool isAutoLogin = false;
    /// <summary>
    /// Holds Unity's ScreenOrientation enum as its int value.
    /// </summary>
    public int screenOrientation = (int)ScreenOrientation.Portrait;

    public SDKBelravelInitInfo()
    {
    }
}

public class SDKBelravelLogoutParams : SDKLogoutParams
{
    public bool resetAutoLogin = false; 
    public SDKBelravelLogoutParams()
    {
    }
}
