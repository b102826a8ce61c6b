using System;
using UnityEngine;

/// <summary>
/// Player settings kept in PlayerPrefs: login account and server, control scheme, graphics,
/// volumes, one-time hints and versions. Every getter falls back to its default while the key has
/// never been written, so a fresh install (or MainUI's PlayerPrefs.DeleteAll) starts from the
/// defaults below.
/// </summary>
public class GlobalValueManager
{
    /// <summary>
    /// Compared with GetLoginType(), which returns the stored int: the portal kinds of
    /// PortalBindingType (UILoadingProgress turns them into the login screen's auto login of an
    /// account, 1, or of a guest, 3) and Tencent.
    /// </summary>
    public class E_LOGIN_TYPE
    {
        public const int kNone = 0;
        public const int kPingTai = (int)PortalBindingType.MANUAL;
        public const int kGuest = (int)PortalBindingType.AUTO;
        public const int kTencent = 4;
    }

    /// <summary>
    /// How a portal account is bound: stored through SetLoginType((int)...). A guest (AUTO) is 2,
    /// the kind the settings' account page offers binding to; an account or platform login
    /// (MANUAL) is 1, the kind the SDK receivers log out and the guest button hides for
    /// (LoginType.account).
    /// </summary>
    public enum PortalBindingType
    {
        AUTO = 2,
        MANUAL = 1,
    }

    /// <summary>
    /// The version this client was built as. The server and AppMaster's version lists are checked
    /// against it.
    /// </summary>
    public static string S_ClientVersion = "1.0.0";

    /// <summary>
    /// Set for the run when the tutorial was started from the login screen; not stored.
    /// </summary>
    public static bool IsStartGreenHand = false;

    private const string KEY_ACCOUNT = "CONFIGURE_ACCOUNT";
    private const string KEY_PSW = "CONFIGURE_PSW";
    private const string KEY_IP = "CONFIGURE_IP";
    private const string KEY_PORT = "CONFIGURE_PORT";
    private const string KEY_CONNECT = "CONFIGURE_CONNECT";
    private const string KEY_LOGIN_TYPE = "CONFIGURE_LOGIN_TYPE";
    private const string KEY_LOGIN_ACCOUNT_ID = "CONFIGURE_LOGIN_ACCOUNT_ID";
    private const string KEY_GREENHAND_OPEN = "CONFIGURE_GREENHAND_OPEN";
    private const string KEY_GLOBAL_QUALITY = "CONFIGURE_GLOBAL_QUALITY";
    private const string KEY_FPS = "CONFIGURE_FPS";
    private const string KEY_ALLOW_VIDEO = "CONFIGURE_ALLOW_VIDEO";
    private const string KEY_TOTAL_VOLUME = "CONFIGURE_SOUND_TOTAL";
    private const string KEY_BACKGROUND_VOLUME = "CONFIGURE_SOUND";
    private const string KEY_EFFECT_VOLUME = "CONFIGURE_SOUND_EFFECT";
    private const string KEY_ENABLE_ARROW = "CONFIGURE_ENABLE_ARROW";
    private const string KEY_ENABLE_OTHER_CONTROL = "CONFIGURE_ENABLE_OTHER_CONTROL";
    private const string KEY_CLICK_CONTROL = "CONFIGURE_CLICK_CONTROL";
    private const string KEY_CAREER_HINT = "CONFIGURE_CAREER_HINT_";
    private const string KEY_HINT_MISSILE_SHOOT = "CONFIGURE_HINT_MISSILE_SHOOT";
    private const string KEY_HINT_SUPER_SPEED = "CONFIGURE_HINT_SUPER_SPEED";
    private const string KEY_RESOURCES_VERSION = "CONFIGURE_RESOURCES_VERSION";
    /// <summary>
    /// Root URL of the resource server (FileUtils.GetHttpRootPath).
    /// </summary>
    public const string KEY_RES_SERVER_URL = "CONFIGURE_RES_SERVER_URL";
    public const string DEFAULT_RES_SERVER_URL = "http://127.0.0.1:8000/";

    /// <summary>
    /// int, float, string and bool (stored as 0/1) values; any other T returns vDefault.
    /// </summary>
    public static T GetValue<T>(string vKey, T vDefault)
    {
        if (!PlayerPrefs.HasKey(vKey))
        {
            return vDefault;
        }
        object vValue = vDefault;
        if (typeof(T) == typeof(int))
        {
            vValue = PlayerPrefs.GetInt(vKey);
        }
        else if (typeof(T) == typeof(float))
        {
            vValue = PlayerPrefs.GetFloat(vKey);
        }
        else if (typeof(T) == typeof(string))
        {
            vValue = PlayerPrefs.GetString(vKey);
        }
        else if (typeof(T) == typeof(bool))
        {
            vValue = PlayerPrefs.GetInt(vKey) != 0;
        }
        return (T)vValue;
    }

    public static void SetValue<T>(string vKey, T vValue)
    {
        object vObj = vValue;
        if (vObj is int)
        {
            PlayerPrefs.SetInt(vKey, (int)vObj);
        }
        else if (vObj is float)
        {
            PlayerPrefs.SetFloat(vKey, (float)vObj);
        }
        else if (vObj is bool)
        {
            PlayerPrefs.SetInt(vKey, (bool)vObj ? 1 : 0);
        }
        else
        {
            PlayerPrefs.SetString(vKey, vObj == null ? string.Empty : vObj.ToString());
        }
        PlayerPrefs.Save();
    }

    #region 登录
    public static string GetAccount()
    {
        return GetValue<string>(KEY_ACCOUNT, string.Empty);
    }

    public static void SetAccount(string vAccount)
    {
        SetValue<string>(KEY_ACCOUNT, vAccount);
    }

    public static string GetPSW()
    {
        return GetValue<string>(KEY_PSW, string.Empty);
    }

    public static void SetPSW(string vPSW)
    {
        SetValue<string>(KEY_PSW, vPSW);
    }

    /// <summary>
    /// The game server typed on the dev login screen; loopback until one is set.
    /// </summary>
    public static string GetIP()
    {
        return GetValue<string>(KEY_IP, "127.0.0.1");
    }

    public static void SetIP(string vIP)
    {
        SetValue<string>(KEY_IP, vIP);
    }

    public static int GetPort()
    {
        return GetValue<int>(KEY_PORT, 9001);
    }

    public static void SetPort(int vPort)
    {
        SetValue<int>(KEY_PORT, vPort);
    }

    /// <summary>
    /// The dev login's connect toggle: off plays offline.
    /// </summary>
    public static bool GetConnect()
    {
        return GetValue<bool>(KEY_CONNECT, true);
    }

    public static void SetConnect(bool vConnect)
    {
        SetValue<bool>(KEY_CONNECT, vConnect);
    }

    public static int GetLoginType()
    {
        return GetValue<int>(KEY_LOGIN_TYPE, E_LOGIN_TYPE.kNone);
    }

    public static void SetLoginType(int vLoginType)
    {
        SetValue<int>(KEY_LOGIN_TYPE, vLoginType);
    }

    public static int GetLoginAccountID()
    {
        return GetValue<int>(KEY_LOGIN_ACCOUNT_ID, 0);
    }

    public static void SetLoginAccountID(int vID)
    {
        SetValue<int>(KEY_LOGIN_ACCOUNT_ID, vID);
    }

    public static bool GetGreenHandOpen()
    {
        return GetValue<bool>(KEY_GREENHAND_OPEN, true);
    }

    public static void SetGreenHandOpen(bool vOpen)
    {
        SetValue<bool>(KEY_GREENHAND_OPEN, vOpen);
    }
    #endregion

    #region 版本
    /// <summary>
    /// S_ClientVersion; with vWithResources the resources version is appended ("1.0.0.0.2"),
    /// which is what goes to the servers.
    /// </summary>
    public static string GetClientVersion(bool vWithResources = false)
    {
        if (vWithResources)
        {
            return S_ClientVersion + "." + GetResourcesVersion();
        }
        return S_ClientVersion;
    }

    public static string GetResourcesVersion()
    {
        return GetValue<string>(KEY_RESOURCES_VERSION, string.Empty);
    }

    public static void SetResourcesVersion(string vVersion)
    {
        SetValue<string>(KEY_RESOURCES_VERSION, vVersion);
    }
    #endregion

    #region 画面
    /// <summary>
    /// 0 low .. 2 high; 1 or lower drops the resolution in release builds and effects in races.
    /// </summary>
    public static int GetGlobalQuality()
    {
        return GetValue<int>(KEY_GLOBAL_QUALITY, 2);
    }

    public static void SetGlobalQuality(int vQuality)
    {
        SetValue<int>(KEY_GLOBAL_QUALITY, vQuality);
    }

    public static int GetFPS()
    {
        return GetValue<int>(KEY_FPS, 30);
    }

    public static void SetFPS(int vFPS)
    {
        SetValue<int>(KEY_FPS, vFPS);
    }

    public static int GetAllowVideo()
    {
        return GetValue<int>(KEY_ALLOW_VIDEO, 0);
    }

    public static void SetAllowVideo(int vAllow)
    {
        SetValue<int>(KEY_ALLOW_VIDEO, vAllow);
    }
    #endregion

    #region 声音
    public static float GetTotalVolume()
    {
        return GetValue<float>(KEY_TOTAL_VOLUME, 1.0f);
    }

    public static void SetTotalVolume(float vVolume)
    {
        SetValue<float>(KEY_TOTAL_VOLUME, vVolume);
    }

    public static float GetBackgroundVolume()
    {
        return GetValue<float>(KEY_BACKGROUND_VOLUME, 0.5f);
    }

    public static void SetBackgroundVolume(float vVolume)
    {
        SetValue<float>(KEY_BACKGROUND_VOLUME, vVolume);
    }

    public static float GetEffectVolume()
    {
        return GetValue<float>(KEY_EFFECT_VOLUME, 1.0f);
    }

    public static void SetEffectVolume(float vVolume)
    {
        SetValue<float>(KEY_EFFECT_VOLUME, vVolume);
    }
    #endregion

    #region 操作
    public static bool GetIsEnableArrow()
    {
        return GetValue<bool>(KEY_ENABLE_ARROW, true);
    }

    public static void SetIsEnableArrow(bool vEnable)
    {
        SetValue<bool>(KEY_ENABLE_ARROW, vEnable);
    }

    /// <summary>
    /// The control scheme chosen in UIChooseControl / settings.
    /// </summary>
    public static int GetIsEnableOtherControl()
    {
        return GetValue<int>(KEY_ENABLE_OTHER_CONTROL, 0);
    }

    public static void SetIsEnableOtherControl(int vControl)
    {
        SetValue<int>(KEY_ENABLE_OTHER_CONTROL, vControl);
    }

    public static bool GetIsClickControl()
    {
        return GetValue<bool>(KEY_CLICK_CONTROL, false);
    }

    public static void SetIsClickControl(bool vClick)
    {
        SetValue<bool>(KEY_CLICK_CONTROL, vClick);
    }
    #endregion

    #region 提示
    /// <summary>
    /// One flag per career hint type.
    /// </summary>
    public static bool GetIsEnableCareerHint(int vType)
    {
        return GetValue<bool>(KEY_CAREER_HINT + vType, false);
    }

    public static void SetIsEnableCareerHint(int vType, bool vEnable)
    {
        SetValue<bool>(KEY_CAREER_HINT + vType, vEnable);
    }

    /// <summary>
    /// True once the missile hint has been shown.
    /// </summary>
    public static bool GetIsHintMissileShoot()
    {
        return GetValue<bool>(KEY_HINT_MISSILE_SHOOT, false);
    }

    public static void SetIsHintMissileShoot()
    {
        SetValue<bool>(KEY_HINT_MISSILE_SHOOT, true);
    }

    public static bool GetIsHintSuperSpeed()
    {
        return GetValue<bool>(KEY_HINT_SUPER_SPEED, false);
    }

    public static void SetIsHintSuperSpeed()
    {
        SetValue<bool>(KEY_HINT_SUPER_SPEED, true);
    }
    #endregion
}
