/*
 * Loads driver level rows from a DriverLv XmlDocument or from the line elements of an
 * XmlTextLoader. Each row is stored by Id in a dictionary and also appended to a list, which is
 * sorted by Id after each read. Callers can therefore look up a level by Id or by Level, or walk
 * the levels in Id order. The float bonuses are held in ObscuredFloat fields behind float
 * properties, and both constructors write them through those properties.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;
using CodeStage;

public class DriverLvConfigInfo
{
    public uint Id;
    public uint Level;
    public uint NextLevelID;
    /// <summary>
    /// These seven Cache fields are private. Code outside the class reads and writes them only
    /// through the matching float properties below, which convert implicitly between float and
    /// ObscuredFloat.
    /// </summary>
    private ObscuredFloat CacheAccelerationAdd;  //加（减）速增强值 原来是：SpeedAdd
    private ObscuredFloat CacheAccelerationDecayAdd;  //Acceleration 加（减）速减弱值
    private ObscuredFloat CacheN2OAccelerationUpAdd; //氮气加速度增加值
    private ObscuredFloat CacheN2OMaxSpeedUpAdd;  //一个氮气瓶加百分几
    private ObscuredFloat CacheN2OMaxSpeedUpAdd_Value; //最大两个
    private ObscuredFloat CacheHPAdd;  //生命
    private ObscuredFloat CacheN2OAdd;  //氮气
    public uint Exp;
    public uint Morale; //技术，改为领取基本工资时的工资 --- 金币
    public uint Morale_0; //技术0滚动值，没有解锁为0 --每月可产出金币规则
    public uint Morale_1; //技术1滚动值，没有解锁为0 --单次最大金币上限规则

    /// <summary>
    /// Every attribute is optional on this path; an absent one leaves its field at 0.
    /// </summary>
    public DriverLvConfigInfo(XmlElement xe = null)
    {
        if (null == xe)
        {
            return;
        }

        if (xe.HasAttribute("ID"))
        {
            Id = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
        }
        if (xe.HasAttribute("Level"))
        {
            Level = XmlConvert.ToUInt32(xe.GetAttribute("Level"));
        }

        if (xe.HasAttribute("NextLevelID"))
        {
            NextLevelID = XmlConvert.ToUInt32(xe.GetAttribute("NextLevelID"));
        }

        // Assigning the property stores the parsed value into CacheAccelerationAdd, and the same
        // holds for each float attribute below.
        if (xe.HasAttribute("AccelerationAdd"))
        {
            AccelerationAdd = float.Parse(xe.GetAttribute("AccelerationAdd"), CultureInfo.InvariantCulture);
        }

        if (xe.HasAttribute("AccelerationDecayAdd"))
        {
            AccelerationDecayAdd = float.Parse(xe.GetAttribute("AccelerationDecayAdd"), CultureInfo.InvariantCulture);
        }

        if (xe.HasAttribute("N2OAccelerationUpAdd"))
        {
            N2OAccelerationUpAdd = float.Parse(xe.GetAttribute("N2OAccelerationUpAdd"), CultureInfo.InvariantCulture);
        }

        if (xe.HasAttribute("N2OMaxSpeedUpAdd"))
        {
            N2OMaxSpeedUpAdd = float.Parse(xe.GetAttribute("N2OMaxSpeedUpAdd"), CultureInfo.InvariantCulture);
        }

        if (xe.HasAttribute("N2OMaxSpeedUpAdd_Value"))
        {
            N2OMaxSpeedUpAdd_Value = float.Parse(xe.GetAttribute("N2OMaxSpeedUpAdd_Value"), CultureInfo.InvariantCulture);
        }

        if (xe.HasAttribute("HPAdd"))
        {
            HPAdd = float.Parse(xe.GetAttribute("HPAdd"), CultureInfo.InvariantCulture);
        }

        if (xe.HasAttribute("N2OAdd"))
        {
            N2OAdd = float.Parse(xe.GetAttribute("N2OAdd"), CultureInfo.InvariantCulture);
        }

        if (xe.HasAttribute("Exp"))
        {
            Exp = XmlConvert.ToUInt32(xe.GetAttribute("Exp"));
        }

        if (xe.HasAttribute("Morale"))
        {
            Morale = XmlConvert.ToUInt32(xe.GetAttribute("Morale"));
        }
        if (xe.HasAttribute("Morale_0"))
        {
            Morale_0 = XmlConvert.ToUInt32(xe.GetAttribute("Morale_0"));
        }
        if (xe.HasAttribute("Morale_1"))
        {
            Morale_1 = XmlConvert.ToUInt32(xe.GetAttribute("Morale_1"));
        }

    }

    /// <summary>
    /// Reads every attribute unconditionally, under the same names as the XmlElement constructor,
    /// including ID in upper case.
    /// </summary>
    public DriverLvConfigInfo(XmlTextLoader xe = null)
    {
        if (null == xe)
        {
            return;
        }

        Id = uint.Parse(xe.GetAttribute("ID"));

        Level = uint.Parse(xe.GetAttribute("Level"));

        NextLevelID = uint.Parse(xe.GetAttribute("NextLevelID"));

        // The float columns use the invariant culture here too, so a decimal written with a dot
        // reads the same on any locale.
        AccelerationAdd = float.Parse(xe.GetAttribute("AccelerationAdd"), CultureInfo.InvariantCulture);

        AccelerationDecayAdd = float.Parse(xe.GetAttribute("AccelerationDecayAdd"), CultureInfo.InvariantCulture);

        N2OAccelerationUpAdd = float.Parse(xe.GetAttribute("N2OAccelerationUpAdd"), CultureInfo.InvariantCulture);
        N2OMaxSpeedUpAdd = float.Parse(xe.GetAttribute("N2OMaxSpeedUpAdd"), CultureInfo.InvariantCulture);
        N2OMaxSpeedUpAdd_Value = float.Parse(xe.GetAttribute("N2OMaxSpeedUpAdd_Value"), CultureInfo.InvariantCulture);

        HPAdd = float.Parse(xe.GetAttribute("HPAdd"), CultureInfo.InvariantCulture);

        N2OAdd = float.Parse(xe.GetAttribute("N2OAdd"), CultureInfo.InvariantCulture);

        Exp = uint.Parse(xe.GetAttribute("Exp"));

        Morale = uint.Parse(xe.GetAttribute("Morale"));
        Morale_0 = uint.Parse(xe.GetAttribute("Morale_0"));
        Morale_1 = uint.Parse(xe.GetAttribute("Morale_1"));
    }

    // Acceleration 加（减）速增强值 原来是：SpeedAdd
    public float AccelerationAdd
    {
        get
        {
            // Converts the stored ObscuredFloat back to float on each read.
            return CacheAccelerationAdd;
        }
        set
        {
            // Converts the float into an ObscuredFloat on each write.
            CacheAccelerationAdd = value;
        }
    }

    // Acceleration 加（减）速减弱值
    public float AccelerationDecayAdd
    {
        get
        {
            return CacheAccelerationDecayAdd;
        }
        set
        {
            CacheAccelerationDecayAdd = value;
        }
    }

    //氮气加速度增加值
    public float N2OAccelerationUpAdd
    {
        get
        {
            return CacheN2OAccelerationUpAdd;
        }
        set
        {
            CacheN2OAccelerationUpAdd = value;
        }
    }

    //一个氮气瓶加百分几
    public float N2OMaxSpeedUpAdd
    {
        get
        {
            return CacheN2OMaxSpeedUpAdd;
        }
        set
        {
            CacheN2OMaxSpeedUpAdd = value;
        }
    }

    //最大两个
    public float N2OMaxSpeedUpAdd_Value
    {
        get
        {
            return CacheN2OMaxSpeedUpAdd_Value;
        }
        set
        {
            CacheN2OMaxSpeedUpAdd_Value = value;
        }
    }

  

    //生命
    public float HPAdd
    {
        get
        {
            return CacheHPAdd;
        }
        set
        {
            CacheHPAdd = value;
        }
    }

   
    /// <summary>
    /// Backed by CacheN2OAdd and written from the N2OAdd attribute by both constructors.
    /// </summary>
    public float N2OAdd
    {
        get
        {
            return CacheN2OAdd;
        }
        set
        {
            CacheN2OAdd = value;
        }
    }
};
public class DataConfigDriverLv : DataConfigBase
{
    static DataConfigDriverLv m_Instance;
    private Dictionary<uint, DriverLvConfigInfo> infoDic = new Dictionary<uint, DriverLvConfigInfo>();
    /// <summary>
    /// Keeps every row read, including rows whose Id repeats, whereas infoDic keeps only the last
    /// row for each Id.
    /// </summary>
    public List<DriverLvConfigInfo> m_infoList = new List<DriverLvConfigInfo>();

    public DataConfigDriverLv()
    {
    }
    public static DataConfigDriverLv Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigDriverLv>();
        }
        return m_Instance;
    }
    /// <summary>
    /// Does not clear first, so reading twice appends to m_infoList, and the rows of both reads are
    /// sorted together.
    /// </summary>
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList list = xmlDoc.SelectSingleNode("DriverLv").ChildNodes;
        foreach (XmlElement xe in list)
        {
            DriverLvConfigInfo info = new DriverLvConfigInfo(xe);
            // The indexer lets a later row with the same Id replace the earlier one without
            // throwing.
            infoDic[info.Id] = info;
            m_infoList.Add(info);
        }
        // 改为根据lvID排序
        m_infoList.Sort(new DriverLvSort());
    }
    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {

            if (reader.NodeType == XmlNodeType.Element
                && reader.LocalName == "line")
            {
                DriverLvConfigInfo info = new DriverLvConfigInfo(reader);
                infoDic[info.Id] = info;
                // Rows stay in arrival order until the Sort after the loop.
                m_infoList.Add(info);
            }

        }
        // 改为根据lvID排序
        m_infoList.Sort(new DriverLvSort());
    }
    /// <summary>
    /// Returns null for an unknown id instead of throwing.
    /// </summary>
    public DriverLvConfigInfo GetConfigInfo(uint id)
    {
        DriverLvConfigInfo configInfo;
        if (infoDic.TryGetValue(id, out configInfo))
        {
            return configInfo;
        }
        return null;
    }

    /// <summary>
    /// Scans the dictionary and returns the first row found whose Level equals lv, or null when
    /// none does. It does not use the Id order of m_infoList.
    /// </summary>
    public DriverLvConfigInfo GetConfigInfoByLv(uint lv)
    {
        foreach (DriverLvConfigInfo info in infoDic.Values)
        {
            if (info.Level == lv)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Clears both collections together so the list and the dictionary describe the same rows.
    /// </summary>
    public override void Purge()
    {
        infoDic.Clear();
        m_infoList.Clear();
    }
}

public class DriverLvSort : IComparer<DriverLvConfigInfo>
{
    /// <summary>
    /// Orders rows by ascending Id, using the wrapped uint difference cast to int. Ids 1001 and
    /// 1003 give 4294967294, which casts to -2, so 1001 sorts first.
    /// </summary>
    public int Compare(DriverLvConfigInfo x, DriverLvConfigInfo y)
    {
        return (int)(x.Id - y.Id);
    }
}
