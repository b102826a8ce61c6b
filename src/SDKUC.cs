/*
 * Binds PlatformSDK to a UC-specific Java class and supplies the UC versions of init, login,
 * logout, pay and session lookup, plus float-button, user-center and role-data calls. Each
 * override casts the generic parameter object to its UC subclass and flattens its fields into a
 * positional argument array, so the order in each array must match the Java method's parameter
 * list. Most methods return whether the call reached Java without throwing; GetSessionID returns
 * the Java string, or null on failure.
 */
using UnityEngine;

/// <summary>
/// amount is sent to Java as a float and serverId as an int, without conversion.
/// </summary>
public class SDKUCPayInfo : SDKPayInfo
{
	public bool allowContinuousPay = true;
	public float amount;
	public int serverId;
	public string roleId = "0";
	public string roleName = string.Empty;
	public string grade = string.Empty;
	public string customInfo = string.Empty;
	public string notifyUrl = string.Empty;
}

public class SDKUCLoginParams : SDKLoginParams
{
	public bool enableGameAccount;
	public string gameAccountTitle = string.Empty;
}

public class SDKUCInitInfo : SDKInitInfo
{
	public bool debugMode;
	public int logLevel = 2;
	public int gameId = 0;
	public int cpId = 0;
	public int serverId;
	public string serverName = string.Empty;
	public bool enablePayHistory = true;
	public bool enableLogout = true;
}

public class SDKUC : PlatformSDK
{
	private bool mIsLandscape;

	private bool mIsBGTransparent;

	public SDKUC()
	{
		mSDKClassName = "com.belravel.car.uc.MainActivityUC";
		mSDKGetInstanceFuncName = "getInstance";
	}

	public bool SetOrientation(int orientation)
	{
		bool exceptionCaused = false;
		object[] param = { orientation };
		this.InvokeJavaMethod(false, "setOrientation", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	public bool CreateFloatButton()
	{
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "createFloatButton", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	public bool ShowFloatButton(float x, float y, bool visible)
	{
		bool exceptionCaused = false;
		// Position and visibility go to Java unchanged; the C# side does no bounds check on x or
		// y.
		object[] param = { x, y, visible };
		this.InvokeJavaMethod(false, "showFloatButton", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	public bool DestroyFloatButton()
	{
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "destroyFloatButton", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	public override bool DoPay(SDKPayInfo payInfo)
	{
		// The cast yields null for any other SDKPayInfo type, and the field reads on the next line
		// then throw.
		SDKUCPayInfo ucpi = payInfo as SDKUCPayInfo;
		bool exceptionCaused = false;
		// Eight positional arguments; reordering them here changes which Java parameter receives
		// each value.
		object[] param = { ucpi.allowContinuousPay, ucpi.amount, ucpi.serverId, ucpi.roleId, ucpi.roleName, ucpi.grade, ucpi.customInfo, ucpi.notifyUrl };
		this.InvokeJavaMethod(false, "pay", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	public override bool InitSDK(SDKInitInfo initInfo)
	{
		SDKUCInitInfo ucInitInfo = initInfo as SDKUCInitInfo;
		bool exceptionCaused = false;
		// cpId is sent before gameId, the reverse of their declaration order in SDKUCInitInfo, so
		// this array, not the class, fixes the Java parameter order.
		object[] param = { ucInitInfo.debugMode, ucInitInfo.logLevel, ucInitInfo.cpId, ucInitInfo.gameId, ucInitInfo.serverId, ucInitInfo.serverName, ucInitInfo.enablePayHistory, ucInitInfo.enableLogout };
		this.InvokeJavaMethod(false, "initSDK", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	public bool Quit()
	{
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "exitSDK", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	public bool UPointCharge()
	{
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "uPointCharge", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	public bool EnterUserCenter()
	{
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "enterUserCenter", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	public bool CheckIsCurrentUserVIP()
	{
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "isUCVip", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	public override bool Login(SDKLoginParams loginParams)
	{
		SDKUCLoginParams ucLoginParams = loginParams as SDKUCLoginParams;
		bool exceptionCaused = false;
		object[] param = { ucLoginParams.enableGameAccount, ucLoginParams.gameAccountTitle };
		this.InvokeJavaMethod(false, "login", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	/// <summary>
	/// logoutParams is ignored; the Java logout method is called with no arguments.
	/// </summary>
	public override bool Logout(SDKLogoutParams logoutParams)
	{
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "logout", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	public override string GetSessionID()
	{
		bool exceptionCaused = false;
		return this.InvokeJavaMethod<string>(false, "getSid", null, ref exceptionCaused);
	}

	/// <summary>
	/// All five role and zone values are passed as strings in this order.
	/// </summary>
	public bool SubmitExtendData(string roleId, string roleName, string roleLevel, string zoneId, string zoneName)
	{
		bool exceptionCaused = false;
		object[] param = { roleId, roleName, roleLevel, zoneId, zoneName };
		this.InvokeJavaMethod(false, "submitExtendData", param, ref exceptionCaused);
		return !exceptionCaused;
	}
}
