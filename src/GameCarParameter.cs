/*
 * Builds a race car's stats by adding together a configured base and bonuses from main parts, sub
 * parts, fleet skills, runes, driver level and paint. InitWithConfig loads the config row and
 * player data, then runs each Apply method; each Apply method zeroes and re-sums only its own
 * bonus fields. InitParameter then combines every source into cached totals, which the getters
 * return. After any Apply call, InitParameter must run before the totals change. Speeds follow a
 * base-10 log curve over time: GetSpeedWithTime maps seconds to speed, and GetTimeWithSpeed
 * inverts it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏内使用到的赛车参数
/// </summary>
[System.Serializable]
public class GameCarParameter
{

    public uint mCarID; // 赛车车身ID

    public float mMaxHP = 100; // 赛车血量上限

    /// <summary>
    /// These base values are copied from the config row in InitWithConfig. InitParameter adds each
    /// bonus group below to them and never writes back to them.
    /// </summary>
    public float mAcceleration; // 一阶段加速度
    public float mAccelerationFactor; // 二阶段加速度
    private float mTmpAcceleration; // 临时加速度
    private float mTmpAccelerationFactor; // 临时加速度
    private float mAddMainAcceleration; // 主配件加算 加速度
    private float mAddMainAccelerationFactor; // 主配件加算 加速度偏移量
    private float mAddMainMaxHP; // 主配件加算 血量上限
    private float mAddMainNo2MaxValue; // 主配件加算 最大N2O储存量
    private float mAddMainNo2MaxSpeedUp; // 主配件加算 最高速度提升
    private float mAddMainNo2SpeedUp; // 主配件加算 No2提升速度
    private float mAddMainNo2MaxSpeedUp_Other; // 主配件加算 外部加速度提升
    private float mAddMainMorale; // 主配件加算 Morale

    public float mNo2MaxValue = 1000; // 赛车N2O储存量
    public float mNo2MaxSpeedUp = 0.3f; // 赛车最高速度提升
    public float mNo2SpeedUp = 10; // 赛车N2O提升速度

    private float mAddSubAcceleration; // 附属配件加算 加速度
    private float mAddSubAccelerationFactor; // 附属配件加算 加速度
    private float mAddSubMaxHP; // 附属配件加算 血量上限
    private float mAddSubNo2MaxValue; // 附属配件加算 最大N2O储存量
    private float mAddSubNo2MaxSpeedUp; // 附属配件加算 最高速度提升
    private float mAddSubNo2SpeedUp; // 附属配件加算 No2提升速度
    private float mAddSubMorale; // 附属配件加算 morale

    private float mAddFleetSkillAcceleration; // 车队技能加算 加速度
    private float mAddFleetSkillAccelerationFactor; // 车队技能加算 加速度
    private float mAddFleetSkillMaxHP; // 车队技能加算 血量上限
    private float mAddFleetSkillNo2MaxValue; // 车队技能加算 最大N2O储存量
    private float mAddFleetSkillNo2MaxSpeedUp; // 车队技能加算 最高速度提升
    private float mAddFleetSkillNo2SpeedUp; // 车队技能加算 No2提升速度
    private float mAddFleetSkillNo2MaxSpeedUp_Other; // 车队技能加算 最高速度提升

    private float mAddRuneAcceleration; // 符文加算 加速度
    private float mAddRuneAccelerationFactor; // 符文加算 加速度
    private float mAddRuneMaxHP; // 符文加算 血量上限
    private float mAddRuneNo2MaxValue; // 符文加算 最大N2O储存量
    private float mAddRuneNo2MaxSpeedUp; // 符文加算 最高速度提升
    private float mAddRuneNo2SpeedUp; // 符文加算 No2提升速度
    private float mAddRuneNo2MaxSpeedUp_Other; // 符文加算 最高速度提升
    private float mNo2RuneAddNo2MaxSpeedUp_Other_2; // 符文加算 L2额外加速
    private float mNo2RuneAddNo2MaxSpeedUp_Other_3; // 符文加算 L3额外加速
    private float mAddRuneNo2DriftRecoverValue; // 符文加算 N2O回复量


    private float mAddCharacterSkillAcceleration; // 车手等级加算 加速度
    private float mAddCharacterSkillAccelerationFactor; // 车手等级加算 加速度偏移量
    private float mAddCharacterSkillNo2MaxValue; // 车手等级加算 最大N2O储存量
    private float mAddCharacterSkillNo2MaxSpeedUp; // 车手等级加算 最高速度提升
    private float mAddCharacterSkillNo2SpeedUp; // 车手等级加算 No2提升速度
    private float mAddCharacterSkillMorale; // 车手等级加算 morale

    private float mAddPaintAcceleration; // 涂装加算 加速度
    private float mAddPaintAccelerationFactor; // 涂装加算 加速度偏移量
    private float mAddPaintMaxHP; // 涂装加算 血量上限
    private float mAddPaintNo2MaxValue; // 涂装加算 最大N2O储存量
    private float mAddPaintNo2MaxSpeedUp; // 涂装加算 最高速度提升
    private float mAddPaintNo2SpeedUp; // 涂装加算 No2提升速度
    private float mAddPaintNo2MaxSpeedUp_Other; // 涂装加算 外部加速度


    private float mTmpMaxHP = 100; // 临时血量上限
    private float mTmpNo2MaxValue = 1000; // 临时N2O储存量上限
    private float mTmpNo2MaxSpeedUp = 0.3f; // 临时N2O最高速度提升
    private float mTmpNo2SpeedUp = 10; // 临时N2O提升速度


    

    /// <summary>
    /// 车队技能外加加速度
    /// </summary>
    public float mNo2AddSpeedLevel_2;

    /// <summary>
    /// 车队技能外加加速度
    /// </summary>
    public float mNo2AddSpeedLevel_3;

    /// <summary>
    /// 车子自带L2加速度
    /// </summary>
    public float mCarNo2AddSpeedLevel_2;

    /// <summary>
    /// 车子自带L3加速度
    /// </summary>
    public float mCarNo2AddSpeedLevel_3;

    /// <summary>
    /// 飘移过弯平稳度
    /// </summary>
    public float mNormalRotateDecayFactor;

    /// <summary>
    /// 飘移过弯平稳度
    /// </summary>
    public float mDriftRotateDecayFactor;

    /// <summary>
    /// 飘移过弯最大偏移量
    /// </summary>
    public float mMaxNormalRotateDecay;

    /// <summary>
    /// 飘移过弯最大偏移量
    /// </summary>
    public float mMaxDriftRotateDecay;

    
    /// <summary>
    /// Config row for mCarID, set first in InitWithConfig. Most getters and InitParameter read it,
    /// so it must be set before any of them is called.
    /// </summary>
    public CarConfigInfo m_Info;

    /// <summary>
    /// Player data for the car. It stays null until InitWithConfig receives a non-null Info, and
    /// the Update methods return early while it is null.
    /// </summary>
    public DataCarInfo m_Data;

    /// <summary>
    /// Cached totals written by InitParameter and read through the private float properties further
    /// down. The collider value is written only by ApplyFleetSkill.
    /// </summary>
    private CodeStage.ObscuredFloat mCacheCarMaxSpeed = 0;
    private CodeStage.ObscuredFloat mCacheCarLimitSpeed = 0;
    private CodeStage.ObscuredFloat mCacheCarAcceleration = 0;
    private CodeStage.ObscuredFloat mCacheCarAccelerationFactor = 0;
    private CodeStage.ObscuredFloat mCacheCarMaxHP = 0;
    private CodeStage.ObscuredFloat mCacheCarNo2 = 0;
    private CodeStage.ObscuredFloat mCacheCarMaxNo2 = 0;
    private CodeStage.ObscuredFloat mCacheCarNo2MaxSpeedUP = 0;
    private CodeStage.ObscuredFloat mCacheColliderSubSpeed = 0;
    /// <summary>
    /// Unclamped sum of fleet-skill Impact[0] values, kept apart from the clamped collider value
    /// and returned for display.
    /// </summary>
    private float mCacheShowColliderSubSpeed = 0;
    private CodeStage.ObscuredFloat mCacheCarNo2MaxSpeed = 0;
    private CodeStage.ObscuredFloat mCacheCarNo2SpeedUP = 0;

    /// <summary>
    /// 赛车每档速度
    /// </summary>
    public List<float> mGearsSpeedList = new List<float>();

    /// <summary>
    /// 占比系数
    /// </summary>
    public float m_PropertyFactor = 1f;
    

    /// <summary>
    /// Keyed by slot index 0..n-1 so the Apply loops can index by key count. Each unit is built
    /// with slot number index+1.
    /// </summary>
    public Dictionary<uint, GameCarMainUnit> mMainUnitList = new Dictionary<uint, GameCarMainUnit>();

    public Dictionary<uint, GameCarSubUnit> mSubUnitList = new Dictionary<uint, GameCarSubUnit>();

    /// <summary>
    /// Replaced by SetTeamSkillLevel. Only ApplyFleetSkill reads it.
    /// </summary>
    public List<FleetSkillConfigInfo> mFleetSkillList = new List<FleetSkillConfigInfo>();

    public List<MysticUnitCfgInfo> mRuneList = new List<MysticUnitCfgInfo>();

    /// <summary>
    /// Rebuilt by InitCarBuff from the buff config table whenever the lowest main-part level may
    /// have changed.
    /// </summary>
    public List<UpdateBuffConfigInfo> mCarBuffList = new List<UpdateBuffConfigInfo>();

    /// <summary>
    /// Resolves the config row, sets base stats, builds the gear speed table, then loads parts,
    /// paint and buffs. PropertyFactor scales the totals listed at m_PropertyFactor.
    /// IsApplyCarPaint false leaves the paint bonuses at their current values.
    /// </summary>
    public void InitWithConfig(uint ID, DataCarInfo Info, int CharacterLevel = 0, float PropertyFactor = 1f, bool IsApplyCarPaint = true)
    {
        m_Info = DataConfigCar.Singleton().getCarConfigInfo(ID);
        mCarID = ID;
        mAcceleration = m_Info.Acceleration;            // 加速度
        mAccelerationFactor = m_Info.AccelerationDecay;       // 加速度偏移量
        mNo2SpeedUp = m_Info.N2OAccelerationUp;           // N2O加速度
        mNo2MaxSpeedUp = m_Info.N2OMaxSpeedUp;           // N2O加速度
        mNo2MaxValue = m_Info.N2O;                // N2O储存量
        m_PropertyFactor = PropertyFactor;

        // When Ope_Param or Ex_N2O_MaxSp is too short, each field keeps its current value, which
        // on a fresh instance is the float default 0.
        mMaxNormalRotateDecay = m_Info.Ope_Param.Length > 0 ? m_Info.Ope_Param[0] : mMaxNormalRotateDecay; // 转弯力不足偏移量
        mMaxDriftRotateDecay = m_Info.Ope_Param.Length > 1 ? m_Info.Ope_Param[1] : mMaxDriftRotateDecay; // 转弯力不足偏移量
        mCarNo2AddSpeedLevel_2 = m_Info.Ex_N2O_MaxSp.Length > 0 ? m_Info.Ex_N2O_MaxSp[0] : mCarNo2AddSpeedLevel_2; // L2额外加速
        mCarNo2AddSpeedLevel_3 = m_Info.Ex_N2O_MaxSp.Length > 1 ? m_Info.Ex_N2O_MaxSp[1] : mCarNo2AddSpeedLevel_3; // L3额外加速
        mNormalRotateDecayFactor = m_Info.Ope_Param.Length > 2 ? m_Info.Ope_Param[2] : mNormalRotateDecayFactor; // 过弯衰减
        mDriftRotateDecayFactor = m_Info.Ope_Param.Length > 3 ? m_Info.Ope_Param[3] : mDriftRotateDecayFactor; // 过弯衰减
        
        // Leading 0 makes the first gear start from standstill.
        mGearsSpeedList.Add(0);
        // InitParameter runs here so that GetMaxSpeed in the loop reflects the base acceleration
        // plus whatever bonus fields are set at this moment. Part and paint bonuses are applied
        // later and do not change the gear table.
        InitParameter();
        for (int i = 0; i < m_Info.Gear_Num; i++)
        {
            // Example: max speed 200 and Gear {0.3, 0.6, 1.0} give the list [0, 60, 120, 200].
            mGearsSpeedList.Add(GetMaxSpeed() * m_Info.Gear[i]);
        }

        mMaxHP = m_Info.Hp;                             // 血量
        // Recomputes the totals so the config HP just set replaces the default 100.
        InitParameter();
        // An empty list zeroes all fleet-skill bonuses and both collider values before any parts
        // are loaded.
        SetTeamSkillLevel(new List<FleetSkillConfigInfo>());
        // Driver-level bonuses are stored after the last InitParameter call. They reach the totals
        // at the InitParameter call inside the Info branch, or at the next later call when Info is
        // null.
        if (CharacterLevel > 0)
        {
            DriverLvConfigInfo tmpInfo = DataConfigDriverLv.Singleton().GetConfigInfoByLv((uint)CharacterLevel);
            if (tmpInfo != null)
            {
                mAddCharacterSkillAcceleration = tmpInfo.AccelerationAdd;
                mAddCharacterSkillAccelerationFactor = tmpInfo.AccelerationDecayAdd;
                mAddCharacterSkillNo2MaxValue = tmpInfo.N2OAdd;
                mAddCharacterSkillNo2MaxSpeedUp = tmpInfo.N2OMaxSpeedUpAdd;
                mAddCharacterSkillNo2SpeedUp = tmpInfo.N2OAccelerationUpAdd;
                mAddCharacterSkillMorale = tmpInfo.Morale_0;
            }
        }

        // Any exception thrown in this block ends the method without rethrowing, so the remaining
        // steps, including buff setup, do not run.
        try
        {
            if (Info != null)
            {
                mMainUnitList.Clear();
                mSubUnitList.Clear();
                m_Data = Info;
                
                // Dictionaries are cleared above, so slots are rebuilt as contiguous keys from 0.
                for (int i = 0; i < m_Data.m_MainUnit.Count; i++)
                {
                    mMainUnitList[(uint)i] = new GameCarMainUnit(m_Data.m_MainUnit[i].m_ID, mCarID, (uint)i + 1, m_Data.m_MainUnit[i].m_Exp);
                }

                for (int i = 0; i < m_Data.m_SubUnit.Count; i++)
                {
                    mSubUnitList[(uint)i] = new GameCarSubUnit(m_Data.m_SubUnit[i].m_ID, m_Data.m_SubUnit[i].m_Exp);
                }

                // Part and paint bonuses must all be in place before InitParameter totals them.
                // Buffs come last because they depend on the part levels.
                ApplyMainUnit();
                ApplySubUnit();
                if (IsApplyCarPaint)
                {
                    ApplyPaint();
                }
                InitParameter();
                InitCarBuff();
            }
        }
        catch (System.Exception)
        {
            return;
        }

        

    }

    void InitCarBuff()
    {
        // With no main units this is 9999, so every buff with a required level up to 9999
        // qualifies.
        uint mainUnitLowLevel = GetMainUnitLowLevel();
        mCarBuffList.Clear();

        for (int i = 0; i < DataConfigUpdateBuff.Singleton().GetConfigCount(); i++)
        {
            // The list is rebuilt from scratch here. Every buff whose required level is at or
            // below the lowest main-part level is added.
            if (mainUnitLowLevel >= DataConfigUpdateBuff.Singleton().getConfigInfo(i).GetLevel)
            {
                mCarBuffList.Add(DataConfigUpdateBuff.Singleton().getConfigInfo(i));
            }
        }
    }

    /// <summary>
    /// 设置车队技能等级
    /// </summary>
    /// <param name="TargetInfo">Target info.</param>
    public void SetTeamSkillLevel(List<FleetSkillConfigInfo> TargetInfo)
    {
        // The caller's list object itself is stored. Bonuses are recomputed only here, so later
        // changes to that list have no effect until this method runs again.
        mFleetSkillList = TargetInfo;
        ApplyFleetSkill();
        InitParameter();
    }

    public void SetRuneInfo(List<RuneCellInfo> TargetList)
    {
        // Entries with a null config are skipped. An empty list zeroes all rune bonuses.
        mRuneList.Clear();
        for (int i = 0; i < TargetList.Count; i++)
        {
            if (TargetList[i].config != null)
            {
                mRuneList.Add(TargetList[i].config);
            }
        }
        ApplyRune();
        InitParameter();
    }

    /// <summary>
    /// Returns the minimum m_Level over the main slots. The count comes from m_Data, so m_Data must
    /// be set and every index below it must exist as a key in mMainUnitList.
    /// </summary>
    uint GetMainUnitLowLevel()
    {
        uint tmpLev = 9999;
        for (int i = 0; i < m_Data.m_MainUnit.Count; i++)
        {
            if (mMainUnitList[(uint)i].m_Level < tmpLev)
                tmpLev = mMainUnitList[(uint)i].m_Level;
        }
        return tmpLev;
    }

    /// <summary>
    /// Returns true as soon as any one main part's level-up cost is covered. Resource types other
    /// than the three checked here never count.
    /// </summary>
    public bool CanUpMainUnit()
    {
        if (mMainUnitList != null)
        {
            foreach (GameCarMainUnit tmpUnit in mMainUnitList.Values)
            {
                if (tmpUnit.m_UnitInfo.LevelUp_Resource_Type == 3)
                {
                    // Comparison is strict: a cost of 100 with exactly 100 diamonds or coins does
                    // not qualify.
                    if (tmpUnit.m_UnitInfo.LevelUp_Resource_Value < (int)DataUserManager.Singleton().GetUserInfo().DiamondCount)
                        return true;
                }
                else if (tmpUnit.m_UnitInfo.LevelUp_Resource_Type == 4)
                {
                    if (tmpUnit.m_UnitInfo.LevelUp_Resource_Value < (int)DataUserManager.Singleton().GetUserInfo().CoinCount)
                        return true;
                }
                else if (tmpUnit.m_UnitInfo.LevelUp_Resource_Type == 8)
                {
                    // For this type only ownership matters: one copy of the item is enough.
                    if (DataUserManager.Singleton().GetItemDataManager().GetHasItemCount((uint)tmpUnit.m_UnitInfo.LevelUp_Param_ID) > 0)
                        return true;
                }

            }
        }
        return false;
    }

    public float GetNo2Recover()
    {
        // Config recovery plus the rune-summed bonus set in ApplyRune.
        return m_Info.N2O_Recover + mAddRuneNo2DriftRecoverValue;
    }

    /// <summary>
    /// 获取卡尔玛速度
    /// </summary>
    /// <returns>The extern space speed.</returns>
    public float GetExternSpaceSpeed()
    {
        return m_Info.Extern_BreakValue;
    }

    /// <summary>
    /// 得到UI上进度条的回复率
    /// </summary>
    /// <returns>The user interface no2 recover percent.</returns>
    public float GetUINo2RecoverPercent()
    {
        // Uses only the config recovery value, not rune bonuses. For example, recovery 30 with
        // range 60 gives 0.5.
        return m_Info.N2O_Recover / m_Info.N2O_Recover_Rang;
    }

    /// <summary>
    /// 得到UI上进度条的回复率
    /// </summary>
    /// <returns>The user interface no2 recover percent.</returns>
    public float GetUIMaxDecayPercent()
    {
        // Example: drift 20 and normal 15 with range 240 give (155 - 35) / 240 = 0.5.
        return (155 - mMaxDriftRotateDecay - mMaxNormalRotateDecay) / m_Info.Ope_Param_Rang;
    }

    /// <summary>
    /// 获取赛车每级N2O增加的最大速度
    /// </summary>
    /// <returns>The user interface no2 max speed percent.</returns>
    /// <param name="No2Level">No2 level.</param>
    public float GetUINo2MaxSpeedPercent(int No2Level)
    {
        // The case numbers are offset from the levels passed to GetNo2MaxSpeed. Case 1 divides the
        // level-2 speed and case 2 the level-3 speed. Case 3 divides the N2O capacity instead of a
        // speed. Any other value divides the level-1 speed by the config maximum speed.
        switch (No2Level)
        {
            case 1:
                return GetNo2MaxSpeed(2) / m_Info.Ex_N2O_MaxSp_Rang[0];
            case 2:
                return GetNo2MaxSpeed(3) / m_Info.Ex_N2O_MaxSp_Rang[1];
            case 3:
                return GetNo2MaxValue() / m_Info.Ex_N2O_MaxSp_Rang[2];
            default:
                return GetNo2MaxSpeed(1) / GetLimitSpeed();
        }
    }

    /// <summary>
    /// 更新当前车身下的主配件属性
    /// </summary>
    /// <param name="Pos">主配件位置</param>
    /// <param name="CarID">车身ID</param>
    /// <param name="MainUnitType">主配件ID</param>
    /// <param name="Level">主配件等级</param>
    public void UpdateMainUnitItem(uint Pos, uint CarID, uint MainUnitType, uint Level)
    {
        // Pos must be an existing slot key. The buff list is rebuilt because the lowest main-part
        // level may have changed.
        if (m_Data == null)
            return;
        mMainUnitList[Pos].UpdateMainUnit(CarID, MainUnitType, Level);
        ApplyMainUnit();
        InitParameter();
        InitCarBuff();
    }

    /// <summary>
    /// 更新当前车身下的主配件属性
    /// </summary>
    /// <param name="Pos">主配件位置</param>
    /// <param name="NextID">新主配件ID</param>
    public void UpdateMainUnitItem(uint Pos, uint NextID)
    {
        if (m_Data == null)
            return;
        // Same recompute order as the overload above, with only the part ID changed.
        mMainUnitList[Pos].UpdateMainUnit(NextID);
        ApplyMainUnit();
        InitParameter();
        InitCarBuff();
    }

    /// <summary>
    /// 临时切换主配件，不存储任何数据,与UpdateMainUnitItem不同，此方法不会对配件信息做修改
    /// </summary>
    /// <param name="CarID">车身ID</param>
    /// <param name="MainUnitType">主配件ID</param>
    /// <param name="Level">主配件等级</param>
    public void ApplyTmpMainUnitItem(uint CarID, uint MainUnitType, uint Level)
    {

    }


    /// <summary>
    /// 更新当前车身上附属配件属性
    /// </summary>
    /// <param name="Pos">附属配件位置</param>
    /// <param name="NewItemID">新附属配件ID</param>
    public void UpdateSubUnitItem(uint Pos, uint NewItemID)
    {
        // Buffs are not rebuilt here because they depend only on main-part levels.
        if (m_Data == null)
            return;

        mSubUnitList[Pos].UpdateSubUnit(NewItemID);
        ApplySubUnit();
        InitParameter();
    }

    /// <summary>
    /// 临时切换附属配件，不存储任何数据,与UpdateSubUnitItem不同，此方法不会对配件信息做修改
    /// </summary>
    /// <param name="ItemID"></param>
    public void ApplyTmpSubUnitItem(uint ItemID)
    {

    }

    /// <summary>
    /// 清除所有临时属性
    /// </summary>
    public void ClearTmpItem()
    {
       
    }
    
    /// <summary>
    /// 加载涂装属性
    /// </summary>
    public void ApplyPaint()
    {
        // No paint data, or a current index of 0, zeroes the paint bonuses and recomputes the
        // totals. m_Data itself must be non-null.
        if (m_Data.m_PaintInfo == null || m_Data.m_PaintInfo.curr_idx == 0)
        {
            mAddPaintAcceleration = 0;
            mAddPaintAccelerationFactor = 0;
            mAddPaintMaxHP = 0;
            mAddPaintNo2MaxValue = 0;
            mAddPaintNo2MaxSpeedUp = 0;
            mAddPaintNo2SpeedUp = 0;
            mAddPaintNo2MaxSpeedUp_Other = 0;
            InitParameter();
            return;
        }
        CarPaintConfigInfo tmpPaint = DataConfigCarPaint.Singleton().getConfigInfo(m_Data.m_PaintInfo.curr_idx);
        // When no config row is found, the previous paint bonuses are kept and the totals are not
        // recomputed.
        if (tmpPaint == null) return;
        mAddPaintAcceleration = tmpPaint.AccelerationAdd;
        mAddPaintAccelerationFactor = tmpPaint.AccelerationDecayAdd;
        mAddPaintMaxHP = tmpPaint.HPAdd;
        mAddPaintNo2MaxValue = tmpPaint.N2OAdd;
        mAddPaintNo2MaxSpeedUp = tmpPaint.N2OMaxSpeedUpAdd;
        mAddPaintNo2SpeedUp = tmpPaint.N2OAccelerationUpAdd;
        mAddPaintNo2MaxSpeedUp_Other = tmpPaint.N2OMaxSpeedUpAdd_Value;
        InitParameter();
    }

    /// <summary>
    /// 加载主配件属性
    /// </summary>
    public void ApplyMainUnit()
    {
        
        // All sums restart from zero so reapplying parts never double-counts.
        mAddMainAcceleration = 0;
        mAddMainAccelerationFactor = 0;
        mAddMainMaxHP = 0;
        mAddMainNo2SpeedUp = 0;
        mAddMainNo2MaxSpeedUp = 0;
        mAddMainNo2MaxValue = 0;
        mAddMainNo2MaxSpeedUp_Other = 0;
        mAddMainMorale = 0;
        // An exception partway through keeps the sums of the slots processed so far.
        try
        {
            for (uint i = 0; i < mMainUnitList.Keys.Count; i++)
            {
                mAddMainAcceleration += mMainUnitList[i].GetConfigInfo().AccelerationAdd;
                mAddMainAccelerationFactor += mMainUnitList[i].GetConfigInfo().AccelerationDecayAdd;
                // HPAdd is scaled by config HP here, as it is for sub parts and runes. Paint and
                // fleet-skill HPAdd are added unscaled. Example: Hp 1000 and HPAdd 0.05 give 50.
                mAddMainMaxHP += mMainUnitList[i].GetConfigInfo().HPAdd * m_Info.Hp;
                mAddMainNo2SpeedUp += mMainUnitList[i].GetConfigInfo().N2OAccelerationUpAdd;
                mAddMainNo2MaxSpeedUp += mMainUnitList[i].GetConfigInfo().N2OMaxSpeedUpAdd;
                mAddMainNo2MaxValue += mMainUnitList[i].GetConfigInfo().N2OAdd;
                mAddMainNo2MaxSpeedUp_Other += mMainUnitList[i].GetConfigInfo().N2OMaxSpeedUpAdd_Value;
                mAddMainMorale += mMainUnitList[i].GetConfigInfo().Morale;
            }
        }
        catch (System.Exception)
        {
            // do nothing
        }
    }

    /// <summary>
    /// 加载车队技能属性
    /// </summary>
    public void ApplyFleetSkill()
    {
        mAddFleetSkillAcceleration = 0;
        mAddFleetSkillAccelerationFactor = 0;
        mAddFleetSkillMaxHP = 0;
        mAddFleetSkillNo2SpeedUp = 0;
        mAddFleetSkillNo2MaxSpeedUp = 0;
        mAddFleetSkillNo2MaxValue = 0;
        mAddFleetSkillNo2MaxSpeedUp_Other = 0;

        // The collider values are reset here too, so they only ever reflect the current fleet
        // skills.
        mCacheColliderSubSpeed = 0;
        mCacheShowColliderSubSpeed = 0;

        try
        {
            for (int i = 0; i < mFleetSkillList.Count; i++)
            {
                
                mAddFleetSkillAcceleration += mFleetSkillList[i].AccelerationAdd;
                mAddFleetSkillAccelerationFactor += mFleetSkillList[i].AccelerationDecayAdd;
                mAddFleetSkillMaxHP += mFleetSkillList[i].HPAdd;
                mAddFleetSkillNo2SpeedUp += mFleetSkillList[i].N2OAccelerationUpAdd;
                mAddFleetSkillNo2MaxSpeedUp += mFleetSkillList[i].N2OMaxSpeedUpAdd;
                mAddFleetSkillNo2MaxValue += mFleetSkillList[i].N2OAdd;
                mAddFleetSkillNo2MaxSpeedUp_Other += mFleetSkillList[i].N2OMaxSpeedUpAdd_Value;

                // Index 1 feeds the gameplay collider value and index 0 the display value. Each
                // skill's Impact array needs at least two entries, or the exception handler skips
                // the clamp below.
                mCacheColliderSubSpeed += mFleetSkillList[i].Impact[1];
                
                mCacheShowColliderSubSpeed += mFleetSkillList[i].Impact[0];
            }

            // 碰撞系数以扫描的所有配件的碰撞系数为级别，取极限值
            mCacheColliderSubSpeed = Mathf.Clamp((int)mCacheColliderSubSpeed, -1, 1);
        }
        catch (System.Exception)
        {
            // do nothing
        }
    }

    /// <summary>
    /// 加载符文属性
    /// </summary>
    public void ApplyRune()
    {
        // Resets every rune bonus, including the extra level 2 and 3 N2O speeds and drift
        // recovery.
        mAddRuneAcceleration = 0;
        mAddRuneAccelerationFactor = 0;
        mAddRuneMaxHP = 0;
        mAddRuneNo2SpeedUp = 0;
        mAddRuneNo2MaxSpeedUp = 0;
        mAddRuneNo2MaxValue = 0;
        mAddRuneNo2MaxSpeedUp_Other = 0;
        mNo2RuneAddNo2MaxSpeedUp_Other_2 = 0;
        mNo2RuneAddNo2MaxSpeedUp_Other_3 = 0;
        mAddRuneNo2DriftRecoverValue = 0;

        try
        {
            for (int i = 0; i < mRuneList.Count; i++)
            {
                mAddRuneAcceleration += mRuneList[i].AccelerationAdd;
                mAddRuneAccelerationFactor += mRuneList[i].AccelerationDecayAdd;
                mAddRuneMaxHP += m_Info.Hp *mRuneList[i].HPAdd;
                mAddRuneNo2SpeedUp += mRuneList[i].N2OAccelerationUpAdd;
                mAddRuneNo2MaxSpeedUp += mRuneList[i].N2OMaxSpeedUpAdd;
                mAddRuneNo2MaxValue += mRuneList[i].N2OAdd;
                mAddRuneNo2MaxSpeedUp_Other += mRuneList[i].N2OMaxSpeedUpAdd_Value;
                // These sums feed GetExterNo2MaxSpeed only when the N2O level passed to it is
                // above 1 or above 2.
                mNo2RuneAddNo2MaxSpeedUp_Other_2 += mRuneList[i].Ex_N2O_MaxSp1;
                mNo2RuneAddNo2MaxSpeedUp_Other_3 += mRuneList[i].Ex_N2O_MaxSp2;
                mAddRuneNo2DriftRecoverValue += mRuneList[i].N2O_Recover;
            }
        }
        catch (System.Exception)
        {
            // do nothing
        }
    }


    /// <summary>
    /// 加载附属配件属性
    /// </summary>
    public void ApplySubUnit()
    {
        // Unlike main parts and runes, this method has no exception handler.
        mAddSubAcceleration = 0;
        mAddSubAccelerationFactor = 0;
        mAddSubMaxHP = 0;
        mAddSubNo2SpeedUp = 0;
        mAddSubNo2MaxSpeedUp = 0;
        mAddSubNo2MaxValue = 0;
        mAddSubMorale = 0;

        // Assumes keys run from 0 to count-1, which InitWithConfig guarantees.
        for (uint i = 0; i < mSubUnitList.Keys.Count; i++)
        {
            // Slots whose config lookup returns null add nothing.
            if (mSubUnitList[i].GetConfigInfo() != null)
            {
                mAddSubAcceleration += mSubUnitList[i].GetConfigInfo().AccelerationAdd;
                mAddSubAccelerationFactor += mSubUnitList[i].GetConfigInfo().AccelerationDecayAdd;
                mAddSubMaxHP += mSubUnitList[i].GetConfigInfo().HPAdd * m_Info.Hp;
                mAddSubNo2SpeedUp += mSubUnitList[i].GetConfigInfo().N2OAccelerationUpAdd;
                mAddSubNo2MaxSpeedUp += mSubUnitList[i].GetConfigInfo().N2OMaxSpeedUpAdd;
                mAddSubNo2MaxValue += mSubUnitList[i].GetConfigInfo().N2OAdd;
                mAddSubMorale += mSubUnitList[i].GetConfigInfo().Morale;
            }
        }
    }

    /// <summary>
    /// 通过车子速度计算车子档位
    /// 车速越快, 档位越高
    /// </summary>
    /// <returns>当前档位</returns>
    /// <param name="Speed">Speed.</param>
    public int GetCurrentGear(float Speed, float MaxSpeed)
    {
        // Scans from the highest gear downward and returns the first gear whose lower bound Speed
        // exceeds. MaxSpeed must also pass 70% of that gear's span. Example: list [0, 40, 80,
        // 120], Speed 50 and MaxSpeed 100 fail gear 2 (50 ≤ 80). Gear 1 passes because 100 > 68,
        // so the result is 1.
        for (int i = mGearsSpeedList.Count - 2; i >= 0; i--)
        {
            if (Speed > mGearsSpeedList[i] && MaxSpeed > Mathf.Lerp(mGearsSpeedList[i], mGearsSpeedList[i + 1], 0.7f))
            {
                return i;
            }
        }
        // Reached when no gear qualifies, including an empty table or Speed ≤ 0.
        return 0;
    }

    /// <summary>
    /// 得到当前档位最高速度
    /// </summary>
    /// <returns>The gear max speed.</returns>
    /// <param name="TargetGear">Target gear.</param>
    public float GetCurrentGearMaxSpeed(int TargetGear)
    {
        // Gears are zero-based, so the top speed of a gear is the next entry. TargetGear must stay
        // within 0..Count-2.
        return mGearsSpeedList[TargetGear + 1];
    }

    /// <summary>
    /// 得到当前档位起始速度
    /// </summary>
    /// <returns>The gear min speed.</returns>
    /// <param name="TargetGear">Target gear.</param>
    public float GetCurrentGearMinSpeed(int TargetGear)
    {
        return mGearsSpeedList[TargetGear];
    }

    public float GetMinRadioWithGear(int TargetGear)
    {
        // Out-of-range gears return 0 instead of throwing. The max-ratio getter below does the
        // same.
        if (TargetGear < 0 || TargetGear >= m_Info.Gear_LowRadio.Length)
            return 0;
        
        return m_Info.Gear_LowRadio[TargetGear];
    }

    public float GetMaxRadioWithGear(int TargetGear)
    {
        if (TargetGear < 0 || TargetGear >= m_Info.Gear_HighRadio.Length)
            return 0;
        return m_Info.Gear_HighRadio[TargetGear];
    }

    /// <summary>
    /// 获取当前配件下的最高速度
    /// </summary>
    /// <returns></returns>
    public float GetMaxSpeed()
    {
        // Set by InitParameter as the curve speed at config Base_SpeedTime.
        return mCarMaxSpeed;
    }

    /// <summary>
    /// 获取车队积分使用的属性速度
    /// </summary>
    /// <param name="TargetAcceleration">Target acceleration.</param>
    /// <param name="TargetAccelerationFactor">Target acceleration factor.</param>
    public float GetMaxSpeedWithCalculate(float TargetAcceleration, float TargetAccelerationFactor)
    {
        // Uses the given acceleration values instead of the cached totals, so it can evaluate
        // stats the car does not currently have.
        return GetSpeedWithTime(m_Info.Base_SpeedTime, TargetAcceleration, TargetAccelerationFactor);
    }

    /// <summary>
    /// 获取车子理论最大速度(极值)
    /// </summary>
    /// <returns></returns>
    public float GetLimitSpeed()
    {
        // This and the other limit getters return raw config maxima unaffected by any bonus.
        return m_Info.Maxspeed;
    }

    /// <summary>
    /// 获取车子理论最大加速度(极值)
    /// </summary>
    /// <returns></returns>
    public float GetLimitAcceleration()
    {
        return m_Info.MaxAcc;
    }
    /// <summary>
    /// 获取车子理论最大血量(极值)
    /// </summary>
    /// <returns></returns>
    public float GetLimitHP()
    {
        return m_Info.MaxHP;
    }
    /// <summary>
    /// 获取车子理论N2O加速度(极值)
    /// </summary>
    /// <returns></returns>
    public float GetLimitN2OAcceleration()
    {
        return m_Info.MaxN2OAcc;
    }
    /// <summary>
    /// 获取车子理论N2O加速(极值)
    /// </summary>
    /// <returns></returns>
    public float GetLimitN2OMaxSpeedUp()
    {
        return m_Info.MaxN2OMaxSpeedUp;
    }
    /// <summary>
    /// 获取车子理论N2O储存值(极值)
    /// </summary>
    /// <returns></returns>
    public float GetLimitN2O()
    {
        return m_Info.MaxN2O;
    }

    public float GetNo2MaxSpeed(int No2Level = 1)
    {
        // N2O-curve speed plus the external bonuses for the given level.
        return mCarNo2MaxSpeed + GetExterNo2MaxSpeed(No2Level);
    }

    public float GetUIAcceleration()
    {
        // Example: if reaching speed 100 takes 4 seconds and AccRatio_1 is 20, the result is 5.
        float tmpf = GetTimeWithSpeed(100);
        return m_Info.AccRatio_1 / tmpf;
    }

    /// <summary>
    /// 获取车子理论最大加速度
    /// </summary>
    /// <returns></returns>
    public float GetAcceleration()
    {
        return mCarAcceleration;
    }

    /// <summary>
    /// 获取车子碰撞损失
    /// </summary>
    /// <returns></returns>
    public float GetColliderSubSpeed()
    {
         // Always -1, 0 or 1 after ApplyFleetSkill finishes its clamp.
         return  (float)mCacheColliderSubSpeed;
    }

    /// <summary>
    /// 获取车队技能降低速度, UI上使用
    /// </summary>
    /// <returns></returns>
    public float GetShowColliderSubSpeed()
    {
        return mCacheShowColliderSubSpeed;
    }
   
    /// <summary>
    /// 获取车子理论加速度偏移量
    /// </summary>
    /// <returns></returns>
    public float GetAccelerationFactor()
    {
        return mCarAccelerationFactor;
    }

    /// <summary>
    /// Wrappers that convert between plain float and the CodeStage.ObscuredFloat cache fields.
    /// </summary>
    private float mCarMaxSpeed { get { return (float)mCacheCarMaxSpeed; } set { mCacheCarMaxSpeed = value; } }
    private float mCarLimitSpeed { get { return (float)mCacheCarLimitSpeed; } set { mCacheCarLimitSpeed = value; } }
    private float mCarAcceleration { get { return (float)mCacheCarAcceleration; } set { mCacheCarAcceleration = value; } }
    private float mCarAccelerationFactor { get { return (float)mCacheCarAccelerationFactor; } set { mCacheCarAccelerationFactor = value; } }
    private float mCarMaxHP { get { return (float)mCacheCarMaxHP; } set { mCacheCarMaxHP = value; } }
    private float mCarNo2 { get { return (float)mCacheCarNo2; } set { mCacheCarNo2 = value; } }
    private float mCarMaxNo2 { get { return (float)mCacheCarMaxNo2; } set { mCacheCarMaxNo2 = value; } }
    private float mCarNo2MaxSpeedUP { get { return (float)mCacheCarNo2MaxSpeedUP; } set { mCacheCarNo2MaxSpeedUP = value; } }

    private float mCarNo2MaxSpeed { get { return (float)mCacheCarNo2MaxSpeed; } set { mCacheCarNo2MaxSpeed = value; } }
    private float mCarNo2SpeedUP { get { return (float)mCacheCarNo2SpeedUP; } set { mCacheCarNo2SpeedUP = value; } }

    /// <summary>
    /// 实际计算参数, 拿这里的值去用
    /// </summary>
    public void InitParameter()
    {
        // Each total is the base value plus the six bonus groups. The driver level has no HP
        // bonus, and only these four totals are multiplied by m_PropertyFactor.
        mCarAcceleration = (mAcceleration + mAddMainAcceleration + mAddSubAcceleration + mAddFleetSkillAcceleration + mAddCharacterSkillAcceleration + mAddPaintAcceleration + mAddRuneAcceleration) * m_PropertyFactor;
        mCarAccelerationFactor = (mAccelerationFactor + mAddMainAccelerationFactor + mAddSubAccelerationFactor + mAddFleetSkillAccelerationFactor + mAddCharacterSkillAccelerationFactor + mAddPaintAccelerationFactor + mAddRuneAccelerationFactor) * m_PropertyFactor;
        mCarMaxHP = mMaxHP + mAddMainMaxHP + mAddSubMaxHP + mAddFleetSkillMaxHP + mAddPaintMaxHP + mAddRuneMaxHP;
        // Read straight from config with no bonuses.
        mCarNo2 = m_Info.N2O_OPCarry;
        mCarMaxNo2 = (mNo2MaxValue + mAddMainNo2MaxValue + mAddSubNo2MaxValue + mAddFleetSkillNo2MaxValue + mAddCharacterSkillNo2MaxValue + mAddPaintNo2MaxValue + mAddRuneNo2MaxValue) * m_PropertyFactor;
        // Used as extra seconds on the speed curve when computing the N2O top speed below.
        mCarNo2MaxSpeedUP = mNo2MaxSpeedUp + mAddMainNo2MaxSpeedUp + mAddSubNo2MaxSpeedUp + mAddFleetSkillNo2MaxSpeedUp + mAddCharacterSkillNo2MaxSpeedUp + mAddPaintNo2MaxSpeedUp + mAddRuneNo2MaxSpeedUp;
        mCarNo2SpeedUP = (mNo2SpeedUp + mAddMainNo2SpeedUp + mAddSubNo2SpeedUp + mAddFleetSkillNo2SpeedUp + mAddCharacterSkillNo2SpeedUp + mAddPaintNo2SpeedUp + mAddRuneNo2SpeedUp) * m_PropertyFactor;
        // Must follow the acceleration lines because GetSpeedWithTime reads the new
        // mCarAcceleration and mCarAccelerationFactor.
        mCarMaxSpeed = GetSpeedWithTime(m_Info.Base_SpeedTime);
        // Example: with Base_SpeedTime 5 and speed-up 0.3, the N2O top speed is the curve value at
        // 5.3 seconds.
        mCarNo2MaxSpeed = GetSpeedWithTime(m_Info.Base_SpeedTime + mCarNo2MaxSpeedUP);

        // If the mode matches none of the three branches, the limit keeps its previous value.
        if (DataConfigGame.m_MaxSpeedWithNo2Type == DataConfigGame.eMaxSpeedWithNo2Type.Fixed)
        {
            // Must follow the mCarNo2MaxSpeed assignment, since GetNo2MaxSpeed reads it.
            mCarLimitSpeed = GetNo2MaxSpeed(3);
        }
        else if (DataConfigGame.m_MaxSpeedWithNo2Type == DataConfigGame.eMaxSpeedWithNo2Type.None)
        {
            mCarLimitSpeed = mCarMaxSpeed;
        }
        else if (DataConfigGame.m_MaxSpeedWithNo2Type == DataConfigGame.eMaxSpeedWithNo2Type.Breaking)
        {
            mCarLimitSpeed = 999;
        }
    }

    public float GetCarLimitSpeed()
    {
        return mCarLimitSpeed;
    }


    public float GetMaxHP()
    {
        return mCarMaxHP;
    }
    public float GetNo2()
    {
        return mCarNo2;
    }
    public float GetNo2MaxValue()
    {
        return mCarMaxNo2;
    }
    public float GetNo2MaxSpeedUp()
    {
        return mCarNo2MaxSpeedUP;
    }

    /// <summary>
    /// 获取由外部因素影响的N2O加速度上限
    /// </summary>
    /// <returns>The exter no2 max speed.</returns>
    public float GetExterNo2MaxSpeed(float No2Level = 1)
    {
        // Levels stack: level 2 adds the L2 extras, and level 3 adds both the L2 and L3 extras on
        // top of the flat bonuses from fleet skills, main parts and paint.
        return  mAddFleetSkillNo2MaxSpeedUp_Other
                  + mAddMainNo2MaxSpeedUp_Other
                  + mAddPaintNo2MaxSpeedUp_Other
            + (No2Level > 1 ? mCarNo2AddSpeedLevel_2 +  mNo2RuneAddNo2MaxSpeedUp_Other_2: 0)
            + (No2Level > 2 ? mCarNo2AddSpeedLevel_3 +  mNo2RuneAddNo2MaxSpeedUp_Other_3: 0);
    }

    public float GetNo2SpeedUp(int No2Level = 0)
    {
        // The default level 0 returns only the summed total. Levels 2 and 3 add the public
        // per-level fields cumulatively.
        return mCarNo2SpeedUP + (No2Level >= 2 ? mNo2AddSpeedLevel_2 : 0) + (No2Level >= 3 ? mNo2AddSpeedLevel_3 : 0);
    }

    /// <summary>
    /// 获取当前赛车下的Morale
    /// </summary>
    /// <returns></returns>
    public int GetScore()
    {
        // Only the config, sub-part and driver terms are divided by 10000; the main-part sum is
        // added undivided, then truncated. Example: Morale 500, ratio 100 and main 3 give 50000 /
        // 10000 + 3 = 8.
        return (int)((m_Info.Morale * m_Info.Morale_Ratio + mAddSubMorale + mAddCharacterSkillMorale) / 10000 + mAddMainMorale);
    }

    /// <summary>
    /// 得到N2O消耗量
    /// </summary>
    /// <returns>The no2 use count.</returns>
    public float GetNo2UseCount()
    {
        // Example: wastage 50 per second over 2 seconds gives 100.
        return m_Info.N2O_Wastage * m_Info.N2O_Time;
    }

    /// <summary>
    /// 根据秒数求出当前速度
    /// </summary>
    /// <param name="TargetTime"></param>
    public float GetSpeedWithTime(float TargetTime)
    {

        // Up to one second, speed rises linearly to A·log10(1.235), which equals the log branch at
        // exactly 1 second, so the curve is continuous. Example: A 100 gives about 9.17 at 1
        // second.
        if (TargetTime <= 1)
        {
            return mCarAcceleration * Mathf.Log(1.235f, 10) * TargetTime;
        }
        // Example: A 100, factor 2, 3 seconds gives 100 · log10(1.235 + 4) ≈ 71.9.
        return mCarAcceleration * Mathf.Log(1.235f + (TargetTime - 1) * mCarAccelerationFactor, 10);
    }

    /// <summary>
    /// 根据秒数求出当前速度
    /// </summary>
    /// <param name="TargetTime"></param>
    public float GetSpeedWithTime(float TargetTime, float Acceleration, float AccelerationFactor)
    {
        // Same curve as the overload above, but with the given parameters instead of the cached
        // totals.
        if (TargetTime <= 1)
        {
            return Acceleration * Mathf.Log(1.235f, 10) * TargetTime;
        }
        return Acceleration * Mathf.Log(1.235f + (TargetTime - 1) * AccelerationFactor, 10);
    }

    /// <summary>
    /// 根据当前速度求出加速度
    /// </summary>
    /// <param name="TargetSpeed"></param>
    /// <returns></returns>
    public float GetAccelerationWithSpeed(float TargetSpeed)
    {
        return 0;
    }

    /// <summary>
    /// 根据当前速度求出时间
    /// </summary>
    /// <param name="TargetSpeed"></param>
    /// <returns></returns>
    public float GetTimeWithSpeed(float TargetSpeed)
    {
        // Inverse of GetSpeedWithTime. Speeds up to the one-second value invert the linear
        // segment.
        if (TargetSpeed <= mCarAcceleration * Mathf.Log(1.235f, 10))
        {
            return TargetSpeed / (mCarAcceleration * Mathf.Log(1.235f, 10));
        }
        // Example: A 100, factor 2, speed 71.9 gives 10^0.719 ≈ 5.235, then (5.235 - 1.235) / 2 +
        // 1 = 3 seconds. A factor of 0 divides by zero here.
        return (Mathf.Pow(10, TargetSpeed / mCarAcceleration) - 1.235f) / mCarAccelerationFactor + 1;
    }

    /// <summary>
    /// 根据当前速度求出时间
    /// </summary>
    /// <param name="TargetSpeed"></param>
    /// <returns></returns>
    public float GetTimeWithSpeed(float TargetSpeed, float Acceleration, float AccelerationFactor)
    {
        // Parameterised inverse of the three-argument GetSpeedWithTime, with the same two
        // branches.
        if (TargetSpeed <= Acceleration * Mathf.Log(1.235f, 10))
        {
            return TargetSpeed / (Acceleration * Mathf.Log(1.235f, 10));
        }
        return (Mathf.Pow(10, TargetSpeed / Acceleration) - 1.235f) / AccelerationFactor + 1;
    }

    /// <summary>
    /// 根据时间求出加速度
    /// </summary>
    /// <param name="TargetTime"></param>
    /// <returns></returns>
    public float GetmAccelerationWithTime(float TargetTime)
    {
        return 0;
    }


}
