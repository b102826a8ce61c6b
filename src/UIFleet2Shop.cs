/*
 * Shows the fleet shop catalogue from DataConfigFleetShop as horizontally scrolled pages of three
 * items, plus the player's contribution total. Awake fixes the page count from the config size and
 * wires the page indicator both ways. Start destroys any existing pages and builds fresh
 * UIFleet2ShopPage objects, and OnChangePage and OnClickChangePage keep the scroll view and
 * indicator on the same page. While enabled, it listens for a character-field change event and
 * refreshes the contribution label.
 */
using UnityEngine;

public class UIFleet2Shop : Controller {

    public UIFleet2ShopPage m_pagePrefab;
    public UIScrollView m_scrollView;
    public ShowCurrentPagePointsControl m_showPagePanel;
    private int m_pageCount;
    private UICenterOnChild m_CenterOnChild;
    public int m_curPage;

    public UILabel txt_contribution;
	void Start () {
        CreateList();

        ShowMyContribution();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void Awake()
    {
        m_curPage = 0;
        int numINiou = DataConfigFleetShop.Singleton().m_InfoList.Count;
        // Three items per page; for example, 7 entries give 7/3 = 2.33, rounded up to 3 pages.
        m_pageCount = Mathf.CeilToInt(numINiou / 3f);

        m_showPagePanel.PageCount = m_pageCount;
        m_showPagePanel.ChangePage = OnClickChangePage;
        m_showPagePanel.ShowSwitchButton = true;

        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>() as UICenterOnChild;
        m_CenterOnChild.OnCenterChanged = OnChangePage;

    }

    void OnEnable()
    {
        // The event id is the base field-change id offset by 115. OnDisable unregisters the same
        // id, so both lines must stay identical.
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 115u, OnUserChange);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 115u, OnUserChange);
    }

    void CreateList()
    {
        DestroyList();
        if (m_pageCount == 0)
            return;
        UIFleet2ShopPage page;
        for (int i = 0; i < m_pageCount; i++)
        {
            page = CreateNewGrid(i);
            page.m_page = i; ;
            page.Show();
        }
        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>() as UICenterOnChild;
        m_CenterOnChild.Recenter();
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(0));
    }

    UIFleet2ShopPage CreateNewGrid(int index)
    {
        UIFleet2ShopPage obj = (UIFleet2ShopPage)Instantiate(m_pagePrefab);
        // OnChangePage parses the index back out of this name after the four-character "Page"
        // prefix.
        obj.name = "Page" + index.ToString();
        obj.gameObject.AttachToFatherWithRestore(m_scrollView.gameObject);
        NGUITools.SetLayer(obj.gameObject, m_scrollView.gameObject.layer);
        // Pages sit 2500 units apart starting at x = -50, so page 1 is at x = 2450.
        obj.transform.localPosition = new Vector3(-50 + 2500 * index * 1, 0,0);
        return obj;
    }

    void DestroyList()
    {
        System.Collections.Generic.List<Transform> destroyList = new System.Collections.Generic.List<Transform>();
        // Children are gathered first because detaching them below would change childCount while
        // looping.
        for (int i = 0; i < m_scrollView.transform.childCount; i++)
        {
            destroyList.Add(m_scrollView.transform.GetChild(i));
        }

        foreach (Transform t in destroyList)
        {
            // Destroy only takes effect later in the frame. Detaching now removes the old pages
            // from the hierarchy before new ones are added, so GetChild(0) finds a new page.
            t.parent = null;
            Destroy(t.gameObject);
        }
        destroyList.Clear();
    }
    

    void OnChangePage(GameObject arg)
    {
        int page = int.Parse(arg.name.Substring(4));
        if (page == m_curPage)
        {
            return;
        }
        m_curPage = page;
        m_showPagePanel.CurrentPage = m_curPage;
    }

    void OnClickChangePage(int m_Page)
    {
        m_curPage = m_Page;
        // Relies on the scroll view's children being in page order.
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(m_curPage));
    }

    void ShowMyContribution()
    {
        // The localized FLEET_SHOP_3 text is used as a format string, with the member's
        // contribution as its first argument.
        txt_contribution.text = string.Format( Localization.Get("FLEET_SHOP_3", true), FleetMyData.Instance().GetMyMemberData.contribution);
    }

    private object OnUserChange(object pSender)
    {
        ShowMyContribution();
        return null;
    }
}
