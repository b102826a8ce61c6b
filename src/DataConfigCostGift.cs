/*
 * Loads cost gift rows into a dictionary keyed by ID, from either of two sources. One is a parsed
 * XmlDocument under CostGift; the other is line elements streamed from an XmlTextLoader. Each path
 * builds GiftConfigInfo through the matching constructor, and a repeated ID replaces the earlier
 * row. Lookups either filter by gift type or pick an entry by its position in the dictionary's
 * enumeration.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using CodeStage;
using zenvodor.app.item;

public class GiftConfigInfo
{
    public uint ID; //序号（主键）
    public uint ResourceType;//1、钱 2、金 3、竞技点 4、征服点 5、经验
    public uint ResourceValue;//金币数：1、5000、10000 钻石：2、2000、5000 竞技点：3、10、30 征服点：4120、160
    public ConfigRewardType GiftType;//物品  1、换装卡  2、司机卡 3、 塑像
    public uint GiftID;//1、物品ID
    public uint GiftValue;//物品数量

    public GiftConfigInfo(XmlElement xe = null)
    {
        if (null == xe)
        {
            return;
        }

        // All six attributes are required here. A missing one reads as an empty string, and
        // XmlConvert then throws FormatException.
        ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
        ResourceType = XmlConvert.ToUInt32(xe.GetAttribute("ResourceType"));
        ResourceValue = XmlConvert.ToUInt32(xe.GetAttribute("ResourceValue"));
        // Enum.Parse accepts either an enum member name or its numeric value written as text.
        GiftType = (ConfigRewardType)System.Enum.Parse(typeof(ConfigRewardType), xe.GetAttribute("GiftType"));

        GiftID = XmlConvert.ToUInt32(xe.GetAttribute("GiftID"));
        GiftValue = XmlConvert.ToUInt32(xe.GetAttribute("GiftValue"));

    }

    public GiftConfigInfo(XmlTextLoader xe = null)
    {
        if (null == xe)
        {
            return;
        }

        // Reads the same attributes as the XmlElement constructor, but converts them with
        // uint.Parse.
        ID = uint.Parse(xe.GetAttribute("ID"));
        ResourceType = uint.Parse(xe.GetAttribute("ResourceType"));
        ResourceValue = uint.Parse(xe.GetAttribute("ResourceValue"));
        GiftType = (ConfigRewardType)System.Enum.Parse(typeof(ConfigRewardType), xe.GetAttribute("GiftType"));

        GiftID = uint.Parse(xe.GetAttribute("GiftID"));
        GiftValue = uint.Parse(xe.GetAttribute("GiftValue"));

    }
}

public class DataConfigCostGift : DataConfigBase
{
    static DataConfigCostGift m_Instance;
    private Dictionary<uint, GiftConfigInfo> infoDic = new Dictionary<uint, GiftConfigInfo>();
    public DataConfigCostGift()
    {
    }
    public static DataConfigCostGift Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigCostGift>();
        }
        return m_Instance;
    }
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList list = xmlDoc.SelectSingleNode("CostGift").ChildNodes;
        foreach (XmlElement xe in list)
        {
            GiftConfigInfo info = new GiftConfigInfo(xe);
            infoDic[info.ID] = info;
        }
    }
    public override void OnReadNode(XmlTextLoader reader)
    {
        // Only elements named line become rows; every other node the reader visits is skipped.
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element
                && reader.LocalName == "line")
            {
                GiftConfigInfo info = new GiftConfigInfo(reader);
                infoDic[info.ID] = info;
            }

        }
    }
    /// <summary>
    /// Returns a new list on each call, empty when no row has that type.
    /// </summary>
    public List<GiftConfigInfo> GetGiftConfigInfo(ConfigRewardType giftType)
    {
        List<GiftConfigInfo> ls = new List<GiftConfigInfo>();
        foreach (GiftConfigInfo info in infoDic.Values)
        {
            if (info.GiftType == giftType)
            {
                ls.Add(info);
            }
        }
        return ls;
    }
    /// <summary>
    /// ID is a 1-based position in the dictionary's value enumeration, not a key. A value of 0, a
    /// negative value or one past the end logs an error and returns null.
    /// </summary>
    public GiftConfigInfo GetGiftResourceValue(int ID)
    {
        int i = 1;
        foreach (GiftConfigInfo info in infoDic.Values)
        {
            if (i == ID)
            {
                return info;
            }         
            i++;
        }
        Debug.LogError("没有找到该类型的礼物配置信息！");
        return null;
    }


    public override void Purge()
    {
        infoDic.Clear();
    }
}
