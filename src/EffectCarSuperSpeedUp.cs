/*
 * Shows one level of speed-up particles for a type 106 skill on this car. Start caches the
 * children of each node in mEffectNodeList, giving one group per skill level, and hides them all.
 * The activate and deactivate handlers then switch groups through SetIsEnablePartical.
 */
using UnityEngine;
using System.Collections.Generic;
using static GameEvent;

public class EffectCarSuperSpeedUp : Controller {
    //N2特效   节点 仅用一层
    public GameObject[] mEffectNodeList;

    protected   Transform mCurrentTransform;
    //存一下优化用
    protected   List<List<GameObject>> mParticalSpeedUp =   new List<List<GameObject>>();

    void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_ACTIVE_SKILL, OnHandleActiveSpeedUPkill);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INACTIVE_SKILL, OnHandleInActiveSpeedUPkill);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_ACTIVE_SKILL, OnHandleActiveSpeedUPkill);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INACTIVE_SKILL, OnHandleInActiveSpeedUPkill);
    }

    void Start()
    {
        mCurrentTransform   =   transform;

        for (int i = 0; i < mEffectNodeList.Length; ++i)
        {
            List<GameObject> CacheArray =   new List<GameObject>();

            for (int j = 0; j < mEffectNodeList[i].transform.childCount; ++j)
            {
                CacheArray.Add(mEffectNodeList[i].transform.GetChild(j).gameObject);
            }

            mParticalSpeedUp.Add(CacheArray);
        }

        SetIsEnablePartical(false, 0);
    }

    object OnHandleActiveSpeedUPkill(object pSender)
    {
        StructModelSkill TargetValue    =   (StructModelSkill)pSender;
        if (TargetValue.SkillType != 106)
        {
            return  null;
        }

        // Skill events reach every car, so only skills whose mFather is this transform or one of
        // its ancestors are handled.
        if (mCurrentTransform.IsChildOf(TargetValue.mFather) == false)
        {
            return  null;
        }

        SetIsEnablePartical(true, TargetValue.SkillLevel);

        return null;
    }

    object OnHandleInActiveSpeedUPkill(object pSender)
    {
        StructModelSkill TargetValue    =   (StructModelSkill)pSender;
        if (TargetValue.SkillType != 106)
        {
            return  null;
        }

        if (mCurrentTransform.IsChildOf(TargetValue.mFather) == false)
        {
            return  null;
        }

        // Deactivation hides every group, so the level passed here has no effect.
        SetIsEnablePartical(false, TargetValue.SkillLevel);

        return null;
    }

    private void SetIsEnablePartical(bool IsEnable, int Level)
    {
        for (int i = 0; i < mParticalSpeedUp.Count; ++i)
        {
            for (int j = 0; j < mParticalSpeedUp[i].Count; ++j)
            {
                // Group index i belongs to level i + 1. For example, level 2 shows group 1 and
                // hides groups 0 and 2. Level 0, or a level above the group count, leaves every
                // group hidden.
                if (IsEnable && Level - 1 == i)
                {
                    mParticalSpeedUp[i][j].SetActive(true);
                    ParticleSystem TempEffect = mParticalSpeedUp[i][j].GetComponent<ParticleSystem>();
                    if (TempEffect != null)
                    {
                        // Children without a particle system are only activated, not played.
                        TempEffect.Play();
                    }
                }
                else
                {
                    mParticalSpeedUp[i][j].SetActive(false);
                }
            }
        }
    }
}
