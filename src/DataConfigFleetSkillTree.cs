/*
 * Loads fleet skill entries from a "TeamTech" XML document, or from a loader that yields "line"
 * elements, into a dictionary keyed by Id. It also keeps the first entry seen for each MainType in
 * a list sorted by order. Callers look entries up by Id or by MainType plus Level, and Purge
 * empties all three collections before data is read again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class DataConfigFleetSkill : DataConfigBase
{

    static DataConfigFleetSkill m_Instance = null;
    public List<FleetSkillConfigInfo> m_MainTypeList = new List<FleetSkillConfigInfo>();
    private Dictionary<uint, FleetSkillConfigInfo> infoDic = new Dictionary<uint, FleetSkillConfigInfo>();
    private Dictionary<uint, FleetSkillConfigInfo> info2Dic = new Dictionary<uint, FleetSkillConfigInfo>();

    public static DataConfigFleetSkill Singleton()
    {
        if (m_Instance == null)
        {
            // Needs a GameObject named UserDataConfigInfo in the scene; the component is added to
            // it on the first call and reused afterwards.
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigFleetSkill>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodes = xmlDoc.SelectSingleNode("TeamTech").ChildNodes;
        foreach (XmlElement node in nodes)
        {
            FleetSkillConfigInfo info = new FleetSkillConfigInfo((XmlElement)node);
            // A repeated Id overwrites the earlier entry, while info2Dic keeps only the first
            // entry per MainType, so m_MainTypeList holds one entry for each MainType.
            infoDic[info.Id] = info;
            if (!info2Dic.ContainsKey(info.MainType))
            {
                info2Dic.Add(info.MainType, info);
                m_MainTypeList.Add(info);
            }
        }
        m_MainTypeList.Sort(new FleetSkillSort());
    }
    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                FleetSkillConfigInfo info = new FleetSkillConfigInfo(reader);
                infoDic[info.Id] = info;
                if (!info2Dic.ContainsKey(info.MainType))
                {
                    info2Dic.Add(info.MainType, info);
                    m_MainTypeList.Add(info);
                }
            }
        }
        m_MainTypeList.Sort(new FleetSkillSort());
    }

    public FleetSkillConfigInfo GetConfigDriverWithType(uint MainType, uint Level)
    {
        // Scans every entry in turn and returns the first one, in dictionary order, whose MainType
        // and Level both match; returns null when none does.
        foreach (uint key in infoDic.Keys)
        {
            if (infoDic[key].MainType == MainType && infoDic[key].Level == Level)
            {
                return infoDic[key];
            }
        }
        return null;
    }
    public FleetSkillConfigInfo GetConfigInfo(uint id)
    {
        FleetSkillConfigInfo config;
        if (infoDic.TryGetValue(id, out config))
        {
            return config;
        }
        return null;
    }
    public override void Purge()
    {
        infoDic.Clear();
        m_MainTypeList.Clear();
        info2Dic.Clear();
    }
}
public class FleetSkillSort : IComparer<FleetSkillConfigInfo>
{
    public int Compare(FleetSkillConfigInfo x, FleetSkillConfigInfo y)
    {
        // Sorts ascending by order: for orders 3 and 5 the uint difference wraps and the cast to
        // int gives -2, so the entry with order 3 comes first.
        return (int)(x.order - y.order);
    }
}
