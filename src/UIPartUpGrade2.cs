/*
 * Drives the screen for upgrading one car part, either by levelling it with experience from
 * consumed materials or by raising its star step with a blueprint and spare parts. ShowUI must
 * store a PartScreenParamInfo before Start runs, because refreshInfo reads it to resolve the part:
 * either the part in slot partPos of a car (subItemInfo null) or a warehouse item (subItemInfo
 * set). refreshInfo picks the part and the config to display, changeTab picks the tab from the
 * part's state, and refreshItemList builds the material list that fillItemlist turns into grid
 * panes. Selecting a pane computes materNum, which fillBottom uses for the cost and progress bars.
 * Action buttons go through upSubunit and checkMater to reqUpStar or reqUpGrade, which send an
 * ItemCompose request; the item-operation reply then schedules the same three refresh calls again.
 */
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;
using zenvodor.app.item;
using zenvodor.app.shop;

public class UIPartUpGrade2 : UIBase {

    /// <summary>
    /// Set by ShowUI. When subItemInfo is null the part sits in slot partPos of carInfo; otherwise
    /// refreshInfo rebuilds carInfo and partPos from the warehouse item.
    /// </summary>
    PartScreenParamInfo screenInfo;

	public GameObject m_GridPrefab;
	public GameObject m_ItemPrefab;

	public GameObject m_btnLeft;
	public GameObject m_btnRight;

	//升级升星Tab
	public GameObject m_btnUpGradeTab;
	public GameObject m_btnUpStarTab;
	public GameObject m_euiqpedFlag;//已装备的标签
	//提示
	public UILabel m_tipLabel;
	public UILabel m_tipLabel_center;
	//升级升星TAB文本
	public UILabel m_btnUpGradeTabLabel;
	public UILabel m_btnUpStarTabLabel;
	public UILabel m_btnUpGradeLabel;
	public UILabel m_btnUpStarLabel;

	public UILabel m_costLabel;
	public UILabel m_costNumLabel;
	public UILabel m_costNumTitleLabel;
	public UILabel m_leftTitleLabel;
	public UILabel m_rightTitleLabel;

	//进度条等级星标
	public UIUpdateCarItemStar starScript;//星控制
	public UILabel m_progressLabel;
	public UIProgressBar m_progressBar1;
	public UIProgressBar m_progressBar2;
	//零件的名字
	public UILabel m_nameLabel;
	public UILabel m_lvLabel;
	//属性数值控制
	public PartAttPane[] m_attPaneList;

    public GameObject m_upStarBtn;
    public GameObject m_upGradePane;
    public GameObject m_scrollPane;

	//零件属性
	public PropGridPane propPane;

	/// <summary>
	/// Entries shown in the grid, in order. In grade mode owned stacks come first and zero-amount
	/// placeholders last; in star mode blueprint entries come first, then unit items. reqUpStar
	/// consumes entries in this order.
	/// </summary>
	private List<DataItemInfo> m_ItemInfoList = new List<DataItemInfo>();

	private ItemConfigInfo m_configItem;
	//当前显示的零件
	private GameCarSubUnit m_data;
	/// <summary>
	/// Config whose requirements are displayed. It differs from m_data.m_UnitInfo when the open tab
	/// does not match the part's state, and upSubunit refuses to act while they differ.
	/// </summary>
	private SubUnitConfigInfo m_showSubUnitConfig;

	/// <summary>
	/// Car stats with this slot at the part's current config; it supplies the current exp and the
	/// "old" side of every attribute comparison.
	/// </summary>
	private GameCarParameter m_carParameter;

	private DataItemInfo m_curItem;
    //tab状态
    private UpType m_curType;
    private PartItemPane2 m_curItemPane;

	private List<GameObject> itemList = new List<GameObject>();

	/// <summary>
	/// How many units of the selected material to consume; feeds getExpAdd, the cost label and the
	/// count sent by reqUpGrade.
	/// </summary>
	private int materNum = 0;

    /// <summary>
    /// Order matters: refreshInfo resolves m_data, which changeTab reads, and changeTab may itself
    /// refresh through a tab handler before refreshItemList rebuilds the list.
    /// </summary>
    void Start() {
        SetTitle(Localization.Get("PART_29"));
        m_costNumLabel.text = "0";
        m_progressBar1.value = 0;
        m_progressBar2.value = 0;
        m_tipLabel.text = Localization.Get("PART_2");
        m_tipLabel_center.text = Localization.Get("PART_2");
        m_tipLabel_center.gameObject.SetActive(false);
        m_btnUpGradeLabel.text = Localization.Get("PART_4");
        m_btnUpGradeTabLabel.text = Localization.Get("PART_4");
        m_leftTitleLabel.text = Localization.Get("PART_29");
        refreshInfo();
        changeTab();
        refreshItemList();
    }

	/// <summary>
	/// 根据零件状态切换升级/升星标签
	/// </summary>
    private void changeTab () {
        // A nonzero StarsUp_Paper_ID marks a part at a star step, so the star tab is chosen;
        // otherwise the grade tab. Each handler refreshes only if m_curType actually changes.
        if (m_data.m_UnitInfo.StarsUp_Paper_ID != 0) {
            m_btnUpStarTab.GetComponent<UIToggle>().value = true;
            m_btnUpGradeTab.GetComponent<UIToggle>().value = false;
            OnUpStarTabClicked();
        }
        else {
            m_btnUpStarTab.GetComponent<UIToggle>().value = false;
            m_btnUpGradeTab.GetComponent<UIToggle>().value = true;
            OnUpGradeTabClicked();
        }
    }

    void Update() {

    }

	void OnEnable()
	{
        // Handlers are registered on enable and removed in OnDisable, so a hidden panel does not
        // react to server replies.
        InitButtonMessage(transform);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ITEM_OPERATION_RESULT, OnItemUpdate);
		RegistEvent (GameEvent.WebEvent.kMSGIDX_RACE_CAR_OPT_RESULT, OnHandleCarOpt);
		RegistEvent(GameEvent.EventPart.EVENT_UP_GRADE_SUB_UNIT, OnHandleUnitUpstar);
	}
	void OnDisable()
	{
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ITEM_OPERATION_RESULT, OnItemUpdate);
		UnRegistEvent (GameEvent.WebEvent.kMSGIDX_RACE_CAR_OPT_RESULT, OnHandleCarOpt);
		UnRegistEvent(GameEvent.EventPart.EVENT_UP_GRADE_SUB_UNIT, OnHandleUnitUpstar);
	}

	object OnHandleUnitUpstar(object pSender)
	{
		return null;
	}



	object OnHandleCarOpt(object pSender)
	{
		// Each known failure code maps to a localized message; success, and any code not listed,
		// leave resultStr empty so no tip appears.
		NotifyRaceCarOptResult message = pSender as NotifyRaceCarOptResult;
		string resultStr = string.Empty;
		switch(message.result)
		{
		case ERaceCarOptResult.ERaceCar_Opt_Succed:
			resultStr = string.Empty;
			break;
		case ERaceCarOptResult.ERaceCar_Opt_Req_Param_Error:
			resultStr = Localization.Get("PART_6");
			break;
		case ERaceCarOptResult.NO_USER_INFO:
			resultStr = Localization.Get("PART_7");
			break;
		case ERaceCarOptResult.ERaceCar_Opt_Not_Exist_ID:
			resultStr = Localization.Get("PART_8");
			break;
		case ERaceCarOptResult.NO_UNIT_INFO:
			resultStr = Localization.Get("PART_9");
			break;
		case ERaceCarOptResult.ERaceCar_Opt_Part_Slot_Index_Error:
			resultStr = Localization.Get("PART_10");
			break;
		case ERaceCarOptResult.ERaceCar_Opt_Item_Group_Id_Error:
			resultStr = Localization.Get("PART_11");
			break;
		case ERaceCarOptResult.ERaceCar_Opt_Not_Is_Part_Type:
			resultStr = Localization.Get("PART_12");
			break;
		case ERaceCarOptResult.ERaceCar_Opt_Not_Equip_This_Part:
			resultStr = Localization.Get("PART_13");
			break;
		case ERaceCarOptResult.JOIN_ACTIVITY:
			resultStr = Localization.Get("PART_14");
			break;
		case ERaceCarOptResult.RACING:
			resultStr = Localization.Get("PART_15");
			break;
		}

		if (resultStr != string.Empty)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), resultStr, null, null, null, null, true, true));
		}
		return null;
	}

	object OnItemUpdate(object pSender)
	{
        // Invoke calls by method name after a delay, so renaming these methods breaks the refresh
        // without a compile error. The staggered delays keep the order refreshInfo, then
        // changeTab, then refreshItemList.
        Invoke("refreshInfo", 0.4f);
        Invoke("changeTab", 0.45f);
        Invoke("refreshItemList", 0.5f);
		return null;
	}

	/// <summary>
	/// 刷新道具列表
	/// 升级时显示材料列表，缺少的材料以空项显示
	/// 升星时显示图纸和零件
	/// </summary>
	void refreshItemList()
	{
	    // With no resolved part or config, the list is emptied, a tab-specific centre tip is
	    // chosen, and fillItemlist shows the empty state.
	    if(m_data == null|| m_showSubUnitConfig == null) {
            m_ItemInfoList.Clear();
            if (m_curType == UpType.UpType_Star) m_tipLabel_center.text = Localization.Get("PART_60");
            else m_tipLabel_center.text = Localization.Get("PART_61");
            fillItemlist();
            return;
	    }
		// Unhighlight the old pane before the panes are rebuilt.
		if(m_curItemPane != null)
		{
			m_curItemPane.setSelected(false);
		}

		// More than one LevelUp_Param_ID entry selects grade mode; the first two entries are
		// parsed as uint and passed to getItemConfigInfoByType. uint.Parse throws on a non-numeric
		// entry.
		if(m_showSubUnitConfig.LevelUp_Param_ID_arr.Length > 1)//升级
		{
			m_ItemInfoList.Clear();
			//没材料的项
			List<DataItemInfo> nullList = new List<DataItemInfo> ();
			//有材料的项
			List<DataItemInfo> tempList;
			List<ItemConfigInfo> configTempList = DataConfigItem.Singleton().getItemConfigInfoByType(
				uint.Parse(m_showSubUnitConfig.LevelUp_Param_ID_arr[0]),
				uint.Parse(m_showSubUnitConfig.LevelUp_Param_ID_arr[1]));
			// For each matching config, owned stacks go straight into the list; a config with none
			// gets a zero-amount placeholder, held apart so placeholders end up after every owned
			// stack.
			foreach(ItemConfigInfo itemConfig in configTempList)//提取有材料的项
			{
                tempList = DataUserManager.Singleton().GetItemDataManager().GetItemList(itemConfig.ID);
				if(tempList.Count>0)
				{
					m_ItemInfoList.AddRange(tempList);
				}
				else {
					nullList.Add(getNullItemInfo(itemConfig.ID));
				}
			}
			// A second fixed query adds its configs to the same two lists in the same way.
			configTempList = DataConfigItem.Singleton().getItemConfigInfoByType(1,23);
            foreach (ItemConfigInfo itemConfig in configTempList)//提取有材料的项
            {
                tempList = DataUserManager.Singleton().GetItemDataManager().GetItemList(itemConfig.ID);
                if (tempList.Count > 0)
                {
                    m_ItemInfoList.AddRange(tempList);
                }
                else
                {
                    nullList.Add(getNullItemInfo(itemConfig.ID));
                }
            }
			// Example: configs A (two stacks), B (none), C (one stack) give A1, A2, C1, then the B
			// placeholder.
			m_ItemInfoList.AddRange(nullList);//组合成新List

			m_tipLabel.text = Localization.Get("PART_2");
			m_tipLabel_center.text = Localization.Get("PART_2");
			m_btnUpGradeLabel.text = Localization.Get("PART_4");
			m_rightTitleLabel.text = Localization.Get("PART_62");
			if(m_ItemInfoList.Count<1)
			{
				m_tipLabel_center.gameObject.SetActive(true);
			}
			else
			{
				m_tipLabel_center.gameObject.SetActive(false);
			}
			starScript.gameObject.SetActive(true);
			m_lvLabel.gameObject.SetActive(true);
		}
		else//升星
		{
			// Star mode: the blueprint and unit parts are listed instead of experience materials,
			// and the level label is hidden.
			m_tipLabel.text = Localization.Get("PART_16");
			m_tipLabel_center.text = Localization.Get("PART_16");
			m_btnUpGradeLabel.text = Localization.Get("PART_17");
			m_rightTitleLabel.text = Localization.Get("PART_63");

			starScript.gameObject.SetActive(true);
			m_lvLabel.gameObject.SetActive(false);

			m_ItemInfoList.Clear();
			List<DataItemInfo> infoTemp;

			// Blueprint stacks come first, or a single placeholder when none are owned, so the
			// star list always has at least one entry.
			infoTemp = DataUserManager.Singleton().GetItemDataManager().GetItemList(m_showSubUnitConfig.StarsUp_Paper_ID);
			if(infoTemp.Count>0)
			{
				m_ItemInfoList.InsertRange(m_ItemInfoList.Count, infoTemp);
			}
			else
			{
				m_ItemInfoList.Add(getNullItemInfo(m_showSubUnitConfig.StarsUp_Paper_ID));
			}

			int unitNum = 0;
			for(int i = 0,k=m_showSubUnitConfig.StarsUp_Unit_ID_arr.Length; i<k ; i++)
			{
				int a = int.Parse(m_showSubUnitConfig.StarsUp_Unit_ID_arr[i]);
				unitNum += DataUserManager.Singleton().GetItemDataManager().GetHasItemCount((uint)a);
				// Every unit ID in StarsUp_Unit_ID_arr is parsed with int.Parse, cast to uint, and
				// its owned stacks are appended after the blueprint entries.
				m_ItemInfoList.InsertRange(m_ItemInfoList.Count, DataUserManager.Singleton().GetItemDataManager().GetItemList((uint)a));
			}
		}

		fillItemlist();
	}


	/// <summary>
	/// Rebuilds the grid from m_ItemInfoList: every existing pane is destroyed, then one pane per
	/// entry is created, with its button id set to the entry's index.
	/// </summary>
	void fillItemlist()
	{
		GameObject tempItem;
		//清空itemlist的PartItemPane
		if(itemList.Count>0)
		{
			for(int i = 0, k =itemList.Count; i<k ; i++)
			{
				tempItem = itemList[i];
				// Unparenting first removes the pane from the grid at once, since Destroy only
				// takes effect at the end of the frame and Reposition would still lay it out.
				tempItem.transform.parent = null;
				Destroy(tempItem.gameObject);
				tempItem = null;
			}
			itemList.Clear();
		}


		if(m_ItemInfoList.Count > 0)
		{
			DataItemInfo info;
			for(int i = 0 ,k = m_ItemInfoList.Count; i < k; i++)
			{
				info = m_ItemInfoList[i];
				
				if(itemList.Count>i)
				{
					tempItem = itemList[i];
				}
				else
				{
					tempItem = CreateItem(i);
					itemList.Add(tempItem);
				}
				// Reset the flag so no entry starts highlighted; setSelectedInfo marks the chosen
				// one.
				info.isSelected = false;
				tempItem.GetComponent<PartItemPane2>().setButtonId(i);
				tempItem.GetComponent<PartItemPane2>().setInfo(info, m_data);
			}
			m_tipLabel_center.gameObject.SetActive(false);
		}
		else
		{
			m_tipLabel_center.gameObject.SetActive(true);
		}
		m_GridPrefab.GetComponent<UIGrid>().Reposition();
		// The first pane is selected automatically. With no panes the selection and materNum are
		// cleared, so fillBottom shows no added experience.
		if(itemList.Count > 0)
		{
			setSelectedInfo(itemList[0].GetComponent<PartItemPane2>());
		}
		else
		{
			materNum = 0;
			m_curItem = null;
			fillBottom();
		}
	}

	/// <summary>
	/// 获得空的itemInfo，用于显示材料不足和图纸不足
	/// </summary>
	/// <returns>The null item info.</returns>
	/// <param name="item_id">Item identifier.</param>
	DataItemInfo getNullItemInfo(uint item_id)
	{
		// Builds a zero-amount entry tied to a real item config, so the pane can still show the
		// item while marking it as not owned.
		DataItemInfo info = new DataItemInfo(new NotifyItemListElem());
		info.id = item_id;
		info.itemConfig = DataConfigItem.Singleton().getItemConfigInfo(info.id);
		info.elem.item_type_idx = info.id;
		info.elem.amount = 0;
		info.isSelected = false;
		return info;
	}

	/// <summary>
	/// 刷新信息
	/// </summary>
	void refreshInfo()
	{
		// Zeroing both the panel position and its clip offset returns the clipped scroll view to
		// its starting position.
		m_scrollPane.transform.localPosition = new Vector3 (0, 0, 0);
		m_scrollPane.GetComponent<UIPanel> ().clipOffset = new Vector2 (0, 0);
		// Drop the old highlight; a selection is made again when the list is rebuilt.
		if(m_curItem != null)
		{
			m_curItem.isSelected = false;
		}

		DataCarInfo userCar;
		// Equipped-part mode: reload the car by its unique id and build screenInfo.carInfo and a
		// separate m_carParameter from the same data. The arrows are shown because other slots can
		// be paged through.
		if (this.screenInfo.subItemInfo == null)
		{
			userCar = DataUserManager.Singleton().GetUserCarPort().GetCarDataWithUniID(screenInfo.carInfo.m_Data.m_UniID);
			screenInfo.carInfo.InitWithConfig(screenInfo.carInfo.mCarID, userCar, DataUserManager.Singleton().GetUserInfo().driversLv, 1f, true);

			m_carParameter = new GameCarParameter();
			m_carParameter.InitWithConfig(screenInfo.carInfo.mCarID, userCar, DataUserManager.Singleton().GetUserInfo().driversLv, 1f, true);

			m_euiqpedFlag.SetActive(true);

			m_btnLeft.SetActive(true);
			m_btnRight.SetActive(true);

			// If the slot lookup or config fetch throws, the error is logged and the method
			// returns before m_showSubUnitConfig and the labels are updated, so the previous
			// values stay on screen.
			try
			{
				m_data = screenInfo.carInfo.mSubUnitList[(uint)screenInfo.partPos];
				m_configItem = DataConfigItem.Singleton().getItemConfigInfo(m_data.m_ItemID);
			}
			catch(System.Exception ex)
			{
				Debug.LogError(ex.ToString());
				return;
			}
		}
		else
		{
			// Warehouse-item mode: the current car is the baseline, and the slot is SubType minus
			// one (SubType 3 gives slot 2). The arrows are hidden because there is no slot to page
			// through.
			userCar = DataUserManager.Singleton().GetUserCarPort().GetCurCarData();
			m_euiqpedFlag.SetActive(false);
			
			m_btnLeft.SetActive(false);
			m_btnRight.SetActive(false);
			
			screenInfo.carInfo = new GameCarParameter();
			screenInfo.carInfo.InitWithConfig(userCar.m_CarID, userCar, DataUserManager.Singleton().GetUserInfo().driversLv, 1f, true);

			screenInfo.partPos = (int)screenInfo.subItemInfo.itemConfig.SubType - 1;

			m_carParameter = new GameCarParameter();
			m_carParameter.InitWithConfig(userCar.m_CarID, userCar, DataUserManager.Singleton().GetUserInfo().driversLv, 1f, true);
            // Reload the item by its slot so amount and exp are current, then install it in that
            // slot of m_carParameter so the stats describe this item rather than the equipped
            // part.
            screenInfo.subItemInfo = ItemDataManager.Instance.GetItemInfo(screenInfo.subItemInfo.slot);
			m_carParameter.mSubUnitList[screenInfo.subItemInfo.itemConfig.SubType-1].UpdateSubUnit(screenInfo.subItemInfo.itemConfig.ID,screenInfo.subItemInfo.elem.exp);
			m_carParameter.UpdateSubUnitItem(screenInfo.subItemInfo.itemConfig.SubType - 1, screenInfo.subItemInfo.itemConfig.ID);
			m_data = m_carParameter.mSubUnitList[screenInfo.subItemInfo.itemConfig.SubType-1];
			m_configItem = screenInfo.subItemInfo.itemConfig;
		}

		//正常状态下显示下一级，进阶状态下显示本级
		if(m_curType == UpType.UpType_Star && m_data.m_UnitInfo.StarsUp_Paper_ID == 0)
		{
			m_showSubUnitConfig = DataConfigSubUnit.Singleton().getSubUnitConfigInfo (m_data.m_UnitInfo.StarUp_ID);
		}
		else if (m_curType == UpType.UpType_Grade && m_data.m_UnitInfo.StarsUp_Paper_ID != 0)
		{
			m_showSubUnitConfig = DataConfigSubUnit.Singleton().getSubUnitConfigInfo (m_data.m_UnitInfo.NextID);
		}
		else 
		{
			m_showSubUnitConfig = m_data.m_UnitInfo;
		}

		fillInfo();
	}
	/// <summary>
	/// 填充信息
	/// </summary>
	void fillInfo()
	{
		// Name, level and stars come from the item config, not from the sub-unit config.
		m_nameLabel.text = m_configItem.Name;
		m_lvLabel.text = "Lv"+m_configItem.Level;
		starScript.SetLevel (m_configItem.Stars,false,10);

		List<PartAttInfo> infoList = getAttInfoList();
		PartAttInfo info;
		// Only the first three attribute changes are shown; panes past the list length are hidden.
		// m_attPaneList needs at least three elements.
		for (int i = 0; i<3 ; i++)
		{
			if(infoList.Count > i)
			{
				info = infoList[i];
				m_attPaneList[i].gameObject.SetActive(true);
				m_attPaneList[i].setAttValue(info.name,info.old_val,info.new_val);
			}
			else
			{
				m_attPaneList[i].gameObject.SetActive(false);
			}
		}
		propPane.setInfo(m_configItem);
		fillBottom();
	}

	void checkPaperAndMaterEnough() {

	}

	/// <summary>
	/// 获得当前选中材料可增加的经验
	/// </summary>
	/// <returns>The exp add.</returns>
	int getExpAdd()
	{
		// Experience per unit times materNum, for example 50 per unit times 3 units gives 150;
		// zero when nothing is selected. The cast to int truncates a fractional value.
		int c = 0;
		if(m_curItem != null)
		{
			c = (int)m_curItem.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SWALLOW_UP_EXP) * materNum;
		}
		return c;
	}
	/// <summary>
	/// 设置选中的扣的info
	/// </summary>
	/// <param name="arg">Argument.</param>
	object setSelectedInfo(object arg)
	{
		// Installed as each pane's ClickFun, hence the object signature. For a part at a star step
		// it returns at once, so star mode never selects an entry or redraws the bottom here.
		if(m_data.m_UnitInfo.StarsUp_Paper_ID > 0)
		{
			return null;
		}
		PartItemPane2 info = arg as PartItemPane2;
		//判断按钮点击之前是否已有选中按钮
		if(m_showSubUnitConfig.StarsUp_Paper_Value > 0)
		{
			m_curItem = null;
			m_curItemPane = null;
		}
		else
		{
			// The previous pane is redrawn unselected; m_curItem and m_curItemPane are set and
			// cleared together, so m_curItem is present here.
			if(m_curItemPane != null)
			{
				m_curItem.isSelected = false;
				m_curItemPane.setInfo(m_curItem,m_data);
			}
			//设置新点击buuton为选中状态
			m_curItemPane = info;
			m_curItem = info.info;
			m_curItem.isSelected = true;
			m_curItemPane.setInfo(m_curItem, m_data);

			// Fewest units that reach the displayed config's LevelUp_EXP, capped by the stack
			// amount. Example: need 1000, have 730, 100 exp per unit gives 270, rounded up to 3;
			// with only 2 owned, materNum is 2.
			materNum = 0;
			int up = (int)m_showSubUnitConfig.LevelUp_EXP;
			int current = (int)m_carParameter.mSubUnitList[(uint)screenInfo.partPos].m_exp;
			int needExp = up - current;
			int materExp = (int)m_curItem.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SWALLOW_UP_EXP);
			materNum = (needExp % materExp == 0 ? needExp / materExp : needExp / materExp + 1);
			materNum = (int)m_curItem.elem.amount > materNum ? materNum : (int)m_curItem.elem.amount;
			m_costNumLabel.text = string.Empty + materNum;
		}
		fillBottom();
		return null;
	}

	/// <summary>
	/// 填充底部
	/// </summary>
	void fillBottom()
	{
		// Progress uses the part's current config, not the displayed one. Cost is PartUpCostNum
		// times the added exp, matching the coin check in reqUpGrade.
		int up = (int)m_data.m_UnitInfo.LevelUp_EXP;
		int current = (int)m_carParameter.mSubUnitList[(uint)screenInfo.partPos].m_exp;
		int add = getExpAdd ();

		m_costLabel.text = (DataConfigGame.PartUpCostNum * add).ToString();
		m_btnUpGradeLabel.text = Localization.Get ("PART_4");

		// The back bar first slides to full, which is what the star-step and max-level states
		// keep; the levelling branch slides it back to the real ratio.
		m_progressBar2.SlideTo(1, 8f);

		// Three states: at a star step there is no progress text; NextID 0 means the part is at
		// its last level; otherwise the part is levelling.
		if (m_data.m_UnitInfo.StarsUp_Paper_Value > 0)
		{
            checkPaperAndMaterEnough();
			m_progressLabel.text = string.Empty;
			m_btnUpGradeLabel.text = Localization.Get("PART_17");
		}
		else if (m_data.m_UnitInfo.NextID == 0)
		{
			m_progressLabel.text = Localization.Get("PART_27");
			m_btnUpGradeLabel.text = Localization.Get("PART_28");
		}
		else 
		{
			// Example: current 730, need 1000, adding 300: the back bar goes to 0.73, the front
			// bar to 1.03 clamped to 1, and the label shows 1030/1000 (not clamped) in NGUI colour
			// tags.
			float a = (float)current / (float)up;
			m_progressBar2.SlideTo(a,8f);
			a = (float)(add + current) / (float)up;

			if (a > 1) {
				a = 1;
			}
			m_progressBar1.SlideTo(a,8f);
			if(add > 0)
			{
				m_progressLabel.text = "[00ff00]" + (current + add) + "[eeeeee]/" + up;
			}
			else
			{
				m_progressLabel.text = current + "/" + up;
			}
		}
	}
	/// <summary>
	/// 获得当前属性项
	/// </summary>
	/// <returns>The att info.</returns>
	/// <param name="name">Name.</param>
	/// <param name="att_new">Att new.</param>
	/// <param name="att_olld">Att olld.</param>
	PartAttInfo getAttInfo(string name,float att_new , float att_olld)
	{
		// Bundles one attribute row for a PartAttPane: its label plus the value before and after
		// the upgrade.
		return new PartAttInfo () {name = name, new_val = att_new , old_val = att_olld};

	}
    /// <summary>
    /// Returns true when the player holds enough to attempt the action; otherwise it shows a
    /// one-button tip handled by OnUITipButtonClicked3. Mode is decided from m_data's config, which
    /// upSubunit guarantees equals the displayed one.
    /// </summary>
    private bool checkMater()
    {
        List<ItemConfigInfo> configList = new List<ItemConfigInfo>();
        if (m_data.m_UnitInfo.LevelUp_Param_ID_arr.Length > 1)//升级
        {
            // Grade mode passes if any listed entry has a nonzero amount; placeholders have zero,
            // so a list of only placeholders fails.
            if (m_ItemInfoList.Count > 0)
            {
                foreach (DataItemInfo info in m_ItemInfoList)
                {
                    if (info.elem.amount > 0)
                    {
                        return true;
                    }
                }
            }
            else{
                configList = DataConfigItem.Singleton().getItemConfigInfoByType(
                uint.Parse(m_data.m_UnitInfo.LevelUp_Param_ID_arr[0]),
                uint.Parse(m_data.m_UnitInfo.LevelUp_Param_ID_arr[1]));
            }
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("PART_2"), new string[] { Localization.Get("PART_51") }, null, OnUITipButtonClicked3, null));
        }
        else//升星
        {
            // Star mode: the blueprint count is checked against StarsUp_Paper_Value, and the total
            // across all unit IDs against StarsUp_Unit_Value. For example, needing 5 units while
            // holding 2 of one ID and 2 of another (4) fails.
            List<DataItemInfo> infoTemp = DataUserManager.Singleton().GetItemDataManager().GetItemList(m_data.m_UnitInfo.StarsUp_Paper_ID);

            int paperNum = DataUserManager.Singleton().GetItemDataManager().GetHasItemCount(m_data.m_UnitInfo.StarsUp_Paper_ID);
            if (paperNum < m_data.m_UnitInfo.StarsUp_Paper_Value)
            {
                configList.Add(DataConfigItem.Singleton().getItemConfigInfo(m_data.m_UnitInfo.StarsUp_Paper_ID));
            }

            int unitNum = 0;
            for (int i = 0, k = m_data.m_UnitInfo.StarsUp_Unit_ID_arr.Length; i < k; i++)
            {
                int a = int.Parse(m_data.m_UnitInfo.StarsUp_Unit_ID_arr[i]);
                unitNum += DataUserManager.Singleton().GetItemDataManager().GetHasItemCount((uint)a);
            }
            if (unitNum < m_data.m_UnitInfo.StarsUp_Unit_Value)
            {
                configList.Add(DataConfigItem.Singleton().getItemConfigInfo(uint.Parse(m_data.m_UnitInfo.StarsUp_Unit_ID_arr[0])));
            }
            // Any shortfall adds a config to configList; an empty list means both requirements are
            // met.
            if(configList.Count == 0)
            {
                return true;
            }
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("PART_16"), new string[] { Localization.Get("PART_51") }, null, OnUITipButtonClicked3, null));
        }
        return false;
    }

    /// <summary>
    /// Button 0 opens the lottery screen only when CanOpenLottery allows it; button 1 opens it
    /// unconditionally through a ShowUIInfo.
    /// </summary>
    void OnUITipButtonClicked3(int index, object obj = null)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)
        {
            if (LotteryDataManager.instance.CanOpenLottery())
            {
                this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UILottery2");
            }
        }
        else if (index == 1)
        {
            ShowUIInfo showUIData = new ShowUIInfo();
            showUIData.UIName = "UILottery2";
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIData);
        }
    }
    /// <summary>
	/// 请求升星
	/// </summary>
	void reqUpStar(){
		// Star-step request. A warehouse item is addressed by the player's char id, the warehouse
		// group and its slot; an equipped part by the car's unique id, the parts group and
		// partPos.
		ItemCompose itemCompose = new ItemCompose();
		itemCompose.levelup_type = PartActionTypeLevelUpType.PART_ACTION_TYPE_LEVELUP_STEP;
        if (screenInfo.subItemInfo != null)
        {
            itemCompose.unit_id = new zenvodor.app.unit.UnitID();
            itemCompose.unit_id.type = zenvodor.app.unit.UnitType.UNITTYPE_PLAYER;
            itemCompose.unit_id.innerUnion.player.char_idx = DataUserManager.Singleton().GetUserInfo().ID;
            itemCompose.group = ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE;
            itemCompose.index = screenInfo.subItemInfo.slot;
        }
        else
        {
            itemCompose.unit_id = new zenvodor.app.unit.UnitID();
            itemCompose.unit_id.type = zenvodor.app.unit.UnitType.UNITTYPE_CAR;
            itemCompose.unit_id.innerUnion.car.car_idx = screenInfo.carInfo.m_Data.m_UniID;
            itemCompose.group = ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_PARTS;
            itemCompose.index = (ushort)screenInfo.partPos;
        }
		itemCompose.list = new System.Collections.ArrayList();

		PartsCompostElem partsNumber;
		DataItemInfo dataInfo;
		int s = 0;
		// Non-blueprint entries, in list order, give whole stacks until the running total s
		// reaches StarsUp_Unit_Value, and the last stack gives only the remainder. Example: need 5
		// from stacks 2, 2, 3 gives counts 2, 2, 1.
		for(int i = 0,k = m_ItemInfoList.Count; i<k ; i++)
		{
			dataInfo = m_ItemInfoList[i];
			if(dataInfo.itemConfig.ID != m_data.m_UnitInfo.StarsUp_Paper_ID)
			{
				partsNumber = new PartsCompostElem();
				partsNumber.consume_part_group_idx = ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE;
				partsNumber.consume_part_slot_idx = dataInfo.elem.slot_idx;
				if(s + dataInfo.elem.amount >= m_data.m_UnitInfo.StarsUp_Unit_Value)
				{
					partsNumber.count = (ushort)(m_data.m_UnitInfo.StarsUp_Unit_Value - s);
                    itemCompose.list.Add(partsNumber);
                    break;
				}
				else
				{
					partsNumber.count = (ushort)dataInfo.elem.amount;
					itemCompose.list.Add(partsNumber);
					s += (int)dataInfo.elem.amount;
                }
			}
		}
		// s is reset so the blueprint entries are counted the same way against
		// StarsUp_Paper_Value.
		s = 0;
		for(int i = 0, k = m_ItemInfoList.Count; i<k ; i++)
		{
			dataInfo = m_ItemInfoList[i];
			if(dataInfo.itemConfig.ID == m_data.m_UnitInfo.StarsUp_Paper_ID)
			{
				partsNumber = new PartsCompostElem();
				partsNumber.consume_part_group_idx = ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE;
				partsNumber.consume_part_slot_idx = dataInfo.elem.slot_idx;
				if(s + dataInfo.elem.amount >= m_data.m_UnitInfo.StarsUp_Paper_Value)
				{
					partsNumber.count = (ushort)(m_data.m_UnitInfo.StarsUp_Paper_Value - s);
					itemCompose.list.Add(partsNumber);
                    break;
				}
				else
				{
					partsNumber.count = (ushort)dataInfo.elem.amount;
					itemCompose.list.Add(partsNumber);
					s += (int)dataInfo.elem.amount;
                }
			}
		}
		// The request is serialized before it is sent on the kMSGIDX_REQ_ITEM_UNEQUIP event id.
		itemCompose.ToBin();
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_UNEQUIP, itemCompose);
	}
	/// <summary>
	/// 请求升级
	/// </summary>
	void reqUpGrade()
	{
		
		// An empty list sends nothing. The request then has one consume entry, the selected stack
		// with materNum units, so m_curItem must be set.
		if(m_ItemInfoList.Count == 0)
		{
			return ;
		}
		ItemCompose itemCompose = new ItemCompose();
		itemCompose.levelup_type = PartActionTypeLevelUpType.PART_ACTION_TYPE_LEVELUP_EXP;
        if (screenInfo.subItemInfo != null)
        {
            itemCompose.unit_id = new zenvodor.app.unit.UnitID();
            itemCompose.unit_id.type = zenvodor.app.unit.UnitType.UNITTYPE_PLAYER;
            itemCompose.unit_id.innerUnion.player.char_idx = DataUserManager.Singleton().GetUserInfo().ID;
            itemCompose.group = ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE;
            itemCompose.index = screenInfo.subItemInfo.slot;
        }
        else
        {
            itemCompose.unit_id = new zenvodor.app.unit.UnitID();
            itemCompose.unit_id.type = zenvodor.app.unit.UnitType.UNITTYPE_CAR;
            itemCompose.unit_id.innerUnion.car.car_idx = screenInfo.carInfo.m_Data.m_UniID;
            itemCompose.group = ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_PARTS;
            itemCompose.index = (ushort)screenInfo.partPos;
        }
		itemCompose.list = new System.Collections.ArrayList();

		PartsCompostElem partsNumber = new PartsCompostElem();
		partsNumber.consume_part_group_idx = ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE;
		partsNumber.consume_part_slot_idx = m_curItem.elem.slot_idx;
		partsNumber.count = (ushort)materNum;
		itemCompose.list.Add (partsNumber);

		// s is the exp gained, and the coins needed are s times PartUpCostNum; for example 150 exp
		// at a cost of 10 needs 1500 coins. When coins are short, a buy tip replaces the request.
		int s = 0;
		s += (int)((long)m_curItem.itemConfig.FunctionValue(ItemFunctionType.ITEM_FUN_TYPE_SWALLOW_UP_EXP)*materNum);
		//升级零件消耗金钱
		if (DataUserManager.Singleton().GetUserInfo().CoinCount < (ulong)(s * DataConfigGame.PartUpCostNum)) {
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"),Localization.Get("SHOP_21")
				,new string[]{Localization.Get("COMMON_BUY")}, null, this.OnUITipButtonClicked1, null, true, true));
				return;
		}  
			

		itemCompose.ToBin();
		SendEvent (GameEvent.WebEvent.kMSGIDX_REQ_ITEM_UNEQUIP, itemCompose);
	}

	//点击事件
	void OnUITipButtonClicked1(int index, object vObj)
	{
		LogManager.Log("点击了按钮" + index);
		if (index == 0)
		{
			ShowUIInfo showUIData = new ShowUIInfo();
			showUIData.UIName = "UIShop";
			showUIData.pSender = (uint)ShopType.Shop_Gold;
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIData);
		}
	}
	/// <summary>
	/// 获得材料的字典
	/// </summary>
	/// <returns>The selected dic.</returns>
	Dictionary<int,DataItemInfo> getSelectedDic()
	{
		Dictionary<int,DataItemInfo> itemDic = new Dictionary<int,DataItemInfo>();
		return itemDic;
	}

	/// <summary>
	/// 获得属性列表
	/// </summary>
	/// <returns>The att info list.</returns>
	List<PartAttInfo> getAttInfoList()
	{
		// Builds a second car with this slot advanced to NextID and compares its stats with
		// m_carParameter. Values are rounded to four places through decimal, and only stats that
		// differ become rows, in a fixed order.
		float att_new = 0;
		float att_olld = 0;
		List<PartAttInfo> list_att = new List<PartAttInfo>();
		
		PartAttInfo infoTemp;
        
        GameCarParameter carInfoCompare = new GameCarParameter();
        // m_carParameter's slot is set back to the part's own config, and the comparison car is
        // built from its data, so both start from the same car.
        m_carParameter.UpdateSubUnitItem((uint)screenInfo.partPos, m_data.m_UnitInfo.ID); //降级时用这个方法 重设当前的
        carInfoCompare.InitWithConfig(m_carParameter.m_Data.m_CarID, m_carParameter.m_Data, DataUserManager.Singleton().GetUserInfo().driversLv, 1f, true);
        if (m_data.m_UnitInfo.NextID > 0)
        {
            carInfoCompare.UpdateSubUnitItem((uint)screenInfo.partPos, m_data.m_UnitInfo.NextID); //升级时用这个方法 重设升了一级的
        }

        att_new = (float)System.Math.Round((decimal)carInfoCompare.GetTimeWithSpeed(100f), 4);
        att_olld = (float)System.Math.Round((decimal)m_carParameter.GetTimeWithSpeed(100f), 4);
		if(att_new != att_olld)
		{
			infoTemp = getAttInfo(Localization.Get("PART_18"),att_new,att_olld);
			list_att.Add(infoTemp);
		}
        att_new = (float)System.Math.Round((decimal)carInfoCompare.GetMaxHP(), 4);
        att_olld = (float)System.Math.Round((decimal)m_carParameter.GetMaxHP(), 4);
		if(att_new != att_olld)
		{
			infoTemp = getAttInfo(Localization.Get("PART_19"),att_new,att_olld);
			list_att.Add(infoTemp);
		}
        att_new = (float)System.Math.Round((decimal)carInfoCompare.GetMaxSpeed(), 4);
        att_olld = (float)System.Math.Round((decimal)m_carParameter.GetMaxSpeed(), 4);
		if(att_new != att_olld)
		{
			infoTemp = getAttInfo(Localization.Get("PART_20"),att_new,att_olld);
			list_att.Add(infoTemp);
		}

        // The N2O row reads N2OAdd straight from sub-unit configs rather than from computed stats;
        // a missing config counts as 0.
        SubUnitConfigInfo subunitConfig = DataConfigSubUnit.Singleton().getSubUnitConfigInfo(carInfoCompare.m_Data.m_SubUnit[screenInfo.partPos].m_ID);
        if (subunitConfig != null)
        {
            subunitConfig = DataConfigSubUnit.Singleton().getSubUnitConfigInfo(subunitConfig.NextID);
            att_new = subunitConfig != null ? subunitConfig.N2OAdd : 0f;
            subunitConfig = DataConfigSubUnit.Singleton().getSubUnitConfigInfo(m_carParameter.m_Data.m_SubUnit[screenInfo.partPos].m_ID);
            att_olld = subunitConfig != null ? subunitConfig.N2OAdd : 0f;

            if (att_new != att_olld) {
                infoTemp = getAttInfo(Localization.Get("PART_21"), att_new, att_olld);
                list_att.Add(infoTemp);
            }
        }

        att_new = (float)System.Math.Round((decimal)carInfoCompare.GetNo2SpeedUp(0), 4);
        att_olld = (float)System.Math.Round((decimal)m_carParameter.GetNo2SpeedUp(0), 4);
		if(att_new != att_olld)
		{
			infoTemp = getAttInfo(Localization.Get("PART_22"),att_new,att_olld);
			list_att.Add(infoTemp);
		}
        att_new = (float)System.Math.Round((decimal)carInfoCompare.GetNo2MaxSpeed(1), 4);
        att_olld = (float)System.Math.Round((decimal)m_carParameter.GetNo2MaxSpeed(1), 4);
		if(att_new != att_olld)
		{
			infoTemp = getAttInfo(Localization.Get("PART_23"),att_new,att_olld);
			list_att.Add(infoTemp);
		}
        carInfoCompare.UpdateSubUnitItem((uint)screenInfo.partPos, m_data.m_UnitInfo.ID); //compare用完之后重设回原来状态
        return list_att;
	}

	/// <summary>
	/// 创建静态可用的item
	/// </summary>
	/// <returns>The item.</returns>
	GameObject CreateItem(int index = 0)
	{
		// Instantiates a pane under the grid, gives it the grid's layer so the grid's camera draws
		// it, resets its local transform, and routes its clicks to setSelectedInfo.
		GameObject item = (GameObject)GameObject.Instantiate(this.m_ItemPrefab);
		item.transform.parent = m_GridPrefab.transform;
        NGUITools.SetLayer(item, m_GridPrefab.gameObject.layer);
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one;
		item.GetComponent<PartItemPane2>().ClickFun = setSelectedInfo;

		return item;
	}
	/// <summary>
	/// 升级tab按钮事件
	/// </summary>
	public void OnUpGradeTabClicked()
	{
		LogManager.Log("选中的升级");
	    m_upStarBtn.SetActive(false);
	    m_upGradePane.SetActive(true);
	    if (m_curType != UpType.UpType_Grade)
	    {
            m_curType = UpType.UpType_Grade;
            refreshInfo();
            refreshItemList();
	    }
	}
	/// <summary>
	/// 升星tab按钮事件
	/// </summary>
	public void OnUpStarTabClicked()
	{
		// Mirror of the grade tab handler: show the star button, hide the grade pane, and refresh
		// only on a mode change.
		LogManager.Log("选中的升星");
	    m_upStarBtn.SetActive(true);
	    m_upGradePane.SetActive(false);
        if (m_curType != UpType.UpType_Star)
        {
            m_curType = UpType.UpType_Star;
            refreshInfo();
            refreshItemList();
        }
	}
	/// <summary>
	/// 按键 按钮事件，升级
	/// </summary>
	public void OnUpGradeBtnClicked()
	{
		LogManager.Log("点击升级");

		upSubunit();
	}
	/// <summary>
	/// 按键 按钮事件，升星
	/// </summary>
	public void OnUpStarBtnClicked()
	{
		LogManager.Log("点击升星");
		upSubunit();
	}

	/// <summary>
	/// Shared by both action buttons. A mismatched display shows a tip: for a displayed config at a
	/// star step, PART_64 formatted with that config's item level; otherwise PART_65.
	/// </summary>
	void upSubunit()
	{
		if( this.m_showSubUnitConfig != this.m_data.m_UnitInfo )
		{
			string _message = Localization.Get("PART_65");
			if ( this.m_showSubUnitConfig.StarsUp_Paper_ID != 0 )
			{
                _message = Localization.Get("PART_64"); 
				ItemConfigInfo _itemConfig = DataConfigItem.Singleton().getItemConfigInfo( this.m_showSubUnitConfig.ID );
                _message = string.Format(_message, _itemConfig.Level);
			}
			
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), _message, new string[]{Localization.Get("UITIP_SUBMIT")}, null, null, null, true, true));
			return ;
		}
		
		if (!checkMater())
			return ;
		// After checkMater passes, the action depends on the part's own config: star step, last
		// level (leave the screen), or exp level-up.
		if (m_data.m_UnitInfo.StarsUp_Paper_Value > 0)
		{
			//升星
			reqUpStar();
		}
		else if (m_data.m_UnitInfo.NextID == 0)
		{
			//这个是最大级 就返回
			OnClickReturn();
		}
		else
		{
			//升级
			reqUpGrade();
		}
	}

    //点击事件
	public void OnBtnAddClicked()
	{
		LogManager.Log("点击加按钮");
		if (m_curItem != null)
		{
            // materNum is read back from the label, so the label is the stored count; int.Parse
            // throws if the label is not numeric. The increment is capped at the stack amount.
            materNum = int.Parse(m_costNumLabel.text);

			if((long)m_curItem.elem.amount > materNum)
			{
				materNum++;
				m_costNumLabel.text = materNum + string.Empty;
				fillBottom();
			}
		}
	}
	
	public void OnBtnReduceClicked()
	{
		LogManager.Log("点击减按钮");
		
		if (m_curItem != null)
		{
            // Same as the add button, but the count stops at zero.
            materNum = int.Parse(m_costNumLabel.text);
			if (materNum > 0)
			{
				materNum--;
				m_costNumLabel.text = materNum + string.Empty;
				fillBottom();
			}
		}
	}
	/// <summary>
	/// 左翻页
	/// </summary>
	public void OnBtnLeftClicked()
	{
		LogManager.Log("点击左翻页按钮");
        //左=当前插槽-1，如果是空，=5 循环 
		if (this.screenInfo.subItemInfo == null)
		{
			int _cur_type = screenInfo.partPos;
			for(int j = _cur_type ; j >= 0 ; --j)
			{
				if(this.screenInfo.carInfo.m_Data.m_SubUnit.ContainsKey(j) && this.screenInfo.carInfo.m_Data.m_SubUnit[j].m_ID > 0)
				{
					if (j != _cur_type)
					{
						screenInfo.partPos = j;
						//切换后selected变空
						m_curItem = null;
						m_curItemPane = null;
						refreshInfo();
                        changeTab();
						refreshItemList();
						return ;
					}
				}
			}
			
			for(int i = 5 ; i >= _cur_type ; --i)
			{
				if(this.screenInfo.carInfo.m_Data.m_SubUnit.ContainsKey(i) && this.screenInfo.carInfo.m_Data.m_SubUnit[i].m_ID > 0)
				{
					if (i != _cur_type)
					{
						screenInfo.partPos = i;
						//切换后selected变空
						m_curItem = null;
						m_curItemPane = null;
						refreshInfo();
                        changeTab();
						refreshItemList();
						return ;
					}
				}
			}
		}
	}
	/// <summary>
	/// 右翻页
	/// </summary>
	public void OnBtnRightClicked()
	{
		LogManager.Log("点击右翻页按钮");
        //右=当前插槽++ 如果是空就=0 循环
		if (this.screenInfo.subItemInfo == null)
		{
			int _cur_type = screenInfo.partPos;
			for(int j = _cur_type ; j <= 5 ; ++j)
			{
				if(this.screenInfo.carInfo.m_Data.m_SubUnit.ContainsKey(j) && this.screenInfo.carInfo.m_Data.m_SubUnit[j].m_ID > 0)
				{
					if (j != _cur_type)
					{
						screenInfo.partPos = j;
						//切换后selected变空
						m_curItem = null;
						m_curItemPane = null;
						refreshInfo();
                        changeTab();
						refreshItemList();
						return ;
					}
				}
			}
			
			for(int i = 0 ; i <= _cur_type ; ++i)
			{
				if(this.screenInfo.carInfo.m_Data.m_SubUnit.ContainsKey(i) && this.screenInfo.carInfo.m_Data.m_SubUnit[i].m_ID > 0)
				{
					if (i != _cur_type)
					{
						screenInfo.partPos = i;
						//切换后selected变空
						m_curItem = null;
						m_curItemPane = null;
						refreshInfo();
                        changeTab();
						refreshItemList();
						return ;
					}
				}
			}
		}
	}

    public override void ShowUI(object pSender)
    {
		base.ShowUI(pSender);
		// A null sender keeps the previous screenInfo; a sender of another type makes it null
		// through the as cast.
		if (pSender == null) {
			return;
		}
		
		screenInfo = pSender as PartScreenParamInfo;
    }

    public override void HideUI(string Name)
    {
		base.HideUI(Name);
    }

    /// <summary>
    /// 返回按键
    /// </summary>
    void OnClickReturn()
    {
        LogManager.Log("返回！");
		ShowUIInfo showUIData = new ShowUIInfo ();
		if (screenInfo != null &&  this.screenInfo.subItemInfo == null)
		{
			showUIData.UIName = "UIUpdateCarInterface";
			showUIData.pSender = screenInfo;
			SendEvent (GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIData);
		}
		else
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIPartUpGrade2");
			showUIData.UIName = "UIPack";
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIData);
		}
	}
}
