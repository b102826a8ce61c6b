using UnityEngine;

/// <summary>
/// Sparks of a car: a burst where it hits something, and a friction trail while it scrapes along a
/// wall or another car (strength by speed, pointing away from the contact).
/// </summary>
public class EffectCarCollider : MonoBehaviour
{
    public ParticleSystem m_ColliderEffect;
    public ParticleSystem m_FrictionEffect;

    private bool mIsFriction;

    void Awake()
    {
        if (m_ColliderEffect != null)
        {
            m_ColliderEffect.Stop();
        }
        StopFrictionEffect();
    }

    public void ShowColliderEffect(Vector3 ContactPoint)
    {
        if (m_ColliderEffect == null)
        {
            return;
        }
        m_ColliderEffect.transform.position = ContactPoint;
        m_ColliderEffect.Play();
    }

    public void ShowFrictionEffect(float MoveSpeed, Vector3 ContactPoint, Vector3 ContactNormal)
    {
        if (m_FrictionEffect == null)
        {
            return;
        }
        m_FrictionEffect.transform.position = ContactPoint;
        m_FrictionEffect.transform.LookAt(ContactPoint + ContactNormal);
        m_FrictionEffect.emissionRate = Mathf.Clamp(MoveSpeed, 0f, 200f);
        if (!mIsFriction)
        {
            mIsFriction = true;
            m_FrictionEffect.Play();
        }
    }

    public void StopFrictionEffect()
    {
        mIsFriction = false;
        if (m_FrictionEffect != null)
        {
            m_FrictionEffect.Stop();
        }
    }
}
