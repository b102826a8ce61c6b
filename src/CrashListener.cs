/*
 * Collects Unity log messages after Init registers the callback, ignores any stack trace it has
 * already seen, and for asserts, exceptions and errors mentioning NullReferenceException builds a
 * report text with scene, race type, current UI, whole seconds since startup and user id. In mode
 * 2 that text goes to the Debug_Crash singleton, which saves and uploads it. Awake must run before
 * Singleton is used, and Init before any logs are captured.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CrashListener : MonoBehaviour
{
    private static CrashListener m_Interface = null;
    // 0:不HOOK 1:Buyly 2:自己
    private int mIsInitBuyly = 0;
    private string tmpStr;
    /// <summary>
    /// Stack traces of every log type are recorded here, not only errors, and the list is never
    /// trimmed, so it grows for the life of the object.
    /// </summary>
    private List<string> mCacheList = new List<string>();

    public static CrashListener Singleton()
    {
        return m_Interface;
    }

    private void Awake()
    {
        m_Interface = this;
    }

    public void Init(int IsInitBuyly)
    {
        mIsInitBuyly = IsInitBuyly;
        // Mode 2 switches on the Debug_Crash component on this same GameObject.
        if (IsInitBuyly == 2)
        {
            GetComponent<Debug_Crash>().enabled = true;
        }
        // The callback is registered for any nonzero mode, and only when the platform config
        // allows log upload.
        if (mIsInitBuyly != 0 && DataConfigAppMaster.Singleton().m_Info.GetPlatformUploadLog())
        {
            UnityEngine.Application.RegisterLogCallback( OnLog );
        }
    }

    private string GetUserID()
    {
        return DataUserManager.Singleton().GetUserInfo().GetIsInit() ? DataUserManager.Singleton().GetUserInfo().ID.ToString() : "NoUser";
    }

    private string GetSceneName()
    {
        return GameSceneManager.Singleton().mCurrentLevel != null ? GameSceneManager.Singleton().mCurrentLevel.name : string.Empty;
    }

    private string GetInGameTime()
    {
        return ((int)Time.realtimeSinceStartup).ToString();
    }

    private string GetCurrentUIName()
    {
        return UIManager.Singleton().GetCurrentUI() != null ? UIManager.Singleton().GetCurrentUI().name : string.Empty;
    }

    private string GetRaceType()
    {
        // Gives the main type and sub type joined by an underscore, or empty when no level is
        // loaded.
        return GameSceneManager.Singleton().mCurrentLevel != null ? (GameSceneManager.Singleton().mCurrentLevel.m_MainType.ToString()+"_"+GameSceneManager.Singleton().mCurrentLevel.m_SubType) : string.Empty;
    }

    void OnLog(string log, string stackTrace, UnityEngine.LogType type)
    {
        if (mCacheList.Contains(stackTrace))
            return;

        mCacheList.Add(stackTrace);
        if (type == LogType.Assert || type == LogType.Error || type == LogType.Exception)
        {
            tmpStr = (type.ToString() + ":" + log + "\n[{In Scene:" + GetSceneName() + "}{SceneType:" + GetRaceType() + "}{In UI:" + GetCurrentUIName() + "}{GameCostTime:" + GetInGameTime() + "}--{" + GetUserID() + "}]\n" + stackTrace);
            // An Error log qualifies only when the built text contains NullReferenceException;
            // asserts and exceptions always qualify.
            if (type == LogType.Assert || type == LogType.Exception || tmpStr.Contains("NullReferenceException"))
            {
                // In mode 1 the report text is built but nothing is forwarded from here.
                if (mIsInitBuyly == 2)
                    Debug_Crash.Singleton().AppendErrorInfo(tmpStr);
            }
        }
    }
}
