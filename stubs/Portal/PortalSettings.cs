// Stands in for the portal's configuration: the settings of the portal stand-in, read from a
// "key = value" file (portal.settings) and the command line.
using System;
using System.Collections.Generic;
using System.IO;
using StandIns;

namespace PortalStandIn
{
    public class PortalSettings
    {
        public string m_IP = "127.0.0.1";
        public int m_Port = 8001;
        public string m_GameServerIP = "127.0.0.1";
        public int m_GameServerPort = 7000;
        public uint m_ServerRealmID = 1;
        public string m_ServerName = "Local";
        public bool m_Guests = true;
        public List<string> m_LoginKeys = new List<string>();
        public List<string> m_ServerListKeys = new List<string>();
        public List<string> m_PayKeys = new List<string>();
        /// <summary>
        /// Empty: the package md5 is not compared.
        /// </summary>
        public string m_PackageMD5 = string.Empty;
        public string m_UpdateState = "1";
        /// <summary>
        /// Folder whose files are served as /pkg/NAME (the packages of the incremental update);
        /// empty: none.
        /// </summary>
        public string m_PackageFolder = string.Empty;
        /// <summary>
        /// Account name → channel token of the accounts the portal signs in.
        /// </summary>
        public Dictionary<string, string> m_Accounts = new Dictionary<string, string>();
        /// <summary>
        /// Account name → password of the partner sign-in (game_login), which hands out the token.
        /// </summary>
        public Dictionary<string, string> m_Passwords = new Dictionary<string, string>();
        /// <summary>
        /// Platform ids whose portal speaks the JSON "action" dialect (PlatformsJsonPortalBase), and
        /// the keys its requests are signed with.
        /// </summary>
        public List<string> m_JsonPlatforms = new List<string>();
        public List<string> m_JsonKeys = new List<string>();
        /// <summary>
        /// The limited car sale (/pp/activity_rest_num): shop product id (ShopExchangeRule ID) →
        /// how many are left.
        /// </summary>
        public Dictionary<uint, uint> m_CarSale = new Dictionary<uint, uint>();
        /// <summary>
        /// File the signed-in users (and their ids) are kept in across restarts; empty: memory only.
        /// A leading "~/" is the home folder.
        /// </summary>
        public string m_UsersFile = string.Empty;
        /// <summary>
        /// Folder whose files the record server (/voice/path/NAME) holds from the start: the world
        /// league robots' recorded runs (LeagueAI.xml Path); empty: none.
        /// </summary>
        public string m_RecordsFolder = string.Empty;

        /// <summary>
        /// Reads the settings file (--settings FILE, else portal.settings beside the program when
        /// present), then --ip and --port.
        /// </summary>
        public static PortalSettings FromArgs(string[] args)
        {
            PortalSettings settings = new PortalSettings();
            SettingsFile.FromArgs(args, "portal.settings", settings.Set);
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
                case "game_server_ip":
                    m_GameServerIP = value;
                    break;
                case "game_server_port":
                    m_GameServerPort = int.Parse(value);
                    break;
                case "server_realm_id":
                    m_ServerRealmID = uint.Parse(value);
                    break;
                case "server_name":
                    m_ServerName = value;
                    break;
                case "guests":
                    m_Guests = bool.Parse(value);
                    break;
                case "login_key":
                    m_LoginKeys.Add(value);
                    break;
                case "server_list_key":
                    m_ServerListKeys.Add(value);
                    break;
                case "pay_key":
                    m_PayKeys.Add(value);
                    break;
                case "package_md5":
                    m_PackageMD5 = value;
                    break;
                case "update_state":
                    m_UpdateState = value;
                    break;
                case "pkg_folder":
                    m_PackageFolder = value;
                    break;
                case "records_folder":
                    m_RecordsFolder = value;
                    break;
                case "json_platform":
                    m_JsonPlatforms.Add(value);
                    break;
                case "json_key":
                    m_JsonKeys.Add(value);
                    break;
                case "car_sale":
                    string[] sale = value.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    m_CarSale[uint.Parse(sale[0])] = uint.Parse(sale[1]);
                    break;
                case "users_file":
                    m_UsersFile = value.StartsWith("~/") ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), value.Substring(2)) : value;
                    break;
                case "account":
                    string[] parts = value.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length >= 2)
                    {
                        m_Accounts[parts[0]] = parts[1];
                    }
                    if (parts.Length >= 3)
                    {
                        m_Passwords[parts[0]] = parts[2];
                    }
                    break;
            }
        }
    }
}
