/*
 * Shows floating markers for cars ranked behind the player that trail within a set distance
 * window, keeping marker instances in a used list and a free list. The level-finish handler
 * captures the car list and whether the main type is 7. The main-character handler stores the
 * player and main type, hands the player to every used marker and turns refreshing on. Every third
 * frame Update shows markers for newly qualifying cars and hides those that leave the rank or
 * distance window. Game over hides markers and stops refreshing.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMainGame_Component_Other : Controller
{
	public GameObject mInfoPrefab;

	/// <summary>
	/// Upper bound on the player's lead over a car, in the units GetAllDistance returns, for a
	/// marker to appear; a shown marker is hidden only once the lead exceeds this plus 20.
	/// </summary>
	public float mCheckMaxDistance;

	/// <summary>
	/// Lower bound on the player's lead: a marker appears only above it and is hidden once the lead
	/// falls below it.
	/// </summary>
	public float mCheckMinDistance;

	private GameCarPlayer m_GameCarPlayer;

	private uint mMainGameType;

	/// <summary>
	/// Gate for Update: set when the main character is initialised and cleared at game over.
	/// </summary>
	private bool IsRefresh;

	private List<GameCarPathNode> m_GameCarList;

	private bool m_IsPVP;

	private List<UIMainGame_Component_Other_Info> mUseInfoList = new List<UIMainGame_Component_Other_Info>();

	private List<UIMainGame_Component_Other_Info> mFreeInfoList = new List<UIMainGame_Component_Other_Info>();

	/// <summary>
	/// Scratch list so markers are hidden after the scan of mUseInfoList, because HideInfo removes
	/// from that list and would shift indices mid-loop.
	/// </summary>
	private List<UIMainGame_Component_Other_Info> mTmpRemoveList = new List<UIMainGame_Component_Other_Info>();

	private void Start()
	{
		string text = string.Empty;
		foreach (uint key in DataConfigCar.Singleton().infoDic.Keys)
		{
			text += DataConfigCar.Singleton().infoDic[key].Name;
		}
		// GetFreeInfo returns the free-list head until it is moved to the used list, so each pass
		// here yields a fresh instance: the first pass instantiates, moves it, and the next pass
		// finds the free list empty again.
		for (int i = 0; i < 3; i++)
		{
			UIMainGame_Component_Other_Info uIMainGame_Component_Other_Info = GetFreeInfo();
			uIMainGame_Component_Other_Info.mNameLabel.text = text + "m";
			mFreeInfoList.Remove(uIMainGame_Component_Other_Info);
			mUseInfoList.Add(uIMainGame_Component_Other_Info);
		}
		// Hidden in reverse so removing from mUseInfoList does not shift indices still to be
		// visited; afterwards all three sit inactive in the free list.
		for (int num = 2; num >= 0; num--)
		{
			HideInfo(mUseInfoList[num]);
		}
	}

	public void SetDistanceToPlayer(float Distance, int Rank)
	{
		if (!(Distance > 0f) && !(Distance < -200f))
		{
		}
	}

	private void OnEnable()
	{
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnListenInitFinish);
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnListenInitMainCharacter);
		// The switch event reuses the init handler, so a change of main character rebinds every
		// used marker to the new player.
		RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenInitMainCharacter);
	}

	private void OnDisable()
	{
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnListenInitFinish);
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnListenInitMainCharacter);
		UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnListenInitMainCharacter);
	}

	private object OnListenInitMainCharacter(object pSender)
	{
		m_GameCarPlayer = (GameCarPlayer)pSender;
		mMainGameType = GameSceneManager.Singleton().mCurrentLevel.m_MainType;
		for (int i = 0; i < mUseInfoList.Count; i++)
		{
			mUseInfoList[i].InitWithPlayer(m_GameCarPlayer);
		}
		IsRefresh = true;
		return null;
	}

	private object OnListenGameOver(object pSender)
	{
		IsRefresh = false;
		int num = 0;
		// At most ten passes: if HideInfo keeps throwing for the first marker, the loop stops and
		// that marker stays in the used list.
		while (mUseInfoList.Count > 0)
		{
			num++;
			if (num > 10)
			{
				break;
			}
			try
			{
				HideInfo(mUseInfoList[0]);
			}
			catch (global::System.Exception arg)
			{
				Debug.LogError("Cant Hide OtherInfo:" + arg);
			}
		}
		return null;
	}

	private object OnListenInitFinish(object pSender)
	{
		// m_IsPVP decides whether markers show the car's user name or its configured name.
		m_IsPVP = GameSceneManager.Singleton().mCurrentLevel.m_MainType == 7;
		// The cast requires the current level to be a GameSceneMainGame; any other type throws
		// InvalidCastException.
		m_GameCarList = ((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_GameCarList;
		mCheckMaxDistance = mCheckMaxDistance;
		mCheckMinDistance = mCheckMinDistance;
		return null;
	}

	private void Update()
	{
		// Main type 5 gets no markers, and the modulo limits the work to every third frame.
		if (!IsRefresh || m_GameCarList == null || Time.frameCount % 3 != 0 || mMainGameType == 5)
		{
			return;
		}
		for (int i = 0; i < m_GameCarList.Count; i++)
		{
			// A car qualifies when it is not the player, ranks behind, has no marker yet, and
			// trails by a lead strictly between min and max, at most three places back. Example:
			// player 2nd, car 5th, lead 30, min 10, max 50 → shown; a 6th-place car fails.
			if (!(m_GameCarList[i] == m_GameCarPlayer) && m_GameCarList[i].mCurrentRankNumber > m_GameCarPlayer.mCurrentRankNumber && !GetIsContainsTarget(m_GameCarList[i]) && m_GameCarPlayer.GetAllDistance() - m_GameCarList[i].GetAllDistance() < mCheckMaxDistance && m_GameCarPlayer.GetAllDistance() - m_GameCarList[i].GetAllDistance() > mCheckMinDistance && m_GameCarList[i].mCurrentRankNumber - m_GameCarPlayer.mCurrentRankNumber <= 3)
			{
				ShowInfo(m_GameCarList[i]);
			}
		}
		for (int j = 0; j < mUseInfoList.Count; j++)
		{
			// The hide test reaches 20 past mCheckMaxDistance. A car whose lead sits in that band
			// keeps an existing marker but does not get a new one.
			if (mUseInfoList[j].mTarget.mCurrentRankNumber <= m_GameCarPlayer.mCurrentRankNumber || m_GameCarPlayer.GetAllDistance() - mUseInfoList[j].mTarget.GetAllDistance() < mCheckMinDistance || m_GameCarPlayer.GetAllDistance() - mUseInfoList[j].mTarget.GetAllDistance() > mCheckMaxDistance + 20f || mUseInfoList[j].mTarget.mCurrentRankNumber - m_GameCarPlayer.mCurrentRankNumber > 3)
			{
				mTmpRemoveList.Add(mUseInfoList[j]);
			}
		}
		for (int k = 0; k < mTmpRemoveList.Count; k++)
		{
			HideInfo(mTmpRemoveList[k]);
		}
		mTmpRemoveList.Clear();
	}

	private bool GetIsContainsTarget(GameCarPathNode TargetCar)
	{
		for (int i = 0; i < mUseInfoList.Count; i++)
		{
			if (mUseInfoList[i].mTarget == TargetCar)
			{
				return true;
			}
		}
		return false;
	}

	private UIMainGame_Component_Other_Info ShowInfo(GameCarPathNode TargetCar)
	{
		// GetFreeInfo does not take the marker out of the free list, so it is moved here; the
		// Contains checks keep each marker in only one list.
		UIMainGame_Component_Other_Info freeInfo = GetFreeInfo();
		if (mFreeInfoList.Contains(freeInfo))
		{
			mFreeInfoList.Remove(freeInfo);
		}
		if (!mUseInfoList.Contains(freeInfo))
		{
			mUseInfoList.Add(freeInfo);
		}
		freeInfo.InitWithPlayer(m_GameCarPlayer);
		freeInfo.InitWithCar(TargetCar, m_IsPVP);
		freeInfo.gameObject.SetActive(true);
		// freeInfo has just been appended, so the last used element is freeInfo; its position
		// resets and its own Update eases it sideways from there.
		mUseInfoList[mUseInfoList.Count - 1].transform.localPosition = Vector3.zero;
		return freeInfo;
	}

	/// <summary>
	/// Returns the first free marker without removing it; when none is free, it instantiates one
	/// under this transform first. Callers must move the result themselves, or the next call
	/// returns the same marker.
	/// </summary>
	public UIMainGame_Component_Other_Info GetFreeInfo()
	{
		if (mFreeInfoList.Count > 0)
		{
			return mFreeInfoList[0];
		}
		UIMainGame_Component_Other_Info component = (Object.Instantiate(mInfoPrefab) as GameObject).GetComponent<UIMainGame_Component_Other_Info>();
		OtherTool.FixTransformParent(base.transform, component.transform);
		mFreeInfoList.Add(component);
		return mFreeInfoList[0];
	}

	/// <summary>
	/// A null Target is only removed from the used list; a live one is deactivated and added once
	/// to the free list.
	/// </summary>
	public void HideInfo(UIMainGame_Component_Other_Info Target)
	{
		if (mUseInfoList.Contains(Target))
		{
			mUseInfoList.Remove(Target);
		}
		if (!(Target == null))
		{
			Target.gameObject.SetActive(false);
			if (!mFreeInfoList.Contains(Target))
			{
				mFreeInfoList.Add(Target);
			}
		}
	}
}
