/*
 * Starts the Android push notification plugin and forwards app pause and resume to it. InitPush
 * must run first: until it succeeds, pause events are ignored. On other platforms every call does
 * nothing.
 */
using UnityEngine;

public class GamePushManager : MonoBehaviour {

    //That control a Application media and other events

    private static GamePushManager m_Interface = null;
    /// <summary>
    /// Set only after the Android plugin call. An empty URL or a non-Android platform leaves it
    /// false, so OnApplicationPause never reaches the plugin.
    /// </summary>
    private bool mIsInit = false;
    public static GamePushManager Singleton()
    {
        return m_Interface;
    }

    void Awake()
    {
        m_Interface = this;
    }


    public void InitPush(string URL, string SubURL, int DeltaTime)
    {
        if (string.IsNullOrEmpty(URL))
            return;
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var pluginClass = new AndroidJavaClass(
                        "com.belravel.car.push.GamePush"))
            {
                // The base and sub URL are joined by plain concatenation, so any separator must
                // already be in one of them. DeltaTime is passed on unchanged.
                string reqURL = URL + SubURL;
                Debug.Log("InitPush:" + reqURL);
                pluginClass.CallStatic("InitNotificationURL", reqURL, (int)DeltaTime);
            }

            mIsInit = true;
        }
    }

    /// <summary>
    /// Pausing maps to the plugin's stop call and resuming to its resume call.
    /// </summary>
    void OnApplicationPause(bool IsPause)
    {
        if (!mIsInit)
            return;
        if (IsPause)
        {
            OnStop();
        }
        else
        {
            OnResume();
        }
    }

    private void OnResume()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Each call makes a fresh handle to the plugin class, and using disposes it right
            // after the static call.
            using (var pluginClass = new AndroidJavaClass(
                        "com.belravel.car.push.GamePush"))
            {
                Debug.Log("Push On Resume");
                pluginClass.CallStatic("OnResume");
            }
        }
    }

    private void OnStop()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var pluginClass = new AndroidJavaClass(
                        "com.belravel.car.push.GamePush"))
            {
                Debug.Log("Push On Stop");
                pluginClass.CallStatic("OnStop");
            }
        }
    }
}
