using UnityEngine;

/// <summary>
/// The pick-up trigger of a car (a trigger collider on the car). A prop or tutorial marker it
/// touches gets HitTrigger(this), the lap line (GamePropsAddLap) HitTrigger with the car's own
/// object; m_CurrentInfo is the car it belongs to.
/// </summary>
public class GamePropsTrigger : MonoBehaviour
{
    [HideInInspector]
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
        if (Info.GetComponent<GamePropsAddLap>() != null)
        {
            if (m_CurrentInfo != null)
            {
                Info.gameObject.SendMessage("HitTrigger", m_CurrentInfo.gameObject, SendMessageOptions.DontRequireReceiver);
            }
            return;
        }
        Info.gameObject.SendMessageUpwards("HitTrigger", this, SendMessageOptions.DontRequireReceiver);
    }
}
