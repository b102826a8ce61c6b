/*
 * Loads notice entries from a Notice XML root into a dictionary keyed by ID. Each entry has an ID,
 * title, intro, short tips, body content and button text. OnReadNode fills the dictionary, GetInfo
 * reads it, and Purge empties it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class NoticeConfigInfo {
    public uint    	ID;     //公告ID
    public string   Intro;  //公告说明
    public string   Title;  //公告标题
    public string   Tips;   //公告简介
    public string   Content;//公告内容
    public string   Button; //按钮显示

    public NoticeConfigInfo(XmlElement xe = null)
    {
        if (null == xe)
            return;

        // ID is required, since an empty attribute fails XmlConvert.ToUInt32. The text attributes
        // come back as empty strings when absent.
        ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
        Title = xe.GetAttribute("Title");
        Intro = xe.GetAttribute("Intro");
        Tips = xe.GetAttribute("Tips");
        Content = xe.GetAttribute("Content");
        Button = xe.GetAttribute("Button");
    }
}

public class DataConfigNotice : DataConfigBase {
    private static DataConfigNotice m_Instance = null;
    private Dictionary<uint, NoticeConfigInfo> infoDic = new Dictionary<uint, NoticeConfigInfo>();
    public static DataConfigNotice Singleton()
    {
        if (null == m_Instance)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigNotice>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList rootChildNodes = xmlDoc.SelectSingleNode("Notice").ChildNodes;
        foreach (XmlElement itemNode in rootChildNodes)
        {
            NoticeConfigInfo info = new NoticeConfigInfo(itemNode);
            // Add throws on a repeated ID, so each notice ID must appear once.
            infoDic.Add(info.ID, info);
        }
    }

    /// <summary>
    /// Returns null for an unknown ID.
    /// </summary>
    public NoticeConfigInfo GetInfo(uint ID)
    {
        NoticeConfigInfo info;
        if (infoDic.TryGetValue(ID, out info))
        {
            return info;
        }
        return null;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}
