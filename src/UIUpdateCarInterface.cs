/*
 * Runs the car-tuning screen. It picks a car from the ShowUI argument and builds one row of
 * UIUpdateCarItem entries (five for the main or sub tab, six for paint) plus connecting line
 * objects. Clicks on those rows are routed to the unit info pane, the attribute panel and the two
 * paint views. The current tab (selectType) and row (m_curPos) are shared state that every fill,
 * click and animation step reads, while oldType and oldPos hold the previous selection so
 * showAction can pick which panel animates. Server results for item operations and paint updates
 * trigger a delayed refreshInfo, which reloads the car and refills the rows.
 */
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.ss2c;
using zenvodor.app.item;

public class UIUpdateCarInterface : UIBase {

	/// <summary>
	/// The values are cast from PartScreenParamInfo.selectType in ShowUI and written into
	/// ShowPackAndBackInfo.backTab, so callers must use the same numbers. Main and Sub also match
	/// the 1 and 2 passed as the group argument to DataConfigUnitOrder lookups.
	/// </summary>
	enum UnitSelectedType
	{
        UnitType_Main = 1,
        UnitType_Sub = 2,
        UnitType_Paint = 3,
	}

	public Object togglePrefab;
	
	public GameObject colorPanel;

	public GameObject m_ItemPrefab;
	public Transform m_InitNode;

	public UIUnitInfoPane unitInfoPane;

    public UICarPaintPane m_paintPane;
    public UICarPaintView m_carPaintView;

    public UILabel btnMainUnitLabel;
    public UILabel btnSubUnitLabel;
    public UILabel btnPaintLabel;
    public GameObject btnSubUnit;
    public GameObject btnPaint;
    public GameObject btnMainUnit;

    public UISprite btnSubLockSp;
    public GameObject m_UpBuffBtn;

    public GameCarParameter currentCar;
    public UIUpdateCarAttributesPanel attributePanel;

    private UICarPort m_CarPort;

	/// <summary>
	/// Row items in on-screen order, so list index equals the item's m_Pos. Built by
	/// InitMainUnitWithInfo and emptied by clearItem. A Count above zero is the "rows already
	/// built" test in ShowUI, FillMainUnitWithInfo and the item-selecting paths.
	/// </summary>
	private List<UIUpdateCarItem> m_MainUnitList = new List<UIUpdateCarItem>();

    /// <summary>
    /// Current tab. It changes through the tab buttons, a PartScreenParamInfo passed to ShowUI, or
    /// the tip buttons handled in OnUITipButtonClicked2 and OnUITipButtonClicked3.
    /// </summary>
    private UnitSelectedType selectType = UnitSelectedType.UnitType_Main;

    /// <summary>
    /// Last unit-order config looked up. The fill loops overwrite it once per row, and ClickItem
    /// then resets it to the selected row. showAction, isOpen, showTips and OnHandleUnitUpstar read
    /// it, so their result depends on ClickItem having run after the last fill.
    /// </summary>
    private UnitOrderConfigInfo m_posConfig;

    public UIGrid grid;
	
	public UIGrid lineGrid;
	public GameObject lineItem;
	public Transform m_InitLineNode;
	private Transform m_Trans;
	
	private Vector3 startPos = new Vector3(-940f, 530f, 0f);

	//未渲染的部件mat
	private List<Material> mats = new List<Material>();

	//line
	private List<GameObject> lineList = new List<GameObject>();
	/// <summary>
	/// Set by showAction and read by attPaneMoveEnd and unitInfoPaneMoveEnd to decide which second
	/// animation follows the first one.
	/// </summary>
	private int MoveType_AttUp = 1;
	private int MoveType_AttDown = 2;
	private int MoveType_UnitIn = 3;
	private int MoveType_UnitOut = 4;



	void OnEnable () {
		// Registration is deferred 0.2 s through Invoke by method name, so the button and event
		// handlers in registFun are not active right after the object is enabled.
		m_Trans = transform;
		Invoke("registFun",0.2f);
		
	}


	/// <summary>
	/// Stops a second queued registFun call from registering everything twice. OnDisable clears it
	/// so the next enable cycle registers again.
	/// </summary>
	private  bool isRegist;
	
	
	/// <summary>
	/// Suppresses a repeat of the sub-unit unlock tip until resetShowTip clears it 2 s later.
	/// </summary>
	private bool isShowTip = false;

	private void registFun()
	{
	    // This call sits before the isRegist check, so it repeats on every registFun call, while
	    // the registrations below happen once per enable cycle.
	    InitButtonMessage(transform);
		if (isRegist){
			return;
		}
		
		isRegist = true;
		RegistFunctionWithButtonID( ButtonID.UIUpdateCar.OpenAccessoriesButton, new RegistFunction(OpenAccessoriesButtonOnClick ) );
		RegistFunctionWithButtonID( ButtonID.UIMainInterface.CarModificationButton, new RegistFunction( CarModificationButtonOnClick ) );
		RegistFunctionWithButtonID( "UIMainInterface_FastUpButton", new RegistFunction(FastUpButtonOnClick ) );
		RegistFunctionWithButtonID( "UIMainInterface_NormalButton", new RegistFunction( NormalButtonOnClick ) );
		RegistFunctionWithButtonID( ButtonID.UIUpdateCar.TabMainUnitButton, new RegistFunction( mainUnitButtonOnClick ) );
		RegistFunctionWithButtonID( ButtonID.UIUpdateCar.TabSubUnitButton, new RegistFunction( subUnitButtonOnClick ) );
		RegistFunctionWithButtonID( "UIUpdateCar_PaintBtn", new RegistFunction( PaintButtonOnClick ) );
		// Item-operation results and paint updates both end in a delayed refreshInfo.
		// Car-operation results only show a message tip.
		base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ITEM_OPERATION_RESULT, new RegistFunction(OnHandleReceiveCarList));
		base.RegistEvent(GameEvent.WebEvent.kMSGIDX_RACE_CAR_OPT_RESULT, new RegistFunction(OnHandleCarOpt));
        
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_RACE_CAR_PAINTING_UPDATE, new RegistFunction(OnHandleCarPaintUpdate));
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_RACE_CAR_SUIT_PAINT_LIST, new RegistFunction(OnHandleCarPaintUpdate));

        base.RegistEvent(GameEvent.EventPart.EVENT_UP_STAR_MAIN_UNIT, new RegistFunction(OnHandleUnitUpstar));

        // Fired when a card payment did not finish. setBtnNomorl then clears the repair flag and
        // refreshes the attribute buttons.
        base.RegistEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, new RegistFunction(setBtnNomorl));

        // These IDs match the ButtonID that InitMainUnitWithInfo assigns to each row as UnitBtn
        // plus its index. Row i is handled by UnitBtnOnClick i.
        RegistFunctionWithButtonID(ButtonID.UIUpdateCar.UnitBtn+"0", new RegistFunction(UnitBtnOnClick0));
        RegistFunctionWithButtonID(ButtonID.UIUpdateCar.UnitBtn+"1", new RegistFunction(UnitBtnOnClick1));
        RegistFunctionWithButtonID(ButtonID.UIUpdateCar.UnitBtn+"2", new RegistFunction(UnitBtnOnClick2));
        RegistFunctionWithButtonID(ButtonID.UIUpdateCar.UnitBtn+"3", new RegistFunction(UnitBtnOnClick3));
        RegistFunctionWithButtonID(ButtonID.UIUpdateCar.UnitBtn+"4", new RegistFunction(UnitBtnOnClick4));
        RegistFunctionWithButtonID(ButtonID.UIUpdateCar.UnitBtn+"5", new RegistFunction(UnitBtnOnClick5));
        base.RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, new RegistFunction(OnHandleListenInitLevelFinish));
	}

    void OnDisable()
    {
        // Clearing the flag lets the next delayed registFun register again. Every registration in
        // registFun has a matching removal here, so any handler added there needs a line here too.
        isRegist = false;
        UnRegistFunctionWithButtonID(ButtonID.UIUpdateCar.OpenAccessoriesButton, new RegistFunction(OpenAccessoriesButtonOnClick));
        UnRegistFunctionWithButtonID(ButtonID.UIUpdateCar.TabMainUnitButton, new RegistFunction(mainUnitButtonOnClick));
        UnRegistFunctionWithButtonID(ButtonID.UIUpdateCar.TabSubUnitButton, new RegistFunction(subUnitButtonOnClick));
        UnRegistFunctionWithButtonID("UIUpdateCar_PaintBtn", new RegistFunction(PaintButtonOnClick));
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.CarModificationButton, new RegistFunction(CarModificationButtonOnClick));
        UnRegistFunctionWithButtonID("UIMainInterface_FastUpButton", new RegistFunction(FastUpButtonOnClick));
        UnRegistFunctionWithButtonID("UIMainInterface_NormalButton", new RegistFunction(NormalButtonOnClick));
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ITEM_OPERATION_RESULT, new RegistFunction(OnHandleReceiveCarList));
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_RACE_CAR_OPT_RESULT, new RegistFunction(OnHandleCarOpt));
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_RACE_CAR_PAINTING_UPDATE, new RegistFunction(OnHandleCarPaintUpdate));
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_RACE_CAR_SUIT_PAINT_LIST, new RegistFunction(OnHandleCarPaintUpdate));
        base.UnRegistEvent(GameEvent.EventPart.EVENT_UP_STAR_MAIN_UNIT, new RegistFunction(OnHandleUnitUpstar));

        base.UnRegistEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, new RegistFunction(setBtnNomorl));

        UnRegistFunctionWithButtonID(ButtonID.UIUpdateCar.UnitBtn+"0", new RegistFunction(UnitBtnOnClick0));
        UnRegistFunctionWithButtonID(ButtonID.UIUpdateCar.UnitBtn+"1", new RegistFunction(UnitBtnOnClick1));
        UnRegistFunctionWithButtonID(ButtonID.UIUpdateCar.UnitBtn+"2", new RegistFunction(UnitBtnOnClick2));
        UnRegistFunctionWithButtonID(ButtonID.UIUpdateCar.UnitBtn+"3", new RegistFunction(UnitBtnOnClick3));
        UnRegistFunctionWithButtonID(ButtonID.UIUpdateCar.UnitBtn+"4", new RegistFunction(UnitBtnOnClick4));
        UnRegistFunctionWithButtonID(ButtonID.UIUpdateCar.UnitBtn+"5", new RegistFunction(UnitBtnOnClick5));
        base.UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, new RegistFunction(OnHandleListenInitLevelFinish));
    }

    object setBtnNomorl(object obj)
    {
        LogManager.Log("未支付返回。。。");
        // Clears the repair-in-progress flag so the attribute panel's buttons return to their
        // normal state on refreshBtns.
        DataConfigGame.isInMainUnitRePair = false;
        attributePanel.refreshBtns();
        return null;
    }

    object CarModificationButtonOnClick(object arg)
    {
        // The modify and fast-up buttons are handled entirely by the attribute panel.
        attributePanel.CarModificationButtonOnClick(arg);
        return null;
    }

    object FastUpButtonOnClick( object arg )
    {
        attributePanel.FastUpButtonOnClick();
        return null;
    }

    object NormalButtonOnClick( object arg )
    {
        // Opens the buff screen with the current car as its sender.
        ShowUIInfo vInfo = new ShowUIInfo();
        vInfo.UIName = "UIUpdateBuffPane";
        vInfo.pSender = currentCar;
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vInfo);
        return null;
    }

    object UnitBtnOnClick0(object arg)
    {
        LogManager.Log("unitBtn0 clicked！");
        // Forwards the click to the row item's own ClickItem. Index 0 must already exist in
        // m_MainUnitList.
        m_MainUnitList[0].ClickItem();

        return null;
    }
    object UnitBtnOnClick1(object arg)
    {
        LogManager.Log("unitBtn1 clicked！");
        m_MainUnitList[1].ClickItem();

        return null;
    }
    object UnitBtnOnClick2(object arg) { 
        LogManager.Log("unitBtn2 clicked！");
        m_MainUnitList[2].ClickItem();

        return null;
    }
    object UnitBtnOnClick3(object arg) { 
        LogManager.Log("unitBtn3 clicked！");
        m_MainUnitList[3].ClickItem();

        return null; 
    }
    object UnitBtnOnClick4(object arg) { 
        LogManager.Log("unitBtn4 clicked！");
        m_MainUnitList[4].ClickItem();

        return null; 
    }
    object UnitBtnOnClick5(object arg) {
        LogManager.Log("unitBtn5 clicked！");
        m_MainUnitList[5].ClickItem();

        return null; 
    }

    //进关卡时自动返回自己的体验车
    object OnHandleListenInitLevelFinish(object pSender)
    {
        // Records the car port's current position before moving the port to the slot holding
        // currentCar. OnClickReturn moves back to the recorded position if it differs. ShowUI also
        // calls this with a null sender.
        if (currentCar != null)
        {
            m_curCarPos = UICarPort.Singleton().GetCurrentPos();
            if (UICarPort.Singleton() != null)
            {
                UICarPort.Singleton().SetMovePos(UICarPort.Singleton().GetPosByCarID(currentCar.m_Data.m_CarID));
            }
        }
        return null;
    }

    object OnHandleUnitUpstar(object pSender)
    {
        // Shows the level-up effect first, then shows the unlock check and tip 0.5 s later through
        // showTips.
        uint starNum = currentCar.mMainUnitList[(uint)m_posConfig.Order - 1].m_UnitInfo.Level;
        unitInfoPane.showLvEff();
        Invoke("showTips", 0.5f);
        return null;
    }

    void showTips()
    {
        // Refreshes the attribute buttons on every call. The tip appears only when the sub-unit
        // slot of m_posConfig has just become lit and no tip was shown in the last 2 s.
        attributePanel.refreshBtns();
        if (isOpen() && !isShowTip)
        {
            isShowTip = true; 
            // Element 1 is a 1-based part number. For example, "3" gives part index 2 for
            // getPartName, whose name replaces XX in the localized text.
            string[] openArr = currentCar.m_Info.SubUnit_Path_Unlock_List[(int)m_posConfig.Order-1];
            string content = Localization.Get("PART_34").Replace("XX", UIUpdateCarItem.getPartName((uint)(int.Parse(openArr[1]) - 1)));
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                  content, new string[] { Localization.Get("PART_35") }, null, OnUITipButtonClicked3, null, false, true));
            // Re-enables the tip after 2 s, so rapid level-ups produce only one tip.
            Invoke("resetShowTip", 2f);
        }
    }

    void resetShowTip()
    {
        isShowTip = false;
    }

    //是否点亮
    public bool isOpen()
    {
        // True only if the sub-unit flag for this order is nonzero, the unlock list is non-empty,
        // and the main unit named by openArr[1] is exactly at level openArr[2]. For example, {_,
        // "2", "3"} checks whether m_MainUnit[1] has config Level 3. A level above the target
        // returns false. int.Parse throws on non-numeric entries.
        if (int.Parse(currentCar.m_Info.SubUnit_OpenArr[(int)m_posConfig.Order - 1]) == 0)
        { 
            return false;
        }

        if (currentCar.m_Info.SubUnit_Path_Unlock_List.Count < 1)
        {
            return false;
        }

        List<string> openArr = currentCar.m_Info.MainUnit_SubUnit_Path_Unlock_List[(int)m_posConfig.Order - 1];

        
        DataConfigMainUnitInfo vcfg = DataConfigMainUnit.Singleton().getMainUnitConfigInfo(currentCar.m_Data.m_MainUnit[int.Parse(openArr[1]) - 1].m_ID);
        int tarNum = int.Parse(openArr[2]);
        return vcfg.Level == tarNum;
    }

    void OnUITipButtonClicked3(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        // The first button switches to the sub tab at row 0 and refills the existing rows in
        // place.
        if (index == 0)
        {
            btnSubUnit.GetComponent<UIToggle>().value = true;
            selectType = UnitSelectedType.UnitType_Sub;
            m_curPos = 0;
            FillMainUnitWithInfo(currentCar);
        }
    }

	object OnHandleCarOpt(object pSender)
	{
		NotifyRaceCarOptResult _robj = pSender as NotifyRaceCarOptResult;
		string _msg = string.Empty;

		// Each result code maps to one localized message, and only success also plays the spray
		// sound. A code not listed leaves _msg empty.
		switch (_robj.result)
		{
			case ERaceCarOptResult.ERaceCar_Opt_Succed:
				SoundManager.Singleton().m_SoundEffect.Play("Button_Spray");
			    _msg = Localization.Get("PART_79");
				break;
			case ERaceCarOptResult.ERaceCar_Opt_Fail:
				_msg =Localization.Get("PART_80"); 
				break;
			case ERaceCarOptResult.em_race_car_opt_fail_busy:
				_msg = Localization.Get("PART_81"); 
				break;
			case ERaceCarOptResult.ERaceCar_Opt_Money_Not_Enough_Error:
				_msg = Localization.Get("PART_82"); 
				break;
			case ERaceCarOptResult.em_race_car_opt_fail_resolve:
				_msg = Localization.Get("PART_83");
				break;
			case ERaceCarOptResult.em_race_car_opt_fail_lv:
				_msg = Localization.Get("PART_84"); 
				break;
			case ERaceCarOptResult.em_race_car_opt_fail_star:
				_msg = Localization.Get("PART_85");
				break;
			case ERaceCarOptResult.em_race_car_opt_fail_type:
				_msg = Localization.Get("PART_86"); 
				break;
			case ERaceCarOptResult.em_race_car_opt_fail_num:
				_msg = Localization.Get("PART_87"); 
				break;
            case ERaceCarOptResult.em_race_car_opt_not_reach_power:
                _msg = Localization.Get("PART_88");
                break;
            case ERaceCarOptResult.em_race_car_opt_add_used_num:
                _msg = Localization.Get("PART_89");
                break;
            case ERaceCarOptResult.em_race_car_opt_add_action:
                _msg = Localization.Get("PART_90");
                break;
            case ERaceCarOptResult.em_race_car_opt_not_support:
                _msg = Localization.Get("PART_91");
                break;
		}

		// An empty message means an unlisted result, so no tip is shown.
		if (_msg != string.Empty)
		{
			this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
			 _msg, new string[] { Localization.Get(GlobalLanguage.COMMON_KNOW) }, null, null, null, true, true));
		}

		return null;
	}

	/// <summary>
	/// 接收到车辆数据（升级和替换部件成功调用）
	/// </summary>
	object OnHandleReceiveCarList(object pSender)
	{
		// Each event schedules its own delayed refresh, so several results arriving together cause
		// several refreshes. Paint updates wait 0.2 s instead of 0.5 s.
		Invoke("refreshInfo", 0.5f);
		return null;
	}

    object OnHandleCarPaintUpdate(object pSender)
    {
        Invoke("refreshInfo", 0.2f);
        return null;
    }

	void refreshInfo()
	{
		// Re-reads the car by unique ID from the user's car port and re-initializes currentCar in
		// place with its own car ID and the driver level. It then updates the sub-tab lock and
		// refills the rows with isUpdate set, which can replay the sub-tab animation.
		DataCarInfo car = DataUserManager.Singleton().GetUserCarPort().GetCarDataWithUniID(currentCar.m_Data.m_UniID);
		currentCar.InitWithConfig(currentCar.mCarID ,car, DataUserManager.Singleton().GetUserInfo().driversLv);
		setSubUnitStatus();
        FillMainUnitWithInfo(currentCar, true);
	}

	//主部件要求星级解锁
	void setSubUnitStatus()
	{
		// Uses the same threshold as subUnitButtonOnClick. The lock sprite hides once the star sum
		// reaches SubUnit_Unlock, for example 10 stars against an unlock of 10.
		if (getMainUnitStarSum() >= currentCar.m_Info.SubUnit_Unlock)
		{
			btnSubLockSp.gameObject.SetActive(false);
		}else
		{
			btnSubLockSp.gameObject.SetActive(true);
		}
	}

	//获取总星数
	int getMainUnitStarSum()
	{
		// Sums the config Level of m_MainUnit entries 0 to 4 by raw index, not through the
		// unit-order mapping. For example, levels 2, 3, 1, 0 and 4 give 10.
		int vSum = 0;
		for (int i = 0;i<5;i++)
		{
            DataConfigMainUnitInfo vcfg = DataConfigMainUnit.Singleton().getMainUnitConfigInfo(currentCar.m_Data.m_MainUnit[i].m_ID);
			vSum += (int)vcfg.Level;
		}
		return vSum;
	}

	void Awake()
	{
        // ShowUI clears the same list on every open, so paint changes never carry over between
        // openings.
        m_paintPane.clearChangeList();
	}

	void Start () {
		SetTitle( Localization.Get("PART_52") );
		SoundManager.Singleton().m_SoundBackground.PlayUnitSoundBackground();
		// Sets the toggle for the current tab 0.1 s after start and shows the paint views only
		// when the paint tab is active.
		Invoke( "refreshBtn",0.1f);
		
	}

	void refreshBtn()
	{
        if (selectType == UnitSelectedType.UnitType_Main)
        {
            btnMainUnit.GetComponent<UIToggle>().value = true;
        }
        else if (selectType == UnitSelectedType.UnitType_Paint)
        {
            btnPaint.GetComponent<UIToggle>().value = true;
        }
        else
        {
            btnSubUnit.GetComponent<UIToggle>().value = true;
        }
        // Toggles alone do not switch panels, so the paint views and the attribute panel are shown
        // or hidden here explicitly.
        setPaintPaneShow(selectType == UnitSelectedType.UnitType_Paint);
	}

	void Update()
	{
	}

    #region event
    /// <summary>
    /// Tab as of the last showAction run. With oldPos, it tells ClickItem whether the selection
    /// changed.
    /// </summary>
    private UIUpdateCarInterface.UnitSelectedType oldType = UnitSelectedType.UnitType_Main;

    //车库打开生效
    public override void ShowUI(object pSender)
    {
        // pSender may be null (the port's current car), a GameCarParameter, a car ID string, or a
        // PartScreenParamInfo. _pos is the row selected only when rows are built fresh. When rows
        // already exist, the current m_curPos is kept.
        base.ShowUI(pSender);
		int _pos = 0;
        m_paintPane.clearChangeList();
        if (pSender == null)
        {
            #region 车行初始化打开
            // If rows already exist, they are refilled and the method returns here, skipping the
            // attribute-panel link, refreshInfo and the car-port move further down.
            if (m_MainUnitList.Count > 0)
            {
                FillMainUnitWithInfo(currentCar);
                return;
            }
            DataCarInfo car = null;
            try
            {
                car = DataUserManager.Singleton().GetUserCarPort().GetCurCarData();
                currentCar = new GameCarParameter();
                currentCar.InitWithConfig(car.m_CarID, car, DataUserManager.Singleton().GetUserInfo().driversLv);
            }
            catch (System.Exception me)
            {
                // A failure loading the current car logs the error and returns before any rows are
                // built.
                if (car != null)
                {
                    Debug.LogError(" DataCarInfo m_CarID:" + car.m_CarID);
                }
                else
                {
                    Debug.LogError(me.Message);
                }
                return;
            }
            #endregion
        }
        else if (pSender is GameCarParameter)
        {
            //直接传车参数
            currentCar = pSender as GameCarParameter;
            // The car parameter object is used as given, not copied or re-initialized here.
            _pos = 0;
        }
        else if (pSender is string)
        {
            #region 通过carID，主界面修改部件打开
            //carID
            uint carID = uint.Parse(pSender as string);
            // uint.Parse throws on a non-numeric string. ID 0 or a car not found in the port
            // leaves the screen unchanged.
            if (carID <= 0)
            {
                return;
            }

            DataCarInfo car = DataUserManager.Singleton().GetUserCarPort().GetCarDataWithCarID(carID);

            if (car == null)
            {
                return;
            }
            currentCar = new GameCarParameter();
            currentCar.InitWithConfig(carID, car, DataUserManager.Singleton().GetUserInfo().driversLv);
            _pos = 0;
            #endregion
        }
        else if (pSender is PartScreenParamInfo)
        {
            // partPos is an order index. It is mapped back to a row through GetConfigInfoByOrder
            // and MainType - 1, so partPos 2 reads order 3 and selects row MainType - 1. For
            // paint, partPos stays as the row and the graph ID is kept for row 0. An exception is
            // only logged, and the method continues with whatever was set.
            try
            {
                currentCar = (pSender as PartScreenParamInfo).carInfo;
                _pos = (pSender as PartScreenParamInfo).partPos;

                this.selectType = (UnitSelectedType)(pSender as PartScreenParamInfo).selectType;
                UnitOrderConfigInfo ubcfg;
                if (selectType == UnitSelectedType.UnitType_Main)
                {
                    ubcfg = DataConfigUnitOrder.Singleton().GetConfigInfoByOrder(1, (uint)_pos + 1);
                    _pos = (int)ubcfg.MainType - 1;
                }
                else if (selectType == UnitSelectedType.UnitType_Sub)
                {
                    ubcfg = DataConfigUnitOrder.Singleton().GetConfigInfoByOrder(2,(uint)( _pos + 1));
                    _pos = (int)ubcfg.MainType - 1;
                }else if (selectType == UnitSelectedType.UnitType_Paint)
                {
                    selected_graph_id = (pSender as PartScreenParamInfo).graph_id;
                }
            }
            catch (System.Exception)
            {
                Debug.LogError(" PartScreenParamInfo:" + _pos + " selectType:" + selectType.ToString());
            }
        }
        
        // Linked before the fill below, which refreshes the attribute panel through ClickItem.
        attributePanel.m_Father = this;
        if (m_MainUnitList.Count > 0)
        {
            FillMainUnitWithInfo(currentCar);
        }
        else
        {
            InitMainUnitWithInfo(currentCar, _pos);
        }
        // Refreshes once immediately. reFreshInfoAgain runs another refresh 0.5 s later only if
        // ClickItem has never run, because isInitItem is set there and never cleared.
        refreshInfo();
        Invoke("reFreshInfoAgain", 0.5f);
        LogManager.Log("当前车：" + currentCar.m_Info.Name);
        // Passing null records the port position and moves the port to this car, as on level-init.
        OnHandleListenInitLevelFinish(null);
    }

    void reFreshInfoAgain()
    {
		if (!isInitItem)
		{
		    refreshInfo();
		}
    }

    /// <summary>
    /// Restores the original tattoo on the port's displayed car, so paint previews are discarded
    /// when the screen hides.
    /// </summary>
    public override void HideUI(string Name)
    {
        base.HideUI(Name);
        UICarPort.Singleton().GetCurrentCar().mCarPlant.ResumeOriginTattoo();
    }

    //填充数据
    private void FillMainUnitWithInfo(GameCarParameter TargetInfo, bool isUpdate = false)
    {
        // Re-initializes existing rows in place for the current tab, reading currentCar. The main
        // and sub loops run mMainUnitList.Count times, and the paint loop runs six times. It ends
        // by re-selecting row m_curPos, which resets m_posConfig to that row.
        if (currentCar == null)
        {
            return;
        }

        // The buff button is visible only on the main tab.
        m_UpBuffBtn.SetActive(selectType == UnitSelectedType.UnitType_Main);

        if (selectType == UnitSelectedType.UnitType_Main)
        {
            for (uint i = 0; i < currentCar.mMainUnitList.Count; ++i)
            {
                m_posConfig = DataConfigUnitOrder.Singleton().GetConfigInfo(1, i+1);
                UIUpdateCarItem _item = m_MainUnitList[(int)i];
                _item.InitWithFather(this, i, currentCar.mMainUnitList[m_posConfig.Order-1], m_posConfig);
            }
        }
        else if (selectType == UnitSelectedType.UnitType_Sub)
        {
            for (uint i = 0; i < currentCar.mMainUnitList.Count; ++i)
            {
                m_posConfig = DataConfigUnitOrder.Singleton().GetConfigInfo(2, i + 1);
                UIUpdateCarItem _item = m_MainUnitList[(int)i];
				_item.InitWithFatherSubUnit(this, i, currentCar.mSubUnitList[m_posConfig.Order-1], m_posConfig);
            }
        }
        else if (selectType == UnitSelectedType.UnitType_Paint)
        {
            for (uint i=0;i<6;i++)
            {
                UIUpdateCarItem _item = m_MainUnitList[(int)i];
                _item.InitWithFatherPaint(this,i);
            }
        }

        if (m_MainUnitList.Count > 0)
        {
            ClickItem(m_MainUnitList[(int)m_curPos], false, false, false, isUpdate, selectType == UnitSelectedType.UnitType_Paint);
        }
    }

    /// <summary>
    /// Each row and line is detached from its parent before Destroy. Unity destroys objects only at
    /// the end of the frame, so without detaching, a grid Reposition in the same frame would still
    /// see them.
    /// </summary>
    private void clearItem()
    {
        if (m_MainUnitList.Count > 0)
        {
            for (int j = 0, n = m_MainUnitList.Count; j < n; j++)
            {
                UIUpdateCarItem _item = m_MainUnitList[j];
                _item.transform.parent = null;
                Destroy(_item.gameObject);
                _item = null;
            }
            
        }
        m_MainUnitList.Clear();

        if (lineList.Count > 0)
        {
            for (int j = 0, n = lineList.Count; j < n; j++)
            {
                GameObject _item = lineList[j];
                _item.transform.parent = null;
                Destroy(_item.gameObject);
                _item = null;
            }

        }

        lineList.Clear();
    }

    /// <summary>
    /// Selected row index, starting at 0, copied from the clicked item's m_Pos.
    /// </summary>
    int m_curPos = 0;
    private int currentColor = 0;

    //pos 0-5
    private void InitMainUnitWithInfo(GameCarParameter TargetInfo, int pos)
    {

        // Rebuilds all rows: five for main or sub, six for paint. Each row gets ButtonID UnitBtn
        // plus its index so the handlers in registFun can find it, and starts with its toggle off.
        // pos must be below the row count.
        clearItem();
        m_UpBuffBtn.SetActive( selectType == UnitSelectedType.UnitType_Main );
        int _num = 5;
        if (selectType == UnitSelectedType.UnitType_Paint)
        {
            _num = 6;
        }
        for (uint i = 0; i < _num; ++i)
        {
            UIUpdateCarItem item = (Instantiate(m_ItemPrefab) as GameObject).GetComponent<UIUpdateCarItem>();
            OtherTool.FixTransformParent(m_InitNode, item.transform);
            item.name = "Item_" + i;
            if (selectType == UnitSelectedType.UnitType_Main)
            {
                m_posConfig = DataConfigUnitOrder.Singleton().GetConfigInfo(1, i + 1);
                item.InitWithFather(this, i, currentCar.mMainUnitList[m_posConfig.Order - 1], m_posConfig);
            }else if (selectType == UnitSelectedType.UnitType_Paint)
            {
                item.InitWithFatherPaint(this,i);
            }
            else
            {
                m_posConfig = DataConfigUnitOrder.Singleton().GetConfigInfo(2, i + 1);
                item.InitWithFatherSubUnit(this, i, currentCar.mSubUnitList[m_posConfig.Order - 1], m_posConfig);
            }

            item.gameObject.GetComponent<UIButtonMessage>().ButtonID = ButtonID.UIUpdateCar.UnitBtn + i;
            // Zeroed so the grid Reposition below lays the rows out from scratch.
            item.transform.localPosition = new Vector3(0, 0, 0);
            item.GetComponent<UIToggle>().value = false;
            m_MainUnitList.Add(item);
        }

        grid.Reposition();


        // One more line than rows, for example six lines for five rows.
        for (uint i = 0; i < _num+1; ++i)
        {
            GameObject item = (Instantiate(lineItem) as GameObject);
            OtherTool.FixTransformParent(m_InitLineNode, item.transform);
            item.name = "Line_" + i;
            item.transform.localPosition = new Vector3(0, 0, 0);
            item.transform.localEulerAngles = new Vector3(0, 0, 11);
            lineList.Add(item);
        }

        //设置下位置
        lineGrid.Reposition();
		

		// Removes every handler and schedules registFun again 0.2 s later, so the new rows pass
		// through InitButtonMessage. Until then, the handlers registered there are removed.
		OnDisable();
		OnEnable();

        if (m_MainUnitList.Count > 0)
        {
            // isInit is true only on this fresh build and is passed through to the attribute
            // panel.
            ClickItem(m_MainUnitList[pos], true, false, false, false, selectType == UnitSelectedType.UnitType_Paint);
        }
    }

    private int MoveType_Null = 0;
    private int moveType = 0;

    private void showAction()
    {
        // On the main tab with the same tab selected, only the info pane slides out. On the sub
        // tab, it compares whether the old and new slots hold a unit. Both filled gives AttDown.
        // Old filled and new empty gives AttUp. Old empty and new filled gives UnitIn through the
        // attribute panel. Both empty gives AttUp.
        moveType = MoveType_Null;
        if (selectType == oldType)
        {
            if (selectType == UnitSelectedType.UnitType_Main)
            {
                unitInfoPane.inToOut(true);
            }
            else
            {
                // m_posConfig here is the one ClickItem set 0.3 s earlier for the new row. The old
                // row's config is looked up again from oldPos.
                UnitOrderConfigInfo vcfg = DataConfigUnitOrder.Singleton().GetConfigInfo(2, (uint)(oldPos + 1));
                if (currentCar.mSubUnitList[vcfg.Order - 1].m_UnitInfo != null)
                {
                    if (currentCar.mSubUnitList[m_posConfig.Order - 1].m_UnitInfo != null)
                    {
                        moveType = MoveType_AttDown;
                        unitInfoPane.inToOut(true);
                    }
                    else
                    {
                        moveType = MoveType_AttUp;
                        unitInfoPane.inToOut(false);
                    }
                }
                else
                {
                    if (currentCar.mSubUnitList[m_posConfig.Order - 1].m_UnitInfo != null)
                    {
                        moveType = MoveType_UnitIn;
                        attributePanel.upToDown();
                    }
                    else
                    {
                        moveType = MoveType_AttUp;
                        unitInfoPane.inToOut(false);
                    }
                }
            }
        }
        else
        {
            // Switching to main checks the old position's sub slot: a filled slot only slides the
            // info pane out, and an empty one starts UnitIn. Switching to another tab checks the
            // new sub slot instead.
            if (selectType == UnitSelectedType.UnitType_Main)
            {
                UnitOrderConfigInfo vcfg = DataConfigUnitOrder.Singleton().GetConfigInfo(2, (uint)(oldPos + 1));
                if (currentCar.mSubUnitList[vcfg.Order-1].m_UnitInfo != null)
                {
                    unitInfoPane.inToOut(true);
                }
                else
                {
                    moveType = MoveType_UnitIn;
                    attributePanel.upToDown();
                }
            }
            else
            {
                if (currentCar.mSubUnitList[m_posConfig.Order - 1].m_UnitInfo != null)
                {
                    unitInfoPane.inToOut(true);
                }
                else
                {
                    moveType = MoveType_AttUp;
                    unitInfoPane.inToOut(false);
                }
            }
        }
        // The old selection is updated only here, 0.3 s after ClickItem schedules this. Clicks
        // inside that window still compare against the previous values.
        oldType = selectType;
        oldPos = m_curPos;
    }

    public void attPaneMoveEnd()
    {
        LogManager.Log("moveType:" + moveType);
        // Handles only UnitIn and UnitOut. AttUp and AttDown are handled by unitInfoPaneMoveEnd,
        // so whichever callback follows the second animation finds nothing to do and the chain
        // stops.
        if (moveType == MoveType_Null)
        {
            return;
        }

        if (moveType == MoveType_UnitIn)
        {
            unitInfoPane.outToIn(false);
        }else if (moveType == MoveType_UnitOut)
        {
            unitInfoPane.inToOut(false);
        }
    }

    public void unitInfoPaneMoveEnd()
    {
        LogManager.Log("moveType:"+moveType);
        // Handles only AttUp, which slides the attribute panel up, and AttDown, which slides it
        // down, after the info pane has moved.
        if (moveType == MoveType_Null)
        {
            return;
        }

        if (moveType == MoveType_AttUp)
        {
            attributePanel.downToUp();
        }
        else if (moveType == MoveType_AttDown)
        {
            attributePanel.upToDown();
        }
    }
    /// <summary>
    /// Set by ClickItem and never cleared in this class. It gates reFreshInfoAgain.
    /// </summary>
    bool isInitItem = false;

    private int oldPos = 0;
    public void ClickItem(UIUpdateCarItem TargetItem, bool isInit = false, bool needOpen = false, bool showTip = false, bool isUpdate = false,bool isPaint = false)
    {
		// On the paint tab, row 0 opens the whole-car paint view with selected_graph_id, and other
		// rows open the paint pane at row - 1 (row 3 opens index 2). That branch returns before
		// any animation or oldPos bookkeeping.
		isInitItem = true;
        TargetItem.GetComponent<UIToggle>().value = true;
        m_curPos = (int)TargetItem.m_Pos;
        if (isPaint)
        {
            setPaintPaneShow(true);
            if (m_curPos == 0 )
            {
               m_carPaintView.RefreshCarPaintPanel(currentCar,selected_graph_id);
            }
            else
            {
                m_paintPane.RefreshCarPaintPanel(currentCar, (uint)(m_curPos-1));
            }
            return;
        }

        // A new row or tab schedules the panel animation. Re-clicking the same row animates again
        // only for a sub-tab refresh after a server update.
        if (oldPos != m_curPos || oldType != selectType)
        {
            Invoke("showAction", 0.3f);
        }
        else
        {
            if (isUpdate && selectType == UnitSelectedType.UnitType_Sub)
            {
                //弹出后才显示
                Invoke("showAction", 0.3f);
            }
        }

        if (selectType == UnitSelectedType.UnitType_Main)
        {
            // m_posConfig is reset to the selected row here, and showAction, isOpen and showTips
            // read it later.
            m_posConfig = DataConfigUnitOrder.Singleton().GetConfigInfo(1, (uint)(m_curPos +1));
            unitInfoPane.InitWithFather(this, (uint)m_curPos, currentCar.mMainUnitList[m_posConfig.Order - 1],isUpdate, m_posConfig);
            attributePanel.RefreshCarAttributePanel(currentCar, TargetItem.m_Pos, isInit,false,m_posConfig);
        }
        else
        {
            m_posConfig = DataConfigUnitOrder.Singleton().GetConfigInfo(2, (uint)(m_curPos + 1));
            unitInfoPane.InitWithFatherSubUnit(this, (uint)m_curPos, currentCar.mSubUnitList[m_posConfig.Order - 1], isUpdate, m_posConfig);
            attributePanel.RefreshCarAttributePanel(currentCar, TargetItem.m_Pos, isInit, true, m_posConfig);
            //弹出背包
            if (needOpen && currentCar.mSubUnitList[m_posConfig.Order - 1].m_ItemID == 0)
            {
                //在背包中查找
                if (DataUserManager.Singleton().GetItemDataManager().GetListByMainSubType(2, m_posConfig.Order).Count < 1)
                {
                    //背包为空 弹出购买路径
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                         TargetItem.getNoneSubUnitTip(), new string[] { Localization.Get("PART_51") }, null, OnUITipButtonClicked4));
                }
                else
                {
                    // An empty sub slot with matching items in the bag opens the pack screen
                    // filtered to main type 2 and this order. The back screen, tab and car let the
                    // pack screen return here. If the bag has none, a tip offers the purchase path
                    // through OnUITipButtonClicked4.
                    ShowPackAndBackInfo info = new ShowPackAndBackInfo();
                    info.mainType = 2;
                    info.subType = (int)m_posConfig.Order;
                    info.backScreenId = "UIUpdateCarInterface";
                    info.backTab = (int)selectType;
                    info.carInfo = currentCar;
                    ShowUIInfo vInfo = new ShowUIInfo();
                    vInfo.UIName = "UIPack";
                    vInfo.pSender = info;
                    this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vInfo);
                }
            }

            // Shows the row's lock text in a one-button tip.
            if (showTip)
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                  TargetItem.getLockTip(), new string[] { Localization.Get(GlobalLanguage.COMMON_KNOW)} ));
            }
        }
    }

    void OnUITipButtonClicked4(int index, object obj = null)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            // Button 0 opens the lottery only if CanOpenLottery(true) allows it. Button 1 opens it
            // without that check.
            if (LotteryDataManager.instance.CanOpenLottery(true))
            {
                this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILottery2");
            }
        }
        else if (index == 1)
        {
            ShowUIInfo vInfo = new ShowUIInfo();
            vInfo.UIName = "UILottery2";
            this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vInfo);
        }
    }

    void OnUITipButtonClicked2(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            // Switches to the main tab and refills the rows. It keeps m_curPos, unlike the tab
            // buttons, which reset it to 0.
            btnMainUnit.GetComponent<UIToggle>().value = true;
            selectType = UnitSelectedType.UnitType_Main;
            FillMainUnitWithInfo(currentCar);
        }
    }
    #endregion


    #region callback

    /// <summary>
    /// Set only from a PartScreenParamInfo on the paint tab and passed to the whole-car paint view
    /// when row 0 is clicked.
    /// </summary>
    private uint selected_graph_id;

    private void setPaintPaneShow(bool b)
    {
        // Reads m_curPos, so callers set it first. Row 0 shows the whole-car paint view and any
        // other row shows the paint pane. The attribute panel is hidden while either is shown.
        if (b)
        {
            if (m_curPos == 0)
            {
                m_carPaintView.gameObject.SetActive(true);
                m_paintPane.gameObject.SetActive(false);
            }else
            {
                m_carPaintView.gameObject.SetActive(false);
                m_paintPane.gameObject.SetActive(true);
            }
            
            attributePanel.gameObject.SetActive(false);
        }
        else
        {
            m_paintPane.gameObject.SetActive(false);
            m_carPaintView.gameObject.SetActive(false);
            attributePanel.gameObject.SetActive(true);
        }
    }

    private object OpenAccessoriesButtonOnClick(object arg)
    {
        // Only logs. No panel is opened.
        LogManager.Log("打开配件界面！");

        return null;
    }

    /// <summary>
    /// Car-port position recorded before this screen moved the car. Zero means nothing was
    /// recorded, and OnClickReturn then skips the move.
    /// </summary>
    private int m_curCarPos = 0;


    private object PaintButtonOnClick(object arg)
    {
        LogManager.Log("点击涂装按钮！");
        // Re-clicking the paint tab does nothing. Otherwise the rows are rebuilt, not refilled,
        // because paint uses six rows instead of five.
        if (selectType == UnitSelectedType.UnitType_Paint)
        {
            return null;
        }
        selectType = UnitSelectedType.UnitType_Paint;
        m_curPos = 0;
        setPaintPaneShow(true);
        InitMainUnitWithInfo(currentCar, 0);
        return null;
    }

    object subUnitButtonOnClick(object arg)
    {
        LogManager.Log("点击配件按钮！");
        // The sub tab is gated by the main-unit star sum. When blocked, the toggle goes back to
        // the previous tab and the tip shows the threshold in place of XX, for example 15.
        if (getMainUnitStarSum() < currentCar.m_Info.SubUnit_Unlock)
        {
            btnSubUnit.GetComponent<UIToggle>().value = false;
            if (selectType == UnitSelectedType.UnitType_Main)
            {
                btnMainUnit.GetComponent<UIToggle>().value = true;
            } else
            {
                btnPaint.GetComponent<UIToggle>().value = true;
            }
            string content = Localization.Get("PART_37").Replace("XX", currentCar.m_Info.SubUnit_Unlock.ToString());
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get(GlobalLanguage.UITIP_HINT),
            content, new string[] { Localization.Get(GlobalLanguage.COMMON_KNOW) }));
            return null;
        }

        setPaintPaneShow(false);

        // Leaving paint needs a rebuild from six rows to five. From the main tab, the existing
        // five rows are refilled in place.
        if (selectType == UnitSelectedType.UnitType_Paint)
        {
            selectType = UnitSelectedType.UnitType_Sub;
            m_curPos = 0;
            InitMainUnitWithInfo(currentCar, 0);
        }
        else
        {
            selectType = UnitSelectedType.UnitType_Sub;
            m_curPos = 0;
            FillMainUnitWithInfo(currentCar);
        }
        return null;
    }

    object mainUnitButtonOnClick(object arg)
    {
        LogManager.Log("点击主件按钮！");

        // Same tab logic as the sub button, without the star gate. Row 0 is selected.
        setPaintPaneShow(false);
        if (selectType == UnitSelectedType.UnitType_Paint)
        {
            selectType = UnitSelectedType.UnitType_Main;
            m_curPos = 0;
            InitMainUnitWithInfo(currentCar, 0);
        }
        else
        {
            selectType = UnitSelectedType.UnitType_Main;
            m_curPos = 0;
            FillMainUnitWithInfo(currentCar);
        }
        return null;
    }

    #endregion

    //返回
    void OnClickReturn()
    {
        LogManager.Log("返回");
        // Re-initializes the port's car parameter from this screen's car data and re-applies its
        // current paint index. It then hides the screen and moves the port back to the recorded
        // position if it changed.
        UICarPort.Singleton().GetPortWithCarID(currentCar.m_Data.m_CarID).m_CarParmmeter.InitWithConfig(currentCar.m_Data.m_CarID, currentCar.m_Data, DataUserManager.Singleton().GetUserInfo().driversLv);
        UICarPort.Singleton().GetCurrentCar().mCarPlant.SetTattooWithPos(7, 0, currentCar.m_Data.m_PaintInfo.curr_idx);
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);

        if (m_curCarPos != 0 && m_curCarPos != UICarPort.Singleton().GetCurrentPos())
        {
            UICarPort.Singleton().SetMovePos(m_curCarPos);
        }


        LogManager.Log("返回！");
		SoundManager.Singleton().m_SoundBackground.PlaySoundBackground(1000);
    } 
 
}
