/*
 * Loads the Task table into a dictionary keyed by task ID and answers lookups by that ID. Both
 * OnReadNode overloads fill the same dictionary. The DOM overload wraps each child of the Task
 * root, and the streaming overload first rebuilds each line element from the Columns list. Purge
 * empties the dictionary so a reload starts fresh.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 任务配置 (table Task, rows read by TaskConfigInfo). TaskConfigInfo reads only a DOM element, so
/// the streaming reader copies each line's columns into one first.
/// </summary>
public class DataConfigTask : DataConfigBase
{
    /// <summary>
    /// Only these attributes survive the copy in the streaming path, so a column added to the table
    /// has to be added here too or the row info never receives it.
    /// </summary>
    static readonly string[] Columns = { "ID", "Next_ID", "MainType", "Target_Value", "Guide", "EndGuide", "EndCamp",
        "EndBmw", "Can_Quit", "First", "AlertFlag", "Reward_Type", "Reward_ID", "Reward_Value", "Name", "Icon", "Intro", "Story" };

    static private DataConfigTask m_Instance;
    Dictionary<uint, TaskConfigInfo> infoDic = new Dictionary<uint, TaskConfigInfo>();

    public static DataConfigTask Singleton()
    {
        if (m_Instance == null)
        {
            // Needs a scene object named UserDataConfigInfo; if Find returns null, the
            // AddComponent call throws.
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigTask>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Task").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            TaskConfigInfo info = new TaskConfigInfo(xe);
            // A repeated ID replaces the earlier row, so the last line in the file wins.
            infoDic[info.ID] = info;
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        XmlDocument doc = new XmlDocument();
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                XmlElement xe = doc.CreateElement("line");
                for (int i = 0; i < Columns.Length; i++)
                {
                    string value = reader.GetAttribute(Columns[i]);
                    // Null or empty values are skipped, so the rebuilt element has no such
                    // attribute at all rather than an empty one.
                    if (!string.IsNullOrEmpty(value))
                        xe.SetAttribute(Columns[i], value);
                }
                TaskConfigInfo info = new TaskConfigInfo(xe);
                infoDic[info.ID] = info;
            }
        }
    }

    public TaskConfigInfo GetConfigInfo(uint ID)
    {
        TaskConfigInfo info = null;
        infoDic.TryGetValue(ID, out info);
        // Null when no row has that ID.
        return info;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}
