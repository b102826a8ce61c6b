/*
 * Telecom subclass of PlatformSDK: its constructor points the Java bridge at its own Java class,
 * and its methods forward payment, more-games and exit requests through InvokeJavaMethod.
 */
using UnityEngine;

public class SDKTelecomPayInfo : SDKPayInfo
{
    /// <summary>
    /// Both payment values travel to Java as strings, in the order price then serial number.
    /// </summary>
    public string payPrice;         //道具价格
    public string paySerialNo;     //订单号
}
public class SDKTelecom : PlatformSDK
{
    public SDKTelecom()
    {
        mSDKClassName = "com.belravel.car.telecom.MainActivityTelecom";
        mSDKGetInstanceFuncName = "getInstance";
    }

    public override bool DoPay(SDKPayInfo payInfo)
    {
        // payInfo must be an SDKTelecomPayInfo; any other type casts to null, and reading its
        // fields then throws before Java is called.
        SDKTelecomPayInfo telecomPayInfo = payInfo as SDKTelecomPayInfo;
        bool exceptionCaused = false;
        object[] param = { telecomPayInfo.payPrice, telecomPayInfo.paySerialNo };
        this.InvokeJavaMethod(false, "onPay", param, ref exceptionCaused);
        return !exceptionCaused;
    }

    public bool ViewMoreGames()
    {
        bool exceptionCaused = false;
        this.InvokeJavaMethod(false, "viewMoreGames", null, ref exceptionCaused);
        return !exceptionCaused;
    }

    public bool ExitGame()
    {
        bool exceptionCaused = false;
        this.InvokeJavaMethod(false, "exitGame", null, ref exceptionCaused);
        return !exceptionCaused;
    }
}
