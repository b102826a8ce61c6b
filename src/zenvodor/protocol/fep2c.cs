using System;
using System.Net;
using Net;
using zenvodor.protocol.login;

namespace zenvodor.protocol.fep2c
{
    /// <summary>
    /// The socket key, sent plain; every later packet of the connection is transformed with it
    /// when GlobalConst.IsSocketEncode is on.
    /// </summary>
    public class RepEncryptInfo : PackBaseSTC
    {
        public uint key;

        public RepEncryptInfo()
        {
            this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_ENCRYPT_INFO;
        }

        public override void FromBin(ByteArray bin)
        {
            base.FromBin(bin);
            bin.Get_(out this.key);
        }
    }

    /// <summary>
    /// Result of a login step (one byte) and the client's address as the server sees it (four
    /// address bytes in network order).
    /// </summary>
    public class RepLogin : PackBaseSTC
    {
        public LoginResult login_result;
        public uint ip;
        public string ipToString = string.Empty;

        public RepLogin()
        {
            this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_LOGIN;
        }

        public override void FromBin(ByteArray bin)
        {
            base.FromBin(bin);
            byte result;
            bin.Get_(out result);
            this.login_result = (LoginResult)result;
            bin.Get_(out this.ip);
            this.ipToString = new IPAddress(BitConverter.GetBytes(this.ip)).ToString();
        }
    }
}
