/*
 * Gives testers a debug panel with two ways to run a command typed into m_DebugLabel: Submit sends
 * the trimmed text to the server as a debug-command packet, and Local splits it on commas and
 * handles it in a switch. Most value buttons treat the typed number as a target, subtract the
 * player's current value, and send the difference as "mod,<type>,<delta>" through
 * sendServerCommand. The panel also shows server time and account creation time, keeps the
 * platform and server ids in step with two input fields, and builds two debugger overlays from
 * prefabs on first use. As the scroll view's delegate it offers one cell per mod type, and
 * clicking a cell sends a mod command for that type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using zenvodor.app.unit;
using zenvodor.app.item;
using static zenvodor.protocol.c2ss;

/// <summary>
/// UIDebug.cs 
/// 调试UI界面
///  
/// </summary>
/// 
public class UIDebug : UIBase
{
    #region 变量
    public YWScrollView m_YWScrollView;
    public GameObject m_CellItem;
    public UILabel m_DebugLabel;
    public UILabel txt_serverTime;
    public UILabel txt_DateServerTime;
    public UILabel txt_CreateTime;
    public UILabel txt_DateCreateTime;
    public UIInput input_plat;
    public UIInput input_server;
    public UIInput input_itemID;
    public UIInput input_itemCount;
    /// <summary>
    /// Hidden in the inspector because Start overwrites it with the scene object named "Framework",
    /// which becomes the parent of both overlays.
    /// </summary>
    [HideInInspector]
    public GameObject m_Root;
    /// <summary>
    /// Prefabs for the two overlays; the private fields below cache the instances made from them.
    /// </summary>
    public GameObject m_KGFDebuggerRes;
    public GameObject m_MemDebuggerRes;
    private GameObject _KGFDebugger;
    private GameObject _MemDebugger;
    /// <summary>
    /// Created from the prefab on first use and attached under m_Root. Start must have run first so
    /// that m_Root is set.
    /// </summary>
    public GameObject m_KGFDebugger
    {
        get
        {
            // Unity's overloaded == also counts a destroyed object as null, so a destroyed overlay
            // is built again on the next access.
            if (_KGFDebugger == null)
            {
                _KGFDebugger = Instantiate(m_KGFDebuggerRes) as GameObject;
                GameObjectTool.AttachToFatherWithRestore(_KGFDebugger, m_Root);
            }
            return _KGFDebugger;
        }
    }
    /// <summary>
    /// Same lazy pattern as m_KGFDebugger, over m_MemDebuggerRes.
    /// </summary>
    public GameObject m_MemDebugger
    {
        get
        {
            if (_MemDebugger == null)
            {
                _MemDebugger = Instantiate(m_MemDebuggerRes) as GameObject;
                GameObjectTool.AttachToFatherWithRestore(_MemDebugger, m_Root);
            }
            return _MemDebugger;
        }
    }
    /// <summary>
    /// Row count returned by CellCount; each row index is cast to UnitModType, so 117 rows cover
    /// mod type values 0 to 116.
    /// </summary>
    public int m_CellCount = 117;
    private static Dictionary<string, int> kd;
    #endregion

    /// <summary>
    /// Submit and Local both read this trimmed text, so spaces typed around a command do not reach
    /// the switch or the server.
    /// </summary>
    string GetText()
    {
        return m_DebugLabel.text.Trim();
    }

    void Start()
    {
        m_Root = GameObject.Find("Framework");
        // Hands this component to the scroll view as its delegate; the scroll-view region below
        // holds the cell methods for that role.
        m_YWScrollView.m_Delegate = this;
        input_plat.label.text = DataConfigActivity.platID.ToString();
        input_server.label.text = DataConfigActivity.serverID.ToString();
        // The value shown is a count of time measured from 2009, and the line below formats it as
        // a date.
        txt_CreateTime.text = DataUserManager.Singleton().GetUserInfo().create_time.ToString();
        txt_DateCreateTime.text = TimeUtils.GetTimeSince2009(DataUserManager.Singleton().GetUserInfo().create_time);
        input_itemCount.defaultText = "1";
    }

    void OnEnable()
    {
        // Handlers are added in OnEnable and removed in OnDisable, so each stays registered once.
        InitButtonMessage(transform);
        // Both inputs share one handler, which tells them apart through UIInput.current.
        EventDelegate.Add(input_plat.onChange, OnChangeInput);
        EventDelegate.Add(input_server.onChange, OnChangeInput);
    }

    void OnDisable()
    {
        EventDelegate.Remove(input_plat.onChange, OnChangeInput);
        EventDelegate.Remove(input_server.onChange, OnChangeInput);
    }

    #region 按钮事件

    /// <summary>
    /// The text goes to the server unchanged, so server syntax such as
    /// "mod,&lt;type&gt;,&lt;delta&gt;" must be typed by hand.
    /// </summary>
    public void OnSubmitButtonClicked()
    {
        LogManager.Log("OnSubmitButtonClicked");
        sendServerCommand(GetText());
    }

    public void OnLocalButtonClicked()
    {
        LogManager.Log("OnLocalButtonClicked");
        string command = GetText();
#region 调试命令
        // Local commands are comma-separated, with the command name first. Commands that take
        // arguments parse them without checks, so a missing or non-numeric value throws.
        string[] strList = command.Split(',');
        // The four share strings are read before the switch for the two invite commands, which
        // pass them as one array in the order title, description, share link, image link.
        string title = DataConfigAppMaster.Singleton().m_Info.Tecncent_Share_title;
        string desc = DataConfigAppMaster.Singleton().m_Info.Tecncent_Share_desc;
        string shareUrl = DataConfigAppMaster.Singleton().m_Info.Tecncent_Share_shareUrl;
        string imgUrl = DataConfigAppMaster.Singleton().m_Info.Tecncent_Share_imgUrl;
        String[] strs = new String[] { title, desc, shareUrl, imgUrl };
        // Matching is exact and case-sensitive, e.g. "ShowMem" falls to default and is only
        // logged.
        switch (strList[0])
        {
            case "iqf":
                SendEvent(GameEvent.EventTencent.Event_Tencent_INVITE_TO_FRIEND,strs);
                break;
            case "iqz":
                SendEvent(GameEvent.EventTencent.Event_Tencent_INVITE_TO_ZONE, strs);
                break;
            case "cq":
                // "cq,0.8" sets the quality value to 0.8; a decimal comma cannot be used, because
                // commas already split the command.
                DataConfigAppMaster.Singleton().m_Info.Tecncent_Share_Big_Pic_Quality= float.Parse(strList[1]);
                break;
            case "iwm":
                break;
            case "testText":
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIPTEXT, new UITipTextShowInfo(Localization.Get("COMMON_CANCEL", true), 3f));
                break;
            case "testTip":
                UITipShowInfo info = new UITipShowInfo("tilte", "message", new String[] { "OK" }, null, null, null);
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, info);
                break;
            case "disconnect":
                SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_DISCONNECT);
                break;
            case "time":
                LogManager.Log("realtimeSinceStartup:" + Time.realtimeSinceStartup);
                break;
            case "item":
                // "item,1001,5" asks for 5 of item type 1001 in the warehouse, the same request
                // OnCreateItem builds from its two input fields.
                uint itemid = uint.Parse(strList[1]);
                uint itemcount = uint.Parse(strList[2]);
                ItemCreate item = new ItemCreate();
                item.group = ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE;
                // byte.MaxValue is sent as the slot index, as in OnCreateItem.
                item.index = byte.MaxValue;
                item.count = itemcount;
                item.item_type = itemid;
                SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_CREATE, item);
                break;
            case "showMem":
                // The first show goes through the property getter, which creates the overlay.
                m_MemDebugger.gameObject.SetActive(true);
                break;
            case "hideMem":
                m_MemDebugger.gameObject.SetActive(false);
                break;
            case "showDebug":
                m_KGFDebugger.gameObject.SetActive(true);
                break;
            case "hideDebug":
                m_KGFDebugger.gameObject.SetActive(false);
                break;
            case "showLog":
                // DebugUI draws its "<<" open button only while this flag is set, its console is
                // closed and its showDebug is on.
                DebugUI.ShowDebugButton = true;
                break;
            case "hideLog":
                DebugUI.ShowDebugButton = false;
                break;
            case "changeTime":
                // With "changeTime,5,6,7" only year, month and day are set; the missing hour and
                // minute parses fail silently and the missing seconds parse logs its exception.
                var info2 = new ReqChangeWinSysTime();
                // Each date part is optional: one that is missing or fails to parse stays at its
                // default. Only a bad seconds value is logged.
                try { info2.year = ushort.Parse(strList[1]); }
                catch (Exception) { }
                try { info2.month = ushort.Parse(strList[2]); }
                catch (Exception) { }
                try { info2.day = ushort.Parse(strList[3]); }
                catch (Exception) { }
                try { info2.hour = ushort.Parse(strList[4]); }
                catch (Exception) { }
                try { info2.minute = ushort.Parse(strList[5]); }
                catch (Exception) { }
                try { info2.second = ushort.Parse(strList[6]); }
                catch (Exception ex) { LogManager.Log(ex + "index:" + 6); }
                SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CHANGE_WINDOWS_SYS_TIME, info2);
                break;
            case "cleanHash":
                IxvoNo_Base.CleanPlayerInfo();
                break;
            case "levelUp":
                break;
            case "showTimeScale":
                DebugTimeScale.Singleton().m_IsShow = true;
                break;
            case "hideTimeScale":
                DebugTimeScale.Singleton().m_IsShow = false;
                break;
            case "logout":
                SendEvent(GameEvent.EventTencent.Event_Tencent_REQ_Logout);
                break;
            case "showUserId":
                LogManager.Log("userId:" + DataUserManager.Singleton().GetUserInfo().ID);
                break;
            case "reqTencent":
                // Every token after the name is read as a uint id.
                uint[] ids = new uint[strList.Length - 1];
                for (int i = 0; i < ids.Length; i++)
                {
                    ids[i] = uint.Parse(strList[i + 1]);
                }
                IxvoNoThirdParty.Singleton().ReqFriendsInfoDetail(ReqFriendsInfoDetailType.kRFIDT_APPCUSTOM2, ids);
                break;
            case "buy":
                // "buy,3" passes the int 3 as the event payload.
                int param = int.Parse(strList[1]);
                SendEvent(GameEvent.EventTencent.Event_Tencent_REQ_Pay, param);
                break;
            case "switcht":
                TencentPlatform.Singleton().SwitchUser(true);
                break;
            case "switchf":
                TencentPlatform.Singleton().SwitchUser(false);
                break;
            default:
                LogManager.Log("unhandle commond");
                break;
            #endregion
        }
    }

    /// <summary>
    /// Passes this GameObject's own name so the hide event can find this panel.
    /// </summary>
    public void OnClickMaskBg()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
    }

    #endregion

    /// <summary>
    /// Sends the text to the server as UTF-8 followed by a zero byte. The length counts that
    /// terminator, e.g. "mod,1,5" is 7 bytes, giving content_len 8.
    /// </summary>
    private static void sendServerCommand(string serverCommand)
    {
        LogManager.Log(serverCommand);
        DebugCommand info = new DebugCommand();
        // UTF-8 encodes non-ASCII characters as several bytes each, so the byte count can exceed
        // the string length.
        byte[] bytes = Encoding.UTF8.GetBytes(serverCommand);
        info.content_len = (ushort)(bytes.Length + 1);
        // content must hold at least content_len + 1 bytes for the terminator write below to stay
        // in range.
        Array.Copy(bytes, info.content, info.content_len - 1);
        // The terminator is written at index content_len, one past the copied bytes, which leaves
        // the byte in between untouched.
        info.content[info.content_len] = Convert.ToByte('\0');
        Facade.Singleton().SendEvent(GameEvent.WebEvent.kMSGIDX_DEBUG_COMMAND, info);
    }

    public void OnHandleCleanHash()
    {
        LogManager.Log("OnHandleCleanHash");
        IxvoNo_Base.CleanPlayerInfo();
    }

    #region UIScrollViewDelegate, not used only for test

    /// <summary>
    /// A non-null recycled cell is reused as is; only a null one makes a new instance from
    /// m_CellItem.
    /// </summary>
    GameObject CellGameObject(GameObject vGameObject, int vIndex)
    {
        GameObject cell = vGameObject;
        if (cell == null)
        {
            cell = Instantiate(m_CellItem) as GameObject;
        }

        UIDebugCellItem subCell = cell.GetComponent<UIDebugCellItem>();
        if (subCell != null) {
            // Row n shows mod type n, e.g. index 3 is cast to UnitModType value 3.
            subCell.Set((UnitModType)vIndex);
        }

        return cell;
    }

    int CellCount()
    {
        return m_CellCount;
    }

    bool CellClickedAtIndex(GameObject vCellObject, int vIndex)
    {
        UIDebugCellItem cell = vCellObject.GetComponent<UIDebugCellItem>();
        if (cell != null)
        {
            // Sends "mod,<type id>,<VALUE>", e.g. "mod,3,5000".
            sendServerCommand("mod," + cell.m_KeyIntLabel.text.ToString() + "," + UIDebugCellItem.VALUE.ToString());
        }

        // Reports the click as handled even when the cell has no UIDebugCellItem.
        return true;
    }
    #endregion


    void Update()
    {
        // Both labels are refreshed every frame while the panel is active.
        txt_serverTime.text = TimeUtils.CurrentServerTime.ToString();
        txt_DateServerTime.text = TimeUtils.GetCurrentTimeString();
    }

    public void OnClickTestTask()
    {
        // Only switches the flag on; DebugUI.Awake also assigns it from its DebugTask field.
        TaskDataManager.TaskTest = true;
    }

    public void OnClickTestAchievement()
    {
        // Only switches the flag on; DebugUI.Awake also assigns it from its DebugAchievement
        // field.
        AchievementDataManager.AchievementTest = true;
    }

    /// <summary>
    /// 添加好友
    /// </summary>
    public void OnAddFriend()
    {
        uint friendId = 0;
        // The label is parsed twice: TryParse only checks the text, and the request reparses it.
        bool isNumber = uint.TryParse(m_DebugLabel.text, out friendId);
        if (!isNumber)
        {
            // The prompt is written into the same label the id is read from, so clicking again
            // without editing shows the prompt again.
            m_DebugLabel.text = "please input friend ID";
            return;
        }
        FriendsDataManager.Instance.ReqCarePlayer(uint.Parse(m_DebugLabel.text), 1, true);
    }
    /// <summary>
    /// 删除好友
    /// </summary>
    public void OnDelFriend()
    {
        uint friendId = 0;
        bool isNumber = uint.TryParse(m_DebugLabel.text, out friendId);
        if (!isNumber)
        {
            m_DebugLabel.text = "please input friend ID";
            return;
        }
        FriendsDataManager.Instance.ReqCancelCarePlayer(uint.Parse(m_DebugLabel.text), true);
    }


    public void OnChangeGold()
    {
        // The typed number is the target coin count: with 3000 coins, typing 5000 sends a delta of
        // 2000 and typing 1000 sends -2000.
        long count = 0;
        bool isNumber = long.TryParse(m_DebugLabel.text, out count);
        if (isNumber)
        {
            DataUserInfo info = DataUserManager.Singleton().GetUserInfo();
            count -= (long)info.CoinCount;
        }
        else
        {
            // Text that is not a number adds a fixed 10000000 instead of setting a target.
            count = 10000000;
        }
        string msg = "mod,"+((int)UnitModType.UMT_copper)+","+count;
        sendServerCommand(msg);
    }
    public void OnChangeMoney()
    {
        // Same target-minus-current scheme as OnChangeGold, applied to DiamondCount and sent under
        // UMT_gold.
        long count = 0;
        bool isNumber = long.TryParse(m_DebugLabel.text, out count);
        if (isNumber)
        {
            DataUserInfo info = DataUserManager.Singleton().GetUserInfo();
            count -= (long)info.DiamondCount;
        }
        else
        {
            count = 10000000;
        }
        string msg = "mod," + ((int)UnitModType.UMT_gold) + "," + count;
        sendServerCommand(msg);
    }
    public void OnAddCup()
    {
        // Target cup count minus current, e.g. 40 cups and typed 100 sends 60; text that is not a
        // number adds 100.
        int count = 0;
        bool isNumber = int.TryParse(m_DebugLabel.text, out count);
        if (isNumber)
        {
            DataUserInfo info = DataUserManager.Singleton().GetUserInfo();
            count -= (int)info.cup;
        }
        else
        {
            count = 100;
        }
        string msg = "mod," + ((int)UnitModType.UMT_cup) + "," + count;
        sendServerCommand(msg);
    }

    public void OnAddVipLv()
    {
        // Target VIP level minus current; text that is not a number raises the level by 1.
        int count = 0;
        bool isNumber = int.TryParse(m_DebugLabel.text, out count);
        if (isNumber)
        {
            DataUserInfo info = DataUserManager.Singleton().GetUserInfo();
            count -= (int)info.VipLevel;
        }
        else
        {
            count = 1;
        }
        string msg = "mod," + ((int)UnitModType.UMT_vip_level) + "," + count;
        sendServerCommand(msg);
    }
    public void OnRecharge()
    {
        // Target total of bought diamonds minus current; text that is not a number adds 100.
        int count = 0;
        bool isNumber = int.TryParse(m_DebugLabel.text, out count);
        if (isNumber)
        {
            DataUserInfo info = DataUserManager.Singleton().GetUserInfo();
            count -= (int)info.totalBuyDiamond;
        }
        else
        {
            count = 100;
        }
        string msg = "mod," + ((int)UnitModType.UMT_total_buy_diamond) + "," + count;
        sendServerCommand(msg);
    }

    public void OnFleetWorth()
    {
        // Flips a client-side config flag; nothing is sent to the server.
        DataConfigGame.CarTeam_NeedWorth = !DataConfigGame.CarTeam_NeedWorth;
    }

    public void OnPassAllInstance()
    {
        uint chapid = 0;
        bool isNumber = uint.TryParse(m_DebugLabel.text, out chapid);
        // Zero or text that is not a number falls back to chapter 160.
        if (chapid == 0||!isNumber)
            chapid = 160;
        // Typed 42 sends "carrer,42"; the fallback sends "carrer,160".
        string msg = "carrer," + chapid;
        sendServerCommand(msg);
    }

    public void OnWorldMatchGrade()
    {
        // Target world grade minus current; text that is not a number raises it by 1.
        int count = 0;
        bool isNumber = int.TryParse(m_DebugLabel.text, out count);
        if (isNumber)
        {
            DataUserInfo info = DataUserManager.Singleton().GetUserInfo();
            count -= (int)info.world_grade;
        }
        else
        {
            count = 1;
        }
        string msg = "mod," + ((int)UnitModType.UMT_world_grade) + "," + count;
        sendServerCommand(msg);
    }

    public void OnWorldMatchScore()
    {
        // Target world integral minus current; text that is not a number adds 100.
        int count = 0;
        bool isNumber = int.TryParse(m_DebugLabel.text, out count);
        if (isNumber)
        {
            DataUserInfo info = DataUserManager.Singleton().GetUserInfo();
            count -= (int)info.world_integral;
        }
        else
        {
            count = 100;
        }
        string msg = "mod," + ((int)UnitModType.UMT_world_integral) + "," + count;
        sendServerCommand(msg);
    }

    public void OnWorldMatchJoinTimes()
    {
        // Target join count minus current; text that is not a number adds 1.
        int count = 0;
        bool isNumber = int.TryParse(m_DebugLabel.text, out count);
        if (isNumber)
        {
            DataUserInfo info = DataUserManager.Singleton().GetUserInfo();
            count -= (int)info.world_comp_join_times;
        }
        else
        {
            count = 1;
        }
        string msg = "mod," + ((int)UnitModType.UMT_world_comp_join_times) + "," + count;
        sendServerCommand(msg);
    }

    public void OnWorldMatchClassifyTimes()
    {
        // Target classify count minus current, subtracted without a cast; text that is not a
        // number adds 1.
        int count = 0;
        bool isNumber = int.TryParse(m_DebugLabel.text, out count);
        if (isNumber)
        {
            DataUserInfo info = DataUserManager.Singleton().GetUserInfo();
            count -= info.classify_times;
        }
        else
        {
            count = 1;
        }
        string msg = "mod," + ((int)UnitModType.UMT_classify_times) + "," + count;
        sendServerCommand(msg);
    }

    public void OnTestEmailClick()
    {
        // Hands off to the email manager; this panel takes no input for it.
        EmailDataManager.Singleton().SendTestMailMsg();
    }

    void OnChangeInput()
    {
        // UIInput.current is the input whose change raised this call.
        if (UIInput.current == input_plat)
        {
            // Parses without checks, so an empty or non-numeric entry throws.
            DataConfigActivity.platID = uint.Parse(UIInput.current.label.text);
        }
        else if (UIInput.current == input_server)
        {
            // Same parse for the server id, with the same lack of checks.
            DataConfigActivity.serverID = uint.Parse(UIInput.current.label.text);
        }
    }

    public void OnCreateItem()
    {
        // Both fields are parsed without checks, so an empty or non-numeric field throws before
        // any request is built.
        uint itemid = uint.Parse(input_itemID.label.text);
        uint itemcount = uint.Parse(input_itemCount.label.text);
        ItemCreate item = new ItemCreate();
        item.group = ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE;
        item.index = byte.MaxValue;
        item.count = itemcount;
        item.item_type = itemid;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_CREATE, item);
    }

}
