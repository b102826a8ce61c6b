using UnityEngine;

/// <summary>
/// Explosion of a wrecked car or a hit missile: plays every particle system below it again.
/// </summary>
public class EffectCarDestroy : MonoBehaviour
{
    private ParticleSystem[] mEffectList;

    void Awake()
    {
        mEffectList = GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < mEffectList.Length; i++)
        {
            mEffectList[i].Stop();
        }
    }

    public void ShowDestroyEffect()
    {
        if (mEffectList == null)
        {
            mEffectList = GetComponentsInChildren<ParticleSystem>();
        }
        for (int i = 0; i < mEffectList.Length; i++)
        {
            mEffectList[i].Stop();
            mEffectList[i].Play();
        }
    }
}
