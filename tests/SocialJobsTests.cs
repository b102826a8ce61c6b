using System;
using System.IO;
using System.Linq;
using GameServerStandIn;
using PortalStandIn;
using UnityEngine;
using Xunit;
using static zenvodor.protocol.ss2c;
using static GameSession;

/// <summary>
/// Social and activity jobs (architecture §8 F51-F53, F55, F56, G57) driven through the started
/// client by click and type, against the game server stand-in on a free loopback port; where
/// another player is involved it is a second connection (ProgressJobsTests.Peer).
/// </summary>
[Collection("Engine")]
public class SocialJobsTests : IDisposable
{
    private ClientSession m_Client;
    private GameServer m_Server;

    /// <summary>
    /// A new character with the shipped settings' starting stamina and money.
    /// </summary>
    private void Start(string account, byte startVipLevel = 0, bool dailyLogin = false, bool carTeamRace = false)
    {
        ServerSettings settings = new ServerSettings();
        settings.m_ConfigFolder = ConfigFolder();
        settings.m_GuideRaceFlag = 1;
        settings.m_StartStamina = 5;
        settings.m_StartGoldCoins = 60000;
        settings.m_StartDiamonds = 500;
        settings.m_StartVipLevel = startVipLevel;
        settings.m_DailyLoginAwards = dailyLogin;
        settings.m_CarTeamRace = carTeamRace;
        m_Client = new ClientSession("social-jobs-tests", settings);
        m_Server = m_Client.m_Server;
        RunUntil(() => ClientSession.Shows("UILogin"));
        m_Client.EnterMain(account);
    }

    public void Dispose()
    {
        if (m_Client != null)
        {
            m_Client.Dispose();
        }
        // The client's own fleet data outlives the start (a static singleton); character ids start over.
        FleetMyData.Instance().resetData();
        // So are the rankings' request times (TopRankDataManager), on a clock that starts over.
        TopRankDataManager.Instance?.SetIsInit(false);
        EngineHost.Reset();
    }

    private static void Click(string name)
    {
        Program.Command("click " + name, false);
        Program.Command("wait 0.3", false);
    }

    private Session SessionOf(string account)
    {
        return m_Server.SessionsOf(account).Find(s => s.m_Character != null);
    }

    /// <summary>
    /// The friends row showing that name.
    /// </summary>
    private static string FriendRow(string name)
    {
        for (int i = 0; GameObject.Find("FriendItem" + i) != null; i++)
        {
            if (GameObject.Find("FriendItem" + i).GetComponent<UIFriendPotRankItem>().RoleNameLabel.text == name)
            {
                return "FriendItem" + i;
            }
        }
        return null;
    }

    [Fact]
    public void PlayerIsSearchedFollowedAndGivenStaminaOnce()
    {
        Start("s1");
        using (ProgressJobsTests.Peer peer = new ProgressJobsTests.Peer(m_Client, "s1b", "Star1"))
        {
            uint star = m_Server.m_Accounts.Find("s1b").m_Characters[0].m_Info.char_id;
            Click("UIMainInterface_FriendsButton");
            Program.Command("type m_SearchInput " + star, false);
            Click("UIRankInFriendsInterface/OnClickSearch");
            Assert.True(ClientSession.WaitFor("m_playerName: Star1"));

            Click("UIPlayerDetailInfo/OnClickCare");
            RunUntil(() => FriendRow("Star1") != null);
            Assert.Contains("m_CountLabel: 1/", Program.Screens());

            Click(FriendRow("Star1") + "/OnClickSendButton");
            RunUntil(() => peer.Last<RepMailList>() != null && peer.Last<RepMailList>().elems.Any(m => m != null && m.message_type == 2));
            // A second gift the same day, past the reset time's first seconds, is refused by the
            // client (FRIEND_7), and no mail follows.
            int mails = peer.m_Got.Count(p => p is RepMailList);
            Program.Command("wait 6", false);
            Click(FriendRow("Star1") + "/OnClickSendButton");
            Assert.True(ClientSession.WaitFor("FRIEND 7"));
            Assert.Equal(mails, peer.m_Got.Count(p => p is RepMailList));
        }
    }

    [Fact]
    public void LoggedOutPlayerHasACardNamingItsFleetIsFollowedAndStaysAFriend()
    {
        Start("s51");
        uint away;
        using (ProgressJobsTests.Peer peer = new ProgressJobsTests.Peer(m_Client, "s51b", "Away51"))
        {
            PeerCreatesFleet(peer, "Nomads");
            away = SessionOf("s51b").m_Character.m_Info.char_id;
        }
        RunUntil(() => SessionOf("s51b") == null);

        // The career ranking's row of the logged-out player opens its card, which names its fleet.
        Program.Command("wait 5", false);
        Click("UIMainInterface_TopRankButton");
        Click("tag_1/m_uiTog");
        string row = null;
        RunUntil(() => (row = Enumerable.Range(0, 20).Select(i => "Instance/m_myGrid/" + i).FirstOrDefault(r => GameObject.Find(r)?.GetComponent<UITopRankInstanceItem>().txt_name.text == "Away51")) != null);
        // The player list behind the row (and a fleet challenge slot's holder) names the fleet too.
        Assert.Equal("Nomads", FriendsDataManager.Instance.GetPlayerGlobalData(away).group_name);
        Click(row + "/OnClickItem");
        Assert.True(ClientSession.WaitFor("m_playerName: Away51"));
        Assert.Contains("m_FleetName: PLAYER 2 Nomads", Program.Screens());
        Click("UIPlayerDetailInfo/m_TitlePanelControl/returnButton");
        Click("UITopRank/OnClickReturn");

        // Found by its id and followed, it is still a friend at the next login.
        Click("UIMainInterface_FriendsButton");
        Program.Command("type m_SearchInput " + away, false);
        Click("UIRankInFriendsInterface/OnClickSearch");
        Assert.True(ClientSession.WaitFor("m_playerName: Away51"));
        Click("UIPlayerDetailInfo/OnClickCare");
        RunUntil(() => FriendRow("Away51") != null);
        Click("UIPlayerDetailInfo/m_TitlePanelControl/returnButton");
        Click("UIRankInFriendsInterface/m_TitlePanelControl/returnButton");
        Assert.False(ClientSession.Shows("UIRankInFriendsInterface"));
        m_Client.LogInAgain("s51");
        Click("UIMainInterface_FriendsButton");
        RunUntil(() => FriendRow("Away51") != null);
        Assert.Contains("m_CountLabel: 1/", Program.Screens());
    }

    [Fact]
    public void FriendRequestMailIsAcceptedAndTheStaminaMailClaimed()
    {
        Start("s2");
        using (ProgressJobsTests.Peer peer = new ProgressJobsTests.Peer(m_Client, "s2b", "Fan2"))
        {
            // The other player follows and gives stamina (reached on the server, as its follow and
            // gift do): two friend mails arrive.
            Session fan = SessionOf("s2b");
            uint self = m_Server.m_Accounts.Find("s2").m_Characters[0].m_Info.char_id;
            SocialHandlers.SendRelationMail(fan, self, zenvodor.app.mail.EMailContentType.NOTICE_TYPE_ADD_RELATION, 0, 0);
            SocialHandlers.SendRelationMail(fan, self, zenvodor.app.mail.EMailContentType.NOTICE_TYPE_RELATION_PHYSICAL, (byte)zenvodor.app.unit.UnitModType.UMT_physical, 1);
            RunUntil(() => EmailDataManager.Singleton().m_ListAllMail.Count == 2);
            byte stamina = SessionOf("s2").m_Character.m_Info.physical;

            uint tip = GameEvent.UIEvent.EVENT_UI_SHOW_UITIP;
            NetTests.NetProbe tips = m_Client.Watch(tip);
            Click("OpenMailButtonOnClick");
            Click("UIMessageCenter_EmailButton");
            Assert.False(GameObject.Find("UIMessageCenter_Item0") != null);
            Click("UIMessageCenter_FriendButton");
            Click("UIMessageCenter_Item0");
            Assert.True(ClientSession.WaitFor("UiMessageDetail"));
            // Accepting deletes the request and follows the sender back.
            Click("UiMessageDetail/OnRecvClick");
            RunUntil(() => tips.m_Got[tip].Exists(t => ((UITipShowInfo)t).m_Message == "You and the sender are now friends."));
            RunUntil(() => FriendsDataManager.Instance.IsFriends(fan.m_Character.m_Info.char_id) && EmailDataManager.Singleton().m_ListAllMail.Count == 1);

            Click("UIMessageCenter_Item0");
            Assert.True(ClientSession.WaitFor("UiMessageDetail"));
            Click("UiMessageDetail/OnRecvClick");
            RunUntil(() => SessionOf("s2").m_Character.m_Info.physical == stamina + 1);
            RunUntil(() => tips.m_Got[tip].Exists(t => ((UITipShowInfo)t).m_Message == "You received the stamina your friend sent."));
            RunUntil(() => EmailDataManager.Singleton().m_ListAllMail.Count == 0);
        }
    }

    [Fact]
    public void PostedNoticesAreListedAndReadFromTheNoticeTab()
    {
        // The stand-in posts Notice.xml's rows; the notice tab lists them and a row opens its text.
        Start("s8");
        RunUntil(() => NoticeDataManager.Singleton().m_DicAllNotice.Count == 2);
        Click("OpenMailButtonOnClick");
        Click("UIMessageCenter_NoticeButton");
        Click("UIMessageCenter_Item1");
        Assert.True(ClientSession.WaitFor("m_ContentText:   Content 2"));
        // Notice 2 carries 1000 gold coins (Notice.xml Award_*): taken once, a second receive
        // sends nothing.
        zenvodor.app.unit.CharacterInfoForClient info = SessionOf("s8").m_Character.m_Info;
        ulong coins = info.copper;
        NetTests.NetProbe probe = m_Client.Watch(GameEvent.WebEvent.kMSGIDX_REQ_NOTICE_AWARD);
        Click("UiMessageNoticeDetail/OnRecvClick");
        Assert.False(ClientSession.Shows("UiMessageNoticeDetail"));
        RunUntil(() => info.copper == coins + 1000);
        Click("UIMessageCenter_Item1");
        Click("UiMessageNoticeDetail/OnRecvClick");
        Program.Command("wait 0.5", false);
        Assert.Single(probe.m_Got[GameEvent.WebEvent.kMSGIDX_REQ_NOTICE_AWARD]);
        Assert.Equal(coins + 1000, info.copper);
    }

    [Fact]
    public void OwnersRankingAwardMailIsClaimedFromTheAwardTab()
    {
        // An owners' race puts the player on car 1001's ranking; the operator's "award" settles it
        // (Rank.xml: first place, 50 diamonds) and the award mail is claimed by click, once.
        Start("s9");
        Click("UIMainInterface_StartGameButton");
        Click("0/1");
        Click("1101");
        Click("m_StartButton");
        for (int i = 0; i < 40 && !ClientSession.Shows("UIResultCount"); i++)
        {
            Program.Command("wait 5", false);
        }
        Program.Command("wait 3", false);
        Click("UIResultCount/OnClickMaskBg");
        Assert.Equal(1, RaceModeHandlers.SettleCarMasterAwards());
        RunUntil(() => EmailAwardsDataManager.Singleton().GetMailCount() == 1);

        zenvodor.app.unit.CharacterInfoForClient info = SessionOf("s9").m_Character.m_Info;
        uint diamonds = info.gold;
        Click("OpenMailButtonOnClick");
        Click("UIMessageCenter_AwardsButton");
        Click("UIMessageCenter_Item0");
        Assert.True(ClientSession.WaitFor("Label: +50"));
        Click("UiMessageAwardsDetail/OnRecvClick");
        RunUntil(() => info.gold == diamonds + 50 && EmailAwardsDataManager.Singleton().GetMailCount() == 0);
        Assert.False(GameObject.Find("UIMessageCenter_Item0") != null);
    }

    [Fact]
    public void EmptyLineIsNotSentAndTheNextLineWaitsForTheCoolDown()
    {
        Start("s3");
        using (ProgressJobsTests.Peer peer = new ProgressJobsTests.Peer(m_Client, "s3b", "Reader3"))
        {
            Click("UIMainInterface_ChatButton");
            // An empty line is not sent (ChatDataManager.SendMsg) and starts no cool-down.
            Program.Command("type UIChat/m_Input", false);
            Click("UIChat/OnClickSend");
            Program.Command("type UIChat/m_Input hello track", false);
            Click("UIChat/OnClickSend");
            RunUntil(() => peer.Last<ChatInfo>() != null);
            Assert.Equal("hello track", peer.Last<ChatInfo>().chat_txt.TrimEnd('\0'));
            Assert.True(ClientSession.WaitFor("hello track"));

            // Within the world channel's cool-down the line stays in the input and is not sent.
            Program.Command("type UIChat/m_Input again", false);
            Click("UIChat/OnClickSend");
            Assert.True(ClientSession.WaitFor("CHAT 1"));
            Assert.Single(peer.m_Got.Where(p => p is ChatInfo));
            Assert.Equal("again", GameObject.Find("UIChat/m_Input").GetComponent<UIInput>().value);
        }
    }

    [Fact]
    public void VoiceLineIsRecordedUploadedAndPlayedBack()
    {
        // On a device (Android) the chat's record and stop buttons record through the voice
        // plug-in and upload the file to the record server (the portal); the other player gets
        // the voice line, and the play button fetches it back and plays it for its length. Stop
        // with nothing recorded sends nothing.
        RuntimePlatform platform = EngineHost.Platform;
        EngineHost.Platform = RuntimePlatform.Android;
        PortalSettings settings = new PortalSettings();
        settings.m_Port = 0;
        PortalServer portal = new PortalServer(settings);
        portal.Start();
        try
        {
            Start("s10");
            // The record server's address (AppPlat VoiceURL, read at the boot) is this portal's.
            DataConfigAppPlatform.Singleton().GetConfigInfoWithName("GoogleHK").VoiceURL = portal.URL + "/voice";
            altavex.VoiceDataManager.Singleton().UploadVoiceTargetURL = portal.URL + "/voice/upload";
            using (ProgressJobsTests.Peer peer = new ProgressJobsTests.Peer(m_Client, "s10b", "Ear10"))
            {
                Click("UIMainInterface_ChatButton");
                Click("UIChat/OnClickStopRecord");
                Click("UIChat/OnClickRecord");
                Program.Command("wait 2", false);
                Click("UIChat/OnClickStopRecord");
                RunUntil(() => peer.Last<ChatInfo>() != null);
                Assert.Single(peer.m_Got.Where(p => p is ChatInfo));
                Assert.Contains("/path/0|2", peer.Last<ChatInfo>().chat_txt);

                altavex.VoiceController device = VoiceChatManager.instance().GetComponent<altavex.VoiceController>();
                Click("UIChat/OnClickPlayVoice");
                RunUntil(() => device.mIsPlayingVoice);
                Program.Command("wait 2.5", false);
                Assert.False(device.mIsPlayingVoice);
            }
        }
        finally
        {
            portal.Stop();
            EngineHost.Platform = platform;
        }
    }

    /// <summary>
    /// Career level 103 passed with a star (reached on the server: its pass record), then the
    /// team created from the fleet screen; its game tab asks for the team data and members.
    /// </summary>
    private void CreateFleet(string account, string name)
    {
        OpenFleet(account);
        Click("UIMainInterface_ShowFleetButton");
        Assert.True(ClientSession.WaitFor("UIFleet2"));
        CreateFromFleetScreen(name);
    }

    private void OpenFleet(string account)
    {
        OpenFleet(SessionOf(account));
    }

    /// <summary>
    /// The server's pass record of the fleet's unlock level with its star, as after playing it.
    /// </summary>
    public static void OpenFleet(Session session)
    {
        Net.ByteArray pass = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_PASS_INFO);
        pass.Put((byte)1);
        pass.Put((ushort)1);
        pass.Put(1u);
        pass.Put(DataConfigGame.fleet_open_copy_id);
        pass.Put((byte)DataConfigGame.fleet_open_copy_star);
        pass.Put(0u);
        pass.Put(0u);
        pass.Put((ushort)0);
        session.Send(pass);
        RunUntil(() => FleetDataManager.Instance.CanOpenFleet(false));
    }

    /// <summary>
    /// The other player creates a fleet of that name (its request reached on the server).
    /// </summary>
    private static void PeerCreatesFleet(ProgressJobsTests.Peer peer, string name)
    {
        zenvodor.protocol.c2ss.ReqCarTeamOperation create = new zenvodor.protocol.c2ss.ReqCarTeamOperation();
        create.event_type = zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_CREATE;
        create.team_name = name;
        peer.Send(create);
        RunUntil(() => peer.Last<RepCarTeamOperationResult>() != null);
    }

    public static void CreateFromFleetScreen(string name)
    {
        AskForFleet(name);
        RunUntil(() => FleetDataManager.Instance.HasCarTeam);
        Click("tag_1/m_uiTog");
        Click("tag_0/m_uiTog");
        RunUntil(() => FleetMyData.Instance().GetMyMemberData != null);
    }

    /// <summary>
    /// The fleet screen's create dialog, the name typed, asks for the fleet.
    /// </summary>
    public static void AskForFleet(string name)
    {
        Click("UIFleet2/m_contentList/List/OnClickCreateCarTeam");
        Program.Command("type UIFleetCreateWorld/m_txtName " + name, false);
        Click("UIFleetCreateWorld/OnClickCreate");
    }

    [Fact]
    public void FleetApplicantIsAcceptedAndTheLeaderDonatesUpgradesAndBuys()
    {
        Start("s7", 1);
        CreateFleet("s7", "Rockets");
        zenvodor.app.unit.CharacterInfoForClient info = SessionOf("s7").m_Character.m_Info;
        using (ProgressJobsTests.Peer peer = new ProgressJobsTests.Peer(m_Client, "s7b", "Rider7"))
        {
            // The leader asks for applications; the other player applies (its join request).
            Click("tag_1/m_uiTog");
            Program.Command("type m_managePopup FLEET MANAGE JOIN 2", false);
            RunUntil(() => FleetMyData.Instance().join_type == zenvodor.app.team.GroupJoinType.GROUP_JOIN_TYPE_APPLY);
            zenvodor.protocol.c2ss.ReqCarTeamOperation join = new zenvodor.protocol.c2ss.ReqCarTeamOperation();
            join.event_type = zenvodor.app.team.CarTeamEventType.CAR_TEAM_EVENT_TYPE_JOIN;
            join.car_team_idx = FleetMyData.Instance().fleet_id;
            peer.Send(join);
            // The application is on the list once the server answers it (its own connection).
            RunUntil(() => peer.Last<RepCarTeamOperationResult>() != null);
            Click("tag_2/m_uiTog");
            RunUntil(() => FleetDataManager.Instance.applyMemberList.Count == 1);
            Click("0/OnClickYes");
            RunUntil(() => FleetMyData.Instance().member_count == 2);
        }

        // 300 diamonds donated become team funds and the leader's contribution.
        Click("tag_1/m_uiTog");
        Click("UIFleet2/m_contentList/Manage/OnClickDonate");
        Click("UIFleetDonate/OnClickDiamond");
        Program.Command("type UIFleetDonate/m_numLabel 300", false);
        Click("UIFleetDonate/OnClickDonate");
        RunUntil(() => FleetMyData.Instance().funds == 300);
        Assert.Equal(100u, info.gold);
        Click("UIFleetDonate/OnClickExit");

        // The upgrade pays level 1's Up_Value (1) of the funds.
        Click("UIFleet2/m_contentList/Manage/OnClickUpgrade");
        Click("UIFleetUpgrade/OnClickUpgrade");
        RunUntil(() => FleetMyData.Instance().lv == 2 && FleetMyData.Instance().funds == 299);
        Click("UIFleetUpgrade/OnClickExit");

        // The shop's first row (50 contribution) is bought; the third needs shop level 2.
        Click("UIFleet2/m_contentList/Manage/OnClickShop");
        Click("item0/OnClickBuy");
        RunUntil(() => FleetMyData.Instance().GetMyMemberData.contribution == 250);
        Click("item2/OnClickBuy");
        Assert.True(ClientSession.WaitFor("FLEET SHOP 9"));
        Click("UITip_Button0");
        Click("UIFleetShop/OnClickReturn");
        Click("tag_1/m_uiTog");

        // The upkeep (Keep_Value 1) keeps the team maintained for the shop building (LevelupValue
        // 1), which opens the third row, and the skills (TeamTech.xml's LevelUp_Value).
        Click("UIFleet2/m_contentList/Manage/OnClickMaintain");
        Click("UIFleetMaintain/OnClickMaintain");
        RunUntil(() => FleetDataManager.Instance.GetIsInMaintainingTime() && FleetMyData.Instance().funds == 298);
        Click("UIFleetMaintain/OnClickExit");
        Click("UIFleet2/m_contentList/Manage/OnClickBuild");
        Click("item0/OnClickUpgrade");
        RunUntil(() => FleetMyData.Instance().shop_lv == 2 && FleetMyData.Instance().funds == 297);
        Click("UIFleetBuild/OnClickReturn");
        Click("tag_1/m_uiTog");
        Click("UIFleet2/m_contentList/Manage/OnClickShop");
        Click("item2/OnClickBuy");
        RunUntil(() => FleetMyData.Instance().GetMyMemberData.contribution == 150);
        Click("UIFleetShop/OnClickReturn");
        Click("tag_1/m_uiTog");

        // The engine's first level costs 100; its second (200) is more than the funds left.
        Click("UIFleet2/m_contentList/Manage/OnClickSkill");
        Click("skill0/OnClickUpgrade");
        Click("UIFleetSkillUpgrade/OnClickUpgrade");
        RunUntil(() => FleetMyData.Instance().skill_info.skil_lv_0 == 1 && FleetMyData.Instance().funds == 197);
        Click("UIFleetSkillUpgrade/OnClickUpgrade");
        Assert.True(ClientSession.WaitFor("CAR TEAM 51"));
    }

    [Fact]
    public void FleetTabsShowOnlyTheirOwnPage()
    {
        Start("s53");
        // Created from the world list, then the manage tab and the info tab: the info page alone shows.
        CreateFleet("s53", "Tabs");
        Assert.DoesNotContain("m_txtFund", Program.Screens());
        Click("tag_1/m_uiTog");
        Assert.Contains("m_txtFund", Program.Screens());
        Assert.DoesNotContain("m_txtPlacard", Program.Screens());
        // Opened again, the info page shows without the world list's titles.
        Click("UIFleet2/m_TitlePanelControl/returnButton");
        Click("UIMainInterface_ShowFleetButton");
        Assert.True(ClientSession.WaitFor("m_txtPlacard"));
        Assert.DoesNotContain("FLEET LIST TITLE", Program.Screens());
    }

    [Fact]
    public void FleetRankTabsListTheFleetsByLevelAndByPoints()
    {
        Start("s54", 1);
        using (ProgressJobsTests.Peer peer = new ProgressJobsTests.Peer(m_Client, "s54b", "Lead54"))
        {
            // The other player's fleet has a fleet race's 500 metres.
            PeerCreatesFleet(peer, "Racers");
            SocialHandlers.CountFleetRace(SessionOf("s54b"), 0, 500);
        }
        // The player's fleet is kept up, then upgraded to level 2.
        CreateFleet("s54", "Tabs");
        KeepFleetUp();
        Click("UIFleetMaintain/OnClickExit");
        Click("UIFleet2/m_contentList/Manage/OnClickUpgrade");
        Click("UIFleetUpgrade/OnClickUpgrade");
        RunUntil(() => FleetMyData.Instance().lv == 2);
        Click("UIFleetUpgrade/OnClickExit");

        // The level tab lists the level 2 fleet first, the point tab the one with 500 points.
        Click("tag_3/m_uiTog");
        Assert.True(ClientSession.WaitFor("m_txtRank: 1\n  m_txtFleetName: Tabs\n  m_txtLeader: s54x\n  m_txtLv: 2"));
        Assert.Contains("m_txtRank: 2\n  m_txtFleetName: Racers\n  m_txtLeader: Lead54\n  m_txtLv: 1", Program.Screens());
        Click("tag_4/m_uiTog");
        Assert.True(ClientSession.WaitFor("m_txtRank: 1\n  m_txtFleetName: Racers\n  m_txtLeader: Lead54\n  m_txtLv: 500"));
        Assert.Contains("m_txtRank: 2\n  m_txtFleetName: Tabs\n  m_txtLeader: s54x\n  m_txtLv: 0", Program.Screens());
    }

    [Fact]
    public void FleetPageShowsItsPointRankAndPointsWhenOpenedAgain()
    {
        // The player's fleet, no race run yet, is the only one: first by points.
        Start("s56");
        CreateFleet("s56", "Tabs");
        Assert.True(ClientSession.WaitFor("m_txtRank: 1\n  m_txtPoint: 0"));
        Click("UIFleet2/m_TitlePanelControl/returnButton");
        using (ProgressJobsTests.Peer peer = new ProgressJobsTests.Peer(m_Client, "s56b", "Lead56"))
        {
            // The other player's fleet has a fleet race's 500 metres.
            PeerCreatesFleet(peer, "Racers");
            SocialHandlers.CountFleetRace(SessionOf("s56b"), 0, 500);
        }
        // Opened again, the page shows the fleet's place in the point ranking now, second.
        Click("UIMainInterface_ShowFleetButton");
        Assert.True(ClientSession.WaitFor("m_txtRank: 2\n  m_txtPoint: 0"));
    }

    [Fact]
    public void FleetOfTheListIsJoinedForItsCost()
    {
        Start("s12");
        OpenFleet("s12");
        using (ProgressJobsTests.Peer peer = new ProgressJobsTests.Peer(m_Client, "s12b", "Lead12"))
        {
            PeerCreatesFleet(peer, "Blazers");

            // The join asks to pay DataSet CarTeam/JoinCost (1000 gold coins), then takes it.
            Click("UIMainInterface_ShowFleetButton");
            Assert.True(ClientSession.WaitFor("m_txt_teamName: Blazers"));
            Click("List/m_Grid/0/OnClickItem");
            Click("UIFleet2/m_contentList/List/OnClickJoinCarTeam");
            Assert.True(ClientSession.WaitFor("CAR TEAM 4CURRENCY GOLD1000CAR TEAM 5"));
            Click("UITip_Button0");
            RunUntil(() => FleetDataManager.Instance.HasCarTeam);
            Assert.Equal(59000ul, SessionOf("s12").m_Character.m_Info.copper);
        }
    }

    [Fact]
    public void FleetUnderATakenNameIsRefusedWithItsTipAndCostsNothing()
    {
        Start("s13");
        OpenFleet("s13");
        using (ProgressJobsTests.Peer peer = new ProgressJobsTests.Peer(m_Client, "s13b", "Lead13"))
        {
            PeerCreatesFleet(peer, "Alphas");

            // The taken name is refused with FLEET_ERROR_10 and the 100 diamonds are kept.
            Click("UIMainInterface_ShowFleetButton");
            Assert.True(ClientSession.WaitFor("UIFleet2"));
            AskForFleet("Alphas");
            Assert.True(ClientSession.WaitFor("m_MessageLabel: " + Localization.Get("FLEET_ERROR_10")));
            Assert.False(FleetDataManager.Instance.HasCarTeam);
            Assert.Equal(500u, SessionOf("s13").m_Character.m_Info.gold);
            Click("UITip_Button0");

            // A free name creates the fleet.
            CreateFromFleetScreen("Betas");
            Assert.Equal("Betas", FleetMyData.Instance().name);
        }
    }

    [Fact]
    public void FleetRaceIsRefusedWithoutAFleetThenRunsToItsResult()
    {
        Start("s9", 1, false, true);
        OpenFleet("s9");
        Click("UIMainInterface_StartGameButton");

        // Without a fleet the tile refuses and offers the fleet screen, where one is created.
        Click("1/6");
        Assert.True(ClientSession.WaitFor("CAR TEAM 30"));
        Click("UITip_Button0");
        Assert.True(ClientSession.WaitFor("UIFleet2"));
        CreateFromFleetScreen("Meteors");

        // The race needs the fleet kept up: the leader donates and pays the upkeep.
        KeepFleetUp();
        Click("UIFleetMaintain/OnClickExit");
        Click("UIFleet2/m_TitlePanelControl/returnButton");

        // The tile opens the stage map; the first stage races to the fleet result and pays what its
        // reward screen lists: TeamRace.xml's Reward on the first win.
        uint metres = RaceFleetStage("s9", 500);
        // The team score is the metres driven; they are the member's best on the stage and the fleet's score.
        Assert.True(ClientSession.WaitFor("[69cdff]" + metres + "[-]"));
        Assert.True(ClientSession.WaitFor("m_score_label: " + metres));
        Assert.Equal(metres, FleetMyData.Instance().integer);
        Click("OnClickGetRewardBtn");
        Assert.True(ClientSession.WaitFor("NameLabel: CURRENCY GOLD500"));

        // Left to the main interface, the stage raced again pays and lists its NormalReward.
        Click("RewardButtonOnClick");
        Click("UIResultRankAnimation_B/m_ContinueBtn");
        Click("UIMainInterface_StartGameButton");
        RaceFleetStage("s9", 100);
        Click("OnClickGetRewardBtn");
        Assert.True(ClientSession.WaitFor("NameLabel: CURRENCY GOLD100"));
    }

    /// <summary>
    /// From the race selection, races fleet stage 601 to its result, which has paid the gold coins
    /// given; returns the metres driven.
    /// </summary>
    private uint RaceFleetStage(string account, ulong paid)
    {
        ulong copper = SessionOf(account).m_Character.m_Info.copper;
        Click("1/6");
        Click("601/ClickButton");
        Click("UIOwnerRacingPreparation_StartButton");
        for (int i = 0; i < 30 && !ClientSession.Shows("UIResultCount"); i++)
        {
            Program.Command("wait 5", false);
        }
        uint metres = (uint)((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer.mCurrentMoveDistance;
        Program.Command("wait 3", false);
        Click("UIResultCount/OnClickMaskBg");
        RunUntil(() => ClientSession.Shows("UIResultCarTeamNew"));
        Assert.Equal(copper + paid, SessionOf(account).m_Character.m_Info.copper);
        return metres;
    }

    /// <summary>
    /// The leader of the fleet shown donates 30 diamonds and pays a day of upkeep on the upkeep
    /// screen.
    /// </summary>
    public static void KeepFleetUp()
    {
        Click("tag_1/m_uiTog");
        Click("UIFleet2/m_contentList/Manage/OnClickDonate");
        Click("UIFleetDonate/OnClickDiamond");
        Program.Command("type UIFleetDonate/m_numLabel 30", false);
        Click("UIFleetDonate/OnClickDonate");
        RunUntil(() => FleetMyData.Instance().funds == 30);
        Click("UIFleetDonate/OnClickExit");
        Click("UIFleet2/m_contentList/Manage/OnClickMaintain");
        Click("UIFleetMaintain/OnClickMaintain");
        RunUntil(() => FleetDataManager.Instance.GetIsInMaintainingTime());
    }

    [Fact]
    public void FleetUpkeepShowsTheDayItRunsTo()
    {
        Start("s16", 1, false, true);
        CreateFleet("s16", "Meteors");
        KeepFleetUp();
        // The upkeep paid today runs to the same time tomorrow (the screen's date, UTC).
        DateTime until = DateTime.UtcNow.AddDays(1);
        string format = Localization.Get("TXT_14");
        Assert.True(ClientSession.WaitFor("m_txtTime: " + string.Format(format.Substring(0, format.IndexOf("{3}")), until.Year, until.Month, until.Day)));
    }

    [Fact]
    public void FleetOpensAfterItsCareerLevelAndIsCreatedFromItsScreen()
    {
        Start("s4");
        Click("UIMainInterface_ShowFleetButton");
        Assert.True(ClientSession.WaitFor("TIP 3"));
        Assert.False(ClientSession.Shows("UIFleet2"));

        CreateFleet("s4", "Comets");
        Assert.Equal("Comets", FleetMyData.Instance().name);
        // Its creation costs DataSet CarTeam/CreatCost, 100 diamonds.
        RunUntil(() => DataUserManager.Singleton().GetUserInfo().DiamondCount == 400);
        Assert.True(ClientSession.WaitFor("m_txtName: Comets"));

        // The leader sets the placard from the team page (its own tab asks for the members).
        Click("UIFleet2/m_contentList/My/OnClickPlacard");
        Program.Command("type UIFleetPlacard/m_inputPlacard Welcome racers", false);
        Click("UIFleetPlacard/OnClickSet");
        RunUntil(() => FleetMyData.Instance().fleet_placard == "Welcome racers");

        // Closed by its title bar's return and opened again, it shows its tabs and team page.
        Click("UIFleet2/m_TitlePanelControl/returnButton");
        Click("UIMainInterface_ShowFleetButton");
        Assert.True(ClientSession.WaitFor("m_txt: FLEET TAG 1"));
        Assert.True(ClientSession.WaitFor("m_txtName: Comets"));
    }

    [Fact]
    public void SignInIsClaimedOnceAndTheVipGiftAskedFromTheActivityCentre()
    {
        Start("s5", 1, true);
        zenvodor.app.unit.CharacterInfoForClient info = SessionOf("s5").m_Character.m_Info;
        Click("UIMainInterface_OpenActivityButton");
        Assert.True(ClientSession.WaitFor("UIActivity"));

        // The sign-in page is the first tab; the day's reward is taken once.
        Click("UIActivity/m_contentList/Sign/OnClickSign");
        RunUntil(() => info.last_enter_day_count == 1);
        Click("UIActivity/m_contentList/Sign/OnClickSign");
        Program.Command("wait 0.5", false);
        Assert.Equal(1, info.last_enter_day_count);

        // The VIP page: the VIP 1 day gift (shop row 3011) costs 10 diamonds and gives 1000 gold
        // coins, once a day: a second buy is refused by the client (UIActivity_55) and not sent.
        NetTests.NetProbe probe = m_Client.Watch(GameEvent.WebEvent.kMSGIDX_REQ_MALL_BUY_TYPE);
        uint diamonds = info.gold;
        ulong coins = info.copper;
        Click("tag_1/m_uiTog");
        // The VIP tab's page shows alone: the sign-in tab went off with its page.
        Assert.Null(GameObject.Find("UIActivity/m_contentList/Sign"));
        Click("award1/OnClickBuyDayGift");
        RunUntil(() => info.copper == coins + 1000 && DataUserManager.Singleton().GetUserInfo().vipActivityDailyFlag == 2);
        Assert.Equal(diamonds - 10, info.gold);
        Click("award1/OnClickBuyDayGift");
        Assert.True(ClientSession.WaitFor("UIActivity 55"));
        Assert.Single(probe.m_Got[GameEvent.WebEvent.kMSGIDX_REQ_MALL_BUY_TYPE]);
    }

    [Theory]
    [InlineData(5, 2)]
    [InlineData(0, 1)]
    public void SignInPaysTheRewardTwiceFromItsVipLevel(byte vipLevel, int times)
    {
        // Day 1's row (500 gold coins, VipRewardLv 1) is shown and paid twice at VIP 5, once at VIP 0.
        Start("s5v" + vipLevel, vipLevel, true);
        zenvodor.app.unit.CharacterInfoForClient info = SessionOf("s5v" + vipLevel).m_Character.m_Info;
        ulong coins = info.copper;
        Click("UIMainInterface_OpenActivityButton");
        Click("UIActivity/m_contentList/Sign/OnClickSign");
        Assert.True(ClientSession.WaitFor("UIGetReward (UIGetReward)"));
        string shown = Program.Screens().Substring(Program.Screens().IndexOf("UIGetReward ("));
        Assert.Equal(times, shown.Split("NameLabel: CURRENCY GOLD500").Length - 1);
        Assert.Equal(coins + 500ul * (ulong)times, info.copper);
    }

    [Fact]
    public void VipTwoGiftsAreSoldOnceAndTheNextLevelsGiftIsRefused()
    {
        // VIP 2's day gift (shop row 3021) costs 20 diamonds and gives 2000 gold coins once a day,
        // its exclusive gift (3022) 40 diamonds for 4000 once; a second buy (UIActivity_55/54) and
        // VIP 3's gift (the profile's VIP page) are refused by the client and not sent.
        Start("s13", 2);
        zenvodor.app.unit.CharacterInfoForClient info = SessionOf("s13").m_Character.m_Info;
        NetTests.NetProbe probe = m_Client.Watch(GameEvent.WebEvent.kMSGIDX_REQ_MALL_BUY_TYPE);
        uint diamonds = info.gold;
        ulong coins = info.copper;
        Click("UIMainInterface_OpenActivityButton");
        Click("tag_1/m_uiTog");
        Click("award2/OnClickBuyDayGift");
        RunUntil(() => info.copper == coins + 2000 && DataUserManager.Singleton().GetUserInfo().vipActivityDailyFlag == 4);
        Assert.Equal(diamonds - 20, info.gold);
        Click("award2/OnClickBuyDayGift");
        Assert.True(ClientSession.WaitFor(Localization.Get("UIActivity_55")));
        Click("OKButtonOnClick");
        Click("award2/OnClickBuySuperGift");
        RunUntil(() => info.copper == coins + 6000 && DataUserManager.Singleton().GetUserInfo().vipActivityForeverFlag == 4);
        Assert.Equal(diamonds - 60, info.gold);
        Assert.True(ClientSession.WaitFor("GOLD4000"));
        Click("award2/OnClickBuySuperGift");
        Assert.True(ClientSession.WaitFor(Localization.Get("UIActivity_54")));
        Click("award3/OnClickBuyDayGift");
        Assert.True(ClientSession.WaitFor("Main_UIProfile"));
        Assert.Equal(2, probe.m_Got[GameEvent.WebEvent.kMSGIDX_REQ_MALL_BUY_TYPE].Count);
    }

    [Fact]
    public void ColourCardTabShowsTheThreeCardsToBuy()
    {
        // With no card each of the three buttons reads buy (UIActivity_9) and each card its price.
        Start("s12");
        Click("UIMainInterface_OpenActivityButton");
        Click("tag_2/m_uiTog");
        Assert.True(ClientSession.WaitFor("m_contentAce: " + string.Format(Localization.Get("UIActivity_7"), NameTool.MoneyName + 198)));
        Assert.Contains("Label: " + Localization.Get("UIActivity_9"), Program.Screens());
    }

    [Fact]
    public void CostGiftWithNoBoughtDiamondsGoesToTheDiamondShop()
    {
        // The cost gift counts diamonds bought (total_buy_diamond), not spent ones: with none
        // bought its button opens the shop's diamond packs and no claim is sent.
        Start("s11");
        NetTests.NetProbe probe = m_Client.Watch(GameEvent.WebEvent.kMSGIDX_REQ_AWACD_COST_GIFT);
        Click("UIMainInterface_OpenActivityButton");
        Program.Command("wait 1", false);
        Click("tag_3/m_uiTog");
        Assert.True(ClientSession.WaitFor("Label: UIActivity 18"));
        Click("UIActivity/m_contentList/Recharge/OnClickRecharge");
        Assert.True(ClientSession.WaitFor("UIShop"));
        Assert.Empty(probe.m_Got[GameEvent.WebEvent.kMSGIDX_REQ_AWACD_COST_GIFT]);
    }

    [Fact]
    public void CarDetailShareButtonShowsTheScreenshotInTheShareScreen()
    {
        Start("s6");
        Click("UIMainInterface_ShowCarDetailButton");
        Click("UIShowCarDetailInterface/OnClickShareButton");
        Assert.True(ClientSession.WaitFor("UIShare"));
        Assert.Single(Directory.GetFiles(WeChatShare.ScreenShotRootPath()));

        Click("UIShare/OnButtonClicked_Close");
        Assert.False(ClientSession.Shows("UIShare"));
        Assert.Empty(Directory.GetFiles(WeChatShare.ScreenShotRootPath()));
    }

    [Fact]
    public void FleetMembersCardFromTheFriendListShowsItsPvpScoreAndSignature()
    {
        Start("s61");
        using (ProgressJobsTests.Peer peer = new ProgressJobsTests.Peer(m_Client, "s61b", "Mate61"))
        {
            PeerCreatesFleet(peer, "Comets");
            zenvodor.app.unit.CharacterInfoForClient mate = SessionOf("s61b").m_Character.m_Info;
            mate.pvp_score = 321;
            // One word: the client drops a signature's spaces (RepPlayerDetailInfo.FromBin).
            mate.sign_name = "seeyou";
            Click("UIMainInterface_FriendsButton");
            Program.Command("type m_SearchInput " + mate.char_id, false);
            Click("UIRankInFriendsInterface/OnClickSearch");
            Click("UIPlayerDetailInfo/OnClickCare");
            Click("UIPlayerDetailInfo/m_TitlePanelControl/returnButton");
            RunUntil(() => FriendRow("Mate61") != null);
            Click(FriendRow("Mate61") + "/OnClickItem");
            Assert.True(ClientSession.WaitFor("m_signLabel: seeyou"));
            Assert.Contains("m_pvpScore: 321", Program.Screens());
        }
    }

    [Fact]
    public void FleetInfoFromAFriendsCardReturnsToTheCardAndTheListToTheMainInterface()
    {
        Start("s63");
        using (ProgressJobsTests.Peer peer = new ProgressJobsTests.Peer(m_Client, "s63b", "Mate63"))
        {
            PeerCreatesFleet(peer, "Comets");
            Click("UIMainInterface_FriendsButton");
            Program.Command("type m_SearchInput " + SessionOf("s63b").m_Character.m_Info.char_id, false);
            Click("UIRankInFriendsInterface/OnClickSearch");
            Click("UIPlayerDetailInfo/OnClickCare");
            Click("UITip_Button0");
            Click("UIPlayerDetailInfo/m_TitlePanelControl/returnButton");
            Click("UIRankInFriendsInterface/m_TitlePanelControl/returnButton");
            // Twice: the friend's card, its fleet name, the fleet info, then each return back to the main interface.
            for (int i = 0; i < 2; i++)
            {
                Click("UIMainInterface_FriendsButton");
                RunUntil(() => FriendRow("Mate63") != null);
                Click(FriendRow("Mate63") + "/OnClickItem");
                Assert.True(ClientSession.WaitFor("m_playerName: Mate63"));
                Click("UIPlayerDetailInfo/OnClickFleet");
                Assert.True(ClientSession.WaitFor("m_txt_name: Comets"));
                Click("UIFleetInfo/OnClickReturn");
                Click("UIPlayerDetailInfo/m_TitlePanelControl/returnButton");
                Click("UIRankInFriendsInterface/m_TitlePanelControl/returnButton");
                Assert.Equal(new[] { "UIMainInterface (UIMainInterface)" }, Program.Screens().Split('\n').Where(l => l.Length > 0 && l[0] != ' '));
            }
            // The player, without a fleet, has sent no join request.
            Assert.Single(SocialHandlers.FleetOf(SessionOf("s63b")).m_Members);
        }
    }

    [Fact]
    public void RobotsRankingRowOpensItsCard()
    {
        Start("s62");
        Click("UIMainInterface_TopRankButton");
        Click("tag_3/m_uiTog");
        RunUntil(() => GameObject.Find("PVP/m_myGrid/0")?.GetComponent<UITopRankPVPItem>().txt_name.text == "AI1");
        Click("PVP/m_myGrid/0/OnClickItem");
        Assert.True(ClientSession.WaitFor("m_playerName: AI1"));
        Assert.Contains("m_pvpScore: 1200", Program.Screens());
    }
}
