using System;
using System.IO;
using GameServerStandIn;
using PortalStandIn;
using UnityEngine;
using Xunit;
using static GameSession;
using static ClientSession;

/// <summary>
/// Portal sign-in and server list (jobs A3, A4) through the first commit's PlatformsPortalBase
/// against the portal stand-in, run in this process on a free loopback port.
/// </summary>
[Collection("Engine")]
public class PlatformTests : IDisposable
{
    /// <summary>
    /// The base portal; only the platform id, which comes from the AppMaster/AppPlat tables, is
    /// given here.
    /// </summary>
    public class LocalPortal : PlatformsPortalBase
    {
        protected override string GetPlatformID()
        {
            return "100";
        }
    }

    public class Probe : Controller
    {
        public int m_ServerLists;
        public int m_Tips;

        void OnEnable()
        {
            RegistEvent(GameEvent.WebEvent.EVENT_WEB_RECEIVE_SERVER_LIST, arg => { m_ServerLists++; return null; });
            RegistEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, arg => { m_Tips++; return null; });
        }
    }

    private PortalServer m_Portal;
    private Probe m_Probe;

    private void Start(bool guests)
    {
        EngineHost.Reset();
        PortalSettings settings = new PortalSettings();
        settings.m_Port = 0;
        settings.m_Guests = guests;
        settings.m_GameServerPort = 7123;
        settings.m_LoginKeys.Add("<TOURIST_LOGIN_SECRET>");
        settings.m_ServerListKeys.Add("<SERVER_LIST_SECRET>");
        m_Portal = new PortalServer(settings);
        m_Portal.Start();

        GlobalCacheValueManager.token = null;
        GlobalCacheValueManager.isUsePortal = false;
        new GameObject("UserDataConfigInfo");
        GameObject root = new GameObject("Framework");
        root.AddComponent<HttpRequest>();
        root.AddComponent<DataUserServerInfo>();
        LocalPortal portal = root.AddComponent<LocalPortal>();
        portal.mURL = m_Portal.URL;
        m_Probe = new GameObject("Probe").AddComponent<Probe>();
    }

    public void Dispose()
    {
        m_Portal.Stop();
        MycardUtil.AndroidHongKongLoginType = 0;
        MycardUtil.Mycard_Token = null;
        MycardUtil.Mycard_UserId = null;
        GlobalCacheValueManager.isUsePortal = false;
        EngineHost.Reset();
    }

    [Fact]
    public void GuestSignsInAndGetsTheServerListOfTheGameServer()
    {
        Start(true);
        // As the guest button does (UILogin_Tourist_Button).
        m_Probe.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_TOURSIT_LOGIN);
        RunUntil(() => m_Probe.m_ServerLists > 0);

        Assert.True(GlobalCacheValueManager.isUsePortal);
        Assert.False(string.IsNullOrEmpty(GlobalCacheValueManager.token));
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, GlobalCacheValueManager.userName);
        DataServerNodeInfo server = DataUserServerInfo.Singleton().GetRecommendServer();
        Assert.Equal("127.0.0.1", server.ServerIP);
        Assert.Equal("7123", server.ServerPort);
        Assert.True(DataUserServerInfo.Singleton().IsCanEnter(false, server.IsFull, server.AlreadyLogin, server.ServerState, server.Msg));
    }

    /// <summary>
    /// Release start (MainUI.mIsRelease): the channel's login screen, guest sign-in at the JSON
    /// portal of GoogleHK, the server list, the portal's server select, then the game server.
    /// </summary>
    [Fact]
    public void ReleaseGuestLoginPicksTheServerAndEntersTheMainInterface()
    {
        ServerSettings vSettings = new ServerSettings();
        vSettings.m_GuideRaceFlag = 1;
        using (ClientSession vClient = new ClientSession(Path.Combine("release-login-tests", Guid.NewGuid().ToString("N")), vSettings, "mIsRelease=true"))
        {
            PortalSettings vPortal = new PortalSettings();
            vPortal.m_Port = 0;
            vPortal.m_GameServerPort = vClient.m_Server.Port;
            vPortal.m_JsonPlatforms.Add("100");
            vPortal.m_LoginKeys.Add("<TOURIST_LOGIN_SECRET>");
            vPortal.m_JsonKeys.Add("YOUR_PLATFORM_PRIVATE_KEY");
            m_Portal = new PortalServer(vPortal);
            m_Portal.Start();
            Assert.True(WaitFor("UILoginGoogleHK (UILoginGoogleHK)"), Program.Screens());
            PlatformsPortal_GoogleMyCard.Singleton().mURL = m_Portal.URL;

            Program.Command("click UILogin_Tourist_Button", false);
            Assert.True(WaitFor("m_ServerName: Local"), Program.Screens());
            Program.Command("click UIServerList_Enter", false);
            Assert.True(WaitFor("UIPPCreateCharacter (UIPPCreateCharacter)"), Program.Screens());
            CreateCharacter("Guest7");
            Assert.True(WaitFor("UIMainInterface (UIMainInterface)"), Program.Screens());
            Assert.Contains("txt_roleName: Guest7", Program.Screens());
        }
    }

    /// <summary>
    /// Release start: the channel SDK hands over a token the portal holds no account for (as the
    /// partner's login reply does, then EVENT_SYS_PLATFORM_HONGKONG_UILOGIN); the JSON portal's
    /// user.login refuses it and PlatformsJsonPortalBase shows its tip with the refusal's code.
    /// </summary>
    [Fact]
    public void ReleaseAccountLoginWithAnUnheldTokenShowsTheRefusalTip()
    {
        using (ClientSession vClient = new ClientSession(Path.Combine("release-login-tests", Guid.NewGuid().ToString("N")), new ServerSettings(), "mIsRelease=true"))
        {
            PortalSettings vPortal = new PortalSettings();
            vPortal.m_Port = 0;
            vPortal.m_JsonPlatforms.Add("100");
            vPortal.m_JsonKeys.Add("<pay-sign-key>");
            vPortal.m_Accounts["player1"] = "token1";
            m_Portal = new PortalServer(vPortal);
            m_Portal.Start();
            Assert.True(WaitFor("UILoginGoogleHK (UILoginGoogleHK)"), Program.Screens());
            PlatformsPortal_GoogleMyCard.Singleton().mURL = m_Portal.URL;

            MycardUtil.AndroidHongKongLoginType = 2;
            MycardUtil.Mycard_Token = "not-held";
            MycardUtil.Mycard_UserId = "stranger";
            PlatformsPortal_GoogleMyCard.Singleton().SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_HONGKONG_UILOGIN);
            Assert.True(WaitFor("(" + PortalServer.STATE_BAD_ACCOUNT + ")"), Program.Screens());
            Assert.Null(GlobalCacheValueManager.token);
            Assert.DoesNotContain("UIServerList", Program.Screens());
        }
    }

    [Fact]
    public void PortalWithoutGuestsRefusesTheGuest()
    {
        Start(false);
        m_Probe.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_TOURSIT_LOGIN);
        RunUntil(() => m_Probe.m_Tips > 0);
        EngineHost.Run(0.2f, 0.02f);

        Assert.Equal(0, m_Probe.m_ServerLists);
        Assert.Null(GlobalCacheValueManager.token);
    }
}
