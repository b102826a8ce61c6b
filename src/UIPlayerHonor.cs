/*
 * Lists honours that arrive as a List<int> through ShowUI. Start then creates or reuses one
 * UIHonorItem per entry under the grid and repositions the grid. ShowUI only stores the list, so
 * it must be called before Start runs.
 */
using UnityEngine;
using System.Collections.Generic;
using zenvodor.protocol;

public class UIPlayerHonor : UIBase
{
    public UIGrid m_honorGrid;
    public UIHonorItem m_itemPrefab;

    private List<int> m_honorList;
    private Dictionary<int, UIHonorItem> m_itemDic = new Dictionary<int, UIHonorItem>();

    private void Start()
    {
        ShowHonorList();
    }

    public override void ShowUI(object pSender)
    {
        if (pSender is List<int>)
        {
            m_honorList = (List<int>)pSender;
        }
    }

    void ShowHonorList()
    {
        // Entry i is paired with entry i of the achievement type list, so that list needs at least
        // as many entries as the honour list.
        for (int i = 0, max = m_honorList.Count; i < max; i++)
        {
            UIHonorItem item;
            if (!m_itemDic.TryGetValue(i, out item))
            {
                item = CreateItem();
            }
            // Reused items are re-activated, renamed and refilled, so the same index always maps
            // to the same object.
            item.gameObject.SetActive(true);
            item.name = "honor" + i;
            item.m_type = DataConfigAchievement.Singleton().m_typeList[i];
            // Items here are display-only, so clicking is disabled.
            item.canClick = false;
            item.ShowInfo(m_honorList[i]);
            m_itemDic[i] = item;
        }

        m_honorGrid.GetComponent<UIGrid>().Reposition();
    }

    UIHonorItem CreateItem()
    {
        UIHonorItem item = (UIHonorItem)GameObject.Instantiate(m_itemPrefab);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_honorGrid.gameObject);
        NGUITools.SetLayer(item.gameObject, m_honorGrid.gameObject.layer);
        return item;
    }

    public void OnClickClose()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIPlayerHonor");
    }
}
