/*
 * Wraps a Java-side Vivo SDK object as a lazily created singleton and runs a two-step purchase. A
 * portal order reply arrives as XML in _onPortalCB together with its request context. On a success
 * state, the reply's order number, access key and amount are combined with the product fields from
 * that context into an SDKVivoPayInfo, which _DoPay forwards to the Java doPay method. Every
 * failure path sends the pay-not-finished event through Facade. Other methods forward login,
 * account switching, role reporting and user getters by name.
 */
using UnityEngine;
using System.Xml;

public class SDKVivoInitInfo : SDKInitInfo
{

    public SDKVivoInitInfo()
    {
    }
}


//-------------支付
public class SDKVivoPayInfo : SDKPayInfo
{
    /// <summary>
    /// Sent to Java as a long; filled from the portal's orderAmount attribute after int parsing.
    /// </summary>
    public long price;
    public string orderNumber = string.Empty;
    public string accessKey = string.Empty;
    public string productName = string.Empty;
    public string productDes = string.Empty;
    /// <summary>
    /// _onPortalCB never sets this, so every payment carries this default.
    /// </summary>
    public string appid = "YOUR_VIVO_APP_ID";
    public string extInfo = string.Empty;

    public SDKVivoPayInfo()
    {
    }
}
//----门户下单接口
public class SDKVivoGetPortalPayInfo
{
    /// <summary>
    /// Request context that _onPortalCB expects as userData; only productName, productDes and
    /// extInfo are read back from it there.
    /// </summary>
    public string gameName = string.Empty;
    public string userId = string.Empty;
    public string roleId = string.Empty;
    public string amt = string.Empty;
    public string extInfo = string.Empty;
    public string productId = string.Empty;
    public string billNo = string.Empty;
    public string productName = string.Empty;
    public string productDes = string.Empty;

    public SDKVivoGetPortalPayInfo()
    {
    }
}


public class SDKVivo : PlatformSDK
{

    /// <summary>
    /// Private, so instances come only from GetInstance, which creates one on first use and reuses
    /// it.
    /// </summary>
    private SDKVivo()
    {
        mSDKClassName = "com.belravel.car.vivo.GameSDKVivo";
        mSDKGetInstanceFuncName = "getInstance";
    }

    private static SDKVivo msInstance = null;
    public static SDKVivo GetInstance() 
    {
        if (msInstance == null) 
        {
            msInstance = new SDKVivo();
        }
        return msInstance;
    }

    public string GetName() 
    {
        bool isError = false;
        string result = InvokeJavaMethod<string>(false, "getName", null, ref isError);
        return result;
    }

    public string GetOpenId()
    {
        bool isError = false;
        string result = InvokeJavaMethod<string>(false, "getOpenId", null, ref isError);
        return result;
    }

    public string GetAuthToken()
    {
        bool isError = false;
        string result = InvokeJavaMethod<string>(false, "getAuthToken", null, ref isError);
        return result;
    }

    public bool Init()
    {
        return true;
    }

    /// <summary>
    /// Forwards the given GameObject name to the Java RegisterRevU3DMsgObjName method; returns true
    /// when the call raised no error.
    /// </summary>
    public bool RegisterRevU3DMsgObjName(string gameObjectName)
    {
        bool isError = false;
        object[] args = new object[] { gameObjectName };
        InvokeJavaMethod(false, "RegisterRevU3DMsgObjName", args, ref isError);
        return !isError;
    }

    //登陆接口
    public bool Login()//登陆接口
    {
        bool isError = false;
        InvokeJavaMethod(false, "login", null, ref isError);

        return isError;
    }

    //切换账号
    public bool SwitchAccount()
    {
        bool isError = false;
        Debug.Log("SwitchAcount");
        InvokeJavaMethod(false, "switchAccount", null, ref isError);
        return isError;
    }

    // 带参数的门户支付下单接口从服务器获取 回调方法
    public void _onPortalCB(string url, string error, string reply, object userData)
    {
        Debug.Log("_onPortalCB() -- " + reply);
        //           00:here is get the orderNumber and access key included in any complex Xml String.
        //           00:if success, we will to pay.


        SDKVivoGetPortalPayInfo _inputInfo = userData as SDKVivoGetPortalPayInfo;
        // A null XmlResolver keeps LoadXml from resolving external entities or DTDs referenced in
        // the reply.
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        // A non-empty error or an empty reply ends the flow before any parsing, with the
        // not-finished event.
        if (!string.IsNullOrEmpty(error) || string.IsNullOrEmpty(reply))
        {
            Debug.Log("_onPortalCB() -- request failed: " + error);
            Facade.Singleton().SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
            return;
        }
        // LoadXml throws XmlException on malformed text, and nothing in this method catches it.
        xmlDoc.LoadXml(reply);
        // A bare name here matches only a root element named belravel.
        XmlNode belravelNode = xmlDoc.SelectSingleNode("belravel");
        if (belravelNode == null)
        {
            Debug.Log("_onPortalCB() -- do pay failed");
            Facade.Singleton().SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
            return;
        }

        string state = string.Empty;
        // Thanks to the break, only the first child named state counts; a reply with no state
        // child sends no event at all.
        foreach (XmlNode child in belravelNode.ChildNodes)
        {
            if ("state" == child.Name)
            {
                XmlElement element = child as XmlElement;
                state = element.GetAttribute("value");
                // int.Parse throws on a missing or non-numeric value attribute. For example,
                // value="0" leads to payment and value="3" to the not-finished event.
                int stateValue = int.Parse(state);//0 : success
                if (0 == stateValue)
                {
                    Debug.Log("_onPortalCB() -- do pay success");
                    string desc = element.GetAttribute("desc");
                    string accessKey = element.GetAttribute("accessKey");
                    string orderNumber = element.GetAttribute("orderNumber");
                    // state is reused to hold orderAmount, which must parse as an int before it
                    // widens into the long price field.
                    state = element.GetAttribute("orderAmount");
                    int price = int.Parse(state);
                    string billNo = element.GetAttribute("billNo");

                    SDKVivoPayInfo _sdkPayInfo = new SDKVivoPayInfo();
                    _sdkPayInfo.orderNumber = orderNumber;
                    _sdkPayInfo.accessKey = accessKey;
                    _sdkPayInfo.productName = _inputInfo.productName;
                    _sdkPayInfo.productDes = _inputInfo.productDes;
                    _sdkPayInfo.price = price;
                    _sdkPayInfo.extInfo = _inputInfo.extInfo;

                    // The bool returned by _DoPay is ignored here.
                    _DoPay(_sdkPayInfo);
                }
                else
                {
                    Debug.Log("_onPortalCB() -- do pay failed");
                    Facade.Singleton().SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
                }

                break;
            }
        }

    }

    //游戏角色接口上报
    public bool ReportRole(string RoleID, string RoleLevel, string ServerID, string RoleName)
    {
        bool isError = false;
        // The order must match the Java ReportRole parameters: RoleID, RoleLevel, ServerID,
        // RoleName.
        object[] args = new object[] { RoleID,RoleLevel,ServerID,RoleName };
        InvokeJavaMethod(false, "ReportRole", args, ref isError);
        return !isError;
    } 
    


    //支付接口
    private bool _DoPay(SDKVivoPayInfo info)
    {
        bool isError = false;
        // Seven arguments in the order the Java doPay expects; price is passed as a boxed long.
        object[] args = new object[] { info.orderNumber,
                                       info.accessKey,
                                       info.productName,
                                       info.productDes,
                                       info.price,
                                       info.appid,
                                       info.extInfo };
        InvokeJavaMethod(false, "doPay", args, ref isError);
        return !isError;
    }

}
