using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using zenvodor.protocol.c2ls;
using static zenvodor.protocol.ss2c;

/// <summary>
/// A fresh engine with the game server stand-in run in this process on a free loopback port and
/// the client's net objects: UserDataConfigInfo, NetClient with NetReLoginFlow and NetGameFlow, and
/// a probe watching the character list, the character info and the scene entry. Test classes
/// make one in their constructor and dispose of it in Dispose; more events are watched with
/// m_Probe.Watch. RunUntil is static, for tests without a session too.
/// </summary>
public class GameSession : IDisposable
{
    public GameServer m_Server;
    public NetTests.NetProbe m_Probe;

    /// <summary>
    /// The server answers from the shipped tables (Resources/Config).
    /// </summary>
    public GameSession() : this(new ServerSettings { m_ConfigFolder = ConfigFolder() })
    {
    }

    /// <summary>
    /// The server runs with the given settings, on a free port whatever their port.
    /// </summary>
    public GameSession(ServerSettings settings)
    {
        EngineHost.Reset();
        settings.m_Port = 0;
        m_Server = new GameServer(settings);
        m_Server.Start();

        GlobalConst.IsSocketEncode = true;
        new GameObject("UserDataConfigInfo");
        GameObject net = new GameObject("NetClient");
        net.AddComponent<NetClient>();
        net.AddComponent<NetReLoginFlow>();
        net.AddComponent<NetGameFlow>();
        m_Probe = new GameObject("NetProbe").AddComponent<NetTests.NetProbe>();
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST, GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE,
            GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO);
    }

    public void Dispose()
    {
        m_Server.Stop();
        EngineHost.Reset();
    }

    /// <summary>
    /// The repo's root folder (the tests build outside the repo, so it is found from this file).
    /// </summary>
    public static string RepoFolder([System.Runtime.CompilerServices.CallerFilePath] string thisFile = "")
    {
        return Path.GetDirectoryName(Path.GetDirectoryName(thisFile));
    }

    /// <summary>
    /// The shipped tables (Resources/Config).
    /// </summary>
    public static string ConfigFolder()
    {
        return Path.Combine(RepoFolder(), "Resources", "Config");
    }

    /// <summary>
    /// Runs frames until done holds; fails after 10 seconds.
    /// </summary>
    public static void RunUntil(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed.TotalSeconds < 10)
        {
            EngineHost.Tick(0.02f);
            Thread.Sleep(2);
        }
        Assert.True(done(), "timed out");
    }

    /// <summary>
    /// Connects with the account and password, as UILogin does on its login button.
    /// </summary>
    public void Login(string account, string password)
    {
        GlobalValueManager.SetAccount(account);
        GlobalValueManager.SetPSW(password);
        m_Probe.SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new string[] { "127.0.0.1", m_Server.Port.ToString() });
    }

    /// <summary>
    /// Developer login with a new account; the character is created, as UICreateCharacter does
    /// once the name is accepted, and enters the main scene. Returns its char id.
    /// </summary>
    public uint EnterGame(string account, string name)
    {
        Login(account, "secret");
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST].Count > 0);
        ReqCreateCharacter req = new ReqCreateCharacter();
        req.char_data.name = name;
        m_Probe.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CREATE_CHARACTER, req);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count > 0);
        return m_Probe.Last<CharacterInfo>(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO).char_info.char_id;
    }

    /// <summary>
    /// The server's record of the account's first character.
    /// </summary>
    public Character CharacterOf(string account)
    {
        return m_Server.m_Accounts.Find(account).m_Characters[0];
    }
}

/// <summary>
/// Serves a folder on a free loopback port, as `python3 -m http.server` does for the start.
/// </summary>
public sealed class ResourceServer : IDisposable
{
    readonly HttpListener m_Listener = new HttpListener();
    readonly string m_Folder;
    public readonly string Url;

    public ResourceServer(string vFolder)
    {
        m_Folder = vFolder;
        TcpListener vProbe = new TcpListener(IPAddress.Loopback, 0);
        vProbe.Start();
        int vPort = ((IPEndPoint)vProbe.LocalEndpoint).Port;
        vProbe.Stop();
        Url = "http://127.0.0.1:" + vPort + "/";
        m_Listener.Prefixes.Add(Url);
        m_Listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (m_Listener.IsListening)
        {
            HttpListenerContext vContext;
            try
            {
                vContext = m_Listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                string vFile = Path.Combine(m_Folder, vContext.Request.Url.AbsolutePath.TrimStart('/'));
                if (File.Exists(vFile))
                {
                    byte[] vBytes = File.ReadAllBytes(vFile);
                    vContext.Response.OutputStream.Write(vBytes, 0, vBytes.Length);
                }
                else
                {
                    vContext.Response.StatusCode = 404;
                }
                vContext.Response.Close();
            }
            catch (Exception)
            {
                // The client went away; the next request is served.
            }
        }
    }

    public void Dispose()
    {
        m_Listener.Close();
    }
}
