/*
 * Decodes mail payloads from a ByteArray into fixed-size holder classes, reading each field in
 * wire order. ReadMailNotice is the entry point: its message_type must be set before FromBin,
 * which uses it to pick one payload class (normal, warehouse items, notice, ranking reward,
 * relation gift or group items) and parse only that one from the shared buffer. GetItemCount and
 * GetAttrCount then read values back from whichever payload that same message_type selects.
 * CharaRankAwardInfo and CharaRankAwardItem also write ranking awards back to bytes as
 * fixed-length blocks.
 */
using System;
using Net;

namespace zenvodor.app.mail
{
    public class MailItemCreate
    {
        public byte item_type_count;
        public uint[] create_item_type_idx = new uint[6];
        public byte[] create_item_count = new byte[6];

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out item_type_count);
            // Six type indices and six counts are always read, so item_type_count does not bound
            // the reads and the block is fixed length.
            bin.GetIntergerArray_<uint>(ref create_item_type_idx, 6);
            create_item_count = bin.GetByteArray_(6);
        }
    }
    public class RankMailItemCreate
    {
        public byte rank_type;         // Rank type RANK_TYPE_CAREER or RANK_TYPE_ATTRIBUTE
        public ushort rank_position;    // Ranking number
        public byte item_type_count;
        public byte count_char_mod;
        public uint[] create_item_type_idx = new uint[3];
        public byte[] create_item_count = new byte[3];
        public byte[] char_mod_type = new byte[3];
        public uint[] char_mod_value = new uint[3];

        public void FromBin(ByteArray bin)
        {
            // Wire order is rank_type, rank_position, item_type_count, three item indices, three
            // item counts, then count_char_mod with its three types and three values;
            // count_char_mod comes after the item arrays, not next to item_type_count.
            bin.Get_(out rank_type);
            bin.Get_(out rank_position);
            bin.Get_(out item_type_count);
            bin.GetIntergerArray_<uint>(ref create_item_type_idx, 3);
            create_item_count = bin.GetByteArray_(3);
            bin.Get_(out count_char_mod);
            char_mod_type = bin.GetByteArray_(3);
            bin.GetIntergerArray_<uint>(ref char_mod_value, 3);
        }
    }
    public class RelationGive
    {
        public byte count_char_mod;
        public byte[] char_mod_type = new byte[3];
        public uint[] char_mod_value = new uint[3];

        public void FromBin(ByteArray bin)
        {
            // Three modifier slots are always read, regardless of count_char_mod.
            bin.Get_(out count_char_mod);
            char_mod_type = bin.GetByteArray_(3);
            bin.GetIntergerArray_<uint>(ref char_mod_value, 3);
        }
    }
    public class MailGroupItemCreate
    {
        public byte count_char_info;
        public AwardRuleInfo[] ARIArray = new AwardRuleInfo[2];

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out count_char_info);
            // Unlike the fixed blocks above, this reads only as many entries as count_char_info
            // says, capped at the two array slots. For example, a count of 1 reads one
            // AwardRuleInfo and leaves ARIArray[1] null. A count of 5 reads two entries and leaves
            // any further entries unread in the buffer.
            for (byte i = 0; (i < count_char_info) && (i < 2); ++i)
            {
                AwardRuleInfo _ARI = new AwardRuleInfo();
                _ARI.FromBin(bin);
                ARIArray[i] = _ARI;
            }
        }
    }
    public class AwardRuleInfo
    {
        //unpack reward
        public byte effect_type;
        public uint effect_value;
        public ushort effect_expend;

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out effect_type);
            bin.Get_(out effect_value);
            bin.Get_(out effect_expend);
        }
    }
    //mail announcement
    public class MailNotice
    {
        public zenvodor.app.notice.ENoticeType notice_type;
        public zenvodor.app.notice.NoticeContent notice_content = new zenvodor.app.notice.NoticeContent();
        public void FromBin(ByteArray bin)
        {
            byte notice_type_;
            bin.Get_(out notice_type_);
            notice_type = (zenvodor.app.notice.ENoticeType)notice_type_;
            // Only the member of notice_content that matches the type byte is filled, and the
            // others keep their previous values. An unrecognised type reads nothing after the type
            // byte, so any payload bytes it carries stay in the buffer.
            switch (notice_type)
            {
                case zenvodor.app.notice.ENoticeType.NOTICE_TYPE_CHARGE_SUCCESS:
                    notice_content.ncs.FromBin(bin);
                    break;
                case zenvodor.app.notice.ENoticeType.NOTICE_TYPE_RELATION_PHYSICAL:
                    notice_content.nrp.FromBin(bin);
                    break;
                case zenvodor.app.notice.ENoticeType.NOTICE_TYPE_ADD_RELATION:
                    notice_content.nar.FromBin(bin);
                    break;
                case zenvodor.app.notice.ENoticeType.NOTICE_TYPE_ALLENGE_COMPETITION:
                    notice_content.npa.FromBin(bin);
                    break;
                case zenvodor.app.notice.ENoticeType.NOTICE_TYPE_GROUP_SET_MASTER:
                    notice_content.ngsm.FromBin(bin);
                    break;
                case zenvodor.app.notice.ENoticeType.NOTICE_TYPE_GROUP_CHALL_PLAYER_BE_ATTACK:
                    notice_content.ngcpba.FromBin(bin);
                    break;
                case zenvodor.app.notice.ENoticeType.NOTICE_TYPE_GROUP_CHALL_FUND_AWARD:
                    notice_content.ngcfa.FromBin(bin);
                    break;
                case zenvodor.app.notice.ENoticeType.NOTICE_TYPE_GROUP_CHALL_CAPTURE_OVER_TIME:
                    notice_content.ngcot.FromBin(bin);
                    break;
                default:
                    break;
            }
        }
    }
    public class NormalMail
    {
        public byte[] subject = new byte[25];
        public byte[] body = new byte[301];
        public uint cod;
        public byte stationery;
        public ushort create_item_type_idx;
        public ushort create_item_count;
        public byte count_char_mod;
        public ushort[] char_mod_type = new ushort[4];
        public int[] char_mod_value = new int[4];

        public void FromBin(ByteArray bin)
        {
            // Subject and body are fixed-width byte blocks of 25 and 301 bytes, read before the
            // numeric fields.
            subject = bin.GetByteArray_(25);
            body = bin.GetByteArray_(301);
            bin.Get_(out cod);
            bin.Get_(out stationery);
            bin.Get_(out create_item_type_idx);
            bin.Get_(out create_item_count);
            bin.Get_(out count_char_mod);
            // Four modifier types (ushort) and four values (int) are always read, independent of
            // count_char_mod.
            bin.GetIntergerArray_<ushort>(ref char_mod_type, 4);
            bin.GetIntergerArray_<int>(ref char_mod_value, 4);
        }
    }

    public class SendTime
    {
        public ushort year;
        public byte month;
        public byte day;
        public byte hour;
        public byte minute;

        public void FromBin(ByteArray bin)
        {
            // Year is a ushort, and month, day, hour and minute are single bytes, six bytes in
            // total.
            bin.Get_(out year);
            bin.Get_(out month);
            bin.Get_(out day);
            bin.Get_(out hour);
            bin.Get_(out minute);
        }

    }

    public class ReadMailNoticeNormal
    {
        public ushort carry_item_type_idx;
        public ushort carry_item_count;

        public void FromBin(ByteArray bin)
        {
            bin.Get_(out carry_item_type_idx);
            bin.Get_(out carry_item_count);
        }

    }

	//Definition reads the contents mail
    public class ReadMailNotice
    {
        // The type of the mail content
        public byte message_type;
        /// <summary>
        /// FromBin sets this to true when the chosen payload carries items or modifiers. Nothing in
        /// this class sets it back to false, so a reused instance keeps an earlier true.
        /// </summary>
        public bool has_content = false;
        // normal mail
        public ReadMailNoticeNormal normal = new ReadMailNoticeNormal();
        // mail box item
        public MailItemCreate item_create = new MailItemCreate();
        //mail announcement
        public MailNotice notice = new MailNotice();
        // Rank e-mail rewards
        public RankMailItemCreate rank_mail_item = new RankMailItemCreate();
        // reward items
        public RelationGive relation_give_item = new RelationGive();
        // group items
        public MailGroupItemCreate group_item_create = new MailGroupItemCreate();
        //function: Parsing mail content
        public void FromBin(ByteArray bin)
        {
            // message_type is not read from the buffer here; it must already hold the content
            // type, because it alone decides which payload class consumes the following bytes.
            // Types without a case read nothing.
            switch ((EMailContentType)message_type)
            {
                case EMailContentType.MAIL_CONTENT_TYPE_NORMAL:
                    normal.FromBin(bin);
                    // For normal mail the flag depends only on carry_item_count.
                    if (normal.carry_item_count > 0)
                    {
                        has_content = true;
                    }
                    break;
                // Repertory Full
                case EMailContentType.MAIL_CONTENT_TYPE_WAREHOUSE_FULL:
                    item_create.FromBin(bin);
                    if (item_create.item_type_count > 0)
                    {
                        has_content = true;
                    }
                    break;
                //mail announcement
                case EMailContentType.MAIL_CONTENT_TYPE_NOTICE:
                // Challenge competition mail shares the notice layout, so both types are parsed by
                // MailNotice, and neither sets has_content.
                case EMailContentType.MAIL_CONTENT_TYPE_ALLENGE_COMPETITION:
                    notice.FromBin(bin);
                    break;
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_CAREER:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_CAR_MASTER:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_GOLD:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_CLASSICAL:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_RELAY:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_BIG_AWARD:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_BIG_MADMAN:
                    rank_mail_item.FromBin(bin);
                    // Ranking mail counts as having content if it carries either items or
                    // attribute modifiers.
                    if (rank_mail_item.item_type_count > 0 || rank_mail_item.count_char_mod > 0)
                    {
                        has_content = true;
                    }
                    break;
                //friends physical strength
                case EMailContentType.NOTICE_TYPE_RELATION_PHYSICAL:
                    // Relation gifts and group items are parsed but leave has_content unchanged.
                    relation_give_item.FromBin(bin);
                    break;
                //group items
                case EMailContentType.MAIL_CONTENT_TYPE_GROUP_ITEM:
                    group_item_create.FromBin(bin);
                    break;
            }
        }

		//Unpack reward attribute count
        public int GetItemCount(int index)
        {
            // Picks the source by the same message_type that FromBin used. index is ignored for
            // normal mail, which has a single carry count. For the array cases, index must be
            // below the array length (6 for warehouse, 3 for ranking, 2 for group), or an
            // IndexOutOfRangeException is thrown. Example: warehouse mail with create_item_count
            // {3, 1, 0, 0, 0, 0} gives GetItemCount(1) = 1.
            switch ((EMailContentType)message_type)
            {
                // normal mail
                case EMailContentType.MAIL_CONTENT_TYPE_NORMAL:
                    return normal.carry_item_count;

                // Repertory Full
                case EMailContentType.MAIL_CONTENT_TYPE_WAREHOUSE_FULL:
                    return item_create.create_item_count[index];

                // mail announcement
                case EMailContentType.MAIL_CONTENT_TYPE_NOTICE:
                    return 0;

                // group items
                case EMailContentType.MAIL_CONTENT_TYPE_GROUP_ITEM:
                    // For group mail the count is the entry's effect_expend. ARIArray[index] is
                    // null when fewer entries were read, so index must be below the parsed count.
                    return group_item_create.ARIArray[index].effect_expend;

                // ranking reward messages
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_CAREER:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_CAR_MASTER:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_GOLD:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_CLASSICAL:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_RELAY:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_BIG_AWARD:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_BIG_MADMAN:
                    return rank_mail_item.create_item_count[index];

                // Types with no case, including challenge competition mail, report zero.
                default:
                    return 0;
            }
        }

		// Unpack rewards property count
        public int GetAttrCount(int index)
        {
            // Normal and warehouse mail are handled the same way as in GetItemCount. Ranking mail
            // instead returns the attribute modifier value at index. Group mail has no case here,
            // so it falls to the default of zero.
            switch ((EMailContentType)message_type)
            {

                //Normal e-mail
                case EMailContentType.MAIL_CONTENT_TYPE_NORMAL:
                    return normal.carry_item_count;

                // Repertory Full
                case EMailContentType.MAIL_CONTENT_TYPE_WAREHOUSE_FULL:
                    return item_create.create_item_count[index];

                // mail announcement
                case EMailContentType.MAIL_CONTENT_TYPE_NOTICE:
                    return 0;

                // ranking reward messages
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_CAREER:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_CAR_MASTER:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_GOLD:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_CLASSICAL:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_RELAY:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_BIG_AWARD:
                case EMailContentType.MAIL_CONTENT_TYPE_RANKING_BIG_MADMAN:
                    // The uint is cast to int, so values above int.MaxValue come back negative;
                    // for example, 3000000000 becomes -1294967296 in an unchecked context.
                    return (int)rank_mail_item.char_mod_value[index];

                default:
                    return 0;
            }
        }
    }


	//ranking reward structure items
    public class CharaRankAwardItem
    {

        public EMRankAwardType type;
        public uint template_idx;
        public uint num;

        /// <summary>
        /// The item block is one type byte followed by two uints, nine bytes in all.
        /// </summary>
        public void FromBin(ByteArray bin)
        {

            byte type_;
            bin.Get_(out type_);
            type = (EMRankAwardType)type_;
            bin.Get_(out template_idx);
            bin.Get_(out num);
        }

        public Byte[] ToBin()
        {
            ByteArray bin = new ByteArray();
            bin.Put((Byte)2);//[1 bytes] 项目类型 1-材料;2-经验值
            bin.Put(4);//[4 bytes] 材料模版id or 经验值值
            bin.Put(1000);//[4 bytes] 材料数量
            return bin.GetData();
        }
    }

	//Ranking Awards structures
    public class CharaRankAwardInfo
    {
        /// <summary>
        /// This static field is writable. Each instance's award_item length is fixed when the
        /// instance is created, but both loops read the current value, so a larger value set later
        /// makes the loops run past the array.
        /// </summary>
        public static int RANK_AWARD_MAX_COUNT = 5;

        public CharRankAwardType instance_type;
        public byte pass_idx;
        /// <summary>
        /// These defaults hold until FromBin overwrites them.
        /// </summary>
        public uint ranking = 500;
        public byte award_count = 1;
        public CharaRankAwardItem[] award_item = new CharaRankAwardItem[RANK_AWARD_MAX_COUNT];
        public void FromBin(ByteArray bin)
        {

            byte type_;
            bin.Get_(out type_);
            instance_type = (CharRankAwardType)type_;
            bin.Get_(out pass_idx);
            bin.Get_(out ranking);
            bin.Get_(out award_count);

            // All five item slots are read whatever award_count says, so award_count is carried as
            // data and does not size the block.
            for (int i = 0; i < RANK_AWARD_MAX_COUNT; ++i)
            {
                award_item[i] = new CharaRankAwardItem();
                award_item[i].FromBin(bin);
            }
        }

        public Byte[] ToBin()
        {
            ByteArray bin = new ByteArray();
            // The header is written in the same order FromBin reads it: type byte, pass_idx,
            // ranking, award_count.
            bin.Put((byte)instance_type);
            bin.Put(pass_idx);
            bin.Put(ranking);
            bin.Put(award_count);

            // Empty slots are filled with a new item before writing, so the block stays fixed
            // length.
            for (int i = 0; i < RANK_AWARD_MAX_COUNT; ++i)
            {
                if (award_item[i] == null)
                    award_item[i] = new CharaRankAwardItem();
                bin.Put(award_item[i].ToBin());
            }

            return bin.GetData();
        }
    }
}
