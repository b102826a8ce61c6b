using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One node of the race line. m_NextPathNodeList holds the nodes that follow it (more than one at
/// a fork, where a PathCrossCollider picks the branch); m_Distance is the length of the race line
/// from the head node to this node, filled in by PathCrossManager.
/// </summary>
public class PathNode : MonoBehaviour
{
    public List<PathNode> m_NextPathNodeList = new List<PathNode>();

    [HideInInspector]
    public float m_Distance;

    /// <summary>
    /// The node Offset steps ahead, following the first branch at every fork.
    /// </summary>
    public PathNode GetNextNodeOffset(int Offset)
    {
        PathNode Target = this;
        for (int i = 0; i < Offset && Target.m_NextPathNodeList.Count > 0; i++)
        {
            Target = Target.m_NextPathNodeList[0];
        }
        return Target;
    }

    /// <summary>
    /// True when Target directly follows this node.
    /// </summary>
    public bool IsChild(PathNode Target)
    {
        return m_NextPathNodeList.Contains(Target);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        for (int i = 0; i < m_NextPathNodeList.Count; i++)
        {
            if (m_NextPathNodeList[i] != null)
            {
                Gizmos.DrawLine(transform.position, m_NextPathNodeList[i].transform.position);
            }
        }
    }
}
