/*
 * Loads shop entries from XML into a dictionary keyed by entry ID, then looks entries up by ID, by
 * their item-ID function value, or by Exchange_Type. Both OnReadNode overloads add to the same
 * dictionary. A repeated ID makes Dictionary.Add throw, so Purge must run before a second load.
 * The instance is a component that the first Singleton call adds to the scene object named
 * UserDataConfigInfo.
 */
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TWUnitModType = zenvodor.app.unit.UnitModType;
using zenvodor.app.shop;

public class DataConfigShop:DataConfigBase
{     
	/// <summary>
	/// Shop list UIShop opens on (its uint ShowUI argument, ShopType): 1 gold coins, 5 diamonds.
	/// </summary>
	public enum MarketType { Etc = 1, Diamond = 5 }
	public enum ShopIndex { GOLDSHOP = 1, DIAMONDSHOP = 5 }
	private static DataConfigShop m_Instance;                                 

	private Dictionary<uint, ShopConfigInfo> infoDic = new Dictionary<uint, ShopConfigInfo>();

	public static DataConfigShop Singleton()
	{
		if (m_Instance == null)
		{
			// GameObject.Find returns null when no object has that name, so UserDataConfigInfo
			// must be in the scene before the first call.
			m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigShop>();
		}
		return m_Instance;
	}
	
	public override void OnReadNode(XmlDocument xmlDoc)
    {      
        // The foreach casts every child of the ShopExchangeRule root to XmlElement, so the root
        // must exist and must hold only element nodes.
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("ShopExchangeRule").ChildNodes;  
        
        foreach(XmlElement xe in nodelist)
        {
            ShopConfigInfo info = new ShopConfigInfo(xe);
            infoDic.Add(info.ID, info);
        }                       
    }

	public override void OnReadNode(XmlTextLoader reader)
	{
		while (reader.Read())
		{
			if(reader.NodeType == XmlNodeType.Element)
			{
				if(reader.LocalName == "line")
				{
					ShopConfigInfo info =  new ShopConfigInfo(reader);
					infoDic.Add(info.ID, info);
				}
			}
		}
	}
	
	public ShopConfigInfo getShopConfigInfo(uint id)
	{
		ShopConfigInfo info = null;
		if(infoDic.TryGetValue(id,out info))
		{
			return info;
		}
		return null;
	}

    /// <summary>
    /// Scans every entry and returns the Slot of the first one whose item-ID function value equals
    /// id, or -1 if none does. FunValue reports 0 for entries without that function, so an id of 0
    /// matches any such entry.
    /// </summary>
    public int getShopConfigInfoIndex(uint id)
    {
        foreach (ShopConfigInfo info in infoDic.Values)
        {
            if (info.FunValue(ShopFunType.FUN_TYPE_ITEM_ID) == id)
                return info.Slot;
        }
        return -1;
    }

	public ArrayList getShopInfoList(int shopId)
	{
        ArrayList mList = new ArrayList();

        foreach (ShopConfigInfo entry in infoDic.Values)
		{
			if(entry.Exchange_Type == shopId)
			{
                mList.Add(entry);
			}
		}	

        return mList;
	}
	
	
    public class ShopInfoSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            ShopConfigInfo first = x as ShopConfigInfo;
            ShopConfigInfo second = y as ShopConfigInfo;
            // Sorts in ascending order of the locale-dependent price. The uint difference wraps,
            // but casting it back gives the right sign when the gap fits in an int: 3 - 5 wraps to
            // 4294967294, which casts to -2.
            return (int)(first.Buy_Resource_Value - second.Buy_Resource_Value);
        }
    }
	
	public ShopType ChangeType(TWUnitModType modType)
	{
		switch (modType)
		{
		case TWUnitModType.UMT_gold:
			return ShopType.Shop_Diamond;
		case TWUnitModType.UMT_copper:
			return ShopType.Shop_Gold;
		}
		return ShopType.Shop_Null;
	}
	
	//清理资源
	public override void Purge ()
	{
		infoDic.Clear ();
	}
}
