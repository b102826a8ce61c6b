/*
 * Bridges game code to a Java-side object through the PlatformSDK base. The constructor records a
 * Java class name and an instance-getter name, and each method forwards one named Java method,
 * with an optional argument array, to InvokeJavaMethod. Action methods return the negation of the
 * isError flag that InvokeJavaMethod sets by reference. Query methods return the generic
 * overload's value directly. InitSDK makes no Java call.
 */
using UnityEngine;

/// <summary>
/// Payment data for DoPayOnline; its three strings are sent to the Java payOnline method as number,
/// monthType, orderid.
/// </summary>
public class SDKUnicomPayInfo : SDKPayInfo	
{
    public string number;
    public string monthType;
    public string orderid;

    public SDKUnicomPayInfo()
    {

    }
}

public class SDKUnicom : PlatformSDK
{

    public SDKUnicom()
    {
        // These are the Java class name and instance-getter name, kept in fields inherited from
        // PlatformSDK.
        mSDKClassName = "com.belravel.car.unicom.MainActivityUnicom";
        mSDKGetInstanceFuncName = "getInstance";
    }

    public bool DoPayOnline(SDKPayInfo payInfo)
    {

        // The as-cast yields null for another SDKPayInfo subtype or a null argument, and the field
        // reads below then throw NullReferenceException instead of returning false.
        SDKUnicomPayInfo _payinfo = (payInfo as SDKUnicomPayInfo);

        bool isError = false;
        // Arguments are passed by position, so this is the order the Java payOnline method
        // receives.
        object[] args = new object[] { _payinfo.number,
                                       _payinfo.monthType,
                                       _payinfo.orderid };
        InvokeJavaMethod(false, "payOnline", args, ref isError);

        // isError starts false, so true is returned unless InvokeJavaMethod sets the flag.
        return !isError;
    }

   

    public override bool InitSDK(SDKInitInfo initInfo)
    {
        // Reports success without calling into Java; initInfo is ignored.
        return true;
    }

    public override bool Login(SDKLoginParams loginParams)
    {
        bool isError = false;
        InvokeJavaMethod(false, "login", null, ref isError);
        return !isError;
    }

    public override bool Logout(SDKLogoutParams logoutParams)
    {
        bool isError = false;
        InvokeJavaMethod(false, "logout", null, ref isError);
        return !isError;
    }

    public bool SwitchAccount()
    {
        bool isError = false;
        InvokeJavaMethod(false, "switchAccount", null, ref isError);
        return !isError;
    }

    public bool QueryUserBiz(string bizCode)
    {
        bool isError = false;
        object[] args = new object[] { bizCode };
        InvokeJavaMethod(false, "queryUserBiz", args, ref isError);
        return !isError;
    }

    public override bool IsLogined()
    {
        bool isError = false;
        // isError is not read here, so the caller gets whatever the generic overload returns, with
        // no separate failure signal; the getters below follow the same pattern.
        bool result = InvokeJavaMethod<bool>(false, "isLogined", null, ref isError);
        return result;
    }

    public string GetMacAddress()
    {
        bool isError = false;
        // This is the only call in this class that passes true as the first InvokeJavaMethod
        // argument.
        string result = InvokeJavaMethod<string>(true, "getLocalMacAddressFromIp", null, ref isError);
        return result;
    }

    public bool OpenFloatIcon()
    {
        bool isError = false;
        InvokeJavaMethod(false, "openFloatIcon", null, ref isError);
        return !isError;
    }

    public bool CloseFloatIcon()
    {
        bool isError = false;
        InvokeJavaMethod(false, "closeFloatIcon", null, ref isError);
        return !isError;
    }

    public bool EnterUserCenter()
    {
        bool isError = false;
        InvokeJavaMethod(false, "enterUserCenter", null, ref isError);
        return !isError;
    }

    public string GetCurrenUserType()
    {
		bool isError = false;
		string result = InvokeJavaMethod<string>(false, "getCurrenUserType", null, ref isError);
		return result;
    }

    public string GetCurrenUserId()
    {
		bool isError = false;
		string result = InvokeJavaMethod<string>(false, "getCurrenUserId", null, ref isError);
		return result;
    }

    public string GetAccount() 
    {
		bool isError = false;
        string result = InvokeJavaMethod<string>(false, "getAccount", null, ref isError);
        return result;
    }

    public string GetNickname() 
    {
		bool isError = false;
		string result = InvokeJavaMethod<string>(false, "getNickname", null, ref isError);
		return result;
    }

    public int GetLevel() 
    {
		bool isError = false;
		// The generic overload is used with int here, as it is for the point and score getters.
		int result = InvokeJavaMethod <int>(false, "getLevel", null, ref isError);
		return result;
    }

    public string GetAccessToken() 
    {
		bool isError = false;
		string result = InvokeJavaMethod<string>(false, "getAccessToken", null, ref isError);
		return result;
    }

    public string GetPortraitUrl() 
    {
		bool isError = false;
		string result = InvokeJavaMethod<string>(false, "getPortraitUrl", null, ref isError);
		return result;
    }

    public int GetPoint() 
    {
		bool isError = false;
		int result = InvokeJavaMethod<int>(false, "getPoint", null, ref isError);
		return result;
    }

    public string GetImsi() 
    {
		bool isError = false;
		string result = InvokeJavaMethod<string>(false, "getImsi", null, ref isError);
		return result;
    }

    public string GetGender() 
    {
		bool isError = false;
		string result = InvokeJavaMethod<string>(false, "getGender", null, ref isError);
		return result;
    }

    public int GetScore() 
    {
		bool isError = false;
		int result = InvokeJavaMethod<int>(false, "getScore", null, ref isError);
		return result;
    }

    public string GetUserName() 
    {
		bool isError = false;
		string result = InvokeJavaMethod<string>(false, "getUserName", null, ref isError);
		return result;
    }

  
}
