/*
 * Builds a row of tabs from m_tag_arr, reusing items by list index. ShowList creates the missing
 * UITagItem instances, fills and groups them, then lays out the grid; HideList deselects and hides
 * every item and its content, and runs whenever this object is disabled. Items are never
 * destroyed, so later ShowList calls reuse them.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITagList : MonoBehaviour {

    public List<UITagInfo> m_tag_arr = new List<UITagInfo>();

    public float m_space = 0f;

    public int m_group = 0;

    public UIGrid m_grid;

    public RegistFunction m_activationFun;

    public UITagItem ItemPrefab;

    public Dictionary<int, UITagItem> m_tagDic = new Dictionary<int, UITagItem>();



	// Use this for initialization
	void Start () {
	
	}

    void OnEnable()
    {
    }

    void OnDisable()
    {
        HideList();
    }

    /// <summary>
    /// 获取List创建新item
    /// </summary>
    public void ShowList()
    {
        if (m_tag_arr == null || m_tag_arr.Count == 0)
        {
            return;
        }

        UITagItem item;
        for (int i = 0; i < m_tag_arr.Count;i++)
        {
            
            // Only indexes below Count are refreshed; items at higher indexes from earlier calls
            // keep their state.
            if (!m_tagDic.TryGetValue(i,out item))
            {
                item = CreateTag(i);
            }
            item.gameObject.SetActive(true);
            item.group = m_group;
            item.ShowTag(m_tag_arr[i]);
            // A null m_activationFun leaves each item's earlier callback in place.
            if (m_activationFun != null)
            {
                item.m_activation_fun = m_activationFun;
            }

            m_tagDic[i] = item;
        }

        // m_space is used as the grid cell width.
        m_grid.cellWidth = m_space;
        m_grid.Reposition();
    }

    public int select
    {
        set
        {
            // An index with no item is ignored, so ShowList must run first.
            if (m_tagDic.ContainsKey(value))
            {
                m_tagDic[value].select = true;
            }
        }
    }
    /// <summary>
    /// 创建新tagitem
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    UITagItem CreateTag(int index)
    {
        UITagItem item = GameObject.Instantiate(ItemPrefab) as UITagItem;
        item.name = "tag_" + index;
        item.transform.parent = m_grid.transform;
        NGUITools.SetLayer(item.gameObject, m_grid.gameObject.layer);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_grid.gameObject);

        return item;
    }

    public void HideList()
    {
        //还原所有item 
        foreach (var item in m_tagDic.Values)
        {
            if (item == null || item.m_uiTog == null)
            {
                continue;
            }
            UIToggledObjects obj = item.m_uiTog.GetComponentInChildren<UIToggledObjects>();
            if (obj != null)
            {
                // Hides the content object linked in UITagItem.ShowTag before the tab is
                // deselected and deactivated.
                obj.activate[0].SetActive(false);
            }
            item.select = false;
            item.gameObject.SetActive(false);

            
        }

    }
}
