/*
 * Fills one page of the build scroll view with up to three UIFleet2BuildItem slots. Awake copies
 * the building types from config into m_list. Show clears the old children, maps slot i on page p
 * to type index i + 3p, and repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using zenvodor.app.scene;

public class UIFleet2BuildPage : MonoBehaviour
{
    public int m_page;
    public UIFleet2BuildItem m_ItemPrefab;  //每一个技能格子
    
    private UIGrid m_myGrid;
    private List<int> m_list = new List<int>();

    // Use this for initialization
    void Start()
    {

    }

    void Awake()
    {
        m_myGrid = this.GetComponent<UIGrid>();
        int lng = DataConfigFleetBuild.Singleton().m_InfoTypeList.Count;
        for (int i = 0; i < lng; i++)
        {
           m_list.Add((int)DataConfigFleetBuild.Singleton().m_InfoTypeList[i].Type);
        }
    }

    /// <summary>
    /// 显示列表
    /// </summary>
    public void Show()
    {
        DestroyItem();
        for (int i = 0; i < 3; i++)
        {
            int index = i + m_page * 3;
            UIFleet2BuildItem item = CreateItem(i);
            item.name = "item" + index;
            // Past the last type, the slot stays invisible with m_type -1 and the loop stops, so a
            // page gets at most one placeholder. With 4 types, page 1 gets index 3 plus one
            // placeholder for index 4.
            if (index >= m_list.Count)
            {
                item.GetComponent<UIPanel>().alpha = 0;
                item.m_type = -1;
                break;
            }
            else
            {
                item.GetComponent<UIPanel>().alpha = 1;
                item.m_type = m_list[index];
                //绑定升级按钮点击消息
                UIButtonMessage m_msg = item.m_btnUp.GetComponent<UIButtonMessage>();
                if (m_msg != null)
                {
                    // IDs take the form Ability_Item_upgrade_page_index, for example
                    // "Ability_Item_upgrade_1_3".
                    m_msg.ButtonID = "Ability_Item_upgrade_" + m_page + "_" + index;
                }
            }
           
        }
        m_myGrid.Reposition();
    }

    private void DestroyItem()
    {
        List<Transform> removeList = new List<Transform>();
        for (int i = 0; i < m_myGrid.transform.childCount; i++)
        {
            removeList.Add(m_myGrid.transform.GetChild(i));
        }
        foreach (var item in removeList)
        {
            // Children are detached first, so the grid's child list is already empty before the
            // deferred Destroy takes effect.
            item.parent = null;
            Destroy(item.gameObject);
        }
        removeList.Clear();
    }

    private UIFleet2BuildItem CreateItem(int index)
    {
        UIFleet2BuildItem newItem = (UIFleet2BuildItem)UnityEngine.Object.Instantiate(m_ItemPrefab);
        newItem.gameObject.AttachToFatherWithRestore(m_myGrid.gameObject);
        NGUITools.SetLayer(newItem.gameObject, m_myGrid.gameObject.layer);
        return newItem;
    }
}
