using UnityEngine;

/// <summary>
/// The game's side of the Tencent sign-in SDK (MSDK): which Tencent platform (QQ or WeChat) the
/// player uses. The SDK and the QQ/WeChat apps exist only on the phone; here neither app is
/// installed and no platform was used before.
/// </summary>
public class TencentPlatform
{
    private static TencentPlatform m_Instance = null;

    public static TencentPlatform Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = new TencentPlatform();
        }
        return m_Instance;
    }

    /// <summary>
    /// Platform of the current sign-in; IxvoNoDef.GetPlatform picks the portal platform id by it.
    /// </summary>
    public EPlatform m_Platform = EPlatform.ePlatform_None;

    /// <summary>
    /// PlayerPrefs key of the platform last signed in with.
    /// </summary>
    private const string KEY_LAST_PLATFORM = "Tencent_LastPlatform";

    public bool WGIsPlatformInstalled(EPlatform vPlatform)
    {
        // QQ and WeChat are phone apps; the SDK that looks for them is not in this build.
        return false;
    }

    /// <summary>
    /// The platform of the last sign-in, kept across runs, so UILoginTencent can offer it first.
    /// </summary>
    public EPlatform GetLastPlatform()
    {
        return (EPlatform)PlayerPrefs.GetInt(KEY_LAST_PLATFORM, (int)EPlatform.ePlatform_None);
    }

    /// <summary>
    /// Accepts (true) or refuses (false) the account another app woke the game with. Refusing, or
    /// accepting a different one, signs the current one out.
    /// </summary>
    public void SwitchUser(bool vSwitchToLaunchUser)
    {
        if (m_Platform != EPlatform.ePlatform_None)
        {
            PlayerPrefs.SetInt(KEY_LAST_PLATFORM, (int)m_Platform);
        }
        m_Platform = EPlatform.ePlatform_None;
    }
}
