using System;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using zenvodor.app.unit;
using static GameSession;

/// <summary>
/// Profile, progression and activity jobs (architecture §8 E44-E50, F54, G58) in the started client,
/// driven by clicks and typing on its screens, against the game server stand-in.
/// </summary>
[Collection("Engine")]
public class ProfileJobsTests : IDisposable
{
    private ClientSession m_Client;

    public ProfileJobsTests()
    {
        ServerSettings settings = new ServerSettings();
        settings.m_ConfigFolder = ConfigFolder();
        m_Client = new ClientSession("profile-jobs-tests", settings);
        RunUntil(() => ClientSession.Shows("UILogin"));
    }

    public void Dispose()
    {
        m_Client.Dispose();
    }

    private static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command, false);
            Program.Command("wait 0.3", false);
        }
    }

    /// <summary>
    /// The server's own change of a character value, told to the client as the server tells it.
    /// </summary>
    private void Give(string account, Action<CharacterInfoForClient> set, UnitModType attr, byte[] value)
    {
        Session session = m_Client.m_Server.SessionsOf(account)[0];
        set(session.m_Character.m_Info);
        GarageHandlers.SendModification(session, attr, value);
        Program.Command("wait 0.5", false);
    }

    /// <summary>
    /// The world league tile, its enter button, then the league screen's rune button.
    /// </summary>
    private static void OpenRunes()
    {
        Do("click UIMainInterface_StartGameButton", "click " + (int)zenvodor.app.scene.CompetitionType.eWORLD_COMPETITION, "click OnClickEnter");
        RunUntil(() => ClientSession.Shows("UIWorldMatchMain"));
        Do("click OnClickRune");
        RunUntil(() => ClientSession.Shows("UIRune"));
    }

    private CharacterInfoForClient Held(string account)
    {
        return m_Client.m_Server.SessionsOf(account)[0].m_Character.m_Info;
    }

    [Fact]
    public void HonourTitleNotWonIsRefusedAndAWonOneIsShown()
    {
        m_Client.EnterMain("e44");
        Do("click UIMainInterface_DriverButton", "click Tab1", "click OnClickTitle");

        // The second title (PVP score 1000 and up) is not won: its intro comes as a tip.
        Do("click ItemPrefab(Clone)/OnClickItem#2");
        Assert.Contains("Score 1000 and up", Program.Screens());
        Do("click UITip_Button0", "click ItemPrefab(Clone)/OnClickItem#1", "click OnClickOK");
        RunUntil(() => ProfileDataManager.Instance.select_type == RankHonorType.HonorType_PVP_Score);
    }

    [Fact]
    public void SignatureWithAForbiddenWordIsRefusedAndAnotherIsKept()
    {
        m_Client.EnterMain("e46");
        Do("click UIMainInterface_DriverButton", "click Tab4", "click ClickSignBtn");
        Assert.True(ClientSession.Shows("UISignSetting"));

        Do("type sign_input no cheat here", "click OnClickBtnSetSign");
        Assert.Contains("TIP 1", Program.Screens());
        Assert.True(string.IsNullOrEmpty(Held("e46").sign_name));
        Do("click UITip_Button0", "type sign_input see you at the track", "click OnClickBtnSetSign");
        RunUntil(() => Held("e46").sign_name == "see you at the track");
        RunUntil(() => DataUserManager.Singleton().GetUserInfo().sign_name == "see you at the track");
    }

    [Fact]
    public void VipGiftIsDrawnOnceForTheVipLevel()
    {
        m_Client.EnterMain("e44v");
        Do("click UIMainInterface_DriverButton", "click Tab6", "click OnClickDrawButton");
        // Without VIP there is no gift to draw.
        Assert.Equal(0ul, Held("e44v").vip_forever_reward_flag);
        Do("click UITip_Button0");

        Give("e44v", c => c.vip_level = 1, UnitModType.UMT_vip_level, new byte[] { 1 });
        // VIP 1's gift, as its VIP row's Reward names it: 1000 gold coins and 10 diamonds.
        ulong coins = Held("e44v").copper;
        uint diamonds = Held("e44v").gold;
        Do("click Tab1", "click Tab6");
        Assert.Contains("GiftLabel: CURRENCY GOLD 1000", Program.Screens());
        Do("click OnClickDrawButton");
        RunUntil(() => Held("e44v").vip_forever_reward_flag == 1ul << 1);
        RunUntil(() => DataUserManager.Singleton().GetUserInfo().vip_forever_reward_flag == 1ul << 1);
        Assert.Equal(coins + 1000, Held("e44v").copper);
        Assert.Equal(diamonds + 10, Held("e44v").gold);
    }

    [Fact]
    public void DriverIsTrainedForItsPriceAndAbilityRaised()
    {
        m_Client.EnterMain("e45");
        Give("e45", c => c.vip_level = 1, UnitModType.UMT_vip_level, new byte[] { 1 });
        Give("e45", c => c.copper = 5000, UnitModType.UMT_copper, BitConverter.GetBytes(5000ul));
        Give("e45", c => c.morale = 1000, UnitModType.UMT_morale, BitConverter.GetBytes(1000u));

        // The profile opens on the training page.
        Do("click UIMainInterface_DriverButton", "click OnClickTrain");
        RunUntil(() => Held("e45").driver_lv == 2);
        Assert.True(Held("e45").copper < 5000);

        ulong coins = Held("e45").copper;
        Do("click Tab5", "click Ability0/OnUpButton");
        RunUntil(() => Held("e45").reaction_level == 1);
        Assert.True(Held("e45").copper < coins);
        RunUntil(() => DataUserManager.Singleton().GetUserInfo().reaction_level == 1);
    }

    [Fact]
    public void AchievementReachedIsShownAndItsStageClaimedOnce()
    {
        m_Client.EnterMain("e48");
        // Ten races won (as the server stand-in counts them): the first stage of achievement 1.
        SocialHandlers3.AddAchievement(m_Client.m_Server.SessionsOf("e48")[0], zenvodor.app.achievement.AchievementType.ACHIEVEMENT_CAR_COMPETE_RELIEVE, 10);
        RunUntil(() => ClientSession.Shows("UIGetAchievement"));
        Assert.Contains("NameLabel: Racer 1", Program.Screens());

        // Its OK button leads to the profile's cups, a cup to the stages of its achievement.
        Do("click OnClickOKButton");
        RunUntil(() => ClientSession.Shows("Main_UIProfile"));
        Do("click honor0");
        Assert.Contains("IntroLabel: Win 10 races", Program.Screens());
        ulong coins = Held("e48").copper;
        Do("click item0/OnClickDraw");
        RunUntil(() => Held("e48").copper == coins + 100);
        Do("click item0/OnClickDraw", "wait 0.5");
        Assert.Equal(coins + 100, Held("e48").copper);
    }

    [Fact]
    public void AchievementFinishedWithTheAchievementPageOpenSlidesOutAndIsSortedLast()
    {
        m_Client.EnterMain("e48f");
        // Twenty races won: both stages of achievement 1, its row first (claimable) on the
        // profile's achievement page that its OK button opens.
        SocialHandlers3.AddAchievement(m_Client.m_Server.SessionsOf("e48f")[0], zenvodor.app.achievement.AchievementType.ACHIEVEMENT_CAR_COMPETE_RELIEVE, 20);
        RunUntil(() => ClientSession.Shows("UIGetAchievement"));
        Do("click OnClickOKButton");
        RunUntil(() => ClientSession.Shows("Main_UIProfile"));
        // The cup's stages seen first (the honour page) leave the rows at their own current stage.
        Do("click honor0");
        RunUntil(() => ClientSession.Shows("UIHonor"));
        Do("click OnClickExit", "click Tab1", "click Tab4");
        GameObject row = GameObject.Find("Pages/UIProfileAchievement/m_grid/a0");
        Assert.Contains("IntroLabel: Win 10 races", Program.Screens());
        Assert.Contains("IntroLabel: Win 10 gold coins in races", Program.Screens());

        // Each stage is claimed from the row and paid once; the last one finishes it: the row
        // slides out and is sorted in again, last ("c").
        ulong coins = Held("e48f").copper;
        Do("click a0/OnClickDraw");
        // The stand-in pays before it answers the claim, whose answer moves the row on.
        RunUntil(() => Held("e48f").copper == coins + 100 && Program.Screens().Contains("IntroLabel: Win 20 races"));
        Do("click a0/OnClickDraw", "wait 1", "click c0/OnClickDraw", "wait 0.5");
        Assert.Equal("c0", row.name);
        Assert.Equal(coins + 200, Held("e48f").copper);
    }

    [Fact]
    public void FinishedTaskIsClaimedAndItsNextTaskListed()
    {
        m_Client.EnterMain("e47");
        Do("click UIMainInterface_MissionButton");
        Assert.Contains("m_nameLabel: Task 1", Program.Screens());
        Assert.Contains("m_nameLabel: Task 4", Program.Screens());

        // Not finished yet: refused with the code's tip.
        Do("click Task_1/m_drawButton");
        Assert.Contains("TASK 1", Program.Screens());
        Do("click UITip_Button0");

        ulong gold = Held("e47").gold;
        ulong coins = Held("e47").copper;
        // A race finished (as the server stand-in counts it) completes the task.
        SocialHandlers.CountRace(m_Client.m_Server.SessionsOf("e47")[0]);
        RunUntil(() => Program.Screens().Contains("m_progressLabel: 1/1"));
        Do("click Task_1/m_drawButton");
        RunUntil(() => Program.Screens().Contains("m_nameLabel: Task 2"));
        Assert.DoesNotContain("m_nameLabel: Task 1", Program.Screens());
        Assert.True(Held("e47").gold + Held("e47").copper > gold + coins);
        Do("click UITask_CloseButton");
        Assert.False(ClientSession.Shows("UITask"));
    }

    [Fact]
    public void RunesAreBoughtFixedInAnUnlockedCellTakenOffAndCompounded()
    {
        m_Client.EnterMain("e50");
        Give("e50", c => c.gold = 500, UnitModType.UMT_gold, BitConverter.GetBytes(500u));
        Give("e50", c => c.copper = 1000, UnitModType.UMT_copper, BitConverter.GetBytes(1000ul));
        OpenRunes();
        RuneDataManager runes = RuneDataManager.Instance;

        // Compounding nothing is refused.
        Do("click UIRune/Tab2", "click OnClickCompound");
        Assert.Contains("RUNE TIP 2", Program.Screens());
        Do("click UITip_Button0");

        // Three of rune 1 from the rune shop, for diamonds.
        uint diamonds = Held("e50").gold;
        for (int i = 0; i < 3; i++)
        {
            Do("click UIRune/Tab3", "click item_0/OnClickBuy", "click my_grid/item_0/OnClickItem", "click UITip_Button0");
        }
        RunUntil(() => runes.GetRuneInfo(1) != null && runes.GetRuneInfo(1).count == 3);
        Assert.Equal(diamonds - 3 * 20, Held("e50").gold);

        // The first cell is unlocked for diamonds, takes a rune and gives it back.
        Do("click UIRune/Tab1", "click mPosItem(Clone)/ClickItem#1", "click UITip_Button1");
        RunUntil(() => runes.GetCellInfo(1) != null && runes.GetCellInfo(1).state_type == zenvodor.app.rune.CellStateType.CELL_STATE_UNLOCK);
        Assert.Equal(diamonds - 3 * 20 - 100, Held("e50").gold);
        // The next locked cell of the tree is the one the second cell's click unlocks.
        Do("click mPosItem(Clone)/ClickItem#2", "click UITip_Button1");
        RunUntil(() => runes.GetCellInfo(2) != null && runes.GetCellInfo(2).state_type == zenvodor.app.rune.CellStateType.CELL_STATE_UNLOCK);
        Do("click mPosItem(Clone)/ClickItem#1", "click m_myGrid/item_0/OnClickItem", "click OnClickHandle");
        RunUntil(() => runes.GetCellInfo(1).id == 1 && runes.GetRuneInfo(1).count == 2);
        Do("click mPosItem(Clone)/ClickItem#1", "click ClickOffButton");
        RunUntil(() => runes.GetCellInfo(1).id == 0 && runes.GetRuneInfo(1).count == 3);

        // Three of level 1 make one of level 2, for their LevelUp_Resource (100 gold coins).
        Do("click UIRune/Tab2");
        for (int i = 0; i < 3; i++)
        {
            Do("click boxObj/item_" + i + "/OnClickItem", "click m_myGrid/item_0/OnClickItem", "click OnClickHandle");
        }
        // Filled slots show no empty-slot hint (the other two are locked).
        Assert.DoesNotContain("txt_tip: RUNE 3", Program.Screens());
        Do("click OnClickCompound");
        RunUntil(() => runes.GetRuneInfo(2) != null && runes.GetRuneInfo(1) == null);
        RunUntil(() => Program.Screens().Contains("NameLabel: Rune 2"));
        Assert.Equal(900ul, Held("e50").copper);
    }

    [Fact]
    public void RuneBuyPickerShowsItsTwoCellsOnly()
    {
        m_Client.EnterMain("e50p");
        OpenRunes();
        // The shop's first rune: a diamond cell and a gold coin cell, not the cell template.
        Do("click UIRune/Tab3", "click item_0/OnClickBuy");
        string screens = Program.Screens();
        Assert.Contains("txt_1: RUNE BUY SELECT 2 CURRENCY DIAMOND", screens);
        Assert.Contains("txt_1: RUNE BUY SELECT 2 CURRENCY GOLD", screens);
        Assert.DoesNotContain("type = 0", screens);
        Do("click OnClickExit");
        Assert.False(ClientSession.Shows("UIRuneBuySelect"));
    }

    [Fact]
    public void RuneGiftsOfTheActivityCentreFillTheRuneBag()
    {
        // Activity 24's two gifts: three of rune 1 for 300 diamonds, one of rune 2 for 5000 coins;
        // each is sold once (Buy_Count 1): a bought one shows no price and is not sold again; the
        // first again with 200 diamonds left is refused (RUNE_GIFT_4).
        m_Client.EnterMain("e50g");
        Give("e50g", c => c.gold = 500, UnitModType.UMT_gold, BitConverter.GetBytes(500u));
        Give("e50g", c => c.copper = 60000, UnitModType.UMT_copper, BitConverter.GetBytes(60000ul));
        Do("click UIMainInterface_OpenActivityButton", "wait 1", "click tag_4/m_uiTog");
        Do("click mItemA/mBuyButton/ClickButton", "click mItemB/mBuyButton/ClickButton");
        RuneDataManager runes = RuneDataManager.Instance;
        RunUntil(() => runes.GetRuneInfo(1) != null && runes.GetRuneInfo(1).count == 3 && runes.GetRuneInfo(2) != null);
        Assert.Equal(200u, Held("e50g").gold);
        Assert.Equal(55000ul, Held("e50g").copper);
        RunUntil(() => !Program.Screens().Contains("mMoneyValue: 5000"));
        Do("click mItemB/mBuyButton/ClickButton", "wait 1");
        Assert.Equal(55000ul, Held("e50g").copper);
        Do("click mItemA/mBuyButton/ClickButton");
        Assert.Contains("RUNE GIFT 4", Program.Screens());
        Assert.Equal(200u, Held("e50g").gold);
    }

    [Fact]
    public void ActivenessChestIsClaimedOnceItsPointsAreReached()
    {
        m_Client.EnterMain("e49");
        // Three career races (as the server stand-in counts them): Active.xml's career row gives 20 points.
        SocialHandlers3.AddActive(m_Client.m_Server.SessionsOf("e49")[0], zenvodor.app.activity.ActiveType.ACTIVE_TYPE_CARRER, 3);
        Do("click UIMainInterface_ActiveButton");
        Assert.Contains("mActiveNumLabel: 20", Program.Screens());

        // The first chest needs 20 points, the second 40; each pays its ActiveReward row's 100
        // gold coins, and its pop-up lists that reward alone.
        Do("click mRewardItemPrefab(Clone)/ClickItem#2");
        Assert.Equal(0, Held("e49").active_award_flag);
        ulong coins = Held("e49").copper;
        Do("click mRewardItemPrefab(Clone)/ClickItem#1");
        RunUntil(() => Held("e49").active_award_flag == 1 << 1 && Held("e49").copper == coins + 100);
        Assert.True(ClientSession.WaitFor("NameLabel: CURRENCY GOLD100"));
        // Three races won bring the 40 points of the second.
        Do("click OKButtonOnClick");
        SocialHandlers3.AddActive(m_Client.m_Server.SessionsOf("e49")[0], zenvodor.app.activity.ActiveType.ACTIVE_TYPE_PVP_WIN, 3);
        Do("click mRewardItemPrefab(Clone)/ClickItem#2");
        RunUntil(() => Held("e49").copper == coins + 200);
        Assert.True(ClientSession.WaitFor("NameLabel: CURRENCY GOLD100"));
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Program.Screens(), "NameLabel: CURRENCY GOLD100"));
        Do("click OKButtonOnClick", "click UIActive_CloseButton");
        Assert.False(ClientSession.Shows("UIActive"));
    }

    [Fact]
    public void RankingTabAsksItsRankingAndListsAnotherPlayer()
    {
        m_Client.EnterMain("f54");
        using (ProgressJobsTests.Peer peer = new ProgressJobsTests.Peer(m_Client, "f54b", "Leader54"))
        {
            m_Client.m_Server.SessionsOf("f54b")[0].m_Character.m_Info.morale = 1000;
            // A ranking is asked at most once in 5 seconds (TopRankDataManager); the main interface asked on entering.
            Do("wait 5", "click UIMainInterface_TopRankButton", "click tag_2/m_uiTog");
            RunUntil(() => Program.Screens().Contains("txt_name: Leader54"));
            Assert.Contains("txt_morale: 1000", Program.Screens());
            Do("click tag_3/m_uiTog");
            RunUntil(() => Program.Screens().Contains("TOP RANK PVP INTRO"));
            Assert.DoesNotContain("TOP RANK MORALE INTRO", Program.Screens());
        }
    }

    [Fact]
    public void MoraleRankingRowNamesThePlayersCar()
    {
        m_Client.EnterMain("f54c");
        Do("wait 5", "click UIMainInterface_TopRankButton", "click tag_2/m_uiTog");
        RunUntil(() => Program.Screens().Contains("txt_name: f54cx"));
        // The player's own row above the list and its row in the list both name its car.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(Program.Screens(), @"txt_name: f54cx\s+txt_morale: \d+\s+txt_car: Car 1").Count);
    }

    [Fact]
    public void AnnouncementPageLoadsOnTheFirstOpenOnceADayAndFaqPageFromTheSettings()
    {
        m_Client.EnterMain("g58");
        Do("click UIMainInterface_OpenMessageButton");
        RunUntil(() => ClientSession.Shows("UIWebview"));
        UniWebView view = UIManager.Singleton().GetCurrentUIWithName("UIWebview").GetComponentInChildren<UniWebView>();
        Assert.Equal(DataConfigAnnouncement.Singleton().GetAnnouncementConfigInfo(1).URL, view.url);

        Do("click OnClickClose");
        Assert.False(ClientSession.Shows("UIWebview"));
        // The once-a-day page is not shown again today.
        Do("click UIMainInterface_OpenMessageButton");
        Assert.False(ClientSession.Shows("UIWebview"));

        // The settings' FAQ entry opens the web view screen on the platform's FAQ page.
        Do("click settingButton", "click OnFAQ");
        RunUntil(() => ClientSession.Shows("UIAnnouncement"));
        view = UIManager.Singleton().GetCurrentUIWithName("UIAnnouncement").GetComponentInChildren<UniWebView>();
        Assert.Equal(DataConfigAppMaster.Singleton().m_Info.GetPlatformFAQURL(), view.url);
        Do("click UIAnnouncement/OnClickClose");
        Assert.False(ClientSession.Shows("UIAnnouncement"));
    }

    [Fact]
    public void RuneListNamesEachRuneOnceAndItsChangeButtonSwapsTheSlotsRune()
    {
        m_Client.EnterMain("e50c");
        Give("e50c", c => c.gold = 500, UnitModType.UMT_gold, BitConverter.GetBytes(500u));
        OpenRunes();
        RuneDataManager runes = RuneDataManager.Instance;
        // One of rune 1 and one of rune 2 from the rune shop; the first cell is unlocked.
        Do("click UIRune/Tab3", "click item_0/OnClickBuy", "click my_grid/item_0/OnClickItem", "click UITip_Button0");
        Do("click item_1/OnClickBuy", "click my_grid/item_0/OnClickItem", "click UITip_Button0");
        RunUntil(() => runes.GetRuneInfo(2) != null);
        Do("click UIRune/Tab1", "click mPosItem(Clone)/ClickItem#1", "click UITip_Button1");
        RunUntil(() => runes.GetCellInfo(1) != null);
        Do("click mPosItem(Clone)/ClickItem#1");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Program.Screens(), "txt_name: Rune 1"));
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(Program.Screens(), "txt_name: Rune 2"));
        Do("click m_myGrid/item_0/OnClickItem", "click OnClickHandle");
        RunUntil(() => runes.GetCellInfo(1).id == 1);

        // The change button lists rune 2 and fits it; rune 1 goes back to the bag.
        Do("click mPosItem(Clone)/ClickItem#1", "click ClickSwitchButton", "click m_myGrid/item_0/OnClickItem", "click OnClickHandle");
        RunUntil(() => runes.GetCellInfo(1).id == 2 && runes.GetRuneInfo(1) != null && runes.GetRuneInfo(2) == null);
        Assert.Contains("mItemInfoName: Rune 2", Program.Screens());
    }
}
