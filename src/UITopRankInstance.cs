/*
 * Instance ranking panel, built the same way as the fleet panel but fed by
 * TopRankDataManager.topInsList, plus a separate row showing the local player. ShowList refreshes
 * that self row, hides all grid rows, ensures up to MAX_SHOW pooled items and sets the looping
 * scroll view to the full entry count. The scroll view's callbacks fill each row from the entry
 * indexed by the row's name. It runs at start and on each instance ranking event while enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITopRankInstance : UITopRankBase
{
    public UITopRankInstanceItem ItemPrefab;
    /// <summary>
    /// Row for the local player, filled by ShowSelfInfo rather than by the scroll view.
    /// </summary>
    public UITopRankInstanceItem selfItem;

    private List<TopRankInsInfo> m_top_list = new List<TopRankInsInfo>();
    private Dictionary<int, UITopRankInstanceItem> m_itemDic = new Dictionary<int, UITopRankInstanceItem>();

	void Awake()
	{
		txt_title_1.text = Localization.Get("TOP_RANK_INS_TITLE_1");
		txt_title_2.text = Localization.Get("TOP_RANK_INS_TITLE_2");
		txt_title_3.text = Localization.Get("TOP_RANK_INS_TITLE_3");
		txt_title_4.text = Localization.Get("TOP_RANK_INS_TITLE_4");
		txt_intro.text = Localization.Get("TOP_RANK_INS_INTRO");
	}

    // Use this for initialization
    void Start()
    {
        // Callbacks are registered before the first ShowList initialises the scroll view.
        m_scrollView.SetDelegate(OnItemChange, null, OnItemUpdate);
        ShowList();
    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnEnable()
    {
        RegistEvent(GameEvent.EventTop.EVENT_TOP_RANK_INSTANCE, OnHandleTopRankIns);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventTop.EVENT_TOP_RANK_INSTANCE, OnHandleTopRankIns);
        HideList();
    }


    void ShowList()
    {
        // The self row is refreshed on every rebuild, so a new selfTopInsRank appears together
        // with the new list.
        ShowSelfInfo();
        HideList();

        //重新获得全部列表
        m_top_list.Clear();

        UITopRankInstanceItem item;
        m_top_list.AddRange(TopRankDataManager.Instance.topInsList);
        int total = m_top_list.Count;
        // The pool grows to at most 20 items (MAX_SHOW) however long the list is, e.g. 50 entries
        // still create 20 rows, while UpdateListItem below gets all 50.
        for (int i = 0, count = Mathf.Min((int)MAX_SHOW, total); i < count; i++)
        {
            if (!m_itemDic.TryGetValue(i, out item))
            {
                item = CreateItem();
            }

            m_itemDic[i] = item;
        }

        m_scrollView.Init(true);
        m_scrollView.UpdateListItem(total);
        m_myGrid.Reposition();
    }

    void HideList()
    {
        // Hides only grid children carrying UITopRankInstanceItem; other children are skipped.
        int item_count = m_myGrid.transform.childCount;
        for (int i = 0; i < item_count; i++)
        {
            Transform reward = m_myGrid.GetChild(i);
            if (reward == null)
            {
                continue;
            }

            UITopRankInstanceItem tmp = reward.GetComponent<UITopRankInstanceItem>();
            if (tmp != null)
            {
                tmp.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 创建一个新的TopRankInstanceItem加入到控件中
    /// </summary>
    /// <returns></returns>
    UITopRankInstanceItem CreateItem()
    {
        UITopRankInstanceItem item = GameObject.Instantiate(ItemPrefab) as UITopRankInstanceItem;

        NGUITools.SetLayer(item.gameObject, m_myGrid.gameObject.layer);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_myGrid.gameObject);

        return item;
    }

    void OnItemChange(GameObject go)
    {
        UITopRankInstanceItem item = go.GetComponent<UITopRankInstanceItem>();
        ShowMemberInfo(item);
    }

    void OnItemUpdate(GameObject go)
    {
        UITopRankInstanceItem item = go.GetComponent<UITopRankInstanceItem>();
        ShowMemberInfo(item);
    }


    void ShowMemberInfo(UITopRankInstanceItem item)
    {
        if (item != null)
        {
            // Row names must be integer entry indexes: int.Parse throws on any other name, and an
            // index at or past the end hides the row.
            int index = int.Parse(item.name);
            if (index >= m_top_list.Count)
            {
                item.gameObject.SetActive(false);
                return;
            }

            // Even indexes get BG_B and odd ones BG_A, alternating the row backgrounds.
            item.gameObject.SetActive(true);

            //设置背景色
            item.background.spriteName = (index % 2 == 0 ? UITopRank.BG_B : UITopRank.BG_A);
            item.ShowInfo(m_top_list[index]);


        }
    }

    void ShowSelfInfo()
    {
        DataUserInfo uInfo = DataUserManager.Singleton().GetUserInfo();
        TopRankInsInfo selfInfo = new TopRankInsInfo();
        // The self entry is assembled locally from the last playable level ID, the user ID, the
        // total stars and the rank kept by TopRankDataManager.
        selfInfo.carrer_id = DataUserManager.Singleton().GetUserInstance().GetLastCanPlayLevel().ID;
        selfInfo.char_idx = uInfo.ID;
        selfInfo.star = DataUserManager.Singleton().GetUserInstance().GetTotalStar();
        selfInfo.rank = TopRankDataManager.Instance.selfTopInsRank;
        selfItem.ShowInfo(selfInfo);
    }
    //RegistFun
    object OnHandleTopRankIns(object pSender)
    {
        // Each ranking event rebuilds the list from the manager's current data.
        ShowList();
        return null;
    }


}
