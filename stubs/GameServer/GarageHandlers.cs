// Stands in for the game server's garage and economy services: cars, units and paint, the
// backpack, car girls, the shop, stamina, the mystic shop, the lottery and gift codes. Money is the
// character record (gold = diamonds, copper = gold coins); cars, items and girls of each character
// are kept in memory for as long as the stand-in runs. Prices and goods come from the config
// tables the client ships (Resources/Config/*.xml). Register adds the handlers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Net;
using zenvodor.app.girl;
using zenvodor.app.item;
using zenvodor.app.shop;
using zenvodor.app.treasure;
using zenvodor.app.unit;

namespace GameServerStandIn
{
    public static class GarageHandlers
    {
        public class Unit
        {
            public uint m_Type;
            public uint m_Exp;
        }

        public class Car
        {
            public ulong m_ID;
            public uint m_Template;
            public Unit[] m_Modules = new Unit[5];
            public Unit[] m_Parts = new Unit[5];
            public byte[] m_Colors = new byte[10];
            public uint m_SuitPaint;
            public List<uint> m_SuitPaints = new List<uint>();
        }

        public class Item
        {
            public ushort m_Slot;
            public uint m_Type;
            public ushort m_Count;
        }

        /// <summary>
        /// A girl by her main id (the Model row's MainID); her model id is the main id followed by
        /// the level in two digits, as the client builds it (SCarGirlInfoClient.ID).
        /// </summary>
        public class Girl
        {
            public uint m_ID;
            public byte m_Level = 1;
            public uint m_Exp;
            // Uses bought (ReqBuyCarGirl) and left, and the number of purchases.
            public ushort m_Uses;
            public byte m_BuyTimes;
        }

        public class MysticGoods
        {
            public ShopConfigInfo m_Row;
            public bool m_Bought;
        }

        /// <summary>
        /// What the stand-in keeps of one character besides its record.
        /// </summary>
        public class GarageState
        {
            public List<Car> m_Cars = new List<Car>();
            public ulong m_CurCar;
            public List<Item> m_Items = new List<Item>();
            public List<Girl> m_Girls = new List<Girl>();
            /// <summary>
            /// Main id of the girl who goes with the player; 0 = none.
            /// </summary>
            public uint m_CurGirl;
            public List<MysticGoods> m_Mystic;
            public DateTime m_MysticRefreshAt;
            public List<string> m_UsedCodes = new List<string>();
            /// <summary>
            /// How many of each shop row with a Buy_Count (its slot, Index_ID) are bought.
            /// </summary>
            public Dictionary<byte, byte> m_Bought = new Dictionary<byte, byte>();
        }

        /// <summary>
        /// Seconds between two free refreshes of the mystic shop.
        /// </summary>
        public const uint MysticRefreshSeconds = 3600;
        /// <summary>
        /// Size of the mystic shop's offer.
        /// </summary>
        public const int MysticGoodsCount = 6;

        private static Dictionary<uint, GarageState> s_States = new Dictionary<uint, GarageState>();
        private static Dictionary<string, List<XmlElement>> s_Tables = new Dictionary<string, List<XmlElement>>();
        private static ulong s_NextCarID = 1;
        private static string s_ConfigFolder;

        public static void Register(GameServer server)
        {
            s_ConfigFolder = server.m_Settings.m_ConfigFolder;
            // Character ids start over with each server, so the state kept for them does too.
            s_States = new Dictionary<uint, GarageState>();
            s_NextCarID = 1;
            // Each server may read its tables from another folder.
            s_Tables = new Dictionary<string, List<XmlElement>>();
            s_DataSet = null;
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_SELECT_RACE_CAR, OnReqSelectRaceCar);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_MALL_BUY_TYPE, OnShopBuyObject);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_BUY_PHYSICAL, OnPhysicalBuyObject);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_MAIN_THING_LEVELUP, OnItemMainThingLevelUp);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_COMPOSE, OnItemCompose);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_UNEQUIP, OnItemUnladeEquip);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_EQUIP, OnItemEquip);
            server.Register(GameEvent.WebEvent.KMSGIDX_REQ_PAINT_RACE_CAR, OnReqPaintRaceCar);
            server.Register(GameEvent.WebEvent.KMSGIDX_REQ_BUY_SUIT_PAINT, OnReqBuySuitPaint);
            server.Register(GameEvent.WebEvent.KMSGIDX_REQ_SWITCH_SUIT_PAINT, OnReqSwitchSuitPaint);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_QUERYBAG, OnReqQueryItemBag);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_USE, OnItemUse);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_SELL, OnReqItemSell);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_OPEN_INDIANA, OnReqSeparate);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_COMPOSE_MATER, OnReqItemCompose);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_BUY_CAR_GIRL, OnReqBuyCarGirl);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_SELECT_CAR_GIRL, OnReqSelectCarGirl);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_OPERATOR_CAR_GIRL, OnReqOperatorCarGirl);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_MYSTIC_SHOP, OnReqMysticShop);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_MYSTIC_SHOP_REFRESH, OnReqMysticShopRefresh);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_MYSTIC_SHOP_BUY, OnReqMysticShopBuy);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_GET_TREASURE, OnReqOpenIndiana);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_LOTTERY_AWARD, OnReqLotteryAward);
            server.Register(GameEvent.WebEvent.kMSGIDX_REQ_GET_ACTIVE_CODE_PRIZE, OnReqActiveCodePrize);
        }

        public static GarageState StateOf(Session session)
        {
            return StateOf(session.m_Character.m_Info.char_id);
        }

        public static GarageState StateOf(uint charID)
        {
            lock (s_States)
            {
                return GameServer.EntryOf(s_States, charID);
            }
        }

        #region 配置表
        /// <summary>
        /// The "line" rows of Resources/Config/NAME.xml (the settings' config_folder, else the first
        /// Resources/Config found from the program's folder upwards); none when the file is missing.
        /// </summary>
        public static List<XmlElement> Table(string name)
        {
            lock (s_Tables)
            {
                List<XmlElement> rows;
                if (s_Tables.TryGetValue(name, out rows))
                {
                    return rows;
                }
                rows = new List<XmlElement>();
                string file = Path.Combine(ConfigFolder(), name + ".xml");
                if (File.Exists(file))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(file);
                    foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                    {
                        if (node is XmlElement && node.Name == "line")
                        {
                            rows.Add((XmlElement)node);
                        }
                    }
                }
                else
                {
                    Console.WriteLine("config table missing: " + file);
                }
                s_Tables[name] = rows;
                return rows;
            }
        }

        private static string ConfigFolder()
        {
            if (!string.IsNullOrEmpty(s_ConfigFolder))
            {
                return s_ConfigFolder;
            }
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "Resources", "Config")))
            {
                dir = dir.Parent;
            }
            s_ConfigFolder = dir == null ? "Resources/Config" : Path.Combine(dir.FullName, "Resources", "Config");
            return s_ConfigFolder;
        }

        public static XmlElement Row(string table, string key, uint id)
        {
            foreach (XmlElement row in Table(table))
            {
                if (UInt(row, key) == id)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// First number of a "a,b,c" or "a|b|c" attribute; 0 when absent.
        /// </summary>
        public static uint UInt(XmlElement row, string attr, int index = 0)
        {
            string[] parts = row.GetAttribute(attr).Split(new char[] { ',', '|' });
            uint value;
            return index < parts.Length && uint.TryParse(parts[index].Trim(), out value) ? value : 0;
        }

        private static XmlDocument s_DataSet;

        /// <summary>
        /// A number of DataSet.xml by its path (as DataConfigGame reads it); def when absent.
        /// </summary>
        public static uint DataSet(string path, uint def)
        {
            uint value;
            return uint.TryParse(DataSetText(path), out value) ? value : def;
        }

        /// <summary>
        /// The text of a DataSet.xml node by its path; empty when absent.
        /// </summary>
        public static string DataSetText(string path)
        {
            lock (s_Tables)
            {
                if (s_DataSet == null)
                {
                    s_DataSet = new XmlDocument();
                    s_DataSet.XmlResolver = null;
                    string file = Path.Combine(ConfigFolder(), "DataSet.xml");
                    if (File.Exists(file))
                    {
                        s_DataSet.Load(file);
                    }
                }
            }
            XmlNode node = s_DataSet.DocumentElement == null ? null : s_DataSet.SelectSingleNode(path);
            return node == null ? string.Empty : node.InnerText.Trim();
        }

        /// <summary>
        /// The shop row as the client reads it (ShopExchangeRule, DataConfigShop).
        /// </summary>
        public static ShopConfigInfo ShopRow(uint id)
        {
            XmlElement row = Row("ShopExchangeRule", "ID", id);
            return row == null ? null : new ShopConfigInfo(row);
        }
        #endregion

        #region 金钱
        /// <summary>
        /// Takes the price in the currency of the shop's resource types (3 diamonds, 4 gold coins,
        /// 5 honour) and tells the client with NotifyCharModification; false when short or when the
        /// currency is not one the server takes (1 is real money, paid through the portal).
        /// </summary>
        public static bool Spend(Session session, uint currency, ulong amount)
        {
            CharacterInfoForClient c = session.m_Character.m_Info;
            lock (c)
            {
                switch (currency)
                {
                    case (uint)UnitModType.UMT_gold:
                        if (c.gold < amount)
                        {
                            return false;
                        }
                        c.gold -= (uint)amount;
                        break;
                    case (uint)UnitModType.UMT_copper:
                        if (c.copper < amount)
                        {
                            return false;
                        }
                        c.copper -= amount;
                        break;
                    case 5:
                        if (c.honor < amount)
                        {
                            return false;
                        }
                        c.honor -= (uint)amount;
                        break;
                    default:
                        return false;
                }
            }
            SendModification(session, currency == 5 ? (uint)UnitModType.UMT_honor : currency);
            return true;
        }

        /// <summary>
        /// Adds an attribute reward (3 diamonds, 4 gold coins, 7 stamina, 57 honour); false for any
        /// other attribute.
        /// </summary>
        public static bool Earn(Session session, uint attr, uint amount)
        {
            CharacterInfoForClient c = session.m_Character.m_Info;
            lock (c)
            {
                switch (attr)
                {
                    case (uint)UnitModType.UMT_gold:
                        c.gold += amount;
                        break;
                    case (uint)UnitModType.UMT_copper:
                        c.copper += amount;
                        break;
                    case (uint)UnitModType.UMT_physical:
                        c.physical = (byte)Math.Min(255u, c.physical + amount);
                        break;
                    case (uint)UnitModType.UMT_honor:
                        c.honor += amount;
                        break;
                    default:
                        return false;
                }
            }
            SendModification(session, attr);
            return true;
        }

        /// <summary>
        /// ss2c.NotifyCharModification { ushort length, ushort mod_count, records: ushort type, byte
        /// len, value } with the attribute's new value, in the size DataUserInfo reads it.
        /// </summary>
        public static void SendModification(Session session, uint attr)
        {
            CharacterInfoForClient c = session.m_Character.m_Info;
            byte[] value;
            switch (attr)
            {
                case (uint)UnitModType.UMT_copper:
                    value = BitConverter.GetBytes(c.copper);
                    break;
                case (uint)UnitModType.UMT_physical:
                    value = new byte[] { c.physical };
                    break;
                case (uint)UnitModType.UMT_buy_physical_count:
                    value = BitConverter.GetBytes(c.buy_physical_count);
                    break;
                case (uint)UnitModType.UMT_honor:
                    value = BitConverter.GetBytes(c.honor);
                    break;
                case (uint)UnitModType.UMT_code_key_flag:
                    value = BitConverter.GetBytes(c.code_key_flag);
                    break;
                default:
                    value = BitConverter.GetBytes(c.gold);
                    break;
            }
            SendModification(session, (UnitModType)attr, value);
        }

        /// <summary>
        /// ss2c.NotifyCharModification for one attribute with the value given.
        /// </summary>
        public static void SendModification(Session session, UnitModType attr, byte[] value)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_NOTIFY_CHAR_MODIFICATION);
            reply.Put((ushort)(10 + 2 + 2 + 3 + value.Length));
            reply.Put((ushort)1);
            reply.Put((ushort)attr);
            reply.Put((byte)value.Length);
            reply.Put(value);
            session.Send(reply);
        }

        /// <summary>
        /// Gives a reward row entry (RewardType: 1 attribute, 2 item, 3 car, 4 girl).
        /// </summary>
        public static void Grant(Session session, GarageState state, uint type, uint id, uint value)
        {
            switch (type)
            {
                case 1:
                    Earn(session, id, value);
                    break;
                case 2:
                    AddItem(session, state, id, (ushort)value, ItemAction.ITEM_ACTION_CREATE);
                    break;
                case 3:
                    AddCar(session, state, id);
                    break;
                case 4:
                    AddGirl(session, state, id);
                    break;
            }
        }
        /// <summary>
        /// Gives the rewards of a row's lists of types, ids and values (split as UInt splits them);
        /// nothing for no row.
        /// </summary>
        public static void GrantRow(Session session, XmlElement row, string type, string id, string value)
        {
            string[] types = row == null ? new string[0] : row.GetAttribute(type).Split(new char[] { ',', '|' });
            for (int i = 0; i < types.Length; i++)
            {
                Grant(session, StateOf(session), UInt(row, type, i), UInt(row, id, i), UInt(row, value, i));
            }
        }
        #endregion

        #region 车辆
        private static Car FindCar(GarageState state, ulong id)
        {
            return state.m_Cars.Find(c => c.m_ID == id);
        }

        /// <summary>
        /// A new car of the template with the units of its Car table row; RACE_CAR_ADD tells the
        /// client (which builds the same units from its own table), then its suit paint list.
        /// Null when it is owned already.
        /// </summary>
        public static Car AddCar(Session session, GarageState state, uint template)
        {
            Car car = NewCar(state, template);
            if (car == null)
            {
                return null;
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_RACE_CAR_ADD);
            reply.Put(car.m_ID);
            reply.Put(template);
            session.Send(reply);
            SendSuitPaintList(session, state, car);
            SocialHandlers3.AddAchievement(session, zenvodor.app.achievement.AchievementType.ACHIEVEMENT_CAR_COUNT_TYPE, (uint)state.m_Cars.Count, true);
            return car;
        }

        /// <summary>
        /// The car of AddCar, owned and selected without telling the client (the next car list
        /// carries it); null when it is owned already.
        /// </summary>
        public static Car NewCar(GarageState state, uint template)
        {
            Car car;
            lock (state)
            {
                if (state.m_Cars.Exists(c => c.m_Template == template))
                {
                    return null;
                }
                car = new Car();
                lock (s_States)
                {
                    car.m_ID = s_NextCarID++;
                }
                car.m_Template = template;
                XmlElement row = Row("Car", "Id", template);
                for (int i = 0; i < 5; i++)
                {
                    car.m_Modules[i] = new Unit();
                    car.m_Parts[i] = new Unit();
                    if (row != null)
                    {
                        car.m_Modules[i].m_Type = UInt(row, "MainUnit", i);
                        car.m_Parts[i].m_Type = UInt(row, "SubUnit", i);
                    }
                }
                state.m_Cars.Add(car);
                state.m_CurCar = car.m_ID;
            }
            return car;
        }

        /// <summary>
        /// ss2c.NotifyRaceCarList { is_over, curr_race_car_idx, amount, SRaceCarObjInfoClient[] }.
        /// </summary>
        public static void SendCarList(Session session, GarageState state)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_RACE_CAR_LIST);
            lock (state)
            {
                reply.Put((byte)1);
                reply.Put(state.m_CurCar);
                reply.Put((ushort)state.m_Cars.Count);
                foreach (Car car in state.m_Cars)
                {
                    reply.Put(car.m_ID);
                    reply.Put(car.m_Template);
                    foreach (Unit unit in car.m_Modules)
                    {
                        reply.Put(unit.m_Type);
                        reply.Put(unit.m_Exp);
                    }
                    foreach (Unit unit in car.m_Parts)
                    {
                        reply.Put(unit.m_Type);
                        reply.Put(unit.m_Exp);
                    }
                    for (int i = 0; i < 5; i++)
                    {
                        reply.Put(car.m_Colors[i * 2]);
                        reply.Put(car.m_Colors[i * 2 + 1]);
                        reply.Put(0u);
                    }
                }
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqSelectRaceCar { ulong car_idx } → the car list with that car current.
        /// </summary>
        private static void OnReqSelectRaceCar(Session session, ByteArray bin)
        {
            ulong carID;
            bin.Get_(out carID);
            GarageState state = StateOf(session);
            lock (state)
            {
                if (FindCar(state, carID) != null)
                {
                    state.m_CurCar = carID;
                }
            }
            SendCarList(session, state);
        }

        private static void SendCarOptResult(Session session, ERaceCarOptResult result)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_RACE_CAR_OPT_RESULT);
            reply.Put((int)result);
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ItemMainThingLevelUp { UnitID, group, index, item_idx, levelup_type }: the main unit
        /// in that slot of the car becomes its MainUnit row's NextLevelID for the row's
        /// LevelUp_Resource price → RepItemOperationResult (data change of the slot) and
        /// NotifyRaceCarOptResult.
        /// </summary>
        private static void OnItemMainThingLevelUp(Session session, ByteArray bin)
        {
            ReadUnitLevelUp(session, bin, ItemAction.ITEM_MAIN_THING_LEVELUP);
        }

        /// <summary>
        /// c2ss.ItemCompose { levelup_type, UnitID, group, index, materials }: the part in that slot
        /// becomes its SubUnit row's NextID for the row's LevelUp_Resource price; a star-up
        /// (PART_ACTION_TYPE_LEVELUP_STEP) makes it the row's StarUp_ID for StarsUp_Paper_Value of
        /// the StarsUp_Paper_ID papers and StarsUp_Unit_Value of the StarsUp_Unit_ID items.
        /// </summary>
        private static void OnItemCompose(Session session, ByteArray bin)
        {
            byte levelupType;
            bin.Get_(out levelupType);
            ReadUnitLevelUp(session, bin, levelupType == (byte)PartActionTypeLevelUpType.PART_ACTION_TYPE_LEVELUP_STEP ? ItemAction.ITEM_PART_STEP_LEVELUP : ItemAction.ITEM_PART_LEVELUP);
        }

        /// <summary>
        /// The rest of both level-up requests: { UnitID, group, index }.
        /// </summary>
        private static void ReadUnitLevelUp(Session session, ByteArray bin, ItemAction action)
        {
            UnitID unit = new UnitID();
            unit.FromBin(bin);
            byte group;
            ushort index;
            bin.Get_(out group);
            bin.Get_(out index);
            UnitLevelUp(session, unit, (ItemGroupID)group, index, action);
        }

        private static void UnitLevelUp(Session session, UnitID unitID, ItemGroupID group, ushort index, ItemAction action)
        {
            GarageState state = StateOf(session);
            Car car;
            Unit unit = null;
            lock (state)
            {
                car = FindCar(state, unitID.innerUnion.car.car_idx);
                if (car != null && index < 5)
                {
                    unit = group == ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_MASTER ? car.m_Modules[index] : car.m_Parts[index];
                }
            }
            if (unit == null || unit.m_Type == 0)
            {
                SendCarOptResult(session, car == null ? ERaceCarOptResult.ERaceCar_Opt_Not_Exist_ID : ERaceCarOptResult.ERaceCar_Opt_Module_Part_ID_Error);
                return;
            }
            bool main = group == ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_MASTER;
            XmlElement row = main ? Row("MainUnit", "ID", unit.m_Type) : Row("SubUnit", "ItemID", unit.m_Type);
            bool star = action == ItemAction.ITEM_PART_STEP_LEVELUP;
            uint next = row == null ? 0 : UInt(row, main ? "NextLevelID" : star ? "StarUp_ID" : "NextID");
            if (next == 0 || next == unit.m_Type)
            {
                SendCarOptResult(session, ERaceCarOptResult.em_race_car_opt_fail_lv);
                return;
            }
            if (star)
            {
                Item paper;
                Item part;
                lock (state)
                {
                    paper = state.m_Items.Find(i => i.m_Type == UInt(row, "StarsUp_Paper_ID"));
                    part = state.m_Items.Find(i => i.m_Type == UInt(row, "StarsUp_Unit_ID"));
                }
                ushort papers = (ushort)UInt(row, "StarsUp_Paper_Value");
                ushort parts = (ushort)UInt(row, "StarsUp_Unit_Value");
                if (papers == 0 || paper == null || paper.m_Count < papers || part == null || part.m_Count < parts)
                {
                    SendCarOptResult(session, ERaceCarOptResult.ERaceCar_Opt_Req_Param_Error);
                    return;
                }
                TakeItem(session, state, paper, papers, action);
                TakeItem(session, state, part, parts, action);
            }
            else if (!Spend(session, UInt(row, "LevelUp_Resource_Type"), UInt(row, "LevelUp_Resource_Value")))
            {
                SendCarOptResult(session, ERaceCarOptResult.ERaceCar_Opt_Money_Not_Enough_Error);
                return;
            }
            lock (state)
            {
                unit.m_Type = next;
                unit.m_Exp = 0;
            }
            ByteArray reply = ItemResult(session, action, 1);
            PutCarSlot(reply, ItemOperationType.ITEM_OPERATION_TYPE_DATA_CHANGE, car, group, index, unit);
            session.Send(reply);
            SendCarOptResult(session, ERaceCarOptResult.ERaceCar_Opt_Succed);
        }

        /// <summary>
        /// c2ss.ItemUnladeEquip { src UnitID, group, index, dst UnitID, group, index }: the car's
        /// part goes to the backpack; the slot is emptied (an add of amount 0) and the item added.
        /// </summary>
        private static void OnItemUnladeEquip(Session session, ByteArray bin)
        {
            UnitID src = new UnitID();
            src.FromBin(bin);
            byte group;
            ushort index;
            bin.Get_(out group);
            bin.Get_(out index);
            GarageState state = StateOf(session);
            Car car;
            uint type = 0;
            lock (state)
            {
                car = FindCar(state, src.innerUnion.car.car_idx);
                if (car != null && index < 5 && group == (byte)ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_PARTS)
                {
                    type = car.m_Parts[index].m_Type;
                    car.m_Parts[index] = new Unit();
                }
            }
            if (type == 0)
            {
                SendCarOptResult(session, ERaceCarOptResult.ERaceCar_Opt_Not_Equip_This_Part);
                return;
            }
            ByteArray reply = ItemResult(session, ItemAction.ITEM_ACTION_UNEQUIP, 1);
            PutCarSlot(reply, ItemOperationType.ITEM_OPERATION_TYPE_ADD_ITEM, car, ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_PARTS, index, new Unit());
            session.Send(reply);
            AddItem(session, state, type, 1, ItemAction.ITEM_ACTION_UNEQUIP);
        }

        /// <summary>
        /// c2ss.ItemEquip { src UnitID, group, index, dst UnitID, group, index }: the backpack item
        /// in the source slot goes into the car's part slot.
        /// </summary>
        private static void OnItemEquip(Session session, ByteArray bin)
        {
            UnitID src = new UnitID();
            src.FromBin(bin);
            byte srcGroup;
            ushort srcIndex;
            bin.Get_(out srcGroup);
            bin.Get_(out srcIndex);
            UnitID dst = new UnitID();
            dst.FromBin(bin);
            byte dstGroup;
            ushort dstIndex;
            bin.Get_(out dstGroup);
            bin.Get_(out dstIndex);
            GarageState state = StateOf(session);
            Car car;
            Item item;
            lock (state)
            {
                car = FindCar(state, dst.innerUnion.car.car_idx);
                item = state.m_Items.Find(i => i.m_Slot == srcIndex);
                if (car == null || item == null || dstIndex >= 5 || dstGroup != (byte)ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_PARTS)
                {
                    car = null;
                }
            }
            if (car == null)
            {
                SendCarOptResult(session, ERaceCarOptResult.ERaceCar_Opt_Req_Param_Error);
                return;
            }
            TakeItem(session, state, item, 1, ItemAction.ITEM_ACTION_EQUIP);
            Unit unit = new Unit();
            unit.m_Type = item.m_Type;
            lock (state)
            {
                car.m_Parts[dstIndex] = unit;
            }
            ByteArray reply = ItemResult(session, ItemAction.ITEM_ACTION_EQUIP, 1);
            PutCarSlot(reply, ItemOperationType.ITEM_OPERATION_TYPE_DATA_CHANGE, car, ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_PARTS, dstIndex, unit);
            session.Send(reply);
        }
        #endregion

        #region 涂装
        /// <summary>
        /// c2ss.ReqPaintRaceCar { ulong carId, ushort num, elems: pos, decals_rule_idx, color_rule_idx }
        /// (rule ids are car * 100000 + pos * 1000 + value) → ss2c.NotifyRaceCarPaintingUpdate with
        /// the new colours of each position, each paid by the car's CarPaint row of that
        /// Path_Type (Cost_Type, Cost_Value). Positions 1 and 2 are the body and rim colours
        /// (body_rim color_1, color_2), 3 to 6 the decal (color_1) and its colour (color_2) of
        /// both sides, front cover, top and back cover, as the client's DataCarInfo keeps them.
        /// </summary>
        private static void OnReqPaintRaceCar(Session session, ByteArray bin)
        {
            ulong carID;
            ushort num;
            bin.Get_(out carID);
            bin.Get_(out num);
            GarageState state = StateOf(session);
            Car car;
            lock (state)
            {
                car = FindCar(state, carID);
            }
            if (car == null)
            {
                return;
            }
            List<byte[]> done = new List<byte[]>();
            for (int i = 0; i < num; i++)
            {
                byte pos;
                uint decals;
                uint color;
                bin.Get_(out pos);
                bin.Get_(out decals);
                bin.Get_(out color);
                XmlElement row = Table("CarPaint").Find(r => UInt(r, "Car_ID") == car.m_Template && UInt(r, "Path_Type") == pos);
                if (pos < 1 || pos > 6 || row == null || !Spend(session, UInt(row, "Cost_Type"), UInt(row, "Cost_Value")))
                {
                    continue;
                }
                // The car list sends the groups as body_rim, both_sides, top, front_cover, back_cover.
                int group = new int[] { 0, 0, 0, 1, 3, 2, 4 }[pos];
                lock (state)
                {
                    if (pos <= 2)
                    {
                        car.m_Colors[pos - 1] = (byte)(color % 1000);
                    }
                    else
                    {
                        car.m_Colors[group * 2] = (byte)(decals % 1000);
                        car.m_Colors[group * 2 + 1] = (byte)(color % 1000);
                    }
                    done.Add(new byte[] { pos, car.m_Colors[group * 2], car.m_Colors[group * 2 + 1] });
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_RACE_CAR_PAINTING_UPDATE);
            reply.Put((byte)1);
            reply.Put(carID);
            reply.Put((ushort)done.Count);
            foreach (byte[] elem in done)
            {
                reply.Put(elem[0]);
                reply.Put(elem[1]);
                reply.Put(elem[2]);
                reply.Put(0u);
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqBuySuitPaint { paint_idx, cost_type }: the CarPaint row's car must be owned and
        /// its price (Cost_Type, Cost_Value) paid → RepRaceCarSuitPaintResult { result, op_type 1 },
        /// then the car's NotifyRaceCarSuitPaintList.
        /// </summary>
        private static void OnReqBuySuitPaint(Session session, ByteArray bin)
        {
            uint paintID;
            byte costType;
            bin.Get_(out paintID);
            bin.Get_(out costType);
            GarageState state = StateOf(session);
            XmlElement row = Row("CarPaint", "ID", paintID);
            Car car = null;
            lock (state)
            {
                if (row != null)
                {
                    car = state.m_Cars.Find(c => c.m_Template == UInt(row, "Car_ID"));
                }
                if (car != null && car.m_SuitPaints.Contains(paintID))
                {
                    car = null;
                }
            }
            bool ok = car != null && Spend(session, UInt(row, "Cost_Type"), UInt(row, "Cost_Value"));
            if (ok)
            {
                lock (state)
                {
                    car.m_SuitPaints.Add(paintID);
                }
            }
            SendSuitPaintResult(session, ok, 1);
            if (ok)
            {
                SendSuitPaintList(session, state, car);
            }
        }

        /// <summary>
        /// c2ss.ReqSwitchSuitPaint { ulong car_id, paint_idx }: an owned paint of the car becomes
        /// its current one → RepRaceCarSuitPaintResult { result, op_type 2 } and the paint list.
        /// </summary>
        private static void OnReqSwitchSuitPaint(Session session, ByteArray bin)
        {
            ulong carID;
            uint paintID;
            bin.Get_(out carID);
            bin.Get_(out paintID);
            GarageState state = StateOf(session);
            Car car;
            lock (state)
            {
                car = FindCar(state, carID);
                if (car != null && (paintID == 0 || car.m_SuitPaints.Contains(paintID)))
                {
                    car.m_SuitPaint = paintID;
                }
                else
                {
                    car = null;
                }
            }
            SendSuitPaintResult(session, car != null, 2);
            if (car != null)
            {
                SendSuitPaintList(session, state, car);
            }
        }

        private static void SendSuitPaintResult(Session session, bool ok, byte opType)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_RACE_CAR_SUIT_PAINT_RESULT);
            reply.Put((byte)(ok ? 1 : 0));
            reply.Put(opType);
            session.Send(reply);
        }

        /// <summary>
        /// ss2c.NotifyRaceCarSuitPaintList { ulong car_idx, curr_idx, amount, CarPaintInfoObj[] }.
        /// </summary>
        private static void SendSuitPaintList(Session session, GarageState state, Car car)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_RACE_CAR_SUIT_PAINT_LIST);
            lock (state)
            {
                reply.Put(car.m_ID);
                reply.Put(car.m_SuitPaint);
                reply.Put((ushort)car.m_SuitPaints.Count);
                foreach (uint paint in car.m_SuitPaints)
                {
                    reply.Put(paint);
                    reply.Put((byte)zenvodor.protocol.ss2c.ECarPaintTimeType.eCarPaintType_Forever);
                    reply.Put(GameServer.Now());
                    reply.Put(0u);
                }
            }
            session.Send(reply);
        }
        #endregion

        #region 背包
        /// <summary>
        /// Starts ss2c.RepItemOperationResult { action, ushort amount, elems of 27 bytes }.
        /// </summary>
        private static ByteArray ItemResult(Session session, ItemAction action, int amount)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_ITEM_OPERATION_RESULT);
            reply.Put((byte)action);
            reply.Put((ushort)amount);
            return reply;
        }

        /// <summary>
        /// One 27-byte element for a car slot: op type, UnitID (car), group, NotifyItemListElem
        /// { slot, type, ushort amount, flag, exp }, padding.
        /// </summary>
        private static void PutCarSlot(ByteArray reply, ItemOperationType op, Car car, ItemGroupID group, ushort slot, Unit unit)
        {
            reply.Put((byte)op);
            reply.Put((byte)UnitType.UNITTYPE_CAR);
            reply.Put((uint)car.m_ID);
            reply.Put((byte)group);
            reply.Put(slot);
            reply.Put(unit.m_Type);
            reply.Put((ushort)(unit.m_Type == 0 ? 0 : 1));
            reply.Put(0u);
            reply.Put(unit.m_Exp);
            reply.appendMargin(27 - 23);
        }

        /// <summary>
        /// One 27-byte element for a backpack slot of the player: an add (the whole item) or an
        /// amount update.
        /// </summary>
        private static void PutBagSlot(ByteArray reply, Session session, ItemOperationType op, Item item)
        {
            reply.Put((byte)op);
            reply.Put((byte)UnitType.UNITTYPE_PLAYER);
            reply.Put(session.m_Character.m_Info.char_id);
            reply.Put((byte)ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE);
            if (op == ItemOperationType.ITEM_OPERATION_TYPE_ADD_ITEM)
            {
                reply.Put(item.m_Slot);
                reply.Put(item.m_Type);
                reply.Put(item.m_Count);
                reply.Put(0u);
                reply.Put(0u);
                reply.appendMargin(27 - 23);
            }
            else
            {
                reply.Put(item.m_Slot);
                reply.Put(item.m_Type);
                reply.Put(item.m_Count);
                reply.appendMargin(27 - 15);
            }
        }

        /// <summary>
        /// Adds count of the item type to the backpack (onto its stack when there is one).
        /// </summary>
        public static void AddItem(Session session, GarageState state, uint type, ushort count, ItemAction action)
        {
            Item item;
            bool isNew = false;
            lock (state)
            {
                item = state.m_Items.Find(i => i.m_Type == type);
                if (item == null)
                {
                    item = new Item();
                    item.m_Type = type;
                    ushort slot = 0;
                    while (state.m_Items.Exists(i => i.m_Slot == slot))
                    {
                        slot++;
                    }
                    item.m_Slot = slot;
                    state.m_Items.Add(item);
                    isNew = true;
                }
                item.m_Count += count;
            }
            ByteArray reply = ItemResult(session, action, 1);
            PutBagSlot(reply, session, isNew ? ItemOperationType.ITEM_OPERATION_TYPE_ADD_ITEM : ItemOperationType.ITEM_OPERATION_TYPE_AMOUNT_UPDATE, item);
            session.Send(reply);
        }

        /// <summary>
        /// Takes count of the item out of the backpack (the slot is freed at 0) and sends the
        /// amount update.
        /// </summary>
        private static void TakeItem(Session session, GarageState state, Item item, ushort count, ItemAction action)
        {
            lock (state)
            {
                item.m_Count -= count;
                if (item.m_Count == 0)
                {
                    state.m_Items.Remove(item);
                }
            }
            ByteArray reply = ItemResult(session, action, 1);
            PutBagSlot(reply, session, ItemOperationType.ITEM_OPERATION_TYPE_AMOUNT_UPDATE, item);
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqQueryItemBag → ss2c.NotifyItemList { group, warehouse_bag_slot_count, amount,
        /// NotifyItemListElem[] } of the backpack.
        /// </summary>
        private static void OnReqQueryItemBag(Session session, ByteArray bin)
        {
            GarageState state = StateOf(session);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_NOTIFY_ITEM_LIST);
            lock (state)
            {
                reply.Put((byte)ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE);
                reply.Put((byte)100);
                reply.Put((ushort)state.m_Items.Count);
                foreach (Item item in state.m_Items)
                {
                    reply.Put(item.m_Slot);
                    reply.Put(item.m_Type);
                    reply.Put(item.m_Count);
                    reply.Put(0u);
                    reply.Put(0u);
                }
            }
            session.Send(reply);
        }

        /// <summary>
        /// The effects of using one item: its Item row's Function_Type / Function_Value pairs
        /// (UseEffectType: 1 an item, 2 a car, 4 gold coins, 5 diamonds, 6 a girl, 10 honour); a 1
        /// naming a Car row is that car (the client's ItemFunctionType car id, a car key).
        /// </summary>
        private static List<uint[]> UseEffects(uint itemType)
        {
            List<uint[]> effects = new List<uint[]>();
            XmlElement row = Row("Item", "ID", itemType);
            if (row == null)
            {
                return effects;
            }
            string[] types = row.GetAttribute("Function_Type").Split('|');
            for (int i = 0; i < types.Length; i++)
            {
                uint type;
                if (uint.TryParse(types[i], out type))
                {
                    uint value = UInt(row, "Function_Value", i);
                    if (type == (uint)UseEffectType.USE_ITEM_EFFECT_SPECIFY_ITEM && Row("Car", "Id", value) != null)
                    {
                        type = (uint)UseEffectType.USE_ITEM_EFFECT_SPECIFY_CAR;
                    }
                    effects.Add(new uint[] { type, value });
                }
            }
            return effects;
        }

        private static void ApplyEffect(Session session, GarageState state, uint type, uint value)
        {
            switch ((UseEffectType)type)
            {
                case UseEffectType.USE_ITEM_EFFECT_SPECIFY_ITEM:
                    AddItem(session, state, value, 1, ItemAction.ITEM_ACTION_USE);
                    break;
                case UseEffectType.USE_ITEM_EFFECT_SPECIFY_CAR:
                    AddCar(session, state, value);
                    break;
                case UseEffectType.USE_ITEM_EFFECT_COPPER:
                    Earn(session, (uint)UnitModType.UMT_copper, value);
                    break;
                case UseEffectType.USE_ITEM_EFFECT_GOLD:
                    Earn(session, (uint)UnitModType.UMT_gold, value);
                    break;
                case UseEffectType.USE_ITEM_EFFECT_GIRL:
                    AddGirl(session, state, value);
                    break;
                case UseEffectType.USE_ITEM_EFFECT_HONOUR:
                    Earn(session, (uint)UnitModType.UMT_honor, value);
                    break;
            }
        }

        /// <summary>
        /// ss2c.RepChestEffectList (or RepIndianaResultList, the same layout) { amount, elems:
        /// effect_type, effect_value, effect_expend for an item or rune }.
        /// </summary>
        private static void SendEffects(Session session, uint header, List<uint[]> effects)
        {
            ByteArray reply = session.Reply(header);
            reply.Put((ushort)effects.Count);
            foreach (uint[] effect in effects)
            {
                reply.Put((byte)effect[0]);
                reply.Put(effect[1]);
                if (effect[0] == (uint)UseEffectType.USE_ITEM_EFFECT_SPECIFY_ITEM || effect[0] == (uint)UseEffectType.USE_ITEM_EFFECT_RUNE)
                {
                    reply.Put((ushort)1);
                }
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ItemUse { group, slot_id, count, UseDstObject }: count of the item are used up, each
        /// giving its effects → the amount update, the rewards and RepChestEffectList.
        /// </summary>
        private static void OnItemUse(Session session, ByteArray bin)
        {
            byte group;
            ushort slot;
            ushort count;
            bin.Get_(out group);
            bin.Get_(out slot);
            bin.Get_(out count);
            GarageState state = StateOf(session);
            Item item;
            lock (state)
            {
                item = state.m_Items.Find(i => i.m_Slot == slot);
            }
            if (item == null || count == 0 || item.m_Count < count)
            {
                ByteArray fail = ItemResult(session, ItemAction.ITEM_ACTION_USE, 0);
                session.Send(fail);
                return;
            }
            TakeItem(session, state, item, count, ItemAction.ITEM_ACTION_USE);
            List<uint[]> effects = new List<uint[]>();
            for (int n = 0; n < count; n++)
            {
                foreach (uint[] effect in UseEffects(item.m_Type))
                {
                    ApplyEffect(session, state, effect[0], effect[1]);
                    effects.Add(effect);
                }
            }
            SendEffects(session, GameEvent.WebEvent.kMSGIDX_REP_CHEST_EFFECT_LIST, effects);
        }

        /// <summary>
        /// c2ss.ReqItemSell { group, index, item_idx, item_count }: the items go for their Item
        /// row's Sell_Value in gold coins each.
        /// </summary>
        private static void OnReqItemSell(Session session, ByteArray bin)
        {
            byte group;
            ushort index;
            uint itemType;
            ushort count;
            bin.Get_(out group);
            bin.Get_(out index);
            bin.Get_(out itemType);
            bin.Get_(out count);
            GarageState state = StateOf(session);
            Item item;
            lock (state)
            {
                item = state.m_Items.Find(i => i.m_Slot == index && i.m_Type == itemType);
            }
            if (item == null || count == 0 || item.m_Count < count)
            {
                session.Send(ItemResult(session, ItemAction.ITEM_ACTION_SELL, 0));
                return;
            }
            XmlElement row = Row("Item", "ID", itemType);
            TakeItem(session, state, item, count, ItemAction.ITEM_ACTION_SELL);
            Earn(session, (uint)UnitModType.UMT_copper, (row == null ? 0 : UInt(row, "Sell_Value")) * count);
        }

        /// <summary>
        /// c2ss.ReqSeparate { rule_idx, group, index } (sent on REQ_OPEN_INDIANA): one item of the
        /// slot is opened → its effects given and RepIndianaResultList.
        /// </summary>
        private static void OnReqSeparate(Session session, ByteArray bin)
        {
            uint rule;
            byte group;
            ushort index;
            bin.Get_(out rule);
            bin.Get_(out group);
            bin.Get_(out index);
            GarageState state = StateOf(session);
            Item item;
            lock (state)
            {
                item = state.m_Items.Find(i => i.m_Slot == index);
            }
            List<uint[]> effects = new List<uint[]>();
            if (item != null)
            {
                TakeItem(session, state, item, 1, ItemAction.ITEM_ACTION_USE);
                effects = UseEffects(item.m_Type);
                foreach (uint[] effect in effects)
                {
                    ApplyEffect(session, state, effect[0], effect[1]);
                }
            }
            SendEffects(session, GameEvent.WebEvent.kMSGIDX_REP_INDIANA_RESULT, effects);
        }

        /// <summary>
        /// c2ss.ReqItemCompose { rule_id, count, [ushort n, elems] }: the Compose row takes
        /// Com_Num of Com_Item_ID (and its Cost) per item and makes count of Item_ID →
        /// RepItemShowResult { action compose, error, item, count }.
        /// </summary>
        private static void OnReqItemCompose(Session session, ByteArray bin)
        {
            uint ruleID;
            ushort count;
            bin.Get_(out ruleID);
            bin.Get_(out count);
            GarageState state = StateOf(session);
            XmlElement row = Row("Compose", "ID", ruleID);
            InventoryError error = InventoryError.INVENTORY_ERROR_BAD_ARGUMENT;
            uint product = 0;
            if (row != null && count > 0)
            {
                product = UInt(row, "Item_ID");
                ushort need = (ushort)(UInt(row, "Com_Num") * count);
                Item material;
                lock (state)
                {
                    material = state.m_Items.Find(i => i.m_Type == UInt(row, "Com_Item_ID"));
                }
                if (material == null || material.m_Count < need)
                {
                    error = InventoryError.INVENTORY_ERROR_GROUP;
                }
                else if (!Spend(session, UInt(row, "Cost_ID"), (ulong)UInt(row, "Cost_Value") * count) && UInt(row, "Cost_Value") > 0)
                {
                    error = InventoryError.INVENTORY_ERROR_NOT_ENOUGH_MONEY;
                }
                else
                {
                    TakeItem(session, state, material, need, ItemAction.ITEM_ACTION_COMPOSE);
                    AddItem(session, state, product, count, ItemAction.ITEM_ACTION_COMPOSE);
                    error = InventoryError.INVENTORY_ERROR_NULL;
                }
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_ITEM_CLIENT_RESULT);
            reply.Put((byte)ItemAction.ITEM_ACTION_COMPOSE);
            reply.Put((byte)error);
            if (error == InventoryError.INVENTORY_ERROR_NULL)
            {
                reply.Put(product);
                reply.Put((uint)count);
            }
            session.Send(reply);
        }
        #endregion

        /// <summary>
        /// Called by LoginHandlers once the character is in the main scene: its car list, girl
        /// list and the character's race records (RaceModeHandlers.SendRecords), which the main
        /// scene waits for before it is ready.
        /// </summary>
        public static void SendLoginLists(Session session)
        {
            GarageState state = StateOf(session);
            SendCarList(session, state);
            // Each car's suit paints follow the list (DataCarInfo.m_PaintInfo).
            foreach (Car car in state.m_Cars.ToArray())
            {
                SendSuitPaintList(session, state, car);
            }
            SendGirlList(session, state, OptResultType.CarGirl_List);
            SendBuyCounts(session, state);
            RaceModeHandlers.SendRecords(session);
        }

        /// <summary>
        /// ss2c.RepShopItemCountList { isOver, type SHOP_COUNT_ID_TYPE, ushort num, elems: index
        /// (the row's Index_ID), count } of the rows with a Buy_Count bought so far.
        /// </summary>
        private static void SendBuyCounts(Session session, GarageState state)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_SHOP_ITEM_COUNT_LIST_INFO);
            reply.Put((byte)1);
            reply.Put((byte)ShopCountType.SHOP_COUNT_ID_TYPE);
            lock (state)
            {
                reply.Put((ushort)state.m_Bought.Count);
                foreach (KeyValuePair<byte, byte> pair in state.m_Bought)
                {
                    reply.Put(pair.Key);
                    reply.Put(pair.Value);
                }
            }
            session.Send(reply);
        }

        #region 车妹
        /// <summary>
        /// Main id of the girl of a model id the client sends: a six-digit id is the main id and
        /// the level (DataConfigModel's rule), any other id is the main id itself.
        /// </summary>
        public static uint GirlMainID(uint modelID)
        {
            return modelID.ToString().Length == 6 ? modelID / 100 : modelID;
        }

        private static Girl FindGirl(GarageState state, uint modelID)
        {
            uint mainID = GirlMainID(modelID);
            return state.m_Girls.Find(g => g.m_ID == mainID);
        }

        /// <summary>
        /// ss2c.NotifyCarGirlList { curr_girl_id (model id), status, amount, SCarGirlInfoClient[]
        /// with the main id and level }: every girl, or only the one changed (the girl list's cell
        /// of the first element is the one refreshed, UIGirlItem2).
        /// </summary>
        private static void SendGirlList(Session session, GarageState state, OptResultType status, Girl only = null)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_LIST);
            lock (state)
            {
                Girl cur = state.m_Girls.Find(g => g.m_ID == state.m_CurGirl);
                reply.Put(cur == null ? 0u : cur.m_ID * 100 + cur.m_Level);
                reply.Put((byte)status);
                List<Girl> girls = only == null ? state.m_Girls : new List<Girl> { only };
                reply.Put((ushort)girls.Count);
                foreach (Girl girl in girls)
                {
                    reply.Put(girl.m_ID);
                    reply.Put((byte)1);         // lockState: unlocked
                    reply.Put(girl.m_Level);
                    reply.Put(girl.m_Exp);
                    reply.Put(0u);              // timeliness: no time limit
                    reply.Put(girl.m_Uses);
                    reply.Put(girl.m_BuyTimes > 0 ? (byte)CarGirlTimeLiness.Car_Girl_Times : (byte)0);
                    reply.Put(girl.m_BuyTimes);
                }
            }
            session.Send(reply);
        }

        private static bool AddGirl(Session session, GarageState state, uint id)
        {
            Girl girl = new Girl();
            lock (state)
            {
                if (FindGirl(state, id) != null)
                {
                    return false;
                }
                girl.m_ID = GirlMainID(id);
                if (girl.m_ID != id)
                {
                    girl.m_Level = (byte)(id % 100);
                }
                state.m_Girls.Add(girl);
            }
            SendGirlList(session, state, OptResultType.CarGirl_Add, girl);
            return true;
        }

        /// <summary>
        /// ss2c.NotifyCarGirlOptResult { result, new_girl_id }: newGirlID is the girl the operation
        /// unlocked (an activation), else 0, as the client opens its new-girl pop-up for it.
        /// </summary>
        private static void SendGirlOptResult(Session session, ECarGirlOptResult result, uint newGirlID)
        {
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_OPT_RESULT);
            reply.Put((byte)result);
            reply.Put(newGirlID);
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqBuyCarGirl { girl_idx, times }: the Model row's price (Cost_Type, Cost_Value) →
        /// the girl list and CarGirlBuyResult { result 1 bought, 0 not }. A girl the player has
        /// (UIGirlBuyItem's row) gets that many uses, at the first price for Cost_Times purchases,
        /// then at the second; another girl is added.
        /// </summary>
        private static void OnReqBuyCarGirl(Session session, ByteArray bin)
        {
            uint girlID;
            ushort times;
            bin.Get_(out girlID);
            bin.Get_(out times);
            GarageState state = StateOf(session);
            XmlElement row = Row("Model", "Id", girlID);
            Girl owned;
            lock (state)
            {
                owned = FindGirl(state, girlID);
            }
            int price = owned != null && row != null && owned.m_BuyTimes >= UInt(row, "Cost_Times") ? 1 : 0;
            bool ok = row != null && Spend(session, UInt(row, "Cost_Type", price), (ulong)UInt(row, "Cost_Value", price) * times);
            if (ok && owned != null)
            {
                lock (state)
                {
                    owned.m_Uses = (ushort)(owned.m_Uses + times);
                    owned.m_BuyTimes++;
                }
                SendGirlList(session, state, OptResultType.CarGirl_Update, owned);
            }
            else if (ok)
            {
                AddGirl(session, state, girlID);
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_BUY_RESULT);
            reply.Put((byte)(ok ? 1 : 0));
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqSelectCarGirl { girl_id }: an owned girl goes with the player →
        /// NotifyCarGirlOptResult and the list with her current.
        /// </summary>
        private static void OnReqSelectCarGirl(Session session, ByteArray bin)
        {
            uint girlID;
            bin.Get_(out girlID);
            GarageState state = StateOf(session);
            bool owned;
            lock (state)
            {
                owned = girlID == 0 || FindGirl(state, girlID) != null;
                if (owned)
                {
                    state.m_CurGirl = GirlMainID(girlID);
                }
            }
            SendGirlOptResult(session, owned ? ECarGirlOptResult.ECarGirl_Opt_Succed : ECarGirlOptResult.ECarGirl_Opt_Not_Exist_ID, 0);
            if (owned)
            {
                SendGirlList(session, state, OptResultType.CarGirl_Update);
            }
        }

        /// <summary>
        /// c2ss.ReqOperatorCarGirl { opt_type, girl_id, group, index, rose_count }: roses from the
        /// backpack slot are given to an owned girl, each worth one exp; the LevelupValue exp of her
        /// next level's Model row (NextModelID) takes her a level up (level-up result), else an
        /// update. Opt_Active activates a girl for her row's activation cost.
        /// </summary>
        private static void OnReqOperatorCarGirl(Session session, ByteArray bin)
        {
            byte optType;
            uint girlID;
            byte group;
            ushort index;
            ushort roses;
            bin.Get_(out optType);
            bin.Get_(out girlID);
            bin.Get_(out group);
            bin.Get_(out index);
            bin.Get_(out roses);
            GarageState state = StateOf(session);
            Girl girl;
            Item rose;
            lock (state)
            {
                girl = FindGirl(state, girlID);
                rose = state.m_Items.Find(i => i.m_Slot == index);
            }
            if (optType == (byte)OptType.Opt_Active)
            {
                // Activation: the Model row's ActiveType/ActiveID/ActiveValue (1 = an attribute,
                // 3 diamonds, 4 gold coins) gives the girl at that level.
                XmlElement active = Row("Model", "Id", girlID);
                bool ok = girl == null && active != null && UInt(active, "ActiveType") == 1
                    && Spend(session, UInt(active, "ActiveID"), UInt(active, "ActiveValue"));
                if (ok)
                {
                    AddGirl(session, state, girlID);
                }
                SendGirlOptResult(session, ok ? ECarGirlOptResult.ECarGirl_Opt_Req_Active_Suceed : ECarGirlOptResult.ECarGirl_Opt_Req_Active_Fail, ok ? girlID : 0);
                return;
            }
            if (girl == null)
            {
                SendGirlOptResult(session, ECarGirlOptResult.ECarGirl_Opt_Not_Exist_ID, 0);
                return;
            }
            if (roses == 0 || rose == null || rose.m_Count < roses)
            {
                SendGirlOptResult(session, ECarGirlOptResult.ECarGirl_Opt_Req_Param_Error, 0);
                return;
            }
            TakeItem(session, state, rose, roses, ItemAction.ITEM_ACTION_USE);
            XmlElement row = Row("Model", "Id", girl.m_ID * 100 + girl.m_Level);
            XmlElement next = row == null ? null : Row("Model", "Id", UInt(row, "NextModelID"));
            uint levelExp = next == null ? 0 : UInt(next, "LevelupValue");
            bool levelUp = false;
            lock (state)
            {
                girl.m_Exp += roses;
                if (levelExp > 0 && girl.m_Exp >= levelExp)
                {
                    girl.m_Exp -= levelExp;
                    girl.m_Level++;
                    levelUp = true;
                }
            }
            SendGirlOptResult(session, levelUp ? ECarGirlOptResult.ECarGirl_Opt_Req_UpLevel_Suceed : ECarGirlOptResult.ECarGirl_Opt_Succed, 0);
            SendGirlList(session, state, levelUp ? OptResultType.CarGirl_UpLevel : OptResultType.CarGirl_Update, girl);
        }
        #endregion

        #region 商店
        /// <summary>
        /// c2ss.ShopBuyObject { type, object_idx, num }: the ShopExchangeRule row type * 1000 +
        /// object_idx, priced num times its Buy_Resource_Type / Buy_Resource_Value (real-money rows
        /// are refused: they are paid through the portal), gives num times its Gain_Resource
        /// (3 diamonds, 4 gold coins, 7 stamina, a car of the Car table, else an item) →
        /// ss2c.ShopHandleResult { shop_type, sub_type, spread (the row), itemCount, err_type }. A row
        /// with a Buy_Count is sold that many times, its count sent first (SendBuyCounts).
        /// </summary>
        private static void OnShopBuyObject(Session session, ByteArray bin)
        {
            byte type;
            uint index;
            byte num;
            bin.Get_(out type);
            bin.Get_(out index);
            bin.Get_(out num);
            uint rowID = (uint)type * 1000 + index;
            ShopConfigInfo row = ShopRow(rowID);
            GarageState state = StateOf(session);
            ShopError error = ShopError.SHOPERROR_NONE;
            if (row == null && SocialHandlers.BuyFleetShopItem(session, rowID, out error))
            {
                ShopResult(session, type, index, rowID, num, error);
                return;
            }
            bool isCar = row != null && Row("Car", "Id", row.Gain_Resource_Type) != null;
            // A VIPGift.xml row is bought once: its level's bit in the daily flag (Type 1) or the forever flag.
            XmlElement gift = Row("VIPGift", "ID", rowID);
            ulong giftBit = gift == null ? 0 : 1ul << (int)UInt(gift, "Level");
            bool daily = gift != null && UInt(gift, "Type") == 1;
            CharacterInfoForClient info = session.m_Character.m_Info;
            byte bought;
            lock (state)
            {
                state.m_Bought.TryGetValue(row == null ? (byte)0 : (byte)row.Slot, out bought);
                if (row == null || num == 0 || (isCar && (num != 1 || state.m_Cars.Exists(c => c.m_Template == row.Gain_Resource_Type)))
                    || ((daily ? info.vip_activity_daily_flag : info.vip_activity_forever_flag) & giftBit) != 0
                    || (row.Buy_Count > 0 && bought + num > row.Buy_Count))
                {
                    error = ShopError.SHOPERROR_BAD_ARGUMENT;
                }
            }
            if (error == ShopError.SHOPERROR_NONE && row.Buy_Resource_Type != (uint)UnitModType.UMT_gold
                && row.Buy_Resource_Type != (uint)UnitModType.UMT_copper && row.Buy_Resource_Type != 5)
            {
                error = ShopError.SHOPERROR_BAD_ARGUMENT;
            }
            if (error == ShopError.SHOPERROR_NONE && !Spend(session, row.Buy_Resource_Type, (ulong)row.Buy_Resource_Value * num))
            {
                error = ShopError.SHOPERROR_NOT_ENOUGH_MONEY;
            }
            if (error == ShopError.SHOPERROR_NONE)
            {
                if (isCar)
                {
                    AddCar(session, state, row.Gain_Resource_Type);
                }
                else if (IsRuneGift(rowID))
                {
                    SocialHandlers3.GiveRunes(session, row.Gain_Resource_Type, row.Gain_Resource_Value * num);
                }
                else if (!Earn(session, row.Gain_Resource_Type, row.Gain_Resource_Value * num))
                {
                    AddItem(session, state, row.Gain_Resource_Type, (ushort)(row.Gain_Resource_Value * num), ItemAction.ITEM_ACTION_CREATE);
                }
                if (giftBit != 0)
                {
                    if (daily)
                    {
                        info.vip_activity_daily_flag |= giftBit;
                    }
                    else
                    {
                        info.vip_activity_forever_flag |= giftBit;
                    }
                    SendModification(session, daily ? UnitModType.UMT_vip_activity_daily_flag : UnitModType.UMT_vip_activity_forever_flag,
                        BitConverter.GetBytes(daily ? info.vip_activity_daily_flag : info.vip_activity_forever_flag));
                }
                if (row.Buy_Count > 0)
                {
                    lock (state)
                    {
                        state.m_Bought[(byte)row.Slot] = (byte)(bought + num);
                    }
                    SendBuyCounts(session, state);
                }
                if (row.Exchange_Type == 13)
                {
                    // An investment tier (list 13, UIInvest) is taken in order: the flag counts the tiers bought.
                    CharacterInfoForClient c = session.m_Character.m_Info;
                    lock (c)
                    {
                        c.investFlag++;
                    }
                    SendModification(session, UnitModType.UMT_invest, BitConverter.GetBytes(c.investFlag));
                }
            }
            ShopResult(session, type, index, rowID, num, error);
        }

        /// <summary>
        /// The goods of the rune gift activity (Campaign.xml row ActivityDataManager.Act_RuneGift,
        /// 24) sell the rune Gain_Resource_Type (a MysticUnit row).
        /// </summary>
        private static bool IsRuneGift(uint rowID)
        {
            XmlElement campaign = Row("Campaign", "ID", 24);
            return campaign != null && Array.IndexOf(campaign.GetAttribute("Goods").Split('|'), rowID.ToString()) >= 0;
        }

        private static void ShopResult(Session session, byte type, uint index, uint rowID, byte num, ShopError error)
        {
            Console.WriteLine("session " + session.m_ID + ": shop buy " + rowID + " x" + num + ": " + error);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT);
            reply.Put(type);
            reply.Put((byte)index);
            reply.Put(rowID);
            reply.Put(num);
            reply.Put((byte)error);
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.PhysicalBuyObject: stamina (DataSet Energy/EnergyBuying) for diamonds, the price of
        /// shop list 2's first row doubled for every buy made already (at most Energy/UpTimes
        /// doublings), as ShopDataManager.reqBuyPower shows it → PyhiscalOptResult.
        /// </summary>
        private static void OnPhysicalBuyObject(Session session, ByteArray bin)
        {
            CharacterInfoForClient c = session.m_Character.m_Info;
            ShopConfigInfo row = null;
            foreach (XmlElement line in Table("ShopExchangeRule"))
            {
                if (UInt(line, "Exchange_Type") == 2)
                {
                    row = new ShopConfigInfo(line);
                    break;
                }
            }
            PyhiscalOptResultType result;
            int doublings = (int)Math.Min(c.buy_physical_count, DataSet("DataSet/Energy/UpTimes", 0));
            if (row == null)
            {
                result = PyhiscalOptResultType.Pyhiscal_Opt_Fail;
            }
            else if (c.physical + DataSet("DataSet/Energy/EnergyBuying", 0) > 255)
            {
                result = PyhiscalOptResultType.Pyhiscal_Opt_Buy_Too_Many;
            }
            else if (!Spend(session, (uint)UnitModType.UMT_gold, (ulong)row.Buy_Resource_Value << doublings))
            {
                result = PyhiscalOptResultType.Pyhiscal_Opt_Buy_Gold_Not_Enough;
            }
            else
            {
                lock (c)
                {
                    c.buy_physical_count++;
                }
                SendModification(session, (uint)UnitModType.UMT_buy_physical_count);
                Earn(session, (uint)UnitModType.UMT_physical, DataSet("DataSet/Energy/EnergyBuying", 0));
                result = PyhiscalOptResultType.Pyhiscal_Opt_Succ;
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_PYHSICAL_OPT_RESULT);
            reply.Put((byte)result);
            session.Send(reply);
        }
        #endregion

        #region 神秘商店
        /// <summary>
        /// Draws the mystic shop's goods from shop list 7 (ShopType.Shop_Mystic).
        /// </summary>
        private static void RefillMystic(GarageState state)
        {
            List<ShopConfigInfo> pool = new List<ShopConfigInfo>();
            foreach (XmlElement line in Table("ShopExchangeRule"))
            {
                if (UInt(line, "Exchange_Type") == 7)
                {
                    pool.Add(new ShopConfigInfo(line));
                }
            }
            state.m_Mystic = new List<MysticGoods>();
            while (pool.Count > 0 && state.m_Mystic.Count < MysticGoodsCount)
            {
                int pick = Random.Shared.Next(pool.Count);
                MysticGoods goods = new MysticGoods();
                goods.m_Row = pool[pick];
                pool.RemoveAt(pick);
                state.m_Mystic.Add(goods);
            }
            state.m_MysticRefreshAt = DateTime.UtcNow.AddSeconds(MysticRefreshSeconds);
        }

        private static uint MysticRefreshLeft(GarageState state)
        {
            return (uint)Math.Max(0, (state.m_MysticRefreshAt - DateTime.UtcNow).TotalSeconds);
        }

        /// <summary>
        /// Diamonds a refresh costs now: nothing once the refresh time has come, else DataSet's
        /// Indiana/IndianaDiamond.
        /// </summary>
        private static uint MysticRefreshCost(GarageState state)
        {
            return MysticRefreshLeft(state) == 0 ? 0 : DataSet("DataSet/Indiana/IndianaDiamond", 0);
        }

        /// <summary>
        /// refresh_time, buy_type, buy_value (refresh price), num, MysticShopItemInfo[] { rule_idx,
        /// item_type, item_id, item_count, buy_type, buy_value, is_buy, pool_type }.
        /// </summary>
        private static void PutMystic(ByteArray reply, GarageState state)
        {
            reply.Put(MysticRefreshLeft(state));
            reply.Put((byte)UseEffectType.USE_ITEM_EFFECT_GOLD);
            reply.Put(MysticRefreshCost(state));
            reply.Put((ushort)state.m_Mystic.Count);
            foreach (MysticGoods goods in state.m_Mystic)
            {
                reply.Put(goods.m_Row.ID);
                reply.Put((byte)(goods.m_Row.Gain_Resource_Type >= 10000 ? ItemMainType.ITEM_MAIN_TYPE_PARTS : ItemMainType.ITEM_MAIN_TYPE_EXPENDABLE));
                reply.Put(goods.m_Row.Gain_Resource_Type);
                reply.Put(goods.m_Row.Gain_Resource_Value);
                reply.Put((byte)(goods.m_Row.Buy_Resource_Type == (uint)UnitModType.UMT_copper ? UseEffectType.USE_ITEM_EFFECT_COPPER : UseEffectType.USE_ITEM_EFFECT_GOLD));
                reply.Put(goods.m_Row.Buy_Resource_Value);
                reply.Put((byte)(goods.m_Bought ? 1 : 0));
                reply.Put((byte)ShopPoolType.MYSTIC_SHOP_POOL_COMMON);
            }
        }

        /// <summary>
        /// c2ss.ReqMysticShop → ss2c.RepMysticShop; the goods are drawn anew once the refresh time
        /// has passed.
        /// </summary>
        private static void OnReqMysticShop(Session session, ByteArray bin)
        {
            GarageState state = StateOf(session);
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_MYSTIC_SHOP);
            lock (state)
            {
                if (state.m_Mystic == null || MysticRefreshLeft(state) == 0)
                {
                    RefillMystic(state);
                }
                PutMystic(reply, state);
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqMysticShopRefresh: new goods for the refresh price → ss2c.RepRefreshMysticShop
        /// { result 0 done, 2 diamonds short, then as RepMysticShop }.
        /// </summary>
        private static void OnReqMysticShopRefresh(Session session, ByteArray bin)
        {
            GarageState state = StateOf(session);
            uint cost;
            lock (state)
            {
                if (state.m_Mystic == null)
                {
                    RefillMystic(state);
                }
                cost = MysticRefreshCost(state);
            }
            byte result = 0;
            if (cost > 0 && !Spend(session, (uint)UnitModType.UMT_gold, cost))
            {
                result = 2;
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_MYSTIC_SHOP_REFRESH);
            reply.Put(result);
            lock (state)
            {
                if (result == 0)
                {
                    RefillMystic(state);
                }
                PutMystic(reply, state);
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqMysticShopBuy { rule_idx } → ss2c.RepMysticShopBuy { result 0 bought, 1 bought
        /// already, 2 money short, 3 not on offer; rule_idx }.
        /// </summary>
        private static void OnReqMysticShopBuy(Session session, ByteArray bin)
        {
            uint rule;
            bin.Get_(out rule);
            GarageState state = StateOf(session);
            MysticGoods goods;
            lock (state)
            {
                goods = state.m_Mystic == null ? null : state.m_Mystic.Find(g => g.m_Row.ID == rule);
            }
            byte result;
            if (goods == null)
            {
                result = 3;
            }
            else if (goods.m_Bought)
            {
                result = 1;
            }
            else if (!Spend(session, goods.m_Row.Buy_Resource_Type, goods.m_Row.Buy_Resource_Value))
            {
                result = 2;
            }
            else
            {
                goods.m_Bought = true;
                if (!Earn(session, goods.m_Row.Gain_Resource_Type, goods.m_Row.Gain_Resource_Value))
                {
                    AddItem(session, state, goods.m_Row.Gain_Resource_Type, (ushort)goods.m_Row.Gain_Resource_Value, ItemAction.ITEM_ACTION_CREATE);
                }
                result = 0;
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_MYSTIC_SHOP_BUY);
            reply.Put(result);
            reply.Put(rule);
            session.Send(reply);
        }
        #endregion

        #region 幸运转盘
        /// <summary>
        /// c2ss.ReqOpenIndiana { type } (REQ_GET_TREASURE): the TigerCost row of that Type gives
        /// the price (nothing in the free mode, which takes one of lottery_free_count instead) and
        /// Indiana_Count draws among the Tiger rows → ss2c.RepLotteryAwardList { is_over, rule_idx
        /// (the cost row), amount, elems: lattice_idx (Tiger row), count, expend }.
        /// </summary>
        private static void OnReqOpenIndiana(Session session, ByteArray bin)
        {
            byte mode;
            bin.Get_(out mode);
            XmlElement cost = null;
            foreach (XmlElement line in Table("TigerCost"))
            {
                if (UInt(line, "Type") == mode || (cost == null && mode == (byte)TreasureModeType.TREASURE_MODE_TYPE_FREE))
                {
                    cost = line;
                }
            }
            List<XmlElement> prizes = Table("Tiger");
            CharacterInfoForClient c = session.m_Character.m_Info;
            bool paid;
            if (cost == null || prizes.Count == 0)
            {
                paid = false;
            }
            else if (mode == (byte)TreasureModeType.TREASURE_MODE_TYPE_FREE)
            {
                lock (c)
                {
                    paid = c.lottery_free_count > 0;
                    if (paid)
                    {
                        c.lottery_free_count--;
                    }
                }
            }
            else
            {
                paid = Spend(session, UInt(cost, "Cost_Type"), UInt(cost, "Cost_Value"));
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_LOTTTERY_AWARD_LIST);
            reply.Put((byte)1);
            reply.Put(cost == null ? 0u : UInt(cost, "ID"));
            int draws = paid ? (int)Math.Max(1u, UInt(cost, "Indiana_Count")) : 0;
            reply.Put((ushort)draws);
            for (int i = 0; i < draws; i++)
            {
                reply.Put((ushort)UInt(prizes[Random.Shared.Next(prizes.Count)], "ID"));
                reply.Put(1u);
                reply.Put(mode == (byte)TreasureModeType.TREASURE_MODE_TYPE_FREE ? 0u : UInt(cost, "Cost_Value"));
            }
            session.Send(reply);
        }

        /// <summary>
        /// c2ss.ReqLotteryAward { rule_idx }: a draw of the TigerCost row rule_idx (the lottery
        /// screen's gold and coin draws), paid Cost_Value of the attribute Cost_ID as the client
        /// checks it; Indiana_Count prizes of the Tiger table are given → RepLotteryAwardList of
        /// that rule { lattice_idx = the prize's LotID, count, expend }, empty when not paid. A coin
        /// draw counts in lottery_copper_count, up to the VIP row's LotteryCount.
        /// </summary>
        private static void OnReqLotteryAward(Session session, ByteArray bin)
        {
            uint rule;
            bin.Get_(out rule);
            XmlElement cost = Row("TigerCost", "ID", rule);
            List<XmlElement> prizes = Table("Tiger");
            CharacterInfoForClient c = session.m_Character.m_Info;
            bool copper = cost != null && UInt(cost, "Cost_ID") == (uint)UnitModType.UMT_copper;
            XmlElement vip = Row("VIP", "ID", c.vip_level);
            bool paid = cost != null && prizes.Count > 0 && (!copper || vip == null || c.lottery_copper_count < UInt(vip, "LotteryCount"))
                && Spend(session, UInt(cost, "Cost_ID"), UInt(cost, "Cost_Value"));
            if (paid && copper)
            {
                c.lottery_copper_count++;
                SendModification(session, UnitModType.UMT_lottery_copper_count, new byte[] { c.lottery_copper_count });
            }
            int draws = paid ? (int)Math.Max(1u, UInt(cost, "Indiana_Count")) : 0;
            GarageState state = StateOf(session);
            List<XmlElement> won = new List<XmlElement>();
            for (int i = 0; i < draws; i++)
            {
                XmlElement prize = prizes[Random.Shared.Next(prizes.Count)];
                Grant(session, state, UInt(prize, "Item_Type"), UInt(prize, "Item_ID"), UInt(prize, "Item_Value"));
                won.Add(prize);
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_LOTTTERY_AWARD_LIST);
            reply.Put((byte)1);
            reply.Put(rule);
            reply.Put((ushort)won.Count);
            foreach (XmlElement prize in won)
            {
                reply.Put((ushort)UInt(prize, "LotID"));
                reply.Put(1u);
                reply.Put(UInt(cost, "Cost_Value"));
            }
            session.Send(reply);
        }
        #endregion

        #region 激活码
        /// <summary>
        /// c2ss.ReqActiveCodePrize { code[codeLen + 1] }: a code of the settings (gift_code) not yet
        /// used by the character gives its ActiveCode row's rewards → ss2c.RepActiveCodeResult
        /// { result 1, key_type (the row), platform_id }; an unknown code gets result 0 and a used
        /// one result 2.
        /// </summary>
        private static void OnReqActiveCodePrize(Session session, ByteArray bin)
        {
            string code = bin.GetStringData(bin.Length - bin.mRP).Trim();
            GarageState state = StateOf(session);
            uint keyType;
            byte result;
            if (!session.m_Server.m_Settings.m_GiftCodes.TryGetValue(code, out keyType))
            {
                result = 0;
            }
            else
            {
                lock (state)
                {
                    result = (byte)(state.m_UsedCodes.Contains(code) ? 2 : 1);
                    if (result == 1)
                    {
                        state.m_UsedCodes.Add(code);
                    }
                }
            }
            Console.WriteLine("session " + session.m_ID + ": gift code " + code + ": " + result);
            if (result == 1)
            {
                GrantRow(session, Row("ActiveCode", "ID", keyType), "RewardType", "RewardID", "RewardValue");
            }
            ByteArray reply = session.Reply(GameEvent.WebEvent.kMSGIDX_REP_ACTIVE_CODE_RESULT);
            reply.Put(result);
            reply.Put((byte)keyType);
            reply.Put((byte)0);
            session.Send(reply);
        }
        #endregion
    }
}
