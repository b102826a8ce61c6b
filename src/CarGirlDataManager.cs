using System.Collections.Generic;
using zenvodor.app.girl;
using zenvodor.app.item;
using static zenvodor.protocol.ss2c;

/// <summary>
/// The player's car girls, keyed by the girl's MainID (one entry per girl whatever her level), and
/// the one chosen to ride along (m_selMainID). Requests go through CarGirlNetManaer; the girl list
/// push (CAR_GIRL_LIST) updates the entries and raises EventGirl.GIRL_UPDATE per girl and
/// EventGirl.SELECT_GIRL; an operation that unlocks a new girl raises EventGirl.OPEN_NEW_GIRL with
/// her model id.
/// </summary>
public class CarGirlDataManager : DataUserBase
{
    private Dictionary<uint, DataGirlInfo> m_GirlDic = new Dictionary<uint, DataGirlInfo>();

    /// <summary>
    /// Model ids unlocked since the girl screen last showed them.
    /// </summary>
    private List<uint> m_NewUnlockList = new List<uint>();

    /// <summary>
    /// Model id and MainID of the selected girl; 0 = none.
    /// </summary>
    public uint m_selID;
    public uint m_selMainID;

    public static CarGirlDataManager Singleton()
    {
        return DataUserManager.Singleton().GetGirlDataManager();
    }

    public override void SetIsInit(bool IsInit)
    {
        base.SetIsInit(IsInit);
        if (IsInit == false)
        {
            m_GirlDic.Clear();
            m_NewUnlockList.Clear();
            m_selID = 0;
            m_selMainID = 0;
        }
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_LIST, OnHandleReceiveGirlList);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_OPT_RESULT, OnHandleGirlOptResult);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_BUY_RESULT, OnHandleGirlBuyResult);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_LIST, OnHandleReceiveGirlList);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_OPT_RESULT, OnHandleGirlOptResult);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_BUY_RESULT, OnHandleGirlBuyResult);
    }

    object OnHandleReceiveGirlList(object pSender)
    {
        NotifyCarGirlList msg = pSender as NotifyCarGirlList;
        if (msg == null)
        {
            return null;
        }

        for (int i = 0; i < msg.amount; i++)
        {
            SCarGirlInfoClient elem = msg.elems[i];
            if (msg.status == OptResultType.CarGirl_Del)
            {
                m_GirlDic.Remove(elem.mainID);
            }
            else
            {
                DataGirlInfo info;
                if (m_GirlDic.TryGetValue(elem.mainID, out info))
                {
                    info.UpdateElem(elem);
                }
                else
                {
                    m_GirlDic.Add(elem.mainID, new DataGirlInfo(elem));
                    // A girl that appears after the first list is a new unlock.
                    if (GetIsInit())
                    {
                        m_NewUnlockList.Add(elem.ID);
                    }
                }
            }
            SendEvent(GameEvent.EventGirl.GIRL_UPDATE, elem.mainID);
        }

        SetSelectGirl(msg.curr_girl_id);
        SetIsInit(true);
        return null;
    }

    void SetSelectGirl(uint ModelID)
    {
        m_selID = ModelID;
        m_selMainID = 0;
        if (ModelID != 0)
        {
            ModelConfigInfo config = DataConfigModel.Singleton().GetModelConfigInfo(ModelID);
            m_selMainID = config == null ? 0 : config.MainID;
        }
        SendEvent(GameEvent.EventGirl.SELECT_GIRL, m_selMainID);
    }

    object OnHandleGirlOptResult(object pSender)
    {
        NotifyCarGirlOptResult msg = pSender as NotifyCarGirlOptResult;
        if (msg == null)
        {
            return null;
        }

        switch (msg.result)
        {
            case ECarGirlOptResult.ECarGirl_Opt_Succed:
            case ECarGirlOptResult.ECarGirl_Opt_Req_UpLevel_Suceed:
            case ECarGirlOptResult.ECarGirl_Opt_Req_Active_Suceed:
                if (msg.new_girl_id != 0)
                {
                    if (!m_NewUnlockList.Contains(msg.new_girl_id))
                    {
                        m_NewUnlockList.Add(msg.new_girl_id);
                    }
                    SendEvent(GameEvent.EventGirl.OPEN_NEW_GIRL, msg.new_girl_id);
                }
                break;
            default:
                TipManager.Instance.ShowTipTxt(Localization.Get("GIRL_1", true));
                break;
        }
        return null;
    }

    object OnHandleGirlBuyResult(object pSender)
    {
        CarGirlBuyResult msg = pSender as CarGirlBuyResult;
        if (msg == null)
        {
            return null;
        }
        // 1 = bought; the girl list push that follows refreshes the screens.
        if (msg.result != 1)
        {
            TipManager.Instance.ShowTipTxt(Localization.Get("SHOP_0", true));
        }
        return null;
    }

    /// <summary>
    /// The player's girl by MainID, or null.
    /// </summary>
    public DataGirlInfo GetGirlInfo(uint MainID)
    {
        DataGirlInfo info;
        m_GirlDic.TryGetValue(MainID, out info);
        return info;
    }

    /// <summary>
    /// Model ids (current level) of every girl the player has.
    /// </summary>
    public uint[] GetGirlList()
    {
        List<uint> list = new List<uint>();
        foreach (DataGirlInfo info in m_GirlDic.Values)
        {
            list.Add(info.id);
        }
        return list.ToArray();
    }

    /// <summary>
    /// The girls that ride along in a race: the selected one, if she is active.
    /// </summary>
    public List<uint> GetUseGirlList()
    {
        List<uint> list = new List<uint>();
        DataGirlInfo info = GetGirlInfo(m_selMainID);
        if (info != null && info.isActive)
        {
            list.Add(info.id);
        }
        return list;
    }

    /// <summary>
    /// A race has started: the selected girl, if she was bought by uses, has one use less. The
    /// server counts the same use and its next list push overwrites this.
    /// </summary>
    public void CutDownGirlUseCount()
    {
        DataGirlInfo info = GetGirlInfo(m_selMainID);
        if (info == null || info.m_Elem.timeliness_type != (byte)CarGirlTimeLiness.Car_Girl_Times)
        {
            return;
        }
        if (info.m_Elem.remainTimes > 0)
        {
            info.m_Elem.remainTimes--;
        }
        info.UpdateElem(info.m_Elem);
    }

    /// <summary>
    /// Whether the girl of this model id was unlocked since last shown; Clear takes the mark off.
    /// </summary>
    public bool GetNewUnlockGirl(uint ModelID, bool Clear)
    {
        bool isNew = m_NewUnlockList.Contains(ModelID);
        if (isNew && Clear)
        {
            m_NewUnlockList.Remove(ModelID);
        }
        return isNew;
    }

    /// <summary>
    /// A girl the player does not have yet: activates her when the activation cost is there,
    /// otherwise says what is missing and offers the relay race that gives roses.
    /// </summary>
    public void CheckGirl(ModelConfigInfo Config)
    {
        if (Config == null)
        {
            return;
        }
        if (AwardHandle.IsEnough(Config.activeInfo))
        {
            ReqActivationGirl(Config.ID, true, true);
            return;
        }
        TipManager.Instance.ShowTip(Localization.Get("GIRL_1", true), OnGoRelay, new string[] { Localization.Get("GIRL_2", true) }, null);
    }

    void OnGoRelay(int index, object vObj)
    {
        if (index == 0)
        {
            CanGoRelay(true);
        }
    }

    /// <summary>
    /// Opens the relay race, where roses are won.
    /// </summary>
    public void CanGoRelay(bool IsShowTip)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIRelayRaceInterface");
    }

    /// <summary>
    /// Activates a girl. IsCheck checks the activation cost first; IsShowTip says why not.
    /// </summary>
    public void ReqActivationGirl(uint ModelID, bool IsCheck, bool IsShowTip)
    {
        ModelConfigInfo config = DataConfigModel.Singleton().GetModelConfigInfo(ModelID);
        if (IsCheck && config != null && !AwardHandle.IsEnough(config.activeInfo))
        {
            if (IsShowTip)
            {
                TipManager.Instance.ShowTipTxt(Localization.Get("GIRL_1", true));
            }
            return;
        }
        CarGirlNetManaer.Instance.ReqOperatorCarGirl(OptType.Opt_Active, ModelID, ItemGroupID.ITEM_STORAGE_TYPE_ANY, 0, 0);
    }

    /// <summary>
    /// Levels a girl up. RoseCount &gt; 0 pays with that many of the level-up item (the model's
    /// LevelupID) from the bag; 0 pays with the level-up attribute.
    /// </summary>
    public void ReqUpLvGirl(uint ModelID, int RoseCount, bool IsShowTip)
    {
        ItemGroupID group = ItemGroupID.ITEM_STORAGE_TYPE_ANY;
        ushort index = 0;
        if (RoseCount > 0)
        {
            ModelConfigInfo config = DataConfigModel.Singleton().GetModelConfigInfo(ModelID);
            DataItemInfo item = config == null ? null : ItemDataManager.Instance.GetItemInfo((int)config.LevelupID);
            if (item == null || item.elem.amount < RoseCount)
            {
                if (IsShowTip)
                {
                    TipManager.Instance.ShowTipTxt(Localization.Get("GIRL_1", true));
                }
                return;
            }
            group = (ItemGroupID)item.elem.group;
            index = item.slot;
        }
        CarGirlNetManaer.Instance.ReqOperatorCarGirl(OptType.Opt_UpLevel, ModelID, group, index, (ushort)RoseCount);
    }

    public void ReqSelectCarGirl(uint ModelID, bool IsShowTip)
    {
        CarGirlNetManaer.Instance.ReqSelectCarGirl(ModelID);
    }

    /// <summary>
    /// Buys Times uses (or the girl for good) at the model's price; short money shows the shop tip.
    /// </summary>
    public void ReqBuyGirl(uint ModelID, ushort Times, bool IsShowTip)
    {
        ModelConfigInfo config = DataConfigModel.Singleton().GetModelConfigInfo(ModelID);
        if (config != null && !DataUserManager.Singleton().GetUserInfo().GetIsEnough(config.BuyCostType, config.BuyCostValue * Times))
        {
            if (IsShowTip)
            {
                TipManager.Instance.ShowTipTxt(Localization.Get("SHOP_0", true));
            }
            return;
        }
        CarGirlNetManaer.Instance.ReqBuyCarGirl(ModelID, Times);
    }
}
