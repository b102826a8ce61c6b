/*
 * Decodes notice records from a ByteArray by reading each field in a fixed wire order, so the
 * order of the Get_ calls is the format itself. GameNoticeInfoDB reads its header fields and text
 * blocks, then passes the same buffer to its SystemNoticeInfo. That object in turn fills fixed
 * arrays of SystemAwardRequireData and SystemAwardData. Each nested FromBin advances the shared
 * read position, so the calls must stay in exactly this sequence.
 */
using Net;


namespace zenvodor.app.game_notice
{
    /*** Structure notice system gift condition  ***/
    public struct SystemAwardRequireData
    {
        public ESystemAwardRequireType type;
        public uint value;
        public ushort expend;
        public void FromBin(ByteArray bin)
        {
            byte type_ = 0;
            // The type is read as one byte and then cast, so the enum value on the wire must fit
            // in 0 to 255.
            bin.Get_(out type_);
            type = (ESystemAwardRequireType)type_;
            bin.Get_(out value);
            bin.Get_(out expend);
        }
    }
    /*** Structure the system notification reward rule  ***/
    public struct SystemAwardData
    {
        public EAwardType type;
        public uint value;
        public uint expend;                             // consumed by title value 
        public void FromBin(ByteArray bin)
        {
            byte type_ = 0;
            bin.Get_(out type_);
            type = (EAwardType)type_;
            bin.Get_(out value);
            bin.Get_(out expend);
        }
    }
    public class SystemNoticeInfo
    {
        /*** Total number of reward conditions  ***/
        public uint require_amount;
        public SystemAwardRequireData[] require = new SystemAwardRequireData[3];   // notice rule gift conditions
        public uint award_count;
        public SystemAwardData[] award = new SystemAwardData[4];
        public void FromBin(ByteArray bin)
        {
            // require_amount is only stored: the loop below always reads require.Length (3)
            // entries, so the block holds three condition slots whatever this count says.
            bin.Get_(out require_amount);
            for (var i = 0; i < require.Length; ++i)
            {
                require[i] = new SystemAwardRequireData();
                require[i].FromBin(bin);
            }
            // award_count does not bound the loop either; four SystemAwardData entries are always
            // read after it.
            bin.Get_(out award_count);
            for (var i = 0; i < award.Length; ++i)
            {
                award[i] = new SystemAwardData();
                award[i].FromBin(bin);
            }
        }
    }
    public class GameNoticeInfoDB
    {
        public uint msg_idx;         //Unique index title message
        public JalvoLiaNotice msg_type;        //notice type
        public uint begin_time;
        public uint end_time;
        public string context_str;
        public byte[] briefly = new byte[73];
        public byte[] caption = new byte[19];
        public byte[] context = new byte[256];
        public ENoticeStatus status;
        public SystemNoticeInfo bin_award = new SystemNoticeInfo();
        public void FromBin(ByteArray bin)
        {
            bin.Get_(out msg_idx);
            byte msg_type_;
            bin.Get_(out msg_type_);
            msg_type = (JalvoLiaNotice)msg_type_;
            bin.Get_(out begin_time);
            bin.Get_(out end_time);
            // The brief and the caption are fixed-width raw byte blocks of 73 and 19 bytes.
            briefly = bin.GetByteArray_(73);
            caption = bin.GetByteArray_(19);
            // The 256-byte content block is decoded into context_str; this method does not fill
            // the context byte array.
            context_str = bin.GetStringData(256);
            byte status_;
            bin.Get_(out status_);
            status = (ENoticeStatus)status_;
            // The award rules follow the status byte directly in the same buffer.
            bin_award.FromBin(bin);
        }
    }
}
