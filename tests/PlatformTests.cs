using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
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
    private string m_ServedPackage;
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
        GlobalCacheValueManager.token = null;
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

    /// <summary>
    /// Release start of a client the copied AppPlat no longer lets in (only a newer version passes
    /// its check) and whose update type leaves it to the portal (6), on a copy of Resources that
    /// reaches the portal; the portal answers the update check with update_state 0 and serves
    /// /pkg/ from a folder holding the package the test makes, which the copied IncrementalConfig
    /// names as the newest version (the portal serves those bytes, or the served ones given, from
    /// m_ServedPackage). Returns the client once the update prompt was sent.
    /// </summary>
    private ClientSession StartOutdatedClient(byte[] package, out NetTests.NetProbe probe, byte[] served = null)
    {
        string root = Path.Combine(Path.GetTempPath(), "release-update-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, "pkg"));
        m_ServedPackage = Path.Combine(root, "pkg", "client.apk");
        File.WriteAllBytes(m_ServedPackage, served ?? package);
        PortalSettings vPortal = new PortalSettings();
        vPortal.m_Port = 0;
        vPortal.m_UpdateState = "0";
        vPortal.m_PackageFolder = Path.Combine(root, "pkg");
        m_Portal = new PortalServer(vPortal);
        m_Portal.Start();

        string config = Path.Combine(root, "Resources", "Config");
        foreach (string file in Directory.GetFiles(Path.Combine(RepoFolder(), "Resources"), "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(root, "Resources", Path.GetRelativePath(Path.Combine(RepoFolder(), "Resources"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        XmlDocument vPlat = new XmlDocument();
        vPlat.Load(Path.Combine(config, "AppPlat.xml"));
        XmlElement vLine = (XmlElement)vPlat.SelectSingleNode("//line[@Name='GoogleHK']");
        vLine.SetAttribute("LoginServer", m_Portal.URL);
        vLine.SetAttribute("UpdateType", "6");
        vLine.SetAttribute("ClientVersionBefore", "1.0.1");
        vPlat.Save(Path.Combine(config, "AppPlat.xml"));
        string md5 = Convert.ToHexString(MD5.HashData(package)).ToLowerInvariant();
        File.WriteAllText(Path.Combine(config, "IncrementalConfig.xml"), string.Format("<root><platform name=\"GoogleHK\" id=\"100\""
            + " pkg_name=\"client\" newest_target_version=\"1.0.1\" full_pkg_url=\"{0}/pkg/\" newest_pkg_name=\"client.apk\" newest_pkg_md5=\"{1}\">"
            + "<line old_pkg_version=\"{2}\" diff_file_name=\"client.apk\" old_pkg_file_md5=\"\" diff_file_md5=\"{1}\" new_pkg_file_md5=\"{1}\"/>"
            + "</platform></root>", m_Portal.URL, md5, GlobalValueManager.GetClientVersion(false)));

        ClientSession vClient = new ClientSession(Path.Combine("release-update-tests", Guid.NewGuid().ToString("N")), new ServerSettings(), "mIsRelease=true");
        EngineHost.ResourcesFolder = Path.Combine(root, "Resources");
        probe = vClient.Watch(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADSTART, GameEvent.UIEvent.EVENT_UI_SHOW_UI);
        NetTests.NetProbe vProbe = probe;
        RunUntil(() => vProbe.m_Got[GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADSTART].Count > 0);
        return vClient;
    }

    /// <summary>
    /// The portal names an update for an outdated client; the load stops before the
    /// login, and the code's own incremental update asks for its screen (UIIncrementalUpdate, whose
    /// script the first commit lacks) and prompts the download of the newest version.
    /// </summary>
    [Fact]
    public void PortalNamedUpdateOpensTheIncrementalUpdatePrompt()
    {
        NetTests.NetProbe vProbe;
        using (ClientSession vClient = StartOutdatedClient(new byte[] { 1, 2, 3 }, out vProbe))
        {
            object[] vStart = vProbe.Last<object[]>(GameEvent.SysEvent.EVENT_SYS_INCREMENTAL_STEP_DOWNLOADSTART);
            Assert.Equal("1.0.1", vStart[1]);
            Assert.Equal((int)ECurrentIncrementalStep.e_Step_ConFirm, IncrementalUpdateManager.Singleton().Step);
            Assert.Contains("UIIncrementalUpdate", vProbe.m_Got[GameEvent.UIEvent.EVENT_UI_SHOW_UI]);
            Assert.DoesNotContain("UILoginGoogleHK", Program.Screens());
        }
    }

    /// <summary>
    /// The download the update screen starts fetches the package from the portal,
    /// checks its MD5 against IncrementalConfig and saves it where the install takes it from.
    /// </summary>
    [Fact]
    public void IncrementalUpdateFetchesTheNewPackage()
    {
        byte[] vPackage = System.Text.Encoding.UTF8.GetBytes("package 1.0.1 " + Guid.NewGuid());
        NetTests.NetProbe vProbe;
        using (ClientSession vClient = StartOutdatedClient(vPackage, out vProbe))
        {
            // The update screen shows the versions; its download button starts the download.
            Assert.True(WaitFor(" -> 1.0.1"), Program.Screens());
            Program.Command("click OnClickDownload", false);
            RunUntil(() => IncrementalUpdateManager.Singleton().Step == (int)ECurrentIncrementalStep.e_Step_InstallFinish);
            Assert.Equal(vPackage, File.ReadAllBytes(IncrementalTools.GetCombineAPKSavePath()));
        }
    }

    /// <summary>
    /// A served package whose MD5 is not IncrementalConfig's gets the update screen's error tip;
    /// its button takes the update back to the download button, which, the package mended on the
    /// portal, fetches it afresh and goes on to the install.
    /// </summary>
    [Fact]
    public void PackageWithAWrongMD5GetsTheErrorTipAndIsFetchedAgain()
    {
        byte[] vPackage = System.Text.Encoding.UTF8.GetBytes("package 1.0.1 " + Guid.NewGuid());
        NetTests.NetProbe vProbe;
        using (ClientSession vClient = StartOutdatedClient(vPackage, out vProbe, new byte[] { 1, 2, 3 }))
        {
            Assert.True(WaitFor(" -> 1.0.1"), Program.Screens());
            Program.Command("click OnClickDownload", false);
            Assert.True(WaitFor("m_MessageLabel: " + Localization.Get("NET_10")), Program.Screens());

            File.WriteAllBytes(m_ServedPackage, vPackage);
            Program.Command("click UITip_Button0", false);
            Assert.True(WaitFor("m_ProgressLabel: e_Step_ConFirm"), Program.Screens());
            Program.Command("click OnClickDownload", false);
            RunUntil(() => IncrementalUpdateManager.Singleton().Step == (int)ECurrentIncrementalStep.e_Step_InstallFinish);
            Assert.Equal(vPackage, File.ReadAllBytes(IncrementalTools.GetCombineAPKSavePath()));
        }
    }

    /// <summary>
    /// The JSON portal's settings (GoogleHK, id 100, on a free port) holding player1 with token1
    /// and the partner sign-in password secret1.
    /// </summary>
    private static PortalSettings JsonPortalHoldingPlayer1()
    {
        PortalSettings vPortal = new PortalSettings();
        vPortal.m_Port = 0;
        vPortal.m_JsonPlatforms.Add("100");
        vPortal.m_JsonKeys.Add("YOUR_PLATFORM_PRIVATE_KEY");
        vPortal.m_JsonKeys.Add("<pay-sign-key>");
        vPortal.m_Accounts["player1"] = "token1";
        vPortal.m_Passwords["player1"] = "secret1";
        return vPortal;
    }

    /// <summary>
    /// Release start with the JSON portal holding player1 (token1, password secret1) and its
    /// partner sign-in; the login screen's account button opens the partner sign-in
    /// (UIAccountHongKong), where the account and the password are typed and sent.
    /// </summary>
    private ClientSession StartAccountSignIn(string password)
    {
        PortalSettings vPortal = JsonPortalHoldingPlayer1();
        vPortal.m_PayKeys.Add("<PAY_SECRET>");
        vPortal.m_RefitSale[14001] = new uint[] { 100, 1 };
        m_Portal = new PortalServer(vPortal);
        m_Portal.Start();
        ServerSettings vSettings = new ServerSettings();
        vSettings.m_GuideRaceFlag = 1;
        ClientSession vClient = new ClientSession(Path.Combine("release-login-tests", Guid.NewGuid().ToString("N")), vSettings,
            "mIsRelease=true", "PlatformsPortal_Mycard.url_AccountLogin=" + m_Portal.URL + "/api/game_login.php");
        vPortal.m_GameServerPort = vClient.m_Server.Port;
        Assert.True(WaitFor("UILoginGoogleHK (UILoginGoogleHK)"), Program.Screens());
        PlatformsPortal_GoogleMyCard.Singleton().mURL = m_Portal.URL;
        // As a user waits for the start's delayed login screen (GameSceneManager) before a click.
        Program.Command("wait 3", false);
        Program.Command("click AccountLogin", false);
        Program.Command("type m_Input_Account player1", false);
        Program.Command("type m_Input_Password " + password, false);
        Program.Command("click OnButtonClicked_Login", false);
        return vClient;
    }

    /// <summary>
    /// A wrong password gets the partner's refusal; the right one hands the token to the JSON
    /// portal, which names the server.
    /// </summary>
    [Fact]
    public void ReleaseAccountSignInRefusesAWrongPasswordAndSignsInWithTheRightOne()
    {
        using (ClientSession vClient = StartAccountSignIn("wrong"))
        {
            Assert.True(WaitFor("UITip (UITip)"), Program.Screens());
            Assert.DoesNotContain("UIServerList", Program.Screens());

            Program.Command("click UITip_Button0", false);
            Program.Command("type m_Input_Password secret1", false);
            Program.Command("click OnButtonClicked_Login", false);
            Assert.True(WaitFor("m_ServerName: Local"), Program.Screens());
            Assert.Equal("player1", MycardUtil.GetAccount());
        }
    }

    /// <summary>
    /// A signed-in account buys a diamond pack in the shop: the portal makes its bill, the
    /// channel's billing never finishes the purchase (no billing service here), so the shop's
    /// buttons come back and no diamonds arrive; the bill stays unpaid.
    /// </summary>
    [Fact]
    public void DiamondPackRechargeGetsABillThatStaysUnpaid()
    {
        using (ClientSession vClient = StartAccountSignIn("secret1"))
        {
            Assert.True(WaitFor("m_ServerName: Local"), Program.Screens());
            Program.Command("click UIServerList_Enter", false);
            Assert.True(WaitFor("UIPPCreateCharacter (UIPPCreateCharacter)"), Program.Screens());
            CreateCharacter("Payer1");
            Assert.True(WaitFor("txt_roleName: Payer1"), Program.Screens());
            Program.Command("wait 1", false);
            Program.Command("click titlePanel/addDiamondButton", false);
            Assert.True(WaitFor("m_labelPrice: 60"), Program.Screens());
            NetTests.NetProbe vProbe = vClient.Watch(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED);

            Program.Command("click Item_0/UIShop_BuyButton", false);
            RunUntil(() => m_Portal.FindBill("1") != null);
            Assert.Equal("2004", m_Portal.FindBill("1").m_ProductID);
            RunUntil(() => vProbe.m_Got[GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED].Count > 0);
            Assert.False(m_Portal.FindBill("1").m_Paid);
            Assert.Equal(0UL, DataUserManager.Singleton().GetUserInfo().DiamondCount);
        }
    }

    /// <summary>
    /// The big league's join without a ticket offers one; its buy gets the portal's bill for the
    /// ticket's shop row (DataSet Great/JoinTicketShopID), which stays unpaid: a join while the
    /// payment is pending is refused and no ticket is given.
    /// </summary>
    [Fact]
    public void BigLeagueTicketGetsABillThatStaysUnpaid()
    {
        using (ClientSession vClient = StartAccountSignIn("secret1"))
        {
            Assert.True(WaitFor("m_ServerName: Local"), Program.Screens());
            Program.Command("click UIServerList_Enter", false);
            Assert.True(WaitFor("UIPPCreateCharacter (UIPPCreateCharacter)"), Program.Screens());
            CreateCharacter("Payer3");
            Assert.True(WaitFor("txt_roleName: Payer3"), Program.Screens());
            Program.Command("wait 1", false);
            Program.Command("click UIMainInterface_DailyRewardRaceButton", false);
            Assert.True(WaitFor("UIBigLeague (UIBigLeague)"), Program.Screens());
            Program.Command("click OnClickBtnJoin", false);
            Assert.True(WaitFor("m_MessageLabel: " + Localization.Get("BIG_LEAGUE_16")), Program.Screens());

            Program.Command("click UITip_Button0", false);
            RunUntil(() => m_Portal.FindBill("1") != null);
            Assert.Equal(DataConfigGame.BigLeagueJoinTicketShopID.ToString(), m_Portal.FindBill("1").m_ProductID);
            Program.Command("click OnClickBtnJoin", false);
            Assert.True(WaitFor("m_MessageLabel: " + Localization.Get("UIActivity_16")), Program.Screens());
            Assert.False(m_Portal.FindBill("1").m_Paid);
            Assert.Null(ItemDataManager.Instance.GetItemInfo((int)DataConfigGame.BigLeagueTicketID));
        }
    }

    /// <summary>
    /// The main interface's refit button opens the activity centre's refit sale page, which asks
    /// the portal what is left for the character; its buy gets the portal's bill, which stays
    /// unpaid, and a second buy while that payment is pending is refused.
    /// </summary>
    [Fact]
    public void RefitSaleShowsThePortalsCountAndItsBuyStaysUnpaid()
    {
        using (ClientSession vClient = StartAccountSignIn("secret1"))
        {
            Assert.True(WaitFor("m_ServerName: Local"), Program.Screens());
            Program.Command("click UIServerList_Enter", false);
            Assert.True(WaitFor("UIPPCreateCharacter (UIPPCreateCharacter)"), Program.Screens());
            CreateCharacter("Payer2");
            Assert.True(WaitFor("txt_roleName: Payer2"), Program.Screens());
            Program.Command("wait 1", false);
            DataConfigAppPlatform.Singleton().GetConfigInfoWithName("GoogleHK").LoginServer = m_Portal.URL;
            Program.Command("click OnClickRefitSale", false);
            RunUntil(() => ShopDataManager.Singleton().refitBuffRemain == 100);
            Assert.True(WaitFor("txt_btnName: " + Localization.Get("UIActivity_68")), Program.Screens());

            Program.Command("click UIActivity/m_contentList/RefitSale/OnClickHanele", false);
            Program.Command("click UIActivity/m_contentList/RefitSale/OnClickHanele", false);
            Assert.True(WaitFor("m_MessageLabel: " + Localization.Get("UIActivity_16")), Program.Screens());
            RunUntil(() => m_Portal.FindBill("1") != null);
            Assert.Equal("14001", m_Portal.FindBill("1").m_ProductID);
            Assert.False(m_Portal.FindBill("1").m_Paid);
        }
    }

    /// <summary>
    /// A guest binds from the settings' account page: the bind button opens the partner sign-in,
    /// a wrong password gets the partner's refusal, the right one has the portal bind the guest to
    /// player1; after a logout, player1's sign-in enters the guest's character.
    /// </summary>
    [Fact]
    public void GuestBindsAnAccountThatThenEntersTheGuestsCharacter()
    {
        PortalSettings vPortal = JsonPortalHoldingPlayer1();
        vPortal.m_LoginKeys.Add("<TOURIST_LOGIN_SECRET>");
        m_Portal = new PortalServer(vPortal);
        m_Portal.Start();
        ServerSettings vSettings = new ServerSettings();
        vSettings.m_GuideRaceFlag = 1;
        vSettings.m_PortalURL = m_Portal.URL;
        using (ClientSession vClient = new ClientSession(Path.Combine("release-login-tests", Guid.NewGuid().ToString("N")), vSettings,
            "mIsRelease=true", "PlatformsPortal_Mycard.url_AccountLogin=" + m_Portal.URL + "/api/game_login.php"))
        {
            vPortal.m_GameServerPort = vClient.m_Server.Port;
            Assert.True(WaitFor("UILoginGoogleHK (UILoginGoogleHK)"), Program.Screens());
            PlatformsPortal_GoogleMyCard.Singleton().mURL = m_Portal.URL;
            // As a user waits for the start's delayed login screen (GameSceneManager) before a click.
            Program.Command("wait 3", false);
            Program.Command("click UILogin_Tourist_Button", false);
            Assert.True(WaitFor("m_ServerName: Local"), Program.Screens());
            Program.Command("click UIServerList_Enter", false);
            Assert.True(WaitFor("UIPPCreateCharacter (UIPPCreateCharacter)"), Program.Screens());
            CreateCharacter("Guest9");
            Assert.True(WaitFor("txt_roleName: Guest9"), Program.Screens());
            string vGuestID = GlobalCacheValueManager.userId;

            Program.Command("click settingButton", false);
            Program.Command("wait 1", false);
            Program.Command("click m_Binding", false);
            Program.Command("type m_Input_Account player1", false);
            Program.Command("type m_Input_Password wrong", false);
            Program.Command("click OnButtonClicked_Login", false);
            Assert.True(WaitFor("UITip (UITip)"), Program.Screens());
            Assert.Equal(2, GlobalValueManager.GetLoginType());
            Program.Command("click UITip_Button0", false);
            Program.Command("type m_Input_Password secret1", false);
            Program.Command("click OnButtonClicked_Login", false);
            RunUntil(() => GlobalValueManager.GetLoginType() == 1);
            Assert.Equal("player1", GlobalCacheValueManager.userName);

            Program.Command("click UITip_Button0", false);
            Program.Command("click Logout", false);
            Assert.True(WaitFor("UILoginGoogleHK (UILoginGoogleHK)"), Program.Screens());
            Program.Command("click AccountLogin", false);
            Program.Command("type m_Input_Password secret1", false);
            Program.Command("click OnButtonClicked_Login", false);
            Assert.True(WaitFor("m_ServerName: Local"), Program.Screens());
            Program.Command("click UIServerList_Enter", false);
            Assert.True(WaitFor("txt_roleName: Guest9"), Program.Screens());
            Assert.Equal(vGuestID, GlobalCacheValueManager.userId);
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
