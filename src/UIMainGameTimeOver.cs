/*
 * Classic-distance version of the buy-time panel. It follows the same flow as the common panel,
 * but the price and added seconds come straight from the Classical_Distance config arrays. The
 * rank label compares the player's move distance with the level's rank list. ShowUI also shows the
 * current gold and the next reward. A successful market result resumes the run with the bought
 * seconds, and ClickClose resumes it with a failed-buy event.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMainGameTimeOver : UIMainGameTimeOver_Base
{
	public UILabel mMoneyLabel_1;
	public UILabel mMoneyLabel_2;
	public UILabel mInfoLabel_1;
	public UILabel mInfoLabel_2;
	public UILabel mLoseLabel;
	public UIButton mBuyButton;
	public UILabel mCostLabel;
	public UISprite mCostType;
	float mTimer;
	float mShowTime;
	public int[] MoneyType;
	public int[] Money;

	public float mLoseTime = 10;
	public Color LoseLabelNumberolor;
	public Color LoseLabelTxtColor;
	public Color InfoLabelNumberolor;
	public Color InfoLabelTxtrolor;
	public Color RankLabelNumberolor;
	public Color RankLabelTxtrolor;
	bool IsClick = false;
	protected override void OnEnable()
	{
		base.OnEnable();
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyTimeSuccess);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyTimeSuccess);
	}

	public override void ShowUI(object pSender)
	{
		base.ShowUI(pSender);

		// Indexed by 2 - PlayerBuyCount, like the price and time arrays below.
		mCostType.spriteName = "UIMainGameTimeOver_Icon_" + MoneyType[2 - PlayerBuyCount];

		mCostLabel.text = DataConfigGame.Classical_Distance_Time_Price[2 - PlayerBuyCount].ToString();
		mTimeLabel.text = "再跑" + DataConfigGame.Classical_Distance_Time_Add[2 - PlayerBuyCount].ToString() + "秒";
		// The button is disabled and greyed when the balance is below the configured price.
		if (!DataUserManager.Singleton().GetUserInfo().GetIsEnough((uint)MoneyType[2 - PlayerBuyCount], DataConfigGame.Classical_Distance_Time_Price[2 - PlayerBuyCount]))
		{
			mBuyButton.SetEnable(false);
			mBuyButton.tweenTarget.GetComponent<UISprite>().m_IsGray = true;
		}

		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP);
		mShowTime = Time.realtimeSinceStartup;
		mTimer = mLoseTime;

		LevelRankInfo mCurRankinfo = ((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).rankInfo;
		// A rank target is looked up only when a rank list exists, is non-empty and its first
		// entry is not the current user; otherwise the label shows the MadMan_01 text.
		if (mCurRankinfo != null && mCurRankinfo.m_RankDataList.Count > 0 && mCurRankinfo.m_RankDataList[0].char_idx != DataUserManager.Singleton().GetUserInfo().ID)
		{
			// A result of -1 means no rank target was found. The money labels below are then set as
			// on every other path.
			int Index = mCurRankinfo.GetRankWithValue(m_Player.mCurrentMoveDistance);
			if (Index == -1)
			{
				mRankNumberLabel.text = Localization.Get("MadMan_01", true);
			}
			else
			{
				RankItemInfo mInfo = mCurRankinfo.GetValueWithRank(Index);

				mRankNumberLabel.gameObject.SetActive(true);
				// mTargetScore is set only on this path.
				mTargetScore = mInfo.score;

				// When the target entry is the user's own, the text shows the gap to that best
				// score; otherwise it also shows the 1-based rank Index + 1.
				if (mInfo.char_idx == DataUserManager.Singleton().GetUserInfo().ID)
				{
					LogManager.Log("我的最好成绩：" + mInfo.score + " " + m_Player.mCurrentMoveDistance);
					// The difference is truncated: a score of 1200 against a distance of 950.4
					// shows 249.
					mRankNumberLabel.text = string.Format(Localization.Get("MadMan_06", true), (int)(mInfo.score - m_Player.mCurrentMoveDistance));
				}
				else
				{
					LogManager.Log("下一个别人的成绩：" + mInfo.score + " " + m_Player.mCurrentMoveDistance);
					mRankNumberLabel.text = string.Format(Localization.Get("MadMan_07", true), Index + 1, (int)(mInfo.score - m_Player.mCurrentMoveDistance));
				}
			}
		}
		else
		{
			mRankNumberLabel.text = Localization.Get("MadMan_01", true);
		}

		mMoneyLabel_1.text = ((uint)m_Player.mCurrentGold).ToString();
		// m_NextReward is read from the GameCarPlayer class, not from m_Player.
		mMoneyLabel_2.text = GameCarPlayer.m_NextReward.ToString();
	}

	object OnHandleBuyTimeSuccess(object pSender)
	{
		// Cleared on every market result, so a failed purchase can be retried.
		IsClick = false;


		zenvodor.protocol.ss2c.ShopHandleResult recv = pSender as zenvodor.protocol.ss2c.ShopHandleResult;
		zenvodor.app.shop.ShopError type = recv.err_type;
		switch (type)
		{
			case zenvodor.app.shop.ShopError.SHOPERROR_NONE:
				// PlayerBuyCount is the count captured in ShowUI, so the seconds added match the
				// label.
				TimeOut(true, (int)DataConfigGame.Classical_Distance_Time_Add[2 - PlayerBuyCount]);
				break;
			default:
				break;
		}
		return null;
	}

	public void ClickBuy()
	{
		if (IsClick)
		{
			return;
		}
		IsClick = true;

		mShowTime += 5;

		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_INSTANCE_BUY_ITEM, new zenvodor.protocol.c2ss.ReqInstanceBuyItem());
	}



	public override void ClickClose()
	{
		// Closing reports a failed buy, still passing the configured seconds for the current
		// count.
		TimeOut(false, (int)DataConfigGame.Classical_Distance_Time_Add[2 - PlayerBuyCount]);
	}

	protected override List<StructBuyTimeReward> GetRewardList()
	{
		// Same reward list as the common distance panel.
		return DataConfigGame.MadManBuyTimeDistanceRewardList;
	}
}
