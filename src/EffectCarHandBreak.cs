using UnityEngine;

/// <summary>
/// Tyre smoke under a wheel while braking or drifting (GameCarWheel.SetSkidMarks); the emission
/// follows the brake intensity and is scaled by the graphics quality.
/// </summary>
public class EffectCarHandBreak : MonoBehaviour
{
    private ParticleSystem mSmoke;
    private float mMaxEmitRate = 30f;
    private bool mIsShow;

    void Awake()
    {
        mSmoke = GetComponentInChildren<ParticleSystem>();
        StopBreakEffect();
    }

    /// <summary>
    /// Quality 0 (low) has no smoke, 1 half, 2 and above full.
    /// </summary>
    public void SetEmitRate(int TargetQuality)
    {
        mMaxEmitRate = 30f * Mathf.Clamp(TargetQuality, 0, 2) / 2f;
    }

    public void ShowBreakEffect(float Intensity)
    {
        if (mSmoke == null)
        {
            return;
        }
        mSmoke.emissionRate = mMaxEmitRate * Mathf.Clamp01(Intensity);
        if (!mIsShow)
        {
            mIsShow = true;
            mSmoke.Play();
        }
    }

    public void StopBreakEffect()
    {
        mIsShow = false;
        if (mSmoke != null)
        {
            mSmoke.Stop();
        }
    }
}
