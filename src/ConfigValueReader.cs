using System.Collections.Generic;

/// <summary>
/// Reads the list columns of the config tables: '|' between the values of one list, ',' between
/// groups. An empty column gives an empty list instead of a parse error; values are uint, int,
/// float or string.
/// </summary>
public static class ConfigValueReader
{
    public static List<T> SplitList<T>(string str, char split = '|')
    {
        if (string.IsNullOrEmpty(str))
        {
            return new List<T>();
        }
        string[] parts = str.Split(split);
        List<T> list = new List<T>();
        for (int i = 0; i < parts.Length; i++)
        {
            list.Add((T)System.Convert.ChangeType(parts[i], typeof(T), System.Globalization.CultureInfo.InvariantCulture));
        }
        return list;
    }

    /// <summary>
    /// "type|id|value,type|id|value" gives one reward per group; a group with fewer than three
    /// parts is skipped.
    /// </summary>
    public static List<RewardElemInfo> ToRewardList(string str)
    {
        List<RewardElemInfo> list = new List<RewardElemInfo>();
        if (string.IsNullOrEmpty(str))
        {
            return list;
        }
        string[] groups = str.Split(',');
        for (int i = 0; i < groups.Length; i++)
        {
            List<uint> values = SplitList<uint>(groups[i]);
            if (values.Count < 3)
            {
                continue;
            }
            list.Add(new RewardElemInfo(values[0], values[1], values[2]));
        }
        return list;
    }
}
