// Stands in for the game server's race (instance) service: moving into a race scene, the race
// result, the speed check and buying extra time in a race. The result is worked out from what the client
// reports (rank, time) and the client's tables.
using System;
using System.Xml;
using Net;
using zenvodor.app.unit;

namespace GameServerStandIn
{
    public static class RaceHandlers
    {
        public static void Register(GameServer server)
        {
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, OnReqTransfer);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CALC_INSTANCE_RESULT, OnReqCalcInstanceResult);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_VERIFY_INSTANCE_RESULT, OnReqVerifyInstanceResult);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_SPEED_VERIFY, OnReqSpeedVerify);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_INSTANCE_BUY_ITEM, OnReqInstanceBuyItem);
        }

        /// <summary>
        /// c2ss.ReqTransfer { dst_scene_type_idx, ulong dst_scene_obj_idx, bool is_backup,
        /// condition[12] } → ss2c.EnterScene into that scene; a race gets a scene object of its own
        /// and the rule of its mode (RuleOf) as instance_create_rules.sub_rule_type.
        /// </summary>
        private static void OnReqTransfer(Session session, ByteArray bin)
        {
            uint sceneType;
            ulong sceneObj;
            bin.Get_(out sceneType);
            bin.Get_(out sceneObj);
            RaceModeHandlers.NoteTransfer(session, sceneType, bin);
            lock (s_Bought)
            {
                s_Race[session.m_ID] = sceneType;
                s_Bought[session.m_ID] = 0;
            }
            if (sceneObj == 0)
            {
                sceneObj = sceneType == GlobalCacheValueManager.MainUISceneId ? sceneType : ((ulong)session.m_ID << 32) | sceneType;
            }
            Console.WriteLine("session " + session.m_ID + ": transfer to scene " + sceneType);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE);
            reply.Put(0);                   // location.pos.x
            reply.Put(0);                   // location.pos.y
            reply.Put(sceneType);           // location.scene_type_idx
            reply.Put(sceneObj);            // location.scene_obj_idx
            reply.Put(1u);                  // instance_create_rules.max_allow_player_count
            reply.Put((byte)RuleOf(sceneType));  // instance_create_rules.sub_rule_type
            session.Send(reply);
            RaceModeHandlers.SendCompetitions(session, sceneType);
        }

        /// <summary>
        /// The rule a level's scene is created with: its mode's, or for the classic and mad races
        /// (whose levels differ in rule) the level's ExType; none for the main scene.
        /// </summary>
        public static zenvodor.app.scene.InstanceRuleType RuleOf(uint sceneType)
        {
            System.Xml.XmlElement level = GarageHandlers.Row("Instance", "ID", sceneType);
            if (level == null)
            {
                return zenvodor.app.scene.InstanceRuleType.IRT_INVALID;
            }
            switch ((zenvodor.app.scene.CompetitionType)GarageHandlers.UInt(level, "MainType"))
            {
                case zenvodor.app.scene.CompetitionType.eCAREER_COMPETITION: return zenvodor.app.scene.InstanceRuleType.IRT_CARRER;
                case zenvodor.app.scene.CompetitionType.eCAR_MASTER_COMPETITION: return zenvodor.app.scene.InstanceRuleType.IRT_CAR_MASTER;
                case zenvodor.app.scene.CompetitionType.eGOLD_COMPETITION: return zenvodor.app.scene.InstanceRuleType.IRT_GOLD;
                case zenvodor.app.scene.CompetitionType.eRELAY_COMPETITION: return zenvodor.app.scene.InstanceRuleType.IRT_RELAY;
                case zenvodor.app.scene.CompetitionType.eREWARD_COMPETITION: return zenvodor.app.scene.InstanceRuleType.IRT_REWARD;
                case zenvodor.app.scene.CompetitionType.eCARTEAM_COMPETITION: return zenvodor.app.scene.InstanceRuleType.IRT_CAR_TEAM;
                case zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION: return zenvodor.app.scene.InstanceRuleType.IRT_PVP_ARENA;
                case zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION: return zenvodor.app.scene.InstanceRuleType.IRT_BIG_AWARD;
                case zenvodor.app.scene.CompetitionType.eDISTANCE_COMPETITION: return zenvodor.app.scene.InstanceRuleType.IRT_DISTANCE;
                case zenvodor.app.scene.CompetitionType.eDRIFT_COMPETITION: return zenvodor.app.scene.InstanceRuleType.IRT_DRIFT;
                case zenvodor.app.scene.CompetitionType.eCAR_CHALLENGE_COMPETITION: return zenvodor.app.scene.InstanceRuleType.IRT_CAR_CHALLENGE;
                case zenvodor.app.scene.CompetitionType.eCAR_TEAM_CHALL_COMPETITION: return zenvodor.app.scene.InstanceRuleType.IRT_CAR_TEAM_CHALL;
                case zenvodor.app.scene.CompetitionType.eMATERIAL_COMPETITION: return zenvodor.app.scene.InstanceRuleType.IRT_MATERIAL;
                case zenvodor.app.scene.CompetitionType.eBIG_LEAGUE: return zenvodor.app.scene.InstanceRuleType.IRT_LEAGUE;
                case zenvodor.app.scene.CompetitionType.eWORLD_COMPETITION: return zenvodor.app.scene.InstanceRuleType.IRT_WORLD;
                default: return (zenvodor.app.scene.InstanceRuleType)GarageHandlers.UInt(level, "ExType");
            }
        }

        /// <summary>
        /// c2ss.ReqCalcInstanceResult { InstanceResult: instance_type_idx, cost_time (ms),
        /// total_distance, byte ranking, ... } → ss2c.RepInstanceResult: the stars (StarsOf) with
        /// the goals met, the gold coins its result screen shows (ShownRewards) or else the level's
        /// (CharacterHandlers.RaceCopper), score = the time in ms (a fleet race's the metres driven,
        /// counted for the member first), no items; then the entry fee is taken, the gold coins paid
        /// and the screen's other rewards given.
        /// </summary>
        private static void OnReqCalcInstanceResult(Session session, ByteArray bin)
        {
            uint instance;
            uint costTime;
            uint distance;
            byte ranking;
            bin.Get_(out instance);
            bin.Get_(out costTime);
            bin.Get_(out distance);
            bin.Get_(out ranking);
            XmlElement level = GarageHandlers.Row("Instance", "ID", instance);
            System.Collections.Generic.List<uint[]> met = StarsOf(level, ranking, costTime, bin);
            byte star = met != null ? (byte)met.Count : RaceModeHandlers.RankPoints(ranking);
            Console.WriteLine("session " + session.m_ID + ": result of " + instance + ": rank " + ranking + ", " + costTime + " ms, " + star + " stars");

            zenvodor.app.scene.CompetitionType mode = (zenvodor.app.scene.CompetitionType)(level == null ? 0 : GarageHandlers.UInt(level, "MainType"));
            bool fleetRace = mode == zenvodor.app.scene.CompetitionType.eCARTEAM_COMPETITION;
            bool madman = mode == zenvodor.app.scene.CompetitionType.eMADMAN_COMPETITION;
            bool fleetChallenge = mode == zenvodor.app.scene.CompetitionType.eCAR_TEAM_CHALL_COMPETITION;
            bool carChallenge = mode == zenvodor.app.scene.CompetitionType.eCAR_CHALLENGE_COMPETITION;
            bool world = mode == zenvodor.app.scene.CompetitionType.eWORLD_COMPETITION && session.m_Character != null;
            if (world)
            {
                CountWorldRace(session, instance, ranking);
            }
            if (fleetRace)
            {
                // A fleet race scores the metres driven (the distance is in hundredths).
                SocialHandlers.CountFleetRace(session, RaceModeHandlers.ListID(mode, level), distance / 100);
            }
            // A fleet race: its first win on the level and the fleet's level (the result screen's
            // TeamRace.xml row).
            byte firstWin = (byte)(fleetRace && star > 0 && !RaceModeHandlers.HasWon(session.m_Character.m_Info.char_id, instance) ? 1 : 0);
            SocialHandlers.Fleet fleet = fleetRace ? SocialHandlers.FleetOf(session) : null;
            byte fleetLevel = fleet == null ? (byte)0 : fleet.m_Level;
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_RESULT);
            reply.Put((byte)1);             // is_finish
            // compition_type: a madman race's (its block: rank, add_score, add_honour), a fleet race's, a
            // fleet or car challenge's, else an ordinary race
            reply.Put((byte)(madman || fleetRace || fleetChallenge || carChallenge ? mode : 0));
            reply.Put(star);
            reply.Put((byte)0);             // cup_amount
            System.Collections.Generic.List<uint[]> shown = ShownRewards(mode, level, ranking, costTime, distance, bin, fleetLevel, firstWin);
            uint copper = shown == null ? CharacterHandlers.RaceCopper(instance, star) : 0u;
            for (int i = 0; shown != null && i < shown.Count; i++)
            {
                copper += shown[i][0] == 1 && shown[i][1] == (uint)UnitModType.UMT_copper ? shown[i][2] : 0u;
            }
            Console.WriteLine("session " + session.m_ID + ": result of " + instance + " pays " + copper + " gold coins");
            reply.Put(copper);              // copper
            reply.Put((byte)0);             // material_amount
            reply.Put(0u);                  // material_id
            reply.Put(0u);                  // drawing_id
            if (fleetChallenge || carChallenge)
            {
                PutChallenge(session, reply, ranking, costTime, fleetChallenge);
            }
            else
            {
                if (madman)
                {
                    reply.Put(RaceModeHandlers.MadmanPlace(session, instance, costTime, distance, bin));  // rank
                }
                reply.Put(fleetRace ? distance / 100 : costTime);  // score (a madman race's add_score; add_honour 0)
            }
            if (fleetRace)
            {
                // A fleet race's first win, its fleet's level, then the padding of that block.
                reply.Put(firstWin);
                reply.Put(fleetLevel);
                reply.appendMargin(36);
            }
            else if (!fleetChallenge && !carChallenge)
            {
                reply.appendMargin(madman ? 37 : 38);
            }
            PutWorldResult(session, reply, world, ranking);
            reply.Put((ushort)(met == null ? 0 : met.Count));   // amount of star conditions met
            for (int i = 0; met != null && i < met.Count; i++)
            {
                reply.Put((byte)met[i][0]);
                reply.Put(met[i][1]);
            }
            session.Send(reply);
            CharacterHandlers.PayRace(session, instance, ranking, star, copper);
            for (int i = 0; shown != null && i < shown.Count && session.m_Character != null; i++)
            {
                if (shown[i][0] != 1 || shown[i][1] != (uint)UnitModType.UMT_copper)
                {
                    GarageHandlers.Grant(session, GarageHandlers.StateOf(session), shown[i][0], shown[i][1], shown[i][2]);
                }
            }
            if (world)
            {
                PayWorldPlace(session, ranking);
            }
            if (fleetChallenge && session.m_Character != null)
            {
                // A fleet challenge counts against the VIP row's ChallengeRace.
                session.m_Character.m_Info.car_team_chall_fight_times++;
                GarageHandlers.SendModification(session, UnitModType.UMT_car_team_chall_fight_times,
                    BitConverter.GetBytes(session.m_Character.m_Info.car_team_chall_fight_times));
            }
            System.Collections.Generic.List<uint[]> pickups = Pickups(bin);
            PayPickups(session, pickups, 1);
            RaceModeHandlers.Record(session, instance, costTime, distance, ranking, copper, star, bin, pickups);
        }

        /// <summary>
        /// The rewards (InstanceReward RewardType, id, value) the result screen of an owners',
        /// classic, car challenge, fleet challenge or material race shows, by that screen's rules:
        /// the owners' race (UIResultOwner, once the result has a score) the first reward of each
        /// InstanceReward row of its MainType and Index 1 (its start screen leaves the level index
        /// 0); a classic race (UIResultClassicNew) its rule's (ExType) DataSet bar reward of the
        /// finish bought (buy_finish_count) and the highest InstanceReward tier of the rule its
        /// measure reached; a fleet challenge (UIResultCarTeamChallenge) the level's reward when won;
        /// a car challenge (UIResultCarMasterChallenge), a material race (UIResultCount, its
        /// pickups only) and a world league race (UIResultWorldLeague, its place's MatchReward
        /// only, PayWorldPlace) none; the distance and drift challenges (UIResultDistanceChallenge,
        /// UIResultDriftChallenge) as the owners' race (their one level is their list's 0), a
        /// madman race (UIResultMad) its rule's tier as a classic race, with no bar reward; a fleet
        /// race (UIResultCarTeamNew) the TeamRace row of the fleet's level, the race's index and
        /// Type 6: its Reward on the level's first win, else its NormalReward (none when Reward is
        /// empty). Null for the other modes (RaceCopper). bin stands at drift_distance and is left
        /// there.
        /// </summary>
        private static System.Collections.Generic.List<uint[]> ShownRewards(zenvodor.app.scene.CompetitionType mode, XmlElement level, byte ranking, uint costTime, uint distance, ByteArray bin, byte fleetLevel, byte firstWin)
        {
            System.Collections.Generic.List<uint[]> shown = new System.Collections.Generic.List<uint[]>();
            if (mode == zenvodor.app.scene.CompetitionType.eCAR_MASTER_COMPETITION || mode == zenvodor.app.scene.CompetitionType.eDISTANCE_COMPETITION
                || mode == zenvodor.app.scene.CompetitionType.eDRIFT_COMPETITION)
            {
                foreach (XmlElement row in GarageHandlers.Table("InstanceReward"))
                {
                    if (costTime > 0 && GarageHandlers.UInt(row, "MainType") == (uint)mode && GarageHandlers.UInt(row, "Index") == 1)
                    {
                        shown.Add(new uint[] { GarageHandlers.UInt(row, "RewardType"), GarageHandlers.UInt(row, "RewardID"), GarageHandlers.UInt(row, "RewardValue") });
                    }
                }
            }
            else if (mode == zenvodor.app.scene.CompetitionType.eCLASSICAL_COMPETITION || mode == zenvodor.app.scene.CompetitionType.eMADMAN_COMPETITION)
            {
                int at = bin.mRP;
                uint drift;
                ushort skip16, levelOneN2, levelTwoN2;
                byte thirdN2, finish;
                bin.Get_(out drift);
                bin.Get_(out skip16);       // crash_count
                bin.Get_(out levelOneN2);
                bin.Get_(out levelTwoN2);
                bin.mRP = at + 34;
                bin.Get_(out thirdN2);      // trigger_third_N2
                bin.mRP = at + 41 + 64;
                bin.Get_(out finish);       // buy_finish_count
                bin.mRP = at;
                uint rule = GarageHandlers.UInt(level, "ExType");
                string[] bars = { "TimeRaceBuyReward", "DriftRaceBuyReward", "N2ORaceBuyReward" };
                string[] bar = rule >= (uint)JalvoLiaRuleType.None && rule <= (uint)JalvoLiaRuleType.No2 && finish > 0
                    ? GarageHandlers.DataSetText("DataSet/ClassicRace/" + bars[rule - (uint)JalvoLiaRuleType.None]).Split(',') : new string[0];
                if (bar.Length > 0)
                {
                    foreach (string entry in bar[Math.Min(finish, (byte)2) - 1].Split('|'))
                    {
                        string[] parts = entry.Split('_');
                        shown.Add(new uint[] { uint.Parse(parts[0]), uint.Parse(parts[1]), uint.Parse(parts[2]) });
                    }
                }
                uint[] measures = { distance / 100, drift / 100, (uint)(levelOneN2 + levelTwoN2 * 2 + thirdN2 * 3), costTime / 1000 };
                uint type = rule - (uint)(mode == zenvodor.app.scene.CompetitionType.eMADMAN_COMPETITION ? JalvoLiaRuleType.Mad_Race : JalvoLiaRuleType.None) + 1;
                XmlElement tier = null;
                foreach (XmlElement row in GarageHandlers.Table("InstanceReward"))
                {
                    if (type >= 1 && type <= 4 && GarageHandlers.UInt(row, "MainType") == (uint)mode && GarageHandlers.UInt(row, "SubType") == rule
                        && GarageHandlers.UInt(row, "Function_Type") == type && GarageHandlers.UInt(row, "Function_Value") <= measures[type - 1]
                        && (tier == null || GarageHandlers.UInt(row, "Function_Value") > GarageHandlers.UInt(tier, "Function_Value")))
                    {
                        tier = row;
                    }
                }
                string[] types = tier == null ? new string[0] : tier.GetAttribute("RewardType").Split('|');
                for (int i = 0; i < types.Length; i++)
                {
                    shown.Add(new uint[] { GarageHandlers.UInt(tier, "RewardType", i), GarageHandlers.UInt(tier, "RewardID", i), GarageHandlers.UInt(tier, "RewardValue", i) });
                }
            }
            else if (mode == zenvodor.app.scene.CompetitionType.eCAR_TEAM_CHALL_COMPETITION)
            {
                if (ranking == 1)
                {
                    shown.Add(new uint[] { GarageHandlers.UInt(level, "Reward_Type"), GarageHandlers.UInt(level, "RewardResource_Type"), GarageHandlers.UInt(level, "RewardResource_Value") });
                }
            }
            else if (mode == zenvodor.app.scene.CompetitionType.eCARTEAM_COMPETITION)
            {
                XmlElement row = GarageHandlers.Table("TeamRace").Find(r => GarageHandlers.UInt(r, "TeamLv") == fleetLevel
                    && GarageHandlers.UInt(r, "Index") == RaceModeHandlers.ListID(mode, level) && GarageHandlers.UInt(r, "Type") == 6);
                shown.AddRange(SocialHandlers3.RewardGroups(row == null || row.GetAttribute("Reward") == "" ? "" : row.GetAttribute(firstWin > 0 ? "Reward" : "NormalReward")));
            }
            else if (mode != zenvodor.app.scene.CompetitionType.eCAR_CHALLENGE_COMPETITION && mode != zenvodor.app.scene.CompetitionType.eMATERIAL_COMPETITION
                && mode != zenvodor.app.scene.CompetitionType.eWORLD_COMPETITION)
            {
                return null;
            }
            return shown;
        }

        /// <summary>
        /// The items the race picked up (InstanceResult.item_list, after the race's figures, the
        /// 64-byte mode block, buy_finish_count and eject_info): an award_type 1 entry is the item
        /// award_value, award_expend of it (item, amount), which PayPickups gives.
        /// </summary>
        private static System.Collections.Generic.List<uint[]> Pickups(ByteArray bin)
        {
            System.Collections.Generic.List<uint[]> items = new System.Collections.Generic.List<uint[]>();
            int at = bin.mRP;
            bin.mRP += 41 + 64 + 1 + 4;
            byte count;
            bin.Get_(out count);
            for (int i = 0; i < count; i++)
            {
                byte type;
                uint item, amount;
                bin.Get_(out type);
                bin.Get_(out item);
                bin.Get_(out amount);
                if (type == 1)
                {
                    items.Add(new uint[] { item, amount });
                }
            }
            bin.mRP = at;
            return items;
        }

        /// <summary>
        /// Gives the character the items of Pickups, times over (a race's once, its sweep's again).
        /// </summary>
        public static void PayPickups(Session session, System.Collections.Generic.List<uint[]> items, uint times)
        {
            for (int i = 0; i < items.Count && session.m_Character != null; i++)
            {
                GarageHandlers.AddItem(session, GarageHandlers.StateOf(session), items[i][0], (ushort)(items[i][1] * times), zenvodor.app.item.ItemAction.ITEM_ACTION_CREATE);
            }
        }

        /// <summary>
        /// A fleet challenge's block of the result (CarTeamChallengeResultInfo, 42 bytes):
        /// result_val (0 won: first place takes the challenged slot, 1 lost), score (the time as
        /// TimeScoreBase less the ms), src_player (the challenger), tar_player (the slot's holder
        /// before), cur_player and cur_name[25] (its holder after the race); a car challenge's
        /// (CarMasterChallengeResultInfo and 4 bytes of padding) the same with is_success (1 won)
        /// and no score.
        /// </summary>
        private static void PutChallenge(Session session, ByteArray reply, byte ranking, uint costTime, bool fleet)
        {
            Character me = session.m_Character;
            Character holder = me == null ? null : RaceModeHandlers.SlotHolder(session, fleet);
            Character now = ranking == 1 ? me : holder;
            reply.Put((byte)(fleet ? (ranking == 1 ? 0 : 1) : (ranking == 1 ? 1 : 0)));
            if (fleet)
            {
                reply.Put(RaceModeHandlers.TimeScoreBase - costTime);
            }
            reply.Put(me == null ? 0u : me.m_Info.char_id);
            reply.Put(holder == null ? 0u : holder.m_Info.char_id);
            reply.Put(now == null ? 0u : now.m_Info.char_id);
            reply.Put(now == null ? string.Empty : now.m_Info.name, 25);
            reply.appendMargin(fleet ? 0 : 4);
        }

        /// <summary>
        /// The result's world league block (WorldClientResult): the places of the character's
        /// classification races (classifyRankInfo) and the race's four cars by place (rank_list),
        /// the player at its place and the league's robots (ids 1-3) in the others; all zero for
        /// other races.
        /// </summary>
        private static void PutWorldResult(Session session, ByteArray reply, bool world, byte ranking)
        {
            if (!world)
            {
                reply.appendMargin(3 + 16);
                return;
            }
            CharacterInfoForClient c = session.m_Character.m_Info;
            reply.Put(c.classifyRankInfo.rank, (int)CharClassifyRankInfo.eCLASSIFY_COUNT);
            uint robot = 1;
            for (int i = 0; i < 4; i++)
            {
                reply.Put(i == ranking - 1 ? c.char_id : robot++);
            }
        }

        /// <summary>
        /// A world league race, before its result goes out: the character's league races
        /// (classify_times, the count the result screen reads) grow by one; one of the first
        /// DataSet LeagueMatch/ClassifyTimes keeps its place in classifyRankInfo, and the last of
        /// them gives the grade their places earn (GradeOf); a later one adds the place's
        /// MatchScore of the level's LeagueMatch row to world_integral; each told by
        /// NotifyCharModification.
        /// </summary>
        private static void CountWorldRace(Session session, uint instance, byte place)
        {
            CharacterInfoForClient c = session.m_Character.m_Info;
            c.classify_times = (byte)Math.Min(c.classify_times + 1, byte.MaxValue);
            GarageHandlers.SendModification(session, UnitModType.UMT_classify_times, new byte[] { c.classify_times });
            uint classify = GarageHandlers.DataSet("DataSet/LeagueMatch/ClassifyTimes", CharClassifyRankInfo.eCLASSIFY_COUNT);
            if (c.classify_times <= classify)
            {
                if (c.classify_times <= CharClassifyRankInfo.eCLASSIFY_COUNT)
                {
                    c.classifyRankInfo.rank[c.classify_times - 1] = place;
                }
                if (c.classify_times == classify)
                {
                    GradeOf(session, classify);
                }
                return;
            }
            XmlElement row = GarageHandlers.Row("LeagueMatch", "ID", instance);
            c.world_integral += row == null || place == 0 ? 0 : GarageHandlers.UInt(row, "MatchScore", place - 1);
            GarageHandlers.SendModification(session, UnitModType.UMT_world_integral, BitConverter.GetBytes(c.world_integral));
        }

        /// <summary>
        /// The grade (world_grade, world_max_grade) the classification places earn: the
        /// LeagueMatch row, by rising SubType, of the mean of 4 - place over those races (first
        /// places the fourth row, fourth places, or none, which the result screen shows as 4,
        /// the first).
        /// </summary>
        private static void GradeOf(Session session, uint classify)
        {
            CharacterInfoForClient c = session.m_Character.m_Info;
            int earned = 0;
            for (int i = 0; i < classify && i < CharClassifyRankInfo.eCLASSIFY_COUNT; i++)
            {
                earned += 4 - Math.Min(c.classifyRankInfo.rank[i] == 0 ? 4 : (int)c.classifyRankInfo.rank[i], 4);
            }
            System.Collections.Generic.List<XmlElement> grades = new System.Collections.Generic.List<XmlElement>(GarageHandlers.Table("LeagueMatch"));
            grades.Sort((a, b) => GarageHandlers.UInt(a, "SubType").CompareTo(GarageHandlers.UInt(b, "SubType")));
            c.world_grade = (byte)GarageHandlers.UInt(grades[Math.Min(earned / (int)classify, grades.Count - 1)], "SubType");
            c.world_max_grade = Math.Max(c.world_max_grade, c.world_grade);
            GarageHandlers.SendModification(session, UnitModType.UMT_world_grade, new byte[] { c.world_grade });
            GarageHandlers.SendModification(session, UnitModType.UMT_world_max_grade, BitConverter.GetBytes(c.world_max_grade));
        }

        /// <summary>
        /// Past the three classification races a world league race pays its place's MatchReward
        /// (places split by ';') of the LeagueMatch row of the grade shown (0 until the
        /// classification races are run), as the result screen lists it.
        /// </summary>
        private static void PayWorldPlace(Session session, byte place)
        {
            CharacterInfoForClient c = session.m_Character.m_Info;
            if (c.classify_times <= CharClassifyRankInfo.eCLASSIFY_COUNT)
            {
                return;
            }
            bool classified = c.classify_times >= GarageHandlers.DataSet("DataSet/LeagueMatch/ClassifyTimes", CharClassifyRankInfo.eCLASSIFY_COUNT);
            XmlElement row = GarageHandlers.Row("LeagueMatch", "SubType", classified ? c.world_grade : 0u);
            string[] places = row == null ? new string[0] : row.GetAttribute("MatchReward").Split(';');
            if (place >= 1 && place <= places.Length)
            {
                SocialHandlers3.GrantList(session, places[place - 1]);
            }
        }

        /// <summary>
        /// The goals (condition, value) of a career level's StarsContent / StarsContent_Value that the
        /// race's figures meet, one star each, by the client's own check of them in the race
        /// (UIMainGame_SubInfo_Career.GetIsOwnStar); goals on figures the request lacks are not met.
        /// Null for the other modes (stars by rank). bin stands at drift_distance and is left there.
        /// </summary>
        private static System.Collections.Generic.List<uint[]> StarsOf(XmlElement level, byte ranking, uint costTime, ByteArray bin)
        {
            if (level == null || GarageHandlers.UInt(level, "MainType") != (uint)zenvodor.app.scene.CompetitionType.eCAREER_COMPETITION)
            {
                return null;
            }
            int at = bin.mRP;
            uint drift, perfectDrive, perfectDrift, skip32;
            ushort crashes, baseSpeed, leftHp, n2, skip16;
            byte destroyed, thirdN2, skip8;
            bin.Get_(out drift);
            bin.Get_(out crashes);
            bin.Get_(out skip16);           // level_one_N2_times
            bin.Get_(out skip16);           // level_two_N2_times
            bin.Get_(out skip8);            // master_drift_times
            bin.Get_(out skip16);           // drift_count
            bin.Get_(out skip32);           // perfect_drive_distance
            bin.Get_(out skip32);           // perfect_drift_distance
            bin.Get_(out skip32);           // master_drift_distance
            bin.Get_(out destroyed);
            bin.Get_(out perfectDrive);
            bin.Get_(out perfectDrift);
            bin.Get_(out thirdN2);
            bin.Get_(out skip16);           // overtake_count
            bin.Get_(out baseSpeed);        // the top speed × 10
            bin.Get_(out skip16);           // max_speed (with nitro)
            bin.Get_(out leftHp);           // unionCarrer.left_hp (× 100)
            bin.Get_(out n2);               // unionCarrer.total_N2_times
            bin.mRP = at;
            System.Collections.Generic.List<uint[]> met = new System.Collections.Generic.List<uint[]>();
            string[] goals = level.GetAttribute("StarsContent").Split(',');
            for (int i = 0; i < goals.Length; i++)
            {
                uint type = GarageHandlers.UInt(level, "StarsContent", i);
                uint v = GarageHandlers.UInt(level, "StarsContent_Value", i);
                bool ok = type == 1 ? ranking >= 1 && ranking <= v : type == 2 ? perfectDrive >= v : type == 3 ? perfectDrift >= v
                    : type == 4 || type == 13 ? drift / 100 >= v : type == 6 ? costTime <= v : type == 8 ? leftHp >= v
                    : type == 9 ? destroyed >= v : type == 12 ? thirdN2 >= v : type == 15 ? true : type == 16 ? crashes <= v
                    : type == 18 ? n2 >= v : type == 19 ? baseSpeed >= v : false;
                if (ok)
                {
                    met.Add(new uint[] { type, v });
                }
            }
            return met;
        }

        /// <summary>
        /// c2ss.ReqVerifyInstnaceResult: the anti-cheat figures of the race; logged, no reply.
        /// </summary>
        private static void OnReqVerifyInstanceResult(Session session, ByteArray bin)
        {
            uint costTime;
            bin.Get_(out costTime);
            Console.WriteLine("session " + session.m_ID + ": verify result, " + costTime + " ms");
        }

        /// <summary>
        /// c2ss.ReqSpeedVerify { float speed } → ss2c.RepSpeedVerifyResult { isSuccess = 0 } for a
        /// speed above the race's top speed (RaceModeHandlers.TopSpeed, with a hundredth for the
        /// rounding of the client's sums), which the client takes as a failed check; a speed the car
        /// can reach is not answered, nor one of a race in no car the character has or named (the
        /// tutorial's, before the first car: top speed 0).
        /// </summary>
        private static void OnReqSpeedVerify(Session session, ByteArray bin)
        {
            float speed;
            bin.Get_(out speed);
            if (session.m_Character == null)
            {
                return;
            }
            float top = RaceModeHandlers.TopSpeed(session);
            if (top == 0 || speed <= top + 0.01f)
            {
                return;
            }
            Console.WriteLine("session " + session.m_ID + ": speed " + speed + " is above the car's top speed " + top);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_SPEED_VERIFY_RESULT);
            reply.Put((byte)0);
            session.Send(reply);
        }

        /// <summary>
        /// The race scene each session last moved to, and the extra times bought in it.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<uint, uint> s_Race = new System.Collections.Generic.Dictionary<uint, uint>();
        private static readonly System.Collections.Generic.Dictionary<uint, int> s_Bought = new System.Collections.Generic.Dictionary<uint, int>();

        /// <summary>
        /// c2ss.ReqInstanceBuyItem (no body) → ss2c.ShopHandleResult { shop_type, sub_type, spread,
        /// itemCount, err_type }: extra time in the race the session is in, the n-th buy priced by
        /// the n-th "price_seconds" of the race's DataSet node (ClassicRace or MadMan by its
        /// MainType, the rule by its ExType) in diamonds (the time-over panels' MoneyType 3);
        /// SHOPERROR_NOT_ENOUGH_MONEY when the character has fewer.
        /// </summary>
        private static void OnReqInstanceBuyItem(Session session, ByteArray bin)
        {
            if (session.m_Character == null)
            {
                return;
            }
            uint race;
            int bought;
            lock (s_Bought)
            {
                s_Race.TryGetValue(session.m_ID, out race);
                s_Bought.TryGetValue(session.m_ID, out bought);
            }
            System.Xml.XmlElement level = GarageHandlers.Row("Instance", "ID", race);
            uint mode = level == null ? 0 : GarageHandlers.UInt(level, "MainType");
            uint rule = level == null ? 0 : GarageHandlers.UInt(level, "ExType");
            string node = mode == (uint)JalvoLiaMainType.MadMan ? "DataSet/MadMan/Mad" : "DataSet/ClassicRace/";
            node += rule == (uint)JalvoLiaRuleType.Drift || rule == (uint)JalvoLiaRuleType.Mad_Drift ? "DriftRaceBuyTime"
                : rule == (uint)JalvoLiaRuleType.No2 || rule == (uint)JalvoLiaRuleType.Mad_Shoot ? "N2ORaceBuyTime" : "TimeRaceBuyTime";
            string[] prices = GarageHandlers.DataSetText(node).Split(',');
            uint price;
            zenvodor.app.shop.ShopError error = zenvodor.app.shop.ShopError.SHOPERROR_NONE;
            if (bought >= prices.Length || !uint.TryParse(prices[bought].Split('_')[0], out price))
            {
                error = zenvodor.app.shop.ShopError.SHOPERROR_BAD_ARGUMENT;
            }
            else if (session.m_Character.m_Info.gold < price)
            {
                error = zenvodor.app.shop.ShopError.SHOPERROR_NOT_ENOUGH_MONEY;
            }
            else
            {
                session.m_Character.m_Info.gold -= price;
                GarageHandlers.SendModification(session, (uint)zenvodor.app.unit.UnitModType.UMT_gold);
                lock (s_Bought)
                {
                    s_Bought[session.m_ID] = bought + 1;
                }
            }
            Console.WriteLine("session " + session.m_ID + ": extra time " + (bought + 1) + " in " + race + ": " + error);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT);
            reply.Put((byte)0);             // shop_type
            reply.Put((byte)0);             // sub_type
            reply.Put(0u);                  // spread
            reply.Put((byte)1);             // itemCount
            reply.Put((byte)error);
            session.Send(reply);
        }
    }
}
