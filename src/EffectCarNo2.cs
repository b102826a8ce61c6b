using UnityEngine;

/// <summary>
/// Exhaust flames of the nitro: one flame object per running nitro stack (m_No2LevelList[0..2]),
/// plus the burst played when a stack is shot.
/// </summary>
public class EffectCarNo2 : MonoBehaviour
{
    public GameObject[] m_No2LevelList = new GameObject[0];
    public ParticleSystem m_ShootEffect;

    private int mCurrentLevel = -1;

    void Awake()
    {
        StopNo2Effect();
    }

    public void ShowNo2Effect(int No2Level)
    {
        if (No2Level == mCurrentLevel)
        {
            return;
        }
        mCurrentLevel = No2Level;
        for (int i = 0; i < m_No2LevelList.Length; i++)
        {
            if (m_No2LevelList[i] != null)
            {
                m_No2LevelList[i].SetActive(i < No2Level);
            }
        }
    }

    public void StopNo2Effect()
    {
        ShowNo2Effect(0);
    }

    public void PlayShootAni()
    {
        if (m_ShootEffect != null)
        {
            m_ShootEffect.Play();
        }
    }
}
