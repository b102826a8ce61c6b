/*
 * Loads driver definitions from a Driver XmlDocument or from the line elements of an
 * XmlTextLoader. Every row goes into a dictionary by Id. The first row seen for each MainType is
 * also kept in a second dictionary and in a list, which is sorted by order after each read.
 * Lookups find a driver by Id, or by MainType and Level together. Rows accumulate across reads
 * until Purge clears all three collections.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/** ---------------------------------------------*
 * @class DriverConfigInfo
 * @brief 司机配置数据
 * ----------------------------------------------*/
public class DriverConfigInfo
{
    public uint Id;
    public uint order;
    public uint MainType;
    /// <summary>
    /// This value is derived, not read: it is MainType minus one, clamped at 0.
    /// </summary>
    public uint server_type;
    public uint SubType;
    public string Name;
    public string Icon;
    public uint Level;
    public uint Morale;//技术
    public uint Attribute_Type;//8-司机加成初速度
    public float Attribute_Value;//0.01加成度
    public uint UpgradeCost_Type;//司机升级价格
    public uint UpgradeCost_Value;//司机升级价格
    public float UpgradePro;//升级成功概率
    public uint NextID;//下一级司机
    public uint UnLockID;//解锁司机所需碎片
    public uint UnlockCopy;//解锁副本ID
    public uint UnlockCopyStar;//副本解锁星星数
    public uint UpgradeID;//升级内容ID【点击司机进入界面，提示下一级内容产出，作用类似商店系统】
    public string Intro;
    /// <summary>
    /// Set from the Tunable attribute: any nonzero value means true, and an absent attribute leaves
    /// it false.
    /// </summary>
    public bool CanSetLevel = false;

    public DriverConfigInfo(XmlElement xe = null)
    {
        if (null == xe)
        {
            return;
        }

        // On this path every attribute is optional. An absent one leaves its field at its default
        // of 0, null or false.
        if (xe.HasAttribute("Id"))
        {
            Id = XmlConvert.ToUInt32(xe.GetAttribute("Id"));
        }
        if (xe.HasAttribute("Order"))
        {
            order = XmlConvert.ToUInt32(xe.GetAttribute("Order"));
        }
        if (xe.HasAttribute("MainType"))
        {
            MainType = XmlConvert.ToUInt32(xe.GetAttribute("MainType"));
        }
        // This is computed after MainType is read, so it sees the parsed value. MainType 3 gives
        // 2, and MainType 0 gives -1, which is clamped to 0.
        server_type = (uint)UnityEngine.Mathf.Max(0, (int)MainType - 1);
        if (xe.HasAttribute("SubType"))
        {
            SubType = XmlConvert.ToUInt32(xe.GetAttribute("SubType"));
        }
        if (xe.HasAttribute("Name"))
        {
            Name = xe.GetAttribute("Name");
        }
        if (xe.HasAttribute("Icon"))
        {
            Icon = xe.GetAttribute("Icon");
        }
        if (xe.HasAttribute("Intro"))
        {
            Intro = xe.GetAttribute("Intro");
        }
        if (xe.HasAttribute("Level"))
        {
            Level = XmlConvert.ToUInt32(xe.GetAttribute("Level"));
        }
        if (xe.HasAttribute("Morale"))
        {
            Morale = XmlConvert.ToUInt32(xe.GetAttribute("Morale"));
        }

        if (xe.HasAttribute("Attribute_Type"))
        {
            Attribute_Type = XmlConvert.ToUInt32(xe.GetAttribute("Attribute_Type"));
        }

        if (xe.HasAttribute("Attribute_Value"))
        {
            // float.Parse uses the invariant culture, like the XmlConvert calls around it.
            Attribute_Value = float.Parse(xe.GetAttribute("Attribute_Value"), CultureInfo.InvariantCulture);
        }

        if (xe.HasAttribute("UpgradeCost_Type"))
        {
            UpgradeCost_Type = XmlConvert.ToUInt32(xe.GetAttribute("UpgradeCost_Type"));
        }

        if (xe.HasAttribute("UpgradeCost_Value"))
        {
            UpgradeCost_Value = XmlConvert.ToUInt32(xe.GetAttribute("UpgradeCost_Value"));
        }

        if (xe.HasAttribute("UpgradePro"))
        {
            UpgradePro = float.Parse(xe.GetAttribute("UpgradePro"), CultureInfo.InvariantCulture);
        }

        if (xe.HasAttribute("NextID"))
        {
            NextID = XmlConvert.ToUInt32(xe.GetAttribute("NextID"));
        }
        if (xe.HasAttribute("UnLockID"))
        {
            UnLockID = XmlConvert.ToUInt32(xe.GetAttribute("UnLockID"));
        }

        // The attribute names differ from the fields here: ULInsID fills UnlockCopy and ULInsValue
        // fills UnlockCopyStar.
        if (xe.HasAttribute("ULInsID"))
        {
            UnlockCopy = XmlConvert.ToUInt32(xe.GetAttribute("ULInsID"));
        }

        if (xe.HasAttribute("ULInsValue"))
        {
            UnlockCopyStar = XmlConvert.ToUInt32(xe.GetAttribute("ULInsValue"));
        }

        if (xe.HasAttribute("UpgradeID"))
        {
            UpgradeID = XmlConvert.ToUInt32(xe.GetAttribute("UpgradeID"));
        }

        if (xe.HasAttribute("Tunable"))
        {
            CanSetLevel = (XmlConvert.ToUInt32(xe.GetAttribute("Tunable")) != 0);
        }
    }

    /// <summary>
    /// Reads the same attributes as the XmlElement constructor, but unconditionally, with no
    /// HasAttribute checks.
    /// </summary>
    public DriverConfigInfo(XmlTextLoader xe = null)
    {
        if (null == xe)
        {
            return;
        }

        Id = uint.Parse(xe.GetAttribute("Id"));
        // The Order attribute fills the lowercase order field, which DriverSort compares.
        order = uint.Parse(xe.GetAttribute("Order"));


        MainType = uint.Parse(xe.GetAttribute("MainType"));

        // This is the same derivation as the XmlElement path, so both sources agree on
        // server_type.
        server_type = (uint)UnityEngine.Mathf.Max(0, (int)MainType - 1);

        SubType = uint.Parse(xe.GetAttribute("SubType"));


        Name = xe.GetAttribute("Name");

        Icon = xe.GetAttribute("Icon");

        Intro = xe.GetAttribute("Intro");

        Level = uint.Parse(xe.GetAttribute("Level"));

        Morale = uint.Parse(xe.GetAttribute("Morale"));


        Attribute_Type = uint.Parse(xe.GetAttribute("Attribute_Type"));


        Attribute_Value = float.Parse(xe.GetAttribute("Attribute_Value"), CultureInfo.InvariantCulture);


        UpgradeCost_Type = uint.Parse(xe.GetAttribute("UpgradeCost_Type"));


        UpgradeCost_Value = uint.Parse(xe.GetAttribute("UpgradeCost_Value"));


        UpgradePro = float.Parse(xe.GetAttribute("UpgradePro"), CultureInfo.InvariantCulture);


        NextID = uint.Parse(xe.GetAttribute("NextID"));

        UnLockID = uint.Parse(xe.GetAttribute("UnLockID"));


        UnlockCopy = uint.Parse(xe.GetAttribute("ULInsID"));


        UnlockCopyStar = uint.Parse(xe.GetAttribute("ULInsValue"));


        UpgradeID = uint.Parse(xe.GetAttribute("UpgradeID"));

        CanSetLevel = (uint.Parse(xe.GetAttribute("Tunable")) != 0);


    }
};

public class DriverSort : IComparer<DriverConfigInfo>
{
    /// <summary>
    /// Orders rows by ascending order. The uint difference wraps, and casting it back to int
    /// restores the sign for values less than 2^31 apart. For example, 3 - 5 wraps to 4294967294,
    /// which casts to -2.
    /// </summary>
    public int Compare(DriverConfigInfo x, DriverConfigInfo y)
    {
        return (int)(x.order - y.order);
    }
}

/** ---------------------------------------------*
 * @class DataConfigDriver
 * @brief Driver数据配置
 * ----------------------------------------------*/
public class DataConfigDriver : DataConfigBase
{
    static DataConfigDriver m_Instance;
    private Dictionary<uint, DriverConfigInfo> infoDic = new Dictionary<uint, DriverConfigInfo>();
    /// <summary>
    /// Holds the first row seen for each MainType; later rows of the same MainType are not stored
    /// here.
    /// </summary>
    private Dictionary<uint, DriverConfigInfo> info2Dic = new Dictionary<uint, DriverConfigInfo>();
    /// <summary>
    /// Holds one representative row per MainType, the same objects that info2Dic holds.
    /// </summary>
    public List<DriverConfigInfo> m_MainTypeList = new List<DriverConfigInfo>();
    public DataConfigDriver()
    {
    }
    public static DataConfigDriver Singleton()
    {
        if (m_Instance == null)
        {
            m_Instance = GameObject.Find("UserDataConfigInfo").AddComponent<DataConfigDriver>();
        }
        return m_Instance;
    }
    public override void OnReadNode(XmlDocument xmlDoc)
    {
        XmlNodeList list = xmlDoc.SelectSingleNode("Driver").ChildNodes;
        foreach (XmlElement xe in list)
        {
            DriverConfigInfo info = new DriverConfigInfo(xe);
            // A repeated Id replaces the earlier row in infoDic, but the main-type collections
            // keep whichever row came first.
            infoDic[info.Id] = info;

            if (!info2Dic.ContainsKey(info.MainType))
            {
                info2Dic.Add(info.MainType, info);
                m_MainTypeList.Add(info);
            }
        }
        // The list is sorted once after the loop. List.Sort is not stable, so rows with equal
        // order may come out in any relative order.
        m_MainTypeList.Sort(new DriverSort());
    }
    public override void OnReadNode(XmlTextLoader reader)
    {
        while (reader.Read())
        {

            if (reader.NodeType == XmlNodeType.Element
                && reader.LocalName == "line")
            {
                // Each line element becomes one row; other nodes are skipped.
                DriverConfigInfo info = new DriverConfigInfo(reader);
                infoDic[info.Id] = info;

                if (!info2Dic.ContainsKey(info.MainType))
                {
                    info2Dic.Add(info.MainType, info);
                    m_MainTypeList.Add(info);
                }
            }
        }
        m_MainTypeList.Sort(new DriverSort());
    }


    /// <summary>
    /// This is a linear scan. It returns the first row matching both MainType and Level, or null.
    /// </summary>
    public DriverConfigInfo GetConfigDriverWithType(uint MainType, uint Level)
    {
        foreach (uint id in infoDic.Keys)
        {
            if (infoDic[id].MainType == MainType)
            {
                if (infoDic[id].Level == Level)
                {
                    return infoDic[id];
                }
            }
        }
        return null;
    }

    public DriverConfigInfo GetConfigInfo(uint id)
    {
        DriverConfigInfo configInfo;

        // TryGetValue yields null for an unknown id instead of throwing.
        if (infoDic.TryGetValue(id,out configInfo))
        {
            return configInfo;
        }
        return null;
    }
    /// <summary>
    /// All three collections are cleared together. Clearing only some would leave the ContainsKey
    /// check skipping main types whose list entries are gone.
    /// </summary>
    public override void Purge()
    {
        infoDic.Clear();
        m_MainTypeList.Clear();
        info2Dic.Clear();
    }
}
