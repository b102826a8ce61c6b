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
        /// Characters held from the start: { account, character name }, the account one of m_Accounts.
        /// </summary>
        public List<string[]> m_Characters = new List<string[]>();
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
        /// Whether a character's first login of the day has the daily sign-in reward waiting
        /// (online_awards 1 until it is claimed).
        /// </summary>
        public bool m_LoginReward = false;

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
                case "login_reward":
                    m_LoginReward = bool.Parse(value);
                    break;
                case "guide_race_flag":
                    m_GuideRaceFlag = byte.Parse(value);
                    break;
                case "gift_code":
                    string[] code = value.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    m_GiftCodes[code[0]] = uint.Parse(code[1]);
                    break;
                case "character":
                    m_Characters.Add(value.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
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
