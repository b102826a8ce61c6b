// Stands in for the game server's login path (front end, login server, world server): key
// exchange, account login, character list and creation, entering the game and the scene.
using System;
using System.Text;
using Net;
using zenvodor.app.unit;
using zenvodor.protocol.login;
using zenvodor.protocol.ls2c;
using zenvodor.protocol.ws2c;

namespace GameServerStandIn
{
    public static class LoginHandlers
    {
        public static void Register(GameServer server)
        {
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_ENCRYPT_INFO, OnReqEncryptInfo);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_LOGIN_INFO_LOG, OnReqLoginInfoLog);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_LOGIN, OnReqLogin);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CHARACTER_LIST, OnReqCharacterList);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_CREATE_CHARACTER, OnReqCreateCharacter);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_ENTERGAME, OnReqEnterGame);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_ENTER_SCENE, OnReqEnterScene);
        }

        /// <summary>
        /// c2fep.ReqEncryptInfo → fep2c.RepEncryptInfo { uint key }, sent plain; the key applies
        /// from the next packet on.
        /// </summary>
        private static void OnReqEncryptInfo(Session session, ByteArray bin)
        {
            uint key = (uint)Random.Shared.Next(1, int.MaxValue);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_ENCRYPT_INFO);
            reply.Put(key);
            session.Send(reply);
            if (session.m_Server.m_Settings.m_SocketEncode)
            {
                session.m_Crypt.SetKey(key);
            }
        }

        /// <summary>
        /// c2fep.ReqLoginInfoLog { machine_no[64], client_version[32] }: logged, no reply.
        /// </summary>
        private static void OnReqLoginInfoLog(Session session, ByteArray bin)
        {
            string machine = bin.GetStringData(64);
            string version = bin.GetStringData(32);
            Console.WriteLine("session " + session.m_ID + ": device " + machine + ", client " + version);
        }

        /// <summary>
        /// c2fep.ReqLogin { client_version[32], data_len, data[300] }. First with the account
        /// name → eLogin_successful (an empty name → E_FAILED_INVALIDACCOUNT); then with
        /// MD5(password) → eLogin_no_character, or kLoginAccountOrPasswordError. A portal login
        /// (openid in 70 bytes, then the token) is checked with the portal of the settings, which
        /// knows the token it handed out at that sign-in. Any other session of the account is kicked out.
        /// </summary>
        private static void OnReqLogin(Session session, ByteArray bin)
        {
            string version = bin.GetStringData(32);
            ushort dataLen;
            bin.Get_(out dataLen);
            byte[] data = bin.GetByteArray_(300);
            string text = Encoding.UTF8.GetString(data, 0, Math.Min((int)dataLen, data.Length)).TrimEnd('\0').Trim();

            LoginResult result;
            string expected = session.m_Server.m_Settings.m_ClientVersion;
            if (expected.Length > 0 && version != expected)
            {
                result = LoginResult.elogin_version_error;
            }
            else if (session.m_LoginName == null && text.Length == 0)
            {
                result = LoginResult.E_FAILED_INVALIDACCOUNT;
            }
            else if (session.m_LoginName == null)
            {
                session.m_LoginName = text;
                result = LoginResult.eLogin_successful;
            }
            else
            {
                Account account = session.m_Server.m_Accounts.Find(session.m_LoginName);
                string portal = session.m_Server.m_Settings.m_PortalURL;
                bool portalLogin = portal.Length > 0 && dataLen > PortalOpenIDLength;
                if (portalLogin && PortalHolds(portal, session.m_LoginName, Encoding.UTF8.GetString(data, PortalOpenIDLength, Math.Min(dataLen, data.Length) - PortalOpenIDLength).TrimEnd('\0')))
                {
                    text = account == null ? text : account.m_PasswordMD5;
                }
                else if (portalLogin)
                {
                    text = null;
                }
                if (account == null && text != null)
                {
                    account = session.m_Server.m_Accounts.Add(session.m_LoginName, text);
                }
                if (account == null || account.m_PasswordMD5 != text)
                {
                    result = LoginResult.kLoginAccountOrPasswordError;
                }
                else
                {
                    foreach (Session other in session.m_Server.SessionsOf(account.m_Name))
                    {
                        session.m_Server.Kick(other, KickoutAccount.LogoutClientReason.LCR_DUPLICATED);
                    }
                    session.m_Account = account;
                    result = LoginResult.eLogin_no_character;
                }
                session.m_LoginName = null;
            }
            Console.WriteLine("session " + session.m_ID + ": login " + result);

            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_LOGIN);
            reply.Put((byte)result);
            reply.Put(session.RemoteIP);
            session.Send(reply);
        }

        /// <summary>
        /// Bytes of the openid in a portal login's data, before the token (NetGameFlow).
        /// </summary>
        private const int PortalOpenIDLength = 70;

        /// <summary>
        /// Asks the portal (/pp/check_token) whether the token is the one it handed to the user at
        /// its last sign-in; false when it says no or can't be reached.
        /// </summary>
        private static bool PortalHolds(string portal, string openID, string token)
        {
            try
            {
                using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
                {
                    http.Timeout = TimeSpan.FromSeconds(5);
                    string url = portal.TrimEnd('/') + "/pp/check_token?open_id=" + Uri.EscapeDataString(openID) + "&token=" + Uri.EscapeDataString(token);
                    string reply = http.GetStringAsync(url).Result;
                    return reply.Contains("<state value=\"0\"");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("portal check failed: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// c2ls.ReqCharacterList → ls2c.RepCharacterList { char_count, last_sel_idx, LoginInfo[] }.
        /// </summary>
        private static void OnReqCharacterList(Session session, ByteArray bin)
        {
            if (session.m_Account == null)
            {
                return;
            }
            Account account = session.m_Account;
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST);
            reply.Put((byte)account.m_Characters.Count);
            reply.Put(account.m_LastSelIdx);
            foreach (Character character in account.m_Characters)
            {
                LoginInfo info = new LoginInfo();
                info.char_data = character.m_Info;
                info.avatar_id = character.m_AvatarIdx;
                reply.Put(info.ToBin());
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ls.ReqCreateCharacter { CharacterCreationParam } → ls2c.RepCreateCharacter; a new
        /// character is entered at once (ws2c.RepEnterGame Success).
        /// </summary>
        private static void OnReqCreateCharacter(Session session, ByteArray bin)
        {
            if (session.m_Account == null)
            {
                return;
            }
            CharacterCreationParam param = new CharacterCreationParam();
            param.name = bin.GetStringData(25);
            bin.Get_(out param.avatar_idx);
            bin.Get_(out param.char_type);
            bin.Get_(out param.qudao_id);

            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_CREATE_CHARACTER);
            if (session.m_Server.m_Accounts.IsNameTaken(param.name))
            {
                reply.Put((byte)RepCreateCharacter.e_result_.e_result_repeat_char);
                session.Send(reply);
                return;
            }
            session.m_Character = CreateCharacter(session.m_Server, session.m_Account, param);
            reply.Put((byte)RepCreateCharacter.e_result_.e_result_ok);
            session.Send(reply);
            SendRepEnterGame(session, RepEnterGame.Result.Success);
        }

        /// <summary>
        /// A new character of the account, with the settings' guide flag and starting values; it
        /// owns the first car of the Car table, which the car list on entering the scene carries.
        /// </summary>
        public static Character CreateCharacter(GameServer server, Account account, CharacterCreationParam param)
        {
            Character character = server.m_Accounts.CreateCharacter(account, param);
            character.m_Info.bin_client_settings.client_settings.guide_race_flag = server.m_Settings.m_GuideRaceFlag;
            CharacterHandlers.SetStartingValues(server.m_Settings, character);
            foreach (System.Xml.XmlElement row in GarageHandlers.Table("Car"))
            {
                GarageHandlers.NewCar(GarageHandlers.StateOf(character.m_Info.char_id), GarageHandlers.UInt(row, "Id"));
                break;
            }
            return character;
        }

        /// <summary>
        /// c2ws.ReqEnterGame { uint char_idx } → ws2c.RepEnterGame.
        /// </summary>
        private static void OnReqEnterGame(Session session, ByteArray bin)
        {
            uint charIdx;
            bin.Get_(out charIdx);
            Account account = session.m_Account;
            RepEnterGame.Result result = RepEnterGame.Result.Failed;
            for (int i = 0; account != null && i < account.m_Characters.Count; i++)
            {
                if (account.m_Characters[i].m_Info.char_id == charIdx)
                {
                    session.m_Character = account.m_Characters[i];
                    account.m_LastSelIdx = (byte)i;
                    result = RepEnterGame.Result.Success;
                }
            }
            SendRepEnterGame(session, result);
        }

        private static void SendRepEnterGame(Session session, RepEnterGame.Result result)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_ENTERGAME);
            reply.Put((byte)result);
            session.Send(reply);
        }

        /// <summary>
        /// c2ws.EnterScene → ss2c.CharacterInfo, then ss2c.EnterScene at the main-menu scene
        /// (GlobalCacheValueManager.MainUISceneId).
        /// </summary>
        private static void OnReqEnterScene(Session session, ByteArray bin)
        {
            if (session.m_Character == null)
            {
                return;
            }
            CharacterInfoForClient c = session.m_Character.m_Info;
            CharacterHandlers.OnEnter(session);
            c.cur_server_time_sec = GameServer.Now();

            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_CHARACTER_INFO);
            reply.Put(session.RemoteIP);
            PutCharacterInfo(reply, c);
            session.Send(reply);
            RaceModeHandlers.SendLoginLists(session);
            GarageHandlers.SendLoginLists(session);
            FriendHandlers.SendFriendList(session);
            SocialHandlers.SendTaskList(session);
            SocialHandlers3.SendLoginLists(session);
            SendEnterMainScene(session);
        }

        /// <summary>
        /// ss2c.EnterScene at the main-menu scene (GlobalCacheValueManager.MainUISceneId).
        /// </summary>
        public static void SendEnterMainScene(Session session)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE);
            reply.Put(0);                                               // location.pos.x
            reply.Put(0);                                               // location.pos.y
            reply.Put(GlobalCacheValueManager.MainUISceneId);           // location.scene_type_idx
            reply.Put((ulong)GlobalCacheValueManager.MainUISceneId);    // location.scene_obj_idx
            reply.Put(0u);                                              // instance_create_rules.max_allow_player_count
            reply.Put((byte)0);                                         // instance_create_rules.sub_rule_type
            session.Send(reply);
        }

        /// <summary>
        /// CharacterInfoForClient in the order its FromBin reads it.
        /// </summary>
        public static void PutCharacterInfo(ByteArray bin, CharacterInfoForClient c)
        {
            bin.Put(((CharacterBase)c).ToBin());
            bin.Put(c.account_id);
            bin.Put(c.pic_id);
            bin.Put(c.gold);
            bin.Put(c.copper);
            bin.Put(c.max_copper);
            bin.Put(c.title);
            bin.Put(c.title_max);
            bin.Put(c.physical);
            bin.Put(c.vip_level);
            bin.Put(c.cup);
            bin.Put(c.car_team_idx);
            bin.Put(c.total_star);
            bin.Put(c.total_buy_diamond);
            bin.Put(c.be_present_energy_count);
            bin.Put(c.be_present_energy_resettime);
            bin.Put(c.online_record_day);
            bin.Put(c.last_enter_day_count);
            bin.Put(c.vip_verify_day);
            bin.Put(c.vacation_verify_day);
            bin.Put(c.morale);
            bin.Put(c.online_awards);
            bin.Put(c.vip_online_awards);
            bin.Put(c.vacation_online_awards);
            bin.Put(c.treasure_box_free_count);
            bin.Put(c.vip_forever_reward_flag);
            bin.Put(c.reaction_level);
            bin.Put(c.control_level);
            bin.Put(c.drift_level);
            bin.Put(c.injection_two_level);
            bin.Put(c.injection_ultimate_level);
            bin.Put(c.treasure_step_count);
            bin.Put(c.treasure_play_count);
            bin.Put(c.treasure_free_count);
            bin.Put(c.treasure_honour_count);
            bin.Put(c.cost_gift_count);
            bin.Put(c.instance_backup_id);
            bin.Put(c.instance_backup_duration);
            bin.Put(c.last_update_physical_time);
            bin.Put(c.cur_server_time_sec);
            bin.Put(c.buy_physical_count);
            bin.Put(c.physical_auto_recover_count);
            bin.Put(c.select_reaction_level);
            bin.Put(c.select_control_level);
            bin.Put(c.select_drift_level);
            bin.Put(c.select_injection_two_level);
            bin.Put(c.select_injection_ultimate_level);
            bin.Put(c.pvp_score);
            bin.Put(c.pvp_total_times);
            bin.Put(c.pvp_win_times);
            bin.Put(c.hand_award_step);
            bin.Put(c.car_team_period);
            bin.Put(c.chater_reward_flag);
            bin.Put(c.honor);
            bin.Put(c.realm_idx);
            bin.Put(c.classical_total_score);
            bin.Put(c.vip_card_lv);
            bin.Put(c.vip_card_end_time);
            bin.Put(c.has_rec_vip_card_reward);
            bin.Put(c.code_key_flag);
            bin.Put(c.pvp_first_win_time);
            bin.Put(c.noble_gift_lv);
            bin.Put(c.item_equip_up_buff_time);
            bin.Put(c.investFlag);
            bin.Put(c.create_time);
            bin.Put(c.lottery_free_count);
            bin.Put(c.lottery_copper_count);
            bin.Put(c.lottery_period);
            bin.Put(c.lottery_gold_count);
            bin.Put(c.lottery_op_time);
            bin.Put(c.active_sum);
            bin.Put(c.active_award_flag);
            bin.Put(c.group);
            bin.Put(c.has_exchange_classical_integral);
            bin.Put(c.group_gift_flag);
            bin.Put(c.gold_crown);
            bin.Put(c.silver_crown);
            bin.Put(c.copper_crown);
            bin.Put(c.car_team_reward_flag);
            bin.Put(c.pvp_win_streak_times);
            bin.Put(c.lanbetec_today_distance);
            bin.Put(c.lanbetec_today_time);
            bin.Put(c.lanbetec_last_week_distance);
            bin.Put(c.car_team_chall_cd);
            bin.Put(c.car_team_chall_fight_times);
            bin.Put(c.pvp_win_streak_award_times);
            bin.Put(c.vip_activity_forever_flag);
            bin.Put(c.vip_activity_daily_flag);
            bin.Put(c.driver_lv);
            bin.Put(c.group_consume_funds_count);
            bin.Put(c.league_left_join_times);
            bin.Put(c.league_ticket_flag);
            bin.Put(c.world_comp_join_times);
            bin.Put(c.world_grade);
            bin.Put(c.world_integral);
            bin.Put(c.classify_times);
            bin.Put(c.grade_award_flag);
            bin.Put(c.world_max_grade);
            bin.Put(c.sign_name ?? string.Empty, 91);

            ClientSetting s = c.bin_client_settings.client_settings;
            bin.Put(s.guide_career_flag);
            bin.Put(s.quest_flags);
            bin.Put(s.guide_function_flag);
            bin.Put(s.guide_race_flag);
            bin.Put(s.guide_user_control_flag);
            bin.Put(s.guide_user_cost_time);
            bin.Put(s.gril_said_carrer_flag);
            bin.Put(s.guide_greenhand_user_control_flag);
            bin.Put(s.DetectorsSpeed);
            bin.Put(s.DetertorsCheating);
            bin.Put(s.DetertorsInjection);
            bin.Put(s.ValidateMD5);
            bin.Put(s.ShowRuneGift);
            bin.appendMargin(34);

            bin.Put(c.decalsFlagData.flagList, 32);
            bin.appendMargin(1);
            bin.Put(c.classifyRankInfo.rank, (int)CharClassifyRankInfo.eCLASSIFY_COUNT);
        }
    }
}
