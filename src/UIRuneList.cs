/*
 * Rune picker window with two modes. Given a uint position, it lists runes of that cell's unit
 * type, and confirming equips the choice to the cell. Given a RuneOpenArg, it lists the runes left
 * after the compound selection, and confirming sends the choice back as an event. ShowList
 * rebuilds one UIRuneListItem per rune, each reporting clicks to OnClickItem, which keeps a single
 * selection in curSelect.
 */
using System.Collections.Generic;
using UnityEngine;
using static GameEvent;

public class UIRuneList : UIBase
{
    public const uint OPEN_TYPE_COMPOUND = 1;

    public UILabel txt_title;
    public UILabel txt_btn_name;

    public UIRuneListItem itemPrefab;
    public UIRuneListItem curSelect;
    public UIGrid m_myGrid;

    /// <summary>
    /// PosID is reset to zero when the picker opens in compound mode, so OnClickHandle sends the
    /// choice back to the compound screen.
    /// </summary>
    uint PosID;

    /// <summary>
    /// The rune now in the cell or compound slot; it decides whether the button reads RUNE_7 or
    /// RUNE_5.
    /// </summary>
    RuneInfo SelectRuneInfo;

    uint selectLevel;

    List<RuneInfo> compoundList = new List<RuneInfo>();

    Dictionary<uint, RuneInfo> tmpDic = new Dictionary<uint, RuneInfo>();

    List<RuneInfo> runeList = new List<RuneInfo>();

    void Start()
    {
        txt_title.text = Localization.Get("RUNE_4");
        curSelect = null;
    }

    void Update()
    {

    }

    public override void ShowUI(object pSender)
    {
        if (pSender is uint)
        {
            PosID = (uint)pSender;
            MysticTreeCfgInfo cfg = DataConfigMysticTree.Singleton().GetCfgInfo(PosID);
            // Without a tree config the window stops before listing and leaves the button text
            // unchanged.
            if(cfg == null)
            {
                LogManager.LogError("MysticTreeCfgInfo is null,id = " + PosID);
                return;
            }
            SelectRuneInfo = RuneDataManager.Instance.GetCellInfo(PosID);
            runeList = RuneDataManager.Instance.SelectSameMainType(cfg.UnitType);
            ShowList();
        }
        else if(pSender is RuneOpenArg)
        {
            RuneOpenArg arg = pSender as RuneOpenArg;
            // Opened for the compound, not for a cell: OnClickHandle hands the choice back.
            PosID = 0;
            compoundList = arg.arg as List<RuneInfo>;
            SelectRuneInfo = arg.rune_info;
            selectLevel = arg.level;
            // The third argument is true when a rune is already selected for the slot.
            runeList = RuneDataManager.Instance.ClearSelectRune(compoundList, selectLevel, SelectRuneInfo != null);
            ShowList();
        }

        // A null rune or one with id 0 counts as empty, so the button falls back to RUNE_5.
        bool hasItem = SelectRuneInfo != null && SelectRuneInfo.id != 0;
        txt_btn_name.text = hasItem ? Localization.Get("RUNE_7") : Localization.Get("RUNE_5");

    }

    public void ShowList()
    {
        DestroyItem();
        for (int i = 0, len = runeList.Count; i < len; i++)
        {
            UIRuneListItem item = CreateItem(i);
            item.name = "item_" + i;
            item.m_clickFun = OnClickItem;
            item.ShowInfo(runeList[i]);
        }
        m_myGrid.Reposition();
    }

    void DestroyItem()
    {
        // Children are copied first and unparented before Destroy, because Destroy takes effect
        // later and the grid would otherwise still count and place them.
        List<Transform> tmp = new List<Transform>();
        for (int i = 0; i < m_myGrid.transform.childCount; i++)
        {
            tmp.Add(m_myGrid.transform.GetChild(i));
        }

        foreach (Transform t in tmp)
        {
            t.parent = null;
            UnityEngine.GameObject.Destroy(t.gameObject);
        }

        tmp.Clear();
    }

    UIRuneListItem CreateItem(int index)
    {
        UIRuneListItem item = (UIRuneListItem)GameObject.Instantiate(itemPrefab);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_myGrid.gameObject);
        NGUITools.SetLayer(item.gameObject, m_myGrid.gameObject.layer);
        return item;
    }

    /// <summary>
    /// With nothing selected a tip is shown and the window stays open; otherwise the choice is sent
    /// and the window hides itself by name.
    /// </summary>
    public void OnClickHandle()
    {
        LogManager.Log("OnClickHandle");
        if (curSelect == null)
        {
            string tips = Localization.Get("RUNE_6");
            TipManager.Instance.ShowTip(tips);
            return;
        }

        if (PosID != 0)//装备符文路线
        {
            RuneDataManager.Instance.ReqRuneFix(PosID, curSelect.info.id);
        }
        else
        {
            SendEvent(GameEvent.EventRune.EVE_SELECT_RUNE_FORM_PACK, curSelect.info);
        }

        OnClickExit();
    }

    public void OnClickExit()
    {
        SendEvent(UIEvent.EVENT_UI_HIDE_UI, name);
    }

    private object OnClickItem(object arg)
    {
        UIRuneListItem ri = arg as UIRuneListItem;
        if (ri == null || ri.info == null)
        {
            return null;
        }

        // Deselect the previous item so only one row shows the selection box.
        if (curSelect != null)
        {
            curSelect.Select = false;
        }

        curSelect = ri;
        curSelect.Select = true;

        LogManager.Log(ri.info.id);
        return null;
    }
}
/// <summary>
/// 打开符文列表，可能有两个状态，一个是位置状态，从符文板进来；一个是合成状态，从物品列表进来
/// </summary>
public class RuneOpenArg 
{
    public RuneInfo rune_info;

    public object arg;
    public uint level;
    public RuneOpenArg()
    {
    }
}
