using UnityEngine;

/// <summary>
/// Trigger at a fork of the race line: a car driving through it takes m_NextPathNode as its next
/// node (GameCarCollider.OnTriggerEnter).
/// </summary>
public class PathCrossCollider : MonoBehaviour
{
    public PathNode m_NextPathNode;
}
