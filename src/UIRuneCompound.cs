/*
 * Runs the rune compound panel: five boxes at the vecList positions collect runes chosen from a
 * pack list, and a button sends them to be combined. Clicking an empty box selects it and opens
 * UIRuneList. The pack answers with a select event that fills the selected box; the first rune
 * fixes the level and cost and decides how many boxes stay usable. A compose event brings the new
 * rune ID, resets the boxes, plays the effect and then shows the new rune. Disabling cancels that
 * popup and resets everything.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRuneCompound : Controller
{
    public const int MAX_BOX = 5;

    public UILabel txt_tip;
    public UITexture tex_cost;
    public UILabel txt_cost;
    public UILabel txt_btn_name;
    public UIRuneBoxItem itemPrefab;
    public UIRuneItemCompoundInfo itemInfoPanel;
    public GameObject boxObj;
    public GameObject effectObj;
    private UIRuneBoxItem selectBox;
    /// <summary>
    /// selectLv is the first placed rune's level, passed to the pack list; overRuneCount counts
    /// filled boxes; lockCount is how many empty boxes are locked.
    /// </summary>
    private uint selectLv;
    private uint overRuneCount;
    private uint compoundRuneID;
    private uint lockCount;
    public List<Vector3> vecList = new List<Vector3>();
    private Dictionary<int, UIRuneBoxItem> boxDic = new Dictionary<int, UIRuneBoxItem>();

    void Start()
    {
        effectObj.SetActive(false);
        txt_tip.text = Localization.Get("RUNE_1");
        txt_cost.text = string.Empty;
        tex_cost.mainTexture = null;
        txt_btn_name.text = Localization.Get("RUNE_2");
        CreateBox();
        itemInfoPanel.InitWithFather(this);
    }

    void Update()
    {
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.EventRune.EVE_SELECT_RUNE_FORM_PACK, OnSelectRuneInPack);
        RegistEvent(GameEvent.EventRune.EVE_OPERATE_COMPOSE, OnOperateCompose);
    }

    void OnDisable()
    {
        // Cancels a pending PopupBox so the new-rune box does not open after the panel is hidden.
        CancelInvoke("PopupBox");
        EffectHelper.stop(effectObj);
        effectObj.SetActive(false);
        InitBox();
        UnRegistEvent(GameEvent.EventRune.EVE_SELECT_RUNE_FORM_PACK, OnSelectRuneInPack);
        UnRegistEvent(GameEvent.EventRune.EVE_OPERATE_COMPOSE, OnOperateCompose);
    }

    private void CreateBox()
    {
        UIRuneBoxItem item;
        for (int i = 0; i < MAX_BOX; i++)
        {
            item = CreateItem(i);
            // vecList must hold at least MAX_BOX positions, one per box.
            item.transform.localPosition = vecList[i];
            item.name = "item_" + i;
            item.id = (uint)i;
            item.m_clickFun = OnClickItem;
            item.Clear();
            // Keys run 0 to MAX_BOX - 1, which the loops that index boxDic by counter rely on.
            boxDic[i] = item;
        }
    }

    private void LockBox(uint num)
    {
        uint lockcount = 0;
        // Walks from the last box down, so locks fall on the highest-index empty boxes; filled
        // boxes are skipped and not counted.
        for (int i = MAX_BOX - 1; i >= 0; i--)
        {
            // After num boxes are locked, the remaining empty boxes are unlocked. Example: num 2
            // with boxes 0 and 4 filled locks 3 and 2 and unlocks 1.
            if (lockcount >= num)
            {
                if (boxDic[i].info == null)
                    boxDic[i].Lock = false;
            }
            else
            {
                if (boxDic[i].info == null)
                {
                    boxDic[i].Lock = true;
                    lockcount++;
                }
            }
        }
        lockCount = lockcount;
    }

    private void UnlockBox()
    {
        // boxDic is empty when the panel is disabled before Start has created the boxes.
        if (boxDic.Count == 0)
            return;
        for (int i = 0; i < MAX_BOX; i++)
        {
            boxDic[i].Clear();
        }
        lockCount = 0;
    }

    private void InitBox()
    {
        UnlockBox();
        itemInfoPanel.SetItem(0, 0);
        txt_cost.text = string.Empty;
        tex_cost.mainTexture = null;
        // Clearing selectLv and overRuneCount lets the next rune placed set a new level and cost.
        selectLv = 0;
        overRuneCount = 0;
        if (selectBox != null)
            selectBox.Clear();
    }

    private UIRuneBoxItem CreateItem(int index)
    {
        UIRuneBoxItem item = (UIRuneBoxItem)GameObject.Instantiate(itemPrefab);
        item.gameObject.AttachToFatherWithRestore(boxObj);
        NGUITools.SetLayer(item.gameObject, boxObj.layer);
        return item;
    }

    private object OnSelectRuneInPack(object pSender)
    {
        if (selectBox != null)
        {
            // The count grows only when an empty box is filled; replacing a rune keeps it the
            // same.
            if (selectBox.info == null)
                overRuneCount++;
            RuneInfo item = pSender as RuneInfo;
            item.count = 1;
            selectBox.ShowInfo(item);
            itemInfoPanel.SetItem(item.id, 0);
            // Cost text and icon come from the first rune's LevelUp_Resource.
            if (overRuneCount == 1)
            {
                selectLv = item.Level;
                txt_cost.text = item.config.LevelUp_Resource.value_str;
                RewardShowInfo info = AwardHandle.GetRewardShowInfo(item.config.LevelUp_Resource);
                tex_cost.mainTexture = info.texture;
            }
            // LevelUpParamValue boxes stay usable and the rest are locked. Example: 3 gives 5 - 3
            // = 2; LockBox runs only when that differs from lockCount.
            uint _lock = MAX_BOX - item.config.LevelUpParamValue;
            if (_lock != lockCount)
                LockBox(_lock);
        }
        return null;
    }

    private object OnOperateCompose(object pSender)
    {
        compoundRuneID = (uint)pSender;
        // Boxes reset before the effect starts, and the popup waits for the effect's duration
        // through Invoke.
        InitBox();
        effectObj.SetActive(true);
        EffectHelper.play(effectObj);
        float waitTime = EffectHelper.getDuration(effectObj);
        Invoke("PopupBox", waitTime);
        return null;
    }

    void PopupBox()
    {
        effectObj.SetActive(false);
        RuneInfo vInfo = RuneDataManager.Instance.GetRuneInfo(compoundRuneID);
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIItemInfoBox";
        info.pSender = vInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }

    private void OpenPack(bool isChange)
    {
        List<RuneInfo> selectInfo = GetRuneList();
        // An empty rune list and an empty filtered list show different tips. Otherwise the pack
        // opens with the selected box's rune (null for an empty box), the runes already placed and
        // the level.
        if (RuneDataManager.Instance.mRuneList.Count == 0)
        {
            string str = Localization.Get("RUNE_TIP_14");
            TipManager.Instance.ShowTip(str, null);
            return;
        }
        if (RuneDataManager.Instance.ClearSelectRune(selectInfo, selectLv, isChange).Count == 0)
        {
            string str = Localization.Get("RUNE_TIP_13");
            TipManager.Instance.ShowTip(str, null);
            return;
        }
        ShowUIInfo vInfo = new ShowUIInfo();
        RuneOpenArg _Temp = new RuneOpenArg();
        _Temp.rune_info = selectBox.info;
        _Temp.arg = selectInfo;
        _Temp.level = selectLv;
        vInfo.UIName = "UIRuneList";
        vInfo.pSender = _Temp;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vInfo);
    }

    private List<RuneInfo> GetRuneList()
    {
        List<RuneInfo> selectInfo = new List<RuneInfo>();
        for (int i = 0; i < boxDic.Count; i++)
        {
            if (boxDic[i].info != null)
                selectInfo.Add(boxDic[i].info);
        }
        return selectInfo;
    }

    private object OnClickItem(object arg)
    {
        UIRuneBoxItem obj = arg as UIRuneBoxItem;
        if (obj == null)
            return null;
        // Locked boxes ignore clicks; otherwise the clicked box becomes the only selected one.
        if (obj.Lock)
            return null;
        if (selectBox != null)
            selectBox.Select = false;
        selectBox = obj;
        selectBox.Select = true;
        if (obj.info == null)
        {
            itemInfoPanel.SetItem(0, 0);
            OpenPack(false);
        }
        else
            itemInfoPanel.SetItem(obj.info.id, 0);
        return null;
    }

    public void OnClickCompound()
    {
        RuneDataManager.Instance.ReqRuneCompose(GetRuneList());
    }

    public void OnClickOffItem(uint PosID)
    {
        if (selectBox != null)
            selectBox.Clear();
        itemInfoPanel.SetItem(0, 0);
        // When the count reaches 0, the whole panel resets, clearing the level, cost and locks.
        overRuneCount--;
        if (overRuneCount == 0)
            InitBox();
    }

    public void OnClickChangeItem(uint PosID)
    {
        // Opens the pack with isChange true, which is passed on to ClearSelectRune.
        OpenPack(true);
    }
}
