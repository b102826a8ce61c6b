using System;
using GameServerStandIn;
using PortalStandIn;
using UnityEngine;
using Xunit;
using zenvodor.app.scene;
using static zenvodor.protocol.ss2c;
using static GameSession;

/// <summary>
/// Challenges, leagues, events, in-race controls and results (architecture §8 C28-C37) in the
/// started client (run/Program.cs scene), logged in to the main interface and driven by its
/// start's click and wait commands against the game server stand-in on a free loopback port.
/// </summary>
[Collection("Engine")]
public class RaceEventTests : IDisposable
{
    private ClientSession m_Client;
    private GameServer m_Server;
    private NetTests.NetProbe m_Probe;
    private Session m_Session;
    private PortalServer m_Portal;

    public RaceEventTests()
    {
        ServerSettings settings = new ServerSettings();
        settings.m_ConfigFolder = ConfigFolder();
        settings.m_GuideRaceFlag = 1;
        m_Client = new ClientSession("race-event-tests", settings);
        m_Server = m_Client.m_Server;
        m_Probe = m_Client.Watch(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, GameEvent.UIEvent.EVENT_UI_SHOW_UITIP,
            GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT);
        RunUntil(() => ClientSession.Shows("UILogin"));
    }

    public void Dispose()
    {
        if (m_Portal != null)
        {
            m_Portal.Stop();
        }
        m_Client.Dispose();
    }

    /// <summary>
    /// Developer login of a new character, as UILogin and the creation screen do, who has car 1001,
    /// stamina and the diamonds given (as a purchase would give them).
    /// </summary>
    private DataUserInfo EnterMain(string account, uint diamonds = 0)
    {
        m_Client.EnterMain(account);
        RunUntil(() => m_Server.SessionsOf(account).Count > 0 && m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH].Count > 0);
        m_Session = m_Server.SessionsOf(account)[0];
        GarageHandlers.GarageState state = GarageHandlers.StateOf(m_Session);
        if (!state.m_Cars.Exists(c => c.m_Template == 1001))
        {
            GarageHandlers.AddCar(m_Session, state, 1001);
        }
        m_Session.m_Character.m_Info.physical = 5;
        GarageHandlers.SendModification(m_Session, (uint)zenvodor.app.unit.UnitModType.UMT_physical);
        m_Session.m_Character.m_Info.gold = diamonds;
        GarageHandlers.SendModification(m_Session, (uint)zenvodor.app.unit.UnitModType.UMT_gold);
        DataUserInfo user = DataUserManager.Singleton().GetUserInfo();
        RunUntil(() => user.PhysicalCount == 5 && user.DiamondCount == diamonds && DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(1001));
        return user;
    }

    /// <summary>
    /// Waits for the active object (a name or a path), then the start's click on it.
    /// </summary>
    private static void Click(string button)
    {
        RunUntil(() => GameObject.Find(button) != null);
        Program.Command("click " + button, false);
    }

    private string LastTip()
    {
        return m_Probe.Last<UITipShowInfo>(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP).m_Message;
    }

    /// <summary>
    /// The reward screen a result screen opens shows the gold coins the race's result paid, which
    /// the coins had before the race and have now agree on; its button goes on.
    /// </summary>
    private void CollectShownReward(DataUserInfo user, ulong coins)
    {
        RunUntil(() => ClientSession.Shows("UIResultCareerReward"));
        uint copper = m_Probe.Last<RepInstanceResult>(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT).copper;
        Assert.True(copper > 0);
        Assert.Contains("NameLabel: CURRENCY GOLD" + copper, Program.Screens());
        Assert.Equal(coins + copper, user.CoinCount);
        Click("RewardButtonOnClick");
    }

    /// <summary>
    /// The race selection's tile of the mode (tiles are named after their race type, under their
    /// page's grid).
    /// </summary>
    private static void ClickTile(CompetitionType mode)
    {
        Click("UIMainInterface_StartGameButton");
        RunUntil(() => ClientSession.Shows("UIRacingSelectionInterface"));
        // A tile sits in its page's grid, named after the page's index.
        UIRacingTypeControl tile = null;
        RunUntil(() => (tile = Array.Find(UnityEngine.Object.FindObjectsOfType<UIRacingTypeControl>(), t => t.name == ((int)mode).ToString())) != null);
        Click(tile.transform.parent.name + "/" + tile.name);
    }

    /// <summary>
    /// Tile, the challenge list's level of car 1001 and its parking screen.
    /// </summary>
    private void OpenCarChallengeParking()
    {
        uint slots = GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_INFO_LIST;
        m_Probe.Watch(slots);
        ClickTile(CompetitionType.eCAR_CHALLENGE_COMPETITION);
        // The list is built when the stand-in's challenge records come in; the parking screen's
        // slots take their buttons when the car's taken slots come in.
        int listed = m_Probe.m_Got[slots].Count;
        Click("1201");
        RunUntil(() => m_Probe.m_Got[slots].Count > listed);
    }

    /// <summary>
    /// Puts the stand-in's clock back an hour for the slots it holds (s_CarSlots or s_TeamSlots).
    /// </summary>
    private static void HeldForAnHour(string field)
    {
        var held = (System.Collections.IDictionary)typeof(RaceModeHandlers).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        foreach (System.Collections.IDictionary slots in held.Values)
        {
            foreach (object slot in slots.Values)
            {
                slot.GetType().GetField("m_Since").SetValue(slot, DateTime.UtcNow.AddHours(-1));
            }
        }
    }

    [Fact]
    public void CarChallengeSweepTakesAFreeSlotAndIsRefusedOnAHeldOne()
    {
        DataUserInfo user = EnterMain("re1", 50);
        uint atOnce = GameEvent.WebEvent.kMSGIDX_REP_CALC_RESULT_AT_ONCE_RESULT;
        m_Probe.Watch(atOnce);
        OpenCarChallengeParking();

        // The first slot's finish-at-once button takes the free slot for its diamond; clicked again
        // before the slots come in again, the slot is held and the stand-in refuses it unpaid.
        Click("0/ButtonFast");
        Click("0/ButtonFast");
        RunUntil(() => m_Probe.m_Got[atOnce].Count == 2);
        Assert.Equal(CalcResultAtOnce.eCALC_AT_ONCE_SUCCESS, ((RepCalcInsResultAtOnceResult)m_Probe.m_Got[atOnce][0]).result_type);
        Assert.Equal(CalcResultAtOnce.eCALC_AT_ONCE_ERROR, m_Probe.Last<RepCalcInsResultAtOnceResult>(atOnce).result_type);
        RunUntil(() => user.DiamondCount == 50 - DataConfigMasterRace.Singleton().GetMasterInfoWithTimes(0).FinCostValue);
        Assert.Equal(Localization.Get("GoldRace_UI_TIP_9"), LastTip());
        Click("UITip_Button0");

        // The car's slots come in after the take, so the slot shows the player's at once (held
        // slots are listed after the free ones: the last of the four), and a held slot can't be
        // finished at once.
        RunUntil(() => Program.Screens().Contains(string.Format(Localization.Get("CAR_CHALLENGE_1"), user.UserName)));
        Click("3/ButtonFast");
        RunUntil(() => m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP].Count > 1);
        Assert.Equal(Localization.Get("RACE_CARTEAMCHALLENGE9"), LastTip());
        Assert.Equal(2, m_Probe.m_Got[atOnce].Count);

        // Held for the reward's hour (the stand-in's clock put back), the list's level claims the
        // slot's reward, which the list shows: the InstanceReward row's diamonds and coins.
        Click("UITip_Button0");
        Click("UICarChallengeParkingInterface/m_TitlePanelControl/returnButton");
        Click("UICarChallengeRacingInterface/m_TitlePanelControl/returnButton");
        RunUntil(() => ClientSession.Shows("UIMainInterface") && !ClientSession.Shows("UICarChallengeRacingInterface"));
        HeldForAnHour("s_CarSlots");
        ClickTile(CompetitionType.eCAR_CHALLENGE_COMPETITION);
        InstanceRewardConfigInfo row = DataConfigInstanceReward.Singleton().GetRewardConfigInfoByExType(12, 0, 20);
        RunUntil(() => Program.Screens().Contains("m_CoinRewardLabel: " + row.RewardValue[1]));
        Assert.Contains("m_DiaRewardLabel: " + row.RewardValue[0], Program.Screens());
        ulong coins = user.CoinCount, diamonds = user.DiamondCount;
        Click("1201");
        // The stand-in pays before it answers the claim, whose answer brings the tip.
        RunUntil(() => user.CoinCount == coins + row.RewardValue[1] && user.DiamondCount == diamonds + row.RewardValue[0]
            && LastTip() == Localization.Get("RACE_CLASSIC_GETREWARDSUCCESS"));
    }

    [Fact]
    public void CarChallengeRaceTakesNitroBrakeAndPauseAndItsQuitGoesBack()
    {
        DataUserInfo user = EnterMain("re2");
        OpenCarChallengeParking();
        Click("0/Button");
        Click("UICareerRacingPreparation_StartButton");

        // The challenge's countdown screen starts the race.
        RunUntil(() => m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_GAME_START].Count > 0);
        GameSceneMainChallengeMaster race = (GameSceneMainChallengeMaster)GameSceneManager.Singleton().mCurrentLevel;
        GameCarPlayer car = race.m_GameCarPlayer;
        RunUntil(() => !car.mIsControlByAI);
        float charge = car.mNo2Value;
        Click("OnPressNo2");
        Assert.Equal(1, car.GetNo2Level());
        Assert.True(car.mNo2Value < charge);
        ulong coins = user.CoinCount;
        Click("OnClickSpace");
        Assert.True(car.mIsSpace);

        // Pause stops the clock; resume counts down and lets it run again.
        Click("OnClickStopGame");
        RunUntil(() => Time.timeScale == 0f);
        Click("UIMainGameStop/ClickReturn");
        for (int i = 0; i < 100 && Time.timeScale != 1f; i++)
        {
            Program.Command("wait 0.1", false);
        }
        Assert.Equal(1f, Time.timeScale);

        // Held on the brake, the car is out of time short of the line: lost, no result, nothing paid.
        for (int i = 0; i < 20 && !Program.Screens().Contains("mTimeLabel: 00:00:00"); i++)
        {
            Program.Command("wait 5", false);
        }
        Assert.Contains("mTimeLabel: 00:00:00", Program.Screens());
        Program.Command("wait 3", false);
        Assert.Empty(m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT]);
        Assert.Equal(coins, user.CoinCount);

        // Quit goes back to the main scene.
        int entered = m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count;
        Click("OnClickStopGame");
        Click("UIMainGameStop/ClickExit");
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count > entered);
        Assert.Equal(GlobalCacheValueManager.MainUISceneId, m_Probe.Last<EnterScene>(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE).location.scene_type_idx);
    }

    [Fact]
    public void CarChallengeRaceEndsOnItsLapAndShowsItsResult()
    {
        DataUserInfo user = EnterMain("re20");
        OpenCarChallengeParking();
        ulong coins = user.CoinCount;
        Click("0/Button");
        Click("UICareerRacingPreparation_StartButton");
        RunUntil(() => m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_GAME_START].Count > 0);
        GameCarPlayer car = ((GameSceneMainChallengeMaster)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer;

        // The car drives the default course round to its lap line ahead of the rival, which ends the
        // one-lap race won: first on the HUD and in the result, which the screen shows won.
        for (int i = 0; i < 90 && !ClientSession.Shows("UIResultCount"); i++)
        {
            Program.Command("wait 1", false);
        }
        Assert.Equal(1, car.mCurrentLap);
        Assert.Contains("mCurrentRankLabel: 1名/2", Program.Screens());
        Program.Command("wait 2", false);
        Click("UIResultCount/OnClickMaskBg");
        RunUntil(() => ClientSession.Shows("UIResultCarMasterChallenge"));
        RepInstanceResult result = m_Probe.Last<RepInstanceResult>(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT);
        Assert.Equal(1, result.carMasterChallengeResult.is_success);
        Program.Command("wait 0.5", false);
        Assert.Contains("m_title_label: " + Localization.Get("RACE_RESULT_24"), Program.Screens());
        // The result shows no reward (a won challenge's is the slot's, from the list), and none is paid.
        Assert.Equal(0u, result.copper);
        Program.Command("wait 1", false);
        Assert.Equal(coins, user.CoinCount);

        // Its continue goes back to the challenge list over the main interface; once the list's
        // scene is entered, the list's return leaves it.
        Click("UIResultCarMasterChallenge/OnClickMaskBg");
        RunUntil(() => ClientSession.Shows("UICarChallengeRacingInterface") && ClientSession.Shows("UIMainInterface"));
        RunUntil(() => m_Probe.Last<EnterScene>(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE).location.scene_type_idx == 3001);
        Click("UICarChallengeRacingInterface/m_TitlePanelControl/returnButton");
        RunUntil(() => !ClientSession.Shows("UICarChallengeRacingInterface"));
    }

    [Fact]
    public void PauseMenusRestartLandsOnTheRacesStartScreen()
    {
        EnterMain("re21");
        ClickTile(CompetitionType.eCAREER_COMPETITION);
        Click("101/ClickLevelButton");
        Click("UICareerRacingPreparation_StartButton");
        RunUntil(() => m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_GAME_START].Count > 0);

        // The start screen opens as the race is left, and stays once the main scene has loaded.
        int entered = m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count;
        Click("OnClickStopGame");
        Click("UIMainGameStop/ClickReStart");
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count > entered);
        RunUntil(() => GameSceneManager.Singleton().mCurrentLevel is GameSceneMainUI);
        Assert.True(ClientSession.Shows("UICareerRacingStartInterface"));
    }

    [Fact]
    public void FleetChallengeWithoutAFleetIsRefusedAndOffersTheFleetScreen()
    {
        EnterMain("re3");
        ClickTile(CompetitionType.eCAR_TEAM_CHALL_COMPETITION);
        RunUntil(() => m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP].Count > 0);
        Assert.Equal(Localization.Get("RACE_CARTEAMCHALLENGE_REQUEST1"), LastTip());
        Click("UITip_Button0");
        RunUntil(() => ClientSession.Shows("UIFleet2"));
        Assert.False(ClientSession.Shows("UICarTeamChallengeRacingInterface"));
    }

    [Fact]
    public void WorldLeagueTileLeadsToItsRanksAwardsAndMatching()
    {
        EnterMain("re4");
        uint matched = GameEvent.WebEvent.kMSGIDX_REP_COMP_WORLD_MACHING_LIST;
        m_Probe.Watch(matched, GameEvent.WebEvent.KMSGIDX_REP_WORLD_LEAGUE_RANK);
        ClickTile(CompetitionType.eWORLD_COMPETITION);
        Click("OnClickEnter");
        RunUntil(() => ClientSession.Shows("UIWorldMatchMain"));
        Assert.Contains("m_GradeLabel: " + DataConfigWorldMatch.Singleton().GetCfgInfoBySubType(0).Name, Program.Screens());

        // The weekly ranks ask the stand-in for this week's list.
        Click("OnClickTop");
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.KMSGIDX_REP_WORLD_LEAGUE_RANK].Count > 0);
        Click("UIWorldMatchTop/m_TitlePanelControl/returnButton");

        // A grade award is refused before the league's career level is played.
        Click("OnClickAward");
        Click("m_Grid/1");
        RunUntil(() => m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP].Count > 0);
        LevelDataInfo career = DataConfigLevel.Singleton().GetLevelInfoByID(DataConfigGame.world_match_open_copy_id);
        Assert.Equal(string.Format(Localization.Get("TIP_3"), DataConfigGame.world_match_open_copy_star, career.Name), LastTip());
        Click("UITip_Button0");
        Click("UIWorldMatchAward/m_TitlePanelControl/returnButton");

        // The race button matches the player with the league's robots.
        Click("OnClickRace");
        RunUntil(() => m_Probe.m_Got[matched].Count > 0);
        Assert.Equal(DataUserManager.Singleton().GetUserInfo().ID, m_Probe.Last<RepCompWorldMachingList>(matched).infoList[0].char_idx);
    }

    /// <summary>
    /// A new character after the given league races (the stand-in's count), with the record
    /// server (AppPlat VoiceURL) holding the robots' recorded runs that LeagueAI names.
    /// </summary>
    private DataUserInfo EnterLeague(string account, byte raced)
    {
        PortalSettings records = new PortalSettings();
        records.m_Port = 0;
        records.m_RecordsFolder = System.IO.Path.Combine(RepoFolder(), "Resources", "Records");
        m_Portal = new PortalServer(records);
        m_Portal.Start();
        DataUserInfo user = EnterMain(account);
        DataConfigAppPlatform.Singleton().GetConfigInfoWithName("GoogleHK").VoiceURL = m_Portal.URL + "/voice";
        m_Session.m_Character.m_Info.classify_times = raced;
        return user;
    }

    [Fact]
    public void WorldLeagueRacePastTheClassificationScoresAndPaysItsPlaceAndASecondRaceThatDayIsRefused()
    {
        // Three league races run before (the stand-in's count): this one is past the classification.
        DataUserInfo user = EnterLeague("re12", 3);
        ulong coins = user.CoinCount;
        ClickTile(CompetitionType.eWORLD_COMPETITION);
        Click("OnClickEnter");
        Click("OnClickRace");

        // The robots replay their runs; the race runs to its count and the league's result.
        WaitFor("UIResultCount");
        Assert.All(((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_GameCarList.FindAll(c => c is GameCarAI),
            c => Assert.True(((GameCarAI)c).GetIsEnablePlayRecord()));
        Program.Command("wait 2", false);
        Click("UIResultCount/OnClickMaskBg");
        RunUntil(() => ClientSession.Shows("UIResultWorldLeague"));
        Program.Command("wait 0.5", false);
        // The race's place scores its MatchScore and pays its MatchReward (gold coins) of the league.
        RepInstanceResult result = m_Probe.Last<RepInstanceResult>(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT);
        int place = Array.IndexOf(result.worldResult.rank_list, user.ID) + 1;
        WorldMatchCfg league = DataConfigWorldMatch.Singleton().GetCfgInfoBySubType(0);
        Assert.Contains("m_curScoreLabel: " + Localization.Get("RACE_RESULT_48") + " " + league.MatchScoreList[place - 1], Program.Screens());
        Assert.Equal(league.MatchScoreList[place - 1], user.world_integral);
        Click("UIResultWorldLeague/OnClickGetRewardBtn");
        RunUntil(() => ClientSession.Shows("UIResultCareerReward"));
        Assert.Contains("NameLabel: CURRENCY GOLD" + league.machRewardList[place - 1][0].value, Program.Screens());
        Assert.Equal(coins + league.machRewardList[place - 1][0].value, user.CoinCount);
        Click("RewardButtonOnClick");
        Click("UIResultRankAnimation_B/m_ContinueBtn");

        // Back on the league's screen, the day's one race is used.
        RunUntil(() => ClientSession.Shows("UIWorldMatch"));
        Click("UIWorldMatch/OnClickRace");
        RunUntil(() => Program.Screens().Contains(Localization.Get("WORLD_MATCH_27")));
        Assert.False(ClientSession.Shows("UIWorldLeagueRacingStartInterface"));
    }

    [Fact]
    public void WorldLeagueThirdClassificationRaceGivesTheGradeItsPlacesEarnAndTheTopListRanksThePlayer()
    {
        // Two classification races run before (the stand-in's count), placed first and second.
        DataUserInfo user = EnterLeague("re14", 2);
        m_Session.m_Character.m_Info.classifyRankInfo.rank = new byte[] { 1, 2, 0 };
        ulong coins = user.CoinCount;
        ClickTile(CompetitionType.eWORLD_COMPETITION);
        Click("OnClickEnter");
        Click("OnClickRace");
        WaitFor("UIResultCount");
        Program.Command("wait 2", false);
        Click("UIResultCount/OnClickMaskBg");
        RunUntil(() => ClientSession.Shows("UIResultWorldLeague"));
        Program.Command("wait 0.5", false);

        // The third race is still a classification race: its panel shows the three places.
        RepInstanceResult result = m_Probe.Last<RepInstanceResult>(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT);
        int place = Array.IndexOf(result.worldResult.rank_list, user.ID) + 1;
        Assert.Contains("m_label_3: " + place, Program.Screens());
        Click("UIResultWorldLeague/OnClickGetRewardBtn");
        RunUntil(() => ClientSession.Shows("UIGetNewGrade"));
        // Places 1, 2 and the third earn the row of the mean of 4 - place: (3 + 2 + 4 - place) / 3.
        string grade = DataConfigWorldMatch.Singleton().GetCfgInfoBySubType((uint)((9 - place) / 3)).Name;
        Assert.Contains("NameLabel: " + grade, Program.Screens());
        // A won race also opens its achievement, which has a share button of its own.
        Click("UIGetNewGrade/ShareButton");

        // The league's screen shows the grade; its weekly list ranks the player among the robots.
        // A classification race shows no reward and pays none.
        RunUntil(() => ClientSession.Shows("UIWorldMatch"));
        Assert.Equal(coins, user.CoinCount);
        Assert.Contains("m_GradeLabel: " + grade, Program.Screens());
        Click("OnClickTop");
        RunUntil(() => Program.Screens().Contains("txt_name: " + user.UserName));
    }

    [Fact]
    public void WorldLeagueButtonBeforeItsCareerLevelIsRefused()
    {
        EnterMain("re5");
        Click("UIMainInterface_LeagueMatchButton");
        RunUntil(() => m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP].Count > 0);
        Assert.False(ClientSession.Shows("UIWorldMatchEnter"));
    }

    [Fact]
    public void BigLeagueRanksHaveLabelledTabsAndJoiningWithoutATicketOffersTheTicket()
    {
        EnterMain("re6");
        uint ranks = GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK;
        m_Probe.Watch(ranks);
        Click("UIMainInterface_DailyRewardRaceButton");
        RunUntil(() => ClientSession.Shows("UIBigLeague"));
        Click("OnClickLastTop");
        RunUntil(() => ClientSession.Shows("UIBigLeagueTop"));
        Assert.Contains("Label: " + Localization.Get("UIBigLeagueTag_2"), Program.Screens());
        RunUntil(() => m_Probe.m_Got[ranks].Count > 0);
        Click("Tab3");
        RunUntil(() => GameObject.Find("OldTop") != null && GameObject.Find("CurTop") == null);
        Click("UIBigLeagueTop/OnClickClose");

        Click("OnClickBtnJoin");
        RunUntil(() => m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP].Count > 0);
        Assert.Equal(Localization.Get("BIG_LEAGUE_16"), LastTip());
        Assert.False(ClientSession.Shows("UIBigRewardRacingInterface"));
    }

    [Fact]
    public void RewardCarButtonOpensTheEventPageAndItsCloseHidesIt()
    {
        EnterMain("re7");
        Click("UIMainInterface_RewardCarButton");
        RunUntil(() => ClientSession.Shows("UIRewardCar"));
        Click("UIRewardCar/OnClickClose");
        RunUntil(() => !ClientSession.Shows("UIRewardCar"));
    }

    [Fact]
    public void RaceResultLeadsThroughTheModesResultToTheRewardAndItsDoubleRewardPaysAgain()
    {
        DataUserInfo user = EnterMain("re8");
        ClickTile(CompetitionType.eCAR_MASTER_COMPETITION);
        Click("1101");
        RunUntil(() => ClientSession.Shows("UIOwnersRacingStartInterface"));
        // The start screen hooks its start button when it starts.
        Program.Command("wait 0.5", false);
        Click("m_StartButton");

        // The owners' race runs to its time limit; its result count, then the mode's result.
        for (int i = 0; i < 150 && !ClientSession.Shows("UIResultCount"); i++)
        {
            Program.Command("wait 1", false);
        }
        // The count shows its lines before its background takes a click.
        Program.Command("wait 2", false);
        Click("UIResultCount/OnClickMaskBg");
        RunUntil(() => ClientSession.Shows("UIResultOwner"));
        Program.Command("wait 0.5", false);
        Click("UIResultOwner/OnClickMaskBg");
        RunUntil(() => ClientSession.Shows("UIResultCareerReward"));

        // The double reward pays the race's copper once more and goes back to the main scene.
        uint copper = m_Probe.Last<RepInstanceResult>(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT).copper;
        ulong coins = user.CoinCount;
        int entered = m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count;
        Click("DoubleRewardBtnClicked");
        RunUntil(() => user.CoinCount == coins + copper);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count > entered);
    }

    [Fact]
    public void DailyRewardRaceOpensFromTheFriendsRankStripAndIsRefusedWhileItsActivityIsClosed()
    {
        EnterMain("re9");
        Click("FriendsRankPanel/showButton");
        RunUntil(() => ClientSession.Shows("UIDailyRewardRacingInterface"));
        Program.Command("wait 0.5", false);
        Click("startGameButton");
        RunUntil(() => m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP].Count > 0);
        Assert.Equal(Localization.Get("RACE_BIGREWARD_RACECLOSE"), LastTip());
        Assert.False(ClientSession.Shows("UIDailyRewardCarSelection"));
    }

    [Fact]
    public void DailyRewardRaceOpenByTheSettingsLeadsThroughTheCarChoiceToItsStages()
    {
        m_Server.m_Settings.m_BigAwardRace = true;
        EnterMain("re11");
        Click("FriendsRankPanel/showButton");
        RunUntil(() => ClientSession.Shows("UIDailyRewardRacingInterface"));
        Program.Command("wait 0.5", false);
        Click("startGameButton");
        RunUntil(() => ClientSession.Shows("UIDailyRewardCarSelection"));
        Program.Command("wait 0.5", false);
        // The list opens with no tip; the unowned car 1002's tip comes once, when it is clicked.
        Assert.DoesNotContain("UITip (UITip)", Program.Screens());
        int tips = m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP].Count;
        Click("1002/m_toggle");
        Assert.Equal(tips + 1, m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP].Count);
        Assert.Equal(Localization.Get("UITIP_NOCURRENTCAR", true).Replace("{0}", DataConfigCar.Singleton().getCarConfigInfo(1002).Name), LastTip());
        Click("UITip_Button0");
        Click("UIBuyCarInterface/m_TitlePanelControl/returnButton");
        Click("UIDailyRewardCarSelection/okButton");
        RunUntil(() => ClientSession.Shows("UIDailyRewardLevelInterface"));

        // The second stage runs to the grand prix result; the stand-in pays the stage's coins.
        DataUserInfo user = DataUserManager.Singleton().GetUserInfo();
        ulong coins = user.CoinCount;
        Click("802");
        RunUntil(() => ClientSession.Shows("UIDailyRwardRacingStartInterface"));
        Program.Command("wait 0.5", false);
        Click("UIDailyRwardRacingStartInterface/startButton");
        WaitFor("UIResultCount");
        Program.Command("wait 2", false);
        Click("UIResultCount/OnClickMaskBg");
        RunUntil(() => ClientSession.Shows("UIResultGrandPrix"));
        Assert.IsType<GameSceneMainGreat>(GameSceneManager.Singleton().mCurrentLevel);
        uint copper = m_Probe.Last<RepInstanceResult>(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT).copper;
        Assert.True(copper > 0);
        RunUntil(() => user.CoinCount == coins + copper);

        // The stage's start screen's return opens the big league car list, with no tip; its OK starts the race.
        Program.Command("wait 0.5", false);
        Click("OnClickGetRewardBtn");
        RunUntil(() => ClientSession.Shows("UIBigRewardRacingStartInterface"));
        Click("UIBigRewardRacingStartInterface/m_TitlePanelControl/returnButton");
        RunUntil(() => ClientSession.Shows("UIBigRewardSelectCar"));
        Program.Command("wait 0.5", false);
        Assert.Contains("m_name: " + DataConfigCar.Singleton().getCarConfigInfo(1001).Name, Program.Screens());
        Assert.DoesNotContain("UITip (UITip)", Program.Screens());
        Click("UIBigRewardSelectCar/okButton");
        RunUntil(() => ClientSession.Shows("UIBigRewardRacingStartInterface"));
        Program.Command("wait 0.5", false);
        Click("UIBigRewardRacingStartInterface/m_StartButton");
        Assert.True(ClientSession.WaitFor("UIMainGame (UIMainGame_B)"), Program.Screens());

        // Back from its result through both returns, the stage map shows a kept time, not only the no-score text.
        WaitFor("UIResultCount");
        Program.Command("wait 2", false);
        Click("UIResultCount/OnClickMaskBg");
        RunUntil(() => ClientSession.Shows("UIResultGrandPrix"));
        Program.Command("wait 0.5", false);
        Click("OnClickGetRewardBtn");
        RunUntil(() => ClientSession.Shows("UIBigRewardRacingStartInterface"));
        Click("UIBigRewardRacingStartInterface/m_TitlePanelControl/returnButton");
        RunUntil(() => ClientSession.Shows("UIBigRewardSelectCar"));
        Program.Command("wait 0.5", false);
        Click("UIBigRewardSelectCar/m_TitlePanelControl/returnButton");
        RunUntil(() => !ClientSession.Shows("UIBigRewardSelectCar"));
        Click("FriendsRankPanel/showButton");
        RunUntil(() => ClientSession.Shows("UIDailyRewardRacingInterface"));
        Program.Command("wait 0.5", false);
        Click("startGameButton");
        RunUntil(() => ClientSession.Shows("UIDailyRewardCarSelection"));
        Program.Command("wait 0.5", false);
        Click("UIDailyRewardCarSelection/okButton");
        RunUntil(() => ClientSession.Shows("UIDailyRewardLevelInterface"));
        Program.Command("wait 0.5", false);
        Assert.Contains("m_ScoreLabel: " + Localization.Get("UICareerRaceControl2", true).Replace("{0}", ""), Program.Screens());
    }

    /// <summary>
    /// Runs the race a second at a time until the screen shows.
    /// </summary>
    private static void WaitFor(string screen)
    {
        for (int i = 0; i < 200 && !ClientSession.Shows(screen); i++)
        {
            Program.Command("wait 1", false);
        }
        Program.Command("wait 0.5", false);
    }

    /// <summary>
    /// The classic distance race by click to its time-over panel (tile, sub race, map node, start).
    /// </summary>
    private UIMainGameCommonTimeOver RunClassicToTimeOver()
    {
        ClickTile(CompetitionType.eCLASSICAL_COMPETITION);
        Click("UIClassicRacingSelectionInterface/m_Grid/10");
        Click("400001");
        RunUntil(() => ClientSession.Shows("UIClassicRacingStartInterface"));
        Program.Command("wait 0.5", false);
        Click("UIClassicRacingStartInterface/startButton");
        WaitFor("UIMainGameCommonTimeOver_Distance");
        return (UIMainGameCommonTimeOver)UIManager.Singleton().GetCurrentUIWithName("UIMainGameCommonTimeOver_Distance");
    }

    [Fact]
    public void ExtraTimeBoughtOnTheTimeOverPanelCostsDiamondsAndIsRefusedWithoutThem()
    {
        DataUserInfo user = EnterMain("re10", 50);
        uint bought = GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT;
        m_Probe.Watch(bought);
        UIMainGameCommonTimeOver panel = RunClassicToTimeOver();
        Click("UIMainGameCommonTimeOver_Distance/ClickBuy");
        RunUntil(() => m_Probe.m_Got[bought].Count == 1);
        Assert.Equal(zenvodor.app.shop.ShopError.SHOPERROR_NONE, m_Probe.Last<ShopHandleResult>(bought).err_type);
        RunUntil(() => user.DiamondCount == 50 - DataConfigGame.MadMan_Distance_Time_Price[0]);
        RunUntil(() => !panel.gameObject.activeInHierarchy);

        // Short of the second offer's price, the panel greys its buy button and the stand-in
        // refuses the buy.
        m_Session.m_Character.m_Info.gold = 5;
        GarageHandlers.SendModification(m_Session, (uint)zenvodor.app.unit.UnitModType.UMT_gold);
        RunUntil(() => user.DiamondCount == 5);
        WaitFor("UIMainGameCommonTimeOver_Distance");
        // Shown again, the panel is made afresh.
        panel = (UIMainGameCommonTimeOver)UIManager.Singleton().GetCurrentUIWithName("UIMainGameCommonTimeOver_Distance");
        Assert.True(panel.mBuyButton.tweenTarget.GetComponent<UISprite>().m_IsGray);
        Click("UIMainGameCommonTimeOver_Distance/ClickBuy");
        RunUntil(() => m_Probe.m_Got[bought].Count == 2);
        Assert.Equal(zenvodor.app.shop.ShopError.SHOPERROR_NOT_ENOUGH_MONEY, m_Probe.Last<ShopHandleResult>(bought).err_type);
        Assert.Equal(5u, user.DiamondCount);
    }

    [Fact]
    public void DistanceChallengeRunsToItsResultThenItsDayIsUsedAndTheDriftChallengeIsRefusedWithoutDiamonds()
    {
        DataUserInfo user = EnterMain("re12");
        ulong coins = user.CoinCount;
        ClickTile(CompetitionType.eDISTANCE_COMPETITION);
        Click("901-0");
        WaitFor("UIResultCount");
        Program.Command("wait 2", false);
        Click("UIResultCount/OnClickMaskBg");
        RunUntil(() => ClientSession.Shows("UIResultDistanceChallenge"));
        Program.Command("wait 0.5", false);
        int entered = m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count;
        string metres = System.Text.RegularExpressions.Regex.Match(Program.Screens(), @"m_distanceLabel_1: (\d+)").Groups[1].Value;
        Click("UIResultDistanceChallenge/OnClickMaskBg");
        CollectShownReward(user, coins);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count > entered && ClientSession.Shows("UIDistanceChallengeInterface"));

        // The VIP level's one play a day is used, in this login and in the next one.
        for (int login = 1; login <= 2; login++)
        {
            Click("901-0");
            RunUntil(() => m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP].Count == login);
            Assert.Equal(Localization.Get("TIP_9"), LastTip());
            Click("UITip_Button0");
            if (login == 1)
            {
                m_Client.LogInAgain("re12");
                ClickTile(CompetitionType.eDISTANCE_COMPETITION);
            }
        }
        Click("UIDistanceChallengeInterface/m_TitlePanelControl/returnButton");

        // With the sponsor activity open (as its DataSet row opens it), its ranks list the race by
        // the driver's name and the metres the result showed.
        DataConfigGame.LanbetecActivityOpen = 1;
        Click("UIMainInterface_CrazyMenRaceButton");
        RunUntil(() => System.Text.RegularExpressions.Regex.IsMatch(Program.Screens(), @"\d\. " + user.UserName + " " + metres + @"(\.\d+)?\n"));
        Click("UILanbetecRankInterface/m_TitlePanelControl/returnButton");
        DataConfigGame.LanbetecActivityOpen = 0;

        // The drift challenge's stage costs diamonds the player lacks.
        ClickTile(CompetitionType.eDRIFT_COMPETITION);
        Click("1001-0");
        RunUntil(() => m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP].Count > 2);
        Assert.Equal(Localization.Get("RACE_NODIAMOND"), LastTip());
    }

    [Fact]
    public void DriftChallengeAsksItsDiamondCostThenRacesToTheRewardItsResultShows()
    {
        DataUserInfo user = EnterMain("re12b", 500);
        ulong coins = user.CoinCount;
        ClickTile(CompetitionType.eDRIFT_COMPETITION);
        Click("1001-0");
        RunUntil(() => m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP].Count > 0);
        Assert.Equal("This race costs 300 diamonds. Race now?", LastTip());
        Click("UITip_Button0");
        WaitFor("UIResultCount");
        Program.Command("wait 2", false);
        Click("UIResultCount/OnClickMaskBg");
        RunUntil(() => ClientSession.Shows("UIResultDriftChallenge"));
        Program.Command("wait 0.5", false);
        Click("UIResultDriftChallenge/OnClickMaskBg");
        CollectShownReward(user, coins);
        RunUntil(() => ClientSession.Shows("UIDriftChallengeInterface"));
        Assert.Equal(200u, user.DiamondCount);
    }

    [Fact]
    public void MadmanRaceRunsEachTierFromItsTabToItsResultAndBackToItsRanks()
    {
        DataUserInfo user = EnterMain("re13");
        ClickTile(CompetitionType.eMADMAN_COMPETITION);
        RunUntil(() => ClientSession.Shows("UICrazyMenRankInterface"));
        // The ranks hook their start button when they start.
        Program.Command("wait 0.5", false);
        // Each tier's tab races its own level, whose rule the result screen names.
        int[] titles = { 31, 32, 33, 35 };
        for (int tier = 0; tier < titles.Length; tier++)
        {
            ulong coins = user.CoinCount;
            Click("tog_" + (tier + 1));
            Click("startGameButton");
            RunUntil(() => m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_GAME_START].Count > tier);
            WaitFor("UIResultCount");
            Program.Command("wait 2", false);
            Click("UIResultCount/OnClickMaskBg");
            RunUntil(() => ClientSession.Shows("UIResultMad"));
            Program.Command("wait 0.5", false);
            string result = Program.Screens();
            Assert.Contains("m_title_label: " + Localization.Get("RACE_RESULT_" + titles[tier]), result);
            int entered = m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count;
            Click("UIResultMad/OnClickMaskBg");
            CollectShownReward(user, coins);
            RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count > entered && ClientSession.Shows("UICrazyMenRankInterface"));
            Program.Command("wait 1", false);
            string ranks = Program.Screens();
            string name = "playerNameLabel: " + DataUserManager.Singleton().GetUserInfo().UserName;
            Assert.Contains(name, ranks);
            // The result names the place the rank list shows the player at.
            string mine = ranks.Substring(ranks.IndexOf(name));
            string place = mine.Substring(mine.IndexOf("rankLabel: ") + "rankLabel: ".Length).Split('\n')[0];
            Assert.Contains("m_rank_label: " + Localization.Get("RACE_RESULT_5").Replace("XX", place), result);
            // The race and drift rules' rows show the metres their result shows.
            string metres = result.Substring(result.IndexOf("m_distance_label: ") + 18).Split(Localization.Get("RACE_RESULT_4"))[0];
            Assert.True(tier > 1 || mine.Contains("scoreLabel: " + metres + Localization.Get("TXT_19") + "\n"), mine);
        }
    }

    [Fact]
    public void SponsorButtonIsRefusedWhileTheSponsorActivityIsClosed()
    {
        EnterMain("re14");
        Click("UIMainInterface_CrazyMenRaceButton");
        RunUntil(() => m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UITIP].Count > 0);
        Assert.Equal(Localization.Get("LANBETEC_ACT_11"), LastTip());
        Assert.False(ClientSession.Shows("UILanbetecRankInterface"));
    }

    /// <summary>
    /// The fleet challenge list's level raced from its start screen: driven ahead of the rival to
    /// the line, the challenge is won (its block's first place) with its time, and paid the level's
    /// 500 coins (the slot list's reward for a win).
    /// </summary>
    private void WinFleetChallenge(DataUserInfo user, string level)
    {
        ClickTile(CompetitionType.eCAR_TEAM_CHALL_COMPETITION);
        // Before a slot is held, the list's header shows the full hour a slot is held for its reward.
        Assert.True(ClientSession.WaitFor("Time left: 01:00:00"));
        Click(level);
        ulong coins = user.CoinCount;
        Click("UICareerRacingPreparation_StartButton");
        WaitFor("UIResultCount");
        Program.Command("wait 2", false);
        Click("UIResultCount/OnClickMaskBg");
        RunUntil(() => ClientSession.Shows("UIResultCarTeamChallenge"));
        Program.Command("wait 0.5", false);
        RepInstanceResult result = m_Probe.Last<RepInstanceResult>(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT);
        Assert.Equal(0, result.carTeamChallengeResult.result_val);
        Assert.Equal(500u, result.copper);
        RunUntil(() => user.CoinCount == coins + 500);
    }

    [Fact]
    public void FleetChallengeWithAFleetRunsToItsResultPaysItsRewardAndCountsAgainstTheDaysChallenges()
    {
        // A new character's 500 diamonds (with none the fleet is not made).
        DataUserInfo user = EnterMain("re15", 500);
        // Career level 103 passed with its star (the server's pass record), then the fleet made on
        // its screen.
        SocialJobsTests.OpenFleet(m_Session);
        Click("UIMainInterface_ShowFleetButton");
        SocialJobsTests.AskForFleet("Hawks");
        RunUntil(() => FleetDataManager.Instance.HasCarTeam);
        Click("UIFleet2/m_TitlePanelControl/returnButton");

        WinFleetChallenge(user, "1311");
        Assert.Contains("m_title_label: " + Localization.Get("RACE_RESULT_24"), Program.Screens());
        Assert.Contains("m_Result_Tip_label: " + Localization.Get("RACE_RESULT_26"), Program.Screens());

        // The screen is left through its reward to the challenge list over the main interface;
        // the VIP row's one challenge is used.
        Click("UIResultCarTeamChallenge/OnClickMaskBg");
        Click("RewardButtonOnClick");
        RunUntil(() => ClientSession.Shows("UICarTeamChallengeRacingInterface") && ClientSession.Shows("UIMainInterface"));
        RunUntil(() => Program.Screens().Contains("m_LeftRaceTimesLabel: 0/1"));
        // The list's header shows the held slot's time left of its hour, as the slot does.
        Assert.True(ClientSession.WaitFor("Time left: 00:5"));

        // Once the list's scene is entered (its mask stops the player before), the list's return
        // asks for the main scene, whose answer closes the list.
        RunUntil(() => m_Probe.Last<EnterScene>(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE).location.scene_type_idx == (int)SceneType.SCENE_CAR_TEAM_CHALLENGE);
        Click("UITip_Button0");
        Click("UICarTeamChallengeRacingInterface/m_TitlePanelControl/returnButton");
        RunUntil(() => !ClientSession.Shows("UICarTeamChallengeRacingInterface"));

        // Held for the reward's hour, the fleet's slot shows its InstanceReward row's first reward,
        // as the list's intro does, and the slot's claim pays that.
        HeldForAnHour("s_TeamSlots");
        ClickTile(CompetitionType.eCAR_TEAM_CHALL_COMPETITION);
        InstanceRewardConfigInfo row = DataConfigInstanceReward.Singleton().GetRewardConfigInfoByExType(13, 0, 1);
        UIShowCarTeamChallengeItemInfo slot = null;
        RunUntil(() => (slot = GameObject.Find("1311")?.GetComponent<UIShowCarTeamChallengeItemInfo>()) != null && slot.mEle != null && slot.mEle.reward_left_time == 0);
        Assert.Equal(row.RewardValue[0].ToString(), slot.m_RewardLabel.text);
        string intro = Localization.Get("RACE_CARTEAMCHALLENGE2");
        RunUntil(() => Program.Screens().Contains(intro.Replace("{0}", "00:00:00").Replace("{1}", row.RewardValue[0].ToString())));
        ulong coins = user.CoinCount;
        ulong diamonds = user.DiamondCount;
        Click("1311");
        RunUntil(() => user.DiamondCount == diamonds + row.RewardValue[0]);
        Assert.Equal(coins, user.CoinCount);
    }

    [Fact]
    public void FleetUpgradedToItsTopLevelTakesASlotOfItsLevelsChallengeListAndShowsItsFleetRacePrize()
    {
        // Donations need VIP 1; the fleet race is open.
        m_Server.m_Settings.m_StartVipLevel = 1;
        m_Server.m_Settings.m_CarTeamRace = true;
        DataUserInfo user = EnterMain("re16", 500);
        SocialJobsTests.OpenFleet(m_Session);
        Click("UIMainInterface_ShowFleetButton");
        SocialJobsTests.CreateFromFleetScreen("Hawks");
        // Kept up (the fleet race needs it), then upgraded to level 2, which has no next level.
        SocialJobsTests.KeepFleetUp();
        Click("UIFleetMaintain/OnClickExit");
        Click("UIFleet2/m_contentList/Manage/OnClickUpgrade");
        Click("UIFleetUpgrade/OnClickUpgrade");
        RunUntil(() => FleetMyData.Instance().lv == 2 && FleetMyData.Instance().isMaxLevel);
        Click("UIFleetUpgrade/OnClickExit");
        Click("UIFleet2/m_TitlePanelControl/returnButton");

        // The challenge list shows level 2's first slot (2001); won, the race takes it for the
        // fleet, as the list shows when the result is left.
        WinFleetChallenge(user, "1321");
        Click("UIResultCarTeamChallenge/OnClickMaskBg");
        Click("RewardButtonOnClick");
        UIShowCarTeamChallengeItemInfo slot = null;
        RunUntil(() => (slot = GameObject.Find("1321")?.GetComponent<UIShowCarTeamChallengeItemInfo>()) != null && slot.mEle != null);
        Assert.Equal(2001u, slot.mEle.slot_id);
        Assert.Equal(user.ID, slot.mEle.char_id);
        Assert.True(ClientSession.WaitFor("Time left: 00:5"));

        // Fleet race 601's start screen shows the prize of level 2's TeamRace.xml row.
        RunUntil(() => m_Probe.Last<EnterScene>(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE).location.scene_type_idx == (int)SceneType.SCENE_CAR_TEAM_CHALLENGE);
        Click("UITip_Button0");
        Click("UICarTeamChallengeRacingInterface/m_TitlePanelControl/returnButton");
        RunUntil(() => !ClientSession.Shows("UICarTeamChallengeRacingInterface"));
        ClickTile(CompetitionType.eCARTEAM_COMPETITION);
        Click("601/ClickButton");
        Assert.True(ClientSession.WaitFor("本场奖金500"));
    }
}
