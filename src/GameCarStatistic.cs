/*
 * Keeps one car's race statistics on top of GameCarSupple. Most overrides call the base behaviour
 * first and then, unless m_IsOver is set, add to counters for distance, drifts, nitro, destroyed
 * cars and items, gold, collisions, top speed and overtakes. UpdateCar drives the time-based parts
 * each frame: the one-second "InTimes" windows, the perfect-drive countdown, the destroy-streak
 * windows and the overtake scan over every car in the main game scene. Drift statistics rely on
 * StartDrift, UpdateDrift and EndDrift running in that order, because flags raised during a drift
 * are only judged and cleared when it ends. Many counters sit in ObscuredFloat or ObscuredInt
 * fields behind plain int or float properties, so callers read and write ordinary numbers.
 */
using static GameEvent;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameCarStatistic : GameCarSupple
{
	[HideInInspector]
	private CodeStage.ObscuredFloat m_CurrentMaxSpeed = (CodeStage.ObscuredFloat)0f;

    private float m_InterferenceCurrentMoveDistance;

    /// <summary>
    /// Total distance driven, grown by mMoveDelta on every UpdateCar while the race is not over;
    /// Init sets it back to zero.
    /// </summary>
    [HideInInspector]
    private CodeStage.ObscuredFloat m_CurrentMoveDistance;

	[HideInInspector]
	public float mCurrentMoveDistance
	{
		get
		{
			return (float)m_CurrentMoveDistance;
		}
		set
		{
			m_CurrentMoveDistance = (CodeStage.ObscuredFloat)value;
		}
	}

	/// <summary>
	/// Longest single drift so far; EndDrift replaces it when the drift just ended went further.
	/// </summary>
	[HideInInspector]
	public float mCurrentDriftPrefectDistance = 0f;
	[HideInInspector]
	public float mCurrentDriftTimes = 0f;

	[HideInInspector]
	private CodeStage.ObscuredFloat CurrentDriftDistance;

	/// <summary>
	/// Sum of all drift distances in the race; each time it passes mNextSendEventDistance,
	/// UpdateDrift sends a hint and raises that threshold by 500.
	/// </summary>
	public float mCurrentDriftDistance
	{
		get
		{
			return (float)CurrentDriftDistance;
		}
		set
		{
			CurrentDriftDistance = (CodeStage.ObscuredFloat)value;
		}
	}
	/// <summary>
	/// Nitro totals split by source, each filled by SetNo2 from the change in mNo2Value around the
	/// base call.
	/// </summary>
	public CodeStage.ObscuredFloat CurrentDriftRecoverNo2;
	public CodeStage.ObscuredFloat CurrentGrilRecoverNo2;
	public CodeStage.ObscuredFloat CurrentPropsRecoverNo2;
	public CodeStage.ObscuredFloat CurrentOverTakeNo2;
	public CodeStage.ObscuredFloat CurrentUseNo2;

	/// <summary>
	/// Reads mNo2Value before and after the base call and adds the clamped difference to the bucket
	/// for No2Type. For example, 40 becoming 55 through Drift adds 15 to CurrentDriftRecoverNo2,
	/// while a Drift call that lowers the value adds 0. Any type without a case here changes no
	/// bucket.
	/// </summary>
	public override void SetNo2(float TargetVaule, ERecoverNo2 No2Type)
	{
		float recorde_no2 = mNo2Value;
		base.SetNo2(TargetVaule, No2Type);
		switch (No2Type)
		{
			case ERecoverNo2.Cost:
				// Cost counts only a drop: 80 falling to 50 adds 30, and a rise adds nothing.
				CurrentUseNo2 = (CodeStage.ObscuredFloat)((float)CurrentUseNo2 + Mathf.Max(0f, recorde_no2 - mNo2Value));
				break;
			case ERecoverNo2.Drift:
				CurrentDriftRecoverNo2 = (CodeStage.ObscuredFloat)((float)CurrentDriftRecoverNo2 + Mathf.Max(0f, mNo2Value - recorde_no2));
				break;
			case ERecoverNo2.OverTake:
				CurrentOverTakeNo2 = (CodeStage.ObscuredFloat)((float)CurrentOverTakeNo2 + Mathf.Max(0f, mNo2Value - recorde_no2));
				break;
			case ERecoverNo2.Props:
				CurrentPropsRecoverNo2 = (CodeStage.ObscuredFloat)((float)CurrentPropsRecoverNo2 + Mathf.Max(0f, mNo2Value - recorde_no2));
				break;
			case ERecoverNo2.Skill:
				CurrentGrilRecoverNo2 = (CodeStage.ObscuredFloat)((float)CurrentGrilRecoverNo2 + Mathf.Max(0f, mNo2Value - recorde_no2));
				break;
		}
	}

	/// <summary>
	/// EndDrift puts each drift into at most one of these pairs, and the master pair takes
	/// precedence over the perfect pair.
	/// </summary>
	[HideInInspector]
	public float mCurrentMasterDriftTimes = 0f;
	[HideInInspector]
	public float mCurrentMasterDriftDistance = 0f;
	[HideInInspector]
	public float mCurrentPerfectDriftTimes = 0f;
	[HideInInspector]
	public float mCurrentPerfectDriftDistance = 0f;
	/// <summary>
	/// Distance covered while the perfect-drive countdown in UpdateCar is at or below zero.
	/// </summary>
	[HideInInspector]
	public float mCurrentPerfectDriveDistance = 0f;

	[HideInInspector]
	public int mCurrentDestroyCar
	{
		get
		{
			return (int)m_CurrentDestroyCar;
		}
		set
		{
			m_CurrentDestroyCar = (CodeStage.ObscuredInt)value;
		}
	}
	private CodeStage.ObscuredInt m_CurrentDestroyCar;
	[HideInInspector]
	public int mCurrentDestroyCarRob
	{
		get
		{
			return (int)m_CurrentDestroyCarRob;
		}
		set
		{
			m_CurrentDestroyCarRob = (CodeStage.ObscuredInt)value;
		}
	}
	private CodeStage.ObscuredInt m_CurrentDestroyCarRob;
	/// <summary>
	/// Highest m_DestroyCount reached by a destroy window when UpdateCar removes it from
	/// mDestroyList.
	/// </summary>
	[HideInInspector]
	public int mCurrentBestDestroyCarInTimes = 0;
	[HideInInspector]
	public int mCurrentGold
	{
		get
		{
			return (int)m_CurrentGold;
		}
		set
		{
			m_CurrentGold = (CodeStage.ObscuredInt)value;
		}
	}
	private CodeStage.ObscuredInt m_CurrentGold;
	[HideInInspector]
	public int mCurrentPrefectDrive = 0;
	[HideInInspector]
	public float mCurrentPrefectDrift = 0f;
	[HideInInspector]
	public int mCurrentPrefectCollide = 0;
	[HideInInspector]
	public int mCurrentDestroyItem = 0;
	/// <summary>
	/// Holds mHP divided by the maximum HP after the latest SetHP, so 1 means full health.
	/// </summary>
	[HideInInspector]
	public float mCurrentMinHP = 1;
	/// <summary>
	/// These "InTimes" totals only grow while their one-second timer keeps being refreshed;
	/// UpdateInTimesValue zeroes each one once its timer drops below zero.
	/// </summary>
	[HideInInspector]
	public float mDriftDistanceInTimes = 0;
	[HideInInspector]
	public int mAddGoldInTimes = 0;
	[HideInInspector]
	public int mDestroyCarInTimes = 0;
	[HideInInspector]
	public int mDestroyItemInTimes = 0;
	[HideInInspector]
	public int mPrefectDestroyCarInTimes = 0;
	/// <summary>
	/// Debounce for collisions: after a counted hit it is set to 1 and counts down in UpdateCar,
	/// and any hit while it is still above zero is ignored.
	/// </summary>
	private float mCollideSpaceTimer = 0;
	/// <summary>
	/// Counted in StartNo2 by how many entries m_No2RunningList holds after the base call, in three
	/// buckets: 1, 2, or 3 and more.
	/// </summary>
	[HideInInspector]
	public CodeStage.ObscuredInt mCurrentNo2ShootTimes_3;
	[HideInInspector]
	public CodeStage.ObscuredInt mCurrentNo2ShootTimes_2;
	[HideInInspector]
	public CodeStage.ObscuredInt mCurrentNo2ShootTimes_1;
	/// <summary>
	/// Counted in AddSpeedUp by AddLevel, using the same three buckets.
	/// </summary>
	[HideInInspector]
	public CodeStage.ObscuredInt mCurrentNo2SpeedUpTimes_3;
	[HideInInspector]
	public CodeStage.ObscuredInt mCurrentNo2SpeedUpTimes_2;
	[HideInInspector]
	public CodeStage.ObscuredInt mCurrentNo2SpeedUpTimes_1;
	/// <summary>
	/// Grows in UpdateCar while both mCollectNo2Value and mNo2Value are below 30; it is reset only
	/// from the other branch, and only once it is above 30.
	/// </summary>
	protected float mCollectNo2Timer = 0;
	[HideInInspector]
	public float mNo2Time;

	/// <summary>
	/// Parallel lists: the count at each index belongs to the ID at the same index, so entries must
	/// always be added to both lists together.
	/// </summary>
	private List<CodeStage.ObscuredInt> mItemIDList = new List<CodeStage.ObscuredInt>();
	private List<CodeStage.ObscuredInt> mItemCountList = new List<CodeStage.ObscuredInt>();
	/// <summary>
	/// Scratch dictionary that GetPickItemList rebuilds from the two lists; AddPickItem also keeps
	/// it in step.
	/// </summary>
	private Dictionary<int, int> m_TempPickItemList = new Dictionary<int, int>();
	private CodeStage.ObscuredInt m_CollideTimes;
	[HideInInspector]
	public CodeStage.ObscuredInt mOverTakeCount;

	private CodeStage.ObscuredInt m_CurrentNo2Times;

	[HideInInspector]
	public int mCurrentNo2Times
	{
		get
		{
			return (int)m_CurrentNo2Times;
		}
		set
		{
			m_CurrentNo2Times = (CodeStage.ObscuredInt)value;
		}
	}

	public float mCurrentMaxSpeed
	{
		get
		{
			return (float)m_CurrentMaxSpeed;
		}
		set
		{
			m_CurrentMaxSpeed = (CodeStage.ObscuredFloat)value;
		}
	}
	/// <summary>
	/// Top speed reached with nitro, with no cap applied; mCurrentMaxSpeed is the capped
	/// counterpart.
	/// </summary>
	public float mCurrentMaxSpeedWithNo2
	{
		get
		{
			return (float)CurrentMaxSpeedWithNo2;
		}
		set
		{
			CurrentMaxSpeedWithNo2 = (CodeStage.ObscuredFloat)value;
		}
	}
	private CodeStage.ObscuredFloat CurrentMaxSpeedWithNo2;
	[HideInInspector]
	public int mCollideTimes
	{
		get
		{
			return (int)m_CollideTimes;
		}
		set
		{
			m_CollideTimes = (CodeStage.ObscuredInt)value;
		}
	}

	/// <summary>
	/// Records the pickup after the base call. A known ID has its count added at its existing
	/// index, and a new ID is appended to both lists. Any exception is swallowed, which leaves this
	/// pickup out of the statistics even though the base call has already run.
	/// </summary>
	public override void AddPickItem(int ItemID, int ItemCount, Vector3 TargetPos)
	{
		base.AddPickItem(ItemID, ItemCount, TargetPos);
		try
		{
			if (mItemIDList.Contains(ItemID))
			{
				m_TempPickItemList[ItemID] = m_TempPickItemList[ItemID] + ItemCount;
				mItemCountList[mItemIDList.IndexOf(ItemID)] = mItemCountList[mItemIDList.IndexOf(ItemID)] + ItemCount;
			}
			else
			{
				m_TempPickItemList[ItemID] = ItemCount;
				mItemIDList.Add(ItemID);
				mItemCountList.Add(ItemCount);
			}
		}
		catch (System.Exception)
		{
		}
	}

	/// <summary>
	/// Same bookkeeping as the overload that takes a position.
	/// </summary>
	public override void AddPickItem(int ItemID, int ItemCount)
	{
		base.AddPickItem(ItemID, ItemCount);
		try
		{
			if (mItemIDList.Contains(ItemID))
			{
				m_TempPickItemList[ItemID] = m_TempPickItemList[ItemID] + ItemCount;
				mItemCountList[mItemIDList.IndexOf(ItemID)] = mItemCountList[mItemIDList.IndexOf(ItemID)] + ItemCount;
			}
			else
			{
				m_TempPickItemList[ItemID] = ItemCount;
				mItemIDList.Add(ItemID);
				mItemCountList.Add(ItemCount);
			}
		}
		catch (System.Exception)
		{
		}
	}
	/// <summary>
	/// Clears and refills the same dictionary instance on every call and returns it, so a caller
	/// holding the result sees it overwritten by the next call.
	/// </summary>
	public Dictionary<int, int> GetPickItemList()
	{
		m_TempPickItemList.Clear();
		for (int i = 0; i < mItemIDList.Count; i++)
		{
			m_TempPickItemList[mItemIDList[i]] = mItemCountList[i];
		}
		return m_TempPickItemList;
	}
	/// <summary>
	/// Linear search of the ID list; returns 0 for an ID that was never picked up.
	/// </summary>
	public int GetTargetItemPickCount(int ItemID)
	{
		for (int i = 0; i < mItemIDList.Count; i++)
		{
			if (mItemIDList[i] == ItemID)
			{
				return mItemCountList[i];
			}
		}
		return 0;
	}

	protected override void Awake()
	{
		base.Awake();
		Init();
	}

	/// <summary>
	/// Called from Awake. It resets most counters, and mCurrentMinHP starts at 1, meaning full
	/// health.
	/// </summary>
	public void Init()
	{
		mCurrentRankNumber = 0;
		mCurrentMoveTime = 0;
		mCurrentMoveDistance = 0;
		mCurrentDriftPrefectDistance = 0;
		mCurrentDriftDistance = 0;
		mCurrentNo2Times_3 = 0;
		mCurrentDestroyCar = 0;
		mCurrentDestroyCarRob = 0;
		mCurrentBestDestroyCarInTimes = 0;
		mCurrentGold = 0;
		mCurrentPrefectDrive = 0;
		mCurrentPrefectDrift = 0;
		mCurrentPrefectCollide = 0;
		mCurrentDestroyItem = 0;
		mCurrentMinHP = 1;
		mCurrentMaxSpeed = 0;
		mCurrentMaxSpeedWithNo2 = 0;
		mNo2Time = 0;
		mCollideTimes = 0;
	}
	/// <summary>
	/// Copies in the direction opposite to the name: TargetCar's values are written into this car,
	/// including race progress, rank and the listed statistics.
	/// </summary>
	public void CopyToTarget(GameCarStatistic TargetCar)
	{
		mCurrentLap = TargetCar.mCurrentLap;
		mCurrentLapRankNumber = TargetCar.mCurrentLapRankNumber;
		mCurrentRankNumber = TargetCar.mCurrentRankNumber;
		mCurrentMoveTime = TargetCar.mCurrentMoveTime;
		mCurrentMoveDistance = TargetCar.mCurrentMoveDistance;
		mCurrentDriftDistance = TargetCar.mCurrentDriftDistance;
		mCurrentPrefectDrift = TargetCar.mCurrentPrefectDrift;
		mCurrentNo2Times = TargetCar.mCurrentNo2Times;
		mCurrentNo2Times_1 = TargetCar.mCurrentNo2Times_1;
		mCurrentNo2Times_2 = TargetCar.mCurrentNo2Times_2;
		mCurrentNo2Times_3 = TargetCar.mCurrentNo2Times_3;
		mCurrentDriftPrefectDistance = TargetCar.mCurrentDriftPrefectDistance;
		mCurrentPrefectCollide = TargetCar.mCurrentPrefectCollide;
		mCurrentDestroyItem = TargetCar.mCurrentDestroyItem;
		mCurrentMinHP = TargetCar.mCurrentMinHP;
		mCurrentMaxSpeed = TargetCar.mCurrentMaxSpeed;
		mCurrentMaxSpeedWithNo2 = TargetCar.mCurrentMaxSpeedWithNo2;
		mCurrentDestroyCar = TargetCar.mCurrentDestroyCar;
		mOverTakeCount = TargetCar.mOverTakeCount;
		mCollideTimes = TargetCar.mCollideTimes;
		mCurrentGold = TargetCar.mCurrentGold;
		SetIsEnableSteerArrow(TargetCar.GetIsEnableSteerArrow());
		// A relay's next car was put away before the start and never heard it: it takes over the
		// started car's wheel and unlimited speed instead of the grid's rolling speed under AI control.
		mIsStartGame = TargetCar.mIsStartGame;
		mIsControlByAI = TargetCar.mIsControlByAI;
		mLimitSpeed = TargetCar.mLimitSpeed;
	}

	/// <summary>
	/// Registering here and unregistering in OnDisable keeps the perfect-collide handler attached
	/// only while the component is enabled.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		RegistListen(FightingEvent.EVENT_FIGHT_CAR_PERFECT_COLLIDE, OnListenPerfectCollide);
	}
	protected override void OnDisable()
	{
		base.OnDisable();
		UnRegistListen(FightingEvent.EVENT_FIGHT_CAR_PERFECT_COLLIDE, OnListenPerfectCollide);
	}
	/// <summary>
	/// Reacts only when the event's sender is this car's own GameObject, and returns true in every
	/// case.
	/// </summary>
	private object OnListenPerfectCollide(object pSender)
	{
		if (pSender == mCurrentGameObject)
		{
			SetPrefectCollide();
		}
		return true;
	}

	/// <summary>
	/// The base call always runs, but gold only counts toward the statistics while the race is not
	/// over; it also feeds the one-second gold window.
	/// </summary>
	public override void AddGold(int GoldCount)
	{
		base.AddGold(GoldCount);
		if (m_IsOver)
		{
			return;
		}
		mCurrentGold += GoldCount;
		SetAddGoldInTimes(GoldCount);
	}
	/// <summary>
	/// Returns before the base call when the stored nitro is below the use cost, so that attempt
	/// records nothing.
	/// </summary>
	public override void StartNo2()
	{
		if (mNo2Value < mParameter.GetNo2UseCount())
		{
			return;
		}
		base.StartNo2();
		if (m_IsOver)
		{
			return;
		}
		// The highest matching bucket wins: with three running entries only the _3 counters grow,
		// not the _2 or _1 ones.
		if (m_No2RunningList.Count >= 3)
		{
			mCurrentNo2Times_3++;
            mCurrentNo2ShootTimes_3++;
		}
		else if (m_No2RunningList.Count >= 2)
		{
			mCurrentNo2Times_2++;
            mCurrentNo2ShootTimes_2++;
		}
		else if (m_No2RunningList.Count >= 1)
		{
			mCurrentNo2Times_1++;
            mCurrentNo2ShootTimes_1++;
		}
		if (m_No2RunningList.Count >= 1)
		{
			mCurrentNo2Times++;
		}
		// The hint carries the total nitro count; it is sent even when no running entry was
		// counted above.
		SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Career_0, mCurrentNo2Times, 0, GetNo2Level()));

		if (mAudio != null)
		{
			mAudio.PlayMaxSpeedEffect();
		}
	}
	/// <summary>
	/// Levels of 0 or below fall into no bucket.
	/// </summary>
	protected override void AddSpeedUp(int AddLevel, float AddTime)
	{
		base.AddSpeedUp(AddLevel, AddTime);
		
		if (AddLevel >= 3)
        {
            mCurrentNo2SpeedUpTimes_3++;
        }
        else if (AddLevel >= 2)
        {
             mCurrentNo2SpeedUpTimes_2++;
        }
        else if(AddLevel >= 1)
        {
             mCurrentNo2SpeedUpTimes_1++;
        }
	}

	public override void SetHP(float HPValue)
	{
		base.SetHP(HPValue);
		if (m_IsOver)
		{
			return;
		}
		// For example, 30 HP with a maximum of 120 stores 0.25.
		mCurrentMinHP = mHP / mParameter.GetMaxHP();
	}
	/// <summary>
	/// Clears the per-drift milestone flags so a new drift can earn the 800 and 1200 hints again.
	/// </summary>
	public override void StartDrift()
	{
		base.StartDrift();
		if (m_IsOver)
		{
			return;
		}
		mIsCollideInDrift = false;
		CacheDrift_1000 = false;
		CacheDrift_2000 = false;
	}

	private float mDriftDistanceTimer = 0f;
	private float mAddGoldTimer = 0f;
	private float mDestroyCarTimer = 0f;
	private float mDestroyItemTimer = 0f;
	private float mPrefectDestroyCarTimer = 0f;
	/// <summary>
	/// Perfect-drive countdown: UpdateCar lowers it each frame and resets it to 45 on any counted
	/// collision or whenever speed is below 140.
	/// </summary>
	private float mCollideTimer = 45;

	/// <summary>
	/// Set false by StartDrift and by a counted collision, and set true again by EndDrift.
	/// </summary>
	private bool mIsCollideInDrift = true;
	private bool CacheDrift_1000 = false;
	private bool CacheDrift_2000 = false;
	/// <summary>
	/// Returns before the base update once the race is over. Otherwise it adds this frame's
	/// mMoveDelta to the drift window and the drift total, and sends the per-frame hint with the
	/// current drift's distance.
	/// </summary>
	public override void UpdateDrift(float DeltaTime)
	{
		if (m_IsOver)
		{
			return;
		}
		base.UpdateDrift(DeltaTime);
		SetDriftDistanceInTimes(mMoveDelta);
		mCurrentDriftDistance += mMoveDelta;
		// Each crossing raises the threshold by only 500. For example, a total of 1030 against a
		// threshold of 1000 shows 1000, because the integer division truncates before multiplying,
		// and moves the threshold to 1500.
		if(mCurrentDriftDistance > mNextSendEventDistance)
		{
			mNextSendEventDistance += 500;
			SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Special_8, (int)mCurrentDriftDistance /500*500, 1, null));
		}

		if(!m_IsOver)
		SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Common_6, (int)mDriftDistance, 3, null));
		if (mDriftDistance > 200 && mAudio != null)
		{
			mAudio.PlayDriftEffect();
		}
		// Each flag makes its hint fire only once per drift until StartDrift or EndDrift clears
		// it.
		if (mDriftDistance > 800 && !CacheDrift_1000)
		{
			CacheDrift_1000 = true;
			SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Special_2, null, 1, null));
		}
		if (mDriftDistance > 1200 && !CacheDrift_2000)
		{
			CacheDrift_2000 = true;
			SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Special_3, null, 1, null));
		}
	}
	/// <summary>
	/// Files the finished drift by its flags. For example, a drift of 1300 set both flags and
	/// counts as a master drift only, while one of 900 counts as perfect. It then clears the flags,
	/// updates the longest drift and zeroes mDriftDistance for the next drift.
	/// </summary>
	public override void EndDrift()
	{
		base.EndDrift();
		if (m_IsOver)
		{
			return;
		}
		if (CacheDrift_2000)
		{
			mCurrentMasterDriftTimes++;
			mCurrentMasterDriftDistance += mDriftDistance;
		}
		else if (CacheDrift_1000)
		{
			mCurrentPerfectDriftTimes++;
			mCurrentPerfectDriftDistance += mDriftDistance;
		}
		CacheDrift_1000 = false;
		CacheDrift_2000 = false;
		mCurrentDriftTimes++;
		if (mDriftDistance > mCurrentDriftPrefectDistance)
		{
			mCurrentDriftPrefectDistance = mDriftDistance;
		}
		mDriftDistance = 0;
		mIsCollideInDrift = true;
	}

	/// <summary>
	/// Triggered by the perfect-collide event; it also feeds the one-second window in
	/// mPrefectDestroyCarInTimes.
	/// </summary>
	public void SetPrefectCollide()
	{
		if (m_IsOver)
		{
			return;
		}
		mCurrentPrefectCollide++;
		SetPrefectDestroyCarInTimes(1);
	}
	/// <summary>
	/// Rob kills get their own count but no sound; every kill, rob or not, raises the total and the
	/// streak windows.
	/// </summary>
	public void SetDestroyCar(bool IsRob)
	{
		if (m_IsOver)
		{
			return;
		}
		if (IsRob)
		{
			mCurrentDestroyCarRob++;
		}
		else
		{
			if (mAudio != null)
			{
				mAudio.PlayDestroyCarEffect();
			}
		}
		mCurrentDestroyCar++;
		// Opens a new streak window, then credits every open window, the new one included, so each
		// window counts the kills made while it is open.
		StructDestroyCar StructDestroy = new StructDestroyCar();
		mDestroyList.Add(StructDestroy);
		for (int i = 0; i < mDestroyList.Count; i++)
		{
			mDestroyList[i].AddDestroy();
		}
		SetDestroyCarInTimes(1);
	}

	public override void SetDestroyItem(float AddNo2)
	{
		base.SetDestroyItem(AddNo2);

		if (m_IsOver)
			return;

		mCurrentDestroyItem++;
		SetDestroyItemInTimes(1);

	}

	/// <summary>
	/// Only entering contacts count, and only when the one-second debounce has run out; a counted
	/// hit restarts the perfect-drive countdown and sends the collision hint.
	/// </summary>
	protected override void SetCollide(bool IsEnter = false)
	{
		base.SetCollide(IsEnter);
		if (m_IsOver)
		{
			return;
		}
		if (!IsEnter)
		{
			return;
		}
		if (mCollideSpaceTimer > 0)
		{
			return;
		}
		mCollideSpaceTimer = 1f;
		mCollideTimer = 45;
		mCollideTimes++;
		SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Career_1, mCollideTimes, 0, null));
		if (mIsCollideInDrift)
		{
			mIsCollideInDrift = false;
		}
	}

	/// <summary>
	/// Drift total at which UpdateDrift sends its next 500-step hint.
	/// </summary>
	private float mNextSendEventDistance = 500;

	private List<StructDestroyCar> mDestroyList = new List<StructDestroyCar>();
	/// <summary>
	/// Per-frame statistics step, skipped entirely once m_IsOver is set.
	/// </summary>
	protected override void UpdateCar(float DeltaTime)
	{
		base.UpdateCar(DeltaTime);
		if (m_IsOver)
		{
			return;
		}
		mCollideSpaceTimer -= DeltaTime;
		UpdateInTimesValue(DeltaTime);
		// Being below 140 holds the countdown at 45 before this frame's subtraction, so a perfect
		// drive needs sustained speed with no collisions.
		if(mCurrenMoveSpeed < 140)
		{
			mCollideTimer = 45;
		}
		// Top speed only counts once mCurrentMoveTime is above 10, and it is capped at the car's
		// limit speed.
		if (mCurrenMoveSpeed > mCurrentMaxSpeed && mCurrentMoveTime > 10)
		{
			mCurrentMaxSpeed = Mathf.Min(mCurrenMoveSpeed, mParameter.GetCarLimitSpeed());
		}
		if (mCurrenMoveSpeed > mCurrentMaxSpeedWithNo2 && mCurrentMoveTime > 10)
		{
			mCurrentMaxSpeedWithNo2 = mCurrenMoveSpeed;
		}
		mCurrentMoveDistance += mMoveDelta;
        if (mCollectNo2Value < 30 && mNo2Value < 30)
		{
			mCollectNo2Timer += DeltaTime;
		}
        else if (mCollectNo2Timer > 30)
		{
			mCollectNo2Timer = 0;
		}
		mCollideTimer -= DeltaTime;
		// The first frame at or below zero counts one perfect drive and sends its hint; later
		// frames only add distance until the countdown is reset and the flag is cleared.
		if(mCollideTimer <= 0)
		{
			if(!mCacheSendPerfectDrive)
			{
				mCurrentPrefectDrive ++;
				SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Special_4, null, 1, null));
				mCacheSendPerfectDrive = true;
				if(mAudio != null)
				{
					mAudio.PlayMaxSpeedEffect();
				}
			}
			mCurrentPerfectDriveDistance += mMoveDelta;
		}
		else
		{
			mCacheSendPerfectDrive = false;
		}
		for (int i = 0; i < mDestroyList.Count; i++)
		{
			mDestroyList[i].Update(DeltaTime);
		}
		// Only the oldest window is checked, and at most one window is retired per frame.
		if (mDestroyList.Count > 0)
		{
			if (mDestroyList[0].GetIsOver())
			{
				if (mDestroyList[0].m_DestroyCount > mCurrentBestDestroyCarInTimes)
				{
					mCurrentBestDestroyCarInTimes = mDestroyList[0].m_DestroyCount;
				}
				mDestroyList.RemoveAt(0);
			}
		}
		// New overtakes are added to mOverTakeCount inside the same check that plays the effect,
		// which requires mAudio.
		int isOverTake = GetIsOverTake();
		if(isOverTake > 0 && mAudio != null)
		{
			mAudio.PlayOverTakeEffect();
			mOverTakeCount = mOverTakeCount +isOverTake;
		}
		
		// Saves this frame's lap rank so that GetIsOverTaked can compare it on the next frame.
		mLastLapRankNumber = mCurrentLapRankNumber;
	}
	private bool mCacheSendPerfectDrive = false;

	/// <summary>
	/// Each of these setters refreshes its window to one second and adds the value; see
	/// UpdateInTimesValue.
	/// </summary>
	private void SetDriftDistanceInTimes(float Value)
	{
		mDriftDistanceTimer = 1;
		mDriftDistanceInTimes += Value;
	}
	private void SetAddGoldInTimes(int Value)
	{
		mAddGoldTimer = 1;
		mAddGoldInTimes += Value;
	}
	private void SetDestroyCarInTimes(int Value)
	{
		mDestroyCarTimer = 1;
		mDestroyCarInTimes += Value;
	}
	private void SetDestroyItemInTimes(int Value)
	{
		mDestroyItemTimer = 1;
		mDestroyItemInTimes += Value;
	}
	private void SetPrefectDestroyCarInTimes(int Value)
	{
		mPrefectDestroyCarTimer = 1;
		mPrefectDestroyCarInTimes += Value;
	}
	/// <summary>
	/// For example, gold of 5 at 0 s and 3 at 0.5 s gives mAddGoldInTimes = 8. With no more gold,
	/// the timer goes negative after 1.5 s and the total returns to 0.
	/// </summary>
	private void UpdateInTimesValue(float DeltaTime)
	{
		mDriftDistanceTimer -= DeltaTime;
		mAddGoldTimer -= DeltaTime;
		mDestroyCarTimer -= DeltaTime;
		mDestroyItemTimer -= DeltaTime;
		mPrefectDestroyCarTimer -= DeltaTime;
		if (mDriftDistanceTimer < 0)
		{
			mDriftDistanceInTimes = 0;
		}
		if (mAddGoldTimer < 0)
		{
			mAddGoldInTimes = 0;
		}
		if (mDestroyCarTimer < 0)
		{
			mDestroyCarInTimes = 0;
		}
		if (mDestroyItemTimer < 0)
		{
			mDestroyItemInTimes = 0;
		}
		if (mPrefectDestroyCarTimer < 0)
		{
			mPrefectDestroyCarInTimes = 0;
		}
	}

	//超车判定并超车处理
	private int mLastLapRankNumber = 0;

	/// <summary>
	/// True when the lap rank number is higher than it was at the end of the previous UpdateCar.
	/// </summary>
	private bool GetIsOverTaked()
	{
		if (mCurrentLapRankNumber > mLastLapRankNumber)
		{
			return true;
		}
		return false;
	}
	private GameSceneMainGame m_CacheMainGame;
	/// <summary>
	/// Looked up from the current level on first use and kept. It stays null, and is looked up
	/// again on the next access, while the level is not a GameSceneMainGame.
	/// </summary>
	private GameSceneMainGame mCacheMainGame
	{
		get
		{
			if (m_CacheMainGame == null)
			{
				m_CacheMainGame = GameSceneManager.Singleton().mCurrentLevel as GameSceneMainGame;
			}
			return m_CacheMainGame;
		}
	}
	/// <summary>
	/// Scans every other car in the scene and returns how many it overtook this frame; it returns 0
	/// without a scene or a closest path node.
	/// </summary>
	private int GetIsOverTake()
	{
		int temp_TakeCount = 0;
		if(mCacheMainGame == null || m_ClosePathNode == null)
		{
			return 0;
		}
		List<GameCarPathNode> TempCarList = mCacheMainGame.m_AllGameCarList;
		for (int i = 0; i < TempCarList.Count; i++)
		{
			GameCarPathNode TempCar = TempCarList[i];
			if (TempCar == this)
			{
				continue;
			}
			
			// A car whose closest node is a child of this car's closest node is told to
			// RetainEqual; one whose closest node is a child of the next node is told to
			// ClearEqual.
			if( m_ClosePathNode.IsChild(TempCar.m_ClosePathNode))
			{
				TempCar.RetainEqual();
			}
			else if(m_NextPathNode.IsChild(TempCar.m_ClosePathNode))
			{
				TempCar.ClearEqual();
			}
		
			// This is a full overtake only when the other car allows it, this car is at least as
			// fast, and TempCar.IsAhead(this) holds. In that case it is counted and notified. If
			// only the effect condition holds, it just plays the effect.
			if (TempCar.GetIsCouldOverTake()
				&& GetMoveSpeed() >= TempCar.GetMoveSpeed()
				&& TempCar.IsAhead(this))
			{
				temp_TakeCount++;
				TempCar.SetOverTaked(mCurrentTransform.position, mCurrenMoveSpeed);
				TempCar.SetOverTakedEffect(false,this, mCurrentTransform.position, mCurrenMoveSpeed);
			}
			else if (TempCar.GetIsPlayOverTakeEffect(mCurrenMoveSpeed, this)
				&& GetMoveSpeed() >= TempCar.GetMoveSpeed()
				&& TempCar.IsAhead(this))
			{
				TempCar.SetOverTakedEffect(false, this, mCurrentTransform.position, mCurrenMoveSpeed);
			}
		}
		return temp_TakeCount;
	}
}
