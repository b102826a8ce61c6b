/*
 * Shared base for the buy-time panels. ShowUI takes the GameCarPlayer from the sender, stores its
 * buy count and fills the reward slots from the list a subclass returns, adding any extra count
 * the subclass reports for each item. TimeOut hides the panel, resumes the fight and reports
 * success or failure with the seconds to add. The next-level lookup finds the config entry for the
 * current scene, rule type and score, then requests the entry after it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMainGameTimeOver_Base : UIBase
{
	public UILabel mTimeLabel;
	protected int PlayerBuyCount;
	protected GameCarPlayer m_Player;

	public UILabel mRankNumberLabel;

	public GameObject[] mItemList;
	public UITexture[] mItemSpriteList;
	public UILabel[] mItemCountList;
	public UILabel[] mItemTitleList;
	protected float mTargetScore = 0;
	/// <summary>
	/// 显示界面
	/// </summary>
	/// <param name="pSender"></param>
	public override void ShowUI(object pSender)
	{
		// The sender must be a GameCarPlayer, since the cast throws otherwise; the buy count is
		// stored before InitRewardItem reads the reward list by it.
		m_Player = (GameCarPlayer)pSender;
		PlayerBuyCount = m_Player.mBuyTimeCount;
		base.ShowUI(pSender);
		InitRewardItem(PlayerBuyCount);
	}

	protected void TimeOut(bool IsSuccess, int TargetTime)
	{
		// The panel hides itself by its GameObject name before the fight resumes.
		SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE);
		SendEvent(IsSuccess ? GameEvent.FightingEvent.EVENT_FIGHT_BUY_TIME_SUCCESS : GameEvent.FightingEvent.EVENT_FIGHT_BUY_TIME_FAILED, TargetTime);
	}
	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	public virtual int GetTargetExternCount(uint ItemID)
	{
		return 0;
	}

	protected virtual List<StructBuyTimeReward> GetRewardList()
	{
		return null;
	}

	public virtual void ClickClose()
	{
	}

	protected List<StructBuyTimeRewardItemInfo> GetBuyTimeRewardItemList(int BuyTimeCount)
	{
		List<StructBuyTimeReward> mTimeReward = GetRewardList();

		// A count of 0 or less, or one above the list length, gives null; otherwise the list is
		// read from the end, so with three entries a count of 3 reads index 0 and a count of 1
		// reads index 2.
		if (mTimeReward == null || BuyTimeCount <= 0 || BuyTimeCount > mTimeReward.Count)
		{
			return null;
		}
		return mTimeReward[mTimeReward.Count - BuyTimeCount].mRewardInfo;
	}

	protected void InitRewardItem(int BuyCount)
	{
		List<StructBuyTimeRewardItemInfo> mTempList = GetBuyTimeRewardItemList(BuyCount);
		if (mTempList == null)
		{
			// With no reward list, ItemID 0 hides the first two slots.
			SetIsShowReward(0, 0, 0);
			SetIsShowReward(1, 0, 0);
			return;
		}

		// Slots past the reward count are left unchanged, and rewards past the slot count are
		// skipped by SetIsShowReward.
		for (int i = 0; i < mTempList.Count; i++)
		{
			SetIsShowReward(i, mTempList[i].GetItemID(), mTempList[i].GetItemCount());
		}
	}

	protected void SetIsShowReward(int Index, uint ItemID, uint ItemCount)
	{
		if (Index >= mItemList.Length)
		{
			return;
		}
		if (ItemID != 0)
		{
			mItemList[Index].SetActive(true);
			mItemSpriteList[Index].mainTexture = ResourcesManager.Singleton().LoadIconItemTexture(ItemID.ToString(), true);
			mItemCountList[Index].enabled = true;
			// The shown count is the configured count plus the subclass's extra: 50 plus an extra
			// 20 shows 70.
			mItemCountList[Index].text = (ItemCount + GetTargetExternCount(ItemID)).ToString();

			// Item IDs 3 and 4 get fixed titles; other IDs take their name from the item config.
			if (ItemID == 3)
			{
				mItemTitleList[Index].text = "钻石";
			}
			else if (ItemID == 4)
			{
				mItemTitleList[Index].text = "金币";
			}
			else
			{
				mItemTitleList[Index].text = DataConfigItem.Singleton().getItemConfigInfo(ItemID).Name;
			}
		}
		else
		{
			mItemList[Index].SetActive(false);
		}
	}

	protected virtual InstanceRewardConfigInfo GetNextLevelReward()
	{
		return null;
	}

	protected InstanceRewardConfigInfo GetNextLevelReward(uint RuleType, uint TargetScore)
	{
		InstanceRewardConfigInfo mTempInfo = DataConfigInstanceReward.Singleton().getRewardInfo(GameSceneManager.Singleton().mCurrentLevel.m_MainType, GameSceneManager.Singleton().mCurrentLevel.m_SubType, RuleType, TargetScore);
		// Returns null when no entry matches the scene, rule type and score; otherwise it passes
		// the matched ID and 1 to GetNextLevelReward.
		if (mTempInfo == null)
		{
			return null;
		}
		return DataConfigInstanceReward.Singleton().GetNextLevelReward(mTempInfo.ID, 1);
	}

	/// <summary>
	/// Empty by default; the common panel calls it on a successful buy, and the distance and drift
	/// panels override it.
	/// </summary>
	public virtual void SetTargetScore(int CurrentBuyCount)
	{
		
	}
}
