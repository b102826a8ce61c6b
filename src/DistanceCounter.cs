using UnityEngine;

/// <summary>
/// Distance a car has covered on the current lap, measured along the track's path nodes
/// (GameCarPathNode.GetDistance): the distance of the car's close node from the head node plus
/// its way along the segment to the next node. ExterDistance is added after the car has crossed
/// back onto the head node (one lap's length); RestDistance starts a new lap.
/// </summary>
public class DistanceCounter : MonoBehaviour
{
    private GameCarPathNode mCar;
    private float mMaxDistance;

    void Awake()
    {
        mCar = GetComponent<GameCarPathNode>();
    }

    public float GetDistance(float ExterDistance)
    {
        if (mCar == null || mCar.GetClosePathNode() == null || mCar.GetNextPathNode() == null)
        {
            return mMaxDistance;
        }
        PathNode Close = mCar.GetClosePathNode();
        PathNode Next = mCar.GetNextPathNode();
        Vector3 Segment = Next.transform.position - Close.transform.position;
        float Along = Segment.sqrMagnitude > 0f ? Mathf.Clamp(Vector3.Dot(transform.position - Close.transform.position, Segment.normalized), 0f, Segment.magnitude) : 0f;
        float Distance = Close.m_Distance + Along + (Close == PathCrossManager.Singleton().m_HeadPathNode ? ExterDistance : 0f);
        // The distance of a lap never goes back when the car drives backwards.
        mMaxDistance = Mathf.Max(mMaxDistance, Distance);
        return mMaxDistance;
    }

    public void RestDistance()
    {
        mMaxDistance = 0f;
    }
}
