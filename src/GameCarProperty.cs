/*
 * Holds one racing car's driving state on top of GameCarBase: speed, HP, lap, rank, race timer,
 * NO2 boost stacks, and steering and drift tuning, along with the helpers that read and update
 * them. Speed, max speed, HP and move time are stored in CodeStage obscured fields for a Player
 * car and in plain floats for other cars, with m_CarType choosing the field on every access. Start
 * loads the parameters from mParameter and the speed table. Each frame, UpdateCar advances the
 * timer, measures distance moved and drives audio cues. StartNo2 spends gauge, UpNo2Level pushes
 * boost timers into two lists, and RunNo2 counts them down.
 */
using System;
using System.Collections.Generic;
using CodeStage;
using UnityEngine;

public class GameCarProperty : GameCarBase
{
	/// <summary>
	/// UpdateCar divides distance moved by this same literal value, so mMoveDelta and drift
	/// distance are in these scaled units.
	/// </summary>
	public const float GLOBAL_SCALE_VALUE = 3.55f;

	protected float mOverTakeAddNo2Time;

	protected float mOverTakeMaxSpeedAdd;

	protected float mOverTakeSpeedAdd;

	public float mDriftSteerSensitiveFactor = 1f;

	public float mCarLeanAngleFactor = 45f;

	[HideInInspector]
	public CodeStage.ObscuredFloat mExterSpeedFactor = (CodeStage.ObscuredFloat)1f;

	public float mDriftRotateMinDecay = 30f;

	public float mBreakRotateRange = 0.5f;

	public float mBreakRotateFactor = 1.5f;

	protected bool mIsEnableThrottle = true;

	protected bool mIsAutoThrottle = true;

	private CodeStage.ObscuredFloat mCacheMaxSpeed;

	public float mDriftRotateDirectorValueFactor = 6f;

	private float mCacheMaxSpeedAI;

	private CodeStage.ObscuredFloat mCacheRealMaxSpeed;

	private float mCacheRealMaxSpeedAI;

	private CodeStage.ObscuredFloat mCacheCurrenMoveSpeed;

	private float mCacheCurrenMoveSpeedAI;

	/// <summary>
	/// Receives every value written to mCurrenMoveSpeed, whatever the car type.
	/// </summary>
	private float mMixCurrenMoveSpeed;

	[HideInInspector]
	public float mCurrentRotateSpeed;

	public float mCarMass = 1f;

	public float mCollisionAngle = 45f;

	public float mCollisionImpulse = 100f;

	public float mCollisionSaidStopSpeed = 0.9f;

	public float mCollisionSaidSlowSpeed = 0.995f;

	public float mCollisionSaidResumeAngle = 0.05f;

	[HideInInspector]
	public CodeStage.ObscuredFloat mNo2Value = (CodeStage.ObscuredFloat)30f;

	public float mNo2SpeedResume = 0.5f;

	protected CodeStage.ObscuredFloat mAddNo2TimeValue = (CodeStage.ObscuredFloat)0f;

	protected CodeStage.ObscuredFloat mAddNo2TimeValueLevel_1 = (CodeStage.ObscuredFloat)0f;

	protected CodeStage.ObscuredFloat mAddNo2TimeValueLevel_2 = (CodeStage.ObscuredFloat)0f;

	protected CodeStage.ObscuredFloat mAddNo2TimeValueLevel_3 = (CodeStage.ObscuredFloat)0f;

	protected CodeStage.ObscuredFloat mAddDriftNo2Value = (CodeStage.ObscuredFloat)0f;

	/// <summary>
	/// One entry per active boost stack, each holding its remaining seconds. The entry count is the
	/// boost level, and UpNo2Level stops adding entries at three.
	/// </summary>
	protected List<float> m_No2RunningList = new List<float>();

	/// <summary>
	/// Holds the same timers as m_No2RunningList but fills up to three entries without checking
	/// IsEnableNextNo2.
	/// </summary>
	protected List<float> m_No2CacheList = new List<float>();

	public float mCollisionHpFactor = 10f;

	[HideInInspector]
	public float mCurrentRotateDecay;

	public float mHPSpeedFactor = 0.2f;

	protected float mCurrentAcceleration;

	public float mRotateSpeedFactor;

	public float mRotateBreakFactor;

	public float mWheelAngle;

	public float mMinWheelAngle;

	public float mMaxWheelAngle;

	public float mWheelAngleFactor;

	public float mAddWheelAngleSpeed;

	public float mSubWheelAngleSpeed;

	[HideInInspector]
	public Vector3 mCarAngle;

	[HideInInspector]
	public Vector3 mCarMoveDirector;

	[HideInInspector]
	public float mSubAddCarRotate;

	[HideInInspector]
	public float mSubAddCarRotateFactor = 8f;

	[HideInInspector]
	public float mRealMaxAngle;

	[HideInInspector]
	public float mRealWheelAngle;

	[HideInInspector]
	public float mRealAddWheelAngleSpeed;

	[HideInInspector]
	public float mRealSubWheelAngleSpeed;

	public float mNormalRotateDecayFactor;

	public float mDriftRotateDecayFactor;

	[HideInInspector]
	public bool mIsSpace;

	protected bool mIsFixRotate;

	private CodeStage.ObscuredFloat mCacheSpaceSpeed;

	[HideInInspector]
	public bool mIsDrift;

	public float mCheckDriftValue;

	public float mDriftRotateCarValue;

	public float mDriftRotateDirectorValue;

	protected float mDriftLerpAngle;

	/// <summary>
	/// Duration of the latest boost refresh. GetNo2TimePercent uses it as the denominator.
	/// </summary>
	protected float m_No2FullTime;

	private CodeStage.ObscuredFloat m_HP;

	private float m_HPAI;

	protected Vector3 m_TerrainNormal;

	protected bool m_IsInFly;

	[HideInInspector]
	public float mCurrentLimitTimer;

	[HideInInspector]
	public uint mCurrentLimitLap;

	protected bool m_IsDestroy;

	private CodeStage.ObscuredInt m_CurrentLap;

	private CodeStage.ObscuredInt m_CurrentRankNumber;

	private int m_CurrentRankNumberAI;

	[HideInInspector]
	public int mCurrentLapRankNumber;

	private CodeStage.ObscuredFloat m_CurrentMoveTime;

	private float m_CurrentMoveTimeAI;

	[HideInInspector]
	public float mCurrentRealMoveTime;

	[HideInInspector]
	public float mMaxNo2ShootTime;

	private float mLastMoveTime;

	[HideInInspector]
	public float mLimitSpeed;

	/// <summary>
	/// Recomputed by UpdateEnableNo2. UpNo2Level only adds a second or third stack while this is
	/// true.
	/// </summary>
	protected bool IsEnableNextNo2;

	protected bool IsSendLoseTimeHint;

	[HideInInspector]
	public int mPosID;

	[HideInInspector]
	public uint mUserID;

	[HideInInspector]
	public uint mControlID;

	[HideInInspector]
	public string mUserName;

	[HideInInspector]
	public byte mPictureId;

	private List<CarSpeedConfigInfo> mSpeedConfig;

	protected bool mIsEnable3DTouch;

	/// <summary>
	/// Brake hold time. EndBreak resets it, and it widens GetDriftRotateValue and lowers
	/// GetDriftRotateDecay.
	/// </summary>
	protected float m_BreakTimeCount;

	protected Vector3 mLastPos;

	protected float mMoveDelta;

	protected float mLerpRotateFactor;

	protected float mLerpSpaceFactor;

	private float mTmpLerpRotateSpeed;

	protected float mTmpLerpSpaceAngle;

	[HideInInspector]
	public float mDriftDistance;

	/// <summary>
	/// The value is stored in the backing field that m_CarType selects at write time. If the type
	/// changes afterwards, the getter reads the other field.
	/// </summary>
	[HideInInspector]
	public float mCurrenMoveSpeed
	{
		get
		{
			return (m_CarType != ECarType.Player) ? mCacheCurrenMoveSpeedAI : ((float)mCacheCurrenMoveSpeed);
		}
		set
		{
			if (m_CarType == ECarType.Player)
			{
				mCacheCurrenMoveSpeed = value;
			}
			else
			{
				mCacheCurrenMoveSpeedAI = value;
			}
			mMixCurrenMoveSpeed = value;
		}
	}

	public float mSpaceSpeed
	{
		get
		{
			return mCacheSpaceSpeed;
		}
		set
		{
			mCacheSpaceSpeed = value;
		}
	}

	public float mHP
	{
		get
		{
			return (m_CarType != ECarType.Player) ? m_HPAI : ((float)m_HP);
		}
		set
		{
			if (m_CarType == ECarType.Player)
			{
				m_HP = value;
			}
			else
			{
				m_HPAI = value;
			}
		}
	}

	public int mCurrentLap
	{
		get
		{
			return m_CurrentLap;
		}
		set
		{
			m_CurrentLap = value;
		}
	}

	public int mCurrentRankNumber
	{
		get
		{
			return m_CurrentRankNumber;
		}
		set
		{
			m_CurrentRankNumber = value;
		}
	}

	/// <summary>
	/// For the Player car, writes are also mirrored to GameSceneMainGame.CurrentTime.
	/// </summary>
	[HideInInspector]
	public float mCurrentMoveTime
	{
		get
		{
			return (m_CarType != ECarType.Player) ? m_CurrentMoveTimeAI : ((float)m_CurrentMoveTime);
		}
		set
		{
			if (m_CarType == ECarType.Player)
			{
				m_CurrentMoveTime = value;
				GameSceneMainGame.CurrentTime = value;
			}
			else
			{
				m_CurrentMoveTimeAI = value;
			}
		}
	}

	[HideInInspector]
	public float mMaxSpeed
	{
		get
		{
			return (m_CarType != ECarType.Player) ? mCacheMaxSpeedAI : ((float)mCacheMaxSpeed);
		}
		set
		{
			if (m_CarType == ECarType.Player)
			{
				mCacheMaxSpeed = value;
			}
			else
			{
				mCacheMaxSpeedAI = value;
			}
		}
	}

	[HideInInspector]
	public float mRealMaxSpeed
	{
		get
		{
			return (m_CarType != ECarType.Player) ? mCacheRealMaxSpeedAI : ((float)mCacheRealMaxSpeed);
		}
		set
		{
			if (m_CarType == ECarType.Player)
			{
				mCacheRealMaxSpeed = value;
			}
			else
			{
				mCacheRealMaxSpeedAI = value;
			}
		}
	}

	/// <summary>
	/// mHP is assigned before base.Awake, so it lands in whichever field m_CarType selects at that
	/// moment. Start later overwrites it with the parameter's max HP.
	/// </summary>
	protected override void Awake()
	{
		mHP = 100f;
		base.Awake();
		mCurrentMoveTime = 0f;
		mCurrentRankNumber = 0;
		mCurrentLap = 0;
	}

	/// <summary>
	/// After base.Start, aims the move direction along transform.forward and clears velocity. When
	/// mIsFullSpeed is set, the body starts already moving at max speed along that direction.
	/// </summary>
	public override void Start()
	{
		base.Start();
		mCarMoveDirector = base.transform.forward;
		mRigidBody.velocity = Vector3.zero;
		mNo2Value = mParameter.GetNo2();
		mHP = mParameter.GetMaxHP();
		mLastPos = mCurrentTransform.position;
		mSpeedConfig = DataConfigCarSpeed.Singleton().GetConfigInfo();
		if (mIsFullSpeed)
		{
			mRigidBody.velocity = mCarMoveDirector * mParameter.GetMaxSpeed();
		}
		mLerpRotateFactor = mParameter.m_Info.X_Swing;
		mLerpSpaceFactor = mParameter.m_Info.Y_Swing;
		mCheckDriftValue = mParameter.m_Info.DriftCheckValue;
	}

	public void SetControlLevel(uint Level)
	{
		mRotateSpeedFactor = DataConfigDriver.Singleton().GetConfigDriverWithType(DRIVER_TYPE.Control, Level).Attribute_Value;
	}

	public void SetLimitSpeed(float TargetSpeed)
	{
		mLimitSpeed = TargetSpeed;
	}

	/// <summary>
	/// A positive limit replaces the current speed. Zero or a negative limit means no limit.
	/// </summary>
	public float GetMoveSpeed()
	{
		return (!(mLimitSpeed > 0f)) ? mCurrenMoveSpeed : mLimitSpeed;
	}

	public void SetDriverLevel(uint Level)
	{
		// Scales the base factor by one plus the driver level bonus. For example, base 2 with
		// bonus 0.25 gives 2.5.
		mNormalRotateDecayFactor = mParameter.mNormalRotateDecayFactor * (1f + DataConfigDriver.Singleton().GetConfigDriverWithType(DRIVER_TYPE.Driver, Level).Attribute_Value);
	}

	protected virtual float GetNormalRotateDecay()
	{
		// Uses a fixed 3 until the game has started.
		return (!mIsStartGame) ? 3f : mNormalRotateDecayFactor;
	}

	public void SetDriftLevel(uint Level)
	{
		mDriftRotateDecayFactor = mParameter.mDriftRotateDecayFactor * (1f + DataConfigDriver.Singleton().GetConfigDriverWithType(DRIVER_TYPE.Drift, Level).Attribute_Value);
	}

	public void SetNo2MaxSpeedLevel_2(uint Level)
	{
		// Only overwrites the parameter when a config row exists for this level. Otherwise the
		// previous value stays.
		if (DataConfigDriver.Singleton().GetConfigDriverWithType(DRIVER_TYPE.Phylogenesis_Lv2, Level) != null)
		{
			mParameter.mNo2AddSpeedLevel_2 = DataConfigDriver.Singleton().GetConfigDriverWithType(DRIVER_TYPE.Phylogenesis_Lv2, Level).Attribute_Value;
		}
	}

	public void SetIsEnableThrottle(bool IsEnable)
	{
		mIsEnableThrottle = IsEnable;
	}

	public void SetNo2MaxSpeedLevel_3(uint Level)
	{
		if (DataConfigDriver.Singleton().GetConfigDriverWithType(DRIVER_TYPE.Phylogenesis_Lv3, Level) != null)
		{
			mParameter.mNo2AddSpeedLevel_3 = DataConfigDriver.Singleton().GetConfigDriverWithType(DRIVER_TYPE.Phylogenesis_Lv3, Level).Attribute_Value;
		}
	}

	public void SetWheelAngle(float TargetAngle)
	{
		mWheelAngle = Mathf.Clamp(TargetAngle, 0f - mMaxWheelAngle, mMaxWheelAngle);
	}

	/// <summary>
	/// The lap count never goes above mCurrentLimitLap: an increment that would exceed it is
	/// undone. Reaching the limit calls SetGameOver(true). For example, with a limit of 3, lap 2
	/// plus 1 finishes the race, and a later increment is reverted but still calls
	/// SetGameOver(true). The finish sound plays only while m_IsOver is false.
	/// </summary>
	public virtual void SetLapNumber(int LapValue)
	{
		mCurrentLap += LapValue;
		if (mCurrentLap > mCurrentLimitLap)
		{
			mCurrentLap -= LapValue;
		}
		if (mCurrentLap >= mCurrentLimitLap)
		{
			if (mAudio != null && !m_IsOver)
			{
				mAudio.PlayFinishLapEffect();
			}
			SetGameOver(true);
		}
	}

	public float GetCurrentImpulse()
	{
		return mCarMass * mCurrenMoveSpeed;
	}

	public virtual void StartSuperSpeedUp()
	{
	}

	public void SetEnable3DTouch()
	{
		mIsEnable3DTouch = true;
	}

	protected bool GetIsEnable3DTouch()
	{
		return mIsEnable3DTouch;
	}

	public void StartBreak()
	{
		mIsSpace = true;
	}

	public void EndBreak()
	{
		mIsSpace = false;
		m_BreakTimeCount = 0f;
		if (mAudio != null)
		{
			mAudio.EndSpace();
		}
	}

	public bool GetIsRunNo2()
	{
		return m_No2RunningList.Count > 0;
	}

	public int GetNo2Level()
	{
		return m_No2RunningList.Count;
	}

	/// <summary>
	/// Requires the gauge to hold at least one use's cost. The sound index is the new level, plus
	/// one if three stacks were already running. For example, at level 3 the list stays at 3, so
	/// PlayNo2Effect(4) is called.
	/// </summary>
	public virtual void StartNo2()
	{
		if (!m_IsOver && !m_IsDestroy && !(mNo2Value < mParameter.GetNo2UseCount()))
		{
			SetNo2(mNo2Value - mParameter.GetNo2UseCount(), ERecoverNo2.Cost);
			int no2Level = GetNo2Level();
			UpNo2Level();
			UpdateEnableNo2();
			if (mAudio != null)
			{
				mAudio.PlayNo2Effect(GetNo2Level() + ((no2Level >= 3) ? 1 : 0));
				mAudio.PlayShootNo2Effect();
			}
		}
	}

	/// <summary>
	/// A TargetTime of zero or less means use GetNo2Time for the next level. The time is then
	/// raised to the longest remaining timer, and every entry in both lists is reset to it, so all
	/// stacks expire together. For example, running [2] with a new time of 5 becomes [5,5] if a
	/// stack is allowed, or [5] if not. mMaxNo2ShootTime records the requested time before that
	/// raise.
	/// </summary>
	protected void UpNo2Level(float TargetTime = -1f, bool IsIgnorEnableNextNo2 = false)
	{
		TargetTime = ((TargetTime <= 0f) ? GetNo2Time(GetNo2Level() + 1) : TargetTime);
		mMaxNo2ShootTime = Mathf.Max(TargetTime, mMaxNo2ShootTime);
		for (int i = 0; i < m_No2RunningList.Count; i++)
		{
			if (TargetTime < m_No2RunningList[i])
			{
				TargetTime = m_No2RunningList[i];
			}
		}
		if (m_No2RunningList.Count < 1 || (m_No2RunningList.Count < 3 && (IsIgnorEnableNextNo2 || IsEnableNextNo2)))
		{
			m_No2RunningList.Add(TargetTime);
		}
		if (m_No2CacheList.Count < 3)
		{
			m_No2CacheList.Add(TargetTime);
		}
		for (int j = 0; j < m_No2RunningList.Count; j++)
		{
			m_No2RunningList[j] = TargetTime;
		}
		for (int k = 0; k < m_No2CacheList.Count; k++)
		{
			m_No2CacheList[k] = TargetTime;
		}
		if (mNo2Effect != null)
		{
			mNo2Effect.PlayShootAni();
		}
		m_No2FullTime = TargetTime;
	}

	public float GetNo2TimePercent()
	{
		// Returns -1 when no boost is running. Otherwise returns the first timer's fraction of
		// m_No2FullTime.
		return (m_No2RunningList.Count <= 0) ? (-1f) : (m_No2RunningList[0] / m_No2FullTime);
	}

	/// <summary>
	/// Replaces both lists with No2Level copies of No2Time. A level of 0 clears the boost.
	/// </summary>
	public void SetNo2Level(int No2Level, float No2Time)
	{
		m_No2RunningList.Clear();
		m_No2CacheList.Clear();
		for (int i = 0; i < No2Level; i++)
		{
			m_No2RunningList.Add(No2Time);
			m_No2CacheList.Add(No2Time);
		}
		m_No2FullTime = No2Time;
	}

	public void RunNo2(float DeltaTime)
	{
		for (int i = 0; i < m_No2RunningList.Count; i++)
		{
			m_No2RunningList[i] -= DeltaTime;
		}
		for (int j = 0; j < m_No2CacheList.Count; j++)
		{
			m_No2CacheList[j] -= DeltaTime;
		}
		// Removes at most one expired entry per pass, breaking out because indexes shift after
		// RemoveAt. UpNo2Level caps the lists at three, so three passes clear them, but larger
		// lists from SetNo2Level can keep expired entries until later calls.
		for (int k = 0; k < 3; k++)
		{
			for (int l = 0; l < m_No2CacheList.Count; l++)
			{
				if (m_No2CacheList[l] <= 0f)
				{
					m_No2CacheList.RemoveAt(l);
					break;
				}
			}
		}
		for (int m = 0; m < 3; m++)
		{
			for (int n = 0; n < m_No2RunningList.Count; n++)
			{
				if (m_No2RunningList[n] <= 0f)
				{
					m_No2RunningList.RemoveAt(n);
					break;
				}
			}
		}
	}

	public bool GetIsOverNo2()
	{
		// A gauge below 0.1 counts as empty.
		return mNo2Value < 0.1f;
	}

	public virtual void SetNo2(float TargetVaule, ERecoverNo2 No2Type)
	{
		if (!m_IsOver)
		{
			mNo2Value = Mathf.Clamp(TargetVaule, 0f, mParameter.GetNo2MaxValue());
		}
	}

	public virtual void SetHP(float HPValue)
	{
		if (m_IsOver)
		{
			return;
		}
		// This local shadows the property and keeps the old HP, so the UI receives the change. For
		// example, 80 to 60 passes -20, 60, max.
		float mHP = this.mHP;
		this.mHP = Mathf.Clamp(HPValue, 0f, mParameter.GetMaxHP());
		if (m_UIRank != null)
		{
			m_UIRank.SetHP(this.mHP - mHP, this.mHP, mParameter.GetMaxHP());
		}
	}

	protected virtual void Update()
	{
	}

	protected override void UpdateCar(float DeltaTime)
	{
		base.UpdateCar(DeltaTime);
		// Distance since the previous frame. UpdateDrift accumulates it.
		mMoveDelta = (mCurrentTransform.position - mLastPos).magnitude / 3.55f;
		mLastPos = mCurrentTransform.position;
		// Each frame, moves spin toward zero by a DeltaTime fraction.
		mRigidBody.angularVelocity = Vector3.Lerp(mRigidBody.angularVelocity, Vector3.zero, DeltaTime);
		if (!m_IsOver && mIsEnableThrottle)
		{
			mCurrentMoveTime += DeltaTime;
			mCurrentRealMoveTime += DeltaTime;
		}
		// This check runs even after the race is over, so SetGameOver(false) is called every frame
		// once the timer passes the limit.
		if (mCurrentMoveTime >= mCurrentLimitTimer)
		{
			SetGameOver(false);
		}
		if (m_UIRank != null && m_UIRank.gameObject.activeSelf)
		{
			m_UIRank.SetRankNumber(mCurrentRankNumber);
		}
		if (!(mAudio == null))
		{
			// Plays a low-time warning while fewer than 10 seconds remain.
			if (mCurrentLimitTimer - mCurrentMoveTime < 10f)
			{
				mAudio.PlayNoTimeEffect();
				IsSendLoseTimeHint = true;
			}
			else
			{
				IsSendLoseTimeHint = false;
				mAudio.StopNoTimeEffect();
			}
			// A gauge within 1 of the maximum plays the full cue instead of the enough cue.
			if (mNo2Value >= mParameter.GetNo2MaxValue() - 1f)
			{
				mAudio.PlayFullNo2Effect();
			}
			else if (mNo2Value >= mParameter.GetNo2UseCount())
			{
				mAudio.PlayEnoughNo2Effect();
			}
			mAudio.PlayRankEffect(mCurrentRankNumber);
			// Laps count from 0, so with a limit of 3, lap 2 is the final lap.
			if (mCurrentLimitLap >= 2u && mCurrentLap == mCurrentLimitLap - 1)
			{
				mAudio.PlayLastLapEffect();
			}
		}
	}

	public int GetCurrentLap()
	{
		// Clamps to the range 0..mCurrentLimitLap.
		return Mathf.Clamp(mCurrentLap, 0, (int)mCurrentLimitLap);
	}

	public virtual void SetGameOver(bool IsFinish)
	{
	}

	protected void SetmCarLeanWithSpeed(float RotateSpeed, float DeltaTime)
	{
		// Smooths toward the swing factor times the rotate speed clamped to ±10. The roll angle is
		// that result scaled by mCarLeanAngleFactor over mMaxWheelAngle, so mMaxWheelAngle must be
		// nonzero. x is kept and y is zeroed.
		mTmpLerpRotateSpeed = Mathf.Lerp(mTmpLerpRotateSpeed, mLerpRotateFactor * Mathf.Clamp(RotateSpeed, -10f, 10f), DeltaTime * 10f);
		m_CarMesh_Lean.localEulerAngles = new Vector3(m_CarMesh_Lean.localEulerAngles.x, 0f, mCarLeanAngleFactor * mTmpLerpRotateSpeed / mMaxWheelAngle);
	}

	protected virtual void SetmCarSpaceLeanWith(bool IsSpace, float DeltaTime)
	{
	}

	public virtual void StartDrift()
	{
		// The distance restarts at each drift. UpdateDrift adds mMoveDelta, which UpdateCar
		// computes.
		mDriftDistance = 0f;
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_DRIFT_START, this);
	}

	public virtual void UpdateDrift(float DeltaTime)
	{
		mDriftDistance += mMoveDelta;
	}

	public virtual void EndDrift()
	{
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_DRIFT_END, this);
	}

	public float GetDriftDistance()
	{
		return mDriftDistance;
	}

	public float GetDriftDelta()
	{
		return mMoveDelta;
	}

	public bool CheckIsDrift()
	{
		// Speed times wheel angle must pass the threshold. For example, 40 × 2 = 80 exceeds 60.
		// Ending uses the separate speed and angle checks in CheckIsDriftOver.
		return mCurrenMoveSpeed * Mathf.Abs(mRealWheelAngle) > mCheckDriftValue;
	}

	protected bool CheckIsDriftOver()
	{
		return mCurrenMoveSpeed < 15f || Mathf.Abs(mRealWheelAngle) < 0.6f;
	}

	protected void InitAcceleration()
	{
		mCurrentAcceleration = mParameter.GetAcceleration();
	}

	protected float GetDriftRotateValue()
	{
		// The upper bound grows by 20 per second of braking, up to 80% more. For example, a value
		// of 10 with 0.3 s of braking gives a bound of 16. A speed of 60 at angle 10 gives 12,
		// which stays within 5..16.
		float b = mDriftRotateCarValue + Mathf.Clamp(m_BreakTimeCount * 20f, 0f, mDriftRotateCarValue * 0.8f);
		return Mathf.Clamp(mCurrenMoveSpeed * Mathf.Abs(mRealWheelAngle) / 50f, 5f, b);
	}

	protected float GetNo2Time(int No2Level)
	{
		// Levels 0 and 4 get no bonus. For example, N2O_Time 3, add 0.5 and a level-2 bonus of 0.2
		// give (3.5 × 1.2) + overtake = 4.2.
		No2Level = Mathf.Clamp(No2Level, 0, 4);
		float num = 0f;
		switch (No2Level)
		{
		default:
			num = 0f;
			break;
		case 1:
			num = mAddNo2TimeValueLevel_1;
			break;
		case 2:
			num = mAddNo2TimeValueLevel_2;
			break;
		case 3:
			num = mAddNo2TimeValueLevel_3;
			break;
		}
		return (mParameter.m_Info.N2O_Time + mAddNo2TimeValue) * (1f + num) + mOverTakeAddNo2Time;
	}

	protected float GetNo2Recover()
	{
		return mParameter.GetNo2Recover() + mAddDriftNo2Value;
	}

	protected float GetNormalMaxRotateDecay()
	{
		// Uses a fixed 80 until the game has started.
		return (!mIsStartGame) ? 80f : mParameter.mMaxNormalRotateDecay;
	}

	protected float GetDriftRotateDecay()
	{
		// Drops by 15 per second of braking, with a floor of mDriftRotateMinDecay. For example, a
		// max of 60 with 1 s of braking gives 45, and 3 s gives 15, which the floor raises to 30.
		return Mathf.Clamp(((!mIsStartGame) ? 60f : mParameter.mMaxDriftRotateDecay) - m_BreakTimeCount * 15f, mDriftRotateMinDecay, (!mIsStartGame) ? 60f : mParameter.mMaxDriftRotateDecay);
	}

	protected virtual void InitMaxSpeed()
	{
		// The HP penalty applies to the base max. During a boost, the real max comes from the
		// per-level NO2 speed without that penalty.
		mMaxSpeed = mParameter.GetMaxSpeed() * GetSpeedDecayWithHP();
		if (GetIsRunNo2())
		{
			mRealMaxSpeed = mParameter.GetNo2MaxSpeed(GetNo2Level());
		}
		else
		{
			mRealMaxSpeed = mMaxSpeed;
		}
	}

	public float GetNo2MaxSpeed(int No2Level = 3)
	{
		return mParameter.GetNo2MaxSpeed(1);
	}

	public float GetExterSpeedFactor()
	{
		return mExterSpeedFactor;
	}

	protected void UpdateEnableNo2()
	{
		// A further stack is allowed when no boost is running, or when the speed lies strictly
		// between the top max minus 7 and plus 1. For example, with a max of 100, speeds above 93
		// and below 101 qualify.
		if (m_No2RunningList.Count < 1 || (Mathf.Max(mParameter.GetMaxSpeed(), mRealMaxSpeed) - 7f < mCurrenMoveSpeed && mCurrenMoveSpeed < Mathf.Max(mParameter.GetMaxSpeed(), mRealMaxSpeed) + 1f))
		{
			IsEnableNextNo2 = true;
		}
		else
		{
			IsEnableNextNo2 = false;
		}
	}

	public bool GetIsEnableNextNo2()
	{
		return IsEnableNextNo2;
	}

	public int GetNo2ShootCount()
	{
		// Truncates. For example, a gauge of 75 with a cost of 30 gives 2 shots.
		return (int)(mNo2Value / mParameter.GetNo2UseCount());
	}

	public virtual float GetSpeedDecayWithHP()
	{
		// Loses mHPSpeedFactor for each full fraction of missing HP. For example, 50 of 100 HP
		// with a factor of 0.2 gives 0.9, and full HP gives 1.
		return 1f - (1f - mHP / mParameter.GetMaxHP()) * mHPSpeedFactor;
	}

	protected float ConvertMoveSpeedToCarSpeed(float MoveSpeed)
	{
		float num = 0f;
		// Walks rows from last to first. Each threshold below the speed contributes the excess
		// divided by that row's factor, and the speed is then capped at the threshold. For
		// example, rows 0 (factor 1) and 50 (factor 2) turn 70 into 20/2 + 50/1 = 60. This relies
		// on RealSpeed rising along the rows.
		for (int num2 = mSpeedConfig.Count - 1; num2 >= 0; num2--)
		{
			if (MoveSpeed > mSpeedConfig[num2].RealSpeed)
			{
				num += (MoveSpeed - mSpeedConfig[num2].RealSpeed) / mSpeedConfig[num2].RealSpeedFactor;
				MoveSpeed = mSpeedConfig[num2].RealSpeed;
			}
		}
		return num;
	}

	protected float ConvertCarSpeedToMoveSpeed(float CarSpeed)
	{
		float num = 0f;
		// Each row's ShowSpeed is the width of a band. Full bands are multiplied by their factor,
		// and the band where the speed ends adds the remainder. For example, widths 50 (factor 1)
		// and 30 (factor 2) turn 60 into 50 + 10 × 2 = 70. Speed beyond every band adds nothing.
		for (int i = 0; i < mSpeedConfig.Count; i++)
		{
			if (CarSpeed > mSpeedConfig[i].ShowSpeed)
			{
				num += mSpeedConfig[i].ShowSpeed * mSpeedConfig[i].RealSpeedFactor;
			}
			else
			{
				num += CarSpeed * mSpeedConfig[i].RealSpeedFactor;
				break;
			}
			CarSpeed -= mSpeedConfig[i].ShowSpeed;
		}
		return num;
	}
}
