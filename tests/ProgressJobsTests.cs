/*
 * Runs profile, chat, sign-in and friend actions through the client's managers against a game
 * server in this process. A DataUserManager object holds the signed-in user's data. Each test
 * loads only the tables it needs with Tables, then enters the game with a fresh account. It then
 * calls a manager method as a screen would and waits with RunUntil until the answer shows in the
 * probe, the manager or User. Peer adds a second player over a raw TCP connection that writes
 * protocol packets directly and collects every server packet on a background thread.
 */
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
        /// <summary>
        /// The reader thread fills this list while tests read it on the test thread, so every
        /// access takes a lock on the list.
        /// </summary>
        public List<PackBaseSTC> m_Got = new List<PackBaseSTC>();

        public Peer(GameSession session, string account, string name) : this(session.m_Server, account, name)
        {
        }

        public Peer(ClientSession client, string account, string name) : this(client.m_Server, account, name)
        {
        }

        /// <summary>
        /// Sends login, password, character creation and scene entry back to back without waiting
        /// for any reply. It then starts the reader and blocks until the server has the account
        /// with a character and a session bound to one.
        /// </summary>
        private Peer(GameServer server, string account, string name)
        {
            m_Tcp = new TcpClient("127.0.0.1", server.Port);
            m_Stream = m_Tcp.GetStream();
            // Login is sent twice: first with the account name as data, then with
            // TextEncode.Convert.MD5ByString of "secret".
            Send(Login(account));
            Send(Login(TextEncode.Convert.MD5ByString("secret")));
            zenvodor.protocol.c2ls.ReqCreateCharacter create = new zenvodor.protocol.c2ls.ReqCreateCharacter();
            create.char_data.name = name;
            Send(create);
            // As the client enters the game once its character is made (NetGameFlow).
            Send(new zenvodor.protocol.c2ws.EnterScene());
            // The thread is a background thread, so an open connection never keeps the process
            // alive. Reading starts only after all four requests are written.
            new Thread(Read) { IsBackground = true }.Start();
            // The first Find guards the second, because the account may not exist on the server
            // yet.
            RunUntil(() => server.m_Accounts.Find(account) != null && server.m_Accounts.Find(account).m_Characters.Count > 0);
            RunUntil(() => server.SessionsOf(account).Exists(s => s.m_Character != null));
        }

        /// <summary>
        /// Fills a fixed-size ReqLogin. Version and data are encoded into byte arrays of the
        /// fields' own lengths, and data_len is the encoded length of data plus one.
        /// </summary>
        private static zenvodor.protocol.c2fep.ReqLogin Login(string data)
        {
            zenvodor.protocol.c2fep.ReqLogin req = new zenvodor.protocol.c2fep.ReqLogin();
            req.client_version = TextEncode.Convert.UTFString2ServerBin(GlobalValueManager.GetClientVersion(true), req.client_version.Length);
            req.data = TextEncode.Convert.UTFString2ServerBin(data, req.data.Length);
            req.data_len = (ushort)(TextEncode.Convert.GetServerBinLen(data) + 1);
            return req;
        }

        public void Send(PackBaseCTS pack)
        {
            // Each packet is framed and written under the client-to-server size limit.
            NetPacketFrame.Write(m_Stream, pack.ToBin(), NetPacketFrame.S_MaxCTSPackLen);
        }

        private void Read()
        {
            try
            {
                byte[] packet;
                // Read returns null at end of stream, which ends the loop. An exception from a
                // closed socket ends it through the catch.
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
                // FindLast scans from the newest packet, so the result is the latest packet of
                // type T, or null when none has arrived.
                return (T)m_Got.FindLast(p => p is T);
            }
        }

        public void Dispose()
        {
            // Closing the socket ends the reader thread's blocking Read.
            m_Tcp.Close();
        }
    }

    private GameSession m_Session;
    private NetTests.NetProbe m_Probe;
    private GameObject m_Data;

    public ProgressJobsTests()
    {
        // Default server settings are used here, with no fixed accounts. The DataUserManager
        // object exists before any test, so User can read the user info.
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
    public void WorldChatLineReachesAnotherPlayerOnline()
    {
        Tables("DataConfigForbidden:ForbiddenStr:true");
        uint id = m_Session.EnterGame("p7", "Talker7");
        // The peer is disposed at the end of the block, which closes its socket before the session
        // is disposed.
        using (Peer peer = new Peer(m_Session, "p7b", "Listener7"))
        {
            // As the chat screen's send button does.
            ChatDataManager.Singleton().SendMsg("see you at the track", zenvodor.app.chat.ChatType.CT_WORLD);
            RunUntil(() => peer.Last<ChatInfo>() != null);
            ChatInfo line = peer.Last<ChatInfo>();
            Assert.Equal(id, line.sender_idx);
            Assert.Equal("Talker7", line.sender_name);
            Assert.Contains("see you at the track", line.chat_txt);
            // The sender's own ChatDataManager must also list the line in its world chat. That
            // arrives separately, hence the second wait.
            RunUntil(() => ChatDataManager.Singleton().mWorldChatInfoList.Exists(i => i.sender_idx == id));
        }
    }

    [Fact]
    public void DailySignInGivesTheDaysRewardOnce()
    {
        Tables("DataConfigActivity:Campaign:false", "DataConfigLoginReward:LoginReward:false");
        m_Session.EnterGame("p9", "Signer9");
        m_Probe.Watch(GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO, GameEvent.WebEvent.kMSGIDX_REP_VIP_CARD_REWARD);
        ulong coins = User.CoinCount;
        // Coins and the expected day are captured before signing in. The day is the stored count
        // plus one.
        uint day = User.last_enter_day_count + 1u;

        // As UIActivitySign.OnClickSign, twice; then the card gift without a card.
        ActivityDataManager.Instance.ReqOnlineReceiveAwards();
        // The second sign-in on the same day must not produce a second awards reply. Assert.Single
        // below checks for exactly one.
        ActivityDataManager.Instance.ReqOnlineReceiveAwards();
        ActivityDataManager.Instance.ReqReceiveVipCardReward();
        RunUntil(() => m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_VIP_CARD_REWARD].Count > 0);
        Assert.Single(m_Probe.m_Got[GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO]);
        Assert.Equal(day, User.last_enter_day_count);
        // Coins rise once, by exactly the reward value in that day's LoginReward row.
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
            // The followed id is the character's char_id, read on the server side rather than from
            // any packet.
            uint star = m_Session.CharacterOf("p10b").m_Info.char_id;
            FriendsDataManager friends = FriendsDataManager.Instance;

            // As the player card's follow button, then unfollow confirmed on its tip.
            friends.ReqCarePlayer(star);
            RunUntil(() => friends.IsFriends(star));
            Assert.Equal("Star10", friends.GetFriendName(star));
            friends.ReqCancelCarePlayer(star);
            // Unfollowing first shows a tip. Its callback is invoked with index 0 and its own user
            // info, as pressing the first button would.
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
        // Copies each listed XML table over any earlier copy, since overwrite is true. It then
        // clears only that class's m_Instance, so Singleton() builds a new config that reads it.
        // Each entry is split on ':' into class, table and flag, and the flag is true only for the
        // exact text "true".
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

    /// <summary>
    /// This is the same synchronous coroutine driver as ConfigTests.Run: yielded enumerators run
    /// fully in place, and any other yielded value is ignored.
    /// </summary>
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
        // Takes the account's first server session, changes its character data through set, then
        // sends the client a modification of attr with the raw value bytes. It throws
        // ArgumentOutOfRangeException if the account has no session.
        Session session = m_Session.m_Server.SessionsOf(account)[0];
        set(session.m_Character.m_Info);
        GarageHandlers.SendModification(session, attr, value);
    }

    private static DataUserInfo User
    {
        // The user info is fetched again on each access, so a value captured before an action can
        // be compared with the current one after it.
        get { return DataUserManager.Singleton().GetUserInfo(); }
    }
}
