/*
 * Loads the TigerCost table, where each row describes one way to pay for a draw, into a dictionary
 * keyed by ID and a list sorted by ascending ID. Rows come from the child elements of TigerCost.
 * Lookups go by ID or by position in the sorted list and return null for an unknown ID or an
 * out-of-range position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class LotteryConfigInfoStyle
{
    public uint ID;
    public uint Type;
    public uint Cost_Type;
    public uint Cost_ID;
    public uint Cost_Value;
    public uint Indiana_Count;
    public uint CD;
    public uint BagCheck;
    public RewardElemInfo reward_info;
    public uint shopID;

    public LotteryConfigInfoStyle(XmlElement xe = null)
    {
        if (xe == null)
            return;

        // All attributes are optional and default to 0 when absent.
        if (xe.HasAttribute("ID"))
        {
            ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
        }
        if (xe.HasAttribute("Type"))
        {
            Type = XmlConvert.ToUInt32(xe.GetAttribute("Type"));
        }
        if (xe.HasAttribute("Cost_Type"))
        {
            Cost_Type = XmlConvert.ToUInt32(xe.GetAttribute("Cost_Type"));
        }
        if (xe.HasAttribute("Cost_ID"))
        {
            Cost_ID = XmlConvert.ToUInt32(xe.GetAttribute("Cost_ID"));
        }
        if (xe.HasAttribute("Cost_Value"))
        {
            Cost_Value = XmlConvert.ToUInt32(xe.GetAttribute("Cost_Value"));
        }
        if (xe.HasAttribute("Indiana_Count"))
        {
            Indiana_Count = XmlConvert.ToUInt32(xe.GetAttribute("Indiana_Count"));
        }
        if (xe.HasAttribute("CD"))
        {
            CD = XmlConvert.ToUInt32(xe.GetAttribute("CD"));
        }
        if (xe.HasAttribute("BagCheck"))
        {
            BagCheck = XmlConvert.ToUInt32(xe.GetAttribute("BagCheck"));
        }
        if (xe.HasAttribute("AgentID"))
        {
            // shopID is read from the AgentID attribute.
            shopID = XmlConvert.ToUInt32(xe.GetAttribute("AgentID"));
        }
        // reward_info is built from the cost triple, so it describes what a draw costs, not what
        // it awards. With no cost attributes it is a (0, 0, 0) reward.
        reward_info = new RewardElemInfo(Cost_Type, Cost_ID, Cost_Value);
    }
}

public class DataConfigLotteryStyle : DataConfigBase
{
    static DataConfigLotteryStyle m_Instance = null;
    //Lottery唯一主键ID
    private Dictionary<uint, LotteryConfigInfoStyle> infoDic = new Dictionary<uint, LotteryConfigInfoStyle>();
    public List<LotteryConfigInfoStyle> m_InfoList;
    public DataConfigLotteryStyle() : base() { }

    #region Interface

    public static DataConfigLotteryStyle Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigLotteryStyle>();
        }
        return m_Instance;
    }

    public override void OnReadNode(System.Xml.XmlDocument xmlDoc)
    {
        XmlNodeList list = xmlDoc.SelectSingleNode("TigerCost").ChildNodes;
        foreach (XmlElement xe in list)
        {
            LotteryConfigInfoStyle info = new LotteryConfigInfoStyle(xe);
            infoDic.Add(info.ID, info);
        }
        // Built after all rows are added; GetConfigByIndex indexes into this ID-ordered list.
        m_InfoList = new List<LotteryConfigInfoStyle>(infoDic.Values);
        m_InfoList.Sort(new LotteryConfigInfoSortStyle());
    }

    public LotteryConfigInfoStyle GetConfigInfo(uint ID)
    {
        LotteryConfigInfoStyle configInfo;
        if (infoDic.TryGetValue(ID, out configInfo))
        {
            return configInfo;
        }
        return null;
    }

    public LotteryConfigInfoStyle GetConfigByIndex(int index)
    {
        if (index >= m_InfoList.Count || index < 0)
        {
            return null;
        }
        return m_InfoList[index];
    }

    public override void Purge()
    {
        infoDic.Clear();
        m_InfoList.Clear();
    }
    #endregion
}

public class LotteryConfigInfoSortStyle : IComparer<LotteryConfigInfoStyle>
{
    public int Compare(LotteryConfigInfoStyle x, LotteryConfigInfoStyle y)
    {
        // Uses the same unsigned-difference comparison as the other lottery sorts; for example,
        // IDs 3 and 5 give -2, so 3 sorts first.
        return (int)(x.ID - y.ID);
    }
}
