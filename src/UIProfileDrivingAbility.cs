/*
 * Runs the paged scroll view of ability pages. Awake derives the page count, wires the page
 * indicator's buttons and the scroll view's centering callback; Start then builds one
 * UIAbilityPage per page and centers the first. Swiping (OnChangePage) and indicator clicks
 * (OnClickChangePage) both update m_curPage, which UIAbilityItem.OpenLock reads to decide which
 * cards play the unlock effect.
 */
using UnityEngine;
using System.Collections.Generic;
using zenvodor;
using zenvodor.app.unit;
using zenvodor.protocol;

/**
 * 驾驶技能   page
 */
public class UIProfileDrivingAbility : Controller
{
    // 一页的预设
    public UIAbilityPage m_pagePrefab;

    // 翻页
    public UIScrollView m_scrollView;

    // 页数显示
    public ShowCurrentPagePointsControl m_showPagePanel;

    //总页数
    int m_pageCount;
    // 当前显示的页数
    UICenterOnChild m_CenterOnChild;

    public int m_curPage;

    void Start()
    {
        // genrate grids
        CreateList();
    }

    void Awake()
    {
        m_curPage = 0;
        // At three cards per page, ceil(5 / 3) gives 2 pages.
        int total = 5;

        //每页3个
        m_pageCount = Mathf.CeilToInt((float)total / 3);

        m_showPagePanel.PageCount = m_pageCount;
        m_showPagePanel.ChangePage = new ShowCurrentPagePointsControl.ChangePageFunction(OnClickChangePage);
        m_showPagePanel.ShowSwitchButton = true;

        // register  center changed
        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>();
        m_CenterOnChild.OnCenterChanged = OnChangePage;
    }

    void Update(){}

    void CreateList()
    {
        // Old pages are detached before Destroy, so GetChild(0) below finds a new page.
        DestroyList();

        //if no data,return;
        if (m_pageCount == 0)
        {
            return;
        }

        //create items
        for (int i = 0; i < m_pageCount; i++)
        {
            //生成新实例
            UIAbilityPage box = CreateNewGrid(i);
            box.m_page = i;
            box.Show();
        }

        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>();
        m_CenterOnChild.Recenter();     //recenter position
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(0));
    }

    //--填充item,设置位置--------------------------------------------
    UIAbilityPage CreateNewGrid(int index)
    {
        UIAbilityPage gridItem = Object.Instantiate(m_pagePrefab) as UIAbilityPage;
        gridItem.name = "Page" + index.ToString();

        GameObjectTool.AttachToFatherWithRestore(gridItem.gameObject, m_scrollView.gameObject);
	    NGUITools.SetLayer(gridItem.gameObject, m_scrollView.gameObject.layer);

        // Pages sit 2500 units apart: page 0 at x -50, page 1 at x 2450, both at y 40.
        gridItem.transform.localPosition = new Vector3(-50 + 2500 * index * 1, 40, 0);

        return gridItem;
    }

    //清除
    void DestroyList()
    {
        List<Transform> list = new List<Transform>();

        for (int i = 0; i < m_scrollView.transform.childCount; i++)
        {
            list.Add(m_scrollView.transform.GetChild(i));
        }

        foreach (Transform node in list)
        {
            node.parent = null;
            GameObject.Destroy(node.gameObject);
        }
        list.Clear();
    }


    //翻页完成
    void OnChangePage(GameObject arg)
    {
        // Relies on CreateNewGrid's naming: Substring(4) skips "Page", so "Page1" gives 1.
        int page = int.Parse(arg.name.Substring(4));

        if (page == m_curPage)
        {
            return;
        }

        m_curPage = page;
        m_showPagePanel.CurrentPage = m_curPage;
    }

    //点击上/下一页按钮
    void OnClickChangePage(int m_Page)
    {
        m_curPage = m_Page;
        // Child index equals page number because the pages are created in order under the scroll
        // view.
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(m_curPage));
    }

}
