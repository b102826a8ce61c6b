using System;
using System.Collections.Generic;
using System.IO;
using GameServerStandIn;
using PortalStandIn;
using UnityEngine;
using Xunit;
using static GameSession;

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

    static bool WaitFor(string vScreen)
    {
        for (int i = 0; i < 60 && !Program.Screens().Contains(vScreen); i++)
        {
            Program.Command("wait 0.5", false);
        }
        return Program.Screens().Contains(vScreen);
    }

    /// <summary>
    /// Release start (MainUI.mIsRelease): the channel's login screen, guest sign-in at the JSON
    /// portal of GoogleHK, the server list, the portal's server select, then the game server.
    /// </summary>
    [Fact]
    public void ReleaseGuestLoginPicksTheServerAndEntersTheMainInterface()
    {
        EngineHost.Reset();
        EngineHost.SetDataRoot(Path.Combine(Path.GetTempPath(), "release-login-tests", Guid.NewGuid().ToString("N")));
        EngineHost.ResourcesFolder = Path.Combine(RepoFolder(), "Resources");
        ServerSettings vSettings = new ServerSettings();
        vSettings.m_Port = 0;
        vSettings.m_GuideRaceFlag = 1;
        GameServer vServer = new GameServer(vSettings);
        vServer.Start();
        PortalSettings vPortal = new PortalSettings();
        vPortal.m_Port = 0;
        vPortal.m_GameServerPort = vServer.Port;
        vPortal.m_JsonPlatforms.Add("100");
        vPortal.m_LoginKeys.Add("<TOURIST_LOGIN_SECRET>");
        vPortal.m_JsonKeys.Add("YOUR_PLATFORM_PRIVATE_KEY");
        m_Portal = new PortalServer(vPortal);
        m_Portal.Start();
        ResourceServer vResources = new ResourceServer(Path.Combine(RepoFolder(), "Resources", "Server"));
        try
        {
            PlayerPrefs.SetString(GlobalValueManager.KEY_RES_SERVER_URL, vResources.Url);
            Program.StartScene(new List<string> { "mIsRelease=true" });
            Assert.True(WaitFor("UILoginGoogleHK (UILoginGoogleHK)"), Program.Screens());
            PlatformsPortal_GoogleMyCard.Singleton().mURL = m_Portal.URL;

            Program.Command("click UILogin_Tourist_Button", false);
            Assert.True(WaitFor("m_ServerName: Local"), Program.Screens());
            Program.Command("click UIServerList_Enter", false);
            Assert.True(WaitFor("UIPPCreateCharacter (UIPPCreateCharacter)"), Program.Screens());
            Program.Command("type m_CharInput Guest7", false);
            Program.Command("click startButton", false);
            Assert.True(WaitFor("UIMainInterface (UIMainInterface)"), Program.Screens());
            Assert.Contains("txt_roleName: Guest7", Program.Screens());
        }
        finally
        {
            vResources.Dispose();
            vServer.Stop();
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
