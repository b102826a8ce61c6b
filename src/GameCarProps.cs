/*
 * Tracks a car's pickup-driven resources during a race: missiles, repairs, two tiers of
 * super-speed charges, gold, nitro, HP, time and laps. Start seeds the super-speed counts from the
 * car's buff list and then adds stored per-tier totals, and StartSuperSpeedUp spends from the
 * highest tier that still has charges. OnHandleActiveProps listens while the component is enabled,
 * keeps only pickup events aimed at this car and sends each prop type to a handler that changes
 * state and plays audio and effects when those components exist. UpdateCar raises HUD hints for
 * lost time, top speed and rank gains, using flags and a timer to limit repeats.
 */
using UnityEngine;
using static GameEvent;

public class GameCarProps : GameCarSkill
{
	public GameObject m_MissilePrefab;
	/// <summary>
	/// Counts granted so far; the remaining amount is this minus the matching public use counter.
	/// </summary>
	protected int mMissileCount;
	protected int mFixCount;
	[HideInInspector]
	public int mMissileUseCount;
	[HideInInspector]
	public int mFixUseCount;
	//统计
	[HideInInspector]
	public CodeStage.ObscuredInt mCurrentNo2Times_3;
	[HideInInspector]
	public CodeStage.ObscuredInt mCurrentNo2Times_2;
	[HideInInspector]
	public CodeStage.ObscuredInt mCurrentNo2Times_1;

	/// <summary>
	/// Set when the top-speed hint is sent and cleared in UpdateCar once no nitro stage is running,
	/// so the hint fires at most once per boost chain.
	/// </summary>
	private bool CacheSendMaxSpeed;
	/// <summary>
	/// Latches the lost-time hint so it is sent once each time IsSendLoseTimeHint becomes true.
	/// </summary>
	private bool IsSend;
	/// <summary>
	/// Seconds since mLastRank was last reported as a gain; only a reported gain resets it.
	/// </summary>
	private float mUpdateTimer;


	/// <summary>
	/// Charges granted per tier; GetSuperSpeedUPLevel compares each entry with the use count at the
	/// same index.
	/// </summary>
	protected int[] mSuperSpeedUPCount = new int[2];	//[0]1档 [1]2档
	[HideInInspector]
	protected ushort[] mSuperSpeedUPUseCount = new ushort[2];	//[0]1档 [1]2档
	/// <summary>
	/// Multiplier for every gold gain in AddGold; it starts at 1 and grows by one per string-form
	/// AddTime pickup, so after two such pickups 10 gold credits 30.
	/// </summary>
	protected int m_CacheAddTimeCount = 1;


	/// <summary>
	/// Starting at -1 means no gain can be reported until the 10-second branch copies a real rank
	/// in.
	/// </summary>
	private int mLastRank = -1;

	/// <summary>
	/// Weights boost counts by how many nitro stages were running: 2 triple, 1 double and 4 single
	/// boosts score 2*3 + 1*2 + 4 = 12.
	/// </summary>
	public int GetNo2Score()
	{
		return (int)mCurrentNo2Times_3 * 3 + (int)mCurrentNo2Times_2 * 2 + (int)mCurrentNo2Times_1;
	}

	public override void Start()
	{
		base.Start();
		mMissileUseCount = 0;
		mFixUseCount = 0;

		// Attack buffs become an own skill whose id is offset by the buff type, with the value
		// scaled from hundredths (150 gives 1.5). Each speed buff sets one tier and zeroes the
		// other, so if both appear the later one in the list wins.
		for (int i = 0; i < mParameter.mCarBuffList.Count; i ++)
		{
			switch (mParameter.mCarBuffList[i].BuffType)
			{
				case (int)JalvoLiaBuffType.BuffType_BaseProp_ATK:
					SetOwnSkill((int)OwnSkillType.EOST_Attract + (int)mParameter.mCarBuffList[i].BuffType, mParameter.mCarBuffList[i].BuffValue / 100.0f, -1);
					break;
				case (int)JalvoLiaBuffType.BuffType_BaseProp_Speed_1:
					mSuperSpeedUPCount[0] = (int)mParameter.mCarBuffList[i].BuffValue;
					mSuperSpeedUPCount[1] = 0;
					break;
				case (int)JalvoLiaBuffType.BuffType_BaseProp_Speed_2:
					mSuperSpeedUPCount[0] = 0;
					mSuperSpeedUPCount[1] = (int)mParameter.mCarBuffList[i].BuffValue;
					break;
				default:
					break;
			}
		}

		//数据库中的二档氮气次数
		for (int i = 0; i < 2; i++)
		{
			// Stored per-tier counts are added on top of the buff values; the loop reads indices 0
			// and 1 of m_SuperSpeedUPTimes.
			if (mParameter.m_Data != null && mParameter.m_Data.m_SuperSpeedUPTimes != null)
			{
				mSuperSpeedUPCount[i] += (int)mParameter.m_Data.m_SuperSpeedUPTimes[i];
			}
		}
	}

	public int GetMissileCount()
	{
		return mMissileCount - mMissileUseCount;
	}

	public int GetSuperSpeedUPLevel()
	{
		// Scans from the top tier down and returns the 1-based number of the highest tier with
		// charges left, or -1 when none remain; counts {2,1} with uses {0,1} give 1.
		for (int i = mSuperSpeedUPCount.Length - 1; i >= 0; i --)
		{
			if (mSuperSpeedUPCount[i] - mSuperSpeedUPUseCount[i] > 0)
			{
				return i+1;
			}
		}

		return -1;
	}

	public int GetSuperSpeedUPCount()
	{
		int SpeedLevel = GetSuperSpeedUPLevel();
		// Reports only the remaining charges of the current tier, not the total over both tiers,
		// and 0 when none remain.
		if (SpeedLevel > 0)
		{
			return mSuperSpeedUPCount[SpeedLevel - 1] - mSuperSpeedUPUseCount[SpeedLevel - 1];
		}

		return 0;
	}

	public override void StartSuperSpeedUp()
	{
		// The level may be -1 here; the skill is still set with it and its config values, but only
		// a positive level consumes a charge.
		int mSpeedUPLevel = GetSuperSpeedUPLevel();
		SetOwnSkill((int)OwnSkillType.EOST_SuperSpeedUP, mSpeedUPLevel, DataConfigGame.GetSuperSpeedValue(mSpeedUPLevel)[1], DataConfigGame.GetSuperSpeedValue(mSpeedUPLevel)[0]);
		if(mSpeedUPLevel > 0)
		{
			mSuperSpeedUPUseCount[mSpeedUPLevel - 1]++;
		}
		base.StartSuperSpeedUp();
	}

	public ushort[] GetSuperSpeedUpUseCount()
	{
		// Returns the array itself, so callers see later uses and any writes they make change the
		// counts.
		return mSuperSpeedUPUseCount;
	}

	public int GetFixCount()
	{
		return mFixCount - mFixUseCount;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// OnDisable removes the same handler, so pickups are only processed while the component is
		// enabled.
		RegistEvent(FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, OnHandleActiveProps);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		UnRegistEvent(FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, OnHandleActiveProps);
	}

	protected virtual object OnHandleActiveProps(object pSender)
	{
		StructPropsSendInfo mInfo = (StructPropsSendInfo)pSender;
		// Every car receives the event; only the car whose transform is the target or one of its
		// ancestors acts, and a finished car ignores it.
		if (!mInfo.m_Target.transform.IsChildOf(mCurrentTransform) || m_IsOver)
		{
			return null;
		}

		// Payload fields are unboxed per prop type, so a payload of another type throws
		// InvalidCastException. AddCollide takes its nitro from pSubSender, and TargetProps reads
		// item id and count from the two sub fields.
		switch (mInfo.m_PropsType)
		{
			case EPropsType.AddGold:
				AddPropsGold((int)mInfo.pSender);
				break;
			case EPropsType.AddNo2:
				AddNo2((float)mInfo.pSender, (Vector3)mInfo.pSubSender);
				break;
			case EPropsType.Fix:
				AddFix((float)mInfo.pSender, (Vector3)mInfo.pSubSender);
				break;
			case EPropsType.SpeedUP_1:
				AddSpeedUp(1, (float)mInfo.pSender);
				break;
			case EPropsType.SpeedUP_2:
				AddSpeedUp(2, (float)mInfo.pSender);
				break;
			case EPropsType.SpeedUP_3:
				AddSpeedUp(3, (float)mInfo.pSender);
				break;
			case EPropsType.AddTime:
				AddTime((string)mInfo.pSender);
				break;
			case EPropsType.AddLap:
				SetTriggerAddLap((int)mInfo.pSender);
				break;
			case EPropsType.AddCollide:
				SetDestroyItem((float)mInfo.pSubSender);
				break;
			case EPropsType.OilDrum:
				SetTriggerOilDrum((float)mInfo.pSender);
				break;
			case EPropsType.MissionBoss:
				SetTriggerMissionBoss((float)mInfo.pSender);
				break;
			case EPropsType.NoHurt:
				SetActiveNoHurt((float)mInfo.pSender);
				break;
			case EPropsType.RandomProps:
				AddPickItem((int)mInfo.pSender, (int)mInfo.pSubSender, (Vector3)mInfo.pSubSender1);
				break;
			case EPropsType.AddMissile:
				AddMissile((PlayerMissileInfo)mInfo.pSender);
				break;
			case EPropsType.TargetProps:
				AddPickItem((int)mInfo.pSubSender, (int)mInfo.pSubSender1);
				break;
			case EPropsType.Box:
				AddBox((Vector3)mInfo.pSubSender);
				break;
			default:
				break;
		}
		return null;
	}

	public virtual void AddPickItem(int ItemID, int ItemCount, Vector3 TargetPos)
	{
		if (mAudio != null)
		{
			mAudio.StartPropsPickItem();
		}
		if (mPropsEffect != null)
		{
			mPropsEffect.ShowEffectPropsNo2();
			// The shot direction runs from the pickup position to a point 50 units ahead of the
			// car in its local space.
			mPropsEffect.ShowShootEffectPropsNo2(m_CurrentTransform.TransformPoint(Vector3.forward * 50) - TargetPos);
		}
	}

	public virtual void AddPickItem(int ItemID, int ItemCount)
	{
		if (mAudio != null)
		{
			mAudio.StartPropsAudioNo2();
		}
		if (mPropsEffect != null)
		{
			mPropsEffect.ShowEffectPropsGold();
		}
		// Sends the item id and count as a two-element array.
		SendEvent(FightingEvent.EVENT_FIGHT_CAR_ARCHIVE_ITEM, new int[] {ItemID, ItemCount});
	}

	protected virtual void AddMissile(PlayerMissileInfo TargetInfo)
	{
		if (mAudio != null)
		{
			mAudio.StartPropsAudioNo2();
		}
		mMissileCount++;
	}

	public void AddPropsGold(int GoldCount)
	{
		AddGold(GoldCount);
		if(mPropsEffect != null)
		{
			mPropsEffect.ShowEffectPropsGold();
		}
		// The hint shows the raw count, so 20 becomes "20x1", while AddGold credits the count
		// times the multiplier.
		SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Gold_0, GoldCount + "x1", 2, null));
	}

	public override void AddGold(int GoldCount)
	{
		// Every gold gain through this override is scaled by m_CacheAddTimeCount before the base
		// class sees it.
		base.AddGold(GoldCount * m_CacheAddTimeCount);
		if (mAudio != null)
		{
			mAudio.StartPropsAudioGold();
		}
	}

	public override void SetDestroyItem(float AddNo2)
	{
		// Only a positive amount adds nitro and shows a hint with the amount truncated to int; the
		// base handling and turning collision off run in every case.
		if (AddNo2 > 0.0f)
		{
			SetNo2(AddNo2 + mNo2Value, ERecoverNo2.Props);
			SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Common_10, (int)AddNo2, 0, null));
		}
		base.SetDestroyItem(AddNo2);
		SetCollide(false);
	}

	public void SetTriggerOilDrum(float HurtValue)
	{
		if (!GetIsOwnSkill_NoHurt())
		{
			// Subtracts HurtValue, the same as the boss trigger.
			SetHP(mHP - HurtValue);
		}
		// Oil drums and mission bosses both send a collide shake of strength 300 with a push of
		// forward times 100/130, whether or not damage was taken.
		SendEvent(FightingEvent.EVENT_FIGHT_CAR_COLLIDE, new ShackSendInfo(gameObject, ECollideShackType.ECollideSaid, 300, m_CurrentTransform.forward * 100 / 130));
	}

	public void SetTriggerMissionBoss(float HurtValue)
	{
		if (!GetIsOwnSkill_NoHurt())
		{
			SetHP(mHP - HurtValue);
		}
		SendEvent(FightingEvent.EVENT_FIGHT_CAR_COLLIDE, new ShackSendInfo(gameObject, ECollideShackType.ECollideSaid, 300, m_CurrentTransform.forward * 100 / 130));
	}

	public void SetActiveNoHurt(float NoHurtTime)
	{
		// Sets the no-hurt skill with NoHurtTime as its last argument; the oil drum and boss
		// triggers check it through GetIsOwnSkill_NoHurt before taking HP.
		SetOwnSkill((int)OwnSkillType.EOST_NoHurt, 0, 0, NoHurtTime);
		if (mPropsEffect != null)
		{
			mPropsEffect.ShowEffectPropsSpeedUP();
		}
		if (mAudio != null)
		{
			mAudio.StartPropsNoHurt();
		}
	}

	protected override void ApplyDrift(float DeltaTime)
	{
		base.ApplyDrift(DeltaTime);
		// Only the player car, still racing, gets the drift nitro hint, and only while
		// cacheDriftAddNo2Value exceeds 0.01; EndDrift zeroes that value after the base call.
		if (m_CarType == ECarType.Player && cacheDriftAddNo2Value > 0.01f && !m_IsOver)
		{
			SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Common_1, (int)cacheDriftAddNo2Value, 3, null));
		}
	}

	public override void EndDrift()
	{
		base.EndDrift();
		cacheDriftAddNo2Value = 0.0f;
	}

	private void AddBox(Vector3 TargetPos)
	{
		if (mAudio != null)
		{
			mAudio.StartPropsAudioBox();
		}
		if (mPropsEffect != null)
		{
			mPropsEffect.ShowEffectPropsFix();
			mPropsEffect.ShowShootEffectPropsHP(m_CurrentTransform.TransformPoint(Vector3.forward * 50) - TargetPos);
		}
	}

	private void AddNo2(float No2Value, Vector3 TargetPos)
	{
		SetNo2(mNo2Value + No2Value, ERecoverNo2.Props);
		if (mAudio != null)
		{
			mAudio.StartPropsAudioNo2();
		}
		if (mPropsEffect != null)
		{
			mPropsEffect.ShowEffectPropsNo2();
			mPropsEffect.ShowShootEffectPropsNo2(m_CurrentTransform.TransformPoint(Vector3.forward * 50) - TargetPos);
		}
	}

	private void AddFix(float HPValue, Vector3 TargetPos)
	{
		// The repair hint shows only if the player was below max HP before healing; the sum is
		// passed to SetHP as is.
		if (m_CarType == ECarType.Player && mHP < mParameter.GetMaxHP())
		{
			SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Common_2, null, 0, null));
		}

		SetHP(mHP + HPValue);

		if (mAudio != null)
		{
			mAudio.StartPropsAudioFix();
			mAudio.PlayPropsFixEffect();
		}
		if (mPropsEffect != null)
		{
			mPropsEffect.ShowEffectPropsFix();
			mPropsEffect.ShowShootEffectPropsHP(m_CurrentTransform.TransformPoint(Vector3.forward * 50) - TargetPos);
		}
	}

	protected virtual void AddSpeedUp(int AddLevel, float AddTime)
	{
		// Raises the nitro level once per AddLevel with the same duration, so SpeedUP_3 calls
		// UpNo2Level three times.
		while (AddLevel > 0)
		{
			AddLevel--;
			UpNo2Level(AddTime, true);
		}

		// Scores the boost by how many nitro stages run after the raise: 3 or more counts as
		// triple, 2 as double, 1 as single, and none is not counted.
		if (m_No2RunningList.Count >= 3)
		{
			mCurrentNo2Times_3++;
		}
		else if (m_No2RunningList.Count >= 2)
		{
			mCurrentNo2Times_2++;
		}
		else if (m_No2RunningList.Count >= 1)
		{
			mCurrentNo2Times_1++;
		}

		if (mAudio != null)
		{
			mAudio.StartPropsAudioSpeedUP();
			mAudio.PlayPropsSpeedUpEffect();
		}
		if (mPropsEffect != null)
		{
			mPropsEffect.ShowEffectPropsSpeedUP();
		}
		RefreshMaxSpeedEvent();
	}

	private void RefreshMaxSpeedEvent()
	{
		if (m_CarType != ECarType.Player || m_IsOver)
		{
			return;
		}
		// Sends the top-speed hint once for the player when more than one stage runs, speed is
		// within 5 of GetNo2MaxSpeed(1) and the nitro level is 3 or more; with a max of 200, a
		// speed of 196 qualifies.
		if (!CacheSendMaxSpeed && m_No2RunningList.Count > 1 && mCurrenMoveSpeed > mParameter.GetNo2MaxSpeed(1) - 5.0f && GetNo2Level() >= 3)
		{
			CacheSendMaxSpeed = true;
			SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Special_1, null, 1, null));
		}
	}

	public override void StartNo2()
	{
		base.StartNo2();
		RefreshMaxSpeedEvent();
	}

	protected void AddTime(float TimeValue)
	{
		// This form only extends the time limit; unlike the string form it leaves the gold
		// multiplier unchanged.
		mCurrentLimitTimer += TimeValue;

        if (mAudio != null)
        {
            mAudio.StartPropsAudioAddTime();
        }
        if (mPropsEffect != null)
		{
			mPropsEffect.ShowEffectPropsAddTime();
		}
	}

	protected void AddTime(string TimeValue)
	{
		// The payload is comma-separated floats, and only the first value is added as seconds, so
		// "15,2" adds 15.
		float[] mTimeValues = OtherTool.SplitToFloat(TimeValue, ',');
		mCurrentLimitTimer += mTimeValues[0];

		m_CacheAddTimeCount++;
		if (mAudio != null)
		{
			mAudio.StartPropsAudioAddTime();
		}
		if (mPropsEffect != null)
		{
			mPropsEffect.ShowEffectPropsAddTime();
		}
	}

	public void UseFix()
	{

	}

	public virtual void ShootMissile()
	{

	}

	protected void SetTriggerAddLap(int vValue)
	{
		// Path tracking restarts at the head node and its successor before the lap is set, so lap
		// progress starts over from the path's beginning.
		m_ClosePathNode = PathCrossManager.Singleton().m_HeadPathNode;
		m_NextPathNode = PathCrossManager.Singleton().GetNextSingleNode(m_ClosePathNode);
		mIsNextLap = false;
		SetLapNumber(vValue);
	}

	protected override void UpdateCar(float DeltaTime)
	{
		base.UpdateCar(DeltaTime);
		if (IsSendLoseTimeHint)
		{
			if (!IsSend)
			{
				IsSend = true;
				SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Classics_1, null, 0, null));
			}
		}
		else
		{
			IsSend = false;
		}

		if (CacheSendMaxSpeed && m_No2RunningList.Count <= 0)
		{
			CacheSendMaxSpeed = false;
		}

		UpdateRefreshRankHint(DeltaTime);
	}

	private void UpdateRefreshRankHint(float DeltaTime)
	{
		if (m_CarType != ECarType.Player || m_IsOver)
		{
			return;
		}

		mUpdateTimer += DeltaTime;
		// Reports a rank gain only after more than 3 seconds since the last report: ranks above 3
		// use the common hint and the top three the special one. A rank drop is stored after 10
		// seconds without resetting the timer.
		if (mUpdateTimer > 3.0f && mLastRank > mCurrentRankNumber)
		{
			mLastRank = mCurrentRankNumber;
			mUpdateTimer = 0.0f;
			if (mCurrentRankNumber > 3)
			{
				SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Common_0, mCurrentRankNumber, 0, null));
			}
			else
			{
				SendEvent(FightingEvent.EVENT_FIGHT_SHOW_HINT, GetShowStruct(JalvoLiaHintType.Special_0, mCurrentRankNumber, 1, null));
			}
		}
		else if (mUpdateTimer > 10 && mLastRank < mCurrentRankNumber)
		{
			mLastRank = mCurrentRankNumber;
		}
	}
}
