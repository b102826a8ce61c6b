/*
 * Collects speech lines for a model, each naming a file and a numeric type, and groups them by
 * type so one can be drawn at random. Rows come either from a loaded XmlDocument under a
 * ModelSpeak root or from a streaming XmlTextLoader that picks out line elements. Both paths build
 * the same per-type lists, and Purge empties them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class ModelSpeakConfigInfo {
	public enum SpeakType {
		Speak_Type_Into = 1,				//入场
		Speak_Type_Into_Upgrade = 2,		//升级
		Speak_Type_Send_Flower = 3,		//送花
	}
	
	public string File;
	public uint Type;

	public ModelSpeakConfigInfo(XmlElement xe = null)
	{
		// Both attributes are optional here. A row without Type keeps 0 and is grouped under key
		// 0.
		if (null == xe)
			return;

		if (xe.HasAttribute("File"))
			File = xe.GetAttribute("File");

		if (xe.HasAttribute("Type"))
			Type = XmlConvert.ToUInt32(xe.GetAttribute("Type"));

	}
	public ModelSpeakConfigInfo(XmlTextLoader xe = null)
	{
		if (null == xe)
			return;
		File = xe.GetAttribute("File");
		Type = uint.Parse(xe.GetAttribute("Type"));
	}
}

public class DataConfigModelSpeak : DataConfigBase {
	public List<ModelSpeakConfigInfo> m_typeList = new List<ModelSpeakConfigInfo>();

	private static DataConfigModelSpeak m_Instance = null;
	private Dictionary<uint, List<ModelSpeakConfigInfo>> infoDic = new Dictionary<uint, List<ModelSpeakConfigInfo>>();
	public static DataConfigModelSpeak Singleton()
	{
		if(null == m_Instance)
		{
			m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigModelSpeak>();
		}
		return m_Instance;
	}

	public override void OnReadNode(XmlDocument xmlDoc)
	{
		XmlNodeList rootChildNodes = xmlDoc.SelectSingleNode("ModelSpeak").ChildNodes;
		foreach (XmlElement itemNode in rootChildNodes)
		{
			ModelSpeakConfigInfo info = new ModelSpeakConfigInfo(itemNode);
			List<ModelSpeakConfigInfo>  allInfo;
			// A type's list is created only when its first row arrives, so every stored list holds
			// at least one row.
			if(!infoDic.TryGetValue(info.Type,out allInfo))
			{
				infoDic[info.Type] = new List<ModelSpeakConfigInfo>();
			}
			infoDic[info.Type].Add(info);
		}
	}
	public override void OnReadNode(XmlTextLoader reader)
	{
		while (reader.Read())
		{
			if (reader.NodeType == XmlNodeType.Element)
			{
				// Only elements named line become rows; every other element is read past.
				switch (reader.LocalName)
				{
				    case "line":
					ModelSpeakConfigInfo info = new ModelSpeakConfigInfo(reader);
					List<ModelSpeakConfigInfo>  allInfo;
					if (!infoDic.TryGetValue(info.Type, out allInfo))
					{
						infoDic[info.Type] = new List<ModelSpeakConfigInfo>();
					}
					infoDic[info.Type].Add(info);
					break;
				}
			}
		}
	}	
	public List<ModelSpeakConfigInfo> GetModelSpeakConfigInfo(uint ID)
	{
		List<ModelSpeakConfigInfo> info;
		if(infoDic.TryGetValue(ID,out info))
		{
			return info;
		}
		return null;
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so for three rows the index is 0, 1
	/// or 2. An unknown type returns null.
	/// </summary>
	public ModelSpeakConfigInfo GetRandomInfo(uint type)
	{
		List<ModelSpeakConfigInfo> info = GetModelSpeakConfigInfo(type);
		if(info != null)
		{
			int count = info.Count;
			return info[UnityEngine.Random.Range(0,count)];
		}
		return null;

	}

	public override void Purge()
	{
		infoDic.Clear();
		m_typeList.Clear();
	}
}
