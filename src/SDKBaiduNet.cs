/*
 * SDKBaiduNetPayInfo describes one order for SDKBaiduNet. SDKBaiduNet forwards login, logout, pay,
 * pause, float-view and user queries to Java through InvokeJavaMethod. Unlike the DoPay methods of
 * the other wrappers, its DoPay, like PauseGame and IsLogined, returns the bool the Java method
 * returns rather than the negated crushed flag. InitSDK returns true without any Java call.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SDKBaiduNetPayInfo : SDKPayInfo
{
    public string cooperatorOrderSerial;    //商户订单号
    public string productName;              //商品名
    /// <summary>
    /// Following the unit in the comment, a 6-yuan order is 600 here.
    /// </summary>
    public long totalPriceCent;             //商品总额。总额=充值金额*充值比例，必须大于等于1角（10分）,单位为“分”
    public int ratio;                       //返回给用户的游戏币与充值的人民币金额的比例
    public string extInfo;                  //商户扩展信息，在异步通知时返回
    public string debugCallbackUrl;         //调试时的异步通知地址，在连接异步通知时填写。网络通告时不需要填写,测试环境可以带上

}

public class SDKBaiduNet : PlatformSDK
{
    public SDKBaiduNet()
    {
        mSDKClassName = "com.belravel.car.net.baidu.MainActivityBaiduNet";
        mSDKGetInstanceFuncName = "getInstance";
    }

	public override bool DoPay (SDKPayInfo payInfo)
	{
        SDKBaiduNetPayInfo info = payInfo as SDKBaiduNetPayInfo;

        // The six values are sent in the order listed. totalPriceCent is boxed as a long and ratio
        // as an int.
        object[] args = { info.cooperatorOrderSerial, info.productName, info.totalPriceCent, info.ratio, info.extInfo, info.debugCallbackUrl };

        bool t_Crushed = false;
        return InvokeJavaMethod<bool>(false, "pay", args, ref t_Crushed);
	}
    
    public bool PauseGame()
    {
        bool t_Crushed = false;
        return InvokeJavaMethod<bool>(false, "pauseGame", null, ref t_Crushed);
    }

	public override bool InitSDK (SDKInitInfo initInfo)
	{
		return true;
	}

	public override bool Login (SDKLoginParams loginParams)
	{
        bool crushed = false;
        InvokeJavaMethod(false, "login", null, ref crushed);
        return !crushed;
	}

	public override bool Logout (SDKLogoutParams logoutParams)
	{
        bool crushed = false;
        InvokeJavaMethod(false, "logout", null, ref crushed);
        return !crushed;
	}

    public bool ShowFloatView()
    {
        bool crushed = false;
        InvokeJavaMethod(false, "showFloatView", null, ref crushed);
        return !crushed;
    }

    public bool CloseFloatView()
    {
        bool crushed = false;
        InvokeJavaMethod(false, "closeFloatView", null, ref crushed);
        return !crushed;
    }

    public string GetUserID()
    {
        bool crushed = false;
        // The user ID and token are read from the Java getters getLoginUid and
        // getLoginAccessToken; the crushed flag is not checked.
        return InvokeJavaMethod<string>(false, "getLoginUid", null, ref crushed);
    }

    public string GetToken()
    {
        bool crushed = false;
        return InvokeJavaMethod<string>(false, "getLoginAccessToken", null, ref crushed);
    }

    public bool IsLogined()
    {
        bool crushed = false;
        return InvokeJavaMethod<bool>(false, "isLogined", null, ref crushed);
    }

}
