/*
 * Turns string payment results into game events through SendEvent; the init, login, logout, quit
 * and logout-request handlers have empty bodies, and isSDKInited exposes a flag that starts false.
 */
using System;
using UnityEngine;

public class SDKTelecomJavaMsgReceiver : PlatformReveiceBase
{
	#region 成员变量

	private bool mSDKInited = false;

	#endregion

	#region 属性

	public bool isSDKInited
	{
		get
		{
			return mSDKInited;
		}
	}

	#endregion

	#region 成员方法

    private void onSDKInitialized(string str)
	{
	}

	private void onLogin(string str)
	{
	}

	private void onLogout(string str)
	{
	}

	protected override void RequsetLogout()
	{
    }

	private void onQuitSDK(string str)
	{
	}

    private void onPay(string str)
    {
        // Only exact matches count: failed and cancel both raise the same not-finished event, any
        // other string raises nothing, and a null string throws.
        if (str.Equals("success"))
        {
            SendEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, null);
        }
        else if (str.Equals("failed"))
        {
            SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
        }
        else if (str.Equals("cancel"))
        {
            SendEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, null);
        }
    }

	#endregion
}
