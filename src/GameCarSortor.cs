using System.Collections.Generic;
using UnityEngine;

//对比车的类
public class GameCarSortor : IComparer<GameCarPathNode>
{
    /// <summary>
    /// Cars with mIsRefreshRank set sort ahead of those without, then higher lap first, then
    /// greater distance first. Distances are compared exactly, so any gap decides the order.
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
                return SourceB.GetDistance().CompareTo(SourceA.GetDistance());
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

        // Greater distance sorts first; distances are compared exactly.
        return SourceB.GetDistance().CompareTo(SourceA.GetDistance());
    }
}
