/*
 * Runs the mystic shop screen. It asks the server for shop data when enabled, takes the shop,
 * refresh and buy replies through handlers registered in OnEnable and removed in OnDisable, and
 * shows the items as horizontally scrolling pages of four. Each reply resets the countdown base
 * and replaces m_ItemInfoList. showShop then updates the refresh button, and showShopByType works
 * out the page count, creates or destroys page objects, and fills the pages around the centered
 * one through SecretShopPageGrid. Update counts the refresh timer down from the last reply and
 * asks for new data once when it reaches zero.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static zenvodor.protocol.ss2c;
using zenvodor.app.scene;
using zenvodor.app.item;
using zenvodor.app.shop;
using zenvodor.app.activity;

public class UISecretShop : UIBase {
    /// <summary>
    /// maxCol * maxRow gives 4 items per page, which matches the four slots that SecretShopPageGrid
    /// fills.
    /// </summary>
    private const uint maxRow = 1;

    public UILabel m_time_tf;

    public UILabel txt_act_tip;

    public GameObject m_TitlePanel;
    private ArrayList m_ItemInfoList = new ArrayList();

    public GameObject m_ItemListView;
    public GameObject m_GridPrefab;
    public GameObject m_ItemPrefab;
    public GameObject m_mask;
    public GameObject m_diamondIcon;
    public UILabel m_btnRefreshLabel;

    private UIGrid m_grid;

    private int maxCol = 4;
    private int gridCount = 0;

    private int m_CurPage = 0;
    private UICenterOnChild m_CenterOnChild;
    private ShowCurrentPagePointsControl showPageScript;

    private ArrayList m_ItemList = new ArrayList();

    private List<GameObject> gridList = new List<GameObject>();

    private int m_curShopType = 20;

    private Dictionary<uint, GameObject> m_ItemDic = new Dictionary<uint, GameObject>();

    private ShowTitlePanel showTitleScript;

    /// <summary>
    /// Ensures only one data request is sent each time the countdown expires. It is cleared again
    /// once a reply restarts the countdown.
    /// </summary>
    private bool isReqRefresh = false;
    /// <summary>
    /// Value of realtimeSinceStartup when the last shop reply arrived. refreshTime holds the
    /// seconds that were left at that moment.
    /// </summary>
    private float getDataTime;
    private uint refreshTime = 0;
    private uint refreshCost = 0;
    private UseEffectType refreshCostType = UseEffectType.USE_ITEM_EFFECT_GOLD;

    private ArrayList m_titleList = new ArrayList();

    public UISprite m_successSprite;

    private int currentPage = -2;

    private ShowBackInfo m_backInfo;

    /// <summary>
    /// Handlers are registered before the request is sent, so the reply reaches OnShopResultInfo.
    /// </summary>
    private void OnEnable() {

        InitButtonMessage(transform);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MYSTIC_SHOP, OnShopResultInfo);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MYSTIC_SHOP_BUY, OnShopBuyResult);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MYSTIC_SHOP_REFRESH, OnShopRefreshResultInfo);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, OnHandleActivityStatusUpdate);
        RegistEvent(GameEvent.EventShop.BUY_MATER_CHANGE_SHOP_TYPE, onChangeShopType);
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnReloginFinish);


        ShopDataManager.Singleton().reqMysticShop();
    }

    void OnDisable() {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MYSTIC_SHOP, OnShopResultInfo);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MYSTIC_SHOP_BUY, OnShopBuyResult);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MYSTIC_SHOP_REFRESH, OnShopRefreshResultInfo);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, OnHandleActivityStatusUpdate);
        UnRegistEvent(GameEvent.EventShop.BUY_MATER_CHANGE_SHOP_TYPE, onChangeShopType);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_RELOGIN_FINISH, OnReloginFinish);
    }

    void Start() {
        
        UpdateActivityInfo();
    }
   
    /// <summary>
    /// Hooks page centering and the page indicator buttons to this screen. It then builds the
    /// single Shop_Mystic tab and shows a zeroed timer until data arrives.
    /// </summary>
    void Awake() {
        if (m_TitlePanel != null) {
            showTitleScript = m_TitlePanel.GetComponent<ShowTitlePanel>();
        }
        SetTitle(Localization.Get("SHOP_7"));
        m_CenterOnChild = m_ItemListView.GetComponent<UICenterOnChild>();
        m_CenterOnChild.OnCenterChanged += OnCenterChanged;

        if (showPageScript == null) {
            showPageScript = transform.FindChild("ShowPagePanel").GetComponent<ShowCurrentPagePointsControl>();
        }
        showPageScript.ShowSwitchButton = true;
        showPageScript.ChangePage = new ShowCurrentPagePointsControl.ChangePageFunction(changePage);


        getTitleInfoList();
        showTitleScript.setInfoList(m_titleList);
        m_time_tf.text = Localization.Get("SHOP_41") + " 00:00:00";
    }

    /// <summary>
    /// If the selected tab's id no longer matches m_curShopType, the pages are rebuilt for that
    /// tab.
    /// </summary>
    void Update() {
        if (showTitleScript != null && showTitleScript.getCurInfo() != null && m_curShopType != showTitleScript.getCurInfo().id) {
            m_curShopType = showTitleScript.getCurInfo().id;
            showShopByType(m_curShopType);
        }

        //shopTime
        float curRealTime = Time.realtimeSinceStartup;
        // Elapsed time is cut to whole seconds. For example, with refreshTime 100 and 30.7 s
        // elapsed, 70 is shown. The comparison keeps the unsigned subtraction from wrapping.
        // Before the first reply refreshTime is 0, so the first frame already sends a request.
        uint elapsed = (uint)(curRealTime - getDataTime);
        uint count = elapsed < refreshTime ? refreshTime - elapsed : 0;
        if (count > 0) {
            m_time_tf.text = Localization.Get("SHOP_41") + " " + TimeUtils.GetTimeFormat(count, false);
            isReqRefresh = false;
        } else {
            if (isReqRefresh == false) {
                //refresh shop
                ShopDataManager.Singleton().reqMysticShop();
                isReqRefresh = true;
            }
        }
    }

    /// <summary>
    /// The activity tip is shown only while the mystic shop activity is open. The shop data is
    /// requested again either way.
    /// </summary>
    void UpdateActivityInfo() {
        bool isActOpen = DataUserManager.Singleton().GetUserActivity().IsRaceOpen(ActivityType.ACTIVITY_TYPE_MYSTIC_SHOP);
        txt_act_tip.gameObject.SetActive(isActOpen);
        if(isActOpen) {
            txt_act_tip.text = Localization.Get("SHOP_54");
        }

		ShopDataManager.Singleton ().reqMysticShop ();
    }

    void ceshi() {
        refreshTime = 100;
        refreshCost = 10;
        refreshCostType = UseEffectType.USE_ITEM_EFFECT_GOLD;
        m_ItemInfoList.Clear();
        MysticShopItemInfo info;
        for (int i = 0; i < 10; i++) {
            info = new MysticShopItemInfo();
            info.rule_idx = (uint)(i + 10);
            info.buy_type = UseEffectType.USE_ITEM_EFFECT_GOLD;
            info.buy_value = 10;
            info.item_count = (uint)(i + 1);
            info.item_type = ItemMainType.ITEM_MAIN_TYPE_EXPENDABLE;
            info.item_id = (uint)(10001 + i);
            info.is_buy = (byte)(i % 2);
            m_ItemInfoList.Add(info);
        }
        showShop(m_curShopType);
        m_CenterOnChild.Recenter();
    }

    //刷新
    public void OnRefreshBtnClicked() {
        LogManager.Log("刷新");
        if (refreshCostType == UseEffectType.USE_ITEM_EFFECT_COPPER) {
            if (DataUserManager.Singleton().GetUserInfo().CoinCount < refreshCost) {
			    base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"),
					    Localization.Get("SHOP_21"), new string[] { Localization.Get("COMMON_BUY") }, null, OnUITipButtonClicked2, null, true, true));
                return;
            }
        } else if (refreshCostType == UseEffectType.USE_ITEM_EFFECT_GOLD) {
            if (DataUserManager.Singleton().GetUserInfo().DiamondCount < refreshCost) {
						base.SendEvent (GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo (Localization.Get ("COMMON_BUY"),
								Localization.Get ("SHOP_0"), new string[] { Localization.Get ("COMMON_BUY") }, null, OnUITipButtonClicked2, null, true, true));
                return;
            }
        }
        if (hasGoodShopItem()) {
			string info = Localization.Get("SHOP_55");
			TipManager.Instance.ShowTip(info, OnHandleRefresh, new string[] { Localization.Get("SHOP_56"), Localization.Get("SHOP_57")}, null) ;
		} else {
			OnHandleRefresh(1);
		}
    }

    private void OnHandleRefresh(int index, object obj = null) {
		if (index == 1) {
			ShopDataManager.Singleton().reqMysticShopRefresh();
		}
    }

    /// <summary>
    /// Button 0 opens UIShop on the diamond tab when the refresh costs gold, and on the gold tab
    /// otherwise.
    /// </summary>
    private void OnUITipButtonClicked2(int index, object obj = null) {
		LogManager.Log("点击了按钮" + index);
        if (index == 0) {
            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = "UIShop";
            if (refreshCostType == UseEffectType.USE_ITEM_EFFECT_GOLD) {
				showInfo.pSender = Convert.ToUInt32(ShopType.Shop_Diamond);
            } else {
                showInfo.pSender = Convert.ToUInt32(ShopType.Shop_Gold);
            }
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        } else if (index == 1) {
            if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen(7)) {
				base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), 
						Localization.Get("RACE_DIAMOND_PVP_CLOSE"), new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
				return;
            }

            if (GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player") {
                DataLevelSendInfo info = new DataLevelSendInfo();
                info.ID = 1001;
                info.MainType = 13;
                info.SubType = 0;
                info.MapPrefab = "Scene_0_1";

                base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, info);
            }

            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = "UIOnlineRaceGradeSelection";
            RaceInfo rInfo = new RaceInfo();
            rInfo.competitionType = CompetitionType.eONLINE_COMPETITION;
            rInfo.m_RaceModel = PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
            showInfo.pSender = rInfo;

            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        }
    }

    /// <summary>
    /// pSender must be a boxed uint, because unboxing any other type throws.
    /// </summary>
    object onChangeShopType(object pSender){
        uint type = (uint)pSender;
        showShop((int)type);
        return null;
    }

    object OnReloginFinish(object pSender) {
        UpdateActivityInfo();
        return null;
    }

    /// <summary>
    /// Stores the refresh timer, the refresh price and the price currency, restarts the countdown
    /// from now, replaces the item list, then redraws and recenters.
    /// </summary>
    object OnShopResultInfo(object pSender) {
        RepMysticShop info = pSender as RepMysticShop;
        refreshTime = info.refresh_time;
        refreshCost = info.buy_value;
        refreshCostType = info.buy_type;
        getDataTime = Time.realtimeSinceStartup;
        m_ItemInfoList.Clear();
        m_ItemInfoList.AddRange(info.itemList);
        showShop(m_curShopType);
        m_CenterOnChild.Recenter();
        return null;
    }

    /// <summary>
    /// Handles the refresh reply the same way as the full shop reply.
    /// </summary>
    object OnShopRefreshResultInfo(object pSender) {
        RepRefreshMysticShop info = pSender as RepRefreshMysticShop;
        refreshTime = info.refresh_time;
        refreshCost = info.buy_value;
        refreshCostType = info.buy_type;
        getDataTime = Time.realtimeSinceStartup;
        m_ItemInfoList.Clear();
        m_ItemInfoList.AddRange(info.itemList);
        showShop(m_curShopType);
        m_CenterOnChild.Recenter();
        return null;
    }

    object OnHandleActivityStatusUpdate(object pSender) {
        RepActivityStatusUpdate mAct = pSender as RepActivityStatusUpdate;
        if (mAct == null) {
            return null;
        }
        if (mAct.activity_type != ActivityType.ACTIVITY_TYPE_MYSTIC_SHOP) {
            return null;
        }
        UpdateActivityInfo();
        return null;
    }

    /// <summary>
    /// Result 0 marks the item as bought, and results 1 to 3 show a matching message. Any other
    /// result shows nothing.
    /// </summary>
    object OnShopBuyResult(object pSender) {
        RepMysticShopBuy info = pSender as RepMysticShopBuy;
        string str = string.Empty;
        switch (info.result) {
            case 0:
                markItemBuyed(info.rule_idx);
                break;
            case 1:
                str = Localization.Get("SHOP_39");
                break;
            case 2:
				str = Localization.Get("SHOP_20");
                break;
            case 3:
                str = Localization.Get("SHOP_42");
                break;
        }
        if (str != string.Empty) {
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), str, 
					new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
        }
        return null;
    }

    /// <summary>
    /// Changes only the first entry whose rule_idx matches, then raises MYSTIC_ITEM_BUY_SUCCESS
    /// with that rule id.
    /// </summary>
    void markItemBuyed(uint rule_id) {
        MysticShopItemInfo info;
        for (int i = 0; i < m_ItemInfoList.Count; i++) {
            info = m_ItemInfoList[i] as MysticShopItemInfo;
            if (info.rule_idx == rule_id) {
                info.is_buy = 1;
                SendEvent(GameEvent.EventShop.MYSTIC_ITEM_BUY_SUCCESS , rule_id);
                break;
            }
        }
    }

    public void OnSuccessEffectEnd() {
        m_successSprite.gameObject.SetActive(false);
    }

    void OnClickReturn() {
        LogManager.Log("返回！");
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UISecretShop");
    }

    /// <summary>
    /// Shows the price and the diamond icon when refreshing costs something, and the free label
    /// otherwise. It then selects the first tab and shows that tab's id, so the type passed in is
    /// replaced by the tab id.
    /// </summary>
    object showShop(object type) {
        if (refreshCost > 0) {
            m_btnRefreshLabel.text = refreshCost + " " + Localization.Get("SHOP_43");
            m_diamondIcon.SetActive(true);
        } else {
            m_btnRefreshLabel.text = Localization.Get("SHOP_44");
            m_diamondIcon.SetActive(false);
        }
        m_curShopType = (int)type;
        showTitleScript.setTabSelectedByIndex(0);
        showShopByType((int)(showTitleScript.getCurInfo().id));
        return null;
    }


    /// <summary>
    /// Builds the tab list with the single mystic shop tab.
    /// </summary>
    void getTitleInfoList() {
        if (m_titleList != null) {
            m_titleList = new ArrayList();
        }
        m_titleList.Add(getTabInfo(ShopType.Shop_Mystic, Localization.Get("SHOP_45")));
    }

    TitleTabInfo getTabInfo(ShopType id, string title) {
        TitleTabInfo info = new TitleTabInfo();

        info.id = (int)id;
        info.title = title;

        return info;
    }

    /// <summary>
    /// Refills the pages around m_CurPage when the application regains focus.
    /// </summary>
    void OnApplicationFocus(bool focusStatus) {
        if (focusStatus) {
            InitTargetPage(m_CurPage);
        }
    }


    //切换界面
    void showShopByType(int type) {
        m_curShopType = type;
        // Ceiling division by four: 10 items give 3 pages and 8 items give 2. The short delay on
        // resizeList lets the new pages settle before the view centers on the first one.
        gridCount = ((int)m_ItemInfoList.Count % 4 == 0) ? ((int)m_ItemInfoList.Count / 4) : ((int)m_ItemInfoList.Count / 4 + 1);
        showPageScript.PageCount = gridCount;
        createList();
        InitTargetPage(0);
        Invoke("resizeList", 0.03f);
    }

    void checkInfoList(uint id) {
        for (int j = 0; j < m_ItemInfoList.Count; j++) {
            MysticShopItemInfo temp = m_ItemInfoList[j] as MysticShopItemInfo;
            if (temp.rule_idx == id) {
                m_ItemInfoList.Remove(temp);
                return;
            }
        }
    }

    void resizeList() {
        if (m_ItemListView.transform.childCount > 0) {
            m_CenterOnChild.CenterOn((m_ItemListView.transform.GetChild(0)));
        }
    }

    /// <summary>
    /// Destroys surplus pages from the end, then creates pages only for indexes that are missing.
    /// Pages that already exist are kept.
    /// </summary>
    void createList() {
        if (gridList.Count > gridCount) {
            for (int i = gridList.Count - 1; i >= gridCount; i--) {
                GameObject temp = gridList[i];
                Destroy(temp.gameObject);
                temp = null;
                gridList.RemoveAt(i);
            }
        }
        if (gridCount <= 0) {
            return;
        }
        GameObject obj = null;
        for (int i = 0; i < gridCount; i++) {
            if (gridList.Count <= i) {
                obj = CreateNewGrid(i);
                gridList.Add(obj);
            }
        }
    }

    /// <summary>
    /// Fills only the given page and its neighbours. With 3 pages, page 1 covers pages 0 to 2, page
    /// 0 covers 0 to 1, and page 2 covers 1 to 2. The parameter hides the field of the same name.
    /// </summary>
    void InitTargetPage(int currentPage) {
        UIGrid uiGrid = null;
        if (gridList.Count < 1) {
            return;
        }
        int beginPage = currentPage == 0 ? 0 : (currentPage - 1);
        int endPage = currentPage + 2 > gridList.Count ? currentPage : (currentPage + 1);

        int maxPage = (int)(maxCol * maxRow);
        ArrayList tempList;

        int index = 0;
        for (int i = beginPage; i <= endPage; i++) {
            GameObject obj = (GameObject)gridList[i];
            index = i * maxPage;
            // Full pages take four items. The last page takes the remainder. For example, with 10
            // items, page 2 starts at index 8 and takes 2.
            if (i < gridCount - 1) {
                tempList = m_ItemInfoList.GetRange(index, maxPage);
            } else {
                int temp = m_ItemInfoList.Count % maxPage == 0 ? maxPage : m_ItemInfoList.Count % maxPage;
                tempList = m_ItemInfoList.GetRange(index, temp);
            }
            SecretShopPageGrid grid = obj.GetComponent<SecretShopPageGrid>();
            grid.callBackFun = new RegistFunction(showShop);
            grid.initData(i, tempList, m_curShopType);
            uiGrid = obj.GetComponentInChildren<UIGrid>();
            uiGrid.maxPerLine = maxCol;
            uiGrid.Reposition();
        }

    }

    /// <summary>
    /// Page objects are named by their index, so the name gives the page number.
    /// </summary>
    void OnCenterChanged(GameObject centerObj) {
        currentPage = Convert.ToInt32(centerObj.name);
        InitTargetPage(currentPage);
        showPageScript.CurrentPage = currentPage;
    }

    void changePage(int page) {
        LogManager.Log("翻页:" + page);
        currentPage = page;
        InitTargetPage(currentPage);
        if (m_ItemListView.transform.childCount > 0) {
            m_CenterOnChild.CenterOn((m_ItemListView.transform.GetChild(currentPage)));
        }
    }

    /// <summary>
    /// Pages are named by index and placed 2050 units apart along x, which is the order that
    /// centering and changePage rely on.
    /// </summary>
    GameObject CreateNewGrid(int index) {
        GameObject GridTemp = (GameObject)GameObject.Instantiate(m_GridPrefab);
        GridTemp.name = index.ToString();
        OtherTool.FixTransformParent(m_ItemListView.transform, GridTemp.transform);

        GridTemp.transform.localPosition = new Vector3(2050 * index * maxRow, 0, 0);
        return GridTemp;
    }

    void changePage() {
        if (m_CenterOnChild == null || m_CenterOnChild.centeredObject == null) {
            return;
        }
        int tempIndex = int.Parse(m_CenterOnChild.centeredObject.name);
        if (tempIndex == m_CurPage) {
            return;
        }
        m_CurPage = tempIndex;
    }

    /// <summary>
    /// True when any item of pool type 1 is still unbought.
    /// </summary>
    bool hasGoodShopItem() {
        for (int i = 0; i < m_ItemInfoList.Count; i++) {
            MysticShopItemInfo info = m_ItemInfoList[i] as MysticShopItemInfo;
            if (info.pool_type == (ShopPoolType)1 && info.is_buy != 1) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A uint argument sets the shop type directly. A ShowBackInfo argument picks 5 when openTab is
    /// 1, and 1 otherwise.
    /// </summary>
    override public void ShowUI(object pSender) {
        base.ShowUI(pSender);
        if (pSender is uint) {
            m_curShopType = (int)(uint)pSender;
        } else if (pSender is ShowBackInfo) {
            m_backInfo = pSender as ShowBackInfo;
            m_curShopType = m_backInfo.openTab == 1 ? 5 : 1;
        }
    }

    override public void HideUI(string Name) {
        base.HideUI(Name);
    }
}
