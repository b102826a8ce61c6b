using System;
using System.Collections.Generic;
using System.Threading;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using zenvodor.app.scene;
using zenvodor.protocol.c2ls;
using static zenvodor.protocol.ss2c;

/// <summary>
/// Race-mode jobs (C19-C37 of the architecture) in the started client (run/Program.cs scene,
/// tables loaded by the boot) against the game server stand-in on a free loopback port: each
/// mode's own screen opened through UIManager, as far as its request and the stand-in's reply.
/// </summary>
[Collection("Engine")]
public class RaceModeTests : IDisposable
{
    private ClientSession m_Client;
    private GameServer m_Server;
    private NetTests.NetProbe m_Probe;
    private Session m_Session;

    public RaceModeTests()
    {
        ServerSettings settings = new ServerSettings();
        settings.m_ConfigFolder = GameSession.ConfigFolder();
        m_Client = new ClientSession("race-mode-tests", settings);
        m_Server = m_Client.m_Server;
        m_Probe = m_Client.Watch(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST, GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE,
            GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT);
        RunUntil(() => ClientSession.Shows("UILogin"));
    }

    public void Dispose()
    {
        m_Client.Dispose();
    }

    /// <summary>
    /// Frames of 1/40 s until done, at most the given game time (replies come in real time).
    /// </summary>
    private static void RunUntil(Func<bool> done, float seconds = 20)
    {
        for (int i = 0; !done() && i < seconds * 40; i++)
        {
            EngineHost.Tick(1f / 40f);
            Thread.Sleep(1);
        }
        Assert.True(done(), "timed out");
    }

    /// <summary>
    /// Developer login of a new character, who is given car 1001 and some stamina (as a reward and
    /// a purchase would) and enters the main scene.
    /// </summary>
    private void EnterGame(string account)
    {
        GlobalValueManager.SetAccount(account);
        GlobalValueManager.SetPSW("secret");
        m_Probe.SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new string[] { "127.0.0.1", m_Server.Port.ToString() });
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST].Count > 0);
        ReqCreateCharacter req = new ReqCreateCharacter();
        req.char_data.name = "Racer" + account;
        m_Probe.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CREATE_CHARACTER, req);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count > 0);

        m_Session = m_Server.SessionsOf(account)[0];
        m_Session.m_Character.m_Info.physical = 5;
        GarageHandlers.SendModification(m_Session, (uint)zenvodor.app.unit.UnitModType.UMT_physical);
        m_Session.m_Character.m_Info.vip_level = 1;
        GarageHandlers.SendModification(m_Session, zenvodor.app.unit.UnitModType.UMT_vip_level, new byte[] { 1 });
        m_Session.m_Character.m_Info.copper = 1000;
        GarageHandlers.SendModification(m_Session, (uint)zenvodor.app.unit.UnitModType.UMT_copper);
        m_Session.m_Character.m_Info.gold = 100;
        GarageHandlers.SendModification(m_Session, (uint)zenvodor.app.unit.UnitModType.UMT_gold);
        GarageHandlers.AddCar(m_Session, GarageHandlers.StateOf(m_Session), 1001);
        GarageHandlers.SendCarList(m_Session, GarageHandlers.StateOf(m_Session));
        RunUntil(() => DataUserManager.Singleton().GetUserCarPort().GetCurCarData() != null
            && DataUserManager.Singleton().GetUserInfo().PhysicalCount == 5
            && DataUserManager.Singleton().GetUserInfo().DiamondCount == 100);
    }

    /// <summary>
    /// The result of a race on the level as the race's end sends it (ReqCalcInstanceResult); returns
    /// the copper the server's RepInstanceResult gives for it.
    /// </summary>
    private uint Record(uint level, byte ranking)
    {
        int got = m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT].Count;
        zenvodor.protocol.c2ss.ReqCalcInstanceResult req = new zenvodor.protocol.c2ss.ReqCalcInstanceResult();
        req.result.instance_type_idx = level;
        req.result.cost_time = 60000;
        req.result.total_distance = 3000;
        req.result.ranking = ranking;
        m_Probe.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CALC_INSTANCE_RESULT, req);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT].Count > got);
        return m_Probe.Last<RepInstanceResult>(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT).copper;
    }

    private static DataUserInfo User()
    {
        return DataUserManager.Singleton().GetUserInfo();
    }

    private static uint LevelOf(CompetitionType mode)
    {
        return DataConfigLevel.Singleton().infoDic.Find(l => l.MainType == mode).ID;
    }

    /// <summary>
    /// Opens the screen as the buttons that lead to it do, and lets it start.
    /// </summary>
    private T Open<T>(string name, object sender = null) where T : Component
    {
        m_Probe.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, sender == null ? (object)name : new ShowUIInfo(name, sender));
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName(name) != null);
        EngineHost.Run(2, 1f / 40f);
        return UIManager.Singleton().GetCurrentUIWithName(name).GetComponent<T>();
    }

    /// <summary>
    /// As the career map node does (UICareerMapPageManager.ClickNodeItem), then the start button.
    /// </summary>
    private void CareerRacingStart(uint level)
    {
        Open<UIBase>("UICareerRacingStartInterface", level);
        GameObject button = GameObject.Find("UICareerRacingPreparation_StartButton");
        button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    [Fact]
    public void InRaceNitroBrakePauseAndQuitReachTheCar()
    {
        EnterGame("m3");
        uint level = DataConfigLevel.Singleton().infoDic.Find(l => l.MainType == CompetitionType.eCAREER_COMPETITION).ID;
        CareerRacingStart(level);
        RunUntil(() => GameSceneManager.Singleton().mCurrentLevel is GameSceneMainCarrer);
        GameSceneMainGame race = (GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel;
        RunUntil(() => race.m_GameCarPlayer != null && UnityEngine.Object.FindObjectOfType<UIMainGame_B>() != null);
        UIMainGame_B controls = UnityEngine.Object.FindObjectOfType<UIMainGame_B>();
        GameCarPlayer car = race.m_GameCarPlayer;
        // The player drives once the intro and the countdown are over.
        RunUntil(() => !car.mIsControlByAI);

        // Nitro spends one use of the charge and stacks one boost; the space bar brakes.
        float charge = car.mNo2Value;
        controls.OnPressNo2();
        controls.OnReleaseNo2();
        Assert.Equal(1, car.GetNo2Level());
        Assert.True(car.mNo2Value < charge);
        controls.OnClickSpace();
        Assert.True(car.mIsSpace);

        // Pause stops the race clock; resume counts down and lets it run again.
        controls.OnClickStopGame();
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UIMainGameStop") != null);
        Assert.Equal(0f, Time.timeScale);
        UIManager.Singleton().GetCurrentUIWithName("UIMainGameStop").GetComponent<UIMainGameStop>().ClickReturn();
        RunUntil(() => Time.timeScale == 1f, 10);

        // Quit goes back to the main scene.
        controls.OnClickStopGame();
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UIMainGameStop") != null);
        int entered = m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count;
        UIManager.Singleton().GetCurrentUIWithName("UIMainGameStop").GetComponent<UIMainGameStop>().ClickExit();
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count > entered);
        Assert.Equal(GlobalCacheValueManager.MainUISceneId, m_Probe.Last<EnterScene>(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE).location.scene_type_idx);
    }

    [Fact]
    public void WorldLeagueMatchesThePlayerWithTheLeagueRobots()
    {
        EnterGame("m6");
        uint matched = GameEvent.WebEvent.kMSGIDX_REP_COMP_WORLD_MACHING_LIST;
        m_Probe.Watch(matched, GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD);
        Open<UIWorldLeagueRacingStartInterface>("UIWorldLeagueRacingStartInterface", 0u);

        // ReqWorldMaching ⇒ RepCompWorldMachingList: the player and three robots of LeagueAI.
        RunUntil(() => m_Probe.m_Got[matched].Count > 0);
        RepCompWorldMachingList list = m_Probe.Last<RepCompWorldMachingList>(matched);
        Assert.Equal(User().ID, list.infoList[0].char_idx);
        Assert.All(list.infoList.GetRange(1, list.num - 1), p => Assert.NotNull(DataConfigLeagueAI.Singleton().GetConfigInfo(p.char_idx)));

        // The screen then fetches the first robot's recorded run.
        RunUntil(() => m_Probe.m_Got[GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD].Count > 0);
        Assert.Equal(DataConfigLeagueAI.Singleton().GetConfigInfo(list.infoList[1].char_idx).Path, m_Probe.m_Got[GameEvent.SysEvent.EVENT_SYS_RECORDPATH_DOWNLOAD][0]);
    }

    [Fact]
    public void BigLeaguePrizePoolGrowsWithTheLeagueRacesAndTheRankListHasThePlayer()
    {
        EnterGame("m7");
        Record(LevelOf(CompetitionType.eBIG_LEAGUE), 1);
        UIBigLeague league = Open<UIBigLeague>("UIBigLeague");

        // ReqLeagueJoinTimes ⇒ RepLeagueJoinTimes: one league race so far.
        RunUntil(() => DataUserManager.Singleton().GetUserInstance().BigLeagueJoinTimes == 1);
        RunUntil(() => league.m_no1Label.text == Mathf.FloorToInt(DataConfigGame.BigLeagueRewardLimit1 + DataConfigGame.BigLeagueRewardNum1).ToString());

        // ReqBigLeagueRank ⇒ RepBigLeagueRankList, as the league's start screen asks: the player with the robots.
        DataUserInstance instance = DataUserManager.Singleton().GetUserInstance();
        instance.GetRankInfo(0, CompetitionType.eBIG_LEAGUE, true);
        RunUntil(() => instance.GetRankInfo(0, CompetitionType.eBIG_LEAGUE) != null);
        Assert.Contains(instance.GetRankInfo(0, CompetitionType.eBIG_LEAGUE).m_RankDataList, r => r.char_idx == User().ID);
    }

    [Fact]
    public void MadmanRankListHasThePlayersRaceAmongTheRobots()
    {
        EnterGame("m8");
        Record(LevelOf(CompetitionType.eMADMAN_COMPETITION), 1);
        Open<UICrazyMenRankInterface>("UICrazyMenRankInterface", 0);

        // ReqMadManRankList ⇒ RepMadManRankList for the first tab (IRT_MAD_RACE).
        LevelRankInfo ranks = null;
        RunUntil(() => (ranks = DataUserManager.Singleton().GetUserInstance().GetRankInfo((uint)InstanceRuleType.IRT_MAD_RACE, CompetitionType.eMADMAN_COMPETITION)) != null);
        Assert.Equal(4, ranks.m_RankDataList.Count);
        Assert.Contains(ranks.m_RankDataList, r => r.char_idx == User().ID);
    }

    [Fact]
    public void DistanceChallengeShowsTheServersJoinCount()
    {
        EnterGame("m9");
        Record(LevelOf(CompetitionType.eDISTANCE_COMPETITION), 1);
        UIDistanceChallengeInterface screen = Open<UIDistanceChallengeInterface>("UIDistanceChallengeInterface");

        // ReqChallengeRangList ⇒ RepChallengeRangeList: one distance race on the server.
        RunUntil(() => screen.m_RaceTimesLabel.text == string.Format(Localization.Get("UIChallengeRace_4"), 1));
    }

    [Fact]
    public void DoubleRewardOfAGoldRaceIsPaidInGoldCoins()
    {
        EnterGame("m10");
        uint copper = Record(LevelOf(CompetitionType.eGOLD_COMPETITION), 1);
        uint doubled = GameEvent.WebEvent.kMSGIDX_REP_CALC_RESULT_MULTIPLE_RESULT;
        m_Probe.Watch(doubled);
        UIResultRewardInfo info = new UIResultRewardInfo();
        info.m_RaceType = (uint)GameSceneManager.GameSceneType.RACE_GOLDENCHALLENGE;
        info.m_rewardInfoList = new List<RewardElemInfo>();
        UIResultCareerReward result = Open<UIResultCareerReward>("UIResultCareerReward", info);
        Assert.True(result.m_doubleRewardBtn.activeSelf);

        // ReqCalcResultMultiple ⇒ RaceMultipleResult: the DoubleCost price is taken, the race's gold paid again.
        ulong coins = User().CoinCount;
        result.DoubleRewardBtnClicked();
        RunUntil(() => m_Probe.m_Got[doubled].Count > 0);
        Assert.Equal(1, m_Probe.Last<RaceMultipleResult>(doubled).result_type);
        RunUntil(() => User().CoinCount == coins + copper - result.m_doubleCostConfig.Cost_value);
    }

    [Fact]
    public void CarChallengeSlotTakenAtOnceIsListedAsThePlayers()
    {
        EnterGame("m11");
        uint slots = GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_INFO_LIST;
        uint at = GameEvent.WebEvent.kMSGIDX_REP_CALC_RESULT_AT_ONCE_RESULT;
        m_Probe.Watch(slots, at);
        // As the challenge list does for a level of a car the player owns (LevelButtonOnClick).
        UICarChallengeParkingInterface parking = Open<UICarChallengeParkingInterface>("UICarChallengeParkingInterface", 1001u);
        RunUntil(() => m_Probe.m_Got[slots].Count == 1);
        Assert.Empty(m_Probe.Last<RepCarChallengeInfoList>(slots).elems);

        // The first free slot's finish-at-once button: ReqCalcResultAtOnce takes the slot.
        UIShowParkingItemInfo slot = parking.GetComponentsInChildren<UIShowParkingItemInfo>()[0];
        uint taken = slot.m_SlotID;
        GameObject fast = slot.transform.Find("ButtonFast").gameObject;
        UIEventListener.Get(fast).onClick(fast);
        RunUntil(() => m_Probe.m_Got[at].Count == 1);
        Assert.Equal(CalcResultAtOnce.eCALC_AT_ONCE_SUCCESS, m_Probe.Last<RepCalcInsResultAtOnceResult>(at).result_type);

        // Shown again, the screen asks again (ReqCarChallengeInfoList): the slot is the player's.
        parking.gameObject.SetActive(false);
        parking.gameObject.SetActive(true);
        RunUntil(() => m_Probe.m_Got[slots].Count == 2);
        CarChallengeInfoEle held = m_Probe.Last<RepCarChallengeInfoList>(slots).elems[0];
        Assert.Equal(User().ID, held.char_id);
        Assert.Equal(taken, held.slot_id);
    }
}
