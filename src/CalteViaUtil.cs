/*
 * Keeps login credentials and WeChat tokens across runs in Unity PlayerPrefs, with one static
 * getter and one static setter for each key. When a key was never set, the getters return an empty
 * string, or 0 for the login type, so callers must read those values as "absent". Values written
 * here are flushed to disk by PlayerPrefs.Save or by a normal application quit.
 */
using UnityEngine;

public class CalteViaUtil
{
	/// <summary>
	/// The getters and setters below repeat these key strings as literals instead of using the
	/// constants. Changing a key here alone therefore does not move where any value is stored.
	/// </summary>
	public const string CalteVia_Account = "CalteVia_Account";

	public const string CalteVia_Password = "CalteVia_Password";

	public const string CalteVia_UID = "CalteVia_UID";

	public const string CalteVia_SessionID = "CalteVia_SessionID";

	public const string CalteVia_LoginType = "CalteVia_LoginType";

	public const string WeChat_RefreshToken = "WeChat_RefreshToken";

	public const string WeChat_AccessToken = "WeChat_AccessToken";

	public const string WeChat_OpenId = "WeChat_OpenId";

	public CalteViaUtil()
	{
	}

	public static string GetAccount()
	{
		return UnityEngine.PlayerPrefs.GetString("CalteVia_Account", string.Empty);
	}

	public static string GetPSW()
	{
		return UnityEngine.PlayerPrefs.GetString("CalteVia_Password", string.Empty);
	}

	public static string GetUID()
	{
		return UnityEngine.PlayerPrefs.GetString("CalteVia_UID", string.Empty);
	}

	public static string GetSessionID()
	{
		return UnityEngine.PlayerPrefs.GetString("CalteVia_SessionID", string.Empty);
	}

	public static int GetLoginType()
	{
		return UnityEngine.PlayerPrefs.GetInt("CalteVia_LoginType", 0);
	}

	public static string GetRefreshToken()
	{
		return UnityEngine.PlayerPrefs.GetString("WeChat_RefreshToken", string.Empty);
	}

	public static string GetAccessToken()
	{
		return UnityEngine.PlayerPrefs.GetString("WeChat_AccessToken", string.Empty);
	}

	public static string GetOpenId()
	{
		return UnityEngine.PlayerPrefs.GetString("WeChat_OpenId", string.Empty);
	}

	public static void SetAccount(string vAccount)
	{
		UnityEngine.PlayerPrefs.SetString("CalteVia_Account", vAccount);
	}

	public static void SetPSW(string vPSW)
	{
		UnityEngine.PlayerPrefs.SetString("CalteVia_Password", vPSW);
	}

	/// <summary>
	/// Writes the argument under the UID key, whatever its parameter is called.
	/// </summary>
	public static void SetUID(string vAccount)
	{
		UnityEngine.PlayerPrefs.SetString("CalteVia_UID", vAccount);
	}

	public static void SetSessionID(string vPSW)
	{
		UnityEngine.PlayerPrefs.SetString("CalteVia_SessionID", vPSW);
	}

	public static void SetLoginType(int vType)
	{
		UnityEngine.PlayerPrefs.SetInt("CalteVia_LoginType", vType);
	}

	public static void SetRefreshToken(string token)
	{
		UnityEngine.PlayerPrefs.SetString("WeChat_RefreshToken", token);
	}

	public static void SetAccessToken(string token)
	{
		UnityEngine.PlayerPrefs.SetString("WeChat_AccessToken", token);
	}

	public static void SetOpenId(string id)
	{
		UnityEngine.PlayerPrefs.SetString("WeChat_OpenId", id);
	}
}
