/*
 * Morale leaderboard panel. Awake sets the localized titles, and Start hooks the scroll view
 * callbacks and builds the list. ShowList shows the user's own row, hides every row, copies
 * topMoraleList, ensures up to MAX_SHOW row objects exist and gives the scroll view the full entry
 * count. The scroll view then passes back row objects named by their data index, which
 * ShowMemberInfo fills or hides; a morale ranking event rebuilds the whole list while enabled.
 */
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using UnityEngine;

public class UITopRankMorale : UITopRankBase
{
    public UITopRankMoraleItem ItemPrefab;
    public UITopRankMoraleItem selfItem;

    /// <summary>
    /// Row objects keyed by data index, kept across rebuilds so that each index gets a row created
    /// only once.
    /// </summary>
    private Dictionary<int, UITopRankMoraleItem> m_itemDic = new Dictionary<int, UITopRankMoraleItem>();

    /// <summary>
    /// Local copy of the ranking that row indices refer to until the next rebuild.
    /// </summary>
    private List<TopRankMoraleInfo> m_top_list = new List<TopRankMoraleInfo>();

    private void Awake()
    {
        txt_title_1.text = Localization.Get("TOP_RANK_MORALE_TITLE_1");
        txt_title_2.text = Localization.Get("TOP_RANK_MORALE_TITLE_2");
        txt_title_3.text = Localization.Get("TOP_RANK_MORALE_TITLE_3");
        txt_title_4.text = Localization.Get("TOP_RANK_MORALE_TITLE_4");
        txt_intro.text = Localization.Get("TOP_RANK_MORALE_INTRO");
    }

    private void Start()
    {
        // The change and update callbacks both go to ShowMemberInfo, and the middle callback is
        // left null.
        m_scrollView.SetDelegate(OnItemChange, null, OnItemUpdate);
        ShowList();
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        RegistEvent(GameEvent.EventTop.EVENT_TOP_RANK_MORALE,
            OnHandleTopRankMorale);
    }

    private void OnDisable()
    {
        UnRegistEvent(GameEvent.EventTop.EVENT_TOP_RANK_MORALE,
            OnHandleTopRankMorale);

        // Rows hidden here become visible again only when ShowMemberInfo fills them.
        HideList();
    }

    private void ShowList()
    {
        ShowSelfInfo();
        // Every row under the grid is hidden first, so rows left over from a longer earlier list
        // do not stay visible.
        HideList();

        m_top_list.Clear();

        UITopRankMoraleItem item;
        int count = 0;

        m_top_list.AddRange(TopRankDataManager.Instance.topMoraleList);
        count = m_top_list.Count;
        // Row objects are capped at MAX_SHOW, but count still passes the full entry count to the
        // scroll view. If MAX_SHOW were 50, 80 entries would create at most 50 rows.
        int itemDataCount = Mathf.Min((int) MAX_SHOW, count);
        for (int index = 0; index < itemDataCount; ++index)
        {
            if (!m_itemDic.TryGetValue(index, out item)) item = CreateItem();
            m_itemDic[index] = item;
        }

        m_scrollView.Init(true);
        m_scrollView.UpdateListItem(count);
        m_myGrid.Reposition();
    }

    private void HideList()
    {
        int childCount = m_myGrid.transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            var trans = m_myGrid.GetChild(i);
            if (trans == null) continue;

            var continueItem = trans.GetComponent<UITopRankMoraleItem>();
            if (continueItem != null) continueItem.gameObject.SetActive(false);
        }
    }

    private UITopRankMoraleItem CreateItem()
    {
        // Each new row is put on the grid's layer and attached under the grid, so it is drawn and
        // positioned with the other rows.
        var item = Object.Instantiate<UITopRankMoraleItem>(ItemPrefab);
        NGUITools.SetLayer(item.gameObject, m_myGrid.gameObject.layer);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_myGrid.gameObject);
        return item;
    }

    private void OnItemChange(GameObject go)
    {
        var item = go.GetComponent<UITopRankMoraleItem>();
        ShowMemberInfo(item);
    }

    private void OnItemUpdate(GameObject go)
    {
        var item = go.GetComponent<UITopRankMoraleItem>();
        ShowMemberInfo(item);
    }

    private void ShowMemberInfo(UITopRankMoraleItem item)
    {
        if (item != null)
        {
            // Row object names must parse as integers giving the data index; a non-numeric name
            // makes int.Parse throw.
            var index = int.Parse(item.name);
            // An index past the end of the data hides the row instead of showing stale content.
            if (index >= m_top_list.Count)
            {
                item.gameObject.SetActive(false);
                return;
            }
            item.gameObject.SetActive(true);
            // Even indices use BG_B and odd indices use BG_A, which stripes the rows.
            item.background.spriteName = index % 2 == 0 ? UITopRank.BG_B : UITopRank.BG_A;
            item.ShowInfo(m_top_list[index]);
        }
    }

    /// <summary>
    /// Builds a TopRankMoraleInfo for the local user from the user info, the current car and the
    /// rank stored in TopRankDataManager, then shows it in the fixed self row.
    /// </summary>
    private void ShowSelfInfo()
    {
        var info = DataUserManager.Singleton().GetUserInfo();
        var item = new TopRankMoraleInfo();
        item.morale = info.morale;
        item.char_idx = info.ID;
        item.car_tid = DataUserManager.Singleton().GetUserCarPort().GetCurCarData().m_CarID;
        item.rank = TopRankDataManager.Instance.selfTopMoraleRank;

        selfItem.ShowInfo(item);
    }

    /// <summary>
    /// Any morale ranking event causes a full rebuild, and its sender is ignored.
    /// </summary>
    private object OnHandleTopRankMorale(object pSender)
    {
        ShowList();
        return null;
    }
}
