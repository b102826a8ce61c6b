/*
 * Holds the rows of the race table. Each row becomes a RaceDataInfo, read either from an
 * XmlElement under the Race node or from line elements streamed by an XmlTextLoader, and all rows
 * go into allRaceInfo in read order. Lookups then scan that list by RaceType and MainType. Colors
 * are given as '|'-separated triples of 0 to 255, which are turned into Unity Color values.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using zenvodor.app.scene;

/// <summary>
/// 对应Race.xml表
/// </summary>
public class RaceDataInfo
{
	public uint ID;
	//主类型: Time、Point、PvP、Vs、School
	/// <summary>
	/// 界面上的类型划分，其中1到4对应4个Tabbar选项卡
	/// </summary>
	public MainType MainType;
	//比赛名字
	public string Name;
	//功能简介
	public string Intro;
	//子类型, 对应的CompetitionType id
	public uint RaceType;
	//背景图片ID，1,开始背景,  2,结束背景,  其它背景图片ID   AFD_JY1_bg
	public uint Background;
	//比赛参赛计时  R,G,B
	public Color[] Name_RGB;
	//介绍比赛参赛计时  R,G,B
	public Color[] Intro_RGB;
	//杯赛是否开启  是0,否1
	public uint Cup_Open;
	//关联开启任务
	public uint TaskOpenID;
	//开启条件值
	public uint OpenValue;
	//HotToogleBar是否长亮
	public bool LockEver;
	/// <summary>
	/// 玩法说明
	/// </summary>
	public string[] Imfor;
	
	public RaceDataInfo(XmlElement xe)
	{
		if( xe==null )return;
		ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
		// Enum.Parse accepts either a member name or its number, and it throws for text that
		// matches neither.
		MainType = (MainType)System.Enum.Parse(typeof(zenvodor.app.scene.MainType), xe.GetAttribute("MainType"));
		Name = xe.GetAttribute("Name");
		Intro = xe.GetAttribute("Intro");
		RaceType = XmlConvert.ToUInt32(xe.GetAttribute("RaceType"));
		Background = XmlConvert.ToUInt32(xe.GetAttribute("Background"));
		Name_RGB = GetColorArray(OtherTool.SplitToUInt(xe.GetAttribute("Name_RGB"),'|'));
		Intro_RGB = GetColorArray(OtherTool.SplitToUInt(xe.GetAttribute("Name_RGB"),'|'));
		Cup_Open = XmlConvert.ToUInt32(xe.GetAttribute("Cup_Open"));
		TaskOpenID = XmlConvert.ToUInt32(xe.GetAttribute("TaskOpenID"));
		OpenValue = XmlConvert.ToUInt32(xe.GetAttribute("OpenValue"));
		// Only the value 1 turns LockEver on; any other number leaves it off.
		LockEver = XmlConvert.ToUInt32(xe.GetAttribute("LockEver")) == 1 ? true :false;
		Imfor = OtherTool.SplitToString(xe.GetAttribute("Imfor") ,'|');
	}
	/// <summary>
	/// Mirrors the XmlElement constructor field for field, but parses numbers with uint.Parse
	/// instead of XmlConvert.
	/// </summary>
	public RaceDataInfo(XmlTextLoader xe = null){
		if( xe==null )return;
		ID = uint.Parse(xe.GetAttribute("ID"));
		MainType = (MainType)System.Enum.Parse(typeof(zenvodor.app.scene.MainType), xe.GetAttribute("MainType"));
		Name = xe.GetAttribute("Name");
		Intro = xe.GetAttribute("Intro");
		RaceType = uint.Parse(xe.GetAttribute("RaceType"));
		Background = uint.Parse(xe.GetAttribute("Background"));
		Name_RGB = GetColorArray(OtherTool.SplitToUInt(xe.GetAttribute("Name_RGB"),'|'));
		Intro_RGB = GetColorArray(OtherTool.SplitToUInt(xe.GetAttribute("Name_RGB"),'|'));
		Cup_Open = uint.Parse(xe.GetAttribute("Cup_Open"));
		TaskOpenID = uint.Parse(xe.GetAttribute("TaskOpenID"));
		OpenValue = uint.Parse(xe.GetAttribute("OpenValue"));
		LockEver = uint.Parse(xe.GetAttribute("LockEver")) == 1 ? true :false;
		Imfor = OtherTool.SplitToString(xe.GetAttribute("Imfor") ,'|');
		
	}
	
	/// <summary>
	/// Each three values make one color, scaled from 0-255 to 0-1, so "255|128|0" gives (1, about
	/// 0.502, 0). A count that is not a multiple of three logs an error and yields null, and an
	/// empty input gives an empty array.
	/// </summary>
	Color[] GetColorArray(uint[] value)
	{
		if(value.Length % 3 !=0)
		{
			Debug.LogError("颜色的RGB值个数有误！");
			return null;
		}
		List<Color> colorArray = new List<Color>();
		Color color;
		for (int i = 0; i < value.Length/3; i++)
		{
			color = new Color((float)value[i*3]/255,(float)value[i*3+1]/255,(float)value[i*3+2]/255);
			colorArray.Add(color);
		}
		return colorArray.ToArray();
	}
}
public class DataConfigRace : DataConfigBase
{
	static DataConfigRace m_Instance;
	public List<RaceDataInfo> allRaceInfo = new List<RaceDataInfo>();
	public DataConfigRace(){}
	
	public static DataConfigRace Singleton()
	{
		if(m_Instance == null)
		{
			GameObject obj = GameObject.Find("UserDataConfigInfo");
			m_Instance = obj.AddComponent<DataConfigRace>();
		}
		return m_Instance;
	}
	
	/// <summary>
	/// Neither overload clears allRaceInfo, so reading again without Purge appends a second copy of
	/// every row.
	/// </summary>
	public override void OnReadNode(XmlDocument xmlDoc)
	{
		XmlNodeList node = xmlDoc.SelectSingleNode("Race").ChildNodes;
		
		foreach (XmlElement element in node)
		{
			RaceDataInfo race = new RaceDataInfo(element);
			allRaceInfo.Add(race);
		}
	}
	
	
	public override void OnReadNode(XmlTextLoader reader)
	{
		while(reader.Read())
		{
			if(reader.NodeType == XmlNodeType.Element)
			{
				
				// Only elements named line become rows; other elements and non-element nodes are
				// skipped.
				if(reader.LocalName == "line")
				{
					RaceDataInfo race = new RaceDataInfo(reader);
					allRaceInfo.Add(race);
				}
				
			}
		}
	}
	
	
	/// <summary>
	/// 得到目标比赛数据
	/// </summary>
	/// <param name="competitionType"></param>
	/// <param name="mainType"></param>
	/// <returns></returns>
	public RaceDataInfo GetTargetRace(uint competitionType = 0, MainType mainType = MainType.None)
	{
		// Returns the first row in list order whose RaceType equals competitionType. When mainType
		// is given, rows of another MainType are passed over, so MainType.None matches any row.
		// The result is null if nothing fits.
		foreach (RaceDataInfo race in allRaceInfo)
		{
			if(race.RaceType == (uint)competitionType)
			{
				if(mainType != MainType.None && race.MainType != mainType)
					continue;
				return race;
			}
		}
		return null;
		
	}

	/// <summary>
	/// Builds a new list on each call, holding the rows with exactly this MainType in read order.
	/// </summary>
	public List<RaceDataInfo> GetAllRaceInfo(MainType type)
	{
		List<RaceDataInfo> infoList = new List<RaceDataInfo>();
		foreach (RaceDataInfo race in allRaceInfo)
		{
			if(race.MainType == type)
			{
				infoList.Add(race);
			}
		}
		return infoList;
	}

	public override void Purge()
	{
		allRaceInfo.Clear();
	}
}
