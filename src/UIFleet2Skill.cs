/*
 * Lays out fleet skill pages in a horizontal scroll view with a page indicator, following the same
 * structure as the fleet shop screen. Awake derives the page count and hooks up the indicator and
 * centering callbacks. Start clears the scroll view and creates one UIFleet2SkillPage per page,
 * and the two page-change handlers keep the indicator and scroll position in step. OnClickReturn
 * closes this window and reopens UIFleet2.
 */
using UnityEngine;

public class UIFleet2Skill : UIBase {

    public UIFleet2SkillPage m_pagePrefab;
    public UIScrollView m_scrollView;
    public ShowCurrentPagePointsControl m_showPagePanel;
    private int m_pageCount;
    private UICenterOnChild m_CenterOnChild;
    public int m_curPage;

	void Start () {
        CreateList();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void Awake()
    {
        m_curPage = 0;
        int numINiou = 5;
        // The count is fixed rather than read from data: CeilToInt(5 / 3f) = CeilToInt(1.67) = 2
        // pages.
        m_pageCount = Mathf.CeilToInt(numINiou/3f);

        m_showPagePanel.PageCount = m_pageCount;
        m_showPagePanel.ChangePage = OnClickChangePage;
        m_showPagePanel.ShowSwitchButton = true;

        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>() as UICenterOnChild;
        m_CenterOnChild.OnCenterChanged = OnChangePage;

    }

    void CreateList()
    {
        DestroyList();
        if (m_pageCount == 0)
            return;
        UIFleet2SkillPage page;
        for (int i = 0; i < m_pageCount; i++)
        {
            page = CreateNewGrid(i);
            page.m_page = i; ;
            page.Show();
        }
        m_CenterOnChild = m_scrollView.GetComponent<UICenterOnChild>() as UICenterOnChild;
        m_CenterOnChild.Recenter();
        // Recenter followed by CenterOn the first child starts the view on page zero, matching the
        // m_curPage set in Awake.
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(0));
    }

    UIFleet2SkillPage CreateNewGrid(int index)
    {
        UIFleet2SkillPage obj = (UIFleet2SkillPage)Instantiate(m_pagePrefab);
        // OnChangePage parses the index back out of this name after the four-character "Page"
        // prefix.
        obj.name = "Page" + index.ToString();
        obj.gameObject.AttachToFatherWithRestore(m_scrollView.gameObject);
        NGUITools.SetLayer(obj.gameObject, m_scrollView.gameObject.layer);
        // Pages are spaced 2500 units apart from x = -50 and raised to y = 40.
        obj.transform.localPosition = new Vector3(-50 + 2500 * index * 1, 40, 0);
        return obj;
    }

    void DestroyList()
    {
        System.Collections.Generic.List<Transform> destroyList = new System.Collections.Generic.List<Transform>();
        for (int i = 0; i < m_scrollView.transform.childCount; i++)
        {
            destroyList.Add(m_scrollView.transform.GetChild(i));
        }

        foreach (Transform t in destroyList)
        {
            // Detaching before the deferred Destroy keeps the old pages out of the child list when
            // the new pages are indexed.
            t.parent = null;
            Destroy(t.gameObject);
        }
        destroyList.Clear();
    }
    

    void OnChangePage(GameObject arg)
    {
        // For example, "Page1" parses to 1. The check below skips redundant indicator updates.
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
        // Assumes the scroll view's children are in page order.
        m_CenterOnChild.CenterOn(m_scrollView.transform.GetChild(m_curPage));
    }

    private void OnClickReturn()
    {
        LogManager.Log("OnClickReturn");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
        ShowUIInfo uiInfo = new ShowUIInfo();
        uiInfo.UIName = "UIFleet2";
        uiInfo.pSender = 2u;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, uiInfo);
    }
}
