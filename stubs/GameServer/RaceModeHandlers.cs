// Stands in for the game server's race-mode services: rank lists, instant sweeps, double rewards,
// entry counts, owners' race AI cars, car and fleet challenge slots, the world league and the big
// league. Everything is worked out from the race results RaceHandlers hands over (Record) and the
// stand-in's own three robot entrants, kept in memory for as long as the stand-in runs. A level's
// mode and rule are its MainType and ExType in the client's Instance table. Register adds the
// handlers.
using System;
using System.Collections.Generic;
using System.Xml;
using Net;
using zenvodor.app.rank;
using zenvodor.app.scene;
using zenvodor.app.unit;

namespace GameServerStandIn
{
    public static class RaceModeHandlers
    {
        /// <summary>
        /// Times go out as this minus the time in ms, so that a larger score is a better one; the
        /// client takes them back the same way (DataUserInstance.GetScore).
        /// </summary>
        public const uint TimeScoreBase = 268435455;

        /// <summary>
        /// A challenge slot pays out after it has been held this long.
        /// </summary>
        private const uint SlotRewardSeconds = 3600;

        /// <summary>
        /// The scene the car challenge list transfers to (UICarChallengeRacingInterface).
        /// </summary>
        private const uint CarChallengeSceneId = 3001;

        /// <summary>
        /// The scene the fleet challenge list transfers to (UITeamChallengeRacingInterface), and the
        /// bytes of RepComTransferResult after its first three: the opponent's girls, car and
        /// paint.
        /// </summary>
        private const uint FleetChallengeSceneId = 3002;
        private const int TransferResultCarBytes = 115;

        /// <summary>
        /// Copper of a world-league grade award, for each grade.
        /// </summary>
        private const uint GradeAwardCopper = 500;

        /// <summary>
        /// One recorded race: the best one of a character on a level (and one per robot).
        /// </summary>
        public class RaceResult
        {
            public uint m_CharID;
            public string m_Name;
            public byte m_Avatar;
            public uint m_Scene;
            public CompetitionType m_Mode;
            public InstanceRuleType m_Rule;
            public uint m_CostTime;
            public uint m_Distance;
            public uint m_Drift;
            public uint m_Jet;
            public byte m_Ranking;
            /// <summary>
            /// The most stars the character's races on the level earned (RaceHandlers.StarsOf).
            /// </summary>
            public byte m_Star;
            public uint m_Copper;
            /// <summary>
            /// The items (item, amount) the race picked up and was given (RaceHandlers.Pickups).
            /// </summary>
            public List<uint[]> m_Pickups = new List<uint[]>();
            /// <summary>
            /// The three words of the ReqTransfer condition the race was entered with.
            /// </summary>
            public uint[] m_Condition = new uint[3];
            /// <summary>
            /// Races run on the level.
            /// </summary>
            public uint m_Runs = 1;
        }

        private class Slot
        {
            public uint m_SlotID;
            public uint m_CharID;
            public uint m_TeamID;
            public uint m_CarTid;
            public uint m_Score;
            public DateTime m_Since;
        }

        /// <summary>
        /// What the stand-in keeps of one session or character besides its results.
        /// </summary>
        private class ModeState
        {
            public uint[] m_Condition = new uint[3];
            public RaceResult m_Last;
            public bool m_Doubled;
            public Dictionary<byte, uint> m_DoubleCount = new Dictionary<byte, uint>();
            public uint m_ChallengeCar;
            public int m_TeamLevel = -1;
            /// <summary>
            /// Races run in each mode (the count the gold and material tables are priced by).
            /// </summary>
            public Dictionary<CompetitionType, uint> m_Times = new Dictionary<CompetitionType, uint>();
        }

        private static readonly string[] s_RobotNames = { "AI 1", "AI 2", "AI 3" };

        private static List<RaceResult> s_Results = new List<RaceResult>();
        private static Dictionary<uint, ModeState> s_States = new Dictionary<uint, ModeState>();
        private static Dictionary<uint, Character> s_Players = new Dictionary<uint, Character>();
        private static Dictionary<CompetitionType, uint> s_JoinCounts = new Dictionary<CompetitionType, uint>();
        private static Dictionary<uint, Dictionary<uint, Slot>> s_CarSlots = new Dictionary<uint, Dictionary<uint, Slot>>();
        private static Dictionary<byte, Dictionary<uint, Slot>> s_TeamSlots = new Dictionary<byte, Dictionary<uint, Slot>>();

        public static void Register(GameServer server)
        {
            // Character ids start over with each server, so the state kept for them does too.
            s_Results = new List<RaceResult>();
            s_States = new Dictionary<uint, ModeState>();
            s_Players = new Dictionary<uint, Character>();
            s_JoinCounts = new Dictionary<CompetitionType, uint>();
            s_CarSlots = new Dictionary<uint, Dictionary<uint, Slot>>();
            s_TeamSlots = new Dictionary<byte, Dictionary<uint, Slot>>();
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_RANK_CAR_MASTER_FRIST, OnReqCarMasterRankFirst);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CAR_MASTER_RANK, OnReqCarMasterRank);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CAR_MASTER_SELF_RANK, OnReqCarMasterRanking);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_BIG_AWARD_SELF_RANK, OnReqBigAwardRanking);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_BIG_AWARD_RANK, OnReqBigAwardRank);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CALC_RESULT_AT_ONCE, OnReqCalcResultAtOnce);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CALC_RESULT_MULTIPLE, OnReqCalcResultMultiple);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_TOTAL_OFFER_REWARD_TIMES, OnReqTotalOfferRewardTimes);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CHATER_REWARD, OnReqChaterReward);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_INS_CAR_AI_INFO, OnReqInsAICarInfo);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CAR_CHALLENGE_INFO_LIST, OnReqCarChallengeInfoList);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CAR_CHALLENGE_ACCEPT_AWARD, OnReqCarChallengeAcceptAward);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_CHALL_GLOBAL_INFO_LIST, OnReqCarTeamChallGlobalInfoList);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_CHALL_ACCEPT_AWARD, OnReqCarTeamChallAcceptAward);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_WORLD_MACHING, OnReqWorldMaching);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_WORLD_LEAGUE_RANK, OnReqWorldLeagueRank);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_WORLD_LEAGUE_SELF_RANKING, OnReqWorldLeagueSelfRanking);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_WORLD_ACCEPT_AWARD, OnReqWorldAcceptAward);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_LEAGUE_JOIN_TIMES, OnReqLeagueJoinTimes);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_BIG_LEAGUE_RANK, OnReqBigLeagueRank);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_BIG_LEAGUE_RANK_LAST, OnReqBigLeagueRankLast);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_BIG_LEAGUE_SELF_RANK, OnReqBigLeagueRanking);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_MADMAN_RANK_LIST, OnReqMadManRankList);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CHALLENGE_RANG_LIST, OnReqChallengeRangList);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_LANBETEC_TOP_RANK, OnReqLanbetecTopRank);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CARRER_TOP_RANK, OnReqCarrerTopRank);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_MORALE_TOP_RANK, OnReqMoraleTopRank);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_PVP_TOP_RANK, OnReqPvpTopRank);
        }

        #region 登录时的赛事列表
        /// <summary>
        /// The race activities of the stand-in's race modes, open all the time.
        /// </summary>
        private static readonly zenvodor.app.activity.ActivityType[] s_OpenActivities =
        {
            zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_CAR_MASTER,
            zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_DISTANCE,
            zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_DRIFT,
            zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_MADMAN,
            zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_BIG_LEAGUE,
            zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_WORLD_LEAGUE,
            zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_PVP,
        };

        /// <summary>
        /// The modes whose races can be finished at once, counted in RepCalcAtOnceTimesList.
        /// </summary>
        private static readonly CompetitionType[] s_AtOnceModes =
        {
            CompetitionType.eGOLD_COMPETITION,
            CompetitionType.eMATERIAL_COMPETITION,
            CompetitionType.eCAR_CHALLENGE_COMPETITION,
        };

        /// <summary>
        /// Called by LoginHandlers once the character is in the main scene: ss2c.RepCalcAtOnceTimesList
        /// { isOver, ushort num, AtOnceEle { byte competition_type, ushort times } } with the races the
        /// character has run in each mode of s_AtOnceModes, then ss2c.RepActivityOpenInitList
        /// { ushort amount, ActivityOpenInitElem { uint activity_Type, byte status, countdown_time,
        /// car_team_period } } with the open race activities (and the car-team race, open or closed
        /// as the settings' car_team_race says; the daily reward race as big_award_race says), then for each race mode but the career
        /// an ss2c.RepGlobalInstanceList { is_finish, competition_type, level, ushort amount,
        /// GlobalSceneEle { id (ListID), scene_id, car_id } } of its levels in the Instance table.
        /// </summary>
        public static void SendLoginLists(Session session)
        {
            ModeState state = StateOf(session);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CALC_AT_ONCE_TIMES);
            reply.Put((byte)1);
            reply.Put((ushort)s_AtOnceModes.Length);
            foreach (CompetitionType mode in s_AtOnceModes)
            {
                uint times;
                state.m_Times.TryGetValue(mode, out times);
                reply.Put((byte)mode);
                reply.Put((ushort)times);
            }
            session.Send(reply);

            reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_ACTIVITY_OPEN_INIT_LIST);
            reply.Put((ushort)(s_OpenActivities.Length + 2));
            foreach (zenvodor.app.activity.ActivityType type in s_OpenActivities)
            {
                reply.Put((uint)type);
                reply.Put((byte)zenvodor.app.activity.ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN);
                reply.Put(0u);
                reply.Put(0u);
            }
            reply.Put((uint)zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_CAR_TEAM_INSTANCE);
            reply.Put((byte)(session.m_Server.m_Settings.m_CarTeamRace ? zenvodor.app.activity.ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN : zenvodor.app.activity.ActivityEvent.ACTIVITY_EVENT_TYPE_CLOSE));
            reply.Put(0u);
            reply.Put(session.m_Character.m_Info.car_team_period);
            reply.Put((uint)zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_BIG_AWARD);
            reply.Put((byte)(session.m_Server.m_Settings.m_BigAwardRace ? zenvodor.app.activity.ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN : zenvodor.app.activity.ActivityEvent.ACTIVITY_EVENT_TYPE_CLOSE));
            reply.Put(0u);
            reply.Put(0u);
            session.Send(reply);

            // ss2c.RepInstancePassInfo { is_finish, ushort amount, CarrerClientEle { times,
            // instance_id, byte star, cost_time, drift_distance, ushort destory_car } }: the career
            // levels the character has raced, with the most stars its races there earned.
            List<RaceResult> passed;
            lock (s_Results)
            {
                passed = s_Results.FindAll(r => r.m_CharID == session.m_Character.m_Info.char_id && r.m_Mode == CompetitionType.eCAREER_COMPETITION);
            }
            reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_PASS_INFO);
            reply.Put((byte)1);
            reply.Put((ushort)passed.Count);
            foreach (RaceResult r in passed)
            {
                reply.Put(1u);
                reply.Put(r.m_Scene);
                reply.Put(r.m_Star);
                reply.Put(r.m_CostTime);
                reply.Put(r.m_Drift);
                reply.Put((ushort)0);
            }
            session.Send(reply);

            HashSet<uint> raced = RacedLevels(session.m_Character.m_Info.char_id);
            List<uint> modes = new List<uint>();
            foreach (XmlElement row in GarageHandlers.Table("Instance"))
            {
                uint mode = GarageHandlers.UInt(row, "MainType");
                // The daily reward race's stages go out with the character's records (SendRecords).
                if (mode != (uint)CompetitionType.eCAREER_COMPETITION && mode != (uint)CompetitionType.eBIG_AWARD_COMPETITION && !modes.Contains(mode))
                {
                    modes.Add(mode);
                }
            }
            foreach (uint mode in modes)
            {
                SendLevelList(session, (CompetitionType)mode, raced);
            }
        }

        /// <summary>
        /// The levels the character has a kept race on.
        /// </summary>
        private static HashSet<uint> RacedLevels(uint charID)
        {
            lock (s_Results)
            {
                return new HashSet<uint>(s_Results.FindAll(r => r.m_CharID == charID).ConvertAll(r => r.m_Scene));
            }
        }

        /// <summary>
        /// ss2c.RepGlobalInstanceList of the mode's levels in the Instance table. A level the
        /// character has a kept race on (raced) is left out (car challenge levels are all listed):
        /// the client keeps a level's first entry (DataUserInstance.GetTargetCompitionList), so the
        /// record that follows (SendRecords) stands for it, with its races run.
        /// </summary>
        private static void SendLevelList(Session session, CompetitionType mode, HashSet<uint> raced)
        {
            List<XmlElement> levels = GarageHandlers.Table("Instance").FindAll(row => GarageHandlers.UInt(row, "MainType") == (uint)mode
                && (mode == CompetitionType.eCAR_CHALLENGE_COMPETITION || !raced.Contains(GarageHandlers.UInt(row, "ID"))));
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE);
            reply.Put((byte)1);
            reply.Put((byte)mode);
            reply.Put((byte)0);
            reply.Put((ushort)levels.Count);
            foreach (XmlElement row in levels)
            {
                reply.Put(ListID(mode, row));
                reply.Put(GarageHandlers.UInt(row, "ID"));
                reply.Put(GarageHandlers.UInt(row, "Unlock_CarsID"));
            }
            session.Send(reply);
        }

        /// <summary>
        /// A level's id in the level list and the records: its car (Unlock_CarsID) - 1001 for the
        /// owners' race and car challenge levels, its tier (InstanceRuleType IRT_MAD_*, the row's
        /// ExType) for a madman level, its place among the fleet race levels (the member's
        /// branch_integer slot), else 0.
        /// </summary>
        public static uint ListID(CompetitionType mode, XmlElement row)
        {
            uint car = GarageHandlers.UInt(row, "Unlock_CarsID");
            switch (mode)
            {
                case CompetitionType.eCAR_MASTER_COMPETITION:
                case CompetitionType.eCAR_CHALLENGE_COMPETITION:
                    return car >= 1001 ? car - 1001 : 0u;
                case CompetitionType.eMADMAN_COMPETITION:
                    return GarageHandlers.UInt(row, "ExType");
                case CompetitionType.eCARTEAM_COMPETITION:
                    return (uint)GarageHandlers.Table("Instance").FindAll(r => GarageHandlers.UInt(r, "MainType") == (uint)mode).IndexOf(row);
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// c2ss.ReqChaterReward { byte rule_idx } (the ChaterGift row) → ss2c.RepCarrerChaterReward
        /// { is_success }: with 30 stars (UICareerMapPageManager's full chapter) on the kept races of
        /// the row's chapter (career levels of that SubType, the pass list's stars) and the
        /// chapter's bit of chater_reward_flag clear, the row's reward is given and the bit set.
        /// </summary>
        private static void OnReqChaterReward(Session session, ByteArray bin)
        {
            byte rule;
            bin.Get_(out rule);
            XmlElement gift = GarageHandlers.Row("ChaterGift", "ID", rule);
            CharacterInfoForClient c = session.m_Character.m_Info;
            uint chapter = gift == null ? 0 : GarageHandlers.UInt(gift, "Chater");
            int stars = 0;
            lock (s_Results)
            {
                foreach (RaceResult r in s_Results)
                {
                    XmlElement level = GarageHandlers.Row("Instance", "ID", r.m_Scene);
                    if (r.m_CharID == c.char_id && r.m_Mode == CompetitionType.eCAREER_COMPETITION && level != null
                        && GarageHandlers.UInt(level, "SubType") == chapter)
                    {
                        stars += r.m_Star;
                    }
                }
            }
            uint bit = chapter == 0 ? 0 : 1u << (int)(chapter - 1);
            bool success = bit != 0 && stars >= 30 && (c.chater_reward_flag & bit) == 0;
            if (success)
            {
                c.chater_reward_flag |= bit;
                GarageHandlers.Grant(session, GarageHandlers.StateOf(session), GarageHandlers.UInt(gift, "Reward_Type"), GarageHandlers.UInt(gift, "Reward_ID"), GarageHandlers.UInt(gift, "Reward_Value"));
                GarageHandlers.SendModification(session, zenvodor.app.unit.UnitModType.UMT_chater_reward_flag, BitConverter.GetBytes(c.chater_reward_flag));
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CARRER_CHATER_REWARD);
            reply.Put((byte)(success ? 1 : 0));
            session.Send(reply);
        }

        /// <summary>
        /// The points of a place: 3 for a first place down to 1 for a third, 0 below.
        /// </summary>
        public static byte RankPoints(byte ranking)
        {
            return (byte)(ranking >= 1 && ranking <= 3 ? 4 - ranking : 0);
        }

        /// <summary>
        /// Whether the character has a kept race on the level that earned a star.
        /// </summary>
        public static bool HasWon(uint charID, uint instance)
        {
            lock (s_Results)
            {
                return s_Results.Exists(r => r.m_CharID == charID && r.m_Scene == instance && r.m_Star > 0);
            }
        }

        #region 战绩
        private static ModeState StateOf(uint id)
        {
            lock (s_States)
            {
                return GameServer.EntryOf(s_States, id);
            }
        }

        private static ModeState StateOf(Session session)
        {
            lock (s_Players)
            {
                s_Players[session.m_Character.m_Info.char_id] = session.m_Character;
            }
            return StateOf(session.m_Character.m_Info.char_id);
        }

        /// <summary>
        /// Called by RaceHandlers for each ReqTransfer, after dst_scene_obj_idx: keeps the entry
        /// condition (is_backup, then three words) the race is run under.
        /// </summary>
        public static void NoteTransfer(Session session, uint sceneType, ByteArray bin)
        {
            bool isBackup;
            bin.Get_(out isBackup);
            if (session.m_Character == null || sceneType == GlobalCacheValueManager.MainUISceneId)
            {
                return;
            }
            ModeState state = StateOf(session);
            for (int i = 0; i < 3; i++)
            {
                bin.Get_(out state.m_Condition[i]);
            }
        }

        /// <summary>
        /// The top speed of the race's cars (those its transfer's condition names, and the garage's
        /// current car) as the client works a car's out, GameCarParameter.GetNo2MaxSpeed(3) (which it
        /// reports as addN2Speed): the Car.xml row's speed curve, Acceleration * log10(1.235 +
        /// (time - 1) * AccelerationDecay), at Speed_Time plus N2OMaxSpeedUp, and its Ex_N2O_MaxSp,
        /// with the additions of the car's modules, parts and paint, the driver's level, the fleet's
        /// skills and the runes in the cells (which the world league race applies).
        /// </summary>
        public static float TopSpeed(Session session)
        {
            // The driver's additions, the same on each car: the level's, the fleet skills' and the runes'.
            float[] driver = new float[4];
            AddSpeed(driver, GarageHandlers.Row("DriverLv", "Level", session.m_Character.m_Info.driver_lv), 0);
            SocialHandlers.Fleet fleet = SocialHandlers.FleetOf(session);
            foreach (XmlElement tech in GarageHandlers.Table("TeamTech"))
            {
                uint type = GarageHandlers.UInt(tech, "MainUnitType");
                if (fleet != null && type >= 1 && type <= 6 && fleet.m_Skills[type - 1] == GarageHandlers.UInt(tech, "Level"))
                {
                    AddSpeed(driver, tech, 0, "N2OMaxSpeedUpAdd_Value");
                }
            }
            foreach (XmlElement rune in SocialHandlers3.FixedRunes(session))
            {
                AddSpeed(driver, rune, 1, "Ex_N2O_MaxSp1", "Ex_N2O_MaxSp2");
            }
            GarageHandlers.GarageState garage = GarageHandlers.StateOf(session);
            float top = 0;
            lock (garage)
            {
                List<uint> cars = new List<uint>(StateOf(session).m_Condition) { CarOf(session.m_Character.m_Info.char_id) };
                foreach (XmlElement row in GarageHandlers.Table("Car"))
                {
                    uint id = GarageHandlers.UInt(row, "Id");
                    if (!cars.Contains(id))
                    {
                        continue;
                    }
                    GarageHandlers.Car car = garage.m_Cars.Find(c => c.m_Template == id);
                    float[] sum = { driver[0] + Number(row, "Acceleration"), driver[1] + Number(row, "AccelerationDecay"),
                        driver[2] + Number(row, "Speed_Time") + Number(row, "N2OMaxSpeedUp"), driver[3] + Number(row, "Ex_N2O_MaxSp") + Number(row, "Ex_N2O_MaxSp", 1) };
                    for (int i = 0; car != null && i < car.m_Modules.Length; i++)
                    {
                        AddSpeed(sum, GarageHandlers.Row("MainUnit", "ID", car.m_Modules[i].m_Type), 0, "N2OMaxSpeedUpAdd_Value");
                        AddSpeed(sum, GarageHandlers.Row("SubUnit", "ItemID", car.m_Parts[i].m_Type), 0);
                    }
                    AddSpeed(sum, car == null ? null : GarageHandlers.Row("CarPaint", "ID", car.m_SuitPaint), 0, "N2OMaxSpeedUpAdd_Value");
                    float curve = sum[0] * (sum[2] <= 1 ? (float)Math.Log10(1.235f) * sum[2] : (float)Math.Log10(1.235f + (sum[2] - 1) * sum[1]));
                    top = Math.Max(top, curve + sum[3]);
                }
            }
            return top;
        }

        /// <summary>
        /// Adds a row's acceleration, acceleration decay and N2O speed-up (the part-th of its
        /// "flag|value" words for a rune) and its flat speed additions to sum.
        /// </summary>
        private static void AddSpeed(float[] sum, XmlElement row, int part, params string[] flat)
        {
            if (row == null)
            {
                return;
            }
            sum[0] += Number(row, "AccelerationAdd", part);
            sum[1] += Number(row, "AccelerationDecayAdd", part);
            sum[2] += Number(row, "N2OMaxSpeedUpAdd", part);
            foreach (string name in flat)
            {
                sum[3] += Number(row, name, part);
            }
        }

        /// <summary>
        /// The index-th number of a row's attribute (words split by ',' or '|'); 0 when absent.
        /// </summary>
        private static float Number(XmlElement row, string attr, int index = 0)
        {
            string[] parts = row.GetAttribute(attr).Split(new char[] { ',', '|' });
            float value;
            return index < parts.Length && float.TryParse(parts[index].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>
        /// Called by RaceHandlers for each ReqCalcInstanceResult once it has read instance_type_idx,
        /// cost_time, total_distance and ranking (bin stands at drift_distance): keeps the race as
        /// the character's best on the level, counts the entry (taking a gold or material race's
        /// TakeEntryCost), takes a challenge slot won with rank 1, and answers a classic race with RepClassicalInstnaceResultList.
        /// </summary>
        public static void Record(Session session, uint instance, uint costTime, uint distance, byte ranking, uint copper, byte star, ByteArray bin, List<uint[]> pickups)
        {
            if (session.m_Character == null)
            {
                return;
            }
            ModeState state = StateOf(session);
            CharacterInfoForClient c = session.m_Character.m_Info;
            RaceResult result = new RaceResult();
            result.m_CharID = c.char_id;
            result.m_Name = c.name;
            result.m_Avatar = c.pic_id;
            result.m_Scene = instance;
            XmlElement level = GarageHandlers.Row("Instance", "ID", instance);
            result.m_Mode = level == null ? CompetitionType.eCAREER_COMPETITION : (CompetitionType)GarageHandlers.UInt(level, "MainType");
            result.m_Rule = level == null ? InstanceRuleType.IRT_CARRER : RaceHandlers.RuleOf(instance);
            result.m_CostTime = costTime;
            result.m_Distance = distance;
            result.m_Ranking = ranking;
            result.m_Star = star;
            result.m_Copper = copper;
            result.m_Pickups = pickups;
            ReadFigures(result, bin);
            Array.Copy(state.m_Condition, result.m_Condition, 3);
            List<RaceResult> before = Ranked(SameLevel(result));

            uint runsBefore = 0;
            lock (s_Results)
            {
                RaceResult best = s_Results.Find(r => r.m_CharID == result.m_CharID && r.m_Scene == instance);
                if (best == null)
                {
                    s_Results.Add(result);
                }
                else
                {
                    runsBefore = best.m_Runs++;
                    best.m_Star = result.m_Star = Math.Max(best.m_Star, star);
                    if (Score(result) > Score(best))
                    {
                        result.m_Runs = best.m_Runs;
                        s_Results[s_Results.IndexOf(best)] = result;
                    }
                }
                uint joins;
                s_JoinCounts.TryGetValue(result.m_Mode, out joins);
                s_JoinCounts[result.m_Mode] = joins + 1;
                state.m_Last = result;
                state.m_Doubled = false;
                uint times;
                state.m_Times.TryGetValue(result.m_Mode, out times);
                state.m_Times[result.m_Mode] = times + 1;
                if (result.m_Mode == CompetitionType.eWORLD_COMPETITION && session.m_Character != null)
                {
                    // A world race counts against the VIP level's WorldMatchTimes.
                    session.m_Character.m_Info.world_comp_join_times++;
                    GarageHandlers.SendModification(session, zenvodor.app.unit.UnitModType.UMT_world_comp_join_times,
                        System.BitConverter.GetBytes(session.m_Character.m_Info.world_comp_join_times));
                }
            }
            TakeEntryCost(session, result.m_Mode, runsBefore);
            if (ranking == 1)
            {
                TakeSlot(session, state, result);
            }
            Console.WriteLine("session " + session.m_ID + ": recorded " + result.m_Mode + " race on " + instance);
            MailOvertaken(session, result, before);

            if (result.m_Rule >= InstanceRuleType.IRT_CLASSICAL_DIST && result.m_Rule <= InstanceRuleType.IRT_CLASSICAL_CHASE)
            {
                SendClassicalResult(session, result);
            }
            if (result.m_Mode == CompetitionType.eREWARD_COMPETITION)
            {
                SendBountyRecord(session, instance);
            }
        }

        /// <summary>
        /// After a bounty race, as on entering: the mode's level list without the level
        /// (SendLevelList, which drops the mode's entries the client holds), then the
        /// level's record with its races run as param_1 (NotifyPlayerCompetitionList). The start
        /// screen refuses a race past the VIP level's entries by param_1
        /// (UIRewardRacingStartInterface, RACE_REWARD_UPDATEVIP); the client itself raises only times.
        /// </summary>
        private static void SendBountyRecord(Session session, uint instance)
        {
            uint charID = session.m_Character.m_Info.char_id;
            SendLevelList(session, CompetitionType.eREWARD_COMPETITION, RacedLevels(charID));
            RaceResult kept;
            lock (s_Results)
            {
                kept = s_Results.Find(r => r.m_CharID == charID && r.m_Scene == instance);
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_PLAYER_COMPETITION_INFO);
            reply.Put((byte)1);
            reply.Put((ushort)1);
            PutCompetition(reply, kept.m_Mode, GarageHandlers.Row("Instance", "ID", instance), instance, kept.m_Runs, Score(kept), kept.m_Runs);
            session.Send(reply);
        }

        /// <summary>
        /// The race's drift and jets (InstanceResult drift_distance, ushort crashes, two ushort jet
        /// counts), bin standing at drift_distance.
        /// </summary>
        private static void ReadFigures(RaceResult result, ByteArray bin)
        {
            ushort crashes, jetOne, jetTwo;
            bin.Get_(out result.m_Drift);
            bin.Get_(out crashes);
            bin.Get_(out jetOne);
            bin.Get_(out jetTwo);
            result.m_Jet = (uint)(jetOne + jetTwo);
        }

        /// <summary>
        /// The place a madman race's result carries (RaceMadManResultInfo.rank, which UIResultMad
        /// shows): the character's on its rule's rank list (OnReqMadManRankList) with the race kept
        /// there, bin standing at drift_distance (left there) as for Record.
        /// </summary>
        public static byte MadmanPlace(Session session, uint instance, uint costTime, uint distance, ByteArray bin)
        {
            RaceResult race = new RaceResult();
            race.m_CharID = session.m_Character.m_Info.char_id;
            race.m_Rule = RaceHandlers.RuleOf(instance);
            race.m_CostTime = costTime;
            race.m_Distance = distance;
            int at = bin.mRP;
            ReadFigures(race, bin);
            bin.mRP = at;
            RaceResult kept;
            lock (s_Results)
            {
                kept = s_Results.Find(r => r.m_CharID == race.m_CharID && r.m_Rule == race.m_Rule && Score(r) >= Score(race));
            }
            return (byte)PlaceOf(Ranked(r => r.m_Rule == race.m_Rule && r.m_CharID != race.m_CharID, kept ?? race), race.m_CharID);
        }

        /// <summary>
        /// Called by GarageHandlers on entering the main scene: the character's recorded races
        /// (the career levels go out with SendLoginLists) as ss2c.NotifyPlayerCompetitionList {
        /// is_finish, ushort amount, ClientCompetitionEle { competition_type, id, scene_id, param_1,
        /// param_2, times } } with its best race of every other level and every car-challenge level
        /// (id: ListID; param_1: the classic rule's measure, a bounty level's races run; param_2: the
        /// score; times: the races run), which the main scene waits for before it is ready.
        /// </summary>
        public static void SendRecords(Session session)
        {
            uint charID = session.m_Character.m_Info.char_id;
            List<RaceResult> mine;
            lock (s_Results)
            {
                mine = s_Results.FindAll(r => r.m_CharID == charID);
            }
            List<RaceResult> others = mine.FindAll(r => r.m_Mode != CompetitionType.eCAREER_COMPETITION && r.m_Mode != CompetitionType.eBIG_AWARD_COMPETITION);
            List<XmlElement> unraced = GarageHandlers.Table("Instance").FindAll(row =>
                GarageHandlers.UInt(row, "MainType") == (uint)CompetitionType.eCAR_CHALLENGE_COMPETITION
                && !others.Exists(r => r.m_Scene == GarageHandlers.UInt(row, "ID")));
            List<XmlElement> stages = GarageHandlers.Table("Instance").FindAll(row =>
                GarageHandlers.UInt(row, "MainType") == (uint)CompetitionType.eBIG_AWARD_COMPETITION);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_PLAYER_COMPETITION_INFO);
            reply.Put((byte)1);
            reply.Put((ushort)(others.Count + unraced.Count + stages.Count));
            foreach (RaceResult r in others)
            {
                XmlElement level = GarageHandlers.Row("Instance", "ID", r.m_Scene);
                bool classic = r.m_Rule >= InstanceRuleType.IRT_CLASSICAL_DIST && r.m_Rule <= InstanceRuleType.IRT_CLASSICAL_CHASE;
                PutCompetition(reply, r.m_Mode, level, r.m_Scene, classic ? Measure(r) : r.m_Mode == CompetitionType.eREWARD_COMPETITION ? r.m_Runs : 0, Score(r), r.m_Runs);
            }
            foreach (XmlElement row in unraced)
            {
                PutCompetition(reply, CompetitionType.eCAR_CHALLENGE_COMPETITION, row, GarageHandlers.UInt(row, "ID"), 0, 0, 0);
            }
            // A daily reward race stage: id its place among the stages of its car quality (ExType,
            // param_1) from 0, param_2 its best time as a score (TimeScoreBase - ms), times the races run.
            foreach (XmlElement row in stages)
            {
                uint scene = GarageHandlers.UInt(row, "ID");
                uint quality = GarageHandlers.UInt(row, "ExType");
                RaceResult best = mine.Find(r => r.m_Scene == scene);
                reply.Put((byte)CompetitionType.eBIG_AWARD_COMPETITION);
                reply.Put((uint)stages.FindAll(s => GarageHandlers.UInt(s, "ExType") == quality).IndexOf(row));
                reply.Put(scene);
                reply.Put(quality);
                reply.Put(best == null ? TimeScoreBase : Score(best));
                reply.Put((ushort)(best == null ? 0 : best.m_Runs));
            }
            session.Send(reply);
        }

        private static void PutCompetition(ByteArray reply, CompetitionType mode, XmlElement level, uint scene, uint param1, uint param2, uint times)
        {
            reply.Put((byte)mode);
            reply.Put(ListID(mode, level));
            reply.Put(scene);
            reply.Put(param1);
            reply.Put(param2);
            reply.Put((ushort)times);
        }

        /// <summary>
        /// What a classic rule measures: distance or drift in hundredths, or the jet count.
        /// </summary>
        private static uint Measure(RaceResult r)
        {
            switch (r.m_Rule)
            {
                case InstanceRuleType.IRT_CLASSICAL_DIST:
                    return r.m_Distance * 100;
                case InstanceRuleType.IRT_CLASSICAL_DRIFT:
                    return r.m_Drift * 100;
                case InstanceRuleType.IRT_CLASSICAL_JET:
                    return r.m_Jet;
            }
            return r.m_CostTime;
        }

        /// <summary>
        /// The ranking mail of each race mode that has one (UIMessageDetail opens its screen).
        /// </summary>
        private static readonly Dictionary<CompetitionType, zenvodor.app.mail.EMailContentType> s_RankingMails = new Dictionary<CompetitionType, zenvodor.app.mail.EMailContentType>
        {
            { CompetitionType.eCAREER_COMPETITION, zenvodor.app.mail.EMailContentType.MAIL_CONTENT_TYPE_RANKING_CAREER },
            { CompetitionType.eCAR_MASTER_COMPETITION, zenvodor.app.mail.EMailContentType.MAIL_CONTENT_TYPE_RANKING_CAR_MASTER },
            { CompetitionType.eGOLD_COMPETITION, zenvodor.app.mail.EMailContentType.MAIL_CONTENT_TYPE_RANKING_GOLD },
            { CompetitionType.eCLASSICAL_COMPETITION, zenvodor.app.mail.EMailContentType.MAIL_CONTENT_TYPE_RANKING_CLASSICAL },
            { CompetitionType.eRELAY_COMPETITION, zenvodor.app.mail.EMailContentType.MAIL_CONTENT_TYPE_RANKING_RELAY },
            { CompetitionType.eBIG_AWARD_COMPETITION, zenvodor.app.mail.EMailContentType.MAIL_CONTENT_TYPE_RANKING_BIG_AWARD },
            { CompetitionType.eMADMAN_COMPETITION, zenvodor.app.mail.EMailContentType.MAIL_CONTENT_TYPE_RANKING_BIG_MADMAN },
        };

        /// <summary>
        /// Each other player the race has moved down the level's ranking gets the mode's ranking
        /// mail with the new place (robots get none).
        /// </summary>
        private static void MailOvertaken(Session session, RaceResult result, List<RaceResult> before)
        {
            zenvodor.app.mail.EMailContentType type;
            if (!s_RankingMails.TryGetValue(result.m_Mode, out type))
            {
                return;
            }
            List<RaceResult> after = Ranked(SameLevel(result));
            for (int i = 0; i < before.Count; i++)
            {
                uint other = before[i].m_CharID;
                uint place = PlaceOf(after, other);
                if (other != result.m_CharID && other > s_RobotNames.Length && place > i + 1)
                {
                    SocialHandlers.SendRankingMail(session, other, type, (ushort)place);
                }
            }
        }

        /// <summary>
        /// A larger score is a better race: the distance, drift (both in hundredths) or jet count
        /// of the rules that measure those, the owners' race's and the madman race and drift
        /// rules' distance or drift as they come (in hundredths of a metre, as UIResultOwner
        /// compares it and the madman rank list shows it in metres), otherwise the inverted time.
        /// </summary>
        private static uint Score(RaceResult r)
        {
            switch (r.m_Rule)
            {
                case InstanceRuleType.IRT_CAR_MASTER:
                case InstanceRuleType.IRT_MAD_RACE:
                    return r.m_Distance;
                case InstanceRuleType.IRT_MAD_DRIFT:
                    return r.m_Drift;
                case InstanceRuleType.IRT_CLASSICAL_DIST:
                case InstanceRuleType.IRT_DISTANCE:
                    return r.m_Distance * 100;
                case InstanceRuleType.IRT_CLASSICAL_DRIFT:
                case InstanceRuleType.IRT_DRIFT:
                    return r.m_Drift * 100;
                case InstanceRuleType.IRT_CLASSICAL_JET:
                case InstanceRuleType.IRT_MAD_JET:
                    return r.m_Jet;
            }
            if (r.m_Mode == CompetitionType.eBIG_LEAGUE)
            {
                return r.m_Distance;
            }
            return TimeScoreBase - Math.Min(r.m_CostTime, TimeScoreBase);
        }

        /// <summary>
        /// The recorded races the filter takes (and extra, a race not kept yet), best first, with
        /// the three robots of the stand-in added once any player is on the list (robot n runs
        /// 45 + 15n s, 5000 - 1000n m).
        /// </summary>
        private static List<RaceResult> Ranked(Predicate<RaceResult> filter, RaceResult extra = null)
        {
            List<RaceResult> list;
            lock (s_Results)
            {
                list = s_Results.FindAll(filter);
            }
            if (extra != null)
            {
                list.Add(extra);
            }
            if (list.Count > 0)
            {
                RaceResult sample = list[0];
                for (uint n = 1; n <= s_RobotNames.Length; n++)
                {
                    RaceResult robot = new RaceResult();
                    robot.m_CharID = n;
                    robot.m_Name = s_RobotNames[n - 1];
                    robot.m_Avatar = (byte)n;
                    robot.m_Scene = sample.m_Scene;
                    robot.m_Mode = sample.m_Mode;
                    robot.m_Rule = sample.m_Rule;
                    robot.m_CostTime = 45000 + 15000 * n;
                    robot.m_Distance = 5000 - 1000 * n;
                    robot.m_Drift = 2000 - 400 * n;
                    robot.m_Jet = 12 - 3 * n;
                    robot.m_Condition = sample.m_Condition;
                    list.Add(robot);
                }
            }
            list.Sort((a, b) => Score(b).CompareTo(Score(a)));
            return list;
        }

        /// <summary>
        /// 1-based place of the character on the list; 0 when not on it.
        /// </summary>
        private static uint PlaceOf(List<RaceResult> list, uint charID)
        {
            return (uint)(list.FindIndex(r => r.m_CharID == charID) + 1);
        }

        /// <summary>
        /// A ranked player's character (one who has raced, online or not) or a robot of Ranked, for
        /// the player list the client asks names by and the card; null for anyone else.
        /// </summary>
        public static CharacterInfoForClient PlayerOf(uint charID)
        {
            Character player;
            lock (s_Players)
            {
                s_Players.TryGetValue(charID, out player);
            }
            if (player != null || charID < 1 || charID > s_RobotNames.Length)
            {
                return player == null ? null : player.m_Info;
            }
            CharacterInfoForClient robot = new CharacterInfoForClient();
            robot.char_id = charID;
            robot.name = s_RobotNames[charID - 1];
            robot.pic_id = (byte)charID;
            // The figures its morale and online race ranking rows show.
            robot.morale = 400 - 100 * charID;
            robot.pvp_score = 1500 - 300 * charID;
            robot.pvp_win_times = 10 - 2 * charID;
            robot.pvp_total_times = 20;
            return robot;
        }

        /// <summary>
        /// The owners' race of a car is entered with CarMaster { car_idx, 8 zero bytes }.
        /// </summary>
        private static Predicate<RaceResult> CarMasterOf(uint car)
        {
            return r => r.m_Mode == CompetitionType.eCAR_MASTER_COMPETITION && r.m_Condition[0] == car && r.m_Condition[1] == 0 && r.m_Condition[2] == 0;
        }

        /// <summary>
        /// Settles the owners' race rankings (console command "award"): each player on a car's
        /// ranking gets a ranking award mail (CharRankAwardType_CarMaster, the car's index from
        /// 1001, its place) with the reward of its place in Rank.xml's row of MainType 1 and the
        /// car as ExType: the first Rank value not below the place (the last one past them all)
        /// picks RewardType and RewardValue, as RankDataInfo.IndexByRankValue reads the row.
        /// Returns the mails sent.
        /// </summary>
        public static int SettleCarMasterAwards()
        {
            List<uint> cars = new List<uint>();
            lock (s_Results)
            {
                foreach (RaceResult r in s_Results)
                {
                    if (r.m_Mode == CompetitionType.eCAR_MASTER_COMPETITION && r.m_Condition[0] >= 1001 && !cars.Contains(r.m_Condition[0]))
                    {
                        cars.Add(r.m_Condition[0]);
                    }
                }
            }
            int sent = 0;
            foreach (uint car in cars)
            {
                XmlElement row = GarageHandlers.Table("Rank").Find(e => GarageHandlers.UInt(e, "MainType") == (uint)CompetitionType.eCAR_MASTER_COMPETITION && GarageHandlers.UInt(e, "ExType") == car);
                if (row == null)
                {
                    continue;
                }
                string[] places = row.GetAttribute("Rank").Split(',');
                List<RaceResult> ranked = Ranked(CarMasterOf(car));
                for (int i = 0; i < ranked.Count; i++)
                {
                    if (ranked[i].m_CharID <= s_RobotNames.Length)
                    {
                        continue;
                    }
                    int k = 0;
                    while (k < places.Length - 1 && i + 1 > GarageHandlers.UInt(row, "Rank", k))
                    {
                        k++;
                    }
                    SocialHandlers3.PostRankAward(ranked[i].m_CharID, zenvodor.app.mail.CharRankAwardType.CharRankAwardType_CarMaster, (byte)(car - 1001), (uint)(i + 1), GarageHandlers.UInt(row, "RewardType", k), GarageHandlers.UInt(row, "RewardValue", k));
                    sent++;
                }
            }
            return sent;
        }

        private static Predicate<RaceResult> SameLevel(RaceResult last)
        {
            uint scene = last == null ? 0 : last.m_Scene;
            return r => last != null && r.m_Scene == scene;
        }

        private static uint JoinCount(CompetitionType mode)
        {
            lock (s_Results)
            {
                uint joins;
                s_JoinCounts.TryGetValue(mode, out joins);
                return joins;
            }
        }

        /// <summary>
        /// ss2c.RepClassicalInstnaceResultList { is_finish, idx (level - 400001), integral (3 for a
        /// first place down to 1 for a third), ushort amount, CompDataEle { char_idx, score,
        /// is_global, avatar_idx, name[25] } }: the level's list.
        /// </summary>
        private static void SendClassicalResult(Session session, RaceResult result)
        {
            List<RaceResult> list = Ranked(SameLevel(result));
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CLASSICAL_INSTANCE_RESULT);
            reply.Put((byte)1);
            reply.Put((byte)(result.m_Scene - 400001));
            reply.Put((uint)RankPoints(result.m_Ranking));
            reply.Put((ushort)list.Count);
            foreach (RaceResult r in list)
            {
                reply.Put(r.m_CharID);
                reply.Put(Score(r));
                reply.Put((byte)1);
                reply.Put(r.m_Avatar);
                reply.Put(r.m_Name, 25);
            }
            session.Send(reply);
        }
        #endregion

        #region 车主赛 / 大奖赛排名
        /// <summary>
        /// c2ss.ReqCarMasterRankFirst (no body) → ss2c.RepBigAwardRankFristList { is_finish,
        /// instance_type = car master, ushort amount, uint first[amount] }: the first of each car's
        /// list, by car id - 1001; 0 where nobody has raced the car.
        /// </summary>
        private static void OnReqCarMasterRankFirst(Session session, ByteArray bin)
        {
            List<uint> firsts = new List<uint>();
            lock (s_Results)
            {
                foreach (RaceResult r in s_Results)
                {
                    if (CarMasterOf(r.m_Condition[0])(r) && r.m_Condition[0] >= 1001 && r.m_Condition[0] - 1001 < 256)
                    {
                        while (firsts.Count <= r.m_Condition[0] - 1001)
                        {
                            firsts.Add(0);
                        }
                    }
                }
            }
            for (int i = 0; i < firsts.Count; i++)
            {
                List<RaceResult> list = Ranked(CarMasterOf((uint)(1001 + i)));
                firsts[i] = list.Count > 0 ? list[0].m_CharID : 0;
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_BIG_AWARD_RANK_FRIST);
            reply.Put((byte)1);
            reply.Put((byte)CompetitionType.eCAR_MASTER_COMPETITION);
            reply.Put((ushort)firsts.Count);
            foreach (uint id in firsts)
            {
                reply.Put(id);
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqCarMasterRank { byte idx (car id - 1001), char_idx } → ss2c.RepCarMasterRankList
        /// { is_finish, idx, begin_ranking = 1, ushort amount, CarMasterRankItem { char_idx, score
        /// (distance in hundredths of a metre) } }.
        /// </summary>
        private static void OnReqCarMasterRank(Session session, ByteArray bin)
        {
            byte idx;
            bin.Get_(out idx);
            List<RaceResult> list = Ranked(CarMasterOf(1001u + idx));
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CAR_MASTER_RANK);
            reply.Put((byte)1);
            reply.Put(idx);
            reply.Put(1u);
            reply.Put((ushort)list.Count);
            foreach (RaceResult r in list)
            {
                reply.Put(r.m_CharID);
                reply.Put(Score(r));
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqCarMasterRanking { char_id, byte race_id (car id - 1001) } → ss2c.RepSelfRank
        /// { race_type = car master, race_id, rank } on that car's list (0: not on it).
        /// </summary>
        private static void OnReqCarMasterRanking(Session session, ByteArray bin)
        {
            uint charID;
            byte raceID;
            bin.Get_(out charID);
            bin.Get_(out raceID);
            SendSelfRank(session, CompetitionType.eCAR_MASTER_COMPETITION, raceID, PlaceOf(Ranked(CarMasterOf(1001u + raceID)), charID));
        }

        /// <summary>
        /// c2ss.ReqBigAwardRanking { char_id, byte race_id } → ss2c.RepSelfRank { race_type = big
        /// award, race_id, rank }: the place on the level of the character's last race.
        /// </summary>
        private static void OnReqBigAwardRanking(Session session, ByteArray bin)
        {
            uint charID;
            byte raceID;
            bin.Get_(out charID);
            bin.Get_(out raceID);
            ModeState state = StateOf(charID);
            SendSelfRank(session, CompetitionType.eBIG_AWARD_COMPETITION, raceID, PlaceOf(Ranked(SameLevel(state.m_Last)), charID));
        }

        /// <summary>
        /// c2ss.ReqBigAwardRank { byte idx, char_idx } → ss2c.RepBigAwardRankList { is_finish, idx,
        /// begin_ranking, ushort amount, BigAwardRankItem { char_idx, score, car_tid } }: the
        /// characters who raced the daily reward stages of car quality idx (ExType), by the sum of
        /// their stages' time scores, each with the car of its last stage race; then their stage
        /// times as ss2c.RepFriendBigAwardDataList { is_finish, level (idx - 1), ushort amount,
        /// BigAwardDataEle { char_idx, uint score[6] (ms, 0: not raced) } }, which the stage screens
        /// rank a stage by.
        /// </summary>
        private static void OnReqBigAwardRank(Session session, ByteArray bin)
        {
            byte idx;
            uint charID;
            bin.Get_(out idx);
            bin.Get_(out charID);
            Dictionary<uint, uint> totals = new Dictionary<uint, uint>();
            Dictionary<uint, uint> cars = new Dictionary<uint, uint>();
            Dictionary<uint, uint[]> times = new Dictionary<uint, uint[]>();
            List<XmlElement> stages = GarageHandlers.Table("Instance").FindAll(row =>
                GarageHandlers.UInt(row, "MainType") == (uint)CompetitionType.eBIG_AWARD_COMPETITION && GarageHandlers.UInt(row, "ExType") == idx);
            lock (s_Results)
            {
                foreach (RaceResult r in s_Results)
                {
                    int stage = stages.FindIndex(row => GarageHandlers.UInt(row, "ID") == r.m_Scene);
                    if (stage >= 0 && stage < 6)
                    {
                        uint total;
                        totals.TryGetValue(r.m_CharID, out total);
                        totals[r.m_CharID] = total + Score(r);
                        cars[r.m_CharID] = r.m_Condition[0];
                        if (!times.ContainsKey(r.m_CharID))
                        {
                            times[r.m_CharID] = new uint[6];
                        }
                        times[r.m_CharID][stage] = r.m_CostTime;
                    }
                }
            }
            List<KeyValuePair<uint, uint>> ranked = new List<KeyValuePair<uint, uint>>(totals);
            ranked.Sort((a, b) => b.Value.CompareTo(a.Value));
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_BIG_AWARD_RANK);
            reply.Put((byte)1);
            reply.Put(idx);
            reply.Put(1u);
            reply.Put((ushort)ranked.Count);
            foreach (KeyValuePair<uint, uint> entry in ranked)
            {
                reply.Put(entry.Key);
                reply.Put(entry.Value);
                reply.Put(cars[entry.Key]);
            }
            session.Send(reply);

            reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_FRIEND_BIG_AWARD_DATA);
            reply.Put((byte)1);
            reply.Put((byte)(idx - 1));
            reply.Put((ushort)ranked.Count);
            foreach (KeyValuePair<uint, uint> entry in ranked)
            {
                reply.Put(entry.Key);
                foreach (uint time in times[entry.Key])
                {
                    reply.Put(time);
                }
            }
            session.Send(reply);
        }

        private static void SendSelfRank(Session session, CompetitionType type, byte raceID, uint rank)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_SELF_RANKING);
            reply.Put((byte)type);
            reply.Put(raceID);
            reply.Put(rank);
            session.Send(reply);
        }
        #endregion

        #region 立即完成 / 双倍奖励
        /// <summary>
        /// c2ss.ReqCalcResultAtOnce { byte competition_type, byte calc_type, slot_idx, scene_id,
        /// car_tid } → ss2c.RepCalcInsResultAtOnceResult { competition_type, result_type }. A gold
        /// or material level the character has finished pays its kept race's copper and picked-up
        /// items again (twice for
        /// eCALC_MULTIPLE) for the diamonds of SweepCost; a car challenge slot nobody holds is taken at once (the car's slots follow). Anything else is
        /// eCALC_AT_ONCE_ERROR.
        /// </summary>
        private static void OnReqCalcResultAtOnce(Session session, ByteArray bin)
        {
            byte type;
            byte calc;
            uint slot;
            uint scene;
            uint car;
            bin.Get_(out type);
            bin.Get_(out calc);
            bin.Get_(out slot);
            bin.Get_(out scene);
            bin.Get_(out car);
            if (session.m_Character == null)
            {
                return;
            }
            ModeState state = StateOf(session);
            CalcResultAtOnce result = CalcResultAtOnce.eCALC_AT_ONCE_ERROR;
            // A car challenge slot is taken at once for the diamonds of the MasterRace row of the
            // times counted so far (the price the parking screen checks).
            uint counted;
            state.m_Times.TryGetValue(CompetitionType.eCAR_CHALLENGE_COMPETITION, out counted);
            XmlElement price = GarageHandlers.Row("MasterRace", "Count", counted);
            if ((CompetitionType)type == CompetitionType.eCAR_CHALLENGE_COMPETITION)
            {
                bool held;
                lock (s_CarSlots)
                {
                    held = SlotsOf(car).ContainsKey(slot);
                }
                if (!held && (price == null || GarageHandlers.Spend(session, (uint)UnitModType.UMT_gold, GarageHandlers.UInt(price, "FinCostValue"))))
                {
                    RaceResult won = new RaceResult();
                    won.m_CharID = session.m_Character.m_Info.char_id;
                    won.m_Condition = new uint[] { 0, slot, car };
                    state.m_ChallengeCar = car;
                    TakeSlot(session, state, won);
                    result = CalcResultAtOnce.eCALC_AT_ONCE_SUCCESS;
                }
            }
            else
            {
                RaceResult best;
                lock (s_Results)
                {
                    best = s_Results.Find(r => r.m_CharID == session.m_Character.m_Info.char_id && r.m_Scene == scene);
                }
                bool priced = (CompetitionType)type == CompetitionType.eGOLD_COMPETITION || (CompetitionType)type == CompetitionType.eMATERIAL_COMPETITION;
                if (best != null && (!priced || GarageHandlers.Spend(session, (uint)UnitModType.UMT_gold, SweepCost(state, best, (CompetitionType)type))))
                {
                    uint times = (CalcType)calc == CalcType.eCALC_MULTIPLE ? 2u : 1u;
                    GarageHandlers.Earn(session, (uint)UnitModType.UMT_copper, best.m_Copper * times);
                    RaceHandlers.PayPickups(session, best.m_Pickups, times);
                    result = CalcResultAtOnce.eCALC_AT_ONCE_SUCCESS;
                }
            }
            Console.WriteLine("session " + session.m_ID + ": " + (CompetitionType)type + " at once on " + scene + ": " + result);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CALC_RESULT_AT_ONCE_RESULT);
            reply.Put(type);
            reply.Put((byte)result);
            session.Send(reply);
            if ((CompetitionType)type == CompetitionType.eCAR_CHALLENGE_COMPETITION && result == CalcResultAtOnce.eCALC_AT_ONCE_SUCCESS)
            {
                SendCarSlots(session, car);
            }
        }

        /// <summary>
        /// A gold or material race's entry cost, as its item shows it (UIGlodenRacingItemGold,
        /// UIGlodenRacingItemMaterial): CostValue of the GoldRace (MaterialRace) row of the level's
        /// races run before, in gold coins for CostID 1 (the material item's 4), in diamonds for 2 (3).
        /// </summary>
        private static void TakeEntryCost(Session session, CompetitionType mode, uint runs)
        {
            bool gold = mode == CompetitionType.eGOLD_COMPETITION;
            XmlElement row = gold || mode == CompetitionType.eMATERIAL_COMPETITION ? GarageHandlers.Row(gold ? "GoldRace" : "MaterialRace", gold ? "Times" : "Count", runs) : null;
            uint unit = row == null ? 0 : EntryCostUnit(gold, GarageHandlers.UInt(row, "CostID"));
            if (unit != 0)
            {
                GarageHandlers.Spend(session, unit, GarageHandlers.UInt(row, "CostValue"));
            }
        }

        /// <summary>
        /// The money a GoldRace (MaterialRace) row's CostID names as its item reads it: gold coins
        /// for 1 (the material item's 4), diamonds for 2 (3); 0 for an id the item shows no cost for.
        /// </summary>
        private static uint EntryCostUnit(bool gold, uint costID)
        {
            if (costID == (gold ? 1u : 4u))
            {
                return (uint)UnitModType.UMT_copper;
            }
            return costID == (gold ? 2u : 3u) ? (uint)UnitModType.UMT_gold : 0;
        }

        /// <summary>
        /// The diamonds a gold or material race sweep costs, as its button shows them
        /// (UIGlodenRacingItemGold, UIGlodenRacingItemMaterial): the FinCostValue of the GoldRace
        /// (MaterialRace) row of the mode's races run plus one, and the entry cost (CostValue) of the
        /// row of the level's races when its CostID is gold coins or diamonds (ItemIDReference 1, 2;
        /// the material item's 4, 3); a count past the table takes its last row.
        /// </summary>
        private static uint SweepCost(ModeState state, RaceResult best, CompetitionType mode)
        {
            bool gold = mode == CompetitionType.eGOLD_COMPETITION;
            string count = gold ? "Times" : "Count";
            uint times;
            state.m_Times.TryGetValue(mode, out times);
            XmlElement sweep = null;
            XmlElement entry = null;
            foreach (XmlElement row in GarageHandlers.Table(gold ? "GoldRace" : "MaterialRace"))
            {
                uint at = GarageHandlers.UInt(row, count);
                sweep = sweep == null || at <= times + 1 && GarageHandlers.UInt(sweep, count) < at ? row : sweep;
                entry = entry == null || at <= best.m_Runs && GarageHandlers.UInt(entry, count) < at ? row : entry;
            }
            uint cost = sweep == null ? 0 : GarageHandlers.UInt(sweep, "FinCostValue");
            return cost + (entry != null && EntryCostUnit(gold, GarageHandlers.UInt(entry, "CostID")) != 0 ? GarageHandlers.UInt(entry, "CostValue") : 0);
        }

        /// <summary>
        /// c2ss.ReqCalcResultMultiple { byte competition_type } → ss2c.RaceMultipleResult {
        /// competition_type, result_type }: the last race's copper is paid once more (1), after the
        /// DoubleCost row for the mode and this double's number is paid in diamonds (type 3) or gold
        /// coins (type 4); 2 when that cannot be paid, 0 when there is no race to double.
        /// </summary>
        private static void OnReqCalcResultMultiple(Session session, ByteArray bin)
        {
            byte type;
            bin.Get_(out type);
            if (session.m_Character == null)
            {
                return;
            }
            ModeState state = StateOf(session);
            byte result = 0;
            if (state.m_Last != null && !state.m_Doubled)
            {
                uint count;
                state.m_DoubleCount.TryGetValue(type, out count);
                XmlElement cost = null;
                foreach (XmlElement row in GarageHandlers.Table("DoubleCost"))
                {
                    if (GarageHandlers.UInt(row, "competition_type") == type && GarageHandlers.UInt(row, "Times") == count + 1)
                    {
                        cost = row;
                    }
                }
                uint costType = cost == null ? 0 : GarageHandlers.UInt(cost, "Cost_umt_type");
                bool paid = costType != (uint)UnitModType.UMT_gold && costType != (uint)UnitModType.UMT_copper
                    || GarageHandlers.Spend(session, costType, GarageHandlers.UInt(cost, "Cost_value"));
                if (paid)
                {
                    state.m_Doubled = true;
                    state.m_DoubleCount[type] = count + 1;
                    GarageHandlers.Earn(session, (uint)UnitModType.UMT_copper, state.m_Last.m_Copper);
                    result = 1;
                }
                else
                {
                    result = 2;
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CALC_RESULT_MULTIPLE_RESULT);
            reply.Put(type);
            reply.Put(result);
            session.Send(reply);
        }
        #endregion

        #region 悬赏赛 / 车主赛AI
        /// <summary>
        /// c2ss.ReqTotalOfferRewardTimes (no body) → ss2c.RepTotalOfferRewardTimes { times }: the
        /// bounty races run on the server.
        /// </summary>
        private static void OnReqTotalOfferRewardTimes(Session session, ByteArray bin)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_TOTAL_OFFER_REWARD_TIMES);
            reply.Put(JoinCount(CompetitionType.eREWARD_COMPETITION));
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqInsAICarInfo { car_tmp_id, byte amount, byte competition_type } →
        /// ss2c.NotifyAICarInfoList { is_finish, car_tmp_id, competition_type, ushort amount,
        /// SRaceCarAIInfoClient { template_idx, modules[5], parts[5] } }: amount cars of the asked
        /// template with no units fitted.
        /// </summary>
        private static void OnReqInsAICarInfo(Session session, ByteArray bin)
        {
            uint car;
            byte amount;
            byte type;
            bin.Get_(out car);
            bin.Get_(out amount);
            bin.Get_(out type);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_AI_CAR_LIST);
            reply.Put((byte)1);
            reply.Put(car);
            reply.Put(type);
            reply.Put((ushort)amount);
            for (int i = 0; i < amount; i++)
            {
                reply.Put(car);
                reply.appendMargin(40);
            }
            session.Send(reply);
        }
        #endregion

        #region 车辆挑战 / 车队挑战
        /// <summary>
        /// A rank-1 race entered with the condition of a slot of the challenge list the character
        /// looked at last (car: { target_id, slot_id, car_tid }; fleet: { target_id, slot_id,
        /// group_lv }) takes that slot; a fleet slot goes to the character's fleet.
        /// </summary>
        private static void TakeSlot(Session session, ModeState state, RaceResult won)
        {
            CharacterInfoForClient c = session.m_Character.m_Info;
            Slot slot = new Slot();
            slot.m_SlotID = won.m_Condition[1];
            slot.m_CharID = c.char_id;
            slot.m_Since = DateTime.UtcNow;
            slot.m_Score = Score(won);
            lock (s_CarSlots)
            {
                if (state.m_ChallengeCar != 0 && won.m_Condition[2] == state.m_ChallengeCar)
                {
                    slot.m_CarTid = state.m_ChallengeCar;
                    SlotsOf(state.m_ChallengeCar)[slot.m_SlotID] = slot;
                    Console.WriteLine("session " + session.m_ID + ": took car challenge slot " + slot.m_SlotID);
                }
                else if (state.m_TeamLevel >= 0 && (won.m_Condition[2] & 0xFF) == state.m_TeamLevel && c.group != 0)
                {
                    slot.m_TeamID = c.group;
                    TeamSlotsOf((byte)state.m_TeamLevel)[slot.m_SlotID] = slot;
                    Console.WriteLine("session " + session.m_ID + ": fleet took challenge slot " + slot.m_SlotID);
                }
            }
        }

        /// <summary>
        /// Called by RaceHandlers for each ReqTransfer: entering the car challenge list's scene
        /// (3001) gets ss2c.NotifyPlayerCompetitionList { is_finish, ushort amount,
        /// ClientCompetitionEle { competition_type, id (car - 1001), scene_id (a held slot), param_1
        /// (its reward's seconds left), param_2 (no cooldown), ushort times (challenges run) } },
        /// one for each car of the challenge levels in the Instance table.
        /// </summary>
        public static void SendCompetitions(Session session, uint sceneType)
        {
            if (session.m_Character != null && sceneType == FleetChallengeSceneId)
            {
                SendFleetChallengeEntry(session);
            }
            if (session.m_Character == null || sceneType != CarChallengeSceneId)
            {
                return;
            }
            ModeState state = StateOf(session);
            List<uint> cars = new List<uint>();
            foreach (XmlElement row in GarageHandlers.Table("Instance"))
            {
                uint car = GarageHandlers.UInt(row, "Unlock_CarsID");
                if (GarageHandlers.UInt(row, "MainType") == (uint)CompetitionType.eCAR_CHALLENGE_COMPETITION && car >= 1001 && !cars.Contains(car))
                {
                    cars.Add(car);
                }
            }
            uint times;
            state.m_Times.TryGetValue(CompetitionType.eCAR_CHALLENGE_COMPETITION, out times);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_PLAYER_COMPETITION_INFO);
            reply.Put((byte)1);
            reply.Put((ushort)cars.Count);
            foreach (uint car in cars)
            {
                Slot held = null;
                lock (s_CarSlots)
                {
                    foreach (Slot slot in SlotsOf(car).Values)
                    {
                        if (slot.m_CharID == session.m_Character.m_Info.char_id)
                        {
                            held = slot;
                        }
                    }
                }
                reply.Put((byte)CompetitionType.eCAR_CHALLENGE_COMPETITION);
                reply.Put(car - 1001);
                reply.Put(held == null ? 0u : held.m_SlotID + 1);
                reply.Put(held == null ? 0u : RewardLeft(held));
                reply.Put(0u);
                reply.Put((ushort)times);
            }
            session.Send(reply);
        }

        /// <summary>
        /// Entering the fleet challenge list's scene (3002) gets ss2c.RepComTransferResult {
        /// is_success, avatar_idx, competition_type, then the challenged slot's car (none here, all
        /// zero) }: eCHALL_NO_GUILD without a fleet, else eCHALL_FAILED (no challenge taken), on which
        /// the list asks for the slots (ReqCarTeamChallGlobalInfoList).
        /// </summary>
        private static void SendFleetChallengeEntry(Session session)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_TRANSFER_RESULT);
            reply.Put((byte)(session.m_Character.m_Info.group == 0 ? ErrorType.eCHALL_NO_GUILD : ErrorType.eCHALL_FAILED));
            reply.Put((byte)0);
            reply.Put((byte)CompetitionType.eCAR_TEAM_CHALL_COMPETITION);
            reply.appendMargin(TransferResultCarBytes);
            session.Send(reply);
        }

        private static Dictionary<uint, Slot> SlotsOf(uint car)
        {
            return GameServer.EntryOf(s_CarSlots, car);
        }

        private static Dictionary<uint, Slot> TeamSlotsOf(byte level)
        {
            return GameServer.EntryOf(s_TeamSlots, level);
        }

        private static uint RewardLeft(Slot slot)
        {
            double held = (DateTime.UtcNow - slot.m_Since).TotalSeconds;
            return held >= SlotRewardSeconds ? 0 : SlotRewardSeconds - (uint)held;
        }

        /// <summary>
        /// c2ss.ReqCarChallengeInfoList { car_tid } → ss2c.RepCarChallengeInfoList { is_finish,
        /// car_tid, ushort amount, CarChallengeInfoEle { char_id, slot_id, score, reward_left_time }
        /// }: the car's taken slots.
        /// </summary>
        private static void OnReqCarChallengeInfoList(Session session, ByteArray bin)
        {
            uint car;
            bin.Get_(out car);
            if (session.m_Character != null)
            {
                ModeState state = StateOf(session);
                state.m_ChallengeCar = car;
                state.m_TeamLevel = -1;
            }
            SendCarSlots(session, car);
        }

        /// <summary>
        /// The car's taken slots (RepCarChallengeInfoList), asked for or after a slot taken at once.
        /// </summary>
        private static void SendCarSlots(Session session, uint car)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_INFO_LIST);
            reply.Put((byte)1);
            reply.Put(car);
            lock (s_CarSlots)
            {
                Dictionary<uint, Slot> slots = SlotsOf(car);
                reply.Put((ushort)slots.Count);
                foreach (Slot slot in slots.Values)
                {
                    reply.Put(slot.m_CharID);
                    reply.Put(slot.m_SlotID);
                    reply.Put(slot.m_Score);
                    reply.Put(RewardLeft(slot));
                }
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqCarChallengeAcceptAward { car_tid } → ss2c.RepCarChallengeAwardResult {
        /// result_type (1 paid, 0 not), car_tid }: a slot of the car the character has held for
        /// SlotRewardSeconds pays the reward its list shows (UIShowCarChallengeItemInfo: the
        /// InstanceReward row of the car's level's MainType, SubType 0 and ExType) and is given up.
        /// </summary>
        private static void OnReqCarChallengeAcceptAward(Session session, ByteArray bin)
        {
            uint car;
            bin.Get_(out car);
            if (session.m_Character == null)
            {
                return;
            }
            uint charID = session.m_Character.m_Info.char_id;
            Slot held = null;
            lock (s_CarSlots)
            {
                foreach (Slot slot in SlotsOf(car).Values)
                {
                    if (slot.m_CharID == charID && RewardLeft(slot) == 0)
                    {
                        held = slot;
                    }
                }
                if (held != null)
                {
                    SlotsOf(car).Remove(held.m_SlotID);
                }
            }
            uint mode = (uint)CompetitionType.eCAR_CHALLENGE_COMPETITION;
            XmlElement level = GarageHandlers.Table("Instance").Find(r => GarageHandlers.UInt(r, "MainType") == mode && GarageHandlers.UInt(r, "Unlock_CarsID") == car);
            if (held != null && level != null)
            {
                GarageHandlers.GrantRow(session, SlotRewardRow(mode, GarageHandlers.UInt(level, "ExType")), "RewardType", "RewardID", "RewardValue");
            }
            SendSlotAward(session, GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_AWARD_RESULT, (byte)(held != null ? 1 : 0), car);
        }

        /// <summary>
        /// c2ss.ReqCarTeamChallGlobalInfoList { byte group_lv } → ss2c.RepCarTeamChallInfoList {
        /// is_finish, group_lv, ushort amount, CarTeamChallInfoEle { char_id, slot_id, score,
        /// reward_left_time, capture_left_time, car_team_fund_time, car_team_id, car_tid,
        /// car_team_capture_time } }: the slots fleets hold at that fleet level; the fund time is the
        /// hour a slot is held for its reward, the capture time when it was taken (GameServer.Now).
        /// </summary>
        private static void OnReqCarTeamChallGlobalInfoList(Session session, ByteArray bin)
        {
            byte level;
            bin.Get_(out level);
            if (session.m_Character != null)
            {
                ModeState state = StateOf(session);
                state.m_TeamLevel = level;
                state.m_ChallengeCar = 0;
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CAR_TEAM_CHALLENGE_GLOBAL_INFO_LIST);
            reply.Put((byte)1);
            reply.Put(level);
            lock (s_CarSlots)
            {
                Dictionary<uint, Slot> slots = TeamSlotsOf(level);
                reply.Put((ushort)slots.Count);
                foreach (Slot slot in slots.Values)
                {
                    reply.Put(slot.m_CharID);
                    reply.Put(slot.m_SlotID);
                    reply.Put(slot.m_Score);
                    reply.Put(RewardLeft(slot));
                    reply.Put(0u);                  // capture_left_time
                    reply.Put(SlotRewardSeconds);   // car_team_fund_time
                    reply.Put(slot.m_TeamID);
                    reply.Put(slot.m_CarTid);
                    reply.Put(GameServer.Now() - (uint)(DateTime.UtcNow - slot.m_Since).TotalSeconds);
                }
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqCarTeamChallAcceptAward { slot_id } → ss2c.RepCarTeamChallAwardResult {
        /// result_type (0 paid, 1 not), slot_id }: a slot the character's fleet has held for
        /// SlotRewardSeconds pays the reward its list's row shows (UIShowCarTeamChallengeItemInfo:
        /// the first of the InstanceReward row of MainType 13, SubType 0 and the level's ExType, the
        /// fleet level it is listed at) and is given up.
        /// </summary>
        private static void OnReqCarTeamChallAcceptAward(Session session, ByteArray bin)
        {
            uint slotID;
            bin.Get_(out slotID);
            if (session.m_Character == null)
            {
                return;
            }
            uint team = session.m_Character.m_Info.group;
            int level = -1;
            lock (s_CarSlots)
            {
                foreach (KeyValuePair<byte, Dictionary<uint, Slot>> slots in s_TeamSlots)
                {
                    Slot slot;
                    if (level < 0 && team != 0 && slots.Value.TryGetValue(slotID, out slot) && slot.m_TeamID == team && RewardLeft(slot) == 0)
                    {
                        slots.Value.Remove(slotID);
                        level = slots.Key;
                    }
                }
            }
            bool paid = level >= 0;
            XmlElement row = paid ? SlotRewardRow((uint)CompetitionType.eCAR_TEAM_CHALL_COMPETITION, (uint)level) : null;
            if (row != null)
            {
                GarageHandlers.Grant(session, GarageHandlers.StateOf(session), GarageHandlers.UInt(row, "RewardType"), GarageHandlers.UInt(row, "RewardID"), GarageHandlers.UInt(row, "RewardValue"));
            }
            SendSlotAward(session, GameEvent.WebEvent.kMSGIDX_REP_CAR_TEAM_CHALLENGE_AWARD_RESULT, (byte)(paid ? 0 : 1), slotID);
        }

        /// <summary>
        /// The player holding the fleet (team) or car challenge slot the session's race was entered
        /// for (null when it is free).
        /// </summary>
        public static Character SlotHolder(Session session, bool team)
        {
            ModeState state = StateOf(session);
            Slot slot;
            lock (s_CarSlots)
            {
                if (team ? state.m_TeamLevel < 0 || !TeamSlotsOf((byte)state.m_TeamLevel).TryGetValue(state.m_Condition[1], out slot)
                    : !SlotsOf(state.m_ChallengeCar).TryGetValue(state.m_Condition[1], out slot))
                {
                    return null;
                }
            }
            Character holder;
            lock (s_Players)
            {
                s_Players.TryGetValue(slot.m_CharID, out holder);
            }
            return holder;
        }

        /// <summary>
        /// The InstanceReward row a held slot's list shows: the mode's SubType 0 row of the level's
        /// ExType.
        /// </summary>
        private static XmlElement SlotRewardRow(uint mode, uint exType)
        {
            return GarageHandlers.Table("InstanceReward").Find(r => GarageHandlers.UInt(r, "MainType") == mode && GarageHandlers.UInt(r, "SubType") == 0
                && GarageHandlers.UInt(r, "ExType") == exType);
        }

        /// <summary>
        /// Both slot awards: the award result { result_type, car_tid or slot_id }.
        /// </summary>
        private static void SendSlotAward(Session session, uint header, byte result, uint id)
        {
            ByteArray reply = session.Reply(header);
            reply.Put(result);
            reply.Put(id);
            session.Send(reply);
        }
        #endregion

        #region 世界赛
        /// <summary>
        /// c2ss.ReqWorldMaching (no body) → ss2c.RepCompWorldMachingList { is_finish, ushort num,
        /// ClientWorldMachingInfo { char_idx, is_robot, avatar_idx, name[25], host[64] } }: the
        /// player and the three robots (LeagueAI ids 1-3, whose recorded paths the client has).
        /// </summary>
        private static void OnReqWorldMaching(Session session, ByteArray bin)
        {
            if (session.m_Character == null)
            {
                return;
            }
            CharacterInfoForClient c = session.m_Character.m_Info;
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_COMP_WORLD_MACHING_LIST);
            reply.Put((byte)1);
            reply.Put((ushort)(1 + s_RobotNames.Length));
            reply.Put(c.char_id);
            reply.Put((byte)0);
            reply.Put(c.pic_id);
            reply.Put(c.name, 25);
            reply.Put(string.Empty, 64);
            for (uint n = 1; n <= s_RobotNames.Length; n++)
            {
                reply.Put(n);
                reply.Put((byte)1);
                reply.Put((byte)n);
                reply.Put(s_RobotNames[n - 1], 25);
                reply.Put(string.Empty, 64);
            }
            session.Send(reply);
        }

        /// <summary>
        /// The world-league table: the characters past their classification races (DataSet
        /// LeagueMatch/ClassifyTimes, the ones with a grade) by their league points
        /// (world_integral) and the robots with 300, 200 and 100.
        /// </summary>
        private static List<KeyValuePair<uint, uint>> WorldTable()
        {
            List<KeyValuePair<uint, uint>> table = new List<KeyValuePair<uint, uint>>();
            uint classify = GarageHandlers.DataSet("DataSet/LeagueMatch/ClassifyTimes", CharClassifyRankInfo.eCLASSIFY_COUNT);
            lock (s_Players)
            {
                foreach (KeyValuePair<uint, Character> pair in s_Players)
                {
                    if (pair.Value.m_Info.classify_times >= classify)
                    {
                        table.Add(new KeyValuePair<uint, uint>(pair.Key, pair.Value.m_Info.world_integral));
                    }
                }
            }
            for (uint n = 1; n <= s_RobotNames.Length; n++)
            {
                table.Add(new KeyValuePair<uint, uint>(n, (uint)(s_RobotNames.Length + 1 - n) * 100));
            }
            table.Sort((a, b) => b.Value.CompareTo(a.Value));
            return table;
        }

        private static uint WorldPlaceOf(uint charID)
        {
            return (uint)(WorldTable().FindIndex(e => e.Key == charID) + 1);
        }

        /// <summary>
        /// c2ss.ReqWorldLeagueRank { char_idx, byte rank_type } → rl2c.RepWorldLeagueRankList {
        /// is_over, rank_type, self_grade, self_ranking, self_score, ushort amount (at most 50),
        /// RepWorldLeagueRankItem { char_idx, score, grade, avatar_idx, char_name[25] } }. The
        /// stand-in keeps no earlier period, so the last period's list is empty.
        /// </summary>
        private static void OnReqWorldLeagueRank(Session session, ByteArray bin)
        {
            uint charID;
            byte type;
            bin.Get_(out charID);
            bin.Get_(out type);
            List<KeyValuePair<uint, uint>> table = (ERankPeriodType)type == ERankPeriodType.eRank_Period_Curr ? WorldTable() : new List<KeyValuePair<uint, uint>>();
            int place = table.FindIndex(e => e.Key == charID);
            ByteArray reply = session.Reply(GameEvent.WebEvent.KMSGIDX_REP_WORLD_LEAGUE_RANK);
            reply.Put((byte)1);
            reply.Put(type);
            reply.Put(session.m_Character == null ? (byte)0 : session.m_Character.m_Info.world_grade);
            reply.Put((uint)(place + 1));
            reply.Put(place < 0 ? 0u : table[place].Value);
            int amount = Math.Min(table.Count, 50);
            reply.Put((ushort)amount);
            for (int i = 0; i < amount; i++)
            {
                uint id = table[i].Key;
                Character player;
                lock (s_Players)
                {
                    s_Players.TryGetValue(id, out player);
                }
                reply.Put(id);
                reply.Put(table[i].Value);
                reply.Put(player == null ? (byte)1 : player.m_Info.world_grade);
                reply.Put(player == null ? (byte)id : player.m_Info.pic_id);
                reply.Put(player == null ? s_RobotNames[id - 1] : player.m_Info.name, 25);
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqWorldLeagueSelfRanking { char_idx } → ss2c.RepWorldLeagueSelfRank { rank } (0:
        /// not ranked).
        /// </summary>
        private static void OnReqWorldLeagueSelfRanking(Session session, ByteArray bin)
        {
            uint charID;
            bin.Get_(out charID);
            ByteArray reply = session.Reply(GameEvent.WebEvent.KMSGIDX_REP_WORLD_LEAGUE_SELF_RANK);
            reply.Put(WorldPlaceOf(charID));
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqWorldAcceptAward { byte lv } → ss2c.RepCompWorldAcceptAwardResult { result }:
        /// a grade the character has reached (world_max_grade) and not yet claimed
        /// (grade_award_flag bit lv) pays GradeAwardCopper for each grade (1); else 0.
        /// </summary>
        private static void OnReqWorldAcceptAward(Session session, ByteArray bin)
        {
            byte lv;
            bin.Get_(out lv);
            if (session.m_Character == null)
            {
                return;
            }
            CharacterInfoForClient c = session.m_Character.m_Info;
            bool paid = false;
            lock (c)
            {
                ulong bit = lv < 64 ? 1ul << lv : 0;
                if (bit != 0 && lv <= c.world_max_grade && (c.grade_award_flag & bit) == 0)
                {
                    c.grade_award_flag |= bit;
                    paid = true;
                }
            }
            if (paid)
            {
                GarageHandlers.Earn(session, (uint)UnitModType.UMT_copper, GradeAwardCopper * lv);
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_COMP_WORLD_ACCEPT_AWARD_RESULT);
            reply.Put((byte)(paid ? 1 : 0));
            session.Send(reply);
        }
        #endregion

        #region 联赛
        /// <summary>
        /// Big-league races: the best distance of each character over its league levels.
        /// </summary>
        private static List<RaceResult> LeagueTable()
        {
            List<RaceResult> list = Ranked(r => r.m_Mode == CompetitionType.eBIG_LEAGUE);
            List<RaceResult> table = new List<RaceResult>();
            foreach (RaceResult r in list)
            {
                if (table.Find(t => t.m_CharID == r.m_CharID) == null)
                {
                    table.Add(r);
                }
            }
            return table;
        }

        /// <summary>
        /// c2ss.ReqLeagueJoinTimes (no body) → ss2c.RepLeagueJoinTimes { times }: the league races
        /// run on the server.
        /// </summary>
        private static void OnReqLeagueJoinTimes(Session session, ByteArray bin)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_LEAGUE_JOIN_TIMES);
            reply.Put(JoinCount(CompetitionType.eBIG_LEAGUE));
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqBigLeagueRank { char_id } → ss2c.RepBigLeagueRankList { is_finish,
        /// self_ranking (0xFFFFFFFF: none), RaceMaxDistance[7] { byte idx 1-7, distance } (the
        /// character's best on its first seven league levels), ushort amount, BigLeagueRankItem {
        /// char_idx, distance, avatar_idx, char_name[25] } }.
        /// </summary>
        private static void OnReqBigLeagueRank(Session session, ByteArray bin)
        {
            uint charID;
            bin.Get_(out charID);
            List<RaceResult> table = LeagueTable();
            List<RaceResult> own;
            lock (s_Results)
            {
                own = s_Results.FindAll(r => r.m_Mode == CompetitionType.eBIG_LEAGUE && r.m_CharID == charID);
            }
            own.Sort((a, b) => a.m_Scene.CompareTo(b.m_Scene));
            uint place = PlaceOf(table, charID);
            ByteArray reply = session.Reply(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK);
            reply.Put((byte)1);
            reply.Put(place == 0 ? 0xFFFFFFFFu : place);
            for (int i = 0; i < 7; i++)
            {
                reply.Put((byte)(i + 1));
                reply.Put(i < own.Count ? own[i].m_Distance : 0u);
            }
            reply.Put((ushort)table.Count);
            foreach (RaceResult r in table)
            {
                reply.Put(r.m_CharID);
                reply.Put(r.m_Distance);
                reply.Put(r.m_Avatar);
                reply.Put(r.m_Name, 25);
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqBigLeagueRankLast { char_id } → ss2c.RepBigLeagueRankListLast { is_finish,
        /// self_ranking, ushort amount, items }: the stand-in keeps no earlier period, so nobody is
        /// on it.
        /// </summary>
        private static void OnReqBigLeagueRankLast(Session session, ByteArray bin)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK_LAST);
            reply.Put((byte)1);
            reply.Put(0xFFFFFFFFu);
            reply.Put((ushort)0);
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqBigLeagueRanking { char_id } → ss2c.RepBigLeagueSelfRank { rank } on the league
        /// table (0: not on it).
        /// </summary>
        private static void OnReqBigLeagueRanking(Session session, ByteArray bin)
        {
            uint charID;
            bin.Get_(out charID);
            ByteArray reply = session.Reply(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_SELF_RANK);
            reply.Put(PlaceOf(LeagueTable(), charID));
            session.Send(reply);
        }
        #endregion

        #region 疯狂赛 / 挑战赛
        /// <summary>
        /// c2ss.ReqMadManRankList { byte rank_type } → ss2c.RepMadManRankList { is_finish,
        /// rank_type, ushort amount, MadManRankEle { char_idx, avatar_idx, name[25], pvp_score,
        /// car_tmp_id, score } }: the races of the madman rule IRT_MAD_RACE + rank_type.
        /// </summary>
        private static void OnReqMadManRankList(Session session, ByteArray bin)
        {
            byte type;
            bin.Get_(out type);
            InstanceRuleType rule = (InstanceRuleType)(InstanceRuleType.IRT_MAD_RACE + type);
            List<RaceResult> list = Ranked(r => r.m_Rule == rule);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_MADMAN_RACE_LIST);
            reply.Put((byte)1);
            reply.Put(type);
            reply.Put((ushort)list.Count);
            foreach (RaceResult r in list)
            {
                Character player;
                lock (s_Players)
                {
                    s_Players.TryGetValue(r.m_CharID, out player);
                }
                reply.Put(r.m_CharID);
                reply.Put(r.m_Avatar);
                reply.Put(r.m_Name, 25);
                reply.Put(player == null ? 0u : player.m_Info.pvp_score);
                reply.Put(0u);              // car_tmp_id
                reply.Put(Score(r));
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqLanbetecTopRank { byte rank_type, char_idx } → ss2c.RepLanbetecTopRank {
        /// is_finish, rank_type, self_ranking, ushort amount, RepLanbetecTopRankItem { char_idx,
        /// distance (hundredths), time (ms) } }: the distance challenge races, farthest first for
        /// rank type 0, quickest first for type 1.
        /// </summary>
        private static void OnReqLanbetecTopRank(Session session, ByteArray bin)
        {
            byte type;
            uint charID;
            bin.Get_(out type);
            bin.Get_(out charID);
            List<RaceResult> list = Ranked(r => r.m_Mode == CompetitionType.eDISTANCE_COMPETITION);
            if (type == 1)
            {
                list.Sort((a, b) => a.m_CostTime.CompareTo(b.m_CostTime));
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_LANBETEC_TOP_RANK);
            reply.Put((byte)1);
            reply.Put(type);
            reply.Put(PlaceOf(list, charID));
            reply.Put((ushort)list.Count);
            foreach (RaceResult r in list)
            {
                reply.Put(r.m_CharID);
                reply.Put(r.m_Distance);
                reply.Put(r.m_CostTime);
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqChallengeRangList { byte competition_type } → ss2c.RepChallengeRangeList {
        /// is_finish, competition_type, totoal_join_count, ushort amount, RangeEle { idx (level),
        /// range (the character's best distance or drift there, in hundredths) } }.
        /// </summary>
        private static void OnReqChallengeRangList(Session session, ByteArray bin)
        {
            byte type;
            bin.Get_(out type);
            List<RaceResult> own = new List<RaceResult>();
            if (session.m_Character != null)
            {
                uint charID = session.m_Character.m_Info.char_id;
                lock (s_Results)
                {
                    own = s_Results.FindAll(r => r.m_CharID == charID && r.m_Mode == (CompetitionType)type);
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CHALLENGE_RANGE_LIST);
            reply.Put((byte)1);
            reply.Put(type);
            reply.Put(JoinCount((CompetitionType)type));
            reply.Put((ushort)own.Count);
            foreach (RaceResult r in own)
            {
                reply.Put(r.m_Scene);
                reply.Put((CompetitionType)type == CompetitionType.eDRIFT_COMPETITION ? r.m_Drift * 100 : r.m_Distance * 100);
            }
            session.Send(reply);
        }
        #endregion

        #region 排行榜
        internal class TopEntry
        {
            public uint m_CharID;
            public uint[] m_Values;
        }

        /// <summary>
        /// Every character the stand-in has seen (the asking one too), with the values taken from it, and the robots
        /// with robot(n) values; best (by the first value) first.
        /// </summary>
        internal static List<TopEntry> TopTable(Session session, Func<Character, uint[]> values, Func<uint, uint[]> robot)
        {
            if (session.m_Character != null)
            {
                StateOf(session);
            }
            List<TopEntry> table = new List<TopEntry>();
            lock (s_Players)
            {
                foreach (Character player in s_Players.Values)
                {
                    TopEntry e = new TopEntry();
                    e.m_CharID = player.m_Info.char_id;
                    e.m_Values = values(player);
                    table.Add(e);
                }
            }
            for (uint n = 1; n <= s_RobotNames.Length; n++)
            {
                TopEntry e = new TopEntry();
                e.m_CharID = n;
                e.m_Values = robot(n);
                table.Add(e);
            }
            table.Sort((a, b) => b.m_Values[0].CompareTo(a.m_Values[0]));
            return table;
        }

        /// <summary>
        /// Top lists: { is_finish, self_ranking, ushort num, items (char_idx, values) }.
        /// </summary>
        private static void SendTop(Session session, uint replyID, List<TopEntry> table, uint charID)
        {
            ByteArray reply = session.Reply(replyID);
            reply.Put((byte)1);
            reply.Put((uint)(table.FindIndex(e => e.m_CharID == charID) + 1));
            reply.Put((ushort)table.Count);
            foreach (TopEntry e in table)
            {
                reply.Put(e.m_CharID);
                for (int i = 0; i < e.m_Values.Length; i++)
                {
                    if (replyID == GameEvent.WebEvent.kMSGIDX_REP_CARRER_TOP_RANK && i == 1)
                    {
                        reply.Put((ushort)e.m_Values[i]);
                    }
                    else
                    {
                        reply.Put(e.m_Values[i]);
                    }
                }
            }
            session.Send(reply);
        }

        /// <summary>
        /// The character's stars over its career races (the pass list's) and the
        /// number of career levels it has raced.
        /// </summary>
        internal static uint[] CareerOf(uint charID)
        {
            uint stars = 0;
            uint levels = 0;
            lock (s_Results)
            {
                foreach (RaceResult r in s_Results)
                {
                    if (r.m_CharID == charID && r.m_Mode == CompetitionType.eCAREER_COMPETITION)
                    {
                        stars += r.m_Star;
                        levels++;
                    }
                }
            }
            return new uint[] { stars, levels };
        }

        /// <summary>
        /// c2ss.ReqCarrerTopRank { byte idx, char_idx } → ss2c.RepCarrerTopRank { is_finish,
        /// self_ranking, ushort num, RepCarrerTopRankItem { char_idx, star, ushort carrer_index } }.
        /// </summary>
        private static void OnReqCarrerTopRank(Session session, ByteArray bin)
        {
            byte idx;
            uint charID;
            bin.Get_(out idx);
            bin.Get_(out charID);
            List<TopEntry> table = TopTable(session, p => CareerOf(p.m_Info.char_id), n => new uint[] { 40 - 10 * n, 20 - 5 * n });
            SendTop(session, GameEvent.WebEvent.kMSGIDX_REP_CARRER_TOP_RANK, table, charID);
        }

        /// <summary>
        /// The Car.xml id of the character's current car (0: none).
        /// </summary>
        internal static uint CarOf(uint charID)
        {
            GarageHandlers.GarageState garage = GarageHandlers.StateOf(charID);
            lock (garage)
            {
                GarageHandlers.Car current = garage.m_Cars.Find(c => c.m_ID == garage.m_CurCar);
                return current == null ? 0 : current.m_Template;
            }
        }

        /// <summary>
        /// c2ss.ReqMoraleTopRank { byte idx, char_idx } → ss2c.RepMoraleTopRank { is_finish,
        /// self_ranking, ushort num, RepMoraleTopRankItem { char_idx, morale, car_tid } }: each
        /// character with its current car, the robots with the Car table's first car (a new character's).
        /// </summary>
        private static void OnReqMoraleTopRank(Session session, ByteArray bin)
        {
            byte idx;
            uint charID;
            bin.Get_(out idx);
            bin.Get_(out charID);
            uint robotCar = GarageHandlers.UInt(GarageHandlers.Table("Car")[0], "Id");
            List<TopEntry> table = TopTable(session, p => new uint[] { p.m_Info.morale, CarOf(p.m_Info.char_id) }, n => new uint[] { PlayerOf(n).morale, robotCar });
            SendTop(session, GameEvent.WebEvent.kMSGIDX_REP_MORALE_TOP_RANK, table, charID);
        }

        /// <summary>
        /// c2ss.ReqPvpTopRank { byte idx, char_idx } → ss2c.RepPvpTopRank { is_finish,
        /// self_ranking, ushort num, RepPvpTopRankItem { char_idx, pvp_score, win_times,
        /// total_times } }.
        /// </summary>
        private static void OnReqPvpTopRank(Session session, ByteArray bin)
        {
            byte idx;
            uint charID;
            bin.Get_(out idx);
            bin.Get_(out charID);
            Func<CharacterInfoForClient, uint[]> pvp = i => new uint[] { i.pvp_score, i.pvp_win_times, i.pvp_total_times };
            List<TopEntry> table = TopTable(session, p => pvp(p.m_Info), n => pvp(PlayerOf(n)));
            SendTop(session, GameEvent.WebEvent.kMSGIDX_REP_PVP_TOP_RANK, table, charID);
        }
        #endregion
    }
}
