/*
 * Lets the player choose which currency to buy a shop item with. ShowUI takes a ShopConfigInfo,
 * previews the gained item with count 1, and builds one UIRuneBuyItem row per Buy_Type entry.
 * Clicking a row sends a buy request with the shop ID, that row's currency type and the count,
 * then closes the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRuneBuySelect : UIBase
{
    public UIRuneListItem buy_item;

    public UILabel txt_title;
    public UIGrid my_grid;
    public UIRuneBuyItem itemPrefab;

    /// <summary>
    /// Quantity sent with each purchase; stays 1 unless the debug field in OnGUI changes it.
    /// </summary>
    uint count = 1;
    ShopConfigInfo shop_cfg;

    void Start()
    {
        txt_title.text = Localization.Get("RUNE_BUY_SELECT_1");
    }

    public override void ShowUI(object pSender)
    {
        shop_cfg = pSender as ShopConfigInfo;
        if (shop_cfg != null)
        {
            RuneInfo info = new RuneInfo();
            info.id = (uint)shop_cfg.Gain_Resource_Type;
            info.count = 1;
            buy_item.ShowInfo(info);
            ShowList();
        }
    }

    public void ShowList()
    {
        if (shop_cfg == null)
        {
            LogManager.LogError("shop_cfg is null");
            return;
        }
        DestroyItem();
        // Buy_Type and Buy_Value are read as parallel lists, so Buy_Value needs at least as many
        // entries.
        int count = shop_cfg.Buy_Type.Count;
        UIRuneBuyItem item;
        for (int i = 0; i < count; i++)
        {
            item = CreateItem(i);
            item.name = "item_" + i;
            item.m_clickFun = OnClickItem;
            item.modType = (byte)shop_cfg.Buy_Type[i];
            item.ShowInfo(shop_cfg.Buy_Value[i]);
        }
        my_grid.Reposition();
    }

    private void DestroyItem()
    {
        // Children are collected first because detaching them while walking the grid would shift
        // the indices. Detaching also keeps them out of the Reposition that follows, since Destroy
        // takes effect later in the frame.
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < my_grid.transform.childCount; i++)
        {
            list.Add(my_grid.transform.GetChild(i));
        }
        foreach (Transform item in list)
        {
            item.parent = null;
            Destroy(item.gameObject);
        }
        list.Clear();
    }

    private UIRuneBuyItem CreateItem(int index)
    {
        UIRuneBuyItem item = (UIRuneBuyItem)GameObject.Instantiate(itemPrefab);
        item.gameObject.AttachToFatherWithRestore(my_grid.gameObject);
        NGUITools.SetLayer(item.gameObject, my_grid.gameObject.layer);
        return item;
    }

    public void OnClickExit()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
    }

    public object OnClickItem(object pSender)
    {
        UIRuneBuyItem obj = pSender as UIRuneBuyItem;
        if (obj != null)
        {
            RuneDataManager.Instance.ReqRuneBuy(shop_cfg.ID, obj.modType, count);
            OnClickExit();
		}
		return null;
	}

    void OnGUI()
    {
        if (!GlobalConst.IsDebugResult || !LogManager.IsLog)
            return;
        string str = GUI.TextField(new Rect(0, 0, 100, 20), count.ToString());
        // On text that does not parse, TryParse sets count to 0.
        if (uint.TryParse(str, out count))
        {
        }
    }
}
