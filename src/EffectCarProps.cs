/*
 * Plays a car's pickup effects. Effects that always exist are prefab-assigned particle systems,
 * which are stopped in Awake and replayed on demand. Effects that can overlap come from
 * GetFreeEffect, a pool of instantiated prefabs. Shot effects are also tracked so Update can keep
 * them on the car until they finish playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectCarProps : MonoBehaviour {
    public  ParticleSystem m_EffectPropsNo2;
    //获得金币
    public  GameObject m_EffectPropsGold;
    //获得N2射出
    public  GameObject m_EffectPropsNo2Shoot;
    //获得Hp药水射出
    public  GameObject m_EffectPropsHPShoot;
    //完美维修
    public  ParticleSystem m_EffectPropsFix;
    //重力加速器
    public  ParticleSystem m_EffectPropsSpeedUP;
    //自动驾驶器
    public  ParticleSystem m_EffectPropsAddTime;

    private Transform m_InitNode;

    private List<ParticleSystem> m_EffectGoldList    =   new List<ParticleSystem>();
    private List<ParticleSystem> m_EffectShootNo2List = new List<ParticleSystem>();
    private List<ParticleSystem> mCacheShootEffect  =   new List<ParticleSystem>();
    private List<ParticleSystem> mCacheRemoveShootEffect   =   new List<ParticleSystem>();

    private List<ParticleSystem> m_EffectList        =   new List<ParticleSystem>();


	void Awake()
	{
        m_EffectPropsNo2.Stop();
        m_EffectPropsFix.Stop();
        m_EffectPropsSpeedUP.Stop();
        m_EffectPropsAddTime.Stop();

        m_InitNode  =   transform.FindChild("PropsEffect");
    }

    public void ShowEffectPropsNo2()
    {
        m_EffectPropsNo2.Play();
    }

    public void ShowEffectPropsGold()
    {
        // The pooled particle system is moved under this car at its local origin, so the effect
        // plays at the car's position.
        ParticleSystem TargetEffect =   GetFreeEffect(m_EffectPropsGold);

        TargetEffect.transform.parent       =   transform;
        TargetEffect.transform.localPosition    =   Vector3.zero;
        
        TargetEffect.Play();
    }

    public  void    ShowShootEffectPropsNo2(Vector3 Forward)
    {
        ParticleSystem TempEffect   =   GetFreeEffect(m_EffectPropsNo2Shoot);
        // The pooled particle's parent (the instance root) is placed at the car and turned to face
        // Forward. The particle itself is then tracked so Update can keep it on the car.
        TempEffect.transform.parent.transform.position  =   this.transform.position;
        TempEffect.transform.parent.forward =   Forward.normalized;
        TempEffect.Play();

        mCacheShootEffect.Add(TempEffect);
    }
    //獲得HP药水特效中
    public  void    ShowShootEffectPropsHP(Vector3 Forward)
    {
        ParticleSystem TempEffect   =   GetFreeEffect(m_EffectPropsHPShoot);
        TempEffect.transform.parent.transform.position  =   this.transform.position;
        TempEffect.transform.parent.forward =   Forward.normalized;
        TempEffect.Play();

        mCacheShootEffect.Add(TempEffect);
    }

    void    Update()
    {
        for (int i = 0; i < mCacheShootEffect.Count; ++i )
        {
            // Effects that have finished are collected into a second list and removed after the
            // loop, because removing during the indexed loop would skip the next entry.
            if(mCacheShootEffect[i].isPlaying == false)
            {
                mCacheRemoveShootEffect.Add(mCacheShootEffect[i]);
                continue;
            }
            // Only effects that are still playing follow the car each frame.
            mCacheShootEffect[i].transform.position =   this.transform.position;
        }

        if (mCacheRemoveShootEffect.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < mCacheRemoveShootEffect.Count; ++i)
        {
            mCacheShootEffect.Remove(mCacheRemoveShootEffect[i]);
        }
        mCacheRemoveShootEffect.Clear();
    }



    public void ShowEffectPropsFix()
    {
        m_EffectPropsFix.Play();
    }

    public void ShowEffectPropsSpeedUP()
    {
        m_EffectPropsSpeedUP.Play();
    }

    public void ShowEffectPropsAddTime()
    {
        m_EffectPropsAddTime.Play();
    }

    ParticleSystem  GetFreeGoldEffect()
    {
        for(int i = 0; i < m_EffectGoldList.Count; ++i)
        {
            if(m_EffectGoldList[i].isPlaying == false)
            {
                return  m_EffectGoldList[i];
            }
        }
        m_EffectGoldList.Add((GameObject.Instantiate(m_EffectPropsGold) as GameObject).transform.GetChild(0).GetComponent<ParticleSystem>());
        OtherTool.FixTransformParent(m_InitNode, m_EffectGoldList[m_EffectGoldList.Count - 1].transform.parent);
        return m_EffectGoldList[m_EffectGoldList.Count - 1];
    }

    ParticleSystem GetFreeShoowNo2Effect()
    {
        for (int i = 0; i < m_EffectShootNo2List.Count; ++i)
        {
            if (m_EffectShootNo2List[i].isPlaying == false)
            {
                return m_EffectShootNo2List[i];
            }
        }
        m_EffectShootNo2List.Add((GameObject.Instantiate(m_EffectPropsNo2Shoot) as GameObject).transform.GetChild(0).GetComponent<ParticleSystem>());
        OtherTool.FixTransformParent(transform.parent, m_EffectShootNo2List[m_EffectShootNo2List.Count - 1].transform.parent);
        return m_EffectShootNo2List[m_EffectShootNo2List.Count - 1];
    }

    /// <summary>
    /// Pool entries are matched by name because the list holds particles from different prefabs. A
    /// match must not be playing and must carry the prefab's name.
    /// </summary>
    ParticleSystem  GetFreeEffect(GameObject TargetPrefab)
    {
        for(int i = 0; i < m_EffectList.Count; ++i)
        {
            //这里判断几率方式做一下说明。
            //考虑到预制体的唯一性，目前确认通过名字做区分。
            if(m_EffectList[i].isPlaying == false && m_EffectList[i].name == TargetPrefab.name)
            {
                return m_EffectList[i];
            }
        }
        // The pool stores the particle system on the new instance's first child. The instance root
        // and this object's parent are handed to OtherTool.FixTransformParent.
        m_EffectList.Add((GameObject.Instantiate(TargetPrefab) as GameObject).transform.GetChild(0).GetComponent<ParticleSystem>());
        OtherTool.FixTransformParent(transform.parent, m_EffectList[m_EffectList.Count - 1].transform.parent);
        // The new particle is renamed to the prefab name so the lookup above finds it the next
        // time.
        m_EffectList[m_EffectList.Count - 1].name   =   TargetPrefab.name;
        return m_EffectList[m_EffectList.Count - 1];
    }
}
