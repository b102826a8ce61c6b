/*
 * Supplies the No2 variant of the time-over panel: the purchase price and time bonus come from the
 * MadMan_No2 tables, while the target, the distance still missing and the extra reward items all
 * come from the next level reward looked up with the player's No2 score.
 */
using System.Collections.Generic;

/// <summary>
/// No2 mode, rule type 3. Its score comes from GetNo2Score.
/// </summary>
public class UIMainGameCommonTimeOver_No2 : UIMainGameCommonTimeOver
{
	public override int GetTimePrice()
	{
		// The table is read from its end: a PlayerBuyCount of 0 reads entry 2 and a PlayerBuyCount
		// of 2 reads entry 0, and GetTimeAdd below indexes its table the same way.
		return (int)DataConfigGame.MadMan_No2_Time_Price[2 - PlayerBuyCount];
	}

	public override int GetTimeAdd()
	{
		return (int)DataConfigGame.MadMan_No2_Time_Add[2 - PlayerBuyCount];
	}

	/// <summary>
	/// 获取当前分数
	/// </summary>
	/// <returns></returns>
	public override string GetCurrentScoreMessage()
	{
		InstanceRewardConfigInfo mSelectedInfo = GetNextLevelReward();
		// Both message methods also store the target in the inherited mTargetScore. The second
		// format argument is the distance still missing, e.g. a target of 5000 and a score of 3200
		// give 1800.
		mTargetScore = mSelectedInfo.Function_Value[0];
		return string.Format(Localization.Get("Classic_02", true), m_Player.GetNo2Score(), mSelectedInfo.Function_Value[0] - m_Player.GetNo2Score());
	}

	
	/// <summary>
	/// 获取目标分数总表
	/// </summary>
	/// <returns></returns>
	public override string GetTargetScoreMessage()
	{
		InstanceRewardConfigInfo mSelectedInfo = GetNextLevelReward();
		mTargetScore = mSelectedInfo.Function_Value[0];
		// This text uses the No2 score, the same as GetCurrentScoreMessage.
		return OtherTool.ConvertColorToNGUIColor(InfoLabelTxtrolor) + "  再行驶 " + OtherTool.ConvertColorToNGUIColor(InfoLabelNumberolor) + (mSelectedInfo.Function_Value[0] - m_Player.GetNo2Score()) + OtherTool.ConvertColorToNGUIColor(InfoLabelTxtrolor) + " 米可获得";
	}

	protected override List<StructBuyTimeReward> GetRewardList()
	{
		return DataConfigGame.MadManBuyTimeNo2RewardList;
	}

	public override int GetTargetExternCount(uint ItemID)
	{
		InstanceRewardConfigInfo mSelectedInfo = GetNextLevelReward();
		for (int i = 0; i < mSelectedInfo.RewardID.Length; i++)
		{
			// The first matching reward id wins, and an item that the next reward doesn't list
			// gives 0.
			if (mSelectedInfo.RewardID[i] == ItemID)
			{
				return (int)mSelectedInfo.RewardValue[i];
			}
		}

		return 0;
	}

	/// <summary>
	/// The first argument counts down as purchases rise, so a CurrentBuyCount of 1 passes 2.
	/// </summary>
	public override void SetTargetScore(int CurrentBuyCount)
	{
		((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).SetTimeScore(3 - CurrentBuyCount, 1, GetNextLevelReward().Function_Value[0]);
	}

	protected override InstanceRewardConfigInfo GetNextLevelReward()
	{
		return GetNextLevelReward(3, (uint)m_Player.GetNo2Score());
	}
}
