/*
 * Shows every entry of DataConfigBigLeagueRecord as a grid row, once, from Start. ShowList first
 * hides all existing rows. It then reuses a row cached in m_itemDic by index or instantiates one
 * from the prefab, shows and fills it, alternates backgrounds by parity, and repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBigLeagueOldTop : MonoBehaviour
{
    public UIGrid gird_item;
    public UIBigLeagueRecordItem prefab_item;

    /// <summary>
    /// Row cache keyed by list index; rows past the current count are hidden rather than destroyed,
    /// so they can be reused.
    /// </summary>
    protected Dictionary<int, UIBigLeagueRecordItem> m_itemDic = new Dictionary<int, UIBigLeagueRecordItem>();
    void Start()
    {
        ShowList();
    }
    void Update()
    {
    }

    protected void ShowList()
    {
        HideList();
        UIBigLeagueRecordItem top = null;
        for (int i = 0, imax = DataConfigBigLeagueRecord.Singleton().m_InfoList.Count; i < imax; ++i)
        {
            if (!m_itemDic.TryGetValue(i, out top))
            {
                top = CreateItem();
            }
            top.gameObject.SetActive(true);
            // Even rows get BG_B and odd rows BG_A, so rows 0 and 2 share one background.
            top.background.spriteName = i % 2 == 0 ? UITopRank.BG_B : UITopRank.BG_A;
            top.ShowInfo(DataConfigBigLeagueRecord.Singleton().m_InfoList[i]);
            m_itemDic[i] = top;
        }
        gird_item.Reposition();
    }

    protected UIBigLeagueRecordItem CreateItem()
    {
        UIBigLeagueRecordItem item = Instantiate(prefab_item) as UIBigLeagueRecordItem;
        NGUITools.SetLayer(item.gameObject, gird_item.gameObject.layer);
        item.gameObject.AttachToFatherWithRestore(gird_item.gameObject);
        return item;
    }
    /// <summary>
    /// 把显示出来的Item隐藏掉
    /// </summary>
    protected void HideList()
    {
        // Only children that carry a record row component are hidden; other children of the grid
        // are left as they are.
        for (int i = 0, imax = gird_item.transform.childCount; i < imax; ++i)
        {
            Transform trans = gird_item.GetChild(i);
            if (trans == null)
            {
                continue;
            }
            UIBigLeagueRecordItem item = trans.GetComponent<UIBigLeagueRecordItem>();
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
        }
    }
}
