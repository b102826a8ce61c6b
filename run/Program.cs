// The start of the client on a machine with no screen: sets the data folders and the Resources folder, makes
// the objects of the first scene with their scripts (by type name, only those in the Game assembly), then runs
// frames at 40 fps and reads commands on standard input (see README.md, "Start").
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    const float FrameTime = 1f / 40f;
    const int ScriptedFrameSleepMs = 5;
    static DateTime s_ResumeAt = DateTime.MinValue;

    // The first scene's objects and the scripts each carries; "Prefix*" takes every script of that prefix, "-Name" a
    // script that is there but disabled (its Start does not run; the login screens call it after login).
    static readonly string[][] s_Scene =
    {
        new[] { "UserDataConfigInfo" },
        new[] { "Framework", "UIManager", "Facade", "ResourcesManager", "HttpRequest", "NetClient", "AssetBundleManager", "UIGuideManager" },
        new[] { "UICamera_0", "Camera", "AudioListener", "UICamera" },
        new[] { "Main", "MainUI", "LoadProgressManager", "DownLoadManager", "DownLoadSingleFileMgr", "DownLoadUtils",
            "DataUserManager", "GameSceneManager", "NetGameFlow", "NetReLoginFlow", "GamePlatformManager", "SoundManager",
            "GateIPRequest", "IncrementalUpdateManager", "CrashListener", "Debug_Crash", "WebViewManager", "VoiceController", "VoiceChatManager", "VoiceRecord", "WeChatShare",
            "VoiceDataManager", "DataUpload", "DataPathRecord", "DetectorsListen", "-MainGreenHand", "CarResourcesManager",
            "GirlResourcesManager", "GamePushManager", "LoactionNotification", "IxvoNoThirdParty", "PlatformsPortal_*", "SDK*Manager", "SDK*JavaMsgReceiver" },
    };

    static List<Assembly> s_Assemblies = new List<Assembly>();
    static Type s_UIBase;

    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".altavex");
        string resources = Path.Combine(FindRepoRoot(), "Resources");
        List<string> sets = new List<string>();
        bool realtime = !Console.IsInputRedirected;
        for (int i = 0; i < args.Length; i++)
        {
            string next = i + 1 < args.Length ? args[i + 1] : null;
            switch (args[i])
            {
                case "--data": data = next; i++; break;
                case "--resources": resources = next; i++; break;
                case "--set": sets.Add(next); i++; break;
                case "--platform": EngineHost.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), next); i++; break;
                case "--realtime": realtime = true; break;
                default:
                    Console.Error.WriteLine("usage: Run [--data DIR] [--resources DIR] [--set [Type.]field=value]... [--platform NAME] [--realtime]");
                    return 2;
            }
        }
        EngineHost.SetDataFolders(data, Path.Combine(data, "Data"), Path.Combine(data, "Data", "StreamingAssets"), Path.Combine(data, "Cache"));
        EngineHost.ResourcesFolder = resources;
        StartScene(sets);
        EngineHost.Tick(FrameTime);
        if (realtime)
        {
            EngineHost.WaitForRequests = false;
            RunRealtime();
        }
        else
        {
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null && Command(line.Trim(), false))
            {
            }
        }
        return 0;
    }

    static string FindRepoRoot()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                if (File.Exists(Path.Combine(d.FullName, "Game.csproj")))
                {
                    return d.FullName;
                }
            }
        }
        return Directory.GetCurrentDirectory();
    }

    // Scripts of that name (or "Prefix*Suffix" pattern) in the game, the engine or the plug-ins; the first for a plain name.
    static List<Type> ScriptsNamed(string name)
    {
        List<Type> found = new List<Type>();
        int star = name.IndexOf('*');
        foreach (Assembly assembly in s_Assemblies)
        {
            foreach (Type t in assembly.GetTypes())
            {
                bool match = star < 0 ? t.Name == name : t.Name.StartsWith(name.Substring(0, star)) && t.Name.EndsWith(name.Substring(star + 1));
                if (match && !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(Component).IsAssignableFrom(t))
                {
                    found.Add(t);
                    if (star < 0)
                    {
                        return found;
                    }
                }
            }
        }
        return found;
    }

    // Makes the first scene in the engine as set up (data folders, Resources); also used by the boot test.
    public static void StartScene(List<string> sets)
    {
        s_Assemblies.Clear();
        foreach (string name in new[] { "Game", "UnityEngine", "Plugins" })
        {
            s_Assemblies.Add(Assembly.Load(name));
        }
        s_UIBase = s_Assemblies[0].GetType("UIBase");
        BuildScene(sets);
    }

    // Objects are made inactive, get their scripts, references and switches, then wake in order, as a scene loads.
    static void BuildScene(List<string> sets)
    {
        List<GameObject> objects = new List<GameObject>();
        foreach (string[] entry in s_Scene)
        {
            GameObject go = new GameObject(entry[0]);
            go.SetActive(false);
            for (int i = 1; i < entry.Length; i++)
            {
                bool disabled = entry[i].StartsWith("-");
                foreach (Type t in ScriptsNamed(entry[i].TrimStart('-')))
                {
                    if (go.GetComponent(t) == null)
                    {
                        Component added = go.AddComponent(t);
                        EngineHost.FillReferences(added);
                        if (disabled)
                        {
                            ((Behaviour)added).enabled = false;
                        }
                    }
                }
            }
            objects.Add(go);
        }
        GameObject camera = objects[2];
        camera.tag = "Audio";
        camera.layer = LayerMask.NameToLayer("UI");
        SetGreenHandValues(objects[3]);
        foreach (string set in sets)
        {
            Set(set);
        }
        foreach (GameObject go in objects)
        {
            go.SetActive(true);
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            LocalNotifications.RegisterApp(objects[3]);
        }
    }

    // MainGreenHand's inspector values, which the boot scene held: the tutorial level of the config tables (the
    // Instance row of MainType GreenHand: its id, map, rule, time and lap limits of MatchParam (1 time, 2 laps)
    // and AI count), raced in the first car of the Car table with its units and the first driver model.
    static void SetGreenHandValues(GameObject main)
    {
        MainGreenHand greenHand = main.GetComponent<MainGreenHand>();
        string config = Path.Combine(EngineHost.ResourcesFolder ?? "", "Config");
        if (greenHand == null || !File.Exists(Path.Combine(config, "Instance.xml")))
        {
            return;
        }
        System.Xml.XmlElement level = FirstRow(config, "Instance", "MainType", ((int)JalvoLiaMainType.GreenHand).ToString());
        System.Xml.XmlElement car = FirstRow(config, "Car", null, null);
        System.Xml.XmlElement model = FirstRow(config, "Model", null, null);
        if (level == null || car == null)
        {
            return;
        }
        greenHand.LevelID = int.Parse(level.GetAttribute("ID"));
        greenHand.MapID = level.GetAttribute("MapPrefab");
        greenHand.MainType = JalvoLiaMainType.GreenHand;
        greenHand.SubType = (JalvoLiaRuleType)int.Parse(level.GetAttribute("SubType"));
        string[] types = level.GetAttribute("MatchParam_Type").Split(',');
        string[] values = level.GetAttribute("MatchParam_Value").Split(',');
        for (int i = 0; i < types.Length && i < values.Length; i++)
        {
            if (types[i] == "1")
            {
                greenHand.LimitTime = float.Parse(values[i], CultureInfo.InvariantCulture);
            }
            else if (types[i] == "2")
            {
                greenHand.LimitLap = int.Parse(values[i]);
            }
        }
        greenHand.AICount = int.Parse(level.GetAttribute("NPC_Count"));
        greenHand.ActiveAI = greenHand.AICount > 0;
        TmpMainGameCarInfo carInfo = new TmpMainGameCarInfo();
        carInfo.CarID = int.Parse(car.GetAttribute("Id"));
        carInfo.CarMainUnit = Array.ConvertAll(car.GetAttribute("MainUnit").Split(','), int.Parse);
        carInfo.CarSubUnit = Array.ConvertAll(car.GetAttribute("SubUnit").Split(','), int.Parse);
        greenHand.mCarInfo = new[] { carInfo };
        greenHand.ModelID = model == null ? new int[0] : new[] { int.Parse(model.GetAttribute("Id")) };
    }

    static System.Xml.XmlElement FirstRow(string config, string table, string attribute, string value)
    {
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        doc.Load(Path.Combine(config, table + ".xml"));
        foreach (System.Xml.XmlNode node in doc.DocumentElement.ChildNodes)
        {
            System.Xml.XmlElement row = node as System.Xml.XmlElement;
            if (row != null && (attribute == null || row.GetAttribute(attribute) == value))
            {
                return row;
            }
        }
        return null;
    }

    // "field=value" sets a MainUI switch; "Type.field=value" a field of another scene script.
    static void Set(string assignment)
    {
        int eq = assignment.IndexOf('=');
        string name = assignment.Substring(0, eq);
        string value = assignment.Substring(eq + 1);
        string typeName = name.Contains(".") ? name.Substring(0, name.IndexOf('.')) : "MainUI";
        string fieldName = name.Substring(name.IndexOf('.') + 1);
        foreach (GameObject root in EngineHost.RootObjects())
        {
            Component c = root.GetComponent(typeName);
            FieldInfo field = c == null ? null : c.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null)
            {
                Type ft = field.FieldType;
                field.SetValue(c, ft.IsEnum ? Enum.Parse(ft, value) : Convert.ChangeType(value, ft, CultureInfo.InvariantCulture));
                return;
            }
        }
        Console.Error.WriteLine("--set: no field " + name);
    }

    static void RunRealtime()
    {
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line.Trim());
            }
            lines.Add("quit");
        });
        reader.IsBackground = true;
        reader.Start();
        DateTime next = DateTime.UtcNow;
        while (!EngineHost.QuitRequested)
        {
            string line;
            // After "wait" no command is taken until its time has passed; frames go on meanwhile.
            while (DateTime.UtcNow >= s_ResumeAt && lines.TryTake(out line))
            {
                if (!Command(line, true))
                {
                    return;
                }
            }
            EngineHost.Tick(FrameTime);
            next = next.AddSeconds(FrameTime);
            TimeSpan sleep = next - DateTime.UtcNow;
            if (sleep > TimeSpan.Zero)
            {
                Thread.Sleep(sleep);
            }
            else
            {
                next = DateTime.UtcNow;
            }
        }
    }

    // Runs one command; false to stop.
    public static bool Command(string line, bool realtime)
    {
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return true;
        }
        string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        switch (parts[0])
        {
            case "quit":
                // The player leaves the app: its scripts hear it go to the background first.
                EngineHost.Pause(true);
                return false;
            case "wait":
                float seconds = float.Parse(parts[1], CultureInfo.InvariantCulture);
                if (realtime)
                {
                    s_ResumeAt = DateTime.UtcNow.AddSeconds(seconds);
                    return true;
                }
                // Sockets and downloads work on threads in real time: each frame leaves them a moment.
                float end = Time.realtimeSinceStartup + seconds;
                while (Time.realtimeSinceStartup < end - 1e-4f && !EngineHost.QuitRequested)
                {
                    EngineHost.Tick(FrameTime);
                    Thread.Sleep(ScriptedFrameSleepMs);
                }
                return true;
            case "click":
                GameObject target = FindNamed(parts.Length > 1 ? parts[1] : "");
                if (target == null)
                {
                    Console.WriteLine("no active object " + (parts.Length > 1 ? parts[1] : ""));
                    return true;
                }
                target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                return true;
            case "type":
                GameObject field = parts.Length > 1 ? FindNamed(parts[1]) : null;
                Component slider = field == null ? null : field.GetComponent("UISlider");
                if (slider != null)
                {
                    // A slider takes a value from 0 to 1, which fires its onChange.
                    SetMember(slider, "value", float.Parse(parts.Length > 2 ? parts[2] : "0", CultureInfo.InvariantCulture));
                    return true;
                }
                Component popup = field == null ? null : field.GetComponent("UIPopupList");
                if (popup != null)
                {
                    // A popup list takes the text of one of its entries, as picking it does (fires its onChange).
                    SetMember(popup, "value", parts.Length > 2 ? parts[2] : "");
                    return true;
                }
                Component input = field == null ? null : field.GetComponent("UIInput") ?? FirstInChildren(field, "UIInput");
                if (input == null)
                {
                    // A screen field that is the label of an input (the prefab stand-in makes it a bare UILabel)
                    // shows what is typed, as the input would set it.
                    Component label = field == null ? null : field.GetComponent("UILabel");
                    if (label == null)
                    {
                        Console.WriteLine("no input " + (parts.Length > 1 ? parts[1] : ""));
                        return true;
                    }
                    SetMember(label, "text", parts.Length > 2 ? parts[2] : "");
                    return true;
                }
                SetMember(input, "value", parts.Length > 2 ? parts[2] : "");
                return true;
            case "screens":
                Console.Write(Screens());
                return true;
            default:
                Console.WriteLine("commands: click NAME | type NAME TEXT | wait SECONDS | screens | quit");
                return true;
        }
    }

    // The active object of that name or path ("Parent/Child"); "NAME#N" is the N-th of them (from 1) where a name
    // repeats, such as the tabs of a list.
    public static GameObject FindNamed(string name)
    {
        int hash = name.LastIndexOf('#');
        int nth;
        if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out nth))
        {
            return GameObject.Find(name);
        }
        string[] path = name.Substring(0, hash).Split('/');
        foreach (Object found in Object.FindObjectsOfType(typeof(Transform)))
        {
            Transform at = (Transform)found;
            int i = path.Length - 1;
            for (Transform up = at; i >= 0 && up != null && up.name == path[i]; up = up.parent)
            {
                i--;
            }
            if (i < 0 && at.gameObject.activeInHierarchy && --nth == 0)
            {
                return at.gameObject;
            }
        }
        return null;
    }

    static Component FirstInChildren(GameObject go, string typeName)
    {
        foreach (Component c in go.GetComponentsInChildren<Component>())
        {
            if (c.GetType().Name == typeName)
            {
                return c;
            }
        }
        return null;
    }

    static void SetMember(object target, string name, object value)
    {
        PropertyInfo property = target.GetType().GetProperty(name);
        if (property != null)
        {
            property.SetValue(target, value);
            return;
        }
        FieldInfo field = target.GetType().GetField(name);
        if (field != null)
        {
            field.SetValue(target, value);
        }
    }

    static object GetMember(object target, string name)
    {
        PropertyInfo property = target.GetType().GetProperty(name);
        if (property != null)
        {
            return property.GetValue(target);
        }
        FieldInfo field = target.GetType().GetField(name);
        return field == null ? null : field.GetValue(target);
    }

    // Open screens: active objects carrying a UIBase with no UIBase above them, and their active labels' text.
    public static string Screens()
    {
        StringBuilder sb = new StringBuilder();
        if (s_UIBase == null)
        {
            return sb.ToString();
        }
        foreach (Object found in Object.FindObjectsOfType(s_UIBase))
        {
            Component screen = (Component)found;
            Transform up = screen.transform.parent;
            while (up != null && up.GetComponent(s_UIBase) == null)
            {
                up = up.parent;
            }
            if (up != null)
            {
                continue;
            }
            sb.Append(screen.gameObject.name).Append(" (").Append(screen.GetType().Name).Append(")\n");
            foreach (Component c in screen.GetComponentsInChildren<Component>())
            {
                if (c.GetType().Name == "UILabel")
                {
                    object text = GetMember(c, "text");
                    if (text != null && text.ToString().Length > 0)
                    {
                        sb.Append("  ").Append(c.gameObject.name).Append(": ").Append(text).Append('\n');
                    }
                }
            }
        }
        return sb.ToString();
    }
}
