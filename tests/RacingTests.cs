using System;
using GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Races played in the started client (run/Program.cs scene, tables loaded by the boot) against
/// the game server stand-in, the way a player does: from the main interface's race button and the
/// mode tile, by click only, through the race on the blank map's default course to the mode's
/// result screen and back, with the stand-in's reward and stamina showing in the title bar.
/// </summary>
[Collection("Engine")]
public class RacingTests : IDisposable
{
    private ClientSession m_Client;
    private string m_Account;

    public void Dispose()
    {
        if (m_Client != null)
        {
            m_Client.Dispose();
        }
    }

    /// <summary>
    /// A new character with the given starting stamina enters the main interface.
    /// </summary>
    private void EnterMain(string account, byte stamina, byte vip = 0, uint diamonds = 0)
    {
        ServerSettings settings = new ServerSettings();
        settings.m_ConfigFolder = GameSession.ConfigFolder();
        settings.m_StartStamina = stamina;
        settings.m_StartVipLevel = vip;
        settings.m_StartDiamonds = diamonds;
        // As the shipped settings: a new character goes to the main interface, not the tutorial.
        settings.m_GuideRaceFlag = 1;
        m_Client = new ClientSession("racing-tests", settings);
        Assert.True(ClientSession.WaitFor("UILogin"));
        m_Account = account;
        m_Client.EnterMain(account);
        // The main scene settles (its own screens come and go) before the race button is used.
        Program.Command("wait 5", false);
    }

    private static void Click(string name, float wait = 1)
    {
        Program.Command("click " + name, false);
        Program.Command("wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture), false);
    }

    /// <summary>
    /// Waits (at most 30 s) while a gold or material item counts down its cooldown.
    /// </summary>
    private static void WaitOutCooldown()
    {
        for (int i = 0; i < 30 && Program.Screens().Contains("mCDText"); i++)
        {
            Program.Command("wait 1", false);
        }
    }

    /// <summary>
    /// The race button and the tile of the mode (page/tile, tiles are named by race type).
    /// </summary>
    private static void OpenMode(string tile)
    {
        Click("UIMainInterface_StartGameButton");
        Click(tile);
    }

    private static string Label(string screen, string label)
    {
        GameObject found = GameObject.Find(screen + "/" + label) ?? GameObject.Find(label);
        return found == null ? null : found.GetComponent<UILabel>().text;
    }

    private Character Player()
    {
        return m_Client.m_Server.SessionsOf(m_Account)[0].m_Character;
    }

    /// <summary>
    /// Runs the race until the result count shows, then clicks on to the mode's result screen.
    /// </summary>
    private static void RaceToResult(string result)
    {
        Assert.True(ClientSession.WaitFor("UIMainGame (UIMainGame_B)"));
        for (int i = 0; i < 40 && !ClientSession.Shows("UIResultCount"); i++)
        {
            Program.Command("wait 5", false);
            // A classic race's time-over panel offers more time; it is closed.
            Program.Command("click ClickClose", false);
        }
        Assert.True(ClientSession.Shows("UIResultCount"));
        // The count screen takes clicks once its rows have come in.
        Program.Command("wait 3", false);
        Click("UIResultCount/OnClickMaskBg", 3);
        Assert.True(ClientSession.Shows(result));
    }

    [Fact]
    public void CareerRacesTheFirstLevelThenTheLevelItUnlocks()
    {
        EnterMain("career", 5);
        OpenMode("0/0");
        Assert.True(ClientSession.Shows("UICareerMapInterface"));

        // The second level is locked: its node shows the unlock condition.
        Click("102/ClickLevelButton");
        Assert.Contains("RACE CAREER CONDITION", Program.Screens());
        Assert.Contains("m_MessageLabel: Win a star in Career 1-1 to open this level.", Program.Screens());
        Click("UITip_Button0");

        Click("101/ClickLevelButton");
        Click("UICareerRacingPreparation_StartButton");
        RaceToResult("UIResultCareerNew");
        // The level's goal rows have shown, the first and the last.
        Assert.Contains("m_tf: Nitro once", Program.Screens());
        Assert.Contains("m_tf: First", Program.Screens());
        string copper = Label("UIResultCareerNew", "m_rewardCopperLabel");
        Assert.Contains(Player().m_Info.copper.ToString(), copper);
        Assert.Equal(4, Player().m_Info.physical);

        // Back on the career map with the stars of the level's goals met (the stand-in checks them
        // as the race does: all but the nitro shot, none fired here) and the next level open.
        Click("UIResultCareerNew/OnClickMaskBg", 5);
        Assert.True(ClientSession.Shows("UICareerMapInterface"));
        Assert.Contains("m_StarCount: 4/30", Program.Screens());
        Click("102/ClickLevelButton");
        Assert.Contains("m_RaceNameLabel: Career 1-2", Program.Screens());
        // The start screen's return leaves the map alone shown; the level opened again is raced.
        Click("UICareerRacingStartInterface/m_TitlePanelControl/returnButton");
        Assert.False(ClientSession.Shows("UICareerRacingStartInterface"));
        Assert.True(ClientSession.Shows("UICareerMapInterface"));
        Click("102/ClickLevelButton");
        Click("UICareerRacingPreparation_StartButton");
        RaceToResult("UIResultCareerNew");
        Assert.Equal(3, Player().m_Info.physical);
    }

    [Fact]
    public void CareerBossAfterTheLevelsBeforeItIsAChaseRacedToItsResult()
    {
        EnterMain("boss", 10);
        OpenMode("0/0");
        // The boss level 110 (Boss 1) opens once the nine levels before it are raced.
        for (int level = 101; level <= 109; level++)
        {
            Click(level + "/ClickLevelButton");
            Click("UICareerRacingPreparation_StartButton");
            RaceToResult("UIResultCareerNew");
            Click("UIResultCareerNew/OnClickMaskBg", 6);
        }
        Click("110/ClickLevelButton");
        Assert.Contains("m_RaceNameLabel: Career 3-10", Program.Screens());
        Click("UICareerRacingPreparation_StartButton");
        Assert.True(ClientSession.WaitFor("UIMainGame (UIMainGame_B)"));
        Assert.IsType<GameSceneMainCarrerPursue>(GameSceneManager.Singleton().mCurrentLevel);
        RaceToResult("UIResultCareerNew");
        // The level's gold coins, paid as for each level before it.
        Assert.EndsWith("  500", Label("UIResultCareerNew", "m_rewardCopperLabel"));
        Assert.Equal(10 * 500UL, Player().m_Info.copper);
    }

    [Fact]
    public void ChapterRewardShortOfItsStarsShowsTheRewardAndClaimsNothing()
    {
        EnterMain("chapter", 5);
        OpenMode("0/0");

        // Chapter 1 has no stars yet: its reward button shows the chapter's gift (the ChaterGift
        // row's 1000 gold coins) to be won, not claimed (its button reads RACE_RESULT_17).
        Click("uiGrid/0/GetRewardOnClick", 2);
        Assert.True(ClientSession.Shows("UIResultCareerReward"));
        Assert.Contains("m_title_tf: " + Localization.Get("RACE_RESULT_16"), Program.Screens());
        Assert.Contains("m_btn_tf: " + Localization.Get("RACE_RESULT_17"), Program.Screens());
        Assert.Contains("NameLabel: CURRENCY GOLD1000", Program.Screens());
    }

    [Fact]
    public void CareerRaceWithoutStaminaOffersToBuyIt()
    {
        EnterMain("tired", 0);
        OpenMode("0/0");
        Click("101/ClickLevelButton");
        Click("UICareerRacingPreparation_StartButton");

        // The start screen goes to buy stamina (ReqBuyPower): the shop's purchase question.
        Assert.Contains("m_TitleLabel: COMMON BUY", Program.Screens());
        Program.Command("wait 2", false);
        Assert.False(ClientSession.Shows("UIMainGame"));
    }

    [Fact]
    public void OwnersRaceRunsWithTheOwnersCarToItsRankedResult()
    {
        EnterMain("owner", 5);
        OpenMode("0/1");
        // The list and the start screen show the prize the result then pays.
        Assert.Contains("m_RewardLabel: 600", Program.Screens());
        Click("1101");
        Assert.Contains("m_RewardLabel: [dfe192]最高奖金：[ffffff]600", Program.Screens());
        Click("m_StartButton");
        RaceToResult("UIResultOwner");
        Assert.Contains("UIResultOwner 1", Program.Screens());
        Assert.Equal(4, Player().m_Info.physical);
        // The reward view names the currency of the level's InstanceReward rows (100+200+300).
        Click("UIResultOwner/OnClickMaskBg", 3);
        Assert.Contains("NameLabel: CURRENCY GOLD600", Program.Screens());
        // The stand-in pays what the view shows.
        Assert.Equal(600ul, Player().m_Info.copper);
        // Then the car's rank list after the race: not on it before, first after it.
        Click("RewardButtonOnClick", 2);
        Assert.Contains("m_RankLabel: UIResultRank 1 - 1", Program.Screens());
    }

    [Fact]
    public void OwnersRaceKeepsItsLongestDistanceAsTheRecordAndNamesItsRankedPlayers()
    {
        EnterMain("record", 5);
        OpenMode("0/1");
        Click("1101");
        Click("m_StartButton");
        RaceToResult("UIResultOwner");
        // No best yet: the distance driven in the time limit is a record; the rank rows name the
        // player and the stand-in's robots.
        Assert.Contains("m_title_label: RACE RECORD BREAK", Program.Screens());
        Click("UIResultOwner/OnClickMaskBg", 3);
        Click("RewardButtonOnClick", 2);
        Assert.Contains("m_DescriptionLabel: [fff681]1. record", Program.Screens());
        Assert.Contains("m_DescriptionLabel: [ffffff]2. AI1", Program.Screens());

        // Raced again braking from the hand-over on, the shorter distance keeps the best shown.
        Click("m_AgainBtn", 4);
        string best = Label("UIOwnersRacingStartInterface", "m_MyBestScoreLabel").TrimEnd('米');
        Click("m_StartButton");
        Assert.True(ClientSession.WaitFor("UIMainGame (UIMainGame_B)"));
        Program.Command("wait 8", false);
        Click("OnClickSpace");
        RaceToResult("UIResultOwner");
        Assert.Contains("m_title_label: RACE RECORD KEEP", Program.Screens());
        Assert.Equal("RACE DRIVE DISTANCE " + best + "m", Label("UIResultOwner", "m_distanceLabel_2"));
    }

    [Fact]
    public void GoldRacePaysItsGoldAndGoesBackToTheGoldScreen()
    {
        EnterMain("gold", 5);
        OpenMode("1/2");
        // The sweep costs diamonds the new player lacks: the purchase question.
        Click("m_itemGold/OnClickBtnOverNow");
        Assert.Contains("m_TitleLabel: COMMON BUY", Program.Screens());
        Click("UITip_Button1");

        Click("m_itemGold/OnClickItem");
        Click("UICareerRacingPreparation_StartButton");
        RaceToResult("UIResultCareerReward");
        ulong copper = Player().m_Info.copper;
        Assert.True(copper > 0);
        Click("UIResultCareerReward/RewardButtonOnClick", 6);
        Assert.True(ClientSession.Shows("UIGlodenRacingInterface"));
        Assert.Contains("m_GoldCoinCount: " + copper, Program.Screens());
        // The list's own title bar (its items hold one each) leaves it.
        Click("UIGlodenRacingInterface/m_TitlePanelControl/returnButton");
        Assert.False(ClientSession.Shows("UIGlodenRacingInterface"));
    }

    [Fact]
    public void GoldRaceSweepAtVipFiveTakesTheDiamondsItsButtonShows()
    {
        EnterMain("sweep", 5, 5, 100);
        OpenMode("1/2");
        Click("m_itemGold/OnClickItem");
        Click("UICareerRacingPreparation_StartButton");
        RaceToResult("UIResultCareerReward");
        Click("UIResultCareerReward/RewardButtonOnClick", 6);
        Assert.Contains("mOverNowBtnLabel: UIGlodenRace 8 10", Program.Screens());
        ulong copper = Player().m_Info.copper;
        Click("m_itemGold/OnClickBtnOverNow", 2);
        Assert.Contains(Localization.Get("UIGlodenRace_4"), Program.Screens());
        Assert.Equal(90u, Player().m_Info.gold);
        Assert.True(Player().m_Info.copper > copper);
    }

    [Fact]
    public void MaterialRaceShootsTheTankAndItsMaterialOpensTheRewardView()
    {
        EnterMain("material", 5);
        OpenMode("1/2");
        Click("m_itemMater/OnClickItem");
        Assert.Contains("m_RaceNameLabel: Material 1", Program.Screens());
        // No coin prize shown: the race pays none.
        Assert.Contains("introLabel_1: UIGlodenRace 10 0", Program.Screens());
        Click("UICareerRacingPreparation_StartButton");
        Assert.True(ClientSession.WaitFor("UIMainGame (UIMainGame_B)"));
        // The fire button does nothing until the car has driven through the missile pickup; the
        // missile hits the tank, whose material flies to the car and is counted.
        for (int i = 0; i < 30 && !Program.Screens().Contains("mItemCountLabel: MainGame UI Sub Item 1"); i++)
        {
            Click("OnClickMissile");
        }
        Assert.Contains("mItemCountLabel: MainGame UI Sub Item 1", Program.Screens());
        RaceToResult("UIResultCareerReward");
        Assert.Contains("NameLabel: [00ff00]Material[-]", Program.Screens());
        // The view shows the material only, and no coins are paid.
        Assert.Equal(0ul, Player().m_Info.copper);
        // The stand-in puts what was picked up in the bag.
        Assert.Contains(GarageHandlers.StateOf(m_Client.m_Server.SessionsOf(m_Account)[0]).m_Items, i => i.m_Type == 10021);
        Click("UIResultCareerReward/RewardButtonOnClick", 6);
        Assert.True(ClientSession.Shows("UIGlodenRacingInterface"));
        Assert.Equal(4, Player().m_Info.physical);
    }

    [Fact]
    public void MaterialRaceAfterARaceOpensAgainAndIsSweptForTheDiamondsItsButtonShows()
    {
        EnterMain("materialagain", 5, 3, 3);
        OpenMode("1/2");
        Click("m_itemMater/OnClickItem");
        Click("UICareerRacingPreparation_StartButton");
        Assert.True(ClientSession.WaitFor("UIMainGame (UIMainGame_B)"));
        for (int i = 0; i < 30 && !Program.Screens().Contains("mItemCountLabel: MainGame UI Sub Item 1"); i++)
        {
            Click("OnClickMissile");
        }
        RaceToResult("UIResultCareerReward");
        Click("UIResultCareerReward/RewardButtonOnClick", 6);
        // Past its cooldown (the MaterialRace row's CD), the next race costs a diamond (row 1) and
        // its start screen opens.
        WaitOutCooldown();
        Assert.Contains("mCostValue: 1", Program.Screens());
        Click("m_itemMater/OnClickItem");
        Assert.True(ClientSession.Shows("UIGlodenRacingStartInterface"));
        Click("UIGlodenRacingStartInterface/m_TitlePanelControl/returnButton");
        // The sweep takes the diamonds its button shows; past its cooldown, one more is refused
        // short of them.
        Assert.Contains("mOverNowBtnLabel: UIGlodenRace 8 2", Program.Screens());
        int material = ItemDataManager.Instance.GetHasItemCount(10021);
        Click("m_itemMater/OnClickBtnOverNow", 2);
        Assert.Contains(Localization.Get("UIGlodenRace_4"), Program.Screens());
        Assert.Equal(1u, Player().m_Info.gold);
        // The sweep pays the material the race picked up once more.
        Assert.True(material > 0 && ItemDataManager.Instance.GetHasItemCount(10021) == 2 * material);
        Click("UITip_Button0");
        WaitOutCooldown();
        Click("m_itemMater/OnClickBtnOverNow", 2);
        Assert.Contains("m_MessageLabel: SHOP 0", Program.Screens());
        Assert.Equal(1u, Player().m_Info.gold);
        // The second race takes the diamond its item shows.
        Click("UITip_Button0");
        Click("m_itemMater/OnClickItem");
        Click("UICareerRacingPreparation_StartButton");
        RaceToResult("UIGlodenRacingInterface");
        Assert.Equal(0u, Player().m_Info.gold);
    }

    [Fact]
    public void MaterialRaceEndsWhenTheMissileDestroysTheTank()
    {
        EnterMain("tank", 5);
        // A tank that one volley (100) destroys.
        DataConfigMaterialReward.Singleton().getConfigInfo(1001).BoosHp = 100;
        OpenMode("1/2");
        Click("m_itemMater/OnClickItem");
        Click("UICareerRacingPreparation_StartButton");
        Assert.True(ClientSession.WaitFor("UIMainGame (UIMainGame_B)"));
        for (int i = 0; i < 30 && !ClientSession.Shows("UIResultCount"); i++)
        {
            Click("OnClickMissile");
        }
        // The hit ends the race won, before the car is round its one lap.
        Assert.Equal(0, ((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer.mCurrentLap);
    }

    [Fact]
    public void ClassicRaceRunsFromItsSubModeMapToItsResult()
    {
        EnterMain("classic", 5);
        OpenMode("0/3");
        Assert.Contains("raceName: Drift", Program.Screens());
        Click("UIClassicRacingSelectionInterface/m_Grid/10");
        Click("400001/ClickButton");
        Click("startButton");
        RaceToResult("UIResultClassicNew");
        Click("UIResultClassicNew/OnClickMaskBg", 3);
        Assert.True(ClientSession.Shows("UIResultCareerReward"));
        // The InstanceReward bracket of the distance driven, its coins and car key, is what the
        // stand-in pays.
        Assert.Contains("NameLabel: CURRENCY GOLD" + Player().m_Info.copper, Program.Screens());
        Assert.Contains("NameLabel: [00a2ff]Car 2 key[-]", Program.Screens());
        Assert.Contains(GarageHandlers.StateOf(m_Client.m_Server.SessionsOf(m_Account)[0]).m_Items, i => i.m_Type == 3001);
    }

    [Fact]
    public void JetRaceRunsFromItsSubModeMapToItsResultAndTheRewardOfItsJets()
    {
        EnterMain("jet", 5);
        OpenMode("0/3");
        Click("UIClassicRacingSelectionInterface/m_Grid/12");
        Click("400003/ClickButton");
        Assert.Contains("m_TargetLabel: Fire as many nitro jets as you can in the time", Program.Screens());
        Click("startButton");
        Assert.True(ClientSession.WaitFor("UIMainGame (UIMainGame_B)"));
        // Three jets once the rolling start hands the car over: the jet tier of 3 (InstanceReward 52).
        Program.Command("wait 8", false);
        for (int i = 0; i < 3; i++)
        {
            Click("OnPressNo2", 3);
        }
        RaceToResult("UIResultClassicNew");
        Assert.Contains("m_distance_label: 3" + Localization.Get("RACE_RESULT_34"), Program.Screens());
        Click("UIResultClassicNew/OnClickMaskBg", 3);
        Assert.Contains("NameLabel: CURRENCY GOLD200", Program.Screens());
    }

    [Fact]
    public void ChaseRaceEndsWhenTheMissilesStopTheTankAndShowsItsTimeAndReward()
    {
        EnterMain("chase", 5);
        OpenMode("0/3");
        Click("UIClassicRacingSelectionInterface/m_Grid/13");
        Click("400004/ClickButton");
        Click("startButton");
        Assert.True(ClientSession.WaitFor("UIMainGame (UIMainGame_B)"));
        Assert.IsType<GameSceneMainClassicsPursue>(GameSceneManager.Singleton().mCurrentLevel);
        // The missile pickup across the road arms the car; its volleys destroy the tank, which wins the race.
        for (int i = 0; i < 30 && !ClientSession.Shows("UIResultCount"); i++)
        {
            Click("OnClickMissile");
        }
        RaceToResult("UIResultClassicNew");
        Assert.Contains("m_title_label: " + Localization.Get("RACE_RESULT_35"), Program.Screens());
        Click("UIResultClassicNew/OnClickMaskBg", 3);
        Assert.Contains("NameLabel: CURRENCY GOLD100", Program.Screens());
    }

    [Fact]
    public void DriftRaceStartedAgainFromItsMapIsSteeredIntoADriftAndRunsToItsResult()
    {
        EnterMain("drift", 5);
        // The settings' control page picks the touch steering.
        Click("settingButton");
        Click("Control/m_Child/2/ClickIcon");
        Click("UIGameSettingMainUI/m_TitlePanelControl/returnButton");
        OpenMode("0/3");
        Click("UIClassicRacingSelectionInterface/m_Grid/11");
        Click("400002/ClickButton");
        // The start screen's title-bar return goes back to the sub-mode's map, whose node opens it again.
        Click("UIClassicRacingStartInterface/m_TitlePanelControl/returnButton");
        Assert.False(ClientSession.Shows("UIClassicRacingStartInterface"));
        Click("400002/ClickButton");
        Click("startButton");
        Assert.True(ClientSession.WaitFor("UIMainGame (UIMainGame_B)"));
        // Once the rolling start hands the car over, the wheel held over and the brake start a drift that the
        // wheel keeps after the brake; the released wheel ends it.
        Program.Command("wait 8", false);
        int before = int.Parse(Label("UIMainGame", "m_Classical_Drift/mDriftLabel").TrimEnd('m'));
        System.Collections.Generic.List<object> ended = m_Client.Watch(GameEvent.FightingEvent.EVENT_FIGHT_CAR_DRIFT_END).m_Got[GameEvent.FightingEvent.EVENT_FIGHT_CAR_DRIFT_END];
        Click("OnClickRightArrow", 0);
        Program.Command("type mRightControlBar 0.9", false);
        Click("OnClickSpace");
        Click("OnReleaseSpace");
        Click("OnReleaseRightArrow", 2);
        Assert.True(int.Parse(Label("UIMainGame", "m_Classical_Drift/mDriftLabel").TrimEnd('m')) > before);
        // The drift's end is told as such.
        Assert.NotEmpty(ended);
        // The time-over panel offers more time in diamonds; closed, the race ends on its drift and its result.
        for (int i = 0; i < 40 && !ClientSession.Shows("UIMainGameCommonTimeOver_Drift"); i++)
        {
            Program.Command("wait 5", false);
        }
        Assert.Contains("mCostLabel: " + DataConfigGame.MadMan_Drift_Time_Price[0], Program.Screens());
        RaceToResult("UIResultClassicNew");
    }

    [Fact]
    public void ClassicStartScreenShowsTheTextsOfEachLevelOpened()
    {
        EnterMain("texts", 5);
        OpenMode("0/3");
        // Distance, back to the map, then drift: each start screen has its own level's texts.
        foreach (uint level in new uint[] { 400001, 400002 })
        {
            LevelDataInfo data = DataConfigLevel.Singleton().GetLevelInfoByID(level);
            Click("UIClassicRacingSelectionInterface/m_Grid/" + data.ExType);
            Click(level + "/ClickButton");
            string screens = Program.Screens();
            Assert.Contains("m_RaceNameLabel: " + data.Intro, screens);
            Assert.Contains("m_TargetLabel: " + data.RuleIntro, screens);
            Click("UIClassicRacingStartInterface/m_TitlePanelControl/returnButton");
        }
    }

    [Fact]
    public void ClassicRaceEndsOnItsRankListAndContinuesToTheMainScene()
    {
        EnterMain("rank", 5);
        OpenMode("0/3");
        Click("UIClassicRacingSelectionInterface/m_Grid/10");
        Click("400001/ClickButton");
        Click("startButton");
        RaceToResult("UIResultClassicNew");
        Click("UIResultClassicNew/OnClickMaskBg", 3);
        Click("RewardButtonOnClick", 2);
        // Not on the list before the race, first after it, ahead of the stand-in's AI rows.
        string screens = Program.Screens();
        Assert.Contains("m_RankLabel: UIResultRank 1 - 1", screens);
        Assert.Contains("m_DescriptionLabel: [fff681]1. rankx", screens);
        Assert.Contains("m_DescriptionLabel: [ffffff]2. AI 1", screens);
        Assert.Null(GameObject.Find("m_AgainBtn"));
        Click("m_ContinueBtn", 8);
        Assert.False(ClientSession.Shows("UIResultRankAnimation_B"));
        Assert.False(ClientSession.Shows("UIMainGame"));
        Assert.True(ClientSession.Shows("UIMainInterface"));
    }

    [Fact]
    public void BountyRaceEndsWithItsRobbersAndCountsOnTheBountyScreen()
    {
        EnterMain("bounty", 5);
        OpenMode("1/5");
        Assert.Contains("rewardCountLabel: 0/100", Program.Screens());
        string thrown = null;
        Application.logMessageReceived += (text, stack, type) => thrown = text.Contains("Exception") ? text : thrown;
        Click("startButton");
        Assert.True(ClientSession.WaitFor("UIMainGame (UIMainGame_B)"));
        // The race ends on its time; the bounty race has no result screen of its own, so the
        // player leaves by the pause menu once the stand-in has the result.
        for (int i = 0; i < 40 && Player().m_Info.physical == 5; i++)
        {
            Program.Command("wait 5", false);
        }
        Assert.Equal(4, Player().m_Info.physical);
        Click("OnClickStopGame");
        Click("ClickExit", 6);
        // The start screen, closed once the race was in, heard none of the records sent after it.
        Assert.Null(thrown);
        OpenMode("1/5");
        Assert.Contains("rewardCountLabel: 1/100", Program.Screens());
        // VIP 0's one entry is used (the stand-in's record of the race), so the next start is
        // refused within the login.
        Assert.Contains("accessTimesLabel: 0", Program.Screens());
        Click("startButton");
        Assert.Contains("m_MessageLabel: " + Localization.Get("RACE_REWARD_UPDATEVIP", true), Program.Screens());
        Assert.Equal(4, Player().m_Info.physical);
        Click("UITip_Button0");

        // In a new login the stand-in's record holds the race as well.
        m_Client.LogInAgain(m_Account);
        OpenMode("1/5");
        Assert.Contains("accessTimesLabel: 0", Program.Screens());
        Click("startButton");
        Assert.Contains("m_MessageLabel: " + Localization.Get("RACE_REWARD_UPDATEVIP", true), Program.Screens());
        Assert.Equal(4, Player().m_Info.physical);
    }

    /// <summary>
    /// The online tile's model button, the first grade and its race (the racing input given once
    /// its start has counted down), run to UIResultOnline.
    /// </summary>
    private static void RaceOnline(string model, Action graded = null, Action racing = null)
    {
        OpenMode("0/7");
        Click(model, 3);
        // The grade screen measures the loopback ping (below the DataSet limit) and lets the player on.
        Assert.Contains("netSpeed", Program.Screens());
        graded?.Invoke();
        Click("button_1", 2);
        // The car list opens with no tip (its unowned car's tip comes only when it is clicked).
        Assert.DoesNotContain("UITip (UITip)", Program.Screens());
        Click("okButton");
        // The stand-in fills the room with its robots and enters the race on its own clock, after
        // the room screen's countdown: the scripted frames run faster than that clock.
        Program.Command("wait 6", false);
        System.Threading.Thread.Sleep(6000);
        Assert.True(ClientSession.WaitFor("UIMainGame (UIMainGame_B)"));
        Program.Command("wait 5", false);
        racing?.Invoke();
        for (int i = 0; i < 60 && !ClientSession.Shows("UIResultCount"); i++)
        {
            Program.Command("wait 5", false);
            System.Threading.Thread.Sleep(300);
        }
        Assert.True(ClientSession.Shows("UIResultCount"));
        // The count screen takes clicks once its rows have come in.
        Program.Command("wait 3", false);
        Click("UIResultCount/OnClickMaskBg", 3);
        Assert.True(ClientSession.Shows("UIResultOnline"));
    }

    /// <summary>
    /// A new character with 50000 gold coins for the online grades' entry fees.
    /// </summary>
    private DataUserInfo EnterOnline(string account)
    {
        EnterMain(account, 5);
        m_Client.m_Server.SessionsOf(m_Account)[0].m_Character.m_Info.copper = 50000;
        GarageHandlers.SendModification(m_Client.m_Server.SessionsOf(m_Account)[0], (uint)zenvodor.app.unit.UnitModType.UMT_copper);
        DataUserInfo user = DataUserManager.Singleton().GetUserInfo();
        GameSession.RunUntil(() => user.CoinCount == 50000);
        return user;
    }

    [Fact]
    public void OnlineRaceIsMatchedWithTheStandInsRobotRunsToItsResultAndIsPaidAndScored()
    {
        DataUserInfo user = EnterOnline("online");
        // The settings' control page picks the touch steering.
        Click("settingButton");
        Click("Control/m_Child/2/ClickIcon");
        Click("UIGameSettingMainUI/m_TitlePanelControl/returnButton");
        // The grade screen shows the win's reward of the row the race pays; the wheel held over
        // takes the ring's inside line, ahead of the robot, which reports its finish after the player's.
        RaceOnline("doubleModelButton", () => Assert.Contains("reward_1: " + PvpRow().Reward_Value, Program.Screens()), () =>
        {
            Click("OnClickRightArrow", 0);
            Program.Command("type mRightControlBar 0.95", false);
        });
        // Placed first, paid and scored as won (a win's first-win reward and Reward_Value).
        AssertOnlinePaid(user, 1, PvpRow().m_No1Rewards[0].value);
        Assert.Equal(PvpRow().Reward_Value, user.pvp_score);
        Assert.Equal((ulong)PvpRow().m_firstWinRewards[0].value, user.DiamondCount);

        // Its rows flip in, the player's and the robot's, then its reward button shows the reward.
        Assert.Contains("m_PlayerName: [fff681]" + DataUserManager.Singleton().GetUserInfo().UserName, Program.Screens());
        Assert.Contains("m_PlayerName: [ffffff]AI 1", Program.Screens());
        Assert.Contains("Label: " + Localization.Get("RACE_RESULT_46"), Program.Screens());
        Click("OnGetRewardButtonClicked");
        Assert.True(ClientSession.Shows("UIResultCareerReward"));
    }

    /// <summary>
    /// The PVPReward row of the double model and car quality 1 that the online race pays.
    /// </summary>
    private static PVPRewardConfigInfo PvpRow()
    {
        return DataConfigPVPReward.Singleton().getPvpRewardInfo(1, 1);
    }

    /// <summary>
    /// The result screen places the player so, and the race was paid as it lists: the place's
    /// reward and the race's gold coins, less the grade's entry fee (PVPCost row of the double
    /// model and grade 1).
    /// </summary>
    private void AssertOnlinePaid(DataUserInfo user, int place, uint placed)
    {
        UIResultOnline screen = (UIResultOnline)UIManager.Singleton().GetCurrentUIWithName("UIResultOnline");
        Assert.Equal(place, screen.m_Info.m_CarPlayerRank);
        uint fee = DataConfigPVPCost.Singleton().GetPVPCostConfigInfo(0, 1).CostValue;
        Assert.Equal(50000 - fee + screen.m_Info.resultInfo.m_GoldCount + placed, user.CoinCount);
        Assert.Equal(1u, user.pvp_total_times);
    }

    [Fact]
    public void OnlineRaceLostToTheRobotIsPlacedAndPaidAsLost()
    {
        DataUserInfo user = EnterOnline("onlinelost");
        // The brake held all race: the robot, driving the ring, finishes and reports first.
        RaceOnline("doubleModelButton", null, () => Click("OnClickSpace", 0));
        AssertOnlinePaid(user, 2, PvpRow().m_No2Rewards[0].value);
        Assert.Equal(0u, user.pvp_win_times);
        Assert.Equal(0UL, user.DiamondCount);
    }

    [Fact]
    public void OnlineSixCarModelIsOpenAndRacedToItsResult()
    {
        DataUserInfo user = EnterOnline("online6");
        // The stand-in opens the online activity (ACTIVITY_TYPE_PVP) the model checks: its room
        // holds the player and three robots, all placed on the result screen.
        RaceOnline("sixModelButton");
        Assert.Contains("m_PlayerName: [ffffff]AI 3", Program.Screens());
        Assert.Equal(1u, user.pvp_total_times);
    }

    [Fact]
    public void OnlineCarListTipOfAnUnownedCarOpensTheBuyScreenOnThatCar()
    {
        EnterOnline("onlinebuy");
        OpenMode("0/7");
        Click("doubleModelButton", 3);
        Click("button_1", 2);
        Click("1002/m_toggle");
        Assert.Contains("m_MessageLabel: You do not have the Car 2.", Program.Screens());
        Click("UITip_Button0", 3);
        Assert.Equal(1002u, UIShopCarPort.Singleton().GetCurrentCar().m_CarConfig.TypeId);
        Assert.Contains("carNameLabel: Car 2", Program.Screens());
    }

    /// <summary>
    /// A grade the player has no car for opens the showroom over the double model's grade screen;
    /// the diamond car refused there for want of diamonds offers the diamond online race, which
    /// shows that grade screen again for the diamond model: with that model's first-grade reward
    /// and entry fee, not those of the double model shown first.
    /// </summary>
    [Fact]
    public void OnlineGradeScreenShownAgainFromTheShowroomForTheDiamondModelShowsItsRewardAndFee()
    {
        EnterOnline("onlinediamond");
        OpenMode("0/7");
        Click("doubleModelButton", 3);
        Assert.Contains("reward_1: " + PvpRow().Reward_Value + "\n", Program.Screens());
        Click("button_2");
        Click("UITip_Button0", 3);
        // The third car costs diamonds, of which the player has none.
        Click("UIBuyCarInterface/nextButton");
        Click("UIBuyCarInterface/nextButton");
        Click("buyButton_Dia");
        Click("UITip_Button1", 3);
        Assert.Contains("reward_1: " + DataConfigPVPReward.Singleton().getPvpRewardInfo((uint)RaceType.T3DIAMOND, 1).Reward_Value + "\n", Program.Screens());
        Assert.Contains("enterFeeLabel_1: " + DataConfigPVPCost.Singleton().GetPVPCostConfigInfo((uint)zenvodor.app.scene.PvpModel.ePVP_DIAMOND_DOUBLE_MODEL, 1).CostValue + "\n", Program.Screens());
    }

    [Fact]
    public void OnlineGradeScreenRefusesEntryWhenThePingRepliesComeLate()
    {
        EnterOnline("onlineping");
        // The stand-in answers each ping a second late, longer than the screen's 0.2 s between requests.
        m_Client.m_Server.Register(GameEvent.WebEvent.kMSGIDX_REQ_PING, (session, bin) =>
            System.Threading.Tasks.Task.Delay(1000).ContinueWith(t => session.Send(session.Reply(GameEvent.WebEvent.kMSGIDX_REP_PING))));
        OpenMode("0/7");
        Click("doubleModelButton", 20);
        Click("button_1", 2);
        Assert.Contains("m_MessageLabel: " + Localization.Get("UITIP_NET_STATE_NOTGOOD"), Program.Screens());
        Assert.False(ClientSession.Shows("UIOnlineRaceCarSelection"));
    }

    [Fact]
    public void OnlineRoomFilledLateIsRacedAfterItsCountdown()
    {
        EnterOnline("onlinelate");
        // The stand-in fills the room 11 s after the join: the countdown runs past the join's 15 s.
        Action join = null;
        m_Client.m_Server.Register(GameEvent.WebEvent.kMSGIDX_REQ_PVP_ADD, (session, bin) => join = () =>
            typeof(PvpHandlers).GetMethod("OnReqPvpAdd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { session, bin }));
        OpenMode("0/7");
        Click("doubleModelButton", 3);
        Click("button_1", 2);
        Click("okButton", 11);
        join();
        Program.Command("wait 6", false);
        System.Threading.Thread.Sleep(6000);
        Assert.True(ClientSession.WaitFor("UIMainGame (UIMainGame_B)"));
        Assert.DoesNotContain(Localization.Get("RACE_ONLINE_CANNOTENTER"), Program.Screens());
    }

    [Fact]
    public void OnlineRoomIsLeftByItsReturnToTheMainInterfaceWithNoTip()
    {
        EnterOnline("onlineleave");
        OpenMode("0/7");
        Click("doubleModelButton", 3);
        Click("button_1", 2);
        Click("okButton");
        Assert.True(ClientSession.Shows("UIOnlineRaceStartInterface"));
        // The return quits before the stand-in's clock enters the race: the stand-in puts the
        // player back in the main scene, which closes the room, and no timeout tip comes after.
        Click("cancelButton", 3);
        Assert.False(ClientSession.Shows("UIOnlineRaceStartInterface"));
        Program.Command("wait 20", false);
        Assert.DoesNotContain("UITip (UITip)", Program.Screens());
        Assert.True(ClientSession.Shows("UIMainInterface"));
    }

    [Fact]
    public void RelayRaceNeedsThreeCarsAndRunsThemToItsResult()
    {
        EnterMain("relay", 5);
        // The relay tile opens after career 1-1.
        OpenMode("0/0");
        Click("101/ClickLevelButton");
        Click("UICareerRacingPreparation_StartButton");
        RaceToResult("UIResultCareerNew");
        Click("UIResultCareerNew/OnClickMaskBg", 5);
        Click("UIUpdateCarInterface/OnClickReturn");
        OpenMode("1/4");
        Click("startGame");
        Assert.Contains("RACE RELAY NOENOUGHCAR", Program.Screens());
        Click("UITip_Button0");

        Session session = m_Client.m_Server.SessionsOf(m_Account)[0];
        GarageHandlers.AddCar(session, GarageHandlers.StateOf(session), 1002);
        GarageHandlers.AddCar(session, GarageHandlers.StateOf(session), 1003);
        Program.Command("wait 2", false);
        OpenMode("1/4");
        Assert.Contains("已拥有 3/3", Program.Screens());
        // A slot opens the car picker: a car clicked leaves the three, and comes back when clicked again.
        Click("button_1");
        Click("UIRelayRaceSelectionCar/1002");
        Click("UIRelayRaceSelectionCar/OnClickReturn");
        Assert.Contains("已拥有 2/3", Program.Screens());
        Click("button_3");
        Click("UIRelayRaceSelectionCar/1002");
        Click("UIRelayRaceSelectionCar/OnClickReturn");
        Assert.Contains("已拥有 3/3", Program.Screens());
        Click("startGame");
        Assert.Contains("m_RaceNameLabel: Relay 1", Program.Screens());
        ulong copper = Player().m_Info.copper;
        Click("UIRelayRacingStartInterface/startButton");
        // The HUD ranks the player as the cars pass: last of three off the grid, first at the
        // finish, which the result names; each car taken over runs on from the one before.
        Assert.True(ClientSession.WaitFor("mCurrentRankLabel: 3名/3"));
        RaceToResult("UIResultRelayNew");
        Assert.Contains("mCurrentRankLabel: 1名/3", Program.Screens());
        Assert.Contains("m_rank_label: Rank 1", Program.Screens());
        Assert.True(Player().m_Info.copper > copper);
    }

    [Fact]
    public void OnlineGradeWhoseCarListOffersTheOwnedCarLetsInAndAGradeWithoutOneIsRefused()
    {
        EnterOnline("onlinegrade");
        Session session = m_Client.m_Server.SessionsOf(m_Account)[0];
        GarageHandlers.AddCar(session, GarageHandlers.StateOf(session), 1002);
        Program.Command("wait 2", false);
        OpenMode("0/7");
        Click("doubleModelButton", 3);
        // Car 2 (quality 2) is in grade 1's list (qualities 1, 2), not in grade 2's (3, 4).
        Click("button_1", 2);
        Assert.Contains("m_name: Car 2", Program.Screens());
        Click("UIOnlineRaceCarSelection/m_TitlePanelControl/returnButton", 2);
        Click("button_2", 2);
        Assert.Contains("m_MessageLabel: RACE BIGREWARD CARLOCK", Program.Screens());
    }

    [Fact]
    public void OnlineWinStreakCountsWinsInARowOnTheModelScreenAndALossEndsIt()
    {
        EnterOnline("onlinestreak");
        Player().m_Info.pvp_win_streak_times = 1;               // a won race before
        Click("settingButton");
        Click("Control/m_Child/2/ClickIcon");
        Click("UIGameSettingMainUI/m_TitlePanelControl/returnButton");
        RaceOnline("doubleModelButton", null, () =>
        {
            Click("OnClickRightArrow", 0);
            Program.Command("type mRightControlBar 0.95", false);
        });
        Click("OnGetRewardButtonClicked");
        Click("UIResultCareerReward/RewardButtonOnClick", 6);
        Assert.Contains("pvpStreakWin: 2场", Program.Screens());
        Click("UIOnlineRaceModelSelection/m_TitlePanelControl/returnButton", 2);
        RaceOnline("doubleModelButton", null, () => Click("OnClickSpace", 0));
        Assert.Equal(0, DataUserManager.Singleton().GetUserInfo().pvpWinStreakTimes);
    }
}
