/*
 * Fills one page of four shop item slots from a list of mystic shop item entries and keeps the
 * slot objects for later calls. Slots come from cacheShopPool: GetFreeObject reactivates an idle
 * pooled object or creates a new one, and ReuseObject parks an object under UnUseNode and
 * deactivates it so it can be handed out again. A change of type sends the current slots back to
 * the pool before the page is refilled.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;


public class SecretShopPageGrid : MonoBehaviour {
	public GameObject ItemPrefab;
	public int Page = 0;

    public RegistFunction ClickFun;
    public GameObject m_Grid;

    public RegistFunction callBackFun;
    private ArrayList m_list;

    private int m_cur_type;

    public Transform UnUseNode;

    private List<GameObject> itemList = new List<GameObject>();
    public List<GameObject> cacheShopPool = new List<GameObject>();

    /// <summary>
    /// A null or empty list returns at once, so the slots already shown stay as they were.
    /// Otherwise exactly four slots are prepared and only the first list.Count get data. For
    /// example, a list of 3 fills slots 0 to 2 and calls setInfo(null) on slot 3. Only the filled
    /// slots get callBackFun.
    /// </summary>
    public void initData(int page, ArrayList list, int type, bool isBuyingRMB = false) {
        if (list == null || list.Count < 1) {
            return;
        }
        if (m_cur_type != type) {
            destoryList();
        }
        m_cur_type = type;
        this.Page = page;
        this.m_list = list;
        GameObject item;
        for (int i = 0; i < 4; i++) {
            if (itemList.Count > i) {
                item = (GameObject)itemList[i];
            } else {
                item = CreateItem(i);
                itemList.Add(item);
            }
            if (m_list.Count > i) {
                zenvodor.protocol.ss2c.MysticShopItemInfo info = m_list[i] as zenvodor.protocol.ss2c.MysticShopItemInfo;
                item.GetComponent<SecretShopItem>().setInfo(info);
                item.GetComponent<SecretShopItem>().callBackFun = callBackFun;
            } else {
                item.GetComponent<SecretShopItem>().setInfo(null);
            }

        }

		
	}

    private GameObject CreateItem(int index) {
        GameObject ItemTemp = GetFreeObject("Item", ItemPrefab);
        OtherTool.FixTransformParent(m_Grid.transform, ItemTemp.transform);
        
        // The "Item_" prefix matters: GetFreeObject finds pooled slots by a name that contains
        // "Item".
        ItemTemp.name = "Item_" + index;
        return ItemTemp;
    }

    private void destoryList() {
        foreach (GameObject obj in itemList) {
            ReuseObject(obj);
        }
        itemList.Clear();
    }


    /// <summary>
    /// Scans the pool in order and returns the first inactive object whose name contains Name,
    /// after turning it back on. If none is found, a new instance is added to the pool, so the pool
    /// only grows.
    /// </summary>
    private GameObject GetFreeObject(string Name, GameObject TargetPrefab) {

        for (int i = 0; i < cacheShopPool.Count; i++) {
            if (cacheShopPool[i].name.Contains(Name) && cacheShopPool[i].activeSelf == false) {
                cacheShopPool[i].SetActive(true);
                return cacheShopPool[i];
            }
        }
        GameObject ObjTemp = (GameObject)GameObject.Instantiate(TargetPrefab);
        cacheShopPool.Add(ObjTemp);
        return ObjTemp;
    }

    /// <summary>
    /// Becoming inactive is what makes the object eligible for GetFreeObject again.
    /// </summary>
    private void ReuseObject(GameObject Target) {
        Target.transform.parent = UnUseNode;
        Target.SetActive(false);
    }

}
