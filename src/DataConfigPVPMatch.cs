/*
 * Loads PVP match rows from a PVPMatch XML root into a public list and maps a mode type and car
 * level to a scene ID. Rows keep file order, and Purge empties the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class PVPMatchInfo
{
	public uint Type;				// 模式类型
	public uint Car_Level;		// 车辆类型
	public uint Scene;					//Level表里的scene列，代表的是场景ID
	
	/// <summary>
	/// All three attributes must be present and numeric, or XmlConvert.ToUInt32 throws.
	/// </summary>
	public PVPMatchInfo (XmlElement xe)
	{
		if (null == xe)
			return;
		Type    	= XmlConvert.ToUInt32 (xe.GetAttribute ("Type"));
		Car_Level	= XmlConvert.ToUInt32 (xe.GetAttribute ("Car_Level"));
		Scene 		= XmlConvert.ToUInt32 (xe.GetAttribute ("Scene"));
	}
}

public class DataConfigPVPMatch : DataConfigBase
{

    private static DataConfigPVPMatch m_Instance = null;

    public List<PVPMatchInfo> allPVPMatchInfo = new List<PVPMatchInfo>();

    public static DataConfigPVPMatch Singleton ()
	{
		if (null == m_Instance) {
			m_Instance = GameObject.Find ("UserDataConfigInfo").AddComponent<DataConfigPVPMatch> ();
		}
		return m_Instance;
	}

    public override void OnReadNode (XmlDocument xmlDoc)
    {
        XmlNodeList rootChildNodes = xmlDoc.SelectSingleNode ("PVPMatch").ChildNodes;
        foreach (XmlElement itemNode in rootChildNodes) {
            PVPMatchInfo pvpInfo = new PVPMatchInfo (itemNode);
            allPVPMatchInfo.Add (pvpInfo);
        }
    }

    /// <summary>
    /// The first row matching both type and car level wins. 0 is returned when none matches, which
    /// looks the same as a row whose scene is 0.
    /// </summary>
    public uint GetTargetPVPSceneID (uint type, uint carLevel)
    {
        foreach (PVPMatchInfo i in allPVPMatchInfo) {
            if (i.Type == type && i.Car_Level == carLevel) {
                return i.Scene;
            }
        }
        return 0;
    }

    public override void Purge ()
    {
        allPVPMatchInfo.Clear ();
    }
}
