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

    [Fact]
    public void OwnersRaceTileOpensTheOwnersRaceWithEachCarsFirstRacer()
    {
        EnterGame("m1");
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_BIG_AWARD_RANK_FRIST);
        UIRacingSelectionInterface selection = Open<UIRacingSelectionInterface>("UIRacingSelectionInterface");

        // The race tiles are named after their CompetitionType.
        GameObject tile = Array.Find(selection.scrollView.GetComponentsInChildren<UIRacingTypeControl>(),
            t => t.name == ((int)CompetitionType.eCAR_MASTER_COMPETITION).ToString()).gameObject;
        UIEventListener.Get(tile).onClick(tile);
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UIOwnersRacingInterface") != null);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_BIG_AWARD_RANK_FRIST].Count > 0);
        Assert.Equal(CompetitionType.eCAR_MASTER_COMPETITION, m_Probe.Last<RepBigAwardRankFristList>(GameEvent.WebEvent.kMSGIDX_REP_BIG_AWARD_RANK_FRIST).instance_type);
    }

    [Fact]
    public void OwnersRaceStartsWithTheServersAICars()
    {
        EnterGame("m2");
        UIOwnersRacingStartInterface start = Open<UIOwnersRacingStartInterface>("UIOwnersRacingStartInterface", 1001u);
        GameObject button = start.m_StartButton.gameObject;
        UIEventListener.Get(button).onClick(button);

        // ReqTransfer ⇒ EnterScene, then ReqInsAICarInfo ⇒ NotifyAICarInfoList builds the race.
        RunUntil(() => m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL].Exists(s => ((DataLevelSendInfo)s).ID == 1101));
        DataLevelSendInfo level = (DataLevelSendInfo)m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL].Find(s => ((DataLevelSendInfo)s).ID == 1101);
        Assert.Equal(1001u, level.mMainCharacterInfo[0].CarID);
        Assert.Equal(2, level.mEnemyInfo.Count);
        Assert.Equal(1001u, level.mEnemyInfo[0].CarID);
    }

    [Fact]
    public void GoldRaceSweepIsRefusedBeforeTheLevelIsFinishedAndPaysItsGoldAfter()
    {
        EnterGame("m4");
        uint at = GameEvent.WebEvent.kMSGIDX_REP_CALC_RESULT_AT_ONCE_RESULT;
        m_Probe.Watch(at);
        UIGlodenRacingItemGold gold = Open<UIGlodenRacingInterface>("UIGlodenRacingInterface").m_itemGold;
        gold.OnClickBtnOverNow();
        RunUntil(() => m_Probe.m_Got[at].Count == 1);
        Assert.Equal(CalcResultAtOnce.eCALC_AT_ONCE_ERROR, m_Probe.Last<RepCalcInsResultAtOnceResult>(at).result_type);
        Assert.Equal(Localization.Get("UIGlodenRace_1"), m_Probe.Last<UITipShowInfo>(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP).m_Message);

        // Once the level has been raced, the sweep pays its gold again.
        uint copper = Record(LevelOf(CompetitionType.eGOLD_COMPETITION), 1);
        ulong coins = User().CoinCount;
        gold.OnClickBtnOverNow();
        RunUntil(() => m_Probe.m_Got[at].Count == 2);
        Assert.Equal(CalcResultAtOnce.eCALC_AT_ONCE_SUCCESS, m_Probe.Last<RepCalcInsResultAtOnceResult>(at).result_type);
        RunUntil(() => User().CoinCount == coins + copper);
    }

    [Fact]
    public void BountyStartScreenShowsTheServersBountyCountAgainstTheLevelsLimit()
    {
        EnterGame("m5");
        uint level = LevelOf(CompetitionType.eREWARD_COMPETITION);
        Record(level, 2);
        UIRewardRacingStartInterface start = Open<UIRewardRacingStartInterface>("UIRewardRacingStartInterface");

        // ReqTotalOfferRewardTimes ⇒ RepTotalOfferRewardTimes: one bounty race run so far.
        RunUntil(() => start.rewardCountLabel.text.Contains("/"));
        Assert.Equal("1/" + DataConfigLevel.Singleton().GetLevelInfoByID(level).MatchParam_Value[3], start.rewardCountLabel.text);
    }
}
