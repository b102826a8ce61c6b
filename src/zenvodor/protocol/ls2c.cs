using Net;
using zenvodor.app.unit;

namespace zenvodor.protocol.ls2c
{
    /// <summary>
    /// The account's characters: count, index of the one played last, then one LoginInfo each.
    /// </summary>
    public class RepCharacterList : PackBaseSTC
    {
        public byte char_count;
        public byte last_sel_idx;
        public LoginInfo[] char_data = new LoginInfo[0];

        public RepCharacterList()
        {
            this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST;
        }

        public override void FromBin(ByteArray bin)
        {
            base.FromBin(bin);
            bin.Get_(out this.char_count);
            bin.Get_(out this.last_sel_idx);
            this.char_data = new LoginInfo[this.char_count];
            for (int i = 0; i < this.char_count; i++)
            {
                this.char_data[i] = new LoginInfo();
                this.char_data[i].FromBin(bin);
            }
        }
    }

    /// <summary>
    /// Result of ReqCreateCharacter, one byte.
    /// </summary>
    public class RepCreateCharacter : PackBaseSTC
    {
        public enum e_result_ : byte
        {
            e_result_ok = 0,
            e_result_repeat_char = 1,
            e_result_sensitive_word = 2,
        }

        public e_result_ e_result;

        public RepCreateCharacter()
        {
            this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_CREATE_CHARACTER;
        }

        public override void FromBin(ByteArray bin)
        {
            base.FromBin(bin);
            byte result;
            bin.Get_(out result);
            this.e_result = (e_result_)result;
        }
    }

    /// <summary>
    /// Only its target_type enum is named by the client (NetGameFlow); no packet id is defined
    /// for it, so it is not a packet class here.
    /// </summary>
    public class RepRandomName
    {
        public enum target_type
        {
        }
    }
}
