/*
 * Keeps the player's bag as a dictionary from slot index to DataItemInfo, built from the full
 * item-list push and then changed by per-item operation results from the server. Both message
 * handlers mark the all-items cache and every per-sort cache as stale before they touch the
 * dictionary, so the next query rebuilds from current data. The query methods scan the dictionary
 * by item ID, config type or free slot, and assume a bag of 100 slots. The use, sell and separate
 * requests each run their matching Can* check, which may show a tip, and then call ItemNetManager.
 * The car-paint helpers look up car, paint and shop configs to pick which tip or UI to show for
 * paint items.
 */
using System.Collections.Generic;
using UnityEngine;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.item;


public class ItemDataManager : DataUserBase
{
    /// <summary>
    /// Live bag contents keyed by slot index, with at most one DataItemInfo per slot; every query
    /// below reads from here.
    /// </summary>
    public Dictionary<uint, DataItemInfo> m_InfoDic = new Dictionary<uint, DataItemInfo>();
    /// <summary>
    /// Cached filtered lists, one per ParamType value asked for through GetItemListBySort; a list
    /// is cleared and refilled in place rather than replaced.
    /// </summary>
    private Dictionary<uint, List<DataItemInfo>> m_listBySortDic = new Dictionary<uint, List<DataItemInfo>>();
    /// <summary>
    /// Staleness flag for each cached sort list; true means the next GetItemListBySort call for
    /// that key must rebuild it.
    /// </summary>
    private Dictionary<uint, bool> m_boDic = new Dictionary<uint, bool>();

    /// <summary>
    /// Shared sorted list of all items returned by GetAllItemData; callers receive this same
    /// instance, so its contents change on the next rebuild.
    /// </summary>
    private List<DataItemInfo> m_tmpList = new List<DataItemInfo>();
    /// <summary>
    /// Staleness flag for m_tmpList; it starts true so the first GetAllItemData call builds the
    /// list.
    /// </summary>
    private bool m_needUpdate=true;

    public ItemDataManager()
    {
        // The most recently constructed instance becomes the one returned by Instance; until a
        // constructor has run, Instance is null.
        m_instance = this;
    }
    private static ItemDataManager m_instance = null;
    public static ItemDataManager Instance
    {
        get
        {
            return m_instance;
        } 
    }
    
    public override void SetIsInit(bool IsInit)
    {
        base.SetIsInit(IsInit);
        // Dropping the init state resets every cache and sets both kinds of staleness flag, so no
        // list from the previous session is returned after the next item-list push.
        if (IsInit == false)
        {
            m_InfoDic.Clear();
            m_listBySortDic.Clear();
            m_boDic.Clear();
            m_tmpList.Clear();
            m_needUpdate = true;
        }
    }
    // 道具的表中有定义是否需要向服务器请求配置表, 但是代码中并没有实现相应的处理逻辑
    // 只能在这里默认返回true
    public override bool GetIsInit()
    {
        return true;
    }

    void OnEnable()
    {
        // Registration here is paired with removal in OnDisable, so the two server messages reach
        // this manager only between those two calls.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_NOTIFY_ITEM_LIST, OnHandleReceiveItemList);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ITEM_OPERATION_RESULT, OnHandleReceiveUpdateItemInfo);
    }
    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_NOTIFY_ITEM_LIST, OnHandleReceiveItemList);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ITEM_OPERATION_RESULT, OnHandleReceiveUpdateItemInfo);
    }

    //道具列表推送
    object OnHandleReceiveItemList(object pSender)
    {
        NotifyItemList recMsg = pSender as NotifyItemList;

        // Both staleness flags are set before the merge, so any cached list taken earlier is
        // rebuilt on its next request.
        m_needUpdate = true;
        SetNeedUpdateSort(true);

        // Merges by slot: a slot already present is updated in place and a new slot is added.
        // Slots missing from the message stay in the dictionary.
        for (int i = 0; i < recMsg.amount; i++)
        {
            uint slot = recMsg.elems[i].slot_idx;

            if (m_InfoDic.ContainsKey(slot) == true)
            {
                m_InfoDic[slot].UpdateItemElem(recMsg.elems[i]);
            }
            else
            {
                m_InfoDic.Add(slot, new DataItemInfo(recMsg.elems[i]));
            }
        }
        // Marks the manager initialised after the merge, so SetIsInit(false) is the only path that
        // clears the bag.
        SetIsInit(true);
        return null;
    }
    //道具操作通知消息
    object OnHandleReceiveUpdateItemInfo(object pSender)
    {
        RepItemOperationResult recMsg = pSender as RepItemOperationResult;

        // Every operation below changes m_InfoDic, so the caches are marked stale once, up front,
        // for the whole batch.
        m_needUpdate = true;
        SetNeedUpdateSort(true);

        for (int i = 0; i < recMsg.amount; i++)
        {
            RepItemOperationResultElem elem = recMsg.elems[i];

            // Each element is dispatched on its own op_type and op types not listed are ignored. A
            // position change uses the message-level action, which applies to every element in the
            // batch.
            switch (elem.op_type)
            {
                case ItemOperationType.ITEM_OPERATION_TYPE_ADD_ITEM: OnAddItem(elem.add_item); break;
                case ItemOperationType.ITEM_OPERATION_TYPE_AMOUNT_UPDATE: OnUpdateAmount(elem.update_amount); break;
                case ItemOperationType.ITEM_OPERATION_TYPE_POSITION_CHANGE: OnUpdatePos(recMsg.action, elem.move_item); break;
                case ItemOperationType.ITEM_OPERATION_TYPE_DATA_CHANGE: OnUpdateData(elem.item_data); break; 
            }
        }
        return null;
    }

    void OnAddItem(ItemOperationAddItem ItemData)
    {
        if (ItemData == null) return;

        // Only additions whose target unit is the player change this bag; additions for other unit
        // types are dropped.
        switch (ItemData.unitID.type)
        {
            case zenvodor.app.unit.UnitType.UNITTYPE_PLAYER:
                OnAddItemToPlayer(ItemData.item_info); break;
        }
    }
    void OnAddItemToPlayer(NotifyItemListElem itemInfo)
    {
        if (itemInfo == null) return;
        
        // An add for a slot that is already filled is logged and dropped, so the existing item is
        // kept and no ADD_ITEM event is sent.
        if (m_InfoDic.ContainsKey(itemInfo.slot_idx))
        {
            Debug.LogError("[lena]添加道具到角色=OnAddItemToPlayer [" + itemInfo.slot_idx + "] 此位置已经有道具,不允许添加");
            return;
        }
        m_InfoDic.Add(itemInfo.slot_idx, new DataItemInfo(itemInfo));
        // Listeners get the item type index, not the DataItemInfo.
        SendEvent(GameEvent.EventItem.ADD_ITEM, itemInfo.item_type_idx);
    }


    void OnUpdateAmount(ItemOperationAmountUpdate ItemData)
    {
        if (ItemData == null) return;

        // As with additions, only amount changes for the player are applied here.
        switch (ItemData.obj_id.type)
        {
            case zenvodor.app.unit.UnitType.UNITTYPE_PLAYER:
                OnUpdateAmoutToPlayer(ItemData); break;
        }
    }
    //更新某个道具数量
    void OnUpdateAmoutToPlayer(ItemOperationAmountUpdate ItemData)
    {
        if (ItemData == null) return;
        DataItemInfo info;
        if (m_InfoDic.TryGetValue(ItemData.slot,out info) == false)
        {
            Debug.LogError("更新(角色)某个道具数量=OnUpdateAmoutToPlayer [" + ItemData.slot + "] 此位置不存在道具");
            return;
        }

        // A new stack count of 0 removes the slot and sends DEL_ITEM instead of UPDATE_ITEM_COUNT.
        // For example, count 3 updates the stack, while count 0 empties slot ItemData.slot.
        if (ItemData.stackable_count == 0)
        {
            OnDelItemByPlayer(ItemData.slot);
        }
        else
        {
            // Updates the same object that TryGetValue returned, so listeners reading info after
            // the event see the new count.
            m_InfoDic[ItemData.slot].UpdateItemCount(ItemData.stackable_count);

            SendEvent(GameEvent.EventItem.UPDATE_ITEM_COUNT, info.id);
        }
    }
    void OnUpdatePos(zenvodor.app.item.ItemAction action, ItemOperationPositionUpdate ItemData)
    {
        // Only the equip action is handled. The item leaves the player's source slot and is not
        // added anywhere in this bag; other actions leave the bag unchanged.
        switch (action)
        {
            case zenvodor.app.item.ItemAction.ITEM_ACTION_EQUIP:
                switch (ItemData.src_unit.type)
                {
                    case zenvodor.app.unit.UnitType.UNITTYPE_PLAYER:
                        OnDelItemByPlayer(ItemData.src_slot); break;
                }
                break;
        }
    }
    void OnDelItemByPlayer(uint slot)
    {
        DataItemInfo info;
        if (m_InfoDic.TryGetValue(slot, out info) == false)
        {
            Debug.LogError("删除角色身上某个道具=OnDelItemByPlayer [" + slot + "] 此位置不存在道具");
            return;
        }
        // Removal happens before the event, so a listener querying the bag during DEL_ITEM no
        // longer finds the slot.
        m_InfoDic.Remove(slot);
        SendEvent(GameEvent.EventItem.DEL_ITEM, info.id);
    }
    void OnUpdateData(ItemOperationDataUpdate itemData)
    {
        if (itemData == null) return;
        
        // Only data changes on the player's items are applied; other unit types are ignored.
        switch (itemData.unitID.type)
        {
            case zenvodor.app.unit.UnitType.UNITTYPE_PLAYER:
                OnUpdateDataByPlayer(itemData.item_info); break;
        }
    }

    //更新某个道具数据
    void OnUpdateDataByPlayer(NotifyItemListElem itemInfo)
    {
        if (itemInfo == null) return;

        DataItemInfo info;
        if (m_InfoDic.TryGetValue(itemInfo.slot_idx, out info) == false)
        {
            Debug.LogError("更新角色身上某个道具数据=OnUpdateDataByPlayer [" + itemInfo.slot_idx + "] 此位置不存在道具");
            return;
        }

        // Updates in place, so any cached list holding this object already shows the new data; the
        // event passes the whole DataItemInfo.
        info.UpdateItemElem(itemInfo);
        SendEvent(GameEvent.EventItem.UPDATE_ITEM_DATA, info);
    }
    /// <summary>
    /// Sets every existing per-sort flag to the given value. Sort keys not yet requested get their
    /// flag when GetItemListBySort first adds them.
    /// </summary>
    void SetNeedUpdateSort(bool bo)
    {
        // Keys are copied out first, because writing to the dictionary while it is being
        // enumerated can throw InvalidOperationException.
        List<uint> list=new List<uint>();
        foreach (var item in m_boDic)
        {
            list.Add(item.Key);
        }
        for (int i = 0; i < list.Count; i++)
        {
            m_boDic[list[i]] = bo;
        }
    }
    /// <summary>
    /// 获取道具info
    /// </summary>
    /// <param name="Slot"></param>
    /// <returns></returns>
    public DataItemInfo GetItemInfo(ushort Slot)
    {
        DataItemInfo info;
        if (m_InfoDic.TryGetValue(Slot, out info))
        {
            return info;
        }
        return null;
    }
    /// <summary>
    /// 获取使用物品数量
    /// </summary>
    /// <returns></returns>
    public int GetItemCount()
    {
        return m_InfoDic.Count;
    }
    /// <summary>
    /// 获取可使用物品数量
    /// </summary>
    /// <returns></returns>
    public int GetCanUsePos()
    {
        // Free capacity of the fixed 100-slot bag; for example, 37 items give 63. It counts
        // dictionary entries, not stack amounts.
        return 100 - GetItemCount();
    }
    /// <summary>
    /// 根据道具ID判断背包是否有此道具
    /// </summary>
    /// <param name="ItemID"></param>
    /// <returns></returns>
    public bool GetIsHasItem(uint ItemID)
    {
        // Linear scan that matches on DataItemInfo.id and returns on the first match.
        foreach (var item in m_InfoDic.Keys)
        {
            if (m_InfoDic[item].id == ItemID)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获取背包里物品数量
    /// </summary>
    /// <param name="ItemID"></param>
    /// <returns></returns>
    public int GetHasItemCount(uint ItemID)
    {
        int count = 0;
        foreach (var item in m_InfoDic.Keys)
        {
            if (m_InfoDic[item].id == ItemID)
            {
                // Adds up the amounts of every stack with this ID; for example, stacks of 3 and 4
                // give 7.
                count += (int)m_InfoDic[item].elem.amount;
            }
        }
        return count;
    }
    /// <summary>
    /// 获取是否背包有足够数量的物品
    /// </summary>
    /// <param name="ItemID"></param>
    /// <param name="NeedCount"></param>
    /// <returns></returns>
    public DataItemInfo GetEnoughItemCount(uint ItemID, int NeedCount)
    {
        DataItemInfo info;
        foreach (var key in m_InfoDic.Keys)
        {
            info = m_InfoDic[key];
            // Returns the first single stack that alone holds NeedCount. Amounts are not summed,
            // so stacks of 3 and 3 with NeedCount 5 give null even though GetHasItemCount reports
            // 6.
            if (info.id == ItemID && info.elem.amount >= NeedCount)
            {
                return info;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取可用位置
    /// </summary>
    /// <returns></returns>
    public int GetUseSlot()
    {
        // Returns the lowest free slot in 0..99; for example, with slots 0, 1 and 3 filled it
        // returns 2. It returns -1 when all 100 are taken.
        for (int i = 0; i < 100; i++)
        {
            DataItemInfo itemInfo;
            if (m_InfoDic.TryGetValue((uint)i, out itemInfo) == false)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// 获取背包所有道具info
    /// </summary>
    /// <returns></returns>
    public List<DataItemInfo> GetAllItemData()
    {
        // While no handler has marked the data stale, the same list instance is returned without
        // rescanning.
        if (m_needUpdate == false)
        {
            return m_tmpList;
        }
        m_needUpdate = false;

        m_tmpList.Clear();
        foreach (var key in m_InfoDic.Keys)
        {
            DataItemInfo Info = m_InfoDic[key];
            m_tmpList.Add(Info);
        }

        // Rebuilt entries are ordered with DataItemInfoSort before the shared list is returned.
        m_tmpList.Sort(new DataItemInfoSort());
        return m_tmpList;
    }
    /// <summary>
    /// 获取道具slot根据道具大小分类//(特殊类型5，碎片类型2，蓝宝石3，其他道具4)
    /// </summary>
    /// <param name="MainType"></param>
    /// <param name="SubType"></param>
    /// <returns></returns>
    public List<int> GetListByMainSubType(uint MainType, uint SubType)
    {
        List<int> list = new List<int>();
        foreach (var key in m_InfoDic.Keys)
        {
            DataItemInfo Info = m_InfoDic[key];
            // Items without an itemConfig can never match a type filter and are skipped.
            if (Info.itemConfig != null)
            {
                if (m_InfoDic[key].itemConfig.MainType == MainType && m_InfoDic[key].itemConfig.SubType == SubType)
                {
                    // Returns slot indexes, not DataItemInfo objects, matching both MainType and
                    // SubType exactly.
                    list.Add((int)Info.slot);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// 根据类型获取道具列表
    /// </summary>
    /// <param name="MainType"></param>
    /// <param name="SubType"></param>
    /// <returns></returns>
    public List<DataItemInfo> GetItemList(uint MainType, uint SubType)
    {
        // MainType 0 together with SubType 0 means every item and returns the shared sorted cache.
        // Any other pair returns a new, unsorted list.
        if (MainType == 0 && SubType == 0)
        {
            return GetAllItemData();
        }
        List<DataItemInfo> list = new List<DataItemInfo>();
        foreach (var key in m_InfoDic.Keys)
        {
            DataItemInfo Info = m_InfoDic[key];
            if (Info.itemConfig != null)
            {
                if (m_InfoDic[key].itemConfig.MainType == MainType && m_InfoDic[key].itemConfig.SubType == SubType)
                {
                    list.Add(Info);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// 根据类型弄排序获取道具列表
    /// </summary>
    /// <returns></returns>
    public List<DataItemInfo> GetItemListBySort(uint Sort)
    {
        // Sort 0 means every item and returns the shared sorted cache of GetAllItemData.
        if (Sort == 0)
        {
            return GetAllItemData();
        }

        bool isUpdate;
        // The first request for a sort key registers a stale flag so the list is built now. A
        // known key whose flag is false returns its cached list unchanged.
        if (m_boDic.TryGetValue(Sort, out isUpdate) == false ) 
        {
            m_boDic.Add(Sort, true);
        }
        else  if (m_boDic[Sort] == false)
        {
            return m_listBySortDic[Sort];
        }
        // The flag is cleared before rebuilding; the next message handler sets it back to true
        // through SetNeedUpdateSort.
        m_boDic[Sort] = false;

        List<DataItemInfo> list;
        if (m_listBySortDic.TryGetValue(Sort, out list) == false)
        {
            list = new List<DataItemInfo>();
            m_listBySortDic.Add(Sort, list);
        }

        // The cached list is refilled in place, so a caller that kept the previous result sees the
        // new contents. Items are matched on itemConfig.ParamType and are not sorted.
        list.Clear();
        foreach (var key in m_InfoDic.Keys)
        {
            DataItemInfo Info = m_InfoDic[key];
            if (Info.itemConfig != null)
            {
                if (m_InfoDic[key].itemConfig.ParamType == Sort)
                {
                    list.Add(Info);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// 根据物品id获取道具列表
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public List<DataItemInfo> GetItemList(uint ID)
    {
        List<DataItemInfo> list = new List<DataItemInfo>();
        foreach (var key in m_InfoDic.Keys)
        {
            DataItemInfo Info = m_InfoDic[key];
            if (Info.itemConfig != null)
            {
                // Matches on the config's ID rather than on DataItemInfo.id and returns every
                // matching stack in a new list.
                if (m_InfoDic[key].itemConfig.ID == ID)
                {
                    list.Add(Info);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// 根据物品id获取道具info
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public DataItemInfo GetItemInfo(int ID)
    {
        // Returns the first item whose config ID matches. The int parameter type is what separates
        // this overload from the slot lookup above.
        foreach (var key in m_InfoDic.Keys)
        {
            DataItemInfo Info = m_InfoDic[key];
            if (Info.itemConfig != null)
            {
                if (m_InfoDic[key].itemConfig.ID == ID)
                {
                    return Info;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 请求使用道具 
    /// </summary>
    public void ReqUseItem(DataItemInfo info, ushort count = 1, bool showWarn = true)
    {
        // If the check fails it may already have shown a tip, and no request is sent.
        if (CanUseItem(info, showWarn) == false) return;

        UseDstObject use_obj = new UseDstObject();
        use_obj.dst_type = zenvodor.app.item.UseDstObjectType.USE_DST_OBJECT_TYPE_CHARACTER;
        // The use target is always the player's own character, identified by the current user's
        // ID.
        use_obj.unit_id.innerUnion.player.char_idx = DataUserManager.Singleton().GetUserInfo().ID;

        ItemNetManager.Instance.ReqUseItem(1, info.slot, use_obj, count);
    }
    /// <summary>
    /// 请求卖道具
    /// </summary>
    /// <param name="info"></param>
    public void ReqSellItem(DataItemInfo info, bool showWarn = true)
    {
        if (CanSellItem(info, showWarn) == false) return;
        // Sells the whole stack: the full amount is cast to ushort and sent together with the
        // item's group and slot.
        ItemNetManager.Instance.ReqItemSell(info.elem.group, info.elem.slot_idx, info.id, (ushort)info.elem.amount);
    }
    /// <summary>
    /// 请求分解道具
    /// </summary>
    /// <param name="info"></param>
    public void ReqItemSeparate(DataItemInfo info, bool showWarn = true)
    {
        if (CanSeparateItem(info, showWarn) == false) return;
        // The separate rule ID comes from the item config's function values, so itemConfig must be
        // set for any item that passes CanSeparateItem.
        uint rule = info.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SEPARATE_RULE_ID);
        ItemNetManager.Instance.ReqItemSeparate(rule, info.elem.group, info.elem.slot_idx);
    }
    #region //使用      SellItem  Separate
    /// <summary>
    /// 检测可不可以使用物品
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool CanUseItem(DataItemInfo info,bool showWarn)
    {
        string warnStr=string.Empty;
        if (info == null)
        {
            if (showWarn)
            {
                warnStr = Localization.Get("ITEM_1");
                TipManager.Instance.ShowTip(warnStr);
            }
            return false;
        }
        // Checks run in order and the first failure shows its own tip, so a null item never
        // reaches the league-ticket check. The ticket is refused while the user's
        // league_ticket_flag is nonzero.
        if (info.id == DataConfigGame.BigLeagueTicketID && DataUserManager.Singleton().GetUserInfo().league_ticket_flag != 0)
        {
            if (showWarn)
            {
                warnStr = Localization.Get("BIG_LEAGUE_8");
                TipManager.Instance.ShowTip(warnStr);
            }
            return false;
        }
        if (info.isUseToInvalid)
        {
            if (showWarn)
            {
                warnStr = Localization.Get("ITEM_2");
                TipManager.Instance.ShowTip(warnStr);
            }

            return false;
        }
        // An item that opens into OpenNeedBox items needs that many free slots; for example, 5
        // needed with 3 free is refused. A value of 0 skips the check.
        if (info.OpenNeedBox != 0 && info.OpenNeedBox>GetCanUsePos())
        {
            if (showWarn)
            {
                warnStr = Localization.Get("ITEM_3");
                TipManager.Instance.ShowTip(warnStr);
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// 检测可不可以卖物品
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool CanSellItem(DataItemInfo info,bool showWarn)
    {
        string warnStr = string.Empty;
        if (info == null)
        {
            if (showWarn)
            {
                warnStr = Localization.Get("ITEM_4");
                TipManager.Instance.ShowTip(warnStr);
            }
            return false;
        }
        // Only isSell decides; nothing here checks the amount or the slot.
        if (info.isSell == false)
        {
            if (showWarn)
            {
                warnStr = Localization.Get("ITEM_5");
                TipManager.Instance.ShowTip(warnStr);
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// 检测可不可以分解物品
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool CanSeparateItem(DataItemInfo info,bool showWarn=true)
    {
        string warnStr = string.Empty;
        if (info == null)
        {
            if (showWarn)
            {
                warnStr = Localization.Get("ITEM_4");
                TipManager.Instance.ShowTip(warnStr);
            }
            return false;
        }
        if (info.canSeparate == false)
        {
            if (showWarn)
            {
                warnStr = Localization.Get("ITEM_6");
                TipManager.Instance.ShowTip(warnStr);
            }
            return false;
        }

        // Same free-slot rule as CanUseItem but without the 0 guard. An OpenNeedBox of 0 passes as
        // long as GetCanUsePos is not negative.
        if (GetCanUsePos() < info.OpenNeedBox)
        {
            if (showWarn)
            {
                warnStr = Localization.Get("ITEM_3");
                TipManager.Instance.ShowTip(warnStr);
            }
            return false;
        }
        return true;
    }
    #endregion

    #region//检查车辆防具  涂装

    public void CheckItemToCar(DataItemInfo info)
    {
        // Only items whose config SubType is 27 are handled; any other item does nothing.
        if (info.itemConfig.SubType == 27)
        {
            // The target car comes from the item config's car-ID function value and is looked up
            // before anything else. A missing car config logs an error and stops.
            uint car_id = info.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_CAR_ID);
            string tipStr = string.Empty;
            CarConfigInfo carinfo = DataConfigCar.Singleton().getCarConfigInfo(car_id);
            if (carinfo == null)
            {
                LogManager.LogError("car_cfg is null,id = " + car_id);
                return;
            }
            if (car_id != 0)
            {
                bool bo_hascar = DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(car_id);
                // If the user does not own the car, the tip's two buttons go to
                // OnHandItemIsCarPoint with this item as the callback object.
                if (bo_hascar == false)
                {
                    tipStr = string.Format(Localization.Get("ITEM_11"), carinfo.Name);
                    TipManager.Instance.ShowTip(tipStr, OnHandItemIsCarPoint, new string[] { Localization.Get("ITEM_12"), Localization.Get("ITEM_13") }, info);
                }
                else
                {
                    DataCarInfo user_carinfo = DataUserManager.Singleton().GetUserCarPort().GetCarDataWithCarID(car_id);
                    uint shop_id = info.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SHOP_ID);

                    // The item's shop-ID function value is used as the key into the car paint
                    // config.
                    CarPaintConfigInfo paint_cfginfo = DataConfigCarPaint.Singleton().getConfigInfo(shop_id);
                    if (paint_cfginfo == null)
                    {
                        LogManager.LogError("paint_cfg is null,id = " + shop_id);
                        return;
                    }
                    // If the owned car already has this paint with the forever time type, the item
                    // info box is shown instead of a tip.
                    for (int a = 0; a < user_carinfo.m_PaintInfo.elems.Length; a++)
                    {
                        if (user_carinfo.m_PaintInfo.elems[a].paint_time_type == ECarPaintTimeType.eCarPaintType_Forever
                            && paint_cfginfo.ID == user_carinfo.m_PaintInfo.elems[a].paint_idx)
                        {
                            ShowUIInfo ui = new ShowUIInfo();
                            ui.UIName = "UIItemInfoBox";
                            ui.pSender = info;
                            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, ui);
                            return;
                        }
                    }
                    tipStr = string.Format(Localization.Get("ITEM_14"), carinfo.Name, paint_cfginfo.Name);
                    // An owned car without this permanent paint gets a tip whose buttons go to
                    // OnHandItemNotCarPoint, where the second button uses the item.
                    TipManager.Instance.ShowTip(tipStr, OnHandItemNotCarPoint, new string[] { Localization.Get("ITEM_12"), Localization.Get("ITEM_15") }, info);
                }

            }
        }
    }
    public bool IsHasPaint(DataItemInfo item_info)
    {
        // Runs the same lookups as CheckItemToCar without any UI. It returns true only when the
        // user owns the car and that car has this paint with the forever time type; any missing
        // config or other SubType gives false.
        if (item_info.itemConfig.SubType == 27)
        {
            uint car_id = item_info.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_CAR_ID);
            string tipStr = string.Empty;
            CarConfigInfo carinfo = DataConfigCar.Singleton().getCarConfigInfo(car_id);
            if (carinfo == null)
            {
                LogManager.LogError("car_cfg is null,id = " + car_id);
                return false;
            }
            bool bo_hascar = DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(car_id);
            if (bo_hascar == false)
            {
                return false;
            }
            else 
            {
                DataCarInfo user_carinfo = DataUserManager.Singleton().GetUserCarPort().GetCarDataWithCarID(car_id);
                uint shop_id = item_info.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SHOP_ID);

                CarPaintConfigInfo paint_cfginfo = DataConfigCarPaint.Singleton().getConfigInfo(shop_id);
                if (paint_cfginfo == null)
                {
                    LogManager.LogError("paint_cfg is null,id = " + shop_id);
                    return false;
                }
                for (int a = 0; a < user_carinfo.m_PaintInfo.elems.Length; a++)
                {
                    if (user_carinfo.m_PaintInfo.elems[a].paint_time_type == ECarPaintTimeType.eCarPaintType_Forever
                        && paint_cfginfo.ID == user_carinfo.m_PaintInfo.elems[a].paint_idx)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    void OnHandItemIsCarPoint(int index, object vObj)
    {
        // vObj is the DataItemInfo passed through the tip in CheckItemToCar. The config is looked
        // up again from the item ID before either button is handled.
        DataItemInfo info = (DataItemInfo)vObj;
        if (info == null)
        {
            LogManager.LogError("item_info is null");
            return;
        }
        ItemConfigInfo item_cfginfo = DataConfigItem.Singleton().getItemConfigInfo(info.id);
        if (item_cfginfo == null)
        {
            LogManager.LogError("item_cfg is null,id = " + info.id);
            return;
        }
        if (index == 0)   //预览涂装
        {
            uint shop_id = item_cfginfo.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SHOP_ID);
            // The same shop-ID function value is used here as a shop config key, and the shop
            // entry is what the car preview UI receives.
            ShopConfigInfo conInfo = DataConfigShop.Singleton().getShopConfigInfo(shop_id);
            if (conInfo == null)
            {
                LogManager.LogError("shop_cfg is null,id = " + shop_id);
                return;
            }
            ShowUIInfo ui = new ShowUIInfo();
            ui.UIName = "UIPreviewCar";
            ui.pSender = conInfo;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, ui);
        }
        else if (index == 1)
        {
            // The second button opens the car purchase UI with the car ID taken from the item's
            // own itemConfig.
            uint car_id = info.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_CAR_ID);
            ShowUIInfo ui = new ShowUIInfo();
            ui.UIName = "Main_UIBuyCarInterface";
            ui.pSender = car_id;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, ui);
        }
    }

    void OnHandItemNotCarPoint(int index, object vObj)
    {
        DataItemInfo info = (DataItemInfo)vObj;
        if (info == null)
        {
            LogManager.LogError("item_info is null");
            return;
        }
        ItemConfigInfo item_cfginfo = DataConfigItem.Singleton().getItemConfigInfo(info.id);
        if (item_cfginfo == null)
        {
            LogManager.LogError("item_cfg is null,id = " + info.id);
            return;
        }
        // Button 0 previews the paint the same way as in OnHandItemIsCarPoint.
        if (index == 0)   //预览涂装
        {
            uint shop_id = item_cfginfo.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SHOP_ID);
            ShopConfigInfo conInfo = DataConfigShop.Singleton().getShopConfigInfo(shop_id);
            if (conInfo == null)
            {
                LogManager.LogError("shop_cfg is null,id = " + shop_id);
                return;
            }
            ShowUIInfo ui = new ShowUIInfo();
            ui.UIName = "UIPreviewCar";
            ui.pSender = conInfo;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, ui);
        }
        else if (index == 1)
        {
            // 道具 -> 道具使用
           ReqUseItem(info);
        }
    }

    void OnHandItemSell(int index, object vObj)
    {
        // Only button 0 sells; the sell goes through ReqSellItem, so CanSellItem and its tip still
        // apply.
        if (index == 0)
        {
            Instance.ReqSellItem((DataItemInfo)vObj);
        }
    }


    #endregion

}
