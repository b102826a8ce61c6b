/*
 * Drives the buy-car panel: for the car the parent selects, it shows stat bars and labels, a
 * quality icon, and one buy button per currency the car accepts, then turns button clicks into
 * purchase or unlock requests. The parent calls SwitchCar, which stores currentCar and runs
 * InitAttributePanel to pick and stack the buttons, fills the stats (at once the first time after
 * enabling, with a sliding animation later) and restarts the quality icon tween. A click goes to
 * CarModificationButtonOnClick. That method maps the button to a cost-type code, checks funds in
 * CanBuyCar, and sends a shop request. The market-result event then arrives in
 * OnHandleBuyCarResult, which refreshes the panel and shows a success or error tip. While a
 * diamond discount is active, RefreshHalfPriceTime runs on a repeating timer and reads the
 * discount times that InitAttributePanel stored, so SwitchCar must run before any click, result
 * event or timer.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;
using zenvodor.app.shop;
using zenvodor.app.item;
using System;

public class UIBuyCarAttributesPanel : Controller {
    /*  以下控件为左侧的UI  */
	public  UIProgressBar      m_AccelerationBar;		// 加速
	/// <summary>
	/// Shows the value of GetTimeWithSpeed(100), rounded to two decimals.
	/// </summary>
	public  UILabel   		   m_AccelerationLabel;		// 加速时间
	public  UIProgressBar      m_SpeedBar;				// 最大速度
	public  UILabel    		   m_SpeedLabel;			// 速度值
	public  UIProgressBar      m_No2Bar;				// N2O加速
	public  UILabel			   m_No2Label;				// N2O加速值
	public  UIProgressBar      m_HpBar;					// 车辆耐久
	public  UILabel  		   m_HpLabel;				// 车辆耐久值
	public  UIProgressBar      m_MaxSpeedBar;			// N2O最大速度
	public  UILabel   		   m_MaxSpeedLabel;			// N2O最大速度
	public	UILabel  		   m_PreformanceScoreLabel;	// 综合性能评分
	public  UILabel  		   m_MaxUpdateLevelLabel;	// 最大改装等级

    public UILabel carNameLabel;                		// 车辆的名字
    /// <summary>
    /// Every branch of InitAttributePanel deactivates this object.
    /// </summary>
    public GameObject cupSprite;                      // 奖杯
    public UILabel introLabel;                  		// 车辆解锁、购买提示
    public UILabel disCountLabel;                     // 打折时间
    /// <summary>
    /// When a discount is shown, it is resized to the old price label's width and 6 units high, so
    /// it spans the whole number.
    /// </summary>
    public UISprite disCountSprite;                   // 删除线
    public GameObject discountPanel;                  // 打折面板
    
    /// <summary>
    /// Hidden only when the diamond button is reused as the unlock button.
    /// </summary>
    public GameObject costTypeSprite;                 // 钻石图标
    
    /// <summary>
    /// Shared by three layouts that each set their own position: unlock text at (-165,-58),
    /// discounted price at (-78,-75), normal price at (-78,-58).
    /// </summary>
    public UILabel costLabel_Dia;                     // 钻石数量
    public UILabel oldCostLabel_dia;                  // 原价钻石数量
    /// <summary>
    /// When the car has unlock type 6 and is still locked, this button is reused as the unlock
    /// button instead of the diamond purchase.
    /// </summary>
    public GameObject buyButton_Dia;                  // 用钻石购买车辆的按钮
    public UILabel costLabel_Coin;                    // 金币数量
    public GameObject buyButton_Coin;                 // 用金币购买车辆的按钮
    public UILabel costLabel_Mess;                    // 里程
    public GameObject buyButton_Mess;                 // 用里程购买车辆的按钮
    public UILabel costLabel_Charge;				  // 需要用现金购买车辆的价格
    public GameObject buyButton_Charge;				  // 用现金购买车辆的按钮

    /// <summary>
    /// Each child is one quality icon; SwitchCar activates only the child whose index comes from
    /// the quality mapping and hides the rest.
    /// </summary>
    public GameObject levelSprites;						// 车辆等级图标

    /* 以下控件为右侧的UI */
    public UILabel showMoreInfoLabel;                   // 显示隐藏详细信息按钮的文本Lable
    public GameObject showMoreInfoButton;               // 显示和隐藏详细数值的按钮
    public UICarAttGraphView carGraphView;              // 车辆5个属性的图表

    private float m_PerChange_acceleration;             // 加速
    private float m_PerChange_MaxSpeed;                 // 最大速度
    private float m_PerChange_Controllability;          // 操控性
    private float m_PerCHnage_Solidness;                // 坚固性
    private int m_PerChange_Score;                      // 性能评分

    /// <summary>
    /// Holds the tween of the icon most recently activated in SwitchCar.
    /// </summary>
    private TweenScale tweenScale;                      // 车辆星级的补间动画

    /// <summary>
    /// Assigned only in SwitchCar, and nearly every other method dereferences it, so no click,
    /// result event or timer may run before the first SwitchCar.
    /// </summary>
    private UICarPortCar currentCar;                    // 当前车辆实例
    /// <summary>
    /// Fetched lazily from DataUserManager by whichever method needs it first (InitAttributePanel,
    /// the click handler or IsCarUnlock).
    /// </summary>
    private DataUserCarPort carPort;
    /// <summary>
    /// Found in Awake two transform levels up; the panel must therefore sit exactly two levels
    /// below a UIBuyCarInterface.
    /// </summary>
    private UIBuyCarInterface m_Parent;

    /// <summary>
    /// Starts false, so the graph begins hidden and the toggle label begins as "+".
    /// </summary>
    private bool isShowRadar = false;                   // 当前是否显示详细信息
    /// <summary>
    /// Reset to true on every enable, so the first car shown after the panel opens gets the instant
    /// stat display, not the sliding one.
    /// </summary>
    private bool isFirst = true;

    // 打折信息
    private uint m_ReceiveTime;
    /// <summary>
    /// Together with m_ReceiveTime this is passed to TimeUtils.RemainTime by RefreshHalfPriceTime;
    /// both are copied from the car's CarShopData when a discount is displayed.
    /// </summary>
    private uint m_LeftTime;
    /// <summary>
    /// These four cache the countdown split into hours, minutes and seconds between timer ticks.
    /// </summary>
    private uint hours;
    private uint mintues;
    private uint seconds;
    private uint tempTime;

    private void OnEnable()
    {
        // The listener exists only while the panel is enabled, so market results that arrive while
        // it is disabled are not handled here.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyCarResult);
        isFirst = true;
    }

    private void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyCarResult);
    }

	void Awake () 
    {
        // GetComponent returns null if the grandparent has no UIBuyCarInterface, and the next line
        // would then throw.
        m_Parent = transform.parent.parent.GetComponent<UIBuyCarInterface>();

        m_Parent.InitButtonMessage(transform);

        // 初始化显示详细信息按钮
        carGraphView.setVisible(isShowRadar);
        // Applies the initial hidden state so the graph and label match isShowRadar before the
        // first toggle.
        if (isShowRadar)
        {
            showMoreInfoLabel.text = "-";
        }
        else
        {
            showMoreInfoLabel.text = "+";
        } 
        UIEventListener.Get(showMoreInfoButton).onClick = ShowMoreInfo;

        // All four buy buttons share one handler, which tells them apart by GameObject name, so
        // the four names must differ.
        UIEventListener.Get(buyButton_Dia).onClick = CarModificationButtonOnClick;
        UIEventListener.Get(buyButton_Coin).onClick = CarModificationButtonOnClick;
        UIEventListener.Get(buyButton_Mess).onClick = CarModificationButtonOnClick;
        UIEventListener.Get(buyButton_Charge).onClick = CarModificationButtonOnClick;
	}
	
    void Start()
    {

    }

	void Update () 
    {  
	}

    /// <summary>
    /// 显示更多信息按键状态改变时调用
    /// </summary>
    /// <param name="arg"></param>
    private void ShowMoreInfo(GameObject arg)
    {
        // Flips the flag and the label together; the graph visibility is applied once afterwards
        // from the new flag.
        if (isShowRadar)
        {
            isShowRadar = false;
            showMoreInfoLabel.text = "+";
        }
        else
        {
            isShowRadar = true;
            showMoreInfoLabel.text = "-";
        }
        carGraphView.setVisible(isShowRadar);
    }

    /// <summary>
    /// 服务器返回购买信息后弹提示框
    /// </summary>
    /// <param name="pSend"></param>
    /// <returns></returns>
    private object OnHandleBuyCarResult(object pSend)
    {
        // pSend must be a ShopHandleResult, because the `as` cast yields null for anything else
        // and err_type is read straight away.
        if ((pSend as ShopHandleResult).err_type == ShopError.SHOPERROR_NONE)
        {

            // Rebuilds the buttons for currentCar before switching, so the panel reflects the
            // purchase result for that car.
            InitAttributePanel();

            // Makes the bought car the user's active car.
            DataUserManager.Singleton().GetUserCarPort().SwitchCar(currentCar.m_CarConfig.TypeId);

            #region 新的读取方式
            // Opens the new-car screen and passes it the bought car's config.
            ShowUIInfo sui = new ShowUIInfo();
            sui.UIName = "UIGetNewCarInterface";
            sui.pSender = currentCar.m_CarConfig;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, sui);
            #endregion

            LogManager.Log("车辆购买成功！");
        }
        else if ((pSend as ShopHandleResult).err_type == ShopError.SHOPERROR_NOT_ENOUGH_MONEY)
        {
            // Insufficient money gets the SHOP_21 message; every other error code falls to the
            // generic SHOP_8 message below.
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_21"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
            LogManager.Log("金币或者钻石不足！");
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_8"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
            LogManager.Log("参数出错，操作失败！");
        }
        return null;
    }

    /// <summary>
    /// 车辆购买按钮按下后的响应事件（包括用钻石、金币、里程购买）
    /// </summary>
    /// <param name="arg"></param>
    private void CarModificationButtonOnClick(GameObject arg)
    {
        LogManager.Log(arg.name);

        // Stays 0 if HasTargetCostType fails, so it is only used after that check succeeds.
        int targetCostTypeIndex = 0;    // 指定购买方式的数组下标
        int targetCostType = 0;         // 指定的购买方式

        // 判断点击的按钮的购买方式
        if (arg.name == buyButton_Dia.name)
        {
            // Cost-type codes used across this class: 3 for diamonds, 4 for coins, 1 for mileage
            // and 5 for cash. A name that matches none leaves 0.
            targetCostType = 3;
        }
        else if (arg.name == buyButton_Coin.name)
        {
            targetCostType = 4;
        }
        else if (arg.name == buyButton_Mess.name)
        {
            targetCostType = 1;
        }
        else if (arg.name == buyButton_Charge.name)
        {
            targetCostType = 5;
        }

        // Stops before any array access if the car has no parameter data.
        if(currentCar.m_CarParmmeter == null)
        {
            Debug.LogError("没有获取到当前的车辆信息");
            return;
        }

        // 从当前车辆的信息中获取当前选中的购买方式的数组下标
        if(!HasTargetCostType(currentCar.m_CarParmmeter.m_Info.CostType,targetCostType,out targetCostTypeIndex))
        {
            Debug.LogError("没有当前的车辆购买类型！");
            return;
        }

        if (carPort == null)
        {
            carPort = DataUserManager.Singleton().GetUserCarPort();
        }

        // 选择通缉令的购买方式时的处理
        if (currentCar.m_CarParmmeter.m_Info.UnlockType == 6u && !IsCarUnlock(currentCar.m_CarParmmeter.m_Info))
        {
            DataLevelSendInfo levelSendInfo = new DataLevelSendInfo();
            levelSendInfo.ID = 1001;
            levelSendInfo.MainType = 13;
            levelSendInfo.SubType = 0;
            levelSendInfo.MapPrefab = "Scene_0_1";
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, levelSendInfo);

            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICareerMapInterface");
        }
        // 选择里程的购买方式时的处理
        else if (targetCostType == 1)
        {
            // Mileage purchases go straight to PayDataManager with the matching shop ID, without
            // passing through CanBuyCar.
            PayDataManager.Instance.Pay(currentCar.m_CarParmmeter.m_Info.mShopID[targetCostTypeIndex]);
            LogManager.Log("商品ID:" + currentCar.m_CarParmmeter.m_Info.mShopID[targetCostTypeIndex]);
        }
        // 选择钻石或者金币的购买方式
        else
        {
            uint shopID = 0;
            bool halfPrice = false;
            if (targetCostType == 3)
            {
                // 钻石购买时判断是否有半价
                CarShopData hasDiscountCarShopInfo = carPort.GetTargetCarShopInfo(currentCar.m_CarParmmeter.mCarID);
                // A discount counts only while RemainTime(time, receiveTime) is above zero; it
                // then buys the DiscountShopID product instead of the normal one at that index.
                if (hasDiscountCarShopInfo != null && TimeUtils.RemainTime(hasDiscountCarShopInfo.time, hasDiscountCarShopInfo.receiveTime) > 0)
                {
                    halfPrice = true;
                    shopID = currentCar.m_CarParmmeter.m_Info.DiscountShopID;
                }
                else
                {

                    shopID = currentCar.m_CarParmmeter.m_Info.mShopID[targetCostTypeIndex];
                }
            }
            else
            {
                shopID = currentCar.m_CarParmmeter.m_Info.mShopID[targetCostTypeIndex];
            }
            // 判断是否可以购买车辆，否则弹出提示
            if (!CanBuyCar(targetCostTypeIndex,halfPrice))
            {
                LogManager.Log("不能购买该车辆！");
                return;
            }

            LogManager.Log("商品ID：" + shopID);
            // Requests one unit; the answer comes back through the market-result event to
            // OnHandleBuyCarResult.
            ShopDataManager.Singleton().reqBuy(shopID, 1);
        }
    }

    /// <summary>
    /// 判断当前是否可以购买当前的车辆
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private bool CanBuyCar(int index,bool halfPrice)
    {
        // Type and price come from the green-hand fields when the user owns no cars, otherwise
        // from the CostType and CostValue entries at the given index.
        int costTypeVaule, costType;

        // greenHand以下的处理是为了防止，玩家在第一次购买车辆时点返回，再次进入时，花费类型表生改变的BUG
        if (DataUserManager.Singleton().GetUserCarPort().GetCarCount() <= 0)
        {   
            // 刚开始玩游戏（没有车辆的情况下再打开金币购买信息时，显示创建者版本对应的购买信息
            costType = (int)currentCar.m_CarParmmeter.m_Info.GreenHand_Cost_Type;
            // In this case the index argument is ignored.
            costTypeVaule = (int)currentCar.m_CarParmmeter.m_Info.GreenHand_Cost_Value;
        }
        // 正常情况下显示上面rt当前车辆的相应的购买类型
        else
        {
            costType = currentCar.m_CarParmmeter.m_Info.CostType[index];
            costTypeVaule = currentCar.m_CarParmmeter.m_Info.CostValue[index];
        }

        // 如果是金币购买车辆
        if (costType ==  4)
        {
            // 货币不足以购买该车辆
            if (costTypeVaule > (long)DataUserManager.Singleton().GetUserInfo().CoinCount)
            {
                // 刚开始玩游戏时，没有金币购买，最后会调用购买回调，官方指示直接提示黄色底纹的提示框
                if (DataUserManager.Singleton().GetUserCarPort().GetCarCount() <= 0)
                {
                    // A user with no cars gets a single OK button; other users get a buy button
                    // that calls GoToShop with 4 as its tag.
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UITIP_GREENHAND_MONEY_TIPS"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
                    return false;
                }
                else
                {
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_21"), new string[] { Localization.Get("COMMON_BUY") }, null, GoToShop, 4, true, true));
                    return false;
                }
            }
        }
        // 钻石
        else if (costType == 3)
        {
            // 如果车辆有半价优惠的话
            if (halfPrice && (currentCar.m_CarParmmeter.m_Info.DiscountValue > DataUserManager.Singleton().GetUserInfo().DiamondCount) || (!halfPrice && costTypeVaule > (long)DataUserManager.Singleton().GetUserInfo().DiamondCount))
            {
                // 刚开始玩游戏时，没有钻石购买，最后会调用购买回调，官方指示直接提示黄色底纹的提示框
                if (DataUserManager.Singleton().GetUserCarPort().GetCarCount() <= 0)
                {
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UITIP_GREENHAND_MONEY_TIPS"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
                    return false;
                }
                else
                {
                    // The second button (index 1) makes GoToShop open the diamond race instead of
                    // the shop; the tag 3 makes the shop open page 5.
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_0"), new string[] { Localization.Get("COMMON_BUY"), Localization.Get("RACE_DIAMOND_ONLINE") }, null, GoToShop, 3, true, true));
                    return false;
                }
            }
        }
        else if (costType == 5)
        {
            // 充值界面
            ShowUIInfo sui = new ShowUIInfo();
            // Opens the diamond page of the shop, then falls through to return true, so the caller
            // still sends its reqBuy.
            sui.UIName = "UIShop";
            sui.pSender = Convert.ToUInt32(ShopType.Shop_Diamond);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, sui);
        }
        else if (costType == 1)
        {
            return true;
        }
        else
        {
            // Any code other than 1, 3, 4 or 5 refuses the purchase without a tip.
            return false;
        }
        return true;
    }

    /// <summary>
    /// 切换车辆时调用（在UICarPartInterface中调用）
    /// </summary>
    /// <param name="newCar"></param>
    public  void SwitchCar(UICarPortCar newCar)
    {
        // Must be set before InitAttributePanel, which reads currentCar.
        currentCar = newCar;
        InitAttributePanel();

        // 将车辆的各个属性进行归一化以及转换，并显示到画面上
        if (isFirst)
        {
            // 第一次进入时
            InitCarAttribute();
            // Later switches wait 0.3 s before animating. The call goes by method name, so
            // renaming InitCarAttributeBySlide would silently stop it.
            isFirst = false;
        }
        else
        {
            // 非第一次进入时
            Invoke("InitCarAttributeBySlide", 0.3f);
        }

        // 初始化改装等级和车辆星级
        int iqua = 0;
        // Maps quality to a child index of levelSprites: 1→2, 2→1, 3→0, 4→3, 5→4, 6→5, and
        // anything else →1. For example, quality 3 shows child 0.
        switch (currentCar.m_CarParmmeter.m_Info.Quality)
        {
            case 1:
                iqua = 2;
                break;
            case 2:
                iqua = 1;
                break;
            case 3:
                iqua = 0;
                break;
            case 4:
                iqua = 3;
                break;
            case 5:
                iqua = 4;
                break;
            case 6:
                iqua = 5;
                break;
            default:
                iqua = 1;
                break;
        }
		// The localized format gets MainUnit_Level_Rang as argument {0}.
		m_MaxUpdateLevelLabel.text = string.Format(Localization.Get("UIBuyCarAttributesPanel1"), currentCar.m_CarParmmeter.m_Info.MainUnit_Level_Rang);
        for (int i = 0; i < levelSprites.transform.childCount; i++)
        {
            GameObject temp = levelSprites.transform.GetChild(i).gameObject;
            // If iqua is not below childCount, every icon stays hidden and tweenScale keeps its
            // previous value.
            if (i == iqua)
            {
                temp.SetActive(true);
                tweenScale = temp.GetComponent<TweenScale>();
                // Resetting before PlayForward restarts the scale animation each time a car is
                // selected, even when the same icon stays active.
                tweenScale.ResetToBeginning();
                tweenScale.PlayForward();
            }
            else
            {
                temp.SetActive(false);
            }
        }
        carGraphView.setCarInfo(currentCar.m_CarParmmeter);
    }

    /// <summary>
    /// 不带滑动条的初始化车辆的显示属性
    /// </summary>
    private void InitCarAttribute()
    {
        if (currentCar.m_CarParmmeter == null)
            return;
        // Each bar shows the car's stat divided by its limit. For example, a max speed of 300
        // against a limit of 400 sets the bar to 0.75.
        m_AccelerationBar.value = currentCar.m_CarParmmeter.GetUIAcceleration() / currentCar.m_CarParmmeter.GetLimitAcceleration();
        // The value is rounded through decimal to two places before being shown as a float.
        m_AccelerationLabel.text = ((float)System.Decimal.Round((decimal)currentCar.m_CarParmmeter.GetTimeWithSpeed(100), 2)).ToString();
		
        m_SpeedBar.value = currentCar.m_CarParmmeter.GetMaxSpeed() / currentCar.m_CarParmmeter.GetLimitSpeed();
        m_SpeedLabel.text = ((int)currentCar.m_CarParmmeter.GetMaxSpeed()).ToString();

        m_No2Bar.value = currentCar.m_CarParmmeter.GetNo2SpeedUp(0) / currentCar.m_CarParmmeter.GetLimitN2OAcceleration();
        m_No2Label.text = ((float)System.Decimal.Round((decimal)currentCar.m_CarParmmeter.GetNo2SpeedUp(0), 2)).ToString();
        m_HpBar.value = currentCar.m_CarParmmeter.GetMaxHP() / currentCar.m_CarParmmeter.GetLimitHP();
        m_HpLabel.text = ((int)currentCar.m_CarParmmeter.GetMaxHP()).ToString();
        m_MaxSpeedBar.value = currentCar.m_CarParmmeter.GetNo2MaxSpeed(1) / currentCar.m_CarParmmeter.GetLimitN2OMaxSpeedUp();
        m_MaxSpeedLabel.text = ((int)currentCar.m_CarParmmeter.GetNo2MaxSpeed(1)).ToString();
		
        m_PreformanceScoreLabel.text = currentCar.m_CarParmmeter.GetScore().ToString();
    }

    /// <summary>
    /// 带滑动条的初始化车辆的属性
    /// </summary>
    private void InitCarAttributeBySlide()
    {
        // Animated version of InitCarAttribute, reached only through the delayed Invoke in
        // SwitchCar.
        if (currentCar.m_CarParmmeter == null)
            return;

        // 加速度
        m_AccelerationBar.value = 0.07f;
        m_AccelerationBar.SlideTo(currentCar.m_CarParmmeter.GetUIAcceleration() / currentCar.m_CarParmmeter.GetLimitAcceleration(), 4.0f);
        // Label SlideTo takes a long, so the two values with decimals (acceleration time and N2O)
        // are written as text directly.
        m_AccelerationLabel.text = ((float)System.Decimal.Round((decimal)currentCar.m_CarParmmeter.GetTimeWithSpeed(100), 2)).ToString();
        // 极速
        m_SpeedBar.value = 0.07f;
        m_SpeedBar.SlideTo(currentCar.m_CarParmmeter.GetMaxSpeed() / currentCar.m_CarParmmeter.GetLimitSpeed(), 4.0f);
        // Integer labels count toward the truncated stat value; 10 is passed through to SlideTo
        // unchanged.
        m_SpeedLabel.SlideTo(((long)(int)currentCar.m_CarParmmeter.GetMaxSpeed()), 10);

        // N2O加速度
        m_No2Bar.value = 0.07f;
        m_No2Bar.SlideTo(currentCar.m_CarParmmeter.GetNo2SpeedUp(0) / currentCar.m_CarParmmeter.GetLimitN2OAcceleration(), 4.0f);
        m_No2Label.text = ((float)System.Decimal.Round((decimal)currentCar.m_CarParmmeter.GetNo2SpeedUp(0), 2)).ToString();
        // 耐久
        m_HpBar.value = 0.07f;
        m_HpBar.SlideTo(currentCar.m_CarParmmeter.GetMaxHP() / currentCar.m_CarParmmeter.GetLimitHP(), 4.0f);
        m_HpLabel.SlideTo(((long)((int)currentCar.m_CarParmmeter.GetMaxHP())), 10);
        // N2O最大速度
        m_MaxSpeedBar.value = 0.07f;
        m_MaxSpeedBar.SlideTo(currentCar.m_CarParmmeter.GetNo2MaxSpeed(1) / currentCar.m_CarParmmeter.GetLimitN2OMaxSpeedUp(), 4.0f);
        m_MaxSpeedLabel.SlideTo(((long)((int)currentCar.m_CarParmmeter.GetNo2MaxSpeed(1))), 10);

        m_PreformanceScoreLabel.SlideTo((long)currentCar.m_CarParmmeter.GetScore(), 10);
    }

    /// <summary>
    /// 根据购买的优先级将上面的按键合理的分布到下面的位置（分布原则：钻石>金币>里程>现金）
    /// </summary>
    private void InitAttributePanel()
    {
        if (carPort == null)
        {
            carPort = DataUserManager.Singleton().GetUserCarPort();
        }

        // Stops any countdown from an earlier car before deciding whether this car has one, so
        // timers never pile up across switches.
        CancelInvoke("RefreshHalfPriceTime");

        int[] costTypes;
        int[] costTypeValues;
        // 刚开始玩游戏（没有车辆的情况下再打开金币购买信息时，显示创建者版本对应的购买信息
        if (DataUserManager.Singleton().GetUserCarPort().GetCarCount() <= 0)
        {
            costTypes = new int[1];
            costTypeValues = new int[1];
 
            costTypes[0] = (int)currentCar.m_CarParmmeter.m_Info.GreenHand_Cost_Type;
            costTypeValues[0] =  (int)currentCar.m_CarParmmeter.m_Info.GreenHand_Cost_Value;
        }
        // 正常情况下显示上面rt当前车辆的相应的购买类型
        else
        {
            costTypes = currentCar.m_CarParmmeter.m_Info.CostType;
            costTypeValues = currentCar.m_CarParmmeter.m_Info.CostValue;
        }

        int targetCostTypeIndex = 0;        // 指定购买方式的数组下标

        // 显示的内容
        carNameLabel.text = currentCar.m_CarParmmeter.m_Info.Name;    // 车辆的名字

        // Owned cars show no purchase UI. Because positions are set later from activeSelf, hidden
        // buttons take no slot.
        if (carPort.GetIsOwnCar(currentCar.m_CarParmmeter.mCarID))
        {
            cupSprite.SetActive(false);                        // 奖杯
            introLabel.gameObject.SetActive(false);            // 车辆解锁、购买提示
            discountPanel.SetActive(false);                    // 打折的UI
            //
            buyButton_Dia.gameObject.SetActive(false);         // 用钻石购买车辆的按钮
            buyButton_Coin.SetActive(false);                   // 用金币购买车辆的按钮
            buyButton_Mess.SetActive(false);				   // 用里程购买
        }
        else
        {
            // 选择里程购买的话
            if (currentCar.m_CarParmmeter.m_Info.UnlockType == 6 && !IsCarUnlock(currentCar.m_CarParmmeter.m_Info))
            {
                cupSprite.SetActive(false);                                 // 奖杯
                introLabel.gameObject.SetActive(true);                      // 车辆解锁、购买提示
                string hintText = Localization.Get("UITIP_SYSTEMLOCK_CONDITION");
                // Fills {0} with the TXT_21 text and {1} with the ExType of the level named by
                // UnlockValue.
                hintText = hintText.Replace("{0}", Localization.Get("TXT_21"));
                hintText = hintText.Replace("{1}", DataConfigLevel.Singleton().GetLevelInfoByID(currentCar.m_CarParmmeter.m_Info.UnlockValue).ExType.ToString());
                introLabel.text = hintText;
                introLabel.pivot = UIWidget.Pivot.Left;
                discountPanel.SetActive(false);                             // 打折的UI
                //
                oldCostLabel_dia.gameObject.SetActive(false);               // 原价
                buyButton_Dia.gameObject.SetActive(true);                   // 用钻石购买车辆的按钮
                buyButton_Coin.SetActive(false);                            // 用金币购买车辆的按钮
                buyButton_Mess.SetActive(false);							// 里程
                buyButton_Charge.SetActive(false);                          // 用现金购买车辆的按钮
                //
                costTypeSprite.SetActive(false);                            // 钻石图标UI
                costLabel_Dia.text = Localization.Get("UIBuyCarAttributesPanel2");// 解锁
                costLabel_Dia.transform.localPosition = new Vector3(-165, -58, 0);
            }
            else
            {
                introLabel.gameObject.SetActive(false);                     // 车辆解锁、购买提示

                cupSprite.SetActive(false);                                 // 奖杯

                #region 显示购买按钮
                // 将钻石、金币、里程、现金几种花费方式按顺序分配到车辆能花费的方式上
                /////////////////////////////////////////////////////钻石//////////////////////////////////////////////////
                if (HasTargetCostType(costTypes, 3, out targetCostTypeIndex))
                {
                    buyButton_Dia.gameObject.SetActive(true);
                    // 添加判断钻石是否具有打折的功能
                    CarShopData hasDiscountCarShopInfo = carPort.GetTargetCarShopInfo(currentCar.m_CarParmmeter.mCarID);

                    // Uses the same RemainTime test as the click handler, so the shown price and
                    // the product bought agree.
                    if (hasDiscountCarShopInfo != null && TimeUtils.RemainTime(hasDiscountCarShopInfo.time, hasDiscountCarShopInfo.receiveTime) > 0)
                    {
                        discountPanel.SetActive(true);                              // 打折的UI
                        //
                        oldCostLabel_dia.gameObject.SetActive(true);                // 原价
                        // The struck-through label shows the normal diamond price, while
                        // costLabel_Dia shows DiscountValue.
                        oldCostLabel_dia.text = costTypeValues[targetCostTypeIndex].ToString();
                        disCountSprite.SetDimensions(oldCostLabel_dia.width, 6);
                        //
                        costTypeSprite.SetActive(true);                             // 钻石图标UI
                        costLabel_Dia.text = currentCar.m_CarParmmeter.m_Info.DiscountValue.ToString();
                        costLabel_Dia.transform.localPosition = new Vector3(-78, -75, 0);

                        m_ReceiveTime = hasDiscountCarShopInfo.receiveTime;
                        m_LeftTime = hasDiscountCarShopInfo.time;

                        LogManager.Log("m_ReceiveTime:" + m_ReceiveTime);
                        LogManager.Log("m_LeftTime:" + m_LeftTime);

                        // Starts at once and repeats every 0.2 s until the countdown reaches zero
                        // or the next InitAttributePanel cancels it.
                        InvokeRepeating("RefreshHalfPriceTime", 0, 0.2f);
                    }
                    else
                    {
                        discountPanel.SetActive(false);                             // 打折的UI
                        //
                        oldCostLabel_dia.gameObject.SetActive(false);               // 原价
                        //
                        costTypeSprite.SetActive(true);                             // 钻石图标UI
                        costLabel_Dia.transform.localPosition = new Vector3(-78, -58, 0);
                        costLabel_Dia.text = costTypeValues[targetCostTypeIndex].ToString();
                    }
                }
                else
                {
                    buyButton_Dia.SetActive(false);        // 用钻石购买车辆的按钮
                }
                /////////////////////////////////////////////////////金币//////////////////////////////////////////////////
                if (HasTargetCostType(costTypes, 4, out targetCostTypeIndex))
                {
                    buyButton_Coin.SetActive(true);
                    // Coin, mileage and cash prices are formatted by AwardTool.ChangeValue with
                    // the arguments 3 and false.
                    costLabel_Coin.text = AwardTool.ChangeValue((uint)costTypeValues[targetCostTypeIndex], 3, false);
                }
                else
                {
                    buyButton_Coin.SetActive(false);
                }
                /////////////////////////////////////////////////////里程//////////////////////////////////////////////////
                /// 非改装主题不显示里程
                if (DataConfigGame.isInMainUnitRePair)
                {
                    if (HasTargetCostType(costTypes, 1, out targetCostTypeIndex))
                    {
                        buyButton_Mess.SetActive(true);
                        costLabel_Mess.text = AwardTool.ChangeValue((uint)costTypeValues[targetCostTypeIndex], 3, false);
                    }
                    else
                    {
                        buyButton_Mess.SetActive(false);
                    }
                }
                else
                {
                    buyButton_Mess.SetActive(false);
                }
                /////////////////////////////////////////////////////现金//////////////////////////////////////////////////////
                if (HasTargetCostType(costTypes, 5, out targetCostTypeIndex))
                {
                    buyButton_Charge.SetActive(true);
					costLabel_Charge.text = Localization.Get("UIBuyCarAttributesPanel3") + AwardTool.ChangeValue((uint)costTypeValues[targetCostTypeIndex], 3, false);
                }
                else
                {
                    buyButton_Charge.SetActive(false);
                }
                #endregion
            }
        }

        // 定位 
        SetButtonPos();
    }

    /// <summary>
    /// 判断是否具有制定的购买方式，并返回该购买方式在数组中的下标
    /// </summary>
    /// <param name="costType">要判断的数组</param>
    /// <param name="targetType">指定的购买方式</param>
    /// <param name="index">返回指定购买方式的数组下标</param>
    /// <returns></returns>
    private bool HasTargetCostType(int[] costType, int targetType, out int index)
    {
        // Returns the first matching index; on a miss (or an empty array) index stays 0 and the
        // result is false, so callers must check the bool before using index.
        index = 0;
        for (int i = 0; i < costType.Length; i++)
        {
            if (costType[i] == targetType)
            {
                index = i;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 判断车辆是否解锁
    /// </summary>
    /// <param name="carInfo"></param>
    /// <returns></returns>
    private bool IsCarUnlock(CarConfigInfo carInfo)
    {
        // Owned cars count as unlocked whatever their level progress.
        if (carPort == null)
        {
            carPort = DataUserManager.Singleton().GetUserCarPort();
        }
        // Ownership is checked on currentCar's ID rather than on carInfo, and every caller here
        // passes currentCar's own info.
        if (carPort.GetIsOwnCar(currentCar.m_CarParmmeter.mCarID))
            return true;

        LevelDataInfo temp = DataConfigLevel.Singleton().GetLevelInfoByID(carInfo.UnlockValue);
        // Otherwise the car is unlocked once the level named by UnlockValue has been played with
        // the star count stored for that level.
        return DataUserManager.Singleton().GetUserInstance().HadPlayedEle(carInfo.UnlockValue, temp.Stars);
    }

    private string GetCarLevel(int qua)
    {
        // Maps quality 1–6 to the LEVEL_4 to LEVEL_9 strings and returns an empty string for any
        // other value.
        switch (qua)
        {
            case 1:
                return Localization.Get("LEVEL_4");
            case 2:
                return Localization.Get("LEVEL_5");
            case 3:
                return Localization.Get("LEVEL_6");
            case 4:
                return Localization.Get("LEVEL_7");
            case 5:
                return Localization.Get("LEVEL_8");
            case 6:
                return Localization.Get("LEVEL_9");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// 弹窗按下后回调
    /// </summary>
    /// <param name="index">按钮的下标：0进入商城，1钻石赛</param>
    /// <param name="vObj">弹窗的类别</param>
    protected void GoToShop(int index, object vObj)
    {
        // Index 0 is the buy button. The tag given by CanBuyCar is unboxed as int: 3 (diamonds)
        // opens shop page 5, and 4 (coins) opens page 1.
        if (index == 0)
        {
            LogManager.Log("进入商城！");
            ShowUIInfo sui = new ShowUIInfo();
            sui.UIName = "UIShop";
            sui.pSender = Convert.ToUInt32((int)vObj == 3 ? 5 : 1);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, sui);
        }
        else if (index == 1)
        {
            // Shows a closed-race tip when race 7 is not open.
            if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen(7))
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_DIAMOND_PVP_CLOSE"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
            }
            else
            {
                #region 跳转到钻石pvp选择界面
                // From the shop or player scenes, a level setup is sent first, as the click
                // handler does for locked cars, before the race selection UI opens.
                if (GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
                {
                    DataLevelSendInfo sendInfo = new DataLevelSendInfo();
                    sendInfo.ID = 1001;
                    sendInfo.MainType = 13;
                    sendInfo.SubType = 0;
                    sendInfo.MapPrefab = "Scene_0_1";
                    SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, sendInfo);
                }
                ShowUIInfo sui = new ShowUIInfo();
                sui.UIName = "UIOnlineRaceGradeSelection";
                RaceInfo temp_RaceInfo = new RaceInfo();
                // Asks the grade selection screen for the diamond PK competition in double-diamond
                // PvP mode.
                temp_RaceInfo.competitionType = (zenvodor.app.scene.CompetitionType)DiamondConstant.PK_ID;
                temp_RaceInfo.m_RaceModel = zenvodor.app.scene.PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
                sui.pSender = temp_RaceInfo;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, sui);
                #endregion
            }
        }
    }

    private object OnClickBuyCarByHonor(object arg)
    {
        LogManager.Log("荣誉换购！");

        // Builds an honor-purchase dialog titled with the car name; the purchase itself happens in
        // BuyCarByHonor when its button is pressed.
        string titalStr = Localization.Get("SHOP_26");
        titalStr = titalStr.Replace("{0}", currentCar.m_CarParmmeter.m_Info.Name);

        // The leading spaces indent the two lines, which are shown with a left pivot.
        string needHonor = "                      " + Localization.Get("SHOP_27");
        needHonor = needHonor.Replace("{0}", DataConfigShop.Singleton().getShopConfigInfo(currentCar.m_CarParmmeter.m_Info.Honor_Shop_ID).Buy_Resource_Value.ToString());

        string haveHonor = "                       " + Localization.Get("SHOP_28");
        if (DataUserManager.Singleton().GetUserInfo().honor < DataConfigShop.Singleton().getShopConfigInfo(currentCar.m_CarParmmeter.m_Info.Honor_Shop_ID).Buy_Resource_Value)
        {
            // When honor is short, the owned amount is wrapped in NGUI colour tags [f95074]…[-].
            haveHonor = "[f95074]" + haveHonor.Replace("{0}", DataUserManager.Singleton().GetUserInfo().honor.ToString()) + "[-]";
        }
        else
        {
            haveHonor = haveHonor.Replace("{0}", DataUserManager.Singleton().GetUserInfo().honor.ToString());
        }

        UITipShowInfo uti = new UITipShowInfo(titalStr, needHonor + "\n" + haveHonor, new string[] { Localization.Get("COMMON_BUY") }, null, BuyCarByHonor, null, true, true);
        uti.m_Pivot = UIWidget.Pivot.Left;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, uti);

        return null;
    }

    private void BuyCarByHonor(int index,object vObj)
    {
        if (index == 0)
        {
            // Rechecks honor at press time, because it may have changed since the dialog was
            // built.
            if (DataUserManager.Singleton().GetUserInfo().honor < DataConfigShop.Singleton().getShopConfigInfo(currentCar.m_CarParmmeter.m_Info.Honor_Shop_ID).Buy_Resource_Value)
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_25"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
            }
            else
            {
                LogManager.Log("商品ID：" + currentCar.m_CarParmmeter.m_Info.Honor_Shop_ID);
                // Requests one unit of the car's honor shop product; the result comes back through
                // OnHandleBuyCarResult.
                ShopDataManager.Singleton().reqBuy(currentCar.m_CarParmmeter.m_Info.Honor_Shop_ID, 1);
                LogManager.Log("购买车辆！");
            }
        }
    }

    /// <summary>
    /// 根据购买方式数量动态定位购买按钮的位置
    /// </summary>
    private void SetButtonPos()
    {
        int y = 20;
        int j = 0;
        // The buttons start lower (-85) when the unlock hint or the discount panel takes up the
        // top, and at 20 otherwise.
        if (introLabel.gameObject.activeSelf || discountPanel.activeSelf)
        {
            y = -85;
        }
        else
        {
            y = 20;
        }

        // 根据可以显示的按钮位置设置按钮的位置
        if (buyButton_Dia.activeSelf == true)
        {
            // Active buttons stack 180 units apart in the order diamond, coin, mileage, cash. For
            // example, coin and cash with no discount land at y 20 and -160.
            buyButton_Dia.transform.localPosition = new Vector3(-330, (-180 * j + y), 0);
            ++j;
        }
        if (buyButton_Coin.activeSelf == true)
        {
            buyButton_Coin.transform.localPosition = new Vector3(-330, (-180 * j + y), 0);
            ++j;
        }
        if (buyButton_Mess.activeSelf == true)
        {
            buyButton_Mess.transform.localPosition = new Vector3(-330, (-180 * j + y), 0);
            ++j;
        }
        if (buyButton_Charge.activeSelf == true)
        {
            buyButton_Charge.transform.localPosition = new Vector3(-330, (-180 * j + y), 0);
            ++j;
        }
    }

    private void RefreshHalfPriceTime()
    {
        // tempTime is unsigned, so the `<= 0` test below fires only when RemainTime returns
        // exactly 0.
        tempTime = TimeUtils.RemainTime(m_LeftTime, m_ReceiveTime);
        hours = TimeUtils.GetHours(tempTime);
        mintues = TimeUtils.GetMinutes(tempTime);
        seconds = TimeUtils.GetSeconds(tempTime);

        string timeString = string.Empty;
        // Each part is zero-padded to two digits. For example, 1 h 5 min 30 s shows as 01:05:30.
        if (hours < 10)
        {
            timeString += "0" + hours + ":";
        }
        else
        {
            timeString += hours + ":";
        }

        if (mintues < 10)
        {
            timeString += "0" + mintues + ":";
        }
        else
        {
            timeString += mintues + ":";
        }

        if (seconds < 10)
        {
            timeString += "0" + seconds;
        }
        else
        {
            timeString += seconds;
        }

        if (tempTime <= 0)
        {
            CancelInvoke("RefreshHalfPriceTime");
            // Rebuilding the panel after the countdown ends lets the RemainTime check fall to the
            // normal-price layout and hides the discount panel.
            InitAttributePanel();
        }
        
        // Runs even on the final tick, so the label is last set to the zero time.
        disCountLabel.text = Localization.Get("UIBuyCarAttributesPanel4") + timeString;
    }
}
