// Stands in for the game server's online PVP service: matching, the room, relaying car states in
// the race and the race result. The stand-in matches each player with its own robot opponents
// (driven by the client, which reports their results too), so a room holds one player; car states
// are relayed to the other players of a room, of which there are none here.
using System;
using System.Collections.Generic;
using System.Threading;
using Net;
using zenvodor.app.scene;
using zenvodor.app.unit;

namespace GameServerStandIn
{
    public static class PvpHandlers
    {
        /// <summary>
        /// The level a PVP race runs on (the one the client's own PVP harness, MainPVP, uses).
        /// </summary>
        private const uint PvpLevelID = 10001;

        /// <summary>
        /// Robot ids start here, away from character ids.
        /// </summary>
        private const uint RobotIDBase = 0x70000000;

        /// <summary>
        /// How long after the player's own result the robots' results are waited for.
        /// </summary>
        private const int ResultWaitMs = 8000;

        /// <summary>
        /// How long after the car list the race is entered: the room screen counts down 5 s first.
        /// </summary>
        private const int RoomCountdownMs = 6000;

        private class PvpCar
        {
            public uint m_ID;
            public bool m_IsRobot;
            public string m_Name;
            public byte m_Avatar;
            public uint m_CarTemplate;
            public bool m_HasResult;
            public uint m_CostTime;
        }

        private class PvpRoom
        {
            public Session m_Owner;
            public PvpModel m_Model;
            public List<PvpCar> m_Cars = new List<PvpCar>();
            public bool m_InRace;
            public int m_Loads;
            public bool m_Calculated;
        }

        private static Dictionary<uint, PvpRoom> s_Rooms = new Dictionary<uint, PvpRoom>();

        public static void Register(GameServer server)
        {
            // Character ids start over with each server, so the state kept for them does too.
            s_Rooms = new Dictionary<uint, PvpRoom>();
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_PVP_ADD, OnReqPvpAdd);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_PVP_QUIT, OnReqPvpQuit);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_GROUP_OPERATOR, OnReqGroupOperator);
            server.Register(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, OnSceneResLoaded);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_SYNC_CAR_INFO, OnReqSyncCarInfo);
            server.Register(GameEvent.WebEvent.kMSGIDX_CALC_PVP_RESULT, OnReqCalcPvpResult);
        }

        private static PvpRoom RoomOf(Session session)
        {
            lock (s_Rooms)
            {
                PvpRoom room;
                return s_Rooms.TryGetValue(session.m_ID, out room) ? room : null;
            }
        }

        /// <summary>
        /// c2ss.ReqPvpAdd { byte model_type, uint car_idx }: the entry fee taken (TakeFee), a room of 2 (double models) or 4 cars,
        /// the player and robots in the player's car → RepPvpGroupAdd, NotifyPvpCarInfoList, then
        /// after the room's countdown EnterScene into the race (sub rule IRT_PVP_ARENA).
        /// </summary>
        private static void OnReqPvpAdd(Session session, ByteArray bin)
        {
            byte model;
            uint car;
            bin.Get_(out model);
            bin.Get_(out car);
            Join(session, (PvpModel)model, car);
        }

        /// <summary>
        /// c2ss.ReqGroupOperator { byte operator_type, byte model_type, ulong car_id }: GROUP_ADD
        /// joins as ReqPvpAdd does, GROUP_QUIT and GROUP_CANCEL leave as ReqPvpQuit does.
        /// </summary>
        private static void OnReqGroupOperator(Session session, ByteArray bin)
        {
            byte op;
            byte model;
            ulong car;
            bin.Get_(out op);
            bin.Get_(out model);
            bin.Get_(out car);
            if ((GroupOPType)op == GroupOPType.GROUP_ADD)
            {
                Join(session, (PvpModel)model, (uint)car);
            }
            else
            {
                Quit(session, (GroupOPType)op);
            }
        }

        /// <summary>
        /// c2ss.ReqPvpQuit (no body) → RepPvpGroupQuit { uint char_idx, byte quit_type }, then
        /// EnterScene at the main scene.
        /// </summary>
        private static void OnReqPvpQuit(Session session, ByteArray bin)
        {
            Quit(session, GroupOPType.GROUP_QUIT);
        }

        private static void Join(Session session, PvpModel model, uint car)
        {
            if (session.m_Character == null)
            {
                return;
            }
            PvpRoom room = new PvpRoom();
            room.m_Owner = session;
            room.m_Model = model;
            PvpCar me = new PvpCar();
            me.m_ID = session.m_Character.m_Info.char_id;
            me.m_Name = session.m_Character.m_Info.name;
            me.m_Avatar = session.m_Character.m_Info.pic_id;
            me.m_CarTemplate = car;
            room.m_Cars.Add(me);
            int count = model == PvpModel.ePVP_FOUR_MODEL || model == PvpModel.ePVP_DIAMOND_FOUR_MODEL ? 4 : 2;
            for (int i = 1; i < count; i++)
            {
                PvpCar robot = new PvpCar();
                robot.m_ID = RobotIDBase + session.m_ID * 8 + (uint)i;
                robot.m_IsRobot = true;
                robot.m_Name = "AI " + i;
                robot.m_Avatar = (byte)i;
                robot.m_CarTemplate = car;
                room.m_Cars.Add(robot);
            }
            lock (s_Rooms)
            {
                s_Rooms[session.m_ID] = room;
            }
            Console.WriteLine("session " + session.m_ID + ": pvp " + model + " with " + (count - 1) + " robots");
            TakeFee(session, model, car);

            // RepPvpGroupAdd { byte is_finish, ushort amount, GroupInfoEle[amount] }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_PVP_GROUP_ADD);
            reply.Put((byte)1);
            reply.Put((ushort)room.m_Cars.Count);
            foreach (PvpCar c in room.m_Cars)
            {
                reply.Put((byte)(c.m_IsRobot ? 1 : 0));
                if (c.m_IsRobot)
                {
                    // ClientRobotInfo, padded to the size of PlayerInfo
                    reply.Put(c.m_ID);
                    reply.Put(c.m_CarTemplate);     // car_tmp_idx
                    reply.Put(0u);                  // car_score
                    reply.Put(c.m_Avatar);
                    reply.Put(c.m_Name, 25);
                    reply.appendMargin(PlayerInfo.S_Len - ClientRobotInfo.S_Len);
                }
                else
                {
                    // PlayerInfo { char_id, car_info, name[25], avatar_idx }
                    reply.Put(c.m_ID);
                    PutCarInfo(reply, c.m_CarTemplate);
                    reply.Put(c.m_Name, 25);
                    reply.Put(c.m_Avatar);
                }
            }
            session.Send(reply);

            // NotifyPvpCarInfoList { byte is_finish, ushort amount, PVPPlayerUnion[amount] }
            reply = session.Reply(GameEvent.WebEvent.kMSGIDX_NOTIFY_PVP_CAR_INFO);
            reply.Put((byte)1);
            reply.Put((ushort)room.m_Cars.Count);
            foreach (PvpCar c in room.m_Cars)
            {
                reply.Put((byte)(c.m_IsRobot ? 1 : 0));
                if (c.m_IsRobot)
                {
                    // RobotPlayerInfo, padded to the size of PvpPlayerCarInfo
                    reply.Put(c.m_ID);
                    reply.Put(c.m_CarTemplate);
                    reply.Put(0u);                  // car_score
                    reply.Put(c.m_Avatar);
                    reply.Put(c.m_Name, 25);
                    reply.appendMargin(32);         // car_gril_data: 8 girls of 4 bytes
                    reply.appendMargin(PvpPlayerCarInfo.S_Len - RobotPlayerInfo.S_Len);
                }
                else
                {
                    // PvpPlayerCarInfo
                    reply.Put(c.m_ID);
                    reply.Put((byte)1);             // reaction_level
                    reply.Put((byte)1);             // control_level
                    reply.Put((byte)1);             // drift_level
                    reply.Put((byte)1);             // injection_two_level
                    reply.Put((byte)1);             // injection_ultimate_level
                    PutCarInfo(reply, c.m_CarTemplate);
                    reply.Put(c.m_Name, 25);
                    reply.Put(c.m_Avatar);
                    reply.appendMargin(32);         // car_gril_data
                    reply.appendMargin(10);         // bin_car_color, short form
                    reply.Put(1u);                  // racer_lv
                    reply.Put(0u);                  // painting_info
                }
            }
            session.Send(reply);

            // The car list starts the room screen's countdown (UIOnlineRaceStartInterface.CountDown);
            // the race is entered once it is over, and the screen then waits up to 15 s for it.
            Timer timer = null;
            timer = new Timer(state => { EnterRace(session, room); timer.Dispose(); }, null, RoomCountdownMs, Timeout.Infinite);
        }

        /// <summary>
        /// The grade of a car's Car.xml Quality (quality 1 when the car is not listed), the SubType of
        /// its PVPCost and PVPReward rows: (quality + 1) / 2, in the diamond four model quality - 2.
        /// </summary>
        private static uint GradeOf(bool diamondFour, uint car)
        {
            System.Xml.XmlElement row = GarageHandlers.Row("Car", "Id", car);
            uint quality = row == null ? 1 : GarageHandlers.UInt(row, "Quality");
            return diamondFour ? quality - 2 : (quality + 1) / 2;
        }

        /// <summary>
        /// The entry fee the grade screen asks for (UIOnlineracegradeselection.HasEnoughMoney): the
        /// PVPCost row of the model (MainType) and of the grade whose cars the car is among (SubType,
        /// as HasCurrentLevelCar takes them: qualities 1/2, 3/4, 5/6 for grades 1 to 3, in the
        /// diamond four model 3, 4, 5, 6 for grades 1 to 4), in its CostType (3 diamonds, 4 gold coins).
        /// </summary>
        private static void TakeFee(Session session, PvpModel model, uint car)
        {
            uint grade = GradeOf(model == PvpModel.ePVP_DIAMOND_FOUR_MODEL, car);
            System.Xml.XmlElement cost = GarageHandlers.Table("PVPCost").Find(r => GarageHandlers.UInt(r, "MainType") == (uint)model && GarageHandlers.UInt(r, "SubType") == grade);
            if (cost != null)
            {
                GarageHandlers.Spend(session, GarageHandlers.UInt(cost, "CostType"), GarageHandlers.UInt(cost, "CostValue"));
            }
        }

        /// <summary>
        /// EnterScene into the race (sub rule IRT_PVP_ARENA), unless the player has left the room.
        /// </summary>
        private static void EnterRace(Session session, PvpRoom room)
        {
            if (RoomOf(session) != room)
            {
                return;
            }
            room.m_InRace = true;
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE);
            reply.Put(0);                                       // location.pos.x
            reply.Put(0);                                       // location.pos.y
            reply.Put(PvpLevelID);                              // location.scene_type_idx
            reply.Put(((ulong)session.m_ID << 32) | PvpLevelID); // location.scene_obj_idx
            reply.Put((uint)room.m_Cars.Count);                 // instance_create_rules.max_allow_player_count
            reply.Put((byte)InstanceRuleType.IRT_PVP_ARENA);    // instance_create_rules.sub_rule_type
            session.Send(reply);
        }

        /// <summary>
        /// SRaceCarAIInfoClient { template_idx, modules[5], parts[5] }: a car with no units fitted.
        /// </summary>
        private static void PutCarInfo(ByteArray reply, uint template)
        {
            reply.Put(template);
            reply.appendMargin(40);
        }

        private static void Quit(Session session, GroupOPType type)
        {
            lock (s_Rooms)
            {
                s_Rooms.Remove(session.m_ID);
            }
            if (session.m_Character == null)
            {
                return;
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_PVP_QUIT);
            reply.Put(session.m_Character.m_Info.char_id);
            reply.Put((byte)type);
            session.Send(reply);
            // The room screen closes on the main scene's EnterScene (UIOnlineRaceStartInterface.OnHandleRepEnterScene).
            LoginHandlers.SendEnterMainScene(session);
        }

        /// <summary>
        /// c2ss.SceneResLoaded (no body). In a PVP race the race scene reports once it is built
        /// (GameSceneMainPVP.InitSceneOver, which waits for the battle begin; the room screen
        /// reports only the room's own scene, which the stand-in skips): that report starts the
        /// race, NotifyInstanceInfoUpdate { byte type = ET_INTO_COMBAT_READY }.
        /// Elsewhere only logged, as the scene service does.
        /// </summary>
        private static void OnSceneResLoaded(Session session, ByteArray bin)
        {
            Console.WriteLine("session " + session.m_ID + ": scene loaded");
            PvpRoom room = RoomOf(session);
            if (room == null || !room.m_InRace || ++room.m_Loads != 1)
            {
                return;
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_UDPATE);
            reply.Put((byte)InstanceEventType.ET_INTO_COMBAT_READY);
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqSyncCarInfo { ClientPVPInfo pvp_info, ushort player_location_flag } → the car
        /// state as ss2c.RepInstanceCarInfo to the other players of the room.
        /// </summary>
        private static void OnReqSyncCarInfo(Session session, ByteArray bin)
        {
            ClientPVPInfo info = new ClientPVPInfo();
            info.FromBin(bin);
            foreach (Session other in session.m_Server.Sessions())
            {
                PvpRoom room = RoomOf(other);
                if (other == session || room == null || room.m_Cars.Find(c => c.m_ID == info.char_idx) == null)
                {
                    continue;
                }
                ByteArray reply = other.Reply(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_CAR_INFO);
                reply.Put(info.ToBin());
                other.Send(reply);
            }
        }

        /// <summary>
        /// c2ss.ReqCalcPvpResult { char_idx, total_distance, cost_time (ms), ushort[2] } from the
        /// player and from the robots the player's client drives. Once every car has reported, or
        /// ResultWaitMs after the player's own report, the race is ranked by time (cars without a
        /// result last) → NotifyInstanceInfoUpdate { ET_ING_COMBAT_CALC, NotifyInstanceInfoOver
        /// { copper, honor, isFirstWin, ushort win streak, rank_list[6] (car ids by place) } }.
        /// </summary>
        private static void OnReqCalcPvpResult(Session session, ByteArray bin)
        {
            uint charIdx;
            uint distance;
            uint costTime;
            bin.Get_(out charIdx);
            bin.Get_(out distance);
            bin.Get_(out costTime);
            PvpRoom room = RoomOf(session);
            if (room == null)
            {
                return;
            }
            bool all;
            lock (room)
            {
                PvpCar car = room.m_Cars.Find(c => c.m_ID == charIdx);
                if (car == null || car.m_HasResult)
                {
                    return;
                }
                car.m_HasResult = true;
                car.m_CostTime = costTime;
                all = room.m_Cars.TrueForAll(c => c.m_HasResult);
            }
            Console.WriteLine("session " + session.m_ID + ": pvp result of " + charIdx + ", " + costTime + " ms");
            if (all)
            {
                SendResult(room);
            }
            else if (!room.m_Cars[0].m_IsRobot && charIdx == room.m_Cars[0].m_ID)
            {
                Timer timer = null;
                timer = new Timer(state => { SendResult(room); timer.Dispose(); }, null, ResultWaitMs, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Pays the race as the result screen lists it (UIResultOnline.initRewardList): the
        /// copper, the place's reward (RW_Type_N/RW_ID_N/RW_Value_N, places 1-4) and for a win the
        /// first-win reward (FRW_*) of the PVPReward row of the room's model (MainType: 1 the
        /// double and friends' models, 2 four, 3 diamond double, 4 diamond four) and the car's
        /// quality (SubType: (quality + 1) / 2, quality - 2 for diamond four). The race counts in
        /// pvp_total_times, a win in pvp_win_times and pvp_score (the row's Reward_Value), the wins
        /// in a row in pvp_win_streak_times (set by SendResult); each told by NotifyCharModification.
        /// </summary>
        private static void Pay(PvpRoom room, int place, uint copper)
        {
            Session session = room.m_Owner;
            CharacterInfoForClient c = session.m_Character.m_Info;
            byte[] mainTypes = { 1, 2, 1, 3, 4 };
            uint mainType = (int)room.m_Model < mainTypes.Length ? mainTypes[(int)room.m_Model] : 1u;
            uint subType = GradeOf(mainType == 4, room.m_Cars[0].m_CarTemplate);
            System.Xml.XmlElement row = GarageHandlers.Table("PVPReward").Find(r => GarageHandlers.UInt(r, "MainType") == mainType && GarageHandlers.UInt(r, "SubType") == subType);
            GarageHandlers.Earn(session, (uint)UnitModType.UMT_copper, copper);
            if (row != null && place <= 4)
            {
                GarageHandlers.GrantRow(session, row, "RW_Type_" + place, "RW_ID_" + place, "RW_Value_" + place);
            }
            if (row != null && place == 1)
            {
                GarageHandlers.GrantRow(session, row, "FRW_Type", "FRW_ID", "FRW_Value");
            }
            c.pvp_total_times++;
            GarageHandlers.SendModification(session, UnitModType.UMT_pvp_total_times, BitConverter.GetBytes(c.pvp_total_times));
            GarageHandlers.SendModification(session, UnitModType.UMT_pvp_win_streak_times, BitConverter.GetBytes(c.pvp_win_streak_times));
            if (place == 1)
            {
                c.pvp_win_times++;
                c.pvp_score += row == null ? 0 : GarageHandlers.UInt(row, "Reward_Value");
                GarageHandlers.SendModification(session, UnitModType.UMT_pvp_win_times, BitConverter.GetBytes(c.pvp_win_times));
                GarageHandlers.SendModification(session, UnitModType.UMT_pvp_score, BitConverter.GetBytes(c.pvp_score));
            }
        }

        private static void SendResult(PvpRoom room)
        {
            List<PvpCar> ranked;
            lock (room)
            {
                if (room.m_Calculated)
                {
                    return;
                }
                room.m_Calculated = true;
                ranked = new List<PvpCar>(room.m_Cars);
            }
            ranked.Sort((a, b) =>
            {
                if (a.m_HasResult != b.m_HasResult)
                {
                    return a.m_HasResult ? -1 : 1;
                }
                return a.m_CostTime.CompareTo(b.m_CostTime);
            });
            int place = ranked.FindIndex(c => !c.m_IsRobot) + 1;
            Console.WriteLine("session " + room.m_Owner.m_ID + ": pvp place " + place + " of " + ranked.Count);

            uint copper = (uint)(ranked.Count - place + 1) * 100u;  // 100 for each car beaten, and 100
            CharacterInfoForClient info = room.m_Owner.m_Character == null ? null : room.m_Owner.m_Character.m_Info;
            if (info != null)
            {
                info.pvp_win_streak_times = (ushort)(place == 1 ? info.pvp_win_streak_times + 1 : 0);
            }
            ByteArray reply = room.m_Owner.Reply(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_UDPATE);
            reply.Put((byte)InstanceEventType.ET_ING_COMBAT_CALC);
            reply.Put(copper);
            reply.Put(0u);                                          // honor
            reply.Put((byte)(place == 1 ? 1 : 0));                  // isFirstWin
            reply.Put(info == null ? (ushort)0 : info.pvp_win_streak_times);
            for (int i = 0; i < 6; i++)
            {
                reply.Put(i < ranked.Count ? ranked[i].m_ID : 0u);
            }
            room.m_Owner.Send(reply);
            if (room.m_Owner.m_Character != null)
            {
                Pay(room, place, copper);
            }
            if (place == 1 && room.m_Owner.m_Character != null)
            {
                SocialHandlers3.AddActive(room.m_Owner, zenvodor.app.activity.ActiveType.ACTIVE_TYPE_PVP_WIN, 1);
            }
            lock (s_Rooms)
            {
                s_Rooms.Remove(room.m_Owner.m_ID);
            }
        }
    }
}
