/*
 * Reads Compose rows into ComposeConfigInfo objects and stores them by Com_Item_ID. getConfigInfo
 * therefore answers by the produced item and returns null for an unknown one. While each row is
 * parsed, its comma-separated cost columns become a list of RewardElemInfo entries.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ComposeConfigInfo
{
    public uint Item_ID;
    public uint Com_Item_ID;
    public uint Com_Num;
    public uint Rule_Id;
    public string[] Cost_Type;
    public string[] Cost_ID;
    public string[] Cost_Value;

    //后续添加 
    public List<RewardElemInfo> m_rewardList = new List<RewardElemInfo>();

    /// <summary>
    /// Every attribute is optional and keeps its default when absent. The exception is Cost_Type,
    /// which must be present because its length drives the loop below.
    /// </summary>
    public ComposeConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
        {
            return;
        }

        if (xe.HasAttribute("Item_ID"))
        {
            Item_ID = uint.Parse(xe.GetAttribute("Item_ID"));
        }

        if (xe.HasAttribute("Com_Item_ID"))
        {
            Com_Item_ID = uint.Parse(xe.GetAttribute("Com_Item_ID"));
        }

        if (xe.HasAttribute("Com_Num"))
        {
            Com_Num = uint.Parse(xe.GetAttribute("Com_Num"));
        }

        if (xe.HasAttribute("ID"))
        {
            // The row's ID attribute is stored as Rule_Id.
            Rule_Id = uint.Parse(xe.GetAttribute("ID"));
        }

        if (xe.HasAttribute("Cost_Type"))
        {
            Cost_Type = xe.GetAttribute("Cost_Type").Split(',');
        }


        if (xe.HasAttribute("Cost_ID"))
        {
            Cost_ID = xe.GetAttribute("Cost_ID").Split(',');
        }


        if (xe.HasAttribute("Cost_Value"))
        {
            Cost_Value = xe.GetAttribute("Cost_Value").Split(',');
        }


        // The three cost arrays are parallel: position i of Cost_Type, Cost_ID and Cost_Value
        // makes one entry. Cost_ID and Cost_Value therefore need at least as many items as
        // Cost_Type. An empty type slot is skipped, so Cost_Type "1,,3" yields entries from
        // positions 0 and 2 only.
        int lenght = Cost_Type.Length;
        RewardElemInfo rewardInfo;
        string type;
        for (int i = 0; i < lenght; i++)
        {
            type = Cost_Type[i];
            if (type != string.Empty)
            {
                rewardInfo = new RewardElemInfo();
                rewardInfo.type = AwardHandle.GetRewardType(uint.Parse(type));
                rewardInfo.id = uint.Parse(Cost_ID[i]);
                rewardInfo.value = uint.Parse(Cost_Value[i]);
                m_rewardList.Add(rewardInfo);
            }           
        }
    }
};

public class DataConfigCompose : DataConfigBase
{
    static DataConfigCompose m_Instance;
    private Dictionary<uint, ComposeConfigInfo> infoDic = new Dictionary<uint, ComposeConfigInfo>();
    public DataConfigCompose()
    {
    }
    public static DataConfigCompose Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigCompose>();
        }
        return m_Instance;
    }
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList list = xmlDoc.SelectSingleNode("Compose").ChildNodes;
        foreach (XmlElement xe in list)
        {
            ComposeConfigInfo info = new ComposeConfigInfo(xe);
            // Add throws on a repeated Com_Item_ID, so each produced item may appear in only one
            // row.
            infoDic.Add(info.Com_Item_ID, info);
        }
    }
    public ComposeConfigInfo getConfigInfo(uint id)
    {
        ComposeConfigInfo componenInfo;
        if (infoDic.TryGetValue(id,out componenInfo))
        {
            return componenInfo;
        }
        return null;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}
