/*
 * Loads area map configuration rows into an in-memory table keyed by AreaId. Each row becomes a
 * DataConfigAreaMapInfo, built either from a parsed XmlDocument element or from a streaming
 * XmlTextLoader. Both OnReadNode overloads write into the same dictionary. One component, reached
 * through Singleton, owns the table, and Purge empties it so a later read starts fresh.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;

public class DataConfigAreaMapInfo
{
	public uint AreaId;
	public uint Type;
	public string Name;
	public string Intro;
	public uint NextAreaId;
	public uint NeedDefense;
	public double PopulationIntell;
	public double ProvisionIntell;
	public double CopperIntell;
	public uint PlunderNumber;
	public uint InvadeTime;
	public uint InvadeTrigger;
	public uint CDTime;
	public string ActiveCondition;

	/// <summary>
	/// A null element leaves every field at its default (0, 0.0 or null), which gives an empty
	/// record. Numeric attributes go through XmlConvert, so a missing attribute (GetAttribute then
	/// returns an empty string) or a non-numeric value throws FormatException and stops the load.
	/// </summary>
	public DataConfigAreaMapInfo(XmlElement xe = null){
		if (xe == null) 
			return;
		AreaId = XmlConvert.ToUInt32(xe.GetAttribute ("AreaId")); 
		Type = XmlConvert.ToUInt32(xe.GetAttribute ("Type"));
		Name = xe.GetAttribute ("Name");
		Intro = xe.GetAttribute ("Intro");
		NextAreaId = XmlConvert.ToUInt32(xe.GetAttribute ("NextAreaId"));
		NeedDefense = XmlConvert.ToUInt32(xe.GetAttribute ("NeedDefense"));
		PopulationIntell = XmlConvert.ToDouble(xe.GetAttribute ("PopulationIntell"));
		ProvisionIntell = XmlConvert.ToDouble(xe.GetAttribute ("ProvisionIntell"));
		CopperIntell = XmlConvert.ToDouble (xe.GetAttribute ("CopperIntell"));
		PlunderNumber = XmlConvert.ToUInt32(xe.GetAttribute ("PlunderNumber"));
		InvadeTime = XmlConvert.ToUInt32(xe.GetAttribute ("InvadeTime"));
		InvadeTrigger = XmlConvert.ToUInt32 (xe.GetAttribute ("InvadeTrigger"));
		CDTime = XmlConvert.ToUInt32(xe.GetAttribute ("CDTime"));
		ActiveCondition = xe.GetAttribute ("ActiveCondition");
	}	
	
	/// <summary>
	/// Same columns read from the streaming loader. uint.Parse follows the current culture, while
	/// double.Parse here (invariant culture) and the XmlConvert path above do not.
	/// </summary>
	public DataConfigAreaMapInfo(XmlTextLoader xe = null){
		if (xe == null) 
			return;
		AreaId = uint.Parse(xe.GetAttribute ("AreaId")); 
		Type = uint.Parse(xe.GetAttribute ("Type"));
		Name = xe.GetAttribute ("Name");
		Intro = xe.GetAttribute ("Intro");
		NextAreaId = uint.Parse(xe.GetAttribute ("NextAreaId"));
		NeedDefense = uint.Parse(xe.GetAttribute ("NeedDefense"));
		PopulationIntell = double.Parse(xe.GetAttribute ("PopulationIntell"), CultureInfo.InvariantCulture);
		ProvisionIntell = double.Parse(xe.GetAttribute ("ProvisionIntell"), CultureInfo.InvariantCulture);
		CopperIntell = double.Parse (xe.GetAttribute ("CopperIntell"), CultureInfo.InvariantCulture);
		PlunderNumber = uint.Parse(xe.GetAttribute ("PlunderNumber"));
		InvadeTime = uint.Parse(xe.GetAttribute ("InvadeTime"));
		InvadeTrigger = uint.Parse (xe.GetAttribute ("InvadeTrigger"));
		CDTime = uint.Parse(xe.GetAttribute ("CDTime"));
		ActiveCondition = xe.GetAttribute ("ActiveCondition");		
	}
}

public class DataConfigAreaMap : DataConfigBase {
	private static DataConfigAreaMap m_Instance;
	private Dictionary<uint, DataConfigAreaMapInfo> infoDic = new Dictionary<uint,DataConfigAreaMapInfo>();
	/// <summary>
	/// The first call creates the instance by attaching this component to the scene object named
	/// UserDataConfigInfo, so that object must already exist. Later calls return the cached
	/// instance.
	/// </summary>
	public static DataConfigAreaMap Singleton(){
		if (m_Instance == null) {
			m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigAreaMap>();	
		}
		return m_Instance;
	}
	
	public override void OnReadNode(XmlDocument xmlDoc) {
		// The foreach casts every child of the AreaMap root to XmlElement, so the root must hold
		// only element rows.
		XmlNodeList buyPower = xmlDoc.SelectSingleNode ("AreaMap").ChildNodes;
		foreach (XmlElement e in buyPower)
		{
			DataConfigAreaMapInfo srcItem = new DataConfigAreaMapInfo(e);
			// Assigning through the indexer means a repeated AreaId replaces the earlier row
			// instead of throwing.
			infoDic [srcItem.AreaId] = srcItem;
		}
	}

	public override void OnReadNode(XmlTextLoader reader){
		while (reader.Read ()) {	
			// The reader walks the whole stream, and only elements named line become rows; every
			// other node it passes is skipped.
			if(reader.NodeType == XmlNodeType.Element && reader.LocalName == "line"){
					DataConfigAreaMapInfo srcItem = new DataConfigAreaMapInfo(reader);
					infoDic [srcItem.AreaId] = srcItem;
			}
		}
		
	}
	
	
	
	public override void Purge ()
	{
		infoDic.Clear ();
	}
	
}
