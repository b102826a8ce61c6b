/*
 * Fills one page of a grid with up to three skill cards, taking skill types in the order of
 * DataConfigFleetSkill's main type list. Show clears the grid, instantiates the cards, gives each
 * its type and upgrade-button ID, then asks the grid to reposition.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFleet2SkillPage : MonoBehaviour {
    public int m_page;
    public UIFleet2SkillItem m_ItemPrefab;
    UIGrid m_myGrid;
    List<int> m_list = new List<int>();
	// Use this for initialization
	void Start () {
	
	}
	
    void Awake()
    {
        m_myGrid = GetComponent<UIGrid>();
        int nCount = DataConfigFleetSkill.Singleton().m_MainTypeList.Count;
        for (int i = 0; i < nCount; i++)
        {
            // m_list keeps the main types in config order, so page p shows entries 3p to 3p+2.
            m_list.Add((int)DataConfigFleetSkill.Singleton().m_MainTypeList[i].MainType);
        }
    }

    public void Show()
    {
        DestroyItem();
        UIFleet2SkillItem item;
        for (int i = 0; i < 3; i++)
        {
            int index = i + m_page * 3;
            item = CreateItem(i);
            item.name = "skill" + index;
            // Past the end of the list, for example with 4 types, page 1 gets a card for index 3,
            // then a transparent card with type -1 for index 4, and the loop stops, so index 5
            // gets no card.
            if (index >= m_list.Count)
            {
                item.GetComponent<UIPanel>().alpha = 0f;
                item.m_type = -1;
                break;
            }
            item.GetComponent<UIPanel>().alpha = 1f;
            item.m_type = m_list[index];
            UIButtonMessage msg = item.m_btnUp.GetComponent<UIButtonMessage>();
            if (msg != null)
            {
                // 技能升级按钮点击时，发生的事件
                msg.ButtonID = "Ability_Item_upgrade_" + m_page + "_" + index;
            }
        }
        m_myGrid.Reposition();
    }

    private void DestroyItem()
    {
        List<Transform> list = new List<Transform>();
        // Children are collected first and then detached, since detaching while walking GetChild
        // would shift the indices. Detaching also removes them from the grid at once, because
        // Destroy only takes effect at the end of the frame.
        for (int i = 0; i < m_myGrid.transform.childCount; i++)
        {
            list.Add(m_myGrid.transform.GetChild(i));
        }
        foreach (Transform child in list)
        {
            child.parent = null;
            GameObject.Destroy(child.gameObject);
        }
        list.Clear();
    }

    private UIFleet2SkillItem CreateItem(int index)
    {
        UIFleet2SkillItem item = (UIFleet2SkillItem)GameObject.Instantiate(m_ItemPrefab);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_myGrid.gameObject);
        NGUITools.SetLayer(item.gameObject, m_myGrid.gameObject.layer);
        return item;
    }
}
