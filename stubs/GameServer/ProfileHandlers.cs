// Stands in for the game server's profile services: honour titles won in the top rankings and the
// one chosen to show, and the VIP tier gifts, kept in memory for as long as the stand-in runs.
// Register adds the handlers.
using System.Collections.Generic;
using System.Xml;
using Net;
using zenvodor.app.unit;

namespace GameServerStandIn
{
    public static class ProfileHandlers
    {
        /// <summary>
        /// Places of a top ranking that win its honour title.
        /// </summary>
        public const int HonorPlaces = 3;

        private static Dictionary<uint, RankHonorType> s_Selected = new Dictionary<uint, RankHonorType>();

        public static void Register(GameServer server)
        {
            s_Selected = new Dictionary<uint, RankHonorType>();
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_HONOR_GAIN, OnReqHonorGain);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_HONOR_SELECTED, OnReqHonorSelected);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_RECEIVE_VIP_PRESENT, OnReqReceiveVIPPresent);
        }

        /// <summary>
        /// The honours of the character: its place in the career, morale and PVP top rankings
        /// (the same tables the top rank replies list) when within HonorPlaces, and the PVP score
        /// title, whose grade the client reads from the score.
        /// </summary>
        private static List<KeyValuePair<RankHonorType, byte>> HonorsOf(Session session)
        {
            uint charID = session.m_Character.m_Info.char_id;
            List<KeyValuePair<RankHonorType, byte>> honors = new List<KeyValuePair<RankHonorType, byte>>();
            AddPlace(honors, RankHonorType.RankHonorType_Carrer, charID,
                RaceModeHandlers.TopTable(session, p => RaceModeHandlers.CareerOf(p.m_Info.char_id), n => new uint[] { 40 - 10 * n, 20 - 5 * n }));
            AddPlace(honors, RankHonorType.RankHonorType_Morale, charID,
                RaceModeHandlers.TopTable(session, p => new uint[] { p.m_Info.morale, 0 }, n => new uint[] { 400 - 100 * n, 0 }));
            AddPlace(honors, RankHonorType.RankHonorType_PVP, charID,
                RaceModeHandlers.TopTable(session, p => new uint[] { p.m_Info.pvp_score }, n => new uint[] { 1500 - 300 * n }));
            honors.Add(new KeyValuePair<RankHonorType, byte>(RankHonorType.HonorType_PVP_Score, 0));
            return honors;
        }

        private static void AddPlace(List<KeyValuePair<RankHonorType, byte>> honors, RankHonorType type, uint charID, List<RaceModeHandlers.TopEntry> table)
        {
            int place = table.FindIndex(e => e.m_CharID == charID) + 1;
            if (place >= 1 && place <= HonorPlaces)
            {
                honors.Add(new KeyValuePair<RankHonorType, byte>(type, (byte)place));
            }
        }

        private static RankHonorType SelectedOf(uint charID)
        {
            RankHonorType selected;
            lock (s_Selected)
            {
                s_Selected.TryGetValue(charID, out selected);
            }
            return selected;
        }

        /// <summary>
        /// c2ss.ReqHonorGain → ss2c.RepHonorGainList { selected_type, ushort num, elems:
        /// honor_type, ranking }.
        /// </summary>
        private static void OnReqHonorGain(Session session, ByteArray bin)
        {
            List<KeyValuePair<RankHonorType, byte>> honors = HonorsOf(session);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_HONOR_GAIN);
            reply.Put((byte)SelectedOf(session.m_Character.m_Info.char_id));
            reply.Put((ushort)honors.Count);
            foreach (KeyValuePair<RankHonorType, byte> honor in honors)
            {
                reply.Put((byte)honor.Key);
                reply.Put(honor.Value);
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqHonorSelected { select_type }: an honour the character holds, or none (0), is
        /// shown from now on. → ss2c.RepHonorSelected { is_succ, select_type (the shown one) }.
        /// </summary>
        private static void OnReqHonorSelected(Session session, ByteArray bin)
        {
            byte type;
            bin.Get_(out type);
            uint charID = session.m_Character.m_Info.char_id;
            bool held = type == (byte)RankHonorType.RankHonorType_Invalid
                || HonorsOf(session).Exists(h => h.Key == (RankHonorType)type);
            if (held)
            {
                lock (s_Selected)
                {
                    s_Selected[charID] = (RankHonorType)type;
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_HONOR_SELECTED);
            reply.Put((byte)(held ? 1 : 0));
            reply.Put((byte)SelectedOf(charID));
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqReceiveVIPPresent { ulong reward_flag, bit n for VIP tier n }: a tier the VIP
        /// level reaches, not taken yet, gives the "type|id|value" entries of its VIP row's Reward
        /// and sets its bit of the taken flags (NotifyCharModification); nothing otherwise.
        /// </summary>
        private static void OnReqReceiveVIPPresent(Session session, ByteArray bin)
        {
            ulong flag;
            bin.Get_(out flag);
            CharacterInfoForClient c = session.m_Character.m_Info;
            int tier = 0;
            while (tier < 64 && flag != (1ul << tier))
            {
                tier++;
            }
            if (tier == 0 || tier >= 64 || tier > c.vip_level || (c.vip_forever_reward_flag & flag) != 0)
            {
                return;
            }
            c.vip_forever_reward_flag |= flag;
            XmlElement row = GarageHandlers.Row("VIP", "ID", (uint)tier);
            SocialHandlers3.GrantList(session, row == null ? null : row.GetAttribute("Reward"));
            GarageHandlers.SendModification(session, UnitModType.UMT_vip_forever_reward_flag, System.BitConverter.GetBytes(c.vip_forever_reward_flag));
        }
    }
}
