using UnityEngine;

/// <summary>
/// Destroys a one-shot UI or scene effect once its particles have played out (at least m_LifeTime
/// seconds, or the longest particle system's duration).
/// </summary>
public class EffectAutoDestroy : MonoBehaviour
{
    public float m_LifeTime = 2f;

    /// <summary>
    /// The life time as the screens set it right after adding the component, before Start reads it.
    /// </summary>
    public float TimeOut { get { return m_LifeTime; } set { m_LifeTime = value; } }

    void Start()
    {
        float LifeTime = m_LifeTime;
        ParticleSystem[] EffectList = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < EffectList.Length; i++)
        {
            LifeTime = Mathf.Max(LifeTime, EffectList[i].duration);
        }
        Destroy(gameObject, LifeTime);
    }
}
