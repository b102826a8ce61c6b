/*
 * Builds one page of ability cards. Awake collects the main drive types in DataConfigDriver's
 * order, and Show fills the UIGrid with three UIAbilityItem cards whose types come from positions
 * page*3 to page*3+2. Slots past the end of the list become transparent with m_type -1.
 */
using UnityEngine;
using System.Collections.Generic;
using zenvodor;
using zenvodor.app.unit;
using zenvodor.protocol;

public class UIAbilityPage : MonoBehaviour
{
    public int m_page;

    public UIAbilityItem m_ItemPrefab;

    UIGrid m_myGrid;
    
    List<int> m_list = new List<int>();


	void Start () {
    
	}


    void Awake()
    {
        m_myGrid = GetComponent<UIGrid>();
        int count = DataConfigDriver.Singleton().m_MainTypeList.Count;
        for (int i = 0; i < count; i++)
        {
            m_list.Add((int)(DataConfigDriver.Singleton().m_MainTypeList[i].MainType));
        }
    }

    // 根据分组生成列表
    public void Show()
    {
        DestroyItem();

        for (int i = 0; i < 3; i++)
        {
            // Example: page 1 takes indices 3, 4 and 5; with five types, index 5 is an empty slot.
            int index = (i + m_page*3);

            //生成新实例
            UIAbilityItem box = CreateItem(i);
            box.name = "Ability" + index;
            // 没有数据，透明
            if (index >= m_list.Count)
            {
                box.GetComponent<UIPanel>().alpha = 0;
                box.m_type = -1;
                continue;
            } 

            box.GetComponent<UIPanel>().alpha = 1;
            box.m_type = m_list[index];

            UIButtonMessage ButtonMessage = box.m_btnUp.GetComponent<UIButtonMessage>();
            if (ButtonMessage != null)
            {
                // Example: page 1, index 4 gives "Ability_Item_upgrade_1_4".
                ButtonMessage.ButtonID = "Ability_Item_upgrade_" + m_page + "_" + (index);
            }
        }

        m_myGrid.Reposition();
    }

    //清除
    void DestroyItem()
    {
        // Children are copied out first because detaching them changes childCount and child
        // indices. They are detached before Destroy, which only takes effect at the end of the
        // frame, so Reposition sees only the new cards.
        List<Transform> list = new List<Transform>();

        for (int i = 0; i < m_myGrid.transform.childCount; i++)
        {
            list.Add(m_myGrid.transform.GetChild(i));
        }

        foreach (Transform node in list)
        {
            node.parent = null;
            GameObject.Destroy(node.gameObject);
        }
        list.Clear();
    }

    UIAbilityItem CreateItem(int index)
    {
        UIAbilityItem box = Object.Instantiate(m_ItemPrefab) as UIAbilityItem;

        // Each card takes the grid's layer so it renders with it.
        GameObjectTool.AttachToFatherWithRestore(box.gameObject, m_myGrid.gameObject);
	    NGUITools.SetLayer(box.gameObject, m_myGrid.gameObject.layer);

        return box;
    }
}
