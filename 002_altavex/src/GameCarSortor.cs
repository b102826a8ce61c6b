using System.Collections.Generic;
using UnityEngine;

//对比车的类
public class GameCarSortor : IComparer<GameCarPathNode>
{
    /// <summary>
    /// Cars with mIsRefreshRank set sort ahead of those without, then higher lap first, then
    /// greater distance first. The int cast truncates, so gaps under 1 count as a tie.
    /// </summary>
    public int Compare(GameCarPathNode x, GameCarPathNode y)
    {
        GameCarPathNode SourceA = x;
        GameCarPathNode SourceB = y;

        int result1 = SourceA.mCurrentLap;
        int result2 = SourceB.mCurrentLap;

        if (SourceA.mIsRefreshRank != SourceB.mIsRefreshRank)
        {
            if (SourceB.mIsRefreshRank)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
        else
        {
            if (result1 != result2)
            {
                return result2 - result1;
            }
            else
            {
                return (int)(SourceB.GetDistance() - SourceA.GetDistance());
            }
        }
    }
}
/////////////////////////////////////////////////
//仅根据距离来排序
public class GameCarSortorBaseOnlyDistance : IComparer<GameCarPathNode>
{
    public int Compare(GameCarPathNode x, GameCarPathNode y)
    {
        GameCarPathNode SourceA = x;
        GameCarPathNode SourceB = y;

        // The same truncation applies: distance gaps under 1 compare as equal.
        return (int)(SourceB.GetDistance() - SourceA.GetDistance());
    }
}
