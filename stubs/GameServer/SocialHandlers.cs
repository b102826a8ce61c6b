// Stands in for the game server's social services: mails, tasks and car teams (fleets) of each
// character, kept in memory for as long as the stand-in runs. Register adds the handlers.
using System;
using System.Collections.Generic;
using Net;
using zenvodor.app.mail;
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

        public static void Register(GameServer server)
        {
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_MAIL_LIST, OnReqMailList);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_READ_MAIL, OnReqReadMail);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_TAKE_MAIL, OnReqTakeMail);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_DELETE_MAIL, OnReqDeleteMail);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_MAIL_TEST, OnReqMailTest);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_TASK_TEST, OnReqTaskTest);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_GET_TASK_AWARD, OnReqGetTaskAward);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CAR_TEAM_OPERATION, OnReqCarTeamOperation);
        }

        private static SocialState StateOf(Session session)
        {
            uint charID = session.m_Character.m_Info.char_id;
            lock (s_States)
            {
                SocialState state;
                if (!s_States.TryGetValue(charID, out state))
                {
                    state = new SocialState();
                    s_States[charID] = state;
                }
                return state;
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
                    reply.Put((byte)0);
                    reply.appendMargin(3);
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
            lock (state)
            {
                Mail mail = FindMail(state, id);
                if (mail == null || mail.m_ItemCount == 0)
                {
                    error = EMailCommandError.MAIL_COMMAND_ERROR_INTERNAL_ERROR;
                }
                else
                {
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
        /// c2ss.ReqGetTaskAward { task_type, pos }: a task waiting for its award ends. →
        /// ss2c.RepTaskChange (award event) with the ended task (id, state, pos, progress[2]).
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
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_TASK_CHANGE);
            reply.Put((byte)TaskUpdataEvent.UPDATE_TASK_EVENT_AWARD);
            reply.Put(task.m_ID);
            reply.Put(task.m_ID);
            reply.Put((byte)task.m_State);
            reply.Put(task.m_Pos);
            reply.Put(task.m_Progress);
            reply.Put((uint)0);
            session.Send(reply);
        }
        #endregion

        #region 车队
        /// <summary>
        /// c2ss.ReqCarTeamOperation { event_type, 20 bytes of arguments }. Create (team_name[19],
        /// morale_index) → ss2c.RepCarTeamOperationResult { event_type, team_idx, team_name[19],
        /// master_char_idx, morale_index, maintaining_time }; refused when the character already
        /// has a team or the name is taken.
        /// </summary>
        private static void OnReqCarTeamOperation(Session session, ByteArray bin)
        {
            byte eventType;
            bin.Get_(out eventType);
            if ((CarTeamEventType)eventType != CarTeamEventType.CAR_TEAM_EVENT_TYPE_CREATE)
            {
                Console.WriteLine("session " + session.m_ID + ": car team operation " + (CarTeamEventType)eventType + " not handled");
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
                if (state.m_FleetID != 0 || nameTaken)
                {
                    Console.WriteLine("session " + session.m_ID + ": car team " + name + " refused");
                    return;
                }
                fleet.m_ID = s_NextFleetID++;
                fleet.m_Name = name;
                fleet.m_Leader = session.m_Character.m_Info.char_id;
                fleet.m_MoraleIndex = moraleIndex;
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
        }
        #endregion
    }
}
