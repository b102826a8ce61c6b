/*
 * Loads two tables from XML. Pay elements become DataConfigPayInfo rows, kept in load order and
 * looked up by purchase ID or by purchase value. PlayerDate elements become PlayerConfigInfo rows
 * kept by ID and sorted into m_InfoList by PlayerConfigInfoSort, and their name parts are gathered
 * into pools from which GetRandomName builds random names. Both managers are components reached
 * through Singleton, filled by OnReadNode and emptied by Purge.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// Pay数据info
/// </summary>
public class DataConfigPayInfo
{
	public uint PurchaseID;
	public uint PurchaseValue;
	public uint PresentValue;
	public string PurchaseDes;
	
	/// <summary>
	/// PurchaseID and PurchaseDes are optional and keep 0 or null when absent. PurchaseValue and
	/// PresentValue must be present as unsigned integers for XmlConvert.ToUInt32 to parse them.
	/// </summary>
	public DataConfigPayInfo(XmlElement xe=null)
	{
		if( xe==null )return;
		
		if(xe.HasAttribute("PurchaseID"))
			PurchaseID = XmlConvert.ToUInt32(xe.GetAttribute("PurchaseID"));
		
		PurchaseValue = XmlConvert.ToUInt32(xe.GetAttribute("PurchaseValue"));
		
		PresentValue = XmlConvert.ToUInt32(xe.GetAttribute("PresentValue"));
		
		if(xe.HasAttribute("PurchaseDes"))
			PurchaseDes = xe.GetAttribute("PurchaseDes");
	}
	
	public uint TotalValue
	{
		get
		{
			// Uses plain uint addition, so for example 60 purchased plus 6 presented gives 66.
			return PurchaseValue + PresentValue;
		}
	}
	
}
/// <summary>
/// 充值数据配置
/// </summary>
public  class DataConfigPay : DataConfigBase
{
	static DataConfigPay m_Instance;
	
	List<DataConfigPayInfo> m_PayList;
	
	public DataConfigPay(){}
	
	public static DataConfigPay Singleton()
	{
		if(m_Instance == null)
		{
			GameObject obj = GameObject.Find("UserDataConfigInfo");
			
			m_Instance = obj.AddComponent<DataConfigPay>();
		}
		return m_Instance;
	}
	
	public override void OnReadNode(XmlDocument xmlDoc)
	{
		// Loading happens only when the list is null or empty, so calling OnReadNode again on a
		// filled list keeps the first data. Purge sets the list to null to allow a fresh load.
		if(m_PayList == null || m_PayList.Count == 0)
		{
			m_PayList = new List<DataConfigPayInfo>();
			
			XmlNodeList node = xmlDoc.SelectSingleNode("Pay").ChildNodes;
		
			foreach (XmlElement element in node)
			{
				DataConfigPayInfo ci = new DataConfigPayInfo(element);
			
				 m_PayList.Add(ci);
			}
		}
	}
	/// <summary>
	/// Does a linear search by PurchaseID and returns the first match in file order, or null when
	/// none matches.
	/// </summary>
	public DataConfigPayInfo GetConfigByItemID(uint Item)
	{
		for(int i = 0 ; i < m_PayList.Count; i++)
		{
			if(m_PayList[i].PurchaseID == Item)
			{
				return m_PayList[i];
			}
		}
		return null;
	}
	public DataConfigPayInfo DataConfigPayInfoByPayRMB(uint vRMB)
	{
		// Multiplies by 10 and then searches by purchase value, so an argument of 6 looks for the
		// row whose PurchaseValue is 60.
		return DataConfigPayInfoByBuyDiamond(vRMB * 10);
	}
	
	/// <summary>
	/// Returns the first row in file order whose PurchaseValue equals the argument exactly, or null
	/// when none matches or nothing is loaded.
	/// </summary>
	public DataConfigPayInfo DataConfigPayInfoByBuyDiamond(uint vDiamond)
	{
		if( m_PayList==null){
			return null;
		}
		for(int i=0; i<m_PayList.Count; i++)
		{
			if(m_PayList[i].PurchaseValue==vDiamond)
			{
				return m_PayList[i];
			}
		}
		return null;
	}
	
	public override void Purge()
	{
		m_PayList.Clear();
		m_PayList = null;
	}
}

/// <summary>
/// 玩家数据info
/// </summary>
public class PlayerConfigInfo
{
	public uint ID;
	
	public string FName;
	
	public string SignName;
	
	public string MMName;
	
	public string MLName;
	
	public string FMName;
	
	public string FMLName;
	
	public string Name;
	
	/// <summary>
	/// Every attribute is optional, and missing ones leave ID at 0 and the strings null. The ID is
	/// read from the FID attribute.
	/// </summary>
	public PlayerConfigInfo(XmlElement xe=null)
	{
		if( xe==null )return;
		
		if(xe.HasAttribute("FID"))
			ID = XmlConvert.ToUInt32(xe.GetAttribute("FID"));
		
		if(xe.HasAttribute("FName"))
			FName = xe.GetAttribute("FName");

		if(xe.HasAttribute("SignName"))
			SignName = xe.GetAttribute("SignName");
		
		if(xe.HasAttribute("MMName"))
			MMName = xe.GetAttribute("MMName");
		
		if(xe.HasAttribute("MLName"))
			MLName = xe.GetAttribute("MLName");
		
		if(xe.HasAttribute("FMName"))
			FMName = xe.GetAttribute("FMName");
		
		if(xe.HasAttribute("FMLName"))
			FMLName = xe.GetAttribute("FMLName");

		if(xe.HasAttribute("Name"))
			Name = xe.GetAttribute("Name");
	}
	
}


public class DataConfigPlayer : DataConfigBase
{
	static DataConfigPlayer m_Instance;
	
	public List<PlayerConfigInfo> m_InfoList;
	
	Dictionary<uint,PlayerConfigInfo> infoDic = new Dictionary<uint, PlayerConfigInfo>();
	
	//列表
	//姓
	public List<string> m_FNameList = new List<string>();
	
	//连接姓
	public List<string> m_SignNameList = new List<string>();
	
	//男第一个名
	public List<string> m_MMNameList = new List<string>();
	
	//男第二个名
	public List<string> m_MLNameList = new List<string>();
	
	//女第一个名
	public List<string> m_FMNameList = new List<string>();
	
	//女第二个名
	public List<string> m_FMLNameList = new List<string>();
	
	public DataConfigPlayer(){}
	
	public static DataConfigPlayer Singleton()
	{
		if(m_Instance == null)
		{
			GameObject obj = GameObject.Find("UserDataConfigInfo");
			
			m_Instance = obj.AddComponent<DataConfigPlayer>();
		}
		return m_Instance;
	}
	
	public override void OnReadNode(XmlDocument xmlDoc)
	{
		XmlNodeList node = xmlDoc.SelectSingleNode("PlayerDate").ChildNodes;
		foreach (XmlElement element in node)
		{
			PlayerConfigInfo ci = new PlayerConfigInfo(element);
			
			// Add throws on a repeated FID. Rows lacking FID all share ID 0, so a second such row
			// throws as well.
			infoDic.Add(ci.ID,ci);

			// A name part joins its pool only when it is present and not the literal "0", so empty
			// and "0" cells stay out of the pools.
			if(!string.IsNullOrEmpty(ci.FName) && ci.FName != "0") 
				m_FNameList.Add(ci.FName);
			
			if(!string.IsNullOrEmpty(ci.SignName) && ci.SignName != "0") 
				m_SignNameList.Add(ci.SignName);
			
			if(!string.IsNullOrEmpty(ci.MMName) && ci.MMName != "0") 
				m_MMNameList.Add(ci.MMName);
			
			if(!string.IsNullOrEmpty(ci.MLName) && ci.MLName != "0") 
				m_MLNameList.Add(ci.MLName);
			
			if(!string.IsNullOrEmpty(ci.FMName) && ci.FMName != "0") 
				m_FMNameList.Add(ci.FMName);
			
			if(!string.IsNullOrEmpty(ci.FMLName) && ci.FMLName != "0") 
				m_FMLNameList.Add(ci.FMLName);
		}
		
		// m_InfoList is rebuilt from the dictionary and sorted by ascending ID, and GetConfigInfo
		// relies on that order for index lookups.
		m_InfoList = new List<PlayerConfigInfo>(infoDic.Values);
		m_InfoList.Sort(new PlayerConfigInfoSort());
	}
	
	public PlayerConfigInfo GetPlayerConfigInfo(uint ID)
	{
		PlayerConfigInfo ci;
		if(infoDic.TryGetValue(ID,out ci))
		{
			return ci;
		}
		return null;
	}
	
	public string GetDataConfigName(uint id)
	{
		PlayerConfigInfo info = GetPlayerConfigInfo(id);
		// A found row gives its Name column; a missing row gives "YW-" plus the id.
		if(info != null)	return info.Name;
		return "YW-" + id;
	}
	
	/// <summary>
	/// Always picks a surname and adds a joining part half the time. It then picks the male or
	/// female first part with even odds and adds that gender's second part half the time.
	/// Random.Range(0, 10) with ints returns 0 to 9, so "&gt;= 5" holds for 5 of the 10 values.
	/// Each pool consulted must hold at least one entry, since Random.Range(0, 0) returns 0 and
	/// indexing an empty list throws.
	/// </summary>
	public string GetRandomName
	{
		get
		{
			string name = string.Empty;
			
			// 姓
			name = m_FNameList[UnityEngine.Random.Range(0,m_FNameList.Count)];
			
			// 是否添加连接姓
			int rValue = UnityEngine.Random.Range(0,10);
			if(rValue >= 5)
				name += m_SignNameList[UnityEngine.Random.Range(0,m_SignNameList.Count)];
			
			// 是否男
			rValue = UnityEngine.Random.Range(0,10);
			if(rValue >= 5) // 是
			{
				// 添加男名字M
				name += m_MMNameList[UnityEngine.Random.Range(0,m_MMNameList.Count)];
				
				// 是否还有后面
				rValue = UnityEngine.Random.Range(0,10);
				if(rValue >= 5)
					name += m_MLNameList[UnityEngine.Random.Range(0,m_MLNameList.Count)];
			}
			else
			{
				name += m_FMNameList[UnityEngine.Random.Range(0,m_FMNameList.Count)];
				
				// 是否还有后面
				rValue = UnityEngine.Random.Range(0,10);
				if(rValue >= 5)
					name += m_FMLNameList[UnityEngine.Random.Range(0,m_FMLNameList.Count)];
			}
			
			return name;
		}
	}
	
	public string GetPlayerName(uint id)
	{
		return FriendsDataManager.Instance.GetPlayerName(id);
	}
	
	/// <summary>
	/// Keeps a non-empty given name; otherwise it asks FriendsDataManager for the name of the id.
	/// </summary>
	public string GetPlayerName(string vName,uint id)
	{
		if(string.IsNullOrEmpty(vName))
			return FriendsDataManager.Instance.GetPlayerName(id);
		
		return vName;
	}
	
	public PlayerConfigInfo GetConfigInfo(int index)
	{
		// Indexes the ID-sorted list and returns null for any index outside 0 to Count-1.
		if(index >= m_InfoList.Count || index < 0)
			return null;
		
		return m_InfoList[index];
	}
	
	public override void Purge()
	{
		infoDic.Clear();
		
		m_InfoList.Clear();
		
		m_FNameList.Clear();
		m_SignNameList.Clear();
		
		m_MMNameList.Clear();
		m_MLNameList.Clear();
		
		m_FMNameList.Clear();
		m_FMLNameList.Clear();
	}
	
	
}
public class PlayerConfigInfoSort : IComparer<PlayerConfigInfo>
{
	
	#region IComparer<PlayerConfigInfo> 成员
	
	public int Compare(PlayerConfigInfo x, PlayerConfigInfo y)
	{
		// Orders rows by ascending ID through the difference of the two IDs cast to int. For IDs 3
		// and 7 the uint difference wraps, and the cast gives -4.
		return (int)(x.ID - y.ID);
	}
	
	#endregion
}
