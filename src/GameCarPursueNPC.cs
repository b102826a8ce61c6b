/*
 * Drives an NPC car along a looped list of center-path points. InitCar stores the path, the main
 * player and the limits and finds the closest point with a full search. Each frame UpdateCar
 * steers toward the point three indices behind, moves the closest point forward when the next one
 * is clearly nearer and drives at mLimitSpeed. Speed stays at 165 after a main-character switch
 * and, from game start, follows the main player's HP-based decay times this car's max speed; the
 * object deactivates when the game ends.
 */
using UnityEngine;

using System.Collections.Generic;
using static GameEvent;

public class GameCarPursueNPC : GameCarNPCCollider {

	public float mCheckDistance;
	private Transform mMainCharacter;
	private bool mIsRevertPath;

	protected GameCarPlayer m_MainPlayer;
	protected GameCarPursue m_Father;
	private GameSceneCenterPathManager m_PathManager;
	private List<Vector3> mCenterPath;

	private bool IsDynimicLimitSpeed;
	private int mRefreshCount;
	private Vector3 Pos;
	private bool mIsOut;

	private Vector3 mCurrentCloseNode;
	private Vector3 mNextCloseNode;
	private int mCurrentCloseIndex;


	protected override void Awake()
	{
		base.Awake();
		m_CarType = ECarType.NPC;
		mIsRefreshRank = true;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		RegistListen(FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenSwitchCar);
		RegistListen(FightingEvent.EVENT_FIGHT_GAME_START, OnListenStartGame);
		RegistListen(FightingEvent.EVENT_FIGHT_GAME_END, OnListenGameEnd);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		UnRegistListen(FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenSwitchCar);
		UnRegistListen(FightingEvent.EVENT_FIGHT_GAME_START, OnListenStartGame);
		UnRegistListen(FightingEvent.EVENT_FIGHT_GAME_END, OnListenGameEnd);
	}

	private object OnListenSwitchCar(object pSender)
	{
		m_MainPlayer = (GameCarPlayer)pSender;
		mMainCharacter = m_MainPlayer.transform;
		
		mLimitSpeed = 165;
		IsDynimicLimitSpeed = false;
		return null;
	}

	protected override object OnListenStartGame(object pSender)
	{
		base.OnListenStartGame(pSender);
		mLimitSpeed = mParameter.GetMaxSpeed();
		IsDynimicLimitSpeed = true;
		return null;
	}

	private object OnListenGameEnd(object pSender)
	{
		mCurrentGameObject.SetActive(false);
		return null;
	}

	public void InitCar(GameCarPlayer TargetPlayer, List<Vector3> CenterPath, bool IsRevertPath, Transform Player, int LimitSpeed, uint ID, DataCarInfo Info, uint LimitLap, float LimitTime, bool FullSpeed)
	{
		InitPathNode();
		mMainCharacter = Player;
		mLimitSpeed = LimitSpeed;
		m_MainPlayer = TargetPlayer;
		// Adds 9999 to the given time limit.
		mCurrentLimitTimer = LimitTime + 9999;
		mCurrentLimitLap = LimitLap;
		mIsFullSpeed = false;
		// The path is walked in descending index order from here on.
		mIsRevertPath = true;
		mParameter.InitWithConfig(ID, Info, 0, 1f, true);
		InitCarMesh(mParameter.m_Info.PrefabLow, string.Empty);
		SetActiveDestroy();

		mCenterPath = CenterPath;
		m_PathManager = GameSceneCenterPathManager.Singleton();
		// SearchRect is 0 here, so the whole path is searched.
		UpdateCloseNode();
		// Random.Range on ints excludes the max, so the distance-check frame is 0 to 3 and the out
		// factor 0 to 2.
		FixHeightFrame = Random.Range(0, 4);
		FixOutPosFactor = Random.Range(0, 3);
		FixHeightFactor = 4;
	}

	public override void Start()
	{
		base.Start();
		LastPos = mCurrentTransform.position;
	}

	private void UpdateDistance()
	{
		float SqrDistance = (mCurrentTransform.position - mMainCharacter.position).sqrMagnitude;
		if (!m_IsDestroy && SqrDistance > mCheckDistance * 1.3f && !mIsOut)
		{
		}
	}
     
	protected override void Update()
	{
		if (Time.timeScale < 0.05f || m_IsStop)
		{
			return;
		}
		// The distance check runs every fourth frame, offset per car by FixHeightFrame.
		if (Time.frameCount % 4 == FixHeightFrame)
		{
			UpdateDistance();
		}

		TestPathNode();
		
		UpdateCar(Time.deltaTime);
		base.Update();
	}

	protected override void UpdateCar(float DeltaTime)
	{

		if (IsDynimicLimitSpeed)
		{
			// A decay of 0.8 and a max speed of 200 give a limit of 160.
			mLimitSpeed = m_MainPlayer.GetSpeedDecayWithHP() * mParameter.GetMaxSpeed();
		}
		float ActiveAngle = OtherTool.GetAngle(OtherTool.ConvertVector3To2(transform.forward), OtherTool.ConvertVector3To2(GetPointWihtIndex(mIsRevertPath ? mCurrentCloseIndex - 3 : mCurrentCloseIndex + 3) - m_CurrentTransform.position));

		SetWheelAngle(ActiveAngle);

		if (GetIsRefreshPath())
		{
			// Only a short window of 3 points next to the current index is searched here.
			UpdateCloseNode(3);
		}

		mCurrenMoveSpeed = mLimitSpeed;
		mRealWheelAngle = mWheelAngle;
		// Turns the move direction by a fraction of the wheel angle each frame, scaled by
		// mRotateSpeedFactor.
		mCurrentRotateSpeed = mRotateSpeedFactor * 0.9f * mWheelAngle * 0.033f;
		mCarMoveDirector = OtherTool.RotateVector3(mCarMoveDirector, mCurrentRotateSpeed);

		SetWheelMove(mCurrenMoveSpeed);
		ApplyPosition();

	}

	protected override void OnDrawGizmos()
	{
		Gizmos.DrawLine(transform.position, mCurrentCloseNode);
		Gizmos.DrawLine(transform.position, GetPointWihtIndex(mIsRevertPath ? mCurrentCloseIndex - 3 : mCurrentCloseIndex + 3));
	}

	private Vector3 GetPointWihtIndex(int Index)
	{
		return mCenterPath[GetIndex(Index)];
	}

	public void UpdateCloseNode(int SearchRect = 0)
	{
		float mSqrDis = 999999f;
		if (SearchRect == 0)
		{
			SearchRect = mCenterPath.Count;
		}

		// Reversed, the window runs from current minus SearchRect up to current; otherwise from
		// current to current plus SearchRect. With 100 points, index 1 and SearchRect 3, it checks
		// -2..1, which GetIndex maps to 98, 99, 0 and 1.
		int mBeginIndex = mIsRevertPath ? mCurrentCloseIndex - SearchRect : mCurrentCloseIndex;
		SearchRect = mIsRevertPath ? mCurrentCloseIndex : mCurrentCloseIndex + SearchRect;

		for(int i = mBeginIndex; i <= SearchRect; i++)
		{
			float mCurrentSqrDis = (mCenterPath[GetIndex(i)] - transform.position).sqrMagnitude;
			if(mCurrentSqrDis < mSqrDis)
			{
				mCurrentCloseIndex = GetIndex(i);
				mSqrDis = mCurrentSqrDis;
			}
		}
		mCurrentCloseNode = mCenterPath[mCurrentCloseIndex];
		// The next node is one step in the travel direction, wrapped.
		mNextCloseNode = mCenterPath[GetIndex(mIsRevertPath ? mCurrentCloseIndex - 1 : mCurrentCloseIndex + 1)];
	}

	private bool GetIsRefreshPath()
	{
		// Refreshes only when the next node is nearer by more than 100 in squared distance.
		if ((transform.position - mNextCloseNode).sqrMagnitude + 100 < (mCurrentCloseNode - transform.position).sqrMagnitude)
		{
			return true;
		}
		return false;
	}

	private int GetIndex(int i)
	{
		// Wraps any index into range: with 100 points, -3 gives 97 and 103 gives 3.
		while (i < 0)
		{
			i += mCenterPath.Count;
		}
		return i % mCenterPath.Count;
	}


}
