using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One page of the bag (and of the lottery reward list): m_items are its cells, and page m_page
/// shows the entries m_page * cells .. of m_itemList; cells past the end show empty.
/// </summary>
public class UIPackPage : MonoBehaviour
{
    public UIPackItem[] m_items;

    public int m_page;
    public List<DataItemInfo> m_itemList;
    /// <summary>
    /// Called with the clicked UIPackItem.
    /// </summary>
    public RegistFunction m_clickFun;

    public void Show()
    {
        if (m_items == null)
        {
            return;
        }
        for (int i = 0; i < m_items.Length; i++)
        {
            int index = m_page * m_items.Length + i;
            DataItemInfo info = (m_itemList != null && index < m_itemList.Count) ? m_itemList[index] : null;
            m_items[i].ClickFun = m_clickFun;
            m_items[i].initData(info);
        }
    }
}
