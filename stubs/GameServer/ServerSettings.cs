// Stands in for the game server's configuration: the settings of the game server stand-in, read
// from a "key = value" file (gameserver.settings) and the command line.
using System;
using System.Collections.Generic;
using System.IO;
using StandIns;

namespace GameServerStandIn
{
    public class ServerSettings
    {
        public string m_IP = "127.0.0.1";
        public int m_Port = 7000;
        public bool m_SocketEncode = true;
        /// <summary>
        /// Empty: every client version is let in.
        /// </summary>
        public string m_ClientVersion = string.Empty;
        /// <summary>
        /// Account name → password of the accounts known from the start.
        /// </summary>
        public Dictionary<string, string> m_Accounts = new Dictionary<string, string>();
        /// <summary>
        /// Characters of those accounts made at the start: account name and character name.
        /// </summary>
        public List<KeyValuePair<string, string>> m_Characters = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Folder of the config tables (Resources/Config); empty: found from the program's folder.
        /// </summary>
        public string m_ConfigFolder = string.Empty;
        /// <summary>
        /// Gift code → its ActiveCode row (the key type the reply carries).
        /// </summary>
        public Dictionary<string, uint> m_GiftCodes = new Dictionary<string, uint>();
        /// <summary>
        /// Client setting guide_race_flag of a new character: 0 (a new player) makes the client
        /// start the tutorial race after login, other values open the main interface.
        /// </summary>
        public byte m_GuideRaceFlag = 0;
        /// <summary>
        /// A new character's stamina, gold coins (copper), diamonds (gold) and VIP level.
        /// </summary>
        public byte m_StartStamina = 0;
        public ulong m_StartGoldCoins = 0;
        public uint m_StartDiamonds = 0;
        public byte m_StartVipLevel = 0;
        /// <summary>
        /// Whether a character's first login of a day carries online_awards = 1 (the client then
        /// opens the day's login reward instead of the main interface).
        /// </summary>
        public bool m_DailyLoginAwards = false;
        /// <summary>
        /// Root URL of the portal stand-in that checks the token of a portal login (openid and
        /// token); empty: such a login's first token becomes the account's password.
        /// </summary>
        public string m_PortalURL = string.Empty;
        /// <summary>
        /// Whether the car-team race activity is open (sent with the activities on entering).
        /// </summary>
        public bool m_CarTeamRace = false;
        /// <summary>
        /// Whether the daily reward race (big award) activity is open (sent with the activities on
        /// entering).
        /// </summary>
        public bool m_BigAwardRace = false;

        /// <summary>
        /// Reads the settings file (--settings FILE, else gameserver.settings beside the program
        /// when present), then --ip and --port.
        /// </summary>
        public static ServerSettings FromArgs(string[] args)
        {
            ServerSettings settings = new ServerSettings();
            SettingsFile.FromArgs(args, "gameserver.settings", settings.Set);
            return settings;
        }

        public void Load(string file)
        {
            SettingsFile.Load(file, Set);
        }

        private void Set(string key, string value)
        {
            switch (key)
            {
                case "ip":
                    m_IP = value;
                    break;
                case "port":
                    m_Port = int.Parse(value);
                    break;
                case "socket_encode":
                    m_SocketEncode = bool.Parse(value);
                    break;
                case "client_version":
                    m_ClientVersion = value;
                    break;
                case "config_folder":
                    m_ConfigFolder = value;
                    break;
                case "guide_race_flag":
                    m_GuideRaceFlag = byte.Parse(value);
                    break;
                case "start_stamina":
                    m_StartStamina = byte.Parse(value);
                    break;
                case "start_gold_coins":
                    m_StartGoldCoins = ulong.Parse(value);
                    break;
                case "start_diamonds":
                    m_StartDiamonds = uint.Parse(value);
                    break;
                case "start_vip_level":
                    m_StartVipLevel = byte.Parse(value);
                    break;
                case "car_team_race":
                    m_CarTeamRace = bool.Parse(value);
                    break;
                case "big_award_race":
                    m_BigAwardRace = bool.Parse(value);
                    break;
                case "portal":
                    m_PortalURL = value;
                    break;
                case "daily_login_awards":
                    m_DailyLoginAwards = bool.Parse(value);
                    break;
                case "gift_code":
                    string[] code = value.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    m_GiftCodes[code[0]] = uint.Parse(code[1]);
                    break;
                case "character":
                    string[] names = value.Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    m_Characters.Add(new KeyValuePair<string, string>(names[0], names[1].Trim()));
                    break;
                case "account":
                    string[] parts = value.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    m_Accounts[parts[0]] = parts.Length > 1 ? parts[1] : string.Empty;
                    break;
                default:
                    Console.WriteLine("settings: unknown key " + key);
                    break;
            }
        }
    }
}
