using UnityEngine;

/// <summary>
/// The project's log switch. Log and LogNet write only while IsLog is set (MainUI copies its
/// m_IsDebugLog switch here); warnings and errors are always written.
/// </summary>
public class LogManager
{
    public static bool IsLog = true;

    public static void Log(object vMessage)
    {
        if (IsLog)
        {
            Debug.Log(vMessage);
        }
    }

    public static void LogNet(string vMessage)
    {
        if (IsLog)
        {
            Debug.Log("[Net] " + vMessage);
        }
    }

    public static void LogWarning(string vMessage)
    {
        Debug.LogWarning(vMessage);
    }

    public static void LogError(string vMessage)
    {
        Debug.LogError(vMessage);
    }
}
