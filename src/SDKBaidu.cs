/*
 * SDKBaiduPayInfo holds four string fields that are sent in order to the Java pay method. SDKBaidu
 * wraps that call along with pauseGame and a quit call. InitSDK, Login and Logout return true
 * without calling Java, and GetUserID and GetToken return null.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SDKBaiduPayInfo : SDKPayInfo
{
    public string propsId;      //计费点代码
    public string price;        //充值价格，若举证率为100则支付价格一致；若比例为80则实际充值价格为订单金额的80%
    public string title;        // 轻易商品名称
    public string userData;     // 游戏内部的订单号，会在充值完成后透传到回调接口
}

public class SDKBaidu : PlatformSDK
{
    public SDKBaidu()
    {
        mSDKClassName = "com.belravel.car.baidu.MainActivityBaidu";
        mSDKGetInstanceFuncName = "getInstance";
    }


    public override bool DoPay(SDKPayInfo payInfo)
    {
        SDKBaiduPayInfo info = payInfo as SDKBaiduPayInfo;
        // Sends propsId, price, title and userData in that order; price is passed as a string, not
        // a number.
        object[] args = { info.propsId, info.price,  info.title, info.userData };

        bool crushed = false;
         
        InvokeJavaMethod(false, "pay", args, ref crushed);

        return !crushed;
    }

    public bool PauseGame()
    {
        bool t_Crushed = false;
        // Returns the bool that the Java pauseGame method yields; the crushed flag is not
        // inspected.
        return InvokeJavaMethod<bool>(false, "pauseGame", null, ref t_Crushed);
    }

	public override bool InitSDK (SDKInitInfo initInfo)
	{
		return true;
	}
	public override bool Login (SDKLoginParams loginParams)
	{
		return true;
	}

	public override bool Logout (SDKLogoutParams logoutParams)
	{
		return true;
	}

    public string GetUserID()
    {
        return null;
    }

    public string GetToken()
    {
        return null;
    }

    public bool Quit()
    {
        bool crushed = false;
        // Quit invokes the Java method named "Relax" and returns false only if the crushed flag
        // was set.
        InvokeJavaMethod(false, "Relax", null, ref crushed);
        return !crushed;
    }
}
