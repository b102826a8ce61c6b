/*
 * One page of the rune shop: Awake loads shop list 17, and Show builds four item slots for the
 * entries belonging to m_page, which the owner must set before calling Show.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRuneShopPage : MonoBehaviour
{
    public int m_page;
    public UIRuneShopItem m_ItemPrefab;

    private UIGrid m_myGrid;

    List<ShopConfigInfo> m_list = new List<ShopConfigInfo>();
    void Start()
    {

    }
    void Awake()
    {
        m_myGrid = GetComponent<UIGrid>();
        ArrayList tmp = DataConfigShop.Singleton().getShopInfoList(17);
        for (int i = 0; i < tmp.Count; i++)
        {
            m_list.Add(tmp[i] as ShopConfigInfo);
        }
    }

    public void Show()
    {
        DestroyItem();

        // Slot i shows entry i + 4 * m_page; slots past the end stay in the grid but are made
        // transparent, e.g. with 9 entries page 2 shows entry 8 and hides three slots.
        for (int i = 0; i < 4; i++)
        {
            int index = i + m_page * 4;
            UIRuneShopItem item = CreateItem(i);
            item.name = "item_" + index;
            if (index >= m_list.Count)
            {
                item.GetComponent<UIPanel>().alpha = 0;
                continue;
            }
            item.GetComponent<UIPanel>().alpha = 1;
            item.ShowInfo(m_list[index]);
        }
        m_myGrid.Reposition();
    }
    void DestroyItem()
    {
        List<Transform> tmp = new List<Transform>();
        for (int i = 0; i < m_myGrid.transform.childCount; i++)
        {
            tmp.Add(m_myGrid.transform.GetChild(i));
        }

        foreach (Transform t in tmp)
        {
            // Unparented before Destroy so Reposition places only the new slots.
            t.parent = null;
            UnityEngine.GameObject.Destroy(t.gameObject);
        }

        tmp.Clear();
    }
    UIRuneShopItem CreateItem(int index)
    {
        UIRuneShopItem item = (UIRuneShopItem)GameObject.Instantiate(m_ItemPrefab);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_myGrid.gameObject);
        NGUITools.SetLayer(item.gameObject, m_myGrid.gameObject.layer);
        return item;
    }
}
