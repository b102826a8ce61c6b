/*
 * Drives the grade selection screen of an online race: it shows each grade's reward and, for the
 * two diamond models, the entry fee, then checks the player before opening car selection. ShowUI
 * takes the RaceInfo from the sender, resets the ping window and fills the labels through
 * ShowPVPCost. While the component is enabled, FixedUpdate sends a ping every 0.2 s once the
 * previous one has its reply, and the reply handler times it and keeps the latest samples in
 * pingList. A grade button click writes the grade into the shared raceInfo. It then checks car,
 * fee, stamina and average ping in that order, stopping at the first failure, before passing
 * raceInfo on to UIOnlineRaceCarSelection.
 */
using UnityEngine;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using System.Collections.Generic;
using System;
using zenvodor.app.scene;

public class UIOnlineRaceGradeSelection : UIBase {
    /// <summary>
    /// Seconds of fixed time FixedUpdate waits before another request may go out, provided the
    /// previous reply has come back.
    /// </summary>
    private const float countDownTimeSpan = 0.2f;
    #region 初级赛/中级赛/高级赛奖励金额标签；
    /// <summary>
    /// The four grade slots share the same set of widgets. Every use of a slot 4 widget is guarded
    /// by a null check, so that slot may be left unassigned, while slots 1 to 3 must be assigned.
    /// </summary>
    public GameObject button_1;
    public UILabel reward_1;
    public GameObject coinSprite_1;         //奖励金币图标；
    public GameObject diaSprite_1;          //奖励钻石图标；
    public GameObject entryFeePanel_1;         //参赛费用面板；
    public GameObject coinSpriteFee_1;      //参赛花费的金币图标；
    public GameObject diaSpriteFee_1;       //参赛花费的钻石图标；
    public UILabel enterFeeLabel_1;         //参赛费用金额标签；

    public GameObject button_2;
    public UILabel reward_2;
    public GameObject coinSprite_2;
    public GameObject diaSprite_2;
    public GameObject entryFeePanel_2;
    public GameObject coinSpriteFee_2;
    public GameObject diaSpriteFee_2;
    public UILabel enterFeeLabel_2;

    public GameObject button_3;
    public UILabel reward_3;
    public GameObject coinSprite_3;
    public GameObject diaSprite_3;
    public GameObject entryFeePanel_3;
    public GameObject coinSpriteFee_3;
    public GameObject diaSpriteFee_3;
    public UILabel enterFeeLabel_3;

    public GameObject button_4;
    public UILabel reward_4;
    public GameObject coinSprite_4;
    public GameObject diaSprite_4;
    public GameObject entryFeePanel_4;
    public GameObject coinSpriteFee_4;
    public GameObject diaSpriteFee_4;
    public UILabel enterFeeLabel_4;
    #endregion

    public UILabel netSpeed;                //网速文字label
    public UILabel pingIntro;               //网速文字label

    DataConfigPVPCost pvpCostConfig;                    //PVP参赛费用配置文件
    DataConfigPVPReward pvpRewardConfig;                //PVP赛事奖励费用配置文件
    DataUserInfo userInfo;
    RaceInfo raceInfo;                                  //赛事信息，保存在当前UI中，相当于全局变量；用以方便没有参数传递的函数；

    /// <summary>
    /// Realtime stamps of the last ping request and reply. repTime &gt;= reqTime means no request
    /// is outstanding, and since both start at 0 the first request has no reply to wait for.
    /// </summary>
    float reqTime = 0f;
    float repTime = 0f;
    /// <summary>
    /// Latest ping samples in milliseconds, oldest first; the reply handler keeps at most six.
    /// </summary>
    List<int> pingList = new List<int>();
    bool canCountDown = false;
    float currentTimeSpan = countDownTimeSpan;
    /// <summary>
    /// One request object is reused for every ping.
    /// </summary>
    ReqPing elemPing = new ReqPing();

    /// <summary>
    /// The title falls back to the literal 在线赛 when no race config is found. Button 4 is bound only
    /// when assigned, and userInfo is read once here for the click checks.
    /// </summary>
    void Start()
    {
        // 在进入时，拉取这个赛事的名称，并且更新UI的标题；
        RaceDataInfo targtRace = DataConfigRace.Singleton().GetTargetRace((uint)MainType.ONLINE_RACE, MainType.None);
        if (targtRace != null)
        {
            SetTitle(targtRace.Name);  // 在线赛的名字，应当从配置里拉取；2014-4-18
        }
        else
        {
            SetTitle("在线赛");
        }

        //网速太慢显示；
        pingIntro.text = "[78c8ff]网络延迟高于[ffffff]" + DataConfigGame.Ping + "毫秒[-]时不能参与在线赛！";

        //按钮消息绑定；
        UIEventListener.Get(button_1).onClick = GoToGamePreparation;
        UIEventListener.Get(button_2).onClick = GoToGamePreparation;
        UIEventListener.Get(button_3).onClick = GoToGamePreparation;
        if (button_4 != null)
        {
            UIEventListener.Get(button_4).onClick = GoToGamePreparation;
        }

        ShowPVPCost(); //显示PVP消耗；
        userInfo = DataUserManager.Singleton().GetUserInfo();
    }

    void OnEnable()
    {
        // Replies that arrive while the screen is disabled are not handled, so repTime stays
        // behind reqTime until a later reply arrives or ShowUI resets both stamps.
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PING, OnHandleRepPingInfo);
    }

    void OnDisable()
    {
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_PING, OnHandleRepPingInfo);
    }

    void Update()
    {
    }

    /// <summary>
    /// Runs only while the component is enabled, the same span in which the ping reply handler is
    /// registered. One request goes out per 0.2 s of fixed time, once the last one has its reply.
    /// </summary>
    void FixedUpdate()
    {
        if (currentTimeSpan > 0)
        {
            currentTimeSpan -= Time.fixedDeltaTime;
        }
        else if (repTime >= reqTime)
        {
            // The next request waits for the reply to this one, so each reply is timed against
            // the request it answers.
            currentTimeSpan = countDownTimeSpan;
            ReqPingInfo();
        }
    }

    /// <summary>
    /// 按赛事类型去读取不同档次的配置文件，局部变量；
    /// </summary>
    private void ShowPVPCost()
    {
        pvpCostConfig = DataConfigPVPCost.Singleton();
        pvpRewardConfig = DataConfigPVPReward.Singleton();

        // Reward configs are keyed by RaceType rather than PvpModel, so the model is mapped first.
        // Both double models share ZAIXIANSAI, and any unlisted model leaves raceType at 0.
        uint raceType = 0;
        switch (raceInfo.m_RaceModel)
        {
            case PvpModel.ePVP_DOUBLE_FRIEND_MODEL:       //道馆赛；
                raceType = (uint)RaceType.ZAIXIANSAI;         //不得已做映射；
                break;
            case PvpModel.ePVP_FOUR_MODEL:        //联创赛；
                raceType = (uint)RaceType.LIANCHUANGSAI;
                break;
            case PvpModel.ePVP_DOUBLE_MODEL:       //在线赛；
                raceType = (uint)RaceType.ZAIXIANSAI;
                break;
            case PvpModel.ePVP_DIAMOND_DOUBLE_MODEL:  //t3钻石赛
                raceType = (uint)RaceType.T3DIAMOND;
                break;
            case PvpModel.ePVP_DIAMOND_FOUR_MODEL: //t4钻石赛
                raceType = (uint)RaceType.T4DIAMOND;
                break;
            default:
                break;
        }

        // For each grade, a missing reward entry leaves that slot's label and icons as they were.
        // Rewards of 100000 and up are shown in units of 万 rounded to two places: 150000 becomes
        // 15万, and 123456 becomes 12.3456, rounded to 12.35万. A reward of 99999 stays as the plain
        // number.
        PVPRewardConfigInfo rewardInfo;

        // 初级赛；
        rewardInfo = pvpRewardConfig.getPvpRewardInfo(raceType, (uint)PvpMode1.QUICK);
        if (rewardInfo != null)
        {
            if (rewardInfo.Reward_Value >= 100000)
            {
                reward_1.text = Math.Round((float)rewardInfo.Reward_Value / 10000, 2) + "万";
            }
            else
            {
                reward_1.text = rewardInfo.Reward_Value.ToString();
            }

            if (rewardInfo.Reward_Type == (uint)ItemMoneyType.DIAMOND) //如果获取的为钻石；
            {
                diaSprite_1.SetActive(true);
                coinSprite_1.SetActive(false);
            }
            else //否则为非钻石；
            {
                diaSprite_1.SetActive(false);
                coinSprite_1.SetActive(true);
            }
        }

        // 中级赛；
        rewardInfo = pvpRewardConfig.getPvpRewardInfo(raceType, (uint)PvpMode1.FINE);
        if (rewardInfo != null)
        {
            if (rewardInfo.Reward_Value >= 100000)
            {
                reward_2.text = Math.Round((float)rewardInfo.Reward_Value / 10000, 2) + "万";
            }
            else
            {
                reward_2.text = rewardInfo.Reward_Value.ToString();
            }

            if (rewardInfo.Reward_Type == (uint)ItemMoneyType.DIAMOND)
            {
                diaSprite_2.SetActive(true);
                coinSprite_2.SetActive(false);
            }
            else
            {
                diaSprite_2.SetActive(false);
                coinSprite_2.SetActive(true);
            }
        }

        // 高级赛；
        rewardInfo = pvpRewardConfig.getPvpRewardInfo(raceType, (uint)PvpMode1.SELECT);
        if (rewardInfo != null)
        {
            if (rewardInfo.Reward_Value >= 100000)
            {
                reward_3.text = Math.Round((float)rewardInfo.Reward_Value / 10000, 2) + "万";
            }
            else
            {
                reward_3.text = rewardInfo.Reward_Value.ToString();
            }

            if (rewardInfo.Reward_Type == (uint)ItemMoneyType.DIAMOND)
            {
                diaSprite_3.SetActive(true);
                coinSprite_3.SetActive(false);
            }
            else
            {
                diaSprite_3.SetActive(false);
                coinSprite_3.SetActive(true);
            }
        }

        // 专家赛；
        rewardInfo = pvpRewardConfig.getPvpRewardInfo(raceType, (uint)PvpMode1.SUPER);
        // The fourth slot is filled only when its reward label and both icons are assigned.
        if (rewardInfo != null && reward_4 != null && diaSprite_4 != null && coinSprite_4 != null)
        {
            if (rewardInfo.Reward_Value >= 100000)
            {
                reward_4.text = Math.Round((float)rewardInfo.Reward_Value / 10000, 2) + "万";
            }
            else
            {
                reward_4.text = rewardInfo.Reward_Value.ToString();
            }

            if (rewardInfo.Reward_Type == (uint)ItemMoneyType.DIAMOND)
            {
                diaSprite_4.SetActive(true);
                coinSprite_4.SetActive(false);
            }
            else
            {
                diaSprite_4.SetActive(false);
                coinSprite_4.SetActive(true);
            }
        }

        // Fee lookups pass the raw PvpModel value, unlike the reward lookups above, and they run
        // only for the two diamond models. Every other model hides all fee panels.
        if (raceInfo.m_RaceModel == PvpModel.ePVP_DIAMOND_DOUBLE_MODEL || raceInfo.m_RaceModel == PvpModel.ePVP_DIAMOND_FOUR_MODEL)
        {
            PVPCostConfigInfo costConfigInfo;
            // Panels hidden by an earlier showing of another model are shown again.
            entryFeePanel_1.SetActive(true);
            entryFeePanel_2.SetActive(true);
            entryFeePanel_3.SetActive(true);
            if (entryFeePanel_4 != null)
            {
                entryFeePanel_4.SetActive(true);
            }

            //初级赛；
            costConfigInfo = pvpCostConfig.GetPVPCostConfigInfo((uint)raceInfo.m_RaceModel, (uint)PvpMode1.QUICK);
            if (costConfigInfo != null)
            {
                // The fee threshold is 10000, ten times lower than the reward threshold: a fee of
                // 25000 shows as 2.5万, while 9999 shows as 9999.
                if (costConfigInfo.CostValue >= 10000)                  //金额超过一万；
                {
                    enterFeeLabel_1.text = Math.Round((float)costConfigInfo.CostValue / 10000, 2) + "万"; //当数值大于10000时，显示xx万；
                }
                else
                {
                    enterFeeLabel_1.text = costConfigInfo.CostValue.ToString();
                }

                // Any cost type other than diamond shows the coin icon.
                if (costConfigInfo.CostType == (uint)ItemMoneyType.DIAMOND) //钻石
                {
                    coinSpriteFee_1.SetActive(false);
                    diaSpriteFee_1.SetActive(true);
                }
                else //金币
                {
                    coinSpriteFee_1.SetActive(true);
                    diaSpriteFee_1.SetActive(false);
                }
            }
            else
            {
                entryFeePanel_1.SetActive(false);  //如果T3专属赛的数据没有配置，则不显示参赛费用面板
                LogManager.Log("PVPCost config is null!");
            }

            //中级赛；
            costConfigInfo = pvpCostConfig.GetPVPCostConfigInfo((uint)raceInfo.m_RaceModel, (uint)PvpMode1.FINE);
            if (costConfigInfo != null)
            {
                if (costConfigInfo.CostValue >= 10000)                  //金额超过一万；
                {
                    enterFeeLabel_2.text = Math.Round((float)costConfigInfo.CostValue / 10000, 2) + "万"; //当数值大于10000时，显示xx万；
                }
                else
                {
                    enterFeeLabel_2.text = costConfigInfo.CostValue.ToString();
                }

                if (costConfigInfo.CostType == (uint)ItemMoneyType.DIAMOND) //钻石
                {
                    coinSpriteFee_2.SetActive(false);
                    diaSpriteFee_2.SetActive(true);
                }
                else //金币
                {
                    coinSpriteFee_2.SetActive(true);
                    diaSpriteFee_2.SetActive(false);
                }
            }
            else
            {
                entryFeePanel_2.SetActive(false); //如果T3专属赛的数据没有配置，则不显示参赛费用面板
                LogManager.Log("PVPCost config is null!");
            }

            //高级赛；
            costConfigInfo = pvpCostConfig.GetPVPCostConfigInfo((uint)raceInfo.m_RaceModel, (uint)PvpMode1.SELECT);
            if (costConfigInfo != null)
            {
                if (costConfigInfo.CostValue >= 10000)                  //金额超过一万；
                {
                    enterFeeLabel_3.text = Math.Round((float)costConfigInfo.CostValue / 10000, 2) + "万"; //当数值大于10000时，显示xx万；
                }
                else
                {
                    enterFeeLabel_3.text = costConfigInfo.CostValue.ToString();
                }

                if (costConfigInfo.CostType == (uint)ItemMoneyType.DIAMOND) //钻石
                {
                    coinSpriteFee_3.SetActive(false);
                    diaSpriteFee_3.SetActive(true);
                }
                else //金币
                {
                    coinSpriteFee_3.SetActive(true);
                    diaSpriteFee_3.SetActive(false);
                }
            }
            else
            {
                entryFeePanel_3.SetActive(false); //如果T3专属赛的数据没有配置，则不显示参赛费用面板
                LogManager.Log("PVPCost config is null!");
            }

            //专家赛；
            costConfigInfo = pvpCostConfig.GetPVPCostConfigInfo((uint)raceInfo.m_RaceModel, (uint)PvpMode1.SUPER);
            // If any of the fourth slot's fee widgets is unassigned, this falls through to hiding
            // its panel and logging, the same as a missing config.
            if (costConfigInfo != null && enterFeeLabel_4 != null && coinSpriteFee_4 != null && diaSpriteFee_4 != null)
            {
                if (costConfigInfo.CostValue >= 10000)                  //金额超过一万；
                {
                    enterFeeLabel_4.text = Math.Round((float)costConfigInfo.CostValue / 10000, 2) + "万"; //当数值大于10000时，显示xx万；
                }
                else
                {
                    enterFeeLabel_4.text = costConfigInfo.CostValue.ToString();
                }

                if (costConfigInfo.CostType == (uint)ItemMoneyType.DIAMOND) //钻石
                {
                    coinSpriteFee_4.SetActive(false);
                    diaSpriteFee_4.SetActive(true);
                }
                else //金币
                {
                    coinSpriteFee_4.SetActive(true);
                    diaSpriteFee_4.SetActive(false);
                }
            }
            else if (entryFeePanel_4 != null)
            {
                entryFeePanel_4.SetActive(false); //如果T3专属赛的数据没有配置，则不显示参赛费用面板
                LogManager.Log("PVPCost config is null!");
            }
        }
        else
        {
            entryFeePanel_1.SetActive(false);  //如果不是钻石赛，就不显示参赛费用面板
            entryFeePanel_2.SetActive(false);  
            entryFeePanel_3.SetActive(false);
            if (entryFeePanel_4 != null)
            {
                entryFeePanel_4.SetActive(false);
            }
        }
    }

    private void GoToGamePreparation(GameObject button)
    {
        // Buttons are told apart by GameObject name, so the four buttons need distinct names; a
        // click that matches none of them keeps the carQuality already in raceInfo. The checks
        // below run in order and the first failure shows a tip and returns, so a player lacking
        // both a car and the fee sees only the car tip.
        if (button.name == button_1.name)
        {
            raceInfo.carQuality = (int)PvpMode1.QUICK;
        }
        else if (button.name == button_2.name)
        {
            raceInfo.carQuality = (int)PvpMode1.FINE;
        }
        else if (button.name == button_3.name)
        {
            raceInfo.carQuality = (int)PvpMode1.SELECT;
        } 
        else if(button_4 != null && button.name == button_4.name)
        {
            raceInfo.carQuality = (int)PvpMode1.SUPER;
        }

        if (!HasCurrentLevelCar())
        {
            string message = Localization.Get("RACE_BIGREWARD_CARLOCK");
            // The tip's only button leads to GoToBuyCarInterface, which opens the car shop for
            // index 0.
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), message, new string[] { Localization.Get("COMMON_TOBUY") }, null, GoToBuyCarInterface, 0, true, true));
            return;
        }

        uint moneyType;
        // moneyType comes back as the configured cost type, or MONEY when no fee is configured,
        // and it is handed to GoToShop as the tip's object argument.
        if (!HasEnoughMoney((uint)raceInfo.carQuality, out moneyType))  //如果没有足够的金钱支付报名费；
        {
            // A cost type of 3 picks the diamond message; every other type picks the gold one.
            if (moneyType == 3)     //报名费为钻石；
            {
                base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_NODIAMOND"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, GoToShop, moneyType, true, true));
            }
            else                    //报名费为金币；
            {
                base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_NOGOLD"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, GoToShop, moneyType, true, true));
            }
            return;
        }

        if (userInfo.PhysicalCount < 1.0f) //如果体力值不够一点；
        {
            // Less than one point of stamina goes straight to the stamina purchase with index 0,
            // the same path as the first button of a tip.
            GoToBuyPhysical(0, null);
            return;
        }

        //进入游戏之前，判断网速，如果网速太慢可以弹出一个对话框告诉玩家网速比较慢，如果网速允许游戏则直接进入游戏
        LogManager.Log("平均Ping值:" + GetAveragePing(pingList) + " 样本个数：" + pingList.Count);
        // With no samples the average is 999, so a click made before any reply is rejected unless
        // the configured limit is at least 999.
        int averagePing = GetAveragePing(pingList);
        if (averagePing > DataConfigGame.Ping)   //如果延迟超过配置值，那么认为当前玩家网速很差，游戏无法正常进行；
        {
            //网速太慢了，请稍后重试。失去连接错误统计
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UITIP_NET_STATE_NOTGOOD"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
            // The average is narrowed to ushort for the report, so 999 and any other value up to
            // 65535 is sent unchanged.
            SendHighPing((ushort)averagePing);
            return;
        }

        // This tip does not return, so the flow still goes on to car selection after showing it.
        if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            // 添加网络状态提示，注意，在普通流程不会发生这样的情况，必须目前无wifi网络状态下，直接改协议导出流程，历史遗留问题暂未修改
            string str = Localization.Get("UITIP_NET_STATE_WIFI");
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), str, new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
        }

        // Car picks from an earlier visit are dropped before raceInfo, now carrying the chosen
        // grade, is handed to the car selection screen.
        raceInfo.selectedCarIDs.Clear();

        ShowUIInfo showParam = new ShowUIInfo();
        showParam.UIName = "UIOnlineRaceCarSelection";
        showParam.pSender = raceInfo;
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showParam);
    }

    /// <summary>
    /// 看是否有足够的金钱或钻石去支付报名费；
    /// </summary>
    /// <returns></returns>
    private bool HasEnoughMoney(uint index, out uint costType)
    {
        // Returns true when no fee is configured for this model and grade, and also for cost types
        // other than diamond and MONEY, so only a configured coin or diamond fee can block entry.
        // costType is MONEY unless a config entry is found.
        PVPCostConfigInfo costConfigInfo = pvpCostConfig.GetPVPCostConfigInfo((uint)raceInfo.m_RaceModel, index);
        costType = (uint)ItemMoneyType.MONEY;
        if (costConfigInfo != null)
        {
            costType = costConfigInfo.CostType;
            if (costConfigInfo.CostType == (uint)ItemMoneyType.DIAMOND) //钻石
            {
                if (userInfo.DiamondCount < costConfigInfo.CostValue)
                {
                    return false;
                }
            }
            else if (costConfigInfo.CostType == (uint)ItemMoneyType.MONEY) //金币
            {
                if (userInfo.CoinCount < costConfigInfo.CostValue)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 去商店买钻石；
    /// </summary>
    /// <param name="index"></param>
    /// <param name="vObj"></param>
    protected void GoToShop(int index, object vObj)
    {
        // Only the first tip button, index 0, opens the shop. A diamond cost opens the GOLD tab
        // and any other cost type opens the COOL tab. vObj must hold a boxed uint cost type, which
        // is what GoToGamePreparation passes.
        if (index == 0)
        {
            LogManager.Log("进入商城！");
            ShowUIInfo showParam = new ShowUIInfo();
            showParam.UIName = "UIShop";
            showParam.pSender = (uint)vObj == (uint)ItemMoneyType.DIAMOND ? (uint)UIShop.TabIndex.GOLD : (uint)UIShop.TabIndex.COOL;
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showParam);
        }
    }

    /// <summary>
    /// Each showing starts a fresh ping window. A null sender keeps the previous raceInfo; a new
    /// one shows its own model's rewards and fees.
    /// </summary>
    public override void ShowUI(object pSender)
    {
        // Setting both stamps to 0 makes repTime >= reqTime, so FixedUpdate may send a new request
        // without waiting for the reply to one sent before the screen was last hidden.
        reqTime = 0;
        repTime = 0;
        pingList.Clear();
        if (pSender != null)
        {
            // The assignment must come first, since ShowPVPCost reads the race model from
            // raceInfo.
            raceInfo = pSender as RaceInfo;
            ShowPVPCost();
        }
    }

    private void OnClickReturn()
    {
        LogManager.Log("返回！");
        // Hides this screen by sending its own object name with the hide event.
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
    }

    /// <summary>
    /// 请求ping值；
    /// </summary>
    private void ReqPingInfo()
    {
        base.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_PING, elemPing);
        // reqTime is stamped right after sending, on the same realtime clock the reply handler
        // uses.
        reqTime = Time.realtimeSinceStartup;
    }

    //处理ping值回应
    private object OnHandleRepPingInfo(object pSender)
    {
        // Measured against the request it answers: no new request goes out before this reply.
        repTime = Time.realtimeSinceStartup;
        int ping = GetPing();
        netSpeed.text = ping + "毫秒";

        // The oldest sample is dropped only when six are already held, so the list never grows
        // past six: at six entries, one is removed and one is added.
        if (pingList.Count > 5)
        {
            pingList.RemoveAt(0);   //去掉第一个；
        }
        pingList.Add(ping);

        return null;
    }

    /// <summary>
    /// 计算这次Ping值花费了多少毫秒；
    /// </summary>
    private int GetPing()
    {
        // The gap between the reply and request stamps in milliseconds, truncated, so 0.0375 s
        // gives 37. A reply stamp that is not later than the request stamp gives 0.
        float seconds = repTime - reqTime;
        if (seconds <= 0)
        {
            return 0;
        }

        return (int)(seconds * 1000);
    }

    /// <summary>
    /// 平均Ping值，去掉一个最大值和一个最小值；
    /// </summary>
    /// <param name="pings"></param>
    /// <returns></returns>
    private int GetAveragePing(List<int> pings)
    {
        // Working on a copy keeps the removals from touching pingList. The count and the extremes
        // are read from pingList, and the only caller passes pingList itself, so both lists hold
        // the same values.
        pings = new List<int>(pings);

        if (pingList.Count == 0)
        {
            return 999;
        }

        // One or two samples are averaged as they are, because dropping two values would leave
        // nothing.
        if (pingList.Count <= 2)
        {
            return GetAverageValueInList(pings);
        }

        int maxValue = pingList[0];
        int minValue = pingList[0];

        for (int i = 0; i < pingList.Count; i++)
        {
            if (pingList[i] > maxValue)
            {
                maxValue = pingList[i];
            }
            if (pingList[i] < minValue)
            {
                minValue = pingList[i];
            }
        }

        // List.Remove drops only the first match, so one copy of each extreme goes even if a value
        // repeats. With samples 30, 50, 40, 200, 35, removing 200 and 30 leaves 50, 40, 35, whose
        // average of 41.67 is cut to 41. If all samples are equal, two of them are removed.
        pings.Remove(maxValue);  //去掉最大值；
        pings.Remove(minValue);  //去掉最小值；

        return GetAverageValueInList(pings);
    }

    /// <summary>
    /// 获取list的平均值；
    /// </summary>
    /// <param name="pings"></param>
    /// <returns></returns>
    private int GetAverageValueInList(List<int> pings)
    {
        // Sums as a float and truncates toward zero with the int cast. Callers always pass at
        // least one value, since three or more samples still leave one after the two removals.
        float result = 0;
        for (int i = 0; i < pings.Count; i++)
        {
            result += pings[i];
        }
        return (int)(result / pings.Count);
    }

    /// <summary>
    /// 去购买体力
    /// </summary>
    /// <param name="index"></param>
    /// <param name="vObj"></param>
    private void GoToBuyPhysical(int index, object vObj)
    {
        // Only index 0 acts. If stamina is already at or above DataConfigGame.EnergyBuying, a
        // SHOP_16 tip is shown instead of buying; otherwise one purchase is requested from the
        // shop manager.
        if (index == 0)
        {
            if (userInfo.PhysicalCount >= DataConfigGame.EnergyBuying)
            {
                base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_16"), new string[] { Localization.Get("COMMON_KNOW") }, null, null, null, true, true));
            }
            else
            {
                ShopDataManager.Singleton().reqBuyPower(1);
            }
        }
    }

    private void SendHighPing(ushort ping)
    {
        // Reports the rejected attempt with the average ping, the race model and the chosen grade;
        // the model and grade are narrowed to byte.
        ReqInsPVPFail sendInfo = new ReqInsPVPFail();
        sendInfo.delay_time = ping;
        sendInfo.modle = (byte)raceInfo.m_RaceModel;
        sendInfo.level = (byte)raceInfo.carQuality;
        base.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_INTEGRAL_PVP_FAIL, sendInfo);
    }

    /// <summary>
    /// 当前赛事等级是否有车辆；
    /// </summary>
    /// <returns></returns>
    private bool HasCurrentLevelCar()
    {
        // count holds the car qualities that qualify for the chosen grade. Only
        // ePVP_DIAMOND_FOUR_MODEL lists a quality for all four grades, one diamond quality each.
        // Every other model, ePVP_DIAMOND_DOUBLE_MODEL included, lists the gold and silver quality
        // of the same tier for the first three grades.
        List<uint> count = null;
        if (raceInfo.m_RaceModel == PvpModel.ePVP_DIAMOND_FOUR_MODEL)              //钻石赛；
        {
            if (raceInfo.carQuality == (int)PvpMode1.QUICK)
            {
                count = new List<uint> { (uint)CarQualityControl.DIAMOND_ZHU };
            }
            else if (raceInfo.carQuality == (int)PvpMode1.FINE)
            {
                count = new List<uint> { (uint)CarQualityControl.DIAMOND_YI };
            }
            else if (raceInfo.carQuality == (int)PvpMode1.SELECT)
            {
                count = new List<uint> { (uint)CarQualityControl.DIAMOND_ER };
            }
            else if (raceInfo.carQuality == (int)PvpMode1.SUPER)
            {
                count = new List<uint> { (uint)CarQualityControl.DIAMOND_SAN };
            }
        }
        // 其他赛事类型
        else
        {
            if (raceInfo.carQuality == (int)PvpMode1.QUICK)
            {
                count = new List<uint> { (uint)CarQualityControl.GOLD_YI, (uint)CarQualityControl.SILVER_YI };
            }
            else if (raceInfo.carQuality == (int)PvpMode1.FINE)
            {
                count = new List<uint> { (uint)CarQualityControl.GOLD_ER, (uint)CarQualityControl.SILVER_ER };
            }
            else if (raceInfo.carQuality == (int)PvpMode1.SELECT)
            {
                count = new List<uint> { (uint)CarQualityControl.GOLD_SAN, (uint)CarQualityControl.SILVER_SAN };
            }
        }

        // Entry is allowed when the car port returns a non-empty list for these qualities.
        if (UICarPort.Singleton().GetCarWithPerformance(count).Count != 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void GoToBuyCarInterface(int index, object vObj)
    {
        // The log line runs for every button, but only index 0 opens UIBuyCarInterface, with no
        // sender set.
        LogManager.Log("去购买车辆界面！");
        if (index == 0)
        {
            ShowUIInfo showParam = new ShowUIInfo();
            showParam.UIName = "UIBuyCarInterface";
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showParam);
        }
    }
}
