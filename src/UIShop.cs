/*
 * Runs a paged shop window. Four tabs each pick a shop type, the matching items are split into
 * pages of three, and each page is a grid object laid side by side under a centring scroll view.
 * Start builds the tabs and opens the type that ShowUI chose. showShopByType rebuilds the item
 * list, sizes the page list with createList and fills pages through InitTargetPage, which loads
 * only the centred page and its neighbours. Server results play a success effect or show a tip,
 * and purchase start and end events grey or restore the buy buttons on every page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using zenvodor.app.shop;

public class UIShop : UIBase
{
    /// <summary>
    /// Shop list to open on (ShowUI argument): GOLD the diamond list 5 (diamonds are the gold
    /// attribute), COOL the gold coin list 1.
    /// </summary>
    public enum TabIndex { COOL = 1, GOLD = 5 }
    public UILabel m_honor_tf;
    public UILabel m_honor_Tip;
    public GameObject m_TitlePanel;
    public GameObject m_ItemListView;

    public GameObject m_GridPrefab;

    public GameObject m_ItemPrefab;

    public GameObject m_mask;

    private UIGrid m_grid;

    private int gridCount = 0;
    private int m_CurPage;
    private UICenterOnChild m_CenterOnChild;
    /// <summary>
    /// Holds the items of the current type in display order: ShopConfigInfo entries, or
    /// ModelConfigInfo entries for type 4. Page p covers indexes 3p to 3p+2.
    /// </summary>
    private ArrayList m_ItemInfoList = new ArrayList();

    /// <summary>
    /// maxRow times maxCol gives the items per page, 3 here; maxRow also scales the page spacing in
    /// CreateNewGrid.
    /// </summary>
    private const uint maxRow = 1;
    private int maxCol = 3;
    private ArrayList m_ItemList = new ArrayList();

    /// <summary>
    /// One object per page. The paging code assumes that the list index, the object's name and its
    /// child order under the list view all equal the page number.
    /// </summary>
    List<GameObject> gridList = new List<GameObject>();

    /// <summary>
    /// The shop type being shown. ShowUI may set it before Start, and showShopByType sets it to the
    /// selected tab's id.
    /// </summary>
    private int m_curShopType = 1;

    private Dictionary<uint, GameObject> m_ItemDic = new Dictionary<uint, GameObject>();

    private ArrayList m_titleList = new ArrayList();
    private ShowCurrentPagePointsControl showPageScript;
    private ShowTitlePanel showTitleScript;

    private int currentPage = -2;

    /// <summary>
    /// True between a purchase start event and its end. It is passed to pages filled later so their
    /// buttons match the greyed state.
    /// </summary>
    private bool isBuyingRMB = false;

    public UISprite m_successSprite;

    private ShowBackInfo m_backInfo;

    public UILabel mTencentTitle;

    /// <summary>
    /// Each registration here has a matching removal in OnDisable with the same id and handler.
    /// Three different events all lead to setBtnNomorl, which restores the buttons.
    /// </summary>
    void OnEnable()
    {
        InitButtonMessage(base.transform);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnShopResultInfo);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_RACE_CAR_SUIT_PAINT_RESULT, OnBuyPaintResultInfo);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_LIST, OnHandleReceiveGirlList);
        RegistEvent(GameEvent.EventShop.BUY_MATER_CHANGE_SHOP_TYPE, onChangeShopType);
        RegistEvent(GameEvent.EventShop.BUY_RMB_START, setBtnGray);
        RegistEvent(GameEvent.EventShop.BUY_RMB_END, setBtnNomorl);
        RegistEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, setBtnNomorl);
        RegistEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, setBtnNomorl);
        RegistEvent(GameEvent.EventTencent.Event_Tencent_CHANGE_Money, OnHandleChengeTencentMoney);

        // The honor handler listens on the base field-change id plus 57, and OnDisable must
        // unregister the same sum.
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 57u, OnHandleHonorChanged);


    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnShopResultInfo);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_RACE_CAR_SUIT_PAINT_RESULT, OnBuyPaintResultInfo);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_LIST, OnHandleReceiveGirlList);
        UnRegistEvent(GameEvent.EventShop.BUY_MATER_CHANGE_SHOP_TYPE, onChangeShopType);
        UnRegistEvent(GameEvent.EventShop.BUY_RMB_START, setBtnGray);
        UnRegistEvent(GameEvent.EventShop.BUY_RMB_END, setBtnNomorl);
        UnRegistEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, setBtnNomorl);
        UnRegistEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, setBtnNomorl);
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_CHANGE_Money, OnHandleChengeTencentMoney);

        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 57u, OnHandleHonorChanged);
    }


    /// <summary>
    /// Marks a purchase as in progress and greys the buy buttons on every existing page. The loop
    /// runs to gridCount, which equals gridList.Count once createList has run; before the first
    /// list is built it is 0 and nothing changes.
    /// </summary>
    private object setBtnGray(object obj)
    {
        isBuyingRMB = true;
        GameObject grid = null;
        for (int i = 0; i < gridCount; i++)
        {
            grid = gridList[i];
            if (grid != null)
            {
                grid.GetComponent<ShopPageGrid>().setBtnGray(false);
            }
        }
        return null;
    }

    /// <summary>
    /// Undoes setBtnGray: clears the flag and passes true to each page's setBtnGray to restore its
    /// buttons.
    /// </summary>
    private object setBtnNomorl(object obj)
    {
        isBuyingRMB = false;
        GameObject grid = null;
        for (int i = 0; i < gridCount; i++)
        {
            grid = gridList[i];
            if (grid != null)
            {
                grid.GetComponent<ShopPageGrid>().setBtnGray(true);
            }
        }
        return null;
    }

    /// <summary>
    /// The event argument must be a boxed uint. It is unboxed and passed to showShop as an int,
    /// which then selects the matching tab.
    /// </summary>
    private object onChangeShopType(object pSender)
    {

        uint curType = (uint)pSender;
        showShop((int)curType);
        return null;
    }

    /// <summary>
    /// When the girl list arrives while type 4 is shown, the current page and its neighbours are
    /// refilled with the new data. For any other type the event is ignored.
    /// </summary>
    private object OnHandleReceiveGirlList(object pSender)
    {
        zenvodor.protocol.ss2c.NotifyCarGirlList list = pSender as zenvodor.protocol.ss2c.NotifyCarGirlList;

        if (m_curShopType == 4)
        {
            changePage(currentPage);
        }

        return null;
    }

    /// <summary>
    /// Animates the honor label up to the user's current honor value instead of setting the text
    /// directly.
    /// </summary>
    private object OnHandleHonorChanged(object pSender)
    {
        m_honor_tf.SlideTo((long)DataUserManager.Singleton().GetUserInfo().honor, 10.0f);
        return null;
    }

    /// <summary>
    /// Only result 1 counts as success; any other value shows the SHOP_48 tip.
    /// </summary>
    private object OnBuyPaintResultInfo(object pSender)
    {
        zenvodor.protocol.ss2c.RepRaceCarSuitPaintResult backInfo = (zenvodor.protocol.ss2c.RepRaceCarSuitPaintResult)pSender;
        string showTipInfo = string.Empty;
        if (backInfo.result == 1)
        {
            // The tween is reset before it is enabled and played, so a repeated success restarts
            // the animation from its first frame.
            m_successSprite.gameObject.GetComponent<TweenScale_Extern>().ResetToBeginning();
            m_successSprite.gameObject.SetActive(true);
            m_successSprite.gameObject.GetComponent<TweenScale_Extern>().PlayForward();
            SoundManager.Singleton().m_SoundEffect.Play("UIShopBuySuccess");
        }
        else
        {
            showTipInfo = Localization.Get("SHOP_48");
        }

        if (showTipInfo != string.Empty)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIPTEXT, new UITipTextShowInfo(showTipInfo));
        }
        return null;
    }


    /// <summary>
    /// Success plays the same effect as a paint purchase, the two known errors map to tips, and any
    /// other error type shows nothing.
    /// </summary>
    private object OnShopResultInfo(object pSender)
    {
        zenvodor.protocol.ss2c.ShopHandleResult backInfo = pSender as zenvodor.protocol.ss2c.ShopHandleResult;
        string showTipInfo = string.Empty;
        switch (backInfo.err_type)
        {
            case zenvodor.app.shop.ShopError.SHOPERROR_NONE:
                m_successSprite.gameObject.GetComponent<TweenScale_Extern>().ResetToBeginning();
                m_successSprite.gameObject.SetActive(true);
                m_successSprite.gameObject.GetComponent<TweenScale_Extern>().PlayForward();
                SoundManager.Singleton().m_SoundEffect.Play("UIShopBuySuccess");
                // After a success while type 7 is shown, the whole list is rebuilt, so counts and
                // purchase limits are read again.
                if (m_curShopType == 7)
                {
                    showShop(m_curShopType);
                }
                break;
            case zenvodor.app.shop.ShopError.SHOPERROR_BAD_ARGUMENT:
                showTipInfo = Localization.Get("SHOP_8");
                break;
            case zenvodor.app.shop.ShopError.SHOPERROR_NOT_ENOUGH_MONEY:
                showTipInfo = Localization.Get("SHOP_9");
                break;
            default:
                break;
        }

        if (showTipInfo != string.Empty)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIPTEXT, new UITipTextShowInfo(showTipInfo));
        }
        return null;
    }

    /// <summary>
    /// Hides the success sprite that the result handlers switched on.
    /// </summary>
    public void OnSuccessEffectEnd()
    {
        m_successSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// If the shop was opened with back info, returning reopens that UI on its saved tab and the
    /// shop is not hidden. Otherwise the shop hides itself.
    /// </summary>
    void OnClickReturn()
    {
        LogManager.Log("返回！");
        if (m_backInfo != null)
        {
            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = m_backInfo.backName;
            showInfo.pSender = m_backInfo.backTab;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
            return;
        }

        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIShop");
    }

    /// <summary>
    /// The tab list must be built and handed to the title panel before showShop runs, because
    /// showShop selects tabs by their index in that list. The shop then opens at m_curShopType,
    /// which is 1 by default or the type ShowUI stored.
    /// </summary>
    void Start()
    {
        SetTitle(Localization.Get("SHOP_7"));

        m_honor_Tip.text = Localization.Get("SHOP_24");
        m_honor_tf.text = DataUserManager.Singleton().GetUserInfo().honor.ToString();

        m_CenterOnChild = m_ItemListView.GetComponent<UICenterOnChild>();
        m_CenterOnChild.OnCenterChanged += OnCenterChanged;
        if (showPageScript == null)
        {
            showPageScript = transform.FindChild("ShowPagePanel").GetComponent<ShowCurrentPagePointsControl>();
        }
        showPageScript.ShowSwitchButton = true;
        // The paging buttons call changePage(int) with the target page.
        showPageScript.ChangePage = changePage;
        getTitleInfoList();
        if (m_TitlePanel != null)
        {
            showTitleScript = m_TitlePanel.GetComponent<ShowTitlePanel>();
        }
        showTitleScript.setInfoList(m_titleList);

        showShop(m_curShopType);
        m_CenterOnChild.Recenter();
    }


    /// <summary>
    /// Maps a shop type to a tab: 5 to tab 0, 1 to tab 1, 15 to tab 2, 4 to tab 3, anything else to
    /// tab 0. The list then shows the selected tab's id, not the type passed in.
    /// </summary>
    private object showShop(object type)
    {
        m_curShopType = (int)type;
        switch (m_curShopType)
        {
            case 5:
                showTitleScript.setTabSelectedByIndex(0);
                break;
            case 1:
                showTitleScript.setTabSelectedByIndex(1);
                break;
            case 15:
                showTitleScript.setTabSelectedByIndex(2);
                break;
            case 4:
                showTitleScript.setTabSelectedByIndex(3);
                break;
            default:
                showTitleScript.setTabSelectedByIndex(0);
                break;
        }
        // Passing 7 selects tab 0, so the list is built for tab 0's id and m_curShopType ends up
        // as that id, not 7.
        showShopByType(showTitleScript.getCurInfo().id);
        return null;
    }

    /// <summary>
    /// The four tabs are added in this order, so the tab indexes used in showShop rely on it.
    /// </summary>
    private void getTitleInfoList()
    {
        if (m_titleList != null)
        {
            m_titleList = new ArrayList();
        }
        m_titleList.Add(getTabInfo(ShopType.Shop_Diamond, Localization.Get("CURRENCY_DIAMOND")));
        m_titleList.Add(getTabInfo(ShopType.Shop_Gold, Localization.Get("CURRENCY_GOLD")));
        m_titleList.Add(getTabInfo(ShopType.Shop_Graph, Localization.Get("SHOP_49")));
        m_titleList.Add(getTabInfo(ShopType.Shop_Girl, Localization.Get("GIRL_15")));
    }

    /// <summary>
    /// Builds one tab entry whose id is the shop type's integer value, so Update and showShop can
    /// compare it with m_curShopType.
    /// </summary>
    private TitleTabInfo getTabInfo(ShopType id, string title)
    {
        TitleTabInfo info = new TitleTabInfo();
        info.id = (int)id;
        info.title = title;
        return info;
    }

    /// <summary>
    /// Polls the title panel every frame. When the selected tab's id differs from the type being
    /// shown, the list is rebuilt for that id.
    /// </summary>
    void Update()
    {
        if (showTitleScript != null && showTitleScript.getCurInfo() != null && m_curShopType != showTitleScript.getCurInfo().id)
        {
            m_curShopType = showTitleScript.getCurInfo().id;
            showShopByType(m_curShopType);
        }
    }

    /// <summary>
    /// On regaining focus, the page at m_CurPage and its neighbours are filled again.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            InitTargetPage(m_CurPage);
        }
    }



    /// <summary>
    /// Copies every model config entry, without filtering, into the item list for type 4.
    /// </summary>
    private void getGirlInfoList()
    {
        int len = DataConfigModel.Singleton().m_typeList.Count;
        ModelConfigInfo info;
        for (int i = 0; i < len; i++)
        {
            info = DataConfigModel.Singleton().m_typeList[i];
            m_ItemInfoList.Add(info);
        }
    }

    /// <summary>
    /// Rebuilds the list for one type. The page indicator is switched on first and hidden again
    /// only for type 15.
    /// </summary>
    private void showShopByType(int type)
    {
        m_curShopType = type;
        m_ItemInfoList.Clear();
        showPageScript.gameObject.SetActive(true);
        if (m_curShopType == 4)
        {
            getGirlInfoList();
        }
        else
        {
            if (m_curShopType == 15)
            {
                showPageScript.gameObject.SetActive(false);
            }
            ArrayList infoList = DataConfigShop.Singleton().getShopInfoList(m_curShopType);
            m_ItemInfoList = new ArrayList();
            ArrayList tempList = new ArrayList();
            ShopConfigInfo info;
            for (int i = 0; i < infoList.Count; i++)
            {
                info = infoList[i] as ShopConfigInfo;
                // An entry with a Change_ID is shown only while it has a purchase limit and its
                // slot's bought count is below that limit. Entries without a Change_ID are always
                // shown.
                if (info.Change_ID > 0)
                {
                    if (info.Buy_Count > 0 && ShopDataManager.Singleton().getShopBuyCount((uint)info.Slot) < info.Buy_Count)
                    {
                        m_ItemInfoList.Add(info);
                        tempList.Add(info.Change_ID);
                    }
                }
                else
                {
                    m_ItemInfoList.Add(info);
                }
            }

            // Each kept limited entry then removes the entry whose ID equals its Change_ID. For
            // example, an entry with Change_ID 12, Buy_Count 1 and nothing bought hides entry 12.
            // After one purchase the limited entry is dropped and entry 12 stays.
            for (int i = 0; i < tempList.Count; i++)
            {
                checkInfoList((uint)tempList[i]);
            }
        }
        // Pages round up: 7 items give 7 / 3 + 1 = 3 pages, 6 items give 2, and no items give 0.
        gridCount = ((m_ItemInfoList.Count % maxCol) == 0 ? m_ItemInfoList.Count / maxCol : m_ItemInfoList.Count / maxCol + 1);
        showPageScript.PageCount = gridCount;
        createList();
        // createList must run first so that gridList holds exactly gridCount pages before they are
        // filled from page 0.
        InitTargetPage(0);
        // GameObject.Destroy only takes effect at the end of the frame. Centring on the first
        // child is therefore put off by 0.03 seconds rather than done in the same frame, while
        // pages removed by createList are still children.
        Invoke("resizeList", 0.03f);
    }

    /// <summary>
    /// Removes only the first entry whose ID matches, then stops; with no match the list is
    /// unchanged.
    /// </summary>
    private void checkInfoList(uint id)
    {
        ShopConfigInfo info;
        for (int i = 0; i < m_ItemInfoList.Count; i++)
        {
            info = m_ItemInfoList[i] as ShopConfigInfo;
            if (info.ID == id)
            {
                m_ItemInfoList.Remove(info);
                return;
            }
        }
    }

    void resizeList()
    {
        if (m_ItemListView.transform.childCount > 0)
        {
            m_CenterOnChild.CenterOn(m_ItemListView.transform.GetChild(0));
        }
    }

    /// <summary>
    /// Resizes gridList to gridCount. Surplus pages are destroyed from the end and missing ones are
    /// created after the existing ones. Pages that remain are reused unchanged for InitTargetPage
    /// to refill.
    /// </summary>
    private void createList()
    {
        if (gridList.Count > gridCount)
        {
            for (int i = gridList.Count - 1; i >= gridCount; i--)
            {
                GameObject itemGo = gridList[i] as GameObject;
                GameObject.Destroy(itemGo.gameObject);
                itemGo = null;
                gridList.RemoveAt(i);

            }
        }
        if (gridCount <= 0)
        {
            return;
        }
        GameObject go = null;
        for (int i = 0; i < gridCount; i++)
        {
            if (gridList.Count <= i)
            {
                go = CreateNewGrid(i);
                gridList.Add(go);
            }

        }

    }

    /// <summary>
    /// 传入当前页数，显示当前页及相邻页的条目信息
    /// </summary>
    /// <param name="currentPage">当前所在页数</param>
    private void InitTargetPage(int currentPage)
    {
        UIGrid tempGrid = null;
        if (gridList.Count < 1)
        {
            return;
        }
        // The filled range is one page either side of currentPage, clipped to the list. With 3
        // pages, page 0 fills 0 to 1, page 1 fills 0 to 2, and page 2 fills 1 to 2.
        int starPage = (currentPage == 0 ? 0 : currentPage - 1);
        int endPage = currentPage + 2 > gridList.Count ? currentPage : currentPage + 1;
        int curMaxLen = (int)(maxCol * maxRow);
        ArrayList curInfoList;     //当前页信息列表
        int curLen;
        for (int i = starPage; i <= endPage; i++)
        {
            GameObject grid = gridList[i];
            curLen = i * curMaxLen;
            // Every page except the last takes a full slice of 3. The last takes the remainder, or
            // 3 when the count divides evenly; with 7 items, page 2 takes GetRange(6, 1).
            if (i < gridCount - 1)
            {
                curInfoList = m_ItemInfoList.GetRange(curLen, curMaxLen);
            }
            else
            {
                int tmpLen = (m_ItemInfoList.Count % curMaxLen) == 0 ? curMaxLen : m_ItemInfoList.Count % curMaxLen;
                curInfoList = m_ItemInfoList.GetRange(curLen, tmpLen);
            }
            ShopPageGrid pageGrid = grid.GetComponent<ShopPageGrid>();
            // Each filled page gets showShop as its callback, so a page can switch the shop to
            // another type.
            pageGrid.callBackFun = showShop;
            // Type 4 pages are filled from model entries. Other types also receive the
            // purchase-in-progress flag so their buttons match the current grey state.
            if (m_curShopType == 4)
            {
                pageGrid.initGirlData(i, curInfoList, m_curShopType);
            }
            else
            {
                pageGrid.initData(i, curInfoList, m_curShopType, isBuyingRMB);
            }
            tempGrid = grid.GetComponentInChildren<UIGrid>();
            // Each page's inner grid lays out maxCol items per line and is repositioned after its
            // items change.
            tempGrid.maxPerLine = maxCol;
            tempGrid.Reposition();
        }


    }

    /// <summary>
    /// 当前页面显示的条目发生改变时触发
    /// </summary>
    /// <param name="centerObj">当前页面中心显示的页面对象</param>
    void OnCenterChanged(GameObject centerObj)
    {
        // Page objects are named with their index, so the centred object's name gives the page
        // number.
        currentPage = Convert.ToInt32(centerObj.name);
        InitTargetPage(currentPage);
        showPageScript.CurrentPage = currentPage;
    }

    /// <summary>
    /// Used by the paging buttons and the girl-list refresh. It fills the target page and its
    /// neighbours, then centres the list view on the child at that index.
    /// </summary>
    void changePage(int page)
    {
        LogManager.Log("翻页:" + page);
        currentPage = page;
        InitTargetPage(currentPage);
        if (m_ItemListView.transform.childCount > 0)
        {
            m_CenterOnChild.CenterOn(m_ItemListView.transform.GetChild(currentPage));
        }
    }

    private GameObject CreateNewGrid(int index)
    {
        GameObject grid = (GameObject)Instantiate(m_GridPrefab);
        grid.name = (index).ToString();
        OtherTool.FixTransformParent(m_ItemListView.transform, grid.transform);
        // Page index 2 is placed at x = 2 * 1900 * 1 = 3800, so pages sit 1900 units apart along
        // x.
        grid.transform.localPosition = new Vector3(index * 1900 * maxRow, 0, 0);

        return grid;
    }

    /// <summary>
    /// Records the centred page's index in m_CurPage when it differs. With no centring component or
    /// no centred object it does nothing.
    /// </summary>
    private void changePage()
    {
        if (m_CenterOnChild == null || m_CenterOnChild.centeredObject == null)
        {
            return;
        }
        int clickedIndex = int.Parse(m_CenterOnChild.centeredObject.name);
        if (clickedIndex == m_CurPage)
        {
            return;
        }
        m_CurPage = clickedIndex;
    }

    /// <summary>
    /// A uint argument is taken as the shop type directly. Back info opens type 5 when its openTab
    /// is 1 and type 1 otherwise. Any other argument keeps the current type.
    /// </summary>
    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        if (pSender is uint)
        {
            m_curShopType = (int)(uint)pSender;
        }
        else if (pSender is ShowBackInfo)
        {
            m_backInfo = pSender as ShowBackInfo;
            m_curShopType = m_backInfo.openTab == 1 ? 5 : 1;
        }
    }

    public override void HideUI(string Name)
    {
        base.HideUI(Name);
    }

    #region   电信版本切换

    /// <summary>
    /// Swaps the honor header for the external account balance. A received balance is divided by 10
    /// and rounded to one decimal, so 1234 shows as 123.4; decimal.Round sends a midpoint to the
    /// even digit.
    /// </summary>
    protected void InitTencentPayInfo()
    {
        //需要电信账户的界面关闭其他刷新的提示，只显示电信账户刷新消息的显示
        m_honor_tf.enabled = false;
        m_honor_Tip.enabled = false;
        mTencentTitle.gameObject.SetActive(true);
        if (PlatformsPortal_Tencent.Singleton().GetIsReceiveTencentMoney())   //收到信息，执行操作
        {
            mTencentTitle.text = string.Format(Localization.Get("TENCENT_26"), (float)(decimal.Round((decimal)(PlatformsPortal_Tencent.Singleton().GetCurrentTencentMoney() / 10f), 1)));   //显示当前电信余额，保留一位小数点，先除以10为Q币
        }
        else  //没有收到信息，无操作
        {
            mTencentTitle.text = Localization.Get("TENCENT_27");
        }
    }

    /// <summary>
    /// 接受刷新电信余额的显示
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    private object OnHandleChengeTencentMoney(object pSender)
    {
        // The new balance comes from the event argument, which must be a boxed int, while the
        // received check still reads the shared portal state.
        if (PlatformsPortal_Tencent.Singleton().GetIsReceiveTencentMoney())   //收到信息，执行操作
        {
            mTencentTitle.text = string.Format(Localization.Get("TENCENT_26"), (float)(decimal.Round((decimal)((int)pSender / 10f), 1)));   //显示当前电信余额，保留一位小数点，先除以10为Q币
        }
        else  //没有收到信息，无操作
        {
            mTencentTitle.text = Localization.Get("TENCENT_27");
        }

        return null;
    }

    /// <summary>
    /// 点击快速充值按钮，弹出充值页面
    /// </summary>
    private void OnClickTencentRecharge()
    {
        // Sends the recharge request event with no argument.
        SendEvent(GameEvent.EventTencent.Event_Tencent_Direct_Recharge, null);
    }
    #endregion


}
