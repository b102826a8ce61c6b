/*
 * Keeps the client's garage state: the owned cars keyed by a unique 64-bit id, the selected car,
 * cars newly unlocked by trophy gains, and half-price timers for the car shop. Between OnEnable
 * and OnDisable, handlers take server messages, cast the payload, update m_CarPortInfo, unlockCars
 * or m_CarShopData, and return null. The car-list message fills or refreshes the dictionary and
 * then marks the data initialised, while SetIsInit(false) empties the owned cars and the unlock
 * list. Lookups by car id (m_CarID) scan every entry, because the dictionary is keyed by the
 * unique id instead. Item-operation results rewrite single module slots of an owned car and raise
 * UI events and sounds.
 */
using System.Collections.Generic;
using UnityEngine;
using static GameEvent;

/// <summary>
/// Other code reads state through the public getters, and SwitchCar sends a select request to the
/// server.
/// </summary>
public class DataUserCarPort : DataUserBase
{
    /// <summary>
    /// 当前选中车辆ID
    /// </summary>
    public ulong m_CurrentSelectCarID;

    /// <summary>
    /// 是否刷新当前车辆信息
    /// </summary>
    bool IsRefreshCurrentCar;

    /// <summary>
    /// 车库中的车辆列表
    /// </summary>
    public Dictionary<ulong, DataCarInfo> m_CarPortInfo = new Dictionary<ulong, DataCarInfo>();

    /// <summary>
    /// Filled only by OnHandleUpdateCup when the trophy count crosses a car's unlock threshold.
    /// Emptied by ClearUnlockCarInfo or SetIsInit(false).
    /// </summary>
    public List<CarConfigInfo> unlockCars = new List<CarConfigInfo>();

    /// <summary>
    /// Holds at most one entry per car_idx, because both shop paths remove an existing entry before
    /// adding. time holds the half-price seconds left when the entry was received, and receiveTime
    /// is the whole-second Time.realtimeSinceStartup at that moment.
    /// </summary>
    public List<zenvodor.app.item.CarShopData> m_CarShopData = new List<zenvodor.app.item.CarShopData>();

    /// <summary>
    /// Passing false clears the owned cars and the unlock list, but it leaves m_CarShopData and
    /// m_CurrentSelectCarID unchanged.
    /// </summary>
    public override void SetIsInit(bool IsInit)
    {
        base.SetIsInit(IsInit);
        
        if (IsInit == false)
        {
            m_CarPortInfo.Clear();
            unlockCars.Clear();
        }
    }

    void OnEnable()
    {
        // This list must stay the same as the one in OnDisable. A handler left registered would
        // keep firing after the component is disabled.
        RegistEvent(WebEvent.kMSGIDX_RACE_CAR_LIST , OnHandleReceiveCarList);
        RegistEvent(WebEvent.kMSGIDX_RACE_CAR_PAINTING_UPDATE, OnHandleCarPaintUpdate);
        RegistEvent(WebEvent.kMSGIDX_RACE_CAR_ADD, OnHandeAddCar);
        RegistEvent(WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyCarResult);
        RegistEvent(WebEvent.kMSGIDX_REP_ITEM_OPERATION_RESULT, OnHandleReceiveUpdateItemInfo);
        RegistEvent(WebEvent.kMSGIDX_REP_CAR_SHOP_LIST_INFO, OnHandleCarShopInfo);
        // The shop-list reply and the shop-time message share one handler, which tells them apart
        // by runtime type.
        RegistEvent(WebEvent.kMSGIDX_REQ_CAR_SHOP_TIME, OnHandleCarShopInfo);
        // The listen id is the char-info-change base id offset by the cup field type, so this
        // handler only hears trophy-count changes. Its payload is the old cup value.
        RegistListen(WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.protocol.ss2c.CharInfoType.CHARINfO_CUR_CUP, OnHandleUpdateCup);
        RegistEvent(WebEvent.kMSGIDX_REP_SUPER_EJECT_TIMES, OnHandleSuperSpeedUPInfo);
        RegistEvent(WebEvent.kMSGIDX_RACE_CAR_SUIT_PAINT_LIST, OnHandleReceiveCarPaintList);
    }

    void OnDisable()
    {
        UnRegistEvent(WebEvent.kMSGIDX_RACE_CAR_LIST , OnHandleReceiveCarList);
        UnRegistEvent(WebEvent.kMSGIDX_RACE_CAR_PAINTING_UPDATE, OnHandleCarPaintUpdate);
        UnRegistEvent(WebEvent.kMSGIDX_RACE_CAR_ADD, OnHandeAddCar);
        UnRegistEvent(WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyCarResult);
        UnRegistEvent(WebEvent.kMSGIDX_REP_ITEM_OPERATION_RESULT, OnHandleReceiveUpdateItemInfo);
        UnRegistEvent(WebEvent.kMSGIDX_REP_CAR_SHOP_LIST_INFO, OnHandleCarShopInfo);
        UnRegistEvent(WebEvent.kMSGIDX_REQ_CAR_SHOP_TIME, OnHandleCarShopInfo);
        UnRegistListen(WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.protocol.ss2c.CharInfoType.CHARINfO_CUR_CUP, OnHandleUpdateCup);
        UnRegistEvent(WebEvent.kMSGIDX_REP_SUPER_EJECT_TIMES, OnHandleSuperSpeedUPInfo);
        UnRegistEvent(WebEvent.kMSGIDX_RACE_CAR_SUIT_PAINT_LIST, OnHandleReceiveCarPaintList);
    }

    object OnHandleBuyCarResult(object pSender)
    {
        return null;
    }

    object OnHandleSuperSpeedUPInfo(object pSender)
    {
        // A payload of the wrong type gives null and the message is ignored.
        zenvodor.protocol.ss2c.RepSuperEjectTimesList msg = pSender as zenvodor.protocol.ss2c.RepSuperEjectTimesList;
        if (msg == null)
            return null;

        for (int i = 0; i < msg.amount; i++)
        {
            // Cars are matched by car_tid against m_CarID, so the first owned car with that id is
            // updated. Entries for cars not owned are skipped.
            DataCarInfo temp = GetCarDataWithCarID(msg.elems[i].car_tid);
            if (temp == null)
                continue;

            temp.m_SuperSpeedUPTimes = msg.elems[i].times_list;
        }

        return null;
    }

    object OnHandleReceiveUpdateItemInfo(object pSender)
    {
        zenvodor.protocol.ss2c.RepItemOperationResult msg = pSender as zenvodor.protocol.ss2c.RepItemOperationResult;
        zenvodor.app.item.ItemAction rltTips = msg.action;
        // The element count comes from msg.amount, not from the array length.
        for (int i = 0; i < msg.amount; i++)
        {
            zenvodor.protocol.ss2c.RepItemOperationResultElem op = msg.elems[i];
            LogManager.Log("操作类型为：" + (int)op.op_type);
            switch (op.op_type)
            {
                case zenvodor.app.item.ItemOperationType.ITEM_OPERATION_TYPE_ADD_ITEM:
                    if (op.add_item.unitID.type == zenvodor.app.unit.UnitType.UNITTYPE_CAR)
                    {
                        // Only cars already in the garage are updated. Operations on other cars,
                        // or on non-car units, are dropped.
                        if (m_CarPortInfo.ContainsKey(op.add_item.unitID.innerUnion.car.car_idx))
                        {
                            DataCarInfo tempData = m_CarPortInfo[op.add_item.unitID.innerUnion.car.car_idx];
                            var modulePart = new zenvodor.protocol.ss2c.SRaceCarModulePart();
                            modulePart.type_idx = op.add_item.item_info.item_type_idx;
                            modulePart.exp = op.add_item.item_info.exp;
                            // An amount of zero means the slot was emptied, so both type_idx and
                            // exp are reset to 0.
                            if (op.add_item.item_info.amount == 0)
                            {
                                modulePart.type_idx = 0;
                                modulePart.exp = 0;
                            }
                            // Items in the master inventory group go to the main-unit slot at
                            // slot_idx. Every other group goes to the sub-unit slot.
                            if ((zenvodor.app.item.ItemGroupID)op.add_item.item_info.group == zenvodor.app.item.ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_MASTER)
                                tempData.UpdateMainUnitInfo(op.add_item.item_info.slot_idx, modulePart);
                            else
                                tempData.UpdateSubUnitInfo(op.add_item.item_info.slot_idx, modulePart);
                            m_CarPortInfo[op.add_item.unitID.innerUnion.car.car_idx] = tempData;
                            // Only the add operation shows a tip. The upgrade sound plays here for
                            // both groups.
                            TipManager.Instance.ShowTip(Localization.Get("ITEM_27"));
                            SoundManager.Singleton().m_SoundEffect.Play("Button_Upgrade");
                        }
                    }
                    
                    break;
                case zenvodor.app.item.ItemOperationType.ITEM_OPERATION_TYPE_AMOUNT_UPDATE:
                    if (op.update_amount.obj_id.type == zenvodor.app.unit.UnitType.UNITTYPE_CAR)
                    {
                        if (m_CarPortInfo.ContainsKey(op.update_amount.obj_id.innerUnion.car.car_idx))
                        {
                            DataCarInfo tempData = m_CarPortInfo[op.update_amount.obj_id.innerUnion.car.car_idx];
                            var modulePart = new zenvodor.protocol.ss2c.SRaceCarModulePart();
                            modulePart.type_idx = op.update_amount.item_type_idx;
                            // Amount updates carry no experience value, so the slot's exp is
                            // always written as 0.
                            modulePart.exp = 0;
                            if (op.update_amount.stackable_count == 0)
                            {
                                modulePart.type_idx = 0;
                                modulePart.exp = 0;
                            }
                            // The upgrade sound plays only for master-group slots.
                            // EVENT_UNPACK_SUB_UNIT is sent for both groups.
                            if (op.update_amount.group == zenvodor.app.item.ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_MASTER)
                            {
                                tempData.UpdateMainUnitInfo(op.update_amount.slot, modulePart);
                                SoundManager.Singleton().m_SoundEffect.Play("Button_Upgrade");
                            }
                            else
                                tempData.UpdateSubUnitInfo(op.update_amount.slot, modulePart);
                            m_CarPortInfo[op.update_amount.obj_id.innerUnion.car.car_idx] = tempData;
                            SendEvent(GameEvent.EventPart.EVENT_UNPACK_SUB_UNIT);
                        }
                    }
                    break;
                // Position changes need no garage update.
                case zenvodor.app.item.ItemOperationType.ITEM_OPERATION_TYPE_POSITION_CHANGE:
                    break;
                case zenvodor.app.item.ItemOperationType.ITEM_OPERATION_TYPE_DATA_CHANGE:
                    int unitIDtype = (int)op.item_data.unitID.type;
                    if (op.item_data.unitID.type == zenvodor.app.unit.UnitType.UNITTYPE_CAR)
                    {
                        if (m_CarPortInfo.ContainsKey(op.item_data.unitID.innerUnion.car.car_idx))
                        {
                            DataCarInfo tempData = m_CarPortInfo[op.item_data.unitID.innerUnion.car.car_idx];
                            var modulePart = new zenvodor.protocol.ss2c.SRaceCarModulePart();
                            modulePart.type_idx = op.item_data.item_info.item_type_idx;
                            modulePart.exp = op.item_data.item_info.exp;
                            // The same emptied-slot rule as the add case applies here.
                            if (op.item_data.item_info.amount == 0)
                            {
                                modulePart.type_idx = 0;
                                modulePart.exp = 0;
                            }
                            // Compares the part already in the slot with the incoming one before
                            // the slot is overwritten. Moving this below the Update calls would
                            // make old and new always match. Robot parts are read from m_MainUnit.
                            compareInfo(((zenvodor.app.item.ItemGroupID)op.item_data.item_info.group == zenvodor.app.item.ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_MASTER ? tempData.m_MainUnit : tempData.m_SubUnit)[(int)op.item_data.item_info.slot_idx].m_ID, op.item_data.item_info.item_type_idx, (zenvodor.app.item.ItemGroupID)op.item_data.item_info.group);
                            if ((zenvodor.app.item.ItemGroupID)op.item_data.item_info.group == zenvodor.app.item.ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_MASTER)
                                tempData.UpdateMainUnitInfo(op.item_data.item_info.slot_idx, modulePart);
                            else
                                tempData.UpdateSubUnitInfo(op.item_data.item_info.slot_idx, modulePart);
                            m_CarPortInfo[op.item_data.unitID.innerUnion.car.car_idx] = tempData;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        return null;
    }

    /// <summary>
    /// Reacts only when the slot's item type changed; equal ids produce no event and no sound. For
    /// the master group it clears isInMainUnitRePair and sends the main-unit up-star event. For any
    /// other group it looks up the config of the replaced part: if its StarsUp_Paper_Value is above
    /// 0 it sends the sub-unit up-star event, otherwise the upgrade event. For example, old 1001
    /// and new 1002, where 1001 has value 3, gives EVENT_UP_STAR_SUB_UNIT.
    /// </summary>
    void compareInfo(uint old_id, uint new_id, zenvodor.app.item.ItemGroupID group)
    {
        if (group == zenvodor.app.item.ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_MASTER)
        {
            if (new_id != old_id)
            {
                DataConfigGame.isInMainUnitRePair = false;
                SendEvent(GameEvent.EventPart.EVENT_UP_STAR_MAIN_UNIT);
                SoundManager.Singleton().m_SoundEffect.Play("Button_UpSuccess");
            }
        }
        else
        {
            if (new_id != old_id)
            {
                // Classification follows the outgoing part's config. A missing config counts as an
                // upgrade.
                SubUnitConfigInfo localData = DataConfigSubUnit.Singleton().getSubUnitConfigInfo(old_id);
                if (localData != null && localData.StarsUp_Paper_Value > 0)
                    SendEvent(GameEvent.EventPart.EVENT_UP_STAR_SUB_UNIT);
                else
                    SendEvent(GameEvent.EventPart.EVENT_UP_GRADE_SUB_UNIT);
                SoundManager.Singleton().m_SoundEffect.Play("Button_UpSuccess");
            }
        }
    }

    object OnHandleReceiveCarPaintList(object pSender)
    {
        // Stores the whole message as the car's paint list, keyed by unique id. An unknown car is
        // logged and ignored.
        zenvodor.protocol.ss2c.NotifyRaceCarSuitPaintList msg = pSender as zenvodor.protocol.ss2c.NotifyRaceCarSuitPaintList;
        if (msg == null)
            return null;

        DataCarInfo localData = GetCarDataWithUniID(msg.car_idx);
        if (localData == null)
        {
            Debug.LogError("未查询到用户拥有此车辆:" + msg.car_idx);
            return null;
        }

        localData.m_PaintInfo = msg;

        return null;
    }

    /// <summary>
    /// 处理接收车辆列表
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    object OnHandleReceiveCarList(object pSender)
    {
        zenvodor.protocol.ss2c.NotifyRaceCarList msg = pSender as zenvodor.protocol.ss2c.NotifyRaceCarList;

        //创建车辆信息
        m_CurrentSelectCarID = msg.curr_race_car_idx;

        for (int i = 0; i < msg.amount; i++)
        {
            // Cars already known are refreshed in place, and their cached paint list is dropped
            // until a new paint-list message arrives. Cars missing from the message stay in the
            // dictionary.
            if (m_CarPortInfo.ContainsKey(msg.elems[i].car_idx))
            {
                m_CarPortInfo[msg.elems[i].car_idx].UpdateCarInfo(msg.elems[i].car_idx, msg.elems[i].template_idx,
                    msg.elems[i].color, msg.elems[i].modules, msg.elems[i].parts, msg.elems[i].colorInfo);
                m_CarPortInfo[msg.elems[i].car_idx].m_PaintInfo = null;
            }
            else
                m_CarPortInfo.Add(msg.elems[i].car_idx, new DataCarInfo(msg.elems[i].car_idx,
                    msg.elems[i].template_idx,
                    msg.elems[i].color, msg.elems[i].modules, msg.elems[i].parts, msg.elems[i].colorInfo));
        }
        // Marks the data initialised only after the dictionary is filled. Passing true does not
        // clear anything.
        SetIsInit(true);
        return null;
    }

    /// <summary>
    /// 处理车辆外观信息更新
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    object OnHandleCarPaintUpdate(object pSender)
    {
        // The cast requires this exact message type, and carId must already be in m_CarPortInfo
        // for the indexer to succeed.
        zenvodor.protocol.ss2c.NotifyRaceCarPaintingUpdate msg = (zenvodor.protocol.ss2c.NotifyRaceCarPaintingUpdate)pSender;

        for(int nIndex = 0;nIndex<(int)msg.num;nIndex++)
        {
            zenvodor.protocol.ss2c.PaintRaceCarElemClientInfo item = msg.infoList[nIndex];
            // Each element overwrites the paint slot given by its pos.
            m_CarPortInfo[(ulong)msg.carId].UpdatePaintInfo((int)item.pos,item);
        }

        return null;
    }

    /// <summary>
    /// 处理添加车辆信息
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    object OnHandeAddCar(object pSender)
    {
        // A newly added car becomes the selected car, both here and for any reader that calls
        // GetCurCarData.
        zenvodor.protocol.ss2c.NotifyRaceCarADD msg = (zenvodor.protocol.ss2c.NotifyRaceCarADD)(pSender);

        m_CurrentSelectCarID = msg.car_idx;

        // The car's starting main and sub units come from its config entry, looked up by car_tid,
        // so that entry must exist.
        uint[] mainRobots = DataConfigCar.Singleton().getCarConfigInfo(msg.car_tid).MainUnit;

        uint[] subRobots = DataConfigCar.Singleton().getCarConfigInfo(msg.car_tid).SubUnit;

        if (!m_CarPortInfo.ContainsKey(msg.car_idx))
        {
            // New cars start with color 0.
            m_CarPortInfo.Add(msg.car_idx, new DataCarInfo(msg.car_idx, msg.car_tid, 0u, mainRobots, subRobots));
        }
        else
            m_CarPortInfo[msg.car_idx] = new DataCarInfo(msg.car_idx, msg.car_tid, 0u, mainRobots, subRobots);

        return null;
    }

    /// <summary>
    /// 处理接收车辆更新信息
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    object OnHandleReceiveUpdateCarInfo(object pSender)
    {
        return null;
    }

    /// <summary>
    /// 根据车辆ID选择车辆
    /// </summary>
    public void SwitchCar(uint CarID)
    {
        //如果有此车辆
        if (GetIsOwnCar(CarID))
        {
            //获取车辆唯一ID
            ulong UniID = GetCarDataWithCarID(CarID).m_UniID;

            // Selecting the car that is already selected sends no request.
            if (m_CurrentSelectCarID == UniID)
                return;

            zenvodor.protocol.c2ss.ReqSelectRaceCar temp = (zenvodor.protocol.c2ss.ReqSelectRaceCar)
                (new zenvodor.protocol.c2ss.ReqSelectRaceCar());
            temp.car_idx = UniID;
            // The local selection changes before the server replies. Readers see the new car at
            // once.
            m_CurrentSelectCarID = (ulong)temp.car_idx;
            //发送请求切换车辆
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_SELECT_RACE_CAR, temp);
        }
    }

    /// <summary>
    /// 检查是否包含此车辆
    /// </summary>
    /// <param name="CarID"></param>
    public bool GetIsOwnCar(uint CarID)
    {
        // A linear scan over all owned cars, matching on m_CarID rather than on the unique key.
        foreach (ulong uniID in m_CarPortInfo.Keys)
        {
            if (m_CarPortInfo[uniID].m_CarID == CarID)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true as soon as any one id in the list is owned, not only when all are. An empty
    /// list returns false.
    /// </summary>
    public bool GetIsOwnCarList(List<uint> CarIDList)
    {
        for (int i = 0; i < CarIDList.Count; i++)
        {
            foreach (ulong uniID in m_CarPortInfo.Keys)
            {
                if (m_CarPortInfo[uniID].m_CarID == CarIDList[i])
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取车辆数量
    /// </summary>
    /// <returns></returns>
    public int GetCarCount()
    {
        return m_CarPortInfo.Count;
    }

    /// <summary>
    /// 根据位置角标去数据
    /// </summary>
    /// <returns></returns>
    public DataCarInfo GetCarDataWithPos(int Pos)
    {
        // Pos counts entries in the dictionary's enumeration order, so with three cars Pos 2
        // returns the third one enumerated. A negative or out-of-range Pos returns null.
        int Indedx = 0;
        foreach (ulong nKey in m_CarPortInfo.Keys)
        {
            if (Indedx == Pos)
                return m_CarPortInfo[nKey];
            
            Indedx ++;
        }
        return null;
    }

    /// <summary>
    /// 用唯一编号拿车辆数据
    /// </summary>
    /// <returns></returns>
    public DataCarInfo GetCarDataWithUniID(ulong UniID)
    {
        if (m_CarPortInfo.ContainsKey(UniID))
        {
            return m_CarPortInfo[UniID];
        }
        return null;
    }

    /// <summary>
    /// 获取当前车辆数据
    /// </summary>
    /// <returns></returns>
    public DataCarInfo GetCurCarData()
    {
        // Returns null when the selected id is not in the garage, for example before any car list
        // or add message.
        if (m_CarPortInfo.ContainsKey(m_CurrentSelectCarID))
            return m_CarPortInfo[m_CurrentSelectCarID];
        return null;
    }

    /// <summary>
    /// 用车辆ID拿车辆数据
    /// </summary>
    /// <returns></returns>
    public DataCarInfo GetCarDataWithCarID(uint CarID)
    {
        // If several owned cars share a car id, the first one enumerated is returned.
        foreach (ulong uniID in m_CarPortInfo.Keys)
        {
            if (m_CarPortInfo[uniID].m_CarID == CarID)
                return m_CarPortInfo[uniID];
        }
        return null;
    }

    /// <summary>
    /// 设置当前选中的车辆uniID
    /// </summary>
    /// <param name="CarID"></param>
    public void SetCurrentSelectCarID(ulong CarID)
    {
        // Only changes local state. Unlike SwitchCar, it sends no request to the server.
        m_CurrentSelectCarID = CarID;
    }


    /// <summary>
    /// 获取当前选中车辆ID
    /// </summary>
    /// <returns></returns>
    public ulong GetCurrentSelectCarID()
    {
        return m_CurrentSelectCarID;
    }

    public int GetCouldBuyCarCount()
    {
        // Counts the purchasable config ids the player does not own. For the list {1, 2, 3} with
        // car 2 owned, the result is 2.
        List<uint> couldBuyIds = DataConfigCar.Singleton().GetCouldBuyCaList();
        int count = 0;
        for (int i = 0; i < couldBuyIds.Count; i++)
        {
            if(!GetIsOwnCar(couldBuyIds[i]))
                count++;
        }
        return count;
    }

    object OnHandleUpdateCup(object pSender)
    {
        // The payload is unboxed as the previous cup value. The new value is read from the user
        // info, which is expected to be updated already.
        uint oldCup = (uint)pSender;
        uint newCup = DataUserManager.Singleton().GetUserInfo().cup;
        foreach (var carConfig in DataConfigCar.Singleton().infoDic)
        {
            // Only unlock type 1 with a non-zero threshold is considered, and cars already owned
            // are skipped.
            if (carConfig.Value.UnlockType != 1 || carConfig.Value.UnlockValue == 0)
                continue;
            if (GetIsOwnCar(carConfig.Value.TypeId))
                continue;
            // A car unlocks when the change crosses its threshold, that is old below and new at or
            // above it. For example, old 950 and new 1020 with threshold 1000 unlocks it. The
            // break stops after the first match, so one update adds at most one car.
            if (oldCup < carConfig.Value.UnlockValue && newCup >= carConfig.Value.UnlockValue)
            {
                unlockCars.Add(carConfig.Value);
                break;
            }
        }

        LogManager.Log("奖杯更新：oldCup:" + oldCup + " newCup:" + newCup + " 解锁车辆数：" + unlockCars.Count);

        return null;
    }

    object OnHandleCarShopInfo(object pSender)
    {
        zenvodor.app.item.CarShopData localDeal = null;
        int deltaTime = 0;
        if (pSender is zenvodor.protocol.ss2c.RepCarShopList)
        {
            zenvodor.protocol.ss2c.RepCarShopList msg = pSender as zenvodor.protocol.ss2c.RepCarShopList;
            for (int i = 0; i < msg.amount; i ++)
            {
                // Replacing any existing entry for the same car keeps one timer per car.
                localDeal = GetTargetCarShopInfo(msg.elems[i].car_idx);
                if (localDeal != null)
                    m_CarShopData.Remove(localDeal);
                // Remaining seconds are HalfPriceTime minus the time elapsed since the server
                // timestamp. With HalfPriceTime 3600 and 600 seconds elapsed, 3000 remain. With
                // 4000 elapsed the value is -400, which is clamped to 0.
                deltaTime = (int)(DataConfigGame.HalfPriceTime - (TimeUtils.CurrentServerTime - msg.elems[i].time));
                msg.elems[i].time = (uint)Mathf.Max(deltaTime, 0);
                // Storing the local receipt time lets later readers subtract local elapsed time
                // from the remaining seconds.
                msg.elems[i].receiveTime = (uint)Time.realtimeSinceStartup;
                m_CarShopData.Add(msg.elems[i]);
            }
        }
        else if (pSender is zenvodor.protocol.ss2c.ReqSetCarShopTime)
        {
            zenvodor.protocol.ss2c.ReqSetCarShopTime msg = pSender as zenvodor.protocol.ss2c.ReqSetCarShopTime;

            localDeal = GetTargetCarShopInfo(msg.car_idx);
            if (localDeal != null)
                m_CarShopData.Remove(localDeal);
            // A fresh entry is built from the car index and timestamp alone, so other shop fields
            // are at their defaults.
            localDeal = new zenvodor.app.item.CarShopData();
            localDeal.car_idx = msg.car_idx;
            deltaTime = (int)(DataConfigGame.HalfPriceTime - (TimeUtils.CurrentServerTime - msg.time));
            localDeal.time = (uint)Mathf.Max(deltaTime, 0);
            localDeal.receiveTime = (uint)Time.realtimeSinceStartup;
            m_CarShopData.Add(localDeal);
        }

        return null;
    }

    /// <summary>
    /// A linear search comparing carID with car_idx. Returns the first match, or null if the car
    /// has no shop entry.
    /// </summary>
    public zenvodor.app.item.CarShopData GetTargetCarShopInfo(uint carID)
    {
        for (int i = 0; i < m_CarShopData.Count; i ++)
        {
            if (m_CarShopData[i].car_idx == carID)
                return m_CarShopData[i];
        }

        return null;
    }

    public void ClearUnlockCarInfo()
    {
        // Empties the list, typically once the unlocked cars have been consumed; SetIsInit(false)
        // empties it as well.
        unlockCars.Clear();
    }
}
