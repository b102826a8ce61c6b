/*
 * Runs the account-login, Facebook-login and registration flows against HTTP endpoints. Each event
 * handler posts form fields, and each reply callback parses the JSON with LitJson into
 * MycardBackInfo. On errorCode 0 the results are written into MycardUtil's static fields and a
 * follow-up event is sent; any other code becomes a message in a tip. MycardUtil also keeps an
 * account and a PSW value in PlayerPrefs. The handlers are live only while the component is
 * enabled, because OnDisable removes the same three registrations that OnEnable adds.
 */
using System.Collections.Generic;
using UnityEngine;

public class MycardUtil
{
    /// <summary>
    /// These are the PlayerPrefs keys read and written by the get and set helpers below. Changing a
    /// key string leaves values saved under the old key unread.
    /// </summary>
    public const string Mycard_Account = "Mycard_Account";
    public const string Mycard_Password = "CalteVia_Password";
    public static int PriceLocale = 1;
    public static int iOSHongKongLoginType;
    public static int AndroidHongKongLoginType;
    /// <summary>
    /// The login callbacks fill Mycard_NewBie, Mycard_Token and Mycard_UserId on success; a
    /// successful registration sets only Mycard_UserId.
    /// </summary>
    public static int Mycard_NewBie;
    public static string Mycard_Token;
    public static string Mycard_UserId;
    /// <summary>
    /// Mycard账户缓存
    /// </summary>
    public static string GetAccount()
    {
        // Returns an empty string when nothing has been saved under the key.
        return PlayerPrefs.GetString(Mycard_Account, string.Empty);
    }

    public static string GetPSW()
    {
        return PlayerPrefs.GetString(Mycard_Password, string.Empty);
    }

    public static void SetAccount(string vAccount)
    {
        PlayerPrefs.SetString(Mycard_Account, vAccount);
    }

    public static void SetPSW(string vPSW)
    {
        PlayerPrefs.SetString(Mycard_Password, vPSW);
    }
}

// Mycard SDK返回结果.
public class MycardBackInfo
{
    /// <summary>
    /// Field names must match the JSON keys in the reply for LitJson to fill them. errorCode 0
    /// means success, and a key missing from the reply leaves its field at the default value.
    /// </summary>
    public string userid;
    public string token;
    public int newbie;
    public int errorCode;
}
public class PlatformsPortal_Mycard : Controller
{
    /// <summary>
    /// Sent as gameid in every post, and each post goes to one of the three endpoints below.
    /// </summary>
    public string Mycard_ID = "<MYCARD_GAME_ID>";
    private string url_AccountLogin = "https://login.partner.example/api/game_login.php";
    private string url_FacebookLogin = "https://login.partner.example/api/game_fblogin.php";
    private string url_Register = "https://login.partner.example/api/game_register.php";
    public PlatformsPortal_Mycard()
    {

    }

    protected void OnEnable()
    {
        // Each registration has a matching UnRegistEvent with the same handler in OnDisable; keep
        // the two lists in step.
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MYCARD_ACCOUNT_LOGIN, OnHandle_AccountLoginCallBack);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MYCARD_FACEBOOK_LOGIN, OnHandle_FacebookLoginCallBack);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MYCARD_ACCOUNT_REGISTER, OnHandle_RegisterCallBack);
    }

    protected void OnDisable()
    {
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MYCARD_ACCOUNT_LOGIN, OnHandle_AccountLoginCallBack);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MYCARD_FACEBOOK_LOGIN, OnHandle_FacebookLoginCallBack);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MYCARD_ACCOUNT_REGISTER, OnHandle_RegisterCallBack);
    }

    // Account Login
    object OnHandle_AccountLoginCallBack(object arg)
    {
        // arg must be a string array with the email at index 0 and the password at index 1. Any
        // other type gives null from the as-cast, and indexing null throws.
        string[] accstr = arg as string[];
        HttpRequest req= HttpRequest.Singleton();
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("gameid", Mycard_ID);
        data.Add("email", accstr[0]);
        data.Add("pwd", accstr[1]);
        req.POST(url_AccountLogin, data, AccountLoginBack);
        return null;
    }


    // Login Facebook
    object OnHandle_FacebookLoginCallBack(object arg)
    {
        string fbUserID = string.Empty;
        string fbAccessToken = string.Empty;

        // The Facebook id and token come from SDKGoogleHKManager rather than from arg, so the
        // Facebook session must exist before this event is sent.
        fbUserID = SDKGoogleHKManager.Singleton().GetFBUserId();
        fbAccessToken = SDKGoogleHKManager.Singleton().GetFBToken();

        HttpRequest req = HttpRequest.Singleton();
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("gameid", Mycard_ID);
        data.Add("fbid", fbUserID);
        data.Add("access_token", fbAccessToken);
        req.POST(url_FacebookLogin, data, FacebookLoginBack);
        return null;
    }

    object OnHandle_RegisterCallBack(object arg)
    {
        // Takes the same two-element array as account login; the password is sent twice, as pwd
        // and as repwd.
        string[] res = arg as string[];
        HttpRequest req = HttpRequest.Singleton();
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("gameid", Mycard_ID);
        data.Add("email", res[0]);
        data.Add("pwd", res[1]);
        data.Add("repwd", res[1]);
        req.POST(url_Register, data, RegisterBack);
        return null;
    }

    void AccountLoginBack(string url, Dictionary<string, string> data, string error, string reply, object userData)
    {
        // A network error or an empty reply is only logged. No tip is shown here, which differs
        // from the Facebook and register callbacks.
        if (error != null || reply == string.Empty)
        {
            LogManager.Log("AccountLoginBack error:" + error);
            return;
        }
        LogManager.Log("AccountLoginBack reply received");
        //Read Excute Back Info
        MycardBackInfo returndata = LitJson.JsonMapper.ToObject<MycardBackInfo>(reply);

        LogManager.Log("AccountLoginBack userid=" + returndata.userid + ";newbie=" + returndata.newbie + ";errorCode=" + returndata.errorCode);
        if (returndata.errorCode == 0)
        {
            // The three statics are written before the login-over event is sent, so listeners can
            // read them.
            MycardUtil.Mycard_Token = returndata.token;
            MycardUtil.Mycard_UserId = returndata.userid;
            MycardUtil.Mycard_NewBie = returndata.newbie;
            //用戶登入之後
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MYCARD_ACCOUNT_LOGIN_OVER, null);
        }
        else
        {
            // Codes 2 and 4 get their own texts; every other non-zero code keeps this default
            // text.
            string str = "驗證失敗";
            if (returndata.errorCode == 2)
            {
                str = "帳密錯誤";
            }
            else if (returndata.errorCode == 4)
            {
                str = "帳號凍結";
            }
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), str, new string[] { Localization.Get("UITIP_OK") }));
        }

    }

    void FacebookLoginBack(string url, Dictionary<string, string> data, string error, string reply, object userData)
    {
        // A transport failure shows the localized Net_16 tip and leaves the stored token and user
        // id unchanged.
        if (error != null || reply == string.Empty)
        {
            LogManager.Log("LoginBack error:" + error);
            //Hint
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("Net_16"), new string[] { Localization.Get("UITIP_OK") }));
            return;
        }
        LogManager.Log("FacebookLoginBack reply received");
        //Read Excute Back Info
        MycardBackInfo returndata = LitJson.JsonMapper.ToObject<MycardBackInfo>(reply);
        LogManager.Log("FacebookLoginBack userid=" + returndata.userid + ";newbie=" + returndata.newbie + ";errorCode=" + returndata.errorCode);
        if (returndata.errorCode == 0)
        {
            // On success the callback continues with EVENT_SYS_PLATFORM_HONGKONG_UILOGIN rather
            // than the account login-over event.
            MycardUtil.Mycard_Token = returndata.token;
            MycardUtil.Mycard_UserId = returndata.userid;
            MycardUtil.Mycard_NewBie = returndata.newbie;
            //Facebook认证成功之后
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_HONGKONG_UILOGIN, null);
        }
        else
        {
            string str = "驗證失敗,請再試一次";
            if (returndata.errorCode == 2)
            {
                str = "與 facebook 驗證失敗,請再試一次";
            }
            else if (returndata.errorCode == 4)
            {
                str = "帳號凍結";//帳號凍結
            }

            // On any failure code, both the iOS and the SDKGoogleHKManager Facebook sessions are
            // logged out before the tip, so the next attempt has to sign in to Facebook again.
            IOSHongKongUtil.IOSFacebookLogout();
            SDKGoogleHKManager.Singleton().FBLogoutSDK();
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), str, new string[] { Localization.Get("UITIP_OK") }));
        }
    }

    void RegisterBack(string url, Dictionary<string, string> data, string error, string reply, object userData)
    {
        if (error != null || reply == string.Empty)
        {
            LogManager.Log("RegisterBack error:" + error);
            //Hint
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("Net_16"), new string[] { Localization.Get("UITIP_OK") }));
            return;
        }
        LogManager.Log("RegisterBack reply = " + reply);
        //Read Excute Back Info
        MycardBackInfo returndata = LitJson.JsonMapper.ToObject<MycardBackInfo>(reply);
        LogManager.Log("RegisterBack userid=" + returndata.userid + ";errorCode=" + returndata.errorCode);
        if (returndata.errorCode == 0)
        {
            // Only the user id is stored; registration does not return a token into MycardUtil.
            MycardUtil.Mycard_UserId = returndata.userid;
            // The register-over event carries 0 for success and 1 for failure, so one listener can
            // handle both outcomes.
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MYCARD_ACCOUNT_REGISTER_OVER, 0);
        }
        else
        {
            // Codes 2, 3 and 4 each get their own text. On failure the tip is sent before the over
            // event that carries 1.
            string str = "驗證失敗";
            if (returndata.errorCode == 2)
            {
                str = "密碼不正確";
            }
            else if (returndata.errorCode == 3)
            {
                str = "帳號格式不正確";
            }
            else if (returndata.errorCode == 4)
            {
                str = "帳號已被使用";
            }
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), str, new string[] { Localization.Get("UITIP_OK") }));
            SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_MYCARD_ACCOUNT_REGISTER_OVER, 1);
        }
    }
}
