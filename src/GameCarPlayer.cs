/*
 * Runs the player's car in a race on top of the inherited car behaviour, and decides how each run
 * ends. InitCar puts the car under AI control. The start event hands control to the player unless
 * auto-drive is set, and game over may hand steering back to the AI. FixedUpdate calls UpdateCar
 * each physics step: AI steering, auto drift and auto boost run before the base update, and speed
 * samples are summed for averages. When time runs out, SetGameOver either ends the run at once or,
 * while mBuyTimeCount allows, shows a buy-more-time screen whose success or failure event later
 * resumes or ends the run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCarPlayer : GameCarHint
{
	/// <summary>
	/// Set by InitCar; when true, the start event leaves AI control on, so the car keeps driving
	/// itself.
	/// </summary>
	private bool m_IsAutoDrive;

	/// <summary>
	/// When true, UpdateDrive brakes into a drift on sharp turns while the AI drives.
	/// </summary>
	private bool m_IsAutoDrift = true;

	/// <summary>
	/// When true, UpdateDrive fires a boost at random while the AI drives, 20 times in 10000 per
	/// call, or 0.2%.
	/// </summary>
	private bool m_IsAutoNo2;

	/// <summary>
	/// Filled by SetGameOver from GameSceneTimerManager on a time-out; static, so every player car
	/// shares the last values written.
	/// </summary>
	public static uint m_NextDistance;

	public static uint m_NextReward;

	[HideInInspector]
	public int mBuyTimeCount = 2;

	[HideInInspector]
	public int mBuySuccessTimeCount;

	/// <summary>
	/// After game over, true keeps the car driving under AI at a capped speed, false brakes it to a
	/// stop; pursue-style modes overwrite it in MakeGameOver.
	/// </summary>
	protected bool m_IsOverMove;

	/// <summary>
	/// Optional: stays null when the car has no child named HPSlider.
	/// </summary>
	private UIMainGame_Rank_Component_HP mHPBar;

	[HideInInspector]
	public Transform mLeftUIPos;

	[HideInInspector]
	public Transform mRightUIPos;

	[HideInInspector]
	public GameCameraMainGame mCameraNo2;

	/// <summary>
	/// Angle from the car's forward to the next path node, written by UpdateAI and read by
	/// UpdateDrive to decide on drifting.
	/// </summary>
	private float mCacheTargetAngle;

	/// <summary>
	/// Multiplier used by GetCurrentGoldInGoldRace, 1 by default.
	/// </summary>
	private double mGoldRaceFactor = 1.0;

	/// <summary>
	/// SpeedCount and FrameCount are summed in FixedUpdate and feed GetAverageSpeed and
	/// GetAverageAcceleration.
	/// </summary>
	private float SpeedCount;

	private int FrameCount;

	protected override void Awake()
	{
		base.Awake();
		m_CarType = ECarType.Player;
		mLeftUIPos = OtherTool.GetChildWithName("CarUIPos_Left", base.transform);
		mRightUIPos = OtherTool.GetChildWithName("CarUIPos_Right", base.transform);
		mCameraNo2 = GetComponentInChildren<GameCameraMainGame>();
		if (OtherTool.GetChildWithName("HPSlider", base.transform) != null)
		{
			mHPBar = OtherTool.GetChildWithName("HPSlider", base.transform).GetComponent<UIMainGame_Rank_Component_HP>();
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Each registration is mirrored in OnDisable, so the handlers only run while the car is
		// enabled.
		RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_BUY_TIME_SUCCESS, OnHandleBuyTimeSuccess);
		RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_BUY_TIME_FAILED, OnHandleBuyTimeFailed);
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, OnListenStartGame);
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameEnd);
		RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_ADD_OVERTAKED_NO2, OnHandleAddOverTakedNo2);
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_BEGIN, OnHandleListenGameBegin);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_BUY_TIME_SUCCESS, OnHandleBuyTimeSuccess);
		UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_BUY_TIME_FAILED, OnHandleBuyTimeFailed);
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, OnListenStartGame);
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameEnd);
		UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_ADD_OVERTAKED_NO2, OnHandleAddOverTakedNo2);
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_BEGIN, OnHandleListenGameBegin);
	}

	private object OnHandleAddOverTakedNo2(object pSender)
	{
		// The sender must be a boxed float holding the boost gained from an overtake, because
		// unboxing to float fails for any other type.
		SetNo2((float)mNo2Value + (float)pSender, ERecoverNo2.OverTake);
		return null;
	}

	protected object OnHandleListenGameBegin(object pSender)
	{
		// The begin event carries a GameObject; only a car whose own hierarchy contains it starts
		// refreshing its rank.
		if (!((GameObject)pSender).transform.IsChildOf(mCurrentTransform))
		{
			return null;
		}
		mIsRefreshRank = true;
		return null;
	}

	protected override void InitCarMesh(string[] CarMeshID, string ColorIndex)
	{
		base.InitCarMesh(CarMeshID, ColorIndex);
		int globalQuality = GlobalValueManager.GetGlobalQuality();
		// Each wheel gets a hand-brake effect matching the global quality setting.
		for (int i = 0; i < m_WheelList.Count; i++)
		{
			m_WheelList[i].InitHandBreakEffect(globalQuality);
		}
		Transform childWithName = OtherTool.GetChildWithName("Props_Alarm", m_CarMeshRotate.transform);
		// The alarm prop is placed at its marker and starts hidden.
		if (childWithName != null)
		{
			mAlarmMesh = (UnityEngine.Object.Instantiate(ResourcesManager.Singleton().LoadGameEffectObj("Props_Alarm")) as GameObject).transform;
			OtherTool.FixTransformParent(childWithName, mAlarmMesh);
			SetIsEnableAlarm(false);
		}
		Transform childWithName2 = OtherTool.GetChildWithName("LightBackPos", m_CarMeshRotate.transform);
		if (childWithName2 != null)
		{
			// Each back-light marker gets a back light, variant 0 when its name contains "_0" and
			// variant 1 otherwise, plus a hidden line effect, so both lists stay index-aligned per
			// marker.
			for (int j = 0; j < childWithName2.childCount; j++)
			{
				GameObject gameObject;
				if (childWithName2.GetChild(j).name.Contains("_0"))
				{
					gameObject = UnityEngine.Object.Instantiate(ResourcesManager.Singleton().LoadGameEffectObj("Scene_BackLightGame_0")) as GameObject;
				}
				else
				{
					gameObject = UnityEngine.Object.Instantiate(ResourcesManager.Singleton().LoadGameEffectObj("Scene_BackLightGame_1")) as GameObject;
				}
				OtherTool.FixTransformParent(childWithName2.GetChild(j), gameObject.transform);
				m_BackLightList.Add(gameObject);
				gameObject = (UnityEngine.Object.Instantiate(ResourcesManager.Singleton().LoadGameEffectObj("Scene_BackLineRender")) as GameObject);
				OtherTool.FixTransformParent(childWithName2.GetChild(j), gameObject.transform);
				gameObject.SetActive(false);
				m_BreakLineList.Add(gameObject);
			}
		}
		m_SteerArrow = GetComponentInChildren<Game_Car_Steer_Arrow>();
		m_SteerArrow.InitWithTargetRotate(m_CarMeshRotate);
	}

	private object OnHandleBuyTimeSuccess(object pSender)
	{
		// The sender is a boxed int of seconds to add. Clearing the over flag reopens the run, so
		// a later time-out can pass SetGameOver's guard again; level 3 is the top branch in
		// ApplyNo2.
		AddTime((float)(int)pSender);
		SetIsOver(false);
		SetNo2Level(3, 5f);
		mBuySuccessTimeCount++;
		if (mAudio != null)
		{
			mAudio.PlayNo2Effect(GetNo2Level());
		}
		return null;
	}

	private object OnHandleBuyTimeFailed(object pSender)
	{
		// A failed purchase ends the run. Boost modes count it a success only if at least one
		// boost was used, drift modes only if drift distance exceeds 0.5, and all others always;
		// the lap sound plays only on success.
		if ((mMainType == JalvoLiaMainType.Classics && mSubType == JalvoLiaRuleType.No2) || (mMainType == JalvoLiaMainType.MadMan && mSubType == JalvoLiaRuleType.Mad_Shoot))
		{
			if (mAudio != null && mCurrentNo2Times > 0)
			{
				mAudio.PlayFinishLapEffect();
			}
			MakeGameOver(mCurrentNo2Times > 0);
		}
		else if ((mMainType == JalvoLiaMainType.Classics && mSubType == JalvoLiaRuleType.Drift) || (mMainType == JalvoLiaMainType.MadMan && mSubType == JalvoLiaRuleType.Mad_Drift))
		{
			if (mAudio != null && mCurrentDriftDistance > 0.5f)
			{
				mAudio.PlayFinishLapEffect();
			}
			MakeGameOver(mCurrentDriftDistance > 0.5f);
		}
		else
		{
			if (mAudio != null)
			{
				mAudio.PlayFinishLapEffect();
			}
			MakeGameOver(true);
		}
		return null;
	}

	private object OnListenSwitchCar(object pSender)
	{
		SetIsControlByAI(true);
		mLimitSpeed = 400f;
		return null;
	}

	private object OnListenGameEnd(object pSender)
	{
		// In pursue, gold and qualifying modes the player stops at once: the run is marked over
		// and brakes are applied, and the AI takes over steering only. The steer arrow is hidden
		// in every mode.
		if ((mMainType == JalvoLiaMainType.Classics && mSubType == JalvoLiaRuleType.Pursue) || (mMainType == JalvoLiaMainType.MadMan && mSubType == JalvoLiaRuleType.Mad_Pursue) || (mSubType == JalvoLiaRuleType.Carrer_Pursue || mMainType == JalvoLiaMainType.GoldenMaterial || mMainType == JalvoLiaMainType.Qualifying))
		{
			SetIsOver(true);
			StartBreak();
			mSpaceSpeed = 0.9f;
			mIsControlByAI = false;
			mIsControlRotateByAI = true;
		}
		SetIsEnableSteerArrow(false);
		return null;
	}

	protected override object OnListenStartGame(object pSender)
	{
		base.OnListenStartGame(pSender);
		// InitCar left the AI in control; the start hands control to the player unless auto-drive
		// was requested.
		if (!m_IsAutoDrive)
		{
			SetIsControlByAI(false);
		}
		// Replaces the speed limit given to InitCar with -1, then sends the start hint chosen by
		// mode and subtype.
		mLimitSpeed = -1f;
		SetIsEnableThrottle(true);
		mIsStartGame = true;
		if (mMainType == JalvoLiaMainType.Classics || mMainType == JalvoLiaMainType.MadMan)
		{
			if (mSubType == JalvoLiaRuleType.None || mSubType == JalvoLiaRuleType.Mad_Race)
			{
				SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Classics_0));
			}
			else if (mSubType == JalvoLiaRuleType.No2 || mSubType == JalvoLiaRuleType.Mad_Shoot)
			{
				SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Special_7, null, 1));
			}
			else if (mSubType == JalvoLiaRuleType.Drift || mSubType == JalvoLiaRuleType.Mad_Drift)
			{
				SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Special_6, null, 1));
			}
			else if (mSubType == JalvoLiaRuleType.Pursue || mSubType == JalvoLiaRuleType.Mad_Pursue)
			{
				SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Special_5, null, 1));
			}
		}
		else if (mMainType == JalvoLiaMainType.GoldenMaterial || mSubType == JalvoLiaRuleType.Carrer_Pursue)
		{
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Special_5, null, 1));
		}
		return null;
	}

	public virtual void InitCar(uint ID, int StartPos, uint UserID, int Number, DataCarInfo Info, uint[] ModelID, uint LimitLap, float LimitTime, bool IsFullSpeed, bool IsAutoDrive, float LimitSpeed, bool IsSupple, JalvoLiaCarNetType IsActiveNet, bool IsOverMove, int CharacterLevel, bool IsApplyCarPaint)
	{
		// Order matters: mParameter must be initialised before mSpaceSpeed and the mesh prefab are
		// read from it, and the mesh before the path nodes and start position.
		mCurrentLimitTimer = LimitTime;
		mCurrentLimitLap = LimitLap;
		m_CurrentModelID = ModelID;
		m_IsAutoDrive = IsAutoDrive;
		mCurrentRankNumber = Number;
		m_IsOverMove = IsOverMove;
		mParameter.InitWithConfig(ID, Info, CharacterLevel, 1f, IsApplyCarPaint);
		mSpaceSpeed = mParameter.m_Info.Break;
		// The middle-detail prefab is used when quality is at least 1 or the default-high flag is
		// set, otherwise the low one.
		InitCarMesh((GlobalValueManager.GetGlobalQuality() >= 1 || DataConfigGame.DefaultPlayerHighMesh) ? mParameter.m_Info.PrefabMiddle : mParameter.m_Info.PrefabLow, string.Empty);
		InitPathNode();
		SetIsControlByAI(true);
		InitWithPosID(StartPos, UserID, DataConfigPlayer.Singleton().GetPlayerName(UserID));
		m_IsSuppleDrive = IsSupple;
		mLimitSpeed = LimitSpeed;
		if (mHPBar != null)
		{
			// Lifts the HP bar's grandparent to the car's configured height.
			mHPBar.transform.parent.parent.localPosition = Vector3.up * mParameter.m_Info.Height;
		}
		// Any non-zero net type makes this car the network main character and starts rank
		// refreshing.
		if (IsActiveNet != 0)
		{
			SetNetType(JalvoLiaCarNetType.MainCharacter);
			mIsRefreshRank = true;
		}
	}

	public void SetGoldRaceFactor(double TargetValue)
	{
		mGoldRaceFactor = TargetValue;
	}

	public double GetGoldRaceFactor()
	{
		return mGoldRaceFactor;
	}

	public int GetCurrentGoldInGoldRace()
	{
		// Gold is factor × CarParam × (time × TimeParam + distance × DistanParam), truncated, plus
		// gold collected. Example: factor 1, CarParam 2, time 10, TimeParam 1, distance 100,
		// DistanParam 0.5 gives 2 × (10 + 50) = 120, plus mCurrentGold.
		return (int)(mGoldRaceFactor * (double)mParameter.m_Info.CarParam * (double)(mCurrentMoveTime * mParameter.m_Info.TimeParam + mCurrentMoveDistance * mParameter.m_Info.DistanParam)) + mCurrentGold;
	}

	public void SetIsPlayGrilEffect(bool IsPlay)
	{
		mIsPlayGrilEffect = IsPlay;
	}

	public override void SetHP(float HPValue)
	{
		// Before the game starts, HP changes are ignored entirely, and the base is not called
		// either.
		if (mIsStartGame)
		{
			float mData = mHP;
			// Speed decay is compared as a percentage before and after the change; a hint is only
			// sent when it moves by more than 0.5 points.
			float num = GetSpeedDecayWithHP() * 100f;
			base.SetHP(HPValue);
			if (mData != mHP)
			{
				mHPBar.SetHP(mHP - mData, mHP, mParameter.GetMaxHP());
			}
			float num2 = GetSpeedDecayWithHP() * 100f;
			if (!(Mathf.Abs(num2 - num) > 0.5f))
			{
				return;
			}
			// A gain above 0.1 HP shows the recovered percentage; any other change shows the lost
			// one.
			if (mHP - mData > 0.1f)
			{
				SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Common_8, (decimal)(num2 - num)));
			}
			else if (mHP - mData < 0.1f)
			{
				SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Common_7, (decimal)(num - num2)));
				// The lose-HP event fires when the drop exceeds 6% of max HP (max 100, 50 to 40 is
				// 10%), or in pursue-style modes while HP is under half of max.
				if (Mathf.Abs(mHP - mData) / mParameter.GetMaxHP() > 0.06f || ((mMainType == JalvoLiaMainType.Classics && mSubType == JalvoLiaRuleType.Pursue) || (mMainType == JalvoLiaMainType.MadMan && mSubType == JalvoLiaRuleType.Mad_Pursue) || (mSubType == JalvoLiaRuleType.Carrer_Pursue || mMainType == JalvoLiaMainType.GoldenMaterial)) && mHP * 2f < mParameter.GetMaxHP())
				{
					SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_LOSE_HP);
				}
			}
		}
	}

	public void SetIsAutoNo2(bool IsNo2)
	{
		m_IsAutoNo2 = IsNo2;
	}

	public void SetIsAutoDrift(bool IsDrift)
	{
		m_IsAutoDrift = IsDrift;
	}

	public void SetIsControlByAI(bool IsAI)
	{
		mIsControlByAI = IsAI;
	}

	protected override void SetmCarSpaceLeanWith(bool IsSpace, float DeltaTime)
	{
		// While boosting, the pitch target is mLerpSpaceFactor × (1.1 × clamp01(speed / 80) +
		// clamp01(speed)), eased at 3 to 6 per second by speed over max speed; otherwise it eases
		// back to 0 at rate 8. Example: speed 40 and max 100 give a target of 1.55 × factor at
		// rate 3.
		mTmpLerpSpaceAngle = Mathf.Lerp(mTmpLerpSpaceAngle, mLerpSpaceFactor * (IsSpace ? (1.1f * Mathf.Clamp01(mCurrenMoveSpeed / 80f) + Mathf.Clamp01(mCurrenMoveSpeed)) : 0f), DeltaTime * (IsSpace ? (3f * Mathf.Clamp(2f * mCurrenMoveSpeed / mMaxSpeed, 1f, 2f)) : 8f));
		m_CarMesh_Lean.localEulerAngles = new Vector3(mTmpLerpSpaceAngle, 0f, m_CarMesh_Lean.localEulerAngles.z);
	}

	private void UpdateDrive()
	{
		// Brakes only when the turn exceeds 10 degrees, drifting is possible and no drift is
		// running; any other call releases the brake. The tutorial events mirror each action.
		if (m_IsAutoDrift && Mathf.Abs(mCacheTargetAngle) > 10f && CheckIsDrift() && !mIsDrift)
		{
			StartBreak();
			SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_BRAKE_START);
		}
		else
		{
			EndBreak();
			SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_BRAKE_END);
		}
		// Random.Range with ints excludes 10000, so 20 of 10000 values trigger a boost, and never
		// while drifting or boosting.
		if (m_IsAutoNo2 && !mIsDrift && !mIsSpace && Random.Range(0, 10000) < 20)
		{
			StartNo2();
			SendEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_SHOOT_NO2);
		}
	}

	private void UpdateAI()
	{
		Vector3 zero = Vector3.zero;
		if (mPathManager != null)
		{
			// Without a path manager the target direction stays the zero vector.
			zero = m_NextPathNode.transform.position - m_CurrentTransform.position;
		}
		mCacheTargetAngle = OtherTool.GetAngle(base.transform.forward, zero);
		// Wheel target is speed / 100 × angle / 6, eased at 3 per second. Example: speed 100 and
		// angle 30 give a target of 5.
		SetWheelAngle(Mathf.Lerp(mWheelAngle, mCurrenMoveSpeed / 100f * mCacheTargetAngle / 6f, Time.deltaTime * 3f));
	}

	protected override void UpdateCar(float DeltaTime)
	{
		// Full AI control steers and drives; rotate-only control, set after game over, steers but
		// leaves throttle and brake alone.
		if (mIsControlByAI)
		{
			UpdateAI();
			UpdateDrive();
		}
		else if (mIsControlRotateByAI)
		{
			UpdateAI();
		}
		base.UpdateCar(DeltaTime);
		// Debug info is switched off once networking is enabled.
		if (IsDebugInfo && GetIsNetEnable())
		{
			IsDebugInfo = false;
		}
		if (GetIsNetEnable())
		{
			UpdateNetValue(DeltaTime);
		}
		if (GetIsEnablePlayRecord())
		{
			PlayRecordPath(DeltaTime);
		}
	}

	public float GetAverageSpeed()
	{
		// Averages count only FixedUpdate steps that ran; before the first step the float division
		// by zero gives NaN or infinity instead of throwing.
		return SpeedCount / (float)FrameCount;
	}

	public float GetAverageAcceleration()
	{
		return m_AverageAcceleration / (float)FrameCount;
	}

	protected override void Update()
	{
		base.Update();
		// Skipped while paused (time scale under 0.05), stopped, or when the path check fails;
		// otherwise it broadcasts the angle to the node three ahead of the closest one.
		if (!(Time.timeScale < 0.05f) && !m_IsStop && TestPathNode())
		{
			PathNode nextNodeOffset = m_ClosePathNode.GetNextNodeOffset(3);
			Vector3 position = nextNodeOffset.transform.position;
			Vector3 vector = position - base.transform.position;
			float angle = OtherTool.GetAngle(mCarMoveDirector, vector);
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_PLAYER_ANGLE_CHANGER, angle);
		}
	}

	protected virtual void FixedUpdate()
	{
		if (!(Time.timeScale < 0.05f) && !m_IsStop && !m_IsDestroy)
		{
			UpdateCar(Time.fixedDeltaTime);
			FrameCount++;
			SpeedCount += mCurrenMoveSpeed;
		}
	}

	public override void SetLapNumber(int LapValue)
	{
		base.SetLapNumber(LapValue);
		// The base updates mCurrentLap first, and the broadcast carries the new value.
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_LAP_CHANGE, mCurrentLap);
	}

	public override void SetGameOver(bool IsFinish)
	{
		// Repeated calls do nothing until the over flag is cleared, which a successful time
		// purchase does.
		if (m_IsOver)
		{
			return;
		}
		DebugUI.GameTime = mCurrentMoveTime;
		SetIsOver(true);
		if (GameSceneManager.Singleton().mCurrentLevel != null)
		{
			((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).SetCurrentFinishScoreIndex(mCurrentMoveDistance, mCurrentDriftDistance, GetNo2Score());
		}
		// Ends at once when the race was finished, in modes outside Classics, the two challenges,
		// MadMan and League, and in pursue-style or gold modes; the remaining cases are time-outs
		// that may offer buying time.
		if (IsFinish || (mMainType != JalvoLiaMainType.Classics && mMainType != JalvoLiaMainType.ChallengeDirft && mMainType != JalvoLiaMainType.ChallengeDistance && mMainType != JalvoLiaMainType.MadMan && mMainType != JalvoLiaMainType.League) || (mMainType == JalvoLiaMainType.Classics && mSubType == JalvoLiaRuleType.Pursue) || (mMainType == JalvoLiaMainType.MadMan && mSubType == JalvoLiaRuleType.Mad_Pursue) || (mSubType == JalvoLiaRuleType.Carrer_Pursue || mMainType == JalvoLiaMainType.GoldenMaterial))
		{
			MakeGameOver(IsFinish);
			return;
		}
		// With no purchases left the run ends, and success depends on the mode as in
		// OnHandleBuyTimeFailed.
		if (mBuyTimeCount <= 0)
		{
			if ((mMainType == JalvoLiaMainType.Classics && mSubType == JalvoLiaRuleType.No2) || (mMainType == JalvoLiaMainType.MadMan && mSubType == JalvoLiaRuleType.Mad_Shoot))
			{
				if (mAudio != null && mCurrentNo2Times > 0)
				{
					mAudio.PlayFinishLapEffect();
				}
				MakeGameOver(mCurrentNo2Times > 0);
			}
			else if ((mMainType == JalvoLiaMainType.Classics && mSubType == JalvoLiaRuleType.Drift) || (mMainType == JalvoLiaMainType.MadMan && mSubType == JalvoLiaRuleType.Mad_Drift))
			{
				if (mAudio != null && mCurrentDriftDistance > 0.5f)
				{
					mAudio.PlayFinishLapEffect();
				}
				MakeGameOver(mCurrentDriftDistance > 0.5f);
			}
			else if (mMainType == JalvoLiaMainType.ChallengeDirft)
			{
				if (mAudio != null && mCurrentDriftDistance > 0.5f)
				{
					mAudio.PlayFinishLapEffect();
				}
				MakeGameOver(true);
			}
			else if (mMainType == JalvoLiaMainType.League)
			{
				if (mAudio != null && mCurrentMoveDistance > 0.5f)
				{
					mAudio.PlayFinishLapEffect();
				}
				MakeGameOver(true);
			}
			else if (mMainType == JalvoLiaMainType.ChallengeDistance)
			{
				if (mAudio != null && mCurrentMoveDistance > 0.5f)
				{
					mAudio.PlayFinishLapEffect();
				}
				MakeGameOver(true);
			}
			else
			{
				// Records the distance to the next time prop and its time bonus before ending.
				uint num = (uint)GameSceneTimerManager.Singleton().GetNextPropsToCarDistance(this);
				uint num2 = (uint)GameSceneTimerManager.Singleton().GetNextActiveProps().m_AddTimeValue;
				m_NextDistance = num;
				m_NextReward = num2;
				if (mAudio != null)
				{
					mAudio.PlayFinishLapEffect();
				}
				MakeGameOver(true);
			}
		}
		else if (mMainType == JalvoLiaMainType.Classics && mSubType == JalvoLiaRuleType.No2)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIMainGameCommonTimeOver_No2", this));
		}
		else if (mMainType == JalvoLiaMainType.Classics && mSubType == JalvoLiaRuleType.Drift)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIMainGameCommonTimeOver_Drift", this));
		}
		else if (mMainType == JalvoLiaMainType.MadMan && mSubType == JalvoLiaRuleType.Mad_Drift)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIMainGameTimeOver_Drift", this));
		}
		else if (mMainType == JalvoLiaMainType.MadMan && mSubType == JalvoLiaRuleType.Mad_Shoot)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIMainGameTimeOver_No2", this));
		}
		else if (mMainType != JalvoLiaMainType.League)
		{
			if (mMainType == JalvoLiaMainType.ChallengeDirft)
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIMainGameTimeOver_ChallengeDrift", this));
			}
			else if (mMainType == JalvoLiaMainType.ChallengeDistance)
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIMainGameTimeOver_ChallengeNo2", this));
			}
			else if (mMainType == JalvoLiaMainType.Team)
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIMainGameTimeOver_Team", this));
			}
			else if (mSubType == JalvoLiaRuleType.None)
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIMainGameCommonTimeOver_Distance", this));
			}
			else
			{
				uint num3 = (uint)GameSceneTimerManager.Singleton().GetNextPropsToCarDistance(this);
				uint num4 = (uint)GameSceneTimerManager.Singleton().GetNextActiveProps().m_AddTimeValue;
				m_NextDistance = num3;
				m_NextReward = num4;
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIMainGameTimeOver", this));
			}
		}
		// Reached on every path past the early return, including the no-purchases branch, so the
		// count can drop below zero.
		mBuyTimeCount--;
	}

	protected override void ApplyNo2()
	{
		if (mNo2Effect == null)
		{
			return;
		}
		// Boost levels above 2, 1 and 0 send event values 2, 1 and 0; level 3 sends 2. Level 0 or
		// below stops the effect and sends the end event.
		if (GetNo2Level() > 2)
		{
			mNo2Effect.ShowNo2Effect(m_No2RunningList.Count);
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_NO2_START, 2);
			if (mAudio != null && mMainType == JalvoLiaMainType.Classics)
			{
				mAudio.PlayDestroyTargetEffect();
			}
		}
		else if (GetNo2Level() > 1)
		{
			mNo2Effect.ShowNo2Effect(m_No2RunningList.Count);
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_NO2_START, 1);
		}
		else if (GetNo2Level() > 0)
		{
			mNo2Effect.ShowNo2Effect(m_No2RunningList.Count);
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_NO2_START, 0);
		}
		else
		{
			mNo2Effect.StopNo2Effect();
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_NO2_END);
		}
	}

	protected virtual void MakeGameOver(bool IsSuccess)
	{
		// In pursue-style modes the car keeps driving only on success. A moving car is handed to
		// the AI at speed limit 90; otherwise it brakes, centres its wheels, and the AI only
		// steers.
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, IsSuccess);
		if (mFastEffect != null)
		{
			mFastEffect.StopFastEffect();
		}
		if (mAudio != null)
		{
			mAudio.mIsPlayGrilEffect = false;
		}
		if (mAudio != null)
		{
			mAudio.mIsPlayCarEffect = false;
		}
		if (mColliderEffect != null)
		{
			mColliderEffect.StopFrictionEffect();
		}
		if ((mMainType == JalvoLiaMainType.Classics && mSubType == JalvoLiaRuleType.Pursue) || (mMainType == JalvoLiaMainType.MadMan && mSubType == JalvoLiaRuleType.Mad_Pursue) || (mSubType == JalvoLiaRuleType.Carrer_Pursue || mMainType == JalvoLiaMainType.GoldenMaterial))
		{
			m_IsOverMove = IsSuccess;
		}
		if (m_IsOverMove)
		{
			SetIsControlByAI(true);
			mLimitSpeed = 90f;
			return;
		}
		StartBreak();
		SetWheelAngle(0f);
		SetIsControlByAI(false);
		mIsControlRotateByAI = true;
	}

	private IEnumerator WaitGameOver(float WaitTime)
	{
		yield return new WaitForSeconds(WaitTime);
		SetIsEnableThrottle(false);
	}

	protected override void OnDrawGizmos()
	{
		base.OnDrawGizmos();
	}

	public object GetPlayerScoreValue(uint StarType)
	{
		// Maps star types 1 to 19 to a stat, returned boxed; floats are truncated, and type 8
		// scales minimum HP, so 0.42 becomes 42. Types 14 and 15 return the constants 0 and 1, and
		// unknown types return 0.
		switch (StarType)
		{
		case 1u:
			return mCurrentRankNumber;
		case 2u:
			return mCurrentPrefectDrive;
		case 3u:
			return (int)mCurrentPerfectDriftTimes;
		case 4u:
			return (int)mCurrentDriftPrefectDistance;
		case 5u:
			return mCurrentPrefectCollide;
		case 6u:
			return (int)mCurrentMoveTime;
		case 7u:
			return mCurrentGold;
		case 8u:
			return (int)(mCurrentMinHP * 100f);
		case 9u:
			return mCurrentDestroyCar;
		case 10u:
			return mCurrentDestroyItem;
		case 11u:
			return mDestroyCarInTimes;
		case 12u:
			return (int)mCurrentNo2Times_3;
		case 13u:
			return (int)mCurrentDriftDistance;
		case 14u:
			return 0;
		case 15u:
			return 1;
		case 16u:
			return mCollideTimes;
		case 17u:
			return (int)mNo2Time;
		case 18u:
			return mCurrentNo2Times;
		case 19u:
			return (int)mCurrentMaxSpeed;
		}
		return 0;
	}
}
