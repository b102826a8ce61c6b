/*
 * PVP leaderboard panel. Awake sets the localized titles, and Start registers the scroll view
 * callbacks and builds the list. ShowList refreshes the self row, hides all rows, copies
 * topPvpList, ensures up to MAX_SHOW row objects exist and hands the full entry count to the
 * scroll view. The scroll view then calls back with row objects whose names are data indices,
 * which ShowMemberInfo fills or hides; while enabled, every PVP ranking event rebuilds the list.
 */
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using UnityEngine;

public class UITopRankPVP : UITopRankBase
{
    public UITopRankPVPItem ItemPrefab;
    public UITopRankPVPItem selfItem;

    /// <summary>
    /// Row objects by data index, reused on later rebuilds instead of being created again.
    /// </summary>
    private Dictionary<int, UITopRankPVPItem> m_itemDic = new Dictionary<int, UITopRankPVPItem>();

    /// <summary>
    /// Copy of the PVP ranking that the row indices refer to until the next rebuild.
    /// </summary>
    private List<TopRankPVPInfo> m_top_list = new List<TopRankPVPInfo>();

    private void Awake()
    {
        txt_title_1.text = Localization.Get("TOP_RANK_PVP_TITLE_1");
        txt_title_2.text = Localization.Get("TOP_RANK_PVP_TITLE_2");
        txt_title_3.text = Localization.Get("TOP_RANK_PVP_TITLE_3");
        txt_title_4.text = Localization.Get("TOP_RANK_PVP_TITLE_4");
        txt_intro.text = Localization.Get("TOP_RANK_PVP_INTRO");
    }

    void Start()
    {
        // Both the change and update callbacks fill a row through ShowMemberInfo.
        m_scrollView.SetDelegate(OnItemChange, null, OnItemUpdate);
        ShowList();
    }

    private void Update()
    {
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.EventTop.EVENT_TOP_RANK_PVP,
            OnHandleTopRankPvp);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventTop.EVENT_TOP_RANK_PVP,
            OnHandleTopRankPvp);

        // Rows are hidden on disable and shown again only when filled by ShowMemberInfo.
        HideList();
    }

    void ShowList()
    {
        ShowSelfInfo();
        // All rows are hidden first, so rows from a previously longer list do not stay visible.
        HideList();

        m_top_list.Clear();

        UITopRankPVPItem item;
        int count = 0;

        m_top_list.AddRange(TopRankDataManager.Instance.topPvpList);
        count = m_top_list.Count;
        // At most MAX_SHOW row objects are created, while the scroll view still receives the full
        // entry count.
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

    void HideList()
    {
        int childCount = m_myGrid.transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            var trans = m_myGrid.GetChild(i);
            if (trans == null) continue;

            var item = trans.GetComponent<UITopRankPVPItem>();
            if (item != null) item.gameObject.SetActive(false);
        }
    }

    UITopRankPVPItem CreateItem()
    {
        // New rows take the grid's layer and are attached under the grid.
        var item = Object.Instantiate<UITopRankPVPItem>(ItemPrefab);
        NGUITools.SetLayer(item.gameObject, m_myGrid.gameObject.layer);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_myGrid.gameObject);
        return item;
    }

    void OnItemChange(GameObject go)
    {
        var item = go.GetComponent<UITopRankPVPItem>();
        ShowMemberInfo(item);
    }

    void OnItemUpdate(GameObject go)
    {
        var item = go.GetComponent<UITopRankPVPItem>();
        ShowMemberInfo(item);
    }

    void ShowMemberInfo(UITopRankPVPItem item)
    {
        if (item != null)
        {
            // The row's name is parsed as its data index; a non-numeric name makes int.Parse
            // throw.
            var index = int.Parse(item.name);
            // Indices beyond the data hide the row.
            if (index >= m_top_list.Count)
            {
                item.gameObject.SetActive(false);
                return;
            }
            item.gameObject.SetActive(true);
            // Even indices get BG_B and odd indices get BG_A, giving alternating backgrounds.
            item.background.spriteName = index % 2 == 0 ? UITopRank.BG_B : UITopRank.BG_A;
            item.ShowInfo(m_top_list[index]);
        }
    }

    /// <summary>
    /// Builds the user's own entry from the user's PVP score, wins, totals and the self rank in
    /// TopRankDataManager, and shows it in the fixed self row.
    /// </summary>
    void ShowSelfInfo()
    {
        var info = DataUserManager.Singleton().GetUserInfo();
        var item = new TopRankPVPInfo();
        item.pvp_score = info.pvp_score;
        item.char_idx = info.ID;
        item.win_times = info.pvp_win_times;
        item.total_times = info.pvp_total_times;
        item.rank = TopRankDataManager.Instance.selfTopPvpRank;

        selfItem.ShowInfo(item);
    }

    private object OnHandleTopRankPvp(object pSender)
    {
        // The event's sender is ignored; the list is always fully rebuilt.
        ShowList();
        return null;
    }
}
