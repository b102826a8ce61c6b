/*
 * Shows one-off tutorial reminders to the player during a career race. UpdateCar runs the timed
 * checks each frame, and StartNo2 and StartSuperSpeedUp check as they are called. Each reminder is
 * sent as EVENT_FIGHT_GRIL_REMIND with the shared mSendInfo. Seven flags, read through
 * GlobalValueManager, mark which reminders are already done; a done reminder is skipped. A single
 * gap timer, mShareSpaceTimer, is reset by every reminder sent, so reminders cannot arrive back to
 * back.
 */
using UnityEngine;

public class GameCarHint : GameCarStatistic
{
	/// <summary>
	/// Each flag being true means its reminder is done and is no longer sent; a false flag means it
	/// may still be sent.
	/// </summary>
	private bool mIsHintWheelHint;			// 是否开启拐弯提示
	private bool mIsHintFullNo2Hint;		// 是否开启满值氮气提示
	private bool mIsHintPressBreakHint;		// 是否开启刹车
	private bool mIsHintLowNo2Hint;			// 是否开启电量值提示
	private bool mIsHintFrctionHint;		// 是否开启车辆值提示
	private bool mIsHintCollectNo2Hint;		// 是否开启氮气收集值
	private bool mIsHintSuperSpeedHint;		// 是否开启超级跑道值提示

	private float mCheckWheelHintTimer;		// 检查转向提示的计时
	private float mCheckNo2FullHintTimer;	// 检查电量满值的计时

	/// <summary>
	/// 【公共变量】：提示的时间间隔
	/// </summary>
	private float mShareSpaceTimer;			
	/// <summary>
	/// One object is reused for every send, so each send overwrites its callback and hint type.
	/// </summary>
	private UIGrilRemindSendInfo mSendInfo = new UIGrilRemindSendInfo();		

	/// <summary>
	/// 地表初始化调用
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		InitEvent();
	}

	/// <summary>
	/// 注册监听事件
	/// </summary>
	private void InitEvent()
	{
		// The indices passed here are the career hint ids; each flag must keep its own id, or the
		// wrong reminder is suppressed.
		mIsHintWheelHint			= GlobalValueManager.GetIsEnableCareerHint(2);
		mIsHintFullNo2Hint			= GlobalValueManager.GetIsEnableCareerHint(3);
		mIsHintPressBreakHint		= GlobalValueManager.GetIsEnableCareerHint(0);
		mIsHintLowNo2Hint			= GlobalValueManager.GetIsEnableCareerHint(1);
		mIsHintFrctionHint			= GlobalValueManager.GetIsEnableCareerHint(4);
		mIsHintCollectNo2Hint		= GlobalValueManager.GetIsEnableCareerHint(5);
		mIsHintSuperSpeedHint		= GlobalValueManager.GetIsEnableCareerHint(6);
	}

	/// <summary>
	/// UI获取是否开启的所有提示
	/// </summary>
	public bool GetIsEnableHintUI()
	{
		// Returns true while at least one reminder is still pending, that is, while any flag is
		// false.
		return !mIsHintWheelHint || !mIsHintFullNo2Hint || !mIsHintPressBreakHint || !mIsHintLowNo2Hint
			|| !mIsHintFrctionHint || !mIsHintCollectNo2Hint || !mIsHintSuperSpeedHint;
	}

	/// <summary>
	/// 每当有提示完成，需要检查是否有修改
	/// </summary>
	private object HintCallBack(object pSender)
	{
		// When the receiver reports true, all seven flags are read again, so a reminder just
		// marked done stops firing.
		if ((bool)pSender)
		{
			InitEvent();
		}
		return null;
	}

	#region 拐弯提示
	/// <summary>
	/// 检查安装漂移键
	/// </summary>
	private void CheckWheelHint(float DeltaTime)
	{
		if (mIsHintWheelHint)										// 检查是否已开启
		{
			return;
		}
		// The timer only grows across consecutive frames in which this condition holds; any frame
		// that fails it clears the timer in the else branch. For example, if GRemindDriftTime were
		// 1.0 and each frame took 0.4 s, the third frame in a row (1.2 s) would send the hint.
		if (CheckIsDrift() && !mIsDrift && mSupplyTime < DataConfigGame.GRemindFrctionTime / 2.0f)	// 车辆没有水没有漂移
		{
			mCheckWheelHintTimer += DeltaTime;
			if (mCheckWheelHintTimer > DataConfigGame.GRemindDriftTime
				&& mShareSpaceTimer > DataConfigGame.GRemindSpaceTime)
			{
				mCheckWheelHintTimer = 0.0f;
				mSendInfo.mCallBack = HintCallBack;
				mSendInfo.mHintType = E_CARRER_HINT_TYPE.PressWheel;
				SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GRIL_REMIND, mSendInfo);
				mShareSpaceTimer = 0.0f;
			}
		}
		else
		{
			mCheckWheelHintTimer = 0.0f;
		}
	}
	#endregion

	#region 开始超级跑道

	public override void StartSuperSpeedUp()
	{
		// With no super-speed charge, the base start is skipped entirely, and at most a reminder
		// is sent.
		if (GetSuperSpeedUPCount() <= 0)								// 【超级跑道】：没有超级跑道值
		{
			if (!mIsHintSuperSpeedHint && mShareSpaceTimer > DataConfigGame.GRemindSpaceTime)
			{
				mSendInfo.mCallBack = HintCallBack;
				mSendInfo.mHintType = E_CARRER_HINT_TYPE.SuperSpeed;
				SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GRIL_REMIND, mSendInfo);
				mShareSpaceTimer = 0.0f;
			}
		}
		else
		{
			base.StartSuperSpeedUp();
		}
	}

	#endregion

	#region 开始Nos2

	public override void StartNo2()
	{
		if (mIsHintLowNo2Hint)											// 【电量】：没有电量
		{
			base.StartNo2();
		}
		else
		{
			// The reminder is sent when the value is below one use, but base.StartNo2 still runs
			// afterwards in both branches.
			if (mNo2Value < mParameter.GetNo2UseCount() && mShareSpaceTimer > DataConfigGame.GRemindSpaceTime)
			{	
				mSendInfo.mCallBack = HintCallBack;
				mSendInfo.mHintType = E_CARRER_HINT_TYPE.PressNo2;
				SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GRIL_REMIND, mSendInfo);
				mShareSpaceTimer = 0.0f;
			}
			base.StartNo2();
		}
	}
	#endregion

	#region 满氮气提示

	private void CheckNo2FullHint(float DeltaTime)
	{
		if (mIsHintFullNo2Hint)										// 检查是否已开启
		{
			return;
		}
		// A value within 1 of the maximum counts as full; for example, with a maximum of 100, a
		// value of 99.5 qualifies.
		if (mNo2Value > (mParameter.GetNo2MaxValue() - 1.0f))		// 满电
		{
			mCheckNo2FullHintTimer += DeltaTime;
			if (mCheckNo2FullHintTimer > DataConfigGame.GRemindFullNo2Time
				&& mShareSpaceTimer > DataConfigGame.GRemindSpaceTime)
			{
				mCheckNo2FullHintTimer = 0.0f;
				mSendInfo.mCallBack = HintCallBack;
				mSendInfo.mHintType = E_CARRER_HINT_TYPE.FullNo2;
				SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GRIL_REMIND, mSendInfo);
				mShareSpaceTimer = 0.0f;
			}
		}
		else
		{
			mCheckNo2FullHintTimer = 0.0f;
		}
	}
	#endregion

	#region 刹车提示

	private void CheckBreakHint(float DeltaTime)					
	{
		// This check uses a fixed 3-second gap instead of GRemindSpaceTime.
		if (mIsHintPressBreakHint || mShareSpaceTimer < 3.0f)	// 【连续3秒刹车没提示】
		{
			return;
		}
		if (m_BreakTimeCount > DataConfigGame.GRemindBreakTime)
		{
			mSendInfo.mCallBack = HintCallBack;
			mSendInfo.mHintType = E_CARRER_HINT_TYPE.PressBreak;
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GRIL_REMIND, mSendInfo);
			mShareSpaceTimer = 0.0f;
		}
	}
	#endregion

	#region 车辆提示
	private void CheckSupplyHint(float DeltaTime)
	{
		if (mIsHintFrctionHint || mShareSpaceTimer < DataConfigGame.GRemindSpaceTime)
		{
			return;
		}
		if (mSupplyTime > DataConfigGame.GRemindFrctionTime)
		{
			mSendInfo.mCallBack = HintCallBack;
			mSendInfo.mHintType = E_CARRER_HINT_TYPE.CarFrction;
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GRIL_REMIND, mSendInfo);
			mShareSpaceTimer = 0.0f;
		}
	}
	#endregion

	#region NO2收集
	private void CheckCollectNo2Hint(float DeltaTime)
	{
		if (mIsHintCollectNo2Hint || mShareSpaceTimer < DataConfigGame.GRemindSpaceTime)
		{
			return;
		}

		if (mCollectNo2Timer > DataConfigGame.GRemindCollectNo2Time)		// 超过收集周期
		{
			mSendInfo.mCallBack = HintCallBack;
			mSendInfo.mHintType = E_CARRER_HINT_TYPE.CollectNo2;
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GRIL_REMIND, mSendInfo);
			mShareSpaceTimer				= 0.0f;
			// After sending, the collect timer is set to half the period rather than zero.
			mCollectNo2Timer				= DataConfigGame.GRemindCollectNo2Time / 2.0f;
		}
	}
	#endregion

	/// <summary>
	/// 【3秒间隔】
	/// </summary>
	/// <param name="DeltaTime"></param>
	protected override void UpdateCar(float DeltaTime)
	{
		base.UpdateCar(DeltaTime);					// 【车的父类更新】

		// The gap timer is advanced before the checks run. The checks run in this order, and
		// whichever sends first resets the gap, which blocks every later check in the same frame.
		mShareSpaceTimer				+= DeltaTime;

		CheckWheelHint(DeltaTime);					// 检查车辆方向提示
		CheckNo2FullHint(DeltaTime);				// 检查满取氮气提示
		CheckBreakHint(DeltaTime);					// 检查刹车提示
		CheckSupplyHint(DeltaTime);					// 车辆提示
		CheckCollectNo2Hint(DeltaTime);				// 氮气收集提示
	}
}
