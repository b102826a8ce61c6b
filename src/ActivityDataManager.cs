/*
 * Tracks the client-side state of the game's activities. For each activity it decides whether it
 * is finished, whether it has unclaimed rewards, and whether a purchase or claim may go ahead,
 * then forwards allowed requests to ActivityNetManager or ShopDataManager. Most "finished" checks
 * start from CheckOverTime, which compares the activity's configured start time and duration with
 * the server clock. Handlers registered in OnEnable react to level loads, server replies and task
 * changes. Some of them set a pending pop-up flag that GetNeedUppop reads once and then clears.
 * The Can* methods gate the Req* methods and can show localized tips when they refuse.
 */
using System;
using System.Collections;
using UnityEngine;

public class ActivityDataManager : DataUserBase
{
    //辅助图标活动类型
    public const uint Act_Active = 1;               //活动

    public const uint Act_Recharge = 2;                    //充值数选手礼包
    public const uint Act_Card = 3;         //王者特惠礼卡

    public const uint Act_LimitedBuying = 4;               //限购翻新礼包(俱乐部)
    public const uint Act_GoodCar = 5;      //新车重现
    public const uint Act_Sign = 6;                  //签到领大礼
    public const uint Act_Gold = 7;       //--vip
    public const uint Act_Code = 8;                    //激活码
    public const uint Act_Overflow_Refit = 9;              //溢油改装伙
    public const uint Act_Fleet_Welfare = 10;             //车队福利
    public const uint Act_11 = 11;          //巅峰车队
    public const uint Act_12 = 12;                     //皮卡排位冲刺
    public const uint Act_13 = 13;               //pvp商城
    public const uint Act_14 = 14;                     //速度制霸赛
    public const uint Act_National_Day = 15;               //配件强化
    public const uint Act_Vip_Gift = 16;                  //vip礼包
    public const uint Act_Mid_Autumn = 17;               //月饼兑换
    public const uint Act_Card2 = 18;                      //王者特惠礼卡2
    public const uint Act_RefitSale = 19;                  //翻新特卖
    public const uint Act_TopRank = 20;                    //冲级擂台
    public const uint Act_Paint = 21;                  //改色服
    public const uint Act_Lottery = 22;  //充值转盘
    public const uint Act_MysteryShop = 23;//神秘商店

    public const uint Act_RuneGift = 24;   //水晶符文礼包

    /// <summary>
    /// Static, so every instance shares it. In this class only SetIsInit(false) writes it, and only
    /// to reset it to false.
    /// </summary>
    public static bool isOpened;
    /// <summary>
    /// Pending request to pop up the activity UI. The first level load or a qualifying task update
    /// sets it, and GetNeedUppop consumes and clears it.
    /// </summary>
    bool needUppop = false;
    /// <summary>
    /// Activity tag of the task that last set needUppop. It keeps its value after GetNeedUppop
    /// clears the flag.
    /// </summary>
    public int uppop_tagID;

    /// <summary>
    /// True until the first level-load event after creation or a reset, so CheckUppop is evaluated
    /// only on that first load.
    /// </summary>
    bool isFrist = true;
    public ActivityDataManager()
    {

    }
    static ActivityDataManager m_instance = null;
    public static ActivityDataManager Instance
    {
        get
        {
            // Null until Awake has run on an instance. A later Awake on another instance replaces
            // it.
            return m_instance;
        }
    }
    void Awake()
    {
        m_instance = this;
    }
    /// <summary>
    /// Only a reset (IsInit false) clears the local state. Passing true just forwards to the base
    /// class. After a reset, the next level load evaluates the pop-up again.
    /// </summary>
    public override void SetIsInit(bool IsInit)
    {
        base.SetIsInit(IsInit);
        if (IsInit)
        {
            return;
        }
        isOpened = false;
        isFrist = true;
        needUppop = false;
    }
    /// <summary>
    /// Always reports initialized, whatever SetIsInit was last given.
    /// </summary>
    public override bool GetIsInit()
    {
        return true;
    }
    void OnEnable()
    {

        // Each registration here has a matching UnRegistEvent in OnDisable. Keep the two lists in
        // step so no handler stays attached after the component is disabled.
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleLevelFinish);

        RegistEvent(GameEvent.WebEvent.kMSGIDX_NOTIFY_CHAR_MODIFICATION, OnHandleNotifyCharModification);

        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO, OnHandleOnlineAwardsInfo);

        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnHandleFightGameOver);

        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACTIVE_CODE_RESULT, OnHandleActiveCodeResult);

        {//任务更新
            RegistEvent(GameEvent.EventTask.TASK_ADD, OnHandleTaskUpdate);
            RegistEvent(GameEvent.EventTask.TASK_UPDATE, OnHandleTaskUpdate);
        }

        // The base is marked initialized only after all handlers are attached.
        SetIsInit(true);
    }
    void OnDisable()
    {

        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleLevelFinish);

        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_NOTIFY_CHAR_MODIFICATION, OnHandleNotifyCharModification);

        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO, OnHandleOnlineAwardsInfo);

        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnHandleFightGameOver);

        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACTIVE_CODE_RESULT, OnHandleActiveCodeResult);

        {//任务更新
            UnRegistEvent(GameEvent.EventTask.TASK_ADD, OnHandleTaskUpdate);
            UnRegistEvent(GameEvent.EventTask.TASK_UPDATE, OnHandleTaskUpdate);
        }
    }
    /**
    * 处理关卡加载完成
    */
    System.Object OnHandleLevelFinish(System.Object arg)
    {
        // Only the first level load after creation or a reset computes the pop-up flag. Later
        // loads leave needUppop as task updates have set it.
        if (isFrist)
        {
            isFrist = false;
            needUppop = CheckUppop();
        }
        return null;
    }
    /// <summary>
    /// 任意修改
    /// </summary>
    /// <param name="pSend"></param>
    /// <returns></returns>
    public System.Object OnHandleNotifyCharModification(System.Object pSend)
    {
        // Any character change makes listeners refresh their activity state. The payload is not
        // read.
        SendEvent(GameEvent.EventActivity.ACT_UPDATE, null);
        return null;
    }
    /// <summary>
    /// 领取在线奖励后返回的结果
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    private System.Object OnHandleOnlineAwardsInfo(System.Object pSender)
    {
        // A plain cast: a non-null payload of another type throws InvalidCastException, while null
        // reaches the check below and is ignored.
        zenvodor.protocol.ss2c.RepOnlineAwardsData webP = (zenvodor.protocol.ss2c.RepOnlineAwardsData)pSender;
        if (webP != null)
        {
            // Only an everyday-type accept reply clears online_awards, which HasSignReward reads
            // as the pending sign reward. Listeners are then told to refresh.
            if (webP.info.online_type == zenvodor.app.award.OnlineType.ONLINE_EVERYDAY_TYPE)
            {
                if (webP.info.op_type == zenvodor.app.award.OpOnlineAwardsType.OP_TYPE_ONLINE_ACCEPT_AWARDS)
                {
                    DataUserManager.Singleton().GetUserInfo().online_awards = 0;
                    SendEvent(GameEvent.EventActivity.ACT_UPDATE, null);
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    private System.Object OnHandleFightGameOver(System.Object pSender)
    {
        // Returns null without acting on the payload, like the other handlers' return value.
        return null;
    }
    /// <summary>
    /// 激活码奖励
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    System.Object OnHandleActiveCodeResult(System.Object pSender)
    {
        zenvodor.protocol.ss2c.RepActiveCodeResult webP = (zenvodor.protocol.ss2c.RepActiveCodeResult)pSender;
        if (webP != null)
        {
            string strTip = string.Empty;
            // result 1 means the code was accepted, and key_type (cast to uint) goes to the reward
            // display. Result 0 shows one tip. Any other value shows a second tip with the raw
            // result appended, e.g. result 5 adds ",result = 5".
            if (webP.result == 1)
            {
                SendEvent(GameEvent.EventActivity.SHOW_ACTIVITY_CODE_REWARD, (uint)webP.key_type);
            }
            else if (webP.result == 0)
            {
                strTip = Localization.Get("UIActivity_26");
                TipManager.Instance.ShowTip(strTip);
            }
            else
            {
                strTip = Localization.Get("UIActivity_27") + ",result = " + webP.result;
                TipManager.Instance.ShowTip(strTip);
            }
        }
        return null;
    }

    System.Object OnHandleTaskUpdate(System.Object pSender)
    {
        // Same casting rule as the other handlers: a wrong payload type throws, and null returns
        // early.
        TaskInfo taskInfo = (TaskInfo)pSender;
        if (taskInfo == null)
        {
            return null;
        }
        // A pop-up is queued only when the task is in its claimable draw state, has a non-zero
        // activity tag, and at least one activity checked by GetAllFinished is still open.
        if (!taskInfo.isDrawState)
        {
            return null;
        }
        if (taskInfo.config.act_tagID == 0)
        {
            return null;
        }
        if (GetAllFinished())
        {
            return null;
        }
        // Each qualifying update overwrites the tag, so with several tasks only the last one is
        // kept.
        needUppop = true;
        uppop_tagID = (int)taskInfo.config.act_tagID;
        return null;
    }
    /// <summary>
    /// 请求领取比赛余额奖励
    /// </summary>
    public void ReqAwardCostGift()
    {
        // Sends the request directly, with no local precondition check.
        ActivityNetManager.Instance.ReqAwardCostGift();
    }
    /// <summary>
    /// 请求领vip卡奖励
    /// </summary>
    public void ReqReceiveVipCardReward()
    {
        ActivityNetManager.Instance.ReqReceiveVipCardReward();
    }
    /// <summary>
    /// 在线领取奖励
    /// </summary>
    public void ReqOnlineReceiveAwards()
    {
        // Claims only while the sign activity is inside its time window. CanSign shows the expiry
        // tip by default.
        if (!CanSign())
        {
            return;
        }
        ActivityNetManager.Instance.ReqOnlineReceiveAwards();
    }
    /// <summary>
    /// 请求领取激活码奖励
    /// </summary>
    public void ReqDrawCodeAward(string code, bool showWarn = true)
    {
        // The code is validated locally by ActivityCodeCheck before any packet is built.
        if (!CanDrawCodeAward(code, showWarn))
        {
            return;
        }
        ActivityNetManager.Instance.ReqDrawCodeAward(code);
    }
    /// <summary>
    /// 请求购买vip礼包
    /// </summary>
    public void ReqBuyVipGift(uint lv, uint type, bool showWarn = true)
    {
        // Each gift type has its own checks: VIP level, bought flag, config, cost and bag space.
        // An unknown type is logged and nothing is sent.
        if (type == DataConfigVipGift.VIP_DAY_GIFT)
        {
            if (!CanBuyVipDayGift(lv))
            {
                return;
            }
        }
        else if (type == DataConfigVipGift.VIP_SUPER_GIFT)
        {
            if (!CanBuyVipSuperGift(lv))
            {
                return;
            }
        }
        else
        {
            LogManager.LogError("ReqBuyVipGift -> type is error,type = " + type);
            return;
        }
        VipGiftConfigInfo config = DataConfigVipGift.Singleton().GetConfigInfo(lv, type);
        if (config != null)
        {
            int dataCount = config.rewardList.Count;
            // Defaults to the gift's own shop item. If any reward car is already owned, ChangeID
            // is bought instead; the loop stops at the first owned car, so one owned car is enough
            // to switch.
            uint ShopItemID = config.ID;
            for (int i = 0; i < dataCount; i++)//下面这个for循环不再检测活动背包是否足够，因为不是由领取奖励产生的奖励
            {
                RewardElemInfo item = config.rewardList[i];
                if (item != null)
                {
                    if (item.isCar)
                    {
                        bool IsOwnCar = DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(item.id);
                        if (IsOwnCar)
                        {
                            ShopItemID = config.ChangeID;
                            LogManager.Log("has Car,so Change ShopItemID,oldID = " + config.ID + ",newID = " + config.ChangeID);
                            break;
                        }
                    }
                }
            }
            // Always buys a quantity of one; ShopDataManager issues the actual purchase request.
            ShopDataManager.Singleton().reqBuy(ShopItemID, 1);
        }
    }
    /// <summary>
    /// 请求购买投资返利
    /// </summary>
    /// <param name="id"></param>
    /// <param name="showWarn"></param>
    public void ReqInvest(uint id, bool showWarn = true)
    {
        if (!CanInvest(id, showWarn))
        {
            return;
        }
        ShopDataManager.Singleton().reqBuy(id, 1);//购买时会自动进行检测，检测里面包含了这里检测的内容
    }
    /// <summary>
    /// 首次充值奖励是否已完成
    /// </summary>
    /// <returns></returns>
    public bool GetRechargeFinished()
    {
        // Finished if the recharge activity is outside its window or the cost gift has been
        // claimed at least once (costGiftCount above 0).
        bool overTime = CheckOverTime(Act_Recharge);
        if (overTime)
        {
            return true;
        }
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        bool Finished = userInfo.costGiftCount > 0;
        if (Finished)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 豪车专享的车辆全部拥有则说明已完成
    /// </summary>
    /// <returns></returns>
    public bool GetGoodCarFinished()
    {
        // A missing config counts as finished, so an unconfigured activity never blocks
        // GetAllFinished or the pop-up.
        ActivityConfigInfo config = DataConfigActivity.Singleton().GetActivityConfigInfo(Act_GoodCar);
        if (config == null)
        {
            return true;
        }
        bool overTime = CheckOverTime(config.id);
        if (overTime)
        {
            return true;
        }
        // Each good's shop entry is mapped to the car it grants (Gain_Resource_Type), and the
        // first car not owned makes the activity unfinished. A missing shop entry is logged and
        // treated as finished. An empty Goods list yields true.
        int dataCount = config.Goods.Count;
        for (int i = 0; i < dataCount; i++)
        {
            uint item = config.Goods[i];
            ShopConfigInfo shopItem = DataConfigShop.Singleton().getShopConfigInfo(item);
            if (shopItem == null)
            {
                LogManager.LogError("读取shop配置信息出错,ID = " + item);
                return true;
            }
            uint ToCarPortItem = shopItem.Gain_Resource_Type;
            bool IsOwnCar = DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(ToCarPortItem);
            if (!IsOwnCar)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 是否领取新手vip礼包
    /// </summary>
    /// <returns></returns>
    public bool GetGoldFinished()
    {
        bool overTime = CheckOverTime(Act_Gold);
        if (overTime)
        {
            return true;
        }
        // Finished only at the top VIP level with no VIP reward pending. E.g. with maxLv 10, a
        // user at level 10 who still has a pending reward stays unfinished.
        uint vipMaxLv = DataConfigVip.Singleton().maxLv;
        bool Finished = DataUserManager.Singleton().GetUserInfo().VipLevel >= vipMaxLv && !GlobalDataManager.Singleton().IsHaveVipReward();
        if (Finished)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 是否已签到领取大礼包
    /// </summary>
    /// <returns></returns>
    public bool GetSignAwardFinished()
    {
        bool overTime = CheckOverTime(Act_Sign);
        if (overTime)
        {
            return true;
        }
        // Finished once the login day count reaches the number of login reward entries, e.g. 7
        // entries and last_enter_day_count 7.
        int maxCount = DataConfigLoginReward.Singleton().infoDic.Count;
        bool Finished = DataUserManager.Singleton().GetUserInfo().last_enter_day_count >= maxCount;
        if (Finished)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 王者特惠礼卡是否完成
    /// </summary>
    /// <returns></returns>
    public bool GetColorfulCardFinished()
    {
        // Depends only on the time window; purchases are not inspected.
        bool overTime = CheckOverTime(Act_Card);
        return overTime;
    }
    /// <summary>
    /// 限时特价活动是否完成(跑图库)
    /// </summary>
    /// <returns></returns>
    public bool GetLimitedBuyingFinished()
    {
        ActivityConfigInfo config = DataConfigActivity.Singleton().GetActivityConfigInfo(Act_LimitedBuying);
        if (config == null)
        {
            return true;
        }
        bool overTime = CheckOverTime(config.id);
        if (overTime)
        {
            return true;
        }
        // Only the first configured good is considered. The car it grants must exist in the car
        // config, and owning that car finishes the activity.
        uint item = config.Goods[0];
        ShopConfigInfo shopItem = DataConfigShop.Singleton().getShopConfigInfo(item);
        if (shopItem == null)
        {
            LogManager.LogError("读取shop配置信息出错,ID = " + item);
            return true;
        }
        uint ToCarPortItem = shopItem.Gain_Resource_Type;
        CarConfigInfo carinfo = DataConfigCar.Singleton().getCarConfigInfo(ToCarPortItem);
        if (carinfo == null)
        {
            LogManager.LogError("读取car配置信息出错,ID = " + ToCarPortItem);
            return true;
        }
        bool IsOwnCar = DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(ToCarPortItem);
        if (IsOwnCar)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 活跃度活动是否完成
    /// </summary>
    /// <returns></returns>
    public bool GetActiveFinished()
    {
        // Always finished, so this activity never blocks GetAllFinished or the pop-up.
        return true;
    }
    /// <summary>
    /// 激活码奖励是否完成
    /// </summary>
    /// <returns></returns>
    public bool GetCodeFinished()
    {
        // This check and those that follow up to GetMysteryShopFinished depend only on
        // CheckOverTime. Each is finished exactly when its activity has no config, has not
        // started, or has passed its window.
        bool overTime = CheckOverTime(Act_Code);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 溢油改装厂状态是否完成
    /// </summary>
    /// <returns></returns>
    public bool GetOverflowRefitFinished()
    {
        bool overTime = CheckOverTime(Act_Overflow_Refit);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 车队福利
    /// </summary>
    /// <returns></returns>
    public bool GetFleetWelfareFinished()
    {
        bool overTime = CheckOverTime(Act_Fleet_Welfare);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 巅峰车队
    /// </summary>
    /// <returns></returns>
    public bool GetAct11()
    {
        // Uses the bare numeric constant as the id; otherwise the same time-window-only rule
        // applies.
        bool overTime = CheckOverTime(Act_11);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 皮卡
    /// </summary>
    /// <returns></returns>
    public bool GetAct12()
    {
        bool overTime = CheckOverTime(Act_12);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// pvp商城
    /// </summary>
    /// <returns></returns>
    public bool GetAct13()
    {
        bool overTime = CheckOverTime(Act_13);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 速度制霸赛
    /// </summary>
    /// <returns></returns>
    public bool GetAct14()
    {
        bool overTime = CheckOverTime(Act_14);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 配件强化
    /// </summary>
    /// <returns></returns>
    public bool GetNationalDayFinished()
    {
        bool overTime = CheckOverTime(Act_National_Day);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 月饼好礼
    /// </summary>
    /// <returns></returns>
    public bool GetMidAutumnFinished()
    {
        bool overTime = CheckOverTime(Act_Mid_Autumn);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 王者特惠礼卡2
    /// </summary>
    /// <returns></returns>
    public bool GetCard2Finished()
    {
        bool overTime = CheckOverTime(Act_Card2);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// vip礼包
    /// </summary>
    /// <returns></returns>
    public bool GetVipGiftFinished()
    {
        bool overTime = CheckOverTime(Act_Vip_Gift);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 翻新特卖
    /// </summary>
    /// <returns></returns>
    public bool GetRefitFinished()
    {
        bool overTime = CheckOverTime(Act_RefitSale);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 冲级擂台
    /// </summary>
    /// <returns></returns>
    public bool GetTopRankFinished()
    {
        bool overTime = CheckOverTime(Act_TopRank);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 改色服
    /// </summary>
    /// <returns></returns>
    public bool GetPaintFinished()
    {
        bool overTime = CheckOverTime(Act_Paint);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 充值转盘
    /// </summary>
    /// <returns></returns>
    public bool GetLotteryFinished()
    {
        bool overTime = CheckOverTime(Act_Lottery);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 神秘商店
    /// </summary>
    /// <returns></returns>
    public bool GetMysteryShopFinished()
    {
        bool overTime = CheckOverTime(Act_MysteryShop);
        if (overTime)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 水晶符文礼包是否完成
    /// </summary>
    /// <returns></returns>
    public bool GetRuneGiftFinished()
    {
        // The time window is checked first. After that, every good must have been bought at least
        // once, and the first good with a zero count makes the activity unfinished. A missing
        // activity or shop config is logged and counts as finished.
        bool overTime = CheckOverTime(Act_RuneGift);
        if (overTime)
        {
            return true;
        }
        ActivityConfigInfo config = DataConfigActivity.Singleton().GetActivityConfigInfo(Act_RuneGift);
        if (config == null)
        {
            LogManager.LogError("ActivityConfigInfo is null,id = " + Act_RuneGift);
            return true;
        }
        bool finished = true;
        for (int i = 0; i < config.Goods.Count; i++)
        {
            ShopConfigInfo shopItem = DataConfigShop.Singleton().getShopConfigInfo(config.Goods[i]);
            if (shopItem == null)
            {
                LogManager.LogError("ShopConfigInfo is null,id = " + config.Goods[i]);
                return true;
            }
            // Buy counts are looked up by the shop entry's Slot, not by its shop item id.
            uint buyCount = ShopDataManager.Singleton().getShopBuyCount((uint)shopItem.Slot);
            if (buyCount == 0)
            {
                finished = false;
                break;
            }
        }
        if (finished)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when the activity is not currently available. Duration 0 keeps it open forever
    /// once started. A positive duration ends it at startTime + Duration, e.g. start 1000 and
    /// duration 3600 give false at server time 4599 and true from 4600.
    /// </summary>
    public bool CheckOverTime(uint id)
    {
        ActivityConfigInfo config = DataConfigActivity.Singleton().GetActivityConfigInfo(id);
        if (config == null)
        {
            // No config for the id counts as over, which is why most callers treat unconfigured
            // activities as finished.
            return true;
        }
        bool OverTime = false;
        // An activity that has not started yet is reported as over, so callers treat it the same
        // as an expired one.
        if (config.startTime > TimeUtils.CurrentServerTime)
        {
            return true;
        }
        if (config.Duration == 0)
        {
            return false;
        }
        // A negative duration marks the activity as over as soon as it has started.
        if (config.Duration < 0)
        {
            return true;
        }
        if (config.Duration > 0)
        {
            DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
            if (TimeUtils.CurrentServerTime >= (config.startTime + config.Duration))
            {
                OverTime = true;
            }
        }
        return OverTime;
    }

    /// <summary>
    /// 所有分活动是否完成
    /// </summary>
    /// <returns></returns>
    public bool GetAllFinished()
    {
        // Checks nine activities in this order and stops at the first unfinished one; activities
        // not listed here do not affect the result. Since missing configs count as finished, an
        // empty configuration makes this true.
        if (!GetRechargeFinished())
        {
            return false;
        }
        if (!GetGoodCarFinished())
        {
            return false;
        }
        if (!GetGoldFinished())
        {
            return false;
        }
        if (!GetSignAwardFinished())
        {
            return false;
        }
        if (!GetColorfulCardFinished())
        {
            return false;
        }
        if (!GetLimitedBuyingFinished())
        {
            return false;
        }
        if (!GetActiveFinished())
        {
            return false;
        }
        if (!GetCodeFinished())
        {
            return false;
        }
        if (!GetOverflowRefitFinished())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 通关指定关数
    /// </summary>
    /// <returns></returns>
    public bool PassActivityCheckpoint()
    {
        // Compares the instance id of the last played career entry with the configured checkpoint;
        // equal or higher counts as passed. No last-played entry, or no pass info, means not
        // passed.
        zenvodor.app.unit.CarrerClientEle unit = DataUserManager.Singleton().GetUserInstance().GetLastPlayedCareerEleInfo();
        if (unit != null && unit.pass_info != null)
        {
            if (unit.pass_info.instance_id >= DataConfigGame.activity_pass_checkpoint)
            {
                return true;
            }
            if (unit.pass_info.instance_id < DataConfigGame.activity_pass_checkpoint)
            {
                return false;
            }
        }
        return false;
    }

    private bool CheckUppop()
    {
        // The pop-up is wanted only once the checkpoint is passed and some activity checked by
        // GetAllFinished is still open.
        if (PassActivityCheckpoint() && !GetAllFinished())
        {
            return true;
        }
        return false;
    }

    public bool GetNeedUppop()
    {
        // Read-once: a true result clears the flag, so a second call returns false until a handler
        // sets it again.
        bool result = false;
        if (needUppop)
        {
            result = true;
            needUppop = false;
        }
        return result;
    }
    /// <summary>
    /// 首充是否有未领奖励
    /// </summary>
    /// <returns></returns>
    public bool HasFristRechargeReward()
    {
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        // Pending only when diamonds were bought and the cost gift is still unclaimed. E.g.
        // totalBuyDiamond 60 with costGiftCount 0 gives true.
        bool result = userInfo.totalBuyDiamond > 0 && !(userInfo.costGiftCount > 0);
        return result;
    }
    /// <summary>
    /// 充值活动是否检测到有未领奖奖励 王者特惠礼卡1 王者特惠礼卡2
    /// </summary>
    /// <returns></returns>
    public bool HasCardReward()
    {
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        // Only the light and middle card levels can have a pending reward; any other level returns
        // false, even if the reward flag is unset.
        if (userInfo.vip_card_lv == (uint)zenvodor.app.user.VipCardLv.VC_LIGHT
            || userInfo.vip_card_lv == (uint)zenvodor.app.user.VipCardLv.VC_MIDDLE)
        {
            if (!userInfo.has_rec_vip_card_reward)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 新手vip礼包是否检测到有未领奖奖励
    /// </summary>
    /// <returns></returns>
    public bool HasVipReward()
    {
        bool result = GlobalDataManager.Singleton().IsHaveVipReward();
        return result;
    }
    /// <summary>
    /// 签到是否检测到有未领奖奖励
    /// </summary>
    /// <returns></returns>
    public bool HasSignReward()
    {
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        // OnHandleOnlineAwardsInfo sets online_awards to 0 after a successful claim, which clears
        // this result.
        bool result = userInfo.online_awards == 1;
        return result;
    }
    /// <summary>
    /// 活跃度是否有待领取的奖励
    /// </summary>
    /// <returns></returns>
    public bool HasActiveReward()
    {
        bool result = ActivityActiveDataManager.Singleton().GetIsCountGetReward();
        return result;
    }
    /// <summary>
    /// 指定id对应的活动是否检测到未领奖项：王者特惠礼卡、VIP新手礼包、首充、签到、活跃度
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool HasReward(uint id)
    {
        // Only five ids have reward checks. Every other id, including the other activity
        // constants, reports no reward.
        switch (id)
        {
            case Act_Card: return HasCardReward();
            case Act_Gold: return HasVipReward();
            case Act_Recharge: return HasFristRechargeReward();
            case Act_Sign: return HasSignReward();
            case Act_Active: return HasActiveReward();
            default: return false;
        }
    }
    /// <summary>
    /// 是否检测到任何奖项
    /// </summary>
    /// <returns></returns>
    public bool HasReward()
    {
        // Runs the same five checks as HasReward(uint) and stops at the first reward found.
        if (HasCardReward())
        {
            return true;
        }
        if (HasVipReward())
        {
            return true;
        }
        if (HasFristRechargeReward())
        {
            return true;
        }
        if (HasSignReward())
        {
            return true;
        }
        if (HasActiveReward())
        {
            return true;
        }
        return false;
    }

    public bool IsOverTime(uint id, bool showWarn = true)
    {
        // Same rule as CheckOverTime, but shows the localized expiry tip when showWarn is set.
        bool overTime = CheckOverTime(id);
        string strTip = string.Empty;
        if (overTime)
        {
            if (showWarn)
            {
                strTip = Localization.Get("UIActivity_5");
                TipManager.Instance.ShowTip(strTip);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 激活码是否可用
    /// </summary>
    /// <param name="code"></param>
    /// <param name="showWarn"></param>
    /// <returns></returns>
    public bool CanDrawCodeAward(string code, bool showWarn = true)
    {
        // ActivityCodeCheck.CheckCode receives showWarn and decides on its own tips.
        if (!ActivityCodeCheck.CheckCode(code, showWarn))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 是否可以签到
    /// </summary>
    /// <param name="showWarn"></param>
    /// <returns></returns>
    public bool CanSign(bool showWarn = true)
    {
        // Signing is allowed whenever the sign activity is inside its window; no daily state is
        // checked here.
        if (IsOverTime(Act_Sign, showWarn))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 是否可以购买vip每日礼包
    /// </summary>
    /// <param name="lv"></param>
    /// <param name="showWarn"></param>
    /// <returns></returns>
    public bool CanBuyVipDayGift(uint lv, bool showWarn = true)
    {
        // Checks run in order and the first failure returns false. The order is: VIP level, which
        // offers a path to recharge; the daily bit flag for this level; the gift config; cost; and
        // free bag slots against needBag.
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        string strTip = string.Empty;
        if (userInfo.VipLevel < lv)
        {
            if (showWarn)
            {
                PopupVipLv();
            }
            return false;
        }
        if (IsBuyDayFinished((int)lv))
        {
            if (showWarn)
            {
                strTip = Localization.Get("UIActivity_55");
                TipManager.Instance.ShowTip(strTip);
            }
            return false;
        }
        VipGiftConfigInfo config = DataConfigVipGift.Singleton().GetConfigInfo(lv, DataConfigVipGift.VIP_DAY_GIFT);
        if (config == null)
        {
            LogManager.LogError("(VipGiftConfigInfo)vipGift_config is null, lv = " + lv + ",type = " + DataConfigVipGift.VIP_DAY_GIFT);
            return false;
        }
        if (!CostDataManager.CheckCostEnough(config.CostID, config.CostValue))
        {
            return false;
        }
        if (ItemDataManager.Instance.GetCanUsePos() < config.needBag)
        {
            if (showWarn)
            {
                strTip = Localization.Get("ITEM_7");
                TipManager.Instance.ShowTip(strTip);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 是否购买vip专属礼包
    /// </summary>
    /// <param name="lv"></param>
    /// <param name="showWarn"></param>
    /// <returns></returns>
    public bool CanBuyVipSuperGift(uint lv, bool showWarn = true)
    {
        // Mirrors CanBuyVipDayGift, but reads the permanent flag through IsBuySuperFinished and
        // uses the super gift config and its own tip text.
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        string strTip = string.Empty;
        if (userInfo.VipLevel < lv)
        {
            if (showWarn)
            {
                PopupVipLv();
            }
            return false;
        }
        if (IsBuySuperFinished((int)lv))
        {
            if (showWarn)
            {
                strTip = Localization.Get("UIActivity_54");
                TipManager.Instance.ShowTip(strTip);
            }
            return false;
        }
        VipGiftConfigInfo config = DataConfigVipGift.Singleton().GetConfigInfo(lv, DataConfigVipGift.VIP_SUPER_GIFT);
        if (config == null)
        {
            LogManager.LogError("(VipGiftConfigInfo)vipGift_config is null, lv = " + lv + ",type = " + DataConfigVipGift.VIP_SUPER_GIFT);
            return false;
        }
        if (!CostDataManager.CheckCostEnough(config.CostID, config.CostValue))
        {
            return false;
        }
        if (ItemDataManager.Instance.GetCanUsePos() < config.needBag)
        {
            if (showWarn)
            {
                strTip = Localization.Get("ITEM_7");
                TipManager.Instance.ShowTip(strTip);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 能否购买投资返利
    /// </summary>
    /// <param name="id"></param>
    /// <param name="showWarn"></param>
    /// <returns></returns>
    public bool CanInvest(uint id, bool showWarn = true)
    {
        string strTip = string.Empty;
        uint actTime = 0;
        ActivityInfo actInfo = DataUserManager.Singleton().GetUserActivity().GetActivityInfo(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_INVESTMENT_CAR);
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        // When the investment activity is not open on the server, the window is derived from
        // account creation time. It opens at create_time + InvestGainOpenTime and closes
        // InvestGainEffectTime later. E.g. creation 1000, open 100 and effect 500 give 1100 to
        // 1600: at 1200 actTime is 400 and the checks continue, while at 1600 the purchase is
        // refused.
        if (actInfo == null || actInfo.activityStatus != zenvodor.app.activity.ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)//活动未激活
        {
            uint nDelayTime = userInfo.create_time + DataConfigGame.InvestGainOpenTime;
            uint nCloseTime = userInfo.create_time + DataConfigGame.InvestGainOpenTime + DataConfigGame.InvestGainEffectTime;
            actTime = nCloseTime > TimeUtils.CurrentServerTime ? (nCloseTime - TimeUtils.CurrentServerTime) : 0;
            if (nDelayTime > TimeUtils.CurrentServerTime || nCloseTime <= TimeUtils.CurrentServerTime)
            {
                if (showWarn)
                {
                    strTip = Localization.Get("UIActivity_78");
                    TipManager.Instance.ShowTip(strTip);
                }
                return false;
            }
        }
        else//活动激活
        {
            // When the activity is open, the remaining time comes from the server countdown and
            // the time it was received.
            actTime = TimeUtils.RemainTime(actInfo.countdown_time, actInfo.receiveTime);
        }
        // Only the open branch can reach here with actTime 0, since the other branch has already
        // returned once the close time has passed.
        if (actTime == 0)
        {
            if (showWarn)
            {
                strTip = Localization.Get("UIActivity_78");
                TipManager.Instance.ShowTip(strTip);
            }
            return false;
        }

        ShopConfigInfo shopInfo = DataConfigShop.Singleton().getShopConfigInfo(id);
        if (shopInfo == null)
        {
            LogManager.LogError("ShopConfigInfo is null, id = " + id);
            return false;
        }
        // The cost check uses the shop entry's buy resource and value, and passes showWarn
        // through.
        if (!CostDataManager.CheckCostEnough(shopInfo.Buy_Resource_Type, shopInfo.Buy_Resource_Value, showWarn))
        {
            return false;
        }
        // A tier's index is its position in the investment shop list, and investFlag counts tiers
        // already bought. A tier whose index is below investFlag is refused: e.g. investFlag 2
        // refuses indexes 0 and 1 and allows index 2. An id not in the list passes.
        ArrayList shopItemArray = DataConfigShop.Singleton().getShopInfoList((int)ShopTypeConst.SHOP_INVEST);
        int itemCount = shopItemArray.Count;
        for (int i = 0; i < itemCount; i++)
        {
            ShopConfigInfo info = (ShopConfigInfo)shopItemArray[i];
            if (info.ID == id)//找到要购买的档位在投资档位列表中的下标
            {
                if (i < userInfo.investFlag)//i=0为第一档
                {//已购档位数大于该档下标，说明该档已买过，必须按顺序一档一档购买
                    if (showWarn)
                    {
                        strTip = Localization.Get("UIActivity_87");
                        TipManager.Instance.ShowTip(strTip);
                    }
                    return false;
                }
                break;
            }
        }
        return true;
    }

    /// <summary>
    /// 提示钻石不足
    /// </summary>
    public void PopupDiamond()
    {
        string strTip = Localization.Get("SHOP_0");
        // Two buttons: index 0 opens the shop purchase page and index 1 goes to the online diamond
        // race, both handled in OnClickGoShop.
        TipManager.Instance.ShowTip(strTip, OnClickGoShop, new string[] { Localization.Get("TXT_5"), Localization.Get("RACE_DIAMOND_ONLINE") }, null);
    }
    /// <summary>
    /// 点击商城
    /// </summary>
    /// <param name="index"></param>
    /// <param name="vObj"></param>
    private void OnClickGoShop(int index, object vObj)
    {
        if (index == 0)
        {
            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = UINameConst.UIShop;
            showInfo.pSender = (uint)SHOP_UI_IDX.SHOP_UI_IDX_PURCHASE;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        }
        else if (index == 1)
        {
            // Shows an info tip and stops when online competition is not open for the user.
            if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen((uint)zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION))
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_DIAMOND_PVP_CLOSE"), new string[] { Localization.Get("UITIP_SUBMIT") }));
                return;
            }
            // From the shop or player scenes, a fixed level description is sent first so the
            // current scene is initialized before the grade selection UI opens.
            if ((GameSceneManager.Singleton().mCurrentLevel).name == "Scene_Shop" || (GameSceneManager.Singleton().mCurrentLevel).name == "Scene_Player")
            {
                DataLevelSendInfo loadLevel = new DataLevelSendInfo();
                loadLevel.ID = 1001;
                loadLevel.MainType = 13;
                loadLevel.SubType = 0;
                loadLevel.MapPrefab = "Scene_0_1";
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, loadLevel);  // 初始化玩家当前场景
            }

            // Grade selection opens for online competition in the diamond double PvP model.
            ShowUIInfo uiInfo = new ShowUIInfo();
            uiInfo.UIName = UINameConst.UIOnlineRaceGradeSelection;
            RaceInfo ri = new RaceInfo();
            ri.competitionType = zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION;
            ri.m_RaceModel = zenvodor.app.scene.PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
            uiInfo.pSender = ri;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, uiInfo);
        }
    }
    /// <summary>
    /// 提示VIP等级不足
    /// </summary>
    public void PopupVipLv()
    {
        string strTip = Localization.Get("UIActivity_47");
        // Single button, so OnGoAddMoney only acts on index 0.
        TipManager.Instance.ShowTip(strTip, OnGoAddMoney, new string[] { Localization.Get("UIActivity_18") });
    }
    /// <summary>
    /// 去充钱
    /// </summary>
    /// <param name="index"></param>
    /// <param name="vObj"></param>
    private void OnGoAddMoney(int index, object vObj)
    {
        if (index == 0)
        {
            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = UINameConst.UIShop;
            showInfo.pSender = (uint)SHOP_UI_IDX.SHOP_UI_IDX_PURCHASE;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        }
    }
    /// <summary>
    /// 获取车辆的最大速度
    /// </summary>
    /// <returns></returns>
    public int GetCarSpeed(CarConfigInfo car_config)
    {
        if (car_config == null)
        {
            return 0;
        }
        // Computes acceleration squared over four times the decay, scaled up by the N2O boost and
        // truncated to int. E.g. acceleration 20, decay 1 and N2O 0.5 give 400 / 4 = 100, times
        // 1.5 = 150.
        int speed = (int)(car_config.Acceleration * car_config.Acceleration / (4.0f * car_config.AccelerationDecay) * (1.0f + car_config.N2OMaxSpeedUp));
        return speed;
    }
    /// <summary>
    /// 是否购买过某等级专享礼包
    /// </summary>
    /// <param name="lv"></param>
    public bool IsBuySuperFinished(int lv)
    {
        // The level is used as a bit index. E.g. lv 3 gives mask 8, and a flag of 10 (binary 1010)
        // has that bit set, so level 3 counts as bought.
        int maskFlag = 1 << lv;     //采用位标记购买了某个等级档次的专享礼包
        return ((DataUserManager.Singleton().GetUserInfo().vipActivityForeverFlag & (ulong)maskFlag) != 0);
    }
    /// <summary>
    /// 是否购买过某等级每日礼包
    /// </summary>
    /// <param name="lv"></param>
    public bool IsBuyDayFinished(int lv)
    {
        // Same bit scheme as IsBuySuperFinished, applied to the daily flag.
        int maskFlag = 1 << lv;     //采用位标记购买了某个等级档次购买了每日礼包
        return ((DataUserManager.Singleton().GetUserInfo().vipActivityDailyFlag & (ulong)maskFlag) != 0);
    }
    /// <summary>
    /// 投资返利当前是否可购买：1.活动未激活时按(现在服务器时间-注册时间)判断; 2.活动激活时按剩余时间和已购档位判断
    /// </summary>
    /// <returns></returns>
    public bool IsOverInvest()
    {
        ActivityInfo actInfo = DataUserManager.Singleton().GetUserActivity().GetActivityInfo(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_INVESTMENT_CAR);
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        // Returns true when buying is currently possible. When the activity is not open, that
        // means the server time lies in the window computed from account creation, the same window
        // CanInvest uses.
        if (actInfo == null || actInfo.activityStatus != zenvodor.app.activity.ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)//活动未激活
        {
            uint nDelayTime = userInfo.create_time + DataConfigGame.InvestGainOpenTime;
            uint nCloseTime = userInfo.create_time + DataConfigGame.InvestGainOpenTime + DataConfigGame.InvestGainEffectTime;
            if (TimeUtils.CurrentServerTime >= nDelayTime && TimeUtils.CurrentServerTime < nCloseTime)
            {
                return true;
            }
            return false;
        }
        else//活动激活
        {
            uint actTime = TimeUtils.RemainTime(actInfo.countdown_time, actInfo.receiveTime);
            if (actTime == 0)
            {
                return false;
            }
            ArrayList shopItemArray = DataConfigShop.Singleton().getShopInfoList((int)ShopTypeConst.SHOP_INVEST);
            int itemCount = shopItemArray.Count;
            // Returns true at the first index not below investFlag, so the result is true exactly
            // when the list has more tiers than investFlag. E.g. three tiers with investFlag 3
            // gives false, and with investFlag 1 gives true.
            for (int i = 0; i < itemCount; i++)
            {
                if (i >= userInfo.investFlag)//i=0为第一档
                {//已购档位数不大于该档下标，用户还有能买的
                    return true;
                }
            }
        }
        return false;
    }
}
