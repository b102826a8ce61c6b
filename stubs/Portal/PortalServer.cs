// Stands in for the sign-in and billing portal: answers the client's portal requests over HTTP on
// this machine in the XML the client parses (PlatformsPortalBase, GamePlatformManager):
//   /pp/login?req=doAfterlogin   sign-in of a guest or a held account → <belravel><state/><serverInfo/>
//   /pp/user_binding             binds the device's guest to a held account (by its token)
//   /pp/getServers               server list, pointing at the game server stand-in
//   /pp/billno?req=getBillno     a bill number; every bill stays unpaid
//   /pp/billno (other req)       the state of a bill: unpaid
//   /up_inc                      the update check (update_state of the settings)
//   /pp/activity_rest_num        the limited car sale: its products and how many are left (car_sale)
//   /pp/check_token              asked by the game server stand-in: whether the token is the one
//                                handed to the user (open_id) at its last sign-in
//   /pkg/<file>                  a client package of the update, from pkg_folder of the settings
//   /voice/upload                the record server behind AppPlat's VoiceURL (DataUpload, VoiceRecord): keeps
//                                the posted file (form field "Path", a world league race's recorded run, or
//                                "Voice", a chat voice line) and answers
//                                its address, /voice/path/N, which serves it back; the files of records_folder
//                                (the league robots' recorded runs) are served as /voice/path/<file>
// Platforms listed as json_platform in the settings talk to a JSON portal (PlatformsJsonPortalBase): their
// sign-in gets {"error", "open_id"} and their "?action=" requests are answered in JSON:
//   ?action=user.login           sign-in of a held account by its channel token
//   ?action=server.serverList    the server list (ids and names only)
//   ?action=server.select        the address of a server and the game token
// Requests are matched on the end of the path, so a LoginServer written with or without "/pp/login"
// reaches the same answers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security;
using System.Text;
using System.Threading;

namespace PortalStandIn
{
    public class PortalServer
    {
        /// <summary>
        /// Login reply states (value of the state element).
        /// </summary>
        public const int STATE_OK = 0;
        public const int STATE_NO_AUTHORIZE = -1;
        public const int STATE_BAD_VERIFY = -2;
        public const int STATE_BAD_ACCOUNT = -3;
        public const int STATE_BAD_PACKAGE = -4;
        public const int STATE_NO_BILL = -5;

        /// <summary>
        /// A signed-in portal user.
        /// </summary>
        public class User
        {
            public string m_Name;
            public uint m_ID;
            public bool m_Guest;
            public string m_GameCheck = string.Empty;
            public string m_Token = string.Empty;
        }

        /// <summary>
        /// A bill number handed out for a purchase.
        /// </summary>
        public class Bill
        {
            public string m_BillNo;
            public string m_UserName;
            public string m_ProductID;
            public bool m_Paid;
        }

        private PortalSettings m_Settings;
        private HttpListener m_Listener;
        private Thread m_Thread;
        private int m_Port;
        private uint m_NextUserID = 10001;
        private long m_NextBill = 1;
        private object m_Lock = new object();
        private Dictionary<string, User> m_Users = new Dictionary<string, User>();
        private Dictionary<string, Bill> m_Bills = new Dictionary<string, Bill>();
        private Dictionary<string, byte[]> m_Records = new Dictionary<string, byte[]>();
        private int m_NextRecord;

        public PortalServer(PortalSettings settings)
        {
            m_Settings = settings;
            LoadUsers();
            if (m_Settings.m_RecordsFolder.Length > 0 && System.IO.Directory.Exists(m_Settings.m_RecordsFolder))
            {
                foreach (string file in System.IO.Directory.GetFiles(m_Settings.m_RecordsFolder))
                {
                    m_Records[System.IO.Path.GetFileName(file)] = System.IO.File.ReadAllBytes(file);
                }
            }
        }

        public int Port
        {
            get { return m_Port; }
        }

        /// <summary>
        /// Root URL of the portal, the value a LoginServer setting takes.
        /// </summary>
        public string URL
        {
            get { return string.Format("http://{0}:{1}", m_Settings.m_IP, m_Port); }
        }

        /// <summary>
        /// Starts listening; port 0 in the settings takes a free port.
        /// </summary>
        public void Start()
        {
            m_Port = m_Settings.m_Port;
            if (m_Port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Parse(m_Settings.m_IP), 0);
                probe.Start();
                m_Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            m_Listener = new HttpListener();
            m_Listener.Prefixes.Add(URL + "/");
            m_Listener.Start();
            m_Thread = new Thread(Run);
            m_Thread.IsBackground = true;
            m_Thread.Start();
            Console.WriteLine("portal listening on " + URL);
        }

        public void Stop()
        {
            try
            {
                m_Listener.Stop();
                m_Listener.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The bill with this number, or null.
        /// </summary>
        public Bill FindBill(string billNo)
        {
            lock (m_Lock)
            {
                Bill bill;
                m_Bills.TryGetValue(billNo, out bill);
                return bill;
            }
        }

        private void Run()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                if (context.Request.Url.AbsolutePath.StartsWith("/pkg/"))
                {
                    SendPackage(context);
                    continue;
                }
                if (context.Request.Url.AbsolutePath.StartsWith("/voice/"))
                {
                    SendRecord(context);
                    continue;
                }
                if (context.Request.Url.AbsolutePath.EndsWith("/api/game_login.php"))
                {
                    string body;
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    Send(context, PartnerLogin(ParseQuery(body)), "application/json");
                    continue;
                }
                string reply;
                try
                {
                    reply = Answer(context.Request.Url.AbsolutePath, ParseQuery(context.Request.Url.Query));
                }
                catch (Exception e)
                {
                    Console.WriteLine("portal: " + e.Message);
                    reply = State(STATE_BAD_ACCOUNT, string.Empty);
                }
                Send(context, reply, "text/xml");
            }
        }

        private static void Send(HttpListenerContext context, string reply, string type)
        {
            byte[] body = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = type + "; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The partner's account sign-in (PlatformsPortal_Mycard's game_login: form fields email and
        /// pwd): a held account with its password gets its channel token, {"userid","token",
        /// "newbie","errorCode":0}; a wrong account or password errorCode 2.
        /// </summary>
        public string PartnerLogin(NameValueCollection form)
        {
            string name = form["email"] ?? string.Empty;
            string password;
            Console.WriteLine("portal: partner login " + name);
            if (!m_Settings.m_Passwords.TryGetValue(name, out password) || password != form["pwd"] || !m_Settings.m_Accounts.ContainsKey(name))
            {
                return "{\"errorCode\":2}";
            }
            return "{\"userid\":\"" + name + "\",\"token\":\"" + m_Settings.m_Accounts[name] + "\",\"newbie\":0,\"errorCode\":0}";
        }

        /// <summary>
        /// The file of pkg_folder named by the path's last part (404 when it is not there), as the
        /// incremental update downloads it.
        /// </summary>
        private void SendPackage(HttpListenerContext context)
        {
            string name = System.IO.Path.GetFileName(Uri.UnescapeDataString(context.Request.Url.AbsolutePath));
            string file = string.IsNullOrEmpty(m_Settings.m_PackageFolder) ? string.Empty : System.IO.Path.Combine(m_Settings.m_PackageFolder, name);
            Console.WriteLine("portal: package " + name);
            if (name.Length == 0 || !System.IO.File.Exists(file))
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            byte[] body = System.IO.File.ReadAllBytes(file);
            context.Response.ContentType = "application/octet-stream";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The record server: a POST to /voice/upload keeps the multipart form's file and answers its
        /// full address (the client takes the VoiceURL off it); /voice/path/N sends record N back, and
        /// /voice/path/NAME the file NAME of records_folder.
        /// </summary>
        private void SendRecord(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            if (path == "/voice/upload" && context.Request.HttpMethod == "POST")
            {
                System.IO.MemoryStream body = new System.IO.MemoryStream();
                context.Request.InputStream.CopyTo(body);
                byte[] data = FormFile(body.ToArray(), context.Request.ContentType);
                string index;
                lock (m_Lock)
                {
                    index = (m_NextRecord++).ToString();
                    m_Records[index] = data;
                }
                Console.WriteLine("portal: record " + index + " uploaded, " + data.Length + " bytes");
                Send(context, "http://" + context.Request.Url.Authority + "/voice/path/" + index, "text/plain");
                return;
            }
            byte[] record = null;
            lock (m_Lock)
            {
                if (path.StartsWith("/voice/path/"))
                {
                    m_Records.TryGetValue(path.Substring("/voice/path/".Length), out record);
                }
            }
            Console.WriteLine("portal: record " + path + (record == null ? " not found" : " sent"));
            if (record == null)
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            context.Response.ContentType = "application/octet-stream";
            context.Response.ContentLength64 = record.Length;
            context.Response.OutputStream.Write(record, 0, record.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The content of the first file part of a multipart/form-data body (the whole body when it
        /// is not multipart).
        /// </summary>
        private static byte[] FormFile(byte[] body, string contentType)
        {
            int at = contentType == null ? -1 : contentType.IndexOf("boundary=");
            if (at < 0)
            {
                return body;
            }
            byte[] boundary = Encoding.ASCII.GetBytes("\r\n--" + contentType.Substring(at + 9).Trim('"'));
            int start = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), 0);
            if (start < 0)
            {
                return body;
            }
            start += 4;
            int end = IndexOf(body, boundary, start);
            byte[] file = new byte[(end < 0 ? body.Length : end) - start];
            Array.Copy(body, start, file, 0, file.Length);
            return file;
        }

        private static int IndexOf(byte[] data, byte[] part, int from)
        {
            for (int i = from; i + part.Length <= data.Length; i++)
            {
                int j = 0;
                while (j < part.Length && data[i + j] == part[j])
                {
                    j++;
                }
                if (j == part.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The reply to one request.
        /// </summary>
        public string Answer(string path, NameValueCollection query)
        {
            Console.WriteLine("portal: " + path + " req=" + query["req"]);
            if (query["action"] != null)
            {
                return JsonAnswer(query);
            }
            if (path.EndsWith("/pp/getServers"))
            {
                return ServerList(query);
            }
            if (path.EndsWith("/pp/billno"))
            {
                return query["req"] == "getBillno" ? NewBill(query) : BillState(query);
            }
            if (path.EndsWith("/pp/user_binding"))
            {
                return Login(query, true);
            }
            if (path.EndsWith("/pp/activity_rest_num"))
            {
                return CarSale(query);
            }
            if (path.EndsWith("/pp/check_token"))
            {
                User user = FindUserByID(query["open_id"] ?? string.Empty);
                bool valid;
                lock (m_Lock)
                {
                    valid = user != null && user.m_Token.Length > 0 && user.m_Token == query["token"];
                }
                return State(valid ? STATE_OK : STATE_NO_AUTHORIZE, string.Empty);
            }
            if (path.EndsWith("/up_inc"))
            {
                return "<belravel><state value=\"" + Escape(m_Settings.m_UpdateState) + "\"/></belravel>";
            }
            if (path.EndsWith("/pp/login"))
            {
                string reply = Login(query, false);
                return m_Settings.m_JsonPlatforms.Contains(query["platform"] ?? string.Empty) ? JsonLogin(reply) : reply;
            }
            return State(STATE_BAD_ACCOUNT, string.Empty);
        }

        private string Login(NameValueCollection query, bool binding)
        {
            string auth = query["auth"] ?? string.Empty;
            string time = query["time"] ?? string.Empty;
            if (!Signed(query["verify"], auth + time, m_Settings.m_LoginKeys))
            {
                return State(STATE_BAD_VERIFY, string.Empty);
            }
            string md5 = query["md5"];
            if (!string.IsNullOrEmpty(m_Settings.m_PackageMD5) && md5 != null && md5 != m_Settings.m_PackageMD5)
            {
                return State(STATE_BAD_PACKAGE, string.Empty);
            }
            NameValueCollection fields = ParseQuery(Encoding.UTF8.GetString(Convert.FromBase64String(auth)));
            string hash = query["hash"] ?? fields["hash"] ?? string.Empty;

            // A channel sign-in carries the token its SDK handed the client (token, sid, sessionid, ...),
            // which the portal checks against the accounts it holds; a sign-in without one is a guest
            // (tourist) named by the device id, one guest per device hash.
            string token = First(query["token"], query["sid"], query["sessionid"], query["360_token"], query["accessToken"],
                query["access_token"], query["openkey"], query["lpsust"], query["auth_code"], query["xiaomi_session"]);
            string name = First(fields["userName"], query["uid"], query["userId"], query["userid"], query["openid"], query["xiaomi_uid"]);
            User user;
            if (token.Length == 0)
            {
                if (binding || !m_Settings.m_Guests || hash.Length == 0)
                {
                    return State(STATE_NO_AUTHORIZE, string.Empty);
                }
                user = FindOrAdd("guest:" + hash, name, true);
            }
            else
            {
                string held = null;
                foreach (KeyValuePair<string, string> account in m_Settings.m_Accounts)
                {
                    if (account.Value == token && (name.Length == 0 || name == account.Key))
                    {
                        held = account.Key;
                    }
                }
                if (held == null)
                {
                    return State(STATE_BAD_ACCOUNT, string.Empty);
                }
                user = binding ? Bind("guest:" + hash, "account:" + held, held) : FindOrAdd("account:" + held, held, false);
                if (user == null)
                {
                    return State(STATE_BAD_ACCOUNT, string.Empty);
                }
            }

            lock (m_Lock)
            {
                user.m_GameCheck = NewKey();
                user.m_Token = NewKey();
            }
            string state = string.Format("<state value=\"{0}\" gamecheck=\"{1}\" userName=\"{2}\" userId=\"{3}\"/>",
                STATE_OK, user.m_GameCheck, Escape(user.m_Name), user.m_ID);
            if (binding)
            {
                return "<belravel>" + state + "</belravel>";
            }
            return "<belravel>" + state + string.Format("<serverInfo preServer=\"\" userServers=\"\" token=\"{0}\" whiteListFlag=\"0\"/>", user.m_Token) + "</belravel>";
        }

        /// <summary>
        /// The XML sign-in reply as a JSON portal gives it: error 0 and the user id, else the state.
        /// </summary>
        private static string JsonLogin(string reply)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(reply);
            System.Xml.XmlElement state = (System.Xml.XmlElement)doc.SelectSingleNode("/belravel/state");
            if (state.GetAttribute("value") != STATE_OK.ToString())
            {
                return Json("error", state.GetAttribute("value"), "msg", "refused");
            }
            return Json("error", "0", "open_id", state.GetAttribute("userId"), "gamecheck", state.GetAttribute("gamecheck"), "user_name", state.GetAttribute("userName"));
        }

        /// <summary>
        /// An "?action=" request of a JSON portal, signed as the MD5 of the signed fields' values
        /// (in key order) and a key.
        /// </summary>
        private string JsonAnswer(NameValueCollection query)
        {
            string action = query["action"];
            SortedDictionary<string, string> signed = new SortedDictionary<string, string>(StringComparer.CurrentCulture);
            signed["action"] = action;
            signed["time"] = query["time"] ?? string.Empty;
            if (action == "user.login")
            {
                signed["sdkid"] = query["sdk_id"] ?? string.Empty;
                signed["token"] = query["token"] ?? string.Empty;
                signed["userid"] = query["user_id"] ?? string.Empty;
                signed["platform"] = query["platform"] ?? string.Empty;
                signed["channel"] = query["channel"] ?? string.Empty;
            }
            else
            {
                signed["open_id"] = query["open_id"] ?? string.Empty;
                if (action == "server.select")
                {
                    signed["server_id"] = query["server_id"] ?? string.Empty;
                    signed["ret_list"] = query["ret_list"] ?? string.Empty;
                }
            }
            if (!Signed(query["sign"], string.Concat(signed.Values), m_Settings.m_JsonKeys))
            {
                return Json("error", STATE_BAD_VERIFY.ToString(), "msg", "bad sign");
            }
            if (action == "user.login")
            {
                foreach (KeyValuePair<string, string> account in m_Settings.m_Accounts)
                {
                    if (account.Value == signed["token"])
                    {
                        User held = FindOrAdd("account:" + account.Key, account.Key, false);
                        lock (m_Lock)
                        {
                            held.m_GameCheck = NewKey();
                            held.m_Token = NewKey();
                        }
                        return Json("error", "0", "open_id", held.m_ID.ToString(), "gamecheck", held.m_GameCheck, "user_name", held.m_Name);
                    }
                }
                return Json("error", STATE_BAD_ACCOUNT.ToString(), "msg", "refused");
            }
            User user = FindUserByID(signed["open_id"]);
            if (user == null)
            {
                return Json("error", STATE_NO_AUTHORIZE.ToString(), "msg", "not signed in");
            }
            if (action == "server.serverList")
            {
                // Status 1: an open (hot) server.
                return "{\"error\":\"0\",\"list\":[" + Json("id", m_Settings.m_ServerRealmID.ToString(), "name", m_Settings.m_ServerName,
                    "status", "1", "area", "1") + "]}";
            }
            if (action == "server.select")
            {
                return Json("error", "0", "server_host", m_Settings.m_GameServerIP, "server_post", m_Settings.m_GameServerPort.ToString(),
                    "server_id", m_Settings.m_ServerRealmID.ToString(), "token", user.m_Token);
            }
            return Json("error", STATE_BAD_ACCOUNT.ToString(), "msg", "unknown action");
        }

        private static string Json(params string[] pairs)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                fields[pairs[i]] = pairs[i + 1];
            }
            return System.Text.Json.JsonSerializer.Serialize(fields);
        }

        private string ServerList(NameValueCollection query)
        {
            string hash = query["hash"] ?? string.Empty;
            string time = query["time"] ?? string.Empty;
            // The server list request is signed as hash + key + time.
            bool signed = false;
            foreach (string key in m_Settings.m_ServerListKeys)
            {
                signed |= MD5(hash + key + time) == query["verify"];
            }
            if (!signed)
            {
                return State(STATE_BAD_VERIFY, string.Empty);
            }
            return string.Format("<belravel><state value=\"0\"/><servers><rec-server serverRealmID=\"{0}\"/><all-servers>"
                + "<server serverRealmID=\"{0}\" serverName=\"{1}\" status=\"0\" error_msg=\"\" ip=\"{2}\" port=\"{3}\" create_user_flag=\"1\""
                + " mergedArea=\"0\" hotType=\"0\" newType=\"1\" area_id=\"1\" area_name=\"{1}\"/></all-servers></servers></belravel>",
                m_Settings.m_ServerRealmID, Escape(m_Settings.m_ServerName), Escape(m_Settings.m_GameServerIP), m_Settings.m_GameServerPort);
        }

        /// <summary>
        /// The limited car sale of this portal's server: each product of car_sale and how many are
        /// left; another server's is refused.
        /// </summary>
        private string CarSale(NameValueCollection query)
        {
            if (query["serverRealmID"] != m_Settings.m_ServerRealmID.ToString())
            {
                return State(STATE_BAD_ACCOUNT, string.Empty);
            }
            StringBuilder products = new StringBuilder();
            foreach (KeyValuePair<uint, uint> product in m_Settings.m_CarSale)
            {
                products.AppendFormat("<product productId=\"{0}\" restNum=\"{1}\"/>", product.Key, product.Value);
            }
            return "<belravel><state value=\"0\"/><products>" + products + "</products></belravel>";
        }

        private string NewBill(NameValueCollection query)
        {
            string auth = query["auth"] ?? string.Empty;
            NameValueCollection fields = ParseQuery(Encoding.UTF8.GetString(Convert.FromBase64String(auth)));
            User user = FindUser(fields["userName"]);
            // Signed as gamecheck + auth + time + key; the gamecheck is the one handed out at sign-in.
            if (user == null || !Signed(query["verify"], user.m_GameCheck + auth + (query["time"] ?? string.Empty), m_Settings.m_PayKeys))
            {
                return State(STATE_NO_BILL, string.Empty);
            }
            Bill bill = new Bill();
            lock (m_Lock)
            {
                bill.m_BillNo = (m_NextBill++).ToString();
                bill.m_UserName = user.m_Name;
                bill.m_ProductID = fields["productID"];
                m_Bills[bill.m_BillNo] = bill;
            }
            return string.Format("<belravel><state value=\"0\" billno=\"{0}\" userUID=\"{1}\"/></belravel>", bill.m_BillNo, user.m_ID);
        }

        /// <summary>
        /// Every bill is unpaid: no payment service runs here.
        /// </summary>
        private string BillState(NameValueCollection query)
        {
            Bill bill = FindBill(query["billno"] ?? string.Empty);
            if (bill == null)
            {
                return State(STATE_NO_BILL, string.Empty);
            }
            return string.Format("<belravel><state value=\"0\" billno=\"{0}\" paid=\"{1}\"/></belravel>", bill.m_BillNo, bill.m_Paid ? 1 : 0);
        }

        /// <summary>
        /// Binding: the device's guest becomes the held account (its id, and so its characters, go
        /// with it); none when the device has no guest or the account already has a user.
        /// </summary>
        private User Bind(string guestKey, string accountKey, string name)
        {
            lock (m_Lock)
            {
                User user;
                if (m_Users.ContainsKey(accountKey) || !m_Users.TryGetValue(guestKey, out user))
                {
                    return null;
                }
                m_Users.Remove(guestKey);
                user.m_Guest = false;
                user.m_Name = name;
                m_Users[accountKey] = user;
                SaveUsers();
                return user;
            }
        }

        private User FindOrAdd(string key, string name, bool guest)
        {
            lock (m_Lock)
            {
                User user;
                if (!m_Users.TryGetValue(key, out user))
                {
                    user = new User();
                    user.m_Name = name ?? string.Empty;
                    user.m_ID = m_NextUserID++;
                    user.m_Guest = guest;
                    m_Users[key] = user;
                    SaveUsers();
                }
                return user;
            }
        }

        /// <summary>
        /// Reads the users kept in users_file: a line "KEY<TAB>ID<TAB>guest<TAB>NAME" each.
        /// </summary>
        private void LoadUsers()
        {
            if (m_Settings.m_UsersFile.Length == 0 || !System.IO.File.Exists(m_Settings.m_UsersFile))
            {
                return;
            }
            foreach (string line in System.IO.File.ReadAllLines(m_Settings.m_UsersFile))
            {
                string[] fields = line.Split('\t');
                if (fields.Length < 4)
                {
                    continue;
                }
                User user = new User();
                user.m_ID = uint.Parse(fields[1]);
                user.m_Guest = fields[2] == "1";
                user.m_Name = fields[3];
                m_Users[fields[0]] = user;
                m_NextUserID = Math.Max(m_NextUserID, user.m_ID + 1);
            }
        }

        /// <summary>
        /// Writes the users to users_file; the caller holds m_Lock.
        /// </summary>
        private void SaveUsers()
        {
            if (m_Settings.m_UsersFile.Length == 0)
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, User> pair in m_Users)
            {
                lines.Add(pair.Key + "\t" + pair.Value.m_ID + "\t" + (pair.Value.m_Guest ? 1 : 0) + "\t" + pair.Value.m_Name);
            }
            string folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(m_Settings.m_UsersFile));
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllLines(m_Settings.m_UsersFile, lines);
        }

        private User FindUserByID(string id)
        {
            lock (m_Lock)
            {
                foreach (User user in m_Users.Values)
                {
                    if (user.m_ID.ToString() == id)
                    {
                        return user;
                    }
                }
                return null;
            }
        }

        private User FindUser(string name)
        {
            lock (m_Lock)
            {
                foreach (User user in m_Users.Values)
                {
                    if (user.m_Name == name)
                    {
                        return user;
                    }
                }
                return null;
            }
        }

        private static bool Signed(string verify, string text, List<string> keys)
        {
            foreach (string key in keys)
            {
                if (MD5(text + key) == verify)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Splits "a=1&b=2" (a leading '?' is skipped). Values are %-decoded only: the client puts
        /// Base64 text (with '+', '/' and '=') into the query as it is.
        /// </summary>
        public static NameValueCollection ParseQuery(string query)
        {
            NameValueCollection result = new NameValueCollection();
            foreach (string pair in query.TrimStart('?').Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (pair.Length == 0 || eq <= 0)
                {
                    continue;
                }
                result[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            return result;
        }

        private static string State(int value, string extra)
        {
            return string.Format("<belravel><state value=\"{0}\"{1}/></belravel>", value, extra);
        }

        private static string First(params string[] values)
        {
            foreach (string value in values)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
            }
            return string.Empty;
        }

        private static string NewKey()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
        }

        /// <summary>
        /// Lower-case hex MD5 of the UTF-8 text.
        /// </summary>
        public static string MD5(string text)
        {
            return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        private static string Escape(string text)
        {
            return SecurityElement.Escape(text ?? string.Empty);
        }
    }
}
