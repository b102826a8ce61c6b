using UnityEngine;

/// <summary>
/// The points of a boss car its missiles fly at (its children, in order). An index past the last
/// point wraps round; a boss without children is hit at its own position.
/// </summary>
public class BossAttackPoint : MonoBehaviour
{
    public Transform GetTargetPoint(int Index)
    {
        if (transform.childCount == 0)
        {
            return transform;
        }
        return transform.GetChild(Index % transform.childCount);
    }
}
