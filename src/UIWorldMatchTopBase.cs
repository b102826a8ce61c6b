/*
 * Base for world-match leaderboard panels. Subclasses fill m_top_list and selfInfo and then call
 * ShowList. Init adds a self-row item below the list when none is assigned, wires the looping
 * scroll view's callbacks and saves the panel's original clip region. ShowList hides the grid
 * children, makes sure up to MAX_SHOW pooled items exist keyed by index, and hands the full row
 * count to the scroll view. The scroll view then calls back to fill each item, using the item's
 * name as its row index.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIWorldMatchTopBase : Controller {
	public UILabel txt_tip;
	public UIGrid m_myGrid;
	public LoopUIScrollView m_scrollView;
	public UIWorldMatchTopItem ItemPrefab;

	public UIWorldMatchTopItem selfItem;

	protected TopWorldMatchInfo selfInfo;
	/// <summary>
	/// Caps how many item objects are created. UpdateListItem still receives the full list count.
	/// </summary>
	protected uint MAX_SHOW = 20;
	protected bool needClear = true;

	/// <summary>
	/// The clip region saved in Init. ShowList always derives the region from this saved copy, so
	/// repeated calls never shrink it further.
	/// </summary>
	protected Vector4 PanelVec = new Vector4();

	protected List<TopWorldMatchInfo> m_top_list = new List<TopWorldMatchInfo>();
	private Dictionary<int,UIWorldMatchTopItem> m_itemDic = new Dictionary<int, UIWorldMatchTopItem>();

	protected void Init()
	{
		if(selfItem == null)
		{
			selfItem = CreateItem(gameObject);
			selfItem.transform.localPosition = new Vector3(0,-360,0);
			selfItem.background.spriteName = UITopRank.BG_C;
		}

		m_scrollView.SetDelegate(OnItemChange, null, OnItemUpdate);
		// Must run before ShowList, which reads PanelVec.
		PanelVec = m_scrollView.m_scrollView.panel.baseClipRegion;

		ShowList();
	}

	protected void ShowList()
	{
		txt_tip.gameObject.SetActive(m_top_list.Count == 0);
		HideList();

		UIWorldMatchTopItem item;
		int Count = m_top_list.Count;

		int showCount = Mathf.Min((int)MAX_SHOW, Count);
		for(int i= 0; i < showCount; i++)
		{
			// Items are reused across calls; only indexes not yet in m_itemDic get a new instance.
			if (!m_itemDic.TryGetValue(i, out item))
			{
				item = CreateItem(m_myGrid.gameObject);
			}
			m_itemDic[i] = item;
		}
		
		m_scrollView.Init();
		m_scrollView.UpdateListItem((int)Count);
		if (m_scrollView.m_scrollView.panel != null && selfInfo != null)
		{
			if (selfInfo.rank != 0)
			{
				// Raising the center by 63 and cutting the height by 126 keeps the top edge and
				// lifts the bottom edge by 126. For example, center 0 and height 600 move the
				// bottom from -300 to -174, which makes room for the self row.
				m_scrollView.m_scrollView.panel.baseClipRegion =
					new Vector4(PanelVec.x, PanelVec.y + 63, PanelVec.z, PanelVec.w - 126);
			}
			else
			{
				m_scrollView.m_scrollView.panel.baseClipRegion = PanelVec;
			}
		}
		m_myGrid.Reposition();
	}

	private void HideList()
	{
		int childcount = m_myGrid.transform.childCount;
		for (int i = 0; i < childcount; i++)
		{
			Transform t = m_myGrid.GetChild(i);
			if (t == null)
			{
				continue;
			}
			UIWorldMatchTopItem item = t.GetComponent<UIWorldMatchTopItem>();
			
			if (item != null)
			{
				item.gameObject.SetActive(false);
			}
		}
	}

	private UIWorldMatchTopItem CreateItem(GameObject obj)
	{
		UIWorldMatchTopItem item = (UIWorldMatchTopItem)UIWorldMatchTopItem.Instantiate(ItemPrefab);
		NGUITools.SetLayer(item.gameObject, obj.layer);
		GameObjectTool.AttachToFatherWithRestore(item.gameObject, obj);
		return item;
	}

	private void OnItemChange(GameObject go)
	{
		UIWorldMatchTopItem item = go.GetComponent<UIWorldMatchTopItem>();
		ShowMemberInfo(item);
	}

	private void OnItemUpdate(GameObject go)
	{
		UIWorldMatchTopItem item = go.GetComponent<UIWorldMatchTopItem>();
		ShowMemberInfo(item);
	}

	private void ShowMemberInfo(UIWorldMatchTopItem item)
	{
		if (item != null)
		{
			// The item's name must be its row index as an integer; int.Parse throws on any other
			// name.
			int index = int.Parse(item.name);
			if (index >= m_top_list.Count)
			{
				item.gameObject.SetActive(false);
				return;
			}

			item.gameObject.SetActive(true);
			// Rows alternate backgrounds: even rows use BG_B and odd rows use BG_A.
			item.background.spriteName = index % 2 == 0 ? UITopRank.BG_B : UITopRank.BG_A;
			item.ShowInfo(m_top_list[index]);
		}
	}
}
