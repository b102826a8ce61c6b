/*
 * Android-side wrapper that forwards SDK init, login, quit and pay to a Java singleton through
 * PlatformSDK.InvokeJavaMethod. Its constructor fixes the Java class and getter names before any
 * call is made. Every method passes a local flag by ref and returns its negation; the actual
 * outcomes arrive later through SDKLenovoJavaMsgReceiver.
 */
using UnityEngine;

/// <summary>
/// 
/// SDKLenovoSDK 调用Java-SDKLenovo.GetInstance().方法
/// 
/// </summary>
public class SDKLenovo : PlatformSDK
{
    /// <summary>
    /// 构造方法，构建时赋值java类名
    /// </summary>
    public SDKLenovo()
    {
        // Set before any InvokeJavaMethod call made through this object.
        mSDKClassName = "com.belravel.car.lenovo.MainActivityLenovo";
		mSDKGetInstanceFuncName = "getInstance";
    }

    /// <summary>
    /// 付款
    /// </summary>
    /// <param name="payInfo">支付信息</param>
    /// <returns>是否成功调用</returns>
    public override bool DoPay(SDKPayInfo payInfo)
    {
        // The "as" cast gives null when payInfo is not an SDKLenovoPayInfo.
        SDKLenovoPayInfo lenovoInfo = payInfo as SDKLenovoPayInfo;
        bool bExceptionOccupation = false;

        // Arguments go in the order order number, ware id, price, private info, notify URL,
        // matching the Java Pay call.
        object[] parameterArray = { lenovoInfo.Exorderno, lenovoInfo.waresid, lenovoInfo.price, lenovoInfo.cpprivateinfo, lenovoInfo.notifyurl };
        InvokeJavaMethod(false, "Pay", parameterArray, ref bExceptionOccupation);
  
        return !bExceptionOccupation;
    }

	
	/// <summary>
    /// 初始化SDK
    /// </summary>
    /// <returns></returns>
	public override bool InitSDK(SDKInitInfo initInfo)
	{
		bool bExceptionOccupation = false;
        // initInfo is not forwarded; the Java init takes no arguments.
        InvokeJavaMethod(false, "initSDK", null, ref bExceptionOccupation);
		return !bExceptionOccupation;
	}
	
	/// <summary>
    /// 登陆
    /// </summary>
    /// <returns></returns>
	public override bool Login(SDKLoginParams loginParams)
	{
		bool bExceptionOccupation = false;
        InvokeJavaMethod(false, "Login", null, ref bExceptionOccupation);
		return !bExceptionOccupation;
	}

    /// <summary>
    /// 退出
    /// </summary>
    /// <param name="isLandScape">是否是横屏</param>
    /// <returns></returns>
    public bool Quit(bool isLandScape)
    {
        bool bExceptionOccupation = false;
        // isLandScape is not forwarded; the Java quitSDK takes no arguments.
        InvokeJavaMethod(false, "quitSDK", null, ref bExceptionOccupation);
        return !bExceptionOccupation;
    }

}
