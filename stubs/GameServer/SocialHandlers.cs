// Stands in for the game server's social services: mails, tasks and car teams (fleets) of each
// character, kept in memory for as long as the stand-in runs. Register adds the handlers.
using System;
using System.Collections.Generic;
using System.Xml;
using Net;
using zenvodor.app.item;
using zenvodor.app.mail;
using zenvodor.app.shop;
using zenvodor.app.task;
using zenvodor.app.team;

namespace GameServerStandIn
{
    public static class SocialHandlers
    {
        public class Mail
        {
            public ulong m_ID;
            public byte m_Type;
            public uint m_Sender;
            public string m_SenderName = string.Empty;
            public ushort m_ItemID;
            public ushort m_ItemCount;
            /// <summary>
            /// The attribute a friend's gift carries (NOTICE_TYPE_RELATION_PHYSICAL) and its amount.
            /// </summary>
            public byte m_ModType;
            public uint m_ModValue;
            /// <summary>
            /// The receiver's place on the ranking of a ranking mail (MAIL_CONTENT_TYPE_RANKING_*).
            /// </summary>
            public ushort m_RankPosition;
            public bool m_Read;
        }

        public class Task
        {
            public uint m_ID;
            public byte m_Type;
            public byte m_Pos;
            public TaskState m_State;
            public uint m_Progress;
        }

        public class Fleet
        {
            public uint m_ID;
            public string m_Name;
            public uint m_Leader;
            public byte m_MoraleIndex;
            public string m_LeaderName = string.Empty;
            public byte m_Level = 1;
            public uint m_Funds;
            public uint m_ShopLv = 1;
            public uint m_MaintainTime;
            public byte[] m_Skills = new byte[6];
            public GroupJoinType m_JoinType = GroupJoinType.GROUP_JOIN_TYPE_NULL;
            public string m_Placard = string.Empty;
            public List<FleetMember> m_Members = new List<FleetMember>();
            public List<FleetMember> m_Applicants = new List<FleetMember>();
        }

        /// <summary>
        /// A member (with a seat and a role) or an applicant (apply time only).
        /// </summary>
        public class FleetMember
        {
            public uint m_CharID;
            public string m_Name = string.Empty;
            public byte m_Avatar;
            public uint m_PvpScore;
            public uint m_Morale;
            public byte m_Pos;
            public PurviewType m_Purview = PurviewType.GROUP_PURVIEW_TYPE_MEMBER;
            public uint m_Alms;
            public uint m_Time;
            public uint[] m_Branch = new uint[10];
        }

        /// <summary>
        /// What the stand-in keeps of one character.
        /// </summary>
        public class SocialState
        {
            public List<Mail> m_Mails = new List<Mail>();
            public List<Task> m_Tasks = new List<Task>();
            public uint m_FleetID;
        }

        private static Dictionary<uint, SocialState> s_States = new Dictionary<uint, SocialState>();
        private static Dictionary<uint, Fleet> s_Fleets = new Dictionary<uint, Fleet>();
        private static ulong s_NextMailID = 1;
        private static uint s_NextFleetID = 1;
        private static GameServer s_Server;

        public static void Register(GameServer server)
        {
            s_Server = server;
            // Character ids start over with each server, so the state kept for them does too.
            s_States = new Dictionary<uint, SocialState>();
            s_Fleets = new Dictionary<uint, Fleet>();
            s_NextMailID = 1;
            s_NextFleetID = 1;
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_MAIL_LIST, OnReqMailList);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_READ_MAIL, OnReqReadMail);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_TAKE_MAIL, OnReqTakeMail);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_DELETE_MAIL, OnReqDeleteMail);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_MAIL_TEST, OnReqMailTest);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_TASK_TEST, OnReqTaskTest);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_GET_TASK_AWARD, OnReqGetTaskAward);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, OnReqCarTeamOperation);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_LEVEL_RANK, OnReqCarTeamLevelRank);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_GROUP_SET_PLACARD, OnReqSetPlacard);
        }

        private static SocialState StateOf(Session session)
        {
            uint charID = session.m_Character.m_Info.char_id;
            lock (s_States)
            {
                return GameServer.EntryOf(s_States, charID);
            }
        }

        #region 邮件
        /// <summary>
        /// c2ss.ReqMailTest: the server builds a system mail carrying one item and a friend
        /// request mail, then sends the new list.
        /// </summary>
        private static void OnReqMailTest(Session session, ByteArray bin)
        {
            SocialState state = StateOf(session);
            lock (state)
            {
                Mail item = new Mail();
                item.m_ID = s_NextMailID++;
                item.m_Type = (byte)EMailContentType.MAIL_CONTENT_TYPE_NORMAL;
                item.m_ItemID = 1;
                item.m_ItemCount = 5;
                state.m_Mails.Add(item);

                Mail friend = new Mail();
                friend.m_ID = s_NextMailID++;
                friend.m_Type = (byte)EMailContentType.NOTICE_TYPE_ADD_RELATION;
                friend.m_Sender = session.m_Character.m_Info.char_id;
                friend.m_SenderName = session.m_Character.m_Info.name;
                state.m_Mails.Add(friend);
            }
            OnReqMailList(session, bin);
        }

        /// <summary>
        /// A mail from another player (a follow's friend request, a stamina gift) kept for the
        /// receiver and, when it is online, sent to it with the mail list.
        /// </summary>
        public static void SendRelationMail(Session from, uint receiver, EMailContentType type, byte modType, uint modValue)
        {
            PostMail(from, receiver, type, modType, modValue, 0);
        }

        /// <summary>
        /// A ranking mail (MAIL_CONTENT_TYPE_RANKING_* of the race mode) to a character whose
        /// place on a level's ranking another player's race has taken: it names that player and
        /// the receiver's new place, and opens the mode's screen (UIMessageDetail). Kept for the
        /// receiver and, when it is online, sent to it with the mail list.
        /// </summary>
        public static void SendRankingMail(Session from, uint receiver, EMailContentType type, ushort position)
        {
            PostMail(from, receiver, type, 0, 0, position);
        }

        static void PostMail(Session from, uint receiver, EMailContentType type, byte modType, uint modValue, ushort position)
        {
            Session to = s_Server.Sessions().Find(s => s.m_Character != null && s.m_Character.m_Info.char_id == receiver);
            SocialState state;
            lock (s_States)
            {
                state = GameServer.EntryOf(s_States, receiver);
            }
            lock (state)
            {
                Mail mail = new Mail();
                mail.m_ID = s_NextMailID++;
                mail.m_Type = (byte)type;
                mail.m_Sender = from.m_Character.m_Info.char_id;
                mail.m_SenderName = from.m_Character.m_Info.name;
                mail.m_ModType = modType;
                mail.m_ModValue = modValue;
                mail.m_RankPosition = position;
                state.m_Mails.Add(mail);
            }
            if (to != null)
            {
                OnReqMailList(to, null);
            }
        }

        /// <summary>
        /// c2ss.ReqMailList → ss2c.RepMailList { ushort amount, elems: message_idx, message_type,
        /// sender, sender_name[25], avatar_idx, item_type_count, uint[3], count_char_mod, byte[3],
        /// send_time, expire_time, flags }.
        /// </summary>
        private static void OnReqMailList(Session session, ByteArray bin)
        {
            SocialState state = StateOf(session);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_MAIL_LIST);
            lock (state)
            {
                reply.Put((ushort)state.m_Mails.Count);
                foreach (Mail mail in state.m_Mails)
                {
                    reply.Put(mail.m_ID);
                    reply.Put(mail.m_Type);
                    reply.Put(mail.m_Sender);
                    reply.Put(mail.m_SenderName, 25);
                    reply.Put((byte)0);
                    reply.Put((byte)(mail.m_ItemCount > 0 ? 1 : 0));
                    reply.Put((uint)mail.m_ItemID);
                    reply.Put((uint)0);
                    reply.Put((uint)0);
                    reply.Put((byte)(mail.m_ModValue > 0 ? 1 : 0));
                    reply.Put(mail.m_ModType);
                    reply.appendMargin(2);
                    DateTime now = DateTime.Now;
                    reply.Put((ushort)now.Year);
                    reply.Put((byte)now.Month);
                    reply.Put((byte)now.Day);
                    reply.Put((byte)now.Hour);
                    reply.Put((byte)now.Minute);
                    reply.Put((uint)EMailConst.MAX_UNREAD_EXPIRE_TIME);
                    uint flags = (uint)EMailFlags.MAIL_FLAG_NONE;
                    if (mail.m_Read)
                    {
                        flags |= (uint)EMailFlags.MAIL_FLAG_READED;
                    }
                    if (mail.m_ItemCount > 0)
                    {
                        flags |= (uint)EMailFlags.MAIL_FLAG_CARRY_ITEM;
                    }
                    reply.Put(flags);
                }
            }
            session.Send(reply);
        }

        private static Mail FindMail(SocialState state, ulong id)
        {
            return state.m_Mails.Find(m => m.m_ID == id);
        }

        /// <summary>
        /// c2ss.ReqReadMail { mail_message_idx } → ss2c.RepReadMail { message_idx, message_type,
        /// content }; a normal mail's content is its carried item (ushort id, ushort count).
        /// </summary>
        private static void OnReqReadMail(Session session, ByteArray bin)
        {
            ulong id;
            bin.Get_(out id);
            SocialState state = StateOf(session);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_READ_MAIL);
            lock (state)
            {
                Mail mail = FindMail(state, id);
                if (mail == null)
                {
                    return;
                }
                mail.m_Read = true;
                reply.Put(mail.m_ID);
                reply.Put(mail.m_Type);
                if (mail.m_Type == (byte)EMailContentType.MAIL_CONTENT_TYPE_NORMAL)
                {
                    reply.Put(mail.m_ItemID);
                    reply.Put(mail.m_ItemCount);
                }
                else if (mail.m_Type >= (byte)EMailContentType.MAIL_CONTENT_TYPE_RANKING_CAREER && mail.m_Type <= (byte)EMailContentType.MAIL_CONTENT_TYPE_RANKING_BIG_MADMAN)
                {
                    // RankMailItemCreate { rank_type, ushort rank_position, item_type_count,
                    // uint[3], byte[3], count_char_mod, byte[3], uint[3] }: the place, no rewards.
                    reply.Put((byte)0);
                    reply.Put(mail.m_RankPosition);
                    reply.appendMargin(1 + 12 + 3 + 1 + 3 + 12);
                }
                else if (mail.m_Type == (byte)EMailContentType.NOTICE_TYPE_RELATION_PHYSICAL)
                {
                    // RelationGive { count_char_mod, byte[3] types, uint[3] values }.
                    reply.Put((byte)(mail.m_ModValue > 0 ? 1 : 0));
                    reply.Put(mail.m_ModType);
                    reply.appendMargin(2);
                    reply.Put(mail.m_ModValue);
                    reply.appendMargin(8);
                }
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqTakeMail { mail_message_idx, delete_mail } → ss2c.RepMailCommand { command,
        /// error, message_idx }, then NotifyDeleteMail when the mail goes with it.
        /// </summary>
        private static void OnReqTakeMail(Session session, ByteArray bin)
        {
            ulong id;
            byte delete;
            bin.Get_(out id);
            bin.Get_(out delete);
            SocialState state = StateOf(session);
            EMailCommandError error = EMailCommandError.MAIL_COMMAND_ERROR_NULL;
            bool deleted = false;
            uint gift = 0;
            byte giftType = 0;
            lock (state)
            {
                Mail mail = FindMail(state, id);
                if (mail == null || (mail.m_ItemCount == 0 && mail.m_ModValue == 0))
                {
                    error = EMailCommandError.MAIL_COMMAND_ERROR_INTERNAL_ERROR;
                }
                else
                {
                    gift = mail.m_ModValue;
                    giftType = mail.m_ModType;
                    mail.m_ModValue = 0;
                    mail.m_ItemCount = 0;
                    mail.m_Read = true;
                    if (delete != 0)
                    {
                        state.m_Mails.Remove(mail);
                        deleted = true;
                    }
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_MAIL_COMMAND);
            reply.Put((byte)(delete != 0 ? EMailCommandType.MAIL_COMMAND_TYPE_TAKE_MAIL : EMailCommandType.MAIL_COMMAND_TYPE_TAKE_MAIL_BUT_RETAIN));
            reply.Put((byte)error);
            reply.Put(id);
            session.Send(reply);
            if (gift > 0)
            {
                GarageHandlers.Earn(session, giftType, gift);
            }
            if (deleted)
            {
                SendDeleted(session, new List<ulong> { id });
            }
        }

        /// <summary>
        /// c2ss.ReqDeleteMail { ushort amount, ulong ids } → ss2c NotifyDeleteMail with the ids
        /// that were there.
        /// </summary>
        private static void OnReqDeleteMail(Session session, ByteArray bin)
        {
            ushort amount;
            bin.Get_(out amount);
            List<ulong> deleted = new List<ulong>();
            SocialState state = StateOf(session);
            lock (state)
            {
                for (int i = 0; i < amount; i++)
                {
                    ulong id;
                    bin.Get_(out id);
                    Mail mail = FindMail(state, id);
                    if (mail != null)
                    {
                        state.m_Mails.Remove(mail);
                        deleted.Add(id);
                    }
                }
            }
            SendDeleted(session, deleted);
        }

        private static void SendDeleted(Session session, List<ulong> ids)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_NOTIFY_DELETE_MAIL);
            reply.Put((ushort)ids.Count);
            foreach (ulong id in ids)
            {
                reply.Put(id);
            }
            session.Send(reply);
        }
        #endregion

        #region 任务
        /// <summary>
        /// c2ss.ReqTaskTest { task_type, task_id, progress_count }: sets the progress of the task;
        /// any progress makes it wait for its award. → ss2c.RepTaskChange (state event).
        /// </summary>
        private static void OnReqTaskTest(Session session, ByteArray bin)
        {
            byte type;
            uint id;
            uint progress;
            bin.Get_(out type);
            bin.Get_(out id);
            bin.Get_(out progress);
            SocialState state = StateOf(session);
            Task task;
            lock (state)
            {
                task = state.m_Tasks.Find(t => t.m_ID == id && t.m_Type == type);
                if (task == null)
                {
                    task = new Task();
                    task.m_ID = id;
                    task.m_Type = type;
                    task.m_Pos = (byte)state.m_Tasks.FindAll(t => t.m_Type == type).Count;
                    state.m_Tasks.Add(task);
                }
                task.m_Progress = progress;
                task.m_State = progress > 0 ? TaskState.TASK_STATUS_WAIT_AWARD : TaskState.TASK_STATUE_EXECUTION;
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_TASK_CHANGE);
            reply.Put((byte)TaskUpdataEvent.UPDATA_TASK_EVENT_TASK_STATE);
            reply.Put(task.m_ID);
            reply.Put(task.m_Progress);
            reply.Put((uint)0);
            reply.Put((byte)task.m_State);
            session.Send(reply);
        }

        /// <summary>
        /// Called on entering the main scene: ss2c.RepShowTaskList { ushort num, TaskInfo2c { id,
        /// state, pos, progress_count[2] } } with the character's tasks; a character with none is
        /// given the first task of each chain of the Task table (a row no Next_ID names).
        /// </summary>
        public static void SendTaskList(Session session)
        {
            SocialState state = StateOf(session);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_SHOW_TASK_LIST_INFO);
            lock (state)
            {
                if (state.m_Tasks.Count == 0)
                {
                    List<XmlElement> rows = GarageHandlers.Table("Task");
                    foreach (XmlElement row in rows)
                    {
                        uint id = GarageHandlers.UInt(row, "ID");
                        if (!rows.Exists(r => GarageHandlers.UInt(r, "Next_ID") == id))
                        {
                            NewTask(state, row);
                        }
                    }
                }
                reply.Put((ushort)state.m_Tasks.Count);
                foreach (Task task in state.m_Tasks)
                {
                    reply.Put(task.m_ID);
                    reply.Put((byte)task.m_State);
                    reply.Put(task.m_Pos);
                    reply.Put(task.m_Progress);
                    reply.Put((uint)0);
                }
            }
            session.Send(reply);
        }

        private static Task NewTask(SocialState state, XmlElement row)
        {
            Task task = new Task();
            task.m_ID = GarageHandlers.UInt(row, "ID");
            task.m_Type = (byte)GarageHandlers.UInt(row, "MainType");
            task.m_Pos = (byte)state.m_Tasks.FindAll(t => t.m_Type == task.m_Type && t.m_State != TaskState.TASK_STATUS_END).Count;
            state.m_Tasks.Add(task);
            return task;
        }

        /// <summary>
        /// Called after each race the character finishes: each task in progress counts it, and
        /// one that reaches its Target_Value waits for its award. → ss2c.RepTaskChange (state
        /// event) for each.
        /// </summary>
        public static void CountRace(Session session)
        {
            SocialState state = StateOf(session);
            List<Task> moved = new List<Task>();
            lock (state)
            {
                foreach (Task task in state.m_Tasks)
                {
                    XmlElement row = GarageHandlers.Row("Task", "ID", task.m_ID);
                    if (task.m_State != TaskState.TASK_STATUE_EXECUTION || row == null)
                    {
                        continue;
                    }
                    task.m_Progress++;
                    if (task.m_Progress >= GarageHandlers.UInt(row, "Target_Value"))
                    {
                        task.m_State = TaskState.TASK_STATUS_WAIT_AWARD;
                    }
                    moved.Add(task);
                }
            }
            foreach (Task task in moved)
            {
                ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_TASK_CHANGE);
                reply.Put((byte)TaskUpdataEvent.UPDATA_TASK_EVENT_TASK_STATE);
                reply.Put(task.m_ID);
                reply.Put(task.m_Progress);
                reply.Put((uint)0);
                reply.Put((byte)task.m_State);
                session.Send(reply);
            }
        }

        /// <summary>
        /// c2ss.ReqGetTaskAward { task_type, pos }: a task waiting for its award ends and pays the
        /// Reward_Type/Reward_ID/Reward_Value of its Task row; its Next_ID follows it in progress.
        /// → ss2c.RepTaskChange (award event) with the follow-up (id, state, pos, progress[2]), or
        /// the ended task when the chain ends.
        /// </summary>
        private static void OnReqGetTaskAward(Session session, ByteArray bin)
        {
            byte type;
            byte pos;
            bin.Get_(out type);
            bin.Get_(out pos);
            SocialState state = StateOf(session);
            Task task;
            lock (state)
            {
                task = state.m_Tasks.Find(t => t.m_Type == type && t.m_Pos == pos && t.m_State == TaskState.TASK_STATUS_WAIT_AWARD);
                if (task == null)
                {
                    Console.WriteLine("session " + session.m_ID + ": no task award at type " + type + " pos " + pos);
                    return;
                }
                task.m_State = TaskState.TASK_STATUS_END;
            }
            XmlElement row = GarageHandlers.Row("Task", "ID", task.m_ID);
            Task next = task;
            if (row != null)
            {
                GarageHandlers.Grant(session, GarageHandlers.StateOf(session), GarageHandlers.UInt(row, "Reward_Type"), GarageHandlers.UInt(row, "Reward_ID"), GarageHandlers.UInt(row, "Reward_Value"));
                XmlElement nextRow = GarageHandlers.Row("Task", "ID", GarageHandlers.UInt(row, "Next_ID"));
                if (nextRow != null)
                {
                    lock (state)
                    {
                        next = NewTask(state, nextRow);
                    }
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_TASK_CHANGE);
            reply.Put((byte)TaskUpdataEvent.UPDATE_TASK_EVENT_AWARD);
            reply.Put(task.m_ID);
            reply.Put(next.m_ID);
            reply.Put((byte)next.m_State);
            reply.Put(next.m_Pos);
            reply.Put(next.m_Progress);
            reply.Put((uint)0);
            session.Send(reply);
        }
        #endregion

        #region 车队
        /// <summary>
        /// c2ss.ReqCarTeamOperation { event_type, 20 bytes of arguments }. Create (team_name[19],
        /// morale_index) → ss2c.RepCarTeamOperationResult { event_type, team_idx, team_name[19],
        /// master_char_idx, morale_index, maintaining_time }; refused when the character already
        /// has a team, the name is taken (REP_GROUP_OPERATION_ERROR TEAM_NAME_REPEAT, nothing
        /// charged) or it can't pay DataSet CarTeam/CreatCost (type_value).
        /// </summary>
        private static void OnReqCarTeamOperation(Session session, ByteArray bin)
        {
            byte eventType;
            bin.Get_(out eventType);
            if ((CarTeamEventType)eventType != CarTeamEventType.CAR_TEAM_EVENT_TYPE_CREATE)
            {
                OnCarTeamEvent(session, (CarTeamEventType)eventType, bin);
                return;
            }
            string name = bin.GetStringData(19);
            byte moraleIndex;
            bin.Get_(out moraleIndex);
            SocialState state = StateOf(session);
            Fleet fleet = new Fleet();
            lock (s_Fleets)
            {
                bool nameTaken = false;
                foreach (Fleet other in s_Fleets.Values)
                {
                    nameTaken |= other.m_Name == name;
                }
                if (nameTaken)
                {
                    SendError(session, CarTeamEventType.CAR_TEAM_EVENT_TYPE_CREATE, CarTeamResultType.CAR_TEAM_RESULT_TYPE_TEAM_NAME_REPEAT, 0);
                }
                if (state.m_FleetID != 0 || nameTaken || !SocialHandlers3.ChargeDataSet(session, "DataSet/CarTeam/CreatCost"))
                {
                    Console.WriteLine("session " + session.m_ID + ": car team " + name + " refused");
                    return;
                }
                fleet.m_ID = s_NextFleetID++;
                fleet.m_Name = name;
                fleet.m_Leader = session.m_Character.m_Info.char_id;
                fleet.m_MoraleIndex = moraleIndex;
                fleet.m_LeaderName = session.m_Character.m_Info.name;
                FleetMember leader = MemberOf(session);
                leader.m_Purview = PurviewType.GROUP_PURVIEW_TYPE_MASTER;
                fleet.m_Members.Add(leader);
                s_Fleets[fleet.m_ID] = fleet;
                state.m_FleetID = fleet.m_ID;
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT);
            reply.Put(eventType);
            reply.Put(fleet.m_ID);
            reply.Put(fleet.m_Name, 19);
            reply.Put(fleet.m_Leader);
            reply.Put(fleet.m_MoraleIndex);
            reply.Put((uint)0);
            session.Send(reply);
            SendGroup(session, fleet.m_ID);
        }

        /// <summary>
        /// The character of the session as a team member or applicant.
        /// </summary>
        private static FleetMember MemberOf(Session session)
        {
            FleetMember member = new FleetMember();
            member.m_CharID = session.m_Character.m_Info.char_id;
            member.m_Name = session.m_Character.m_Info.name;
            member.m_Avatar = session.m_Character.m_Info.pic_id;
            member.m_PvpScore = session.m_Character.m_Info.pvp_score;
            member.m_Morale = session.m_Character.m_Info.morale;
            member.m_Time = GameServer.Now();
            return member;
        }

        private static Session SessionOf(uint charID)
        {
            foreach (Session other in s_Server.Sessions())
            {
                if (other.m_Character != null && other.m_Character.m_Info.char_id == charID)
                {
                    return other;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the character's team and tells its client with NotifyCharModification { length,
        /// mod_count, (ushort type, byte len, value) } for UMT_group_idx.
        /// </summary>
        private static void SendGroup(Session session, uint fleetID)
        {
            session.m_Character.m_Info.group = fleetID;
            GarageHandlers.SendModification(session, zenvodor.app.unit.UnitModType.UMT_group_idx, BitConverter.GetBytes(fleetID));
        }

        private static void SendError(Session session, CarTeamEventType eventType, CarTeamResultType result, uint teamID)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_ERROR);
            reply.Put((byte)eventType);
            reply.Put((byte)result);
            if (eventType == CarTeamEventType.CAR_TEAM_EVENT_TYPE_JOIN)
            {
                reply.Put(teamID);
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqSetGroupPlacard { placard[193] }: a leader or manager sets the team's placard;
        /// every member online gets ss2c.RepSetGroupPlacard { placard[193] }. Others are ignored.
        /// </summary>
        private static void OnReqSetPlacard(Session session, ByteArray bin)
        {
            string placard = bin.GetStringData(193);
            lock (s_Fleets)
            {
                Fleet fleet = FleetOf(session);
                FleetMember self = fleet == null ? null : fleet.m_Members.Find(m => m.m_CharID == session.m_Character.m_Info.char_id);
                if (self == null || self.m_Purview == PurviewType.GROUP_PURVIEW_TYPE_MEMBER)
                {
                    return;
                }
                fleet.m_Placard = placard;
                Broadcast(fleet, 0, GameEvent.WebEvent.kMSGIDX_REP_GROUP_SET_PLACARD, reply => reply.Put(placard, 193));
            }
        }

        /// <summary>
        /// Sends one packet to every member online but the one given; build writes the body.
        /// </summary>
        private static void Broadcast(Fleet fleet, uint except, uint header, Action<ByteArray> build)
        {
            foreach (FleetMember member in fleet.m_Members)
            {
                Session other = member.m_CharID == except ? null : SessionOf(member.m_CharID);
                if (other == null)
                {
                    continue;
                }
                ByteArray reply = other.Reply(header);
                build(reply);
                other.Send(reply);
            }
        }

        public static Fleet FleetOf(Session session)
        {
            Fleet fleet;
            s_Fleets.TryGetValue(StateOf(session).m_FleetID, out fleet);
            return fleet;
        }

        /// <summary>
        /// The name of the fleet of that id; empty for none.
        /// </summary>
        public static string FleetName(uint fleetID)
        {
            Fleet fleet;
            lock (s_Fleets)
            {
                s_Fleets.TryGetValue(fleetID, out fleet);
            }
            return fleet == null ? string.Empty : fleet.m_Name;
        }

        /// <summary>
        /// A fleet race's score (the metres driven) on the fleet race level of branch slot index:
        /// the member keeps its best there (branch_integer), and every member online gets
        /// INTEGER_CHANGE { team_integer (TeamInteger), member_position, integer_index,
        /// member_integer, instance_num (0, as the team data), isClear }.
        /// </summary>
        public static void CountFleetRace(Session session, uint index, uint score)
        {
            lock (s_Fleets)
            {
                Fleet fleet = FleetOf(session);
                FleetMember self = fleet == null ? null : fleet.m_Members.Find(m => m.m_CharID == session.m_Character.m_Info.char_id);
                if (self == null)
                {
                    return;
                }
                self.m_Branch[index] = Math.Max(self.m_Branch[index], score);
                Broadcast(fleet, 0, GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT, reply =>
                {
                    reply.Put((byte)CarTeamEventType.CAR_TEAM_EVENT_TYPE_INTEGER_CHANGE);
                    reply.Put(TeamInteger(fleet));
                    reply.Put(self.m_Pos);
                    reply.Put((byte)index);
                    reply.Put(self.m_Branch[index]);
                    reply.Put(0u);
                    reply.Put((byte)0);
                });
            }
        }

        /// <summary>
        /// The team's score (integer): its members' fleet race bests summed.
        /// </summary>
        private static uint TeamInteger(Fleet fleet)
        {
            uint sum = 0;
            foreach (FleetMember member in fleet.m_Members)
            {
                foreach (uint score in member.m_Branch)
                {
                    sum += score;
                }
            }
            return sum;
        }

        /// <summary>
        /// The team operations after create: data and members of the own team, the team list, a
        /// team's view, joining (at once, or by applying when the team asks for it, then approved
        /// by a leader), the join setting, the applicant list, donating, quitting and the points ranking.
        /// </summary>
        private static void OnCarTeamEvent(Session session, CarTeamEventType eventType, ByteArray bin)
        {
            lock (s_Fleets)
            {
                switch (eventType)
                {
                    case CarTeamEventType.CAR_TEAM_EVENT_TYPE_DATA:
                        {
                            Fleet fleet = FleetOf(session);
                            if (fleet != null)
                            {
                                // Members first: the client's first member list adds to the
                                // count it holds, which the team data's member_count then sets.
                                SendMemberList(session, fleet);
                                SendTeamData(session, fleet);
                            }
                        }
                        break;
                    case CarTeamEventType.CAR_TEAM_EVENT_TYPE_GLOBAL_CAR_TEAM_LIST:
                        {
                            uint after;
                            byte num;
                            bin.Get_(out after);
                            bin.Get_(out num);
                            SendTeamList(session, after, num);
                        }
                        break;
                    case CarTeamEventType.GROUP_EVENT_TYPE_GROUP_DATA:
                        {
                            uint id;
                            bin.Get_(out id);
                            Fleet fleet;
                            if (!s_Fleets.TryGetValue(id, out fleet))
                            {
                                SendError(session, eventType, CarTeamResultType.CAR_TEMP_RESULT_TYPE_TEAM_NOT_EXIST, id);
                                break;
                            }
                            SendLookFleetInfo(session, fleet);
                        }
                        break;
                    case CarTeamEventType.CAR_TEAM_EVENT_TYPE_JOIN:
                        OnJoin(session, bin);
                        break;
                    case CarTeamEventType.GROUP_EVENT_TYPE_APPLY_LIST_TYPE:
                        {
                            Fleet fleet = FleetOf(session);
                            if (fleet != null)
                            {
                                SendApplyList(session, fleet);
                            }
                        }
                        break;
                    case CarTeamEventType.GROUP_EVENT_TYPE_AIMS_FUNDS:
                        {
                            uint funds;
                            bin.Get_(out funds);
                            OnDonate(session, funds);
                        }
                        break;
                    case CarTeamEventType.GROUP_EVENT_TYPE_SET_JOIN_TYPE:
                        OnSetJoinType(session, bin);
                        break;
                    case CarTeamEventType.GROUP_EVENT_TYPE_UP_LEVEL_TYPE:
                        {
                            byte lv;
                            bin.Get_(out lv);
                            OnUpgrade(session, lv);
                        }
                        break;
                    case CarTeamEventType.GROUP_EVENT_TYPE_MAINTAINING_TYPE:
                        OnMaintain(session);
                        break;
                    case CarTeamEventType.GROUP_EVENT_TYPE_SKIL_LEVEL_UP:
                        {
                            byte type;
                            byte lv;
                            bin.Get_(out type);
                            bin.Get_(out lv);
                            OnSkillUp(session, eventType, (GroupSkillType)type, lv);
                        }
                        break;
                    case CarTeamEventType.GROUP_EVENT_TYPE_SHOP_LEVEL_UP:
                        {
                            byte lv;
                            bin.Get_(out lv);
                            OnSkillUp(session, eventType, GroupSkillType.GROUP_SKIL_SHOP_TYPE, lv);
                        }
                        break;
                    case CarTeamEventType.CAR_TEAM_EVENT_TYPE_QUIT:
                        OnQuit(session);
                        break;
                    case CarTeamEventType.CAR_TEAM_EVENT_TYPE_DP_RANK:
                        SendPointRank(session);
                        break;
                    default:
                        Console.WriteLine("session " + session.m_ID + ": car team operation " + eventType + " not handled");
                        break;
                }
            }
        }

        /// <summary>
        /// RepCarTeamOperationResult DATA: TeamData { team_idx, team_name[19], join_type,
        /// morale_index, master_char_idx, fleet_funds, fleet_level, maintaining_time,
        /// fleet_placard[193], show_integer and rank (its score, TeamInteger, and its place in the
        /// point ranking, PointRanked), integer, enlist_time, instance_num,
        /// member_count, rank_time_refresh (the next UTC day's start, when the ranking is counted
        /// again), shop_lv (1 for a new team: TeamShop.xml's first level) }, then SKIL_LEVEL {
        /// the six skill levels, group_funds }.
        /// </summary>
        private static void SendTeamData(Session session, Fleet fleet)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT);
            reply.Put((byte)CarTeamEventType.CAR_TEAM_EVENT_TYPE_DATA);
            reply.Put(fleet.m_ID);
            reply.Put(fleet.m_Name, 19);
            reply.Put((byte)fleet.m_JoinType);
            reply.Put(fleet.m_MoraleIndex);
            reply.Put(fleet.m_Leader);
            reply.Put(fleet.m_Funds);
            reply.Put(fleet.m_Level);
            reply.Put(fleet.m_MaintainTime);
            reply.Put(fleet.m_Placard, 193);
            uint score = TeamInteger(fleet);
            reply.Put(score);
            reply.Put((uint)(PointRanked().IndexOf(fleet) + 1));
            reply.Put(score);
            FleetMember self = fleet.m_Members.Find(m => m.m_CharID == session.m_Character.m_Info.char_id);
            reply.Put(self != null ? self.m_Time : 0);
            reply.Put((uint)0);
            reply.Put((byte)fleet.m_Members.Count);
            reply.Put(GameServer.Now() / 86400 * 86400 + 86400);
            reply.Put(fleet.m_ShopLv);
            session.Send(reply);
            reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT);
            reply.Put((byte)CarTeamEventType.GROUP_EVENT_TYPE_SKIL_LEVEL);
            reply.Put(fleet.m_Skills);
            reply.Put(fleet.m_Funds);
            session.Send(reply);
        }

        /// <summary>
        /// TeamMemberList { is_over, ushort num, CarTeamMemberData: pos, purview_type, char_idx,
        /// alms_funds, char_count, award_state, branch_integer[10], name[25], op_time, avatar_idx,
        /// pvp_score, honor_type, honor_count }.
        /// </summary>
        private static void SendMemberList(Session session, Fleet fleet)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GROUP_MEMBER_LIST);
            reply.Put((byte)1);
            reply.Put((ushort)fleet.m_Members.Count);
            foreach (FleetMember member in fleet.m_Members)
            {
                reply.Put(member.m_Pos);
                reply.Put((byte)member.m_Purview);
                reply.Put(member.m_CharID);
                reply.Put(member.m_Alms);
                reply.Put((byte)0);
                reply.Put((byte)CarTeamAwardState.CAR_TEAM_AWARD_STATE_NULL);
                foreach (uint score in member.m_Branch)
                {
                    reply.Put(score);
                }
                reply.Put(member.m_Name, 25);
                reply.Put(member.m_Time);
                reply.Put(member.m_Avatar);
                reply.Put(member.m_PvpScore);
                reply.Put((byte)0);
                reply.Put((uint)0);
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqCarTeamLevelRank { begin_ranking, count } → rl2c.RepCarTeamLevelList {
        /// is_finish, begin_ranking, ushort amount, elems: car_team_idx, level, funds, leader_id,
        /// leader_name[25], name[19] }: the teams by level, then funds, from place begin_ranking
        /// (1 the first), at most count of them, 20 a list (what one list holds); every list
        /// carries the asked begin_ranking, the client counts on from the rows it has.
        /// </summary>
        private static void OnReqCarTeamLevelRank(Session session, ByteArray bin)
        {
            uint begin;
            uint count;
            bin.Get_(out begin);
            bin.Get_(out count);
            List<Fleet> ranked;
            lock (s_Fleets)
            {
                ranked = new List<Fleet>(s_Fleets.Values);
            }
            ranked.Sort((a, b) => a.m_Level != b.m_Level ? b.m_Level.CompareTo(a.m_Level) : b.m_Funds.CompareTo(a.m_Funds));
            int first = (int)System.Math.Max(1u, begin) - 1;
            int end = (int)System.Math.Min((long)ranked.Count, (long)first + count);
            int at = first;
            do
            {
                int amount = System.Math.Max(0, System.Math.Min(20, end - at));
                ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CAR_TEAM_RANK);
                reply.Put((byte)(at + amount >= end ? 1 : 0));
                reply.Put(begin);
                reply.Put((ushort)amount);
                for (int i = at; i < at + amount; i++)
                {
                    Fleet fleet = ranked[i];
                    reply.Put(fleet.m_ID);
                    reply.Put(fleet.m_Level);
                    reply.Put(fleet.m_Funds);
                    reply.Put(fleet.m_Leader);
                    reply.Put(fleet.m_LeaderName, 25);
                    reply.Put(fleet.m_Name, 19);
                }
                session.Send(reply);
                at += amount;
            }
            while (at < end);
        }

        /// <summary>
        /// RepCarTeamRankList { is_over, rank_version, rank_time_refresh, ushort num, elems:
        /// team_idx, master_char_idx, master_name[25], team_name[19], rank, show_integer, lv,
        /// uint member_count }: every team by its score (TeamInteger), then by id, in one list.
        /// </summary>
        private static void SendPointRank(Session session)
        {
            List<Fleet> ranked = PointRanked();
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GROUP_RANK_LIST);
            reply.Put((byte)1);
            reply.Put((byte)0);
            reply.Put(GameServer.Now() / 86400 * 86400 + 86400);
            reply.Put((ushort)ranked.Count);
            for (int i = 0; i < ranked.Count; i++)
            {
                reply.Put(ranked[i].m_ID);
                reply.Put(ranked[i].m_Leader);
                reply.Put(ranked[i].m_LeaderName, 25);
                reply.Put(ranked[i].m_Name, 19);
                reply.Put((uint)(i + 1));
                reply.Put(TeamInteger(ranked[i]));
                reply.Put(ranked[i].m_Level);
                reply.Put((uint)ranked[i].m_Members.Count);
            }
            session.Send(reply);
        }

        /// <summary>
        /// The point ranking's order: every team by its score (TeamInteger), the most first, then by id.
        /// </summary>
        private static List<Fleet> PointRanked()
        {
            List<Fleet> ranked = new List<Fleet>(s_Fleets.Values);
            ranked.Sort((a, b) => TeamInteger(a) != TeamInteger(b) ? TeamInteger(b).CompareTo(TeamInteger(a)) : a.m_ID.CompareTo(b.m_ID));
            return ranked;
        }

        /// <summary>
        /// RepCarTeamList { is_over, ushort num, elems: team_idx, team_name[19], master_char_idx,
        /// master_name[25], morale_index, join_type, team_lv, member_count }: the teams after the
        /// cursor, at most num of them, in one batch.
        /// </summary>
        private static void SendTeamList(Session session, uint after, byte num)
        {
            List<Fleet> page = new List<Fleet>();
            foreach (Fleet fleet in s_Fleets.Values)
            {
                if (fleet.m_ID > after && page.Count < num)
                {
                    page.Add(fleet);
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GROUP_LIST);
            reply.Put((byte)1);
            reply.Put((ushort)page.Count);
            foreach (Fleet fleet in page)
            {
                reply.Put(fleet.m_ID);
                reply.Put(fleet.m_Name, 19);
                reply.Put(fleet.m_Leader);
                reply.Put(fleet.m_LeaderName, 25);
                reply.Put(fleet.m_MoraleIndex);
                reply.Put((byte)fleet.m_JoinType);
                reply.Put(fleet.m_Level);
                reply.Put((byte)fleet.m_Members.Count);
            }
            session.Send(reply);
        }

        /// <summary>
        /// RepCarTeamOperationResult GROUP_DATA: LookFleetInfo { team_idx, team_name[19],
        /// join_type, morale_index, master_name[25], master_char_idx, fleet_funds, fleet_level,
        /// maintaining_time, fleet_placard[193], show_integer, rank, integer, instance_num,
        /// member_count }.
        /// </summary>
        private static void SendLookFleetInfo(Session session, Fleet fleet)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT);
            reply.Put((byte)CarTeamEventType.GROUP_EVENT_TYPE_GROUP_DATA);
            reply.Put(fleet.m_ID);
            reply.Put(fleet.m_Name, 19);
            reply.Put((byte)fleet.m_JoinType);
            reply.Put(fleet.m_MoraleIndex);
            reply.Put(fleet.m_LeaderName, 25);
            reply.Put(fleet.m_Leader);
            reply.Put(fleet.m_Funds);
            reply.Put(fleet.m_Level);
            reply.Put(fleet.m_MaintainTime);
            reply.Put(fleet.m_Placard, 193);
            reply.Put((uint)0);
            reply.Put((uint)0);
            reply.Put((uint)0);
            reply.Put((uint)0);
            reply.Put((byte)fleet.m_Members.Count);
            session.Send(reply);
        }

        /// <summary>
        /// ReqCarTeamOperation JOIN { car_team_idx, join_member_type, char_idx }. The player's own
        /// join goes in at once for an open team, onto the applicant list (ADD_APPLY_LIST_TYPE {
        /// fleet_idx, team_name[19] }) for a team that asks for applications, and is refused for
        /// a closed one; the join or application costs DataSet CarTeam/JoinCost (nothing is sent
        /// when the player can't pay). A leader, vice leader or manager approving (APPLY_TYPE)
        /// takes char_idx off the list into the team.
        /// </summary>
        private static void OnJoin(Session session, ByteArray bin)
        {
            uint teamID;
            byte joinType;
            uint charID;
            bin.Get_(out teamID);
            bin.Get_(out joinType);
            bin.Get_(out charID);
            Fleet fleet;
            if (!s_Fleets.TryGetValue(teamID, out fleet))
            {
                SendError(session, CarTeamEventType.CAR_TEAM_EVENT_TYPE_JOIN, CarTeamResultType.CAR_TEMP_RESULT_TYPE_TEAM_NOT_EXIST, teamID);
                return;
            }
            if ((JoinMemberType)joinType == JoinMemberType.JOIN_MEMBER_APPLY_TYPE)
            {
                FleetMember approver = fleet.m_Members.Find(m => m.m_CharID == session.m_Character.m_Info.char_id);
                if (approver == null || approver.m_Purview == PurviewType.GROUP_PURVIEW_TYPE_MEMBER)
                {
                    SendError(session, CarTeamEventType.CAR_TEAM_EVENT_TYPE_JOIN, CarTeamResultType.GROUP_RESULT_TYPE_CHAR_POSITION_NULL, teamID);
                    return;
                }
                FleetMember applicant = fleet.m_Applicants.Find(m => m.m_CharID == charID);
                if (applicant == null)
                {
                    return;
                }
                fleet.m_Applicants.Remove(applicant);
                Session joiner = SessionOf(charID);
                if (joiner != null && StateOf(joiner).m_FleetID != 0)
                {
                    return;
                }
                AddMember(fleet, applicant, joiner);
                return;
            }
            if (StateOf(session).m_FleetID != 0)
            {
                return;
            }
            if (fleet.m_JoinType == GroupJoinType.GROUP_JOIN_TYPE_PROHIBIT)
            {
                SendError(session, CarTeamEventType.CAR_TEAM_EVENT_TYPE_JOIN, CarTeamResultType.GROUP_RESULT_TYPE_CHAR_POSITION_NULL, teamID);
                return;
            }
            if (fleet.m_JoinType == GroupJoinType.GROUP_JOIN_TYPE_APPLY)
            {
                uint self = session.m_Character.m_Info.char_id;
                if (fleet.m_Applicants.Exists(m => m.m_CharID == self))
                {
                    SendError(session, CarTeamEventType.CAR_TEAM_EVENT_TYPE_JOIN, CarTeamResultType.GROUP_RESULT_TYPE_IN_APPLY_LIST, teamID);
                    return;
                }
                if (!SocialHandlers3.ChargeDataSet(session, "DataSet/CarTeam/JoinCost"))
                {
                    return;
                }
                fleet.m_Applicants.Add(MemberOf(session));
                ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT);
                reply.Put((byte)CarTeamEventType.GROUP_EVENT_TYPE_ADD_APPLY_LIST_TYPE);
                reply.Put(fleet.m_ID);
                reply.Put(fleet.m_Name, 19);
                session.Send(reply);
                return;
            }
            if (!SocialHandlers3.ChargeDataSet(session, "DataSet/CarTeam/JoinCost"))
            {
                return;
            }
            AddMember(fleet, MemberOf(session), session);
        }

        /// <summary>
        /// Seats the member at the first free place; the joiner (when online) gets its team, the
        /// members and the team data, the others NOTICE_MEMBER_JOIN { member_count,
        /// join_char_idx, name[25], avatar_idx, join_position, pvp_score, op_time, honor_type,
        /// honor_count }.
        /// </summary>
        private static void AddMember(Fleet fleet, FleetMember member, Session joiner)
        {
            byte pos = 0;
            while (fleet.m_Members.Exists(m => m.m_Pos == pos))
            {
                pos++;
            }
            member.m_Pos = pos;
            member.m_Purview = PurviewType.GROUP_PURVIEW_TYPE_MEMBER;
            member.m_Time = GameServer.Now();
            fleet.m_Members.Add(member);
            if (joiner != null)
            {
                StateOf(joiner).m_FleetID = fleet.m_ID;
                SendGroup(joiner, fleet.m_ID);
                SendMemberList(joiner, fleet);
                SendTeamData(joiner, fleet);
            }
            Broadcast(fleet, member.m_CharID, GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT, reply =>
            {
                reply.Put((byte)CarTeamEventType.CAR_TEAM_EVENT_TYPE_NOTICE_MEMBER_JOIN);
                reply.Put((byte)fleet.m_Members.Count);
                reply.Put(member.m_CharID);
                reply.Put(member.m_Name, 25);
                reply.Put(member.m_Avatar);
                reply.Put(member.m_Pos);
                reply.Put(member.m_PvpScore);
                reply.Put(member.m_Time);
                reply.Put((byte)0);
                reply.Put((uint)0);
            });
        }

        /// <summary>
        /// RepGroupApplyDataList { list_count, is_over, max_count, ushort num, elems:
        /// time_char_idx (apply time high, char low), name[25], avatar_idx, pvp_score, morale,
        /// honor_type, honor_count }.
        /// </summary>
        private static void SendApplyList(Session session, Fleet fleet)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GROUP_APPLY_LIST);
            reply.Put((byte)fleet.m_Applicants.Count);
            reply.Put((byte)1);
            reply.Put((byte)fleet.m_Applicants.Count);
            reply.Put((ushort)fleet.m_Applicants.Count);
            foreach (FleetMember applicant in fleet.m_Applicants)
            {
                reply.Put(((ulong)applicant.m_Time << 32) | applicant.m_CharID);
                reply.Put(applicant.m_Name, 25);
                reply.Put(applicant.m_Avatar);
                reply.Put(applicant.m_PvpScore);
                reply.Put(applicant.m_Morale);
                reply.Put((byte)0);
                reply.Put((uint)0);
            }
            session.Send(reply);
        }

        /// <summary>
        /// SET_JOIN_TYPE { join_type, morale_index }: a leader, vice leader or manager sets how
        /// players join; every member online gets SET_JOIN_TYPE { join_type, morale_index }.
        /// </summary>
        private static void OnSetJoinType(Session session, ByteArray bin)
        {
            byte joinType;
            byte moraleIndex;
            bin.Get_(out joinType);
            bin.Get_(out moraleIndex);
            Fleet fleet = FleetOf(session);
            FleetMember setter = fleet == null ? null : fleet.m_Members.Find(m => m.m_CharID == session.m_Character.m_Info.char_id);
            if (setter == null || setter.m_Purview == PurviewType.GROUP_PURVIEW_TYPE_MEMBER)
            {
                SendError(session, CarTeamEventType.GROUP_EVENT_TYPE_SET_JOIN_TYPE, CarTeamResultType.GROUP_RESULT_TYPE_CHAR_POSITION_NULL, fleet == null ? 0 : fleet.m_ID);
                return;
            }
            fleet.m_JoinType = (GroupJoinType)joinType;
            fleet.m_MoraleIndex = moraleIndex;
            Broadcast(fleet, 0, GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT, reply =>
            {
                reply.Put((byte)CarTeamEventType.GROUP_EVENT_TYPE_SET_JOIN_TYPE);
                reply.Put(joinType);
                reply.Put(moraleIndex);
            });
        }

        /// <summary>
        /// AIMS_FUNDS { alms_funds }: the donor pays that many diamonds (CanMoneyDonate checks
        /// UMT_gold), the team funds and the donor's total grow; every member
        /// online gets AIMS_FUNDS { group_funds, position, alms_funds_count }.
        /// </summary>
        private static void OnDonate(Session session, uint funds)
        {
            Fleet fleet = FleetOf(session);
            FleetMember donor = fleet == null ? null : fleet.m_Members.Find(m => m.m_CharID == session.m_Character.m_Info.char_id);
            if (donor == null || !GarageHandlers.Spend(session, (uint)zenvodor.app.unit.UnitModType.UMT_gold, funds))
            {
                return;
            }
            donor.m_Alms += funds;
            fleet.m_Funds += funds;
            Broadcast(fleet, 0, GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT, reply =>
            {
                reply.Put((byte)CarTeamEventType.GROUP_EVENT_TYPE_AIMS_FUNDS);
                reply.Put(fleet.m_Funds);
                reply.Put(donor.m_Pos);
                reply.Put(donor.m_Alms);
            });
        }

        /// <summary>
        /// UP_LEVEL_TYPE { fleet_lv }: a leader, vice leader or manager raises the team to the next
        /// level, paying the funds of its current level's Team.xml row (Up_Value); every member
        /// online gets UP_LEVEL_TYPE { group_funds, level }. Others are ignored.
        /// </summary>
        private static void OnUpgrade(Session session, byte lv)
        {
            Fleet fleet = FleetOf(session);
            FleetMember self = fleet == null ? null : fleet.m_Members.Find(m => m.m_CharID == session.m_Character.m_Info.char_id);
            XmlElement row = GarageHandlers.Row("Team", "Lvl", fleet == null ? 0u : fleet.m_Level);
            XmlElement next = GarageHandlers.Row("Team", "Lvl", lv);
            if (self == null || self.m_Purview == PurviewType.GROUP_PURVIEW_TYPE_MEMBER || row == null || next == null
                || lv != fleet.m_Level + 1 || fleet.m_Funds < GarageHandlers.UInt(row, "Up_Value"))
            {
                return;
            }
            fleet.m_Funds -= GarageHandlers.UInt(row, "Up_Value");
            fleet.m_Level = lv;
            Broadcast(fleet, 0, GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT, reply =>
            {
                reply.Put((byte)CarTeamEventType.GROUP_EVENT_TYPE_UP_LEVEL_TYPE);
                reply.Put(fleet.m_Funds);
                reply.Put(fleet.m_Level);
            });
        }

        /// <summary>
        /// MAINTAINING_TYPE: a leader, vice leader or manager pays the upkeep of the team's
        /// Team.xml row (Keep_Value) from the funds for one more day of upkeep; every member
        /// online gets MAINTAINING_TYPE { maintain_time, group_funds }. Refused
        /// (REP_GROUP_OPERATION_ERROR) without the right or the funds.
        /// </summary>
        private static void OnMaintain(Session session)
        {
            Fleet fleet = FleetOf(session);
            XmlElement row = GarageHandlers.Row("Team", "Lvl", fleet == null ? 0u : fleet.m_Level);
            if (!Refused(session, CarTeamEventType.GROUP_EVENT_TYPE_MAINTAINING_TYPE, fleet, row == null ? uint.MaxValue : GarageHandlers.UInt(row, "Keep_Value")))
            {
                fleet.m_Funds -= GarageHandlers.UInt(row, "Keep_Value");
                fleet.m_MaintainTime = Math.Max(fleet.m_MaintainTime, GameServer.Now()) + 86400;
                Broadcast(fleet, 0, GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT, reply =>
                {
                    reply.Put((byte)CarTeamEventType.GROUP_EVENT_TYPE_MAINTAINING_TYPE);
                    reply.Put(fleet.m_MaintainTime);
                    reply.Put(fleet.m_Funds);
                });
            }
        }

        /// <summary>
        /// SKIL_LEVEL_UP { skill_type, skill_lv } and SHOP_LEVEL_UP { shop_lv }: a leader, vice
        /// leader or manager of a maintained team raises a skill (TeamTech.xml, the row of its
        /// MainUnitType at the current level: LevelUp_Value, below the team level, up to the row
        /// with no LevelUp_Next) or the shop building (TeamBuilding.xml, the row at the current
        /// level: LevelupValue, within its TeamLevel, up to the last level) by one, paid from the
        /// funds; every member online gets SKIL_LEVEL_UP { skill_type, skill_lv, funds }.
        /// </summary>
        private static void OnSkillUp(Session session, CarTeamEventType eventType, GroupSkillType type, byte lv)
        {
            Fleet fleet = FleetOf(session);
            bool shop = type == GroupSkillType.GROUP_SKIL_SHOP_TYPE;
            int index = (int)type - 1;
            if (!shop && (index < 0 || index >= 6))
            {
                return;
            }
            uint cur = fleet == null ? 0 : shop ? fleet.m_ShopLv : fleet.m_Skills[index];
            XmlElement row = null;
            bool last = true;
            foreach (XmlElement r in GarageHandlers.Table(shop ? "TeamBuilding" : "TeamTech"))
            {
                if (shop || GarageHandlers.UInt(r, "MainUnitType") == (uint)type)
                {
                    row = row == null && GarageHandlers.UInt(r, "Level") == cur ? r : row;
                    last &= GarageHandlers.UInt(r, "Level") != cur + 1;
                }
            }
            uint cost = uint.MaxValue;
            if (fleet != null && row != null && !last && lv == cur + 1 && fleet.m_MaintainTime > GameServer.Now()
                && (shop ? GarageHandlers.UInt(row, "TeamLevel") <= fleet.m_Level : cur < fleet.m_Level))
            {
                cost = GarageHandlers.UInt(row, shop ? "LevelupValue" : "LevelUp_Value");
            }
            if (Refused(session, eventType, fleet, cost))
            {
                return;
            }
            fleet.m_Funds -= cost;
            if (shop)
            {
                fleet.m_ShopLv = lv;
            }
            else
            {
                fleet.m_Skills[index] = lv;
            }
            Broadcast(fleet, 0, GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT, reply =>
            {
                reply.Put((byte)CarTeamEventType.GROUP_EVENT_TYPE_SKIL_LEVEL_UP);
                reply.Put((byte)type);
                reply.Put(lv);
                reply.Put(fleet.m_Funds);
            });
        }

        /// <summary>
        /// Whether a team payment of cost (uint.MaxValue: not allowed at all) is refused: without
        /// a leader's, vice leader's or manager's right (GROUP_RESULT_TYPE_CHAR_POSITION_NULL) or
        /// the team funds (GROUP_RESULT_TYPE_GROUP_FUNDS), told with REP_GROUP_OPERATION_ERROR.
        /// </summary>
        private static bool Refused(Session session, CarTeamEventType eventType, Fleet fleet, uint cost)
        {
            FleetMember self = fleet == null ? null : fleet.m_Members.Find(m => m.m_CharID == session.m_Character.m_Info.char_id);
            if (self == null || self.m_Purview == PurviewType.GROUP_PURVIEW_TYPE_MEMBER)
            {
                SendError(session, eventType, CarTeamResultType.GROUP_RESULT_TYPE_CHAR_POSITION_NULL, 0);
                return true;
            }
            if (cost == uint.MaxValue || fleet.m_Funds < cost)
            {
                SendError(session, eventType, CarTeamResultType.GROUP_RESULT_TYPE_GROUP_FUNDS, fleet.m_ID);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A shop buy of a TeamShop.xml row (the row's Goods as the shop id, UIFleet2ShopItem):
        /// within the team's shop level, paid with the member's contribution (its donations less
        /// the character's group_consume_funds_count, Price "1_1001_N"), which the character's
        /// count grows by; gives the row's attribute or item. False when it is no such row.
        /// </summary>
        public static bool BuyFleetShopItem(Session session, uint goods, out ShopError error)
        {
            error = ShopError.SHOPERROR_NONE;
            XmlElement row = GarageHandlers.Row("TeamShop", "Goods", goods);
            if (row == null)
            {
                return false;
            }
            zenvodor.app.unit.CharacterInfoForClient c = session.m_Character.m_Info;
            uint price = uint.Parse(row.GetAttribute("Price").Split('_')[2]);
            lock (s_Fleets)
            {
                Fleet fleet = FleetOf(session);
                FleetMember self = fleet == null ? null : fleet.m_Members.Find(m => m.m_CharID == c.char_id);
                if (self == null || GarageHandlers.UInt(row, "ShopLevel") > fleet.m_ShopLv)
                {
                    error = ShopError.SHOPERROR_BAD_ARGUMENT;
                    return true;
                }
                if (self.m_Alms < c.group_consume_funds_count + price)
                {
                    error = ShopError.SHOPERROR_NOT_ENOUGH_MONEY;
                    return true;
                }
                c.group_consume_funds_count += price;
            }
            GarageHandlers.SendModification(session, zenvodor.app.unit.UnitModType.UMT_group_consume_funds_count, BitConverter.GetBytes(c.group_consume_funds_count));
            uint id = GarageHandlers.UInt(row, "Item_ID");
            uint value = GarageHandlers.UInt(row, "Item_Value");
            if (GarageHandlers.UInt(row, "Item_Type") != 1 || !GarageHandlers.Earn(session, id, value))
            {
                GarageHandlers.AddItem(session, GarageHandlers.StateOf(session), id, (ushort)value, ItemAction.ITEM_ACTION_CREATE);
            }
            return true;
        }

        /// <summary>
        /// QUIT: the member leaves (QUIT, and its team set to 0); the others get NOTICE_MEMBER_QUIT
        /// { master_char_idx, integer, member_count, quit_position }. A leader leaving hands the
        /// team to the next member; the last one out ends the team.
        /// </summary>
        private static void OnQuit(Session session)
        {
            Fleet fleet = FleetOf(session);
            FleetMember quitter = fleet == null ? null : fleet.m_Members.Find(m => m.m_CharID == session.m_Character.m_Info.char_id);
            if (quitter == null)
            {
                return;
            }
            fleet.m_Members.Remove(quitter);
            StateOf(session).m_FleetID = 0;
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT);
            reply.Put((byte)CarTeamEventType.CAR_TEAM_EVENT_TYPE_QUIT);
            session.Send(reply);
            SendGroup(session, 0);
            if (fleet.m_Members.Count == 0)
            {
                s_Fleets.Remove(fleet.m_ID);
                return;
            }
            if (quitter.m_CharID == fleet.m_Leader)
            {
                FleetMember next = fleet.m_Members[0];
                next.m_Purview = PurviewType.GROUP_PURVIEW_TYPE_MASTER;
                fleet.m_Leader = next.m_CharID;
                fleet.m_LeaderName = next.m_Name;
            }
            Broadcast(fleet, 0, GameEvent.WebEvent.kMSGIDX_REP_GROUP_OPERATION_RESULT, notice =>
            {
                notice.Put((byte)CarTeamEventType.CAR_TEAM_EVENT_TYPE_NOTICE_MEMBER_QUIT);
                notice.Put(fleet.m_Leader);
                notice.Put((uint)0);
                notice.Put((byte)fleet.m_Members.Count);
                notice.Put(quitter.m_Pos);
            });
        }
        #endregion
    }
}
