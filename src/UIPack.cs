/*
 * Inventory screen that lists items in horizontally swiped pages of PAGE_SHOW_NUM each. The list
 * is filtered either by the tab-chosen category m_sort or, when ShowUI receives a
 * ShowPackAndBackInfo with nonzero main and sub types, by those types, which also locks the tabs.
 * A tab change rebuilds the list and page count in CheckShow and lays out pages in CreatePage.
 * Swiping recycles page objects in CheckPage, and pages are identified only by their "page"+index
 * object names. Server results refresh the list or open a reward screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;

public class UIPack : UIBase {
	/// <summary>
	/// Items per page; for example, 13 items give CeilToInt(13/6) = 3 pages.
	/// </summary>
	public const int PAGE_SHOW_NUM = 6;
	private const int MAX_COL = 2;
	private const int MAX_ROW = 4;

	public GameObject m_scrollView;
	public UIPackPage PagePrefab;
	public GameObject m_nothingTip;
	public UILabel m_txtItemNum;
	public UILabel m_txtTip;

	public ShowCurrentPagePointsControl m_showPageScript;

	List<DataItemInfo> m_itemList = new List<DataItemInfo> ();

	private uint m_mainType;
	private uint m_subType;
	private uint m_sort;	//分类

	/// <summary>
	/// Pooled page objects. CreatePage and UpdateList key them by window slot, while CheckPage
	/// stores pages it creates under their page number.
	/// </summary>
	private Dictionary<int, UIPackPage> m_pageDic = new Dictionary<int, UIPackPage> ();
	private int m_maxPage;
	private int m_curPage;
	/// <summary>
	/// Page index at the last CheckPage run, compared with m_curPage to tell the swipe direction.
	/// </summary>
	private int m_beforePage;
	/// <summary>
	/// Set by CheckShow when the current page was clamped after the list shrank; UpdateList clears
	/// it and centers on the clamped page.
	/// </summary>
	private bool changeCurPage;

	private UICenterOnChild m_CenterOnChild; //组件
	private List<Transform> m_transPage = new List<Transform>();
	private int m_itemCount;

	/// <summary>
	/// Caller context; it also chooses between equip-on-click and use-on-click and sets where
	/// OnClickReturn goes.
	/// </summary>
	private ShowPackAndBackInfo m_saveInfo = null;		//记录页面信息
	private DataItemInfo m_curInfo = null;				//按了哪个item(等级都是一起的)

	private bool isSift = false;						//是否是筛选

	public UIToggle[] m_togList;
	private Dictionary<uint, UIToggle> m_togDic = new Dictionary<uint, UIToggle> ();

	private UIToggle m_curUIToggle;

	private List<uint> m_togKey = new List<uint>();

	void Awake()
	{
		// Maps m_togList positions to sort values, in the same order as the tab names in
		// OnToggleValueChange: 0, 5, 1, 2, 4. OnEnable indexes this list for every toggle, so at
		// most five toggles can be assigned.
		m_togKey.Add (0);
		m_togKey.Add (5);
		m_togKey.Add (1);
		m_togKey.Add (2);
		m_togKey.Add (4);
	}

	void Start () {
		SetTitle(Localization.Get("TITLE_3"));

		// page turning
		m_showPageScript.ChangePage = OnClickChangePage;
		m_showPageScript.ShowSwitchButton = true;						
		m_showPageScript.PageCount = 0;

		m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>(); //组件

		m_CenterOnChild.OnCenterChanged = new UICenterOnChild.OnCenterChangedDelegate(OnChangePage); //组件

		//筛选背包
		if (isSift) {
			List<ItemConfigInfo> cfgList = DataConfigItem.Singleton ().getItemConfigInfoByType (m_mainType, m_subType);
			if (cfgList != null && cfgList.Count >0 ) {
				ItemConfigInfo info = cfgList[0];
				if(info != null)
				{
					m_sort = info.ParamType;
					CanClickTog = false;
				}
			}
		}
		
		UIToggle tog;
		// m_togDic is filled in OnEnable, which Unity runs before Start. Turning on the matching
		// toggle lets OnToggleValueChange build the first list; if no toggle is registered for
		// m_sort, nothing is selected here.
		if (m_togDic.TryGetValue (m_sort, out tog))
			tog.value = true;
	}

	void OnEnable()
	{
		// Registers the server result handlers and tab callbacks, and records each toggle under
		// its sort value from m_togKey.
		InitButtonMessage (transform);
		RegistEvent (GameEvent.WebEvent.kMSGIDX_REP_ITEM_OPERATION_RESULT, OnItemOperationResult);
		RegistEvent (GameEvent.WebEvent.kMSGIDX_REP_CHEST_EFFECT_LIST, OnHandleReceiveChestEfeectList);
		RegistEvent (GameEvent.WebEvent.kMSGIDX_REP_INDIANA_RESULT, OnHandleRepIndianaResult);
		for (int i = 0; i < m_togList.Length; i++) {
			UIToggle tog = m_togList[i];
			tog.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;
			EventDelegate.Add(tog.onChange, this.OnToggleValueChange);
            m_togDic[m_togKey[i]] = tog;
		}
	}
	
	void OnDisable()
	{
		// Removes every registration made in OnEnable.
		UnRegistEvent (GameEvent.WebEvent.kMSGIDX_REP_ITEM_OPERATION_RESULT, OnItemOperationResult);
		UnRegistEvent (GameEvent.WebEvent.kMSGIDX_REP_CHEST_EFFECT_LIST, OnHandleReceiveChestEfeectList);
		UnRegistEvent (GameEvent.WebEvent.kMSGIDX_REP_INDIANA_RESULT, OnHandleRepIndianaResult);
		for (int i = 0; i < m_togList.Length; i++) {
			UIToggle tog = m_togList[i];
			EventDelegate.Remove(tog.onChange, this.OnToggleValueChange);
		}
	}

	public override void ShowUI (object pSender)
	{
		base.ShowUI (pSender);
		if (pSender is ShowPackAndBackInfo) {
			m_saveInfo = pSender as ShowPackAndBackInfo;
			// A payload with a zero main or sub type is still kept in m_saveInfo for return
			// navigation, but the list then stays filtered by tab.
			if(m_saveInfo != null && m_saveInfo.mainType != 0 && m_saveInfo.subType != 0)
			{
				m_mainType = (uint)m_saveInfo.mainType;
				m_subType = (uint)m_saveInfo.subType;

				isSift = true;
			}
		}
	}

	void CheckShow()
	{
		CreateItemDataList ();
		ShowPackInfo();

		// Page count is rounded up, and toggleSpan is 1600 divided by the page count, clamped to
		// 30..100. For example, 3 pages give 533, clamped to 100, and 40 pages give 40. With no
		// items the count is 0 and the span is left alone. If the current page is past the new
		// last page, it is clamped and changeCurPage is set.
		int nextMaxPage = Mathf.CeilToInt(m_itemCount / (float)PAGE_SHOW_NUM);
		if (nextMaxPage != m_maxPage) {
			m_maxPage = nextMaxPage;
			if (m_maxPage != 0) {
				m_showPageScript.toggleSpan = Mathf.Min(100f, Mathf.Max(30f, 1600f / m_maxPage));
			}
			m_showPageScript.PageCount = m_maxPage;
			if (m_curPage >= m_maxPage) {
				m_curPage = Mathf.Max(0, m_maxPage - 1);
				changeCurPage = true;
			}
			m_showPageScript.CurrentPage = m_curPage;
		}
	}

	void CreateItemDataList() {
		//status
		if(m_saveInfo != null && m_saveInfo.mainType != 0 && m_saveInfo.subType != 0)
		{
			//默认升级和选择配件也是进这边
			m_itemList = DataUserManager.Singleton().GetItemDataManager().GetItemList(m_mainType,m_subType);
		}else
		{
			m_itemList = DataUserManager.Singleton().GetItemDataManager().GetItemListBySort(m_sort);
		}

		m_itemCount = m_itemList.Count;
	}

	void ShowPackInfo() {
		// allNum counts the whole inventory, so the empty tip shows only when the bag is
		// completely empty, not when just the chosen category is. The count label shows the
		// filtered count against a fixed 100.
		int allNum = DataUserManager.Singleton().GetItemDataManager().GetItemCount();
		
		m_txtItemNum.text = string.Format(Localization.Get("ITEM_23"),m_itemCount,100);
		m_nothingTip.SetActive(allNum == 0);
		m_txtTip.text = Localization.Get("PACK_1");
		// The usage tip is shown only for sort 0 and 5.
		m_txtTip.gameObject.SetActive ((m_sort ==0 ||m_sort == 5));	//消耗使用道具时才有提示
	}

	/// <summary>
	/// Hides all pooled pages and lays out pages 0 to 2, or fewer when there are fewer pages, 2500
	/// units apart, always starting from page 0.
	/// </summary>
	void CreatePage() {
		HideList();
		m_transPage.Clear();
		if (m_maxPage <= 0)
			return;

		UIPackPage page = null;
		for (int i = 0; i < 3; i++) {
			if (i >= m_maxPage)
				continue;
			if (!m_pageDic.TryGetValue(i, out page)) {
				page = CreateNewGrid();
				m_pageDic[i] = page;
			}
			page.name = "page" + i;
			page.gameObject.SetActive(true);
			page.m_clickFun = OnClickItem;
			page.m_page = i;
			page.m_itemList = m_itemList;
			page.transform.localPosition = new Vector3(2500 * i, -45, 0);

			page.Show();
			m_transPage.Add(page.transform);
		}

		m_CenterOnChild.mTrans = m_transPage;
		m_CenterOnChild.Recenter();
	}

	private void HideList() {
		foreach (int item in m_pageDic.Keys) {
			m_pageDic[item].gameObject.SetActive(false);
			m_pageDic[item].transform.localPosition = new Vector3(0, 0, 0);
		}
	}

	void UpdateList()
	{
		HideList();
		m_transPage.Clear();
		if (m_maxPage <= 0)
			return;

		UIPackPage page = null;
		int index = 0;
		// Chooses a window of up to three pages around m_curPage: the last page uses offsets
		// -2..0, the first page 0..2, and any other page -1..1. With 5 pages, page 4 shows 2, 3,
		// 4, page 0 shows 0, 1, 2, and page 2 shows 1, 2, 3. A single page shows only page 0.
		int start = m_curPage + 1 == m_maxPage ? -2 : m_curPage == 0 ? 0 : -1;
		for (int i = 0, j = start; i < 3; i++, j++) {
			int wantIndex = m_curPage + j;
			if (wantIndex < 0 || wantIndex >= m_maxPage)
				continue;
			// Pooled objects are reused by window slot, so a slot's object may now show a
			// different page number.
			if (!m_pageDic.TryGetValue(index, out page)) {
				page = CreateNewGrid();
				m_pageDic[index] = page;
			}
			page.name = "page" + wantIndex;
			page.gameObject.SetActive(true);
			page.m_clickFun = OnClickItem;
			page.m_page = wantIndex;
			page.m_itemList = m_itemList;
			page.transform.localPosition = new Vector3(2500 * wantIndex, -45, 0);
			page.Show();
			m_transPage.Add(page.transform);
			index ++;
		}
		m_CenterOnChild.mTrans = m_transPage;
		m_CenterOnChild.Recenter();
		
		if (changeCurPage) {
			changeCurPage = false;
			OnClickChangePage(m_curPage);
		}
	}

	// create a item grid
	UIPackPage CreateNewGrid() {
		// New pages are parented under the scroll view and moved to its layer so they render and
		// scroll with it.
		UIPackPage page = (UIPackPage)UnityEngine.Object.Instantiate(PagePrefab);
		GameObjectTool.AttachToFatherWithRestore(page.gameObject, m_scrollView.gameObject);
		NGUITools.SetLayer(page.gameObject, m_scrollView.layer);
		return page;
	}

	object OnClickItem(object arg) {
		UIPackItem item = arg as UIPackItem;
		if (item == null || item.info == null)
			return null;
		
		m_curInfo = item.info;

		// In sift mode only parts react, and they are equipped to the caller's car; other items do
		// nothing.
		if(m_saveInfo != null && m_saveInfo.mainType != 0 && m_saveInfo.subType != 0)
		{
			if(m_curInfo.isPart)
			{
				OnEquip();
			}
		}else
		{
			// Banned items only show a tip naming the item.
			if (m_curInfo.isBanInPack) {
				string str = string.Format(Localization.Get("ITEM_10"),m_curInfo.itemConfig.colorName);
				TipManager.Instance.ShowTip(str, null, null, null);
				return null;
			}

			if(m_curInfo.isChest || m_curInfo.isUseToCharacter)
			{
				ItemDataManager.Instance.ReqUseItem(m_curInfo, 1, true);
			}else if(m_curInfo.itemConfig.SubType == 27)
			{
				ItemDataManager.Instance.CheckItemToCar(m_curInfo);
			}else
			{
				ShowUIInfo info = new ShowUIInfo();
				// Mergeable items with a compose config open the compose box; all others open the
				// info box with the item as payload.
				if(m_curInfo.CanMerge)
				{
					ComposeConfigInfo composeInfo = DataConfigCompose.Singleton().getConfigInfo(m_curInfo.itemConfig.ID);
					if(composeInfo == null)
					{
						info.UIName = "UIItemInfoBox";
					}else
					{
						info.UIName = "UIItemComposeBox";
					}

				}else
				{
					info.UIName = "UIItemInfoBox";
				}

				info.pSender = m_curInfo;
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
			}
		}

		return null;
	}
	
	void OnChangePage(GameObject arg) {
		// Reads the page number from the name after the "page" prefix, so "page7" gives 7; this
		// relies on the naming in CreatePage, UpdateList and AddChildToScrollView.
		int page = int.Parse(arg.name.Substring(4));
		if (page == m_curPage || page >= m_maxPage)
			return;
		m_curPage = page;
		m_showPageScript.CurrentPage = m_curPage;
		CheckPage();
	}

	/// <summary>
	/// Keeps a neighbour page ready after a swipe. Going from page 1 to 2 with 5 pages, the object
	/// named page0 is renamed page3, moved to x 7500, re-shown and moved to the end of the center
	/// list. If no object is then named page3, one is pulled from the pool or created. Going
	/// backward, the page past the old one becomes current-1 and is moved to the front.
	/// </summary>
	void CheckPage()
	{
		if (m_beforePage == m_curPage)
			return;

		// GameObject.Find resolves this full hierarchy path and finds only active objects, so page
		// names and the scene hierarchy must match it.
		string pageName = "UIPack/Panel/MainPanel/ScrollView/page";
		if (m_curPage > m_beforePage) {
			int toIndex = m_curPage + 1;
			if (toIndex < m_maxPage) {
				GameObject pageObj = GameObject.Find(pageName + (m_beforePage - 1));
				if(pageObj != null)
				{
					UIPackPage ui_Page = pageObj.GetComponent<UIPackPage>();
					if(ui_Page != null)
					{
						ui_Page.m_page = toIndex;
						AddChildToScrollView(ui_Page,toIndex);
						ui_Page.Show();
						
						int listIndex = m_transPage.IndexOf(ui_Page.transform);
						if(listIndex != -1)
						{
							m_transPage.RemoveAt(listIndex);
							m_transPage.Add(ui_Page.transform);
							m_CenterOnChild.mTrans = m_transPage;
						}
					}
				}

				GameObject newObj = GameObject.Find(pageName + toIndex);
				if(newObj == null)
				{
					UIPackPage newPage;
					if (!m_pageDic.TryGetValue(toIndex, out newPage)) {
						newPage = CreateNewGrid();
					}

					AddChildToScrollView(newPage,toIndex);
					newPage.gameObject.SetActive(true);
					newPage.m_clickFun = OnClickItem;
					newPage.m_page = toIndex;
					newPage.m_itemList = m_itemList;
					
					newPage.Show();
					m_pageDic[toIndex] = newPage;
					m_transPage.Add(newPage.transform);
					m_CenterOnChild.mTrans = m_transPage;
				}
			}
		} else {
			int toIndex = m_curPage - 1;
			if (toIndex >= 0) {
				GameObject pageObj = GameObject.Find(pageName + (m_beforePage+1));
				if(pageObj != null)
				{
					UIPackPage ui_Page = pageObj.GetComponent<UIPackPage>();
					if(ui_Page != null)
					{
						ui_Page.m_page = toIndex;
						AddChildToScrollView(ui_Page,toIndex);
						ui_Page.Show();
						
						int listIndex = m_transPage.IndexOf(ui_Page.transform);
						if(listIndex != -1)
						{
							m_transPage.RemoveAt(listIndex);
							m_transPage.Insert(0, ui_Page.transform);
							m_CenterOnChild.mTrans = m_transPage;
						}
					}
				}
			}
		}

		m_beforePage = m_curPage;
	}

	private void AddChildToScrollView(UIPackPage ui_page, int index){
		ui_page.transform.localPosition = new Vector3(2500 * index, -45, 0);
		ui_page.name = "page" + index;
	}

	void OnClickChangePage(int m_Page)
	{
		// Centers the scroll view on the child named for the requested page.
		Transform childTransform = m_scrollView.transform.FindChild ("page" + m_Page);

		m_CenterOnChild.CenterOn (childTransform);

	} 
	
	private bool CanClickTog = true;
	void OnToggleValueChange() {
		UIToggle tog = UIToggle.current;
		// Ignores the toggle being switched off and a repeat selection of the current tab.
		if (!tog.value) return;

		if (m_curUIToggle != null && m_curUIToggle == tog) {
			return;
		}
		
		if (m_curUIToggle != null) {
			m_curUIToggle.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;
		}

		m_curUIToggle = tog;
		m_curUIToggle.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;

		switch (tog.name) {
		case "Tab 1":	//All = 0
			m_sort = 0;
			
			break;
		case "Tab 2":	//Paper = 5
			m_sort = 5;
			
			break;
		case "Tab 3":	//Propertities = 1
			m_sort = 1;
			
			break;
		case "Tab 4":	//Complex props = 2
			m_sort = 2;
			break;
		case "Tab 5":	//配件碎片
			m_sort = 4;
			break;
		default:
			break;
		}
		
		// Rebuilds the list and page count, lays out pages from page 0, centers on the first
		// child, then reapplies the tab lock.
		CheckShow();
		CreatePage();
		if (m_scrollView.transform.childCount > 0)
			m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(0));

		SetCanClickTog ();
	}

	void OnEquip() {
		LogManager.Log ("按钮注册成功：点击装备按钮！");
		// Checks run in order: caller car, selected item, then MainType 2; each failure shows a
		// two-second tip.
		if(m_saveInfo == null || m_saveInfo.carInfo == null)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIPTEXT, new UITipTextShowInfo(Localization.Get("ITEM_24"), 2.0f));
			return;
		}

		if(m_curInfo == null)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIPTEXT, new UITipTextShowInfo(Localization.Get("ITEM_25"), 2.0f));
			return;
		}

		if((byte)m_curInfo.itemConfig.MainType != 2)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIPTEXT, new UITipTextShowInfo(Localization.Get("ITEM_26"), 2.0f));
			return;
		}

		// Moves the item from the player's warehouse slot to the car's parts slot SubType - 1, so
		// SubType 3 goes to part slot 2. It is serialized with ToBin before sending.
		zenvodor.protocol.c2ss.ItemEquip info = new zenvodor.protocol.c2ss.ItemEquip();
		info.src_unit_id = new zenvodor.app.unit.UnitID();
		info.src_unit_id.type = zenvodor.app.unit.UnitType.UNITTYPE_PLAYER;
		info.src_unit_id.innerUnion.player.char_idx = DataUserManager.Singleton().GetUserInfo().ID;
		info.scr_group = zenvodor.app.item.ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_WAREHOUSE;
		info.scr_index = m_curInfo.elem.slot_idx;
		info.dst_unit_id = new zenvodor.app.unit.UnitID();
		info.dst_unit_id.type = zenvodor.app.unit.UnitType.UNITTYPE_CAR;
		info.dst_unit_id.innerUnion.car.car_idx = m_saveInfo.carInfo.m_Data.m_UniID;
		info.dst_group = zenvodor.app.item.ItemGroupID.ITEM_STORAGE_TYPE_INVENTORY_PARTS;
		info.dst_index = (ushort)(m_curInfo.itemConfig.SubType - 1);
		info.ToBin ();
		
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_EQUIP, info);
	}

	/// <summary>
	/// 点击返回
	/// </summary>
	void OnClickReturn()
	{
		LogManager.Log ("返回！");

		// With a caller context, returns to backScreenId with the car, part position subType - 1
		// and the saved tab; otherwise it just hides the pack. The context is cleared either way.
		if (m_saveInfo != null) {
			ShowUIInfo info = new ShowUIInfo();
			info.UIName = m_saveInfo.backScreenId;
			PartScreenParamInfo back = new PartScreenParamInfo();
			back.carInfo = m_saveInfo.carInfo;
			back.partPos = m_saveInfo.subType - 1;
			back.selectType = m_saveInfo.backTab;
			info.pSender = back;
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
		}else
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI,"UIPack");
		}
		
		m_saveInfo = null;
	}

	object OnItemOperationResult(object pSender)
	{
		// When opened from a MainType 2 context, any item operation result returns to the caller;
		// otherwise the list is recounted and the page window is rebuilt around the current page.
		if (m_saveInfo != null && m_saveInfo.mainType == 2)
		{
			OnClickReturn();
			return null;
		}

		CheckShow ();
		UpdateList ();

		return null;
	}

	/// <summary>
	/// 使用宝箱
	/// </summary>
	/// <returns>The handle receive chest efeect list.</returns>
	/// <param name="pSender">P sender.</param>
	object OnHandleReceiveChestEfeectList(object pSender) {
		zenvodor.protocol.ss2c.RepChestEffectList info = pSender as zenvodor.protocol.ss2c.RepChestEffectList;
		List<RewardElemInfo> elemInfoList = new List<RewardElemInfo>();
		for(int i=0 ; i < info.amount ; i++)
		{
			RewardElemInfo elemInfo = new RewardElemInfo();
			elemInfo.ChangeUseEffect(info.elems[i]);
			
			// Item rewards with amount above 1 are split into single entries, so 3 of one item
			// become three entries of 1; other rewards stay as one entry.
			if(elemInfo.isItem && elemInfo.value > 1)
			{
				for(int j=0; j < elemInfo.value; j++)
				{
					RewardElemInfo newInfo = new RewardElemInfo();
					newInfo.type = elemInfo.type;
					newInfo.id = elemInfo.id;
					newInfo.value = 1;
					elemInfoList.Add(newInfo);
				}
			}else
			{
				elemInfoList.Add(elemInfo);
			}
		}
		
		ShowUIInfo gotShowInfo = new ShowUIInfo();
		gotShowInfo.UIName = "UIGetReward";
		gotShowInfo.pSender = elemInfoList;
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, gotShowInfo);

		SoundManager.Singleton ().m_SoundEffect.Play (SoundID.Lottery_harvest);	//播放打开宝箱的音效
		return null;
	}

	/// <summary>
	/// 使用神秘宝箱
	/// </summary>
	/// <returns>The handle rep indiana result.</returns>
	/// <param name="pSender">P sender.</param>
	object OnHandleRepIndianaResult(object pSender)
	{
		zenvodor.protocol.ss2c.RepIndianaResultList info = pSender as zenvodor.protocol.ss2c.RepIndianaResultList;
		List<RewardElemInfo> elemInfoList = new List<RewardElemInfo>();
		for(int i=0 ; i < info.amount ; i++)
		{
			RewardElemInfo elemInfo = new RewardElemInfo();
			elemInfo.ChangeUseEffect(info.elems[i]);
			
			// Same splitting as the chest handler, but without the sound.
			if(elemInfo.isItem && elemInfo.value > 1)
			{
				for(int j=0; j < elemInfo.value; j++)
				{
					RewardElemInfo newInfo = new RewardElemInfo();
					newInfo.type = elemInfo.type;
					newInfo.id = elemInfo.id;
					newInfo.value = 1;
					elemInfoList.Add(newInfo);
				}
			}else
			{
				elemInfoList.Add(elemInfo);
			}
		}
		
		ShowUIInfo gotShowInfo = new ShowUIInfo();
		gotShowInfo.UIName = "UIGetReward";
		gotShowInfo.pSender = elemInfoList;
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, gotShowInfo);
		return null;
	}

	private void SetCanClickTog()
	{
		// Enables or disables every tab toggle according to CanClickTog.
		bool isCanClick = CanClickTog;
		for (int i = 0; i < m_togList.Length; i++) {
			UIToggle tog = m_togList[i];
			tog.enabled = isCanClick;
		}
	}
}
