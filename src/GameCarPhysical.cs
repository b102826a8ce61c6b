/*
 * Simulates car motion each physics update in a fixed sequence. A new speed is derived from the
 * rigidbody's horizontal velocity, steering limits are scaled by that speed, and the heading is
 * turned by the wheel angle. The velocity is then written back to the rigidbody, and drift, nitro
 * and brake effects are updated. Drifting keeps the rigidbody moving along mCarMoveDirector while
 * mCarAngle, the mesh facing, is offset by an eased drift angle. Ending a drift is deferred by a
 * short timer, and the per-frame Update only eases the mesh orientation and draws skid marks.
 */
using UnityEngine;

public class GameCarPhysical:GameCarProperty {
		private Vector3 LerpNormal = Vector3.zero;
		private float m_LastSpeed;
		protected float m_AverageAcceleration;							//加速度
		private bool mIsPreEndDrift;
		private float mPreEndDriftTimer;
		//氮气关于收取漂移的逻辑
		protected float mCollectNo2Value;
		protected float cacheDriftAddNo2Value;
		
		protected override void UpdateCar(float DeltaTime) {
            base.UpdateCar(DeltaTime);
            UpdatePhysicla(DeltaTime);
		}
		
		//==================================更新数据区==================================
		protected virtual void UpdatePhysicla(float DeltaTime) {
		    // The order matters. Speed is computed before steering uses it, and UpdateEndDrift
		    // runs before ApplyDrift so a pending end resolves before drift is re-checked.
		    // ApplyPosition then uses the heading that ApplyWheelAngle has just turned.
		    UpdateSpeedConfig(DeltaTime);				//在各种状态下的汽车物理模拟
			UpdateWheelConfig();						//每次处理和方向盘有关系的config
		    UpdateRotateConfig();						//每次处理转弯配置表
		    ApplyWheelAngle(DeltaTime);					//更新汽车的方向盘对车辆移动方向盘影响
		    ApplyPosition();							//应用速度
		    UpdateEndDrift(DeltaTime);					//为了处理预先结束漂移的情况
		    ApplyDrift(DeltaTime);						//为了处理漂移的特殊算法
		    ApplyNo2();									//应用氮气加速效果
		    ApplyBreakEffect();							//设置刹车特效的强度
		}
		
		protected override void Update(){
		    base.Update();
		    ApplyRotate(Time.deltaTime);				//应用平滑旋转
		    if(m_CarType != ECarType.NPC){				//限制NPC车辆刹车印从而在速度为0时显示
		        ApplySkidMarks();
		    }
		}
		//每次处理和方向盘有关系的config
		protected void UpdateWheelConfig() {
		    if (mIsSpace) {
		        mRealMaxAngle = mMaxWheelAngle;
		        mRealWheelAngle = mWheelAngle;
		        mRealAddWheelAngleSpeed = mAddWheelAngleSpeed;
		        mRealSubWheelAngleSpeed = mSubWheelAngleSpeed;
		    } else {
		        // Without mIsSpace, the steering limit shrinks as speed rises and every wheel rate
		        // is scaled by the same ratio. E.g. a max of 30, a factor of 10 and a speed of 100
		        // give a limit of 20 (when the minimum is at most 20) and a ratio of 2/3.
		        mRealMaxAngle = Mathf.Clamp(mMaxWheelAngle - mCurrenMoveSpeed / mWheelAngleFactor, mMinWheelAngle, mMaxWheelAngle);
		        float mConfig = mRealMaxAngle / mMaxWheelAngle;
		        mRealWheelAngle = mWheelAngle * mConfig;
		        mRealAddWheelAngleSpeed = mAddWheelAngleSpeed * mConfig;
		        mRealSubWheelAngleSpeed = mSubWheelAngleSpeed * mConfig;
		    }
		}
		//为了处理预先结束漂移的情况
		protected void UpdateEndDrift(float DeltaTime) {
		    if (!mIsPreEndDrift) return;
		    // The timer starts at 0.019 s in PreEndDrift, so with a 0.02 s step it expires on the
		    // very next update.
		    mPreEndDriftTimer -= DeltaTime;
		    if (mPreEndDriftTimer < 0) {
		        EndDrift();
		    }
		}
		//预先结束漂移
		public void PreEndDrift() {
		    // When an end is already pending, the timer is not restarted, so repeated over-checks
		    // cannot postpone the end.
		    if (mIsPreEndDrift) return;
		    mIsPreEndDrift = true;
		    mPreEndDriftTimer = 0.019f;
		}
		
		public override void EndDrift() {
		    if(mAudio != null){
		        mAudio.EndDrift();
		    }
		    mIsDrift = false;
		    mIsPreEndDrift = false;								//这里如果直接结束了比结束预先结束漂移状态 那么预先结束漂移状态将不会结束
		    base.EndDrift();
		}
		//在漂移就需要特殊处理其漂移相关的函数
		protected virtual void ApplyDrift(float DeltaTime) {
		    if (mIsDrift) {
		        if (CheckIsDriftOver()) {
		            PreEndDrift();
		            return;
		        }
		        // A drift that passes its check again cancels any pending end.
		        mIsPreEndDrift = false;
		        mDriftLerpAngle = Mathf.Lerp(mDriftLerpAngle, mRealWheelAngle < 0 ? -GetDriftRotateValue() : GetDriftRotateValue(), DeltaTime * mDriftRotateDirectorValueFactor);
		        mCarAngle = OtherTool.RotateVector3(mCarMoveDirector, mDriftLerpAngle);
		        if (mAudio != null) {
		            // With a positive mDriftRotateCarValue, negative drift angles clamp to the 0.5
		            // floor.
		            mAudio.StartDrift(Mathf.Clamp(2 * mDriftLerpAngle / mDriftRotateCarValue, 0.5f, 1));
		            
		        }
		        UpdateDrift(DeltaTime);
		        // Nitro gained this step is added to the running total, to the per-drift total
		        // that is reset at drift start, and to the nitro value itself.
		        float AddValue = GetDriftDelta() * GetNo2Recover();
		        mCollectNo2Value += AddValue;
		        cacheDriftAddNo2Value += AddValue;
		        SetNo2(mNo2Value + AddValue, ERecoverNo2.Drift);
		    } else {
		        // Outside a drift the offset eases back to zero, so the mesh returns to the move
		        // direction gradually.
		        mDriftLerpAngle = Mathf.Lerp(mDriftLerpAngle, 0, DeltaTime * mDriftRotateDirectorValueFactor);
		        mCarAngle = OtherTool.RotateVector3(mCarMoveDirector, mDriftLerpAngle);
		        if (mIsSpace) {
		            if (CheckIsDrift()) {
		                mIsDrift = true;
		                cacheDriftAddNo2Value = 0;
		                StartDrift();
		            } else if (mAudio != null) {
		                mAudio.StartSpace(Mathf.Clamp(mCurrenMoveSpeed * 2 / mRealMaxSpeed, 0, 1));
		            }
		        }
		    }
		
		}
		//从漂移过度到直线行驶时候做一个平滑了过度
		private void DriftFixRotate() {
		    if (!mIsFixRotate) return;
		    mIsFixRotate = false;
		    mCarMoveDirector = OtherTool.RotateVector3(mCarMoveDirector, mRealWheelAngle < 0 ? -mDriftRotateDirectorValue : mDriftRotateDirectorValue);
		}
		//应用刹车印
		protected virtual void ApplySkidMarks() {
		    if (mIsDrift || mIsSpace) {
		        SetSkidMarks(mCurrenMoveSpeed / mRealMaxSpeed, mCarMoveDirector);
		    } else {
		        ClearSkidMarks();
		    }
		}
		//在特定的环境下应用特定的物理模型
		protected virtual float GetNextMoveSpeedValue(float DeltaTime, float CurrenMoveSpeed) {
			// Branches are tried in priority order and only the first match applies. A car below
			// max speed that matches none of them keeps its speed unchanged.
			float NextMoveSpeed = CurrenMoveSpeed;
			if (!mIsEnableThrottle) {			//由于强制性的可能无法获取输入 但是不会用上速度传入也就不会自己减速
			    NextMoveSpeed = 0;
			    mRigidBody.velocity *= 0;
			    mRigidBody.angularVelocity *= 0;
			}			
			else if (mLimitSpeed >= 0) {
				NextMoveSpeed = mLimitSpeed;
			} else if (mIsSpace) {
			    NextMoveSpeed = GetSpaceSpeed(NextMoveSpeed);
			    NextMoveSpeed -= mParameter.GetExternSpaceSpeed() * DeltaTime;
			    NextMoveSpeed = Mathf.Clamp(NextMoveSpeed, 0, mRealMaxSpeed);
			    // The braking below is multiplicative, so speeds under 2 snap to zero to reach a
			    // full stop.
			    if (NextMoveSpeed < 2) {
			        NextMoveSpeed = 0;
			    }
			} else if (NextMoveSpeed > mRealMaxSpeed) {			//漂移对速度的回复速率
			    NextMoveSpeed = Mathf.Lerp(NextMoveSpeed, mRealMaxSpeed, DeltaTime * mNo2SpeedResume);
			}else if(GetIsRunNo2()){
				// Nitro finds the curve time matching the current speed, steps that time by
				// DeltaTime, and reads the speed back. It then adds the per-second boosts.
				NextMoveSpeed = mParameter.GetSpeedWithTime(mParameter.GetTimeWithSpeed(NextMoveSpeed) + DeltaTime);
                NextMoveSpeed += (GetSuperSpeedUP() + mParameter.GetNo2SpeedUp(0)+ mOverTakeSpeedAdd)  * DeltaTime;
                NextMoveSpeed = Mathf.Clamp(NextMoveSpeed, 0, mRealMaxSpeed);
			} else if (mIsAutoThrottle && NextMoveSpeed < mRealMaxSpeed) {		//加速度要考虑到上面吃过氮气超车项的情况
				float mTempSpeed = NextMoveSpeed;
				NextMoveSpeed = mParameter.GetSpeedWithTime(Mathf.Clamp(mParameter.GetTimeWithSpeed(NextMoveSpeed) + DeltaTime, 0, 27));
                NextMoveSpeed += GetSuperSpeedUP() * DeltaTime;
				// Curve time is capped at 27, and the gain is raised to at least speed/199*0.1.
				// E.g. from 100, a curve result of 100.02 is raised to about 100.05.
				NextMoveSpeed = mTempSpeed + Mathf.Clamp(NextMoveSpeed - mTempSpeed, NextMoveSpeed / 199 * 0.1f, 999);
				NextMoveSpeed = Mathf.Clamp(NextMoveSpeed, 0, mRealMaxSpeed);
			}
			return NextMoveSpeed;
		}

        protected float GetSpaceSpeed(float MoveSpeed) {
            if (GetIsEnable3DTouch() && GlobalCacheValueManager.iOSTouchForceScale > mParameter.m_Info.Break_3DTouch[0]) {
                // When the 3D Touch force is above Break_3DTouch[0], the factor blends linearly
                // from mSpaceSpeed at that threshold to Break_3DTouch[1] at full force.
                float BreakFactor = (mParameter.m_Info.Break_3DTouch[1] - mSpaceSpeed) * (GlobalCacheValueManager.iOSTouchForceScale - mParameter.m_Info.Break_3DTouch[0]) / (1 - mParameter.m_Info.Break_3DTouch[0]) + mSpaceSpeed;
                return MoveSpeed * (1 - (1 - BreakFactor) * Mathf.Clamp(1 - MoveSpeed / mRealMaxSpeed, 0.5f, 1));
            }
            // The speed is multiplied once per update, independent of DeltaTime. The loss is
            // weighted by one minus the speed ratio, clamped to 0.5..1. E.g. mSpaceSpeed 0.9 at
            // half of max speed gives 1 - 0.1*0.5 = 0.95.
            return MoveSpeed * (1 - (1 - mSpaceSpeed) * Mathf.Clamp(1 - MoveSpeed / mRealMaxSpeed, 0.5f, 1));
        }
		//这个函数会计算加速度的的发动
		protected virtual float GetSuperSpeedUP() {
		    return 0;
        }
		
		//更新速度计算配置
		protected void UpdateSpeedConfig(float DeltaTime) {
		    //还原原信息
		    float tempLastSpeed = ConvertMoveSpeedToCarSpeed(new Vector3(mRigidBody.velocity.x,0,mRigidBody.velocity.z).magnitude);
		    m_LastSpeed = tempLastSpeed;
		    //每次都从mAcceleration开始计算加速度
		    InitAcceleration();
		    InitMaxSpeed();
		    //根据空格的情况来计算车身倾斜的情况
		    SetmCarSpaceLeanWith(mIsSpace, DeltaTime);
		    if(mIsSpace) {
                m_BreakTimeCount += DeltaTime;
            }
			//获取当前的速度
			mCurrenMoveSpeed = GetNextMoveSpeedValue(DeltaTime, tempLastSpeed);			//获取下一时刻的速度计算值
			//收取动态平均加速度值
            m_AverageAcceleration += Mathf.Abs(mCurrenMoveSpeed - tempLastSpeed);
			//是否允许下面的gameobject处理直接抽象化
			UpdateEnableNo2();

            RunNo2(DeltaTime);

			// Without audio the method ends here, which also skips the fast-speed effect further
			// down.
			if(mAudio == null) {
				return;
			}
			
			//判断是否在上一个档位
			int mTargetGear = mParameter.GetCurrentGear(m_LastSpeed, mMaxSpeed);
			int mCurrentGear = mParameter.GetCurrentGear(mCurrenMoveSpeed, mMaxSpeed);
			//获取当前档位的值
			float mCurrentMinSpeed 	= mParameter.GetCurrentGearMinSpeed(mCurrentGear);
			float mCurrentMaxSpeed 	= mParameter.GetCurrentGearMaxSpeed(mCurrentGear);
			// The up-gear sound plays when the new speed falls in a higher gear than the previous
			// speed, and stops on a downshift.
			if(mCurrentGear > mTargetGear) {
				mAudio.SetEngineUpGear();
			} else if (mCurrentGear < mTargetGear) {
				mAudio.StopEngineUpGear();
			}
			//设定效果的参数
			if(mFastEffect != null){
				mFastEffect.ShowFastEffect(mCurrenMoveSpeed,mMaxSpeed, GetNo2Level());
			}
			if(mAudio != null){
				mAudio.SetEngineEffectPitch(mCurrenMoveSpeed - mCurrentMinSpeed, mCurrentMaxSpeed - mCurrentMinSpeed,
										mParameter.GetMinRadioWithGear(mCurrentGear), mParameter.GetMaxRadioWithGear(mCurrentGear)
										,m_No2RunningList.Count * 0.1f);
			}
		}

        protected virtual void ApplyNo2() {
            if (mNo2Effect == null) return;
            if (GetIsRunNo2()) {
                mNo2Effect.ShowNo2Effect(m_No2RunningList.Count);
            } else {
                mNo2Effect.StopNo2Effect();
            }
        }

        protected void ApplyBreakEffect() {
            if (mIsSpace || mIsDrift) {
                // Intensity reaches full at half of the real max speed.
                StartBreakEffect(Mathf.Clamp(mCurrenMoveSpeed * 2 / mRealMaxSpeed, 0, 1));
            } else {
                EndBreakEffect();
            }
        }
		
		//更新转弯操控性
		protected void UpdateRotateConfig() {
		    if (mIsDrift) {
		        mCurrentRotateDecay = Mathf.Clamp(mCurrenMoveSpeed / mDriftRotateDecayFactor, 0, GetDriftRotateDecay());
		    } else {
                mCurrentRotateDecay = Mathf.Clamp(mCurrenMoveSpeed / GetNormalRotateDecay(), 0, GetNormalMaxRotateDecay());
		    }
		}

        //虚函数更新跟随
        protected virtual Vector3 GetNextRotateDirValue(float DeltaTime,float WheelAngle,float CurrenMoveSpeed,Vector3 CarMoveDirector) {
            // The turn step scales with (100 - decay) percent, the wheel angle and DeltaTime. The
            // brake term adds a share that grows with m_BreakTimeCount, limited to plus or minus
            // mBreakRotateRange.
            float mTempSpeed = mRotateSpeedFactor * ((100 - mCurrentRotateDecay) / 100) * WheelAngle * DeltaTime;
            mTempSpeed += Mathf.Clamp(mTempSpeed * m_BreakTimeCount * mBreakRotateFactor, -mBreakRotateRange, mBreakRotateRange);
            // The cap is proportional to speed, so at zero speed the turn step is clamped to zero.
            float MaxRotateSpeed = CurrenMoveSpeed / mRotateBreakFactor;
            mCurrentRotateSpeed = Mathf.Clamp(mTempSpeed, -MaxRotateSpeed, MaxRotateSpeed);
            return OtherTool.RotateVector3(CarMoveDirector, mCurrentRotateSpeed);
        }
        //===================================位置处理相关协同===================================
        //应用旋转速度
        protected virtual void ApplyWheelAngle(float DeltaTime) {
            mCarMoveDirector = GetNextRotateDirValue(DeltaTime, mWheelAngle, mCurrenMoveSpeed, mCarMoveDirector);
			SetmCarLeanWithSpeed(0.7f * mCurrentRotateSpeed * mCurrenMoveSpeed / (mMaxSpeed * 0.7f),DeltaTime);
			SetFrontWheelRotate(mRealWheelAngle * 3);
			SetWheelMove(mCurrenMoveSpeed);
		}

        protected void ApplyRotate(float DeltaTime) {
            LerpNormal = Vector3.Lerp(LerpNormal, m_TerrainNormal, DeltaTime * 4);
            // For a unit normal, this double cross product is minus the part of mCarAngle lying in
            // the ground plane. Subtracting it aims the mesh along mCarAngle flattened onto the
            // terrain, while the root faces the move direction.
            Vector3 temp = Vector3.Cross(Vector3.Cross(mCarAngle, LerpNormal), LerpNormal);
            transform.LookAt(mCurrentTransform.position + mCarMoveDirector);
            m_CarMesh.LookAt(mCurrentTransform.position - temp, LerpNormal);
        }
		
		//速度的平滑过渡
		protected virtual void ApplyPosition() {
			Vector3 mCurrentVelocity = mCarMoveDirector.normalized * ConvertCarSpeedToMoveSpeed(mCurrenMoveSpeed); 
			// Vertical velocity is set to zero every step, so no vertical motion of the rigidbody
			// carries over.
			mCurrentVelocity.y = 0;
			mRigidBody.velocity = mCurrentVelocity;
		}
}
