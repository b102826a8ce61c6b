using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using zenvodor.protocol;

/// <summary>
/// Framing shared by both ends of the game socket: each packet is preceded by its length as a
/// 2-byte unsigned number (BitConverter order, as the packet header). A packet is at most
/// EPacketLimit bytes long; anything longer ends the connection.
/// </summary>
public static class NetPacketFrame
{
    public static readonly int S_MaxCTSPackLen = (int)EPacketLimit.MSG_MAX_CTS_PACK_LEN;
    public static readonly int S_MaxSTCPackLen = (int)EPacketLimit.MSG_MAX_STC_PACK_LEN;

    public static void Write(Stream vStream, byte[] vPacket, int vMaxLen)
    {
        if (vPacket.Length > vMaxLen)
        {
            throw new InvalidDataException("packet of " + vPacket.Length + " bytes is longer than " + vMaxLen);
        }
        byte[] vFrame = new byte[2 + vPacket.Length];
        Array.Copy(BitConverter.GetBytes((ushort)vPacket.Length), vFrame, 2);
        Array.Copy(vPacket, 0, vFrame, 2, vPacket.Length);
        vStream.Write(vFrame, 0, vFrame.Length);
        vStream.Flush();
    }

    /// <summary>
    /// The next packet, or null when the other end closed the connection.
    /// </summary>
    public static byte[] Read(Stream vStream, int vMaxLen)
    {
        byte[] vPrefix = ReadExactly(vStream, 2);
        if (vPrefix == null)
        {
            return null;
        }
        int vLen = BitConverter.ToUInt16(vPrefix, 0);
        if (vLen > vMaxLen)
        {
            throw new InvalidDataException("packet of " + vLen + " bytes is longer than " + vMaxLen);
        }
        return ReadExactly(vStream, vLen);
    }

    private static byte[] ReadExactly(Stream vStream, int vCount)
    {
        byte[] vBuffer = new byte[vCount];
        int vDone = 0;
        while (vDone < vCount)
        {
            int vRead = vStream.Read(vBuffer, vDone, vCount - vDone);
            if (vRead <= 0)
            {
                return null;
            }
            vDone += vRead;
        }
        return vBuffer;
    }
}

/// <summary>
/// Header → server-to-client packet class. Built once by reflection: every PackBaseSTC subclass
/// sets its own header in its constructor. When a class and its subclass set the same header the
/// subclass wins.
/// </summary>
public static class NetPacketRegistry
{
    private static Dictionary<ushort, Type> s_Types;

    private static Dictionary<ushort, Type> Types
    {
        get
        {
            if (s_Types == null)
            {
                s_Types = Build();
            }
            return s_Types;
        }
    }

    private static Dictionary<ushort, Type> Build()
    {
        Dictionary<ushort, Type> vTypes = new Dictionary<ushort, Type>();
        Type[] vAll;
        try
        {
            vAll = typeof(PackBaseSTC).Assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            vAll = e.Types;
        }
        foreach (Type vType in vAll)
        {
            if (vType == null || vType.IsAbstract || !typeof(PackBaseSTC).IsAssignableFrom(vType) || vType.GetConstructor(Type.EmptyTypes) == null)
            {
                continue;
            }
            PackBaseSTC vPack;
            try
            {
                vPack = (PackBaseSTC)Activator.CreateInstance(vType);
            }
            catch (Exception e)
            {
                LogManager.LogWarning("NetPacketRegistry: cannot make " + vType + ": " + e.Message);
                continue;
            }
            if (vPack.header == 0)
            {
                continue;
            }
            Type vOld;
            if (!vTypes.TryGetValue(vPack.header, out vOld) || vOld.IsAssignableFrom(vType))
            {
                vTypes[vPack.header] = vType;
            }
            else if (!vType.IsAssignableFrom(vOld))
            {
                LogManager.LogWarning("NetPacketRegistry: header " + vPack.header + " is set by " + vOld + " and " + vType + "; using " + vOld);
            }
        }
        return vTypes;
    }

    public static Type GetType(ushort vHeader)
    {
        Type vType;
        Types.TryGetValue(vHeader, out vType);
        return vType;
    }

    /// <summary>
    /// Decodes a whole packet (header first) into the class of its header; null when no class
    /// sets that header.
    /// </summary>
    public static PackBaseSTC Decode(byte[] vData)
    {
        Type vType = GetType(BitConverter.ToUInt16(vData, 0));
        if (vType == null)
        {
            return null;
        }
        PackBaseSTC vPack = (PackBaseSTC)Activator.CreateInstance(vType);
        vPack.FromBin(new Net.ByteArray(vData));
        return vPack;
    }
}

/// <summary>
/// Watches requests that have a reply: a request id kMSGIDX_REQ_X whose EventWeb also holds
/// kMSGIDX_REP_X waits for that reply. A reply not seen within S_TimeOutMax seconds is reported
/// once.
/// </summary>
public class NetResponseTimer
{
    public static float S_TimeOutMax = 15f;

    private static Dictionary<uint, uint> s_ReplyOfRequest;

    /// <summary>
    /// Awaited reply id → time its request went out.
    /// </summary>
    private Dictionary<uint, float> m_Waiting = new Dictionary<uint, float>();

    private static Dictionary<uint, uint> ReplyOfRequest
    {
        get
        {
            if (s_ReplyOfRequest == null)
            {
                s_ReplyOfRequest = new Dictionary<uint, uint>();
                Dictionary<string, uint> vIds = new Dictionary<string, uint>();
                foreach (FieldInfo vField in typeof(EventWeb).GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (vField.FieldType == typeof(uint))
                    {
                        vIds[vField.Name] = (uint)vField.GetValue(GameEvent.WebEvent);
                    }
                }
                foreach (KeyValuePair<string, uint> vPair in vIds)
                {
                    uint vReply;
                    if (vPair.Key.Contains("_REQ_") && vIds.TryGetValue(vPair.Key.Replace("_REQ_", "_REP_"), out vReply))
                    {
                        s_ReplyOfRequest[vPair.Value] = vReply;
                    }
                }
            }
            return s_ReplyOfRequest;
        }
    }

    public void OnSend(uint vRequest, float vNow)
    {
        uint vReply;
        if (ReplyOfRequest.TryGetValue(vRequest, out vReply))
        {
            m_Waiting[vReply] = vNow;
        }
    }

    public void OnReceive(uint vReply)
    {
        m_Waiting.Remove(vReply);
    }

    /// <summary>
    /// The replies that are overdue at vNow; each is returned once and no longer awaited.
    /// </summary>
    public List<uint> TakeExpired(float vNow)
    {
        List<uint> vExpired = new List<uint>();
        foreach (KeyValuePair<uint, float> vPair in m_Waiting)
        {
            if (vNow - vPair.Value > S_TimeOutMax)
            {
                vExpired.Add(vPair.Key);
            }
        }
        foreach (uint vReply in vExpired)
        {
            m_Waiting.Remove(vReply);
        }
        return vExpired;
    }

    public void Clear()
    {
        m_Waiting.Clear();
    }
}

/// <summary>
/// The game socket. EVENT_WEB_REQUEST_CONNECT (string[]{ip, port}) opens it (closing any earlier
/// one without notice) and raises EVENT_WEB_CONNECTED, or EVENT_WEB_CONNECT_TIME_OUT when it
/// cannot connect. Every event whose argument is a PackBaseCTS is written to it with ToBin. Each
/// packet received is raised as EVENT_WEB_DATAREPLAY with its bytes, then as the event of its
/// header with the decoded PackBaseSTC. EVENT_WEB_REQUEST_DISCONNECT closes it; a closed or lost
/// connection raises EVENT_WEB_DISCONNECT; a reply that does not come in time raises
/// EVENT_WEB_REQUEST_TIME_OUT with its id as EventWebEnum. EVENT_SYS_CHECK_CLIENT_STATE sends a
/// ping. With GlobalConst.IsSocketEncode every packet after the key exchange is transformed by
/// yw.YwEncrypt. Socket work runs on threads; all events are raised from Update.
/// </summary>
public class NetClient : Controller
{
    public enum ENetState
    {
        ES_UnConnected = 0,
        ES_Connecting = 1,
        ES_Connected = 2,
    }

    public static NetClient Instance;

    public ENetState NetState = ENetState.ES_UnConnected;

    /// <summary>
    /// Seconds a connect may take before EVENT_WEB_CONNECT_TIME_OUT.
    /// </summary>
    public float m_ConnectTimeOut = 5f;

    private enum EMessage
    {
        Connected,
        ConnectFailed,
        Data,
        Closed,
    }

    private class NetMessage
    {
        public Connection m_Connection;
        public EMessage m_Type;
        public byte[] m_Data;
    }

    /// <summary>
    /// One socket with its reader and writer threads. Messages are queued for the main thread,
    /// tagged with the connection, so those of a connection already replaced are dropped.
    /// </summary>
    private class Connection
    {
        private ConcurrentQueue<NetMessage> m_Queue;
        private Socket m_Socket;
        private BlockingCollection<byte[]> m_SendQueue = new BlockingCollection<byte[]>();
        private volatile bool m_Closed;

        public Connection(ConcurrentQueue<NetMessage> vQueue)
        {
            m_Queue = vQueue;
        }

        public void Start(string vHost, int vPort, int vTimeOutMs)
        {
            Thread vThread = new Thread(() => Run(vHost, vPort, vTimeOutMs));
            vThread.IsBackground = true;
            vThread.Name = "NetClient " + vHost + ":" + vPort;
            vThread.Start();
        }

        public void Send(byte[] vPacket)
        {
            if (!m_SendQueue.IsAddingCompleted)
            {
                m_SendQueue.Add(vPacket);
            }
        }

        public void Close()
        {
            m_Closed = true;
            m_SendQueue.CompleteAdding();
            Socket vSocket = m_Socket;
            if (vSocket != null)
            {
                try
                {
                    vSocket.Shutdown(SocketShutdown.Both);
                }
                catch (Exception)
                {
                }
                vSocket.Close();
            }
        }

        private void Post(EMessage vType, byte[] vData)
        {
            NetMessage vMessage = new NetMessage();
            vMessage.m_Connection = this;
            vMessage.m_Type = vType;
            vMessage.m_Data = vData;
            m_Queue.Enqueue(vMessage);
        }

        private void Run(string vHost, int vPort, int vTimeOutMs)
        {
            try
            {
                m_Socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
                m_Socket.NoDelay = true;
                Task vConnect = m_Socket.ConnectAsync(vHost, vPort);
                if (!vConnect.Wait(vTimeOutMs) || m_Closed)
                {
                    m_Socket.Close();
                    Post(EMessage.ConnectFailed, null);
                    return;
                }
            }
            catch (Exception e)
            {
                LogManager.LogWarning("NetClient: connect to " + vHost + ":" + vPort + " failed: " + e.Message);
                Post(EMessage.ConnectFailed, null);
                return;
            }
            Post(EMessage.Connected, null);

            NetworkStream vStream = new NetworkStream(m_Socket);
            Thread vWriter = new Thread(() => Write(vStream));
            vWriter.IsBackground = true;
            vWriter.Start();
            try
            {
                byte[] vPacket;
                while ((vPacket = NetPacketFrame.Read(vStream, NetPacketFrame.S_MaxSTCPackLen)) != null)
                {
                    Post(EMessage.Data, vPacket);
                }
            }
            catch (Exception e)
            {
                if (!m_Closed)
                {
                    LogManager.LogWarning("NetClient: connection lost: " + e.Message);
                }
            }
            m_SendQueue.CompleteAdding();
            m_Socket.Close();
            Post(EMessage.Closed, null);
        }

        private void Write(NetworkStream vStream)
        {
            try
            {
                foreach (byte[] vPacket in m_SendQueue.GetConsumingEnumerable())
                {
                    NetPacketFrame.Write(vStream, vPacket, NetPacketFrame.S_MaxCTSPackLen);
                }
            }
            catch (Exception e)
            {
                LogManager.LogWarning("NetClient: send failed: " + e.Message);
                m_Socket.Close();
            }
        }
    }

    private ConcurrentQueue<NetMessage> m_Received = new ConcurrentQueue<NetMessage>();
    private Connection m_Connection;
    private NetResponseTimer m_ResponseTimer = new NetResponseTimer();
    private List<uint> m_PacketIds;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, OnHandleRequestConnect);
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_DISCONNECT, OnHandleRequestDisconnect);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_CHECK_CLIENT_STATE, OnHandleCheckClientState);
        foreach (uint vId in GetPacketIds())
        {
            RegistEvent(vId, OnHandleSendPacket);
        }
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, OnHandleRequestConnect);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_DISCONNECT, OnHandleRequestDisconnect);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_CHECK_CLIENT_STATE, OnHandleCheckClientState);
        foreach (uint vId in GetPacketIds())
        {
            UnRegistEvent(vId, OnHandleSendPacket);
        }
    }

    void OnDestroy()
    {
        if (m_Connection != null)
        {
            m_Connection.Close();
            m_Connection = null;
        }
    }

    /// <summary>
    /// Every packet id: the kMSGIDX fields of EventWeb (c2ss repeats some of them). Requests are
    /// seen by registering on all of them; only events carrying a PackBaseCTS are sent.
    /// </summary>
    private List<uint> GetPacketIds()
    {
        if (m_PacketIds == null)
        {
            HashSet<uint> vIds = new HashSet<uint>();
            foreach (FieldInfo vField in typeof(EventWeb).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (vField.FieldType == typeof(uint) && vField.Name.StartsWith("kMSGIDX", StringComparison.OrdinalIgnoreCase))
                {
                    vIds.Add((uint)vField.GetValue(GameEvent.WebEvent));
                }
            }
            m_PacketIds = new List<uint>(vIds);
        }
        return m_PacketIds;
    }

    void Update()
    {
        NetMessage vMessage;
        while (m_Received.TryDequeue(out vMessage))
        {
            if (vMessage.m_Connection != m_Connection)
            {
                continue;
            }
            switch (vMessage.m_Type)
            {
                case EMessage.Connected:
                    NetState = ENetState.ES_Connected;
                    SendEvent(GameEvent.WebEvent.EVENT_WEB_CONNECTED);
                    break;
                case EMessage.ConnectFailed:
                    m_Connection = null;
                    NetState = ENetState.ES_UnConnected;
                    SendEvent(GameEvent.WebEvent.EVENT_WEB_CONNECT_TIME_OUT);
                    break;
                case EMessage.Data:
                    OnReceivePacket(vMessage.m_Data);
                    break;
                case EMessage.Closed:
                    m_Connection = null;
                    NetState = ENetState.ES_UnConnected;
                    m_ResponseTimer.Clear();
                    SendEvent(GameEvent.WebEvent.EVENT_WEB_DISCONNECT);
                    break;
            }
        }

        if (NetState == ENetState.ES_Connected)
        {
            foreach (uint vReply in m_ResponseTimer.TakeExpired(Time.realtimeSinceStartup))
            {
                SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_TIME_OUT, (EventWebEnum)vReply);
            }
        }
    }

    private void OnReceivePacket(byte[] vData)
    {
        if (GlobalConst.IsSocketEncode)
        {
            GenericsSingleton<yw.YwEncrypt>.Singleton().Transform(vData);
        }
        if (vData.Length < 2)
        {
            LogManager.LogError("NetClient: packet of " + vData.Length + " bytes has no header");
            return;
        }
        ushort vHeader = BitConverter.ToUInt16(vData, 0);
        m_ResponseTimer.OnReceive(vHeader);
        SendEvent(GameEvent.WebEvent.EVENT_WEB_DATAREPLAY, vData);

        PackBaseSTC vPack;
        try
        {
            vPack = NetPacketRegistry.Decode(vData);
        }
        catch (Exception e)
        {
            LogManager.LogError("NetClient: cannot decode packet " + vHeader + " (" + vData.Length + " bytes): " + e.Message);
            return;
        }
        if (vPack == null)
        {
            LogManager.LogWarning("NetClient: no packet class for header " + vHeader);
            return;
        }
        SendEvent(vHeader, vPack);
    }

    private object OnHandleRequestConnect(object pSender)
    {
        string[] vAddress = pSender as string[];
        if (m_Connection != null)
        {
            m_Connection.Close();
        }
        m_ResponseTimer.Clear();
        GenericsSingleton<yw.YwEncrypt>.Singleton().ClearKey();
        NetState = ENetState.ES_Connecting;
        m_Connection = new Connection(m_Received);
        m_Connection.Start(vAddress[0], int.Parse(vAddress[1]), (int)(m_ConnectTimeOut * 1000));
        return null;
    }

    private object OnHandleRequestDisconnect(object pSender)
    {
        if (m_Connection == null)
        {
            return null;
        }
        m_Connection.Close();
        m_Connection = null;
        NetState = ENetState.ES_UnConnected;
        m_ResponseTimer.Clear();
        SendEvent(GameEvent.WebEvent.EVENT_WEB_DISCONNECT);
        return null;
    }

    private object OnHandleCheckClientState(object pSender)
    {
        if (NetState == ENetState.ES_Connected)
        {
            // The same packet as c2ss.ReqPing: the header alone.
            PackBaseCTS vPing = new PackBaseCTS();
            vPing.SetHeader(GameEvent.WebEvent.kMSGIDX_REQ_PING);
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_PING, vPing);
        }
        return null;
    }

    private object OnHandleSendPacket(object pSender)
    {
        PackBaseCTS vPack = pSender as PackBaseCTS;
        if (vPack == null)
        {
            return null;
        }
        if (NetState != ENetState.ES_Connected)
        {
            LogManager.LogWarning("NetClient: not connected, packet " + vPack.header + " dropped");
            return null;
        }
        byte[] vData = vPack.ToBin();
        if (GlobalConst.IsSocketEncode)
        {
            GenericsSingleton<yw.YwEncrypt>.Singleton().Transform(vData);
        }
        m_ResponseTimer.OnSend(vPack.header, Time.realtimeSinceStartup);
        m_Connection.Send(vData);
        return null;
    }
}
