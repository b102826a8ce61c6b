/*
 * Holds one level of a team skill, read from a table row either through a DOM element or through
 * the streaming loader. The DOM constructor sets only the attributes that are present and leaves
 * the rest at their defaults, while the streaming constructor requires them all. The seven stat
 * bonuses live in ObscuredFloat backing fields, and both constructors write them through the float
 * properties.
 */
using CodeStage;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// One team skill level. NextID links to the next level's row. The stat bonuses are stored in
/// ObscuredFloat and exposed as plain float properties.
/// </summary>
public class FleetSkillConfigInfo
{
    public uint Id;
    public uint order;
    public uint MainType;
    public string Name;
    public string Icon;
    public string Intro;
    public uint Level;
    public uint NextID;
    public uint LevelUp_Value;

    /// <summary>
    /// The backing fields are private, so code outside this class reads and writes the bonuses only
    /// through the float properties below.
    /// </summary>
    private ObscuredFloat mAccelerationAdd;
    private ObscuredFloat mAccelerationDecayAdd;
    private ObscuredFloat mN2OAccelerationUpAdd;
    private ObscuredFloat mN2OMaxSpeedUpAdd;
    private ObscuredFloat mN2OMaxSpeedUpAdd_Value;
    private ObscuredFloat mHPAdd;
    private ObscuredFloat mN2OAdd;
    /// <summary>
    /// Impact is a plain float array, unlike the obscured bonus fields.
    /// </summary>
    public float[] Impact;

    /// <summary>
    /// Both constructors default their argument to null, so a call with no argument or a bare null
    /// cannot pick between them. Pass a typed null such as (XmlElement)null to get an instance
    /// whose fields all stay at their defaults.
    /// </summary>
    public FleetSkillConfigInfo(XmlElement xe = null)
    {
        if (xe == null)
            return;

        // Each attribute is optional here: an absent one leaves its field at 0, 0f or null.
        if (xe.HasAttribute("ID"))
        {
            // XmlConvert reads numbers independently of culture but throws on an empty or
            // malformed value, so an attribute that is present must hold a valid number.
            Id = XmlConvert.ToUInt32(xe.GetAttribute("ID"));
        }

        if (xe.HasAttribute("Order"))
        {
            order = XmlConvert.ToUInt32(xe.GetAttribute("Order"));
        }

        if (xe.HasAttribute("MainUnitType"))
        {            
            MainType = XmlConvert.ToUInt32(xe.GetAttribute("MainUnitType"));
        }

        if (xe.HasAttribute("UnitName"))
        {
            Name = xe.GetAttribute("UnitName");
        }

        if (xe.HasAttribute("Intro"))
        {
            Intro = xe.GetAttribute("Intro");
        }

        if (xe.HasAttribute("Tex"))
        {
            Icon = xe.GetAttribute("Tex");
        }

        if (xe.HasAttribute("Level"))
        {
            Level = XmlConvert.ToUInt32(xe.GetAttribute("Level"));
        }

        if (xe.HasAttribute("LevelUp_Next"))
        {
            // NextID stays 0 when the column is absent.
            NextID = XmlConvert.ToUInt32(xe.GetAttribute("LevelUp_Next"));
        }

        if (xe.HasAttribute("LevelUp_Value"))
        {
            LevelUp_Value = XmlConvert.ToUInt32(xe.GetAttribute("LevelUp_Value"));
        }

        // The float columns follow the same pattern: a present value is parsed and written through
        // the property into the obscured field.
        if (xe.HasAttribute("AccelerationAdd"))
        {
            // Parsed with the invariant culture, so a decimal point reads the same on every
            // machine whatever its locale.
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

        if (xe.HasAttribute("Impact"))
        {
            // Impact stays null when the attribute is absent.
            Impact = OtherTool.SplitToFloat(xe.GetAttribute("Impact"), ',');
        }
    }

    /// <summary>
    /// Every attribute is required here; a missing numeric one makes Parse throw.
    /// </summary>
    public FleetSkillConfigInfo(XmlTextLoader xe = null)
    {
        if (xe == null)
            return;

        // The reads come in the same order as in the DOM constructor, so both paths fill the same
        // fields from the same columns.
        Id = uint.Parse(xe.GetAttribute("ID"));
        order = uint.Parse(xe.GetAttribute("Order"));
        MainType = uint.Parse(xe.GetAttribute("MainUnitType"));
        // String columns are copied as the loader returns them, with no presence check.
        Name = xe.GetAttribute("UnitName");
        Intro = xe.GetAttribute("Intro");
        Icon = xe.GetAttribute("Tex");
        Level = uint.Parse(xe.GetAttribute("Level"));
        NextID = uint.Parse(xe.GetAttribute("LevelUp_Next"));
        LevelUp_Value = uint.Parse(xe.GetAttribute("LevelUp_Value"));
        AccelerationAdd = float.Parse(xe.GetAttribute("AccelerationAdd"), CultureInfo.InvariantCulture);
        AccelerationDecayAdd = float.Parse(xe.GetAttribute("AccelerationDecayAdd"), CultureInfo.InvariantCulture);
        N2OAccelerationUpAdd = float.Parse(xe.GetAttribute("N2OAccelerationUpAdd"), CultureInfo.InvariantCulture);
        N2OMaxSpeedUpAdd = float.Parse(xe.GetAttribute("N2OMaxSpeedUpAdd"), CultureInfo.InvariantCulture);
        N2OMaxSpeedUpAdd_Value = float.Parse(xe.GetAttribute("N2OMaxSpeedUpAdd_Value"), CultureInfo.InvariantCulture);
        HPAdd = float.Parse(xe.GetAttribute("HPAdd"), CultureInfo.InvariantCulture);
        N2OAdd = float.Parse(xe.GetAttribute("N2OAdd"), CultureInfo.InvariantCulture);
        // Unlike the DOM path, SplitToFloat is called here even when the Impact column is empty.
        Impact = OtherTool.SplitToFloat(xe.GetAttribute("Impact"), ',');
    }

    /// <summary>
    /// The properties convert to and from ObscuredFloat implicitly, so callers only ever see a
    /// plain float.
    /// </summary>
    public float AccelerationAdd
    {
        get { return mAccelerationAdd; }
        set { mAccelerationAdd = value; }
    }
    public float AccelerationDecayAdd
    {
        get { return mAccelerationDecayAdd; }
        set { mAccelerationDecayAdd = value; }
    }
    public float N2OAccelerationUpAdd
    {
        get { return mN2OAccelerationUpAdd; }
        set { mN2OAccelerationUpAdd = value; }
    }
    public float N2OMaxSpeedUpAdd
    {
        get { return mN2OMaxSpeedUpAdd; }
        set { mN2OMaxSpeedUpAdd = value; }
    }
    public float N2OMaxSpeedUpAdd_Value
    {
        get { return mN2OMaxSpeedUpAdd_Value; }
        set { mN2OMaxSpeedUpAdd_Value = value; }
    }
    public float HPAdd
    {
        get { return mHPAdd; }
        set { mHPAdd = value; }
    }
    public float N2OAdd
    {
        get { return mN2OAdd; }
        set { mN2OAdd = value; }
    }
}
