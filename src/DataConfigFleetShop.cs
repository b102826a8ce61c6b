/*
 * Loads fleet shop goods from the "TeamShop" XML root and serves them by goods number, server
 * goods number, key or sorted position. Each row is indexed twice: by Goods in infoDic and by Key
 * in infoKeyDic. m_InfoList is then built from infoDic and sorted by Id. Lookups return null on a
 * miss, and the list is null until OnReadNode has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

public class FleetShopCfgInfo
{
    public uint Id;
    public uint Goods;
    public uint ServerGoods;
    public uint Key;
    public uint ShopLevel;
    /// <summary>
    /// 每日购买上限
    /// </summary>
    public uint DailyLimit;
    /// <summary>
    /// Stays null unless Item_Type, Item_ID and Item_Value are all present.
    /// </summary>
    public RewardElemInfo ItemInfo;
    /// <summary>
    /// 商品价格
    /// </summary>
    public RewardElemInfo CostInfo = new RewardElemInfo();

    public FleetShopCfgInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;

        if (xe.HasAttribute("Id"))
        {
            Id = XmlConvert.ToUInt32(xe.GetAttribute("Id"));
        }

        if (xe.HasAttribute("Goods"))
        {
            Goods = XmlConvert.ToUInt32(xe.GetAttribute("Goods"));
        }

        if (xe.HasAttribute("Service_ID"))
        {
            ServerGoods = XmlConvert.ToUInt32(xe.GetAttribute("Service_ID"));
        }

        if (xe.HasAttribute("Key"))
        {
            Key = XmlConvert.ToUInt32(xe.GetAttribute("Key"));
        }

        // The Price text is split on '_' into unsigned values by CommonFunction.Split. Only when
        // exactly three come back do they replace the default CostInfo, passed in order as the
        // three constructor arguments; otherwise CostInfo keeps its default.
        if (xe.HasAttribute("Price"))
        {
            string strPrice = xe.GetAttribute("Price");
            var strPriceArray = CommonFunction.Split<uint>(strPrice, '_').ToArray();
            if (strPriceArray != null && strPriceArray.Length == 3)
            {
                CostInfo = new RewardElemInfo(strPriceArray[0], strPriceArray[1], strPriceArray[2]);
            }
        }

        if (xe.HasAttribute("ShopLevel"))
        {
            ShopLevel = XmlConvert.ToUInt32(xe.GetAttribute("ShopLevel"));
        }

        if (xe.HasAttribute("DailyLimit"))
        {
            DailyLimit = XmlConvert.ToUInt32(xe.GetAttribute("DailyLimit"));
        }

        if (xe.HasAttribute("Item_Type") && xe.HasAttribute("Item_ID") && xe.HasAttribute("Item_Value"))
        {
            ItemInfo = new RewardElemInfo(XmlConvert.ToUInt32(xe.GetAttribute("Item_Type")),
                                          XmlConvert.ToUInt32(xe.GetAttribute("Item_ID")),
                                          XmlConvert.ToUInt32(xe.GetAttribute("Item_Value")));
        }
    }
}

public class DataConfigFleetShop : DataConfigBase
{
    private static DataConfigFleetShop m_Instance = null;
    public static DataConfigFleetShop Singleton()
    {
        if (null == m_Instance)
        {
            m_Instance = UnityEngine.GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigFleetShop>();
        }        
        return m_Instance;
    }

    private Dictionary<uint, FleetShopCfgInfo> infoDic = new Dictionary<uint, FleetShopCfgInfo>();
    private Dictionary<uint, FleetShopCfgInfo> infoKeyDic = new Dictionary<uint, FleetShopCfgInfo>();

    public List<FleetShopCfgInfo> m_InfoList;

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList infoNodeList = xmlDoc.SelectSingleNode("TeamShop").ChildNodes;
        foreach (XmlElement xe in infoNodeList)
        {
            FleetShopCfgInfo info = new FleetShopCfgInfo(xe);
            // Rows are keyed by Goods, not Id. Add throws if two rows share a Goods or a Key, so
            // both must be unique across the file.
            infoDic.Add(info.Goods, info);
            infoKeyDic.Add(info.Key, info);
        }
        // The list comes from the Goods-keyed dictionary, so it has one entry per Goods value.
        m_InfoList = new List<FleetShopCfgInfo>(infoDic.Values);
        m_InfoList.Sort(new FleetShopCfgInfoSort());
    }

    /// <summary>
    /// ID here means the Goods number, the key of infoDic.
    /// </summary>
    public FleetShopCfgInfo GetCfgInfo(uint ID)
    {
        FleetShopCfgInfo info;
        if (infoDic.TryGetValue(ID, out info))
        {
            return info;
        }
        else
            return null;
    }

    public FleetShopCfgInfo GetCfgInfoByServerGoods(uint ServerGoods)
    {
        // Linear scan of the Id-sorted list; when ServerGoods values repeat, the first such row in
        // that order is returned.
        for (int i=0; i<m_InfoList.Count; i++)
        {
            if (m_InfoList[i].ServerGoods == ServerGoods)
            {
                return m_InfoList[i];
            }
        }
        return null;
    }

    public FleetShopCfgInfo GetCfgInfoByKey(uint Key)
    {
        FleetShopCfgInfo info;
        if (infoKeyDic.TryGetValue(Key, out info))
        {
            return info;
        }
        else
            return null;
    }

    /// <summary>
    /// The index follows Id order, and out-of-range indexes give null.
    /// </summary>
    public FleetShopCfgInfo GetInfoByIndex(int index)
    {
        if (index >= m_InfoList.Count || index < 0)
        {
            return null;
        }
        return m_InfoList[index];
    }

    public override void Purge()
    {
        // Both lookups and the list are cleared here.
        infoDic.Clear();
        infoKeyDic.Clear();
        m_InfoList.Clear();
    }
}

public class FleetShopCfgInfoSort : IComparer<FleetShopCfgInfo>
{
    public int Compare(FleetShopCfgInfo x, FleetShopCfgInfo y)
    {
        // Uses unchecked subtraction cast to int. For Id 10 and Id 12, 10 - 12 wraps to
        // 4294967294, which casts to -2, so 10 sorts first.
        return (int)(x.Id - y.Id);
    }
}
