/*
 * Lays out one page of the shop as three fixed slots. The slots hold either ShopItemView cells
 * built from ShopConfigInfo entries or UIGirlBuyItem cells built from ModelConfigInfo entries.
 * Cells come from cacheShopPool through GetFreeObject, which reuses any inactive pooled object
 * whose name contains the requested kind and creates a new one otherwise. When the type passed to
 * either init method changes, destoryList parks the page's cells under UnUseNode, inactive.
 * Calling an init method again with the same type reuses the cells in itemList and only rebinds
 * their data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopPageGrid : MonoBehaviour 
{
    public GameObject ItemPrefab;
    public GameObject GirlItemPrefab;
    public int Page;
    public RegistFunction ClickFun;

    public UnityEngine.GameObject m_Grid;
    public RegistFunction callBackFun;

    ArrayList m_list;
    List<UnityEngine.GameObject> itemList = new List<UnityEngine.GameObject>();
    public List<UnityEngine.GameObject> cacheShopPool = new List<UnityEngine.GameObject>();
    private int m_cur_type;

    public UnityEngine.Transform UnUseNode;
	
    public void initData(int page, ArrayList list, int type, bool isBuyingRMB = false)
    {
        // An empty or null list leaves the page exactly as it was, including its previous type and
        // cells.
        if (list == null || list.Count < 1)
        {
            return;
        }
        // A type change returns every current cell to the pool before new cells are taken.
        if (m_cur_type != type)
        {
            destoryList();
        }
        m_cur_type = type;
        Page = page;
        m_list = list;
        // Always three slots: missing cells are created, and slots beyond the list are hidden
        // through setInfo(null). With two entries, the third cell exists but is inactive.
        for (int i = 0; i < 3; i++)
        {
            UnityEngine.GameObject itemObj;
            if (itemList.Count > i)
            {
                itemObj = itemList[i];
            }
            else
            {
                itemObj = CreateItem(i);
                itemList.Add(itemObj);
            }
            if (m_list.Count > i)
            {
                // An element that is not a ShopConfigInfo becomes null, and its cell is hidden.
                ShopConfigInfo dataInfo = m_list[i] as ShopConfigInfo;
                itemObj.GetComponent<ShopItemView>().setInfo(dataInfo);
                itemObj.GetComponent<ShopItemView>().callBackFun = callBackFun;
            }
            else
            {
                itemObj.GetComponent<ShopItemView>().setInfo(null);
            }

            itemObj.GetComponent<ShopItemView>().setBtnGray(!isBuyingRMB);
        }
    }

    public void setBtnGray(bool b = false)
    {
        if (itemList.Count == 0)
        {
            return;
        }
        // Walks the three slots that initData creates.
        for (int i = 0; i < 3; i++)
        {
            UnityEngine.GameObject itemObj = itemList[i];
            if (itemObj != null)
            {
                itemObj.GetComponent<ShopItemView>().setBtnGray(b);
            }
        }
    }

    private UnityEngine.GameObject CreateItem(int index)
    {
        UnityEngine.GameObject item = GetFreeObject("Item", ItemPrefab);
        OtherTool.FixTransformParent(m_Grid.transform, item.transform);
        item.name = "Item_" + index;
        return item;
    }
	
    private void destoryList()
    {
        foreach (UnityEngine.GameObject item in itemList)
        {
            ReuseObject(item);
        }
        itemList.Clear();
    }

    #region 创建奖励
    public void initGirlData(int page, ArrayList list, int type)
    {
        if (list == null || list.Count < 1)
        {
            return;
        }
        if (m_cur_type != type)
        {
            destoryList();
        }
        m_cur_type = type;
        Page = page;
        m_list = list;
        for (int i = 0; i < 3; i++)
        {
            UnityEngine.GameObject itemObj;
            if (itemList.Count > i)
            {
                itemObj = itemList[i];
            }
            else
            {
                // Girl cells are created only for slots that have data. The loop stops at the
                // first empty slot that has no cached cell, so itemList can hold fewer than three.
                if (i < m_list.Count)
                {
                    itemObj = CreateGirlItem(i);
                    itemList.Add(itemObj);
                }
                else
                    return;
            }
            if (m_list.Count > i)
            {
                ModelConfigInfo dataInfo = m_list[i] as ModelConfigInfo;
                itemObj.SetActive(true);
                itemObj.GetComponent<UIGirlBuyItem>().ShowInfo(dataInfo);
            }
            else if(itemObj!=null)
            {
                itemObj.SetActive(false);
            }
        }
    }

    private UnityEngine.GameObject CreateGirlItem(int index)
    {
        UnityEngine.GameObject item = GetFreeObject("Girl",GirlItemPrefab);
        OtherTool.FixTransformParent(m_Grid.transform, item.transform);
        item.name = "Girl_" + index;
        return item;
    }
#endregion

    /// <summary>
    /// 得到一个空闲对象，如果不存在则新生成一个
    /// </summary>
    /// <param name="Name"></param>
    /// <param name="TargetPrefab"></param>
    /// <returns></returns>
    private GameObject GetFreeObject(string Name, GameObject TargetPrefab)
    {
        // Objects are matched by name, which works because CreateItem and CreateGirlItem rename
        // them to Item_n or Girl_n; only inactive ones are reused.
        for (int i = 0; i < cacheShopPool.Count; ++i)
        {
            // 从cacheShopPool中寻找是否有已经存在的对象
            if (cacheShopPool[i].name.Contains(Name) && !cacheShopPool[i].activeSelf)
            {
                // 如果存在就不重新创建了
                cacheShopPool[i].SetActive(true);
                return cacheShopPool[i];
            }
        }

        // 如果不存在就重新new
        UnityEngine.GameObject currentObj = UnityEngine.Object.Instantiate(TargetPrefab) as UnityEngine.GameObject;
        // Every new object stays in the pool; nothing in this class removes entries.
        cacheShopPool.Add(currentObj);
        return currentObj;
    }

    private void ReuseObject(UnityEngine.GameObject Target)
    {
        // Parking the object under UnUseNode and deactivating it makes it available to
        // GetFreeObject again.
        Target.transform.parent = UnUseNode;
        Target.SetActive(false);
    }
}
