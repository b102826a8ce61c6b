/*
 * Drives an AI car around a looped list of centre-path points. When near the main character, it
 * steers toward a point three ahead and moves through UpdateCar. Once it is out of range, it hides
 * its renderers, sleeps its rigidbody and is moved straight toward a point two ahead on one frame
 * in six. InitCar must run before the first Update, because the path and the nearest index it sets
 * are read every frame. Game events switch its speed limit between a fixed value and one that
 * scales with the player's HP.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCarNPC : GameCarNPCCollider 
{
	public float		mRefreshDistance = -1;			// 刷新地图距离
	public float		mCheckDistance;					// 检查距离
	private bool		mIsRefresh;						// 是否刷新
	private float		mDistance;						// 距离
	private Transform	mMainCharacter;					// 主角
	protected GameCarPlayer	m_MainPlayer;				// 主玩家
	private bool		mIsRevertPath;					// 是否反向
	private GameSceneCenterPathManager m_PathManager;	// 地图管理器
	private List<Vector3> mCenterPath;					// 中心点

	/// <summary>
	/// When true, UpdateCar recomputes mLimitSpeed every frame from the player's HP decay; it is
	/// enabled at game start and disabled on a car switch.
	/// </summary>
	private bool		IsDynimicLimitSpeed;			// 是否需要动态大人速度

	private int			mRefreshCount				= 0;
	/// <summary>
	/// Gets a random phase of 0 to 5 in InitCar, so off-screen NPCs act on different frames.
	/// </summary>
	private int			RefreshOutFlagFactor		= 3;

	private Vector3		Pos;
	private bool		mIsOut;

	private Vector3		mCurrentCloseNode;				// 最近的点	
	private Vector3		mNextCloseNode;					// 下一个点	
	/// <summary>
	/// This index is always kept wrapped into the path through GetIndex.
	/// </summary>
	private int			mCurrentCloseIndex;				// 当前index

	/// <summary>
	/// 地表初始化调用
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_CarType							= ECarType.NPC;
		mIsRefreshRank						= true;
	}

	#region 生命周期
	protected override void OnEnable ()
	{
		base.OnEnable();

		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenSwitchCar);
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, OnListenStartGame);
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameEnd);

		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_CAR_LAP_CHANGE, OnListenLapChange);
	}

	protected override void OnDisable ()
	{
		base.OnDisable();

		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenSwitchCar);
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, OnListenStartGame);
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameEnd);
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_CAR_LAP_CHANGE, OnListenLapChange);
	}
	#endregion

	private object OnListenLapChange(object pSender)
	{
		mCurrentLap = (int)pSender;
		return null;
	}

	private object OnListenSwitchCar(object pSender)
	{
		m_MainPlayer		= (GameCarPlayer)pSender;
		mMainCharacter		= m_MainPlayer.transform;
		mLimitSpeed			= 165f;
		IsDynimicLimitSpeed = false;
		return null;
	}

	protected override object OnListenStartGame(object pSender)
	{
		base.OnListenStartGame(pSender);

		mLimitSpeed			= mParameter.GetMaxSpeed();
		mIsStartGame		= true;
		IsDynimicLimitSpeed = true;
		return null;
	}

	private object OnListenGameEnd(object pSender)
	{
		mCurrentGameObject.SetActive(false);
		return null;
	}

	/// <summary>
	///	第一次加载NPC调用
	/// </summary>
	public void InitCar(GameCarPlayer TargetPlayer, 
							List<Vector3> CenterPath,
							bool IsRevertPath,
							Transform Player, 
							float LimitSpeed,
							uint ID,
							DataCarInfo Info,
							uint LimitLap,
							float LimitTime,
							bool FullSpeed)
	{
		// mCenterPath is assigned before UpdateCloseNode, which indexes it. Because the index is
		// still 0, the call with no argument scans the whole path.
		InitPathNode();
					
		mMainCharacter				= Player;
		mLimitSpeed					= LimitSpeed;

		m_MainPlayer				= TargetPlayer;

		mCurrentLimitTimer			= LimitTime + 9999f;
		mCurrentLimitLap			= LimitLap;
		mIsFullSpeed				= false;

		mIsRevertPath				= IsRevertPath;

		mParameter.InitWithConfig(ID, Info, 0, 1, true);
		InitCarMesh(mParameter.m_Info.PrefabLow, string.Empty);
		SetActiveDestroy();

		mCenterPath					= CenterPath;
		m_PathManager				= GameSceneCenterPathManager.Singleton();

		UpdateCloseNode();
		// Random phases spread the distance checks and off-screen updates of many NPCs over
		// different frames.
		FixHeightFrame				= UnityEngine.Random.Range(0, 4);
		FixHeightFactor				= 4;
		FixOutPosFactor				= UnityEngine.Random.Range(0, 3);
		RefreshOutFlagFactor		= UnityEngine.Random.Range(0, 6);
	}

	public override void Start ()
	{
		base.Start ();
		LastPos = mCurrentTransform.position;
	}

	private void UpdateRefresh()
	{
		if (!mIsRefresh && m_MainPlayer.mCurrentMoveDistance > mRefreshDistance)
		{
			mIsRefresh = true;
		}
	}

	/// <summary>
	/// 每4帧更新一次距离
	///		m_IsDestroy 不是本人， mCheckDistance 检查距离， mIsOut NPC是否在视线外
	/// </summary>
	private void UpdateDistance()
	{
		if (mMainCharacter == null)
		{
			return;
		}

		float		DistanceSqr			= (mCurrentTransform.position - mMainCharacter.position).sqrMagnitude;
		// mCheckDistance is compared with a squared distance, so it is itself a squared distance.
		// The car is hidden beyond 1.3 times that value and shown again only below it. For
		// example, with 10000, it hides past 13000 and reappears under 10000, and it keeps its
		// state in between. A destroyed car is never switched.
		if (!m_IsDestroy && DistanceSqr > mCheckDistance * 1.3f && !mIsOut)
		{
			mIsOut					= true;
			mMeshTrigger.isTrigger	= true;
			mRefreshCount			= 0;

			for (int i = 0; i < m_CarRender.Length; i++)
			{
				m_CarRender[i].enabled = false;
			}
		}
		else if (!m_IsDestroy && DistanceSqr < mCheckDistance && mIsOut)
		{
			mIsOut					= false;
			mMeshTrigger.isTrigger	= false;

			for (int i = 0; i < m_CarRender.Length; i++)
			{
				m_CarRender[i].enabled = true;
			}
		}
	}

	/// <summary>
	/// 更新
	///		mIsOut NPC是否在视线外
	/// </summary>
	protected override void Update()
	{
		if (Time.timeScale < 0.05f || m_IsStop)
		{
			return;
		}

		// The distance check runs every fourth frame, on the frame phase picked in InitCar.
		if (Time.frameCount % 4 == FixHeightFrame)
		{
			UpdateDistance();
		}

		UpdateOverTakedTimer(Time.deltaTime);

		if (mIsOut)
		{	
			mRigidBody.Sleep();

			// 强制修正车辆离屏以后的位置
			mRefreshCount++;
			// While off screen, the path node test runs one frame in 20, and movement happens one
			// frame in 6. Both fire only when the counter's remainder equals the random phase.
			if (mRefreshCount % 20 == RefreshOutFlagFactor)
			{
				TestPathNode();
			}
			if (mRefreshCount % 6 != RefreshOutFlagFactor)
			{
				return;
			}

			Vector3 SearchPos = GetPointWihtIndex(mIsRevertPath ? (mCurrentCloseIndex - 2) : (mCurrentCloseIndex + 2));
			// The step is scaled by 6 to make up for moving only one frame in six. While touching
			// another car, a random factor of 0 to 5 is used instead.
			transform.position += (SearchPos - this.transform.position).normalized * mLimitSpeed * Time.deltaTime * (mIsTouchWithOther ? UnityEngine.Random.Range(0, 6) : 6);
			
			mCarMoveDirector = (mNextCloseNode - mCurrentCloseNode).normalized;

			if (GetIsRefreshPath())
			{
				UpdateCloseNode(2);
			}

			this.transform.LookAt(SearchPos);
		}
		else
		{
			if (mRigidBody.IsSleeping())
			{
				mRigidBody.WakeUp();
			}

			TestPathNode();
			UpdateCar(Time.deltaTime);
			CheckIsOverTakedPlayer();
			base.Update();

		}
	}

	protected override void FixCarHeight()
	{
		m_CurrentTransform.position = new Vector3(m_CurrentTransform.position.x,
																mCurrentCloseNode.y,
																m_CurrentTransform.position.z);
	}

	/// <summary>
	/// 检查是否超越玩家
	/// </summary>
	private void CheckIsOverTakedPlayer()
	{
		if (m_ClosePathNode.IsChild(m_MainPlayer.m_ClosePathNode))
		{
			m_MainPlayer.RetainEqual();
		}

		if (m_MainPlayer.GetIsPlayOverTakeEffect(mCurrenMoveSpeed, this)
			&& GetMoveSpeed() >= m_MainPlayer.GetMoveSpeed()
			&& m_MainPlayer.IsAhead(this))
		{
			m_MainPlayer.SetOverTakedEffect(true, this, mCurrentTransform.position, mCurrenMoveSpeed);
		}
	}

	#region 更新车辆

	protected override void UpdateCar(float DeltaTime)
	{
		#region 计算限制速度
		if (IsDynimicLimitSpeed)
		{
			// The speed limit becomes the player's HP-based speed factor times this car's own
			// maximum speed.
			mLimitSpeed					= m_MainPlayer.GetSpeedDecayWithHP() * mParameter.GetMaxSpeed();
		}

		#endregion
		
		#region 计算方向盘

		float		TargetAngle;
		// The steering target is the point three steps ahead in the direction of travel, going
		// backwards through the list when the path is reversed.
		TargetAngle						= OtherTool.GetAngle(OtherTool.ConvertVector3To2(this.transform.forward), 
									OtherTool.ConvertVector3To2(GetPointWihtIndex(mIsRevertPath ? (mCurrentCloseIndex - 3) : (mCurrentCloseIndex + 3)) - m_CurrentTransform.position));

		SetWheelAngle(TargetAngle);

		#endregion

		if (GetIsRefreshPath())
		{
			UpdateCloseNode(3);
		}

		// The NPC always drives at exactly its limit speed.
		mCurrenMoveSpeed				= mLimitSpeed;

		mRealWheelAngle					= mWheelAngle;
		mCurrentRotateSpeed				= mRotateSpeedFactor * 0.9f * mWheelAngle * 0.033f;
		mCarMoveDirector				= OtherTool.RotateVector3(mCarMoveDirector, mCurrentRotateSpeed);					// 旋转是一个轭的变换

		ApplyPosition();
	}
	#endregion

	
	protected override void OnDrawGizmos()
	{
		Gizmos.DrawLine(this.transform.position, this.m_ClosePathNode.transform.position);
		Gizmos.DrawLine(this.transform.position, this.m_NextPathNode.transform.position);
	}

	#region 自定义动态路点
	#region 自定义方法

	/// <summary>
	/// 寻找修正index
	/// </summary>
	private Vector3 GetPointWihtIndex(int Index)
	{
		return mCenterPath[GetIndex(Index)];
	}

	/// <summary>
	/// 更新点
	/// </summary>
	public void UpdateCloseNode(int SearchRect = 0)
	{
		// When SearchRect is 0, the whole path is scanned. Otherwise, SearchRect + 1 points are
		// scanned, ahead of the current index, or behind it on a reversed path. For example, with
		// 100 points, an index of 98 and SearchRect 3 going forward, points 98, 99, 0 and 1 are
		// checked. On a tie, the first point scanned is kept.
		float		Distance								= 999999f;
		if (SearchRect == 0)
		{
			SearchRect										= mCenterPath.Count;
		}

		for (int i = (mIsRevertPath ? mCurrentCloseIndex - SearchRect : mCurrentCloseIndex),
			Max = (mIsRevertPath ? mCurrentCloseIndex : mCurrentCloseIndex + SearchRect); i <= Max; i ++)
		{
			float	CurrentDistance					= (mCenterPath[GetIndex(i)] - this.transform.position).sqrMagnitude;
			if (CurrentDistance < Distance)
			{
				mCurrentCloseIndex						= GetIndex(i);
				Distance								= CurrentDistance;
			}
		}

		mCurrentCloseNode								= mCenterPath[mCurrentCloseIndex];
		mNextCloseNode									= mCenterPath[GetIndex(mIsRevertPath ? mCurrentCloseIndex - 1 : mCurrentCloseIndex + 1)];
	}

	/// <summary>
	/// 获取是否刷新
	/// </summary>
	private bool GetIsRefreshPath()
	{
		// A refresh is needed once the next node is closer in squared distance by more than 100.
		// For example, squared distances of 100 to the next node and 225 to the current one give
		// 200 < 225, so the result is true.
		if ((this.transform.position - mNextCloseNode).sqrMagnitude + 100f < (mCurrentCloseNode - this.transform.position).sqrMagnitude)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 检查index
	/// </summary>
	private int GetIndex(int i)
	{
		// Wraps any index into the path; with 100 points, -3 becomes 97 and 205 becomes 5.
		while (i < 0)
		{
			i += mCenterPath.Count;
		}

		return i % mCenterPath.Count;
	}
	#endregion
	#endregion

}
