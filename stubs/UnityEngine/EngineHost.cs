// Host side of the engine stand-in (no such class in the real engine): the start program and the tests set the
// data folders and the Resources folder here, feed input, run frames and reset everything between tests.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static event Action<string> LevelLoaded;

        // Data folders: persistentDataPath, dataPath, streamingAssetsPath, temporaryCachePath (created if missing).
        public static void SetDataFolders(string persistentDataPath, string dataPath, string streamingAssetsPath, string temporaryCachePath)
        {
            Application.s_PersistentDataPath = Prepare(persistentDataPath);
            Application.s_DataPath = Prepare(dataPath);
            Application.s_StreamingAssetsPath = Prepare(streamingAssetsPath);
            Application.s_TemporaryCachePath = Prepare(temporaryCachePath);
            PlayerPrefs.Reset();
            SystemInfo.Reset();
        }

        // All four folders under one root: persistent/, data/, data/StreamingAssets/, cache/.
        public static void SetDataRoot(string root)
        {
            SetDataFolders(Path.Combine(root, "persistent"), Path.Combine(root, "data"), Path.Combine(root, "data", "StreamingAssets"), Path.Combine(root, "cache"));
        }

        static string Prepare(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return "";
            }
            string full = Path.GetFullPath(path);
            Directory.CreateDirectory(full);
            return full.Replace('\\', '/');
        }

        public static string ResourcesFolder
        {
            get { return Resources.s_Root; }
            set
            {
                Resources.s_Root = string.IsNullOrEmpty(value) ? "" : Path.GetFullPath(value);
                Resources.Reset();
                Prefabs.Reset();
            }
        }

        public static RuntimePlatform Platform
        {
            get { return Application.s_Platform; }
            set { Application.s_Platform = value; }
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.s_Width = width;
            Screen.s_Height = height;
        }

        // True once the game called Application.Quit().
        public static bool QuitRequested
        {
            get { return Application.s_QuitRequested; }
        }

        public static IList<string> OpenedUrls
        {
            get { return Application.s_OpenedUrls.AsReadOnly(); }
        }

        // When true (the default) each frame first waits for the WWW requests still running, so runs that
        // do not sleep between frames (tests, scripted starts) see answers as a real-time run would.
        public static bool WaitForRequests = true;

        // Runs one frame of deltaTime seconds: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate,
        // end-of-frame coroutines, destroys.
        public static void Tick(float deltaTime)
        {
            if (WaitForRequests)
            {
                WWW.WaitForPending();
            }
            Time.Advance(deltaTime);
            Scene.RunFrame();
            Input.EndFrame();
        }

        // The player leaves the app (true) or comes back to it (false): every active script gets
        // OnApplicationFocus and OnApplicationPause, in the order a phone gives them.
        public static void Pause(bool paused)
        {
            string[] order = paused ? new[] { "OnApplicationFocus", "OnApplicationPause" } : new[] { "OnApplicationPause", "OnApplicationFocus" };
            foreach (string message in order)
            {
                object value = message == "OnApplicationPause" ? paused : !paused;
                foreach (GameObject go in Scene.LiveObjects())
                {
                    if (go.activeInHierarchy)
                    {
                        Messages.Send(go, message, value, false);
                    }
                }
            }
        }

        // Runs frames of deltaTime seconds until the given time has passed (or the game asked to quit).
        public static void Run(float seconds, float deltaTime)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end - 1e-4f && !QuitRequested)
            {
                Tick(deltaTime);
            }
        }

        // Destroys every object and clears time, input, prefs cache, log callbacks and loaded resources.
        public static void Reset()
        {
            foreach (GameObject root in Scene.Roots())
            {
                Scene.DestroyNow(root);
            }
            Scene.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Prefabs.Reset();
            Application.Reset();
            SystemInfo.Reset();
            LevelLoaded = null;
        }

        // Fills a component's serialized Component/GameObject fields with blank children, as the engine
        // fills a scene object's references before Awake.
        public static void FillReferences(Component component)
        {
            Prefabs.FillReferences(component, 0);
        }

        // The root objects now in the scene.
        public static GameObject[] RootObjects()
        {
            return Scene.Roots().ToArray();
        }

        // ---- input ----

        public static void PressKey(KeyCode key)
        {
            Input.SetKey(key, true);
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.SetKey(key, false);
        }

        public static void SetButton(string name, bool held)
        {
            Input.SetButton(name, held);
        }

        public static void SetAxis(string name, float value)
        {
            Input.SetAxis(name, value);
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.s_MousePosition = position;
        }

        public static void SetAcceleration(Vector3 acceleration)
        {
            Input.s_Acceleration = acceleration;
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.SetTouches(touches);
        }

        public static void TypeText(string text)
        {
            Input.AddInputString(text);
        }

        internal static void CallLevelLoaded(string name)
        {
            if (LevelLoaded != null)
            {
                LevelLoaded(name);
            }
        }
    }
}
