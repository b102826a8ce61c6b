/*
 * Keeps the client-side copy of the player's rune bag and rune cells, and turns server replies
 * into local state, tips and rune events. Full list and cell replies rebuild both collections.
 * Operate results and attach pushes patch single entries and then rebuild the public list from the
 * dictionary. Each public list is paired with a dictionary keyed by rune id or cell id, and the
 * two hold the same RuneInfo objects. Request methods run a Can* check first and then forward to
 * RuneNetManager. The selection helpers work on copies, so filtering a bag view never changes the
 * stored counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.ss2c;
using zenvodor.app.rune;
using static zenvodor.protocol.c2ss;


public class RuneDataManager : DataUserBase
{
    //热更秘件开放后只能选用历史数据测试界面
    private bool isTestCell = false;
    /// <summary>
    /// Test flags are cleared by SetIsInit(false) together with the collections.
    /// </summary>
    private bool isTestPack = false;

    //已经获得的秘件
    public List<RuneInfo> mRuneList = new List<RuneInfo>();
    /// <summary>
    /// Keyed by rune id. Handlers rebuild mRuneList from this dictionary's values, so after a
    /// change the list follows dictionary order, not arrival order.
    /// </summary>
    private Dictionary<uint, RuneInfo> mRuneDic = new Dictionary<uint, RuneInfo>();

    //所有的镶嵌槽
    public List<RuneCellInfo> mCellList = new List<RuneCellInfo>();
    //<CellId, data>
    private Dictionary<uint, RuneCellInfo> mCellDic = new Dictionary<uint, RuneCellInfo>();

    /// <summary>
    /// Each construction overwrites the static instance, so Instance returns the most recently
    /// constructed manager.
    /// </summary>
    public RuneDataManager()
    {
        m_instance = this;
    }

    private static RuneDataManager m_instance = null;
    public static RuneDataManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Passing false empties all four collections and re-arms TestCellList, so the next login
    /// starts with no bag or cell data.
    /// </summary>
    public override void SetIsInit(bool IsInit)
    {
        base.SetIsInit(IsInit);

        if (IsInit == false)
        {
            mCellList.Clear();
            mRuneList.Clear();
            mCellDic.Clear();
            mRuneDic.Clear();

            isTestCell = false;
            isTestPack = false;
        }
    }

    /// <summary>
    /// Handlers are registered before the manager marks itself initialised. OnDisable only
    /// unregisters them and leaves the data and init flag as they are.
    /// </summary>
    private void OnEnable()
    {
        RegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_RUNE_LIST, OnRuneList);
        RegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_RUNE_CELL, OnRuneCell);
        RegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_RUNE_OPERATE_RESULT, OnRuneOperateResult);
        RegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_RUNE_OPERATE_ATTACH, OnRuneOperateAttach);

        SetIsInit(true);
    }

    private void OnDisable()
    {
        UnRegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_RUNE_LIST, OnRuneList);
        UnRegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_RUNE_CELL, OnRuneCell);
        UnRegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_RUNE_OPERATE_RESULT, OnRuneOperateResult);
        UnRegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_RUNE_OPERATE_ATTACH, OnRuneOperateAttach);
    }

    #region Socket

    //背包
    private object OnRuneList(object pSender)
    {
        // A reply of any other type is ignored. A matching reply replaces the whole bag rather
        // than merging into it.
        var msg = pSender as RepRuneList;
        if (msg != null)
        {
            mRuneDic.Clear();
            mRuneList.Clear();

            // If the message repeats a rune_idx, the list gets both entries while the dictionary
            // keeps the later one.
            for (int idx = 0; idx < msg.amount; idx++)
            {
                RuneInfo info = new RuneInfo();
                info.id = msg.itemList[idx].rune_idx;
                info.count = msg.itemList[idx].rune_count;

                mRuneList.Add(info);
                mRuneDic[info.id] = info;
            }
        }

        return null;
    }

    //镶嵌槽
    private object OnRuneCell(object pSender)
    {
        // Replaces every cell. RuneCellInfo.Init sets a rune only for cells whose fix_rune_idx is
        // nonzero.
        var msg = pSender as RepRuneCellList;
        if (msg != null)
        {
            mCellDic.Clear();
            mCellList.Clear();
            for (int idx = 0; idx < msg.amount; idx++)
            {
                RuneCellInfo info = new RuneCellInfo();
                info.Init(msg.itemList[idx]);

                mCellList.Add(info);
                mCellDic[info.cell_idx] = info;
            }
        }

        return null;
    }

    //镶嵌操作
    private object OnRuneOperateResult(object pSender)
    {
        // Errors are handled first and return early, so a failed operation never changes cell or
        // bag state.
        var msg = pSender as RepRuneOperateResult;
        if (msg != null)
        {
            string strMsg = string.Empty;

            #region 错误处理
            switch (msg.result)
            {
                case ResultErrorType.RUNE_ERROR_CELL_IDX: //镶嵌槽不存在
                    strMsg = Localization.Get("RUNE_TIP_4");
                    break;
                case ResultErrorType.RUNE_ERROR_CELL_LOCK: //镶嵌槽未处于锁定状态
                    strMsg = Localization.Get("RUNE_TIP_5");
                    break;
                case ResultErrorType.RUNE_ERROR_RUNE_IDX: //秘件不存在
                    strMsg = Localization.Get("RUNE_TIP_6");
                    break;
                case ResultErrorType.RUNE_ERROR_COMPOSE_LVL:// 秘件下级镶嵌槽级别不匹配
                    strMsg = Localization.Get("RUNE_TIP_7");
                    break;
                case ResultErrorType.cell_not_free: //镶嵌槽非自由镶嵌状态
                    strMsg = Localization.Get("RUNE_TIP_8");
                    break;
                case ResultErrorType.cell_is_fixed:  //镶嵌槽已镶嵌秘件
                    strMsg = Localization.Get("RUNE_TIP_9");
                    break;
                case ResultErrorType.RUNE_ERROR_WROLD_GRADE: //道士等级验证没通过
                    strMsg = Localization.Get("RUNE_TIP_10");
                    break;
                case ResultErrorType.vip_verify_failed:  //VIP等级验证没通过
                    strMsg = Localization.Get("RUNE_TIP_11");
                    break;
            }
            if (!string.IsNullOrEmpty(strMsg))
            {
                TipManager.Instance.ShowTip(strMsg);
                return null;
            }
            // Any nonzero result without its own tip above falls back to the generic TXT_27 text.
            if (msg.result != ResultErrorType.RUNE_ERROR_NONE)
            {
                strMsg = Localization.Get("TXT_27");
                TipManager.Instance.ShowTip(strMsg);
                return null;
            }
            #endregion

            //操作
            switch (msg.action)
            {
                case OperateType.RUNE_OPERATE_DEBLOCK:  //解锁镶嵌槽
                    // The unlocked cell replaces any stored entry. It carries only cell_idx and
                    // state_type, so its rune id stays 0 and its config stays null.
                    RuneCellInfo unlock_info = new RuneCellInfo();
                    unlock_info.cell_idx = msg.cell_idx;
                    unlock_info.state_type = msg.state_type;

                    UnlockCell(unlock_info);
                    break;
                case OperateType.RUNE_OPERATE_FIX:  //镶嵌
                    RuneCellInfo fix_info = GetCellInfo(msg.cell_idx);
                    if(fix_info == null)
                    {
                        LogManager.LogError("RuneCellInfo is null, id = " + msg.cell_idx);
                        break;
                    }
                    // An unknown cell is logged above and the operation is skipped.
                    fix_info.id = msg.rune_idx;
                    mCellDic[msg.cell_idx] = fix_info;
                    // Clearing before reassigning empties the old list object, so a caller still
                    // holding the previous mCellList reference sees an empty list.
                    mCellList.Clear();
                    mCellList = new List<RuneCellInfo>(mCellDic.Values);
                    SendEvent((uint)GameEvent.EventRune.EVE_OPERATE_FIX, fix_info);
                    break;
                case OperateType.RUNE_OPERATE_UNFIX: //卸下
                    RuneCellInfo unfix_info = GetCellInfo(msg.cell_idx);
                    // A found cell whose cell_idx is 0 is logged but still goes on to be cleared
                    // and reported.
                    if (unfix_info == null || unfix_info.cell_idx == 0)
                    {
                        LogManager.LogError("RuneCellInfo is null, id = " + msg.cell_idx);
                        if (unfix_info == null)
                            break;
                    }

                    // The cell is known to be present here, so indexing the dictionary is safe.
                    mCellDic[msg.cell_idx].ClearRune();
                    mCellList.Clear();
                    mCellList = new List<RuneCellInfo>(mCellDic.Values);
                    SendEvent((uint)GameEvent.EventRune.EVE_OPERATE_UNFIX, unfix_info);
                    break;
                case OperateType.RUNE_OPERATE_BUY: //购买
                    LogManager.Log("秘件购买 ------ id = " + msg.rune_idx);
                    // A purchase only shows a tip naming the bought unit. Bag counts are not
                    // touched here. If the unit has no config, no tip is shown.
                    MysticUnitCfgInfo c_info = DataConfigMysticUnit.Singleton().GetCfgInfo(msg.rune_idx);
                    if(c_info == null)
                    {
                        LogManager.LogError("MysticUnitCfgInfo is null,id = " + msg.rune_idx);
                        return null;
                    }
                    strMsg = string.Format(Localization.Get("RUNE_8"),c_info.Name);
                    TipManager.Instance.ShowTip(strMsg);
                    break;
                case OperateType.RUNE_OPERATE_COMPOSE: //合成
                    LogManager.Log("秘件合成 ------ id = " + msg.rune_idx);
                    SendEvent((uint)GameEvent.EventRune.EVE_OPERATE_COMPOSE, msg.rune_idx);
                    break;

                default:
                    break;
            }
        }

        return null;
    }

    //数量推送
    private object OnRuneOperateAttach(object pSender)
    {
        // Processes msg.num deltas in order. A CHANGE or DEL for an unknown rune logs and skips to
        // the next element, leaving the rest to be applied.
        var msg = pSender as RepRuneOperateList;
        if (msg != null)
        {
            RuneInfo oldInfo;
           
            for (int index = 0; index < msg.num; index++)
            {
                switch (msg.elems[index].attach_type)
                {
                    case AttachType.RUNE_OPERATE_ATTACH_DEBLOCK: 
                        RuneCellInfo unlock_info = new RuneCellInfo();
                        unlock_info.cell_idx = msg.elems[index].cell_idx;
                        unlock_info.state_type = msg.elems[index].state_type;

                        UnlockCell(unlock_info);
                        break;
                    case AttachType.RUNE_OPERATE_ATTACH_ADD:  //添加秘件
                        RuneInfo add = new RuneInfo();
                        add.id = msg.elems[index].rune_idx;
                        add.count = msg.elems[index].rune_count;

                        // The new entry is appended directly and is not rebuilt from the
                        // dictionary, so the list keeps arrival order for additions.
                        mRuneList.Add(add);
                        mRuneDic[add.id] = add;

                        SendEvent((uint)GameEvent.EventRune.EVE_OPERATE_DEBLOCK, add);
                        break;
                    case AttachType.RUNE_OPERATE_ATTACH_CHANGE:  //更新秘件数量
                        if(!mRuneDic.TryGetValue(msg.elems[index].rune_idx,out oldInfo))
                        {
                            LogManager.LogError("rune_info is null");
                            continue;
                        }

                        // The count is updated on the shared object, so the entry already in the
                        // dictionary changes as well. The list is rebuilt afterwards.
                        oldInfo.count = msg.elems[index].rune_count;
                        mRuneList.Clear();
                        mRuneList = new List<RuneInfo>(mRuneDic.Values);

                        SendEvent((uint)GameEvent.EventRune.EVE_OPERATE_ATTACH_CHANGE, oldInfo);
                        break;
                    case AttachType.RUNE_OPERATE_ATTACH_DEL:  //删除
                        if (!mRuneDic.TryGetValue(msg.elems[index].rune_idx, out oldInfo))
                        {
                            LogManager.LogError("rune_info is null");
                            continue;
                        }
                        // The removed object is still passed to listeners, so they can read its
                        // last id and count.
                        mRuneDic.Remove(msg.elems[index].rune_idx);
                        mRuneList.Clear();
                        mRuneList = new List<RuneInfo>(mRuneDic.Values);

                        SendEvent((uint)GameEvent.EventRune.EVE_OPERATE_ATTACH_DEL, oldInfo);
                        break;

                    default:
                        break;
                }
            }
        }

        return null;
    }

    #endregion

    /// <summary>
    /// The dictionary is updated and mCellList is rebuilt from it. A null argument is ignored.
    /// </summary>
    private void UnlockCell(RuneCellInfo info)
    {
        // Unlike the operate handlers, the old list is not cleared before the new one is assigned,
        // so a previously held reference keeps its earlier contents.
        if (info !=null)
        {
            mCellDic[info.cell_idx] = info;
            mCellList = new List<RuneCellInfo>(mCellDic.Values);
            SendEvent((uint)GameEvent.EventRune.EVE_OPERATE_DEBLOCK, info);
        }
    }

    /// <summary>
    /// 请求镶嵌信息
    /// </summary>
    public void ReqRuneList()
    {
        if (!CanReqRuneList())
            return;

        RuneNetManager.Instance.ReqRuneList();
    }

    /// <summary>
    /// 请求槽信息
    /// </summary>
    public void ReqRuneCell()
    {
        RuneNetManager.Instance.ReqRuneCell();
    }

    //解锁镶嵌槽
    public void ReqRuneCellDeblock(uint cell_idx, DeblockType deblock_type)
    {
        RuneNetManager.Instance.ReqRuneCellDeblock(cell_idx, deblock_type);
    }

    //镶嵌秘件
    public void ReqRuneFix(uint cell_idx, uint rune_idx)
    {
        // CanRuneFix returns true unconditionally, so every fix request is forwarded.
        if (!CanRuneFix(cell_idx, rune_idx))
            return;

        RuneNetManager.Instance.ReqRuneFix(cell_idx, rune_idx);
    }

    //卸下秘件
    public void ReqRuneUnfix(uint cell_idx)
    {
        // Blocks the request, with a tip, when the cell id is not in mCellDic.
        if (!CanRuneUnfix(cell_idx))
            return;

        RuneNetManager.Instance.ReqRuneUnfix(cell_idx);
    }

    //秘件购买
    public void ReqRuneBuy(uint rule_idx, byte expend_type, uint count)
    {
        // Only the currency check can block this. The count argument goes to the server unchecked.
        if (!CanRuneBuy(rule_idx, expend_type))
            return;

        RuneNetManager.Instance.ReqRuneBuy(rule_idx, expend_type, count);
    }

    //秘件合成
    public void ReqRuneCompose(List<RuneInfo> elems)
    {
        if (!CanRuneCompose(elems))
            return;

        RuneNetManager.Instance.ReqRuneCompose(elems);
    }

    public bool CanReqRuneList()
    {
        return true;
    }

    public bool CanRuneFix(uint cell_idx, uint rune_idx)
    {
        return true;
    }

    /// <summary>
    /// Checks only that the cell is known locally. It does not check whether a rune is fixed in it.
    /// </summary>
    public bool CanRuneUnfix(uint cell_idx, bool showWarn = true)
    {
        RuneCellInfo cell = GetCellInfo(cell_idx);
        string strMsg = string.Empty;
        if (cell == null)
        {
            if (showWarn)
            {
                strMsg = Localization.Get("RUNE_TIP_1");
                TipManager.Instance.ShowTip(strMsg);
            }
            return false;
        }
        return true;
    }

    public bool CanRuneBuy(uint rule_idx, byte expend_type, bool showWarn = true)
    {
        // An unknown shop rule is logged and blocks the purchase without a player tip.
        ShopConfigInfo shop_cfg = DataConfigShop.Singleton().getShopConfigInfo(rule_idx);
        if (shop_cfg == null)
        {
            LogManager.LogError("shop_cfg is null, id = " + rule_idx);
            return false;
        }

        // Buy_Value is read at the same index as Buy_Type. If expend_type matches no entry,
        // nothing is checked and the method returns true.
        for (int j = 0; j < shop_cfg.Buy_Type.Count; j++)
        {
            if (expend_type == shop_cfg.Buy_Type[j])
            {
                // The cost is treated as an ATTR reward of the matching type. For example,
                // Buy_Type [1, 2] with Buy_Value [50, 300] and expend_type 2 checks 300 of
                // attribute 2.
                if (!CostDataManager.CheckCostEnough(new RewardElemInfo { type = RewardType.ATTR, id = shop_cfg.Buy_Type[j], value = (uint)shop_cfg.Buy_Value[j] }, showWarn))
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// 秘件合成检测
    /// </summary>
    /// <returns></returns>
    public bool CanRuneCompose(List<RuneInfo> tmpList, bool showWarn = true)
    {
        // An empty or null list warns and fails. Otherwise the required count and the resource
        // cost come from the list entries' own configs.
        string strMsg = string.Empty;

        if (tmpList == null || tmpList.Count == 0)
        {
            if (showWarn)
            {
                strMsg = Localization.Get("RUNE_TIP_2");
                TipManager.Instance.ShowTip(strMsg);
            }
            return false;
        }

        uint LevelUpParamValue = 0;
        uint count = 0;
        RewardElemInfo cost = null;

        for (int i = 0; i < tmpList.Count; i++)
        {
            RuneInfo info = tmpList[i];
            if (info == null)
                continue;

            // The required count and cost are re-read from each entry until one has a nonzero
            // LevelUpParamValue. Only non-null entries are counted.
            if (LevelUpParamValue == 0)
            {
                LevelUpParamValue = info.config.LevelUpParamValue;
                cost = info.config.LevelUp_Resource;
            }

            count += 1;
        }

        // Cost runs before the count check, so a player who is short on both sees the cost warning
        // first.
        if (!CostDataManager.CheckCostEnough(cost, showWarn))
        {
            return false;
        }

        // For example, LevelUpParamValue 3 with two selected runes fails and shows RUNE_TIP_3 with
        // 3. Three or more selected runes pass.
        if (LevelUpParamValue > count)
        {
            if (showWarn)
            {
                strMsg = string.Format(Localization.Get("RUNE_TIP_3"), LevelUpParamValue);
                TipManager.Instance.ShowTip(strMsg);
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns null for any cell id not in mCellDic, which CanRuneUnfix and the fix/unfix handlers
    /// depend on.
    /// </summary>
    public RuneCellInfo GetCellInfo(uint cell_id) 
    {
        RuneCellInfo cell_info = null;
        if (mCellDic.TryGetValue(cell_id,out cell_info))
        {
            return cell_info;
        }
        return null;
    }

    public RuneInfo GetRuneInfo(uint rune_id)
    {
        RuneInfo rune_info = null;
        if(mRuneDic.TryGetValue(rune_id,out rune_info))
        {
            return rune_info;
        }
        return null;
    }

    public List<RuneInfo> SelectSameMainType(List<uint> selectType = null)
    {
        // With no filter, the live mRuneList is returned, not a copy.
        if (selectType == null)
            return mRuneList;

        List<RuneInfo> rtList = new List<RuneInfo>();
        for (int i = 0; i < mRuneList.Count; i++)
        {
            for (int select = 0; select < selectType.Count; select++)
            {
                // A rune is added once for each matching entry, so a repeated type in selectType
                // adds that rune twice.
                if (mRuneList[i].config.MainType == selectType[select])
                {
                    rtList.Add(mRuneList[i]);
                }
            }
        }

        return rtList;
    }

    public List<RuneInfo> ClearSelectRune(List<RuneInfo> compoundList, uint selectLv = 0, bool isChange = false)
    {
        // Works on copied entries, so the decrements below never change the real bag. For example,
        // bag {A:3, B:1} with compoundList [A, B] leaves {A:2}.
        Dictionary<uint, RuneInfo> copyDic = CopyRuneDic();
        for (int j = 0; j < compoundList.Count; j++)
        {
            RuneInfo info;
            uint id = compoundList[j].id;
            if (copyDic.TryGetValue(id, out info))
            {
                if (info.count > 1)
                {
                    info.count--;
                }
                else
                {
                    copyDic.Remove(id);
                }
            }
        }
        List<RuneInfo> bagList = new List<RuneInfo>(copyDic.Values);
        bagList = ClearMaxLevel(bagList);
        // The level filter is skipped when no level is given, or when a change involves a single
        // selected rune.
        if (selectLv == 0 || (isChange && compoundList.Count == 1))
        {
            return bagList;
        }

        return SelectSameLevel(bagList, selectLv);
    }

    List<RuneInfo> SelectSameLevel(List<RuneInfo> runeList, uint selectLevel)
    {
        if (selectLevel == 0)
            return runeList;

        List<RuneInfo> rtList = new List<RuneInfo>();
        for (int i = 0; i < runeList.Count; i++)
        {
            // Keeps only runes whose config level equals selectLevel exactly.
            if (runeList[i].Level == selectLevel)
            {
                rtList.Add(runeList[i]);
            }
        }

        return rtList;
    }

    List<RuneInfo> ClearMaxLevel(List<RuneInfo> runeList)
    {
        List<RuneInfo> tmpOtherRune = new List<RuneInfo>();
        for (int i = 0; i < runeList.Count; i++)
        {
            // Runes at or above RuneNotShowMaxLevel are dropped. The comparison is strict, so a
            // rune whose level equals the limit is hidden too.
            if (runeList[i].Level < DataConfigGame.RuneNotShowMaxLevel)
            {
                tmpOtherRune.Add(runeList[i]);
            }
        }

        return tmpOtherRune;
    }

    public Dictionary<uint, RuneInfo> CopyRuneDic()
    {
        Dictionary<uint, RuneInfo> copyDic = new Dictionary<uint, RuneInfo>();
        foreach (var info in mRuneDic.Values)
        {
            // Setting id on the copy repeats the config lookup, so copies have config while their
            // count stays independent of the originals.
            RuneInfo tmpInfo = new RuneInfo();
            tmpInfo.id = info.id;
            tmpInfo.count = info.count;
            copyDic.Add(tmpInfo.id, tmpInfo);
        }
        return copyDic;
    }

    public void TestPackList()
    {
    }


    public void TestCellList()
    {
        // Runs once until SetIsInit(false) resets the flag. It replaces any server cell data with
        // random cells.
        if (isTestCell)
            return;

        isTestCell = true;

        mCellList.Clear();
        mCellDic.Clear();

        //先随机开启的个数
        int tmpCfgCount = DataConfigMysticTree.Singleton().m_InfoList.Count;
        // The integer Random.Range excludes its upper bound, so between 1 and count minus 1 of the
        // tree entries are opened, in config order.
        int tmpCell = UnityEngine.Random.Range(1, tmpCfgCount);

        int typeCount = DataConfigMysticUnit.Singleton().m_InfoList.Count;
        //没有开启的随机成状态1
        for (int i = 0; i < tmpCell; i++)
        {
            RuneCellInfo info = new RuneCellInfo();

            MysticTreeCfgInfo treeInfo = DataConfigMysticTree.Singleton().m_InfoList[i];
            info.cell_idx = treeInfo.ID;

            // The roll gives 1 to 10. Rolls of 5 to 10 (six of ten) give a cell with a random unit
            // fixed in it, and rolls of 1 to 4 give an unlocked, empty cell.
            int tmpState = UnityEngine.Random.Range(1, 11);
            info.state_type = tmpState >= 5 ? CellStateType.CELL_STATE_FIXRUNE : CellStateType.CELL_STATE_UNLOCK;
            if (info.state_type == CellStateType.CELL_STATE_FIXRUNE)
            {
                info.id = DataConfigMysticUnit.Singleton().m_InfoList[UnityEngine.Random.Range(0, typeCount)].ID;
            }

            mCellList.Add(info);
            mCellDic[info.cell_idx] = info;
        }
    }
}
