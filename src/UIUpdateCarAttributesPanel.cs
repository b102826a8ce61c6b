/*
 * Drives a panel that shows a car's five attribute bars and labels, a radar view and a performance
 * score, and lets the player level up the selected main or sub unit. RefreshCarAttributePanel is
 * the entry point. It stores the car, slot index and sub-unit flag in fields, lets
 * InitAttributePanel lay out the cost, currency icon, button text and background, and then fills
 * the bars, previewing next-level gains by briefly swapping the unit to its next level. Update
 * runs every frame to refresh the refit-buff widgets and the half-price repair window, and redraws
 * the panel whenever that window opens or closes. The upgrade button checks coins, diamonds or
 * items, then either shows a tip that routes to a shop, race or lottery screen, or sends a
 * level-up request built in OnUITipButtonClicked1 from the shared level_up_type and m_mater_list
 * fields set just before.
 */
using UnityEngine;
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.shop;

/// <summary>
/// A Unity component: Unity calls Awake and Update on it, and the Invoke, IsInvoking and
/// CancelInvoke calls in setBg work by method name on this component.
/// </summary>
public class UIUpdateCarAttributesPanel : UIBase
{
    /// <summary>
    /// The five name labels get localized captions once in Awake and are not changed again in this
    /// class.
    /// </summary>
    public UILabel m_Label_hp;
    public UILabel m_Label_jiasu;
    public UILabel m_Label_jisu;
    public UILabel m_Label_sudu;
    public UILabel m_Label_danqi;
    /// <summary>
    /// Receives the car on every refresh; showRadarBtnClicked toggles its visibility, and Awake
    /// starts it shown.
    /// </summary>
    public UICarAttGraphView m_radarView;
    /// <summary>
    /// Each attribute has a pair of bars. The base bar holds the current value as a fraction of the
    /// car's limit. The NextLevel bar, shown only when an upgrade is possible and the rounded value
    /// changes, holds the value after the next level.
    /// </summary>
    public UIProgressBar             m_AccelerationBar;
    public UIProgressBar             m_AccelerationBar_NextLevel;
    public UILabel                   m_AccelerationLabel;

    private float                    m_PerChange_acceleration;
    
    public UIProgressBar             m_SpeedBar;
    public UIProgressBar             m_SpeedBar_NextLevel;
    public UILabel                   m_SpeedLabel;

    private float                    m_PerChange_MaxSpeed;
    
    public UIProgressBar             m_No2Bar;
    public UIProgressBar             m_No2Bar_NextLevel;
    public UILabel                   m_No2Label;

    private float                    m_PerChange_Controllability;

    public UIProgressBar             m_HpBar;
    public UIProgressBar             m_HpBar_NextLevel;
    public UILabel                   m_HpLabel;

    private float                    m_PerCHnage_Solidness;

    public UIProgressBar             m_MaxSpeedBar;
    public UIProgressBar             m_MaxSpeedBar_NextLevel;
    public UILabel                   m_MaxSpeedLabel;

    /// <summary>
    /// Shows GetScore as an integer string and gets no next-level preview.
    /// </summary>
    public UILabel                   m_PreformanceScoreLabel;

    private int                      m_PerChange_Score;

	/// <summary>
	/// For upgradable main units with resource type 4, 3 or 8, exactly one of coinSprite,
	/// diamondSprite and m_itemIcon is switched on. All three are hidden for sub units, maxed units
	/// and other types.
	/// </summary>
	public GameObject coinSprite;
	public GameObject diamondSprite;
    public PropGridPane              m_itemIcon;
	/// <summary>
	/// Main upgrade button; InitAttributePanel moves it between two local positions depending on
	/// whether m_fastUpBtn is shown beside it.
	/// </summary>
	public GameObject				 m_btn;

    /// <summary>
    /// Paid quick-upgrade button. It is shown only for diamond-cost main units whose agent config
    /// has a non-empty AgentID while DataConfigGame.m_canAgent holds.
    /// </summary>
    public GameObject                m_fastUpBtn;
    public UILabel                   m_fastUpBtnLabel;

    /// <summary>
    /// Half-price tip label; its final state is visible only inside the repair window and only for
    /// diamond-cost main units.
    /// </summary>
    public UILabel                   m_ActivityTipLabel;
    public UILabel                  costLabel;

    public UILabel                   buttonLabel;
    public UILabel                  carNameLabel;
    public GameObject levelSprites;

    /// <summary>
    /// Displays the car's MainUnit_Level_Rang through the PART_78 format string on every refresh.
    /// </summary>
    public UILabel                   m_upLimitLabel;
    
    
    public UpdateReady                  pUpdateReady;

    /// <summary>
    /// Zero-based slot index into mMainUnitList or mSubUnitList, taken as posConfig.Order minus
    /// one, so an Order of 1 addresses slot 0.
    /// </summary>
    private uint                        m_CurrentItemPos;

    /// <summary>
    /// Null until the first RefreshCarAttributePanel; every cost, label and request in this class
    /// reads it.
    /// </summary>
    private GameCarParameter                currentCar;

    private DataUserCarPort                  carPort;

    /// <summary>
    /// Chooses which list m_CurrentItemPos indexes. True selects the sub-unit list and hides the
    /// refit widgets and cost icons.
    /// </summary>
    private bool                              isSubUnitSelect;
    /// <summary>
    /// setBg turns one of these three on and the other two off, except for type 3, which waits 0.8
    /// seconds before switching to the short one.
    /// </summary>
    public GameObject m_bg_long;
    public GameObject m_bg_short;
    public GameObject m_bg_normal;

    //增加对维修增效的操作面板修改
    public GameObject refitBuffHave;    //维修增效生效中
    public GameObject refitBuffIcon;    //维修增效继承符号
    public GameObject refitBuffNoHave;  //没有维修增效
    public UILabel txt_refitBuffNoHave; //没有维修增效------维修券的消耗×1
    public UILabel txt_refitBuffSale;   //维修增效生效中----维修消耗下降xx%
    public UILabel txt_refitBuffTime;   //维修增效生效中----2015/02/10 22:22:22 到期
    /// <summary>
    /// Refreshed by ShowRefitInfo only on the diamond-cost main-unit path, so on other paths it
    /// keeps its last value.
    /// </summary>
    private bool isHaveUpBuff;        //是否获得了优惠券增幅


    private UnitOrderConfigInfo  m_posConfig;

    /// <summary>
    /// Parent interface that onFinished notifies when the slide tween ends; hidden in the
    /// Inspector, so it is assigned from code.
    /// </summary>
    [HideInInspector]
    public UIUpdateCarInterface         m_Father;
    /// <summary>
    /// If not assigned, it is looked up among the children in Awake and again before each play.
    /// </summary>
    public TweenPosition_Extern     tw;
    /// <summary>
    /// Replayed from its start whenever the player presses upgrade on a main unit that cannot level
    /// further.
    /// </summary>
    public TweenScale_Extern        m_TipScaleTw;

    //雷达图是否显示
    private bool isRadarShow = false;
    /// <summary>
    /// Records which end the slide tween was last sent to, so repeated upToDown or downToUp calls
    /// are ignored; it starts false.
    /// </summary>
    private bool  isUp;
    /// <summary>
    /// Sets the refit-buff widgets from the selected main unit and the user's buff expiry. Update
    /// calls it every frame, so the remaining-time text counts down live. Sub units and main units
    /// that do not cost diamonds (resource type 3) hide both groups.
    /// </summary>
    private void ShowRefitInfo()
    {
        if (isSubUnitSelect)
        {
            refitBuffHave.SetActive(false);
            refitBuffNoHave.SetActive(false);
            return;
        }
        // With no car yet, as on the call from Awake, the else branch only hides both groups.
        if (currentCar != null && currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Type == 3)
        {
            DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
            // Seconds left on the buff are the expiry minus the current server time, cast to int.
            // An expired buff gives zero or a negative number and takes the else branch.
            int timeOut = (int)(userInfo.item_equip_up_buff_time - TimeUtils.CurrentServerTime);
            if(timeOut > 0)//有维修增效
            {
                isHaveUpBuff = true;//是否获得了优惠券增幅
                refitBuffHave.SetActive(true);
                refitBuffNoHave.SetActive(false);
                //维修增效生效中
                txt_refitBuffSale.text = Localization.Get("UIActivity_73");
                // The remaining seconds are positive on this branch, so the uint cast keeps the
                // value.
                txt_refitBuffTime.text = TimeUtils.GetTimeToString((uint)timeOut);
            }
            else//没有维修增效
            {
                isHaveUpBuff = false;
                if (ActivityDataManager.Instance.GetRefitFinished())//维修增效活动结束了,没值了~
                {
                    refitBuffHave.SetActive(false);
                    refitBuffNoHave.SetActive(false);
                }
                else//没有维修增效活动结束了,--维修券不足
                {
                    refitBuffHave.SetActive(false);
                    refitBuffNoHave.SetActive(true);
                    txt_refitBuffNoHave.text = Localization.Get("UIActivity_74");
                }
            }

        }
        else
        {
            refitBuffHave.SetActive(false);
            refitBuffNoHave.SetActive(false);
        }

    }
    /// <summary>
    /// Opens the UIActivity screen with sender value 19, unless the refit activity has ended, in
    /// which case the click does nothing.
    /// </summary>
    public void OnClickRefitSale()
    {
        if (ActivityDataManager.Instance.GetRefitFinished())//活动结束,不跳转
            return;
        ShowUIInfo showui = new ShowUIInfo();
        showui.UIName = "UIActivity";
        showui.pSender = 19;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showui);
    }

    /// <summary>
    /// 增效专用
    /// </summary>
    private bool m_isInActive = false;
    /// <summary>
    /// Quick-upgrade config for the selected main unit. It is looked up only on the diamond-cost
    /// path of InitAttributePanel, read by FastUpButtonOnClick, and keeps the previous lookup when
    /// another path runs.
    /// </summary>
    private MainUnitAgentConfigInfo agentInfo;
    private uint level_up_type = 0;//0:星钻升级 1吞卡升级
    /// <summary>
    /// Item stacks matching the unit's LevelUp_Param_ID, fetched in CarModificationButtonOnClick
    /// and consumed by OnUITipButtonClicked1 when level_up_type is 1.
    /// </summary>
    private List<DataItemInfo> m_mater_list;
    /// <summary>
    /// 点击该按钮切换雷达图的显示隐藏
    /// </summary>
    public void showRadarBtnClicked()
    {
        LogManager.Log("show Radar Btn Clicked");
        setShowRadar(!isRadarShow);
    }
    /// <summary>
    /// 设置雷达图的显示隐藏
    /// </summary>
    /// <param name="b"></param>
    private void setShowRadar(bool b)
    {
        m_radarView.setVisible(b);
        isRadarShow = b;
    }
    void OnEnable()
    {
      
    }

    void registFun()
    {
       
    }

    void OnDisable()
    {
    }
    
    /// <summary>
    /// Shows the radar and hides the refit widgets, since there is no car yet. It then finds the
    /// slide tween and disables it so it does not play on its own, and sets the localized captions.
    /// </summary>
    void Awake()
    {
        setShowRadar(true);
        ShowRefitInfo();
        if (tw == null)
        {
            tw = gameObject.GetComponentInChildren<TweenPosition_Extern>();
        }
        tw.enabled = false;

        // The text is set once here; visibility is handled by InitAttributePanel and
        // refreshActiveStatus.
        m_ActivityTipLabel.text = Localization.Get("PART_77");

        m_Label_hp.text = Localization.Get("HP");
        m_Label_jiasu.text = Localization.Get("PART_97");
        m_Label_jisu.text = Localization.Get("PART_98");
        m_Label_sudu.text = Localization.Get("PART_99");
        m_Label_danqi.text = Localization.Get("PART_100");
    }

    /// <summary>
    /// Tween completion handler: tells m_Father the move ended and disables the tween, and does
    /// nothing if either reference is missing.
    /// </summary>
    public void onFinished()
    {
        if (m_Father == null || tw == null)
        {
            return;
        }

        m_Father.attPaneMoveEnd();
        tw.enabled = false;
    }

    /// <summary>
    /// Plays the slide tween backward toward its start with the show-more sound. The isUp guard
    /// makes a second call do nothing until downToUp runs.
    /// </summary>
    public void upToDown()
    {
        if (!isUp)
        {
            return;
        }

        isUp = false;

        if (tw == null)
        {
            tw = gameObject.GetComponentInChildren<TweenPosition_Extern>();
        }

        tw.enabled = true;
        tw.PlayReverse();

		SoundManager.Singleton().m_SoundEffect.Play("UIMainInterface_ShowMore");
    }

    /// <summary>
    /// Mirror of upToDown: plays the tween forward with the hide-more sound, and only when the
    /// panel is not already up.
    /// </summary>
    public void downToUp()
    {
        if (isUp)
        {
            return;
        }

        isUp = true;

        if (tw == null)
        {
            tw = gameObject.GetComponentInChildren<TweenPosition_Extern>();
        }

        tw.enabled = true;
        tw.PlayForward();

		SoundManager.Singleton().m_SoundEffect.Play("UIMainInterface_HideMore");
    }
	/// <summary>
	/// Each frame refreshes the refit-buff widgets and tests whether the clock from
	/// TimeUtils.GetNowTime falls inside the half-price repair window. The window is given by two
	/// five-element arrays in year, month, day, hour, minute order.
	/// </summary>
	void Update() {
        ShowRefitInfo();
        bool inActiveTime = true;

        uint year = 0, mon = 0, day = 0, hour = 0, min = 0;
        TimeUtils.GetNowTime(out year, out mon, out day, out hour, out min);

        // 检测是否在维修减半期间
        uint[] halfTimeStart = DataConfigGame.m_HalfPriceRepairStart;
        uint[] halfTimeEnd = DataConfigGame.m_HalfPriceRepairEnd;
        // The start bound is checked field by field from year down to minute, and any earlier
        // field decides the result. A time equal down to the minute counts as inside, so the start
        // minute itself is in the window.
        if (year < halfTimeStart[0])
        {
            inActiveTime = false;
        }
        else if (year == halfTimeStart[0])
        {
            if (mon < halfTimeStart[1])
            {
                inActiveTime = false;
            }
            else if (mon == halfTimeStart[1])
            {
                if (day < halfTimeStart[2])
                {
                    inActiveTime = false;
                }
                else if (day == halfTimeStart[2])
                {
                    if (hour < halfTimeStart[3])
                    {
                        inActiveTime = false;
                    }
                    else if (hour == halfTimeStart[3])
                    {
                        if (min < halfTimeStart[4])
                        {
                            inActiveTime = false;
                        }
                    }
                }
            }
        }
        // The end bound mirrors the start but is exclusive at the minute, since min >= end minute
        // already counts as outside. Example: with an end hour of 18 and minute 0, 17:59 is inside
        // and 18:00 is outside.
        if (year > halfTimeEnd[0])
        {
            inActiveTime = false;
        }
        else if (year == halfTimeEnd[0])
        {
            if (mon > halfTimeEnd[1])
            {
                inActiveTime = false;
            }
            else if (mon == halfTimeEnd[1])
            {
                if (day > halfTimeEnd[2])
                {
                    inActiveTime = false;
                }
                else if (day == halfTimeEnd[2])
                {
                    if (hour > halfTimeEnd[3])
                    {
                        inActiveTime = false;
                    }
                    else if (hour == halfTimeEnd[3])
                    {
                        if (min >= halfTimeEnd[4])
                        {
                            inActiveTime = false;
                        }
                    }
                }
            }
        }

        // Redraws only on a change of state, so the panel is rebuilt once when the window opens or
        // closes rather than every frame.
        if (m_isInActive != inActiveTime)
        {
            m_isInActive = inActiveTime;
            refreshActiveStatus();
        }
    }

    /// <summary>
    /// Sets the tip label and then redraws with sliding values. InitAttributePanel hides the label
    /// again and re-shows it only for diamond-cost main units, and that is its final state.
    /// </summary>
    private void refreshActiveStatus()
    {
        m_ActivityTipLabel.gameObject.SetActive(m_isInActive);
        InitAttributePanel(false);
    }
    /// <summary>
    /// Disables both upgrade buttons while the global isInMainUnitRePair flag is set, as
    /// FastUpButtonOnClick does after starting a payment.
    /// </summary>
    public void refreshBtns()
    {
        m_btn.GetComponent<UIButton>().SetEnable(!DataConfigGame.isInMainUnitRePair);
        m_fastUpBtn.GetComponent<UIButton>().SetEnable(!DataConfigGame.isInMainUnitRePair);
    }

    /// <summary>
    /// Starts a payment for the selected unit's agent config, then sets the global repair flag,
    /// which disables both buttons through refreshBtns. It returns without paying when no config is
    /// loaded, agents are turned off, or the AgentID is empty.
    /// </summary>
    public void FastUpButtonOnClick()
    {
        LogManager.Log("短代支付");
        if (agentInfo == null || !DataConfigGame.m_canAgent)
        {
            return;
        }

        if (agentInfo.AgentID == string.Empty)
        {
            return;
        }
        PayDataManager.Instance.Pay(agentInfo.ID);
        DataConfigGame.isInMainUnitRePair = true;
        refreshBtns();
    }
	/// <summary>
	/// Upgrade button handler, which returns null on every path. Sub units open the part upgrade
	/// screen. Main units check the cost against coins (type 4), diamonds (type 3) or item
	/// experience (type 8), then either send the request directly through OnUITipButtonClicked1(0)
	/// or show a tip whose button routes onward.
	/// </summary>
	public object CarModificationButtonOnClick(object arg)
	{
        if (currentCar == null)
        {
            Debug.LogError("没有获取到当前的车辆信息");
            return null;
        }

        // Sub unit: an empty slot shows a tip, a unit with NextID 0 does nothing, and otherwise
        // UIPartUpGrade2 opens with the car, the slot and selectType 2.
        if (isSubUnitSelect)
        {
            if (currentCar.mSubUnitList[(uint)m_CurrentItemPos].m_UnitInfo == null)
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("PART_30"), null, null, null, null, true, true));

                return null;
            }

            if (currentCar.mSubUnitList[(uint)m_CurrentItemPos].m_UnitInfo.NextID == 0)
            {
                return null;
            }

            var screenParamInfo = new PartScreenParamInfo();
            screenParamInfo.carInfo = currentCar;
            screenParamInfo.partPos = (int)m_CurrentItemPos;
            screenParamInfo.selectType = 2;

            ShowUIInfo showUI = new ShowUIInfo();
            showUI.UIName = "UIPartUpGrade2";
            showUI.pSender = screenParamInfo;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUI);
        }
        else
        {
            // A main unit that cannot level up shows a tip and restarts the scale tween from its
            // beginning.
            if (!currentCar.mMainUnitList[(uint)m_CurrentItemPos].GetIsUPLevel())
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("PART_31"), new string[] { Localization.Get("COMMON_KNOW") }, null, null, null, true, true));

                m_TipScaleTw.ResetToBeginning();
                m_TipScaleTw.enabled = true;
                m_TipScaleTw.PlayForward();

                return null;
            }
            int consume = currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Value;

			if (currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Type == 4)
            {
                if (consume > (int)DataUserManager.Singleton().GetUserInfo().CoinCount)
                {
                    int needSwallow = consume - (int)DataUserManager.Singleton().GetUserInfo().CoinCount;

                    // Diamonds needed for the coin shortfall, rounded up. A shortfall of 250 at a
                    // rate of 100 leaves 50 over, so 2 + 1 = 3 diamonds; a shortfall of 200 gives
                    // exactly 2.
                    needSwallow = (needSwallow % (int)DataConfigGame.m_ExchangeRate == 0) ? (int)(needSwallow / DataConfigGame.m_ExchangeRate) : (int)(needSwallow / DataConfigGame.m_ExchangeRate) + 1;

                    if (needSwallow <= (int)DataUserManager.Singleton().GetUserInfo().DiamondCount)
                    {
                        // The confirm tip shows the current coins and the diamonds needed, and its
                        // submit button calls OnUITipButtonClicked1 with index 0, so level_up_type
                        // must be set before the tip opens.
                        level_up_type = 0;
                        string tips = string.Format(Localization.Get("PART_53"), (int)DataUserManager.Singleton().GetUserInfo().CoinCount, needSwallow);
                        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), tips, new string[] { Localization.Get("UITIP_SUBMIT") }, null, OnUITipButtonClicked1, null, true, true));
                    }
                    else
                    {
                        // With too few diamonds as well, the buy tip routes to the gold shop
                        // through OnUITipButtonClicked2, because the resource type is not 3.
                        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"), Localization.Get("SHOP_21"), new string[] { Localization.Get("COMMON_BUY") }, null, OnUITipButtonClicked2, null, true, true));
                    }
                }
                else
                {
                    level_up_type = 0;
                    OnUITipButtonClicked1(0);
                }
            }
            else if (currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Type == 3)
            {
                // Inside the repair window the diamond cost is halved and rounded up, so 7 becomes
                // 4. While the buff holds, the result is then scaled by m_RepairActiveParam and
                // rounded up, so both reductions can apply together.
                if (m_isInActive)
                {
                    consume = (consume + 1) / 2;
                }

                if (isHaveUpBuff)
                {
                    consume = (int)System.Math.Ceiling((decimal)(consume * DataConfigGame.m_RepairActiveParam));
                }

                if (consume > (int)DataUserManager.Singleton().GetUserInfo().DiamondCount)
                {
                    // Short on diamonds: the tip has two buttons, handled as index 0 (diamond
                    // shop) and index 1 (online diamond race) in OnUITipButtonClicked2.
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"), Localization.Get("SHOP_0"), new string[] { Localization.Get("COMMON_BUY"), Localization.Get("RACE_DIAMOND_ONLINE") }, null, OnUITipButtonClicked2, null, true, true));
                }
                else
                {
                    level_up_type = 0;
                    OnUITipButtonClicked1(0);
                }
                
            }
            else if (currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Type == 8)
            {
                // Item upgrade: the held count and stacks come from LevelUp_Param_ID, and the
                // total experience is the count times the first stack's per-item swallow value.
                // The || short-circuit keeps m_mater_list[0] unread when no item is held. Example:
                // consume 250 with 3 items worth 100 each gives 300, which is enough.
                int itemCount = DataUserManager.Singleton().GetItemDataManager().GetHasItemCount((uint)currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Param_ID);

                m_mater_list = DataUserManager.Singleton().GetItemDataManager().GetItemList((uint)currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Param_ID);

                if (itemCount < 1 || consume > (itemCount * (int)m_mater_list[0].itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SWALLOW_UP_EXP)))
                {
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("PART_2"), new string[] { Localization.Get("PART_51") }, null, OnUITipButtonClicked3, null, true, true));


                }
                else
                {
                    // Marks the request as item-based, so OnUITipButtonClicked1 fills its list
                    // from m_mater_list.
                    level_up_type = 1;
                    OnUITipButtonClicked1(0);
                }
            }
		}

		return null;

	}

    /// <summary>
    /// Builds and sends the main-unit level-up request when index is 0, whether from the tip's
    /// first button or a direct call; other indices do nothing. The request names the car, the
    /// master inventory group, the slot index, the item ID at that slot, and level_up_type.
    /// </summary>
    private void OnUITipButtonClicked1(int index, object obj = null)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            ItemMainThingLevelUp info = new ItemMainThingLevelUp();
            info.unit_id = new zenvodor.app.unit.UnitID();
            info.unit_id.type = zenvodor.app.unit.UnitType.UNITTYPE_CAR;
            info.unit_id.innerUnion.car.car_idx = currentCar.m_Data.m_UniID;

            info.group_id = zenvodor.app.item.ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_MASTER;
            info.index = (ushort)m_CurrentItemPos;
            info.item_idx = currentCar.m_Data.m_MainUnit[(int)m_CurrentItemPos].m_ID;

            info.levelup_type = (byte)level_up_type;

            // The list stays empty for a non-item upgrade (level_up_type 0).
            info.list = new System.Collections.ArrayList();

            if (level_up_type == 1)
            {
                // Experience still needed, reduced stack by stack in the loop below.
                int consume = currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Value;

                PartsCompostElem elem;
                DataItemInfo dataItem;
                for (int i = 0; i < m_mater_list.Count; i++)
                {
                    dataItem = m_mater_list[i];
                    elem = new PartsCompostElem();
                    // Each consumed stack is addressed by the warehouse group and its own slot
                    // index.
                    elem.consume_part_group_idx = zenvodor.app.item.ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE;
                    
                    elem.consume_part_slot_idx = dataItem.elem.slot_idx;

                    // Fills the required experience from the item stacks in list order. A whole
                    // stack is used while it cannot cover the remainder. Otherwise only enough
                    // items for the remainder are taken and the loop stops. Example: consume 250,
                    // stacks of 2×100 then 5×100 give 2 from the first stack, then 50/100 rounded
                    // up = 1 from the second.
                    if (consume > (dataItem.elem.amount * dataItem.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SWALLOW_UP_EXP)))
                    {
                        elem.count = (ushort)dataItem.elem.amount;

                        consume -= (int)dataItem.elem.amount * (int)dataItem.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SWALLOW_UP_EXP);

                        info.list.Add(elem);
                    }
                    else
                    {
                        elem.count = (ushort)((consume + (int)dataItem.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SWALLOW_UP_EXP) - 1) / (int)dataItem.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SWALLOW_UP_EXP));

                        info.list.Add(elem);

                        break;
                    }
                }
            }

            // Serializes the request before it is passed to SendEvent with the level-up message
            // ID.
            info.ToBin();

            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_MAIN_THING_LEVELUP, info);
        }
    }

    /// <summary>
    /// Handles the buy tips. Index 0 opens the shop on the diamond tab for resource type 3 and on
    /// the gold tab otherwise; index 1 leads to the online race grade selection.
    /// </summary>
    private void OnUITipButtonClicked2(int index, object obj = null)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            ShowUIInfo si = new ShowUIInfo();
            si.UIName = "UIShop";

            if (currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Type == 3)
            {
                si.pSender = System.Convert.ToUInt32(ShopType.Shop_Diamond);
            }
            else
            {
                si.pSender = System.Convert.ToUInt32(ShopType.Shop_Gold);
            }
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, si);
        }
        else if (index == 1)
        {
            // If online races are not open, a tip says so and nothing else happens.
            if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen((uint)zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION))
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_DIAMOND_PVP_CLOSE"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));

                return;
            }
            
            // From the shop or player scene, a fighting level is initialized with fixed values
            // before the race screen opens; from other scenes this step is skipped.
            if(GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop"
                || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
            {
                DataLevelSendInfo levelInfo = new DataLevelSendInfo();
                levelInfo.ID = 1001;
                levelInfo.MainType = 13;
                levelInfo.SubType = 0;
                levelInfo.MapPrefab = "Scene_0_1";

                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, levelInfo);
            }
            
            // Opens UIOnlineRaceGradeSelection for an online competition in the diamond double PvP
            // model.
            ShowUIInfo si = new ShowUIInfo();
            si.UIName = "UIOnlineRaceGradeSelection";
            RaceInfo race = new RaceInfo();
            race.competitionType = zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION;
            race.m_RaceModel = zenvodor.app.scene.PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
            si.pSender = race;

            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, si);
        }
    }

    /// <summary>
    /// Handles the item-shortage tip. Index 0 opens UILottery2 by name, but only when
    /// LotteryDataManager allows it; index 1 opens it through a ShowUIInfo.
    /// </summary>
    private void OnUITipButtonClicked3(int index, object obj = null)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            if (LotteryDataManager.instance.CanOpenLottery(true))
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILottery2");
            }
        }
        else if (index == 1)
        {
            ShowUIInfo si = new ShowUIInfo();
            si.UIName = "UILottery2";
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, si);
        }
    }

    /// <summary>
    /// Main entry point for showing a slot. posConfig is dereferenced for its Order, so callers
    /// must pass it despite the null default. With isInit the bars and cost are set directly;
    /// otherwise they slide to the new values.
    /// </summary>
    public void RefreshCarAttributePanel(GameCarParameter newCar, uint Pos, bool isInit = false, bool isSubUnit = false, UnitOrderConfigInfo posConfig = null)
    {
        // Sub units always get an enabled button and no quick-upgrade button, while main units
        // follow the global repair flag.
        if (isSubUnit)
        {
            m_btn.GetComponent<UIButton>().SetEnable(true);
            m_fastUpBtn.SetActive(false);
        }
        else
        {
            refreshBtns();
        }

        m_radarView.setCarInfo(newCar);
        
        m_posConfig = posConfig;

        // These fields must be set before InitAttributePanel, which reads all three. From here on,
        // newCar and currentCar are the same object.
        currentCar = newCar;
        m_CurrentItemPos = posConfig.Order-1;
        isSubUnitSelect = isSubUnit;

        InitAttributePanel(isInit);
        
        m_upLimitLabel.text = string.Format(Localization.Get("PART_78"), newCar.m_Info.MainUnit_Level_Rang);


        if (isInit)
        {
            // Each bar is the current value over the car's limit for that attribute. The
            // acceleration bar uses GetUIAcceleration, while its label uses GetTimeWithSpeed(100).
            m_AccelerationBar.value = currentCar.GetUIAcceleration() / currentCar.GetLimitAcceleration();
            m_SpeedBar.value = currentCar.GetMaxSpeed() / currentCar.GetLimitSpeed();
            m_No2Bar.value = currentCar.GetNo2SpeedUp(0) / currentCar.GetLimitN2OAcceleration();
            m_HpBar.value = currentCar.GetMaxHP() / currentCar.GetLimitHP();
            m_MaxSpeedBar.value = currentCar.GetNo2MaxSpeed(1) / currentCar.GetLimitN2OMaxSpeedUp();
        }
        else
        {
            m_AccelerationBar.SlideTo(currentCar.GetUIAcceleration() / currentCar.GetLimitAcceleration(), 4);
            m_SpeedBar.SlideTo(currentCar.GetMaxSpeed() / currentCar.GetLimitSpeed(), 4);
            m_No2Bar.SlideTo(currentCar.GetNo2SpeedUp(0) / currentCar.GetLimitN2OAcceleration(), 4);
            m_HpBar.SlideTo(currentCar.GetMaxHP() / currentCar.GetLimitHP(), 4);
            m_MaxSpeedBar.SlideTo(currentCar.GetNo2MaxSpeed(1) / currentCar.GetLimitN2OMaxSpeedUp(), 4);
        }
        
        // Labels round to two places with decimal.Round, which rounds halves to even (2.345 gives
        // 2.34), then pass through float before ToString.
        m_AccelerationLabel.text = ((float)(decimal.Round((decimal)(newCar.GetTimeWithSpeed(100)), 2))).ToString();
        m_SpeedLabel.text = ((float)(decimal.Round((decimal)(currentCar.GetMaxSpeed()), 2))).ToString();
        m_No2Label.text = ((float)(decimal.Round((decimal)(currentCar.GetNo2SpeedUp(0)), 2))).ToString();
        m_HpLabel.text = ((float)(decimal.Round((decimal)(currentCar.GetMaxHP()), 2))).ToString();
        m_MaxSpeedLabel.text = ((float)(decimal.Round((decimal)(currentCar.GetNo2MaxSpeed(1)), 2))).ToString();
        m_PreformanceScoreLabel.text = currentCar.GetScore().ToString();
        
        // Values before the preview, rounded exactly like the labels, so the comparisons below
        // only see changes that show at two decimals.
        float berforAccelerationLabel = ((float)(decimal.Round((decimal)(newCar.GetTimeWithSpeed(100)), 2)));
        float berforSpeedLabel = ((float)(decimal.Round((decimal)(currentCar.GetMaxSpeed()), 2)));
        float berforNo2Label = ((float)(decimal.Round((decimal)(currentCar.GetNo2SpeedUp(0)), 2)));
        float berforHpLabel = ((float)(decimal.Round((decimal)(currentCar.GetMaxHP()), 2)));
        float berforMaxSpeedLabel = ((float)(decimal.Round((decimal)(currentCar.GetNo2MaxSpeed(1)), 2)));

        // Next-level preview: the slot is switched to its next item, the new values are read, and
        // the saved itemID is restored at the end of this block. The restore must stay after every
        // read below.
        if (currentCar.mMainUnitList[(uint)m_CurrentItemPos].GetIsUPLevel())
        {
            SetIsShowUPLevel(true);

            uint itemID;

            if (isSubUnitSelect)
            {
                itemID = currentCar.mSubUnitList[(uint)m_CurrentItemPos].m_ItemID;

                // A sub unit is switched only when an item is equipped and a next ID exists;
                // otherwise the values read below equal the current ones and no delta appears.
                if (itemID > 0 && currentCar.mSubUnitList[(uint)m_CurrentItemPos].m_UnitInfo.NextID > 0)
                {
                    currentCar.UpdateSubUnitItem(m_CurrentItemPos, currentCar.mSubUnitList[(uint)m_CurrentItemPos].m_UnitInfo.NextID);
                }
            }
            else
            {
                // For main units the saved ID is the unit info's ID, and the swap uses
                // NextLevelID.
                itemID = currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.ID;
                currentCar.UpdateMainUnitItem(m_CurrentItemPos, currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.NextLevelID);
            }

            // All five preview bars start hidden at zero, and each is shown only if its rounded
            // value changed.
            m_AccelerationBar_NextLevel.gameObject.SetActive(false);
            m_SpeedBar_NextLevel.gameObject.SetActive(false);
            m_No2Bar_NextLevel.gameObject.SetActive(false);
            m_HpBar_NextLevel.gameObject.SetActive(false);
            m_MaxSpeedBar_NextLevel.gameObject.SetActive(false);

            m_AccelerationBar_NextLevel.value = 0;
            m_SpeedBar_NextLevel.value = 0;
            m_No2Bar_NextLevel.value = 0;
            m_HpBar_NextLevel.value = 0;
            m_MaxSpeedBar_NextLevel.value = 0;

            float labelTemp;
            float nextAccelerationLabel = ((float)(decimal.Round((decimal)(newCar.GetTimeWithSpeed(100)), 2)));
            // The label shows the old value in yellow with the delta in white superscript; a
            // positive delta gets a plus sign, and a negative one already carries its minus.
            // Example: 5.23 to 5.01 gives "[faf102]5.23[ffffff][sup] -0.22[-][-]".
            if (berforAccelerationLabel != nextAccelerationLabel)
            {
                m_AccelerationBar_NextLevel.gameObject.SetActive(true);
                m_AccelerationBar.value = 0.1f;

                // The delta is the unrounded new value minus the already rounded old value,
                // rounded to two places.
                labelTemp = ((float)(decimal.Round((decimal)(newCar.GetTimeWithSpeed(100) - berforAccelerationLabel), 2)));

                if (labelTemp > 0)
                {
                    m_AccelerationLabel.text = "[faf102]" + berforAccelerationLabel + "[ffffff][sup] +" + labelTemp + "[-][-][-]";
                }
                else
                {
                    m_AccelerationLabel.text = "[faf102]" + berforAccelerationLabel + "[ffffff][sup] " + labelTemp + "[-][-]";
                }
            }
            if (berforSpeedLabel != ((float)(decimal.Round((decimal)(currentCar.GetMaxSpeed()), 2))))
            {
                m_SpeedBar_NextLevel.gameObject.SetActive(true);

                labelTemp = ((float)(decimal.Round((decimal)(currentCar.GetMaxSpeed() - berforSpeedLabel), 2)));
                if (labelTemp > 0)
                {
                    m_SpeedLabel.text = "[faf102]" + berforSpeedLabel + "[ffffff][sup] +" + labelTemp + "[-][-]";
                }
                else
                {
                    m_SpeedLabel.text = "[faf102]" + berforSpeedLabel + "[ffffff][sup] " + labelTemp + "[-][-]";
                }
            }
            if (berforNo2Label != ((float)(decimal.Round((decimal)(currentCar.GetNo2SpeedUp(0)), 2))))
            {
                m_No2Bar_NextLevel.gameObject.SetActive(true);

                labelTemp = ((float)(decimal.Round((decimal)(currentCar.GetNo2SpeedUp(0) - berforNo2Label), 2)));
                if (labelTemp > 0)
                {
                    m_No2Label.text = "[faf102]" + berforNo2Label + "[ffffff][sup] +" + labelTemp + "[-][-]";
                }
                else
                {
                    m_No2Label.text = "[faf102]" + berforNo2Label + "[ffffff][sup] " + labelTemp + "[-][-]";
                }
            }
            if (berforHpLabel != ((float)(decimal.Round((decimal)(currentCar.GetMaxHP()), 2))))
            {
                m_HpBar_NextLevel.gameObject.SetActive(true);

                labelTemp = ((float)(decimal.Round((decimal)(currentCar.GetMaxHP() - berforHpLabel), 2)));
                if (labelTemp > 0)
                {
                    m_HpLabel.text = "[faf102]" + berforHpLabel + "[ffffff][sup] +" + labelTemp + "[-][-]";
                }
                else
                {
                    m_HpLabel.text = "[faf102]" + berforHpLabel + "[ffffff][sup] " + labelTemp + "[-][-]";
                }
            }
            if (berforMaxSpeedLabel != ((float)(decimal.Round((decimal)(currentCar.GetNo2MaxSpeed(1)), 2))))
            {
                m_MaxSpeedBar_NextLevel.gameObject.SetActive(true);

                labelTemp = ((float)(decimal.Round((decimal)(currentCar.GetNo2MaxSpeed(1) - berforMaxSpeedLabel), 2)));
                if (labelTemp > 0)
                {
                    m_MaxSpeedLabel.text = "[faf102]" + berforMaxSpeedLabel + "[ffffff][sup] +" + labelTemp + "[-][-]";
                }
                else
                {
                    m_MaxSpeedLabel.text = "[faf102]" + berforMaxSpeedLabel + "[ffffff][sup] " + labelTemp + "[-][-]";
                }
            }
            // Preview bars take the next-level values while the swap is still in place, set
            // directly or slid just like the base bars.
            if (isInit)
            {
                m_AccelerationBar_NextLevel.value = currentCar.GetUIAcceleration() / currentCar.GetLimitAcceleration();
                m_SpeedBar_NextLevel.value = currentCar.GetMaxSpeed() / currentCar.GetLimitSpeed();
                m_No2Bar_NextLevel.value = currentCar.GetNo2SpeedUp(0) / currentCar.GetLimitN2OAcceleration();
                m_HpBar_NextLevel.value = currentCar.GetMaxHP() / currentCar.GetLimitHP();
                m_MaxSpeedBar_NextLevel.value = currentCar.GetNo2MaxSpeed(1) / currentCar.GetLimitN2OMaxSpeedUp();
            }
            else
            {
                m_AccelerationBar_NextLevel.SlideTo(currentCar.GetUIAcceleration() / currentCar.GetLimitAcceleration(), 4);
                m_SpeedBar_NextLevel.SlideTo(currentCar.GetMaxSpeed() / currentCar.GetLimitSpeed(), 4);
                m_No2Bar_NextLevel.SlideTo(currentCar.GetNo2SpeedUp(0) / currentCar.GetLimitN2OAcceleration(), 4);
                m_HpBar_NextLevel.SlideTo(currentCar.GetMaxHP() / currentCar.GetLimitHP(), 4);
                m_MaxSpeedBar_NextLevel.SlideTo(currentCar.GetNo2MaxSpeed(1) / currentCar.GetLimitN2OMaxSpeedUp(), 4);
            }

            // Restores the saved item, so the car returns to its current level.
            if (isSubUnitSelect)
            {
                currentCar.UpdateSubUnitItem(m_CurrentItemPos, itemID);
            }
            else
            {
                currentCar.UpdateMainUnitItem(m_CurrentItemPos, itemID);
            }
        }
        else
        {
            SetIsShowUPLevel(false);
        }

        // Maps the car's Quality to a child index of levelSprites: 1→2, 2→1, 3→0, 4→3, 5→4, 6→5,
        // and any other value to 1.
        int qualityIndex = 0;
        switch ((int)currentCar.m_Info.Quality)
        {
            case 1:
                qualityIndex = 2;
                break;
            case 2:
                qualityIndex = 1;
                break;
            case 3:
                qualityIndex = 0;
                break;
            case 4:
                qualityIndex = 3;
                break;
            case 5:
                qualityIndex = 4;
                break;
            case 6:
                qualityIndex = 5;
                break;
            default:
                qualityIndex = 1;
                break;
        }

        // Activates only the child at qualityIndex and hides the rest; if levelSprites has too few
        // children for that index, all of them stay hidden.
        for (int i = 0; i < levelSprites.transform.childCount; i++)
        {
            GameObject obj = levelSprites.transform.GetChild(i).gameObject;
            if (i == qualityIndex)
            {
                obj.SetActive(true);
            }
            else
            {
                obj.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Shows or hides all five next-level bars together.
    /// </summary>
    private void SetIsShowUPLevel(bool IsShow)
    {
        m_AccelerationBar_NextLevel.gameObject.SetActive(IsShow);
        m_SpeedBar_NextLevel.gameObject.SetActive(IsShow);
        m_No2Bar_NextLevel.gameObject.SetActive(IsShow);
        m_HpBar_NextLevel.gameObject.SetActive(IsShow);
        m_MaxSpeedBar_NextLevel.gameObject.SetActive(IsShow);
    }

	/// <summary>
	/// Lays out the cost area and button for the selected slot, and is called by
	/// RefreshCarAttributePanel and refreshActiveStatus. It first resets the button position and
	/// hides the quick-upgrade button and tip label, then re-enables what the current case needs.
	/// </summary>
	private void InitAttributePanel(bool isInit)
	{
		m_btn.transform.localPosition = new Vector3(145, 145, 0);
        m_fastUpBtn.SetActive(false);
        m_ActivityTipLabel.gameObject.SetActive(false);
        // Sub units show no cost. An empty slot hides the button and asks for the short background
        // after 0.8 seconds.
        if (isSubUnitSelect)
        {
            coinSprite.SetActive(false);
            diamondSprite.SetActive(false);
			m_itemIcon.gameObject.SetActive(false);
            costLabel.text = string.Empty;

            if (currentCar.mSubUnitList[(uint)m_CurrentItemPos].m_UnitInfo == null)
            {       
                m_btn.SetActive(false);
                setBg(3);
            }
            else
            {
                m_btn.SetActive(true);
                setBg(2);

                // Button text uses one key when a stars-up paper is set, another when there is no
                // next ID, and a third otherwise.
                if (currentCar.mSubUnitList[(uint)m_CurrentItemPos].m_UnitInfo.StarsUp_Paper_ID > 0)
                {
                    buttonLabel.text = Localization.Get("PART_17");
                }
                else
                {
                    if (currentCar.mSubUnitList[(uint)m_CurrentItemPos].m_UnitInfo.NextID == 0)
                    {
                        buttonLabel.text = Localization.Get("PART_32");
                    }
                    else
                    {
                        buttonLabel.text = Localization.Get("PART_4");
                    }
                }
            }
        }
        else
        {
			m_btn.SetActive(true);

            // Default cost label position; the item-cost branch moves it to the left.
            costLabel.transform.localPosition = new Vector3(75, 275, 0);

			//当前最高等级
			if (!currentCar.mMainUnitList[(uint)m_CurrentItemPos].GetIsUPLevel())
            {
				buttonLabel.text = Localization.Get("PART_32");
                costLabel.gameObject.SetActive(false);
                diamondSprite.SetActive(false);
                coinSprite.SetActive(false);
				m_itemIcon.gameObject.SetActive(false);
                setBg(2);
			}
			else
			{
                costLabel.gameObject.SetActive(true);
                setBg(1);

                    // A numeric cost is written only for non-item types; type 8 builds its own
                    // text further down.
                    if (currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Type != 8)
                    {
                        int cost;
                        if (currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Type == 3)
                        {
                            // Display cost: half price rounded up inside the window (7 shows 4),
                            // otherwise the buff-scaled value rounded up, otherwise the configured
                            // value. When both apply, only the halving is shown here.
                            if (m_isInActive)
                            {
                                cost = (currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Value + 1)/2;
                            }
                            else if (isHaveUpBuff)//维修增效优惠
                            {
                                cost = (int)System.Math.Ceiling((decimal)(currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Value *DataConfigGame.m_RepairActiveParam));
                                
                            }
                            else
                            {
                                cost = currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Value;
                            }
                        }
                        else
                        {
                            cost = currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Value;
                        }

                        // On init the text is set at once; otherwise SlideTo animates the label
                        // toward the new number.
                        if (isInit)
                        {
                            costLabel.text = cost.ToString();
                        }
                        else
                        {
                            costLabel.SlideTo(cost, 20);
                        }
                    }

				buttonLabel.text = Localization.Get("PART_33");
				if (currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Type == 4)
				{
					m_itemIcon.gameObject.SetActive(false);
					coinSprite.SetActive(true);
					diamondSprite.SetActive(false);
                    refitBuffIcon.SetActive(false);
				}
				else if (currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Type == 3)
				{
					m_itemIcon.gameObject.SetActive(false);
					coinSprite.SetActive(false);
					diamondSprite.SetActive(true);

                    // agentInfo is looked up here by the unit's m_ID, and FastUpButtonOnClick
                    // relies on this lookup.
                    agentInfo = DataConfigMainUintAgent.Singleton().GetConfigInfo(currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_ID);

                    if (isHaveUpBuff)//维修增效优惠
                    {
                        refitBuffIcon.SetActive(true);
                    }

                    if (m_isInActive)
                    {
                        m_ActivityTipLabel.gameObject.SetActive(true);
                    }

                    // The quick-upgrade button appears, and the main button shifts right to make
                    // room, only when the agent config has a non-empty AgentID and agents are
                    // turned on.
                    if (agentInfo != null
                        && agentInfo.AgentID != string.Empty
                        && DataConfigGame.m_canAgent)
                    {
                        m_btn.transform.localPosition = new Vector3(334, 145, 0);
                        m_fastUpBtn.SetActive(true);

                        m_fastUpBtnLabel.text = agentInfo.Button;
                    }
				}
				else if (currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Type == 8)
				{
					m_itemIcon.gameObject.SetActive(true);
					coinSprite.SetActive(false);
					diamondSprite.SetActive(false);

					ItemConfigInfo itemInfo = DataConfigItem.Singleton().getItemConfigInfo((uint)currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Param_ID);//消耗物品的配置信息

					if (itemInfo != null)
					{
						m_itemIcon.setInfo(itemInfo);

						// Item cost text: the required amount in green over the held count in
						// yellow, then the item name on a new line.
						costLabel.text = "[83ff37]" + Localization.Get("PART_63") + " " + currentCar.mMainUnitList[(uint)m_CurrentItemPos].m_UnitInfo.LevelUp_Resource_Value + "[-]/[f6ff00]" + DataUserManager.Singleton().GetItemDataManager().GetHasItemCount(itemInfo.ID) + "[-]\n" + itemInfo.Name;
					}

                    costLabel.transform.localPosition = new Vector3(-75, 275, 0);
				}
                else
                {
                    m_itemIcon.gameObject.SetActive(false);
                    coinSprite.SetActive(false);
                    diamondSprite.SetActive(false);
                    costLabel.gameObject.SetActive(false);
                }
			}
        }

        carNameLabel.text = currentCar.m_Info.Name;
	}

    /// <summary>
    /// Target of the delayed Invoke from setBg type 3; it shows only the short background.
    /// </summary>
    private void showShortBg()
    { 
        m_bg_long.SetActive(false);
        m_bg_normal.SetActive(false);
        m_bg_short.SetActive(true);
    }
    /// <summary>
    /// 设置涡轮盘背景
    /// </summary>
    /// <param name="type">
    /// 1为显示长的 3为延迟0.8秒显示短的 其他为显示正常的
    /// </param>
    private void setBg(int type)
    { 
        // Any pending delayed switch is cancelled first, so a later call within 0.8 seconds
        // overrides an earlier type 3 request.
        if(IsInvoking("showShortBg"))
            CancelInvoke("showShortBg");
        
        if (type == 1)
        {
            m_bg_normal.SetActive(false);
            m_bg_short.SetActive(false);
            m_bg_long.SetActive(true);
        }
        else if (type == 3)
        {
            // Type 3 leaves the current background in place until the delayed call fires.
            Invoke("showShortBg", 0.8f);
        }
        else
        {
            m_bg_long.SetActive(false);
            m_bg_short.SetActive(false);
            m_bg_normal.SetActive(true);
        }
    }
}
