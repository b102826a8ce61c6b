/*
 * SDKAnzhiPayInfo carries price, item name and callback text, each with a default. SDKAnzhi
 * forwards init, login, logout, pay, float-icon, quit and session queries to Java through
 * InvokeJavaMethod. Its bool methods return true unless the crushed flag was set, and its string
 * getters return the Java result directly.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SDKAnzhiPayInfo : SDKPayInfo
{
    /// <summary>
    /// With these defaults, a pay info whose fields are never set still sends price 1.0 with an
    /// empty name and empty callback text.
    /// </summary>
    public float price = 1.0f;
    public string name = string.Empty;
    public string callbackInfo = string.Empty;
}

public class SDKAnzhi : PlatformSDK
{
    public SDKAnzhi()
    {
        mSDKClassName = "com.belravel.car.anzhi.MainActivityAnzhi";
        mSDKGetInstanceFuncName = "getInstance";
    }

    public override bool InitSDK(SDKInitInfo initInfo)
    {
        bool crushed = false;
        InvokeJavaMethod(false, "initSDK", null, ref crushed);
        return !crushed;
    }

    public string GetSessionID()
    {
        bool crushed = false;
        return InvokeJavaMethod<string>(false, "getSessionID", null, ref crushed);
    }

    public string GetAnzhiUserID()
    {
        bool crushed = false;
        return InvokeJavaMethod<string>(false, "getAnzhiUserID", null, ref crushed);
    }

    public bool DisplayFloatIcon()
    {
        bool crushed = false;
        InvokeJavaMethod(false, "DisplayFloatIcon", null, ref crushed);
        return !crushed;
    }

    public bool CloseFloatIcon()
    {
        bool crushed = false;
        InvokeJavaMethod<string>(false, "CloseFloatIcon", null, ref crushed);
        return !crushed;
    }

    public bool Quit()
    {
        bool crushed = false;
        InvokeJavaMethod(false, "Quit", null, ref crushed);
        return !crushed;
    }


    /// <summary>
    /// A pay info of any other subtype fails the cast. The method then logs an error and returns
    /// false before any Java call.
    /// </summary>
    public override bool DoPay(SDKPayInfo payInfo)
    {
        SDKAnzhiPayInfo info = payInfo as SDKAnzhiPayInfo;
        if (info == null)
        {
            UnityEngine.Debug.LogError("can not convert SDKPayInfo type to SDKAnzhiPayInfo");
            return false;
        }

        // Sends price as a boxed float, followed by name and callbackInfo, in that order.
        object[] args = { info.price, info.name, info.callbackInfo };
        bool crushed = false;
        InvokeJavaMethod(false, "pay", args, ref crushed);
        return !crushed;
    }
    public override bool Login(SDKLoginParams loginParams)
    {
        bool crushed = false;
       
        InvokeJavaMethod(false, "login", null, ref crushed);
        return !crushed;
    }
    public override bool Logout(SDKLogoutParams logoutParams)
    {
        bool crushed = false;
        InvokeJavaMethod(false, "logout", null, ref crushed);
        return !crushed;
    }
}
