using System;
using System.IO;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// Account and settings jobs (architecture §8 A6, A8-A10, F56, G58, H59, H60) in the started
/// client (run/Program.cs scene, tables loaded by the boot) against the game server stand-in on a
/// free loopback port.
/// </summary>
[Collection("Engine")]
public class AccountJobsTests : IDisposable
{
    private ClientSession m_Client;
    private GameServer m_Server;
    private NetTests.NetProbe m_Probe;

    private void Start(byte guideRaceFlag)
    {
        ServerSettings settings = new ServerSettings();
        settings.m_ConfigFolder = ConfigFolder();
        settings.m_GuideRaceFlag = guideRaceFlag;
        m_Client = new ClientSession("account-jobs-tests", settings);
        m_Server = m_Client.m_Server;
        m_Probe = m_Client.Watch(GameEvent.UIEvent.EVENT_UI_SHOW_UI, GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL);
        RunUntil(() => ClientSession.Shows("UILogin"));
    }

    public void Dispose()
    {
        if (m_Client != null)
        {
            m_Client.Dispose();
        }
        EngineHost.Reset();
    }

    /// <summary>
    /// A character kept by the server (one who quit before the tutorial race has guide_race_flag 0).
    /// </summary>
    private void AddCharacter(string account, string name)
    {
        Account held = m_Server.m_Accounts.Find(account) ?? m_Server.m_Accounts.Add(account, TextEncode.Convert.MD5ByString("secret"));
        zenvodor.app.unit.CharacterCreationParam param = new zenvodor.app.unit.CharacterCreationParam();
        param.name = name;
        m_Server.m_Accounts.CreateCharacter(held, param);
    }

    /// <summary>
    /// A new character's login (the tutorial race on) opens the control picker; the third scheme is
    /// picked and its enter button starts the tutorial race.
    /// </summary>
    private void EnterTutorialRace(string account, string name)
    {
        Start(0);
        AddCharacter(account, name);
        m_Client.Login(account);
        Assert.True(ClientSession.WaitFor("UIChooseControl (UIChooseControl)"), Program.Screens());
        Program.Command("click 2/ClickIcon", false);
        Program.Command("click ClickReturn", false);
    }

    private static T Panel<T>(string screen) where T : Component
    {
        return UIManager.Singleton().GetCurrentUIWithName(screen).GetComponentInChildren<T>();
    }

    [Fact]
    public void OneOfSeveralCharactersIsChosenAndEntered()
    {
        ServerSettings settings = new ServerSettings();
        settings.m_ConfigFolder = ConfigFolder();
        settings.m_GuideRaceFlag = 1;
        settings.m_Accounts["a6"] = "secret";
        settings.m_Characters.Add(new System.Collections.Generic.KeyValuePair<string, string>("a6", "First6"));
        settings.m_Characters.Add(new System.Collections.Generic.KeyValuePair<string, string>("a6", "Second6"));
        m_Client = new ClientSession("account-jobs-tests", settings);
        m_Server = m_Client.m_Server;
        RunUntil(() => ClientSession.Shows("UILogin"));
        m_Client.Login("a6");

        // The chooser lists both, the last selected marked; the second is picked.
        Assert.True(ClientSession.WaitFor("Name: Second6"), Program.Screens());
        Assert.Contains("Name: First6 *", Program.Screens());
        Program.Command("click UIChooseList_Role2", false);
        Assert.True(ClientSession.WaitFor("txt_roleName: Second6"), Program.Screens());
        Assert.Equal(1, m_Server.m_Accounts.Find("a6").m_LastSelIdx);
    }

    [Fact]
    public void LogoutOnTheAccountPageReturnsToLoginAndAnotherUserEnters()
    {
        Start(1);
        m_Client.EnterMain("a8one");
        // The title bar's setting button opens the settings screen; its account page logs out.
        Program.Command("click settingButton", false);
        Assert.True(ClientSession.WaitFor("UIGameSettingMainUI (UIGameSettingMainUI)"), Program.Screens());
        Program.Command("click Logout", false);
        RunUntil(() => ClientSession.Shows("UILogin"));
        Assert.False(ClientSession.Shows("UIMainInterface"));

        m_Client.EnterMain("a8two");
        Assert.Contains("txt_roleName: a8twox", Program.Screens());
    }

    [Fact]
    public void NewPlayerChoosesAControlSchemeAndRacesTheTutorialToItsResult()
    {
        // The third scheme is picked, then the enter button starts the tutorial race on the
        // tutorial level of the tables.
        EnterTutorialRace("a9", "Rookie9");
        Assert.Equal(2, GlobalValueManager.GetIsEnableOtherControl());
        Assert.True(ClientSession.WaitFor("UIMainGame_GreenHand (UIMainGame_GreenHand_B)"), Program.Screens());
        DataLevelSendInfo level = (DataLevelSendInfo)m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL][m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL].Count - 1];
        Assert.Equal(2000001u, level.ID);
        Assert.Equal(DataConfigLevel.Singleton().GetLevelInfoByID(2000001).MapPrefab, level.MapPrefab);

        // The race runs to its time-over and its result; the new car and the closing hints lead
        // to the main interface, and the server keeps the tutorial as done.
        Program.Command("wait 60", false);
        Assert.True(ClientSession.WaitFor("UIResultGreenHand (UIGameResult_GreenHand)"), Program.Screens());
        Program.Command("wait 3", false);
        // Each goal row shows, and no goal reached (the tutorial marks all five so) reads "Failed".
        Assert.Contains("m_tf: First", Program.Screens());
        Assert.DoesNotContain("m_tip_label: Failed", Program.Screens());
        Program.Command("click OnClickMaskBg", false);
        Assert.True(ClientSession.WaitFor("UIGetNewCarInterface_GreenHand (UIGetNewCar_GreenHand)"), Program.Screens());
        Program.Command("wait 1", false);
        Program.Command("click OKButton", false);
        Program.Command("wait 8", false);
        Assert.IsType<GameSceneMainUI>(GameSceneManager.Singleton().mCurrentLevel);
        Assert.True(ClientSession.WaitFor("txt_roleName: Rookie9"), Program.Screens());
        var kept = m_Server.m_Accounts.Find("a9").m_Characters[0].m_Info.bin_client_settings.client_settings;
        Assert.Equal(1, (int)kept.guide_race_flag);
        Assert.Equal(3, (int)kept.guide_greenhand_user_control_flag);
    }

    [Fact]
    public void TutorialRaceIsSteeredByTouchAndSlowedByItsBrake()
    {
        EnterTutorialRace("a9s", "Rookie9s");
        Assert.True(ClientSession.WaitFor("UIMainGame_GreenHand (UIMainGame_GreenHand_B)"), Program.Screens());
        Program.Command("wait 10", false);
        // The slider dragged over stays there and turns the wheel; let go, it follows the turned wheel
        // back to the centre.
        UISlider wheel = Panel<UIMainGame_GreenHand_B>("UIMainGame_GreenHand").mRightControlBar;
        Program.Command("click OnClickRightArrow", false);
        Program.Command("type mRightControlBar 0.9", false);
        Program.Command("wait 1", false);
        Assert.Equal(0.9f, wheel.value, 3);
        Program.Command("click OnReleaseRightArrow", false);
        Program.Command("wait 0.1", false);
        Assert.InRange(wheel.value, 0.6f, 0.85f);
        Program.Command("wait 1", false);
        Assert.InRange(wheel.value, 0.5f, 0.55f);
        // The held brake takes most of the speed within a second, and let go the car speeds up again.
        Func<int> speed = () => int.Parse(System.Text.RegularExpressions.Regex.Match(Program.Screens(), @"mSpeedLabel: (\d+)").Groups[1].Value);
        int before = speed();
        Program.Command("click OnClickSpace", false);
        Program.Command("wait 1", false);
        int braked = speed();
        Assert.True(braked < before / 2, before + " -> " + braked);
        Program.Command("click OnReleaseSpace", false);
        Program.Command("wait 1", false);
        Assert.True(speed() > braked, Program.Screens());
    }

    [Fact]
    public void DailySignInGivesTheDaysLoginReward()
    {
        ServerSettings settings = new ServerSettings();
        settings.m_ConfigFolder = ConfigFolder();
        settings.m_GuideRaceFlag = 1;
        settings.m_DailyLoginAwards = true;
        m_Client = new ClientSession("account-jobs-tests", settings);
        RunUntil(() => ClientSession.Shows("UILogin"));
        m_Client.Login("a10");
        RunUntil(() => GameObject.Find("startButton") != null);
        ClientSession.CreateCharacter("a10x");

        // The first login of the day shows day 1's row; its button claims it.
        LoginRewardConfigInfo day = DataConfigLoginReward.Singleton().GetInfo(1);
        Assert.True(ClientSession.WaitFor("m_txtCount: " + day.reward.value_str), Program.Screens());
        Assert.Contains("m_DayLabel: " + day.Date, Program.Screens());
        Program.Command("click UILoginReward_RewardButton", false);
        Assert.True(ClientSession.WaitFor("UIGetReward (UIGetReward)"), Program.Screens());
        DataUserInfo user = DataUserManager.Singleton().GetUserInfo();
        RunUntil(() => user.last_enter_day_count == 1 && user.CoinCount == day.reward.value);
        Assert.False(ClientSession.Shows("UILoginReward"));
        Assert.True(ClientSession.Shows("UIMainInterface"));
    }

    [Fact]
    public void VipCharacterClaimsTheVipLoginRewardAfterTheDailyOne()
    {
        ServerSettings settings = new ServerSettings();
        settings.m_ConfigFolder = ConfigFolder();
        settings.m_GuideRaceFlag = 1;
        settings.m_DailyLoginAwards = true;
        settings.m_StartVipLevel = 1;
        m_Client = new ClientSession("account-jobs-tests", settings);
        RunUntil(() => ClientSession.Shows("UILogin"));
        m_Client.Login("a10v");
        RunUntil(() => GameObject.Find("startButton") != null);
        ClientSession.CreateCharacter("a10vx");
        Assert.True(ClientSession.WaitFor("UILoginReward (UILoginReward)"), Program.Screens());
        Program.Command("click UILoginReward_RewardButton", false);

        // The VIP screen follows with the VIPLoginReward row of the day just signed.
        Assert.True(ClientSession.WaitFor("UILoginRewardVip (UILoginRewardVip)"), Program.Screens());
        LoginRewardVipConfigInfo day = DataConfigLoginRewardVip.Singleton().GetInfo(1);
        Assert.Contains("m_txtCount: " + day.ValueArray[0], Program.Screens());
        Program.Command("click UILoginReward_VipRewardButton", false);
        DataUserInfo user = DataUserManager.Singleton().GetUserInfo();
        RunUntil(() => user.DiamondCount == day.ValueArray[0]);
        Assert.False(ClientSession.Shows("UILoginRewardVip"));
    }

    [Fact]
    public void SettingsChangedOnTheirPagesAreKeptAcrossARestart()
    {
        Start(1);
        m_Client.EnterMain("h59");

        // The title bar's setting button opens the settings: the sound page's sliders, the
        // main page's auto-fire and visible-control switches, the control page's third scheme
        // and the image page's low quality.
        Program.Command("click UIMainInterface/m_TitlePanelControl/settingButton", false);
        RunUntil(() => ClientSession.Shows("UIGameSettingMainUI"));
        Program.Command("wait 0.5", false);
        Program.Command("type Sound/m_TotalSoundSlider 0.8", false);
        Program.Command("type Sound/m_SoundSlider 0.5", false);
        Program.Command("type m_Switch/AutoFire/Slider 0.2", false);
        Program.Command("type m_Switch/VisibleControl/Slider 0.2", false);
        Program.Command("click Control/m_Child/2/ClickIcon", false);
        Program.Command("click Image/OnQualityControlChange0", false);
        Assert.Equal(0.4f, SoundManager.Singleton().m_SoundBackground.GetVolume(), 3);

        // The race's settings screen shows what was saved.
        m_Probe.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIGameSetting");
        Program.Command("wait 0.1", false);
        UIGameSetSound race = Panel<UIGameSetSound>("UIGameSetting");
        Assert.Equal(0.8f, race.m_TotalSoundSlider.value, 3);

        // After a restart on the same data folder they are read back from the saved settings.
        EngineHost.Reset();
        EngineHost.SetDataRoot(Path.Combine(Path.GetTempPath(), "account-jobs-tests"));
        Assert.Equal(0.8f, GlobalValueManager.GetTotalVolume(), 3);
        Assert.Equal(0.5f, GlobalValueManager.GetBackgroundVolume(), 3);
        Assert.Equal(0, GlobalValueManager.GetValue<int>("CONFIGURE_AUTO_FIRE_ENABLE", 1));
        Assert.Equal(0, GlobalValueManager.GetValue<int>("CONFIGURE_VISIBLE_CONTROL_ENABLE", 1));
        Assert.Equal(2, GlobalValueManager.GetIsEnableOtherControl());
        Assert.Equal((int)GlobalConst.EQuality.low, GlobalValueManager.GetGlobalQuality());
    }

    [Fact]
    public void GiftCodeSentFromTheAccountPageIsRefusedByTheCodesOwnCheck()
    {
        Start(1);
        m_Client.EnterMain("d43");
        uint diamonds = m_Server.SessionsOf("d43")[0].m_Character.m_Info.gold;

        // The account page's code field and its send button: ActivityCodeCheck refuses the code
        // (its key is a hidden placeholder), with a tip, and nothing is asked of the server.
        Program.Command("click UIMainInterface/m_TitlePanelControl/settingButton", false);
        RunUntil(() => ClientSession.Shows("UIGameSettingMainUI"));
        Program.Command("wait 0.5", false);
        // A code of the right form for every platform, whose check letters the key refuses.
        Program.Command("type Account/m_Activity A0B0C0D0EFAFFFFF", false);
        Program.Command("click Account/OnActivitySend", false);
        Assert.True(ClientSession.WaitFor("m_MessageLabel: " + Localization.Get("UICode_2", true)));
        Assert.Equal(diamonds, m_Server.SessionsOf("d43")[0].m_Character.m_Info.gold);
    }

    [Fact]
    public void LeavingTheAppSchedulesThePushReminders()
    {
        EngineHost.Platform = RuntimePlatform.IPhonePlayer;
        try
        {
            Start(1);
            m_Client.EnterMain("h60");
            LocalNotifications.Scheduled.Clear();

            // quit: the player switches away from the app, which schedules Push.xml's reminders
            // with the phone's notification service.
            Program.Command("quit", false);
            DataConfigPushInfo first = DataConfigPush.Singleton().GetPushConfigInfo(1);
            Assert.Equal(first.Text, LocalNotifications.Scheduled["Timing_Notification1"].Key);
            Assert.Equal(DataConfigPush.Singleton().GetPushCount(), LocalNotifications.Scheduled.Count);
        }
        finally
        {
            EngineHost.Platform = RuntimePlatform.WindowsPlayer;
        }
    }

}
