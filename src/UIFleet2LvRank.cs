/*
 * Shows the team level ranking as pages of item_num entries laid side by side in a scroll view.
 * UICenterOnChild snaps the scroll view to a page and stays in step with a page indicator. Init
 * reads the list and the page count, and ShowList creates or reuses one UIFleet2LvRankPage per
 * page index and lets each page fill its own slice. Swipes arrive in OnChangePage and indicator
 * clicks in OnClickChangePage, and both update m_curPage.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIFleet2LvRank : Controller
{
    //
    // Unity UI
    //
    public UIFleet2LvRankPage m_pagePrefab;
    public UIScrollView m_scrollView;
    public ShowCurrentPagePointsControl m_showPagePanel;

    //
    // Game Logic
    //
    public static int item_num = 7;

    List<FleetLvInfo> m_fleetLvList = new List<FleetLvInfo>();
    Dictionary<int, UIFleet2LvRankPage> m_itemDic = new Dictionary<int, UIFleet2LvRankPage>();
    private int m_pageCount;
    private UICenterOnChild m_CenterOnChild;
    private int m_curPage;

	// Use this for initialization
	void Start () {

	}

    void Awake()
    {
        m_curPage = 0;
        // m_pageCount is still 0 here. Init sets the real count on each enable.
        m_showPagePanel.PageCount = m_pageCount;
        m_showPagePanel.ChangePage = OnClickChangePage;
        m_showPagePanel.ShowSwitchButton = true;
        m_showPagePanel.toggleSpan = 100f;
        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>();
        // Centering on a page reports that page's GameObject to OnChangePage.
        m_CenterOnChild.OnCenterChanged = this.OnChangePage;
    }
	
    #region Override Function

    void OnEnable()
    {
        Init();
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_LEVEL_LIST_UPDATE, OnHandleCarTeamList);
	}
	
    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_LEVEL_LIST_UPDATE, OnHandleCarTeamList);
        HideList();
	}

    #endregion

    #region Game Logic

    void Init()
	{
        m_curPage = 0;
        m_fleetLvList = FleetDataManager.Instance.fleetLvList;
        // For example, 15 entries over 7 per page give 2.14, which rounds up to 3 pages. An empty
        // list gives 0 pages, and ShowList then returns at once.
        m_pageCount = Mathf.CeilToInt((float)m_fleetLvList.Count / (float)item_num);
        m_showPagePanel.PageCount = m_pageCount;

        ShowList();

    }

    void ShowList()
    {
		if (m_pageCount == 0)
		{
			return;
		}

        UIFleet2LvRankPage grid;
        for (int i = 0; i < m_pageCount; ++i)
        {
            if (!m_itemDic.TryGetValue(i, out grid))
            {
                grid = CreateNewGrid(i);
            }
            grid.gameObject.SetActive(true);
            // m_page must be set before Show, because Show picks the page's slice from it.
            grid.m_page = i;
            grid.Show( FleetDataManager.Instance.fleetLvList );
			m_itemDic[i] = grid;
        }

        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>();
        m_CenterOnChild.Recenter();
        // After a rebuild, the view centres on the first child, matching m_curPage reset to 0.
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(0));
    }

    UIFleet2LvRankPage CreateNewGrid( int index )
	{
        UIFleet2LvRankPage grid = (UIFleet2LvRankPage)GameObject.Instantiate(m_pagePrefab);
        GameObjectTool.AttachToFatherWithRestore(grid.gameObject, m_scrollView.gameObject);
		NGUITools.SetLayer(grid.gameObject, m_scrollView.gameObject.layer);
        // Pages sit 2048 units apart on x at y = 375. For example, page 2 is at x = 4096.
        grid.transform.localPosition = new Vector3(0 + 2048 * index * 1, 375, 0);
        grid.name = "Page" + index.ToString();
		return grid;
	}

    void HideList()
    {
        foreach (UIFleet2LvRankPage item in m_itemDic.Values)
        {
            item.gameObject.SetActive(false);
        }
    }

    void OnChangePage(GameObject arg)
    {
        // The page index is the name after the four-letter "Page" prefix, so "Page3" gives 3.
        int id = int.Parse(arg.name.Substring(4));
        if (id == m_curPage)
        {
            return;
        }
        m_curPage = id;
        m_showPagePanel.CurrentPage = m_curPage;
    }

    void OnClickChangePage(int m_Page)
    {
        m_curPage = m_Page;

        if (m_scrollView.transform.childCount <= 0)
        {
            return;
        }
        // The child at index m_curPage is centred, which relies on the scroll view's children
        // being the pages in creation order.
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(m_curPage));
    }

    #endregion

    #region Game Event

    object OnHandleCarTeamList(object pSender)
    {
        Init();
        return null;
    }
    #endregion
}
