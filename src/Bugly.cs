/*
 * Sets up Bugly crash reporting when the component starts. InitBuglySDK turns off debug mode,
 * limits automatic reporting to exceptions, and registers MyLogCallbackExtrasHandler. That handler
 * builds a fresh dictionary of screen, device, user, play time, current UI and current scene
 * details to attach to reports. OnLog sends exceptions and asserts to BuglyAgent, at most once per
 * distinct stack trace.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bugly : MonoBehaviour {
    void Start()
    {
        InitBuglySDK();
    }

    void InitBuglySDK()
    {
        BuglyAgent.ConfigDebugMode(false);
        // Only log entries at exception severity are reported automatically.
        BuglyAgent.ConfigAutoReportLogLevel(LogSeverity.LogException);
        BuglyAgent.SetLogCallbackExtrasHandler(MyLogCallbackExtrasHandler);
    }

    /// <summary>
    /// Dictionary.Add needs each key to be distinct, and each one here is; repeated calls still
    /// work because every call makes a new dictionary.
    /// </summary>
    private Dictionary<string, string> MyLogCallbackExtrasHandler()
    {
        var extraDict = new Dictionary<string, string>();
        extraDict.Add("ScreenSolution", string.Format("{0}x{1}", Screen.width, Screen.height));
        extraDict.Add("deviceModel", SystemInfo.deviceModel);
        extraDict.Add("deviceName", SystemInfo.deviceName);
        extraDict.Add("deviceType", SystemInfo.deviceType.ToString());
        extraDict.Add("deviceUId", SystemInfo.deviceUniqueIdentifier);
        extraDict.Add("gDId", string.Format("{0}", SystemInfo.graphicsDeviceID));
        extraDict.Add("gDName", SystemInfo.graphicsDeviceName);
        extraDict.Add("graphicsMemorySize", string.Format("{0}", SystemInfo.graphicsMemorySize));
        extraDict.Add("systemMemorySize", string.Format("{0}", SystemInfo.systemMemorySize));
        extraDict.Add("UserID", DataUserManager.Singleton().GetUserInfo().ID.ToString());
        extraDict.Add("GameTime", Time.realtimeSinceStartup.ToString());
        // CurrentUI is empty when no UI is open.
        extraDict.Add("CurrentUI", UIManager.Singleton().GetCurrentUI() == null ? string.Empty : UIManager.Singleton().GetCurrentUI().name);
        // CurrentScene is added only while a level is loaded, so reports may lack this key.
        if (GameSceneManager.Singleton().mCurrentLevel != null)
        {
            extraDict.Add("CurrentScene", GameSceneManager.Singleton().mCurrentLevel.name + "|" + ((JalvoLiaMainType)GameSceneManager.Singleton().mCurrentLevel.m_MainType).ToString());
        }
        return extraDict;
    }
    const string BuglyAppIDForiOS = "YOUR_BUGLY_APP_ID";
    List<string> mCacheList = new List<string>();
    string tmpStr;
    
    void OnLog(string log, string stackTrace, LogType type)
    {
        // The stack trace is cached before the type check, so a trace first seen with a non-error
        // type is never reported later.
        if (mCacheList.Contains(stackTrace))
            return;
        mCacheList.Add(stackTrace);
        if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
        {
            if (type == LogType.Assert || type == LogType.Exception || tmpStr.Contains("NullReferenceException"))
            {
                BuglyAgent.ReportException(type.ToString(), log, stackTrace);
            }
        }
    }
    
}
