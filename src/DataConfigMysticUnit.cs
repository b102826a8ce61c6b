/*
 * Loads rune configuration rows from a MysticUnit XML root, keyed by ID, and keeps a copy of them
 * sorted by ascending ID for index access. Each row carries identity, level chain, display text,
 * an upgrade cost and a set of optional stat bonuses. Each bonus is stored as an enabled flag plus
 * a value. GetAttrList turns the enabled bonuses into localized display strings. OnReadNode must
 * run before GetInfoByIndex or Purge, since the sorted list is created there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class MysticUnitCfgInfo {
	/// <summary>
	/// Attribute rows of a rune's info panel, in the order UIRuneItemInfo fills them; 7 is the
	/// rune's level and 8 the HP bonus, shown as a percentage.
	/// </summary>
	public enum ATTR_TYPE { AccelerationAdd, AccelerationDecayAdd, N2OAccelerationUpAdd, N2OAdd, N2O_Recover, Ex_N2O_MaxSp1, Ex_N2O_MaxSp2, RuneLevel, HPAdd }
	/// <summary>
	/// Stays a default RewardElemInfo unless LevelUp_Resource parses into exactly three numbers.
	/// </summary>
	public RewardElemInfo LevelUp_Resource = new RewardElemInfo();
	public List<uint> LevelUpParamType = new List<uint>();
	public uint ID;
    public uint NextLevelID;
    public uint MainType;
    public uint Level;

    public string Name;
    public string Intro;
    public string Icon;

    public uint LeagueRank;
    public uint Morale;
    public uint LevelUpParamValue;
	/// <summary>
	/// Each Bool field below says whether its paired float bonus applies; both come from one
	/// "flag|value" attribute.
	/// </summary>
	public bool AccelerationAddBool;
	public float AccelerationAdd;
	public bool AccelerationDecayAddBool;
	public float AccelerationDecayAdd;
	public bool N2OAccelerationUpAddBool;
	public float N2OAccelerationUpAdd;
	public bool N2OMaxSpeedUpAddBool;
	public float N2OMaxSpeedUpAdd;
	public bool N2OMaxSpeedUpAdd_ValueBool;
	public float N2OMaxSpeedUpAdd_Value;
	public bool HPAddBool;
	public float HPAdd;
	public bool N2OAddBool;
	public float N2OAdd;
	public bool N2O_RecoverBool;
	public float N2O_Recover;
	public bool Ex_N2O_MaxSp1Bool;
	public float Ex_N2O_MaxSp1;
	public bool Ex_N2O_MaxSp2Bool;
	public float Ex_N2O_MaxSp2;
	/// <summary>
	/// Every attribute is optional. A missing one leaves its field at its default, so a bonus
	/// without an attribute stays disabled.
	/// </summary>
	public MysticUnitCfgInfo(XmlElement xe = null)
	{
		if (null == xe)
			return;

		if (xe.HasAttribute("ID"))
			ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
		if (xe.HasAttribute("NextLevelID"))
			NextLevelID = XmlConvert.ToUInt32(xe.GetAttribute("NextLevelID"));
		if (xe.HasAttribute("MainType"))
			MainType = XmlConvert.ToUInt32(xe.GetAttribute("MainType"));
		if (xe.HasAttribute("Level"))
			Level = XmlConvert.ToUInt32(xe.GetAttribute("Level"));


		if (xe.HasAttribute("Name"))
			Name = xe.GetAttribute("Name");
		if (xe.HasAttribute("Intro"))
			Intro = xe.GetAttribute("Intro");
		// Turns literal backslash-n sequences in the file into real line breaks for display.
		if (!string.IsNullOrEmpty(Intro))
			Intro = Intro.Replace("\\n","\n");

		if (xe.HasAttribute("Morale"))
			Morale = XmlConvert.ToUInt32(xe.GetAttribute("Morale"));
		if (xe.HasAttribute("Icon"))
			Icon = xe.GetAttribute("Icon");
		
		if (xe.HasAttribute("LevelUp_Resource")) 
		{
			string right_str = xe.GetAttribute("LevelUp_Resource");
			// Expects three underscore-separated numbers, as in "1_2_3", which become the three
			// constructor arguments in order. Any other count leaves the default in place.
			uint[] tmpValue = CommonFunction.Split<uint>(right_str,'_').ToArray();
			if(null != tmpValue && tmpValue.Length == 3)
			{
				LevelUp_Resource = new RewardElemInfo(tmpValue[0],tmpValue[1],tmpValue[2]);
			}
		}
		if (xe.HasAttribute("LevelUp_Param_Type")) 
		{
			string right_str = xe.GetAttribute("LevelUp_Param_Type");
			LevelUpParamType =  CommonFunction.Split<uint>(right_str,',');
		}
		if (xe.HasAttribute("LevelUp_Param_Value"))
			LevelUpParamValue = XmlConvert.ToUInt32(xe.GetAttribute("LevelUp_Param_Value"));
		
		string res;
		float[] resArr;
		
		if (xe.HasAttribute("AccelerationAdd")) {
			res = xe.GetAttribute ("AccelerationAdd");
			// The attribute is "flag|value": "1|0.5" gives AccelerationAddBool true and
			// AccelerationAdd 0.5, while "0|0.5" keeps the value but marks it disabled. Any
			// nonzero flag counts as enabled, and both parts must be present. The blocks below
			// follow the same pattern.
			resArr = CommonFunction.Split<float> (res, '|').ToArray ();
			AccelerationAddBool = resArr[0] == 0 ? false : true;
			AccelerationAdd = resArr [1];
		}
		
		if (xe.HasAttribute("AccelerationDecayAdd")) {
			res = xe.GetAttribute ("AccelerationDecayAdd");
			resArr = CommonFunction.Split<float> (res, '|').ToArray ();
			AccelerationDecayAddBool = resArr[0] == 0 ? false : true;
			AccelerationDecayAdd = resArr [1];
		}
		
		if (xe.HasAttribute("N2OAccelerationUpAdd")) {
			res = xe.GetAttribute ("N2OAccelerationUpAdd");
			resArr = CommonFunction.Split<float> (res, '|').ToArray ();
			N2OAccelerationUpAddBool = resArr[0] == 0 ? false : true;
			N2OAccelerationUpAdd = resArr [1];
		}

		if (xe.HasAttribute("N2OMaxSpeedUpAdd")) {
			res = xe.GetAttribute ("N2OMaxSpeedUpAdd");
			resArr = CommonFunction.Split<float> (res, '|').ToArray ();
			N2OMaxSpeedUpAddBool = resArr[0] == 0 ? false : true;
			N2OMaxSpeedUpAdd = resArr [1];
		}

		if (xe.HasAttribute("N2OMaxSpeedUpAdd_Value")) {
			res = xe.GetAttribute ("N2OMaxSpeedUpAdd_Value");
			resArr = CommonFunction.Split<float> (res, '|').ToArray ();
			N2OMaxSpeedUpAdd_ValueBool = resArr[0] == 0 ? false : true;
			N2OMaxSpeedUpAdd_Value = resArr [1];
		}
		
		if (xe.HasAttribute("HPAdd")) {
			res = xe.GetAttribute ("HPAdd");
			resArr = CommonFunction.Split<float> (res, '|').ToArray ();
			HPAddBool = resArr[0] == 0 ? false : true;
			HPAdd = resArr [1];
		}
		
		if (xe.HasAttribute("N2OAdd")) {
			res = xe.GetAttribute ("N2OAdd");
			resArr = CommonFunction.Split<float> (res, '|').ToArray ();
			N2OAddBool = resArr[0] == 0 ? false : true;
			N2OAdd = resArr [1];
		}
		
		if (xe.HasAttribute("N2O_Recover")) {
			res = xe.GetAttribute ("N2O_Recover");
			resArr = CommonFunction.Split<float> (res, '|').ToArray ();
			N2O_RecoverBool = resArr[0] == 0 ? false : true;
			N2O_Recover = resArr [1];
		}

		if (xe.HasAttribute("Ex_N2O_MaxSp1")) {
			res = xe.GetAttribute ("Ex_N2O_MaxSp1");
			resArr = CommonFunction.Split<float> (res, '|').ToArray ();
			Ex_N2O_MaxSp1Bool = resArr[0] == 0 ? false : true;
			Ex_N2O_MaxSp1 = resArr [1];
		}

		if (xe.HasAttribute("Ex_N2O_MaxSp2")) {
			res = xe.GetAttribute ("Ex_N2O_MaxSp2");
			resArr = CommonFunction.Split<float> (res, '|').ToArray ();
			Ex_N2O_MaxSp2Bool = resArr[0] == 0 ? false : true;
			Ex_N2O_MaxSp2 = resArr [1];
		}

		if (xe.HasAttribute("Level"))
			Level = XmlConvert.ToUInt32(xe.GetAttribute("Level"));
	}
	/// <summary>
	/// Builds one string per enabled bonus as the localized label, then vG, then the value in its
	/// default text form. With vG ":" and AccelerationAdd 0.5, the entry is the ATTR_1 label
	/// followed by ":0.5". Disabled bonuses are skipped, so the list can be empty.
	/// </summary>
	public List<string> GetAttrList(string vG = ""){
		List<string> attrList = new List<string>();
        string str = string.Empty;
		// Entries follow a fixed order with labels ATTR_1 to ATTR_7 and then ATTR_9. The two
		// N2OMaxSpeedUpAdd bonuses are not listed.
		if (AccelerationAddBool) {
			str = Localization.Get("ATTR_1", true) + vG + AccelerationAdd;
			attrList.Add(str);
		}
		
		if (AccelerationDecayAddBool) {
			str = Localization.Get("ATTR_2", true) + vG + AccelerationDecayAdd;
			attrList.Add(str);
		}
		
		if (N2OAccelerationUpAddBool) {
			str = Localization.Get("ATTR_3", true) + vG + N2OAccelerationUpAdd;
			attrList.Add(str);
		}

		if (N2OAddBool) {
			str = Localization.Get("ATTR_4", true) + vG + N2OAdd;
			attrList.Add(str);
		}
		
		if (N2O_RecoverBool) {
			str = Localization.Get("ATTR_5", true) + vG + N2O_Recover;
			attrList.Add(str);
		}

		if (Ex_N2O_MaxSp1Bool) {
			str = Localization.Get("ATTR_6", true) + vG + Ex_N2O_MaxSp1;
			attrList.Add(str);
		}
		if (Ex_N2O_MaxSp2Bool) {
			str = Localization.Get("ATTR_7", true) + vG + Ex_N2O_MaxSp2;
			attrList.Add(str);
		}

		if (HPAddBool) {
			str = Localization.Get("ATTR_9", true) + vG + HPAdd;
			attrList.Add(str);
		}

		return attrList;
	}
}

/// <summary>
/// Created on demand on the scene object named UserDataConfigInfo. GameObject.Find returns only
/// active objects, so that object must be active when Singleton is first called.
/// </summary>
public class DataConfigMysticUnit : DataConfigBase {
	private static DataConfigMysticUnit m_Instance = null;
	private Dictionary<uint, MysticUnitCfgInfo> infoDic = new Dictionary<uint, MysticUnitCfgInfo>();
	public List<MysticUnitCfgInfo> m_InfoList;
	public static DataConfigMysticUnit Singleton()
	{
		if(null == m_Instance)
		{
			m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigMysticUnit>();
		}
		return m_Instance;
	}
	
	public override void OnReadNode(XmlDocument xmlDoc)
	{
		XmlNodeList rootChildNodes = xmlDoc.SelectSingleNode("MysticUnit").ChildNodes;
		foreach (XmlElement itemNode in rootChildNodes){
			MysticUnitCfgInfo info = new MysticUnitCfgInfo(itemNode);
			// Add throws on a repeated ID, so IDs must be unique in the file.
			infoDic.Add(info.ID,info);
		}
		this.m_InfoList = new List<MysticUnitCfgInfo> (infoDic.Values);
		this.m_InfoList.Sort (new MysticUnitCfgInfoSort());
	}
	public MysticUnitCfgInfo GetCfgInfo(uint ID)
	{
		MysticUnitCfgInfo info;
		if(infoDic.TryGetValue(ID,out info))
		{
			return info;
		}
		return null;
	}
	/// <summary>
	/// Returns null for negative or past-the-end indexes.
	/// </summary>
	public MysticUnitCfgInfo GetInfoByIndex(int index){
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
public class MysticUnitCfgInfoSort: IComparer<MysticUnitCfgInfo>{
	public MysticUnitCfgInfoSort(){
	}
	/// <summary>
	/// Ascending by ID: for IDs 10 and 7 the result is 3, so 7 comes first.
	/// </summary>
	public int Compare(MysticUnitCfgInfo x, MysticUnitCfgInfo y){
		return (int)(x.ID - y.ID);
	}
}
