/*
 * Checks whether the player may draw from each lottery or treasure mode and, when allowed, sends
 * the request through LotteryNetManager. Each check reads the player's data from DataUserManager
 * and the config tables, and when showWarn is true it shows a tip or popup explaining the refusal.
 * Server replies of lottery awards can come in several chunks; they are gathered in one list and
 * passed on in a single event once the last chunk arrives. It also tracks the current car-team
 * award period, taken from activity updates or worked out on demand, and compares it with the
 * period stored on the player.
 */
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.ss2c;
using zenvodor.app.treasure;

public class LotteryDataManager : DataUserBase
{
    /// <summary>
    /// Public flag with no reads or writes here; other code is expected to set and read it.
    /// </summary>
    public bool isplaying;
    /// <summary>
    /// Cached car-team award period; 0 means not yet known, which makes isSamePeriod look it up
    /// again.
    /// </summary>
    private uint m_Period = 0;
    
	// VALUES
    private List<LottertInfo2C> tmpList = new List<LottertInfo2C>();
    /// <summary>
    /// True when the next award-list chunk starts a new batch, so the gathered list must be emptied
    /// first.
    /// </summary>
    private bool needClear = true;

    public LotteryDataManager()
    {
        // The singleton is set in the constructor, so the most recently built instance is the one
        // returned by instance.
        m_instance = this;
    }

    // Part.1 
    // for Singleton
    private static LotteryDataManager m_instance = null;

    public static LotteryDataManager instance
    {
        get
        {
            return m_instance;
        }

    }

    /// <summary>
    /// Only a reset to not-initialized does anything: it starts the next award batch fresh and
    /// forgets the cached period.
    /// </summary>
    public override void SetIsInit(bool IsInit)
    {
        if(IsInit) return;
        needClear = true;
        m_Period = 0;
    }

    // Part.3 
    // for Event register
    void OnEnable()
    {
        this.RegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_LOTTTERY_AWARD_LIST, OnHandleLottteryAwardList);
        // The event id is a base value plus 109; OnDisable must use the same sum or the handler
        // stays registered.
        this.RegistEvent((uint)GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 109u, onHandleChangePeriod);
        this.RegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, OnHandleActivityStatusUpdate);
    }
    // When Disable unregister
    void OnDisable()
    {
        this.UnRegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_LOTTTERY_AWARD_LIST, OnHandleLottteryAwardList);
        this.UnRegistEvent((uint)GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 109u, onHandleChangePeriod);
        this.UnRegistEvent((uint)GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, OnHandleActivityStatusUpdate);
    }
    /// <summary>
    /// Gathers chunked award-list replies; a chunk with is_over equal to 0 means more chunks
    /// follow.
    /// </summary>
    object OnHandleLottteryAwardList(object pSender)
    {
        RepLotteryAwardList msg = (RepLotteryAwardList)pSender;
        if(msg == null)
            return null;

        // Only the first chunk of a batch empties tmpList, so later chunks append to it.
        if (needClear)
        {
            needClear = false;
            tmpList.Clear();
        }
        for (int i = 0; i < msg.amount; ++i)
        {
            tmpList.Add(msg.elems[i]);
        }
        if (msg.is_over == 0)
            return null;

        needClear = true;
        // Listeners get the shared tmpList itself, which is emptied again when the first chunk of
        // the next batch arrives.
        SendEvent(GameEvent.EventLottery.EVENT_LOTTERY_COMEBACK, tmpList);
        return null;
    }
    /// <summary>
    /// 活动状态更新
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    object OnHandleActivityStatusUpdate(object pSender)
    {
        RepActivityStatusUpdate msg = pSender as RepActivityStatusUpdate;
        if (null == msg)
        {
            return null;
        }
        // Only the car-team award activity matters here; updates for other activity types are
        // ignored.
        if (msg.activity_type != zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_CAR_TEAM_AWARD)
            return null;
        // 开启
        if (msg.status == zenvodor.app.activity.ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
        {
            // The period is taken only when the activity opens, yet the update event below is sent
            // for any status of this activity.
            m_Period = msg.innerUnion.activityInfo.car_team_period;
        }
        SendEvent(GameEvent.EventLottery.EVENT_LOTTERY_UPDATE_PERIOD, null);
        return null;
    }
    // 角色信息字段变化
    object onHandleChangePeriod(object pSender)
    {
        // A stored player period that differs from the cached one resets lottery_gold_count to 0
        // locally before listeners are told.
        if (m_Period != DataUserManager.Singleton().GetUserInfo().lottery_period)
        {
            DataUserManager.Singleton().GetUserInfo().lottery_gold_count = 0;
        }
        SendEvent(GameEvent.EventLottery.EVENT_LOTTERY_UPDATE_PERIOD, null);
        return null;
    }
    // Part 5
    // Method
    public bool reqTreasure(TreasureModeType type,bool showWarn = true)
    {
        switch (type)
        {
            case TreasureModeType.TREASURE_MODE_TYPE_FREE:
                if (!CanFreeLottery(showWarn))
                    return false;
                break;
            case TreasureModeType.TREASURE_MODE_TYPE_DEDUCTION:
                if (!CanDiamondLottery(showWarn))
                    return false;
                break;
            case TreasureModeType.TREASURE_MODE_TYPE_HONOUR:
                if (!CanHonorLottery(showWarn))
                    return false;
                break;
            default:
                LogManager.LogError("type is unlawful, type = " + (uint)type);
                return false;
        }
        LotteryNetManager.instance.reqTreasure(type);
        return true;
    }
    public bool ReqLottery(uint id, bool showWarn = true)
    {
        // Sends the lottery request only when the per-id check in CanLottery2 passes.
        if (!CanLottery2(id, showWarn)) return false;

        LotteryNetManager.instance.reqLottery(id);
        return true;
    }
    /// <summary>
    /// Allowed when no gate level is configured (id 0) or when the player has played that level at
    /// the required star count.
    /// </summary>
    public bool CanOpenLottery(bool showWarn = true)
    {
        uint gateId = DataConfigGame.lottery_open_copy_id;
        uint gateStar = DataConfigGame.lottery_open_copy_star;
        if (gateId != 0
            && !DataUserManager.Singleton().GetUserInstance().HadPlayedEle(gateId, gateStar))
        {
            if (showWarn)
            {
                // The level config is looked up only to name it in the tip, so a missing config
                // can refuse silently only when showWarn is true.
                LevelDataInfo data = DataConfigLevel.Singleton().GetLevelInfoByID(gateId);
                if (data == null)
                {
                    LogManager.LogError("CanOpenFleet -> config = null,id = " + gateId);
                    return false;
                }
                string str = string.Format(Localization.Get("TIP_3"), gateStar, data.Name);
                TipManager.Instance.ShowTip(str);
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// Ids 1 and 4 are checked by cost, 2 and 5 also by remaining VIP copper draws, 3 always
    /// passes, and any other id passes with no check.
    /// </summary>
    public bool CanLottery2(uint id,bool showWarn = true)
    {
        switch (id)
        {
            case 1:
            case 4:
                return CanMoneyLottery(id, showWarn);
            case 2:
            case 5:
                return CanCopperLottery(id, showWarn);
            case 3:
                return CanCashLottery();
            default:
                return true;
        }
    }
    public bool CanFreeLottery(bool showWarn = true)
    {
        return false;
    }
    /// <summary>
    /// The remaining-draw count is checked first, then bag space, then cost through
    /// CanMoneyLottery, which checks bag space a second time.
    /// </summary>
    public bool CanCopperLottery(uint id, bool showWarn = true)
    {
        if (LotteryVipCopperCount <= 0)
        {
            if (showWarn)
            {
                string str = Localization.Get("UILottery_3");
                TipManager.Instance.ShowTip(str);
            }
            return false;
        }
        if (!CheckPack(id, showWarn)) return false;
        if (!CanMoneyLottery(id, showWarn)) return false;
        return true;
    }

    /// <summary>
    /// Looks up the cost currency for this id and compares the player's amount with Cost_Value.
    /// </summary>
    public bool CanMoneyLottery(uint id, bool showWarn = true)
    {
        LotteryConfigInfoStyle config = DataConfigLotteryStyle.Singleton().GetConfigInfo(id);
        if (config == null)
        {
            LogManager.LogError("xml[DataConfigLotteryStyle]error -> id = " + id);
            return false;
        }
        DataUserInfo mUserInfo = DataUserManager.Singleton().GetUserInfo();
        // Cost_ID is cast straight to UnitModType to read the matching player value.
        ulong value = mUserInfo.GetValueByModeType((zenvodor.app.unit.UnitModType)config.Cost_ID);
        if (value < config.Cost_Value)
        {
            if (showWarn)
            {
                // The warning depends on Cost_ID: 3 opens the diamond popup, 4 shows a tip whose
                // first button opens the shop, and any other id shows the type name plus a generic
                // text.
                if (config.Cost_ID == 3)
                {
                    ActivityDataManager.Instance.PopupDiamond();
                }
                else if (config.Cost_ID == 4)
                {
                    string str = Localization.Get("TIP_6");
                    TipManager.Instance.ShowTip(str, new UITipShowInfo.TipButtonClickCallBack(OnClickGoGoldShop),
                        new string[] { Localization.Get("TXT_5") });
                }
                else
                {
                    string str = AwardTool.GetTypeName(config.Cost_ID) + Localization.Get("TXT_1");
                    TipManager.Instance.ShowTip(str);
                }
            }
            return false;
        }
        if (!CheckPack(id, showWarn)) return false;
        return true;
    }
    /// <summary>
    /// Refuses when the config asks for more free bag slots than are open; for example BagCheck 5
    /// with 3 free slots fails, while 3 with 3 passes.
    /// </summary>
    private bool CheckPack(uint id, bool showWarn = true)
    {
        LotteryConfigInfoStyle config = DataConfigLotteryStyle.Singleton().GetConfigInfo(id);
        if (config == null)
        {
            LogManager.LogError("xml[DataConfigLotteryStyle]error -> id = " + id);
            return false;
        }
        int pos = ItemDataManager.Instance.GetCanUsePos();
        if (config.BagCheck > pos)
        {
            if (showWarn)
            {
                string str = Localization.Get("ITEM_3");
                TipManager.Instance.ShowTip(str);
            }
            return false;
        }
        return true;
    }
    public bool CanCashLottery()
    {
        return true;
    }
    public bool CanDiamondLottery(bool showWarn = true)
    {
        if (!CanLotteryCheckPack(showWarn))
        {
            return false;
        }
        if (!CanLotteryCheckMoney(showWarn))
        {
            return false;
        }
        return true;
    }
    public bool CanHonorLottery(bool showWarn = true)
    {
        if (!CanLotteryCheckPack(showWarn))
        {
            return false;
        }
        if (!CanLotteryCheckHonor(showWarn))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Passes when at least one bag slot is free.
    /// </summary>
    public bool CanLotteryCheckPack(bool showWarn = true)
    {
        int tempNum = DataUserManager.Singleton().GetItemDataManager().GetCanUsePos();
        string str = string.Empty;
        if (tempNum <= 0)
        {
            if (showWarn)
            {
                str = Localization.Get("SHOP_1");
                TipManager.Instance.ShowTip(str);
            }
            return false;
        }
        return true;
    }
    public bool CanLotteryCheckMoney(bool showWarn = true)
    {
        DataUserInfo dataUserInfo = DataUserManager.Singleton().GetUserInfo();
        string str = string.Empty;
        // Compares the diamond balance with the fixed IndianaDiamond price from the game config.
        if (dataUserInfo.DiamondCount < DataConfigGame.IndianaDiamond)
        {
            if (showWarn)
            {
                ActivityDataManager.Instance.PopupDiamond();
            }
            return false;
        }
        return true;
    }
    public bool CanLotteryCheckHonor(bool showWarn = true)
    {
        DataUserInfo dataUserInfo = DataUserManager.Singleton().GetUserInfo();
        string str = string.Empty;
        // The honour price grows with the draws already taken: with LotteryHonorRatio 10 and
        // treasure_honour_count 2, at least 20 honour is needed.
        if (dataUserInfo.honor < DataConfigGame.LotteryHonorRatio * dataUserInfo.treasure_honour_count)
        {
            if (showWarn)
            {
                str = Localization.Get("UILottery_6");
                TipManager.Instance.ShowTip(str, new UITipShowInfo.TipButtonClickCallBack(GoOnlineRaceCarSelection),
                   new string[] { Localization.Get("RACE_GORACING") });
            }
            return false;
        }
        return true;
    }
    private void OnClickGoPack(int index, object vObj)
    {
        if (index == 0)
        {
            SendEvent((uint)GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIPack");
        }
    }
    /// <summary>
    /// Tip button callback; only the first button (index 0) opens the shop, passing 1u as its
    /// sender.
    /// </summary>
    private void OnClickGoGoldShop(int index, object vObj)
    {
        if (index == 0)
        {
            ShowUIInfo info = new ShowUIInfo();
            info.UIName = "UIShop";
            info.pSender = 1u;
            SendEvent((uint)GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        }
    }

    /// <summary>
    /// Only the first button (index 0) opens the online race mode selection; other buttons just
    /// close the tip.
    /// </summary>
    private void GoOnlineRaceCarSelection(int index, object vObj)
    {
        if (index == 0)
        {
            ShowUIInfo info = new ShowUIInfo();
            info.UIName = "UIOnlineRaceModelSelection";
            SendEvent((uint)GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        }
    }
    // Part 6
    // Get && Set 
    public uint LotteryFreeCount
    {
        get
        {
            uint lotteryFreeLimit = 0;
            DataUserInfo mUserInfo = DataUserManager.Singleton().GetUserInfo();
            // The limit is 0, so the subtraction is never positive and the clamp makes this
            // property return 0.
            uint count = (uint)Mathf.Max(0, lotteryFreeLimit - (long)mUserInfo.lottery_free_count);

            return count;
        }
    }
    public uint LotteryCopperCount
    {
        get
        {
            uint lotteryCopperLimit = DataConfigGame.LotteryCopperLimit;
            DataUserInfo mUserInfo = DataUserManager.Singleton().GetUserInfo();
            // The subtraction is done in signed arithmetic so a count above the limit clamps to 0
            // instead of wrapping: limit 5 with 7 used gives -2, returned as 0.
            uint count = (uint)Mathf.Max(0, lotteryCopperLimit - (long)mUserInfo.lottery_copper_count);

            return count;
        }
    }
    public uint LotteryVipCopperCount
    {
        get
        {
            DataUserInfo mUserInfo = DataUserManager.Singleton().GetUserInfo();
            // The remaining draw count comes from the VIP config for the player's current VIP
            // level, less the copper draws already used.
            VipConfigInfo vipConfigInfo = DataConfigVip.Singleton().GetConfigInfo(mUserInfo.VipLevel);
            int count = Mathf.Max(0, (int)vipConfigInfo.lotteryCount - (int)mUserInfo.lottery_copper_count);

            return (uint)count;
        }
    }
    public int LotteryTime
    {
        get
        {
            return 0;
        }
    }

    public bool isSamePeriod
    {
        get
        {
            DataUserInfo user = DataUserManager.Singleton().GetUserInfo();
            // When the period is unknown, it is taken from the car-team activity if that activity
            // is open; otherwise it stays 0 and the comparison is made against 0.
            if (m_Period == 0)
            {
                ActivityInfo info = DataUserManager.Singleton().GetUserActivity().GetActivityInfo(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_CAR_TEAM_AWARD);
                if (info != null && info.activityStatus == zenvodor.app.activity.ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
                {
                    m_Period = info.carTeamPeriod;
                }
            }
            return user.lottery_period == m_Period;
        }
    }
    /// <summary>
    /// True only when the car-team award activity exists in the player's activity data and its
    /// status is open.
    /// </summary>
    public bool IsActOpen
    {
        get
        {
           ActivityInfo info = DataUserManager.Singleton().GetUserActivity().GetActivityInfo(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_CAR_TEAM_AWARD);
           if (info != null && info.activityStatus == zenvodor.app.activity.ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
            return true;

           return false;            
        }
    }
}
