/*
 * Keeps story entries from the CareerStory XML root in a list, in file order. Lookups by Ins_ID
 * scan that list from the start. Unlike the dictionary-backed loaders, this list keeps repeated
 * IDs, and only the XmlDocument loader exists.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class DataConfigStory : DataConfigBase
{
	private static DataConfigStory m_Instance;                       

	private List<StoryConfigInfo> infoDic = new List<StoryConfigInfo>();

	public static DataConfigStory Singleton()
	{
		if (m_Instance == null)
		{
			m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigStory>();
		}
		return m_Instance;
	}
	
	public override void OnReadNode(XmlDocument xmlDoc)
    {      
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("CareerStory").ChildNodes;  
        
        foreach(XmlElement xe in nodelist)
        {
            StoryConfigInfo info = new StoryConfigInfo(xe);
            infoDic.Add(info);
        }                       
    }
	
	public bool HasGameStory(uint InstID){
		
		for(int i=0;i<infoDic.Count;i++)
		{
			if(infoDic[i].Ins_ID == InstID )
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns a new list with every entry whose Ins_ID matches, in load order; the list is empty
	/// when nothing matches.
	/// </summary>
	public List<StoryConfigInfo> GetConfigInfoByInstID(uint InstID)
	{
		List<StoryConfigInfo> list = new List<StoryConfigInfo>();
		for(int i=0;i<infoDic.Count;i++)
		{
			if(infoDic[i].Ins_ID == InstID)
			{
				list.Add (infoDic[i]);
			}
		}
		
		return list;
	}
	
	
	public StoryConfigInfo GetConfigInfoByID(uint ID)
	{

		for(int i=0;i<infoDic.Count;i++)
		{
			if(infoDic[i].Ins_ID == ID)
			{
				return infoDic[i];
			}
		}
		
		return null;
	}

	//清理资源
	public override void Purge ()
	{
		// Empties the list but keeps the singleton instance, so the next OnReadNode refills the
		// same component.
		infoDic.Clear ();
	}
}
