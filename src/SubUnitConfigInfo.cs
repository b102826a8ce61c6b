/*
 * Describes one car part row from config XML. It holds six float stat bonuses, the exp, resources
 * and materials needed to advance, the parts and papers needed to raise stars, the next ID and a
 * few extra values. Two constructors read the same attributes from either an XmlElement or an
 * XmlTextLoader. Passing null to either one leaves every field at its default, with zero numbers
 * and null arrays. getAttName then picks a display label from the bonuses.
 */
using System;
using System.Globalization;
using System.Xml;

/// <summary>
/// Car part config. Each bonus is stored in a CodeStage.ObscuredFloat field and exposed as a plain
/// float through a property.
/// </summary>
public class SubUnitConfigInfo
{
    // ID
    public uint ID;

    // 加速度加成
    private CodeStage.ObscuredFloat CacheAccelerationAdd;
    /// <summary>
    /// Reads and writes pass through ObscuredFloat's implicit conversions, so callers and the
    /// parser deal only in float. The same holds for the five bonus properties below.
    /// </summary>
    public float AccelerationAdd { get { return CacheAccelerationAdd; } set { CacheAccelerationAdd = value; } }

    // 加速度衰减加成
    private CodeStage.ObscuredFloat CacheAccelerationDecayAdd;
    public float AccelerationDecayAdd { get { return CacheAccelerationDecayAdd; } set { CacheAccelerationDecayAdd = value; } }

    // N/O加速时加成
    private CodeStage.ObscuredFloat CacheN2OAccelerationUpAdd;
    public float N2OAccelerationUpAdd { get { return CacheN2OAccelerationUpAdd; } set { CacheN2OAccelerationUpAdd = value; } }

    // N/O加速时最高速度加成
    private CodeStage.ObscuredFloat CacheN2OMaxSpeedUpAdd;
    public float N2OMaxSpeedUpAdd { get { return CacheN2OMaxSpeedUpAdd; } set { CacheN2OMaxSpeedUpAdd = value; } }

    // hp加成
    private CodeStage.ObscuredFloat CacheHPAdd;
    public float HPAdd { get { return CacheHPAdd; } set { CacheHPAdd = value; } }

    // N/O加成
    private CodeStage.ObscuredFloat CacheN2OAdd;
    public float N2OAdd { get { return CacheN2OAdd; } set { CacheN2OAdd = value; } }

    // 进阶所需经验
    public uint LevelUp_EXP;

    // 进阶所需资源类型
    public uint LevelUp_Resource_Type;

    // 进阶所需资源个数
    public uint LevelUp_Resource_Value;

    // 进阶所需材料ID
    public string[] LevelUp_Param_ID_arr;

    // 升星所需部件ID
    public string[] StarsUp_Unit_ID_arr;

    // 升星所需部件个数
    public uint StarsUp_Unit_Value;

    // 升星所需劣质文件
    public uint StarsUp_Paper_ID;

    // 升星所需劣质文件个数
    public uint StarsUp_Paper_Value;

    // 后继ID
    public uint NextID;

    // 情感值
    public int Morale;

    /// <summary>
    /// These names are used as they are read from attributes of the same spelling.
    /// </summary>
    public uint Remoce_Type, Remoce_ID, Remoce_Value, StarUp_ID;

    /// <summary>
    /// Numbers read with XmlConvert.ToUInt32 follow XML schema rules, whatever the culture, while
    /// the last five use int.Parse and uint.Parse. All of them throw on an empty or non-numeric
    /// attribute. A negative value throws for the uint fields but is allowed for Morale.
    /// </summary>
    public SubUnitConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
        {
            return;
        }
        else
        {
            // The key comes from the ItemID attribute.
            ID = XmlConvert.ToUInt32(xe.GetAttribute("ItemID"));

            // float.Parse uses the invariant culture, and a missing attribute throws.
            AccelerationAdd = float.Parse(xe.GetAttribute("AccelerationAdd"), CultureInfo.InvariantCulture);
            AccelerationDecayAdd = float.Parse(xe.GetAttribute("AccelerationDecayAdd"), CultureInfo.InvariantCulture);
            N2OAccelerationUpAdd = float.Parse(xe.GetAttribute("N2OAccelerationUpAdd"), CultureInfo.InvariantCulture);
            N2OMaxSpeedUpAdd = float.Parse(xe.GetAttribute("N2OMaxSpeedUpAdd"), CultureInfo.InvariantCulture);
            HPAdd = float.Parse(xe.GetAttribute("HPAdd"), CultureInfo.InvariantCulture);
            N2OAdd = float.Parse(xe.GetAttribute("N2OAdd"), CultureInfo.InvariantCulture);

            LevelUp_EXP = XmlConvert.ToUInt32(xe.GetAttribute("LevelUp_EXP"));
            LevelUp_Resource_Type = XmlConvert.ToUInt32(xe.GetAttribute("LevelUp_Resource_Type"));
            LevelUp_Resource_Value = XmlConvert.ToUInt32(xe.GetAttribute("LevelUp_Resource_Value"));
            // Material IDs are separated by '|', while star-up unit IDs use ','. An empty
            // attribute yields one empty string, not an empty array.
            LevelUp_Param_ID_arr = xe.GetAttribute("LevelUp_Param_ID").Split(new char[] { '|' });

            // The IDs stay strings and are not parsed as numbers, so "5,6" gives ["5","6"], just
            // as "101|102" gives ["101","102"] for the materials above.
            StarsUp_Unit_ID_arr = xe.GetAttribute("StarsUp_Unit_ID").Split(new char[] { ',' });
            StarsUp_Unit_Value = XmlConvert.ToUInt32(xe.GetAttribute("StarsUp_Unit_Value"));

            StarsUp_Paper_ID = XmlConvert.ToUInt32(xe.GetAttribute("StarsUp_Paper_ID"));
            StarsUp_Paper_Value = XmlConvert.ToUInt32(xe.GetAttribute("StarsUp_Paper_Value"));

            NextID = XmlConvert.ToUInt32(xe.GetAttribute("NextID"));

            // Morale is signed, so a value such as -3 parses here.
            Morale = int.Parse(xe.GetAttribute("Morale"));
            Remoce_Type = uint.Parse(xe.GetAttribute("Remoce_Type"));
            Remoce_ID = uint.Parse(xe.GetAttribute("Remoce_ID"));
            Remoce_Value = uint.Parse(xe.GetAttribute("Remoce_Value"));
            StarUp_ID = uint.Parse(xe.GetAttribute("StarUp_ID"));
        }
    }

    /// <summary>
    /// Reads the same attributes as the XmlElement constructor, in the same order, but every number
    /// goes through uint.Parse or int.Parse. Both overloads must be changed together when a column
    /// is added.
    /// </summary>
    public SubUnitConfigInfo(XmlTextLoader xe = null)
    {
        if (xe == null)
        {
            return;
        }
        else
        {
            ID = uint.Parse(xe.GetAttribute("ItemID"));

            AccelerationAdd = float.Parse(xe.GetAttribute("AccelerationAdd"), CultureInfo.InvariantCulture);
            AccelerationDecayAdd = float.Parse(xe.GetAttribute("AccelerationDecayAdd"), CultureInfo.InvariantCulture);
            N2OAccelerationUpAdd = float.Parse(xe.GetAttribute("N2OAccelerationUpAdd"), CultureInfo.InvariantCulture);
            N2OMaxSpeedUpAdd = float.Parse(xe.GetAttribute("N2OMaxSpeedUpAdd"), CultureInfo.InvariantCulture);
            HPAdd = float.Parse(xe.GetAttribute("HPAdd"), CultureInfo.InvariantCulture);
            N2OAdd = float.Parse(xe.GetAttribute("N2OAdd"), CultureInfo.InvariantCulture);

            LevelUp_EXP = uint.Parse(xe.GetAttribute("LevelUp_EXP"));
            LevelUp_Resource_Type = uint.Parse(xe.GetAttribute("LevelUp_Resource_Type"));
            LevelUp_Resource_Value = uint.Parse(xe.GetAttribute("LevelUp_Resource_Value"));
            // The same separators apply here: '|' for materials and ',' for star-up units.
            LevelUp_Param_ID_arr = xe.GetAttribute("LevelUp_Param_ID").Split(new char[] { '|' });

            StarsUp_Unit_ID_arr = xe.GetAttribute("StarsUp_Unit_ID").Split(new char[] { ',' });
            StarsUp_Unit_Value = uint.Parse(xe.GetAttribute("StarsUp_Unit_Value"));

            StarsUp_Paper_ID = uint.Parse(xe.GetAttribute("StarsUp_Paper_ID"));
            StarsUp_Paper_Value = uint.Parse(xe.GetAttribute("StarsUp_Paper_Value"));

            NextID = uint.Parse(xe.GetAttribute("NextID"));

            Morale = int.Parse(xe.GetAttribute("Morale"));

            Remoce_Type = uint.Parse(xe.GetAttribute("Remoce_Type"));
            Remoce_ID = uint.Parse(xe.GetAttribute("Remoce_ID"));
            Remoce_Value = uint.Parse(xe.GetAttribute("Remoce_Value"));
            StarUp_ID = uint.Parse(xe.GetAttribute("StarUp_ID"));
        }
    }

    /// <summary>
    /// Returns the label of the first positive bonus, checked in field order. It returns an empty
    /// string if no bonus is positive.
    /// </summary>
    public string getAttName()
    {
        // Example: with AccelerationAdd 0, HPAdd 5 and N2OAdd 3, the earlier branches fail and the
        // HPAdd branch returns the SUB_UNIT_10 text. Zero and negative bonuses are never chosen.
        string att = string.Empty;
        if (AccelerationAdd > 0)
        {
            att = Localization.Get("SUB_UNIT_6", true);
        }
        else if (AccelerationDecayAdd > 0)
        {
            att = Localization.Get("SUB_UNIT_7", true);
        }
        else if (N2OAccelerationUpAdd > 0)
        {
            att = Localization.Get("SUB_UNIT_8", true);
        }
        else if (N2OMaxSpeedUpAdd > 0)
        {
            att = Localization.Get("SUB_UNIT_9", true);
        }
        else if (HPAdd > 0)
        {
            att = Localization.Get("SUB_UNIT_10", true);
        }
        else if (N2OAdd > 0)
        {
            att = Localization.Get("SUB_UNIT_11", true);
        }
        return att;
    }
}
