/*
 * Drives the paint promotion panel for activity 21. Start builds one UIActivityPaintItem per shop
 * id in act_config.Goods inside a grid, reusing items cached by index. The left and right buttons
 * step an integer scroll index kept between -(Goods.Count - 2) and 0, and pass it to
 * m_scrollView.ScrollTo. The buy button opens the UIShop UI with pSender 15.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 涂装强制
/// </summary>
[AddComponentMenu("Controller/UIActivity/UIActivityPaint")]
public class UIActivityPaint : UIActivityBase
{
    public UIButton btn_left;

    public UIButton btn_right;

    public UIButton btn_goBuy;

    public UIGrid grid_item;

    public UIActivityPaintItem prefab_item;

    public UIScrollView m_scrollView;

    /// <summary>
    /// Holds the scroll view's local position captured in Start.
    /// </summary>
    public Vector3 scrollView_vec;

    /// <summary>
    /// The current scroll index. It starts at 0, and only non-positive values are reached through
    /// the arrow buttons.
    /// </summary>
    public int scrollTo;

    /// <summary>
    /// The number of steps the view can move right; Start sets it to Goods.Count - 2.
    /// </summary>
    public int maxScrollTo;

    private Dictionary<int, UIActivityPaintItem> m_itemDic = new Dictionary<int, UIActivityPaintItem>();

    #region 继承函数

    protected void Awake()
    {
        act_id = 21;
        Init();
    }

	// Use this for initialization
	void Start () 
	{
        scrollView_vec = m_scrollView.transform.localPosition;
        showList();
        // Set after showList so it matches the list just built. For example, 5 goods give 3, so
        // the index ranges from -3 to 0.
        maxScrollTo = act_config.Goods.Count - 2;
        // With two or fewer goods, both arrows are hidden, so the clamp range is never used.
        if (act_config.Goods.Count > 2)
        {
            btn_left.gameObject.SetActive(true);
            btn_right.gameObject.SetActive(true);
        }
        else
        {
            btn_left.gameObject.SetActive(false);
            btn_right.gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () 
	{	
	
	}

    #endregion

    #region 显示

    private void showList()
    {
        // Everything is hidden first, so cached items beyond the current Goods count stay
        // inactive.
        HideList();
        int count = act_config.Goods.Count;
        for (int i = 0; i < count; i++)
        {
            UIActivityPaintItem item;

            if (m_itemDic.TryGetValue(i, out item) == false)
            {
                item = CreateItem();
                m_itemDic[i] = item;
            }
            item.name = "item" + i;
            item.gameObject.SetActive(true);
            item.ShowInfo(act_config.Goods[i]);
        }
        grid_item.Reposition();
    }

    private void HideList()
    {
        foreach(UIActivityPaintItem item in m_itemDic.Values)
        {
            item.gameObject.SetActive(false);
        }
    }

    private UIActivityPaintItem CreateItem()
    {
        UIActivityPaintItem item = Instantiate(prefab_item) as UIActivityPaintItem;
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, grid_item.gameObject);
        NGUITools.SetLayer(item.gameObject, grid_item.gameObject.layer);

        return item;
        
    }
    #endregion

    #region 按钮事件

    /// <summary>
    /// 左移
    /// </summary>
    public void OnClickLeft()
    {
        // Moving left raises the index but caps it at 0. For example, at 0 a press keeps it at 0,
        // and at -2 it becomes -1.
        scrollTo = Mathf.Min(0, scrollTo + 1);
        m_scrollView.ScrollTo(scrollTo, false);
    }

    /// <summary>
    /// 右移
    /// </summary>
    public void OnClickRight()
    {
        // Moving right lowers the index but floors it at -maxScrollTo. For example, with
        // maxScrollTo 3, -3 stays at -3.
        scrollTo = Mathf.Max(0 - maxScrollTo, scrollTo - 1);

        m_scrollView.ScrollTo(scrollTo, false);
    }

    /// <summary>
    /// 跳转购买界面
    /// </summary>
    public void OnClickGoBuy()
    {
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIShop";
        info.pSender = 15u;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }

    #endregion

}
