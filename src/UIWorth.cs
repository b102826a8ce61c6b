/*
 * Shows a worth list built from the configured worth entries each time the panel is enabled.
 * ShowList first hides every grid child, then reuses or creates one row per index up to MAX_SHOW.
 * It fills each row with alternating backgrounds and sums each entry's profile worth divided by
 * Worth_unit, rounded up. Rows are cached in m_itemDic by index, so re-enabling reuses existing
 * rows instead of creating new ones.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class UIWorth : Controller
{
    public UILabel txt_1;
    public UILabel txt_2;
    public UILabel txt_3;
    public UILabel txt_4;
    public UILabel txt_5;
    public UILabel txt_total_worth;

    public UIGrid grid_item;
    public UIWorthItem itemPrefab;
    List<WorthCfgInfo> m_top_list = new List<WorthCfgInfo>();
    Dictionary<int, UIWorthItem> m_itemDic = new Dictionary<int, UIWorthItem>();

    protected uint MAX_SHOW = 20;

    void Awake()
    {
        txt_1.text = Localization.Get("UIWorth_1");
        txt_2.text = Localization.Get("UIWorth_2");
        txt_3.text = Localization.Get("UIWorth_3");
        txt_4.text = Localization.Get("UIWorth_4");
        txt_5.text = Localization.Get("UIWorth_5");
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
        ShowList();
    }

    void OnDisable()
    {

    }

    //列表
    void ShowList()
    {
        HideList();

        UIWorthItem item;
        bool hav = false;

        m_top_list = DataConfigWorth.Singleton().m_InfoList;
        int n_count = m_top_list.Count;
        // Caps the rows at MAX_SHOW; entries past it are neither shown nor counted in the total.
        int listcount = Math.Min((int)MAX_SHOW, n_count);
        uint total = 0;
        for (int i = 0; i < listcount; ++i)
        {
            hav = m_itemDic.TryGetValue(i, out item);
            if (!hav)
                item = CreateItem();
            m_itemDic[i] = item;
            item.gameObject.SetActive(true);

            // Even indices use BG_B and odd indices BG_A, which alternates the row backgrounds.
            item.spr_bg.spriteName = ((i % 2 == 0) ? UITopRank.BG_B : UITopRank.BG_A);

            item.panel_name = transform.parent.parent.name;
            item.ShowInfo(m_top_list[i]);

            // Each entry is rounded up separately before summing. With a unit of 100, worths 150
            // and 20 give 2 + 1 = 3, not 2.
            total += (uint)Mathf.CeilToInt(((float)ProfileDataManager.Instance.GetWorth(m_top_list[i].ID) / (float)DataConfigGame.Worth_unit));
        }
        grid_item.Reposition();

        txt_total_worth.text = total.ToString() + Localization.Get("UIWorth_7");
    }

    //隐藏列表
    void HideList()
    {
        int childCount = grid_item.transform.childCount;

        for (int i = 0; i < childCount; i++)
        {
            Transform childTrans = grid_item.GetChild(i);

            if (childTrans == null)
                continue;

            UIWorthItem item = childTrans.GetComponent<UIWorthItem>();
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    //创建一个道具
    UIWorthItem CreateItem()
    {
        UIWorthItem newItem = (UIWorthItem)Instantiate(itemPrefab);

        NGUITools.SetLayer(newItem.gameObject, grid_item.gameObject.layer);
        // New rows take the grid's layer and are parented under it, so Reposition lays them out
        // with the rest.
        GameObjectTool.AttachToFatherWithRestore(newItem.gameObject, grid_item.gameObject);

        return newItem;
    }
}
