/*
 * Drives the started client against a local game server with fixed starting values (5 stamina,
 * 60000 gold coins, 500 diamonds) and checks what the server does to a character: a career race's
 * reward and stamina cost, a car purchase, the day's first login, an account with two characters,
 * and the portal's guest token check. The constructor builds ServerSettings, a test may change
 * them, and then Start creates the ClientSession with them, so any change must come before Start.
 * Dispose closes the session and stops every portal kept in m_Portals. The Engine collection keeps
 * these tests from running in parallel with others that share the engine's static state.
 */
using System;
using System.IO;
using GameServerStandIn;
using PortalStandIn;
using UnityEngine;
using Xunit;
using zenvodor.app.scene;
using zenvodor.app.unit;
using static GameSession;

/// <summary>
/// The server's part of the jobs in the started client against the game server
/// stand-in with the settings' starting values: what a new character has, what a race and a
/// purchase do to it, the day's first login, the request log and the portal's token check.
/// </summary>
[Collection("Engine")]
public class ServerJobsTests : IDisposable
{
    private ClientSession m_Client;
    private ServerSettings m_Settings = new ServerSettings();
    /// <summary>
    /// SignInAtPortal adds portals here only when the guest is let in, so they keep running for the
    /// rest of that test; Dispose stops them.
    /// </summary>
    private System.Collections.Generic.List<PortalServer> m_Portals = new System.Collections.Generic.List<PortalServer>();

    /// <summary>
    /// xUnit builds a new instance for each test, so these values start fresh every time.
    /// </summary>
    public ServerJobsTests()
    {
        m_Settings.m_ConfigFolder = ConfigFolder();
        m_Settings.m_GuideRaceFlag = 1;
        m_Settings.m_StartStamina = 5;
        m_Settings.m_StartGoldCoins = 60000;
        m_Settings.m_StartDiamonds = 500;
        m_Settings.m_DailyLoginAwards = true;
    }

    public void Dispose()
    {
        if (m_Client != null)
        {
            m_Client.Dispose();
        }
        foreach (PortalServer portal in m_Portals)
        {
            portal.Stop();
        }
    }

    /// <summary>
    /// The arguments go to ClientSession unchanged, and the portal tests pass mIsRelease=true; this
    /// returns once either login screen shows.
    /// </summary>
    private void Start(params string[] args)
    {
        m_Client = new ClientSession("server-jobs-tests", m_Settings, args);
        RunUntil(() => ClientSession.Shows("UILogin") || ClientSession.Shows("UILoginGoogleHK"));
    }

    /// <summary>
    /// Waits for a GameObject with that name before issuing the click command, so the click does
    /// not go out before the screen is built.
    /// </summary>
    private static void Click(string button)
    {
        RunUntil(() => GameObject.Find(button) != null);
        Program.Command("click " + button, false);
    }

    [Fact]
    public void NewCharacterRacesWithItsStartingStaminaAndIsPaidTheLevelsGoldCoins()
    {
        // Turned off for this test only, because the constructor turns it on.
        m_Settings.m_DailyLoginAwards = false;
        Start();
        m_Client.EnterMain("sj1");
        // The screen text shows the title bar's starting values, which come straight from the
        // settings.
        Assert.Contains("m_PhysicalCountLabel: 5", Program.Screens());
        Assert.Contains("m_GoldCoinCount: 60000", Program.Screens());
        RunUntil(() => GameSceneManager.Singleton().mCurrentLevel is GameSceneMainUI);

        // The race button, the career tile, the first level's node on the career map, its start button.
        LevelDataInfo level = DataConfigLevel.Singleton().infoDic.Find(l => l.MainType == CompetitionType.eCAREER_COMPETITION);
        // Registered before any click so that the race result and the client settings reply are
        // both recorded when they arrive.
        m_Client.Watch(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT, GameEvent.WebEvent.kMSGIDX_REP_CLIENT_SETTINGS);
        Program.Command("wait 0.5", false);
        Click("UIMainInterface_StartGameButton");
        Click("0/0");
        Click(level.ID + "/ClickLevelButton");
        RunUntil(() => GameObject.Find("UICareerRacingPreparation_StartButton") != null);
        Program.Command("wait 0.5", false);
        Click("UICareerRacingPreparation_StartButton");
        // Polls one second at a time, at most 200 times, until a race result reply is seen; the
        // Last call below reads that reply.
        for (int i = 0; i < 200 && m_Client.m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT].Count == 0; i++)
        {
            Program.Command("wait 1", false);
        }
        // The reply's gold coins are added and the entry stamina taken, as the title bar reads them.
        uint copper = m_Client.m_Probe.Last<zenvodor.protocol.ss2c.RepInstanceResult>(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT).copper;
        DataUserInfo user = DataUserManager.Singleton().GetUserInfo();
        // With an entry fee of 1, stamina goes from 5 to 4, which the server-side check below
        // expects; copper is whatever the reply paid.
        RunUntil(() => user.PhysicalCount == 5 - level.EntryFee_Value[0] && user.CoinCount == 60000 + copper);
        // Reads the character the server holds for this account's first session, not the client's
        // copy.
        Assert.Equal(4, m_Client.m_Server.SessionsOf("sj1")[0].m_Character.m_Info.physical);
        RunUntil(() => TaskDataManager.Instance.taskList.Exists(t => t.progress[0] == 1));
        // The settings the client stores after the race are answered (its NetResponseTimer waits for it).
        RunUntil(() => m_Client.m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_CLIENT_SETTINGS].Count > 0);

        // Logged out (the settings' account page) and in again: the server sends the race's
        // record and the task's progress again.
        Program.Command("wait 1", false);
        // Opens the settings screen at its Sound tab through an event, and then logs out by
        // sending Logout to the account page.
        m_Client.Watch(GameEvent.UIEvent.EVENT_UI_SHOW_UI).SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIGameSettingMainUI", UISetting.TAG_Sound));
        RunUntil(() => UIManager.Singleton().GetCurrentUIWithName("UIGameSettingMainUI") != null);
        UIManager.Singleton().GetCurrentUIWithName("UIGameSettingMainUI").GetComponentInChildren<UISetting_Account>().SendMessage("Logout");
        RunUntil(() => ClientSession.Shows("UILogin"));
        // The career record is empty right after logout, so the record found after the new login
        // has to come from the server.
        Assert.Empty(DataUserManager.Singleton().GetUserInstance().CarrerList);
        m_Client.Login("sj1");
        RunUntil(() => ClientSession.Shows("UIMainInterface"));
        // Matches the raced level's ID with times equal to 1, the single race run above.
        RunUntil(() => DataUserManager.Singleton().GetUserInstance().CarrerList.Exists(e => e.pass_info.instance_id == level.ID && e.times == 1));
        RunUntil(() => TaskDataManager.Instance.taskList.Exists(t => t.progress[0] == 1));
    }

    [Fact]
    public void CarIsBoughtWithTheStartingGoldCoins()
    {
        Start();
        m_Client.EnterMain("sj2");
        RunUntil(() => GameSceneManager.Singleton().mCurrentLevel is GameSceneMainUI);
        Program.Command("wait 0.5", false);
        Click("UIMainInterface_BuyCarButton");
        // More than one car is needed so that the next button moves to a different car before
        // buying.
        RunUntil(() => UIShopCarPort.Singleton() != null && UIShopCarPort.Singleton().GetCarCount() > 1);
        Program.Command("wait 0.5", false);
        Click("nextButton");
        // Read after the next click and before buying, so the price checked is that of the car
        // actually bought: 60000 minus its first cost value.
        CarConfigInfo car = UIShopCarPort.Singleton().GetCurrentCar().m_CarConfig;
        Click("buyButton_Coin");
        RunUntil(() => DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(car.TypeId));
        RunUntil(() => DataUserManager.Singleton().GetUserInfo().CoinCount == 60000 - (uint)car.CostValue[0]);
    }

    [Fact]
    public void DaysFirstLoginCarriesTheOnlineAwardsAndTheLogNamesEachRequestAndReply()
    {
        // The console is swapped for a StringWriter while the client starts and logs in.
        // TextWriter.Synchronized keeps writes from several threads whole, and the finally
        // restores the console even if Start fails.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            Start();
            m_Client.EnterMain("sj3");
        }
        finally
        {
            Console.SetOut(console);
        }
        // The constructor leaves daily login awards on, so the day's first login sets
        // online_awards to 1.
        Assert.Equal(1, DataUserManager.Singleton().GetUserInfo().online_awards);
        // Each logged line names the direction, the message number and the message name.
        Assert.Contains(": request 2001 kMSGIDX_REQ_LOGIN", log.ToString());
        Assert.Contains(": reply " + GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST + " kMSGIDX_REP_CHARACTER_LIST", log.ToString());
    }

    [Fact]
    public void AccountWithTheSettingsTwoCharactersGetsBothInItsList()
    {
        // The account and both characters go into the settings before Start, so the session is
        // created with them.
        m_Settings.m_Accounts["sj4"] = "secret";
        m_Settings.m_Characters.Add(new System.Collections.Generic.KeyValuePair<string, string>("sj4", "First4"));
        m_Settings.m_Characters.Add(new System.Collections.Generic.KeyValuePair<string, string>("sj4", "Second4"));
        Start();
        NetTests.NetProbe probe = m_Client.Watch(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST);
        m_Client.Login("sj4");
        RunUntil(() => probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST].Count > 0);
        zenvodor.protocol.ls2c.RepCharacterList list = probe.Last<zenvodor.protocol.ls2c.RepCharacterList>(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST);
        // The names come back in the same order the settings listed them.
        Assert.Equal(new[] { "First4", "Second4" }, Array.ConvertAll(list.char_data, c => c.char_data.name));
    }

    [Fact]
    public void AndroidStartGetsPastLoadingToTheLogin()
    {
        // EngineHost.Platform is static, so the finally restores it and later tests start on the
        // platform they had before.
        RuntimePlatform platform = EngineHost.Platform;
        EngineHost.Platform = RuntimePlatform.Android;
        try
        {
            Start();
            Assert.True(ClientSession.Shows("UILogin"));
        }
        finally
        {
            EngineHost.Platform = platform;
        }
    }

    /// <summary>
    /// Release guest sign-in by its button: the game server asks its portal about the token and
    /// lets the guest in; the activity button then gets the portal's limited car sale.
    /// </summary>
    [Fact]
    public void PortalGuestIsLetInWithItsTokenAndGetsThePortalsCarSale()
    {
        SignInAtPortal(true);
        Assert.True(ClientSession.WaitFor("UIPPCreateCharacter (UIPPCreateCharacter)"), Program.Screens());
        ClientSession.CreateCharacter("Guest15");
        RunUntil(() => ClientSession.Shows("UIMainInterface"));
        Program.Command("wait 1", false);
        Click("UIMainInterface_OpenActivityButton");
        RunUntil(() => ClientSession.Shows("UICarSale"));
        // Product 2002 with 10 left matches the m_CarSale entry that SignInAtPortal gives the
        // portal.
        Assert.Contains(ShopDataManager.Singleton().mCarSaleList, p => p.productId == 2002 && p.remainNum == 10);
    }

    /// <summary>
    /// A token its own portal did not hand out (the game server asks another portal) is refused.
    /// </summary>
    [Fact]
    public void GameServerRefusesATokenItsPortalDidNotHandOut()
    {
        SignInAtPortal(false);
    }

    /// <summary>
    /// Signs in as a guest with a token from portal. samePortal decides whether the game server
    /// checks that token with the same portal or with the other one.
    /// </summary>
    private void SignInAtPortal(bool samePortal)
    {
        Start("mIsRelease=true");
        PortalSettings settings = new PortalSettings();
        // Port 0 lets each portal take a free port, which is why URL is only read after Start.
        settings.m_Port = 0;
        settings.m_GameServerPort = m_Client.m_Server.Port;
        settings.m_JsonPlatforms.Add("100");
        settings.m_LoginKeys.Add("<TOURIST_LOGIN_SECRET>");
        settings.m_JsonKeys.Add("YOUR_PLATFORM_PRIVATE_KEY");
        settings.m_CarSale[2002] = 10;
        PortalServer portal = new PortalServer(settings);
        // Both portals share identical settings, so the only difference between the two cases is
        // which portal issued the token.
        PortalServer other = new PortalServer(settings);
        portal.Start();
        other.Start();
        try
        {
            // Only the game server's portal URL changes; the client's sign-in URLs below always
            // point at portal, which hands out the token.
            m_Settings.m_PortalURL = samePortal ? portal.URL : other.URL;
            PlatformsPortal_GoogleMyCard.Singleton().mURL = portal.URL;
            DataConfigAppPlatform.Singleton().GetConfigInfoWithName("GoogleHK").LoginServer = portal.URL;
            NetTests.NetProbe probe = m_Client.Watch(GameEvent.WebEvent.kMSGIDX_REP_LOGIN);
            Program.Command("click UILogin_Tourist_Button", false);
            Assert.True(ClientSession.WaitFor("m_ServerName: Local"), Program.Screens());
            Program.Command("click UIServerList_Enter", false);
            // Waits until two login replies have arrived, and then checks the last one.
            RunUntil(() => probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_LOGIN].Count == 2);
            zenvodor.protocol.fep2c.RepLogin reply = probe.Last<zenvodor.protocol.fep2c.RepLogin>(GameEvent.WebEvent.kMSGIDX_REP_LOGIN);
            // A token from the same portal gets eLogin_no_character, meaning the guest is let in
            // with no character yet; a token checked by the other portal must get any other
            // result.
            Assert.Equal(samePortal, reply.login_result == zenvodor.protocol.login.LoginResult.eLogin_no_character);
            // On success the portals stay running and are stopped in Dispose; on refusal the
            // finally stops them here.
            if (samePortal)
            {
                m_Portals.Add(portal);
                m_Portals.Add(other);
                return;
            }
        }
        finally
        {
            if (!samePortal)
            {
                portal.Stop();
                other.Stop();
            }
        }
    }

    [Fact]
    public void StaminaRecoversOneForEachRecoveryTimeUpToTheCap()
    {
        ServerSettings settings = new ServerSettings();
        settings.m_ConfigFolder = ConfigFolder();
        settings.m_Port = 0;
        // Constructed before RecoveryTime and Recover are used; the object itself is not kept.
        new GameServer(settings);
        uint period = CharacterHandlers.RecoveryTime();
        CharacterInfoForClient c = new CharacterInfoForClient();
        c.physical = 2;
        c.last_update_physical_time = 1000;

        // One second short of a full period, so the call returns false and nothing changes.
        Assert.False(CharacterHandlers.Recover(c, 1000 + period - 1));
        // Two full periods plus 10 seconds: stamina goes from 2 to 4, and the time advances by
        // exactly two periods, so the extra 10 seconds count toward the next point.
        Assert.True(CharacterHandlers.Recover(c, 1000 + 2 * period + 10));
        Assert.Equal(4, c.physical);
        Assert.Equal(1000 + 2 * period, c.last_update_physical_time);
        // At the cap the time is cleared and nothing more is added.
        Assert.True(CharacterHandlers.Recover(c, 1000 + 9 * period));
        Assert.Equal(CharacterHandlers.StaminaCap, c.physical);
        Assert.Equal(0u, c.last_update_physical_time);
        // Once the time is cleared, a later time adds nothing.
        Assert.False(CharacterHandlers.Recover(c, 1000 + 20 * period));
    }
}
