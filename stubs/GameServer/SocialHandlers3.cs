// Stands in for the game server's chat, rename and signature, activity centre, daily activeness,
// achievement, driver training, rune, notice and rank award mail services, kept in memory for as
// long as the stand-in runs. Register adds the handlers.
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Net;
using zenvodor.app.achievement;
using zenvodor.app.activity;
using zenvodor.app.award;
using zenvodor.app.chat;
using zenvodor.app.item;
using zenvodor.app.rune;
using zenvodor.app.unit;

namespace GameServerStandIn
{
    public static class SocialHandlers3
    {
        public class Achievement
        {
            public byte m_Stage;
            public uint m_Progress;
            public byte m_Drawn;
        }

        public class RuneCell
        {
            public uint m_Rune;
            public CellStateType m_State = CellStateType.CELL_STATE_LOCK;
        }

        public class RankAward
        {
            public ulong m_ID;
            public byte[] m_Info;
        }

        /// <summary>
        /// What the stand-in keeps of one character.
        /// </summary>
        public class State
        {
            public Dictionary<byte, Achievement> m_Achievements = new Dictionary<byte, Achievement>();
            public Dictionary<ActiveType, uint> m_Active = new Dictionary<ActiveType, uint>();
            public int m_SignDay = -1;
            public uint m_DriverExp;
            public ushort m_TrainCount;
            public Dictionary<uint, uint> m_Runes = new Dictionary<uint, uint>();
            public Dictionary<uint, RuneCell> m_Cells;
            public List<RankAward> m_RankAwards = new List<RankAward>();
            public List<uint> m_NoticesTaken = new List<uint>();
        }

        /// <summary>
        /// A fleet channel line kept for RepCarBandChatList.
        /// </summary>
        public class GuildLine
        {
            public string m_Text;
            public uint m_Sender;
            public uint m_Time;
            public string m_Name;
        }

        /// <summary>
        /// Lines a fleet channel keeps for members who come online later.
        /// </summary>
        public const int GuildChatKept = 50;

        private static GameServer s_Server;
        private static Dictionary<uint, State> s_States = new Dictionary<uint, State>();
        private static Dictionary<uint, List<GuildLine>> s_GuildChat = new Dictionary<uint, List<GuildLine>>();
        private static ulong s_NextAwardID = 1;

        public static void Register(GameServer server)
        {
            s_Server = server;
            s_States = new Dictionary<uint, State>();
            s_GuildChat = new Dictionary<uint, List<GuildLine>>();
            s_NextAwardID = 1;
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CHAT, OnReqChat);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CAR_BAND_CHAT_LIST, OnReqCarBandChatList);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CHANE_NAME, OnReqChangeName);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_SIGN_NAME_SETTINGS, OnReqSignName);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_ONLINE_RECEIVE_AWARDS, OnReqOnlineReceiveAwards);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_RECEIVE_VIP_CARD_REWARD, OnReqReceiveVipCardReward);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_AWACD_COST_GIFT, OnReqAwardCostGift);
            server.Register(GameEvent.WebEvent.kMSGIDX_ACTIVE_AWARD, OnReqActiveAward);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_ACTIVE_TEST, OnReqActiveTest);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_ACHIEVEMENT_TEST, OnReqAchievementTest);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_GET_ACHIEVEMENT_AWARD, OnReqGetAchievementAward);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_DRIVER_ENTRY, OnReqDriverEntry);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_DRIVER_TRAIN, OnReqDriverTrain);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_DRIVE_LEVEL, OnReqDriveLevel);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_RUNE_LIST, OnReqRuneList);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_RUNE_CELL, OnReqRuneCell);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_RUNE_CELL_DEBLOCK, OnReqRuneCellDeblock);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_RUNE_FIX, OnReqRuneFix);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_RUNE_UNFIX, OnReqRuneUnfix);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_RUNE_BUY, OnReqRuneBuy);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_RUNE_COMPOSE, OnReqRuneCompose);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_GET_CHAR_NOTICE_LIST, OnReqGetCharNoticeList);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_NOTICE_AWARD, OnReqGetNoticeAward);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_GLOBAL_TIME_RANK_AWARD_LIST, OnReqGlobalTimeRankAwardList);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_GAIN_GLOBAL_TIME_RANK_AWARD, OnReqGainGlobalTimeRankAward);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_TEST_CREATE_GLOBAL_TIEM_RANK_AWARD, OnReqTestCreateGlobalTimeRankAward);
        }

        private static State StateOf(Session session)
        {
            uint charID = session.m_Character.m_Info.char_id;
            lock (s_States)
            {
                return GameServer.EntryOf(s_States, charID);
            }
        }

        /// <summary>
        /// Takes a price in a currency the server takes (3 diamonds, 4 gold coins, 5 honour);
        /// anything else is refused.
        /// </summary>
        private static bool Charge(Session session, uint currency, uint amount)
        {
            if (amount == 0)
            {
                return true;
            }
            return GarageHandlers.Spend(session, currency, amount);
        }

        /// <summary>
        /// Takes a DataSet price "currency_amount" (as DataConfigGame reads it); one the DataSet
        /// lacks costs nothing.
        /// </summary>
        public static bool ChargeDataSet(Session session, string path)
        {
            string[] cost = GarageHandlers.DataSetText(path).Split('_');
            uint currency = 0;
            uint amount = 0;
            if (cost.Length >= 2 && uint.TryParse(cost[0], out currency))
            {
                uint.TryParse(cost[1], out amount);
            }
            return Charge(session, currency, amount);
        }

        /// <summary>
        /// "type|id|value,..." reward groups (as ConfigValueReader.ToRewardList reads them).
        /// </summary>
        public static void GrantList(Session session, string rewards)
        {
            if (string.IsNullOrEmpty(rewards))
            {
                return;
            }
            GarageHandlers.GarageState garage = GarageHandlers.StateOf(session);
            foreach (uint[] reward in RewardGroups(rewards))
            {
                GarageHandlers.Grant(session, garage, reward[0], reward[1], reward[2]);
            }
        }

        /// <summary>
        /// The (type, id, value) of "type|id|value,..." reward groups; a group of fewer than three
        /// numbers is skipped, as ConfigValueReader.ToRewardList skips it.
        /// </summary>
        public static List<uint[]> RewardGroups(string rewards)
        {
            List<uint[]> list = new List<uint[]>();
            foreach (string group in rewards.Split(','))
            {
                string[] parts = group.Split('|');
                uint type;
                uint id;
                uint value;
                if (parts.Length >= 3 && uint.TryParse(parts[0], out type) && uint.TryParse(parts[1], out id) && uint.TryParse(parts[2], out value))
                {
                    list.Add(new uint[] { type, id, value });
                }
            }
            return list;
        }

        private static string ReadString(ByteArray bin, int len)
        {
            return bin.GetStringData(len);
        }

        #region 聊天
        /// <summary>
        /// c2ss.ReqChat { uint chat_type, receiver_idx, ushort data_len, horn_type, ushort slot,
        /// chat_txt[61] }; data_len is the packet length with the real text (header 2 + 13 bytes of
        /// fields), the text starts with its kind digit and ends with a NUL. World and horn lines go
        /// to every player online, fleet lines to the fleet's members online (and are kept for
        /// RepCarBandChatList), private lines to the receiver and the sender, as ss2c.ChatInfo {
        /// uint chat_type, sender_idx, cur_grade (ranked grade), sender_name[25], guild_idx, ushort
        /// chat_size (text + 50), text }.
        /// </summary>
        private static void OnReqChat(Session session, ByteArray bin)
        {
            uint chatType;
            uint receiver;
            ushort dataLen;
            byte hornType;
            ushort slot;
            bin.Get_(out chatType);
            bin.Get_(out receiver);
            bin.Get_(out dataLen);
            bin.Get_(out hornType);
            bin.Get_(out slot);
            byte[] slotText = bin.GetByteArray_(61);
            int textLen = Math.Max(0, Math.Min(61, dataLen - 2 - 13));
            if (textLen == 0)
            {
                return;
            }
            byte[] text = new byte[textLen];
            Array.Copy(slotText, text, textLen);
            CharacterInfoForClient sender = session.m_Character.m_Info;
            List<Session> to = new List<Session>();
            switch ((ChatType)chatType)
            {
                case ChatType.CT_WORLD:
                case ChatType.CT_HORN:
                    foreach (Session other in s_Server.Sessions())
                    {
                        if (other.m_Character != null)
                        {
                            to.Add(other);
                        }
                    }
                    break;
                case ChatType.CT_GUILD:
                    if (sender.group == 0)
                    {
                        return;
                    }
                    foreach (Session other in s_Server.Sessions())
                    {
                        if (other.m_Character != null && other.m_Character.m_Info.group == sender.group)
                        {
                            to.Add(other);
                        }
                    }
                    KeepGuildLine(sender, text);
                    break;
                case ChatType.CT_PRIVATE:
                    foreach (Session other in s_Server.Sessions())
                    {
                        if (other.m_Character != null && (other == session || other.m_Character.m_Info.char_id == receiver))
                        {
                            to.Add(other);
                        }
                    }
                    break;
                default:
                    Console.WriteLine("session " + session.m_ID + ": chat type " + chatType + " not handled");
                    return;
            }
            foreach (Session other in to)
            {
                ByteArray reply = other.Reply(GameEvent.WebEvent.kMSGIDX_CHAT);
                reply.Put(chatType);
                reply.Put(sender.char_id);
                reply.Put(sender.world_grade);
                reply.Put(sender.name, 25);
                reply.Put(sender.group);
                reply.Put((ushort)(text.Length + 50));
                reply.Put(text);
                other.Send(reply);
            }
        }

        /// <summary>
        /// The fleet line without its kind digit and NUL, as the list shows it.
        /// </summary>
        private static void KeepGuildLine(CharacterInfoForClient sender, byte[] text)
        {
            int end = Array.IndexOf(text, (byte)0);
            string line = Encoding.UTF8.GetString(text, 0, end < 0 ? text.Length : end);
            GuildLine kept = new GuildLine();
            kept.m_Text = line.Length > 0 ? line.Substring(1) : line;
            kept.m_Sender = sender.char_id;
            kept.m_Time = GameServer.Now();
            kept.m_Name = sender.name;
            lock (s_GuildChat)
            {
                List<GuildLine> lines;
                if (!s_GuildChat.TryGetValue(sender.group, out lines))
                {
                    lines = new List<GuildLine>();
                    s_GuildChat[sender.group] = lines;
                }
                lines.Add(kept);
                if (lines.Count > GuildChatKept)
                {
                    lines.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// c2ss.ReqCarBandChatList → ss2c.RepCarBandChatList { ushort num, elems: chat_txt[61],
        /// sender_id, send_time, sender_name[25] }: the kept lines of the player's fleet.
        /// </summary>
        private static void OnReqCarBandChatList(Session session, ByteArray bin)
        {
            List<GuildLine> lines = new List<GuildLine>();
            lock (s_GuildChat)
            {
                List<GuildLine> kept;
                if (s_GuildChat.TryGetValue(session.m_Character.m_Info.group, out kept))
                {
                    lines.AddRange(kept);
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CAR_BAND_CHAT_LIST);
            reply.Put((ushort)lines.Count);
            foreach (GuildLine line in lines)
            {
                reply.Put(line.m_Text, 61);
                reply.Put(line.m_Sender);
                reply.Put(line.m_Time);
                reply.Put(line.m_Name, 25);
            }
            session.Send(reply);
        }
        #endregion

        #region 改名与签名
        /// <summary>
        /// c2ss.reqChamgeName { name[25] } → ss2c.repChangeNameOpt { op_type }: 1 renamed, 2 the
        /// same name, 0 refused (empty, taken, or the DataSet PlayerName/Change price
        /// "currency_amount" not paid).
        /// </summary>
        private static void OnReqChangeName(Session session, ByteArray bin)
        {
            string name = ReadString(bin, 25);
            CharacterInfoForClient c = session.m_Character.m_Info;
            byte op;
            if (name == c.name)
            {
                op = 2;
            }
            else if (name.Length == 0 || s_Server.m_Accounts.IsNameTaken(name))
            {
                op = 0;
            }
            else
            {
                if (!ChargeDataSet(session, "DataSet/PlayerName/Change"))
                {
                    op = 0;
                }
                else
                {
                    c.name = name;
                    op = 1;
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CHANGE_NAME_OP_RESULT);
            reply.Put(op);
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.reqSignName { sign_name[91] } → ss2c.repSignNameOpt { op_type 1 }; the player detail
        /// shows the new signature.
        /// </summary>
        private static void OnReqSignName(Session session, ByteArray bin)
        {
            session.m_Character.m_Info.sign_name = ReadString(bin, 91);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_SIGN_NAME_OP_RESULT);
            reply.Put((byte)1);
            session.Send(reply);
        }
        #endregion

        #region 活动中心
        /// <summary>
        /// c2ss.ReqOnlineReceiveAwards { online_type }: the daily sign-in, once a day. The day count
        /// moves on, the LoginReward row of that day (MainType, RewardType, RewardValue) is given,
        /// twice at a VIP level of at least its VipRewardLv,
        /// and ss2c.RepOnlineAwardsData { online_type, op_type accept } answers, after the last
        /// enter day count as NotifyCharModification. Once the day is signed, a waiting VIP login
        /// reward (vip_online_awards) is what the claim takes: the VIPLoginReward row of the day
        /// (RewardType and RewardValue lists) is given and the reply names ONLINE_VIP_TYPE.
        /// </summary>
        private static void OnReqOnlineReceiveAwards(Session session, ByteArray bin)
        {
            byte onlineType;
            bin.Get_(out onlineType);
            State state = StateOf(session);
            int today = (int)(GameServer.Now() / 86400);
            CharacterInfoForClient c = session.m_Character.m_Info;
            if ((OnlineType)onlineType != OnlineType.ONLINE_EVERYDAY_TYPE)
            {
                return;
            }
            if (state.m_SignDay == today)
            {
                if (c.vip_online_awards == 1)
                {
                    c.vip_online_awards = 0;
                    XmlElement vipRow = GarageHandlers.Row("VIPLoginReward", "MainTyoe", c.last_enter_day_count);
                    string[] types = vipRow == null ? new string[0] : vipRow.GetAttribute("RewardType").Split(',');
                    string[] values = vipRow == null ? new string[0] : vipRow.GetAttribute("RewardValue").Split(',');
                    for (int i = 0; i < types.Length && i < values.Length; i++)
                    {
                        GarageHandlers.Grant(session, GarageHandlers.StateOf(session), (uint)RewardElemInfo.Kind.Item, uint.Parse(types[i]), uint.Parse(values[i]));
                    }
                    ByteArray vipReply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO);
                    vipReply.Put((byte)OnlineType.ONLINE_VIP_TYPE);
                    vipReply.Put((byte)OpOnlineAwardsType.OP_TYPE_ONLINE_ACCEPT_AWARDS);
                    session.Send(vipReply);
                }
                return;
            }
            state.m_SignDay = today;
            List<XmlElement> rows = GarageHandlers.Table("LoginReward");
            c.last_enter_day_count = (byte)(rows.Count == 0 ? c.last_enter_day_count + 1 : c.last_enter_day_count % rows.Count + 1);
            c.online_awards = 0;
            XmlElement row = GarageHandlers.Row("LoginReward", "ID", c.last_enter_day_count);
            if (row != null)
            {
                // Twice from the row's VipRewardLv on, as UIActivitySign.OnShowReward shows it.
                uint vipLv = GarageHandlers.UInt(row, "VipRewardLv");
                uint times = vipLv > 0 && c.vip_level >= vipLv ? 2u : 1u;
                GarageHandlers.Grant(session, GarageHandlers.StateOf(session), GarageHandlers.UInt(row, "MainType"), GarageHandlers.UInt(row, "RewardType"), GarageHandlers.UInt(row, "RewardValue") * times);
            }
            GarageHandlers.SendModification(session, UnitModType.UMT_last_enter_day_count, new byte[] { c.last_enter_day_count });
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO);
            reply.Put(onlineType);
            reply.Put((byte)OpOnlineAwardsType.OP_TYPE_ONLINE_ACCEPT_AWARDS);
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqReceiveVipCardReward: a card holder's daily gift (the Reward of the card
        /// activity, Campaign row 3), once until the flag is reset. → the flag as
        /// NotifyCharModification, then ss2c.RepVipCardReward { result 1, or 0 when refused }.
        /// </summary>
        private static void OnReqReceiveVipCardReward(Session session, ByteArray bin)
        {
            CharacterInfoForClient c = session.m_Character.m_Info;
            byte result = 0;
            if (c.vip_card_lv != 0 && !c.has_rec_vip_card_reward)
            {
                c.has_rec_vip_card_reward = true;
                XmlElement row = GarageHandlers.Row("Campaign", "ID", ActivityDataManager.Act_Card);
                GrantList(session, row == null ? null : row.GetAttribute("Reward"));
                GarageHandlers.SendModification(session, UnitModType.UMT_vip_card_has_reward, new byte[] { 1 });
                result = 1;
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_VIP_CARD_REWARD);
            reply.Put(result);
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqAwardCostGift: once diamonds were bought, the recharge gift (the Reward of
        /// Campaign row 2) is given once; the client learns of it by the cost gift count as
        /// NotifyCharModification.
        /// </summary>
        private static void OnReqAwardCostGift(Session session, ByteArray bin)
        {
            CharacterInfoForClient c = session.m_Character.m_Info;
            if (c.total_buy_diamond == 0 || c.cost_gift_count > 0)
            {
                return;
            }
            c.cost_gift_count = 1;
            XmlElement row = GarageHandlers.Row("Campaign", "ID", ActivityDataManager.Act_Recharge);
            GrantList(session, row == null ? null : row.GetAttribute("Reward"));
            GarageHandlers.SendModification(session, UnitModType.UMT_cost_gift_count, new byte[] { c.cost_gift_count });
        }
        #endregion

        #region 活跃度
        /// <summary>
        /// c2ss.ReqActiveTest { type, value }: sets the count of the activeness task type. →
        /// ss2c.RepActiveChange { type, progress event, value }, then the activeness sum (the
        /// Act_Point of the step each Active row has reached) as NotifyCharModification.
        /// </summary>
        private static void OnReqActiveTest(Session session, ByteArray bin)
        {
            byte type;
            uint value;
            bin.Get_(out type);
            bin.Get_(out value);
            SetActive(session, type, value);
        }

        /// <summary>
        /// Adds to the count of the activeness task type, as play moves it (SetActive).
        /// </summary>
        public static void AddActive(Session session, ActiveType type, uint count)
        {
            State state = StateOf(session);
            uint value;
            lock (state)
            {
                state.m_Active.TryGetValue(type, out value);
            }
            SetActive(session, (byte)type, value + count);
        }

        /// <summary>
        /// Sets the count of the activeness task type → RepActiveChange and the sum.
        /// </summary>
        private static void SetActive(Session session, byte type, uint value)
        {
            State state = StateOf(session);
            ushort sum = 0;
            lock (state)
            {
                state.m_Active[(ActiveType)type] = value;
                foreach (XmlElement row in GarageHandlers.Table("Active"))
                {
                    uint count;
                    state.m_Active.TryGetValue((ActiveType)(byte)GarageHandlers.UInt(row, "Type"), out count);
                    string[] targets = row.GetAttribute("Target_Num").Split('|');
                    int step = 0;
                    for (int i = targets.Length - 1; i >= 0; i--)
                    {
                        if (count >= GarageHandlers.UInt(row, "Target_Num", i))
                        {
                            step = i + 1;
                            break;
                        }
                    }
                    sum += (ushort)GarageHandlers.UInt(row, "Act_Point", step);
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_ACTIVE_CHANGE);
            reply.Put(type);
            reply.Put((byte)ActiveUpdataEvent.UPDATA_ACTIVE_EVENT_PROGRESS_COUNT);
            reply.Put(value);
            session.Send(reply);
            session.m_Character.m_Info.active_sum = sum;
            GarageHandlers.SendModification(session, UnitModType.UMT_active_sum, BitConverter.GetBytes(sum));
        }

        /// <summary>
        /// c2ss.ReqActiveAward { rule }: the chest of ActiveReward row rule, once the activeness sum
        /// reaches its Act_Point and it is not taken yet: its reward, the taken flags (bit rule) as
        /// NotifyCharModification, and the counts as ss2c.RepShowActiveList { is_over, ushort
        /// amount, elems: type, value }.
        /// </summary>
        private static void OnReqActiveAward(Session session, ByteArray bin)
        {
            byte rule;
            bin.Get_(out rule);
            CharacterInfoForClient c = session.m_Character.m_Info;
            XmlElement row = GarageHandlers.Row("ActiveReward", "ID", rule);
            if (row == null || rule >= 16 || (c.active_award_flag & (1 << rule)) != 0 || c.active_sum < GarageHandlers.UInt(row, "Act_Point"))
            {
                return;
            }
            c.active_award_flag |= (ushort)(1 << rule);
            GarageHandlers.Grant(session, GarageHandlers.StateOf(session), GarageHandlers.UInt(row, "Reward_Type"), GarageHandlers.UInt(row, "Reward_ID"), GarageHandlers.UInt(row, "Reward_Value"));
            GarageHandlers.SendModification(session, UnitModType.UMT_active_award_flag, BitConverter.GetBytes(c.active_award_flag));
            SendActiveList(session, StateOf(session));
        }

        /// <summary>
        /// ss2c.RepShowActiveList { is_over, ushort amount, elems: type, value }: the activeness counts.
        /// </summary>
        static void SendActiveList(Session session, State state)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_SHOW_ACTIVE_LIST_INFO);
            lock (state)
            {
                reply.Put((byte)1);
                reply.Put((ushort)state.m_Active.Count);
                foreach (KeyValuePair<ActiveType, uint> pair in state.m_Active)
                {
                    reply.Put((byte)pair.Key);
                    reply.Put(pair.Value);
                }
            }
            session.Send(reply);
        }
        #endregion

        #region 成就
        /// <summary>
        /// Called on entering the main scene: ss2c.RepShowAchievementList { ushort amount,
        /// BinAchievementData2C { type, progress_count, achievement_stage, drawAwardFlag } } with
        /// each achievement type of the Achievement table, then ss2c.RepShowActiveList { is_over,
        /// ushort amount, elems: type, value } with the activeness counts (the sum comes with
        /// CharacterInfo).
        /// </summary>
        public static void SendLoginLists(Session session)
        {
            State state = StateOf(session);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_SHOW_ACHIEVEMENT_LIST_INFO);
            lock (state)
            {
                foreach (XmlElement row in GarageHandlers.Table("Achievement"))
                {
                    AchievementOf(state, (byte)GarageHandlers.UInt(row, "MainType"));
                }
                reply.Put((ushort)state.m_Achievements.Count);
                foreach (KeyValuePair<byte, Achievement> pair in state.m_Achievements)
                {
                    reply.Put(pair.Key);
                    reply.Put(pair.Value.m_Progress);
                    reply.Put(pair.Value.m_Stage);
                    reply.Put(pair.Value.m_Drawn);
                }
            }
            session.Send(reply);
            SendActiveList(session, state);
        }

        private static Achievement AchievementOf(State state, byte type)
        {
            Achievement achievement;
            if (!state.m_Achievements.TryGetValue(type, out achievement))
            {
                achievement = new Achievement();
                state.m_Achievements[type] = achievement;
            }
            return achievement;
        }

        /// <summary>
        /// c2ss.ReqAchievementTest { type, progress_count }: sets the progress; the stage is the
        /// highest Progress of the type's Achievement rows whose TargetValue it reaches. →
        /// ss2c.RepAchievementChange { type, event 1 (new stage): stage, progress | event 2:
        /// progress }.
        /// </summary>
        private static void OnReqAchievementTest(Session session, ByteArray bin)
        {
            byte type;
            uint progress;
            bin.Get_(out type);
            bin.Get_(out progress);
            SetAchievement(session, type, progress);
        }

        /// <summary>
        /// Adds to the progress of the achievement type, as play moves it (SetAchievement); with
        /// total set, the progress becomes count itself (a count the character has, such as cars).
        /// </summary>
        public static void AddAchievement(Session session, AchievementType type, uint count, bool total = false)
        {
            State state = StateOf(session);
            uint progress;
            lock (state)
            {
                progress = total ? count : AchievementOf(state, (byte)type).m_Progress + count;
            }
            SetAchievement(session, (byte)type, progress);
        }

        /// <summary>
        /// Sets the progress of the achievement type → RepAchievementChange.
        /// </summary>
        private static void SetAchievement(Session session, byte type, uint progress)
        {
            State state = StateOf(session);
            Achievement achievement;
            bool newStage;
            lock (state)
            {
                achievement = AchievementOf(state, type);
                byte stage = 0;
                foreach (XmlElement row in GarageHandlers.Table("Achievement"))
                {
                    if (GarageHandlers.UInt(row, "MainType") == type && progress >= GarageHandlers.UInt(row, "TargetValue"))
                    {
                        stage = Math.Max(stage, (byte)GarageHandlers.UInt(row, "Progress"));
                    }
                }
                newStage = stage > achievement.m_Stage;
                achievement.m_Progress = progress;
                achievement.m_Stage = Math.Max(stage, achievement.m_Stage);
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE);
            reply.Put(type);
            if (newStage)
            {
                reply.Put((byte)AchievementUpdataEvent.UPDATA_ACHIEVEMENT_EVENT_ACHIEVEMENT_STAGE);
                reply.Put((uint)achievement.m_Stage);
            }
            else
            {
                reply.Put((byte)AchievementUpdataEvent.UPDATA_ACHIEVEMENT_EVENT_PROGRESS_COUNT);
            }
            reply.Put(achievement.m_Progress);
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqGetAchievementAward { type, award_progress }: a reached stage not taken yet
        /// gives the row's RewardValue in gold coins (NotifyCharModification) and answers
        /// ss2c.RepAchievementChange { type, event 3, praise_stage }.
        /// </summary>
        private static void OnReqGetAchievementAward(Session session, ByteArray bin)
        {
            byte type;
            byte progress;
            bin.Get_(out type);
            bin.Get_(out progress);
            State state = StateOf(session);
            XmlElement award = null;
            lock (state)
            {
                Achievement achievement = AchievementOf(state, type);
                if (progress > achievement.m_Stage || progress <= achievement.m_Drawn)
                {
                    return;
                }
                foreach (XmlElement row in GarageHandlers.Table("Achievement"))
                {
                    if (GarageHandlers.UInt(row, "MainType") == type && GarageHandlers.UInt(row, "Progress") == progress)
                    {
                        award = row;
                    }
                }
                achievement.m_Drawn = progress;
            }
            if (award != null)
            {
                GarageHandlers.Earn(session, (uint)UnitModType.UMT_copper, GarageHandlers.UInt(award, "RewardValue"));
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE);
            reply.Put(type);
            reply.Put((byte)AchievementUpdataEvent.UPDATA_ACHIEVEMENT_EVENT_PRAISE_STAGE);
            reply.Put((uint)progress);
            session.Send(reply);
        }
        #endregion

        #region 车手培养
        /// <summary>
        /// c2ss.ReqDriverEntry → ss2c.RepDriverEntry { ushort train_count, curr_exp }.
        /// </summary>
        private static void OnReqDriverEntry(Session session, ByteArray bin)
        {
            State state = StateOf(session);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_DRIVER_ENTRY);
            reply.Put(state.m_TrainCount);
            reply.Put(state.m_DriverExp);
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqDriverTrain: within the VIP row's DriverUp trainings, for the DriverLvCost price
        /// (Level, Count = this training), adds its Once_LevelUp_Exp; the exp of each DriverLv row
        /// reached moves to NextLevelID once the morale reaches the row's Morale (driver level as
        /// NotifyCharModification). Full exp short of that morale refuses training, as the client
        /// checks. → ss2c.RepDriverTrain { multi, add_exp, curr_level,
        /// curr_exp, ushort train_count }; nothing when refused.
        /// </summary>
        private static void OnReqDriverTrain(Session session, ByteArray bin)
        {
            State state = StateOf(session);
            CharacterInfoForClient c = session.m_Character.m_Info;
            XmlElement vip = GarageHandlers.Row("VIP", "ID", c.vip_level);
            XmlElement level = GarageHandlers.Row("DriverLv", "Level", c.driver_lv);
            if (vip == null || level == null || state.m_TrainCount >= GarageHandlers.UInt(vip, "DriverUp")
                || (c.morale < GarageHandlers.UInt(level, "Morale") && state.m_DriverExp >= GarageHandlers.UInt(level, "Exp")))
            {
                return;
            }
            XmlElement cost = null;
            foreach (XmlElement row in GarageHandlers.Table("DriverLvCost"))
            {
                if (GarageHandlers.UInt(row, "Level") == c.driver_lv && GarageHandlers.UInt(row, "Count") == state.m_TrainCount + 1u)
                {
                    cost = row;
                }
            }
            if (cost != null && !Charge(session, GarageHandlers.UInt(cost, "LevelUp_Resource_Type"), GarageHandlers.UInt(cost, "LevelUp_Resource_Value")))
            {
                return;
            }
            uint add = cost == null ? 0 : GarageHandlers.UInt(cost, "Once_LevelUp_Exp");
            byte oldLevel = c.driver_lv;
            state.m_TrainCount++;
            state.m_DriverExp += add;
            XmlElement next = GarageHandlers.Row("DriverLv", "ID", GarageHandlers.UInt(level, "NextLevelID"));
            while (next != null && state.m_DriverExp >= GarageHandlers.UInt(level, "Exp") && c.morale >= GarageHandlers.UInt(level, "Morale"))
            {
                state.m_DriverExp -= GarageHandlers.UInt(level, "Exp");
                c.driver_lv = (byte)GarageHandlers.UInt(next, "Level");
                level = next;
                next = GarageHandlers.Row("DriverLv", "ID", GarageHandlers.UInt(level, "NextLevelID"));
            }
            if (c.driver_lv != oldLevel)
            {
                GarageHandlers.SendModification(session, UnitModType.UMT_driver_level, new byte[] { c.driver_lv });
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_DRIVER_TRAIN);
            reply.Put((byte)1);
            reply.Put(add);
            reply.Put(c.driver_lv);
            reply.Put(state.m_DriverExp);
            reply.Put(state.m_TrainCount);
            session.Send(reply);
        }

        /// <summary>
        /// The level field of a driving ability by its DriveType (0..4, as the requests carry it;
        /// the Driver rows' MainType is one above), with its modification type.
        /// </summary>
        private static bool Ability(CharacterInfoForClient c, byte type, out UnitModType attr)
        {
            switch ((DriveType)type)
            {
                case DriveType.DRIVE_TYPE_REACTION:
                    attr = UnitModType.UMT_reaction_level;
                    return true;
                case DriveType.DRIVE_TYPE_CONTROL:
                    attr = UnitModType.UMT_control_level;
                    return true;
                case DriveType.DRIVE_TYPE_DRIFT:
                    attr = UnitModType.UMT_drift_level;
                    return true;
                case DriveType.DRIVE_TYPE_INJECTION_TWO:
                    attr = UnitModType.UMT_injection_two_level;
                    return true;
                case DriveType.DRIVE_TYPE_INJECTION_ULTIMATE:
                    attr = UnitModType.UMT_injection_ultimate_level;
                    return true;
            }
            attr = UnitModType.UMT_reaction_level;
            return false;
        }

        private static byte LevelOf(CharacterInfoForClient c, UnitModType attr)
        {
            switch (attr)
            {
                case UnitModType.UMT_control_level:
                    return c.control_level;
                case UnitModType.UMT_drift_level:
                    return c.drift_level;
                case UnitModType.UMT_injection_two_level:
                    return c.injection_two_level;
                case UnitModType.UMT_injection_ultimate_level:
                    return c.injection_ultimate_level;
                default:
                    return c.reaction_level;
            }
        }

        private static void SetLevel(CharacterInfoForClient c, UnitModType attr, byte level, bool selected)
        {
            switch (attr)
            {
                case UnitModType.UMT_control_level:
                    if (selected) { c.select_control_level = level; } else { c.control_level = level; }
                    break;
                case UnitModType.UMT_drift_level:
                    if (selected) { c.select_drift_level = level; } else { c.drift_level = level; }
                    break;
                case UnitModType.UMT_injection_two_level:
                    if (selected) { c.select_injection_two_level = level; } else { c.injection_two_level = level; }
                    break;
                case UnitModType.UMT_injection_ultimate_level:
                    if (selected) { c.select_injection_ultimate_level = level; } else { c.injection_ultimate_level = level; }
                    break;
                default:
                    if (selected) { c.select_reaction_level = level; } else { c.reaction_level = level; }
                    break;
            }
        }

        /// <summary>
        /// c2ss.ReqDriveLevel { opt_type, drive_type, level }. Up: the Driver row of the type
        /// (MainType drive_type + 1) at the current level names its NextID and price (UpgradeCost_Type/Value);
        /// paid, the ability takes the next row's level (NotifyCharModification). Select: a level
        /// up to the one owned is chosen for races. → ss2c.RepDriveResult { opt_type, drive_type,
        /// result, ushort level }.
        /// </summary>
        private static void OnReqDriveLevel(Session session, ByteArray bin)
        {
            byte opt;
            byte type;
            byte level;
            bin.Get_(out opt);
            bin.Get_(out type);
            bin.Get_(out level);
            CharacterInfoForClient c = session.m_Character.m_Info;
            UnitModType attr;
            DriveResultType result = DriveResultType.DRIVE_RESULT_TYPE_FAILED;
            ushort now = 0;
            if (Ability(c, type, out attr))
            {
                byte owned = LevelOf(c, attr);
                now = owned;
                if ((DriveLevelOptType)opt == DriveLevelOptType.EDriveLevelOptType_UpLevel)
                {
                    XmlElement row = null;
                    foreach (XmlElement line in GarageHandlers.Table("Driver"))
                    {
                        if (GarageHandlers.UInt(line, "MainType") == type + 1u && GarageHandlers.UInt(line, "Level") == owned)
                        {
                            row = line;
                        }
                    }
                    XmlElement next = row == null ? null : GarageHandlers.Row("Driver", "Id", GarageHandlers.UInt(row, "NextID"));
                    if (next != null && Charge(session, GarageHandlers.UInt(row, "UpgradeCost_Type"), GarageHandlers.UInt(row, "UpgradeCost_Value")))
                    {
                        now = (byte)GarageHandlers.UInt(next, "Level");
                        SetLevel(c, attr, (byte)now, false);
                        GarageHandlers.SendModification(session, attr, new byte[] { (byte)now });
                        result = DriveResultType.DRIVE_RESULT_TYPE_SUCCED;
                    }
                }
                else if ((DriveLevelOptType)opt == DriveLevelOptType.EDriveLevelOptType_Select && level <= owned)
                {
                    SetLevel(c, attr, level, true);
                    now = level;
                    result = DriveResultType.DRIVE_RESULT_TYPE_SUCCED;
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_DRIVE_RESULT);
            reply.Put(opt);
            reply.Put(type);
            reply.Put((byte)result);
            reply.Put(now);
            session.Send(reply);
        }
        #endregion

        #region 秘件
        /// <summary>
        /// The player's cells: one per MysticTree row, locked at first.
        /// </summary>
        private static Dictionary<uint, RuneCell> CellsOf(State state)
        {
            if (state.m_Cells == null)
            {
                state.m_Cells = new Dictionary<uint, RuneCell>();
                foreach (XmlElement row in GarageHandlers.Table("MysticTree"))
                {
                    state.m_Cells[GarageHandlers.UInt(row, "ID")] = new RuneCell();
                }
            }
            return state.m_Cells;
        }

        /// <summary>
        /// The MysticUnit rows of the runes fixed in the player's cells.
        /// </summary>
        public static List<XmlElement> FixedRunes(Session session)
        {
            State state = StateOf(session);
            List<XmlElement> rows = new List<XmlElement>();
            lock (state)
            {
                foreach (RuneCell cell in CellsOf(state).Values)
                {
                    if (cell.m_Rune != 0)
                    {
                        rows.Add(GarageHandlers.Row("MysticUnit", "ID", cell.m_Rune));
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// c2ss.ReqRuneList → ss2c.RepRuneList { ushort amount, elems: rune_idx, rune_count }.
        /// </summary>
        private static void OnReqRuneList(Session session, ByteArray bin)
        {
            State state = StateOf(session);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_RUNE_LIST);
            lock (state)
            {
                reply.Put((ushort)state.m_Runes.Count);
                foreach (KeyValuePair<uint, uint> pair in state.m_Runes)
                {
                    reply.Put(pair.Key);
                    reply.Put(pair.Value);
                }
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqRuneCell → ss2c.RepRuneCellList { ushort amount, elems: cell_idx, fix_rune_idx,
        /// state_type } with the opened cells (the client takes a listed cell as open, UIRune.InitUI,
        /// and adds one when its unlock is answered, RuneDataManager.UnlockCell).
        /// </summary>
        private static void OnReqRuneCell(Session session, ByteArray bin)
        {
            State state = StateOf(session);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_RUNE_CELL);
            lock (state)
            {
                List<KeyValuePair<uint, RuneCell>> cells = new List<KeyValuePair<uint, RuneCell>>(CellsOf(state));
                cells.RemoveAll(pair => pair.Value.m_State == CellStateType.CELL_STATE_LOCK);
                reply.Put((ushort)cells.Count);
                foreach (KeyValuePair<uint, RuneCell> pair in cells)
                {
                    reply.Put(pair.Key);
                    reply.Put(pair.Value.m_Rune);
                    reply.Put((byte)pair.Value.m_State);
                }
            }
            session.Send(reply);
        }

        /// <summary>
        /// ss2c.RepRuneOperateResult { action, result, then by action: DEBLOCK cell_idx, state |
        /// FIX cell_idx, rune_idx | UNFIX cell_idx | BUY rule_idx, rune_idx | COMPOSE rune_idx }.
        /// </summary>
        private static void SendRuneResult(Session session, OperateType action, ResultErrorType result, uint cell, uint rule, uint rune, CellStateType cellState)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_RUNE_OPERATE_RESULT);
            reply.Put((byte)action);
            reply.Put((byte)result);
            switch (action)
            {
                case OperateType.RUNE_OPERATE_DEBLOCK:
                    reply.Put(cell);
                    reply.Put((byte)cellState);
                    break;
                case OperateType.RUNE_OPERATE_FIX:
                    reply.Put(cell);
                    reply.Put(rune);
                    break;
                case OperateType.RUNE_OPERATE_UNFIX:
                    reply.Put(cell);
                    break;
                case OperateType.RUNE_OPERATE_BUY:
                    reply.Put(rule);
                    reply.Put(rune);
                    break;
                case OperateType.RUNE_OPERATE_COMPOSE:
                    reply.Put(rune);
                    break;
            }
            session.Send(reply);
        }

        /// <summary>
        /// Changes the bag count of a rune and writes the RepRuneOperateElem it makes (ADD for a new
        /// rune, CHANGE, or DEL at 0): type, then 8 bytes (rune_idx, rune_count | rune_idx).
        /// </summary>
        private static void AddRune(State state, ByteArray attach, uint rune, int delta)
        {
            uint count;
            bool had = state.m_Runes.TryGetValue(rune, out count);
            long now = Math.Max(0, (long)count + delta);
            if (now == 0)
            {
                state.m_Runes.Remove(rune);
                attach.Put((byte)AttachType.RUNE_OPERATE_ATTACH_DEL);
                attach.Put(rune);
                attach.appendMargin(4);
                return;
            }
            state.m_Runes[rune] = (uint)now;
            attach.Put((byte)(had ? AttachType.RUNE_OPERATE_ATTACH_CHANGE : AttachType.RUNE_OPERATE_ATTACH_ADD));
            attach.Put(rune);
            attach.Put((uint)now);
        }

        /// <summary>
        /// ss2c.RepRuneOperateList { action, ushort num, elems }.
        /// </summary>
        private static void SendRuneAttach(Session session, OperateType action, ushort num, ByteArray elems)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_RUNE_OPERATE_ATTACH);
            reply.Put((byte)action);
            reply.Put(num);
            reply.Put(elems.GetData());
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqRuneCellDeblock { cell_idx, deblock_type }: a locked cell opens for its
        /// MysticTree UnlockCost ("kind_currency_amount") in diamonds, or free once the world grade
        /// reaches its LeagueRank.
        /// </summary>
        private static void OnReqRuneCellDeblock(Session session, ByteArray bin)
        {
            uint cellID;
            byte deblock;
            bin.Get_(out cellID);
            bin.Get_(out deblock);
            State state = StateOf(session);
            CharacterInfoForClient c = session.m_Character.m_Info;
            ResultErrorType result = ResultErrorType.RUNE_ERROR_NONE;
            lock (state)
            {
                RuneCell cell;
                XmlElement row = GarageHandlers.Row("MysticTree", "ID", cellID);
                if (!CellsOf(state).TryGetValue(cellID, out cell) || row == null)
                {
                    result = ResultErrorType.RUNE_ERROR_CELL_IDX;
                }
                else if (cell.m_State != CellStateType.CELL_STATE_LOCK)
                {
                    result = ResultErrorType.RUNE_ERROR_CELL_LOCK;
                }
                else if ((DeblockType)deblock == DeblockType.DeblockType_WorldGrade)
                {
                    if (c.world_grade < GarageHandlers.UInt(row, "LeagueRank"))
                    {
                        result = ResultErrorType.RUNE_ERROR_WROLD_GRADE;
                    }
                }
                else
                {
                    string[] cost = row.GetAttribute("UnlockCost").Split('_');
                    uint currency = 0;
                    uint amount = 0;
                    if (cost.Length < 3 || !uint.TryParse(cost[1], out currency) || !uint.TryParse(cost[2], out amount) || !Charge(session, currency, amount))
                    {
                        result = ResultErrorType.RUNE_ERROR_COIN;
                    }
                }
                if (result == ResultErrorType.RUNE_ERROR_NONE)
                {
                    cell.m_State = CellStateType.CELL_STATE_UNLOCK;
                }
            }
            SendRuneResult(session, OperateType.RUNE_OPERATE_DEBLOCK, result, cellID, 0, 0, CellStateType.CELL_STATE_UNLOCK);
        }

        /// <summary>
        /// c2ss.ReqRuneFix { cell_idx, rune_idx }: an open cell takes one rune of the bag; a filled
        /// cell's rune goes back to the bag first (the rune list's change button, UIRuneList).
        /// </summary>
        private static void OnReqRuneFix(Session session, ByteArray bin)
        {
            uint cellID;
            uint rune;
            bin.Get_(out cellID);
            bin.Get_(out rune);
            State state = StateOf(session);
            ResultErrorType result = ResultErrorType.RUNE_ERROR_NONE;
            ByteArray attach = new ByteArray();
            ushort changes = 1;
            lock (state)
            {
                RuneCell cell;
                if (!CellsOf(state).TryGetValue(cellID, out cell))
                {
                    result = ResultErrorType.RUNE_ERROR_CELL_IDX;
                }
                else if (cell.m_State == CellStateType.CELL_STATE_LOCK)
                {
                    result = ResultErrorType.cell_not_free;
                }
                else if (!state.m_Runes.ContainsKey(rune))
                {
                    result = ResultErrorType.RUNE_ERROR_RUNE_IDX;
                }
                else
                {
                    if (cell.m_State == CellStateType.CELL_STATE_FIXRUNE)
                    {
                        AddRune(state, attach, cell.m_Rune, 1);
                        changes++;
                    }
                    AddRune(state, attach, rune, -1);
                    cell.m_Rune = rune;
                    cell.m_State = CellStateType.CELL_STATE_FIXRUNE;
                }
            }
            SendRuneResult(session, OperateType.RUNE_OPERATE_FIX, result, cellID, 0, rune, CellStateType.CELL_STATE_FIXRUNE);
            if (result == ResultErrorType.RUNE_ERROR_NONE)
            {
                SendRuneAttach(session, OperateType.RUNE_OPERATE_FIX, changes, attach);
            }
        }

        /// <summary>
        /// c2ss.ReqRuneUnfix { cell_idx }: the cell's rune goes back to the bag.
        /// </summary>
        private static void OnReqRuneUnfix(Session session, ByteArray bin)
        {
            uint cellID;
            bin.Get_(out cellID);
            State state = StateOf(session);
            ResultErrorType result = ResultErrorType.RUNE_ERROR_NONE;
            ByteArray attach = new ByteArray();
            lock (state)
            {
                RuneCell cell;
                if (!CellsOf(state).TryGetValue(cellID, out cell))
                {
                    result = ResultErrorType.RUNE_ERROR_CELL_IDX;
                }
                else if (cell.m_State != CellStateType.CELL_STATE_FIXRUNE)
                {
                    result = ResultErrorType.RUNE_ERROR_RUNE_IDX;
                }
                else
                {
                    AddRune(state, attach, cell.m_Rune, 1);
                    cell.m_Rune = 0;
                    cell.m_State = CellStateType.CELL_STATE_UNLOCK;
                }
            }
            SendRuneResult(session, OperateType.RUNE_OPERATE_UNFIX, result, cellID, 0, 0, CellStateType.CELL_STATE_UNLOCK);
            if (result == ResultErrorType.RUNE_ERROR_NONE)
            {
                SendRuneAttach(session, OperateType.RUNE_OPERATE_UNFIX, 1, attach);
            }
        }

        /// <summary>
        /// c2ss.ReqRuneBuy { rule_idx, expend_type, count }: the ShopExchangeRule row's price in
        /// the chosen currency (Buy_Type / Buy_Value) times count, for count times its
        /// Gain_Resource_Value of the rune Gain_Resource_Type.
        /// </summary>
        private static void OnReqRuneBuy(Session session, ByteArray bin)
        {
            uint rule;
            byte expend;
            uint count;
            bin.Get_(out rule);
            bin.Get_(out expend);
            bin.Get_(out count);
            State state = StateOf(session);
            ShopConfigInfo row = GarageHandlers.ShopRow(rule);
            int index = row == null ? -1 : row.Buy_Type.IndexOf(expend);
            ResultErrorType result = ResultErrorType.RUNE_ERROR_NONE;
            uint rune = row == null ? 0 : row.Gain_Resource_Type;
            if (row == null || index < 0 || index >= row.Buy_Value.Count || count == 0 || GarageHandlers.Row("MysticUnit", "ID", rune) == null)
            {
                result = ResultErrorType.RUNE_ERROR_RUNE_IDX;
            }
            else if (!Charge(session, expend, row.Buy_Value[index] * count))
            {
                result = ResultErrorType.RUNE_ERROR_COIN;
            }
            SendRuneResult(session, OperateType.RUNE_OPERATE_BUY, result, 0, rule, rune, CellStateType.CELL_STATE_LOCK);
            if (result != ResultErrorType.RUNE_ERROR_NONE)
            {
                return;
            }
            ByteArray attach = new ByteArray();
            lock (state)
            {
                AddRune(state, attach, rune, (int)(Math.Max(1u, row.Gain_Resource_Value) * count));
            }
            SendRuneAttach(session, OperateType.RUNE_OPERATE_BUY, 1, attach);
        }

        /// <summary>
        /// A rune gift bought in the shop (GarageHandlers.OnShopBuyObject, the goods of the rune
        /// gift activity): count of the rune go to the bag, as a rune buy does.
        /// </summary>
        public static void GiveRunes(Session session, uint rune, uint count)
        {
            State state = StateOf(session);
            ByteArray attach = new ByteArray();
            lock (state)
            {
                AddRune(state, attach, rune, (int)count);
            }
            SendRuneAttach(session, OperateType.RUNE_OPERATE_BUY, 1, attach);
        }

        /// <summary>
        /// c2ss.ReqRuneComposeList { ushort num, elems: rune_idx, count }: three runes of one level
        /// (MysticUnit Level) make one of the first one's NextLevelID, for the first one's
        /// LevelUp_Resource (type_attribute_value, as the compound screen shows it).
        /// </summary>
        private static void OnReqRuneCompose(Session session, ByteArray bin)
        {
            ushort num;
            bin.Get_(out num);
            Dictionary<uint, uint> used = new Dictionary<uint, uint>();
            uint total = 0;
            uint first = 0;
            for (int i = 0; i < num; i++)
            {
                uint rune;
                uint count;
                bin.Get_(out rune);
                bin.Get_(out count);
                uint had;
                used.TryGetValue(rune, out had);
                used[rune] = had + count;
                total += count;
                if (i == 0)
                {
                    first = rune;
                }
            }
            State state = StateOf(session);
            ResultErrorType result = ResultErrorType.RUNE_ERROR_NONE;
            uint made = 0;
            ByteArray attach = new ByteArray();
            lock (state)
            {
                XmlElement firstRow = GarageHandlers.Row("MysticUnit", "ID", first);
                XmlElement next = firstRow == null ? null : GarageHandlers.Row("MysticUnit", "ID", GarageHandlers.UInt(firstRow, "NextLevelID"));
                foreach (KeyValuePair<uint, uint> pair in used)
                {
                    uint had;
                    XmlElement row = GarageHandlers.Row("MysticUnit", "ID", pair.Key);
                    if (!state.m_Runes.TryGetValue(pair.Key, out had) || had < pair.Value || row == null)
                    {
                        result = ResultErrorType.RUNE_ERROR_RUNE_IDX;
                    }
                    else if (GarageHandlers.UInt(row, "Level") != GarageHandlers.UInt(firstRow, "Level"))
                    {
                        result = ResultErrorType.RUNE_ERROR_COMPOSE_LVL;
                    }
                }
                if (result == ResultErrorType.RUNE_ERROR_NONE && total != 3)
                {
                    result = ResultErrorType.RUNE_ERROR_COMPOSE_NUM;
                }
                if (result == ResultErrorType.RUNE_ERROR_NONE && next == null)
                {
                    result = ResultErrorType.RUNE_ERROR_COMPOSE_LVL;
                }
                string[] cost = firstRow == null ? new string[0] : firstRow.GetAttribute("LevelUp_Resource").Split('_');
                if (result == ResultErrorType.RUNE_ERROR_NONE && cost.Length == 3 && !Charge(session, uint.Parse(cost[1]), uint.Parse(cost[2])))
                {
                    result = ResultErrorType.RUNE_ERROR_COIN;
                }
                if (result == ResultErrorType.RUNE_ERROR_NONE)
                {
                    foreach (KeyValuePair<uint, uint> pair in used)
                    {
                        AddRune(state, attach, pair.Key, -(int)pair.Value);
                    }
                    made = GarageHandlers.UInt(next, "ID");
                    AddRune(state, attach, made, 1);
                }
            }
            SendRuneResult(session, OperateType.RUNE_OPERATE_COMPOSE, result, 0, 0, made, CellStateType.CELL_STATE_LOCK);
            if (result == ResultErrorType.RUNE_ERROR_NONE)
            {
                SendRuneAttach(session, OperateType.RUNE_OPERATE_COMPOSE, (ushort)(used.Count + 1), attach);
            }
        }
        #endregion

        #region 公告
        /// <summary>
        /// c2ss.ReqGetCharNoticeList → ss2c NotifyNoticeList { ushort amount, elems:
        /// GameNoticeInfoDB { msg_idx, msg_type, begin_time, end_time, briefly[73], caption[19],
        /// context[256], status, SystemNoticeInfo { require_amount, 3 x (type, value, expend),
        /// award_count, 4 x (type, value, expend) } }, get_type, cooldown, continued_seconds }:
        /// the stand-in posts the rows of Notice.xml as plain notices (ID, Title, Intro, Content),
        /// with the award of a row that names one (Award_Type an EAwardType, 1 item or 2
        /// attribute; Award_ID the item or attribute; Award_Count), to be taken once.
        /// </summary>
        private static void OnReqGetCharNoticeList(Session session, ByteArray bin)
        {
            List<XmlElement> rows = GarageHandlers.Table("Notice");
            State state = StateOf(session);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GAME_NOTICE_LIST);
            reply.Put((ushort)rows.Count);
            foreach (XmlElement row in rows)
            {
                reply.Put(GarageHandlers.UInt(row, "ID"));
                reply.Put((byte)zenvodor.app.game_notice.JalvoLiaNotice.GAME_NOTICE_TYPE_NOTICE);
                reply.Put(GameServer.Now());
                reply.Put(GameServer.Now() + 86400);
                reply.Put(row.GetAttribute("Intro"), 73);
                reply.Put(row.GetAttribute("Title"), 19);
                reply.Put(row.GetAttribute("Content"), 256);
                reply.Put((byte)0);
                reply.appendMargin(4 + 3 * 7);
                uint awardType = GarageHandlers.UInt(row, "Award_Type");
                reply.Put((uint)(awardType > 0 ? 1 : 0));
                reply.Put((byte)awardType);
                reply.Put(GarageHandlers.UInt(row, "Award_ID"));
                reply.Put(GarageHandlers.UInt(row, "Award_Count"));
                reply.appendMargin(3 * 9);
                bool taken;
                lock (state)
                {
                    taken = state.m_NoticesTaken.Contains(GarageHandlers.UInt(row, "ID"));
                }
                reply.Put((byte)(taken ? zenvodor.app.unit.ENoticeGetType.NOTICE_GET_TYPE_ALREADY : zenvodor.app.unit.ENoticeGetType.NOTICE_GET_TYPE_ALLOW_GET));
                reply.Put((uint)0);
                reply.Put((uint)86400);
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqGetNoticeAward { message_idx } → ss2c.NotifyNoticeAwardResult { notice_idx,
        /// result }: the notice's award is given once (NONE); a notice with no award, or one
        /// taken before, fails.
        /// </summary>
        private static void OnReqGetNoticeAward(Session session, ByteArray bin)
        {
            uint id;
            bin.Get_(out id);
            XmlElement row = GarageHandlers.Row("Notice", "ID", id);
            uint awardType = row == null ? 0 : GarageHandlers.UInt(row, "Award_Type");
            State state = StateOf(session);
            bool given = false;
            lock (state)
            {
                if (awardType > 0 && !state.m_NoticesTaken.Contains(id))
                {
                    state.m_NoticesTaken.Add(id);
                    given = true;
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GET_NOTICE_RESULT);
            reply.Put(id);
            reply.Put((byte)(given ? zenvodor.app.unit.ECharNoticeAwardResultType.CHAR_NOTICE_AWARD_RESULT_TYPE_NONE : zenvodor.app.unit.ECharNoticeAwardResultType.CHAR_NOTICE_AWARD_RESULT_TYPE_FAILED));
            session.Send(reply);
            if (!given)
            {
                return;
            }
            if (awardType == (uint)zenvodor.app.game_notice.EAwardType.AWARD_TYPE_ITEM)
            {
                GarageHandlers.AddItem(session, GarageHandlers.StateOf(session), GarageHandlers.UInt(row, "Award_ID"), (ushort)GarageHandlers.UInt(row, "Award_Count"), ItemAction.ITEM_ACTION_CREATE);
            }
            else
            {
                GarageHandlers.Earn(session, GarageHandlers.UInt(row, "Award_ID"), GarageHandlers.UInt(row, "Award_Count"));
            }
        }
        #endregion

        #region 排行奖励邮件
        /// <summary>
        /// CharaRankAwardInfo as written: instance_type, pass_idx, ranking, award_count, then
        /// RANK_AWARD_MAX_COUNT items of { type, template_idx, num }.
        /// </summary>
        private static int RankAwardInfoLength
        {
            get { return 1 + 1 + 4 + 1 + zenvodor.app.mail.CharaRankAwardInfo.RANK_AWARD_MAX_COUNT * 9; }
        }

        /// <summary>
        /// c2ss.ReqTestCreateGlobalTimeRankAward { CharaRankAwardInfo } (developer harness): the
        /// award mail is kept and sent as ss2c.RepRankAwardOpterator { opt_type add, award_idx,
        /// award_info }.
        /// </summary>
        private static void OnReqTestCreateGlobalTimeRankAward(Session session, ByteArray bin)
        {
            RankAward award = new RankAward();
            award.m_Info = bin.GetByteArray_(RankAwardInfoLength);
            State state = StateOf(session);
            lock (state)
            {
                award.m_ID = ((ulong)GameServer.Now() << 32) | s_NextAwardID++;
                state.m_RankAwards.Add(award);
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_RANK_AWARD_OPERATOR);
            reply.Put((byte)1);
            reply.Put(award.m_ID);
            reply.Put(award.m_Info);
            session.Send(reply);
        }

        /// <summary>
        /// A ranking award mail (RaceModeHandlers.SettleCarMasterAwards) with one attribute
        /// reward, kept for the character and, when it is online, sent to it as
        /// ss2c.RepRankAwardOpterator { opt_type add }.
        /// </summary>
        public static void PostRankAward(uint charID, zenvodor.app.mail.CharRankAwardType type, byte pass, uint ranking, uint attr, uint value)
        {
            ByteArray info = new ByteArray();
            info.Put((byte)type);
            info.Put(pass);
            info.Put(ranking);
            info.Put((byte)1);
            info.Put((byte)zenvodor.app.mail.EMRankAwardType.ERank_Award_Attrib);
            info.Put(attr);
            info.Put(value);
            info.appendMargin((zenvodor.app.mail.CharaRankAwardInfo.RANK_AWARD_MAX_COUNT - 1) * 9);
            RankAward award = new RankAward();
            award.m_Info = info.GetData();
            State state;
            lock (s_States)
            {
                state = GameServer.EntryOf(s_States, charID);
            }
            lock (state)
            {
                award.m_ID = ((ulong)GameServer.Now() << 32) | s_NextAwardID++;
                state.m_RankAwards.Add(award);
            }
            Session to = s_Server.Sessions().Find(s => s.m_Character != null && s.m_Character.m_Info.char_id == charID);
            if (to != null)
            {
                ByteArray reply = to.Reply(GameEvent.WebEvent.kMSGIDX_REP_RANK_AWARD_OPERATOR);
                reply.Put((byte)1);
                reply.Put(award.m_ID);
                reply.Put(award.m_Info);
                to.Send(reply);
            }
        }

        /// <summary>
        /// c2ss.ReqGlobalTimeRankAwardList → ss2c.RepRankAwardInfoList { is_finish, ushort amount,
        /// elems: award_idx, award_info }.
        /// </summary>
        private static void OnReqGlobalTimeRankAwardList(Session session, ByteArray bin)
        {
            State state = StateOf(session);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_RANK_AWARD_INFO_LIST);
            lock (state)
            {
                reply.Put((byte)1);
                reply.Put((ushort)state.m_RankAwards.Count);
                foreach (RankAward award in state.m_RankAwards)
                {
                    reply.Put(award.m_ID);
                    reply.Put(award.m_Info);
                }
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqGainGlobalTimeRankAward { award_idx }: the mail's items (1 item template, 2
        /// attribute) are given and the mail goes. → ss2c.RepGainRankAwardResult { result (1
        /// taken, 2 failed), award_idx }.
        /// </summary>
        private static void OnReqGainGlobalTimeRankAward(Session session, ByteArray bin)
        {
            ulong id;
            bin.Get_(out id);
            State state = StateOf(session);
            RankAward award;
            lock (state)
            {
                award = state.m_RankAwards.Find(a => a.m_ID == id);
                if (award != null)
                {
                    state.m_RankAwards.Remove(award);
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GAIN_RANK_AWARD_RESULT);
            reply.Put((byte)(award != null ? 1 : 2));
            reply.Put(id);
            session.Send(reply);
            if (award == null)
            {
                return;
            }
            zenvodor.app.mail.CharaRankAwardInfo info = new zenvodor.app.mail.CharaRankAwardInfo();
            info.FromBin(new ByteArray(award.m_Info));
            GarageHandlers.GarageState garage = GarageHandlers.StateOf(session);
            for (int i = 0; i < info.award_count && i < info.award_item.Length; i++)
            {
                zenvodor.app.mail.CharaRankAwardItem item = info.award_item[i];
                if (item.type == zenvodor.app.mail.EMRankAwardType.ERank_Award_Prop)
                {
                    GarageHandlers.AddItem(session, garage, item.template_idx, (ushort)item.num, ItemAction.ITEM_ACTION_CREATE);
                }
                else if (item.type == zenvodor.app.mail.EMRankAwardType.ERank_Award_Attrib)
                {
                    GarageHandlers.Earn(session, item.template_idx, item.num);
                }
            }
        }
        #endregion
    }
}
