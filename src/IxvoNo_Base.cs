using System;
using UnityEngine;

/// <summary>
/// Helpers every portal request uses: the device hash that names this install to the portal
/// (a guest account is the device hash) and the request time stamp.
/// </summary>
public class IxvoNo_Base : IxvoNoDef
{
    /// <summary>
    /// PlayerPrefs key of the device hash.
    /// </summary>
    private const string KEY_DEVICE_HASH = "IxvoNo_DeviceHash";

    protected IxvoNo_Base()
    {
    }

    /// <summary>
    /// MD5 of the device id and the time it was first asked for, made once and kept, so the same
    /// install always signs in as the same guest until CleanPlayerInfo forgets it.
    /// </summary>
    public static string GetDeviceHash()
    {
        string hash = PlayerPrefs.GetString(KEY_DEVICE_HASH, string.Empty);
        if (string.IsNullOrEmpty(hash))
        {
            hash = TextEncode.Convert.MD5ByString(SystemInfo.deviceUniqueIdentifier + DateTime.UtcNow.Ticks);
            PlayerPrefs.SetString(KEY_DEVICE_HASH, hash);
            PlayerPrefs.Save();
        }
        return hash;
    }

    /// <summary>
    /// Seconds since 1970-01-01 UTC, as the portals' verify strings take it.
    /// </summary>
    public static string GetTimeStamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
    }

    /// <summary>
    /// Forgets the device hash (debug "cleanHash"): the next portal request makes a new one, so the
    /// install signs in as a new guest.
    /// </summary>
    public static void CleanPlayerInfo()
    {
        PlayerPrefs.DeleteKey(KEY_DEVICE_HASH);
        PlayerPrefs.Save();
        GlobalCacheValueManager.hash = string.Empty;
    }
}
