/*
 * Holds every level row loaded from configuration as a LevelDataInfo list and answers lookups over
 * it. One of the OnReadNode overloads fills infoDic, the query methods scan it in load order, and
 * Purge empties it. Both loaders append, so loading twice without Purge in between leaves each row
 * in the list twice.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using zenvodor.app.scene;

public class DataConfigLevel : DataConfigBase
{
    private static DataConfigLevel m_Instance;
    public List<LevelDataInfo> infoDic = new List<LevelDataInfo>();

    public DataConfigLevel()
    {

    }

    /// <summary>
    /// The first call needs a GameObject named UserDataConfigInfo in the scene, because the
    /// component is added to it; later calls return the cached static instance.
    /// </summary>
    public static DataConfigLevel Singleton()
    {
        if (m_Instance == null)
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigLevel>();
        return m_Instance;
    }
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("Instance").ChildNodes;

        foreach (XmlElement item in nodeList)
        {
            LevelDataInfo info = new LevelDataInfo(item);
            infoDic.Add(info);
        }
    }

    public override void OnReadNode(XmlTextLoader reader)
    {
        // Turns every element named line, at any depth of the stream, into one row; all other
        // nodes are skipped.
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                LevelDataInfo info = new LevelDataInfo(reader);
                infoDic.Add(info);
            }
        }
    }

    /// <summary>
    /// When IDs repeat, the earliest loaded row wins; an unknown ID gives null.
    /// </summary>
    public LevelDataInfo GetLevelInfoByID(uint ID)
    {
        foreach (var item in infoDic)
        {
            if (item.ID == ID)
                return item;
        }
        return null;
    }
	public List<LevelDataInfo> GetLevelInfoByChapterID( uint chapterID ) 
	{
		List<LevelDataInfo> info = new List<LevelDataInfo>();
		foreach ( LevelDataInfo data in infoDic )
		{
			if ( data.MainType == CompetitionType.eCAREER_COMPETITION && data.SubType == chapterID )
			{
                info.Add(data);
			}
		}
		return info;
    }
    /// <summary>
    /// Filters by MainType, then by ExType. With checkZero set, ExType must equal exType exactly,
    /// even when exType is 0. Without it, an exType of 0 accepts any ExType. For example, exType 0
    /// with checkZero false keeps rows with ExType 0, 2 and 5, while checkZero true keeps only the
    /// ExType 0 rows.
    /// </summary>
    public List<LevelDataInfo> GetTargetRaceInfo(CompetitionType MainType, uint exType = 0,bool checkZero = false )
    {
        List<LevelDataInfo> targetLevelInfoDic = new List<LevelDataInfo>();
        foreach (LevelDataInfo item in infoDic)
        {
            if (item.MainType == MainType)
            {
                if (checkZero)
                {
                    if (item.ExType != exType)
                    {
                        continue;
                    }
                }
                else
                {
                    if (exType != 0)
                    {
                        if (item.ExType != exType)
                        {
                            continue;
                        }
                    }
                }
                targetLevelInfoDic.Add(item);
            }
        }
        // Big award results are bubble sorted by ascending ExType. The strict comparison keeps
        // rows with equal ExType in load order, so ExTypes 3,1,3,2 become 1,2,3,3.
        if (MainType == CompetitionType.eBIG_AWARD_COMPETITION)
        {
            LevelDataInfo temp;
            for (int p = 0; p < targetLevelInfoDic.Count - 1; p++)
            {
                for (int i = 0; i < targetLevelInfoDic.Count - 1 - p; i++)
                {
                    if (targetLevelInfoDic[i].ExType > targetLevelInfoDic[i + 1].ExType)
                    {
                        temp = targetLevelInfoDic[i];
                        targetLevelInfoDic[i] = targetLevelInfoDic[i + 1];
                        targetLevelInfoDic[i + 1] = temp;
                    }
                }
            }
        }
        return targetLevelInfoDic;
    }

    public override void Purge()
    {
        infoDic.Clear();
    }
}
