using UnityEngine;

/// <summary>
/// The pick-up trigger of a car (a trigger collider on the car). A prop or tutorial marker it
/// touches gets HitTrigger(this); m_CurrentInfo is the car it belongs to.
/// </summary>
public class GamePropsTrigger : MonoBehaviour
{
    public GameCarBase m_CurrentInfo;

    void Awake()
    {
        if (m_CurrentInfo == null)
        {
            m_CurrentInfo = GetComponentInParent<GameCarBase>();
        }
    }

    void OnTriggerEnter(Collider Info)
    {
        Info.gameObject.SendMessageUpwards("HitTrigger", this, SendMessageOptions.DontRequireReceiver);
    }
}
