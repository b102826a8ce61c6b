/*
 * Reads Scene XML elements into SceneConfigInfo rows keyed by ID. It maps a scene identifier
 * string to its display name by scanning those rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class SceneConfigInfo
{
	public uint ID;
	
	public string SceneId;
	
	public string Name;
	
	public SceneConfigInfo(XmlElement xe=null)
	{
		if( xe==null )return;
		
		ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
		
		SceneId = xe.GetAttribute("SceneId");
		
		Name = xe.GetAttribute("Name");
	}
}
public class DataConfigScene : DataConfigBase
{
	static DataConfigScene m_Instance;
	
	private Dictionary<uint,SceneConfigInfo> dicInfo = new Dictionary<uint, SceneConfigInfo>();
	
	public DataConfigScene() { }
	
	public static DataConfigScene Singleton()
	{
		if(m_Instance == null)
		{
			GameObject obj = GameObject.Find("UserDataConfigInfo");
			
			m_Instance = obj.AddComponent<DataConfigScene>();
		}
		return m_Instance;
	}
	public override void OnReadNode(XmlDocument xmlDoc)
	{
		XmlNodeList node = xmlDoc.SelectSingleNode("Scene").ChildNodes;
		
		foreach (XmlElement element in node)
		{
			SceneConfigInfo ci = new SceneConfigInfo(element);
			
			// A repeated ID replaces the earlier row.
			dicInfo[ci.ID] = ci;
		}
	}
	
	
	/// <summary>
	/// 得到目标场景名字
	/// </summary>
	/// <param name="sceneID"></param>
	/// <returns></returns>
	public string GetTargetSceneName(string sceneID)
	{
		// Null, empty and unknown scene identifiers all give an empty string. Otherwise the result
		// is the Name of the first row with that SceneId, in the dictionary's enumeration order.
		if( string.IsNullOrEmpty(sceneID) ){
			return string.Empty;
		}
		
		foreach( SceneConfigInfo enumer in dicInfo.Values ){
			if( enumer.SceneId==sceneID ){
				return enumer.Name;
			}
		}
		
		return string.Empty;
	}
	
	public override void Purge()
	{
		dicInfo.Clear();;
	}
}
