/*
 * Fills one page of the ranking with a fixed seven slots, taking its slice of the shared list by
 * page index. Slot objects are created on first use, cached by slot position and reused on later
 * calls to Show. All of them are hidden when the page is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIFleet2PointRankPage : MonoBehaviour
{
    public int m_page;
    public UIFleet2PointRankItem m_ItemPrefab;
    private UIGrid m_myGrid;
    private Dictionary<int, UIFleet2PointRankItem> m_itemDic = new Dictionary<int, UIFleet2PointRankItem>();
    /// <summary>
    /// Must match UIFleet2PointRank.item_num, which decides how many pages exist.
    /// </summary>
    private int item_num = 7;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
        HideList();
    }

    void Awake()
    {
        m_myGrid = GetComponent<UIGrid>();
    }

    public void Show(List<FleetPointInfo> list)
    {
        UIFleet2PointRankItem grid;
        FleetPointInfo info = null;

        int count = list.Count;
        for (int i = 0; i < item_num; i++)
        {
            // Global index of this slot; for example, page 2, slot 3 gives 3 + 2*7 = 17.
            int T = i + m_page * item_num;
            if (T < count)
            {
                info = list[T];
            }
            else
            {

                // Past the end of the list the slot still exists but gets null, which
                // UIFleet2PointRankItem shows as an empty, transparent row.
                info = null;
            }
            if (!m_itemDic.TryGetValue(i, out grid))
            {
                grid = CreateItem();
            }
            grid.gameObject.SetActive(true);
            grid.name = "rank" + T;
            // Even slots show m_bg and odd slots show m_bg2, which gives alternating row
            // backgrounds.
            grid.m_bg.gameObject.SetActive(i % 2 == 0);
            grid.m_bg2.gameObject.SetActive(!(i % 2 == 0));

            grid.ShowInfo(info);
            m_itemDic[i] = grid;
        }
        // m_myGrid is set in Awake, so Show must only run after the page has woken.
        m_myGrid.Reposition();
    }
    void HideList()
    {
        foreach (UIFleet2PointRankItem grid in m_itemDic.Values)
        {
            grid.gameObject.SetActive(false);
        }
    }


    UIFleet2PointRankItem CreateItem()
    {
        UIFleet2PointRankItem obj = (UIFleet2PointRankItem)UnityEngine.Object.Instantiate(m_ItemPrefab);
        obj.gameObject.AttachToFatherWithRestore(m_myGrid.gameObject);
        NGUITools.SetLayer(obj.gameObject, m_myGrid.gameObject.layer);
        return obj;
    }
}
