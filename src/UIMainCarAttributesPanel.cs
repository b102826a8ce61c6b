/*
 * Shows the selected car's name, quality stars and performance score, and sends the parent's
 * car-modification button either to the upgrade screen for an owned car or to a purchase request.
 * Awake finds the UIMainInterface two levels up and has it wire the button messages. OnEnable and
 * OnDisable register and unregister the click handler with that parent, and OnEnable also resets
 * isFirst. SwitchCar is the entry point when a car is chosen: it refreshes the labels, sets or
 * slides the score, and plays a tween on one star group. Unlock and cost checks go through
 * CanOpenUpdate and CanBuyCar, and tips and screens are opened by sending UI events.
 */
using System;
using UnityEngine;
using static zenvodor.protocol.ss2c;
using zenvodor.app.shop;
using zenvodor.app.scene;

public class UIMainCarAttributesPanel : Controller
{
	# region  UI

    /// <summary>
    /// 加速度
    /// </summary>
    public UIProgressBar m_AccelerationBar;

    public UILabel m_AccelerationLabel;

    /// <summary>
    /// 最大速度
    /// </summary>
    public UIProgressBar m_SpeedBar;

    public UILabel m_SpeedLabel;

    /// <summary>
    /// 氮气装置
    /// </summary>
    public UIProgressBar m_No2Bar;
    public UILabel m_No2Label;

    /// <summary>
    /// 破坏力
    /// </summary>
    public UIProgressBar m_HpBar;

    public UILabel m_HpLabel;

    /// <summary>
    /// 极限速度
    /// </summary>
    public UIProgressBar m_MaxSpeedBar;


    public UILabel m_MaxSpeedLabel;

    /// <summary>
    /// 性能评分
    /// </summary>
    public UILabel m_PreformanceScoreLabel;

    public GameObject coinSprite;
    public GameObject diamondSprite;

    public GameObject bgSprite;

    public GameObject cupSprite;
    public UILabel costLabel;

    public UILabel buttonLabel;
    public UILabel carNameLabel;

    public UIButton buyButton;
    public UIButton buyButton_1;

    /// <summary>
    /// 等级星星，每星级星星的父包
    /// </summary>
    public GameObject levelSprites;

    /// <summary>
    /// 动画
    /// </summary>
    public UISpriteAnimation spriteAnimation;
	# endregion

	# region 其他
	/// <summary>
	/// 现在速度变化
	/// </summary>
	private float m_PerChange_acceleration = 0.0f;
	/// <summary>
	/// 最大速度变化
	/// </summary>
	private float m_PerChange_MaxSpeed;
	/// <summary>
	/// 操控性变化
	/// </summary>
	private float m_PerChange_Controllability;
	/// <summary>
	/// 坚固性变化
	/// </summary>
	private float m_PerCHnage_Solidness;
	/// <summary>
	/// 性能评分变化
	/// </summary>
	private int m_PerChange_Score;

    /// <summary>
    /// Holds the TweenScale of the star group that SwitchCar last activated; it is replaced on
    /// every switch.
    /// </summary>
    private TweenScale tweenScale;

    /// <summary>
    /// True after each OnEnable, so the first SwitchCar writes the score directly instead of
    /// sliding it from the previous car's value; SwitchCar clears it.
    /// </summary>
    private bool isFirst = true;
    /// <summary>
    /// Set only by SwitchCar, and read by the click handler, so SwitchCar must have run before the
    /// button is clicked.
    /// </summary>
    private UICarPortCar currentCar;
	/// <summary>
	/// Filled on first use by InitAttributePanel or the click handler.
	/// </summary>
	private DataUserCarPort carPort;
	private UIMainInterface m_Parent;
	#endregion

	#region UI逻辑方法

    /// <summary>
    /// 初始化
    /// </summary>
	private void Awake()
	{
		// The panel must sit exactly two levels below a UIMainInterface.
		m_Parent = transform.parent.parent.GetComponent<UIMainInterface>();
		m_Parent.InitButtonMessage(transform);
        // The effect animation starts hidden; OnEffectPlayFinished hides it again after it plays.
        spriteAnimation.gameObject.SetActive(false);  
	}

	/// <summary>
	/// 注册按钮方法 
	/// </summary>
	private void OnEnable()
    {
		//监听button按钮行为
		m_Parent.RegistFunctionWithButtonID(ButtonID.UIMainInterface.CarModificationButton, CarModificationButtonOnClick);
        // Re-arms the direct score write for the next SwitchCar after the panel is shown again.
        isFirst = true;
    }

	/// <summary>
	/// 注销按钮方法 
	/// </summary>
	private void OnDisable()
    {
		// Passes the same button ID and delegate as OnEnable, so the handler is not called while
		// the panel is disabled.
		m_Parent.UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.CarModificationButton, CarModificationButtonOnClick);
    }

    private void Start()
    {
    }
    private void Update()
    {

       
    }

    /// <summary>
    /// 购买车辆
    /// </summary>
    /// <param name="pSend"></param>
    /// <returns></returns>
    object OnHandleBuyCarResult(object pSend)
    {
        // The payload is read as a ShopHandleResult, and err_type selects one of three branches:
        // success, not enough money, or any other error.
        ShopHandleResult result = pSend as ShopHandleResult;
        if (result.err_type == ShopError.SHOPERROR_NONE)
        {
            // On success the cost widgets are hidden and the button is relabeled, because the car
            // is now owned.
            coinSprite.SetActive(false);
            diamondSprite.SetActive(false);
            costLabel.gameObject.SetActive(false);
            buttonLabel.text = Localization.Get("UIMainCarAttributesPanel1");

            //车库中增加车
			DataUserManager.Singleton().GetUserCarPort().SwitchCar(currentCar.m_CarConfig.TypeId);
            ShowUIInfo info = new ShowUIInfo();
            info.UIName = "UIGetNewCarInterface";
            info.pSender = currentCar.m_CarConfig;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);

			LogManager.Log("车辆购买成功！");
        }
        else if (result.err_type == ShopError.SHOPERROR_NOT_ENOUGH_MONEY)
        {
            // Tip with a single confirm button and no callbacks.
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_17"),
				new string[] { Localization.Get("UITIP_SUBMIT") }, null, null));
			LogManager.Log("金币或者钻石不足！");
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_8"),
				new string[] { Localization.Get("UITIP_SUBMIT") }, null, null));
			LogManager.Log("参数出错，操作失败！");
        }
        return null;
    }

	/// <summary>
	/// CarModificationButton方法具体方法
	/// </summary>
	/// <param name="arg">Argument.</param>
	private object CarModificationButtonOnClick(object arg)
    {
		if(TaskDataManager.Instance == null) {
			LogManager.LogError("TaskDataManager.Instance为空！");
			return null;
		}
		if(currentCar.m_CarParmmeter.m_Info == null) {
			LogManager.LogError ("currentCar.m_CarParmmeter.m_Info为空！");
			return null;
		}
		//判断是否完成了某个任务（以此确定是否解开改装系统的锁）
		if(!TaskDataManager.Instance.IsPassMainTask(DataConfigGame.OpenTask))
		{
			// The name of the opening task is inserted into the TIP_8 text so the player knows
			// which main task unlocks modification.
			string taskname = DataConfigTask.Singleton().GetConfigInfo(DataConfigGame.OpenTask).Name;
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), 
					string.Format(Localization.Get("TIP_8"), taskname),new string[] { Localization.Get("UITIP_SUBMIT") }, null, null));
			return null;
		}
		
		//判断改装系统解锁条件
		if(DataConfigGame.Update[0]!=0 && !DataUserManager.Singleton().GetUserInstance().HadPlayedEle(DataConfigGame.Update[0],DataConfigGame.Update[1]))
		{
			// Reached when Update[0] holds a nonzero level ID and the player has not cleared that
			// level with Update[1] stars; a zero ID turns this check off.
			LogManager.Log("生涯赛第"+ DataConfigGame.Update[0]+"关没有"+ DataConfigGame.Update[1]+"星通关！");
			string word = Localization.Get("UITIP_SYSTEMLOCK_CONDITION");
			// Placeholders are filled with Replace: {0} gets the star count and {1} gets the
			// level's ExType.
			word = word.Replace("{0}",DataConfigGame.Update[1].ToString());
			word = word.Replace("{1}",DataConfigLevel.Singleton().GetLevelInfoByID(DataConfigGame.Update[0]).ExType.ToString());
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),word,
				new string[] { Localization.Get("UITIP_SUBMIT") }, null, null));
			return null;
		}

		if(currentCar.m_CarParmmeter == null) {
			Debug.LogError ("没有获取到当前的车辆信息");
			return null;
		}	
        
		// CanOpenUpdate shows its own tip when it fails, so this returns without another message.
		if (!CanOpenUpdate())
        { return null; }
		if(carPort == null) {
			carPort = DataUserManager.Singleton().GetUserCarPort();
		}
		// An owned car opens the upgrade screen with its parameters. An unowned car goes through
		// the cost check and a buy request.
		if (carPort.GetIsOwnCar(currentCar.m_CarParmmeter.mCarID))
        {
			ShowUIInfo info = new ShowUIInfo();
			info.UIName = "UIUpdateCarInterface";
			info.pSender = currentCar.m_CarParmmeter;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
			LogManager.Log("进入车辆升级界面！");
        }
        else
        {
			// Checks only the first cost entry, then requests one unit of the first shop ID; the
			// purchase result is not returned here.
			if (!CanBuyCar(0)) { return null; }
			LogManager.Log("商品ID：" + currentCar.m_CarParmmeter.m_Info.mShopID);
			ShopDataManager.Singleton().reqBuy((uint)currentCar.m_CarParmmeter.m_Info.mShopID[0], 1);
			LogManager.Log("购买车辆！");
        }
        return null;
    }

	/// <summary>
	/// Returns true when update_open_copy_id is 0, which means there is no requirement. Otherwise
	/// it needs that level cleared with update_open_copy_star stars. If the level config is
	/// missing, it logs an error and returns false without showing a tip.
	/// </summary>
	public bool CanOpenUpdate()
	{
		uint id = DataConfigGame.update_open_copy_id;
		uint star = DataConfigGame.update_open_copy_star;
		
		if(id != 0)
		{
			if(!DataUserManager.Singleton().GetUserInstance().HadPlayedEle(id, star))
			{
				LevelDataInfo levelDataInfo = DataConfigLevel.Singleton().GetLevelInfoByID(id);
				
				if(levelDataInfo == null)
				{
					LogManager.LogError("CanOpenFleet -> config = null,id = " + id);
					return false;
				}
				// Fills {0} with the star count and {1} with the level's Name through
				// string.Format.
				string content = string.Format(Localization.Get("UITIP_SYSTEMLOCK_CONDITION"), star, levelDataInfo.Name);
				TipManager.Instance.ShowTip(content);
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Cost type 4 is compared with coins, 3 with diamonds, 5 opens the diamond shop, and any other
	/// type fails. Example: CostType[0]=4, CostValue[0]=5000, CoinCount=3000 shows the coin tip and
	/// returns false.
	/// </summary>
	private bool CanBuyCar(int index)
	{
		if (currentCar.m_CarParmmeter.m_Info.CostType[index] == 4)
		{
			if (currentCar.m_CarParmmeter.m_Info.CostValue[index] > (int)DataUserManager.Singleton().GetUserInfo().CoinCount)
			{				
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_21"),
				new string[] { Localization.Get("COMMON_BUY") }, null, GoToShop, 4));
				return false;
			}
		}
		else if(currentCar.m_CarParmmeter.m_Info.CostType[index]==3)
		{
			if (currentCar.m_CarParmmeter.m_Info.CostValue[index] > (int)DataUserManager.Singleton().GetUserInfo().DiamondCount)
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_0"),
				new string[] { Localization.Get("COMMON_BUY"),Localization.Get("RACE_DIAMOND_ONLINE") }, null, GoToShop,3));
				return false;
			}
		}else if(currentCar.m_CarParmmeter.m_Info.CostType[index]==5)
		{
			// Type 5 opens the diamond shop and still returns true, so the caller goes on to send
			// the buy request.
			ShowUIInfo info = new ShowUIInfo();
			info.UIName = "UIShop";
			info.pSender = Convert.ToUInt32(ShopType.Shop_Diamond);             
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,info);
		}else{ return false; }    
		
		return true;
	}

    /// <summary>
    /// 切换车辆
    /// </summary>
    /// <param name="newCar"></param>
    public void SwitchCar(UICarPortCar newCar)
    {   
        // A null car hides the whole panel and skips every refresh below.
        currentCar = newCar; 
        if (currentCar == null)
        {
            this.gameObject.SetActive(false);
            return;
        }
		this.gameObject.SetActive(true);
        // Runs before the score update and resets the button label and visibility for each car.
        InitAttributePanel();        
        if(isFirst)
        {
            InitCarAttribute();
            isFirst = false;
        }
        else
        {
            InitCarAttributeBySlide();
        }     
        // Maps Quality to a star-group child index: 1→2, 2→1, 3→0, 4→3, 5→4, 6→5, and anything
        // else →1. For example, quality 3 activates child 0.
        int index = 0;
        switch (currentCar.m_CarParmmeter.m_Info.Quality)
        {
            case 1:
                index = 2;
                break;
            case 2:
                index = 1;
                break;
            case 3:
                index = 0;
                break;
            case 4:
                index = 3;
                break;
            case 5:
                index = 4;
                break;
            case 6:
                index = 5;
                break;
            default:
                index = 1;
                break;
        }
        // Only the chosen child stays active. If index is not below childCount, no group is shown.
        // Each child that can be chosen needs a TweenScale.
        for (int i = 0; i < levelSprites.transform.childCount;i++ )
        {
            GameObject go = levelSprites.transform.GetChild(i).gameObject;
            if (i == index)
            {
                go.SetActive(true);               
                tweenScale = go.GetComponent<TweenScale>();
                // Resetting before playing makes the pop replay on every switch, even when the
                // same group stays selected.
                tweenScale.ResetToBeginning();
                tweenScale.PlayForward();
            }
            else
            {
                go.SetActive(false);
            }           
            
        }
    }

    private void OnEffectPlayFinished()
    {
        spriteAnimation.gameObject.SetActive(false);
    }

    /// <summary>
    /// 初始化车辆属性面板
    /// </summary>
    private void InitCarAttribute()
    {
        if (currentCar == null || currentCar.m_CarParmmeter == null)
        {
            return;
        }
		m_PreformanceScoreLabel.text = currentCar.m_CarParmmeter.GetScore().ToString();
    }

    /// <summary>
    /// 晃车时变化属性面板信息
    /// </summary>
    private void InitCarAttributeBySlide()
    {
        if (currentCar.m_CarParmmeter == null)
        {
            return;
        }
		// Animates the label from its current value to the new score, as happens when browsing
		// between cars.
		m_PreformanceScoreLabel.SlideTo((long)currentCar.m_CarParmmeter.GetScore(), 10.0f);
    }


    /// <summary>
    /// 初始化属性模块(初始化购买按钮状态)
    /// </summary>
    private void InitAttributePanel()
    {
		if(carPort == null) {
			carPort = DataUserManager.Singleton().GetUserCarPort();
		}
        carNameLabel.text = currentCar.m_CarParmmeter.m_Info.Name;
		// Resets the button to its default label on every switch, replacing the post-purchase
		// label set by the buy handler.
		buttonLabel.text = Localization.Get("UIMainCarAttributesPanel2"); 
		buyButton.transform.gameObject.SetActive(true); 
        // A car that is not owned is only logged; the button stays visible and the label is
        // unchanged.
        if (!carPort.GetIsOwnCar(currentCar.m_CarParmmeter.mCarID))
        {
			LogManager.LogError("车辆数据出错："+currentCar.m_CarParmmeter.mCarID+" "+carPort.GetIsOwnCar(currentCar.m_CarParmmeter.mCarID));
        } 
    }

    /// <summary>
    /// index is the tip button that was pressed. Button 0 opens the shop, and button 1 tries the
    /// diamond online race.
    /// </summary>
    protected void GoToShop(int index, object vObj)
    {
        if (index == 0)
        {
			LogManager.Log("进入商城！");
            ShowUIInfo pInfo = new ShowUIInfo();
            pInfo.UIName = "UIShop";

            // Both branches are uint, so pSender carries shop type 5 for diamond cost (vObj 3) and
            // 1 otherwise.
            pInfo.pSender = (int)vObj == 3 ? (uint)5 : 1;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, pInfo);
        }
        else if (index == 1)
        {
            // Race 7 must be open; otherwise a closed tip is shown and nothing else happens.
            if (false == DataUserManager.Singleton().GetUserInstance().IsRaceOpen(7))
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_DIAMOND_PVP_CLOSE"),
                        new string[] { Localization.Get("UITIP_SUBMIT") }, null, null));
                return;
            }
            else if (GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
            {
                

                //关卡数据
                DataLevelSendInfo pData = new DataLevelSendInfo();
                // In the shop or player scene, a level is first initialised with these fixed
                // values before the race menu opens.
                pData.ID = 1001;

                pData.MainType = 13;
                pData.SubType = 0;
                pData.MapPrefab = "Scene_0_1";
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, pData);
            }
            // The grade-selection screen opens in diamond double PvP online mode, whether or not
            // the level init above ran.
            ShowUIInfo pInfo = new ShowUIInfo();
            pInfo.UIName = "UIOnlineRaceGradeSelection";
            RaceInfo vInfo = new RaceInfo();
            vInfo.competitionType = CompetitionType.eONLINE_COMPETITION;
            vInfo.m_RaceModel = PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
            pInfo.pSender = vInfo;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, pInfo);
        }
    }
    #endregion
}
