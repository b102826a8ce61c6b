using System.Collections.Generic;
using static zenvodor.protocol.ss2c;

/// <summary>
/// One car of the player (or a car shown or raced by another driver): the unique id the server
/// gave it, its car table id, the main units (modules) and sub units (parts) keyed by 0-based
/// slot, its body colours and its suit paint list. Races build it from the car table's default
/// units (new DataCarInfo(0, CarID, 0, MainUnit, SubUnit)); the garage fills it from
/// NotifyRaceCarList and keeps it up to date from the item and paint replies.
/// </summary>
public class DataCarInfo
{
    /// <summary>
    /// Unique id of the owned car (car_idx); 0 for cars that are not in the player's garage.
    /// </summary>
    public ulong m_UniID;

    /// <summary>
    /// Car table id (template_idx).
    /// </summary>
    public uint m_CarID;

    public uint m_Color;

    /// <summary>
    /// Main units by slot 0..n-1; m_ID is a MainUnit table id, 0 for an empty slot.
    /// </summary>
    public Dictionary<int, DataUnitInfo> m_MainUnit = new Dictionary<int, DataUnitInfo>();

    /// <summary>
    /// Sub units by slot 0..n-1; m_ID is a SubUnit table id, 0 for an empty slot.
    /// </summary>
    public Dictionary<int, DataUnitInfo> m_SubUnit = new Dictionary<int, DataUnitInfo>();

    /// <summary>
    /// Colours of the five body regions; null when the car uses the table's default colours.
    /// </summary>
    public SRaceCarColorInfo m_ColorInfo;

    /// <summary>
    /// Suit paints the car owns and the one it wears (curr_idx, 0 = none); null until the
    /// server's list arrives.
    /// </summary>
    public NotifyRaceCarSuitPaintList m_PaintInfo;

    /// <summary>
    /// Extra super speed-ups per level for this car (RepSuperEjectTimesList); null = none.
    /// </summary>
    public uint[] m_SuperSpeedUPTimes;

    /// <summary>
    /// A car with the given units and no exp, e.g. the table's default units.
    /// </summary>
    public DataCarInfo(ulong UniID, uint CarID, uint Color, uint[] MainUnit, uint[] SubUnit)
    {
        m_UniID = UniID;
        m_CarID = CarID;
        m_Color = Color;
        if (MainUnit != null)
        {
            for (int i = 0; i < MainUnit.Length; i++)
            {
                m_MainUnit[i] = new DataUnitInfo(MainUnit[i], 0);
            }
        }
        if (SubUnit != null)
        {
            for (int i = 0; i < SubUnit.Length; i++)
            {
                m_SubUnit[i] = new DataUnitInfo(SubUnit[i], 0);
            }
        }
    }

    /// <summary>
    /// An owned car as the server lists it.
    /// </summary>
    public DataCarInfo(ulong UniID, uint CarID, uint Color, SRaceCarModulePart[] Modules, SRaceCarModulePart[] Parts, SRaceCarColorInfo ColorInfo)
    {
        UpdateCarInfo(UniID, CarID, Color, Modules, Parts, ColorInfo);
    }

    /// <summary>
    /// A bare car of the table (preview of another player's car): no units, the given colours and
    /// an empty suit paint list whose curr_idx the caller may set.
    /// </summary>
    public DataCarInfo(uint CarID, SRaceCarColorInfo ColorInfo)
    {
        m_CarID = CarID;
        m_ColorInfo = ColorInfo;
        m_PaintInfo = new NotifyRaceCarSuitPaintList();
    }

    /// <summary>
    /// Replaces the car's data with the server's; the units are rebuilt from the arrays.
    /// </summary>
    public void UpdateCarInfo(ulong UniID, uint CarID, uint Color, SRaceCarModulePart[] Modules, SRaceCarModulePart[] Parts, SRaceCarColorInfo ColorInfo)
    {
        m_UniID = UniID;
        m_CarID = CarID;
        m_Color = Color;
        m_ColorInfo = ColorInfo;
        m_MainUnit.Clear();
        m_SubUnit.Clear();
        if (Modules != null)
        {
            for (int i = 0; i < Modules.Length; i++)
            {
                UpdateMainUnitInfo((uint)i, Modules[i]);
            }
        }
        if (Parts != null)
        {
            for (int i = 0; i < Parts.Length; i++)
            {
                UpdateSubUnitInfo((uint)i, Parts[i]);
            }
        }
    }

    public void UpdateMainUnitInfo(uint Slot, SRaceCarModulePart Part)
    {
        m_MainUnit[(int)Slot] = Part == null ? new DataUnitInfo(0, 0) : new DataUnitInfo(Part.type_idx, Part.exp);
    }

    public void UpdateSubUnitInfo(uint Slot, SRaceCarModulePart Part)
    {
        m_SubUnit[(int)Slot] = Part == null ? new DataUnitInfo(0, 0) : new DataUnitInfo(Part.type_idx, Part.exp);
    }

    /// <summary>
    /// Colour group of a paint position: 1 and 2 are the body and rim colours (body_rim color_1 and
    /// color_2), 3 both sides, 4 front cover, 5 top, 6 back cover (decal in color_1, its colour in
    /// color_2), the same slots EffectCarPlant.ResumeOriginTattoo paints. Other positions give null.
    /// </summary>
    public SRaceCarColorGroup getPaintInfo(int Pos)
    {
        if (m_ColorInfo == null)
        {
            m_ColorInfo = new SRaceCarColorInfo();
        }
        switch (Pos)
        {
            case 1:
            case 2:
                return m_ColorInfo.body_rim;
            case 3:
                return m_ColorInfo.both_sides;
            case 4:
                return m_ColorInfo.front_cover;
            case 5:
                return m_ColorInfo.top;
            case 6:
                return m_ColorInfo.back_cover;
        }
        return null;
    }

    /// <summary>
    /// Applies one painted position from NotifyRaceCarPaintingUpdate. Position 1 carries the body
    /// colour in color_1 and position 2 the rim colour in color_2, so each changes only its own
    /// byte of body_rim; positions 3 to 6 take both bytes.
    /// </summary>
    public void UpdatePaintInfo(int Pos, PaintRaceCarElemClientInfo Info)
    {
        SRaceCarColorGroup group = getPaintInfo(Pos);
        if (group == null || Info == null)
        {
            return;
        }
        if (Pos == 1)
        {
            group.color_1 = Info.color_1;
        }
        else if (Pos == 2)
        {
            group.color_2 = Info.color_2;
        }
        else
        {
            group.color_1 = Info.color_1;
            group.color_2 = Info.color_2;
        }
        group.ageing_time = Info.ageing_time;
    }
}
