/*
 * Loads career chapters from the Career table into a public list kept in file order; callers read
 * allChapterInfo directly, and Purge empties it.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 生涯章节 (table Career)
/// </summary>
public class ChapterInfo
{
    public uint ID;
    public string Name;
    public int Star_Open;       //开启需要的总星数, 0 不需要
    public bool LockEver;       //一直未开放

    public ChapterInfo(XmlElement xe)
    {
        ID = uint.Parse(xe.GetAttribute("ID"));
        Name = xe.GetAttribute("Name");
        Star_Open = int.Parse(xe.GetAttribute("Star_Open"));
        // True only when the attribute text is exactly "1"; "true", "01" or any other text reads
        // as false.
        LockEver = xe.GetAttribute("LockEver") == "1";
    }
}

public class DataConfigChapter : DataConfigBase
{
    static private DataConfigChapter m_Instance;
    /// <summary>
    /// Chapters in file order.
    /// </summary>
    public List<ChapterInfo> allChapterInfo = new List<ChapterInfo>();

    public static DataConfigChapter Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigChapter>();
        }
        return m_Instance;
    }

    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("Career").ChildNodes;
        foreach (XmlElement xe in nodelist)
        {
            // Rows are only appended, so a second read without Purge lists every chapter twice.
            allChapterInfo.Add(new ChapterInfo(xe));
        }
    }

    public override void Purge()
    {
        allChapterInfo.Clear();
    }
}
