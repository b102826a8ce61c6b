using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Center line of the road of the current race scene as a list of points (GetRoadPath), a closed
/// loop: index Count wraps to 0. NPC traffic, props, the boss, the time checkpoints and the
/// supplementary steering follow it. The points are the race line of PathCrossManager from its
/// head node, so a blank map's default course serves here too.
/// </summary>
public class GameSceneCenterPathManager : MonoBehaviour
{
    private static GameSceneCenterPathManager m_Interface;

    private List<Vector3> m_RoadPath = new List<Vector3>();
    private bool m_IsInit;

    public static GameSceneCenterPathManager Singleton()
    {
        if (m_Interface == null)
        {
            m_Interface = FindObjectOfType(typeof(GameSceneCenterPathManager)) as GameSceneCenterPathManager;
        }
        if (m_Interface != null && !m_Interface.m_IsInit)
        {
            m_Interface.InitPath();
        }
        return m_Interface;
    }

    void Awake()
    {
        m_Interface = this;
    }

    void OnDestroy()
    {
        if (m_Interface == this)
        {
            m_Interface = null;
        }
    }

    private void InitPath()
    {
        PathCrossManager PathManager = PathCrossManager.Singleton();
        if (PathManager == null || PathManager.m_HeadPathNode == null)
        {
            return;
        }
        m_RoadPath.Clear();
        PathNode Current = PathManager.m_HeadPathNode;
        for (int i = 0; i < PathManager.GetPathNodeList().Count; i++)
        {
            m_RoadPath.Add(Current.transform.position);
            Current = PathManager.GetNextSingleNode(Current);
            if (Current == PathManager.m_HeadPathNode)
            {
                break;
            }
        }
        m_IsInit = m_RoadPath.Count > 1;
    }

    public bool GetIsInit()
    {
        return m_IsInit;
    }

    public List<Vector3> GetRoadPath()
    {
        return m_RoadPath;
    }

    private int FixIndex(int Index)
    {
        int Count = m_RoadPath.Count;
        return ((Index % Count) + Count) % Count;
    }

    public Vector3 GetNodePosWithIndex(int Index)
    {
        return m_RoadPath[FixIndex(Index)];
    }

    /// <summary>
    /// Index of the road point closest to Pos; with a Range above 0 only the points from
    /// StartIndex - Range to StartIndex + Range are searched (a car moves on from its last index).
    /// </summary>
    public int GetClosetNodeIndex(Vector3 Pos, int StartIndex = 0, int Range = 0)
    {
        int From = Range > 0 ? StartIndex - Range : 0;
        int To = Range > 0 ? StartIndex + Range : m_RoadPath.Count - 1;
        int CloseIndex = FixIndex(From);
        float CloseDistance = float.MaxValue;
        for (int i = From; i <= To; i++)
        {
            float Distance = (m_RoadPath[FixIndex(i)] - Pos).sqrMagnitude;
            if (Distance < CloseDistance)
            {
                CloseDistance = Distance;
                CloseIndex = FixIndex(i);
            }
        }
        return CloseIndex;
    }

    /// <summary>
    /// How far Pos has come along the segment from point StartIndex to point EndIndex.
    /// </summary>
    public float GetDistanceWithIndex(int StartIndex, int EndIndex, Vector3 Pos)
    {
        Vector3 Start = GetNodePosWithIndex(StartIndex);
        Vector3 Segment = GetNodePosWithIndex(EndIndex) - Start;
        if (Segment.sqrMagnitude <= 0f)
        {
            return 0f;
        }
        return Vector3.Dot(Pos - Start, Segment.normalized);
    }

    /// <summary>
    /// Length of the road from point StartIndex forward to point EndIndex.
    /// </summary>
    public float GetDistanceWithTwoIndex(int StartIndex, int EndIndex)
    {
        float Distance = 0f;
        int Steps = FixIndex(EndIndex - StartIndex);
        for (int i = 0; i < Steps; i++)
        {
            Distance += (GetNodePosWithIndex(StartIndex + i + 1) - GetNodePosWithIndex(StartIndex + i)).magnitude;
        }
        return Distance;
    }

    /// <summary>
    /// The point beside Pos, SideDistance to the right of the road direction between StartIndex and
    /// EndIndex (negative: to the left), at most MaxSide from the center line.
    /// </summary>
    public Vector3 GetAroundPosWithDistance(int StartIndex, int EndIndex, Vector3 Pos, float SideDistance, float MaxSide)
    {
        Vector3 Start = GetNodePosWithIndex(StartIndex);
        Vector3 Direction = (GetNodePosWithIndex(EndIndex) - Start).normalized;
        Vector3 Center = Start + Direction * Vector3.Dot(Pos - Start, Direction);
        Vector3 Side = Vector3.Cross(Vector3.up, Direction).normalized;
        return Center + Side * Mathf.Clamp(SideDistance, -MaxSide, MaxSide);
    }

    /// <summary>
    /// The point Distance ahead of Pos along the road (from the segment StartIndex → EndIndex),
    /// with the road point it lies before (TargetPos) and the direction to look at there.
    /// </summary>
    public Vector3 GetNextPosWithDistance(int StartIndex, int EndIndex, Vector3 Pos, float Distance, out Vector3 TargetPos, out Vector3 TargetLook)
    {
        int Index = StartIndex;
        Vector3 Current = GetNodePosWithIndex(StartIndex) + (GetNodePosWithIndex(EndIndex) - GetNodePosWithIndex(StartIndex)).normalized * GetDistanceWithIndex(StartIndex, EndIndex, Pos);
        float Rest = Distance;
        for (int i = 0; i < m_RoadPath.Count; i++)
        {
            Vector3 Next = GetNodePosWithIndex(Index + 1);
            float Segment = (Next - Current).magnitude;
            if (Segment >= Rest)
            {
                TargetPos = Next;
                TargetLook = (Next - Current).normalized;
                return Current + TargetLook * Rest;
            }
            Rest -= Segment;
            Current = Next;
            Index++;
        }
        TargetPos = Current;
        TargetLook = (GetNodePosWithIndex(Index + 1) - Current).normalized;
        return Current;
    }
}
