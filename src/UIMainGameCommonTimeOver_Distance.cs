/*
 * Fills in the buy-time panel for distance runs. The price and added seconds come from the
 * distance config arrays, indexed by 2 - PlayerBuyCount, and the score texts compare the player's
 * move distance with the first Function_Value of the next reward level. Every score method goes
 * through GetNextLevelReward, which passes rule type 1 and the current distance to the base
 * lookup, so each of them expects a non-null reward.
 */
using System.Collections.Generic;

public class UIMainGameCommonTimeOver_Distance : UIMainGameCommonTimeOver
{
	public override int GetTimePrice()
	{
		return (int)DataConfigGame.MadMan_Distance_Time_Price[2 - PlayerBuyCount];
	}

	public override int GetTimeAdd()
	{
		return (int)DataConfigGame.MadMan_Distance_Time_Add[2 - PlayerBuyCount];
	}

	/// <summary>
	/// 获取当前分数
	/// </summary>
	/// <returns></returns>
	public override string GetCurrentScoreMessage()
	{
		InstanceRewardConfigInfo mSelectedInfo = GetNextLevelReward();
		// Storing the target in mTargetScore is a side effect of building the message.
		mTargetScore = mSelectedInfo.Function_Value[0];
		// The distance is truncated before subtracting: a distance of 830.6 with a target of 1000
		// gives the values 830 and 170.
		return  string.Format(Localization.Get("Classic_01", true), (int)m_Player.mCurrentMoveDistance, mSelectedInfo.Function_Value[0] - (int)m_Player.mCurrentMoveDistance);
	}

	/// <summary>
	/// 获取目标分数总表
	/// </summary>
	/// <returns></returns>
	public override string GetTargetScoreMessage()
	{
		InstanceRewardConfigInfo mSelectedInfo = GetNextLevelReward();
		mTargetScore = mSelectedInfo.Function_Value[0];
		return OtherTool.ConvertColorToNGUIColor(InfoLabelTxtrolor) + "  再行驶 " + OtherTool.ConvertColorToNGUIColor(InfoLabelNumberolor) + (mSelectedInfo.Function_Value[0] - (int)m_Player.mCurrentMoveDistance) + OtherTool.ConvertColorToNGUIColor(InfoLabelTxtrolor) + " 米可获得";
	}

	protected override List<StructBuyTimeReward> GetRewardList()
	{
		return DataConfigGame.MadManBuyTimeDistanceRewardList;
	}
	public override int GetTargetExternCount(uint ItemID)
	{
		// Returns the RewardValue paired with the first RewardID equal to ItemID, or 0 when none
		// match; the base adds this to the item count it shows.
		InstanceRewardConfigInfo mSelectedInfo = GetNextLevelReward();
		for (int i = 0; i < mSelectedInfo.RewardID.Length; i++)
		{
			if (mSelectedInfo.RewardID[i] == ItemID)
			{
				return (int)mSelectedInfo.RewardValue[i];
			}
		}

		return 0;
	}

	/// <summary>
	/// Passes 3 - CurrentBuyCount, the value 0 and the next level's target to the scene; with a buy
	/// count of 2 the first argument is 1, and the drift panel passes 2 where this passes 0.
	/// </summary>
	public override void SetTargetScore(int CurrentBuyCount)
	{
		((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).SetTimeScore(3 - CurrentBuyCount, 0,GetNextLevelReward().Function_Value[0]);
	}

	protected override InstanceRewardConfigInfo GetNextLevelReward()
	{
		// Rule type 1 and the truncated move distance select the current reward entry.
		return GetNextLevelReward(1, (uint)m_Player.mCurrentMoveDistance);
	}
}
