/*
 * Moves this object around its parent GameCarPlayer. An offset distance drifts toward a random
 * target, a new target is chosen once within 2 units, and the position eases toward the path
 * manager's point at that distance between the car's closest index and the next.
 */
using UnityEngine;

public class TestAttackRandomPos : MonoBehaviour
{
    float CurrentDistance = 0f;
    float TargetDistance = 0f;
    GameCarPlayer m_Father;
	// Use this for initialization
	void Start () 
    {
        InitTargetDistance();
        m_Father = transform.parent.GetComponent<GameCarPlayer>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Steps 20 units per second toward the target; the sign of the gap picks the direction.
        CurrentDistance += (TargetDistance - CurrentDistance > 0f ? Time.deltaTime : -Time.deltaTime) * 20f;
        if(Mathf.Abs(TargetDistance - CurrentDistance) < 2f)
        {
            InitTargetDistance();
        }
        transform.position = Vector3.Lerp(transform.position,
            GameSceneCenterPathManager.Singleton().GetAroundPosWithDistance(m_Father.mCurrentClosetIndex, m_Father.mCurrentClosetIndex + 1,m_Father.transform.position,CurrentDistance, 10f), Time.deltaTime * 5f);

	}

    void InitTargetDistance()
    {
        // Integer Random.Range excludes 80, so targets run from -40 to 39.
        TargetDistance = Random.Range(0, 80) - 40;
    }

}
