// Stands in for the game's front-end, login and world servers: one TCP listener on this machine
// that answers the client's requests from a table of handlers, one per request id.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Net;

namespace GameServerStandIn
{
    /// <summary>
    /// A handler reads the request body from bin (positioned after the 2-byte header) in the
    /// order the client's ToBin wrote it, and answers with session.Send(session.Reply(id) ...).
    /// </summary>
    public delegate void RequestHandler(Session session, ByteArray bin);

    public class GameServer
    {
        public ServerSettings m_Settings;
        public AccountStore m_Accounts = new AccountStore();

        private Dictionary<ushort, RequestHandler> m_Handlers = new Dictionary<ushort, RequestHandler>();
        private List<Session> m_Sessions = new List<Session>();
        private TcpListener m_Listener;

        public GameServer(ServerSettings settings)
        {
            m_Settings = settings;
            foreach (KeyValuePair<string, string> pair in settings.m_Accounts)
            {
                m_Accounts.Add(pair.Key, TextEncode.Convert.MD5ByString(pair.Value));
            }
            LoginHandlers.Register(this);
            SceneHandlers.Register(this);
            RaceHandlers.Register(this);
            PvpHandlers.Register(this);
            SocialHandlers.Register(this);
            RaceModeHandlers.Register(this);
            FriendHandlers.Register(this);
            GarageHandlers.Register(this);
            SocialHandlers3.Register(this);
            ProfileHandlers.Register(this);
            CharacterHandlers.Register(this);
        }

        /// <summary>
        /// The port listened on; with port 0 in the settings, the free port the system chose.
        /// </summary>
        public int Port
        {
            get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; }
        }

        /// <summary>
        /// Seconds since 2009-01-01 (UTC), as the replies carry times (the client's epoch,
        /// TimeUtils.CurrentServerTime).
        /// </summary>
        public static uint Now()
        {
            return (uint)(DateTime.UtcNow - new DateTime(2009, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// The table's entry for the key, made on first use; callers lock as they need.
        /// </summary>
        public static T EntryOf<K, T>(Dictionary<K, T> table, K key) where T : new()
        {
            T entry;
            if (!table.TryGetValue(key, out entry))
            {
                entry = new T();
                table[key] = entry;
            }
            return entry;
        }

        private static Dictionary<uint, string> s_Names;

        /// <summary>
        /// The kMSGIDX_ names the client's GameEvent.WebEvent gives the message id, joined by "/"
        /// where several share it.
        /// </summary>
        public static string NameOf(uint id)
        {
            lock (typeof(GameServer))
            {
                if (s_Names == null)
                {
                    s_Names = new Dictionary<uint, string>();
                    foreach (System.Reflection.FieldInfo field in typeof(EventWeb).GetFields())
                    {
                        if (field.Name.ToUpper().StartsWith("KMSGIDX_") && field.FieldType == typeof(uint))
                        {
                            uint value = (uint)field.GetValue(GameEvent.WebEvent);
                            string name;
                            s_Names[value] = s_Names.TryGetValue(value, out name) ? name + "/" + field.Name : field.Name;
                        }
                    }
                }
                string result;
                return s_Names.TryGetValue(id, out result) ? result : "(unnamed)";
            }
        }

        public void Register(uint requestId, RequestHandler handler)
        {
            m_Handlers[(ushort)requestId] = handler;
        }

        public void Start()
        {
            m_Listener = new TcpListener(IPAddress.Parse(m_Settings.m_IP), m_Settings.m_Port);
            m_Listener.Start();
            Thread thread = new Thread(Accept);
            thread.IsBackground = true;
            thread.Start();
            Console.WriteLine("game server stand-in listening on " + m_Settings.m_IP + ":" + Port);
        }

        public void Stop()
        {
            m_Listener.Stop();
            foreach (Session session in Sessions())
            {
                session.Close();
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    Socket socket = m_Listener.AcceptSocket();
                    socket.NoDelay = true;
                    Session session = new Session(this, socket);
                    lock (m_Sessions)
                    {
                        m_Sessions.Add(session);
                    }
                    Thread thread = new Thread(session.Run);
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (SocketException)
            {
                // The listener was stopped.
            }
        }

        public List<Session> Sessions()
        {
            lock (m_Sessions)
            {
                return new List<Session>(m_Sessions);
            }
        }

        public void OnClosed(Session session)
        {
            lock (m_Sessions)
            {
                m_Sessions.Remove(session);
            }
        }

        public void Dispatch(Session session, byte[] packet)
        {
            ByteArray bin = new ByteArray(packet);
            ushort header;
            bin.Get_(out header);
            RequestHandler handler;
            if (!m_Handlers.TryGetValue(header, out handler))
            {
                Console.WriteLine("session " + session.m_ID + ": no handler for request " + header + " (" + (EventWebEnum)header + ")");
                return;
            }
            Console.WriteLine("session " + session.m_ID + ": request " + header + " " + NameOf(header));
            handler(session, bin);
        }

        /// <summary>
        /// The sessions logged in to the account.
        /// </summary>
        public List<Session> SessionsOf(string account)
        {
            List<Session> result = new List<Session>();
            foreach (Session session in Sessions())
            {
                if (session.m_Account != null && session.m_Account.m_Name == account)
                {
                    result.Add(session);
                }
            }
            return result;
        }

        /// <summary>
        /// Drops the session with KickoutAccount(reason) first, as the server does on a second
        /// login or a ban.
        /// </summary>
        public void Kick(Session session, zenvodor.protocol.ws2c.KickoutAccount.LogoutClientReason reason)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_KICKOUT);
            reply.Put((byte)reason);
            session.Send(reply);
            session.Close();
        }
    }
}
