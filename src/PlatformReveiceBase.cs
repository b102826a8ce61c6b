/*
 * Base class for the per-platform receivers that turn one-string callbacks from the native SDK
 * into game state and events. It holds the logged-in flag that each subclass's login callback
 * writes, a helper that raises the show-login system event, and an overridable logout hook that
 * subclasses replace with their own screen switch. The shared pay callback parses a "prefix|code"
 * string into mOnWXPayStatus.
 */
using System;
using UnityEngine;

/// <summary>
/// 
/// PlatformReveiceBase 接收回调Controller
/// 
/// </summary>
public class PlatformReveiceBase : Controller
{
    /// <summary>
    /// Shared login state, written directly by subclass callbacks; the isLogined setter writes it
    /// with no check and raises no event.
    /// </summary>
    protected bool mLogined = false;

    public bool isLogined
    {
        get { return mLogined; }
        set { mLogined = value; }
    }

    protected void ShowRequestLogin()
    {
        SendEvent(GameEvent.SysEvent.EVENT_SYS_SHOW_REQ_LOGIN);//如果退出游戏需要游戏客户端从登陆开始再来一次，需要调用这个
    }

    /// <summary>
    /// 业务退出
    /// </summary>
    protected virtual void RequsetLogout()
    {
        //避免不同平台有不同重写
    }

    #region 下面是各个平台共同用到的回调
    /// <summary>
    /// 微信支付状态
    /// </summary>
    public enum OnWeixinPayStatus : int
    {
        PAY_UNKNOWN_STATUS = -100, //未知

        PAY_OK = 0,

        PAY_ERR_COMM = -1, //普通错误类型
        PAY_USER_CANCEL = -2, //用户点击取消并返回
        PAY_SENT_FAILED = -3, //发送失败
        PAY_AUTH_DENIED = -4, //授权失败
        PAY_ERR_UNSUPPORT = -5, //微信不支持

    };

	/// <summary>
	/// Stays PAY_UNKNOWN_STATUS until a well-formed pay callback overwrites it.
	/// </summary>
	protected OnWeixinPayStatus mOnWXPayStatus =OnWeixinPayStatus.PAY_UNKNOWN_STATUS;

    /// <summary>
    /// 微信支付回调
    /// </summary>
    /// <param name="str">'weixin_pay|'+int值对应OnWeixinPayStatus枚举</param>
	protected virtual void onWeixinPay(string str)
	{	
	    // For "weixin_pay|-2" the split gives ["weixin_pay", "-2"], so the status becomes
	    // PAY_USER_CANCEL; any parts after the second are ignored.
	    string[] ss = str.Split('|');
		// A string with no '|' or with any other first part returns early and leaves the previous
		// status unchanged.
		if (ss.Length <2 || !ss[0].Equals("weixin_pay")) {
			return;	
		}
		// Convert.ToInt32 throws FormatException on a non-numeric code, and an integer outside the
		// enum is still stored as that raw value.
		mOnWXPayStatus = (OnWeixinPayStatus)Convert.ToInt32(ss[1]);	
	}

	
    /// <summary>
    /// 小米提交支付信息到微信平台失败回调
    /// </summary>
    /// <param name="str"></param>
    protected virtual void onSendPayReqToWeixinFailed(string str)
    {
    }
	
	/// <summary>
    /// 小米第三方登陆初始化回调
    /// </summary>
    /// <param name="str">sucess,failed</param>
    protected virtual void onRecNowInit(string str)
    {
        if (str.Equals("sucess"))
        {

        }
        else if (str.Equals("failed"))
        {

        }
    }
	#endregion

}
