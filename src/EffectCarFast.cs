using UnityEngine;

/// <summary>
/// Speed lines around the car: they show from 70% of the top speed on and grow with the nitro level.
/// </summary>
public class EffectCarFast : MonoBehaviour
{
    public ParticleSystem m_FastEffect;

    private bool mIsShow;

    void Awake()
    {
        if (m_FastEffect == null)
        {
            m_FastEffect = GetComponentInChildren<ParticleSystem>();
        }
        StopFastEffect();
    }

    public void ShowFastEffect(float CurrentSpeed, float MaxSpeed, int No2Level)
    {
        if (MaxSpeed <= 0f || CurrentSpeed < MaxSpeed * 0.7f)
        {
            StopFastEffect();
            return;
        }
        if (m_FastEffect == null)
        {
            return;
        }
        m_FastEffect.emissionRate = 20f * (1 + No2Level) * Mathf.Clamp01((CurrentSpeed / MaxSpeed - 0.7f) / 0.3f);
        if (!mIsShow)
        {
            mIsShow = true;
            m_FastEffect.Play();
        }
    }

    public void StopFastEffect()
    {
        mIsShow = false;
        if (m_FastEffect != null)
        {
            m_FastEffect.Stop();
        }
    }
}
