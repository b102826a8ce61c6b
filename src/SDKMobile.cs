/*
 * Wraps a Java bridge for mobile payment and platform calls. Each method packs its arguments and
 * has the PlatformSDK base call a named Java method through InvokeJavaMethod, and it reads failure
 * from the exception flag that call sets.
 */
using UnityEngine;

public class SDKMobile :PlatformSDK
{
    /// <summary>
    /// 构造方法，构建时赋值java类名
    /// </summary>
    public SDKMobile()
    {
        // The base class uses these two names to find the Java class and the method that returns
        // its instance, so they must match the Java side exactly.
        mSDKClassName = "com.belravel.car.mobile.MainActivityMobile";
		mSDKGetInstanceFuncName = "getInstance";        
    }

    /// <summary>
    /// 支付接口，调用yaowan SDK
    /// </summary>
    /// <param name="payInfo">支付信息</param>
    /// <returns></returns>
    public override bool DoPay(SDKPayInfo payInfo)
    {
        // payInfo must be an SDKMobilePayInfo, because any other type leaves this null and the
        // first field read throws.
        SDKMobilePayInfo mobilePayInfo = payInfo as SDKMobilePayInfo;
        
        bool bExceptionOccupation = false;
        object[] parameterArray = null;
        if (mobilePayInfo.isPayForRightProp)
        {
            // The array order is the Java method's argument order: billing index then cpParam
            // here, and the other method takes isRepeated in front of them.
            parameterArray = new object[] { 
                                              mobilePayInfo.billingIndex, 
                                              mobilePayInfo.cpParam, 
                                          };
            InvokeJavaMethod(false, "payForRightProps", parameterArray, ref bExceptionOccupation);
            // True means only that no exception was flagged, not that the payment finished.
            return !bExceptionOccupation;
        }

        parameterArray = new object[] { 
                                          mobilePayInfo.isRepeated, 
                                          mobilePayInfo.billingIndex, 
                                          mobilePayInfo.cpParam, 
                                      };
        InvokeJavaMethod(false, "payForNotRightProps", parameterArray, ref bExceptionOccupation);
        return !bExceptionOccupation;   
    }

    /// <summary>
    /// 退出游戏，调用的实际是yaowan界面
    /// </summary>
    /// <returns></returns>
    public bool ExitGame()
    {
        bool bExceptionOccupation = false;
        InvokeJavaMethod(false, "exitGame", null, ref bExceptionOccupation);
        return !bExceptionOccupation;     
    }


    /// <summary>
    /// 获取登陆设备自己的userid
    /// </summary>
    /// <returns></returns>
    public string GetUserID()
    {
        bool bExceptionOccupation = false;
        // The exception flag is dropped here, so callers get whatever InvokeJavaMethod returns on
        // failure and cannot tell it apart from a real result.
        return InvokeJavaMethod<string>(false, "GetUserID", null, ref bExceptionOccupation);
    }
    
    
    /// <summary>
    /// 显示更多游戏界面
    /// </summary>
    /// <returns></returns>
    public bool ViewMoreGames()
    {
        bool bExceptionOccupation = false;
        InvokeJavaMethod(false, "viewMoreGames", null, ref bExceptionOccupation);
        return !bExceptionOccupation;     
    }


    /// <summary>
    /// 是否播放背景音乐的开关值
    /// </summary>
    /// <returns></returns>
    public bool IsMusicEnabled()
    {
        bool bExceptionOccupation = false;
        return InvokeJavaMethod<bool>(false, "isMusicEnabled", null, ref bExceptionOccupation);
    }
     
}
