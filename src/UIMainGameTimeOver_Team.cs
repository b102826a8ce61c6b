/*
 * Fills the hooks of the shared out-of-time panel for team races scored by move distance. It
 * supplies the price and time amount from the Team_Distance tables at slot 2 - PlayerBuyCount.
 * Messages and targets come from the next reward config, looked up with the current distance. Both
 * message builders also set mTargetScore, and SetTargetScore passes that reward's first value to
 * the scene along with 3 - CurrentBuyCount.
 */
using System.Collections.Generic;
using zenvodor.app.shop;
using static zenvodor.protocol.c2ss;
using UnityEngine;

/// <summary>
/// 小队赛时间耗光UI
/// </summary>
public class UIMainGameTimeOver_Team : UIMainGameCommonTimeOver
{
    /// <summary>
    /// 获取时间的花费
    /// </summary>
    /// <returns></returns>
    public override int GetTimePrice()
    {
        // PlayerBuyCount 2 reads slot 0; the value is cast to int for the base class.
        return (int)DataConfigGame.Team_Distance_Time_Price[2 - PlayerBuyCount];
    }

    
    /// <summary>
    /// 获取时间的增加
    /// </summary>
    /// <returns></returns>
    public override int GetTimeAdd()
    {
        return (int)DataConfigGame.Team_Distance_Time_Add[2 - PlayerBuyCount];
    }

    /// <summary>
    /// 得到当前成绩
    /// </summary>
    /// <returns></returns>
    public override string GetCurrentScoreMessage()
    {
        InstanceRewardConfigInfo rewardInfo = GetNextLevelReward();
        // mTargetScore is set as a side effect of building the message.
        mTargetScore = rewardInfo.Function_Value[0];
        // Classic_01 gets the distance and the remainder, e.g. target 3000 and distance 2450.7
        // give 2450 and 550.
        return string.Format(Localization.Get("Classic_01"), (int)m_Player.mCurrentMoveDistance, rewardInfo.Function_Value[0] - (int)m_Player.mCurrentMoveDistance);
    }

    /// <summary>
    /// 获取奖励目标 
    /// </summary>
    /// <returns></returns>
    public override string GetTargetScoreMessage()
    {
        InstanceRewardConfigInfo rewardInfo = GetNextLevelReward();
        mTargetScore = rewardInfo.Function_Value[0];
        // The colours alternate: text colour, number colour for the metres left, then text colour
        // again.
        return OtherTool.ConvertColorToNGUIColor(InfoLabelTxtrolor) +  "  再行驶 " + OtherTool.ConvertColorToNGUIColor(InfoLabelNumberolor) + (rewardInfo.Function_Value[0] - (int)m_Player.mCurrentMoveDistance).ToString() + OtherTool.ConvertColorToNGUIColor(InfoLabelTxtrolor) + " 米可获得";
    }

    /// <summary>
    /// 获取购买后退出游戏奖励
    /// </summary>
    protected override List<StructBuyTimeReward> GetRewardList()
    {
        return DataConfigGame.TeamBuyTimeDistanceRewardList;
    }

    /// <summary>
    /// 获取目标配置表的外部获取个数
    /// </summary>
    /// <param name="ItemID"></param>
    public override int GetTargetExternCount(uint ItemID)
    {
       // Returns 0 for every item ID.
       return 0;
    }

    /// <summary>
    /// 设置目标分数
    /// </summary>
    /// <param name="CurrentBuyCount"></param>
    public override void SetTargetScore(int CurrentBuyCount)
    {
        (GameSceneManager.Singleton().mCurrentLevel as GameSceneMainGame).SetTimeScore(3 - CurrentBuyCount, 0 , GetNextLevelReward().Function_Value[0]);
    }


    /// <summary>
    /// 获取获胜关卡需要的奖励配置表
    /// </summary>
    /// <returns></returns>
    protected override InstanceRewardConfigInfo GetNextLevelReward()
    {
        // Passes 1 and the move distance, truncated to uint, to the base lookup.
        return GetNextLevelReward(1 , (uint)m_Player.mCurrentMoveDistance);
    }
}
