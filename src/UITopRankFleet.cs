/*
 * Fleet level ranking panel. ShowList copies FleetDataManager.fleetLvList, makes sure up to
 * MAX_SHOW row items exist in the grid, and has the looping scroll view cover the full entry
 * count; the scroll view then calls OnItemChange and OnItemUpdate, which fill each row from the
 * entry whose index is the row's name. The list is rebuilt at start and whenever the fleet level
 * list update event arrives while the panel is enabled; disabling unregisters the handler and
 * hides every row.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITopRankFleet : UITopRankBase {

    public UITopRankFleetItem ItemPrefab;
    

    private List<FleetLvInfo> m_top_list = new List<FleetLvInfo>();
    private Dictionary<int, UITopRankFleetItem> m_itemDic = new Dictionary<int, UITopRankFleetItem>();
	void Awake()
	{
		txt_title_1.text = Localization.Get("TOP_RANK_FLEET_TITLE_1");
		txt_title_2.text = Localization.Get("TOP_RANK_FLEET_TITLE_2");
		txt_title_3.text = Localization.Get("TOP_RANK_FLEET_TITLE_3");
		txt_title_4.text = Localization.Get("TOP_RANK_FLEET_TITLE_4");
		txt_intro.text = Localization.Get("TOP_RANK_FLEET_INTRO");
	}

	// Use this for initialization
	void Start () 
    {
        // Delegates are set before the first ShowList, which initialises the scroll view.
        m_scrollView.SetDelegate(OnItemChange, null, OnItemUpdate);
        ShowList();
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void OnEnable()
    {
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_LEVEL_LIST_UPDATE, OnHandleCarTeamList);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_LEVEL_LIST_UPDATE, OnHandleCarTeamList);
        HideList();
    }

    /// <summary>
    /// 重新获取排行列表并刷新显示
    /// </summary>
    void ShowList()
    {
        // Hides every row first; ShowMemberInfo shows again each row that maps to an entry.
        HideList();

        //重新获得全部列表
        m_top_list.Clear();

        UITopRankFleetItem item;
        m_top_list.AddRange(FleetDataManager.Instance.fleetLvList);
        int total = m_top_list.Count;
        // With 35 entries only 20 items are ensured (MAX_SHOW), while UpdateListItem below
        // receives all 35; with 5 entries, items made by earlier calls stay in the pool, hidden.
        for (int i = 0,count = Mathf.Min((int)MAX_SHOW, total); i < count; i++)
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
        int item_count = m_myGrid.transform.childCount;
        for(int i=0;i<item_count;i++)
        {
            Transform reward = m_myGrid.GetChild(i);
            if(reward == null)
            {
                continue;
            }

            UITopRankFleetItem tmp = reward.GetComponent<UITopRankFleetItem>();
            if(tmp != null)
            {
                tmp.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 创建一个新的TopRankFleetItem加入到控件中
    /// </summary>
    /// <returns></returns>
    UITopRankFleetItem CreateItem()
    {
        UITopRankFleetItem item = GameObject.Instantiate(ItemPrefab) as UITopRankFleetItem;

        NGUITools.SetLayer(item.gameObject, m_myGrid.gameObject.layer);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_myGrid.gameObject);

        return item;
    }

    void OnItemChange(GameObject go)
    {
        UITopRankFleetItem item = go.GetComponent<UITopRankFleetItem>();
        ShowMemberInfo(item);
    }

    void OnItemUpdate(GameObject go)
    {
        UITopRankFleetItem item = go.GetComponent<UITopRankFleetItem>();
        ShowMemberInfo(item);
    }


    void ShowMemberInfo( UITopRankFleetItem item)
    {
        if(item != null)
        {
            // The row's GameObject name must be its integer entry index; int.Parse throws on any
            // other name, and an index past the list hides the row.
            int index = int.Parse(item.name);
            if (index >= m_top_list.Count)
            {
                item.gameObject.SetActive(false);
                return;
            }

            // Even indexes get BG_B and odd ones BG_A, e.g. 0 gives BG_B and 1 gives BG_A,
            // striping the rows.
            item.gameObject.SetActive(true);

            //设置背景色
            item.background.spriteName = (index % 2 == 0 ? UITopRank.BG_B : UITopRank.BG_A);
            item.ShowInfo(m_top_list[index]);
            

        }

        
    }

    //RegistFun
    object OnHandleCarTeamList(object pSender)
    {
        // Rebuilds the whole list from FleetDataManager on each update event.
        ShowList();
        return null;
    }
   
}
