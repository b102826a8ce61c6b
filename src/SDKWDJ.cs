/*
 * Forwards payment, SDK start-up, login, logout and token refresh to a Java WDJ class by method
 * name through InvokeJavaMethod. Each of these returns true when the call raised no error, and
 * their results arrive separately as callback strings.
 */
using UnityEngine;

public class SDKWDJPayInfo : SDKPayInfo
{
    public long moneyInFen;
    public string orderDesc = string.Empty;
    public string outTradeNo = string.Empty;

    public SDKWDJPayInfo()
    {
    }
}

public class SDKWDJInitInfo : SDKInitInfo
{
    public SDKWDJInitInfo()
    {
    }
}

public class SDKWDJ : PlatformSDK
{

    public SDKWDJ()
    {
        mSDKClassName = "com.belravel.car.wdj.MainActivityWDJ";
        mSDKGetInstanceFuncName = "getInstance";
    }

    /// <summary>
    /// payInfo must be an SDKWDJPayInfo; any other type leaves the cast null, and the field reads
    /// then throw NullReferenceException.
    /// </summary>
    public override bool DoPay(SDKPayInfo payInfo)
    {

        SDKWDJPayInfo _payinfo = (payInfo as SDKWDJPayInfo);

        bool isError = false;
        // The order here is orderDesc, moneyInFen, outTradeNo, which differs from the field
        // declaration order and must match the Java pay method.
        object[] args = new object[] {_payinfo.orderDesc,
                                        _payinfo.moneyInFen,
                                        _payinfo.outTradeNo};

        InvokeJavaMethod(false, "pay", args, ref isError );
        return !isError;
    }

  

    public override bool InitSDK(SDKInitInfo initInfo)
    {
        SDKWDJInitInfo _initInfo = (initInfo as SDKWDJInitInfo);

        bool isError = false;
        InvokeJavaMethod(false, "initSDK", null, ref isError);

        return !isError;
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

    /// <summary>
    /// duration goes to Java requestToken as a boxed long; the receiver's onRequestToken stores any
    /// refreshed token.
    /// </summary>
    public bool RequestToken(long duration)
    {
        bool isError = false;
        object[] args = new object[] { duration };
        InvokeJavaMethod(false, "requestToken", args, ref isError);

        return !isError;
    }

    public bool OpenFloatIcon()
    {
        bool isError = false;
        return !isError;
    }

    public bool CloseFloatIcon()
    {
        bool isError = false;
        return !isError;
    }

}
