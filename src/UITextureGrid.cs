/*
 * Fills one page of up to 4 decal items in a UIGrid. initData creates item objects on first use
 * and reuses them on later calls. It fills each slot from the list, hides the spare slots and
 * repositions the grid. A separate name-matched pool in cacheShopPool is reachable through
 * GetFreeObject and ReuseObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using zenvodor.protocol;

public class UITextureGrid:MonoBehaviour
{
	public GameObject ItemPrefab;
	public int Page;
	public GameObject m_Grid;
	public RegistFunction callBackFun;
	private ArrayList m_list;
	private List<GameObject> itemList = new List<GameObject>();
	public Transform UnUseNode;
	public Alin_Type m_alin_type = Alin_Type.Alin_Type_Left;
	public List<GameObject> cacheShopPool = new List<GameObject>();
	public void initData(int page, ArrayList list,uint selectID = 0)
	{
		// A null or empty list returns early and leaves the previous items shown.
		if (list == null || list.Count < 1) 
		{
			return;
		}
		Page = page;
		m_list = list;
		CarGraphConfigInfo info;
		GameObject obj;
		// 4 matches a texture page of 1 column by 4 rows.
		for (int i = 0; i < 4; i++) 
		{
			if (itemList.Count > i) 
			{
				obj = itemList[i];
			} else
			{
				obj = CreateItem(i);
				itemList.Add(obj);
			}
			if (m_list.Count > i) 
			{
				info = m_list[i] as CarGraphConfigInfo;
				obj.GetComponent<UITextureItem>().setInfo(info,m_alin_type,selectID);
				obj.GetComponent<UITextureItem>().callBackFun = callBackFun;
			} else {
				// A null entry hides the slot.
				obj.GetComponent<UITextureItem>().setInfo(null,m_alin_type);
			}
		}
		m_Grid.GetComponent<UIGrid>().Reposition();
	}
	
	private GameObject CreateItem(int index)
	{
		GameObject itemObj = (GameObject)GameObject.Instantiate(ItemPrefab);
		OtherTool.FixTransformParent(m_Grid.transform, itemObj.transform);
		itemObj.name = "Item_" + index;
		return itemObj;
	}
	
	/// <summary>
	/// Reactivates the first inactive pooled object whose name contains Name. Otherwise creates a
	/// new instance and adds it to the pool.
	/// </summary>
	private GameObject GetFreeObject(string Name,GameObject TargetPrefab)
	{
		for(int i=0;i<cacheShopPool.Count;i++)
		{
			if(cacheShopPool[i].name.Contains(Name))
			{
				if(cacheShopPool[i].activeSelf == false)
				{
					cacheShopPool[i].SetActive(true);
					return cacheShopPool[i];
				}
			}
		}
		GameObject ReturnObject = (GameObject)GameObject.Instantiate(TargetPrefab);
		cacheShopPool.Add(ReturnObject);
		return ReturnObject;
	}
	
	/// <summary>
	/// Parks the object under UnUseNode and deactivates it so GetFreeObject can hand it out again.
	/// </summary>
	private void ReuseObject(GameObject Target)
	{
		Target.transform.parent = UnUseNode;
		Target.SetActive(false);
	}
}
