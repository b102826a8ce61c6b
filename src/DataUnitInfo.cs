/// <summary>
/// One main or sub unit fitted on a car: the unit's table id (0 = empty slot) and its exp.
/// </summary>
public class DataUnitInfo
{
    public uint m_ID;
    public uint m_Exp;

    public DataUnitInfo(uint ID, uint Exp)
    {
        m_ID = ID;
        m_Exp = Exp;
    }
}
