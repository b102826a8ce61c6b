/*
 * Builds and pools tab items under a grid from m_tag_arr. ShowList makes a tab for an index only
 * if the dictionary has none, then sets its group, its info and the shared activation callback.
 * HideList hides each pooled tab, its content object and its selection, and it runs whenever this
 * list is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIActivityTagList : MonoBehaviour {
	
	public float m_space;//标签之间的间隔
    public List<UITagInfo> m_tag_arr = new List<UITagInfo>();//要显示的标签列表
	public int m_group = 0;
	public UIGrid m_grid = null;//UIGrid引用
	public RegistFunction m_activationFun = null;
	
	public UIActivityTagItem ItemPrefab;
	
	public Dictionary<int,UIActivityTagItem> m_tagDic = new Dictionary<int, UIActivityTagItem>();
    // Use this for initialization
	void Start () 
	{		
	}
	
	void OnEnable()
	{
	}

	void OnDisable()
	{
		HideList();
	}
	
	//显示列表
	public void ShowList()
	{			
		if(m_tag_arr == null || m_tag_arr.Count == 0)
			return;

        UIActivityTagItem obj;
		for (int i = 0; i < m_tag_arr.Count; i++)
        {    
			// Keys are list positions. ShowList never touches pooled tabs past m_tag_arr.Count, so
			// those stay as the last HideList left them.
			if(!m_tagDic.TryGetValue(i,out obj))
			{
				obj = CreateTag(i);
			}
			obj.gameObject.SetActive(true);
			
			obj.group = m_group;
			obj.ShowTag(m_tag_arr[i]);
			if(m_activationFun != null)
			{
				obj.m_activation_fun = m_activationFun;
			}
			
			m_tagDic[i] = obj;			
        }
        // m_space becomes the grid cell width, so it is the full step from one tab to the next.
        m_grid.cellWidth = m_space;
		m_grid.Reposition();
	}	
	
	public int select
	{
		set
		
		{
			// Unknown indices are ignored; this only selects a tab and never deselects one.
			if(m_tagDic.ContainsKey(value))
			{
				m_tagDic[value].select = true;
			}
		}
	}
	
	private UIActivityTagItem CreateTag(int index)
	{
		UIActivityTagItem obj = (UIActivityTagItem)Object.Instantiate(ItemPrefab);
		obj.name = "tag_" + index;
		obj.transform.parent = m_grid.transform;		
		NGUITools.SetLayer(obj.gameObject, m_grid.gameObject.layer);
		GameObjectTool.AttachToFatherWithRestore(obj.gameObject, m_grid.gameObject);
		return obj;
	}
	
	public void HideList()
	{
		foreach (UIActivityTagItem item in m_tagDic.Values) 	
		{
			if(item == null || item.m_uiTog == null)
				continue;
			
			UIToggledObjects uiTogObjs = item.m_uiTog.GetComponentInChildren<UIToggledObjects>();
			if(uiTogObjs != null)
				uiTogObjs.activate[0].SetActive(false);
			
					
			item.select = false;
			item.gameObject.SetActive(false);
		}
	}
}
