/*
 * Fades the car's effect meshes while a type 105 skill runs on this car. Start gives each mesh
 * under the first grandchild its own material and records its original tint and alpha. The event
 * handlers start or stop a countdown taken from the skill's SkillTime, and Update turns what
 * remains of it into an alpha scale.
 */
using UnityEngine;
using System.Collections.Generic;
using static GameEvent;

public class EffectCarNoHurt : Controller {

    public GameObject TargetEffect;

    public Renderer[] cacheRender;

    protected   Transform mCurrentTransform;
    protected   float mOriginTime;
    protected   float mHideTimer;
    protected   bool mIsUpdateTimer;

    protected   List<Color> OriginColor = new List<Color>();
    protected   List<float> OriginAlpha = new List<float>();

    void OnEnable()
    {
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_ACTIVE_SKILL, OnHandleActiveNoHurtSkill);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INACTIVE_SKILL, OnHandleInActiveNoHurtSkill);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_ACTIVE_SKILL, OnHandleActiveNoHurtSkill);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INACTIVE_SKILL, OnHandleInActiveNoHurtSkill);
    }

    void Start()
    {
        mCurrentTransform   =   transform;
        cacheRender = transform.GetChild(0).GetChild(0).GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < cacheRender.Length; ++i)
        {
            // Each renderer gets its own copy of the material so tint changes below affect only
            // this car, not every object sharing the original.
            cacheRender[i].material =   new Material(cacheRender[i].sharedMaterial);
            OriginColor.Add(cacheRender[i].sharedMaterial.GetColor("_TintColor"));
            OriginAlpha.Add(OriginColor[OriginColor.Count - 1].a);
        }

        transform.GetChild(0).gameObject.SetActive(false);
    }

    object OnHandleActiveNoHurtSkill(object pSender)
    {
        StructModelSkill TargetValue    =   (StructModelSkill)pSender;
        if(TargetValue.SkillType != 105)
        {
            return  null;
        }

        // Skill events reach every car, so a skill is handled only if its mFather is this
        // transform or one of its ancestors.
        if (mCurrentTransform.IsChildOf(TargetValue.mFather) == false)
        {
            return  null;
        }

        TargetEffect.SetActive(true);
        mIsUpdateTimer  =   true;
        mOriginTime =   TargetValue.SkillTime;
        mHideTimer  =   TargetValue.SkillTime;

        return  null;
    }

    object OnHandleInActiveNoHurtSkill(object pSender)
    {
        StructModelSkill TargetValue    =   (StructModelSkill)pSender;
        if (TargetValue.SkillType != 105)
        {
            return null;
        }

        if (mCurrentTransform.IsChildOf(TargetValue.mFather) == false)
        {
            return null;
        }
        TargetEffect.SetActive(false);
        mIsUpdateTimer  =   false;

        return null;
    }


    void Update()
    {
        if (mIsUpdateTimer == false)
        {
            return;
        }

        mHideTimer  -=  Time.deltaTime;
        // Once the countdown passes zero the timer stops without another SetAlpha, so the meshes
        // keep their last faded alpha. A SkillTime of 0 ends here on the first frame, before any
        // division by mOriginTime.
        if (mHideTimer < 0.0f)
        {
            mIsUpdateTimer  =   false;
            return;
        }

        // Example: with SkillTime 4 and 1 s elapsed, 3 / 4 = 0.75, so each mesh shows 75% of its
        // recorded alpha.
        SetAlpha(Mathf.Clamp01(mHideTimer / mOriginTime));
    }

    void    SetAlpha(float AlphaValue)
    {
        for (int i = 0; i < cacheRender.Length; ++i)
        {
            // Alpha is scaled from the stored OriginAlpha, not from the current colour, so
            // repeated calls never compound.
            OriginColor[i]  =   new Color(OriginColor[i].r, OriginColor[i].g, OriginColor[i].b, AlphaValue * OriginAlpha[i]);
            cacheRender[i].material.SetColor("_TintColor", OriginColor[i]);
        }
    }
}
