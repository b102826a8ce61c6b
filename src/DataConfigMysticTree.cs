/*
 * Loads tree configuration rows from a MysticTree XML root, keyed by ID. It also keeps a second
 * list of the same rows sorted by ascending ID for access by position. OnReadNode must run before
 * GetInfoByIndex or Purge, because the sorted list is only created there. Lookups go by ID through
 * the dictionary or by position through the list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class MysticTreeCfgInfo {
	public uint ID;
	public uint MainType;
	public uint SubType;
	public uint LeagueRank;
	public List<uint> UnitType = new List<uint> ();
	public Vector3 Location = Vector3.zero;
	public uint[] UnlockCost;

	public MysticTreeCfgInfo(XmlElement xe = null)
	{
		if (null == xe)
			return;

		if (xe.HasAttribute("ID"))
			ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
		if (xe.HasAttribute("MainType"))
			MainType = XmlConvert.ToUInt32(xe.GetAttribute("MainType"));
		if (xe.HasAttribute("SubType"))
			SubType =XmlConvert.ToUInt32(xe.GetAttribute("SubType"));
		if (xe.HasAttribute("LeagueRank"))
			LeagueRank = XmlConvert.ToUInt32(xe.GetAttribute("LeagueRank"));
		// UnitType is a comma-separated list of unsigned numbers. Location is an "x,y" pair placed
		// at z = 0, so it needs at least two numbers, and a third is ignored. UnlockCost is split
		// on underscores instead.
		if (xe.HasAttribute ("UnitType")) {
			string str_UnitType = xe.GetAttribute("UnitType");
			UnitType = CommonFunction.Split<uint>(str_UnitType,',');
		}
		if (xe.HasAttribute ("Location")) {
			string str_Location = xe.GetAttribute("Location");
			float[] LocationArr = CommonFunction.Split<float>(str_Location, ',').ToArray ();
			Location = new Vector3 (LocationArr [0], LocationArr [1], 0);
		}
		if (xe.HasAttribute ("UnlockCost")) {
			UnlockCost = OtherTool.SplitToUInt(xe.GetAttribute ("UnlockCost"), '_');
		}
	}
}

public class DataConfigMysticTree : DataConfigBase {
	private static DataConfigMysticTree m_Instance = null;
	private Dictionary<uint, MysticTreeCfgInfo> infoDic = new Dictionary<uint, MysticTreeCfgInfo>();
	public List<MysticTreeCfgInfo> m_InfoList;
	public static DataConfigMysticTree Singleton()
	{
		if(null == m_Instance)
		{
			m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigMysticTree>();
		}
		return m_Instance;
	}
	
	public override void OnReadNode(XmlDocument xmlDoc)
	{
		XmlNodeList rootChildNodes = xmlDoc.SelectSingleNode("MysticTree").ChildNodes;
		foreach (XmlElement itemNode in rootChildNodes){
			MysticTreeCfgInfo info = new MysticTreeCfgInfo(itemNode);
			// Add throws on a repeated ID, so IDs must be unique in the file.
			infoDic.Add(info.ID,info);
		}
		this.m_InfoList = new List<MysticTreeCfgInfo> (infoDic.Values);
		this.m_InfoList.Sort (new MysticTreeCfgInfoSort());
	}
	public MysticTreeCfgInfo GetCfgInfo(uint ID)
	{
		MysticTreeCfgInfo info;
		if(infoDic.TryGetValue(ID,out info))
		{
			return info;
		}
		return null;
	}
	public int GetTreeCount(){
		return infoDic.Count;
	}
	/// <summary>
	/// Negative or past-the-end indexes return null instead of throwing.
	/// </summary>
	public MysticTreeCfgInfo GetInfoByIndex(int index){
		if (index >= m_InfoList.Count || index < 0)
			return null;
		return m_InfoList[index];
	}
	public override void Purge()
	{
		infoDic.Clear();
		this.m_InfoList.Clear ();
	}
}
public class MysticTreeCfgInfoSort: IComparer<MysticTreeCfgInfo>{
	public MysticTreeCfgInfoSort(){
	}
	/// <summary>
	/// Orders by ascending ID: for IDs 3 and 5 the result is -2, so 3 sorts first.
	/// </summary>
	public int Compare(MysticTreeCfgInfo x, MysticTreeCfgInfo y){
		return (int)(x.ID - y.ID);
	}
}
