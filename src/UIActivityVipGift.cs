/*
 * Activity 16 panel with one gift row per entry of the VIP config list. ShowList hides all pooled
 * rows, then reuses or creates one row per index, gives it the entry's ID as its level and lets
 * the row draw itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static zenvodor.protocol.ss2c;
using Object = UnityEngine.Object;


public class UIActivityVipGift : UIActivityBase {

	public UIGrid myGrid;
	public UIActivityVipGiftItem itemPrefab;
	private Dictionary<int,UIActivityVipGiftItem> m_itemDic = new Dictionary<int, UIActivityVipGiftItem>();
	
	void Awake()
	{
		act_id = 16u;
		Init();
	}
	
	// Use this for initialization
	void Start () 
	{
		ShowList();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void ShowList()
	{
		HideList();
		
		int count = DataConfigVip.Singleton().m_InfoList.Count;
		UIActivityVipGiftItem item;
		for(int i=0;i<count;i++)
		{
			// Rows are pooled by index, so later calls reuse them, and rows past the current count
			// stay hidden from HideList.
			if(!m_itemDic.TryGetValue(i,out item))
			{
				item = CreateItem();
				m_itemDic[i] = item;
			}
			
			item.lv = DataConfigVip.Singleton().m_InfoList[i].ID;
			item.name = "award" + i;
			item.gameObject.SetActive(true);
			
			item.ShowInfo();
		}
		myGrid.Reposition();
	}
	
	private void HideList()
	{
		foreach (UIActivityVipGiftItem item in m_itemDic.Values) 
		{
			item.gameObject.SetActive(false);
		}
	}
	
	private UIActivityVipGiftItem CreateItem()
	{
		UIActivityVipGiftItem item = (UIActivityVipGiftItem)Object.Instantiate(itemPrefab);
		
		// Each row is parented to the grid and put on its layer so the grid can lay it out and the
		// grid's camera can draw it.
		GameObjectTool.AttachToFatherWithRestore(item.gameObject, myGrid.gameObject);
		NGUITools.SetLayer(item.gameObject, myGrid.gameObject.layer);
		return item;
	}
}
