/*
 * After level init for main types 7 or 16, creates one rank item for each car other than the
 * player. Each item is parented under this transform and started from mInitTargetNode's local
 * position; the items then track their own ranks. Items are only added to mItemList and never
 * reused, so each qualifying init adds a new set.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMainGame_Component_PVP_Rank : Controller
{
	public Transform mSmallMap;

	public Vector3 mSmallMapPVPPos;

	public Transform mInitTargetNode;

	public GameObject m_PVPRankItemPrefab;

	private List<UIMainGame_Component_PVP_Rank_Item> mItemList = new List<UIMainGame_Component_PVP_Rank_Item>();

	private void OnEnable()
	{
		RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
	}

	private void OnDisable()
	{
		UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
	}

	private object OnHandleInitLevelFinish(object pSender)
	{
		if (GameSceneManager.Singleton().mCurrentLevel.m_MainType == 7 || GameSceneManager.Singleton().mCurrentLevel.m_MainType == 16)
		{
			InitPVPRank();
		}
		return null;
	}

	public void InitPVPRank()
	{
		InitTargetRank();
	}

	private void InitTargetRank()
	{
		// The cast requires the current level to be a GameSceneMainGame, otherwise
		// InvalidCastException.
		GameSceneMainGame gameSceneMainGame = (GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel;
		for (int i = 0; i < gameSceneMainGame.m_GameCarList.Count; i++)
		{
			// The player is skipped, so a list of n cars yields n − 1 items.
			if (!(gameSceneMainGame.m_GameCarList[i] == gameSceneMainGame.m_GameCarPlayer))
			{
				UIMainGame_Component_PVP_Rank_Item component = (Object.Instantiate(m_PVPRankItemPrefab) as GameObject).GetComponent<UIMainGame_Component_PVP_Rank_Item>();
				OtherTool.FixTransformParent(base.transform, component.transform);
				component.InitWithTarget(gameSceneMainGame.m_GameCarPlayer, gameSceneMainGame.m_GameCarList[i], mInitTargetNode.localPosition);
				mItemList.Add(component);
			}
		}
	}

	private void InitSmallMapPos()
	{
		mSmallMap.localPosition = mSmallMapPVPPos;
	}
}
