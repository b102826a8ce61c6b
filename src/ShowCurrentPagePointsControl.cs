/*
 * Draws one page-indicator toggle per page, centered in a row, and lets next/previous buttons or
 * the toggles themselves report page changes through the ChangePage callback. Setting PageCount
 * destroys the old clones of the template toggle and builds new ones, each named with its 0-based
 * page index, then resets to page 0. CurrentPage stores the page and turns on only the matching
 * toggle; SwitchPage moves it by one within 0..pageCount-1 and then notifies ChangePage. canClick,
 * toggleSpan and scale must be set before PageCount, since they are read only while the clones are
 * built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShowCurrentPagePointsControl : MonoBehaviour
{
    [HideInInspector]
    public const int normalPageCount = 10;
    public UIToggle toggle;
    public UIButton nextButton;
    public UIButton previousButton;
    [HideInInspector]
    public bool canClick = false;
    [HideInInspector]
    public ChangePageFunction ChangePage;
    [HideInInspector]
    public float toggleSpan = 90;
    [HideInInspector]
    public Vector3 scale = new Vector3(1.5f,1.5f,1.5f);
    private int m_CurrentPage = 0;
    private List<GameObject> toggles = new List<GameObject>();
    private int pageCount = 1;
    private bool showSwitchButton = true;

    [HideInInspector]
    public delegate void ChangePageFunction(int pSender);
    /// <summary>
    /// 滚动的页数
    /// </summary>
    public int PageCount
    {
        set 
        {
            // A PageCount of 0 or below still builds one toggle.
            if (value < 1)
            {
                value = 1;
            }
            pageCount = value;
            ShowToggle();
        }
    }

    /// <summary>
    /// 当前是第几页
    /// </summary>
    public int CurrentPage
    {
        set 
        {
            // The check reads the page already stored, before value is assigned: when that stored
            // page lies outside 0..pageCount it is reset to 0 and value is not applied.
            if (m_CurrentPage > pageCount || m_CurrentPage < 0)
            {
                Debug.LogError("索引超出范围！");
                m_CurrentPage = 0;
                return;
            }
            m_CurrentPage = value;            
            SwitchToggleValue();
        }
        get
        {
            return m_CurrentPage;
        }
    }

    /// <summary>
    /// 是否显示左右按钮。
    /// </summary>
    public bool ShowSwitchButton
    {
        set
        {
            showSwitchButton = value;
            // Setting true only wires the clicks; it does not reactivate buttons hidden by an
            // earlier false.
            if (showSwitchButton)
            {
                UIEventListener.Get(nextButton.gameObject).onClick = SwitchPage;
                UIEventListener.Get(previousButton.gameObject).onClick = SwitchPage;
            }
            else
            {
                nextButton.gameObject.SetActive(false);
                previousButton.gameObject.SetActive(false);
            }
        }
    }


	void Start() 
    {
        // Wires both buttons to SwitchPage at start.
        ShowSwitchButton = true;
	}
	
	void Update() 
    {
	}

    /// <summary>
    /// 当ToggleButton的索引改变时也相应的改变toggle的状态。
    /// </summary>
    private void SwitchToggleValue()
    {
        // Returns early when this object has exactly one child; otherwise toggles must hold at
        // least pageCount clones, which ShowToggle provides.
        if (m_CurrentPage > pageCount || m_CurrentPage < 0 || this.transform.childCount == 1)
        {
            LogManager.Log("Error:Wrong PageCount Index!"+m_CurrentPage+"/"+pageCount);
            return;
        }
        for (int i = 0; i < pageCount; i++)
        {
            UIToggle toggle = toggles[i].GetComponent<UIToggle>();
            if (i == CurrentPage)
            {
                toggle.value = true;
            }
            else 
            {
                toggle.value = false;
            }
        }
    }

    /// <summary>
    /// 当PageCount改变时，会先删除已有的Toggle，再重新复制PageCount个ToggleButton
    /// </summary>
    public void ShowToggle()
    {
        if (pageCount < 1)
            return;

        if (toggles.Count > 0)
        {
            for (int i = 0; i < toggles.Count; i++)
            {
                GameObject.Destroy(toggles[i].gameObject);
                toggles[i] = null;
            }
            toggles.Clear();
        }
        //通过PageCount与Toggle的间隔动态调整Toggle的位置，以达到居中的效果
        List<float> posList = GetCurrentToggPos_X();

        for (int i = 1; i <= pageCount; i++)
        {
            GameObject toggleObject =
                GameObject.Instantiate(toggle.gameObject) as GameObject;

            toggleObject.SetActive(true);
            toggleObject.layer = toggle.gameObject.layer;
            toggleObject.transform.parent = this.transform;
            toggleObject.transform.localScale = scale;
            // The clone's name is its 0-based page index, which ClickToggle parses back with
            // int.Parse.
            toggleObject.name = ((i - 1)).ToString();
            toggleObject.transform.localPosition =
                new Vector3(posList[i - 1], 0, 0);

            // Click handlers are attached only here, so changing canClick later does not affect
            // toggles already built.
            if (canClick)
            {
                UIEventListener.Get(toggleObject).onClick = ClickToggle;
            }
            toggles.Add(toggleObject);
        }
        // Zeroing the field first lets the CurrentPage setter's range check pass, so the next line
        // turns on toggle 0.
        m_CurrentPage = 0;
        CurrentPage = 0;

    }
    /// <summary>
    /// 获取Toggle坐标
    /// </summary>
    /// <returns></returns>
    private List<float> GetCurrentToggPos_X()
    {
        List<float> returnArr = new List<float>();
        // Positions are symmetric around 0. With toggleSpan 90 and 4 pages: i=1 gives -45, i=2
        // gives 45, i=3 gives -135, i=4 gives 135; with 3 pages: 0, 90, -90.
        bool isDouble = pageCount % 2 == 0 ? true : false;
        float firstPos = 0;//初始Toggle坐标
        for (var i = 1; i <= pageCount; i++)
        {
            if (isDouble)
            {
                if (i % 2 == 0)
                {
                    firstPos = (i / 2 - 1) * toggleSpan + (toggleSpan / 2);
                }
                else
                {
                    firstPos = -(toggleSpan / 2) + -(((i + 1) / 2 - 1) * toggleSpan);
                }
            }
            else
            {
                if (i % 2 == 0)
                {
                    firstPos = (i / 2)*toggleSpan;
                }
                else
                {
                    firstPos = -(i-1)/2 * toggleSpan;
                }
            }
            returnArr.Add(firstPos);
        }
        // Sorting turns the alternating right/left values into left-to-right order, e.g. -135,
        // -45, 45, 135 for pages 0..3.
        returnArr.Sort();
        return returnArr;
    }
    /// <summary>
    /// 上一页、下一页按钮的点击事件
    /// </summary>
    /// <param name="button"></param>
    private void SwitchPage(GameObject button)
    {
        // Any button not named like nextButton is treated as the previous button.
        if (button.name == nextButton.name)
        {
            // Moves forward only while a later page exists, e.g. with 5 pages it stops at page 4;
            // ChangePage receives the new page.
            if ((m_CurrentPage + 1) <= (pageCount - 1))
            {
                CurrentPage++;
                if (ChangePage != null)
                {
                    ChangePage(this.m_CurrentPage);
                }
            }
        }
        else
        {
            if ((m_CurrentPage - 1) >= 0)
            {
                CurrentPage--;
                if (ChangePage != null)
                {
                    ChangePage(this.m_CurrentPage);
                }
            }
        }
    }

    /// <summary>
    /// 作为ToggleButton的点击事件。
    /// </summary>
    /// <param name="arg"></param>
    private void ClickToggle(GameObject arg)
    {
        // Does not change CurrentPage itself; the ChangePage handler receives the index and
        // decides.
        int index = int.Parse(arg.name);
        if (ChangePage != null)
        {
            ChangePage(index);
        }
    }

}
