/*
 * Records a car's state every frame into a path buffer, and replays a decompressed path by forcing
 * the car's transform, speed and skill state from it. While recording is on, UpdateCar runs the
 * base update first. It then packs super speed level, N2 level and drift into a bit flag through
 * AddOperate, and appends a PathRuntimeNode with wheel angle, speed, move time, rotation and
 * position. For playback, SetIsEnablePlayRecord must be given a path first. PlayRecordPath then
 * selects a record for GameSceneMainGame.CurrentTime through SetCloseRecord, restores state from
 * it, and calls SetGameOver(false) when none is found. The speed and rotation overrides stop base
 * physics from altering the replayed values.
 */
using System;
using UnityEngine;

public class GameCarRecordPath : GameCarNetWork
{
    /// <summary>
    /// Each value is a bit index: AddOperate sets bit 1 &lt;&lt; value, so eDIRIFT is 2 and
    /// eSUPER_SPEED_UP_2 is 64. All of them fit in the byte stored per node, and eINVALID_OP_TYPE
    /// (bit 0) is never set here.
    /// </summary>
    public enum CarOPType
    {
        eINVALID_OP_TYPE,
        eDIRIFT,                         //漂移
        eTRIGGER_N2_LEVEL_1,             //漂移强
        eTRIGGER_N2_LEVEL_2,             //漂移极强
        eTRIGGER_N2_LEVEL_3,             //漂移爆
        eSUPER_SPEED_UP_1,               //加速技能级别1
        eSUPER_SPEED_UP_2,               //加速技能级别2
    }

    /// <summary>
    /// Turned on only through SetIsEnableRecord; UpdateCar records nothing while it is false.
    /// </summary>
    protected bool mIsEnableRecordPath = false;
    /// <summary>
    /// Set only when decompression succeeds; PlayRecordPath and the speed and rotation overrides
    /// depend on it.
    /// </summary>
    protected bool mIsEnablePlayRecord = false;
    private string mRecordPath = string.Empty;

    /// <summary>
    /// The decompressed path that playback reads; it stays null until decompression in
    /// SetIsEnablePlayRecord fills it.
    /// </summary>
    private PathRuntimeData mData;
    /// <summary>
    /// Operation bits for one frame; they are reset before each recorded node and truncated to a
    /// byte when stored.
    /// </summary>
    private uint operator_flag = 0;

	public GameCarRecordPath()
	{

	}

    public void SetIsEnableRecord(bool IsEnable)
    {
        mIsEnableRecordPath = IsEnable;
    }

    //设置路径记录的路径
    //如果设置了该路径那么下次车子不能开动，自动按照路径记录走直到结束
    public void SetIsEnablePlayRecord(string TargetPath)
    {
        // A null or empty path leaves the car completely unchanged.
        if (!string.IsNullOrEmpty(TargetPath))
        {
            // Making the mesh collider a trigger lets the replayed car pass through other bodies
            // instead of colliding physically.
            mMeshTrigger.isTrigger = true;
            mRecordPath = TargetPath;

            //解压数据
            if (DataPathRecord.Singleton().DecompressData(mRecordPath, out mData))
            {
                // If decompression fails, the transparency, shadow and UI changes below still
                // happen, but playback stays off.
                mIsEnablePlayRecord = true;
            }

            // The car switches to transparent shaders and starts fading in here; PlayRecordPath
            // later starts the fade-out near the end of the data.
            mCarPlant.ReplaceShaderWithTransparent();
            mCarPlant.StartShowTransparent();

            //回放的时候需要隐藏影子
            Transform TargetChild = m_CarMesh.transform.GetChild(0).FindChild("Shadow");
            // Only the first child of m_CarMesh is searched for a child named Shadow; if there is
            // none, nothing is hidden.
            if (TargetChild != null)
            {
                TargetChild.gameObject.SetActive(false);
            }

            //回放的时候直接显示退出的按钮
            m_UIRank.SetPlayShowAni();
        }
    }

    public bool GetIsEnableRecordPath()
    {
        return mIsEnableRecordPath;
    }

    public bool GetIsEnablePlayRecord()
    {
        return mIsEnablePlayRecord;
    }

    //完成记录路径记录
    public void SetEndRecord()
    {
        if (!mIsEnableRecordPath)
        {
            return;
        }
    }
    //////////////////////////////////////////////////////////////////////////

    protected override void UpdateCar(float DeltaTime)
    {
        base.UpdateCar(DeltaTime);

        if (mIsEnableRecordPath)
        {
            //只有在一定情况下才进行记录，或者达到上限结束记录
            if (Time.timeScale >= 0.05f && !m_IsStop &&
                !m_IsDestroy && !m_IsOver && mCurrentMoveTime <= DataConfigGame.RecordCarPathMaxTime)
            {
                // Cleared on every recorded frame so that bits from the previous node don't carry
                // over.
                operator_flag = 0;

                //超级加速技能
                if (GetIsOwnSkill(DataModelSkill.EModelSkill.eSuperSpeedUP))
                {
                    // Only skill levels 1 and 2 are recorded; any other level adds no bit.
                    switch (GetSkillLevel(DataModelSkill.EModelSkill.eSuperSpeedUP))
                    {
                        case 1:
                            {
                                AddOperate(CarOPType.eSUPER_SPEED_UP_1);
                                break;
                            }
                        case 2:
                            {
                                AddOperate(CarOPType.eSUPER_SPEED_UP_2);
                                break;
                            }
                    }
                }

                //氮气
                switch (GetNo2Level())
                {
                    // N2 levels 1 to 3 map to one bit each; any other level, including 0, records
                    // none.
                    case 1:
                        {
                            AddOperate(CarOPType.eTRIGGER_N2_LEVEL_1);
                            break;
                        }
                    case 2:
                        {
                            AddOperate(CarOPType.eTRIGGER_N2_LEVEL_2);
                            break;
                        }
                    case 3:
                        {
                            AddOperate(CarOPType.eTRIGGER_N2_LEVEL_3);
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                //漂移
                if (mIsDrift)
                {
                    // Example: drifting at N2 level 2 gives operator_flag = 2 | 8 = 10. The node
                    // is appended to the DataPathRecord singleton's buffer, not to mData, which
                    // holds only playback data.
                    AddOperate(CarOPType.eDIRIFT);
                }

                //记录数据
                DataPathRecord.Singleton().mData.mRecord.Add(new PathRuntimeNode((byte)operator_flag,
                                                                                 mWheelAngle,
                                                                                 mCurrenMoveSpeed,
                                                                                 mCurrentMoveTime,
                                                                                 mCurrentTransform.localEulerAngles,
                                                                                 mCurrentTransform.localPosition));
            }
        }
    }

    /// <summary>
    /// Returns early unless playback is on, mData holds nodes and the game is running (not over,
    /// stopped, destroyed or near-paused).
    /// </summary>
    protected void PlayRecordPath(float DeltaTime)
    {
        //游戏的时候不进行回放

        if (!mIsEnablePlayRecord)
        {
            return;
        }

        if (mData == null || mData.DataCount <= 0 || m_IsOver || Time.timeScale < 0.05f || m_IsStop || m_IsDestroy)
        {
            return;
        }

        // Rotation comes from the selected node, but position comes from GetCloseRecordPos at the
        // same time.
        if (mData.SetCloseRecord(GameSceneMainGame.CurrentTime))
        {
            PathRuntimeNode TargetCloseRecord = mData.GetCloseRecord();
            mWheelAngle = TargetCloseRecord.GetCarWheel();
            mCurrentTransform.localEulerAngles = TargetCloseRecord.CarRotate;
            // This must follow the rotation assignment so that forward reflects the recorded
            // heading; GetNextRotateDirValue returns this vector during playback.
            mCarMoveDirector = mCurrentTransform.forward;
            mCurrentTransform.localPosition = mData.GetCloseRecordPos(GameSceneMainGame.CurrentTime);
            mCurrenMoveSpeed = TargetCloseRecord.GetCarSpeed();

            //漂移强度
            if (GetIsContainsOperate(TargetCloseRecord.CarState, CarOPType.eTRIGGER_N2_LEVEL_3))
            {
                // Both N2 lists are resized together to the recorded level, padded with 9999
                // entries or trimmed from the front. For example, level 2 with three entries drops
                // the oldest one. Level 3 is tested first, so the highest recorded bit wins.
                while (m_No2RunningList.Count < 3)
                {
                    m_No2RunningList.Add(9999.0f);
                    m_No2CacheList.Add(9999.0f);
                }

                while (m_No2RunningList.Count > 3)
                {
                    m_No2RunningList.RemoveAt(0);
                    m_No2CacheList.RemoveAt(0);
                }
            }
            else if (GetIsContainsOperate(TargetCloseRecord.CarState, CarOPType.eTRIGGER_N2_LEVEL_2))
            {
                while (m_No2RunningList.Count < 2)
                {
                    m_No2RunningList.Add(9999.0f);
                    m_No2CacheList.Add(9999.0f);
                }

                while (m_No2RunningList.Count > 2)
                {
                    m_No2RunningList.RemoveAt(0);
                    m_No2CacheList.RemoveAt(0);
                }
            }
            else if (GetIsContainsOperate(TargetCloseRecord.CarState, CarOPType.eTRIGGER_N2_LEVEL_1))
            {
                while (m_No2RunningList.Count < 1)
                {
                    m_No2RunningList.Add(9999.0f);
                    m_No2CacheList.Add(9999.0f);
                }

                while (m_No2RunningList.Count > 1)
                {
                    m_No2RunningList.RemoveAt(0);
                    m_No2CacheList.RemoveAt(0);
                }
            }
            else
            {
                // When no N2 bit was recorded, no N2 stays running.
                m_No2RunningList.Clear();
                m_No2CacheList.Clear();
            }

            //设置超级加速技能级别
            if (GetIsContainsOperate(TargetCloseRecord.CarState, CarOPType.eSUPER_SPEED_UP_2))
            {
                // The recorded level picks the config pair: index 1 is passed as the skill value
                // and index 0 as its duration. An entry that already exists is overwritten without
                // a new activation event.
                SetOwnSkill(DataModelSkill.EModelSkill.eSuperSpeedUP, 2, DataConfigGame.GetSuperSpeedValue(2)[1], DataConfigGame.GetSuperSpeedValue(2)[0]);
            }
            else if (GetIsContainsOperate(TargetCloseRecord.CarState, CarOPType.eSUPER_SPEED_UP_1))
            {
                SetOwnSkill(DataModelSkill.EModelSkill.eSuperSpeedUP, 1, DataConfigGame.GetSuperSpeedValue(1)[1], DataConfigGame.GetSuperSpeedValue(1)[0]);
            }
            else
            {
                // When neither bit is set the skill is removed; an inactive event is sent only if
                // the skill was present.
                RemoveTargetSkill(DataModelSkill.EModelSkill.eSuperSpeedUP);
            }

            //漂移
            if (GetIsContainsOperate(TargetCloseRecord.CarState, CarOPType.eDIRIFT))
            {
                mIsDrift = true;
            }
            else
            {
                mIsDrift = false;
            }

            // These run after all the recorded state is restored, so they use this frame's values.
            ApplyRotate(DeltaTime);
            ApplyPosition();

            //当坐标点的数量小于100才开始渐隐
            if (mData.GetLoseRecordCount() < 100)
            {
                // The fade-out starts once GetLoseRecordCount reports fewer than 100, and it is
                // requested again on every later call.
                mCarPlant.StartHideTransparent();
            }
        }
        else
        {
            SetGameOver(false);
        }
    }

    //添加操作
    public void AddOperate(CarOPType OPType)
    {
        // The bit is built as a byte and OR-ed in, so adding the same type twice has no further
        // effect; eTRIGGER_N2_LEVEL_3 sets 1 << 4 = 16.
        operator_flag |= (byte)(1 << (int)OPType);
    }

    public bool GetIsContainsOperate(byte TargetState, CarOPType OPType)
    {
        // Tests one bit of a stored node state. For example, state 10 contains eDIRIFT (2) and
        // eTRIGGER_N2_LEVEL_2 (8) but not level 1 (4).
        if ((TargetState & (1 << (int)OPType)) != 0)
        {
            return true;
        }

        return false;
    }
    //////////////////////////////////////////////////////////////////////////

    protected override float GetNextMoveSpeedValue(float DeltaTime, float CurrenMoveSpeed)
    {
        // During playback the speed is returned unchanged, so the speed set from the node in
        // PlayRecordPath survives; once the car is over, the base speed logic resumes.
        if (GetIsEnablePlayRecord() && !m_IsOver)
        {
            return CurrenMoveSpeed;
        }

        return base.GetNextMoveSpeedValue(DeltaTime, CurrenMoveSpeed);
    }

    protected override Vector3 GetNextRotateDirValue(float DeltaTime,
                                                     float WheelAngle,
                                                     float CurrenMoveSpeed,
                                                     Vector3 CarMoveDirector)
    {
        if (GetIsEnablePlayRecord())
        {
            // Playback still computes mCurrentRotateSpeed from the recorded wheel angle. For
            // example, factor 1, decay 20, angle 30 and DeltaTime 0.02 give 1 × 0.8 × 30 × 0.02 =
            // 0.48.
            float TargetRotateSpeed = mRotateSpeedFactor * ((100.0f - mCurrentRotateDecay) / 100.0f) * WheelAngle * DeltaTime;

            //自动漂移的时候拥有一个附加的角速度，当漂移时间累计到一定时间的时候附加角速度添加上去，这个值要限制
            TargetRotateSpeed += Mathf.Clamp(TargetRotateSpeed * m_BreakTimeCount * mBreakRotateFactor,
                                             -mBreakRotateRange, mBreakRotateRange);

            //确保速度在范围内运算
            float MaxRotateSpeed = CurrenMoveSpeed / mRotateBreakFactor;
            // The result is limited by speed: at speed 10 with mRotateBreakFactor 20 the cap is
            // ±0.5, so 0.48 passes unchanged.
            mCurrentRotateSpeed = Mathf.Clamp(TargetRotateSpeed, -MaxRotateSpeed, MaxRotateSpeed);

            // The direction itself is not turned here; it stays as PlayRecordPath set it from the
            // recorded rotation.
            return mCarMoveDirector;
        }

        return base.GetNextRotateDirValue(DeltaTime, WheelAngle, CurrenMoveSpeed, CarMoveDirector);
    }
}
