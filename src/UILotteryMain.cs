/*
 * Runs the lottery board screen: it lays out prize cells from config for the current activity id,
 * fills the cost buttons and remaining-count tip, sends draw requests and animates a highlight
 * across the cells. A copper or gold click checks eligibility, sets style, starts the animation
 * with StartLottery and then calls ReqLottery; the reply event stores the drawn list and sets
 * isResult. LotteryEffect re-invokes itself, lighting random cells; once isResult is set it counts
 * steps and, after a style-dependent number of them, lands on the result cell and schedules
 * ShowResult, which clears the playing flags and opens a reward window. isPlaying is mirrored into
 * LotteryDataManager.instance.isplaying so the cells ignore clicks during a draw.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using static zenvodor.protocol.ss2c;

public class UILotteryMain : UIBase
{
    /// <summary>
	/// 金币
	/// </summary>
	public const uint LOTTERY_TYPE_GOLD = 1;
    /// <summary>
	/// 铜钱
	/// </summary>
	public const uint LOTTERY_TYPE_COPPER = 2;
    /// <summary>
	/// 短代超值抽奖
	/// </summary>
    public const uint STYLE_3 = 3;
    /// <summary>
    /// 活动-金币
    /// </summary>
    public const uint LOTTERY_TYPE_ACTIVITY_GOLD = 4;
    /// <summary>
    /// 活动-铜钱
    /// </summary>
    public const uint LOTTERY_TYPE_ACTIVITY_COPPER = 5;

    public UILotteryItem prefab_item;

    public GameObject listObj;

    /// <summary>
    /// Mirror of actID; Update compares the two every frame and rebuilds the award list when they
    /// differ, so writing this field switches the board between activity 0 and 1.
    /// </summary>
    public int set_act_id = 0;
    //-------------------------------------
    public UILabel txt_tip;

    public UIButton m_normalBtn;
    public UITexture m_normal_costType;
    public UIGrid m_grid;
    public UILabel m_normal_cost;
    public UILabel m_normal_time;
    public UILabel m_normalBtnName;

    public UIButton m_lotterySty1;
    public UIButton m_lotterySty2;
    public UIButton m_lotterySty3;

    public UITexture m_style1_costType;
    public UITexture m_style2_costType;
    public UITexture m_style3_costType;

    public UILabel m_style1_cost;
    public UILabel m_style2_cost;
    public UILabel m_style3_cost;

    public UISprite m_style2_discount;
    public UISprite m_style3_discount;

    public UILabel m_style1_count;
    public UILabel m_style2_count;
    public UILabel m_style3_count;

    public UILabel m_style1_intro;
    //-------------------------------------

    private LotteryConfigInfoStyle styleFreeConfig;
    /// <summary>
    /// Awake reads style1Config from style id 2 and style2Config from id 1; ShowButton fills the
    /// copper button from style1Config and the gold button from style2Config.
    /// </summary>
    private LotteryConfigInfoStyle style1Config;
    private LotteryConfigInfoStyle style2Config;
    private LotteryConfigInfoStyle style3Config;

    private LotteryConfigInfoStyle styleNormalConfig;
    private UILotteryItem cur_item;
    private int cur_index;
    private bool isPlaying = false;

    /// <summary>
    /// Set by the award-list reply and cleared by ShowResult; LotteryEffect only starts counting
    /// toward its stop once this is true.
    /// </summary>
    private bool isResult = false;
    /// <summary>
    /// Lattice index of the last drawn entry, or the config Ex_ID in the CAR case; both landing
    /// methods look up the target cell with it.
    /// </summary>
    private uint resultID = 0;

    private ShopConfigInfo shop_config;

    /// <summary>
    /// Cells of the current award list, in list order.
    /// </summary>
    private List<UILotteryItem> itemList = new List<UILotteryItem>();
    /// <summary>
    /// Random-pick pool for LotteryEffect, filled from itemList in Start. Each step removes the
    /// picked cell and adds back the previously lit one, so the lit cell is never in the pool and
    /// the highlight never stays on one cell for two steps.
    /// </summary>
    private List<UILotteryItem> tmpItemList = new List<UILotteryItem>();

    /// <summary>
    /// Cells keyed by config ID and reused when the award list is rebuilt; the landing methods find
    /// the result cell here.
    /// </summary>
    public Dictionary<uint, UILotteryItem> m_itemDic = new Dictionary<uint, UILotteryItem>();
    /// <summary>
    /// Board positions; the i-th award-list entry is placed at vecList[i], so it needs at least as
    /// many entries as the list.
    /// </summary>
    public List<Vector3> vecList = new List<Vector3>();//对应的坐标

    #region server
    /// <summary>
    /// Activity id for award-list and config lookups: 1 when the data manager reports the activity
    /// open, 0 otherwise.
    /// </summary>
    private uint actID = 1;
    /// <summary>
    /// Steps taken since the result arrived; StartLottery resets it.
    /// </summary>
    private int play_count = 0;
    /// <summary>
    /// Last server result list; its last entry decides the landing cell and ShowResult passes the
    /// whole list on.
    /// </summary>
    private List<LottertInfo2C> tmpList = new List<LottertInfo2C>();
    
    /// <summary>
    /// True only when agent purchase is enabled and style 3's shop entry has a non-empty AgentID;
    /// shows or hides the third button.
    /// </summary>
    private bool openAgent = false;
    private uint style = LOTTERY_TYPE_GOLD;
    #endregion

    void Awake()
    {
        actID = (uint)(LotteryDataManager.instance.IsActOpen ? 1 : 0);
        set_act_id = (int)actID;

        style1Config = DataConfigLotteryStyle.Singleton().GetConfigInfo(2);
        style2Config = DataConfigLotteryStyle.Singleton().GetConfigInfo(1);

        style3Config = DataConfigLotteryStyle.Singleton().GetConfigInfo(3);
        bool hasShopId = false;
        if (style3Config != null)
        {
            // A missing style 3 config or shop entry leaves openAgent false and hides the third
            // button; the grid is repositioned afterwards so the other buttons close the gap.
            shop_config = DataConfigShop.Singleton().getShopConfigInfo(style3Config.shopID);
            if (shop_config == null)
            {
                LogManager.Log("(ShopConfigInfo)shop_config is null, id = " + style3Config.shopID);
            }
            hasShopId = shop_config != null && !string.IsNullOrEmpty(shop_config.AgentID);
        }

        openAgent = DataConfigGame.m_canAgent && hasShopId;
        m_lotterySty3.gameObject.SetActive(openAgent);
        m_grid.Reposition();

    }

    void Start()
    {
        isPlaying = false;
        // Resets both the local and shared playing flags, so the draw buttons and cell clicks
        // start enabled.
        LotteryDataManager.instance.isplaying = false;

        SetTitle(Localization.Get("TITLE_2"));
        ShowInfo();
        tmpItemList.Clear();
        // Filled after ShowInfo so the pool holds the cells just built.
        tmpItemList.AddRange(itemList);
    }

    void Update()
    {
        showChangeAward();
    }

    void OnEnable()
    {
        InitButtonMessage(transform);
        RegistEvent(GameEvent.EventLottery.EVENT_LOTTERY_COMEBACK, OnHandleLottteryAwardList);
        // Three character-info field changes share one handler that refreshes the copper intro and
        // the tip; the same offsets are unregistered in OnDisable.
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 65, OnUserChange);
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 67, OnUserChange);
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 110, OnUserChange);//短代抽奖
        RegistEvent(GameEvent.EventLottery.EVENT_LOTTERY_UPDATE_PERIOD, OnHandlePeriodUpdate);
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnReloginFinish);

    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventLottery.EVENT_LOTTERY_COMEBACK, OnHandleLottteryAwardList);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 65, OnUserChange);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 67, OnUserChange);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 110, OnUserChange);
        UnRegistEvent(GameEvent.EventLottery.EVENT_LOTTERY_UPDATE_PERIOD, OnHandlePeriodUpdate);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnReloginFinish);
        // Cancels a pending ShowResult so a disabled screen does not open a reward window.
        CancelInvoke("ShowResult");
    }

    private void ShowInfo()
    {
        ShowTip();
        ShowAwardList();
        ShowButton();
        ShowLotteryStyle1Intro();
    }

    private void ShowAwardList()
    {
        List<LotteryConfigInfo2> findList = DataConfigLottery2.Singleton().GetAwardList(actID);
        itemList.Clear();
        UILotteryItem item = null;
        LotteryConfigInfo2 config;
        for (int i = 0; i < findList.Count; i++)
        {
            config = findList[i];
            // A null entry is skipped but i still advances, so its vecList slot stays empty and
            // later cells keep their positions.
            if (config == null)
            {
                LogManager.LogError("lottery_cfg is null,index = " + i);
                continue;
            }
            if (!m_itemDic.TryGetValue(config.ID, out item))
            {
                item = CreateItem();
            }

            item.ShowInfo(config);
            item.transform.localPosition = vecList[i];
            m_itemDic[config.ID] = item;
            itemList.Add(item);
        }
    }

    private UILotteryItem CreateItem()
    {
        UILotteryItem item = (UILotteryItem)GameObject.Instantiate(prefab_item);
        NGUITools.SetLayer(item.gameObject, listObj.layer);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, listObj);
        return item;
    }

    private void ShowTip()
    {
		
        // Activity 0 hides the tip.
        if (actID == 0)
        {
            txt_tip.gameObject.SetActive(false);
            return;
        }
        DataUserInfo user = DataUserManager.Singleton().GetUserInfo();
        int _count = 0;
        // Counts draws left to the next multiple of LotteryMaxTimes: with a max of 10 and 23 draws
        // done, 10 - 23 % 10 = 7; with none done the full 10 is shown.
        if (user.lottery_gold_count == 0)
        {
            _count = (int)DataConfigGame.LotteryMaxTimes;
        }

        else
        {
            _count = (int)(DataConfigGame.LotteryMaxTimes - user.lottery_gold_count % DataConfigGame.LotteryMaxTimes);
        }
        txt_tip.gameObject.SetActive(true);
        txt_tip.text = string.Format(Localization.Get("UILottery_13"), _count);
    }

    private void ShowButton()
    {

        #region copper
        m_style1_costType.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(style1Config.Cost_ID.ToString());
        m_style1_costType.MakePixelPerfect();
        m_style1_cost.text = style1Config.Cost_Value.ToString();
        m_style1_count.text = style1Config.Indiana_Count.ToString() + Localization.Get("TXT_16");
        #endregion
        #region gold
        m_style2_costType.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(style2Config.Cost_ID.ToString());
        m_style2_costType.MakePixelPerfect();

        m_style2_cost.text = style2Config.Cost_Value.ToString();
        // Cost divided by draw count, truncated to an int; the badge shows only below 10, e.g.
        // cost 90 for 10 draws gives 9 with the discount suffix.
        int discount = (int)(style2Config.Cost_Value / style2Config.Indiana_Count);
        m_style2_discount.gameObject.SetActive(discount < 10);
        if (discount < 10)
        {
            m_style2_discount.GetComponentInChildren<UILabel>().text = discount.ToString() + Localization.Get("TXT_17");
        }
        m_style2_count.text = style2Config.Indiana_Count.ToString() + Localization.Get("TXT_16");
        #endregion
        #region style3
        if (openAgent)
        {
            #region ui
            m_style3_costType.gameObject.SetActive(false);
            // The cost icon is shown only for cost id 3; any other id leaves just the prefixed
            // price text.
            if (style3Config.Cost_ID == 3)
            {
                m_style3_costType.gameObject.SetActive(true);
                m_style3_costType.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(style3Config.Cost_ID.ToString());
            }

            m_style3_cost.text = Localization.Get("TXT_18") + style3Config.Cost_Value.ToString();
            m_style3_discount.gameObject.SetActive(false);
            m_style3_count.text = style3Config.Indiana_Count.ToString() + Localization.Get("TXT_16");
            #endregion
        }
        #endregion

    }

    private void ShowLotteryStyle1Intro()
    {
        uint copperPlayCount = LotteryDataManager.instance.LotteryVipCopperCount;

        m_style1_intro.text = string.Format(Localization.Get("UILottery_12"), copperPlayCount);
    }

    private void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
    }

    public void OnClickNormal()
    {
    }

    public void OnClickStyle1()
    {
        #region copper
        if (isPlaying) return;
     
        // Uses the activity variant of the copper type whenever the activity is open. StartLottery
        // runs before ReqLottery so the animation is already rolling when the reply arrives.
        uint lt = (uint)(LotteryDataManager.instance.IsActOpen ? LOTTERY_TYPE_ACTIVITY_COPPER : LOTTERY_TYPE_COPPER);
        bool _result = LotteryDataManager.instance.CanCopperLottery(lt, true);
        if (_result)
        {
            style = lt;
            StartLottery();
            LotteryDataManager.instance.ReqLottery(style);
        }
        #endregion
    }

    public void OnClickStyle2()
    {
        #region gold
        if (isPlaying) return;
        
        uint lt = (uint)(LotteryDataManager.instance.IsActOpen ? LOTTERY_TYPE_ACTIVITY_GOLD : LOTTERY_TYPE_GOLD);
        bool _result = LotteryDataManager.instance.CanMoneyLottery(lt , true);
        if (_result)
        {
            style = lt;
            StartLottery();
            LotteryDataManager.instance.ReqLottery(style);
        }
        #endregion
    }

    public void OnClickStyle3()
    {
        #region style3
        if (isPlaying) return;
        // The third style does not animate here; it only starts a payment for the style 3 shop
        // entry, which exists whenever this button is visible because openAgent requires it.
        bool _result = LotteryDataManager.instance.CanCashLottery();
        if (_result)
        {
            LogManager.Log("短代支付,商品id = " + shop_config.ID);
            PayDataManager.Instance.Pay(shop_config.ID);
        }
        #endregion
    }

    public void OnClickPack()
    {
        if (isPlaying) return;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIPack");
    }
    private object OnHandleLottteryAwardList(object pSender)
    {
        tmpList = (List<LottertInfo2C>)pSender;
        // Only the last entry of the server list decides where the animation lands.
        resultID = tmpList[tmpList.Count - 1].lattice_idx;
        LotteryConfigInfo2 info = DataConfigLottery2.Singleton().GetConfigInfo(resultID, actID);

        if (info == null)
        {
            LogManager.LogError("xml error -> DataConfigLottery2 -> id = " + resultID + ",ActID = " + actID);
            return null;
        }
        // For a CAR reward whose last entry has expend 0, the landing cell becomes the config's
        // Ex_ID instead of the drawn lattice index.
        if (info.LotReward.type == RewardType.CAR)
        {
            if (tmpList[tmpList.Count - 1].expend == 0)
            {
                resultID = info.Ex_ID;
            }
        }
        // Lets the running LotteryEffect loop start counting toward its stop.
        isResult = true;

        return null;
    }
    private object OnUserChange(object pSender)
    {
        ShowLotteryStyle1Intro();
        ShowTip();
        return null;
    }

    private object OnHandlePeriodUpdate(object pSender)
    {
        // Recomputes the activity id and redraws everything; keeping set_act_id equal stops Update
        // from rebuilding the list a second time.
        actID = (uint)(LotteryDataManager.instance.IsActOpen ? 1 : 0);
        set_act_id = (int)actID;
        ShowInfo();
        return null;
    }

    private object OnReloginFinish(object pSender)
    {
        OnHandlePeriodUpdate(null);
        return null;
    }
    private void ShowResult()
    {
        // Flags are cleared first, so the buttons unlock even when the list is empty or the config
        // lookup fails.
        isPlaying = false;
        LotteryDataManager.instance.isplaying = false;
        isResult = false;
        resultID = 0;
        if (tmpList == null || tmpList.Count == 0)
            return;
        uint idx = tmpList[tmpList.Count - 1].lattice_idx;
        uint count = tmpList[tmpList.Count - 1].count;

        ShowUIInfo info = new ShowUIInfo();
        // A single entry with count 1 opens the item info box with the reward value times count;
        // any other result opens the reward list screen with the whole list and actID, plus the
        // harvest sound.
        if (tmpList.Count == 1 && tmpList[0].count == 1)
        {
            LotteryConfigInfo2 config = DataConfigLottery2.Singleton().GetConfigInfo(idx, actID);
            if (config == null)
            {
                LogManager.LogError("配置信息[DataConfigLottery2]error -> id = " + idx);
                return;
            }

            RewardElemInfo rei = new RewardElemInfo();
            rei.type = config.LotReward.type;
            rei.id = config.LotReward.id;
            rei.value = config.LotReward.value * count;
            rei.showAward = true;
            info.UIName = "UIItemInfoBox";
            info.pSender = rei;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        }

        else
        {
            info.UIName = "UILotteryReward";
            info.pSender = new object[] { tmpList, actID };
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
            SoundManager.Singleton().m_SoundEffect.Play(SoundID.Lottery_harvest, -1);
        }

    }
    public void showChangeAward()
    {
        if (set_act_id != actID)
        {
            actID = (uint)set_act_id;
            ShowAwardList();
        }
    }

    #region effect
    /// <summary>
    /// Seconds between highlight steps; raised during slow-down and reset to 0.05 by StopLottery.
    /// </summary>
    private float play_speed = 0.05f;

    private void StartLottery()
    {
        // A second call while playing is ignored; play_count restarts at 0 for the new draw.
        if (isPlaying) return;
        isPlaying = true;
        LotteryDataManager.instance.isplaying = true;
        play_count = 0;
        LotteryEffect();
    }

    private void StopLottery()
    {
        // Cancels the pending LotteryEffect step and plays the stop sound; isPlaying stays true
        // until ShowResult clears it.
        if (!isPlaying)
            return;
        play_speed = 0.05f;
        CancelInvoke("LotteryEffect");
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.Lottery_stop, -1);

    }

    /// <summary>
    /// Landing step for non-gold styles: turns off the lit cell, lights the result cell from
    /// resultID and actID, then after 1.2 s GoLotteryEffect plays the selection effect and stops
    /// the loop.
    /// </summary>
    private void GOLotteryIndex()
    {
        if (cur_item != null)
        {
            cur_item.m_light.gameObject.SetActive(false);
            cur_item.m_eff.SetActive(false);
            EffectHelper.stop(cur_item.m_eff);
            EffectHelper.stop(cur_item.m_selEff);
        }
        LotteryConfigInfo2 info = DataConfigLottery2.Singleton().GetConfigInfo(resultID, actID);
        UILotteryItem item = m_itemDic[info.ID];
        if (item != null)
        {
            cur_item = item;
            cur_item.m_light.gameObject.SetActive(true);
            cur_item.m_eff.SetActive(true);
            SoundManager.Singleton().m_SoundEffect.Play(SoundID.Lottery_move, -1);
        }
      
       
        Invoke("GoLotteryEffect", 1.2f);
    }
    /// <summary>
    /// Landing step for the gold style: like GOLotteryIndex, but it plays the selection effect at
    /// once instead of waiting.
    /// </summary>
    private void GoLotteryIndex2()
    {
        if (cur_item != null)
        {
            cur_item.m_light.gameObject.SetActive(false);
            cur_item.m_eff.SetActive(false);
            EffectHelper.stop(cur_item.m_eff);
            EffectHelper.stop(cur_item.m_selEff);
        }
        LotteryConfigInfo2 info = DataConfigLottery2.Singleton().GetConfigInfo(resultID, actID);
        UILotteryItem item = m_itemDic[info.ID];
        if (item != null)
        {
            cur_item = item;
            cur_item.m_light.gameObject.SetActive(true);
            
            cur_item.m_eff.SetActive(true);
            SoundManager.Singleton().m_SoundEffect.Play(SoundID.Lottery_move, -1);

            cur_item.m_selEff.SetActive(true);
            EffectHelper.play(cur_item.m_selEff);
        }
    }

    /// <summary>
    /// Runs 1.2 s after GOLotteryIndex; ShowResult follows one second later.
    /// </summary>
    private void GoLotteryEffect()
    {
        if (cur_item != null)
        {
            cur_item.m_selEff.SetActive(true);
            EffectHelper.play(cur_item.m_selEff);
        }
        StopLottery();
        Invoke("ShowResult", 1f);
    }

    private void LotteryEffect()
    {
        int count = itemList.Count;
        // Random pick from the pool, which never holds the currently lit cell.
        cur_index = UnityEngine.Random.Range(0, tmpItemList.Count);
        UILotteryItem item = tmpItemList[cur_index];
        tmpItemList.RemoveAt(cur_index);
        if (cur_item != null)
        {
            cur_item.m_light.gameObject.SetActive(false);
            cur_item.m_eff.SetActive(false);
            cur_item.m_selEff.SetActive(false);
            EffectHelper.stop(cur_item.m_eff);
            EffectHelper.stop(cur_item.m_selEff);
            tmpItemList.Add(cur_item);//!important
        }

        if (item != null)
        {
            cur_item = item;
            cur_item.m_light.gameObject.SetActive(true);
            cur_item.m_eff.SetActive(true);
            EffectHelper.play(cur_item.m_eff);
            SoundManager.Singleton().m_SoundEffect.Play(SoundID.Lottery_move, -1);
        }

        // Only style 1 counts as gold here; the activity gold style 4 takes the non-gold path.
        // Non-gold stops after 15 counted steps with GOLotteryIndex 0.8 s later; gold stops after
        // 20 with an immediate landing and ShowResult 0.2 s later. Returning here ends the loop
        // because no further LotteryEffect is invoked.
        if (isResult && style != LOTTERY_TYPE_GOLD && play_count >= 15)
        {
            Invoke("GOLotteryIndex", 0.8f);
            return;
        }
        else if (isResult && style == LOTTERY_TYPE_GOLD && play_count >= 20)
        {
            GoLotteryIndex2();
            StopLottery();
            Invoke("ShowResult", 0.2f);
            return;
        }

        // Until the result arrives the loop spins at a constant speed, however long the server
        // takes.
        if (isResult)
        {
            play_count++;
            if (needLowerSpeed())
            {
                HandleLowerSpeed();
            }
        }
        Invoke("LotteryEffect", play_speed);
    }

    private void HandleLowerSpeed()
    {
        // Each slowed step adds 0.08 s: counted steps 11 to 15 of a non-gold draw raise the delay
        // from 0.05 to 0.13, 0.21, 0.29, 0.37 and 0.45 s.
        play_speed = play_speed + 0.08f;
    }

    private bool needLowerSpeed()
    {
        // Gold draws never slow down.
        return play_count > 10 && style != LOTTERY_TYPE_GOLD ;
    }

    #endregion

    void OnGUI()
    {
        // Debug overlay, drawn only when both the debug-result and log flags are on. Its buttons
        // run the copper and gold draws, choosing the activity variant from actID rather than the
        // data manager; the third toggles set_act_id.
        if (!GlobalConst.IsDebugResult || !LogManager.IsLog) return;
        string _content = "服务器的格子:\n";
        for (int i = 0; i < tmpList.Count; i++)
        {
            _content += tmpList[i].lattice_idx + "  " + tmpList[i].count + "\n";
        }
        GUI.TextField(new Rect(0, 0, 100, 160), _content);
        GUI.TextField(new Rect(0, 170, 100, 20), "活动:" + ((actID == 1) ? "开" : "关"));
        if (GUI.Button(new Rect(0, 200, 100, 30), "活动金币抽奖"))
        {
            OnClickTest1();
        }
        if (GUI.Button(new Rect(0, 250, 100, 30), "活动钻石抽奖"))
        {
            OnClickTest2();
        }
        if (GUI.Button(new Rect(0, 300, 60, 30), "切换活动"))
        {
            OnClickTest3();
        }
    }

    public void OnClickTest1()
    {
         if (isPlaying) return;
        
        uint lt = (uint)(actID == 1 ? LOTTERY_TYPE_ACTIVITY_COPPER : LOTTERY_TYPE_COPPER);
        bool _result = LotteryDataManager.instance.CanCopperLottery(lt, true);
        if (_result)
        {
            style = lt;
            StartLottery();
            LotteryDataManager.instance.ReqLottery(style);
        }
    }
    public void OnClickTest2()
    {
        if (isPlaying) return;
        
        uint lt = (uint)(actID == 1 ? LOTTERY_TYPE_ACTIVITY_GOLD : LOTTERY_TYPE_GOLD);
        bool _result = LotteryDataManager.instance.CanMoneyLottery(lt, true);
        if (_result)
        {
            style = lt;
            StartLottery();
            LotteryDataManager.instance.ReqLottery(style);
        }
    }
    public void OnClickTest3()
    {
        // Flips between activity 0 and 1; Update then sees the change and rebuilds the board.
        if (set_act_id == 0)
            set_act_id = 1;
        else
            set_act_id = 0;
    }
}
