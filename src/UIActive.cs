using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Daily activeness screen (UIMainInterface's active button): the chest bar (UIActivityActiveInfo,
/// whose chests claim through UIActivityActiveRewardItem.ClickItem) over one UIActivityActiveItem
/// row per DataConfigActive row (ids from 1), unfinished rows first.
/// </summary>
public class UIActive : UIBase
{
    public UIActivityActiveInfo m_activeInfo;
    public UIGrid m_grid;
    public UIActivityActiveItem m_itemPrefab;

    private List<UIActivityActiveItem> m_itemList = new List<UIActivityActiveItem>();

    void Awake()
    {
        m_itemPrefab.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        InitButtonMessage(transform);
        RegistFunctionWithButtonID("UIActive_CloseButton", OnClickReturn);
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        if (m_itemList.Count == 0)
        {
            InitList();
        }
        SortList(null);
    }

    void InitList()
    {
        for (uint vID = 1; DataConfigActive.Singleton().GetConfigInfoWithID(vID) != null; vID++)
        {
            UIActivityActiveItem vItem = (UIActivityActiveItem)Instantiate(m_itemPrefab);
            GameObjectTool.AttachToFatherWithRestore(vItem.gameObject, m_grid.gameObject);
            vItem.gameObject.SetActive(true);
            vItem.InitWithID(vID);
            vItem.callbackFun = SortList;
            m_itemList.Add(vItem);
        }
    }

    /// <summary>
    /// Names the rows so the grid's alphabetic sort puts unfinished ones first, in id order.
    /// </summary>
    object SortList(object pSender)
    {
        for (int i = 0; i < m_itemList.Count; i++)
        {
            m_itemList[i].name = (m_itemList[i].isFinish ? "b" : "a") + (i + 1).ToString("D2");
        }
        m_grid.sorting = UIGrid.Sorting.Alphabetic;
        m_grid.Reposition();
        return null;
    }

    object OnClickReturn(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
        return null;
    }
}
