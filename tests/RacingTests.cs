using System;
using System.Threading;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using zenvodor.app.scene;
using zenvodor.protocol.c2ls;
using static zenvodor.protocol.ss2c;

/// <summary>
/// Races entered from their start screens in the started client (run/Program.cs scene, tables
/// loaded by the boot) against the game server stand-in on a free loopback port: ReqTransfer (or
/// PVP matching) ⇒ EnterScene → EVENT_FIGHT_INIT_LEVEL → GameSceneManager's race on the blank map
/// → the camera's intro → GAME_START → the car drives with no input → the race's own end → the
/// result to the server and its reply → the mode's result screen.
/// </summary>
[Collection("Engine")]
public class RacingTests : IDisposable
{
    private ClientSession m_Client;
    private GameServer m_Server;
    private NetTests.NetProbe m_Probe;

    public RacingTests()
    {
        ServerSettings settings = new ServerSettings();
        settings.m_ConfigFolder = GameSession.ConfigFolder();
        m_Client = new ClientSession("racing-tests", settings);
        m_Server = m_Client.m_Server;
        m_Probe = m_Client.Watch(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST, GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE,
            GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT, GameEvent.WebEvent.kMSGIDX_REP_CLASSICAL_INSTANCE_RESULT,
            GameEvent.WebEvent.kMSGIDX_NOTIFY_PVP_CAR_INFO, GameEvent.WebEvent.kMSGIDX_CALC_PVP_RESULT,
            GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, GameEvent.FightingEvent.EVENT_FIGHT_GAME_START,
            GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, GameEvent.UIEvent.EVENT_UI_SHOW_UI);
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UILogin") != null);
    }

    public void Dispose()
    {
        m_Client.Dispose();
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
    /// Frames that follow the clock, for a wait the stand-in times in real time.
    /// </summary>
    private void RunOnClock(Func<bool> done, float seconds)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        for (double last = 0; !done() && last < seconds; )
        {
            Thread.Sleep(10);
            double now = clock.Elapsed.TotalSeconds;
            EngineHost.Tick((float)(now - last));
            last = now;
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
        // The main interface's own scene (MainUISceneId) is built before a race can replace it.
        RunUntil(() => GameSceneManager.Singleton().mCurrentLevel is GameSceneMainUI);
        EngineHost.Run(1, 1f / 40f);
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

    /// <summary>
    /// The open screen's child of that name gets the UI camera's click.
    /// </summary>
    private void Click(string screen, string name)
    {
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName(screen) != null);
        EngineHost.Run(1, 1f / 40f);
        GameObject target = UIManager.Singleton().GetCurrentUIWithName(screen).transform.Find(name).gameObject;
        target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    private static LevelDataInfo DataLevel(uint level)
    {
        return DataConfigLevel.Singleton().GetLevelInfoByID(level);
    }

    /// <summary>
    /// The race on the map of the level, from its intro to its own end with no input: the start
    /// comes before the end, and the player's car has driven in between. A time-over panel that
    /// offers more time is closed (a click on its close button) when it shows.
    /// </summary>
    private T RunRace<T>(uint level, string timeOver = null) where T : GameSceneMainGame
    {
        RunUntil(() => m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL].Exists(s => ((DataLevelSendInfo)s).ID == level));
        RunUntil(() => GameSceneManager.Singleton().mCurrentLevel is T && ((T)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer != null);
        T race = (T)GameSceneManager.Singleton().mCurrentLevel;
        RunUntil(() => m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_GAME_START].Count > 0);
        Assert.Empty(m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER]);
        RunUntil(() =>
        {
            UIBase panel = timeOver == null ? null : UIManager.Singleton().GetCurrentUIWithName(timeOver);
            if (panel != null && panel.gameObject.activeInHierarchy)
            {
                Program.Command("click " + timeOver + "/ClickClose", false);
            }
            return m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER].Count > 0;
        }, DataLevel(level).MatchParam_Value[0] + 30);
        // Driven along the course (a lap of the ring ends near where it began).
        Assert.True(race.m_GameCarPlayer.GetAllDistance() > 50f);
        return race;
    }

    /// <summary>
    /// The result count screen, then its click on to the mode's result screen with its info.
    /// </summary>
    private object ResultScreenAfterCount(string screen)
    {
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UIResultCount") != null);
        EngineHost.Run(2, 1f / 40f);
        Program.Command("click UIResultCount/OnClickMaskBg", false);
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName(screen) != null);
        EngineHost.Run(1, 1f / 40f);
        return ((ShowUIInfo)m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UI].FindLast(s => s is ShowUIInfo && ((ShowUIInfo)s).UIName == screen)).pSender;
    }

    [Fact]
    public void CareerRaceRunsFromItsStartScreenToTheResult()
    {
        EnterGame("r1", 5);
        uint level = DataConfigLevel.Singleton().infoDic.Find(l => l.MainType == CompetitionType.eCAREER_COMPETITION).ID;
        StartCareerRace(level);

        GameSceneMainCarrer race = RunRace<GameSceneMainCarrer>(level);
        Assert.Equal((int)DataLevel(level).NPC_Count, race.GetComponentsInChildren<GameCarAI>().Length);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT].Count > 0);
        RepInstanceResult reply = m_Probe.Last<RepInstanceResult>(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT);

        UIResultCareerInfo career = (UIResultCareerInfo)ResultScreenAfterCount("UIResultCareerNew");
        Assert.Same(reply, career.m_RepResult);
        Assert.Equal(level, career.resultInfo.m_ID);
        Assert.Equal(race.m_GameCarPlayer, career.m_CarPlayer);
    }

    [Fact]
    public void CareerRaceWithoutStaminaIsRefused()
    {
        EnterGame("r2", 0);
        uint level = DataConfigLevel.Singleton().infoDic.Find(l => l.MainType == CompetitionType.eCAREER_COMPETITION).ID;
        StartCareerRace(level);

        // The start screen goes to buy stamina (ReqBuyPower): the shop's purchase question.
        RunUntil(() => m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP].Count > 0);
        Assert.Equal(Localization.Get("COMMON_BUY", true), m_Probe.Last<UITipShowInfo>(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP).m_Title);
        EngineHost.Run(1, 1f / 40f);
        Assert.Empty(m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].FindAll(s => ((EnterScene)s).location.scene_type_idx == level));
    }

    [Fact]
    public void ClassicRaceRunsFromTheClassicMapToItsResult()
    {
        EnterGame("r3", 5);
        // As the classic map node does (UIClassicalMapPageManager.ClickNodeItem).
        m_Probe.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIClassicRacingStartInterface", 301u));
        Click("UIClassicRacingStartInterface", "startButton");

        RunRace<GameSceneMainClassics>(301, "UIMainGameCommonTimeOver_Distance");
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_CLASSICAL_INSTANCE_RESULT].Count > 0);
        RepClassicalInstnaceResultList reply = m_Probe.Last<RepClassicalInstnaceResultList>(GameEvent.WebEvent.kMSGIDX_REP_CLASSICAL_INSTANCE_RESULT);
        Assert.Equal(1, reply.is_finish);

        ClassicResult_info classic = (ClassicResult_info)ResultScreenAfterCount("UIResultClassicNew");
        Assert.Same(reply, classic.m_repResult);
    }

    [Fact]
    public void OnlineRaceIsMatchedWithRobotsAndRunsToItsResult()
    {
        EnterGame("r4", 5);
        // As the car choice of the online race does (UIOnlineSelectCar).
        RaceInfo info = new RaceInfo();
        info.competitionType = CompetitionType.eONLINE_COMPETITION;
        info.m_RaceModel = PvpModel.ePVP_FOUR_MODEL;
        info.carQuality = 1;
        info.selectedCarIDs.Add(DataUserManager.Singleton().GetUserCarPort().GetCurCarData().m_CarID);
        m_Probe.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIOnlineRaceStartInterface", info));

        // The stand-in fills the room with its robots, then the race's own scene is entered once
        // the room's countdown is over (on the clock).
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_NOTIFY_PVP_CAR_INFO].Count > 0);
        RunOnClock(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Exists(s => ((EnterScene)s).location.scene_type_idx == 10001), 15);
        GameSceneMainPVP race = RunRace<GameSceneMainPVP>(10001);
        Assert.NotEmpty(race.GetComponentsInChildren<GameCarAI>());

        // Robots that have not finished are waited for on the clock before the race is ranked.
        RunOnClock(() => UIManager.Singleton().GetCurrentUIWithName("UIResultCount") != null, 15);
        Assert.NotNull(ResultScreenAfterCount("UIResultOnline"));
    }
}
