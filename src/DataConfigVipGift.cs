/*
 * Loads the VIPGift rows into a list and finds a gift by VIP level and gift type. VIP_DAY_GIFT and
 * VIP_SUPER_GIFT name the two type values. Purge empties the list.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// VIP 礼包 (table VIPGift): a daily and a super gift for each VIP level.
/// </summary>
public class VipGiftConfigInfo
{
    public uint ID;             //商品ID
    public byte Level;
    public uint Type;
    public uint CostID;
    public uint CostValue;
    public uint ChangeID;       //已拥有奖励车时换成的商品ID
    public int needBag;         //需要的空背包格
    public List<RewardElemInfo> rewardList;

    public VipGiftConfigInfo(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        // Level is a byte, so byte.Parse throws for any level above 255.
        Level = byte.Parse(xe.GetAttribute("Level"));
        Type = uint.Parse(xe.GetAttribute("Type"));
        CostID = uint.Parse(xe.GetAttribute("CostID"));
        CostValue = uint.Parse(xe.GetAttribute("CostValue"));
        ChangeID = uint.Parse(xe.GetAttribute("ChangeID"));
        // Like every numeric column here, NeedBag is required: an absent attribute reads as empty
        // and Parse throws.
        needBag = int.Parse(xe.GetAttribute("NeedBag"));
        rewardList = ConfigValueReader.ToRewardList(xe.GetAttribute("Reward"));
    }
}

public class DataConfigVipGift : DataConfigBase
{
    public static uint VIP_DAY_GIFT = 1;
    public static uint VIP_SUPER_GIFT = 2;

    static private DataConfigVipGift m_Instance;
    List<VipGiftConfigInfo> m_InfoList = new List<VipGiftConfigInfo>();

    public static DataConfigVipGift Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigVipGift>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        // Each child of the VIPGift root must be an element, because the foreach casts every node
        // to XmlElement.
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("VIPGift").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            m_InfoList.Add(new VipGiftConfigInfo(xe));
        }
    }

    /// <summary>
    /// Scans in file order and returns the first row that matches both values. The byte Level
    /// widens to uint for the comparison, and null comes back when nothing matches.
    /// </summary>
    public VipGiftConfigInfo GetConfigInfo(uint lv, uint type)
    {
        for (int i = 0; i < m_InfoList.Count; i++)
        {
            if (m_InfoList[i].Level == lv && m_InfoList[i].Type == type)
                return m_InfoList[i];
        }
        return null;
    }

    public override void Purge()
    {
        m_InfoList.Clear();
    }
}
