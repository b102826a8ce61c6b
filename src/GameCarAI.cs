/*
 * Drives a computer-controlled car along the track's path nodes toward a fixed random offset
 * point, and steers around other cars using raycasts from the mRayPoint transforms. Update runs
 * this AI step only for local cars that are neither networked nor replaying a record; FixedUpdate
 * runs the networked and record-playback cases. When the car is far from the main player (mIsOut),
 * it is hidden and its raycasts, height fixes and full updates run only on some frames, each on a
 * random per-car phase so the work spreads across frames. Event listeners registered in OnEnable
 * set the main player, start the throttle and deactivate the car at game end. UpdateDistanceShow
 * reads m_MainPlayer, which InitCar or the switch event must have set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage;
using static zenvodor.protocol.c2ss;

public class GameCarAI : GameCarOverTake
{
	/// <summary>
	/// Steering state shared by AIControl and CheckRaycastSaid; mAngle is a smoothed signed angle
	/// in degrees, positive when the target lies to the right as GetAngle measures it.
	/// </summary>
	private StructAIDiscreet m_AIDiscreet = new StructAIDiscreet();
	public float mAIControlSpeedFactor = 100;
	public float mRayOtherDistance;
	/// <summary>
	/// Frame period of obstacle raycasts while the car is out; InitCar sets it to 8, paired with
	/// the random phase mRefreshAIRaycastFactor.
	/// </summary>
	private int mAIControlRaycastFactor = 2;
	protected GameCarPlayer m_MainPlayer;
	public float mCheckDistance;
	private int mRefreshPathFactor;
	private int mRefreshDistanceOurFactor;
	private int mRefreshAIControlFactor;
	/// <summary>
	/// Frame period of full updates while out; InitCar sets it to 4, paired with the random phase
	/// mRefreshAIControlFactor.
	/// </summary>
	private int mRefreshAICantrolFreame;
	private int mRefreshAIRaycastFactor;
	private float mMinExterSpeedFactor;
	private float mMaxExterSpeedFactor;
	private bool mIsStartRandomExterSpeed = false;
	private float mRandomExterSpeedTime;
	private float mOriginAccelerationFactor;
	/// <summary>
	/// Delta time gathered over frames that skip a full update, so the next UpdateCar call advances
	/// by the whole elapsed time.
	/// </summary>
	private float mCacheRefreshTimer;
	/// <summary>
	/// True while the car is beyond the visibility distance from the main player; it lowers update
	/// rates and disables effects, renderers and braking logic.
	/// </summary>
	private bool mIsOut;
	/// <summary>
	/// Per-car aim point in the next path node's local space (applied with TransformPoint), so cars
	/// spread across the track instead of driving one line.
	/// </summary>
	private Vector3 m_OffectPos;
	private float m_OffectRadius = 13;
	/// <summary>
	/// CheckRaycastSaid needs at least four entries; indexes 4 and 5 are only read in
	/// ChallengeMaster mode.
	/// </summary>
	public List<Transform> mRayPoint = new List<Transform>();
	private bool IsNextDebugInfo = false;

	protected override void Awake()
	{
		base.Awake();
		float DirValue = UnityEngine.Random.Range(0, Mathf.PI * 2);
		// A random direction with separate random lengths on x and z keeps each component's
		// magnitude within m_OffectRadius, so the offset stays within 13 units.
		m_OffectPos = new Vector3(Mathf.Sin(DirValue) * UnityEngine.Random.Range(0, m_OffectRadius), 0.0f, Mathf.Cos(DirValue) * UnityEngine.Random.Range(0, m_OffectRadius));
		mRefreshPathFactor = UnityEngine.Random.Range(0, 2);
		InitRayPoint();
		m_CarType = ECarType.AI;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenSwitchCar);
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, OnListenStartGame);
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_END, OnListenGameEnd);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_BEGIN, OnHandleListenGameBegin);
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenSwitchCar);
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, OnListenStartGame);
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_END, OnListenGameEnd);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_BEGIN, OnHandleListenGameBegin);
	}
	
	private object OnListenSwitchCar(object pSender)
	{
		// The sender must be a GameCarPlayer, or the cast throws.
		m_MainPlayer = (GameCarPlayer)pSender;
		mLimitSpeed = 165;
		return null;
	}
	
	protected override object OnListenStartGame(object pSender)
	{
		base.OnListenStartGame(pSender);
		mLimitSpeed = -1;
		SetIsEnableThrottle(true);
		mIsStartGame = true;
		return null;
	}

	protected virtual object OnListenGameEnd(object pSender)
	{
		mCurrentGameObject.SetActive(false);
		return null;
	}

    protected object OnHandleListenGameBegin(object pSender)
    {
        // The event is broadcast to all cars; only the car whose hierarchy contains the sender's
        // object (IsChildOf also matches the transform itself) starts refreshing its rank.
        if (!((GameObject)pSender).transform.IsChildOf(mCurrentTransform))
        {
            return null;
        }

        mIsRefreshRank = true;

        return null;
    }

	public virtual void InitCar(GameCarPlayer TargetPlayer, uint ID, int StartPos, uint UserID, string UserName, int Number, DataCarInfo Info, uint LimitLap, float LimitTime, float LimitSpeed, bool IsCouldOverTake, JalvoLiaCarNetType IsActiveNet, uint[] ModelID, float PropertyFactor, int CharacterLevel)
	{
        InitPathNode();
        if (mPathManager != null)
        {
            // Rank refresh starts at once when the closest node lies in the first half of a lap;
            // for example, with a 1000-unit lap, a node at 400 gives 800 < 1000, so it is true.
            // Otherwise DelayRefreshRank turns it on after 8 seconds.
            mIsRefreshRank = (m_ClosePathNode.m_Distance * 2) < mPathManager.DistanceByLap(1);
        }

		m_MainPlayer = TargetPlayer;

		m_CurrentModelID = ModelID;
		mCurrentLimitTimer = LimitTime + 9999;
		mCurrentLimitLap = LimitLap;

        mParameter.InitWithConfig(ID, Info, CharacterLevel, PropertyFactor, true);

		mIsFullSpeed = false;
		mLimitSpeed = LimitSpeed;
		mCurrentRankNumber = Number;
		mSpaceSpeed = 0.995f;
		
		mIsControlByAI = true;
		
		InitWithPosID(StartPos, UserID, UserName);

		mRefreshAICantrolFreame = 4;
		// Random phases per car: with period 4 and phase 2, full updates while out happen on
		// frames 2, 6, 10 and so on.
		mRefreshAIControlFactor = UnityEngine.Random.Range(0, mRefreshAICantrolFreame);
		
		FixHeightFactor = 4;
		FixHeightFrame = UnityEngine.Random.Range(0, 4);
		mRefreshDistanceOurFactor = UnityEngine.Random.Range(0, 5);

		mAIControlRaycastFactor = 8;
		mRefreshAIRaycastFactor = UnityEngine.Random.Range(0, mAIControlRaycastFactor);

		if(m_UIRank != null)
		{
			m_UIRank.transform.localPosition = Vector3.up * mParameter.m_Info.Height;
		}

		if(IsActiveNet != JalvoLiaCarNetType.None)
		{
            
			SetNetType(IsActiveNet);

            // Networked robot cars stay AI-driven; other networked cars are driven by NetControl
            // in UpdateCar.
            if (IsActiveNet == JalvoLiaCarNetType.MainCharacterRobot)
            {
                mIsControlByAI = true;
            }
            else
            {
                mIsControlByAI = false;
            }
			
            InitCarMesh(mParameter.m_Info.PrefabLow, string.Empty);
            
            OtherTool.SetLayer(gameObject, LayerMask.NameToLayer("NetPlayer"));

            mIsRefreshRank = true;
		}
		else if(Info != null)
		{
            InitCarMesh(mParameter.m_Info.PrefabLow, string.Empty);
		}
		else
		{
            // Without Info, a random entry from the configured low-detail colour list is chosen.
            InitCarMesh(mParameter.m_Info.PrefabLow, mParameter.m_Info.Colour_Low_ID[UnityEngine.Random.Range(0, mParameter.m_Info.Colour_Low_ID.Length)]);
		}

        if (!mIsRefreshRank)
        {
            Invoke("DelayRefreshRank", 8);
        }
	}

    void DelayRefreshRank()
    {
        mIsRefreshRank = true;
    }

	public void SetIsStartRandomExterSpeed(bool IsStart, float RandomTime, float MinValue, float MaxValue)
	{
		mIsStartRandomExterSpeed = IsStart;
		mMinExterSpeedFactor = MinValue;
		mMaxExterSpeedFactor = MaxValue;
		mRandomExterSpeedTime = RandomTime;
		// The acceleration factor is captured once so that each random pass computes from it
		// rather than from a value a previous pass already scaled.
		mOriginAccelerationFactor = mParameter.mAccelerationFactor;
		
		if(mIsStartRandomExterSpeed)
		{
			Invoke("UpdateRandomExterSpeed", mRandomExterSpeedTime);
		}
	}

	private void UpdateRandomExterSpeed()
	{
		mExterSpeedFactor = UnityEngine.Random.Range(mMinExterSpeedFactor, mMaxExterSpeedFactor);
        // Scales the acceleration factor inversely to the random external speed factor, then
        // InitParameter recomputes the derived values.
        mParameter.mAccelerationFactor = mParameter.GetAcceleration() * mParameter.GetAcceleration() / (4 * mParameter.GetMaxSpeedWithCalculate(mParameter.mAcceleration, mOriginAccelerationFactor) * mExterSpeedFactor);
		mParameter.InitParameter();
		
		// The call reschedules itself; turning the flag off lets one pending call still run but
		// stops further rescheduling.
		if(mIsStartRandomExterSpeed)
		{
			Invoke("UpdateRandomExterSpeed", mRandomExterSpeedTime);
		}
	}

	public override void SetGameOver(bool IsFinish)
	{
		// Game over is handled once; later calls return early.
		if(m_IsOver)
		{
			return;
		}
		
		if(GetIsNetEnable() && mCarNetType == JalvoLiaCarNetType.MainCharacterRobot)
		{
            ReqCalcPvpResult tReq = new ReqCalcPvpResult();
            tReq.char_idx = mUserID;
            // Move time is multiplied by 1000 and truncated, e.g. 83.4567 becomes 83456.
            tReq.cost_time = (uint)(mCurrentMoveTime * 1000);
            SendEvent(GameEvent.WebEvent.kMSGIDX_CALC_PVP_RESULT, tReq);
		}

		else if(mMainType == JalvoLiaMainType.ChallengeMaster)
		{
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHALLENGE_MASTER_FAILED, null);
		}
		else if(mMainType == JalvoLiaMainType.ChallengeTeam)
		{
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHALLENGE_TEAM_FAILED, null);
		}
		
		// During record playback the car stops steering itself, keeps only AI rotation, brakes and
		// is deactivated.
		if(GetIsEnablePlayRecord())
		{
			mIsControlByAI = false;
			mIsControlRotateByAI = true;
			mSpaceSpeed = 0.95f;
			
			StartBreak();
			
			gameObject.SetActive(false);
		}
		
		SetIsOver(true);
	}

	protected override void Update()
	{
		if(Time.timeScale < 0.05f || m_IsStop || m_IsDestroy)
		{
			return;
		}
		
		base.Update();

        if (!GetIsNetEnable() && !GetIsEnablePlayRecord())
        {
            UpdateDistanceShow();

            // Near cars update fully every frame. Far cars update fully only on their phase frame,
            // using the accumulated time; on the frames between, only AIControl runs, with that
            // frame's delta.
            if (!mIsOut || Time.frameCount % mRefreshAICantrolFreame == mRefreshAIControlFactor)
            {
                mCacheRefreshTimer += Time.deltaTime;

                UpdateCar(mCacheRefreshTimer);

                mCacheRefreshTimer = 0;
            }
            else
            {
                AIControl(Time.deltaTime);

                mCacheRefreshTimer += Time.deltaTime;
            }
        }
	}
	
	protected override void ApplyNo2()
	{
		if(mNo2Effect == null)
		{
			return;
		}
		
		// No nitro effect is shown while the car is out.
		if(mIsOut || !GetIsRunNo2())
		{
			mNo2Effect.StopNo2Effect();
		}
		else
		{
			mNo2Effect.ShowNo2Effect(m_No2RunningList.Count);
		}
	}
	
	protected override void ApplySkidMarks()
	{
		if(!mIsOut && (mIsDrift || mIsSpace))
		{
			// Skid intensity is the speed ratio to maximum, e.g. 90 of 180 gives 0.5.
			SetSkidMarks(mCurrenMoveSpeed / mRealMaxSpeed, mCarMoveDirector);
		}
		else
		{
			ClearSkidMarks();
		}
	}

	private void FixedUpdate()
	{
		if(Time.timeScale < 0.05f || m_IsStop || m_IsDestroy)
		{
			return;
		}
		
		// Networked and replayed cars advance on the fixed physics step instead.
		if(GetIsNetEnable() || GetIsEnablePlayRecord())
		{
			UpdateDistanceShow();
			
			UpdateCar(Time.fixedDeltaTime);
		}
	}

	private RaycastHit hit;
	protected virtual void UpdateDistanceShow()
	{
		// Runs on one frame in five, at a random per-car phase.
		if(Time.frameCount % 5 != mRefreshDistanceOurFactor)
		{
			return;
		}
		
		float DistanceValue = (mCurrentTransform.position - m_MainPlayer.transform.position).sqrMagnitude;
		
		// The squared distance is compared with mCheckDistance directly, so that value is a
		// squared distance. Hiding happens beyond 1.3 times it and showing below it: with 10000
		// (100 units), the car hides past about 114 units and reappears under 100, and this gap
		// stops it flickering at the edge.
		if(DistanceValue > mCheckDistance * 1.3f && !mIsOut)
		{
			mIsOut = true;
			mMeshTrigger.isTrigger = true;

			m_UIRank.gameObject.SetActive(false);
            
			for (int i = 0; i < m_CarRender.Length; i++)
            {
                m_CarRender[i].enabled = false;
            }
		}
		else if(DistanceValue < mCheckDistance && mIsOut)
		{
			mIsOut = false;
			if(!GetIsEnablePlayRecord())
			{
				// Replayed cars keep a trigger collider even when visible.
				mMeshTrigger.isTrigger = false;
			}

            m_UIRank.gameObject.SetActive(true);
			
			for (int i = 0; i < m_CarRender.Length; i++)
			{
                m_CarRender[i].enabled = true;
			}
		}
	}
	
	protected override void FixCarHeight()
	{
		if(!mIsOut || Time.frameCount % FixHeightFactor == FixHeightFrame)
		{
			// Casts 25 units down from 15 above the fly probe, against the Road layer only.
			if(Physics.Raycast(RaycastInFlyPos.position + Vector3.up * 15, -transform.up, out hit, 25, 1 << LayerMask.NameToLayer("Road")))
			{
				if(!GetIsEnablePlayRecord())
				{
					// Ground at most 0.215 below the car, or above it, snaps the car onto the
					// surface. A larger drop marks the car as flying and eases it down at a rate
					// of 6 per second.
					if(hit.point.y - transform.position.y > -0.215f)
					{
                        if (m_IsInFly)
                        {
                            m_IsInFly = false;
                        }

                        transform.position = new Vector3(transform.position.x, hit.point.y + 0.01f, transform.position.z);
					}
					else
					{
                        m_IsInFly = true;

						transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, hit.point.y + 0.01f, Time.deltaTime * 6), transform.position.z);
					}
				}
				
				// Surface data is stored even during playback, where the position itself is left
				// alone.
				m_TerrainNormal = hit.normal;
				
				LastPos = hit.point;
				
				LastObj = hit.collider.gameObject;
			}
			else if(m_ClosePathNode != null && !GetIsEnablePlayRecord())
			{
				// With no road hit, height falls back to the closest path node.
				transform.position = new Vector3(transform.position.x, m_ClosePathNode.transform.position.y + 0.01f, transform.position.z);
			}
		}
	}
	
	protected override void UpdateCar(float DeltaTime)
	{
		TestPathNode();
		
		// && binds tighter than ||: the AI runs for local non-replay cars or for any robot car.
		if(!GetIsNetEnable() && !GetIsEnablePlayRecord() || GetIsRobotEnable())
		{
            AIControl(DeltaTime);
		}
		
		base.UpdateCar(DeltaTime);
		
		if(!mIsOut)
		{
			CheckIsOverTakedPlayer();
		}
		
		if(IsDebugInfo)
		{
			// Debug output is one-shot; the flag clears before printing.
			IsDebugInfo = false;
			DebugCarInfo(DeltaTime);
		}
		
		if(GetIsNetEnable())
		{
			if(GetIsRobotEnable())
			{
				UpdateNetValue(DeltaTime);
			}
			else
			{
				NetControl(DeltaTime);
			}
		}
		else if(GetIsEnablePlayRecord())
		{
			PlayRecordPath(DeltaTime);
		}
	}
	
	protected override float GetNormalRotateDecay()
	{
		if(!mIsOut)
		{
			return base.GetNormalRotateDecay();
		}
		
		// Far cars use a fixed rotation decay of 13.
		return 13;
	}
	
	public override float GetSpeedDecayWithHP()
	{ 
		// For example, with HP 50 of 100 and mHPSpeedFactor 0.4 this gives 1 - 0.5 * 0.4 = 0.8, or
		// 0.72 while out.
		return (1.0f - (1.0f - mHP / mParameter.GetMaxHP()) * mHPSpeedFactor) * (mIsOut ? 0.9f : 1);
	}
	
	private void AIControl(float DeltaTime)
	{
		if(mIsControlByAI)
		{
			// Far cars raycast only on their phase frame and otherwise just steer at the path
			// target.
			if(!mIsOut || Time.frameCount % mAIControlRaycastFactor == mRefreshAIRaycastFactor)
			{
				CheckRaycastSaid();
			}
			else
			{
				Vector3 DirValue = Vector3.zero;
				
				if(mPathManager != null)
				{
					DirValue = m_NextPathNode.transform.TransformPoint(m_OffectPos) - m_CurrentTransform.position;
				}
				
				m_AIDiscreet.mAngle = Mathf.Lerp(m_AIDiscreet.mAngle, GetAngle(transform.forward, DirValue), Time.deltaTime * 5);
				m_AIDiscreet.mDirector = EAIDiscreetDirector.None;
			}
			
			// At speed 180 and an angle of 20, a near car gets 1.8 * 20 / 4 = 9 and a far car 36,
			// because far cars skip collision avoidance and must hold the line.
			SetWheelAngle(Mathf.Clamp(mCurrenMoveSpeed / 100.0f, 1, 2.5f) * m_AIDiscreet.mAngle / (mIsOut ? 1 : 4));
			
			if(mIsOut)
			{
				return;
			}
			
			// A turn sharper than 20 degrees brakes into a drift when CheckIsDrift allows it.
			if(Mathf.Abs(m_AIDiscreet.mAngle) > 20 && CheckIsDrift())
			{
				StartBreak();
			}
			else
			{
				EndBreak();
			}
			
			// A 300 in 10000 chance on every third frame gives roughly a 1% chance per frame to
			// fire nitro.
			if(Time.frameCount % 3 == 0 && mIsEnableThrottle && !mIsDrift && !mIsSpace && UnityEngine.Random.Range(0, 10000) < 300)
			{
				StartNo2();
			}
		}
		else if(mIsControlRotateByAI)
		{
			CheckRaycastSaid();
			
			SetWheelAngle(mCurrenMoveSpeed / 150.0f * m_AIDiscreet.mAngle / 7);
		}
	}
	
	protected override Vector3 GetNextRotateDirValue(float DeltaTime, float WheelAngle, float CurrenMoveSpeed, Vector3 CarMoveDirector)
	{
		// Far cars rotate twice as fast per step.
		float RotateValue = mRotateSpeedFactor * ((100 - mCurrentRotateDecay) / 100) * WheelAngle * DeltaTime * (mIsOut ? 2 : 1);
		
		float OriginValue = RotateValue;
		
		RotateValue += Mathf.Clamp(RotateValue * m_BreakTimeCount * mBreakRotateFactor, -mBreakRotateRange, mBreakRotateRange);

		// Rotation is capped by speed: at speed 60 with mRotateBreakFactor 30 the step stays
		// within ±2.
		float FixValue = CurrenMoveSpeed / mRotateBreakFactor;
		mCurrentRotateSpeed = Mathf.Clamp(RotateValue, -FixValue, FixValue);
		
		return OtherTool.RotateVector3(CarMoveDirector, mCurrentRotateSpeed);
	}
	
	private float GetAngle(Vector3 One, Vector3 Other)
	{
		// Vector3.Angle is unsigned (0 to 180); the y of the cross product gives the sign,
		// positive when Other is to the right in Unity's left-handed axes.
		return Vector3.Cross(One, Other).y > 0 ? Vector3.Angle(One, Other) : -Vector3.Angle(One, Other);
	}

	private int mRaycastMask;
	private void InitRayPoint()
	{
		// Obstacle rays only see objects on the Npc, Enemy and Player layers.
		mRaycastMask = (1 << LayerMask.NameToLayer("Npc") | 1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("Player"));
	}
	
	private RaycastHit RaycastWithRayPoint(Transform Target, float Distance)
	{
		// Fills and returns the shared hit field, which FixCarHeight also writes; callers check
		// collider for null to detect a miss and must read the result before the next cast.
		if(Physics.Raycast(Target.position, Target.forward, out hit, Distance, mRaycastMask))
		{
		}
		
		return hit;
	}
	
	public void CheckRaycastSaid()
	{
		// If ray 1 or ray 2 is blocked, the car tries to dodge: a clear ray 0 eases it toward -19
		// degrees, a clear ray 3 toward +19. In ChallengeMaster it then tries rays 4 and 5 at 0.8
		// length for ±25, and if every ray is blocked it steers back at the path target.
		if(RaycastWithRayPoint(mRayPoint[1], mRayOtherDistance).collider == null)
		{
			if(RaycastWithRayPoint(mRayPoint[2], mRayOtherDistance).collider == null)
			{
				Vector3 DirValue = Vector3.zero;
				
				if(mPathManager != null)
				{
					DirValue = m_NextPathNode.transform.TransformPoint(m_OffectPos) - m_CurrentTransform.position;
				}
				
				// The blending uses the frame's Time.deltaTime, not the accumulated DeltaTime.
				m_AIDiscreet.mAngle = Mathf.Lerp(m_AIDiscreet.mAngle, GetAngle(transform.forward, DirValue), Time.deltaTime * 5);
				m_AIDiscreet.mDirector = EAIDiscreetDirector.None;
				
				return;
			}
		}
		
		RaycastHit RightHit = RaycastWithRayPoint(mRayPoint[0], mRayOtherDistance);
		
		if(RightHit.collider == null)
		{
			m_AIDiscreet.mAngle = Mathf.Lerp(m_AIDiscreet.mAngle, -19, Time.deltaTime * 3);
			m_AIDiscreet.mDirector = EAIDiscreetDirector.Left;
			
			return;
		}
		
		RaycastHit LeftHit = RaycastWithRayPoint(mRayPoint[3], mRayOtherDistance);
		
		if(LeftHit.collider == null)
		{
			m_AIDiscreet.mAngle = Mathf.Lerp(m_AIDiscreet.mAngle, 19, Time.deltaTime * 3);
			m_AIDiscreet.mDirector = EAIDiscreetDirector.Right;
			
			return;
		}

		if (mMainType == JalvoLiaMainType.ChallengeMaster && mRayPoint.Count > 4)
		{
			RaycastHit CurrenHit = RaycastWithRayPoint(mRayPoint[4], mRayOtherDistance * 0.8f);

			if (CurrenHit.collider == null)
			{
				m_AIDiscreet.mAngle = Mathf.Lerp(m_AIDiscreet.mAngle, -25, Time.deltaTime * 3);
				m_AIDiscreet.mDirector = EAIDiscreetDirector.Left;

				return;
			}
		}

		if (mMainType == JalvoLiaMainType.ChallengeMaster && mRayPoint.Count > 5)
		{
			RaycastHit CurrenHit = RaycastWithRayPoint(mRayPoint[5], mRayOtherDistance * 0.8f);

			if (CurrenHit.collider == null)
			{
				m_AIDiscreet.mAngle = Mathf.Lerp(m_AIDiscreet.mAngle, 25, Time.deltaTime * 3);
				m_AIDiscreet.mDirector = EAIDiscreetDirector.Right;

				return;
			}
		}
		
		Vector3 Dir = Vector3.zero;
		
		if(mPathManager != null)
		{
			Dir = m_NextPathNode.transform.TransformPoint(m_OffectPos) - m_CurrentTransform.position;
		}
		
		m_AIDiscreet.mAngle = Mathf.Lerp(m_AIDiscreet.mAngle, GetAngle(transform.forward, Dir), Time.deltaTime * 5);
		m_AIDiscreet.mDirector = EAIDiscreetDirector.None;
	}

	protected virtual void CheckIsOverTakedPlayer()
	{
        // RetainEqual is triggered on the player when this car's closest node IsChild of the
        // player's closest node.
        if (m_ClosePathNode.IsChild(m_MainPlayer.m_ClosePathNode))
        {
            m_MainPlayer.RetainEqual();
        }

		// The overtake effect plays only when the player's own check passes, this car is at least
		// as fast, and the player's IsAhead check on this car passes.
		if(m_MainPlayer.GetIsPlayOverTakeEffect(mCurrenMoveSpeed, this) && GetMoveSpeed() >= m_MainPlayer.GetMoveSpeed() && m_MainPlayer.IsAhead(this))
		{
			m_MainPlayer.SetOverTakedEffect(true, this, mCurrentTransform.position, mCurrenMoveSpeed);
		}
	}

	protected override void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		// Green marks the next node and blue the closest; the spheres show the offset radius.
		Gizmos.DrawLine(transform.position, m_NextPathNode.transform.position);
		Gizmos.DrawWireSphere(m_NextPathNode.transform.position, m_OffectRadius);
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, m_ClosePathNode.transform.position);
		Gizmos.DrawWireSphere(m_ClosePathNode.transform.position, m_OffectRadius);
		
		if(mRayPoint.Count <= 0)
		{
			return;
		}

		Gizmos.color = Color.blue;
		for(int i = 0; i < (mRayPoint.Count - 2); i++)
		{
			Gizmos.DrawLine(mRayPoint[i].position, mRayPoint[i].position + mRayPoint[i].forward * mRayOtherDistance);
		}
		
		// The last two ray points are drawn at 0.8 length, matching rays 4 and 5 when there are
		// six points.
		for (int i = (mRayPoint.Count - 2); i < mRayPoint.Count; i++)
		{
            Gizmos.DrawLine(mRayPoint[i].position, mRayPoint[i].position + mRayPoint[i].forward * mRayOtherDistance * 0.8f);
		}
	}
}
