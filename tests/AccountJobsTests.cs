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

    private static T Panel<T>(string screen) where T : Component
    {
        return UIManager.Singleton().GetCurrentUIWithName(screen).GetComponentInChildren<T>();
    }

    [Fact]
    public void OneOfSeveralCharactersIsChosenAndEntered()
    {
        using (GameSession s = new GameSession())
        {
            m_Server = s.m_Server;
            AddCharacter("a6", "First6");
            AddCharacter("a6", "Second6");
            m_Server = null;
            s.m_Probe.Watch(GameEvent.UIEvent.EVENT_UI_SHOW_UI);
            s.Login("a6", "secret");
            RunUntil(() => s.m_Probe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UI].Count > 0);

            // NetGameFlow opens the chooser with the list instead of entering a character.
            ShowUIInfo chooser = s.m_Probe.Last<ShowUIInfo>(GameEvent.UIEvent.EVENT_UI_SHOW_UI);
            Assert.Equal("UIChooseList", chooser.UIName);
            zenvodor.protocol.ls2c.RepCharacterList list = (zenvodor.protocol.ls2c.RepCharacterList)chooser.pSender;
            Assert.Equal(2, list.char_data.Length);
            Assert.Empty(s.m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO]);

            // The chooser (no script in the first commit) enters the one picked, as NetGameFlow does.
            zenvodor.protocol.c2ws.ReqEnterGame req = new zenvodor.protocol.c2ws.ReqEnterGame();
            req.char_idx = list.char_data[0].char_data.char_id;
            s.m_Probe.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ENTERGAME, req);
            RunUntil(() => s.m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE].Count > 0);
            Assert.Equal("First6", s.m_Probe.Last<zenvodor.protocol.ss2c.CharacterInfo>(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO).char_info.name);
            Assert.Equal(0, s.m_Server.m_Accounts.Find("a6").m_LastSelIdx);
        }
    }

    [Fact]
    public void LogoutOnTheAccountPageReturnsToLoginAndAnotherUserEnters()
    {
        Start(1);
        m_Client.EnterMain("a8one");
        // The title bar's setting button opens the settings screen; its account page logs out.
        m_Probe.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIGameSettingMainUI", UISetting.TAG_Sound));
        Panel<UISetting_Account>("UIGameSettingMainUI").SendMessage("Logout");
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UILogin") != null);
        Assert.Null(UIManager.Singleton().GetCurrentUIWithName("UIMainInterface"));

        m_Client.EnterMain("a8two");
        Assert.Equal("a8twox", DataUserManager.Singleton().GetUserInfo().UserName);
        Assert.Contains("txt_roleName: a8twox", Program.Screens());
    }

    [Fact]
    public void NewPlayerChoosesAControlSchemeAndTheTutorialRaceStarts()
    {
        Start(0);
        AddCharacter("a9", "Rookie9");
        m_Client.Login("a9");
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UIChooseControl") != null);
        Assert.Null(UIManager.Singleton().GetCurrentUIWithName("UIMainInterface"));

        // The third scheme is picked, then the enter button starts the tutorial.
        UIBase chooser = UIManager.Singleton().GetCurrentUIWithName("UIChooseControl");
        chooser.transform.Find("2").SendMessage("ClickIcon");
        chooser.SendMessage("ClickReturn");
        Assert.Equal(2, GlobalValueManager.GetIsEnableOtherControl());
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UIMainGame_GreenHand") != null);
        DataLevelSendInfo level = (DataLevelSendInfo)m_Probe.m_Got[GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL][0];
        // Not the main scene the skip button (ClickExit) loads.
        Assert.NotEqual("Scene_0_1", level.MapPrefab);
        // The choice is kept with the character on the server (guide flag one above the scheme).
        RunUntil(() => m_Server.m_Accounts.Find("a9").m_Characters[0].m_Info.bin_client_settings.client_settings.guide_greenhand_user_control_flag == 3);
    }

    [Fact]
    public void DailySignInGivesTheDaysLoginReward()
    {
        Start(1);
        m_Client.EnterMain("a10");
        DataUserInfo user = DataUserManager.Singleton().GetUserInfo();
        ulong coins = user.CoinCount;
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO);

        // As the sign-in page claims it.
        ActivityDataManager.Instance.ReqOnlineReceiveAwards();
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO].Count > 0);
        RunUntil(() => user.last_enter_day_count == 1);
        LoginRewardConfigInfo day = DataConfigLoginReward.Singleton().GetInfo(1);
        Assert.Equal(RewardType.ATTR, day.reward.type);
        RunUntil(() => user.CoinCount == coins + day.reward.value);
    }

    [Fact]
    public void VolumesSetInSettingsAreReadBackByTheRaceSettings()
    {
        Start(1);
        m_Client.EnterMain("h59");
        m_Probe.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIGameSettingMainUI", UISetting.TAG_Sound));
        Program.Command("wait 0.1", false);
        UISetting_Sound sound = Panel<UISetting_Sound>("UIGameSettingMainUI");
        sound.m_TotalSoundSlider.value = 0.8f;
        sound.SendMessage("OnTotalSoundChange");
        sound.m_SoundSlider.value = 0.5f;
        sound.SendMessage("OnSoundChange");
        Assert.Equal(0.4f, SoundManager.Singleton().m_SoundBackground.GetVolume(), 3);

        // The race's settings screen shows what was saved.
        m_Probe.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIGameSetting");
        Program.Command("wait 0.1", false);
        UIGameSetSound race = Panel<UIGameSetSound>("UIGameSetting");
        Assert.Equal(0.8f, race.m_TotalSoundSlider.value, 3);
        Assert.Equal(0.5f, race.m_SoundSlider.value, 3);

        // After a restart on the same data folder they are read back from the saved settings.
        EngineHost.Reset();
        EngineHost.SetDataRoot(Path.Combine(Path.GetTempPath(), "account-jobs-tests"));
        Assert.Equal(0.8f, GlobalValueManager.GetTotalVolume(), 3);
        Assert.Equal(0.5f, GlobalValueManager.GetBackgroundVolume(), 3);
    }

    [Fact]
    public void ScreenshotIsSharedAndItsFileClearedOnClose()
    {
        Start(1);
        m_Client.EnterMain("f56");
        new GameObject("Share").AddComponent<WeChatShare>();

        // As the car detail screen's share button does.
        m_Probe.SendEvent(GameEvent.SysEvent.EVENT_SYS_STAR_SHARE);
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UIShare") != null);
        Assert.Single(Directory.GetFiles(WeChatShare.ScreenShotRootPath()));
        Assert.NotNull(Panel<UIShare>("UIShare")._shareTexture.mainTexture);

        UIManager.Singleton().GetCurrentUIWithName("UIShare").SendMessage("OnButtonClicked_Close");
        Assert.Null(UIManager.Singleton().GetCurrentUIWithName("UIShare"));
        Assert.Empty(Directory.GetFiles(WeChatShare.ScreenShotRootPath()));
    }
}
