// Stands in for the game server's account and character database: accounts and characters kept in
// memory for as long as the stand-in runs.
using System;
using System.Collections.Generic;
using zenvodor.app.unit;

namespace GameServerStandIn
{
    public class Account
    {
        public string m_Name;
        /// <summary>
        /// MD5 of the password as the client sends it (TextEncode.Convert.MD5ByString).
        /// </summary>
        public string m_PasswordMD5;
        public List<Character> m_Characters = new List<Character>();
        /// <summary>
        /// Index in m_Characters of the character entered last.
        /// </summary>
        public byte m_LastSelIdx;
    }

    /// <summary>
    /// One character: the record the client reads in CharacterInfo, plus its portrait.
    /// </summary>
    public class Character
    {
        public CharacterInfoForClient m_Info = new CharacterInfoForClient();
        public byte m_AvatarIdx;
        public ushort m_QudaoID;
        /// <summary>
        /// Day (UTC days since 2009, GameServer.Now) of the character's last login; -1 before the first.
        /// </summary>
        public int m_LoginDay = -1;
    }

    public class AccountStore
    {
        private Dictionary<string, Account> m_Accounts = new Dictionary<string, Account>();
        private uint m_NextCharID = 10001;

        public Account Find(string name)
        {
            Account account;
            lock (m_Accounts)
            {
                m_Accounts.TryGetValue(name, out account);
            }
            return account;
        }

        public Account Add(string name, string passwordMD5)
        {
            Account account = new Account();
            account.m_Name = name;
            account.m_PasswordMD5 = passwordMD5;
            lock (m_Accounts)
            {
                m_Accounts[name] = account;
            }
            return account;
        }

        public bool IsNameTaken(string name)
        {
            lock (m_Accounts)
            {
                foreach (Account account in m_Accounts.Values)
                {
                    foreach (Character character in account.m_Characters)
                    {
                        if (character.m_Info.name == name)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The character of that id, online or not; null for none.
        /// </summary>
        public Character FindCharacter(uint charID)
        {
            lock (m_Accounts)
            {
                foreach (Account account in m_Accounts.Values)
                {
                    Character character = account.m_Characters.Find(c => c.m_Info.char_id == charID);
                    if (character != null)
                    {
                        return character;
                    }
                }
            }
            return null;
        }

        public Character CreateCharacter(Account account, CharacterCreationParam param)
        {
            Character character = new Character();
            lock (m_Accounts)
            {
                character.m_Info.char_id = m_NextCharID++;
                character.m_Info.name = param.name;
                character.m_Info.char_type = param.char_type;
                character.m_Info.pic_id = param.avatar_idx;
                // A new driver starts at the first DriverLv level.
                character.m_Info.driver_lv = 1;
                // Created now, on the server clock (cur_server_time_sec).
                character.m_Info.create_time = GameServer.Now();
                character.m_AvatarIdx = param.avatar_idx;
                character.m_QudaoID = param.qudao_id;
                account.m_Characters.Add(character);
                account.m_LastSelIdx = (byte)(account.m_Characters.Count - 1);
            }
            return character;
        }
    }
}
