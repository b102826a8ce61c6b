/*
 * Loads per-level main-unit rows from XML into a dictionary keyed by row ID.
 * DataConfigMainUnitInfo parses one row from either a DOM element or an XmlTextLoader, and keeps
 * its tuning values in obscured float fields behind plain float properties. DataConfigMainUnit is
 * a component created on demand on the "UserDataConfigInfo" scene object. Its OnReadNode overrides
 * fill the shared dictionary, its lookups read it, and Purge empties it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Globalization;


//主角
public class DataConfigMainUnitInfo
{
    /// <summary>
    /// This is the row key, so a later row with the same ID replaces an earlier one in
    /// DataConfigMainUnit's dictionary.
    /// </summary>
    public uint ID;
    public uint CarID;
    public uint MainUnitType;
    public string UnitName;
    public string Tex;
    public uint Level;
    /// <summary>
    /// The stats live in obscured floats, and the float properties below read and write them
    /// through the type's implicit conversions to and from float.
    /// </summary>
    public CodeStage.ObscuredFloat CacheAccelerationAdd;  //加速度
    public CodeStage.ObscuredFloat CacheAccelerationDecayAdd;//惯性
    public CodeStage.ObscuredFloat CacheN2OAccelerationUpAdd;//氮气加速度
    public CodeStage.ObscuredFloat CacheN2OMaxSpeedUpAdd; //氮气提速
    public CodeStage.ObscuredFloat CacheHPAdd;  //血量
    public CodeStage.ObscuredFloat CacheN2OAdd; //氮气输出
    public CodeStage.ObscuredFloat CacheN2OMaxSpeedUpAdd_Value;  //氮气氮气增加的数值
    /// <summary>
    /// The setter stores straight into the obscured field, so callers work in plain floats while
    /// the stored value keeps the obscured form.
    /// </summary>
    public float AccelerationAdd
    {
        get { return CacheAccelerationAdd; }
        set { CacheAccelerationAdd = value; }
    }
    public float AccelerationDecayAdd
    {

        get { return CacheAccelerationDecayAdd; }
        set { CacheAccelerationDecayAdd = value; }
    }
    public float N2OAccelerationUpAdd
    {
        get { return CacheN2OAccelerationUpAdd; }
        set { CacheN2OAccelerationUpAdd = value; }
    }
    public float N2OMaxSpeedUpAdd
    {
        get { return CacheN2OMaxSpeedUpAdd; }
        set { CacheN2OMaxSpeedUpAdd = value; }
    }
    public float HPAdd
    {
        get { return CacheHPAdd; }
        set { CacheHPAdd = value; }
    }
    public float N2OAdd
    {
        get { return CacheN2OAdd; }
        set { CacheN2OAdd = value; }
    }
    public float N2OMaxSpeedUpAdd_Value
    {
        get { return CacheN2OMaxSpeedUpAdd_Value; }
        set { CacheN2OMaxSpeedUpAdd_Value = value; }
    }
    public int LevelUp_Resource_Type;
    public int LevelUp_Resource_Value;
    public int LevelUp_Param_ID;
    public uint NextLevelID;

    public int Morale; 
    public int Morale_0;


    /// <summary>
    /// A null element leaves every field at its default. Every attribute is required: GetAttribute
    /// returns an empty string for a missing one, which makes XmlConvert.ToUInt32, int.Parse and
    /// float.Parse throw FormatException, so one bad row stops the whole load.
    /// </summary>
    public DataConfigMainUnitInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;

        ID = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
        CarID= XmlConvert.ToUInt32(xe.GetAttribute("CarID"));
        MainUnitType = XmlConvert.ToUInt32(xe.GetAttribute("MainUnitType"));
        UnitName = xe.GetAttribute("UnitName");
        Tex = xe.GetAttribute("Tex");
        Level = XmlConvert.ToUInt32(xe.GetAttribute("Level"));
        // float.Parse uses the invariant culture, so decimals written with a dot read the same
        // under a comma-decimal locale.
        AccelerationAdd = float.Parse(xe.GetAttribute("AccelerationAdd"), CultureInfo.InvariantCulture);
        AccelerationDecayAdd = float.Parse(xe.GetAttribute("AccelerationDecayAdd"), CultureInfo.InvariantCulture);
        N2OAccelerationUpAdd = float.Parse(xe.GetAttribute("N2OAccelerationUpAdd"), CultureInfo.InvariantCulture);
        N2OMaxSpeedUpAdd = float.Parse(xe.GetAttribute("N2OMaxSpeedUpAdd"), CultureInfo.InvariantCulture);
        HPAdd = float.Parse(xe.GetAttribute("HPAdd"), CultureInfo.InvariantCulture);
        N2OAdd = float.Parse(xe.GetAttribute("N2OAdd"), CultureInfo.InvariantCulture);
        N2OMaxSpeedUpAdd_Value = float.Parse(xe.GetAttribute("N2OMaxSpeedUpAdd_Value"), CultureInfo.InvariantCulture);
        LevelUp_Resource_Type = int.Parse(xe.GetAttribute("LevelUp_Resource_Type"));
        LevelUp_Resource_Value = int.Parse(xe.GetAttribute("LevelUp_Resource_Value"));
        LevelUp_Param_ID = int.Parse(xe.GetAttribute("LevelUp_Param_ID"));
        NextLevelID = XmlConvert.ToUInt32(xe.GetAttribute("NextLevelID"));
		
        Morale=int.Parse(xe.GetAttribute("Morale"));
        Morale_0=int.Parse(xe.GetAttribute("Morale_0"));
		
    }

    /// <summary>
    /// This reads the same fields from an XmlTextLoader that DataConfigMainUnit's reader loop has
    /// already stopped on a "line" element. Integers go through uint.Parse and int.Parse here
    /// rather than XmlConvert.
    /// </summary>
    public DataConfigMainUnitInfo(XmlTextLoader xe = null)
    {
        if (xe == null)
            return;

        ID = uint.Parse(xe.GetAttribute("ID"));
        CarID = uint.Parse(xe.GetAttribute("CarID"));
        MainUnitType = uint.Parse(xe.GetAttribute("MainUnitType"));
        UnitName = xe.GetAttribute("UnitName");
        Tex = xe.GetAttribute("Tex");
        Level = uint.Parse(xe.GetAttribute("Level"));
        AccelerationAdd = float.Parse(xe.GetAttribute("AccelerationAdd"), CultureInfo.InvariantCulture);
        AccelerationDecayAdd = float.Parse(xe.GetAttribute("AccelerationDecayAdd"), CultureInfo.InvariantCulture);
        N2OAccelerationUpAdd = float.Parse(xe.GetAttribute("N2OAccelerationUpAdd"), CultureInfo.InvariantCulture);
        N2OMaxSpeedUpAdd = float.Parse(xe.GetAttribute("N2OMaxSpeedUpAdd"), CultureInfo.InvariantCulture);
        N2OMaxSpeedUpAdd_Value = float.Parse(xe.GetAttribute("N2OMaxSpeedUpAdd_Value"), CultureInfo.InvariantCulture);
        HPAdd = float.Parse(xe.GetAttribute("HPAdd"), CultureInfo.InvariantCulture);
        N2OAdd = float.Parse(xe.GetAttribute("N2OAdd"), CultureInfo.InvariantCulture);
        LevelUp_Resource_Type = int.Parse(xe.GetAttribute("LevelUp_Resource_Type"));
        LevelUp_Resource_Value = int.Parse(xe.GetAttribute("LevelUp_Resource_Value"));
        LevelUp_Param_ID = int.Parse(xe.GetAttribute("LevelUp_Param_ID"));
        NextLevelID = uint.Parse(xe.GetAttribute("NextLevelID"));
   	 	
	 	Morale=int.Parse(xe.GetAttribute("Morale"));
        Morale_0=int.Parse(xe.GetAttribute("Morale_0"));
		
    }

}

public class DataConfigMainUnit : DataConfigBase
{
    static private DataConfigMainUnit m_Instance;
    Dictionary<uint, DataConfigMainUnitInfo> infoDic = new Dictionary<uint, DataConfigMainUnitInfo>();


    public static DataConfigMainUnit Singleton()
    {
        if (m_Instance == null)
        {
            // On the first call this adds the component to the scene object named
            // "UserDataConfigInfo". GameObject.Find returns null when no active object has that
            // name, and AddComponent then throws, so that object must exist before first use.
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigMainUnit>();
        }
        return m_Instance;
    }
    /// <summary>
    /// The root element must be "MainUnit". The foreach casts each child to XmlElement, so a
    /// comment or text node under the root throws InvalidCastException.
    /// </summary>
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList nodelist = xmlDoc.SelectSingleNode("MainUnit").ChildNodes;
        foreach (XmlElement ele in nodelist)
        {
            DataConfigMainUnitInfo info = new DataConfigMainUnitInfo(ele);
            infoDic[info.ID] = info;
        }
    }

    /// <summary>
    /// Reads the stream to its end and builds a row from every "line" element at any depth,
    /// skipping all other nodes.
    /// </summary>
    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "line")
            {
                DataConfigMainUnitInfo info = new DataConfigMainUnitInfo(reader);
                infoDic[info.ID] = info;
            }
        }
    }
    public DataConfigMainUnitInfo getMainUnitConfigInfo(uint Id)
    {
        DataConfigMainUnitInfo info = null;

        if (infoDic.TryGetValue(Id, out info))
            return info;
        else
            return null;
    }
    /// <summary>
    /// Scans every row for one matching CarID, MainUnitType and Level, and returns null when none
    /// match. If several rows match, which one is returned depends on dictionary enumeration order.
    /// </summary>
    public DataConfigMainUnitInfo getMainUnitConfigInfo(uint CarID, uint MainType, uint Level)
    {
        foreach (uint key in infoDic.Keys)
        {
            if (infoDic[key].CarID == CarID && infoDic[key].MainUnitType == MainType && infoDic[key].Level == Level)
            {
                return infoDic[key];
            }
        }
        return null;
    }

    /// <summary>
    /// The cached instance survives the purge, so a later read refills the same dictionary.
    /// </summary>
    public override void Purge()
    {
        infoDic.Clear();		
    }

}
