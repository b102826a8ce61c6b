// Stands in for one client connection of the game server: reads framed packets, writes replies,
// and applies the socket key once it has been sent.
using System;
using System.Net;
using System.Net.Sockets;
using Net;
using zenvodor.protocol;

namespace GameServerStandIn
{
    public class Session
    {
        private static uint s_NextID = 1;

        public uint m_ID;
        public GameServer m_Server;
        public Socket m_Socket;
        private NetworkStream m_Stream;
        private object m_SendLock = new object();

        /// <summary>
        /// Set once RepEncryptInfo has gone out (when socket_encode is on): every later packet of
        /// this connection, both ways, is transformed with it.
        /// </summary>
        public yw.YwEncrypt m_Crypt = new yw.YwEncrypt();

        /// <summary>
        /// Account named by the first ReqLogin, waiting for its password.
        /// </summary>
        public string m_LoginName;
        public Account m_Account;
        public Character m_Character;

        public Session(GameServer server, Socket socket)
        {
            lock (typeof(Session))
            {
                m_ID = s_NextID++;
            }
            m_Server = server;
            m_Socket = socket;
            m_Stream = new NetworkStream(socket);
        }

        /// <summary>
        /// The client's address as four bytes in network order, as RepLogin carries it.
        /// </summary>
        public uint RemoteIP
        {
            get
            {
                IPAddress address = ((IPEndPoint)m_Socket.RemoteEndPoint).Address.MapToIPv4();
                return BitConverter.ToUInt32(address.GetAddressBytes(), 0);
            }
        }

        /// <summary>
        /// Reads packets until the client closes; each goes to the handler of its header.
        /// </summary>
        public void Run()
        {
            try
            {
                byte[] packet;
                while ((packet = NetPacketFrame.Read(m_Stream, NetPacketFrame.S_MaxCTSPackLen)) != null)
                {
                    m_Crypt.Transform(packet);
                    m_Server.Dispatch(this, packet);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("session " + m_ID + ": " + e.Message);
            }
            Close();
            m_Server.OnClosed(this);
        }

        /// <summary>
        /// Starts a reply: the 10-byte server-to-client header (header, fepsrv_uid,
        /// fepsession_uid) that PackBaseSTC.FromBin reads first.
        /// </summary>
        public ByteArray Reply(uint header)
        {
            PackBaseSTC head = new PackBaseSTC();
            head.SetHeader(header);
            head.client_uid.fepsession_uid = m_ID;
            return new ByteArray(head.ToBin());
        }

        public void Send(ByteArray reply)
        {
            byte[] packet = reply.GetData();
            ushort header = BitConverter.ToUInt16(packet, 0);
            Console.WriteLine("session " + m_ID + ": reply " + header + " " + GameServer.NameOf(header));
            m_Crypt.Transform(packet);
            lock (m_SendLock)
            {
                try
                {
                    NetPacketFrame.Write(m_Stream, packet, NetPacketFrame.S_MaxSTCPackLen);
                }
                catch (Exception e)
                {
                    Console.WriteLine("session " + m_ID + ": send failed: " + e.Message);
                }
            }
        }

        public void Close()
        {
            try
            {
                m_Socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            m_Socket.Close();
        }
    }
}
