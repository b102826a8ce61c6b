using Net;

namespace zenvodor.protocol.c2fep
{
    /// <summary>
    /// First packet after connecting: asks the front end for the socket key. Only the header.
    /// </summary>
    public class ReqEncryptInfo : PackBaseCTS
    {
        public ReqEncryptInfo()
        {
            SetHeader(GameEvent.WebEvent.kMSGIDX_REQ_ENCRYPT_INFO);
        }
    }

    /// <summary>
    /// Login step. Sent twice: first with the account (or portal openid) in data, then, after
    /// RepLogin eLogin_successful, with the password MD5 (or openid + token). data_len counts the
    /// used bytes of data. Both arrays travel at their full fixed width.
    /// </summary>
    public class ReqLogin : PackBaseCTS
    {
        public byte[] client_version = new byte[32];
        public ushort data_len;
        public byte[] data = new byte[300];

        public ReqLogin()
        {
            SetHeader(GameEvent.WebEvent.kMSGIDX_REQ_LOGIN);
        }

        public override byte[] ToBin()
        {
            ByteArray bytes = new ByteArray();
            bytes.Put(base.ToBin());
            bytes.Put(client_version, 32);
            bytes.Put(data_len);
            bytes.Put(data, 300);
            return bytes.GetData();
        }
    }

    /// <summary>
    /// Device report sent before the login when the app configuration asks for it; no reply.
    /// </summary>
    public class ReqLoginInfoLog : PackBaseCTS
    {
        public string machine_no = string.Empty;
        public string client_version = string.Empty;

        public ReqLoginInfoLog()
        {
            SetHeader(GameEvent.WebEvent.kMSGIDX_REQ_LOGIN_INFO_LOG);
        }

        public override byte[] ToBin()
        {
            ByteArray bytes = new ByteArray();
            bytes.Put(base.ToBin());
            bytes.Put(machine_no, 64);
            bytes.Put(client_version, 32);
            return bytes.GetData();
        }
    }
}
