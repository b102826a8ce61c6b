using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GameServerStandIn;
using PortalStandIn;
using UnityEngine;
using Xunit;
using static zenvodor.protocol.ss2c;
using static GameSession;

/// <summary>
/// Recharge (D39) through the first commit's managers and NetClient against the game server
/// stand-in, and the portal stand-in for billing, on free loopback ports. (The shop and the gift
/// code are driven by click in GarageJobsTests and AccountJobsTests.)
/// </summary>
[Collection("Engine")]
public class GarageTests : IDisposable
{
    /// <summary>
    /// The base portal; the platform id and, as a channel portal builds it from its SDK's token,
    /// the sign-in URL of a held account are given here.
    /// </summary>
    public class LocalPortal : PlatformsPortalBase
    {
        public string m_Account;
        public string m_Token;

        protected override string GetPlatformID()
        {
            return "100";
        }

        protected override string GetLoginURL()
        {
            string auth = GetLoginAuth();
            string time = IxvoNo_Base.GetTimeStamp();
            string verify = TextEncode.Convert.MD5ByString(auth + time + "<LOGIN_SECRET>");
            return string.Format("{0}/pp/login?req=doAfterlogin&auth={1}&verify={2}&gameName={3}&time={4}&hash={5}&platform={6}&sessionid={7}&uid={8}",
                mURL, auth, verify, GlobalConst.gameName, time, IxvoNo_Base.GetDeviceHash(), GetPlatformID(), m_Token, m_Account);
        }

        public void SignIn()
        {
            RequestLogin();
        }

        /// <summary>
        /// The channel SDK's payment step: only what it is asked to charge is kept; nothing pays.
        /// </summary>
        public string m_AskedBill;
        public uint m_AskedProduct;

        protected override void DoPay(int Price, uint ProductID, string BillNo, string ItemName, string UID, int Count)
        {
            m_AskedBill = BillNo;
            m_AskedProduct = ProductID;
        }
    }

    private GameSession m_Session;
    private PortalServer m_Portal;
    private NetTests.NetProbe m_Probe;
    private string m_Config;

    public GarageTests()
    {
        GlobalCacheValueManager.token = null;
        GlobalCacheValueManager.isUsePortal = false;
        m_Config = Path.Combine(Path.GetTempPath(), "garage-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(m_Config);
        ServerSettings settings = new ServerSettings();
        settings.m_ConfigFolder = ConfigFolder();
        m_Session = new GameSession(settings);
        m_Probe = m_Session.m_Probe;
        m_Probe.Watch(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, GameEvent.WebEvent.EVENT_WEB_RECEIVE_SERVER_LIST);
        new GameObject("DataUserManager").AddComponent<DataUserManager>();
    }

    public void Dispose()
    {
        if (m_Portal != null)
        {
            m_Portal.Stop();
        }
        m_Session.Dispose();
        GlobalCacheValueManager.token = null;
        GlobalCacheValueManager.isUsePortal = false;
        Directory.Delete(m_Config, true);
    }

    private Character EnterGame(string account, string name)
    {
        m_Session.EnterGame(account, name);
        return m_Session.CharacterOf(account);
    }

    [Fact]
    public void RechargeGetsABillButIsNeverPaid()
    {
        // The client's copy of the shipped shop table, where DownLoadManager puts it.
        EngineHost.SetDataRoot(Path.Combine(m_Config, "client"));
        string tables = Path.Combine(Application.persistentDataPath, "Resources", "Config");
        Directory.CreateDirectory(tables);
        File.Copy(Path.Combine(ConfigFolder(), "ShopExchangeRule.xml"), Path.Combine(tables, "ShopExchangeRule.xml"));
        System.Collections.IEnumerator load = DataConfigShop.Singleton().InitWithName("ShopExchangeRule", false, false);
        while (load.MoveNext())
        {
        }
        EnterGame("g2", "Payer2");
        PortalSettings portalSettings = new PortalSettings();
        portalSettings.m_Port = 0;
        portalSettings.m_LoginKeys.Add("<LOGIN_SECRET>");
        portalSettings.m_ServerListKeys.Add("<SERVER_LIST_SECRET>");
        portalSettings.m_PayKeys.Add("<PAY_SECRET>");
        portalSettings.m_Accounts["payer2"] = "token2";
        m_Portal = new PortalServer(portalSettings);
        m_Portal.Start();
        GameObject root = new GameObject("Framework");
        root.AddComponent<HttpRequest>();
        root.AddComponent<DataUserServerInfo>();
        LocalPortal portal = root.AddComponent<LocalPortal>();
        portal.mURL = m_Portal.URL;
        portal.m_Account = "payer2";
        portal.m_Token = "token2";
        PayDataManager pay = root.AddComponent<PayDataManager>();

        // The bill needs a portal sign-in (user name and game check). A guest's (PlatformTests)
        // purchase waits for the guest to bind an account, so a held account signs in.
        portal.SignIn();
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.EVENT_WEB_RECEIVE_SERVER_LIST].Count > 0);
        // A real-money row of the shipped shop table, as ShopItemView pays it.
        pay.Pay(2004);
        RunUntil(() => m_Portal.FindBill("1") != null);
        for (int i = 0; i < 50; i++)
        {
            EngineHost.Tick(0.02f);
            Thread.Sleep(2);
        }
        Assert.Equal("1", portal.m_AskedBill);
        Assert.Equal(2004u, portal.m_AskedProduct);
        Assert.False(m_Portal.FindBill("1").m_Paid);
        Assert.Empty(m_Probe.m_Got[GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS]);
        Assert.Equal(2004u, pay.m_CurPayShopID);
    }
}
