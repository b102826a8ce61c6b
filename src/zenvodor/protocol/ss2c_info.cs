/*
 * Decodes a further set of server-to-client packets: race results, chat, shops, system notices,
 * rankings, car challenges and team challenge data. Each packet class takes a message id in its
 * constructor and reads its fields in wire order from one shared Net.ByteArray cursor in FromBin,
 * after base.FromBin has run. Every nested FromBin moves that same cursor, so a wrong field size
 * or order shifts every read after it. Variable lists take three forms: arrays reused through
 * GrowToFit, arrays sized exactly to the count, and Lists that keep growing. Union-style packets
 * read a leading type byte and then decode only the body that byte selects.
 */
using System;
using System.Collections.Generic;
using static GameEvent;
using Net;
using zenvodor.app.car;
using zenvodor.app.unit;
using zenvodor.app.girl;
using zenvodor.app.scene;
using zenvodor.app.rank;

namespace zenvodor.protocol
{
    public partial class ss2c
    {
        //战斗场次信息
        public class InsResultEle
        {
            /// <summary>
            /// Condition id byte and its value.
            /// </summary>
            public byte condition;
            /// <summary>
            /// Stays at its old value until FromBin runs. There is no count or flag on the wire for
            /// it.
            /// </summary>
            public uint condition_val;

            /// <summary>
            /// Reads a 1-byte condition and then a 4-byte value, 5 bytes per entry. These entries
            /// fill the trailing list of RepInstanceResult.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.condition);
                bin.Get_(out this.condition_val);
            }
        }

        //赛车狂人结果信息
        public class RaceMadManResultInfo
        {
            /// <summary>
            /// A byte rank followed by two uint values. The three fields take 9 bytes, and the
            /// fixed skip that follows in RepInstanceResult is sized to this total.
            /// </summary>
            public byte rank;
            public uint add_score;
            public uint add_honour;
            /// <summary>
            /// Changing the type of any field here changes the byte count that the car master
            /// branch of RepInstanceResult pads around.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.rank);
                bin.Get_(out this.add_score);
                bin.Get_(out this.add_honour);
            }
        }
        //车神挑战
        public class CarMasterChallengeResultInfo
        {
            public byte is_success;
            public uint src_player;
            public uint tar_player;
            public uint cur_player;
            /// <summary>
            /// Filled from a 25-byte slot with whitespace kept, unlike the readers in the other
            /// file that strip it.
            /// </summary>
            public string cur_name;

            /// <summary>
            /// Reads the success byte, three player ids and then the name. The caller adds 4 bytes
            /// of skip after this body.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.is_success);
                bin.Get_(out this.src_player);
                bin.Get_(out this.tar_player);
                bin.Get_(out this.cur_player);
                this.cur_name = bin.GetStringData(25);
            }
        }

        /// <summary>
        /// Team challenge result, ending with a 25-byte name slot.
        /// </summary>
        public class CarTeamChallengeResultInfo
        {
            public byte result_val;
            public uint score;
            public uint src_player;
            public uint tar_player;
            public uint cur_player;
            /// <summary>
            /// Filled from a 25-byte slot. Whitespace is not removed.
            /// </summary>
            public string cur_name;

            /// <summary>
            /// Takes 1 + 4*4 + 25 = 42 bytes, which equals the 42-byte block the other result
            /// branches reach with padding. This is why its branch in RepInstanceResult needs no
            /// skip.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.result_val);
                bin.Get_(out this.score);
                bin.Get_(out this.src_player);
                bin.Get_(out this.tar_player);
                bin.Get_(out this.cur_player);
                this.cur_name = bin.GetStringData(25);
            }
        }

        /** 
        *  @brief 世界联赛的服务器下发表
        * 
        */
        public class WorldClientResult
        {
            /// <summary>
            /// Exactly 3 rank bytes followed by 4 rank uint values, with no counts on the wire.
            /// </summary>
            public byte[] rank = new byte[3];
            /// <summary>
            /// Four uint slots written in place, so the array must keep length 4.
            /// </summary>
            public uint[] rank_list = new uint[4];

            /// <summary>
            /// Reads 3 bytes into rank and then 4 uint values into rank_list, 19 bytes in all. Both
            /// arrays are filled in place, so shorter arrays would throw on indexing.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                byte onebyte;
                for (int i = 0; i < 3; i++)
                {

                    bin.Get_(out onebyte);
                    rank[i] = onebyte;
                }

                uint uintVar;
                for (int j = 0; j < 4; j++)
                {

                    bin.Get_(out uintVar);
                    rank_list[j] = uintVar;
                }
            }
        }
        //战斗结果-[显示-服务器客户端三方定义[0521]]
        public class RepInstanceResult : PackBaseSTC
        {
            /// <summary>
            /// The first of eight fixed fields that every result type shares, ahead of the
            /// type-specific block.
            /// </summary>
            public byte is_finish;//职业生涯-是否是最后一场,
            public byte compition_type;//战斗类型,包含职业生涯的所有类型
            public byte star;//[1,3]
            //男
            public byte cup_amount;//获得大赛奖杯	[结果]
            /// <summary>
            /// A 4-byte field within the shared prefix.
            /// </summary>
            public uint copper;////获得奖励的现金[结果]

            //材料
            public byte material_amount;//获得道具数量
            public uint material_id;//获得物品id
            public uint drawing_id; //右键collect有添加，图纸id
            public uint score;//获得积分

            //赛车狂人结果
            public RaceMadManResultInfo madManResult;
            //车神挑战结果
            public CarMasterChallengeResultInfo carMasterChallengeResult;
            //车队
            public byte carTeamLv;

            /// <summary>
            /// Only the team challenge branch assigns this. After a decode of another type it still
            /// holds whatever an earlier decode left, or null on a new packet.
            /// </summary>
            public CarTeamChallengeResultInfo carTeamChallengeResult;

            /// <summary>
            /// The number of valid entries in elems. Reads past it see stale rows.
            /// </summary>
            public ushort  amount;	//判定数量
            public byte    isFirstWin;
            /// <summary>
            /// Starts with 5 slots. GrowToFit reuses the array when amount fits, so slots past
            /// amount can hold entries from an earlier result.
            /// </summary>
            public InsResultEle[/*amount*/] elems = new InsResultEle[5];
            /// <summary>
            /// Created once and overwritten in place on every decode.
            /// </summary>
            public WorldClientResult worldResult = new WorldClientResult();

            public RepInstanceResult()
            {
                this.header = (ushort)GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT;
            }
            /// <summary>
            /// Each branch reads its own fields and then skips padding, so every result type lines
            /// up on the world result block that follows. The team challenge branch has no skip.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                // After the common header come is_finish, compition_type, star, cup_amount,
                // copper, material_amount, material_id and drawing_id: 1+1+1+1+4+1+4+4 = 17 bytes
                // before the type-specific block.
                base.FromBin(bin);
                bin.Get_(out this.is_finish);//职业生涯-是否是最后一场结果
                bin.Get_(out this.compition_type);//
                bin.Get_(out this.star);
                bin.Get_(out this.cup_amount);
                bin.Get_(out this.copper);
                bin.Get_(out this.material_amount);
                bin.Get_(out this.material_id);
                bin.Get_(out this.drawing_id);
                // The type byte is compared with the enum values cast to byte. Exactly one branch
                // runs, and the final else takes every type not listed.
                if (compition_type == (byte)zenvodor.app.scene.competition_type.CAR_MASTER_COMPETITION)
                {
                    // A new holder is made per decode. The holder fields of the other branches are
                    // left as they were.
                    madManResult = new RaceMadManResultInfo();
                    this.madManResult.FromBin(bin);
                    // Padding after 9 bytes of rank, score and honour.
                    bin.Move(33);
                }
                else if (compition_type == (byte)zenvodor.app.scene.competition_type.PVP_COMPETITION)
                {
                    // Only the PVP branch reads score together with isFirstWin and carTeamLv. In
                    // other branches isFirstWin and carTeamLv keep earlier values.
                    bin.Get_(out score);
                    bin.Get_(out isFirstWin);
                    bin.Get_(out carTeamLv);
                    // Padding after 6 bytes of score, first-win flag and team level.
                    bin.Move(36);
                }
                else if (compition_type == (byte)zenvodor.app.scene.competition_type.CAR_MASTER_CHALLENGE_COMPETITION)
                {
                    // A new challenge holder replaces the earlier one, so references taken from a
                    // previous decode are unaffected.
                    this.carMasterChallengeResult = new CarMasterChallengeResultInfo();
                    this.carMasterChallengeResult.FromBin(bin);
                    // Padding after the 38-byte challenge body: 1 + 4*3 + 25.
                    bin.Move(4);
                }
                else if (compition_type == (byte)zenvodor.app.scene.competition_type.CAR_TEAM_CHALLENGE_COMPETITION)
                {
                    // This branch reads its 42-byte body and moves straight on to the world
                    // result.
                    carTeamChallengeResult = new CarTeamChallengeResultInfo();
                    carTeamChallengeResult.FromBin(bin);
                }
                else
                {
                    // The score field is also used by the PVP branch. Here it is the only value
                    // read before padding.
                    bin.Get_(out score);
                    // Padding after the 4-byte score: 4 + 38 = 42, the same total as the other
                    // branches.
                    bin.Move(38);
                }

                // Because every branch advances 42 bytes, this block starts 17 + 42 = 59 bytes
                // after the common header for every competition type.
                this.worldResult.FromBin(bin);

                // The judgement count comes after the world result. It is the last variable part
                // of the packet.
                bin.Get_(out this.amount);
                this.elems = GrowToFit(this.elems, this.amount);
                // Each entry is newly created, so earlier InsResultEle objects held by callers are
                // not modified.
                for (int i = 0; i < amount; ++i)
                {
                    elems[i] = new InsResultEle();
                    this.elems[i].FromBin(bin);
                }
            }

        }		

        //车神个人聊天结构
        [Serializable]
        public class CarBandChatTxtInfo
        {
            /// <summary>
            /// Filled from a 61-byte slot with whitespace kept.
            /// </summary>
            public string chat_txt;//聊天内容
            public uint sender_id;
            public uint send_time;			
            /// <summary>
            /// Filled from a 25-byte slot with whitespace kept.
            /// </summary>
            public string sender_name;

            /// <summary>
            /// One entry takes 61 + 4 + 4 + 25 = 94 bytes. The text comes before the ids on the
            /// wire.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                // Chat text uses a 61-byte slot, and the sender name a 25-byte slot.
                chat_txt = bin.GetStringData(61);	
                bin.Get_(out this.sender_id);
                bin.Get_(out this.send_time);
               	this.sender_name = bin.GetStringData(25);
            }
        }
        //车神个人聊天数据返回
        [Serializable]
        public class RepCarBandChatList : PackBaseSTC
        {
            /// <summary>
            /// Entries are appended without clearing the list first.
            /// </summary>
            public List<CarBandChatTxtInfo> list = new List<CarBandChatTxtInfo>();
            public RepCarBandChatList()
            {
                // The header is set by direct assignment of the cast id, not through SetHeader.
                header = (ushort)(GameEvent.WebEvent.kMSGIDX_REP_CAR_BAND_CHAT_LIST);
            }
            /// <summary>
            /// The count is a local here, so after several decodes list.Count is the only record of
            /// how many entries have arrived.
            /// </summary>
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);

                ushort num;
                bin.Get_(out num);
                // Each decode adds num entries to the end of the list. Clearing between batches is
                // left to the caller.
                for (int i = 0; i < num; i++)
                {
                    CarBandChatTxtInfo item = new CarBandChatTxtInfo();
                    item.FromBin(bin);

                    list.Add(item);
                }
            }
        }


        //改名状态下发
        [Serializable]
        public class repChangeNameOpt : PackBaseSTC
        {
            public byte op_type;
            public repChangeNameOpt()
            {
                // The packet is only the common header plus one result byte.
                header = (ushort)(GameEvent.WebEvent.kMSGIDX_REP_CHANGE_NAME_OP_RESULT);
            }

            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);

                // The raw byte is kept with no enum cast.
                bin.Get_(out this.op_type);
            }
        }

        //改个性签名
        [Serializable]
        public class repSignNameOpt : PackBaseSTC
        {
            /// <summary>
            /// One result byte, the same shape as repChangeNameOpt under a different message id.
            /// </summary>
            public byte op_type;
            public repSignNameOpt()
            {
                header = (ushort)(GameEvent.WebEvent.kMSGIDX_REP_SIGN_NAME_OP_RESULT);
            }

            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);

                // The raw byte is stored unmapped.
                bin.Get_(out this.op_type);
            }
        }

        /// <summary>
        /// Chat message. The text length is worked out from chat_size, and the first character of
        /// the text holds the content type.
        /// </summary>
        public class ChatInfo : PackBaseSTC
        {
            /// <summary>
            /// Cast from a 4-byte value on the wire, not a single byte.
            /// </summary>
            public zenvodor.app.chat.ChatType chat_type;
            public uint sender_idx;
            public byte cur_grade;
            public string sender_name = string.Empty;
            public uint guild_idx;
            public ushort chat_size;
            /// <summary>
            /// Never filled by this FromBin.
            /// </summary>
            public RepNoticeSystem notice_info;
            public string chat_txt = string.Empty;
            /// <summary>
            /// Set from the first character of the decoded text.
            /// </summary>
            public byte content_type;
            /// <summary>
            /// Never set by this FromBin.
            /// </summary>
            public string pane_name = string.Empty;

            public ChatInfo()
            {
                this.header = ( ushort )GameEvent.WebEvent.kMSGIDX_CHAT;
            }
            /// <summary>
            /// Reads type, sender, grade, name, guild and size, then text whose length comes from
            /// chat_size. The leading digit is then split off into content_type.
            /// </summary>
            public override void FromBin( Net.ByteArray bin )
            {
                base.FromBin( bin );

                // A local with the same name as the field holds the raw 4-byte value until the
                // cast.
                uint chat_type;
                bin.Get_(out chat_type);
                this.chat_type = (zenvodor.app.chat.ChatType) chat_type;
                bin.Get_(out this.sender_idx);

                bin.Get_(out this.cur_grade);
                // The sender name takes a 25-byte slot and keeps its whitespace.
                this.sender_name = bin.GetStringData(25);

                bin.Get_(out this.guild_idx);

                // After the subtraction below, this field no longer holds the wire value. It holds
                // the text byte count.
                bin.Get_(out this.chat_size);

                // Text length = chat_size minus 24 minus 24 minus 2. For example, 100 gives 50. A
                // chat_size below 50 wraps as a ushort.
                chat_size = (ushort)(chat_size - 24 - 24 - sizeof(ushort));
                // Reads exactly chat_size bytes, so the size field must be correct or the
                // following packet data shifts.
                chat_txt = bin.GetStringData(chat_size);

                // Logs the raw text, including the leading type digit, on every decode.
                LogManager.Log(chat_txt);

                // The leading character must be a decimal digit from 0 to 9. An empty text throws
                // on indexing, and a non-digit throws in byte.Parse.
                char[] temptxt = chat_txt.ToCharArray();
                // For example, text "3hello" gives content_type 3 and stored text "hello".
                string tmpile = temptxt[0].ToString();
                content_type = byte.Parse(tmpile);
                // The type digit is dropped from the stored text.
                chat_txt = chat_txt.Substring(1);

            }
        }

        //禁言返回
        public class RepGagResult : PackBaseSTC
        {
            /// <summary>
            /// One status byte, stored raw.
            /// </summary>
            public byte status;
            public RepGagResult()
            {
                this.header = (ushort)(GameEvent.WebEvent.kMSGIDX_REP_GAG_RESULT);
            }
            public override void FromBin(Net.ByteArray bin)
            {
                base.FromBin(bin);
                bin.Get_(out this.status);
            }
        }

        //注入的数据
        public class MysticShopItemInfo
        {
            /// <summary>
            /// Each item takes 4+1+4+4+1+4+1+1 = 20 bytes on the wire.
            /// </summary>
            public uint rule_idx;//规则idx
            public zenvodor.app.item.ItemMainType item_type;//物品类型
            public uint item_id;//物品id
            public uint item_count;//物品数量
            public zenvodor.app.item.UseEffectType buy_type;//购买属性类型，同道具的效果类型
            public uint buy_value;//购买的价格
            public byte is_buy;//是否已购买
            public zenvodor.app.shop.ShopPoolType pool_type;//0普通1注入

            /// <summary>
            /// The three enum fields each come from one byte and are cast without checking the
            /// range.
            /// </summary>
            public void FromBin(Net.ByteArray bin)
            {
                bin.Get_(out this.rule_idx);
                byte u8temp;
                // Read and cast share one line. The same temp byte is reused for the later enum
                // fields.
                bin.Get_(out u8temp); this.item_type = (zenvodor.app.item.ItemMainType)u8temp;
                bin.Get_(out this.item_id);
                bin.Get_(out this.item_count);
                bin.Get_(out u8temp); this.buy_type = (zenvodor.app.item.UseEffectType)u8temp;
                bin.Get_(out this.buy_value);
                // A raw byte flag. No bool conversion is applied.
                bin.Get_(out this.is_buy);
                bin.Get_(out u8temp); this.pool_type = (zenvodor.app.shop.ShopPoolType)u8temp;
            }

            
        }

        /**
         * @brief 奇门商店数据
         * 
         */
        public class RepMysticShop : PackBaseSTC
        {
            /// <summary>
            /// Leads the packet, before the buy type and value.
            /// </summary>
            public uint refresh_time;       // 商店刷新倒计时
            public zenvodor.app.item.UseEffectType buy_type;     // 购买属性类型，同道具的效果类型
            public uint buy_value;      // 购买属性值
            /// <summary>
            /// Holds only the count of the latest decode. itemList can hold more after repeated
            /// decodes.
            /// </summary>
            public ushort num;
            /// <summary>
            /// Items are appended without clearing the list first.
            /// </summary>
            public List<MysticShopItemInfo> itemList = new List<MysticShopItemInfo>();
	
            public RepMysticShop()
            {
                SetHeader( WebEvent.kMSGIDX_REP_MYSTIC_SHOP );
            }

            /// <summary>
            /// The body is refresh time, a one-byte buy type, the buy value, a ushort count and
            /// then 20-byte items.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.refresh_time );
                byte u8temp;
                bin.Get_( out u8temp ); this.buy_type = (zenvodor.app.item.UseEffectType)u8temp;
                bin.Get_( out this.buy_value );

                bin.Get_( out this.num );
                // Each pass adds a new item, so decoding into the same instance twice keeps the
                // first batch.
                for (int i = 0; i < num; i++)
                {
                    MysticShopItemInfo item = new MysticShopItemInfo();
                    item.FromBin( bin );

                    itemList.Add( item );
                }
            }
        }

        /**
         * @brief 请求奇门商店刷新的结果
         * @param
         *
         */
        public class RepRefreshMysticShop : PackBaseSTC
        {
            /// <summary>
            /// The only field this layout adds ahead of the fields it shares with RepMysticShop.
            /// </summary>
            public byte result;     //0成功，1商店刷新时间未到，
            public uint refresh_time;       // 商店刷新倒计时
            public zenvodor.app.item.UseEffectType buy_type;     // 购买属性类型，同道具的效果类型
            public uint buy_value;      // 购买属性值
            public ushort num;
            /// <summary>
            /// Same layout as RepMysticShop, with a result byte added in front. The list is
            /// appended to as well.
            /// </summary>
            public List<MysticShopItemInfo> itemList = new List<MysticShopItemInfo>();
	
            public RepRefreshMysticShop()
            {
                SetHeader( WebEvent.kMSGIDX_REP_MYSTIC_SHOP_REFRESH );
            }

            /// <summary>
            /// Reads the result byte first. The remaining reads match RepMysticShop.FromBin field
            /// for field.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.result );

                bin.Get_( out this.refresh_time );
                byte u8temp;
                bin.Get_( out u8temp ); this.buy_type = (zenvodor.app.item.UseEffectType)u8temp;
                bin.Get_( out this.buy_value );

                bin.Get_( out this.num );
                // Items are appended, the same as in RepMysticShop.
                for (int i = 0; i < num; i++)
                {
                    MysticShopItemInfo item = new MysticShopItemInfo();
                    item.FromBin(bin);

                    itemList.Add( item );
                }
            }
        }
	
        /**
         * @brief 请求购买奇门商店的结果
         * @param
         *
         */
        public class RepMysticShopBuy : PackBaseSTC
        {
            /// <summary>
            /// One result byte followed by the 4-byte rule index.
            /// </summary>
            public byte result;     //0成功，1商店货物已购买，2人民币不足,3
            public uint rule_idx;
	
            public RepMysticShopBuy()
            {
                SetHeader( WebEvent.kMSGIDX_REP_MYSTIC_SHOP_BUY );
            }

            /// <summary>
            /// Two reads: the result byte and then the rule index.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );
                bin.Get_( out this.result );
                bin.Get_( out this.rule_idx );
            }
        }

        /**
         * @brief 下发当前角色在rank_type,time_type的排名
         * 
         */
        public class RepSelfRank : PackBaseSTC
        {
            /// <summary>
            /// Race type, race id and the player's rank.
            /// </summary>
            public byte race_type;
            /// <summary>
            /// One byte, read between race_type and rank.
            /// </summary>
            public byte race_id;
            public uint rank;

            public RepSelfRank()
            {
                SetHeader( WebEvent.kMSGIDX_REP_SELF_RANKING );
            }

            /// <summary>
            /// 1 + 1 + 4 = 6 bytes after the common header.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.race_type );
                bin.Get_( out this.race_id );
                bin.Get_( out this.rank );
            }
        }

        public class RepBigLeagueSelfRank : PackBaseSTC
        {
            /// <summary>
            /// The only payload: one 4-byte rank.
            /// </summary>
            public uint rank;

            public RepBigLeagueSelfRank()
            {
                SetHeader(WebEvent.KMSGIDX_REP_BIG_LEAGUE_SELF_RANK);
            }

            public override void FromBin(ByteArray bin)
            {
                base.FromBin(bin);

                bin.Get_(out this.rank);
            }
        }

        /**
         * @brief 通知打开公告公告，链接活动，弹出alertView
         * 
         */
        public class RepNoticeSystem : PackBaseSTC
        {
            /// <summary>
            /// Selects which one of the holder fields below is filled on decode.
            /// </summary>
            public zenvodor.app.chat.NoticeSystemType type;

            public zenvodor.app.chat.NscBuyCar m_NscBuyCar;// 被<角色名>购买
            public zenvodor.app.chat.NscCollectCarCountMax m_NscCollectCarCountMax;//被<角色名>获取车辆数量达到<数量>
            public zenvodor.app.chat.NscMainThingLevel m_NscMainThingLevel;//<角色名>的<车辆名>的<主件名称>(奖杯)达到<主件等级>也就是5级。
            public zenvodor.app.chat.NscAllMainThingLevel m_NscAllMainThingLevel;//<角色名>的<车辆名>的全部主件(奖杯)达到5级。
            public zenvodor.app.chat.NscPartsLevel m_NscPartsLevel;//<角色名>的<车辆名>的<配件名称>达到<配件等级>
            public zenvodor.app.chat.NscSkillLevel m_NscSkillLevel;//<角色名>的<车辆名>的<技能名称>达到<配件等级>
		
            public zenvodor.app.chat.NscCareerAllMaxStar m_NscCareerAllMaxStar;//<角色名>在<生涯模式1，2，3，4等级>中全部达到五星。
            public zenvodor.app.chat.NscVipLevel m_NscVipLevel;//恭喜<角色名>升级到VIP<VIP等级>
            public zenvodor.app.chat.NscRewardWanted m_NscRewardWanted;//<角色名>在"<赏金生涯的大赛名称>"中获胜。
            public zenvodor.app.chat.NscServicingBulletin m_NscServicingBulletin;//<角色名>进入维护公告的时候的系统公告
            public zenvodor.app.chat.NscIndiana m_NscIndiana;//恭喜<角色名>在<奇门商场挑战中获得<积分>
            public zenvodor.app.chat.NscRankAward m_NscRankAward;//恭喜<角色名>在<活动名称>中获得<对战积分>,<对战积分>,<对战积分>排名奖励	
            public zenvodor.app.chat.NscPvpJoin m_NscPVPType_13;// <名字>已成功加入车队
            public zenvodor.app.chat.NscGroupLevel m_NscGroupLevel;//被<团长名字>的车队提升到< 车队等级 >级

            public zenvodor.app.chat.NscGroupRecruit m_NscGroupRecruit;//车队招募
            public zenvodor.app.chat.NscGroupRank m_NscGroupRank;//车队历史排名
            public zenvodor.app.chat.NscPveRank m_NscPveRank;//个人pve排名
            public zenvodor.app.chat.NscPvpWinStreak m_NscPvpWinStreak;//Pvp连胜
            public zenvodor.app.chat.NscPveAllengeall m_NscPveAllengeall;//玩家Activity挑战数达到8.后发给所有人的全服通知
            public zenvodor.app.chat.NscGroupSetMaster m_NscGroupSetMaster;//团长转让，发送给全服
            public zenvodor.app.chat.NscGroupChallNofityBeAttack m_NscGroupChallNofityBeAttack;//车队挑战被攻击时，服务器发出该系统公告

            public RepNoticeSystem()
            {
                SetHeader(WebEvent.kMSGIDX_REP_NOTICE_SYSTEM);
            }

            /// <summary>
            /// The type byte selects one notice body, which is created only for that type. Unknown
            /// types read nothing further.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                // Each case below creates a new holder only for its own type. Every other holder
                // keeps the reference left by an earlier decode, or null.
                base.FromBin( bin );

                byte u8temp;
                bin.Get_( out u8temp ); this.type = (zenvodor.app.chat.NoticeSystemType)u8temp;

                // The switch on the enum covers each named notice type. The body size is decided
                // entirely by the type's own reader.
                switch (type)
                {
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_BUY_CAR://被<角色名>购买
                        {
                            // A new instance on each matching decode, so an earlier reference held
                            // by a caller is not changed.
                            m_NscBuyCar = new zenvodor.app.chat.NscBuyCar();
                            this.m_NscBuyCar.FromBin(bin);
                        }
                        break;
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_COLLECT_CAR_COUNT_MAX://被<角色名>获取车辆数量达到<数量>
                        {
                            m_NscCollectCarCountMax = new zenvodor.app.chat.NscCollectCarCountMax();
                            this.m_NscCollectCarCountMax.FromBin(bin);
                        }
                        break;
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_MAIN_THING_LEVEL_5://达到<主件等级>也就是5级。
                        {
                            m_NscMainThingLevel = new zenvodor.app.chat.NscMainThingLevel();
                            this.m_NscMainThingLevel.FromBin(bin);
                        }
                        break;
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_CAR_ALL_MAIN_THING_LEVEL_5://的<车辆名>的全部主件达到五级
                        {
                            m_NscAllMainThingLevel = new zenvodor.app.chat.NscAllMainThingLevel();
                            this.m_NscAllMainThingLevel.FromBin(bin);
                        }
                        break;
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_PARTS_LEVEL://达到<配件等级>
                        {
                            m_NscPartsLevel = new zenvodor.app.chat.NscPartsLevel();
                            this.m_NscPartsLevel.FromBin(bin);
                        }
                        break;
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_SKILL_LEVEL://达到<配件等级>
                        {
                            m_NscSkillLevel = new zenvodor.app.chat.NscSkillLevel();
                            this.m_NscSkillLevel.FromBin(bin);
                            
                        }
                        break;
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_CAREER_COMPETITION_ALL_5_STAR://在生涯模式所有大赛全部达到五星[{左邻右舍}]
                        {
                            m_NscCareerAllMaxStar = new zenvodor.app.chat.NscCareerAllMaxStar();
                            m_NscCareerAllMaxStar.FromBin(bin);
                        }
                        break;
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_VIP_LEVEL://第<角色名>成功提升到V<VIP等级>
                        {
                            m_NscVipLevel = new zenvodor.app.chat.NscVipLevel();
                            m_NscVipLevel.FromBin(bin);
                        }
                        break;
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_REWARD_COMPETITION_WANTED:
                        {
                            m_NscRewardWanted = new zenvodor.app.chat.NscRewardWanted();
                            this.m_NscRewardWanted.FromBin( bin );
                        }
                        break;
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_SERVICING_BULLETIN:
                        {
                            m_NscServicingBulletin = new zenvodor.app.chat.NscServicingBulletin();
                            this.m_NscServicingBulletin.FromBin(bin);
                        }
                        break;
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_INDIANA://恭喜<角色名>在<奇门商场挑战中获得<积分>
                        {
                            m_NscIndiana = new zenvodor.app.chat.NscIndiana();
                            this.m_NscIndiana.FromBin(bin);
                        }
                        break;
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_RANK_AWARD://恭喜<角色名>在<活动名称>中获得<对战积分>,<对战积分>,<对战积分>排名奖励
                        {
                            m_NscRankAward = new zenvodor.app.chat.NscRankAward();
                            this.m_NscRankAward.FromBin(bin);
                        }
                        break;
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_PVP_JOIN: //<名字>已成功加入车队
                        {
                            // The field name is odd but the code assigns it the NscPvpJoin body.
                            m_NscPVPType_13 = new zenvodor.app.chat.NscPvpJoin();
                            m_NscPVPType_13.FromBin(bin);
                            
                        }break;
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_GROUP_LEVEL:// 被<团长名字>的车队提升到< 车队等级 >级
                        {
                            m_NscGroupLevel = new zenvodor.app.chat.NscGroupLevel();
                            this.m_NscGroupLevel.FromBin(bin);
                        }break;
                    case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_GROUP_RECRUIT:
                        {
                            m_NscGroupRecruit = new zenvodor.app.chat.NscGroupRecruit();
                            // Like the other cases, this type is decoded entirely by its own
                            // reader.
                            this.m_NscGroupRecruit.FromBin(bin);
                    }
                        break;
                        case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_GROUP_RANK:
                        {
                            m_NscGroupRank = new zenvodor.app.chat.NscGroupRank();
                            this.m_NscGroupRank.FromBin(bin);
                    }
                        break;
                        case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_PVE_RANK:
                        {
                            m_NscPveRank = new zenvodor.app.chat.NscPveRank();
                            this.m_NscPveRank.FromBin(bin);
                    }
                        break;
                        case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_PVP_WIN_STREAK:
                        {
                            m_NscPvpWinStreak = new zenvodor.app.chat.NscPvpWinStreak();
                            this.m_NscPvpWinStreak.FromBin(bin);
                    }
                        break;
						
						 case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_ALLENGE_COMPETITION:
                        {
                            m_NscPveAllengeall = new zenvodor.app.chat.NscPveAllengeall();
                            this.m_NscPveAllengeall.FromBin(bin);
                    }
                        break;
					case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_GROUP_SET_MASTER:						
						{
							m_NscGroupSetMaster = new zenvodor.app.chat.NscGroupSetMaster();
							this.m_NscGroupSetMaster.FromBin(bin);
						}
						break;
					case zenvodor.app.chat.NoticeSystemType.NOTICE_SYSTEM_TYPE_GROUPCHALL_NOFITY_BE_ATTACK:
						{
							m_NscGroupChallNofityBeAttack = new zenvodor.app.chat.NscGroupChallNofityBeAttack();
							// The last listed type. Anything after it in the enum falls through to
							// default.
							m_NscGroupChallNofityBeAttack.FromBin(bin);
						}
						break;
                    // An unlisted type consumes only the type byte, and any body bytes stay unread
                    // in the buffer.
                    default:
                        break;
                }
            }
        }

        /**
         * @brief 线路PVP联赛比赛更新
         * 
         */
        public class NotifyInstanceInfoUpdate : PackBaseSTC
        {
            /// <summary>
            /// Chooses whether m_combat_over or m_combat_player_quit gets a new value.
            /// </summary>
            public zenvodor.app.scene.InstanceEventType type;

            /// <summary>
            /// No case in FromBin assigns this, so it stays null unless set elsewhere.
            /// </summary>
            public zenvodor.app.scene.NotifyInstanceInfoTime m_combat_start;		//比赛开始
            public zenvodor.app.scene.NotifyInstanceInfoOver m_combat_over;		//比赛结束
            public zenvodor.app.scene.NotifyInstanceInfoQuit m_combat_player_quit;	//玩家退出

            public NotifyInstanceInfoUpdate()
            {
                SetHeader(WebEvent.kMSGIDX_REP_INSTANCE_UDPATE);
            }

            /// <summary>
            /// Only the calculation and quit events carry a body. m_combat_start is never filled
            /// here.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );
                byte ui8Temp;
                // The single type byte comes right after the common header.
                bin.Get_( out ui8Temp ); this.type = (zenvodor.app.scene.InstanceEventType)ui8Temp;
                switch(type)
                {
                    case zenvodor.app.scene.InstanceEventType.ET_ING_COMBAT_CALC:
                        {
                            // The calc event fills the over holder with a new instance each time.
                            m_combat_over = new zenvodor.app.scene.NotifyInstanceInfoOver();
                            this.m_combat_over.FromBin( bin );
                        }break;
                    case zenvodor.app.scene.InstanceEventType.ET_ING_PLAYER_QUIT:
                        {
                            m_combat_player_quit = new zenvodor.app.scene.NotifyInstanceInfoQuit();
                            this.m_combat_player_quit.FromBin( bin );
                        }break;
                    // Every other event type ends after the type byte.
                    default:
                        break;
                }
            }
        }

        /**
         * @brief 动态的添加一辆新的赛车
         * 
         */
        public class NotifyRaceCarADD : PackBaseSTC
        {
            /// <summary>
            /// An 8-byte car index, the same width as car_idx in the race car list.
            /// </summary>
            public ulong car_idx;
			public uint car_tid;

            public NotifyRaceCarADD()
            {
                SetHeader( WebEvent.kMSGIDX_RACE_CAR_ADD );
            }

            /// <summary>
            /// 8 + 4 = 12 bytes after the common header.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );
                bin.Get_( out this.car_idx );
				bin.Get_( out this.car_tid );
            }
        }
        
        public class RepClientSettings : PackBaseSTC
        {
            /// <summary>
            /// Created once and refilled in place on every decode.
            /// </summary>
            public zenvodor.app.unit.CharacterClientSettings bin_client_settings = new zenvodor.app.unit.CharacterClientSettings();

            public RepClientSettings()
            {
                SetHeader(WebEvent.kMSGIDX_REP_CLIENT_SETTINGS);
            }

            public override void FromBin(ByteArray bin)
            {
                base.FromBin(bin);

                // The whole body is decoded by the settings type.
                bin_client_settings.FromBin(bin);
            }
        }

        public class RepNewToken : PackBaseSTC
        {
            /// <summary>
            /// Starts empty and is replaced by the decoded string.
            /// </summary>
            public string token = string.Empty;

            public RepNewToken()
            {
                SetHeader(WebEvent.kMSGIDX_REP_NEW_TOKEN);
            }

            public override void FromBin(ByteArray bin)
            {
                base.FromBin(bin);

                // The token uses a fixed 43-byte slot.
                token = bin.GetStringData(43);
            }
        }

        //宝箱公共信息
        public class RepLotteryAwardListBase : PackBaseSTC
        {
            /// <summary>
            /// A finish flag read before the rule index.
            /// </summary>
            public byte is_over;
            public uint rule_idx;
	
            public RepLotteryAwardListBase()
            {
                SetHeader( WebEvent.kMSGIDX_REP_LOTTTERY_AWARD_LIST );
            }

            /// <summary>
            /// 1 + 4 = 5 bytes after the common header.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.is_over );
                bin.Get_( out this.rule_idx );
            }
        }

        //宝箱信息
        public class RepLotteryAwardList : RepLotteryAwardListBase
        {
            /// <summary>
            /// The number of valid slots. Get enforces it.
            /// </summary>
            public ushort    amount;	//一组可领取的奖品数量
            /// <summary>
            /// Twenty preallocated slots, reused when amount fits.
            /// </summary>
            public LottertInfo2C[/*amount*/]  elems = new LottertInfo2C[20];
	
            public RepLotteryAwardList()
            {
            }

            /// <summary>
            /// Guards against stale slots that GrowToFit leaves past amount.
            /// </summary>
            public LottertInfo2C Get( ushort index )
            {
                if (index >= amount)
                    return null;

                return this.elems[index];
            }

            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.amount );
                // A count above 20 swaps in a new array. Below that the old array is reused.
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; i++)
                {
                    this.elems[i] = new LottertInfo2C();
                    this.elems[i].FromBin( bin );
                }
            }
        }

        /// <summary>
        /// Prize slot. An index of 0 is logged as an error, but the slot is kept.
        /// </summary>
        public class LottertInfo2C
        {
            /// <summary>
            /// A 2-byte index, the first field on the wire.
            /// </summary>
            public ushort  lattice_idx;// 奖品格子索引 1~20
            public uint    count;  // 格子中item次数 
            public uint    expend; // 格子中item挖掘花费 

            public LottertInfo2C()
            {
                // Sets the same value the field would default to.
                lattice_idx = 0;
            }
	
            /// <summary>
            /// Each slot takes 2 + 4 + 4 = 10 bytes.
            /// </summary>
            public void FromBin( ByteArray bin )
            {
                bin.Get_( out this.lattice_idx );
                bin.Get_( out this.count );
                bin.Get_( out this.expend );

				// Only logs. The slot is still kept and the loop in the caller goes on.
				if (lattice_idx == 0)
				{
					LogManager.LogError("lattice_idx can't is 0");
				}
            }
        }

        //「result.is_finish == 1」发送完奖品
        //一次翻卡返回后只返回一次
        public class RepIndianaResultBase : PackBaseSTC
        {
            /// <summary>
            /// Has no FromBin override, so the subclass's base call reaches only the common header.
            /// </summary>
            public RepIndianaResultBase()
            {
                SetHeader( WebEvent.kMSGIDX_REP_INDIANA_RESULT );
            }
        }

        //服务器传过来翻牌的奖品列表（由数量限制）
        public class RepIndianaResultList : RepIndianaResultBase
        {
            /// <summary>
            /// The count of valid entries. Get checks it.
            /// </summary>
            public ushort    amount;	//判定数量
            /// <summary>
            /// Sixteen slots are reused until a count above 16 arrives.
            /// </summary>
            public RepCheskEffectElem[/*amount*/]  elems = new RepCheskEffectElem[16];
	
            public RepIndianaResultList()
            {
            }

            /// <summary>
            /// Returns null at or past amount, so stale slots are never handed out.
            /// </summary>
            public RepCheskEffectElem Get( ushort index )
            {
                if (index >= amount)
                {
                    return null;
                }
	
                return this.elems[index];
            }

            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.amount );
                this.elems = GrowToFit(this.elems, this.amount);
                for (uint i = 0; i < amount; i++)
                {
                    this.elems[i] = new RepCheskEffectElem();
                    // Short form: an entry is 5 bytes, or 7 when the type is a specific item or a
                    // rune and the ushort expend follows.
                    this.elems[i].FromBin( bin ,false);
                }
            }
        }

        /// <summary>
        /// Same wire shape as the short form of RepCheskEffectElem: expend follows only for
        /// specific-item or rune effects.
        /// </summary>
        [System.Serializable]
        public class IndianaListElem
        {
            public zenvodor.app.item.UseEffectType effect_type;	//効果類型
            public uint value;      //効果値
            /// <summary>
            /// Read only for the two effect types checked below.
            /// </summary>
            public ushort expend;  //当效果类型是USE_ITEM_EFFECT_SPECIFY_ITEM时，

            /// <summary>
            /// Type byte and uint value, 5 bytes, plus 2 for the two types that carry expend.
            /// </summary>
            public void FromBin(ByteArray bin)
            {
                byte u8Temp;
                bin.Get_(out u8Temp); this.effect_type = (zenvodor.app.item.UseEffectType)u8Temp;
                bin.Get_(out this.value);
                // For any other type, expend keeps whatever value it held before.
                if(effect_type == zenvodor.app.item.UseEffectType.USE_ITEM_EFFECT_SPECIFY_ITEM
                    || effect_type == zenvodor.app.item.UseEffectType.USE_ITEM_EFFECT_RUNE)
                {
                    bin.Get_(out this.expend);
                }
            }
        }

        // 跑男数据请求协议 结果获取
        public class RepCarMasterRankBase : PackBaseSTC
        {
            public byte    is_finish;	// 当前请求发送是否完成
            public byte idx;
            /// <summary>
            /// Read last in the header, after the finish flag and idx.
            /// </summary>
            public uint begin_ranking;		// 开始排名者的排名
	
            public RepCarMasterRankBase()
            {
                SetHeader( WebEvent.kMSGIDX_REP_CAR_MASTER_RANK );
            }

            /// <summary>
            /// 1 + 1 + 4 = 6 bytes after the common header.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.is_finish );
                bin.Get_( out this.idx );
                bin.Get_( out this.begin_ranking);
            }
        }

        public class RepCarMasterRankList : RepCarMasterRankBase
        {
            public ushort    amount;			// 跑男数据请求哥伦比亚的数量
            /// <summary>
            /// Replaced with a new array on each decode.
            /// </summary>
            public zenvodor.app.scene.CarMasterRankItem[/*amount*/]    elems;	//已排序,[1st,...amount] 按排名顺序
	
            public RepCarMasterRankList()
            {
            }

            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.amount );

                // The array is exactly amount long, so looping on Length is the same as looping on
                // amount.
                elems = new zenvodor.app.scene.CarMasterRankItem[this.amount];
                for (int i = 0; i < elems.Length; i++)
                {
                    this.elems[i] = new zenvodor.app.scene.CarMasterRankItem();
                    this.elems[i].FromBin( bin );
                }
            }
        }

        // 跑男数据请求協議 结果获取
        public class RepBigAwardRankBase : PackBaseSTC
        {
            public byte    is_finish;	// 当前请求发送是否完成
            public byte idx;
            public uint  begin_ranking;	// 开始排名者的排名
	
            public RepBigAwardRankBase()
            {
                SetHeader( WebEvent.kMSGIDX_REP_BIG_AWARD_RANK );
            }

            /// <summary>
            /// Same header layout as RepCarMasterRankBase: finish byte, idx byte, 4-byte start
            /// rank.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.is_finish );
                bin.Get_( out this.idx );
                bin.Get_( out this.begin_ranking );
            }
        }

        public class RepBigAwardRankList : RepBigAwardRankBase
        {
            public ushort    amount;	// 跑男数据请求哥伦比亚的数量
            /// <summary>
            /// Replaced with an array of exactly amount entries on each decode.
            /// </summary>
            public zenvodor.app.scene.BigAwardRankItem[/*amount*/]    elems;	//已排序,[1st,...amount] 按排名顺序
	
            public RepBigAwardRankList()
            {
            }

            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.amount );
                // Allocation follows the count, so a zero count gives an empty array and not null.
                elems = new zenvodor.app.scene.BigAwardRankItem[this.amount];
                for (int i = 0; i < elems.Length; i++)
                {
                    this.elems[i] = new zenvodor.app.scene.BigAwardRankItem();
                    this.elems[i].FromBin( bin );
                }
            }
        }

        //第一
        public class RepBigAwardRankFristBase : PackBaseSTC
        {
            public byte is_finish;	// 当前请求发送是否完成
            /// <summary>
            /// Cast from one byte with no range check.
            /// </summary>
            public zenvodor.app.scene.CompetitionType instance_type;	// 大赛类型
	
            public RepBigAwardRankFristBase()
            {
                SetHeader( WebEvent.kMSGIDX_REP_BIG_AWARD_RANK_FRIST );
            }

            /// <summary>
            /// 1 + 1 = 2 bytes after the common header.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.is_finish );
                byte u8Temp;
                bin.Get_( out u8Temp ); this.instance_type = (zenvodor.app.scene.CompetitionType)u8Temp;
            }
        }

        public class RepBigAwardRankFristList : RepBigAwardRankFristBase
        {
            public ushort    amount;		// 跑男数据请求哥伦比亚的数量
            public uint[/*amount*/]    elems;	// 已排序,[1st,...amount] 按排名顺序
	
            public RepBigAwardRankFristList()
            {
            }

            /// <summary>
            /// Reads a ushort count and then that many 4-byte values straight into the new array.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.amount );
                // Ranked character ids as bare uint values, with a fresh array on every decode.
                elems = new uint[this.amount];
                for (int i = 0; i < amount; i++)
                {
                    bin.Get_( out this.elems[i] );
                }
            }
        }

        /**
             * @brief 车位信息
             * 
             */
        public class RepCarChallengeInfoBase : PackBaseSTC
        {
            /// <summary>
            /// A one-byte finish flag, ahead of the car template id.
            /// </summary>
            public byte is_finish;//是否发送完毕
            public uint car_tid;//车辆模版id
	
            public RepCarChallengeInfoBase()
            {
                SetHeader( WebEvent.kMSGIDX_REP_CAR_CHALLENGE_INFO_LIST );
            }

            /// <summary>
            /// 1 + 4 = 5 bytes after the common header.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.is_finish );
                bin.Get_( out this.car_tid );
            }
        }
	
        public class RepCarChallengeInfoList : RepCarChallengeInfoBase
        {
            /// <summary>
            /// The count field for this list.
            /// </summary>
            public ushort   amout;//车辆挑战记录总数量
            public zenvodor.app.scene.CarChallengeInfoEle[/*amout*/]  elems;//记录列表
	
            public RepCarChallengeInfoList()
            {
            }

            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.amout );
                // A new array of exactly amout entries per decode, empty when the count is zero.
                elems = new zenvodor.app.scene.CarChallengeInfoEle[this.amout];
                for (int i = 0; i < amout; i++)
                {
                    elems[i] = new zenvodor.app.scene.CarChallengeInfoEle();
                    elems[i].FromBin( bin );
                }
            }
        }
	
        /**
             * @brief 切换车位结果
             * 
             */
        public class RepComTransferResult : PackBaseSTC
        {
            /// <summary>
            /// Cast from one byte with no range check.
            /// </summary>
            public zenvodor.app.scene.ErrorType is_success;
            public byte avatar_idx;//产生虚拟状态的玩家对应的形象id，客户端发送   		 
            public byte competition_type;
            public uint suit_paint;
            //女
            public BinLookCarGirlData bin_look_car_girl_data=new BinLookCarGirlData();
            /// <summary>
            /// Created once and refilled in place.
            /// </summary>
            public zenvodor.app.scene.CarChallengeInfoDB car_info = new zenvodor.app.scene.CarChallengeInfoDB();

            //车辆涂装
            public SRaceCarColorInfo mColorInfo = new SRaceCarColorInfo();
	
            public RepComTransferResult()
            {
                SetHeader( WebEvent.kMSGIDX_REP_COMPETITION_TRANSFER_RESULT );
            }

            /// <summary>
            /// The car girl block and the car info come before the paint. Colours use the short
            /// form with no ageing times.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                byte u8Temp;
                // Three single bytes lead the body: result, avatar and competition type.
                bin.Get_( out u8Temp ); this.is_success = (zenvodor.app.scene.ErrorType)u8Temp;
                bin.Get_( out this.avatar_idx );
                bin.Get_( out this.competition_type );
                //女
                this.bin_look_car_girl_data.FromBin( bin );
                this.car_info.FromBin( bin );
                // A 4-byte paint value read between the car info and the colours.
                bin.Get_( out suit_paint );
                //车辆涂装
                this.mColorInfo.FromBin2( bin );
            }
        }

        //获得 
        public class RepCarChallengeAwardResult : PackBaseSTC
        {
            /// <summary>
            /// One result byte, then the 4-byte template id.
            /// </summary>
            public byte result_type;//结果类型 0）成功    1）失败
            public uint car_tid;//车辆模版id
	
            public RepCarChallengeAwardResult()
            {
                SetHeader( WebEvent.kMSGIDX_REP_CAR_CHALLENGE_AWARD_RESULT );
            }

            /// <summary>
            /// 1 + 4 = 5 bytes after the common header.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.result_type );
                bin.Get_( out this.car_tid );
            }
        }

        /**
             * @brief 被挑战通知
             * 
             */
        public class NotifyCarChallengeEvent : PackBaseSTC
        {
            /// <summary>
            /// 4 bytes on the wire here, narrower than the 8-byte car index in NotifyRaceCarADD.
            /// </summary>
            public uint car_idx;
            public uint challenger;//挑战者id 
            public string challenger_name;//挑战者名字
	
            public NotifyCarChallengeEvent()
            {
                SetHeader( WebEvent.kMSGIDX_REP_CAR_CHALLENGE_EVENT );
            }

            /// <summary>
            /// Reads 4 + 4 bytes of ids and then a 25-byte name slot.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.car_idx );
                bin.Get_( out this.challenger );
                // Whitespace is not removed from this name.
                this.challenger_name = bin.GetStringData( 25 );
            }
        }

        public class RepLanbetecTopRankBase : PackBaseSTC
        {
            public byte is_finish;
            public byte rank_type;	// 排名类别
            /// <summary>
            /// A 4-byte rank read after the two single bytes.
            /// </summary>
            public uint self_ranking;	// 玩家自己的排名
	
            public RepLanbetecTopRankBase()
            {
                SetHeader( WebEvent.kMSGIDX_REP_LANBETEC_TOP_RANK );
            }

            /// <summary>
            /// 1 + 1 + 4 = 6 bytes after the common header.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.is_finish );
                bin.Get_( out this.rank_type );
                bin.Get_( out this.self_ranking );
            }
        }

        //对手排名
        public class RepLanbetecTopRank : RepLanbetecTopRankBase
        {
            public ushort   amount;
            public zenvodor.app.rank.RepLanbetecTopRankItem[/*amount*/]  elems;	// 已排序,[1st,...amount] 按排名顺序
	
            public RepLanbetecTopRank()
            {
            }

            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.amount );
                // A fresh array of exactly amount entries on each decode.
                elems = new zenvodor.app.rank.RepLanbetecTopRankItem[this.amount];
                for (int i = 0; i < amount; i++)
                {
                    this.elems[i] = new zenvodor.app.rank.RepLanbetecTopRankItem();
                    this.elems[i].FromBin( bin );
                }
            }
        }

        //对手排行·奖金领取
        public class RepLanbetecTopRankAwardBase : PackBaseSTC
        {
            public byte is_finish;
	
            public RepLanbetecTopRankAwardBase()
            {
                SetHeader( WebEvent.kMSGIDX_REP_LANBETEC_TOP_RANK_AWARD );
            }

            /// <summary>
            /// The only header field is the finish byte.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.is_finish );
            }
        }

        //对手排行·奖金领取
        public class RepLanbetecTopRankAwardList : RepLanbetecTopRankAwardBase
        {
            public ushort amount;
            public zenvodor.app.scene.RepLanbetecTopRankAwardItem[/*amount*/]  elems;	// 已排序,[1st,...amount] 按排名顺序
	
            public RepLanbetecTopRankAwardList()
            {
            }

            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.amount );
                // A fresh array of exactly amount entries on each decode.
                elems = new zenvodor.app.scene.RepLanbetecTopRankAwardItem[this.amount];
                for (int i = 0; i < amount; i++)
                {
                    this.elems[i] = new zenvodor.app.scene.RepLanbetecTopRankAwardItem();
                    this.elems[i].FromBin( bin );
                }
            }
        }

        /// <summary>
        /// 合作赛信息返回
        /// </summary>
        public class RepCarTeamChallInfoBase : PackBaseSTC
        {
            public byte is_finish;
            /// <summary>
            /// One byte read after the finish flag.
            /// </summary>
            public byte group_lv;
	
            public RepCarTeamChallInfoBase()
            {
                SetHeader( WebEvent.kMSGIDX_REP_CAR_TEAM_CHALLENGE_GLOBAL_INFO_LIST );
            }

            /// <summary>
            /// 1 + 1 = 2 bytes after the common header.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.is_finish );
                bin.Get_( out this.group_lv );
            }
        }
	
        public class RepCarTeamChallInfoList : RepCarTeamChallInfoBase
        {
            public ushort    amount;//合作赛共8个场次
            public zenvodor.app.scene.CarTeamChallInfoEle[/*amount*/]  elems;//记录列表
	
            public RepCarTeamChallInfoList()
            {
            }

            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.amount );
                // A fresh array per decode, sized from the count read just before.
                elems = new zenvodor.app.scene.CarTeamChallInfoEle[this.amount];
                for (int i = 0; i < amount; i++)
                {
                    elems[i] = new zenvodor.app.scene.CarTeamChallInfoEle();
                    elems[i].FromBin( bin );
                }
            }
        }

        /// <summary>
        /// 合作赛奖励结果
        /// </summary>
        public class RepCarTeamChallAwardResult : PackBaseSTC
        {
            /// <summary>
            /// One result byte, then a 4-byte slot id.
            /// </summary>
            public byte result_type;//结果类型 0）成功    1）失败
            public uint slot_id;
	
            public RepCarTeamChallAwardResult()
            {
                SetHeader( WebEvent.kMSGIDX_REP_CAR_TEAM_CHALLENGE_AWARD_RESULT );
            }

            /// <summary>
            /// 1 + 4 = 5 bytes after the common header.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );
                
                bin.Get_( out this.result_type );
                bin.Get_( out this.slot_id );
            }
        }

        /// <summary>
        /// 赛车商店数据
        /// </summary>
        public class RepCarShopListBase : PackBaseSTC
        {
            public byte is_over;//是否发送完毕
	
            public RepCarShopListBase()
            {
                SetHeader( WebEvent.kMSGIDX_REP_CAR_SHOP_LIST_INFO );
            }

            /// <summary>
            /// The only header field is the over flag.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.is_over );
            }
        }

        /// <summary>
        /// 赛车商店数据
        /// </summary>
        public class RepCarShopList : RepCarShopListBase
        {
            public ushort amount;	//
            public zenvodor.app.item.CarShopData[/*amount*/]  elems;
	
            public RepCarShopList()
            {
            }

            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.amount );
                // A fresh array per decode, empty when the count is zero.
                elems = new zenvodor.app.item.CarShopData[this.amount];
                for (int i = 0; i < amount; i++)
                {
                    elems[i] = new zenvodor.app.item.CarShopData();
                    elems[i].FromBin( bin );
                }
            }
        }

        /// <summary>
        /// 赛车商店-设置倒计时刷新
        /// </summary>
        public class ReqSetCarShopTime : PackBaseSTC
        {
            public uint car_idx;
            public uint time;
	
            /// <summary>
            /// Decoded like the reply packets here, using the kMSGIDX_REQ_CAR_SHOP_TIME id.
            /// </summary>
            public ReqSetCarShopTime()
            {
                SetHeader( WebEvent.kMSGIDX_REQ_CAR_SHOP_TIME );
            }

            /// <summary>
            /// Two 4-byte reads: the car index and then the time.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );
                bin.Get_( out this.car_idx );
                bin.Get_( out this.time );
            }
        }

        public class RepRaceCarSuitPaintResult : PackBaseSTC
        {
            public byte result;// : 1 成功，0不存在此赛车涂装
            public byte op_type; //1请求，2变更
	
            public RepRaceCarSuitPaintResult()
            {
                SetHeader( WebEvent.kMSGIDX_RACE_CAR_SUIT_PAINT_RESULT );
            }

            /// <summary>
            /// Two raw bytes, result then op type, with no enum cast.
            /// </summary>
            public override void FromBin( ByteArray bin )
            {
                base.FromBin( bin );

                bin.Get_( out this.result );
                bin.Get_( out this.op_type );
		
            }
        }

		/**
		  * @brief 回复可捐赠CD
		  * 
		  */
		public class RepCarTeamFundCD : PackBaseSTC{
			public uint cd_time;
	
			public RepCarTeamFundCD()
			{
				SetHeader( WebEvent.kMSGIDX_REP_CAR_TEAM_FUND_CD );
			}
			/// <summary>
			/// The only payload is a 4-byte cooldown.
			/// </summary>
			public override void FromBin( ByteArray bin )
			{
				base.FromBin( bin );
				bin.Get_( out this.cd_time );
			}
		}
		
		/**
		  * @brief 上帝模数
		  * 
		  */
		public class RepEjectTimesEle{
			/// <summary>
			/// A car template followed by exactly 2 uint counters.
			/// </summary>
			public uint car_tid;			

			/// <summary>
			/// Two slots filled in place. The loop bound is taken from this length.
			/// </summary>
			public uint[/*2*/] times_list = new uint[2];

			/// <summary>
			/// Each entry takes 4 + 2*4 = 12 bytes, with no count on the wire for the pair.
			/// </summary>
			public void FromBin( ByteArray bin )
			{
				bin.Get_( out this.car_tid );

				for (int i = 0; i < times_list.Length; i++)
				{
					bin.Get_( out this.times_list[i] );
				}
			}
		}
	
		public class RepSuperEjectTimesList : PackBaseSTC
		{
			public byte is_finish;
			public ushort amount;
			public RepEjectTimesEle[/*amount*/] elems = new RepEjectTimesEle[12];
	
			public RepSuperEjectTimesList()
			{
				// The header is set by direct assignment, not through SetHeader.
				this.header = (ushort)WebEvent.kMSGIDX_REP_SUPER_EJECT_TIMES;
			}

			/// <summary>
			/// Returns null at or past amount, so stale slots from the reused array are never
			/// returned.
			/// </summary>
			public RepEjectTimesEle Get( ushort index )
			{
				if (index >= amount)
				{
					return null;
				}
	
				return this.elems[index];
			}

			public override void FromBin( ByteArray bin )
			{
				base.FromBin( bin );

				bin.Get_( out this.is_finish );
				bin.Get_( out this.amount );
				// Twelve slots are reused until a count above 12 arrives and triggers a new array.
				this.elems = GrowToFit(this.elems, this.amount);
				for (uint i = 0; i < amount; i++)
				{
					this.elems[i] = new RepEjectTimesEle();
					this.elems[i].FromBin( bin );
				}
			}
		}
    }
}
