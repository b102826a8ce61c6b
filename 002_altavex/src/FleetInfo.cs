using System.Collections.Generic;

public class FleetSkillInfo
{
    public byte skil_lv_0;
    public byte skil_lv_1;
    public byte skil_lv_2;
    public byte skil_lv_3;
    public byte skil_lv_4;
    public byte skil_lv_5;

    public List<byte> skillList
    {
        get
        {
            // Builds a new list on every read, index 0 to 5 matching skil_lv_0 to skil_lv_5;
            // editing the list leaves the fields unchanged.
            List<byte> _temp = new List<byte>();
            _temp.Add(skil_lv_0);
            _temp.Add(skil_lv_1);
            _temp.Add(skil_lv_2);
            _temp.Add(skil_lv_3);
            _temp.Add(skil_lv_4);
            _temp.Add(skil_lv_5);
            return _temp;
        }
    }
}

public class SortFleetMemberApply : IComparer<FleetMemberInfo>
{
    public int Compare(FleetMemberInfo x, FleetMemberInfo y)
    {
        // A negative result puts x first, so earlier apply times sort first.
        return (int)x.apply_time - (int)y.apply_time;
    }
}
