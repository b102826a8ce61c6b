/*
 * Keeps a list of active skills for each car; these skills drive speed, N2 and HP effects. Start
 * loads permanent skills from the configured model IDs and folds several N2 skills into fields
 * once. On each UpdateCar, timed skills count down, expired ones are removed with an inactive
 * event, and HP and N2 regeneration are applied. Skills are added or refreshed through SetOwnSkill
 * and removed with RemoveTargetSkill. The lookup methods feed the speed caps, the damage immunity
 * and the crash checks. GetNextMoveSpeedValue picks one speed rule per frame in a fixed priority
 * order.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameCarSkill : GameCarCollider
{
    private int m_SuperSpeedSkillLevel = 1;

    /// <summary>
    /// Only SetOwnSkill adds entries, and it refreshes an existing type instead of adding it twice,
    /// so each type appears at most once.
    /// </summary>
    private List<StructModelSkill> mSkillList = new List<StructModelSkill>();
    /// <summary>
    /// Scratch list so that expired skills are removed after the scan rather than during it; it is
    /// cleared after each use.
    /// </summary>
    private List<StructModelSkill> mCacheRemoveList = new List<StructModelSkill>();

    private int m_CurrentSkill;
    protected uint[] m_CurrentModelID;

    public override void Start()
    {
        base.Start();

        // Without model IDs no skills are loaded, and the N2 adjustments below are skipped as
        // well.
        if (m_CurrentModelID == null || m_CurrentModelID.Length <= 0)
        {
            return;
        }

        //加入技能信息
        for (int i = 0; i < m_CurrentModelID.Length; i++)
        {
            ModelConfigInfo mModelInfo = DataConfigModel.Singleton().GetModelConfigInfo(m_CurrentModelID[i]);

            // A missing config is logged and skipped; the remaining IDs still load.
            if (mModelInfo == null)
            {
                Debug.LogError("m_ModelInfo = null , m_CurrentModelID:" + m_CurrentModelID[i]);
                continue;
            }

            // A duration of -1 makes the skill permanent, since only positive times count down.
            SetOwnSkill((int)mModelInfo.skill_Type, mModelInfo.skill_Value, -1);
        }

        //修正N2
        if (GetIsOwnSkill(DataModelSkill.EModelSkill.eN2InitSpeedUP))
        {
            // Runs after all skills are loaded, so the initial N2 bonus is added to the current
            // value exactly once.
            SetNo2(mNo2Value + GetSkillValue(DataModelSkill.EModelSkill.eN2InitSpeedUP), ERecoverNo2.Init);
        }

        if (GetIsOwnSkill(DataModelSkill.EModelSkill.ePowerRideN2Recover))
        {
            // Example: N2O_Recover 10 with a skill value of 50 gives mAddDriftNo2Value 5.
            mAddDriftNo2Value = mParameter.m_Info.N2O_Recover * GetSkillValue(DataModelSkill.EModelSkill.ePowerRideN2Recover) / 100.0f;
        }

        if (GetIsOwnSkill(DataModelSkill.EModelSkill.ePowerRideN2StrengthPlus))
        {
            mAddNo2TimeValue = GetSkillValue(DataModelSkill.EModelSkill.ePowerRideN2StrengthPlus);
        }

        if (GetIsOwnSkill(DataModelSkill.EModelSkill.ePowerRideN2StrengthPlusMin))
        {
            // These skill values are percentages, so 25 becomes 0.25.
            mAddNo2TimeValueLevel_1 = GetSkillValue(DataModelSkill.EModelSkill.ePowerRideN2StrengthPlusMin) / 100.0f;
        }

        if (GetIsOwnSkill(DataModelSkill.EModelSkill.ePowerRideN2StrengthPlusMedium))
        {
            mAddNo2TimeValueLevel_2 = GetSkillValue(DataModelSkill.EModelSkill.ePowerRideN2StrengthPlusMedium) / 100.0f;
        }

        if (GetIsOwnSkill(DataModelSkill.EModelSkill.ePowerRideN2StrengthPlusMax))
        {
            mAddNo2TimeValueLevel_3 = GetSkillValue(DataModelSkill.EModelSkill.ePowerRideN2StrengthPlusMax) / 100.0f;
        }
    }

    public float GetInitNo2Value()
    {
        // An absent skill contributes 0, which leaves just the base N2 amount.
        return (GetIsOwnSkill(DataModelSkill.EModelSkill.eN2InitSpeedUP) ?
                GetSkillValue(DataModelSkill.EModelSkill.eN2InitSpeedUP) : 0) + mParameter.GetNo2();
    }

    protected override void UpdateCar(float DeltaTime)
    {
        base.UpdateCar(DeltaTime);

        UpdateSkill(DeltaTime);
    }

    //技能
    //DataModelsSkill.xml
    protected void UpdateSkill(float DeltaTime)
    {
        //消除无效技能，更新技能持续时间
        UpdateRefreshSkill(DeltaTime);

        //生命值自动恢复
        if (GetIsOwnSkill(17))
        {
            // Expiry runs first, so a skill that times out this frame heals nothing. Skill type 17
            // adds its value per second: a value of 5 over DeltaTime 0.02 adds 0.1 HP.
            SetHP(mHP + DeltaTime * GetSkillValue(17));
        }

        //氮气自动恢复
        if (GetIsOwnSkill(DataModelSkill.EModelSkill.eN2AutoRevert))
        {
            SetNo2(mNo2Value + DeltaTime * GetSkillValue(DataModelSkill.EModelSkill.eN2AutoRevert), ERecoverNo2.Skill);
        }
    }

    //用的接口
    protected void SetOwnSkill(int TargetSkillType, float TaegetValue, float TargetTime = -1)
    {
        //重新设置
        for (int i = 0; i < mSkillList.Count; i++)
        {
            // An existing entry is updated in place and the method returns early, so no activation
            // event is sent again; this overload keeps the old level.
            if (mSkillList[i].SkillType == TargetSkillType)
            {
                mSkillList[i].SkillTime = TargetTime;
                mSkillList[i].SkillEffect = TaegetValue;
                return;
            }
        }

        //新增加
        mSkillList.Add(new StructModelSkill(TargetSkillType, TaegetValue, mCurrentTransform, TargetTime));

        // Only new Invincible or SuperSpeedUP entries send the activation event, and the event
        // carries the stored entry.
        if (TargetSkillType == DataModelSkill.EModelSkill.eInvincible ||
            TargetSkillType == DataModelSkill.EModelSkill.eSuperSpeedUP)
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_ACTIVE_SKILL, mSkillList[mSkillList.Count - 1]);
        }
    }

    //重载函数，增加技能级别
    protected void SetOwnSkill(int TargetSkillType, int TargetLevel, float TaegetValue, float TargetTime = -1)
    {
        //重新设置
        for (int i = 0; i < mSkillList.Count; i++)
        {
            if (mSkillList[i].SkillType == TargetSkillType)
            {
                mSkillList[i].SkillTime = TargetTime;
                mSkillList[i].SkillEffect = TaegetValue;
                // Unlike the other overload, a refresh here also replaces the level.
                mSkillList[i].SkillLevel = TargetLevel;
                return;
            }
        }

        //新增加
        mSkillList.Add(new StructModelSkill(TargetSkillType, TargetLevel, TaegetValue, mCurrentTransform, TargetTime));

        if (TargetSkillType == DataModelSkill.EModelSkill.eInvincible ||
            TargetSkillType == DataModelSkill.EModelSkill.eSuperSpeedUP)
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_ACTIVE_SKILL, mSkillList[mSkillList.Count - 1]);
        }
    }

    protected override float GetNextMoveSpeedValue(float DeltaTime, float CurrenMoveSpeed)
    {
        float ReValue = CurrenMoveSpeed;

        // The branches exclude each other and are checked in order: throttle off, fixed limit,
        // space, over the cap, N2 or super speed, then auto throttle. If none applies, the speed
        // comes back unchanged.
        if (!mIsEnableThrottle)
        {
            ReValue = 0;
            // Turning the throttle off also zeroes the rigidbody's linear and angular velocity.
            mRigidBody.velocity *= 0.0f;
            mRigidBody.angularVelocity *= 0.0f;
        }
        else if (mLimitSpeed >= 0)
        {
            // Any non-negative mLimitSpeed overrides every later rule.
            ReValue = mLimitSpeed;
        }
        else if (mIsSpace)
        {
            ReValue = GetSpaceSpeed(ReValue);
            ReValue -= mParameter.GetExternSpaceSpeed() * DeltaTime;
            ReValue = Mathf.Clamp(ReValue, 0.0f, mRealMaxSpeed);

            // Speeds below 2 snap to 0, which brings the car to a full stop.
            if (ReValue < 2.0f)
            {
                ReValue = 0;
            }
        }
        else if (ReValue > mRealMaxSpeed)
        {
            // Above the cap, speed eases back toward mRealMaxSpeed at a rate of DeltaTime ×
            // mNo2SpeedResume instead of being clamped.
            ReValue = Mathf.Lerp(ReValue, mRealMaxSpeed, DeltaTime * mNo2SpeedResume);
        }
        else if (GetIsRunNo2() || GetIsOwnSkill(DataModelSkill.EModelSkill.eSuperSpeedUP))
        {
            // Speed is converted to a time with GetTimeWithSpeed, advanced by DeltaTime and
            // converted back; the boosts are then added per second and the result is capped.
            ReValue = mParameter.GetSpeedWithTime(mParameter.GetTimeWithSpeed(ReValue) + DeltaTime);
            ReValue += (GetSuperSpeedUP() + mParameter.GetNo2SpeedUp(0) + mOverTakeSpeedAdd) * DeltaTime;
            ReValue = Mathf.Clamp(ReValue, 0.0f, mRealMaxSpeed);
        }
        else if (mIsAutoThrottle && ReValue < mRealMaxSpeed)
        {
            float TempValue = ReValue;
            ReValue = mParameter.GetSpeedWithTime(Mathf.Clamp(mParameter.GetTimeWithSpeed(ReValue) + DeltaTime, 0, 27.0f));
            ReValue += GetSuperSpeedUP() * DeltaTime;
            // The gain is at least ReValue / 1990, about 0.05 at speed 100, so speed keeps
            // creeping up even where the curve, whose time is capped at 27, stops rising.
            ReValue = TempValue + Mathf.Clamp(ReValue - TempValue, ReValue / 199.0f * 0.1f, 999.0f);
            ReValue = Mathf.Clamp(ReValue, 0.0f, mRealMaxSpeed);
        }

        return ReValue;
    }

    protected override float GetSuperSpeedUP()
    {
        // Returns 0 when the skill is absent, so this adds no boost then.
        return GetSkillValue(DataModelSkill.EModelSkill.eSuperSpeedUP);
    }

    //获取是否拥有技能
    public bool GetIsOwnSkill(int TargetSkill)
    {
        // These lookups scan the list linearly and use the first match; the value and level
        // lookups below return 0 for an absent skill.
        for (int i = 0; i < mSkillList.Count; i++)
        {
            if (mSkillList[i].SkillType == TargetSkill)
            {
                return true;
            }
        }

        return false;
    }

    //获取技能值
    protected float GetSkillValue(int TargetSkill)
    {
        for (int i = 0; i < mSkillList.Count; i++)
        {
            if (mSkillList[i].SkillType == TargetSkill)
            {
                return mSkillList[i].SkillEffect;
            }
        }

        return 0;
    }

    //获取技能级别
    protected int GetSkillLevel(int TargetSkill)
    {
        for (int i = 0; i < mSkillList.Count; i++)
        {
            if (mSkillList[i].SkillType == TargetSkill)
            {
                return mSkillList[i].SkillLevel;
            }
        }

        return 0;
    }

    //获取是否不受伤害
    public bool GetIsOwnSkill_NoHurt()
    {
        // N2 level 2 or higher, or Invincible, prevents damage.
        return GetNo2Level() >= 2 || GetIsOwnSkill(DataModelSkill.EModelSkill.eInvincible);
    }

    //获取是否不受伤害
    public bool GetIsOwnSkill_NPCNoHurt()
    {
        // The NPC check also counts SuperSpeedUP.
        return GetNo2Level() >= 2 || GetIsOwnSkill(DataModelSkill.EModelSkill.eInvincible) ||
                           GetIsOwnSkill(DataModelSkill.EModelSkill.eSuperSpeedUP);
    }

    //获取是否当撞击
    public bool GetIsOwnSkill_Crashed()
    {
        // Crash power needs N2 level 3 or SuperSpeedUP.
        return GetNo2Level() >= 3 || GetIsOwnSkill(DataModelSkill.EModelSkill.eSuperSpeedUP);
    }

    protected override void InitMaxSpeed()
    {
        mMaxSpeed = mParameter.GetMaxSpeed() * GetSpeedDecayWithHP();

        // SuperSpeedUP uses the level-3 N2 cap, whatever the actual N2 level.
        if (GetIsRunNo2() || GetIsOwnSkill(DataModelSkill.EModelSkill.eSuperSpeedUP))
        {
            mRealMaxSpeed = mParameter.GetNo2MaxSpeed(GetIsOwnSkill(DataModelSkill.EModelSkill.eSuperSpeedUP) ? 3 : GetNo2Level());
        }
        else
        {
            mRealMaxSpeed = mMaxSpeed;
        }
    }

    //更新刷新类型技能
    private void UpdateRefreshSkill(float DeltaTime)
    {
        for (int i = 0; i < mSkillList.Count; i++)
        {
            // Times that are not positive, such as the default -1, never count down, so those
            // skills last until removed explicitly. A time of 3 with DeltaTime 0.5 expires on the
            // sixth update.
            if (mSkillList[i].SkillTime > 0)
            {
                mSkillList[i].SkillTime -= DeltaTime;

                //当前技能超时处理
                if (mSkillList[i].SkillTime <= 0)
                {
                    mCacheRemoveList.Add(mSkillList[i]);
                }
            }
        }

        if (mCacheRemoveList.Count <= 0)
        {
            return;
        }

        //结束技能
        for (int i = 0; i < mCacheRemoveList.Count; i++)
        {
            // Each expired skill sends an inactive event and is then removed by reference.
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INACTIVE_SKILL, mCacheRemoveList[i]);
            mSkillList.Remove(mCacheRemoveList[i]);
        }

        mCacheRemoveList.Clear();
    }

    public void RemoveTargetSkill(int SkillType)
    {
        // Only the first matching entry is removed; an absent type does nothing and sends no
        // event.
        for (int i = 0; i < mSkillList.Count; i++)
        {
            if (mSkillList[i].SkillType == SkillType)
            {
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INACTIVE_SKILL, mSkillList[i]);
                mSkillList.RemoveAt(i);
                return;
            }
        }
    }
}

/// <summary>
/// A reference type, so writing fields through mSkillList[i] changes the stored entry.
/// </summary>
public class StructModelSkill
{
    public int SkillType;
    public int SkillLevel;
    public float SkillEffect;
    public float SkillTime;
    public Transform mFather;

    /// <summary>
    /// Leaves SkillLevel at 0, so GetSkillLevel reports 0 for skills added this way.
    /// </summary>
    public StructModelSkill(int TargetType, float TargetValue, Transform Target, float TargetTime = -1)
    {
        SkillType = TargetType;
        SkillEffect = TargetValue;
        SkillTime = TargetTime;
        mFather = Target;
    }

    public StructModelSkill(int TargetType, int TargetLevel, float TargetValue, Transform Target, float TargetTime = -1)
    {
        SkillType = TargetType;
        SkillEffect = TargetValue;
        SkillTime = TargetTime;
        mFather = Target;
        SkillLevel = TargetLevel;
    }
}
