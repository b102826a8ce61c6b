/*
 * Shows one page of girl cards. Show reuses or creates item_num cards under the grid, fills each
 * from m_girlList, and names and tags them by page and slot; disabling the page hides all cards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGirlPage : MonoBehaviour
{
	private void Start()
	{
		this.Show();
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
		this.HideList();
	}

	public void Show()
	{
		int count = this.m_girlList.Count;
		for (int i = 0; i < this.item_num; i++)
		{
			// num is the global rank, e.g. page 2 slot 1 gives 7, used only for the name;
			// m_girlList is read by slot.
			int num = i + this.m_page * this.item_num;
			UIGirlItem2 uigirlItem;
			if (!this.m_itemDic.TryGetValue(i, out uigirlItem))
			{
				uigirlItem = this.CreateItem();
			}
			uigirlItem.gameObject.SetActive(true);
			// Empty slots stay active but transparent and get a null config.
			uigirlItem.gameObject.GetComponent<UIPanel>().alpha = (float)((i < count) ? 1 : 0);
			uigirlItem.name = "rank" + num;
			uigirlItem.ShowInfo(((i >= count) ? null : this.m_girlList[i]));
			UIButtonMessage component = uigirlItem.m_btnUp.GetComponent<UIButtonMessage>();
			if (component != null)
			{
				component.ButtonID = string.Concat(new object[]
				{
					"GirlItem_upgrade_",
					this.m_page,
					"_",
					i
				});
			}
			this.m_itemDic[i] = uigirlItem;
		}
		this.m_myGrid.Reposition();
	}

	private void HideList()
	{
		foreach (UIGirlItem2 uigirlItem in this.m_itemDic.Values)
		{
			uigirlItem.gameObject.SetActive(false);
		}
	}

	private UIGirlItem2 CreateItem()
	{
		UIGirlItem2 uigirlItem = (UIGirlItem2)UnityEngine.Object.Instantiate(this.m_ItemPrefab);
		GameObjectTool.AttachToFatherWithRestore(uigirlItem.gameObject, this.m_myGrid.gameObject);
		NGUITools.SetLayer(uigirlItem.gameObject, this.m_myGrid.gameObject.layer);
		return uigirlItem;
	}

	public int m_page;

	public UIGirlItem2 m_ItemPrefab;

	public UIGrid m_myGrid;

	public List<ModelConfigInfo> m_girlList = new List<ModelConfigInfo>();

	private int item_num = 3;

	private Dictionary<int, UIGirlItem2> m_itemDic = new Dictionary<int, UIGirlItem2>();
}
