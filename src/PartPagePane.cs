/*
 * Fills one page of up to four PartItemPane slots from a list. Slot objects are created from
 * ItemPrefab on first use and reused on later calls. Slots beyond the length of the list are
 * hidden by passing null to setInfo.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using zenvodor.protocol;

public class PartPagePane : MonoBehaviour {

	public GameObject ItemPrefab;
	public int Page;
	public RegistFunction ClickFun;

	private List<DataItemInfo> m_list;
	public GameObject m_Grid;
	private List<GameObject> itemList = new List<GameObject>();




	public void initData( int page , List<DataItemInfo> list,GameCarSubUnit subUnitInfo)
	{
		// A null or empty list leaves the page and its existing slots unchanged.
		if( list == null || list.Count < 1 )
			return;
		this.Page = page;
		m_list = list;
		// Each page always has four slots. For example, a list of 3 fills slots 0 to 2 and hides
		// slot 3, and entries past the fourth are ignored.
		for(int i=0; i<4; i++)
		{
			DataItemInfo info;
			GameObject itemPane;
			if( itemList.Count > i )
			{
				itemPane = itemList[i];
			}
			else
			{
				itemPane = CreateItem(i);
				itemList.Add(itemPane);
			}

			if( m_list.Count > i )
			{
				info = m_list[i];
				itemPane.GetComponent<PartItemPane>().setInfo(info,subUnitInfo);
				itemPane.GetComponent<PartItemPane>().setButtonId(i);
				itemPane.GetComponent<PartItemPane>().ClickFun = ClickFun;
			}
			else
			{
				itemPane.GetComponent<PartItemPane>().setInfo(null,null);
			}
		}
	}
	public void ChangePage()
	{
		// Acts as a click on the grid's first child, so it goes through the same amount check and
		// ClickFun as a click by the user.
		Transform select_tr = m_Grid.transform.GetChild(0);
		if(select_tr != null)
		{
			select_tr.GetComponent<PartItemPane>().OnClickItem();
		}
	}

	private GameObject CreateItem(int index)
	{
		// New slots are parented to the grid and take its layer, with position and scale reset so
		// the grid can place them.
		GameObject child = (GameObject)GameObject.Instantiate(ItemPrefab);
		child.transform.parent = m_Grid.transform ;      
		NGUITools.SetLayer(child, m_Grid.gameObject.layer);
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
		return child;
	}
}
