/*
 * Fills in the buy-time panel for drift runs. It keeps the shape of the distance panel but reads
 * the drift config arrays and the player's drift distance. Every score method goes through
 * GetNextLevelReward with rule type 2, so each of them expects a non-null reward.
 */
using System.Collections.Generic;

public class UIMainGameCommonTimeOver_Drift : UIMainGameCommonTimeOver
{
	public override int GetTimePrice()
	{
		return (int)DataConfigGame.MadMan_Drift_Time_Price[2 - PlayerBuyCount];
	}

	public override int GetTimeAdd()
	{
		return (int)DataConfigGame.MadMan_Drift_Time_Add[2 - PlayerBuyCount];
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
		
		// The drift distance is truncated before subtracting: 412.9 against a target of 500 gives
		// 412 and 88.
		return string.Format(Localization.Get("Classic_03", true), (int)m_Player.mCurrentDriftDistance, mSelectedInfo.Function_Value[0] - (int)m_Player.mCurrentDriftDistance);
	}

	/// <summary>
	/// 获取目标分数总表
	/// </summary>
	/// <returns></returns>
	public override string GetTargetScoreMessage()
	{
		InstanceRewardConfigInfo mSelectedInfo = GetNextLevelReward();
		mTargetScore = mSelectedInfo.Function_Value[0];
		// This text uses the drift distance, the same as
		// GetCurrentScoreMessage.
		return OtherTool.ConvertColorToNGUIColor(InfoLabelTxtrolor) + "  再行驶 " + OtherTool.ConvertColorToNGUIColor(InfoLabelNumberolor) + (mSelectedInfo.Function_Value[0] - (int)m_Player.mCurrentDriftDistance) + OtherTool.ConvertColorToNGUIColor(InfoLabelTxtrolor) + " 米可获得";
	}

	protected override List<StructBuyTimeReward> GetRewardList()
	{
		return DataConfigGame.MadManBuyTimeDriftRewardList;
	}
	public override int GetTargetExternCount(uint ItemID)
	{
		// Returns the RewardValue paired with the first RewardID equal to ItemID, or 0 when none
		// match; the base adds it to the shown item count.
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
	/// Same call as the distance panel, except the second argument is 2; with a buy count of 1 the
	/// first argument is 2.
	/// </summary>
	public override void SetTargetScore(int CurrentBuyCount)
	{
		((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).SetTimeScore(3 - CurrentBuyCount, 2, GetNextLevelReward().Function_Value[0]);
	}

	protected override InstanceRewardConfigInfo GetNextLevelReward()
	{
		// Rule type 2 and the truncated drift distance select the current reward entry.
		return GetNextLevelReward(2, (uint)m_Player.mCurrentDriftDistance);
	}
}
