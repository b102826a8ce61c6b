using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameServerStandIn;
using UnityEngine;
using Xunit;
using zenvodor.app.unit;
using zenvodor.protocol;
using DriveType = zenvodor.app.unit.DriveType;
using static zenvodor.protocol.ss2c;
using static GameSession;

/// <summary>
/// Progression, profile, social and activity jobs (profile honours and VIP gifts, driver training
/// and abilities, achievements, runes, chat, rankings, activity centre, friends) through the first
/// commit's managers and NetClient against the game server stand-in on a free loopback port.
/// </summary>
[Collection("Engine")]
public class ProgressJobsTests : IDisposable
{
    /// <summary>
    /// A second player online: a bare connection that logs in, creates its character and keeps
    /// every packet the server sends it.
    /// </summary>
    public class Peer : IDisposable
    {
        private TcpClient m_Tcp;
        private NetworkStream m_Stream;
        public List<PackBaseSTC> m_Got = new List<PackBaseSTC>();

        public Peer(GameSession session, string account, string name) : this(session.m_Server, account, name)
        {
        }

        public Peer(ClientSession client, string account, string name) : this(client.m_Server, account, name)
        {
        }

        private Peer(GameServer server, string account, string name)
        {
            m_Tcp = new TcpClient("127.0.0.1", server.Port);
            m_Stream = m_Tcp.GetStream();
            Send(Login(account));
            Send(Login(TextEncode.Convert.MD5ByString("secret")));
            zenvodor.protocol.c2ls.ReqCreateCharacter create = new zenvodor.protocol.c2ls.ReqCreateCharacter();
            create.char_data.name = name;
            Send(create);
            // As the client enters the game once its character is made (NetGameFlow).
            Send(new zenvodor.protocol.c2ws.EnterScene());
            new Thread(Read) { IsBackground = true }.Start();
            RunUntil(() => server.m_Accounts.Find(account) != null && server.m_Accounts.Find(account).m_Characters.Count > 0);
            RunUntil(() => server.SessionsOf(account).Exists(s => s.m_Character != null));
        }

        private static zenvodor.protocol.c2fep.ReqLogin Login(string data)
        {
            zenvodor.protocol.c2fep.ReqLogin req = new zenvodor.protocol.c2fep.ReqLogin();
            req.client_version = TextEncode.Convert.UTFString2ServerBin(GlobalValueManager.GetClientVersion(true), req.client_version.Length);
            req.data = TextEncode.Convert.UTFString2ServerBin(data, req.data.Length);
            req.data_len = (ushort)(TextEncode.Convert.GetServerBinLen(data) + 1);
            return req;
        }

        private void Send(PackBaseCTS pack)
        {
            NetPacketFrame.Write(m_Stream, pack.ToBin(), NetPacketFrame.S_MaxCTSPackLen);
        }

        private void Read()
        {
            try
            {
                byte[] packet;
                while ((packet = NetPacketFrame.Read(m_Stream, NetPacketFrame.S_MaxSTCPackLen)) != null)
                {
                    PackBaseSTC pack = NetPacketRegistry.Decode(packet);
                    lock (m_Got)
                    {
                        m_Got.Add(pack);
                    }
                }
            }
            catch (Exception)
            {
                // Closed.
            }
        }

        public T Last<T>() where T : PackBaseSTC
        {
            lock (m_Got)
            {
                return (T)m_Got.FindLast(p => p is T);
            }
        }

        public void Dispose()
        {
            m_Tcp.Close();
        }
    }

    private GameSession m_Session;
    private NetTests.NetProbe m_Probe;
    private GameObject m_Data;

    public ProgressJobsTests()
    {
        m_Session = new GameSession();
        m_Probe = m_Session.m_Probe;
        m_Data = new GameObject("DataUserManager");
        m_Data.AddComponent<DataUserManager>();
    }

    public void Dispose()
    {
        m_Session.Dispose();
    }

    [Fact]
    public void HonourWonInTheMoraleRankingIsShownAsTheTitle()
    {
        m_Session.EnterGame("p1", "Honored1");
        Give("p1", c => c.morale = 1000, UnitModType.UMT_morale, BitConverter.GetBytes(1000u));
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_HONOR_GAIN, GameEvent.WebEvent.kMSGIDX_REP_HONOR_SELECTED);
        ProfileDataManager profile = ProfileDataManager.Instance;

        // As UIDriverFile asks on opening: first in the morale ranking.
        profile.ReqHonorGain();
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_HONOR_GAIN].Count > 0);
        RepHonorGainList gained = m_Probe.Last<RepHonorGainList>(GameEvent.WebEvent.kMSGIDX_REP_HONOR_GAIN);
        Assert.Contains(gained.elems, e => e != null && e.honor_type == RankHonorType.RankHonorType_Morale && e.ranking == 1);

        // As UITitlePanel.OnClickOK: a career title not won is refused, the morale one is shown.
        profile.ReqHonorSelected(RankHonorType.RankHonorType_Carrer);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_HONOR_SELECTED].Count > 0);
        Assert.Equal(0, m_Probe.Last<RepHonorSelected>(GameEvent.WebEvent.kMSGIDX_REP_HONOR_SELECTED).is_succ);
        Assert.Equal(RankHonorType.RankHonorType_Invalid, profile.select_type);
        profile.ReqHonorSelected(RankHonorType.RankHonorType_Morale);
        RunUntil(() => profile.select_type == RankHonorType.RankHonorType_Morale);
    }

    [Fact]
    public void VipTierGiftIsTakenOnceAndOnlyWithinTheVipLevel()
    {
        m_Session.EnterGame("p2", "Noble2");
        Give("p2", c => c.vip_level = 2, UnitModType.UMT_vip_level, new byte[] { 2 });

        // As UIProfileNoble.OnClickDrawButton sends it, for tier 3, then twice for tier 2.
        foreach (int tier in new int[] { 3, 2, 2 })
        {
            c2ss.ReqReceiveVIPPresent reward = new c2ss.ReqReceiveVIPPresent();
            reward.reward_flag = 1u << tier;
            m_Probe.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ACHIEVEMENT_TEST, reward);
        }
        RunUntil(() => User.vip_forever_reward_flag != 0);
        Assert.Equal(1ul << 2, User.vip_forever_reward_flag);
        Assert.Equal(1ul << 2, m_Session.CharacterOf("p2").m_Info.vip_forever_reward_flag);
    }

    [Fact]
    public void DriverTrainingIsPaidAndRaisesTheDriverLevel()
    {
        Tables("DataConfigVip:VIP:false", "DataConfigDriverLv:DriverLv:false", "DataConfigDriverLvCost:DriverLvCost:true");
        m_Session.EnterGame("p3", "Trainer3");
        Give("p3", c => c.vip_level = 1, UnitModType.UMT_vip_level, new byte[] { 1 });
        Give("p3", c => c.copper = 1000, UnitModType.UMT_copper, BitConverter.GetBytes(1000ul));
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_DRIVER_ENTRY);
        ProfileDataManager profile = ProfileDataManager.Instance;

        // As UIDriversTrain does on opening, then on its train button.
        profile.ReqDriverEntry();
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_DRIVER_ENTRY].Count > 0 && User.CoinCount == 1000);
        DriverLvCostCfgInfo cost = DataConfigDriverLvCost.Singleton().GetCfgInfo(User.driversLv, 1);
        DriverLvConfigInfo level = DataConfigDriverLv.Singleton().GetConfigInfoByLv(User.driversLv);
        Give("p3", c => c.morale = level.Morale, UnitModType.UMT_morale, BitConverter.GetBytes(level.Morale));
        profile.ReqDriverTrain();
        RunUntil(() => profile.driver_train_count == 1);
        RunUntil(() => User.CoinCount == 1000 - cost.LevelUp_Resource_Value);
        Assert.Equal(DataConfigDriverLv.Singleton().GetConfigInfo(level.NextLevelID).Level, (uint)User.driversLv);
        // VIP 1 trains once a day.
        Assert.False(profile.CanDriverTrain(false));
    }

    [Fact]
    public void DrivingAbilityIsRaisedForItsPrice()
    {
        Tables("DataConfigDriver:Driver:true");
        m_Session.EnterGame("p4", "Driver4");
        Give("p4", c => c.copper = 5000, UnitModType.UMT_copper, BitConverter.GetBytes(5000ul));
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_DRIVE_RESULT);
        RunUntil(() => User.CoinCount == 5000);
        DriverConfigInfo row = DataConfigDriver.Singleton().GetConfigDriverWithType(1, 0);

        // As UIAbilityItem.OnUpButton does on the reaction card (MainType 1).
        DriveDataManager.Instance.ReqDriveLevel(1, ProfileDataManager.Instance.GetDriveLevel((uint)DriveType.DRIVE_TYPE_REACTION), true);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_DRIVE_RESULT].Count > 0);
        RepDriveResult result = m_Probe.Last<RepDriveResult>(GameEvent.WebEvent.kMSGIDX_REP_DRIVE_RESULT);
        Assert.Equal(DriveResultType.DRIVE_RESULT_TYPE_SUCCED, result.result);
        Assert.Equal(DriveType.DRIVE_TYPE_REACTION, result.drive_type);
        RunUntil(() => User.reaction_level == DataConfigDriver.Singleton().GetConfigInfo(row.NextID).Level);
        RunUntil(() => User.CoinCount == 5000 - row.UpgradeCost_Value);
    }

    [Fact]
    public void AchievementStageReachedIsClaimedOnceForItsGold()
    {
        Tables("DataConfigAchievement:Achievement:true");
        m_Session.EnterGame("p5", "Achiever5");
        AchievementDataManager achievements = AchievementDataManager.Singleton();
        AchievementConfigInfo stage = DataConfigAchievement.Singleton().GetAchievementConfigInfo(1, 1);

        // As the row's test button does, then its claim button twice (UIAchievementItem).
        c2ss.ReqAchievementTest test = new c2ss.ReqAchievementTest();
        test.achievement_type = (zenvodor.app.achievement.AchievementType)1;
        test.progress_count = stage.TargetValue;
        m_Probe.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ACHIEVEMENT_TEST, test);
        RunUntil(() => achievements.HasReward(1));
        ulong coins = User.CoinCount;
        for (int i = 0; i < 2; i++)
        {
            c2ss.ReqGetAchievementAward claim = new c2ss.ReqGetAchievementAward();
            claim.achievement_type = (zenvodor.app.achievement.AchievementType)1;
            claim.award_progress = (byte)stage.Progress;
            m_Probe.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_GET_ACHIEVEMENT_AWARD, claim);
        }
        RunUntil(() => !achievements.HasReward(1) && User.CoinCount > coins);
        Assert.Equal(coins + stage.RewardValue, User.CoinCount);
        Assert.Equal(coins + stage.RewardValue, m_Session.CharacterOf("p5").m_Info.copper);
    }

    [Fact]
    public void RuneIsBoughtAndFixedInACellUnlockedWithDiamonds()
    {
        Tables("DataConfigShop:ShopExchangeRule:false", "DataConfigMysticUnit:MysticUnit:false", "DataConfigMysticTree:MysticTree:false");
        m_Session.EnterGame("p6", "Runer6");
        Give("p6", c => c.gold = 500, UnitModType.UMT_gold, BitConverter.GetBytes(500u));
        RuneDataManager runes = RuneDataManager.Instance;
        runes.ReqRuneList();
        runes.ReqRuneCell();
        RunUntil(() => runes.mCellList.Count > 0 && User.DiamondCount == 500);
        ShopConfigInfo offer = DataConfigShop.Singleton().getShopConfigInfo(10013);
        uint rune = offer.Gain_Resource_Type;

        // As UIRuneBuySelect, UIRune's lock and UIRuneList do.
        runes.ReqRuneBuy(offer.ID, (byte)UnitModType.UMT_gold, 2);
        RunUntil(() => runes.GetRuneInfo(rune) != null && runes.GetRuneInfo(rune).count == 2);
        runes.ReqRuneCellDeblock(1, zenvodor.app.rune.DeblockType.DeblockType_Diamond);
        RunUntil(() => runes.GetCellInfo(1).state_type == zenvodor.app.rune.CellStateType.CELL_STATE_UNLOCK);
        runes.ReqRuneFix(1, rune);
        RunUntil(() => runes.GetCellInfo(1).id == rune && runes.GetRuneInfo(rune).count == 1);
        RunUntil(() => User.DiamondCount == 500 - 2 * offer.Buy_Resource_Value - 100);
    }

    [Fact]
    public void WorldChatLineReachesAnotherPlayerOnline()
    {
        Tables("DataConfigForbidden:ForbiddenStr:true");
        uint id = m_Session.EnterGame("p7", "Talker7");
        using (Peer peer = new Peer(m_Session, "p7b", "Listener7"))
        {
            // As the chat screen's send button does.
            ChatDataManager.Singleton().SendMsg("see you at the track", zenvodor.app.chat.ChatType.CT_WORLD);
            RunUntil(() => peer.Last<ChatInfo>() != null);
            ChatInfo line = peer.Last<ChatInfo>();
            Assert.Equal(id, line.sender_idx);
            Assert.Equal("Talker7", line.sender_name);
            Assert.Contains("see you at the track", line.chat_txt);
            RunUntil(() => ChatDataManager.Singleton().mWorldChatInfoList.Exists(i => i.sender_idx == id));
        }
    }

    [Fact]
    public void RankingTabsListThePlayerAndItsFleet()
    {
        uint id = m_Session.EnterGame("p8", "Ranked8");
        Give("p8", c => c.morale = 1000, UnitModType.UMT_morale, BitConverter.GetBytes(1000u));
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT);
        FleetNetManager.Instance.ReqCreateWorldCarTeam("Comets", 0);
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT].Count > 0);
        TopRankDataManager top = TopRankDataManager.Instance;

        // As UITopRank.OnActivation asks for its morale tab, then its fleet tab (unthrottled: the
        // request timers are static and kept from earlier tests).
        top.ReqTopRankMorale(false);
        RunUntil(() => top.selfTopMoraleRank == 1);
        Assert.Equal(id, top.topMoraleList[0].char_idx);
        Assert.Equal(1000u, top.topMoraleList[0].morale);
        FleetDataManager.Instance.ReqFleetLvList(1, 100, false);
        RunUntil(() => FleetDataManager.Instance.fleetLvList.Count == 1);
        Assert.Equal("Comets", FleetDataManager.Instance.fleetLvList[0].name);
        Assert.Equal(id, FleetDataManager.Instance.fleetLvList[0].leader_id);
        Assert.Equal(1u, FleetDataManager.Instance.fleetLvList[0].rank);
    }

    [Fact]
    public void DailySignInGivesTheDaysRewardOnce()
    {
        Tables("DataConfigActivity:Campaign:false", "DataConfigLoginReward:LoginReward:false");
        m_Session.EnterGame("p9", "Signer9");
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO, GameEvent.WebEvent.kMSGIDX_REP_VIP_CARD_REWARD);
        ulong coins = User.CoinCount;
        uint day = User.last_enter_day_count + 1u;

        // As UIActivitySign.OnClickSign, twice; then the card gift without a card.
        ActivityDataManager.Instance.ReqOnlineReceiveAwards();
        ActivityDataManager.Instance.ReqOnlineReceiveAwards();
        ActivityDataManager.Instance.ReqReceiveVipCardReward();
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_VIP_CARD_REWARD].Count > 0);
        Assert.Single(m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO]);
        Assert.Equal(day, User.last_enter_day_count);
        Assert.Equal(coins + DataConfigLoginReward.Singleton().infoDic[day].reward.value, User.CoinCount);
        Assert.Equal(0, m_Probe.Last<RepVipCardReward>(GameEvent.WebEvent.kMSGIDX_REP_VIP_CARD_REWARD).result);
    }

    [Fact]
    public void PlayerOnlineIsFollowedAndUnfollowed()
    {
        Tables("DataConfigGame:DataSet:false");
        m_Session.EnterGame("p10", "Follower10");
        m_Probe.Watch(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP);
        using (Peer peer = new Peer(m_Session, "p10b", "Star10"))
        {
            uint star = m_Session.CharacterOf("p10b").m_Info.char_id;
            FriendsDataManager friends = FriendsDataManager.Instance;

            // As the player card's follow button, then unfollow confirmed on its tip.
            friends.ReqCarePlayer(star);
            RunUntil(() => friends.IsFriends(star));
            Assert.Equal("Star10", friends.GetFriendName(star));
            friends.ReqCancelCarePlayer(star);
            UITipShowInfo tip = m_Probe.Last<UITipShowInfo>(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP);
            tip.m_CallBack(0, tip.m_UserInfo);
            RunUntil(() => !friends.IsFriends(star));
        }
    }

    /// <summary>
    /// The client's copies of the shipped tables (class:table:isReader), loaded afresh.
    /// </summary>
    private static void Tables(params string[] entries)
    {
        EngineHost.SetDataRoot(Path.Combine(Path.GetTempPath(), "progress-jobs-tests"));
        string folder = Path.Combine(Application.persistentDataPath, "Resources", "Config");
        Directory.CreateDirectory(folder);
        foreach (string entry in entries)
        {
            string[] parts = entry.Split(':');
            File.Copy(Path.Combine(ConfigFolder(), parts[1] + ".xml"), Path.Combine(folder, parts[1] + ".xml"), true);
            Type type = typeof(DataConfigBase).Assembly.GetType(parts[0]);
            type.GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, null);
            DataConfigBase config = (DataConfigBase)type.GetMethod("Singleton").Invoke(null, null);
            Run(config.InitWithName(parts[1], false, parts[2] == "true"));
        }
    }

    private static void Run(IEnumerator routine)
    {
        while (routine.MoveNext())
        {
            if (routine.Current is IEnumerator)
            {
                Run((IEnumerator)routine.Current);
            }
        }
    }

    /// <summary>
    /// As the server's operators do: the character's value is set and the client told of it.
    /// </summary>
    private void Give(string account, Action<CharacterInfoForClient> set, UnitModType attr, byte[] value)
    {
        Session session = m_Session.m_Server.SessionsOf(account)[0];
        set(session.m_Character.m_Info);
        GarageHandlers.SendModification(session, attr, value);
    }

    private static DataUserInfo User
    {
        get { return DataUserManager.Singleton().GetUserInfo(); }
    }
}
