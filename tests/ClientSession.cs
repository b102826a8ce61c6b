using System.Collections.Generic;
using System.IO;
using GameServerStandIn;
using UnityEngine;
using static GameSession;

/// <summary>
/// The started client (run/Program.cs scene, tables loaded by the boot) on a fresh data folder,
/// with the game server stand-in on a free loopback port and the resource server (Resources/Server)
/// run in this process; then driven through its screens as a person drives the start on standard
/// input. Test classes make one where they start the client and dispose of it in Dispose; events
/// are watched with Watch once the scene has started.
/// </summary>
public class ClientSession : System.IDisposable
{
    public GameServer m_Server;
    public ResourceServer m_Resources;
    public NetTests.NetProbe m_Probe;

    /// <summary>
    /// The engine reset on the data folder (under the temp folder, emptied first), the server
    /// run with the given settings on a free port whatever their port, then the scene started with
    /// the start's arguments.
    /// </summary>
    public ClientSession(string folder, ServerSettings settings, params string[] args)
    {
        EngineHost.Reset();
        string root = Path.Combine(Path.GetTempPath(), folder);
        if (Directory.Exists(root))
        {
            Directory.Delete(root, true);
        }
        EngineHost.SetDataRoot(root);
        EngineHost.ResourcesFolder = Path.Combine(RepoFolder(), "Resources");
        settings.m_Port = 0;
        m_Server = new GameServer(settings);
        m_Server.Start();
        m_Resources = new ResourceServer(Path.Combine(RepoFolder(), "Resources", "Server"));
        PlayerPrefs.SetString(GlobalValueManager.KEY_RES_SERVER_URL, m_Resources.Url);
        Program.StartScene(new List<string>(args));
    }

    public void Dispose()
    {
        m_Server.Stop();
        m_Resources.Dispose();
        EngineHost.Reset();
    }

    /// <summary>
    /// Watches the events with the probe, made on the first call.
    /// </summary>
    public NetTests.NetProbe Watch(params uint[] ids)
    {
        if (m_Probe == null)
        {
            m_Probe = new GameObject("NetProbe").AddComponent<NetTests.NetProbe>();
        }
        m_Probe.Watch(ids);
        return m_Probe;
    }

    /// <summary>
    /// Whether the screen is shown.
    /// </summary>
    public static bool Shows(string screen)
    {
        return UIManager.Singleton() != null && UIManager.Singleton().GetCurrentUIWithName(screen) != null;
    }

    /// <summary>
    /// Waits with the start's own wait command (at most 30 s) until the start's screen list has
    /// the text; returns whether it has.
    /// </summary>
    public static bool WaitFor(string text)
    {
        for (int i = 0; i < 60 && !Program.Screens().Contains(text); i++)
        {
            Program.Command("wait 0.5", false);
        }
        return Program.Screens().Contains(text);
    }

    /// <summary>
    /// Developer login on UILogin: its fields and its login button.
    /// </summary>
    public void Login(string account)
    {
        Program.Command("type m_Account " + account, false);
        Program.Command("type m_Password secret", false);
        Program.Command("type m_IP 127.0.0.1", false);
        Program.Command("type m_Port " + m_Server.Port, false);
        Program.Command("click UILogin_Login", false);
    }

    /// <summary>
    /// The creation screen's name field and its start button.
    /// </summary>
    public static void CreateCharacter(string name)
    {
        Program.Command("type m_CharInput " + name, false);
        Program.Command("click startButton", false);
    }

    /// <summary>
    /// The title bar's setting button, the account page's logout, then the developer login of the
    /// account again: a new login of its character; returns once the main interface is shown and
    /// the scene reply has come, the last of the entry's messages after the character info (the
    /// lists the screens are built from come in between).
    /// </summary>
    public void LogInAgain(string account)
    {
        List<object> entered = Watch(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE).m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE];
        int before = entered.Count;
        Program.Command("click settingButton", false);
        RunUntil(() => GameObject.Find("Logout") != null);
        Program.Command("click Logout", false);
        RunUntil(() => Shows("UILogin"));
        Login(account);
        RunUntil(() => Shows("UIMainInterface") && entered.Count > before);
    }

    /// <summary>
    /// Developer login of a new account whose character (named the account and "x") is created
    /// on the creation screen; returns once the main interface is shown and the creation screen
    /// has closed on the scene reply, which can come a frame after the character info.
    /// </summary>
    public void EnterMain(string account)
    {
        Login(account);
        RunUntil(() => GameObject.Find("startButton") != null);
        CreateCharacter(account + "x");
        RunUntil(() => Shows("UIMainInterface") && !Shows("UIPPCreateCharacter"));
    }
}
