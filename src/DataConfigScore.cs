/*
 * Reads Score XML elements into rows that pair a competition type and a rule type with parallel
 * Rank and Score arrays. It looks up the row for a given pair so that a placing can be turned into
 * points.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using zenvodor.app.scene;

public class DataConfigScoreInfo
{
	/// <summary>
	/// 主类型ID：1_Time,2_Point,3_PvP,4_Vs,5_School,6_School
	/// </summary>
	public CompetitionType MainType;
	
	/// <summary>
	/// 扩展ID
	/// </summary>
	public InstanceRuleType ExType;
	
	/// <summary>
	/// 分数排名对应的数字，升序排序
	/// </summary>
	public int[] Rank;
	
	/// <summary>
	/// 不同排名对应的分数，降序
	/// </summary>
	public float[] Score;
	
	public DataConfigScoreInfo(XmlElement xe=null)
	{
		if( xe==null )return;
		
		MainType = (CompetitionType)XmlConvert.ToInt32(xe.GetAttribute("MainType"));
		ExType = (InstanceRuleType)XmlConvert.ToInt32(xe.GetAttribute("ExType"));
		
		string rankStr = xe.GetAttribute("Rank");
		// Rank and Score are comma lists. Rank uses int.Parse with the current culture, while
		// Score uses the invariant culture, so "12.5" always reads as twelve and a half.
		string[] arr = rankStr.Split(',');
		Rank = new int[arr.Length];
		
		for( int i=0; i<arr.Length; ++i ){
			Rank[i] = int.Parse(arr[i]);
		}
		
		rankStr = xe.GetAttribute("Score");
		arr = rankStr.Split(',');
		Score = new float[arr.Length];
		
		for( int i=0; i<arr.Length; ++i ){
			Score[i] = float.Parse(arr[i], System.Globalization.CultureInfo.InvariantCulture);
		}
	}
	
	
	/// <summary>
	/// 设置积分
	/// </summary>
	/// <param name="vRank"></param>
	public float ScoreByRank(int vRank)
	{
		// Indexes Score directly with vRank. With Score "100,80,60", a vRank of 0 gives 100, while
		// 5 falls outside the array and gives the last entry, 60.
		float val;
		
		try{
			val = Score[vRank];
		}
		catch(System.Exception){	// 排名大于表格设置，默认最低积分
			val = Score[Score.Length-1];
		}
		
		return val;
	}
}

/// <summary>
/// 考试分数系统配置
/// </summary>
public class DataConfigScore : DataConfigBase
{
	static DataConfigScore m_Instance;
	
	List<DataConfigScoreInfo> m_ListInfo = new List<DataConfigScoreInfo>();
	
	
	public DataConfigScore() { }
	
	public static DataConfigScore Singleton()
	{
		if(m_Instance == null)
		{
			GameObject obj = GameObject.Find("UserDataConfigInfo");
			
			m_Instance = obj.AddComponent<DataConfigScore>();
		}
		return m_Instance;
	}
	
	
	public override void OnReadNode(XmlDocument xmlDoc)
	{
		// Clearing first means a reload replaces the earlier rows instead of adding to them.
		m_ListInfo.Clear();
		
		XmlNodeList node = xmlDoc.SelectSingleNode("Score").ChildNodes;
		
		foreach (XmlElement element in node)
		{
			DataConfigScoreInfo ci = new DataConfigScoreInfo(element);
			
			m_ListInfo.Add(ci);
		}
	}
	
	
	public DataConfigScoreInfo GetDataConfigScoreInfo(CompetitionType vMainType, InstanceRuleType vSubType)
	{
		// Returns the first row in file order that matches both types, or null.
		DataConfigScoreInfo info = m_ListInfo.Find((p)=>{ return p.MainType==vMainType && p.ExType==vSubType; });
		
		return info;
	}
	
	public override void Purge()
	{
		m_ListInfo.Clear();
	}
	
}
