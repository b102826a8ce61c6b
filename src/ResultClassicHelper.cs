/*
 * Merges a reward list so each id appears once: dealList copies every non-null entry through
 * copyRewardInfo and adds the value of any later entry with the same id onto the first copy, so
 * the caller's entries are left unchanged. Both result screens call it after collecting rewards
 * from several sources.
 */
using UnityEngine;
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;

public class ResultClassicHelper{
    public ResultClassicHelper()
    {
    }

    /// <summary>
    /// A null or empty list is returned as is. Ids match regardless of type, and the first entry's
    /// type and Ext_Intro_str are kept, so two id 4 entries worth 30 and 20 become one entry of 50.
    /// </summary>
    public static List<RewardElemInfo> dealList(List<RewardElemInfo> list)
    {
        if (list == null || list.Count < 1)
        {
            return list;
        }

        List<RewardElemInfo> ret = new List<RewardElemInfo>();

        Dictionary<uint, RewardElemInfo> tempDic = new Dictionary<uint, RewardElemInfo>();

        RewardElemInfo temp0;
        RewardElemInfo tempCopyInfo;
        foreach (RewardElemInfo r in list)
        {
            if (r == null)
            {
                continue;
            }
            tempCopyInfo = copyRewardInfo(r);
            if (tempDic.TryGetValue(r.id, out temp0))
            {
                temp0.value += r.value;
                tempDic[r.id] = temp0;
            }
            else
            {
                tempDic.Add(r.id, tempCopyInfo);
            }
        }

        foreach (RewardElemInfo r in tempDic.Values)
        {
            ret.Add(r);
        }

        return ret;
    }

    public static RewardElemInfo copyRewardInfo(RewardElemInfo info)
    {
        if(info == null)
        {
            return null;
        }
        return new RewardElemInfo() {type = info.type, id = info.id, value = info.value, Ext_Intro_str = info.Ext_Intro_str};
    }
}
