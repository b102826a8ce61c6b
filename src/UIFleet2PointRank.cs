/*
 * Builds a paged fleet ranking inside a horizontal NGUI scroll view, with seven rows per page. On
 * enable, Init pulls the ranking list from FleetDataManager and derives the page count. ShowList
 * then activates or creates one UIFleet2PointRankPage per page, and each page renders its own
 * slice of the shared list. Paging stays in sync both ways: a swipe that recenters a child reaches
 * OnChangePage, which moves the dot indicator, while indicator clicks go through OnClickChangePage
 * to recenter the scroll view. While the panel is enabled, a list-update event re-runs Init.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 军团排行
/// </summary>
public class UIFleet2PointRank : Controller
{
    public UIFleet2PointRankPage m_pagePrefab;
    public UIScrollView m_scrollView;
    public ShowCurrentPagePointsControl m_showPagePanel;
    private int m_pageCount;
    private UICenterOnChild m_CenterOnChild;
    /// <summary>
    /// Rows per page. UIFleet2PointRankPage slices the list with its own private count of 7, so the
    /// page count here only lines up while both stay equal.
    /// </summary>
    public static int item_num = 7;
    private int m_curPage;
    private List<FleetPointInfo> m_fleetPointList = new List<FleetPointInfo>();
    private Dictionary<int, UIFleet2PointRankPage> m_itemDic = new Dictionary<int, UIFleet2PointRankPage>();

    void Start()
    {
    }

    void Awake()
    {
        m_curPage = 0;
        // m_pageCount is still zero here; Init sets the real count each time the panel is enabled.
        m_showPagePanel.PageCount = m_pageCount;
        m_showPagePanel.ChangePage = OnClickChangePage;
        m_showPagePanel.ShowSwitchButton = true;
        m_showPagePanel.toggleSpan = 100;

        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>() as UICenterOnChild;
        m_CenterOnChild.OnCenterChanged = OnChangePage;

    }

    void OnEnable()
    {
        Init();
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_POINT_LIST_UPDATE, OnHandleCarTeamList);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_POINT_LIST_UPDATE, OnHandleCarTeamList);
        HideList();
    }

    void Init()
    {
        m_curPage = 0;
        m_fleetPointList = FleetDataManager.Instance.fleetPointList;
        // For example, 15 entries give 15/7 = 2.14, rounded up to 3 pages, and an empty list gives
        // 0.
        m_pageCount = Mathf.CeilToInt((float)m_fleetPointList.Count / (float)item_num);
        m_showPagePanel.PageCount = m_pageCount;
        ShowList();
    }
    void ShowList()
    {
        HideList();
        if (m_pageCount == 0)
            return;
        UIFleet2PointRankPage page;
        for (int i = 0; i < m_pageCount; i++)
        {
            // Pages are kept in m_itemDic and reused across refreshes. Pages beyond a shrunken
            // page count stay hidden.
            if (!m_itemDic.TryGetValue(i, out page))
            {
                page = CreateNewGrid(i);
            }
            page.gameObject.SetActive(true);
            page.m_page = i; ;
            page.Show(m_fleetPointList);

            m_itemDic[i] = page;
        }
        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>() as UICenterOnChild;
        m_CenterOnChild.Recenter();
        // Snaps to the scroll view's first child, so every refresh starts on page one, matching
        // the m_curPage reset in Init.
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(0));
    }

    UIFleet2PointRankPage CreateNewGrid(int index)
    {
        UIFleet2PointRankPage obj = (UIFleet2PointRankPage)Instantiate(m_pagePrefab);
        obj.gameObject.AttachToFatherWithRestore(m_scrollView.gameObject);
        NGUITools.SetLayer(obj.gameObject, m_scrollView.gameObject.layer);
        // Pages are laid out side by side 2048 units apart, so page 2 sits at x = 4096.
        obj.transform.localPosition = new Vector3(0 + 2048 * index * 1, 375, 0);
        // The "Page" prefix is four characters long, and OnChangePage strips exactly those four to
        // recover the index.
        obj.name = "Page" + index.ToString();
        return obj;
    }

    void HideList()
    {
        foreach (UIFleet2PointRankPage page in m_itemDic.Values)
        {
            page.gameObject.SetActive(false);
        }
    }

    void OnChangePage(GameObject arg)
    {
        // For "Page3", Substring(4) yields "3", so page becomes 3. A child named any other way
        // would make int.Parse throw.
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
        if (m_scrollView.transform.childCount <= 0)
            return;
        // Assumes the scroll view's children are in page order, so child m_curPage is that page.
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(m_curPage));
    }

    private object OnHandleCarTeamList(object pSender)
    {
        Init();
        return null;
    }
}
