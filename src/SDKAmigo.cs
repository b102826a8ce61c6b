/*
 * Defines payloads and the SDKAmigo wrapper, a lazily created single instance that calls Java
 * methods for init, login, player data and payment. Payment takes two steps. onPortalCB parses the
 * XML reply of a web request. When the first state element holds value 0, it builds an
 * SDKAmigoPayInfo from that element's billNo and submit_time attributes and passes it to DoPay.
 * DoPay then forwards APP_ID with those two values.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SDKAmigoInitInfo : SDKInitInfo
{

}

/// <summary>
/// onPortalCB fills both fields from the state element's billNo and submit_time attributes.
/// </summary>
public class SDKAmigoPayInfo : SDKPayInfo
{
    public string outOrderNum;   
    public string submitTime;    
}

public class SDKAmigoGetPortalPayInfo
{ 

}

public class SDKAmigo : PlatformSDK
{
    /// <summary>
    /// Sent as the first argument of both the Java init and doPay calls.
    /// </summary>
    public const string APP_ID          = "YOUR_APP_ID";
    /// <summary>
    /// The constructor has no access modifier, so it is private and instances come only from
    /// GetInstance.
    /// </summary>
    SDKAmigo()
    {
        mSDKClassName = "com.belravel.car.am.GameSDKAmigo";
        mSDKGetInstanceFuncName = "getInstance";
    }


    private static SDKAmigo msInstance = null;
    /// <summary>
    /// Creates the instance on the first call and returns that same object on every later call.
    /// </summary>
    public static SDKAmigo GetInstance()
    {   
        if (msInstance == null)
        {
            msInstance = new SDKAmigo();
        }
        return msInstance;
    }


    /// <summary>
    /// Each getter returns whatever InvokeJavaMethod&lt;string&gt; yields; the crushed flag is not
    /// checked here.
    /// </summary>
    public string GetPlayerID()
    {
        bool t_Crushed = false;
        return InvokeJavaMethod<string>(false, "getPlayerID", null, ref t_Crushed);
    }

    public string GetToken()
    {
        bool t_Crushed = false;
        return InvokeJavaMethod<string>(false, "getToken", null, ref t_Crushed);
    }

    public string GetNickName()
    {
        bool t_Crushed = false;
        return InvokeJavaMethod<string>(false, "getNickName", null, ref t_Crushed);
    }

    public string GetPhone()
    { 
        bool t_Crushed = false;
        return InvokeJavaMethod<string>(false, "getPhone", null, ref t_Crushed);
    }

    public bool RegisterRevU3DMsgObjName(string gameObjectName)
    {
        bool crushed  = false;
        object[] args = { gameObjectName};
        InvokeJavaMethod(false, "RegisterRevU3DMsgObjName", args, ref crushed);
        return !crushed;
    }

    public void Login()
    { 
        bool t_Crushed = false;
        InvokeJavaMethod(false, "login", null, ref t_Crushed);
    }

    public void Init()
    {
        bool t_Crushed = false;
        object[] args = { APP_ID };
        InvokeJavaMethod(false, "init", args, ref t_Crushed);
    }

    

    //// ----------------------------------------------------------------
    // portal网页充值回调方法 
    public void onPortalCB(string url, string error, string reply, object userData)
    {
        Debug.Log("onPortalCB() -- " + reply);
        // Parsing goes ahead only when error is null or empty and reply has content. Otherwise the
        // failure is logged and nothing is sent to Java.
        if (!string.IsNullOrEmpty(error) || string.IsNullOrEmpty(reply))
        {
            Debug.Log("_onPortalCB() -- do pay failed:" + error);
            return;
        }

        System.Xml.XmlDocument t_Xml = new System.Xml.XmlDocument();
        // Setting XmlResolver to null stops LoadXml from fetching external resources, such as a
        // DTD, that the reply refers to.
        t_Xml.XmlResolver = null;
        t_Xml.LoadXml(reply);
        // Returns null if the root is not "belravel", and the loop below then throws
        // NullReferenceException.
        System.Xml.XmlNode t_Node = t_Xml.SelectSingleNode("belravel");
        string t_State = string.Empty;

        // 不论查询成功还是失败 都是从state中处理
        foreach (System.Xml.XmlNode t_Element in t_Node.ChildNodes)
        {
            if ("state" == t_Element.Name)
            {
                System.Xml.XmlElement t_SubElement = t_Element as System.Xml.XmlElement;
                t_State = t_SubElement.GetAttribute("value");
                // int.Parse throws FormatException when the value attribute is missing, because
                // GetAttribute then returns an empty string. A reply such as <belravel><state
                // value="0" billNo="B1" submit_time="T"/></belravel> leads to DoPay with "B1" and
                // "T".
                int t_Code = int.Parse(t_State);
                if (t_Code == 0)
                {
                    Debug.Log("onPortalCB() -- do pay success:" + t_SubElement.GetAttribute("orderNumber") + "|" + t_SubElement.GetAttribute("submit_time"));
                    string outOrderNum = t_SubElement.GetAttribute("billNo");
                    string submitTime = t_SubElement.GetAttribute("submit_time");


                    SDKAmigoPayInfo t_PayInfo = new SDKAmigoPayInfo();
                    t_PayInfo.outOrderNum = outOrderNum;
                    t_PayInfo.submitTime = submitTime;
                    DoPay(t_PayInfo);
                }
                else
                {
                    Debug.Log("_onPortalCB() -- do pay failed");

                }
                // Only the first element named "state" is looked at. Later state elements are
                // ignored.
                break;
            }
        }
    }
    // 评介平台支付
    public bool DoPay(SDKAmigoPayInfo info) 
    {
        bool t_Crushed = false;
        object[] args = { APP_ID, info.outOrderNum, info.submitTime };
        InvokeJavaMethod(false, "doPay", args, ref t_Crushed);
        return !t_Crushed;
    }
}
