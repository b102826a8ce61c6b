/*
 * One page of the level ranking. Show always fills item_num slots, starting at entry m_page times
 * item_num. Slots past the end of the list are passed null and shown blank. Slot rows are kept in
 * m_itemDic and reused on each call, and the grid is repositioned once all are filled.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIFleet2LvRankPage : MonoBehaviour
{
    //
    // Unity UI
    //
    public int m_page;
    public UIFleet2LvRankItem m_ItemPrefab;

    //
    // Game Logic
    //
    private UIGrid m_myGrid;
    /// <summary>
    /// Kept equal to UIFleet2LvRank.item_num, so that its page count and these slices cover the
    /// same entries.
    /// </summary>
    private int item_num = 7;
    Dictionary<int, UIFleet2LvRankItem> m_itemDic = new Dictionary<int, UIFleet2LvRankItem>();

	// Use this for initialization
	void Start () {
	
	}

    void Update()
    {

    }

    #region Override Function

    void OnEnable()
    {

    }

    void OnDisable()
    {
        HideList();
    }

    void Awake()
    {
        m_myGrid = GetComponent<UIGrid>();
    }

    #endregion

    #region Game Logic

    public void Show(List<FleetLvInfo> list)
    {
        UIFleet2LvRankItem item;
        FleetLvInfo elem = null;
        int listLen = list.Count;
        for (int i = 0; i < item_num; ++i)
        {
            // For example, page 2, slot 3 reads entry 17. With a list of 15, that slot is blank.
            int eIndex = i + m_page * item_num;
            if (eIndex < listLen)
            {
                elem = list[eIndex];
            }
            else
            {
                elem = null;
            }
			if ( !m_itemDic.TryGetValue(i, out item))
			{
				item = CreateItem();
			}
            item.gameObject.SetActive(true);
            // The row is named after its entry index, such as "rank17".
            item.name = "rank" + eIndex;
            // Even slots show m_bg and odd slots show m_bg2.
            item.m_bg.gameObject.SetActive(i % 2 == 0);
            item.m_bg2.gameObject.SetActive(i % 2 != 0);
            item.ShowInfo(elem);
			m_itemDic[i] = item;
        }

        // The grid is repositioned once, after every slot is filled.
        m_myGrid.Reposition();
    }

    void HideList()
    {
        foreach (UIFleet2LvRankItem item in m_itemDic.Values)
        {
            item.gameObject.SetActive(false);
        }
    }

    UIFleet2LvRankItem CreateItem()
	{
        UIFleet2LvRankItem item = (UIFleet2LvRankItem)GameObject.Instantiate(m_ItemPrefab);
		GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_myGrid.gameObject);
		NGUITools.SetLayer(item.gameObject, m_myGrid.gameObject.layer);
		return item;
	}
	
    #endregion

}
