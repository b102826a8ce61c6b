using Net;

namespace zenvodor.protocol.ws2c
{
    /// <summary>
    /// Result of ReqEnterGame, one byte.
    /// </summary>
    public class RepEnterGame : PackBaseSTC
    {
        public enum Result : byte
        {
            Success = 0,
            Failed = 1,
        }

        public Result result;

        public RepEnterGame()
        {
            this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_ENTERGAME;
        }

        public override void FromBin(ByteArray bin)
        {
            base.FromBin(bin);
            byte value;
            bin.Get_(out value);
            this.result = (Result)value;
        }
    }

    /// <summary>
    /// The server is dropping this session; the reason is one byte. The client shows the
    /// localized reason when the connection then closes.
    /// </summary>
    public class KickoutAccount : PackBaseSTC
    {
        public enum LogoutClientReason : byte
        {
            LCR_UNKNOWN = 0,
            LCR_BANNED = 1,
            LCR_DUPLICATED = 2,
        }

        public LogoutClientReason m_Reason;

        public KickoutAccount()
        {
            this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_KICKOUT;
        }

        public override void FromBin(ByteArray bin)
        {
            base.FromBin(bin);
            byte value;
            bin.Get_(out value);
            this.m_Reason = (LogoutClientReason)value;
        }
    }
}
