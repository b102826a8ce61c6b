/*
 * Keeps the process-wide platform choice and works out the numeric platform ID sent to servers.
 * Setting m_Platform also sets GlobalCacheValueManager.isUsePortal, so the two never disagree.
 * GetPlatform reads the current login channel from TencentPlatform and, as a side effect, copies
 * the chosen ID into PlatformID_TENCENT.
 */
using UnityEngine;
using static GameEvent;
public abstract class IxvoNoDef
{
    protected IxvoNoDef() { }
    static Platform _Platform = Platform.Default;
    public static Platform m_Platform
    {
        get
        {
            return _Platform;
        }
        set
        {
            _Platform = value;
            // Any value other than Default routes requests through the portal, and setting Default
            // again turns that off.
            if (_Platform != Platform.Default)
                GlobalCacheValueManager.isUsePortal = true;
            else
                GlobalCacheValueManager.isUsePortal = false;
            LogManager.Log("<color=yellow>Set the platform:" + _Platform + " ViaPortal:" + GlobalCacheValueManager.isUsePortal + "</color>");
        }
    }
    public static int GetPlatform()
    {
        uint platform;
        // Both branches choose the same way. ePlatform_QQ, or any channel not tested here, gives
        // PlatformID_QQ, and ePlatform_Weixin gives PlatformID_WEIXIN. The choice is stored in
        // PlatformID_TENCENT before returning.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (TencentPlatform.Singleton().m_Platform == EPlatform.ePlatform_QQ)
            {
                platform = DataConfigAppMaster.Singleton().m_Info.PlatformID_QQ;
                DataConfigAppMaster.Singleton().m_Info.PlatformID_TENCENT = platform;
            }
            else if (TencentPlatform.Singleton().m_Platform == EPlatform.ePlatform_Weixin)
            {

                platform = DataConfigAppMaster.Singleton().m_Info.PlatformID_WEIXIN;
                DataConfigAppMaster.Singleton().m_Info.PlatformID_TENCENT = platform;
            }
            else
            {

                platform = DataConfigAppMaster.Singleton().m_Info.PlatformID_QQ;
                DataConfigAppMaster.Singleton().m_Info.PlatformID_TENCENT = platform;
            }
        }
        else
        {
            if (TencentPlatform.Singleton().m_Platform == EPlatform.ePlatform_QQ)
            {
                platform = DataConfigAppMaster.Singleton().m_Info.PlatformID_QQ;
                DataConfigAppMaster.Singleton().m_Info.PlatformID_TENCENT = platform;
            }
            else if (TencentPlatform.Singleton().m_Platform == EPlatform.ePlatform_Weixin)
            {

                platform = DataConfigAppMaster.Singleton().m_Info.PlatformID_WEIXIN;
                DataConfigAppMaster.Singleton().m_Info.PlatformID_TENCENT = platform;
            }
            else
            {

                platform = DataConfigAppMaster.Singleton().m_Info.PlatformID_QQ;
                DataConfigAppMaster.Singleton().m_Info.PlatformID_TENCENT = platform;
            }
        }
        // An ID above int.MaxValue does not fit in the int result.
        return (int)platform;
    }
}
