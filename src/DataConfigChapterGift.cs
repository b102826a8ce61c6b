/*
 * Loads chapter gift rows from the XML root named ChaterGift into a dictionary keyed by each row's
 * ID, and answers lookups by chapter. Singleton attaches the component once, OnReadNode fills the
 * dictionary, GetGiftInfo scans it, and Purge empties it.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using CodeStage;
using zenvodor.app.item;

public class DataConfigChapterGift : DataConfigBase
{
    static DataConfigChapterGift m_Instance;
    private Dictionary<uint, ChapterGiftConfigInfo> infoDic = new Dictionary<uint, ChapterGiftConfigInfo>();
    public DataConfigChapterGift()
    {
    }
    public static DataConfigChapterGift Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigChapterGift>();
        }
        return m_Instance;
    }
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList list = xmlDoc.SelectSingleNode("ChaterGift").ChildNodes;
        foreach (XmlElement xe in list)
        {
            ChapterGiftConfigInfo info = new ChapterGiftConfigInfo(xe);
            // A repeated ID replaces the earlier row without throwing.
            infoDic[info.ID] = info;
        }
    }

    public ChapterGiftConfigInfo GetGiftInfo(uint chapterID)
    {
        // This is a linear scan by Chater, not a lookup by the dictionary key. It returns the
        // first match, or logs and returns null.
        foreach (ChapterGiftConfigInfo info in infoDic.Values)
        {
            if (info.Chater == chapterID)
            {
                return info;
            }
        }
        LogManager.Log("没有找到该类型的礼物配置信息！");
        return null;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}
