using System;
using System.Collections.Generic;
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
/// Races entered from their start screens in the started client (run/Program.cs scene, tables
/// loaded by the boot) against the game server stand-in on a free loopback port: ReqTransfer ⇒
/// EnterScene → EVENT_FIGHT_INIT_LEVEL → GameSceneManager's race → the race's own end →
/// ReqCalcInstanceResult ⇒ RepInstanceResult → result screen.
/// </summary>
[Collection("Engine")]
public class RacingTests : IDisposable
{
    private GameServer m_Server;
    private HttpListener m_Resources;
    private NetTests.NetProbe m_Probe;

    static string RepoFolder([System.Runtime.CompilerServices.CallerFilePath] string vThisFile = "")
    {
        return Path.GetDirectoryName(Path.GetDirectoryName(vThisFile));
    }

    public RacingTests()
    {
        EngineHost.Reset();
        Console.SetError(new StreamWriter("/tmp/racing5-log.txt", true) { AutoFlush = true }); // DEBUG
        string root = Path.Combine(Path.GetTempPath(), "racing-tests");
        if (Directory.Exists(root))
        {
            Directory.Delete(root, true);
        }
        EngineHost.SetDataRoot(root);
        EngineHost.ResourcesFolder = Path.Combine(RepoFolder(), "Resources");
        PlayerPrefs.SetString(GlobalValueManager.KEY_RES_SERVER_URL, ServeResources(Path.Combine(RepoFolder(), "Resources", "Server")));

        ServerSettings settings = new ServerSettings();
        settings.m_Port = 0;
        settings.m_ConfigFolder = Path.Combine(RepoFolder(), "Resources", "Config");
        m_Server = new GameServer(settings);
        m_Server.Start();

        Program.StartScene(new List<string>());
        m_Probe = new GameObject("NetProbe").AddComponent<NetTests.NetProbe>();
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST, GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE,
            GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT, GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL,
            GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, GameEvent.UIEvent.EVENT_UI_SHOW_UI);
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UILogin") != null);
    }

    public void Dispose()
    {
        m_Server.Stop();
        m_Resources.Close();
        EngineHost.Reset();
    }

    /// <summary>
    /// The resource server of the boot (README "Resource server") on a free loopback port.
    /// </summary>
    private string ServeResources(string folder)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        m_Resources = new HttpListener();
        m_Resources.Prefixes.Add(url);
        m_Resources.Start();
        m_Resources.BeginGetContext(Serve, folder);
        return url;
    }

    private void Serve(IAsyncResult result)
    {
        HttpListenerContext context;
        try
        {
            context = m_Resources.EndGetContext(result);
            m_Resources.BeginGetContext(Serve, result.AsyncState);
        }
        catch (Exception)
        {
            return;
        }
        string file = Path.Combine((string)result.AsyncState, context.Request.Url.AbsolutePath.TrimStart('/'));
        context.Response.StatusCode = File.Exists(file) ? 200 : 404;
        if (File.Exists(file))
        {
            byte[] bytes = File.ReadAllBytes(file);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        context.Response.Close();
    }

    /// <summary>
    /// Frames of 1/40 s until done, at most the given game time (replies come in real time).
    /// </summary>
    private void RunUntil(Func<bool> done, float seconds = 20)
    {
        for (int i = 0; !done() && i < seconds * 40; i++)
        {
            EngineHost.Tick(1f / 40f);
            Thread.Sleep(1);
        }
        Assert.True(done(), "timed out");
    }

    /// <summary>
    /// Developer login of a new character, who is given a car of the table and the stamina
    /// (as a reward and a purchase would) and enters the main scene.
    /// </summary>
    private void EnterGame(string account, byte stamina)
    {
        GlobalValueManager.SetAccount(account);
        GlobalValueManager.SetPSW("secret");
        m_Probe.SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new string[] { "127.0.0.1", m_Server.Port.ToString() });
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST].Count > 0);
        ReqCreateCharacter req = new ReqCreateCharacter();
        req.char_data.name = "Racer" + account;
        m_Probe.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CREATE_CHARACTER, req);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count > 0);

        Session session = m_Server.SessionsOf(account)[0];
        session.m_Character.m_Info.physical = stamina;
        GarageHandlers.SendModification(session, (uint)zenvodor.app.unit.UnitModType.UMT_physical);
        GarageHandlers.AddCar(session, GarageHandlers.StateOf(session), 1001);
        GarageHandlers.SendCarList(session, GarageHandlers.StateOf(session));
        RunUntil(() => DataUserManager.Singleton().GetUserCarPort().GetCurCarData() != null
            && DataUserManager.Singleton().GetUserInfo().PhysicalCount == stamina);
    }

    /// <summary>
    /// As the career map node does (UICareerMapPageManager.ClickNodeItem), then the start button.
    /// </summary>
    private void StartCareerRace(uint level)
    {
        m_Probe.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UICareerRacingStartInterface", level));
        RunUntil(() => GameObject.Find("UICareerRacingPreparation_StartButton") != null);
        EngineHost.Run(1, 1f / 40f);
        GameObject button = GameObject.Find("UICareerRacingPreparation_StartButton");
        button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    private static LevelDataInfo DataLevel(uint level)
    {
        return DataConfigLevel.Singleton().GetLevelInfoByID(level);
    }

    /// <summary>
    /// The first career level of the Instance table.
    /// </summary>
    private uint CareerLevel()
    {
        return DataConfigLevel.Singleton().infoDic.Find(l => l.MainType == zenvodor.app.scene.CompetitionType.eCAREER_COMPETITION).ID;
    }

    static string F(object o, params string[] names) // DEBUG
    {
        string r = "";
        foreach (string n in names)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                System.Reflection.FieldInfo f = t.GetField(n, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) { r += " " + n + "=" + f.GetValue(o); break; }
            }
        }
        return r;
    }
    static void DumpAll() // DEBUG
    {
        using (StreamWriter w = new StreamWriter("/tmp/racing5-tree.txt"))
        {
            foreach (GameObject g in EngineHost.RootObjects()) Dump(w, g.transform, 0);
            w.WriteLine("Camera.main=" + (Camera.main == null ? "null" : Camera.main.name));
        }
    }
    static void Dump(StreamWriter w, Transform t, int d)
    {
        List<string> names = new List<string>();
        foreach (Component c in t.GetComponents<Component>()) names.Add(c.GetType().Name);
        w.WriteLine(new string(' ', d * 2) + t.name + (t.gameObject.activeSelf ? "" : " (off)") + " [" + string.Join(",", names) + "] " + t.position);
        if (d < 6) for (int i = 0; i < t.childCount; i++) Dump(w, t.GetChild(i), d + 1);
    }

    [Fact]
    public void CareerRaceRunsFromItsStartScreenToTheResult()
    {
        EnterGame("r1", 5);
        uint level = CareerLevel();
        StartCareerRace(level);

        // The main interface's own scene (MainUISceneId) is built the same way before the race.
        RunUntil(() => m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL].Exists(s => ((DataLevelSendInfo)s).ID == level));
        RunUntil(() => GameSceneManager.Singleton().mCurrentLevel is GameSceneMainCarrer);
        GameSceneMainGame race = (GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel;
        RunUntil(() => race.m_GameCarPlayer != null);
        Assert.Equal((int)DataLevel(level).NPC_Count, race.GetComponentsInChildren<GameCarAI>().Length);
        RunUntil(() => m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_GAME_START].Count > 0); EngineHost.Run(3, 1f / 40f); DumpAll(); Console.Error.WriteLine("DEBUG speed=" + race.m_GameCarPlayer.mCurrenMoveSpeed + " rot=" + race.m_GameCarPlayer.transform.rotation + " stop=" + race.m_GameCarPlayer.m_IsStop + " vel=" + race.m_GameCarPlayer.GetComponent<Rigidbody>().velocity + " kin=" + race.m_GameCarPlayer.GetComponent<Rigidbody>().isKinematic + " over=" + race.m_GameCarPlayer.m_IsOver + F(race.m_GameCarPlayer, "mIsAutoThrottle", "mIsEnableThrottle", "mLimitSpeed", "mRealMaxSpeed", "mCarMoveDirector", "mMaxSpeed", "mIsSpace") + F(race.m_GameCarPlayer.mParameter, "mCarAcceleration", "mCarAccelerationFactor", "mCarMaxSpeed")); // DEBUG

        // No input: the race ends by its own rule (time over, or the laps), then the result goes
        // to the server and its reply to the result screen.
        RunUntil(() => m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER].Count > 0, DataLevel(level).MatchParam_Value[0] + 30);
        Console.Error.WriteLine("DEBUG over at " + Time.time + " start=" + m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_GAME_START].Count + " pos=" + race.m_GameCarPlayer.transform.position + " dist=" + race.m_GameCarPlayer.mCurrentMoveDistance + " over=" + m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER][0]); // DEBUG
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT].Count > 0);
        RepInstanceResult reply = m_Probe.Last<RepInstanceResult>(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT);
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UIResultCount") != null);
        ShowUIInfo shown = (ShowUIInfo)m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UI].FindLast(s => s is ShowUIInfo && ((ShowUIInfo)s).UIName == "UIResultCount");
        UIResultCareerInfo career = ((ResultCountInfo)shown.pSender).m_CareerInfo;
        Assert.Same(reply, career.m_RepResult);
        Assert.Equal(level, career.resultInfo.m_ID);
        Assert.Equal(race.m_GameCarPlayer, career.m_CarPlayer);
    }

    [Fact]
    public void CareerRaceWithoutStaminaIsRefused()
    {
        EnterGame("r2", 0);
        uint level = CareerLevel();
        StartCareerRace(level);

        // The start screen goes to buy stamina (ReqBuyPower): the shop's purchase question.
        RunUntil(() => m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP].Count > 0);
        Assert.Equal(Localization.Get("COMMON_BUY", true), m_Probe.Last<UITipShowInfo>(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP).m_Title);
        EngineHost.Run(1, 1f / 40f);
        Assert.Empty(m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].FindAll(s => ((EnterScene)s).location.scene_type_idx == level));
    }
}
