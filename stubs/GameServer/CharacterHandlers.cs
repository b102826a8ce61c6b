// Stands in for the game server's character service: a new character's starting values (from
// gameserver.settings), stamina recovered over time at the rate of the client's DataSet (Energy),
// the flags of a day's first login, a race's entry fee and reward (the Instance table), and the
// report of a PVP race given up for a high ping. Register adds the handlers.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using Net;
using zenvodor.app.achievement;
using zenvodor.app.activity;
using zenvodor.app.unit;

namespace GameServerStandIn
{
    public static class CharacterHandlers
    {
        /// <summary>
        /// Stamina recovers up to this; the client counts down only below it (DataUserInfo).
        /// </summary>
        public const byte StaminaCap = 5;

        /// <summary>
        /// Timers of the servers started, each recovering the stamina of its logged-in characters.
        /// </summary>
        private static List<Timer> s_Timers = new List<Timer>();

        public static void Register(GameServer server)
        {
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_INTEGRAL_PVP_FAIL, OnReqInsPvpFail);
            lock (s_Timers)
            {
                s_Timers.Add(new Timer(state => RecoverAll(server), null, 1000, 1000));
            }
            // The settings' characters of known accounts, the first of each account entered last.
            foreach (KeyValuePair<string, string> pair in server.m_Settings.m_Characters)
            {
                Account account = server.m_Accounts.Find(pair.Key);
                if (account == null || server.m_Accounts.IsNameTaken(pair.Value))
                {
                    Console.WriteLine("settings: no account " + pair.Key + " or name " + pair.Value + " taken");
                    continue;
                }
                CharacterCreationParam param = new CharacterCreationParam();
                param.name = pair.Value;
                LoginHandlers.CreateCharacter(server, account, param);
                account.m_LastSelIdx = 0;
            }
        }

        /// <summary>
        /// A new character's stamina, gold coins, diamonds and VIP level from the settings.
        /// </summary>
        public static void SetStartingValues(ServerSettings settings, Character character)
        {
            CharacterInfoForClient c = character.m_Info;
            c.physical = settings.m_StartStamina;
            c.copper = settings.m_StartGoldCoins;
            c.gold = settings.m_StartDiamonds;
            c.vip_level = settings.m_StartVipLevel;
            c.create_time = GameServer.Now();
            c.last_update_physical_time = c.physical < StaminaCap ? c.create_time : 0;
        }

        #region 体力
        /// <summary>
        /// Seconds of one recovery (DataSet Energy/EnergyRecoveryTime).
        /// </summary>
        public static uint RecoveryTime()
        {
            return Math.Max(1u, GarageHandlers.DataSet("DataSet/Energy/EnergyRecoveryTime", 300));
        }

        /// <summary>
        /// Adds the stamina recovered since last_update_physical_time (Energy/EnergyRecovery for
        /// each whole RecoveryTime) up to StaminaCap; the time moves on by the periods counted, and
        /// is cleared at the cap. Returns whether stamina changed.
        /// </summary>
        public static bool Recover(CharacterInfoForClient c, uint now)
        {
            uint period = RecoveryTime();
            uint amount = GarageHandlers.DataSet("DataSet/Energy/EnergyRecovery", 1);
            lock (c)
            {
                if (c.physical >= StaminaCap || c.last_update_physical_time == 0 || now < c.last_update_physical_time + period)
                {
                    return false;
                }
                uint periods = (now - c.last_update_physical_time) / period;
                c.physical = (byte)Math.Min(StaminaCap, c.physical + periods * amount);
                c.last_update_physical_time = c.physical >= StaminaCap ? 0 : c.last_update_physical_time + periods * period;
                return true;
            }
        }

        private static void RecoverAll(GameServer server)
        {
            uint now = GameServer.Now();
            foreach (Session session in server.Sessions())
            {
                if (session.m_Character != null && Recover(session.m_Character.m_Info, now))
                {
                    GarageHandlers.SendModification(session, (uint)UnitModType.UMT_physical);
                }
            }
        }

        /// <summary>
        /// Takes stamina (at most what there is); leaving the cap starts the recovery time.
        /// </summary>
        public static void TakeStamina(Session session, uint amount)
        {
            CharacterInfoForClient c = session.m_Character.m_Info;
            lock (c)
            {
                if (c.physical >= StaminaCap && amount > 0)
                {
                    c.last_update_physical_time = GameServer.Now();
                }
                c.physical = (byte)(c.physical - Math.Min(c.physical, amount));
            }
            GarageHandlers.SendModification(session, (uint)UnitModType.UMT_physical);
        }
        #endregion

        #region 比赛
        /// <summary>
        /// The gold coins a race pays: with at least one star, the level's RewardResource_Value of
        /// type 4 (gold coins) in the Instance table; a level the table lacks pays 100 per star.
        /// </summary>
        public static uint RaceCopper(uint instance, byte star)
        {
            XmlElement level = GarageHandlers.Row("Instance", "ID", instance);
            if (level == null)
            {
                return star * 100u;
            }
            uint copper = 0;
            string[] types = level.GetAttribute("RewardResource_Type").Split(',');
            for (int i = 0; star > 0 && i < types.Length; i++)
            {
                if (GarageHandlers.UInt(level, "RewardResource_Type", i) == (uint)UnitModType.UMT_copper)
                {
                    copper += GarageHandlers.UInt(level, "RewardResource_Value", i);
                }
            }
            return copper;
        }

        /// <summary>
        /// After the race's result: its entry fee (EntryFee_Type / EntryFee_Value of the level:
        /// 7 stamina, 3 diamonds, 4 gold coins; one stamina for a level the table lacks) is taken and
        /// the gold coins of RaceCopper paid, each told by NotifyCharModification. The race moves
        /// the tasks in progress, the achievements of races won (type 1, as the Achievement table
        /// names it), of gold coins won in races and of stars, and a career race the career
        /// activeness count.
        /// </summary>
        public static void PayRace(Session session, uint instance, byte ranking, byte star, uint copper)
        {
            if (session.m_Character == null)
            {
                return;
            }
            XmlElement level = GarageHandlers.Row("Instance", "ID", instance);
            uint feeType = level == null ? (uint)UnitModType.UMT_physical : GarageHandlers.UInt(level, "EntryFee_Type");
            uint fee = level == null ? 1u : GarageHandlers.UInt(level, "EntryFee_Value");
            if (feeType == (uint)UnitModType.UMT_physical)
            {
                TakeStamina(session, fee);
            }
            else if (fee > 0)
            {
                GarageHandlers.Spend(session, feeType, fee);
            }
            if (copper > 0)
            {
                GarageHandlers.Earn(session, (uint)UnitModType.UMT_copper, copper);
                SocialHandlers3.AddAchievement(session, AchievementType.ACHIEVEMENT_PVE_PRAISE_COPPER, copper);
            }
            SocialHandlers.CountRace(session);
            if (ranking == 1)
            {
                SocialHandlers3.AddAchievement(session, AchievementType.ACHIEVEMENT_CAR_COMPETE_RELIEVE, 1);
            }
            if (star > 0)
            {
                SocialHandlers3.AddAchievement(session, AchievementType.ACHIEVEMENT_PRAISE_STARS, star);
            }
            if (level == null || GarageHandlers.UInt(level, "MainType") == (uint)zenvodor.app.scene.CompetitionType.eCAREER_COMPETITION)
            {
                SocialHandlers3.AddActive(session, ActiveType.ACTIVE_TYPE_CARRER, 1);
            }
        }

        /// <summary>
        /// c2ss.ReqInsPVPFail { modle, level, ushort delay_time }: a PVP race given up for the
        /// player's high ping counts as a race lost: the race count grows and the win streak ends,
        /// each told by NotifyCharModification.
        /// </summary>
        private static void OnReqInsPvpFail(Session session, ByteArray bin)
        {
            byte model;
            byte level;
            ushort delay;
            bin.Get_(out model);
            bin.Get_(out level);
            bin.Get_(out delay);
            if (session.m_Character == null)
            {
                return;
            }
            CharacterInfoForClient c = session.m_Character.m_Info;
            lock (c)
            {
                c.pvp_total_times++;
                c.pvp_win_streak_times = 0;
            }
            Console.WriteLine("session " + session.m_ID + ": pvp model " + model + " level " + level + " given up, ping " + delay + " ms");
            GarageHandlers.SendModification(session, UnitModType.UMT_pvp_total_times, BitConverter.GetBytes(c.pvp_total_times));
            GarageHandlers.SendModification(session, UnitModType.UMT_pvp_win_streak_times, BitConverter.GetBytes(c.pvp_win_streak_times));
        }
        #endregion

        #region 登录
        /// <summary>
        /// Called by LoginHandlers before CharacterInfo goes out: stamina recovered while away and,
        /// on the character's first login of the day (UTC) when the settings' daily_login_awards is
        /// on, online_awards (and vip_online_awards with a VIP level) set to 1, so the client opens
        /// the day's login reward.
        /// </summary>
        public static void OnEnter(Session session)
        {
            Character character = session.m_Character;
            CharacterInfoForClient c = character.m_Info;
            uint now = GameServer.Now();
            Recover(c, now);
            int today = (int)(now / 86400);
            if (character.m_LoginDay != today)
            {
                character.m_LoginDay = today;
                if (session.m_Server.m_Settings.m_DailyLoginAwards)
                {
                    c.online_awards = 1;
                    c.vip_online_awards = (byte)(c.vip_level > 0 ? 1 : 0);
                }
            }
        }
        #endregion
    }
}
