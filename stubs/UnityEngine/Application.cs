// Stand-in for the Unity engine's Application: data folders and platform set by the host (EngineHost),
// log callbacks, OpenURL (logged), Quit (asks the host to stop), LoadLevel (clears the scene).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Application reads its paths and platform from internal fields that the host fills, and Reset
    /// returns the rest of its static state to defaults. Level loads happen at once: they record
    /// the name and index, zero the level time, unload the scene and notify the host, while
    /// additive loads only record.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        PS3 = 9,
        XBOX360 = 10,
        Android = 11,
        NaCl = 12,
        LinuxPlayer = 13,
        FlashPlayer = 15,
        LinuxEditor = 16,
        WebGLPlayer = 17,
        MetroPlayerX86 = 18,
        WSAPlayerX86 = 18,
        MetroPlayerX64 = 19,
        WSAPlayerX64 = 19,
        MetroPlayerARM = 20,
        WSAPlayerARM = 20,
        WP8Player = 21,
        BB10Player = 22,
        BlackBerryPlayer = 22,
        TizenPlayer = 23,
        PSP2 = 24,
        PS4 = 25,
        PSM = 26,
        XboxOne = 27
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone = true;

        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_IsDone ? 1f : 0f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; }
    }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static string s_PersistentDataPath = "";
        internal static string s_DataPath = "";
        internal static string s_StreamingAssetsPath = "";
        internal static string s_TemporaryCachePath = "";
        internal static RuntimePlatform s_Platform = RuntimePlatform.WindowsPlayer;
        internal static bool s_QuitRequested;
        internal static List<string> s_OpenedUrls = new List<string>();
        internal static string s_LoadedLevelName = "";
        internal static int s_LoadedLevel;
        static List<LogCallback> s_LogCallbacks = new List<LogCallback>();

        internal static void Reset()
        {
            s_QuitRequested = false;
            s_OpenedUrls.Clear();
            s_LogCallbacks.Clear();
            s_LoadedLevelName = "";
            s_LoadedLevel = 0;
            logMessageReceived = null;
            logMessageReceivedThreaded = null;
            targetFrameRate = -1;
            runInBackground = false;
            backgroundLoadingPriority = ThreadPriority.Normal;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public static string persistentDataPath { get { return s_PersistentDataPath; } }
        public static string dataPath { get { return s_DataPath; } }
        public static string streamingAssetsPath { get { return s_StreamingAssetsPath; } }
        public static string temporaryCachePath { get { return s_TemporaryCachePath; } }
        public static RuntimePlatform platform { get { return s_Platform; } }

        public static bool isEditor
        {
            get
            {
                return s_Platform == RuntimePlatform.WindowsEditor || s_Platform == RuntimePlatform.OSXEditor || s_Platform == RuntimePlatform.LinuxEditor;
            }
        }

        public static bool isMobilePlatform
        {
            get { return s_Platform == RuntimePlatform.Android || s_Platform == RuntimePlatform.IPhonePlayer || s_Platform == RuntimePlatform.WP8Player; }
        }

        public static bool isPlaying { get { return true; } }
        public static bool isWebPlayer { get { return false; } }
        public static bool isLoadingLevel { get { return false; } }
        public static bool isShowingSplashScreen { get { return false; } }
        public static string unityVersion { get { return "4.6.9f1"; } }
        public static string version { get; set; } = "1.0";
        public static string bundleIdentifier { get; set; } = "";
        public static string companyName { get; set; } = "";
        public static string productName { get; set; } = "";
        public static string cloudProjectId { get { return ""; } }
        public static string absoluteURL { get { return ""; } }
        public static string srcValue { get { return ""; } }
        public static int levelCount { get { return 1; } }
        public static int loadedLevel { get { return s_LoadedLevel; } }
        public static string loadedLevelName { get { return s_LoadedLevelName; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.ChineseSimplified;

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        public static void RegisterLogCallback(LogCallback handler)
        {
            // Replaces any earlier handler. The threaded variant shares this single slot, so
            // registering one drops the other.
            s_LogCallbacks.Clear();
            if (handler != null)
            {
                s_LogCallbacks.Add(handler);
            }
        }

        public static void RegisterLogCallbackThreaded(LogCallback handler)
        {
            RegisterLogCallback(handler);
        }

        static bool s_InLogCallback;

        internal static void CallLogCallbacks(string condition, string stackTrace, LogType type)
        {
            // Returns at once while a callback is running, so a callback that logs cannot recurse.
            // An exception from one callback skips the remaining ones and is written to stderr.
            if (s_InLogCallback)
            {
                return;
            }
            s_InLogCallback = true;
            try
            {
                foreach (LogCallback callback in s_LogCallbacks.ToArray())
                {
                    callback(condition, stackTrace, type);
                }
                if (logMessageReceived != null)
                {
                    logMessageReceived(condition, stackTrace, type);
                }
                if (logMessageReceivedThreaded != null)
                {
                    logMessageReceivedThreaded(condition, stackTrace, type);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("log callback failed: " + e.Message);
            }
            finally
            {
                s_InLogCallback = false;
            }
        }

        public static void OpenURL(string url)
        {
            s_OpenedUrls.Add(url);
            Console.Out.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Only sets a flag for the host; the program keeps running.
            s_QuitRequested = true;
        }

        public static void CancelQuit()
        {
            s_QuitRequested = false;
        }

        public static void LoadLevel(int index)
        {
            // Names the level "level" plus its index, unlike Unity, which uses the scene's build
            // name.
            LoadLevelByName("level" + index, index);
        }

        public static void LoadLevel(string name)
        {
            LoadLevelByName(name, 0);
        }

        public static void LoadLevelAdditive(string name)
        {
            s_LoadedLevelName = name;
        }

        public static void LoadLevelAdditive(int index)
        {
            s_LoadedLevel = index;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            // Loads synchronously, then returns an operation that is already done with progress 1.
            LoadLevel(name);
            return new AsyncOperation();
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            LoadLevel(index);
            return new AsyncOperation();
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            LoadLevelAdditive(name);
            return new AsyncOperation();
        }

        static void LoadLevelByName(string name, int index)
        {
            s_LoadedLevelName = name;
            s_LoadedLevel = index;
            Time.s_TimeSinceLevelLoad = 0f;
            Scene.UnloadScene();
            EngineHost.CallLevelLoaded(name);
        }

        public static bool CanStreamedLevelBeLoaded(string levelName)
        {
            return true;
        }

        public static bool CanStreamedLevelBeLoaded(int levelIndex)
        {
            return true;
        }

        public static void ExternalCall(string functionName, params object[] args)
        {
        }

        public static void ExternalEval(string script)
        {
        }

        public static void CaptureScreenshot(string filename)
        {
        }

        public static void CaptureScreenshot(string filename, int superSize)
        {
        }
    }
}
