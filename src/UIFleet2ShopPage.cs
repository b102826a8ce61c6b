/*
 * Builds one page of up to three shop items, taking its slice of the DataConfigFleetShop list by
 * page index. Each call to Show destroys the current items and creates new ones, laying them out
 * with the UIGrid found in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFleet2ShopPage : MonoBehaviour
{
    public int m_page;
    public UIFleet2ShopItem m_ItemPrefab;
    private UIGrid m_myGrid;
    private uint itemCount;
    private List<int> m_list = new List<int>();

    void Start()
    {
    }
    void Awake()
    {
        m_myGrid = GetComponent<UIGrid>();
        // The item count is read once here, so Show compares against the config size at wake time.
        itemCount = (uint)DataConfigFleetShop.Singleton().m_InfoList.Count;
    }
    public void Show()
    {
        DestroyItem();

        UIFleet2ShopItem grid;
        for (int i = 0; i < 3; i++)
        {
            // For example, page 2, slot 0 gives index 6.
            int T = i + m_page * 3;
            grid = CreateItem(i);
            grid.name = "item" + T;
            // At the first index past the end, the created item is made transparent and the loop
            // stops, so a short last page holds at most one invisible placeholder. With 7 entries,
            // page 2 holds item 6 and a blank at 7.
            if (T >= itemCount)
            {
                grid.GetComponent<UIPanel>().alpha = 0;
                break;
            }
            grid.GetComponent<UIPanel>().alpha = 1;
            grid.ShowInfo(DataConfigFleetShop.Singleton().m_InfoList[T]);
        }
        m_myGrid.Reposition();
    }
    void DestroyItem()
    {
        List<Transform> destroyList = new List<Transform>();
        for (int i = 0; i < m_myGrid.transform.childCount; i++)
        {
            destroyList.Add(m_myGrid.transform.GetChild(i));
        }

        foreach (Transform t in destroyList)
        {
            t.parent = null;
            Destroy(t.gameObject);
        }
        destroyList.Clear();
    }

    UIFleet2ShopItem CreateItem(int index)
    {
        UIFleet2ShopItem obj = (UIFleet2ShopItem)Instantiate(m_ItemPrefab);
        obj.gameObject.AttachToFatherWithRestore(m_myGrid.gameObject);
        NGUITools.SetLayer(obj.gameObject, m_myGrid.gameObject.layer);
        return obj;
    }
}
