using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The race line of the current race scene: a closed loop of PathNode objects starting at
/// m_HeadPathNode, the start/finish line. The cars find their close and next nodes here and
/// measure lap distances with it.
///
/// Where the line comes from: the PathNode objects the map object holds, in the order of their
/// names' trailing numbers ("PathNode_0", "PathNode_1", …); a node whose next list is empty is
/// linked to the following one, and the last to the head, so the line is a loop. A map that holds
/// no PathNode (the engine stand-in loads every map as a blank placeholder) gets a default course
/// instead: m_DefaultNodeCount nodes on a flat ring of radius m_DefaultRadius that starts at the
/// map origin heading along the map's forward axis and turns right back to it, with the start
/// points StartPos_0… (GameSceneMainGame.InitLevel) and PVP_0… (GameSceneMainPVP) laid out in pairs behind the head node,
/// the start line (GameStartLine) at the head node and the lap line behind the start points. A race
/// scene gets this manager from GameSceneBase.Awake, before the scene reads its start points.
/// </summary>
public class PathCrossManager : MonoBehaviour
{
    private static PathCrossManager m_Interface;

    public PathNode m_HeadPathNode;

    public int m_DefaultNodeCount = 40;
    public float m_DefaultRadius = 150f;
    public int m_DefaultStartPosCount = 8;
    public float m_DefaultRoadWidth = 40f;

    private List<PathNode> m_PathNodeList = new List<PathNode>();
    private float m_LapDistance;

    /// <summary>
    /// The manager of the current race scene; a scene without one gets it on its root object.
    /// </summary>
    public static PathCrossManager Singleton()
    {
        if (m_Interface == null)
        {
            m_Interface = FindObjectOfType(typeof(PathCrossManager)) as PathCrossManager;
        }
        if (m_Interface == null && GameSceneManager.Singleton() != null && GameSceneManager.Singleton().mCurrentLevel != null)
        {
            m_Interface = GameSceneManager.Singleton().mCurrentLevel.gameObject.AddComponent<PathCrossManager>();
        }
        if (m_Interface != null)
        {
            m_Interface.InitPath();
        }
        return m_Interface;
    }

    void Awake()
    {
        m_Interface = this;
        InitPath();
    }

    void OnDestroy()
    {
        if (m_Interface == this)
        {
            m_Interface = null;
        }
    }

    public List<PathNode> GetPathNodeList()
    {
        return m_PathNodeList;
    }

    private void InitPath()
    {
        if (m_PathNodeList.Count > 0)
        {
            return;
        }
        m_PathNodeList.AddRange(GetComponentsInChildren<PathNode>());
        if (m_PathNodeList.Count <= 0)
        {
            CreateDefaultCourse();
        }
        m_PathNodeList.Sort((A, B) => GetNodeNumber(A).CompareTo(GetNodeNumber(B)));
        if (m_HeadPathNode == null)
        {
            m_HeadPathNode = m_PathNodeList[0];
        }
        for (int i = 0; i < m_PathNodeList.Count; i++)
        {
            if (m_PathNodeList[i].m_NextPathNodeList.Count <= 0)
            {
                m_PathNodeList[i].m_NextPathNodeList.Add(m_PathNodeList[(i + 1) % m_PathNodeList.Count]);
            }
        }
        // Distances follow the first branch from the head until the line comes back to it.
        m_LapDistance = 0f;
        PathNode Current = m_HeadPathNode;
        for (int i = 0; i < m_PathNodeList.Count; i++)
        {
            Current.m_Distance = m_LapDistance;
            PathNode Next = Current.m_NextPathNodeList[0];
            m_LapDistance += (Next.transform.position - Current.transform.position).magnitude;
            if (Next == m_HeadPathNode)
            {
                break;
            }
            Current = Next;
        }
    }

    private static int GetNodeNumber(PathNode Node)
    {
        string Name = Node.name;
        int Start = Name.Length;
        while (Start > 0 && char.IsDigit(Name[Start - 1]))
        {
            Start--;
        }
        int Number;
        return (Start < Name.Length && int.TryParse(Name.Substring(Start), out Number)) ? Number : 0;
    }

    private void CreateDefaultCourse()
    {
        for (int i = 0; i < m_DefaultNodeCount; i++)
        {
            GameObject Node = new GameObject("PathNode_" + i);
            Node.transform.parent = transform;
            float Angle = 2f * Mathf.PI * i / m_DefaultNodeCount;
            Node.transform.localPosition = new Vector3(m_DefaultRadius * (1f - Mathf.Cos(Angle)), 0f, m_DefaultRadius * Mathf.Sin(Angle));
            m_PathNodeList.Add(Node.AddComponent<PathNode>());
        }
        // Start points for the cars, two abreast, 10 units apart, behind the line.
        if (OtherTool.GetChildWithName("StartPos_0", transform) == null)
        {
            for (int i = 0; i < m_DefaultStartPosCount; i++)
            {
                GameObject StartPos = new GameObject("StartPos_" + i);
                StartPos.transform.parent = transform;
                StartPos.transform.localPosition = new Vector3((i % 2 == 0) ? -4f : 4f, 0f, -10f * (i / 2 + 1));
            }
        }
        // An online race (GameSceneMainPVP.InitLevel) starts its cars on PVP_0… at the same places.
        if (OtherTool.GetChildWithName("PVP_0", transform) == null)
        {
            for (int i = 0; i < m_DefaultStartPosCount; i++)
            {
                GameObject PvpPos = new GameObject("PVP_" + i);
                PvpPos.transform.parent = transform;
                PvpPos.transform.localPosition = new Vector3((i % 2 == 0) ? -4f : 4f, 0f, -10f * (i / 2 + 1));
            }
        }
        // A bounty race (GameSceneMainRob.InitLevel) starts the player and the robbers on Rob_0… at the same places.
        if (OtherTool.GetChildWithName("Rob_0", transform) == null)
        {
            for (int i = 0; i < m_DefaultStartPosCount; i++)
            {
                GameObject RobPos = new GameObject("Rob_" + i);
                RobPos.transform.parent = transform;
                RobPos.transform.localPosition = new Vector3((i % 2 == 0) ? -4f : 4f, 0f, -10f * (i / 2 + 1));
            }
        }
        // The start line across the course at the head node, which the cars cross on leaving the grid.
        BoxCollider StartLine = new GameObject("StartLine").AddComponent<BoxCollider>();
        StartLine.transform.parent = transform;
        StartLine.transform.localPosition = Vector3.zero;
        StartLine.transform.localRotation = Quaternion.identity;
        StartLine.isTrigger = true;
        StartLine.size = new Vector3(60f, 10f, 4f);
        StartLine.gameObject.AddComponent<GameStartLine>();
        CreateDefaultLapLine();
        CreateDefaultWalls();
    }

    /// <summary>
    /// The road's side walls the map held (layer "Collider", the track border): one on each side of
    /// every stretch between two nodes, m_DefaultRoadWidth apart. The player's steering assist
    /// measures the road's width to them (GameCarSupple.InitSupply).
    /// </summary>
    private void CreateDefaultWalls()
    {
        int WallLayer = LayerMask.NameToLayer("Collider");
        for (int i = 0; i < m_PathNodeList.Count; i++)
        {
            Vector3 From = m_PathNodeList[i].transform.localPosition;
            Vector3 To = m_PathNodeList[(i + 1) % m_PathNodeList.Count].transform.localPosition;
            Vector3 Side = Vector3.Cross(Vector3.up, To - From).normalized * (m_DefaultRoadWidth * 0.5f);
            for (int j = 0; j < 2; j++)
            {
                GameObject Wall = new GameObject("Wall_" + i + "_" + j);
                Wall.layer = WallLayer;
                Wall.transform.parent = transform;
                Wall.transform.localPosition = (From + To) * 0.5f + (j == 0 ? Side : -Side);
                Wall.transform.localRotation = Quaternion.LookRotation(To - From);
                Wall.AddComponent<BoxCollider>().size = new Vector3(1f, 5f, (To - From).magnitude);
            }
        }
    }

    /// <summary>
    /// The lap line the map held: a trigger across the course just behind the start points, so a
    /// car crosses it at the end of each lap and not on leaving the grid; a car's props trigger
    /// driving through it counts the lap (GamePropsAddLap, GameCarProps.SetTriggerAddLap).
    /// </summary>
    private void CreateDefaultLapLine()
    {
        if (GetComponentInChildren<GamePropsAddLap>() != null)
        {
            return;
        }
        float Angle = -Mathf.Asin(Mathf.Min(1f, 10f * (m_DefaultStartPosCount / 2 + 1) / m_DefaultRadius));
        GameObject LapLine = new GameObject("LapLine");
        LapLine.transform.parent = transform;
        LapLine.transform.localPosition = new Vector3(m_DefaultRadius * (1f - Mathf.Cos(Angle)), 0f, m_DefaultRadius * Mathf.Sin(Angle));
        LapLine.transform.localRotation = Quaternion.Euler(0f, Angle * Mathf.Rad2Deg, 0f);
        // A prop's moving mesh (GamePropsBase.Awake).
        GameObject Mesh = new GameObject("Mesh");
        Mesh.transform.parent = LapLine.transform;
        Mesh.transform.localPosition = Vector3.zero;
        Mesh.AddComponent<MeshFilter>();
        BoxCollider Line = LapLine.AddComponent<BoxCollider>();
        Line.isTrigger = true;
        Line.size = new Vector3(60f, 10f, 4f);
        LapLine.AddComponent<GamePropsAddLap>().m_AddValue = 1;
    }

    /// <summary>
    /// The node closest to Target.
    /// </summary>
    public PathNode GetCloseNode(Transform Target)
    {
        PathNode Close = m_HeadPathNode;
        float CloseDistance = float.MaxValue;
        for (int i = 0; i < m_PathNodeList.Count; i++)
        {
            float Distance = (m_PathNodeList[i].transform.position - Target.position).sqrMagnitude;
            if (Distance < CloseDistance)
            {
                CloseDistance = Distance;
                Close = m_PathNodeList[i];
            }
        }
        return Close;
    }

    public PathNode GetNextSingleNode(PathNode Target)
    {
        if (Target == null || Target.m_NextPathNodeList.Count <= 0)
        {
            return m_HeadPathNode;
        }
        return Target.m_NextPathNodeList[0];
    }

    /// <summary>
    /// Length of LapCount laps of the race line.
    /// </summary>
    public float DistanceByLap(int LapCount)
    {
        return m_LapDistance * LapCount;
    }
}
