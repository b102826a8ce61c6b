/*
 * Reads the rows under the "Push" XML node into a dictionary keyed by ID, each row holding an ID,
 * a type, a time and a text. The single instance is a component added to the "UserDataConfigInfo"
 * GameObject on first use. OnReadNode fills the table, lookups and the count read it, and Purge
 * empties it so it can be loaded again.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using UnityEngine;

/// <summary>
/// 推送数据info
/// </summary>
public class DataConfigPushInfo
{
	public uint ID;
	
	public uint Type;
	
	public uint Time;
	
	public string Text;
	
	public DataConfigPushInfo(XmlElement xe=null)
	{
		if( xe==null )return;
		
		// Each attribute is optional and a missing one keeps its default, but a present value that
		// is not a number makes XmlConvert throw.
		if(xe.HasAttribute("ID"))
			ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
		
		if(xe.HasAttribute("Type"))
			Type = XmlConvert.ToUInt32(xe.GetAttribute("Type"));
		
		if(xe.HasAttribute("Time"))
			Time = XmlConvert.ToUInt32(xe.GetAttribute("Time"));
		
		if(xe.HasAttribute("Text"))
			Text = xe.GetAttribute("Text");
	}
	
}
/// <summary>
/// 推送数据配置
/// </summary>
public  class DataConfigPush : DataConfigBase
{
	static DataConfigPush m_Instance;
	
	Dictionary<uint,DataConfigPushInfo> infoDic = new Dictionary<uint, DataConfigPushInfo>();
	
	/// <summary>
	/// Starts true; OnReadNode clears it on its first load, and Purge sets it back.
	/// </summary>
	bool m_Frist = true;
	
	public DataConfigPush(){}
	
	public static DataConfigPush Singleton()
	{
		if(m_Instance == null)
		{
			GameObject obj = GameObject.Find("UserDataConfigInfo");
			
			m_Instance = obj.AddComponent<DataConfigPush>();
		}
		return m_Instance;
	}
	public override void OnReadNode(XmlDocument xmlDoc)
	{
		// Loads once per component; Purge resets the flag so the next read loads again.
		if(!m_Frist)return;
		m_Frist = false;
		
		XmlNodeList node = xmlDoc.SelectSingleNode("Push").ChildNodes;
		
		foreach (XmlElement element in node)
		{
			DataConfigPushInfo ci = new DataConfigPushInfo(element);
			
			// Repeated IDs, including rows without an ID that stay 0, make Add throw.
			infoDic.Add(ci.ID,ci);
		}
	}
	
	/// <summary>
	/// Gives null for an ID with no row, so callers must check the result.
	/// </summary>
	public DataConfigPushInfo GetPushConfigInfo(uint id)
	{
		DataConfigPushInfo ci;
		if(infoDic.TryGetValue(id,out ci))
		{
			return ci;
		}
		return null;
	}
	
	/// <summary>
	/// Gives 0 before the first load and after Purge.
	/// </summary>
	public int GetPushCount()
	{
		return infoDic.Count;
	}
	
	public override void Purge()
	{
		infoDic.Clear();
		m_Frist = true;
	}
	
}
