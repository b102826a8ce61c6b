/// <summary>
/// The Android-only calls of the Tencent SDK: screen time-out and the app store (YingYongBao)
/// self-update. They answer through TencentUpdateApkMgr's SDK messages; off the phone the store app
/// is not installed and no update check is answered.
/// </summary>
public class TencentPlatform_Android : TencentPlatform
{
    private static TencentPlatform_Android m_Instance = null;

    public static new TencentPlatform_Android Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = new TencentPlatform_Android();
        }
        return m_Instance;
    }

    /// <summary>
    /// Seconds before the screen dims; kept for the SDK.
    /// </summary>
    public int m_ScreenOffTime = 0;

    public void SetScreenOffTime(int vSeconds)
    {
        m_ScreenOffTime = vSeconds;
    }

    public void WGCheckNeedUpdate()
    {
        LogManager.Log("WGCheckNeedUpdate: no app store on this device");
    }

    public bool WGCheckYYBInstalled()
    {
        return false;
    }

    public void WGStartCommonUpdate()
    {
        LogManager.Log("WGStartCommonUpdate: no app store on this device");
    }

    public void WGStartSaveUpdate()
    {
        LogManager.Log("WGStartSaveUpdate: no app store on this device");
    }
}
