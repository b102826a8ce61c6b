/*
 * Builds a horizontally paged scroll view of build pages, with a row of page dots kept in sync in
 * both directions. Awake computes the page count and wires the dot control and the UICenterOnChild
 * callback. Start then clears old children, instantiates one page per index and centres on the
 * first. Page identity travels through object names: each page is named "Page" plus its index, and
 * OnChangePage parses that number back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using zenvodor.app.scene;

public class UIFleet2Build : UIBase {

    public UIFleet2BuildPage m_pagePrefab;  //用来排布技能部件用的面板ui
    public UIScrollView m_scrollView;
    public ShowCurrentPagePointsControl m_showPagePanel;

    private int m_pageCount;

    private UICenterOnChild m_CenterOnChild;

    public int m_curPage;

    void Start()
    {
        CreateList();
    }

    void Update()
    {

    }

	void Awake () {
        m_curPage = 0;
        int count = 1;
        // count is fixed at 1, so CeilToInt(1/3) gives a single page; each page holds three items.
        m_pageCount = (int)Mathf.CeilToInt((float)count / 3f);   //技能要生成的页数

        m_showPagePanel.PageCount = m_pageCount;    //在底部显示指示的点
        m_showPagePanel.ChangePage = OnClickChangePage;
        m_showPagePanel.ShowSwitchButton = true;
        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>();
        m_CenterOnChild.OnCenterChanged = OnChangePage;
	}

    /// <summary>
    /// 根据页数生成页面
    /// </summary>
    private void CreateList()
    {
        // Children are detached before Destroy, so childCount drops at once; GetChild(0) below
        // then returns a new page instead of an old one waiting for deferred destruction.
        DestroyList();
        if (m_pageCount == 0)
        {
            return;
        }
        for (int i = 0; i < m_pageCount; i++)
        {
            UIFleet2BuildPage newGrid = CreateNewGrid(i);
            newGrid.m_page = i;
            newGrid.Show();
        }
        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>();
        m_CenterOnChild.Recenter();
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(0));
    }

    private UIFleet2BuildPage CreateNewGrid(int index)
    {

        UIFleet2BuildPage newGrid = (UIFleet2BuildPage)UnityEngine.Object.Instantiate(m_pagePrefab);
        newGrid.name = "Page" + index;
        newGrid.gameObject.AttachToFatherWithRestore(m_scrollView.gameObject);
        NGUITools.SetLayer(newGrid.gameObject, m_scrollView.gameObject.layer);
        // Pages are spaced 2500 units apart on x: index 0 sits at -50 and index 1 at 2450.
        newGrid.transform.localPosition = new Vector3(-50 + 2500 * index * 1, 40, 0);
        return newGrid;
    }

    private void DestroyList()
    {
        List<Transform> removeList = new List<Transform>();
        for (int i = 0; i < m_scrollView.transform.childCount; i++)
        {
            removeList.Add(m_scrollView.transform.GetChild(i));
        }
        foreach (Transform item in removeList)
        {
            item.parent = null;
            Destroy(item.gameObject);
        }
        removeList.Clear();
    }

    /// <summary>
    /// UICenterOnChild回调，滑动正中间为当前页
    /// </summary>
    /// <param name="arg"></param>
    private void OnChangePage(GameObject arg)
    {
        // Strips the four-character "Page" prefix, so "Page2" gives 2; a child named any other way
        // would make the parse throw.
        int page = int.Parse(arg.name.Substring(4));
        if (page == m_curPage)
        {
            return;
        }
        m_curPage = page;
        m_showPagePanel.CurrentPage = m_curPage;
    }

    /// <summary>
    /// 小原点回调，改变当前页面
    /// </summary>
    /// <param name="m_Page"></param>
    private void OnClickChangePage(int m_Page) 
    {
        m_curPage = m_Page;
        // Relies on child order matching the page index, which holds because CreateList adds the
        // pages in order.
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(m_curPage));
    }

    private void OnClickReturn()
    {
        LogManager.Log("OnClickReturn");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIFleet2";
        info.pSender = (uint)MainMenu.View_FleetPanel;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,info);
    }
}
