/*
 * Paged rune shop view. Awake counts the entries of shop list 17, derives the page count at four
 * entries per page and wires the page indicator and the centering callback. Start then creates one
 * UIRuneShopPage per page inside the scroll view and centers on the first. Swiping updates the
 * indicator through OnChangePage, and indicator clicks center the matching page through
 * OnClickChangePage.
 */
using System.Collections.Generic;
using UnityEngine;
using static GameEvent;

public class UIRuneShop : Controller
{
    public UIRuneShopPage m_pagePrefab;
    public UIScrollView m_scrollView;
    public ShowCurrentPagePointsControl m_showPagePanel;

    int m_pageCount = 0;
    UICenterOnChild m_CenterOnChild;
    public int m_curPage;
    void Start()
    {
        CreateList();
    }

    void Awake()
    {
        m_curPage = 0;
        int count = DataConfigShop.Singleton().getShopInfoList(17).Count;
        // Four entries per page, rounded up, e.g. 9 entries give 3 pages.
        m_pageCount = Mathf.CeilToInt(count / 4.0f);
        m_showPagePanel.PageCount = m_pageCount;
        m_showPagePanel.ChangePage = OnClickChangePage;
        m_showPagePanel.ShowSwitchButton = true;
        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>();
        m_CenterOnChild.OnCenterChanged = OnChangePage;
    }

    void Update()
    {

    }

    void CreateList()
    {
        DestroyList();
        // With no pages there is no child to center on, so creation stops here.
        if (m_pageCount == 0)
        {
            return;
        }
        for (int i = 0; i < m_pageCount; i++)
        {
            UIRuneShopPage page = CreateNewGrid(i);
            page.m_page = i;
            page.Show();
        }
        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>();
        m_CenterOnChild.Recenter();
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(0));
    }

    /// <summary>
    /// 创建新格子
    /// </summary>
    UIRuneShopPage CreateNewGrid(int index)
    {
        UIRuneShopPage page = (UIRuneShopPage)GameObject.Instantiate(m_pagePrefab);
        page.name = "Page" + index.ToString();
        GameObjectTool.AttachToFatherWithRestore(page.gameObject, m_scrollView.gameObject);
        NGUITools.SetLayer(page.gameObject, m_scrollView.gameObject.layer);
        // Pages sit 2500 units apart on x, e.g. page 2 at 4950.
        page.transform.localPosition = new Vector3(-50 + 2500 * index * 1, 40, 0);
        return page;
    }

    void DestroyList()
    {
        List<Transform> tmp = new List<Transform>();
        for (int i = 0; i < m_scrollView.transform.childCount; i++)
        {
            tmp.Add(m_scrollView.transform.GetChild(i));
        }

        foreach (Transform t in tmp)
        {
            // Unparented before Destroy so GetChild(0) in CreateList finds a new page, not one
            // waiting to be destroyed.
            t.parent = null;
            UnityEngine.GameObject.Destroy(t.gameObject);
        }

        tmp.Clear();
    }

    void OnChangePage(GameObject arg)
    {
        // The index is read from the name after the four-character "Page" prefix set in
        // CreateNewGrid, e.g. "Page3" gives 3, so page names must keep that form.
        int index = int.Parse(arg.name.Substring(4));
        if (index == m_curPage)
        {
            return;
        }
        m_curPage = index;
        m_showPagePanel.CurrentPage = m_curPage;
    }
    /// <summary>
    /// 点击换页
    /// </summary>
    void OnClickChangePage(int m_Page)
    {
        m_curPage = m_Page;
        // Relies on the scroll view's children being the pages in creation order.
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(m_curPage));
    }
}
