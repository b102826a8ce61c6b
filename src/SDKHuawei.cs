/*
 * Android-side wrapper that forwards init, login, logout, pay and listener registration to a Java
 * singleton through PlatformSDK.InvokeJavaMethod. It is itself a lazily created singleton whose
 * constructor sets the Java class and getter names before any call is made. Each method builds an
 * object array whose order is the argument order of the Java call and passes a local flag by ref.
 * The results come back as strings from the getters or later through the receiver named in
 * RegisterRevU3DMsgObjName.
 */
using UnityEngine;

/// <summary>
/// 
/// SDKHuawei 调用Java-SDKHuawei.GetInstance().方法
/// 
/// </summary>
public class SDKHuawei : PlatformSDK
{
    /// <summary>
    /// Sent to the Java side by init, login and pay.
    /// </summary>
    public const string APP_ID = "YOUR_HUAWEI_APP_ID"; //应用ID
    /// <summary>
    /// Sent by init and pay.
    /// </summary>
    public const string PAY_ID = "YOUR_HUAWEI_PAY_ID"; //商品编号	
    /// <summary>
    /// Sent only by init.
    /// </summary>
    public const string BUO_SECRET = "YOUR_HUAWEI_BUO_SECRET";
    /// <summary>
    /// The two RSA constants are sent only by pay, as its last two arguments.
    /// </summary>
    public const string PAY_RSA_PRIVATE = "YOUR_HUAWEI_PAY_RSA_PRIVATE_KEY";
    public const string PAY_RSA_PUBLIC = "YOUR_HUAWEI_PAY_RSA_PUBLIC_KEY";

    /// <summary>
    /// 私有构造方法，构建时赋值java类名
    /// </summary>
    private SDKHuawei()
    {
        // The class name and getter name are set here, before GetInstance returns, so every later
        // InvokeJavaMethod call already has them.
        mSDKClassName = "com.belravel.car.huawei.GameSDKHuawei";
        mSDKGetInstanceFuncName = "getInstance";
    }

    /// <summary>
    /// 实例
    /// </summary>
    private static SDKHuawei msInstance = null;

    /// <summary>
    /// 获取实例
    /// </summary>
    /// <returns></returns>
    public static SDKHuawei GetInstance()
    {
        // The first call creates the instance; every later call returns that same object.
        if (msInstance == null)
        {
            msInstance = new SDKHuawei();
        }
        return msInstance;
    }

    /// <summary>
    /// 获取accessToken
    /// </summary>
    /// <returns></returns>
    public string GetAccessToken()
    {
        bool bExceptionOccupation = false;
        // Returns whatever string InvokeJavaMethod yields; the ref flag is read by no one after
        // the call.
        return InvokeJavaMethod<string>(false, "getAccessToken", null, ref bExceptionOccupation);
    }

    /// <summary>
    /// 获取UserID
    /// </summary>
    /// <returns></returns>
    public string GetUserID()
    {
        bool bExceptionOccupation = false;
        return InvokeJavaMethod<string>(false, "getUserID", null, ref bExceptionOccupation);
    }

    /// <summary>
    /// 获取UserName
    /// </summary>
    /// <returns></returns>
    public string GetUserName()
    {
        bool bExceptionOccupation = false;
        return InvokeJavaMethod<string>(false, "getUserName", null, ref bExceptionOccupation);
    }

    /// <summary>
    /// 初始化SDK
    /// </summary>
    /// <returns></returns>
    public void Init()
    {
        bool bExceptionOccupation = false;
        // Arguments go in the order APP_ID, PAY_ID, BUO_SECRET, which is the order the Java init
        // receives them.
        object[] parameterArray = { SDKHuawei.APP_ID, SDKHuawei.PAY_ID, SDKHuawei.BUO_SECRET };
        InvokeJavaMethod(false, "init", parameterArray, ref bExceptionOccupation);
    }

    /// <summary>
    /// 登陆
    /// </summary>
    /// <returns></returns>
    public void Login()
    {
        bool bExceptionOccupation = false;
        // Only APP_ID is passed; the login result arrives later through the receiver's onLogin
        // callback.
        object[] parameterArray = { SDKHuawei.APP_ID };
        InvokeJavaMethod(false, "login", parameterArray, ref bExceptionOccupation);
    }

    /// <summary>
    /// 注销
    /// </summary>
    /// <returns></returns>
    public void Logout()
    {
        bool bExceptionOccupation = false;
        InvokeJavaMethod(false, "logout", null, ref bExceptionOccupation);
    }

    /// <summary>
    /// 付钱
    /// </summary>
    /// <param name="info">支付信息</param>
    /// <returns></returns>
    public override bool DoPay(SDKPayInfo info)
    {
        // The "as" cast gives null when info is not an SDKHuaweiPayInfo, and huaweiInfo is
        // dereferenced just below.
        SDKHuaweiPayInfo huaweiInfo = info as SDKHuaweiPayInfo;
        bool bExceptionOccupation = false;
   
        // The price is formatted and then ".00" is appended: a price of 6 becomes "6.00".
        string subject = string.Format("{0}.00", huaweiInfo.price);//消费金额（元）
        
        // Ten arguments in fixed order: amount string, the five order fields from the info object,
        // then PAY_ID, APP_ID and the two RSA keys.
        object[] parameterArray = {subject, 
                                   huaweiInfo.productName,
                                   huaweiInfo.productDesc,
                                   huaweiInfo.requestID,
                                   huaweiInfo.userName,
                                   huaweiInfo.extReserved,
                                   SDKHuawei.PAY_ID,
                                   SDKHuawei.APP_ID, 
                                   SDKHuawei.PAY_RSA_PRIVATE,
                                   SDKHuawei.PAY_RSA_PUBLIC
                                   };

        InvokeJavaMethod(false, "pay", parameterArray, ref bExceptionOccupation);
        // Returns the flag as InvokeJavaMethod left it, without negation.
        return bExceptionOccupation;
    }
	
    
    /// <summary>
    /// 注册c#的监听对象
    /// </summary>
    /// <param name="gameObjectName">c#游戏对象名字</param>
    /// <returns></returns>
    public bool RegisterRevU3DMsgObjName(string gameObjectName)
    {
        bool bExceptionOccupation = false;
        object[] parameterArray = { gameObjectName };
        // Passes the name of the GameObject that should receive Java's callbacks; call it before
        // the SDK calls that report back through that object.
        InvokeJavaMethod(false, "RegisterRevU3DMsgObjName", parameterArray, ref bExceptionOccupation);
        // Returns the negation of the flag InvokeJavaMethod left.
        return !bExceptionOccupation;
    }
}
