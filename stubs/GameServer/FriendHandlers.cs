// Stands in for the game server's friend services: following players, the friend list, player
// search and detail, and the daily stamina gift, over every character held, online or not, kept
// in memory for as long as the stand-in runs. Register adds the handlers.
using System;
using System.Collections.Generic;
using Net;
using zenvodor.app.unit;

namespace GameServerStandIn
{
    public static class FriendHandlers
    {
        private static GameServer s_Server;
        /// <summary>
        /// Who each character follows, and whom it has given stamina to today.
        /// </summary>
        private static Dictionary<uint, List<uint>> s_Friends = new Dictionary<uint, List<uint>>();
        private static Dictionary<uint, List<uint>> s_Presented = new Dictionary<uint, List<uint>>();
        private static uint s_PresentReset;

        public static void Register(GameServer server)
        {
            s_Server = server;
            s_Friends = new Dictionary<uint, List<uint>>();
            s_Presented = new Dictionary<uint, List<uint>>();
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_FRIEND_OPERATOR, OnReqFriendOP);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_SEARCH_PLAYER, OnReqSearchPlayer);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_PLAYER_DETAIL_INFO, OnReqPlayerDetailInfo);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_PRESENT_ENERGY, OnReqPresentEnergy);
        }

        /// <summary>
        /// The character of that id (AccountStore), online or not; null for none.
        /// </summary>
        private static CharacterInfoForClient Held(uint charID)
        {
            Character character = s_Server.m_Accounts.FindCharacter(charID);
            return character == null ? null : character.m_Info;
        }

        /// <summary>
        /// The characters of those ids, online or not, in the order given.
        /// </summary>
        private static List<CharacterInfoForClient> HeldOf(List<uint> charIDs)
        {
            List<CharacterInfoForClient> held = new List<CharacterInfoForClient>();
            foreach (uint id in charIDs)
            {
                CharacterInfoForClient info = Held(id);
                if (info != null)
                {
                    held.Add(info);
                }
            }
            return held;
        }

        /// <summary>
        /// The time of the next reset of the stamina gifts: the second of the (UTC) day that DataSet
        /// Friend/Given's third value (count,type,time) names.
        /// </summary>
        private static uint NextPresentReset(uint now)
        {
            string[] given = GarageHandlers.DataSetText("DataSet/Friend/Given").Split(',');
            uint reset = given.Length >= 3 ? uint.Parse(given[2]) % 86400 : 0;
            return now + 86400 - (now + 86400 - reset) % 86400;
        }

        /// <summary>
        /// Whom the character has given stamina to since the last reset; callers lock s_Friends.
        /// </summary>
        private static List<uint> PresentedBy(uint charID)
        {
            uint next = NextPresentReset(GameServer.Now());
            if (next != s_PresentReset)
            {
                s_Presented.Clear();
                s_PresentReset = next;
            }
            return GameServer.EntryOf(s_Presented, charID);
        }

        /// <summary>
        /// FriendlistForClient { char_idx, worth, cup, be_present_energy_count,
        /// be_present_energy_resettime, be_present, pvp_score, vipLv, carrer_open_idx,
        /// classical_total, pic_id, name[25] }; be_present tells whether the asker has given
        /// stamina to this friend today, be_present_energy_resettime the seconds to the next reset.
        /// </summary>
        private static void PutFriend(ByteArray reply, uint asker, CharacterInfoForClient info)
        {
            reply.Put(info.char_id);
            reply.Put(info.morale);
            reply.Put(info.cup);
            reply.Put((byte)0);
            uint now = GameServer.Now();
            reply.Put(NextPresentReset(now) - now);
            reply.Put((byte)(PresentedBy(asker).Contains(info.char_id) ? 1 : 0));
            reply.Put(info.pvp_score);
            reply.Put(info.vip_level);
            reply.Put((byte)0);
            reply.Put((uint)0);
            reply.Put(info.pic_id);
            reply.Put(info.name, 25);
        }

        /// <summary>
        /// ss2c.RepFriendListDetailList { is_finished, ushort num, friends } of the friends, online or not;
        /// also sent on entering the main scene, as the client's friend data waits for it.
        /// </summary>
        public static void SendFriendList(Session session)
        {
            uint self = session.m_Character.m_Info.char_id;
            lock (s_Friends)
            {
                List<CharacterInfoForClient> held = HeldOf(GameServer.EntryOf(s_Friends, self));
                ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_DETAIL_INFO);
                reply.Put((byte)1);
                reply.Put((ushort)held.Count);
                foreach (CharacterInfoForClient info in held)
                {
                    PutFriend(reply, self, info);
                }
                session.Send(reply);
            }
        }

        /// <summary>
        /// c2ss.ReqFriendOP { is_finish, op_type, ushort count, char ids }. Follow and unfollow
        /// answer RepFriendOPResult { opt_type, friend } for each player held; the friend list
        /// request answers RepFriendListDetailList { is_finished, ushort num, friends }; the
        /// player list request answers RepGlobalNameInitList { is_finish, ushort amount, elems:
        /// char_idx, pic_id, group_idx, morale, pvp_score, name[25], group_name[19] } for those
        /// held, on a ranking (RaceModeHandlers.PlayerOf) or robots, with their fleet's name.
        /// </summary>
        private static void OnReqFriendOP(Session session, ByteArray bin)
        {
            byte isFinish;
            byte opType;
            ushort count;
            bin.Get_(out isFinish);
            bin.Get_(out opType);
            bin.Get_(out count);
            List<uint> ids = new List<uint>();
            for (int i = 0; i < count; i++)
            {
                uint id;
                bin.Get_(out id);
                ids.Add(id);
            }
            uint self = session.m_Character.m_Info.char_id;
            lock (s_Friends)
            {
                List<uint> friends = GameServer.EntryOf(s_Friends, self);
                switch ((FriendOperatorType)opType)
                {
                    case FriendOperatorType.eADD_FRIEND:
                    case FriendOperatorType.eREMOVE_FRIEND:
                        foreach (uint id in ids)
                        {
                            CharacterInfoForClient info = Held(id);
                            bool add = (FriendOperatorType)opType == FriendOperatorType.eADD_FRIEND;
                            if (info == null || id == self || friends.Contains(id) == add)
                            {
                                continue;
                            }
                            if (add)
                            {
                                friends.Add(id);
                            }
                            else
                            {
                                friends.Remove(id);
                            }
                            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_OP_RESULT);
                            reply.Put(opType);
                            PutFriend(reply, self, info);
                            session.Send(reply);
                            if (add && !GameServer.EntryOf(s_Friends, id).Contains(self))
                            {
                                // A new follower is told by a friend request mail (accepting it follows back).
                                SocialHandlers.SendRelationMail(session, id, zenvodor.app.mail.EMailContentType.NOTICE_TYPE_ADD_RELATION, 0, 0);
                            }
                        }
                        break;
                    case FriendOperatorType.eREQ_SRV_FRIEND:
                        SendFriendList(session);
                        break;
                    case FriendOperatorType.eREQ_ALL_PLAYER_LIST:
                        {
                            List<CharacterInfoForClient> held = ids.ConvertAll(id => Held(id) ?? RaceModeHandlers.PlayerOf(id)).FindAll(info => info != null);
                            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_NAME_INIT_LIST);
                            reply.Put((byte)1);
                            reply.Put((ushort)held.Count);
                            foreach (CharacterInfoForClient info in held)
                            {
                                reply.Put(info.char_id);
                                reply.Put(info.pic_id);
                                reply.Put(info.group);
                                reply.Put(info.morale);
                                reply.Put(info.pvp_score);
                                reply.Put(info.name, 25);
                                reply.Put(SocialHandlers.FleetName(info.group), 19);
                            }
                            session.Send(reply);
                        }
                        break;
                    default:
                        Console.WriteLine("session " + session.m_ID + ": friend operation " + (FriendOperatorType)opType + " not handled");
                        break;
                }
            }
        }

        /// <summary>
        /// c2ss.ReqSearchPlayer { char_id } → the player's detail with op_type 1; nothing when no
        /// character has that id.
        /// </summary>
        private static void OnReqSearchPlayer(Session session, ByteArray bin)
        {
            // c2ss.ReqFriendSpecialData { idx, data_type } has the same id (5300 + 19): the friends'
            // records of a race, of which the stand-in keeps none (an empty finished list).
            if (bin.Length == 4)
            {
                byte idx;
                bin.Get_(out idx);
                ByteArray list = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_COMP_DATA);
                list.Put((byte)1);
                list.Put(idx);
                list.Put((ushort)0);
                session.Send(list);
                return;
            }
            uint charID;
            bin.Get_(out charID);
            SendDetail(session, charID, 1);
        }

        /// <summary>
        /// c2ss.ReqPlayerDetailInfo { char_id, op_type } → the player's detail with that op_type,
        /// a ranking's robot's too (RaceModeHandlers.PlayerOf).
        /// </summary>
        private static void OnReqPlayerDetailInfo(Session session, ByteArray bin)
        {
            uint charID;
            byte opType;
            bin.Get_(out charID);
            bin.Get_(out opType);
            SendDetail(session, charID, opType, true);
        }

        /// <summary>
        /// ss2c.RepPlayerDetailInfo { op_type, char_id, cup, morale, pvp_times, pvp_win_time,
        /// pvp_score, pic_id, vip_level, gold/silver/copper crown (ushort), reaction, control,
        /// drift, injection two/ultimate levels, world_grade, classify_times,
        /// selected_honor_type, honor_rank, name[25], sign_name[91], group_idx, group_name[19],
        /// achievement stage, 24 car scores, 8 girls (level, lock, ushort exp), 24 car colours
        /// (10 bytes), 24 suit paints }.
        /// </summary>
        private static void SendDetail(Session session, uint charID, byte opType, bool robots = false)
        {
            CharacterInfoForClient info = Held(charID) ?? (robots ? RaceModeHandlers.PlayerOf(charID) : null);
            if (info == null)
            {
                Console.WriteLine("session " + session.m_ID + ": no player " + charID);
                return;
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_ROBOT_REP_PLAYER_DETAIL_INFO);
            reply.Put(opType);
            reply.Put(info.char_id);
            reply.Put(info.cup);
            reply.Put(info.morale);
            reply.Put(info.pvp_total_times);
            reply.Put(info.pvp_win_times);
            reply.Put(info.pvp_score);
            reply.Put(info.pic_id);
            reply.Put(info.vip_level);
            reply.appendMargin(3 * 2 + 9);
            reply.Put(info.name, 25);
            reply.Put(info.sign_name ?? string.Empty, 91);
            reply.Put(info.group);
            reply.Put(SocialHandlers.FleetName(info.group), 19);
            reply.Put((uint)0);
            reply.appendMargin(24 * 4);
            reply.appendMargin(8 * 4);
            reply.appendMargin(24 * 10);
            reply.appendMargin(24 * 4);
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqPresentEnergy { char_id } → ss2c.RepPresentResult { result, char_idx }: only
        /// to a followed player, once each between two reset times; the stamina goes to the friend by mail.
        /// </summary>
        private static void OnReqPresentEnergy(Session session, ByteArray bin)
        {
            uint charID;
            bin.Get_(out charID);
            uint self = session.m_Character.m_Info.char_id;
            PresentResult result;
            lock (s_Friends)
            {
                List<uint> given = PresentedBy(self);
                if (!GameServer.EntryOf(s_Friends, self).Contains(charID))
                {
                    result = PresentResult.eNOT_FRIEND;
                }
                else if (given.Contains(charID))
                {
                    result = PresentResult.eALREADY_PRESENT;
                }
                else
                {
                    given.Add(charID);
                    result = PresentResult.ePRESENT_SUCCESS;
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_PRESENT_RESULT);
            reply.Put((byte)result);
            reply.Put(charID);
            session.Send(reply);
            if (result == PresentResult.ePRESENT_SUCCESS)
            {
                // The gift reaches the friend as a mail carrying one stamina point, taken from the mail.
                SocialHandlers.SendRelationMail(session, charID, zenvodor.app.mail.EMailContentType.NOTICE_TYPE_RELATION_PHYSICAL, (byte)UnitModType.UMT_physical, 1);
            }
        }
    }
}
