using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Apprunconfig, loaded only by LoadProgressManager.LoadSyn (the dev-scene loader). Nothing reads
/// its rows, so it keeps only their attributes.
/// </summary>
public class DataConfigAppRun : DataConfigBase
{
    static private DataConfigAppRun m_Instance;
    public List<XmlElement> m_InfoList = new List<XmlElement>();

    public static DataConfigAppRun Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigAppRun>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Apprunconfig").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            m_InfoList.Add(xe);
        }
    }

    public override void Purge()
    {
        m_InfoList.Clear();
    }
}
