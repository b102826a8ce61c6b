/*
 * Army welfare activity panel for activity 10: on Start it lists every FleetWelfareConfigInfo
 * entry as a row in a grid. Rows are pooled by index in m_itemDic, so a refresh hides every row,
 * then reuses or creates one row per config entry, refills it and repositions the grid. Rows
 * beyond the current count stay hidden.
 */
using UnityEngine;
using System.Collections.Generic;
/************************************************************
 * 作用：军队福利活动类
 ***********************************************************/
public class UIActivityFleetWelfare : UIActivityBase
{
	public UIGrid m_grid;
	public UIActivityFleetWelfareItem m_prefabItem;
	private List<FleetWelfareConfigInfo> m_configList;
	private Dictionary<int,UIActivityFleetWelfareItem> m_itemDic = new Dictionary<int, UIActivityFleetWelfareItem>();

	private void Awake()
	{
		act_id = 10;
		Init();
	}
	
	private void Start()
	{
		showList();
	}
	
	private void Update()
	{
	}

	private void showList()
	{
		HideAwardList();

		m_configList = DataConfigFleetWelfare.Singleton().m_InfoList;
		// With no config, all rows stay hidden and the grid is not repositioned.
		if(m_configList == null || m_configList.Count == 0)
		{
			return;
		}
		UIActivityFleetWelfareItem item;
		for(int i = 0;i < m_configList.Count;i++)
		{
			if(!m_itemDic.TryGetValue(i,out item))
			{
				item = CreateItem();
				m_itemDic[i] = item;
			}
			item.name = "award" + i;
			item.gameObject.SetActive(true);

			item.ShowInfo(m_configList[i]);
		}
		
		m_grid.Reposition();
	}
	
	private void HideAwardList()
	{
		foreach(UIActivityFleetWelfareItem item in m_itemDic.Values)
		{
			item.gameObject.SetActive(false);
		}
	}
	
	private UIActivityFleetWelfareItem CreateItem()
	{
		UIActivityFleetWelfareItem item = (UIActivityFleetWelfareItem)GameObject.Instantiate(m_prefabItem);
		// Attached under the grid and given the grid's layer so the grid lays it out with the
		// other rows.
		GameObjectTool.AttachToFatherWithRestore(item.gameObject,m_grid.gameObject);
		NGUITools.SetLayer(item.gameObject,m_grid.gameObject.layer);
		return item;
	}
}
