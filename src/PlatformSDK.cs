/*
 * Wraps calls from Unity C# into a Java object on Android. Each bridge method packs its arguments
 * into an object array and hands a Java method name to InvokeJavaMethod. InvokeJavaMethod loads
 * the class named by mSDKClassName, fetches the target object through the static method named by
 * mSDKGetInstanceFuncName, and calls the named method on that object. Failures come back through
 * the ref flag exceptionCaused, which most wrappers turn into a bool result, while typed queries
 * return default(T). Subclasses set the two name fields in their constructors and override the
 * virtual hooks, whose base versions return false or null without calling Java.
 */
using System;
using UnityEngine;


public class PlatformSDK
{
	/// <summary>
	/// Carrier codes returned by GetTeleCarrierType; the Java side's int is cast straight to this
	/// enum, so these numeric values must match what it returns.
	/// </summary>
	public enum TeleCarrierType
	{
		UNKNOWN_CARRIER = 0,
		CHINA_MOBILE = 1,
		CHINA_UNICOM = 2,
		CHINA_TELECOM = 3,
	};
	public static string sUnityPlayerName = "com.unity3d.player.UnityPlayer";
	public static string sActivityName = "currentActivity";

	/// <summary>
	/// Built once during static initialization; it relies on sActivityName being declared above it,
	/// because static field initializers run in textual order, and later changes to sActivityName
	/// do not update this text.
	/// </summary>
	public static string sCantGetActivityMsg = "Can not get activity named " + PlatformSDK.sActivityName;
	public static string sCantGetUnityPlayerMsg = "Can not get unity player named " + PlatformSDK.sUnityPlayerName;

	#region 公共方法
	public static void PrintCanNotGetActivityMessage()
	{
		// Logged by InvokeJavaMethod when the static accessor returns a null Java object.
		Debug.LogError(PlatformSDK.sCantGetActivityMsg);
	}

	public static void PrintCanNotGetUnityPlayerMessage()
	{

		Debug.LogError(PlatformSDK.sCantGetUnityPlayerMsg);
	}

	#endregion

	#region SDK初始化

	public bool InitRecNowComponent()
	{
		// Set before the Java call, whatever its outcome; the toolbar show and hide methods do
		// nothing until this is true.
		IsInit = true;
		bool exceptionCaused = false;
		// A null parameter array makes InvokeJavaMethod use the Call overload without arguments.
		this.InvokeJavaMethod(false, "initRecNowComponent", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	public bool RegisterRevU3DMsgObjName(string gameObjectName)
	{
		bool exceptionCaused = false;
		// Arguments are boxed into an object array in the order the Java method's parameters
		// expect.
		object[] param = new object[] { gameObjectName };
		this.InvokeJavaMethod(false, "RegisterRevU3DMsgObjName", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	/// <summary>
	/// Base hook for subclasses; without an override it returns false and leaves mIsSDKInit
	/// unchanged.
	/// </summary>
	public virtual bool InitSDK(SDKInitInfo initInfo)
	{
		return false;
	}

	public virtual bool IsSDKInit()
	{
		// Reports the protected mIsSDKInit flag, which starts false.
		return mIsSDKInit;
	}

	#endregion

	#region SDK登陆相关

	/// <summary>
	/// The login, logout and user-info hooks skip the Java bridge in the base class and return
	/// false, so a false result can mean either no override or a failed call.
	/// </summary>
	public virtual bool Login(SDKLoginParams loginParams)
	{
		return false;
	}

	public virtual bool Logout(SDKLogoutParams logoutParams)
	{
		return false;
	}

	public virtual bool SetUserInfo(SDKUserInfo userInfo)
	{
		return false;
	}

	#endregion

	#region Pay

	/// <summary>
	/// Base pay hook returns false without calling Java; SDKTelecom and SDKUC override it with
	/// their own payment info subclasses.
	/// </summary>
	public virtual bool DoPay(SDKPayInfo payInfo)
	{
		return false;
	}

	public virtual string GetSessionID()
	{
		// Returns null unless a subclass overrides it; SDKUC reads the session id from Java.
		return null;
	}

	public virtual bool IsSDKInitializing()
	{
		return false;
	}

	public virtual bool IsLogined()
	{
		return false;
	}

	#endregion


	#region SetScreenOff

	public bool SetScreenOff(int offTime)
	{
		bool exceptionCaused = false;
		// offTime goes to Java as a boxed int; nothing on the C# side checks its range or units.
		object[] param = new object[] { offTime };
		this.InvokeJavaMethod(false, "setScreenOff", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	#endregion

	#region 统计 1

	public bool SetNotificationURL(string url)
	{
		bool exceptionCaused = false;
		object[] param = new object[] { url };
		this.InvokeJavaMethod(false, "setNotificationURL", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	#endregion


	#region 统计2

	public bool SetPushIntervalTime(int pushIntervalTime)
	{
		bool exceptionCaused = false;
		object[] param = new object[] { pushIntervalTime};
		this.InvokeJavaMethod(false, "setPushIntervalTime", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	#endregion


	#region DoWeixinPay

	/// <summary>
	/// Virtual so a subclass can replace it, but the base version already forwards the prepay id to
	/// Java and reports whether the call threw.
	/// </summary>
	public virtual bool DoWeixinPay(string prepayID)
	{
		bool exceptionCaused = false;
		object[] param = new object[] { prepayID};
		this.InvokeJavaMethod(false, "doWeixinPay", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	#endregion


	#region 分享到微信

	public virtual bool ShareLocalImgToWeixin(string imgPath, bool showToTimeLine)
	{
		bool exceptionCaused = false;
		// The path and the showToTimeLine flag are passed through unchanged; the C# side does not
		// check that the file exists.
		object[] param = new object[] { imgPath, showToTimeLine };
		this.InvokeJavaMethod(false, "shareLocalImgToWeixin", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	public virtual bool ShareURLImgToWeixin(string imgURL, bool showToTimeLine)
	{
		bool exceptionCaused = false;
		object[] param = new object[] { imgURL, showToTimeLine };
		this.InvokeJavaMethod(false, "shareURLImgToWeixin", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	#endregion



	#region V录音

	/// <summary>
	/// 录制设备是否正常
	/// </summary>
	/// <returns> True 正常, False 不正常</returns>
	public bool IsRecNowEnable()
	{
		bool exceptionCaused = false;
		// exceptionCaused is discarded, so a failed call returns default(bool), false, which looks
		// the same as a disabled device.
		return this.InvokeJavaMethod<bool>(false, "isRecNowEnable", null, ref exceptionCaused);
	}

	/// <summary>
	/// 获取录音录像文件路径
	/// </summary>
	/// <returns>录音录像文件路径</returns>
	public string GetRecNowVideoPath()
	{
		bool exceptionCaused = false;
		// Returns null if the Java object cannot be found or the call throws.
		return this.InvokeJavaMethod<string>(false, "getRecNowVideoPath", null, ref exceptionCaused);
	}

	/// <summary>
	/// 获取录音文件时长
	/// </summary>
	/// <returns>录音文件时长</returns>
	public long GetRecNowViedoTimeMs()
	{
		bool exceptionCaused = false;
		// Returns 0 on failure, which a caller cannot tell apart from a zero-length recording.
		return this.InvokeJavaMethod<long>(false, "getRecNowViedoTimeMs", null, ref exceptionCaused);
	}

	/// <summary>
	/// 开始录制
	/// </summary>
	/// <returns>录制结果码</returns>
	public int StartRecNowRecord()
	{
		bool exceptionCaused = false;
		// The result code is whatever the Java method returns; on failure it is default(int), 0.
		return this.InvokeJavaMethod<int>(false, "startRecNowRecord", null, ref exceptionCaused);
	}

	/// <summary>
	/// 停止录制
	/// </summary>
	/// <returns>True 停止录制成功, False 停止录制失败</returns>
	public bool StopRecNowRecord()
	{
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "stopRecNowRecord", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	/// <summary>
	/// 暂停录制
	/// </summary>
	/// <returns>True 暂停录制成功, False 暂停录制失败</returns>
	public bool PauseRecNowRecord()
	{
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "pauseRecNowRecord", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	/// <summary>
	/// 继续录制
	/// </summary>
	/// <returns>True 继续录制成功, False 继续录制失败</returns>
	public bool ResumeRecNowRecord()
	{
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "resumeRecNowRecord", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	/// <summary>
	/// 录像视频图库展示
	/// </summary>
	/// <returns></returns>
	public bool ShowRecNowVideoStore()
	{
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "showRecNowVideoStore", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	/// <summary>
	/// 打开录制Toolbar
	/// </summary>
	/// <returns>True 打开录制Toolbar成功, False 打开录制Toolbar失败</returns>
	public bool ShowRecNowToolbar()
	{
		// Returns true without calling Java when the component is not initialized or the toolbar
		// is already marked shown. The flag starts true, so a show only reaches Java after a hide
		// has cleared it, and the flag is updated before the call whatever its outcome.
		if (!IsInit || IsShowVideoTape)
		{
			return true;
		}
		Debug.Log("打开录像功能");
		IsShowVideoTape = true;
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "showRecNowToolbar", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	/// <summary>
	/// 关闭录制Toolbar
	/// </summary>
	/// <returns>True 关闭录制Toolbar成功, False 关闭录制Toolbar失败</returns>
	public bool HideRecNowToolbar()
	{
		// Mirror of ShowRecNowToolbar: returns true without a Java call when uninitialized or
		// already hidden.
		if (!IsInit || !IsShowVideoTape)
		{
			return true;
		}
		Debug.Log("关闭录像功能");
		IsShowVideoTape = false;
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "hideRecNowToolbar", null, ref exceptionCaused);
		return !exceptionCaused;
	}
	public bool DisableRecNowToolbar()
	{
		// Unlike HideRecNowToolbar, this calls Java unconditionally and leaves IsInit and
		// IsShowVideoTape untouched.
		Debug.Log("关闭录像功能");
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "disableRecNowToolbar", null, ref exceptionCaused);
		return !exceptionCaused;
	}
	public bool EnableRecNowToolbar()
	{
		// Unlike ShowRecNowToolbar, this ignores IsInit and IsShowVideoTape and always calls Java.
		Debug.Log("打开录像功能");
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "enableRecNowToolbar", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	/// <summary>
	/// 删除录像文件
	/// </summary>
	/// <param name="path">视频路径</param>
	/// <returns>True 删除录像文件成功, False 删除录像文件失败</returns>
	public bool DeleteRecNowVideo(string path)
	{
		bool exceptionCaused = false;
		object[] param = new object[] { path };
		this.InvokeJavaMethod(false, "deleteRecNowVideo", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	/// <summary>
	/// 打开playback播放器
	/// </summary>
	/// <param name="path">视频保存路径</param>
	/// <returns>True 打开playback播放器成功, False 打开playback播放器失败</returns>
	public bool PlaybackRecNow(string path)
	{
		bool exceptionCaused = false;
		object[] param = new object[] { path };
		this.InvokeJavaMethod(false, "playbackRecNow", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	/// <summary>
	/// 快速分享
	/// </summary>
	/// <param name="path">视频保存路径</param>
	/// <returns>True 快速分享成功, False 快速分享失败</returns>
	public bool FastRecNowShare(string path)
	{
		bool exceptionCaused = false;
		object[] param = new object[] { path };
		this.InvokeJavaMethod(false, "fastRecNowShare", param, ref exceptionCaused);
		return !exceptionCaused;
	}

	/// <summary>
	/// 显示牌手部落窗口
	/// </summary>
	/// <returns>仅代表调用成功</returns>
	public bool ShowRecNowPlayerClub()
	{
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "showRecNowPlayerClub", null, ref exceptionCaused);
		return !exceptionCaused;
	}

	/// <summary>
	/// 显示福利中心窗口
	/// </summary>
	/// <returns>仅代表调用成功</returns>
	public bool ShowRecNowWelfareCenter()
	{
		bool exceptionCaused = false;
		this.InvokeJavaMethod(false, "showRecNowWelfareCenter", null, ref exceptionCaused);
		return !exceptionCaused;
	}


	#endregion

	#region OpenToastShow

	public bool OpenToastShow(bool open)
	{
		bool exceptionCaused = false;
		object[] param = new object[] { open };
		this.InvokeJavaMethod(false, "openToastShow", param, ref exceptionCaused);
		return !exceptionCaused;
	}
	
	#endregion

	#region Netmode

	public PlatformSDK.TeleCarrierType GetTeleCarrierType()
	{
		bool exceptionCaused = false;
		// Example: a Java result of 3 casts to CHINA_TELECOM; a value outside 0 to 3 is kept as an
		// unnamed enum value rather than mapped to UNKNOWN_CARRIER.
		int netMode = this.InvokeJavaMethod<int>(false, "getTeleCarrierType", null, ref exceptionCaused);
		if (exceptionCaused)
		{
			// A failed call reports UNKNOWN_CARRIER explicitly instead of relying on the
			// default(int) result.
			return PlatformSDK.TeleCarrierType.UNKNOWN_CARRIER;
		}
		return (TeleCarrierType)netMode;
	}

	#endregion


	/// <summary>
	/// Toolbar state for this instance; U3DVideoRecord keeps its own separate static flags with the
	/// same names.
	/// </summary>
	private bool IsInit=false;
	private bool IsShowVideoTape = true;
	/// <summary>
	/// Fully qualified Java class name and the name of its static method that returns the target
	/// object; InvokeJavaMethod needs both, so subclasses set them in their constructors before any
	/// bridge call.
	/// </summary>
	protected string mSDKClassName;
	protected string mSDKGetInstanceFuncName;
	protected bool mIsSDKInit = false;
	protected string mAuthorizationCode;


	#region Public function

	/// <summary>
	/// Typed bridge: builds an AndroidJavaClass for mSDKClassName, calls its static accessor, then
	/// invokes javaMethodName on the returned object and converts the result to T. The using block
	/// disposes the class handle. Exceptions from the class lookup or the accessor happen outside
	/// the try and reach the caller; only the method call itself is caught.
	/// </summary>
	public T InvokeJavaMethod<T>(bool isMethodStatic, string javaMethodName, object[] javaMethodParams, ref bool exceptionCaused)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(mSDKClassName))
		{
			AndroidJavaObject activity = jc.CallStatic<AndroidJavaObject>(mSDKGetInstanceFuncName);
			// A null target sets the flag and returns default(T) without calling the Java method.
			if (activity == null)
			{
				PlatformSDK.PrintCanNotGetActivityMessage();
				exceptionCaused = true;
				return default(T);
			}

			try
			{
				exceptionCaused = false;
				// isMethodStatic selects CallStatic on the target object instead of an instance
				// Call; every wrapper in these files passes false.
				if (isMethodStatic)
				{
					// A null array selects the overload without arguments; otherwise the array's
					// elements become the Java arguments.
					if (javaMethodParams == null)
					{
						return activity.CallStatic<T>(javaMethodName);
					}
					return activity.CallStatic<T>(javaMethodName, javaMethodParams);
				}

				if (javaMethodParams == null)
				{
					return activity.Call<T>(javaMethodName);
				}
				return activity.Call<T>(javaMethodName, javaMethodParams);
			}
			catch (Exception e)
			{
				// The exception is logged and swallowed, so the caller sees only the flag and
				// default(T).
				exceptionCaused = true;
				Debug.LogException(e);
			}
			return default(T);
		}
	}

	/// <summary>
	/// Same lookup and dispatch as the generic overload, for Java methods whose return value is not
	/// needed.
	/// </summary>
	public void InvokeJavaMethod(bool isMethodStatic, string javaMethodName, object[] javaMethodParams, ref bool exceptionCaused)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(mSDKClassName))
		{
			AndroidJavaObject activity = jc.CallStatic<AndroidJavaObject>(mSDKGetInstanceFuncName);
			if (activity == null)
			{
				PlatformSDK.PrintCanNotGetActivityMessage();
				exceptionCaused = true;
				return;
			}

			try
			{
				if (isMethodStatic)
				{
					if (javaMethodParams == null)
					{
						activity.CallStatic(javaMethodName);
					}
					else
					{
						activity.CallStatic(javaMethodName, javaMethodParams);
					}
				}
				else
				{
					if (javaMethodParams == null)
					{
						activity.Call(javaMethodName);
					}
					else
					{
						activity.Call(javaMethodName, javaMethodParams);
					}
				}
				// The flag is cleared only after the call succeeds; before that it keeps the
				// caller's value, so callers set it to false first.
				exceptionCaused = false;
			}
			catch (Exception e)
			{
				exceptionCaused = true;
				Debug.LogException(e);
			}
		}
	}
	#endregion
}
