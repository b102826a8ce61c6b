/*
 * Keeps the client's per-user shop state and requests. Pending charge bills are stored twice, as a
 * '|'-separated string in PlayerPrefs and as a UserBillInfo list in the user's client settings,
 * and the static bill helpers merge, filter and query them one bill at a time through
 * CUR_TENCENT_BILL_NO. Instance methods register network handlers in OnEnable that fill two
 * purchase-count dictionaries and the mystic shop refresh cost. They also build request objects
 * that are serialized with ToBin before being sent as events. Buy flows compare diamonds with a
 * configured price and show tips whose button callbacks continue the flow. Car and refit sale data
 * come over HTTP as XML and are announced by events, and SetIsInit(false) resets most of this
 * state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System.Text;
using zenvodor.app.shop;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.unit;
using zenvodor.app.scene;

public class ShopDataManager : DataUserBase
{
    /// <summary>
    /// Key prefix for the PlayerPrefs bill string; the user's ID is appended, so each account on
    /// the device keeps its own string.
    /// </summary>
    public static string USER_CHARGE = "user_charge";
    /// <summary>
    /// Bill number being queried with the server. checkTecentBillList sets it from the first listed
    /// bill, and removeCurChargeBillRacord removes that bill and then clears it.
    /// </summary>
    public static string CUR_TENCENT_BILL_NO = string.Empty;

    /// <summary>
    /// Remaining count copied from the refit sale node whose productId matches the first entry of
    /// shop list 14; SetIsInit(false) resets it to 0.
    /// </summary>
    public uint refitBuffRemain;
    public List<DataCarSaleNodeInfo> mCarSaleList = new List<DataCarSaleNodeInfo>();
	/// <summary>
	/// Set by the car sale timer when no reply arrives in time. Once true, HandleCarSale stops
	/// raising CAR_SALE_CALL_BACK, and only SetIsInit(false) clears it again.
	/// </summary>
	public bool IsCarSaleOvertime = false;
	public List<DataRefitSaleNodeInfo> mRefitSaleList= new List<DataRefitSaleNodeInfo>();
	/// <summary>
	/// Copied from userRestNum of the matching refit sale node; it starts at 1 and SetIsInit(false)
	/// resets it to 1.
	/// </summary>
	public int todayBuyRefitBuffRemain = 1;

    /// <summary>
    /// Purchase counts keyed by shop config index. Server lists replace or add entries here, and
    /// updateBuyCount adds local purchases.
    /// </summary>
    public Dictionary<uint, ShopBuyNumInfo> m_shopBuyNumInfoDic = new Dictionary<uint, ShopBuyNumInfo>();
    /// <summary>
    /// Fleet shop purchase counts keyed by fleet config key; each fleet count list rebuilds this
    /// from empty.
    /// </summary>
    public Dictionary<uint, ShopBuyNumInfo> m_fleetShopBuyNumInfoDic = new Dictionary<uint, ShopBuyNumInfo>();
    /// <summary>
    /// buy_value from the last mystic shop reply of either kind; CanRefreshScretShopFree treats 0
    /// as free.
    /// </summary>
    private uint refreshCost = 0;
	
    public static ShopDataManager Singleton()
    {
        // The instance is owned by DataUserManager; this method only forwards to GetShopManager.
        return DataUserManager.Singleton().GetShopManager();
    }

    //存储订单信息
    public static string getUserChargeString()
    {
        // Stored format is "billNo_billNum" entries joined by '|', e.g. "1001_3|1002_5".
        // PlayerPrefs.GetString returns an empty string when the key is absent.
        return PlayerPrefs.GetString(USER_CHARGE + DataUserManager.Singleton().GetUserInfo().ID.ToString());
    }

    public static List<UserBillInfo> getSeverBillList()
    {
        // getChargeBillList and addChargeBillRecord call Add on the list returned here.
        return DataUserManager.Singleton().GetUserInfo().bin_client_settings.client_settings.payBillList;
    }

    public static void setUserChargeString(string record)
    {
        PlayerPrefs.SetString(USER_CHARGE + DataUserManager.Singleton().GetUserInfo().ID.ToString(), record);
    }

    public static void setSeverBillList(List<UserBillInfo> list)
    {
        // Passes the list to UIGuideManager.setPayBillMsg; no line in this method assigns
        // payBillList.
        UIGuideManager.Singleton().setPayBillMsg(list);

    }

    /// <summary>
    /// 保存订单信息
    /// </summary>
    public static void addChargeBillRecord(string billNo, string billNum)
    {
        // Adds the new entry to the PlayerPrefs string and puts '|' in front only when the string
        // already has content, e.g. "" becomes "7_1", then "7_1" becomes "7_1|8_2".
        string record = getUserChargeString();
        if (record == null || record == string.Empty)
        {
            record = billNo + "_" + billNum;
            LogManager.Log("添加订单到订单串：\n" + record);
            setUserChargeString(record);
        }
        else
        {
            record = record + "|" + billNo + "_" + billNum;
            LogManager.Log("添加订单到订单串：\n" + record);
            setUserChargeString(record);
        }
        List<UserBillInfo> list = getSeverBillList();
        // When the server list already has bills, this branch only joins them into a string for
        // the log; neither the list nor PlayerPrefs changes here.
        if (list != null && list.Count > 0)
        {
            LogManager.Log("list.Count = \n" + list.Count);
            string ret = null;
            for (int i = 0; i < list.Count; i++)
            {
                UserBillInfo bill = list[i];

                if (ret == null)
                {
                    ret = bill.bill_No + "_" + bill.bill_num;
                }
                else
                {
                    ret = ret + "_" + billNo + "_" + billNum + "|" + bill.bill_No + "_" + bill.bill_num;
                }
            }
            LogManager.Log("ret =\n" + ret);
        }
        else
        {
            // Runs when the server list is empty. The new bill is parsed as ulong and ushort, so
            // non-numeric or out-of-range strings make Parse throw, and the result is handed to
            // setSeverBillList.
            List<UserBillInfo> slist = getSeverBillList();
            UserBillInfo sbill = new UserBillInfo();
            sbill.bill_No = ulong.Parse(billNo);
            sbill.bill_num = ushort.Parse(billNum);
            slist.Add(sbill);
            setSeverBillList(slist);
        }
    }
    /// <summary>
    /// 删除当前请求的订单
    /// </summary>
    public static void removeCurChargeBillRacord()
    {
        // Order matters: the bill is removed while CUR_TENCENT_BILL_NO still holds its number, the
        // field is then cleared, and the shortened list is passed on so the next bill becomes
        // current. Bill numbers are parsed only per list entry, so an empty number throws only
        // when bills exist.
        List<UserBillInfo> list = removeChargeBillRecord(CUR_TENCENT_BILL_NO);
        CUR_TENCENT_BILL_NO = string.Empty;
        checkTecentBillList(list);
    }
    /// <summary>
    /// 如果有腾讯支付的记录，查询服务器订单
    /// </summary>
    public static void checkTecentBillList(List<UserBillInfo> list)
    {
        // Only the first bill is queried; the rest wait until that one is removed and this method
        // is called again with the shorter list. bill_num goes through a string to reach the uint
        // parameter.
        if (list != null && list.Count > 0)
        {
            UserBillInfo bill = list[0];
            CUR_TENCENT_BILL_NO = bill.bill_No.ToString();
            IxvoNoThirdParty.Singleton().ReqTencentPayNoticeServer(uint.Parse(bill.bill_num.ToString()), true);
        }

    }
    /// <summary>
    /// 删除本地以及服务器的订单信息
    /// </summary>
    public static List<UserBillInfo> removeChargeBillRecord(string billNo)
    {
        // Rebuilds the PlayerPrefs string from the merged bill list, leaving out every entry whose
        // bill_No equals billNo. For example, merged "1_2|3_4" with billNo "1" becomes "3_4", and
        // an empty string is written when nothing remains.
        string record = string.Empty;
        // getChargeBillList appends PlayerPrefs-only bills to the server list object before this
        // filter runs.
        List<UserBillInfo> list = getChargeBillList();
        List<UserBillInfo> newList = new List<UserBillInfo>();
        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                UserBillInfo bill = list[i];
                if (bill.bill_No != ulong.Parse(billNo))
                {
                    if (record == string.Empty)
                    {
                        record = record + bill.bill_No + "_" + bill.bill_num;
                    }
                    else
                    {
                        record = record + "|" + bill.bill_No + "_" + bill.bill_num;
                    }
                    newList.Add(bill);
                }
            }
        }
        LogManager.Log("删除订单：billNo = " + billNo + "|" + newList.Count + "|" + record);
        // Writing an empty record clears this user's stored bill string.
        setUserChargeString(record);
        //删除服务器上的
        removeSeverBillInfo(billNo);
        return newList;
    }

    /// <summary>
    /// 删除服务器上的订单
    /// </summary>
    public static List<UserBillInfo> removeSeverBillInfo(string billNo)
    {
        // The server list is filtered into a new list, which goes to setSeverBillList and is
        // returned; removeChargeBillRecord does not use the returned value.
        List<UserBillInfo> retList = new List<UserBillInfo>();
        List<UserBillInfo> list = getSeverBillList();
        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                UserBillInfo bill = list[i];
                if (bill.bill_No != ulong.Parse(billNo))
                {
                    retList.Add(bill);
                }
            }
        }
        setSeverBillList(retList);
        return retList;
    }

    public static List<UserBillInfo> getChargeBillList()
    {
        // Starts from the server list and appends each PlayerPrefs entry whose number is not
        // already there. For example, server [5_1] with record "5_1|6_2" gives [5_1, 6_2]. Entries
        // that do not split into exactly two parts are skipped.
        List<UserBillInfo> list = getSeverBillList();
        string record = getUserChargeString();
        LogManager.Log("订单数据串：" + record);
        if (record != null && record != string.Empty)
        {
            string[] billRecords = record.Split('|');
            for (int i = 0; i < billRecords.Length; i++)
            {
                string[] strList = billRecords[i].Split('_');
                if (strList != null && strList.Length == 2)
                {
                    if (!isHasBill(strList[0], list))
                    {
                        UserBillInfo info = new UserBillInfo();
                        info.bill_No = ulong.Parse(strList[0]);
                        info.bill_num = ushort.Parse(strList[1]);
                        list.Add(info);
                    }

                }
            }
        }
        LogManager.Log("订单数量：" + list.Count);
        return list;
    }

    /// <summary>
    /// Linear search by bill number; bill_no is parsed once per compared entry, so a non-numeric
    /// value throws only when the list has entries.
    /// </summary>
    private static bool isHasBill(String bill_no, List<UserBillInfo> list)
    {
        if (list.Count < 1)
        {
            return false;
        }
        else
        {
            for (int i = 0; i < list.Count; i++)
            {
                UserBillInfo info = list[i];
                if (info.bill_No == ulong.Parse(bill_no))
                {
                    return true;
                }
            }
            return false;
        }
    }



    /// <summary>
    /// SetIsInit(true) only reaches the base class. SetIsInit(false) clears both sale lists, both
    /// count dictionaries and the overtime flag, and resets the two refit counters; refreshCost is
    /// left as it is.
    /// </summary>
    public override void SetIsInit(bool IsInit)
    {
        base.SetIsInit(IsInit);
        if (IsInit)
        {
            return;
        }

        mCarSaleList.Clear();
		mRefitSaleList.Clear();
		todayBuyRefitBuffRemain = 1;
		refitBuffRemain = 0;
        IsCarSaleOvertime = false;
        m_shopBuyNumInfoDic.Clear();
        m_fleetShopBuyNumInfoDic.Clear();
    }

    void OnEnable()
    {

        // Both mystic shop replies share OnShopRefreshResultInfo, which tells them apart by
        // payload type; OnDisable removes the same four handler pairs.
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SHOP_ITEM_COUNT_LIST_INFO, OnShopBuyCountInfo);
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnShopResultInfo);
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MYSTIC_SHOP, OnShopRefreshResultInfo);
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MYSTIC_SHOP_REFRESH, OnShopRefreshResultInfo);
    }

    void OnDisable()
    {
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SHOP_ITEM_COUNT_LIST_INFO, OnShopBuyCountInfo);
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnShopResultInfo);
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MYSTIC_SHOP, OnShopRefreshResultInfo);
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MYSTIC_SHOP_REFRESH, OnShopRefreshResultInfo);
    }


    private object OnShopRefreshResultInfo(object pSender)
    {
        // Any other payload leaves refreshCost unchanged, but MYSTIC_SHOP_INFO_REFRESH is raised
        // in every case.
        if(pSender is RepMysticShop)
        {
            refreshCost = (pSender as RepMysticShop).buy_value;
        }
        else if(pSender is RepRefreshMysticShop)
        {
            refreshCost = (pSender as RepRefreshMysticShop).buy_value;
        }    
        this.SendEvent(GameEvent.EventShop.MYSTIC_SHOP_INFO_REFRESH, null);
        return null;
    }

    public bool CanRefreshScretShopFree()
    {
        // refreshCost also starts at 0, so this returns true before any mystic shop reply arrives.
        return refreshCost == 0;
    }

    private object OnShopBuyCountInfo(object pSender)
    {
        // type selects the target. ID-type entries from infoList merge into the existing counts,
        // so indexes missing from the reply keep their old values. Fleet entries from info2List
        // replace the whole fleet dictionary, num gives how many entries are read, and any other
        // type changes nothing.
        RepShopItemCountList repItemList = pSender as RepShopItemCountList;

        ShopBuyNumInfo shopBuyNumInfo;
        switch (repItemList.type)
        {
            case ShopCountType.SHOP_COUNT_ID_TYPE:
                for (int i = 0; i < repItemList.num; i++)
                {
                    shopBuyNumInfo = repItemList.infoList[i];

                    ShopBuyNumInfo tempShopBuyNumInfo;
                    // Checking for the key before Add prevents the exception Add would throw when
                    // a reply repeats an index; the Count test only skips the lookup on an empty
                    // dictionary.
                    if (m_shopBuyNumInfoDic.Count > 0 && m_shopBuyNumInfoDic.TryGetValue((uint)shopBuyNumInfo.index, out tempShopBuyNumInfo))
                    {
                        m_shopBuyNumInfoDic[(uint)shopBuyNumInfo.index] = shopBuyNumInfo;
                    }
                    else
                    {
                        m_shopBuyNumInfoDic.Add((uint)shopBuyNumInfo.index, shopBuyNumInfo);
                    }
                }
                break;
            case ShopCountType.COUNT_TYPE_FLEET:
                // Clearing first drops fleet counts whose index is absent from this reply.
                m_fleetShopBuyNumInfoDic.Clear();

                for (int i = 0; i < repItemList.num; i++)
                {
                    shopBuyNumInfo = repItemList.info2List[i];
                    if (m_fleetShopBuyNumInfoDic.ContainsKey((uint)shopBuyNumInfo.index) == true)
                    {
                        m_fleetShopBuyNumInfoDic[(uint)shopBuyNumInfo.index] = shopBuyNumInfo;
                    }
                    else
                    {
                        m_fleetShopBuyNumInfoDic.Add((uint)shopBuyNumInfo.index, shopBuyNumInfo);
                    }
                }
                break;
        }

        return null;
    }

    /// <summary>
    /// newBuyNum is cast to byte before it is added or stored, so values above 255 are truncated,
    /// e.g. 300 becomes 44. A new entry's index field also keeps only the low byte, while the
    /// dictionary key stays the full uint.
    /// </summary>
    public void updateBuyCount(uint index, int newBuyNum)
    {
        ShopBuyNumInfo shopBuyNumInfo;
        if (m_shopBuyNumInfoDic.Count > 0 && m_shopBuyNumInfoDic.TryGetValue(index, out shopBuyNumInfo))
        {
            shopBuyNumInfo.count += (byte)newBuyNum;
            m_shopBuyNumInfoDic[index] = shopBuyNumInfo;
        }
        else
        {
            shopBuyNumInfo = new ShopBuyNumInfo();
            shopBuyNumInfo.index = (byte)index;
            shopBuyNumInfo.count = (byte)newBuyNum;
            m_shopBuyNumInfoDic.Add(index, shopBuyNumInfo);
        }
    }

    public uint getShopBuyCount(uint index)
    {
        ShopBuyNumInfo shopBuyNumInfo;
        // Indexes never reported by the server and never bought locally count as 0.
        if (m_shopBuyNumInfoDic.TryGetValue(index, out shopBuyNumInfo))
        {
            return shopBuyNumInfo.count;
        }
        return 0;
    }

    public bool canBuyLaba()
    {
        // The price is Buy_Resource_Value of the first entry in shop list 6, times 1. If diamonds
        // are short, a two-button tip is shown and handled by OnUITipButtonClicked2. An empty or
        // missing list also returns false.
        ArrayList list = DataConfigShop.Singleton().getShopInfoList(6);
        int count = 1;
        if (list != null && list.Count > 0)
        {
            ShopConfigInfo info = (ShopConfigInfo)list[0];
            if (DataUserManager.Singleton().GetUserInfo().DiamondCount < (ulong)(info.Buy_Resource_Value * count))
            {
                this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY", true), Localization.Get("SHOP_0", true), new string[] { Localization.Get("COMMON_BUY", true), Localization.Get("RACE_DIAMOND_ONLINE", true) },
                    null, new UITipShowInfo.TipButtonClickCallBack(OnUITipButtonClicked2), null, true, true));
                return false;
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    public void reqBuyLaba()
    {
        // Uses the same price and shortfall tip as canBuyLaba. When the user can afford it, a
        // confirmation tip puts the price in place of "XX" and routes the press to
        // OnUITipButtonClicked3.
        ArrayList list = DataConfigShop.Singleton().getShopInfoList(6);
        int count = 1;
        if (list != null && list.Count > 0)
        {
            ShopConfigInfo info = (ShopConfigInfo)list[0];
            if (DataUserManager.Singleton().GetUserInfo().DiamondCount < (ulong)(info.Buy_Resource_Value * count))
            {
                this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY", true), Localization.Get("SHOP_0", true), new string[] { Localization.Get("COMMON_BUY", true), Localization.Get("RACE_DIAMOND_ONLINE", true) },
                    null, new UITipShowInfo.TipButtonClickCallBack(OnUITipButtonClicked2), null, true, true));

                return;
            }

            string msg = Localization.Get("SHOP_13", true);
            msg = msg.Replace("XX", (info.Buy_Resource_Value * count).ToString());
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("SHOP_12", true), msg, new string[] { Localization.Get("COMMON_BUY", true) },
                null, new UITipShowInfo.TipButtonClickCallBack(OnUITipButtonClicked3), null, true, true));
        }
    }

    private void OnUITipButtonClicked3(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            ArrayList list = DataConfigShop.Singleton().getShopInfoList(6);
            if (list != null && list.Count > 0)
            {
                // Buys one unit of the first entry in shop list 6; reqBuy splits its ID into type
                // and index.
                ShopConfigInfo info = (ShopConfigInfo)list[0];
                reqBuy(info.ID, 1);
            }
        }
    }

    public void reqBuyPower(int BuyType = 0)
    {
        ArrayList list = DataConfigShop.Singleton().getShopInfoList(2);
        // The price doubles with each earlier purchase: the multiplier is 2 raised to
        // buy_physical_count, capped at m_BuyPhysicalMax. For example, 3 earlier buys with a unit
        // price of 10 cost 10 * 8 = 80 diamonds.
        int power_count = DataUserManager.Singleton().GetUserInfo().buy_physical_count;
        power_count = (int)Mathf.Min(power_count, DataConfigGame.m_BuyPhysicalMax);
        int count = (int)Mathf.Pow(2, power_count);
        if (list != null && list.Count > 0)
        {
            ShopConfigInfo info = (ShopConfigInfo)list[0];
            if (DataUserManager.Singleton().GetUserInfo().DiamondCount < (ulong)(info.Buy_Resource_Value * count))
            {
                // BuyType only chooses between the SHOP_38 and SHOP_37 texts. Both tips have a
                // single button handled by OnUITipButtonClicked2, so their only button opens the
                // diamond shop.
                if (BuyType == 1)
                {
                    this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                        Localization.Get("COMMON_BUY", true), Localization.Get("SHOP_38", true),
                        new string[] { Localization.Get("COMMON_BUY", true) },
                        null, new UITipShowInfo.TipButtonClickCallBack(OnUITipButtonClicked2), null, true, true));
                }
                else
                {
                    this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                        Localization.Get("COMMON_BUY", true), Localization.Get("SHOP_37", true),
                        new string[] { Localization.Get("COMMON_BUY", true) },
                        null, new UITipShowInfo.TipButtonClickCallBack(OnUITipButtonClicked2), null, true, true));
                }

                return;
            }

            // "XX" becomes the total diamond price and "YY" becomes DataConfigGame.EnergyBuying.
            string msg = Localization.Get("SHOP_14", true);
            msg = msg.Replace("XX", (info.Buy_Resource_Value * count).ToString());
            msg = msg.Replace("YY", DataConfigGame.EnergyBuying.ToString());
            // Unlike the other tips, this one passes the manager itself and no callback delegate.
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                Localization.Get("COMMON_BUY", true), msg,
                new string[] { Localization.Get("COMMON_BUY", true) },
                this, null, null, true, true));
        }
    }

    private void OnUITipButtonClicked2(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            // Button 0 hides UIShop and then shows it again with Shop_Diamond as its sender value.
            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = "UIShop";
            showInfo.pSender = Convert.ToUInt32(ShopType.Shop_Diamond);
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIShop");
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
		}
        else if (index == 1)
        {
            // Button 1 needs race 7 to be open; otherwise it shows a one-button notice and stops.
            if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen(7))
            {
                this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                    Localization.Get("UITIP_HINT", true), Localization.Get("RACE_DIAMOND_PVP_CLOSE", true),
                    new string[] { Localization.Get("UITIP_SUBMIT", true) }, null));
                return;
            }

            // Only in these two scenes is a level-init event with fixed values sent before the
            // race grade selection UI opens; the UI is shown in every case that gets this far.
            if(GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
            {
                DataLevelSendInfo pLevel = new DataLevelSendInfo();
                pLevel.ID = 1001;
                pLevel.MainType = 13;
                pLevel.SubType = 0;
                pLevel.MapPrefab = "Scene_0_1";
                this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, pLevel);
            }

            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = "UIOnlineRaceGradeSelection";
            RaceInfo data = new RaceInfo();
            data.competitionType = CompetitionType.eONLINE_COMPETITION;
            data.m_RaceModel = PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
            showInfo.pSender = data;
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        }
    }


    public bool OnUITipButtonClicked(int index)
    {
     
        LogManager.Log("点击了按钮" + index);
        // Only button 0 acts, by playing a sound and sending a physical-buy request; the method
        // returns true for any index.
        if (index == 0)
        {
            SoundManager.Singleton().m_SoundEffect.Play("Buy_Energy");
            PhysicalBuyObject lPhysicalBuyObject = new PhysicalBuyObject();
            lPhysicalBuyObject.ToBin();
            this.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_BUY_PHYSICAL, lPhysicalBuyObject);
        }


        return true;
    }

    public void reqBuyDiamond(ShopConfigInfo info)
    {
        // The command text ends with Gain_Resource_Value formatted by AwardTool.ChangeValue and is
        // UTF-8 encoded. content_len counts those bytes plus one terminator byte, and the copy
        // fills the first content_len - 1 bytes.
        string strCommond = "mod,3," + AwardTool.ChangeValue(info.Gain_Resource_Value);
        DebugCommand protocol = new DebugCommand();
        byte[] bytes = Encoding.UTF8.GetBytes(strCommond);
        protocol.content_len = (ushort)(bytes.Length + 1);
        Array.Copy(bytes, protocol.content, protocol.content_len - 1);
        protocol.content[protocol.content_len] = System.Convert.ToByte('\0');
        Facade.Singleton().SendEvent(GameEvent.WebEvent.kMSGIDX_DEBUG_COMMAND, protocol);
    }

    public void reqBuy(uint shopItemId, uint num = 1)
    {
        // The shop item ID packs two values: the thousands give the commodity type and the
        // remainder gives the object index, e.g. 3042 gives type 3 and index 42. num is cast to
        // byte, so 256 becomes 0.
        uint id = shopItemId % 1000;
        CommodityMainType type = (CommodityMainType)(int)(shopItemId / 1000);

        ShopBuyObject sb = new ShopBuyObject();
        sb.type = type;
        sb.object_idx = id;
        sb.num = (byte)num;
        sb.ToBin();
        this.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_MALL_BUY_TYPE, sb);
    }

    public bool isHavePaint(uint paintId)
    {
        Dictionary<ulong, DataCarInfo> m_CarPortInfo = DataUserManager.Singleton().GetUserCarPort().m_CarPortInfo;

        // Returns true on the first owned car whose paint list contains paintId; cars without
        // paint info are skipped.
        foreach (DataCarInfo info in m_CarPortInfo.Values)
        {
            if (info.m_PaintInfo != null)
            {
                foreach (CarPaintInfoObj obj in info.m_PaintInfo.elems)
                {
                    // The list's slots past its amount are empty.
                    if (obj != null && obj.paint_idx == paintId)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public bool isHavePaintNeedCar(uint paintId)
    {
        // Looks up the car that the paint belongs to and returns whether any owned car has that
        // car ID.
        CarPaintConfigInfo paintInfo = DataConfigCarPaint.Singleton().getConfigInfo(paintId);
        uint carId = paintInfo.Car_ID;
        Dictionary<ulong, DataCarInfo> m_CarPortInfo = DataUserManager.Singleton().GetUserCarPort().m_CarPortInfo;

        foreach (DataCarInfo info in m_CarPortInfo.Values)
        {
            if (info.m_CarID == carId)
            {
                return true;
            }
        }
        return false;
    }

    /// <param name="costType">0-钻石 1-钻石和免费</param>
    public void reqBuyPaint(uint paintId, uint costType = 1)
    {
        // The checks run in order, owning the paint's car first and then not already owning the
        // paint; a failed check shows a one-button notice and sends nothing.
        if (!isHavePaintNeedCar(paintId))
        {
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("SHOP_50", true),
                        new string[] { Localization.Get("UITIP_SUBMIT", true) }, null));
            return;
        }
        if (isHavePaint(paintId))
        {
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("SHOP_51", true),
                        new string[] { Localization.Get("UITIP_SUBMIT", true) }, null));
            return;
        }
        ReqBuySuitPaint sr = new ReqBuySuitPaint();
        sr.paint_idx = paintId;
        sr.cost_type = (byte)costType;
        sr.ToBin();
        this.SendEvent(GameEvent.WebEvent.KMSGIDX_REQ_BUY_SUIT_PAINT, sr);
    }

    public void reqSwitchSuitPaint(uint paintId, ulong car_id)
    {
        ReqSwitchSuitPaint sr = new ReqSwitchSuitPaint();
        sr.paint_idx = paintId;
        sr.car_id = car_id;
        sr.ToBin();
        this.SendEvent(GameEvent.WebEvent.KMSGIDX_REQ_SWITCH_SUIT_PAINT, sr);
    }

    public void reqMysticShop()
    {
        // REP_MYSTIC_SHOP and REP_MYSTIC_SHOP_REFRESH, registered in OnEnable, update refreshCost
        // through OnShopRefreshResultInfo.
        ReqMysticShop req = new ReqMysticShop();
        req.ToBin();
        this.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_MYSTIC_SHOP, req);
    }

    public void reqMysticShopBuy(uint id)
    {
        ReqMysticShopBuy req = new ReqMysticShopBuy();
        req.rule_idx = id;
        req.ToBin();
        this.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_MYSTIC_SHOP_BUY, req);
    }

    public void reqMysticShopRefresh()
    {
        ReqMysticShopRefresh req = new ReqMysticShopRefresh();
        req.ToBin();
        
        this.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_MYSTIC_SHOP_REFRESH, req);
    }

    public static string getCurrcyName(ResourceType type)
    {
        string typeStr = string.Empty;
        // Unlisted types, Honor among them, fall back to the diamond name; RMB uses
        // NameTool.MoneyName instead of a localization key.
        switch (type)
        {
            case ResourceType.Diamond:
                typeStr = Localization.Get("CURRENCY_DIAMOND", true);
                break;
            case ResourceType.Gold:
                typeStr = Localization.Get("CURRENCY_GOLD", true);
                break;
            case ResourceType.Power:
                typeStr = Localization.Get("CURRENCY_POWER", true);
                break;
            case ResourceType.RMB:
                typeStr = NameTool.MoneyName;
                break;
            default:
                typeStr = Localization.Get("CURRENCY_DIAMOND", true);
                break;
        }
        return typeStr;
    }

    public static string getCostString(ResourceType type, int cost)
    {
        string typeStr = string.Empty;
        // The amount is formatted by AwardTool.ChangeValue after a cast to uint, so a negative
        // cost wraps to a large number. RMB puts the name before the amount, and every other type
        // puts it after.
        switch (type)
        {
            case ResourceType.Diamond:
                typeStr = AwardTool.ChangeValue((uint)cost) + Localization.Get("CURRENCY_DIAMOND", true);
                break;
            case ResourceType.Gold:
                typeStr = AwardTool.ChangeValue((uint)cost) + Localization.Get("CURRENCY_GOLD", true);
                break;
            case ResourceType.Power:
                typeStr = AwardTool.ChangeValue((uint)cost) + Localization.Get("CURRENCY_POWER", true);
                break;
            case ResourceType.Honor:
                typeStr = AwardTool.ChangeValue((uint)cost) + Localization.Get("CURRENCY_HONOR", true);
                break;
            case ResourceType.RMB:
                typeStr = NameTool.MoneyName + AwardTool.ChangeValue((uint)cost);
                break;
            default:
                typeStr = AwardTool.ChangeValue((uint)cost) + Localization.Get("CURRENCY_DIAMOND", true);
                break;
        }
        return typeStr;
    }

    private object OnShopResultInfo(object pSender)
    {
        ShopHandleResult result = pSender as ShopHandleResult;
        // spread decides the shop. Non-fleet results update the general count by config index
        // whatever err_type is. Fleet results count only on success and otherwise show a 2-second
        // text, and msg stays empty on success, so no text appears then.
        FleetShopCfgInfo fleetShopCfg = DataConfigFleetShop.Singleton().GetCfgInfoByServerGoods(result.spread);
        if(fleetShopCfg == null)   //非车队商店商品购买结果
        {
            int index = DataConfigShop.Singleton().getShopConfigInfoIndex(result.spread);
            updateBuyCount((uint)index, result.itemCount);
            LogManager.Log("非-------车队商店商品购买结果");
        }
        else
        {
            string msg = string.Empty;
            switch (result.err_type)
            {
                case ShopError.SHOPERROR_NONE:
                    SoundManager.Singleton().m_SoundEffect.Play("UIShopBuySuccess");
                    UpdateFleetShopBuyCount(fleetShopCfg.Key,result.itemCount);
                    break;
                case ShopError.SHOPERROR_NOT_ENOUGH_MONEY:
                    msg = Localization.Get("SHOP_8", true);
                    break;
                case ShopError.SHOP_ERROR_NO_ENERGY:
                    msg = Localization.Get("SHOP_9", true);
                    break;

                default:
                    msg = Localization.Get("TXT_27", true);
                    break;
            }

            if (msg != string.Empty)
            {
                this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIPTEXT, new UITipTextShowInfo(msg, 2.0f));
            }
        }     
        return null;
    }

    public void UpdateFleetShopBuyCount(uint index, int newBuyNum)
    {
        ShopBuyNumInfo shopBuyNumInfo = null;
        // Uses the same byte-cast increment as updateBuyCount, and EVENT_FLEET_SHOP_BUY_RESULT is
        // raised after every update.
        if (m_fleetShopBuyNumInfoDic.TryGetValue(index, out shopBuyNumInfo))
        {
            shopBuyNumInfo.count += (byte)newBuyNum;
            m_fleetShopBuyNumInfoDic[index] = shopBuyNumInfo;
        }
        else
        {
            shopBuyNumInfo = new ShopBuyNumInfo();
            shopBuyNumInfo.index = (byte)index;
            shopBuyNumInfo.count = (byte)newBuyNum;
            m_fleetShopBuyNumInfoDic.Add(index, shopBuyNumInfo);
        }

        this.SendEvent(GameEvent.EventFleet.EVENT_FLEET_SHOP_BUY_RESULT, null);
    }

    public uint GetFleetShopBuyCount(uint index)
    {
        ShopBuyNumInfo shopBuyNumInfo;
        // Keys with no fleet entry count as 0.
        if (m_fleetShopBuyNumInfoDic.TryGetValue(index, out shopBuyNumInfo))
        {
            return shopBuyNumInfo.count;
        }
        return 0;
    }

	//获取车辆促销数据
	public void GetCarSaleData()
	{
		string url = GetCarSaleURL();
		if (string.IsNullOrEmpty(url))
		{
			TipManager.Instance.ShowTip(Localization.Get("GEN4301003", true), null, null, null);
			return;
		}
		// CancelInvoke before InvokeRepeating keeps repeated calls from stacking timers.
		// HandleCarSaleOvertime then runs every 3 seconds, first after 3, until HandleCarSale
		// cancels it.
		HttpRequest.Start(this.GetCarSaleURL(), this.HandleCarSale,null);
        CancelInvoke("HandleCarSaleOvertime");
        InvokeRepeating("HandleCarSaleOvertime", 3f, 3f);
    }

    //获取车辆促销超时
    private void HandleCarSaleOvertime()
    {
        // Set again on every timer tick, and each tick also sends the hide-loading event.
        IsCarSaleOvertime = true;
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, null);
        LogManager.Log("HandleCarSaleOvertime");
    }

    //获取车辆促销url
    private string GetCarSaleURL()
    {
        string serverIDStr = GlobalCacheValueManager.serverRealmID.ToString();
        string platformID = DataConfigAppMaster.Singleton().m_Info.GetPlatformID().ToString();

        string CurBasePath = DataConfigAppMaster.Singleton().m_Info.GetPlatformLoginURI();
        // The realm ID, platform ID and game name are inserted into the query without escaping,
        // after the platform login URI.
        string urlStr = string.Format("{0}/pp/activity_rest_num?serverRealmID={1}&platform={2}&gameName={3}", CurBasePath, serverIDStr,
                                        platformID, GlobalConst.gameName);
        LogManager.Log("车辆促销url = " + urlStr);
        return urlStr;
    }

    //获取车辆促销数据回调
    private void HandleCarSale(string url, string error,string reply, object userData)
    {
        LogManager.Log("HandleCarSale ->->->-> finished");
        // The timer is cancelled before any check, so a late tick cannot mark a reply that has
        // already arrived as timed out; loading is hidden on every path.
        this.CancelInvoke("HandleCarSaleOvertime");
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, null);
        if (error != null)
        {
            LogManager.Log("LoginGame error:" + error);
            TipManager.Instance.ShowTip(error, null, null, null);
            return;
        }

        if (reply == string.Empty)
        {
            string errorStr = Localization.Get("PPHelper_2", true);
            TipManager.Instance.ShowTip(errorStr, null, null, null);
            return;
        }

        LogManager.Log("HandleCarSale reply=\n" + reply);
      
        XmlDocument document = new XmlDocument();
        // With XmlResolver set to null, external resources referenced by the reply are not
        // fetched. A state element whose value is not "0" shows the code and stops, while a
        // missing state element lets parsing go on.
        document.XmlResolver = null;
        document.LoadXml(reply);
        XmlNode root = document.SelectSingleNode("belravel");
        XmlNode stateNode = root.SelectSingleNode("state");
        XmlElement stateXmlElement = stateNode as XmlElement;
        if (stateXmlElement != null && stateXmlElement.GetAttribute("value") != "0")
        {
            string codeStr = stateXmlElement.GetAttribute("value");
            string strRet = Localization.Get("UITIP_GET_CAR_SALE_ERROR", true) + ":" + codeStr;
            TipManager.Instance.ShowTip(strRet, null, null, null);
            return;
        }

        // The list is cleared only after the reply passes its checks, so a failed request keeps
        // the previous sale data.
        mCarSaleList.Clear();
        stateNode = root.SelectSingleNode("products");
        if (stateNode != null)
        {
            foreach (XmlElement node in stateNode.ChildNodes)
            {
                mCarSaleList.Add(new DataCarSaleNodeInfo(node));
            }
        }

        // The list is announced only when at least one sale passes CheckShowCarSale and the
        // request has not been marked overtime.
        if (CheckShowCarSale() && !IsCarSaleOvertime)
        {
            this.SendEvent(GameEvent.EventShop.CAR_SALE_CALL_BACK, mCarSaleList);
        }

    }

    //判断车辆促销
    private bool CheckShowCarSale()
    {
        if (mCarSaleList.Count == 0)
        {
            return false;
        }
        bool isNeedShow = false;
        // A sale counts when remainNum is above 0, its shop and car configs exist, its car's Order
        // is above the highest owned Order and the car is not owned. With a highest owned Order of
        // 3, an unowned sale car of Order 4 counts and one of Order 3 does not.
        for (int i = 0; i < mCarSaleList.Count; ++i)
        {
            uint remainNum = mCarSaleList[i].remainNum;
            if (remainNum <= 0)
            {// 后台配置为0 玩家始终不可见
                continue;
            }
            ShopConfigInfo shopCfg = DataConfigShop.Singleton().getShopConfigInfo(mCarSaleList[i].productId);
            if (shopCfg == null)
            {
                LogManager.LogError("shop_config is null");
                continue;
            }
            bool isOwnSaleCar = DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(shopCfg.Gain_Resource_Type);
            CarConfigInfo carConfigInfo = DataConfigCar.Singleton().getCarConfigInfo(shopCfg.Gain_Resource_Type);
            if (carConfigInfo == null)
            {
                LogManager.LogError("car_cfg is null, id = " + shopCfg.Gain_Resource_Type);
                continue;
            }
            // GetHighCarOrder walks the whole car port again for every sale entry.
            if (GetHighCarOrder() >= carConfigInfo.Order)
            {// 比当前最高战力的车阶级低的车辆促销不显示
                continue;
            }
            if (isOwnSaleCar)
            {// 已拥有的车辆，不显示
                continue;
            }
            isNeedShow = true;
        }
        if (!isNeedShow)
        {
            return false;
        }
        return true;
    }

    //获取已拥有的车辆中，最高阶的车辆 
    public uint GetHighCarOrder()
    {
        // Takes the largest Order among owned cars that have a config; with no such car it returns
        // 0, so any sale car with Order 1 or more passes the order check.
        Dictionary<ulong, DataCarInfo> m_CarPortInfo = DataUserManager.Singleton().GetUserCarPort().m_CarPortInfo;
        uint highOrder = 0;
        foreach (DataCarInfo info in m_CarPortInfo.Values)
        {
            CarConfigInfo carConfigInfo = DataConfigCar.Singleton().getCarConfigInfo(info.m_CarID);
            if (carConfigInfo == null)
            {
                LogManager.LogError("car_cfg is null , id = " + info.m_CarID);
                continue;
            }
            if (carConfigInfo.Order > highOrder)
            {
                highOrder = carConfigInfo.Order;
            }
        }

        return highOrder;
    }

    public void GetRefitSaleData()
    {
		// Unlike the car sale request, this one starts no timeout timer.
		string url = GetRefitSaleURL();
		if (string.IsNullOrEmpty(url))
		{
			TipManager.Instance.ShowTip(Localization.Get("GEN4301003", true), null, null, null);
			return;
		}
		HttpRequest.Start(this.GetRefitSaleURL(), this.HandleRefitSale,null);
    }

	private string GetRefitSaleURL() 
	{
        string serverIDStr = GlobalCacheValueManager.serverRealmID.ToString();
        string platformID = DataConfigAppMaster.Singleton().m_Info.GetPlatformID().ToString();

        // The product ID comes from the first entry of shop list 14. Without it the URL is empty
        // and GetRefitSaleData shows the GEN4301003 tip, and the query also carries group, charId
        // and productId.
        ArrayList list = DataConfigShop.Singleton().getShopInfoList(14);
        ShopConfigInfo info = null;
        if (list != null && list.Count > 0)
        {
            info = (ShopConfigInfo)list[0];
        }
        if (info == null)
        {
            LogManager.LogError("ShopConfigInfo is null");
            return string.Empty;
        }

        string CurBasePath = DataConfigAppMaster.Singleton().m_Info.GetPlatformLoginURI();
        string urlStr = "{0}/pp/user_props_building?serverRealmID={1}&platform={2}&gameName={3}&group={4}&charId={5}&productId={6}";
        urlStr = string.Format(urlStr, CurBasePath, serverIDStr,
            platformID, GlobalConst.gameName, DataConfigGame.platformItemRefitType,DataUserManager.Singleton().GetUserInfo().ID,info.ID);
        LogManager.Log("改装大折扣url = " + urlStr);
        return urlStr;
	}
	
	private void HandleRefitSale(string url, string error,string reply, object userData)
    {
        // Error, empty-reply and XML state handling match HandleCarSale, but there is no timer to
        // cancel and no overtime flag to check.
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT, null);
        if (error != null)
        {
            LogManager.Log("LoginGame error:" + error);
            TipManager.Instance.ShowTip(error, null, null, null);
            return;
        }
        if (reply == string.Empty)
        {
            string errorStr = Localization.Get("PPHelper_2", true);
            TipManager.Instance.ShowTip(errorStr, null, null, null);
            return;
        }

        LogManager.Log("HandleRefitSale reply=\n" + reply);
      
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.LoadXml(reply);
        XmlNode root = document.SelectSingleNode("belravel");
        XmlNode stateNode = root.SelectSingleNode("state");
        XmlElement stateXmlElement = stateNode as XmlElement;
        if (stateXmlElement != null && stateXmlElement.GetAttribute("value") != "0")
        {
            string codeStr = stateXmlElement.GetAttribute("value");
            string strRet = Localization.Get("UITIP_GET_CAR_SALE_ERROR", true) + ":" + codeStr;
            TipManager.Instance.ShowTip(strRet, null, null, null);
            return;
        }

        mRefitSaleList.Clear();
        stateNode = root.SelectSingleNode("products");
        if (stateNode != null)
        {
            foreach (XmlElement node in stateNode.ChildNodes)
            {
                mRefitSaleList.Add(new DataRefitSaleNodeInfo(node));
            }
        }
        // Looks for the sale node matching the product ID used in the URL and copies its remainNum
        // and userRestNum. If none matches, both counters keep their earlier values, and
        // REFIT_SALE_CALL_BACK is raised without a payload either way.
        ArrayList list = DataConfigShop.Singleton().getShopInfoList(14);
        if(list != null&&list.Count>0)
        {
            ShopConfigInfo info = (ShopConfigInfo)list[0];
            if (info != null)
            {
                for (int i = 0, num = mRefitSaleList.Count; i < num; ++i)
			    {
				    if(mRefitSaleList[i].productId == info.ID)
				    {
				    	refitBuffRemain = mRefitSaleList[i].remainNum;
					    todayBuyRefitBuffRemain = mRefitSaleList[i].userRestNum;
					    break;
				    }
			    }
            }
        }
        this.SendEvent(GameEvent.EventShop.REFIT_SALE_CALL_BACK, null);

    }
}
