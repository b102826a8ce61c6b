/*
 * Builds a row of toggle tabs from a list of TitleTabInfo and tracks which tab is selected.
 * setInfoList replaces the list and rebuilds every tab from the m_toggle template, naming each by
 * its index and filling the object-to-index and index-to-object maps. A click looks up the tab's
 * index and selects it, which sets every tab's toggle so only that index is on. getCurInfo returns
 * the last selected entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShowTitlePanel : MonoBehaviour {

    public GameObject m_scrollView;
    public UIGrid m_grid;
    public UIToggle m_toggle;
    ArrayList m_ItemList = new ArrayList();

    ArrayList m_infoList;

    /// <summary>
    /// Object-to-index and index-to-object lookups for the current tabs; createTabs rebuilds both.
    /// </summary>
    Dictionary<GameObject, int> m_Obj2InfoDic = new Dictionary<GameObject, int>();
    Dictionary<int, GameObject> m_id2objDic = new Dictionary<int, GameObject>();

    int m_cur;
    private int objCount;

    private TitleTabInfo m_curInfo;
	// Use this for initialization
	void Start () 
    {
		
	}

    public void setInfoList(ArrayList list)
    {
        m_infoList = list;
        createTabs();
    }

    public ArrayList getInfoList()
    {
        return m_infoList;
    }

    /// <summary>
    /// Tabs are rebuilt on every call; earlier tabs are destroyed and both maps are cleared first.
    /// </summary>
    void createTabs()
    {
        foreach (GameObject oldItem in m_ItemList)
        {
            // Detached before Destroy, which only takes effect later in the frame, so the grid's
            // Reposition below sees only the new tabs.
            oldItem.transform.parent = null;
            Destroy(oldItem);
        }
        m_ItemList.Clear();
        m_id2objDic.Clear();
        m_Obj2InfoDic.Clear();
        if (m_infoList.Count <= 0)
        {
            return;
        }
        objCount = m_infoList.Count;
        for (int i = 0; i < objCount; i++)
        {
            TitleTabInfo info = m_infoList[i] as TitleTabInfo;
            GameObject tmpobj = CreateItem(m_grid.gameObject);
            tmpobj.name = i.ToString();
            tmpobj.SetActive(true);
            m_ItemList.Add(tmpobj);
            setItemInfo(tmpobj, info);
            UIEventListener.Get(tmpobj).onClick = OnClickItem;
            m_Obj2InfoDic.Add(tmpobj, i);
            m_id2objDic.Add(i, tmpobj);
        }
        m_grid.Reposition();
    }

    void setItemInfo(GameObject item, TitleTabInfo info)
    {
        UILabel titleLabel = OtherTool.GetChildWithName("nameLabel", item.transform).GetComponent<UILabel>();
        titleLabel.text = info.title;
    }

    GameObject CreateItem(GameObject parent)
    {
        // Unity keeps world position when reparenting, so the local position and scale are reset
        // for the grid to place the clone.
        GameObject obj = Instantiate(m_toggle.gameObject) as GameObject;
        obj.SetActive(true);
        obj.transform.parent = parent.transform;
        obj.layer = parent.gameObject.layer;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        return obj;
    }

    void OnClickItem(GameObject item)
    {
        // For an object not in the map, TryGetValue yields 0, so the first tab is selected.
        bool result = m_Obj2InfoDic.TryGetValue(item, out m_cur);
        setTabSelectedByIndex(m_cur);
    }

    public void setTabSelectedByIndex(int index)
    {
        m_cur = index;
        // The index must be inside the list and the element must be a TitleTabInfo, or this
        // throws. m_curInfo stays null until the first selection.
        m_curInfo = (TitleTabInfo)m_infoList[m_cur];
        LogManager.Log(m_curInfo.title + "被选中");
        foreach (GameObject item in m_id2objDic.Values)
        {
            int itemIndex;
            m_Obj2InfoDic.TryGetValue(item, out itemIndex);
            UILabel titleLabel = OtherTool.GetChildWithName("nameLabel", item.transform).GetComponent<UILabel>();
            
            if (itemIndex == m_cur)
            {
                item.transform.GetComponent<UIToggle>().value = true;
            }
            else
            {
                item.transform.GetComponent<UIToggle>().value = false;
            }
        }
    }

    public TitleTabInfo getCurInfo()
    {
        return m_curInfo;
    }
}
