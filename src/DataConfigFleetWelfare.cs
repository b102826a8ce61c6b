/*
 * Parses fleet welfare entries from the children of a "Camp4Team" XML node, one
 * FleetWelfareConfigInfo per element, and stores them by id. After loading, a second list holds
 * the same entries sorted by ascending id so they can be fetched by position. Purge empties both
 * collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class FleetWelfareConfigInfo
{
    public uint id = 0;
    public uint lv = 0;
    public string Txt;
    public string TxtMiss;
    public string TxtAchieve;
    public List<RewardElemInfo> rewardList = new List<RewardElemInfo>();
    public uint Goods = 0;
    public uint Guide = 0;
    /// <summary>
    /// A null element leaves every field at its default. Each missing attribute likewise keeps 0 or
    /// a null string, and a non-numeric value in a number attribute makes XmlConvert throw a
    /// FormatException.
    /// </summary>
    public FleetWelfareConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;

        if (xe.HasAttribute("ID"))
        {
            id = System.Xml.XmlConvert.ToUInt32(xe.GetAttribute("ID"));
        }
        if (xe.HasAttribute("Lv"))
        {
            lv = System.Xml.XmlConvert.ToUInt32(xe.GetAttribute("Lv"));
        }
        if (xe.HasAttribute("Txt"))
        {
            Txt = xe.GetAttribute("Txt");
        }
        if (xe.HasAttribute("TxtMiss"))
        {
            TxtMiss = xe.GetAttribute("TxtMiss");
        }
        if (xe.HasAttribute("TxtAchieve"))
        {
            TxtAchieve = xe.GetAttribute("TxtAchieve");
        }
        if (xe.HasAttribute("Reward"))
        {
            string reward = xe.GetAttribute("Reward");
            // Reward is a comma list of underscore triples. "1_1001_5,2_2002_10" yields two
            // entries built from (1,1001,5) and (2,2002,10), and any part that does not split into
            // exactly three numbers is skipped.
            string[] RewardArray = CommonFunction.Split<string>(reward, ',').ToArray();
            if (RewardArray != null && RewardArray.Length > 0)
            {
                for (int i = 0; i < RewardArray.Length; i++)
                {
                    uint[] rewardData = CommonFunction.Split<uint>(RewardArray[i], '_').ToArray();
                    if (rewardData != null && rewardData.Length == 3)
                    {
                        RewardElemInfo info = new RewardElemInfo(rewardData[0], rewardData[1], rewardData[2]);
                        rewardList.Add(info);
                    }
                }
            }
        }
        if (xe.HasAttribute("Goods"))
        {
            Goods = System.Xml.XmlConvert.ToUInt32(xe.GetAttribute("Goods"));
        }
        if (xe.HasAttribute("Guide"))
        {
            Guide = System.Xml.XmlConvert.ToUInt32(xe.GetAttribute("Guide"));
        }
    }
}
public class DataConfigFleetWelfare : DataConfigBase
{
    Dictionary<uint, FleetWelfareConfigInfo> infoDic = new Dictionary<uint, FleetWelfareConfigInfo>();

    public List<FleetWelfareConfigInfo> m_InfoList;
    static DataConfigFleetWelfare m_Instance = null;


    public static DataConfigFleetWelfare Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigFleetWelfare>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodes = xmlDoc.SelectSingleNode("Camp4Team").ChildNodes;
        foreach (XmlElement node in nodes)
        {
            FleetWelfareConfigInfo info = new FleetWelfareConfigInfo((XmlElement)node);
            // Add throws on a repeated id, so ids must be unique within the document.
            infoDic.Add(info.id, info);
        }
        // m_InfoList stays null until this runs, so GetInfoByIndex and Purge need a prior load.
        m_InfoList = new List<FleetWelfareConfigInfo>(infoDic.Values);
        m_InfoList.Sort(new FleetWelfareConfigInfoSort());
    }
    public FleetWelfareConfigInfo GetConfigInfo(uint ID)
    {
        FleetWelfareConfigInfo info = null;
        if(infoDic.TryGetValue(ID,out info))
        {
            return info;
        }

        return null;
    }
    public FleetWelfareConfigInfo GetInfoByIndex(int index)
    {
        // Returns null for any index outside 0 to Count-1 instead of throwing.
        if (index >= m_InfoList.Count || index < 0)
            return null;
        return m_InfoList[index];
    }
    public override void Purge()
    {
        infoDic.Clear();
        m_InfoList.Clear();
    }
}
public class FleetWelfareConfigInfoSort : IComparer<FleetWelfareConfigInfo>
{
    public int Compare(FleetWelfareConfigInfo x, FleetWelfareConfigInfo y)
    {
        // Orders by ascending id, using the same wrapped uint difference cast to int as the fleet
        // skill sort.
        return (int)(x.id - y.id);
    }
}
