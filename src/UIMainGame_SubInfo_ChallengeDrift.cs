/*
 * Shows the drift target set at Init and the player's current drift distance, refreshed every
 * frame.
 */
using UnityEngine;

/// <summary>
/// 显示漂移模式的UI
/// </summary>

public class UIMainGame_SubInfo_ChallengeDrift : Controller
{
    // 漂移距离，文本
    public UILabel mDriftLabel;

    // 要达到的漂移距离
    public UILabel mChallengeDistanceLabel;

    private GameCarPlayer m_TargetPlayer;

    public void Init(GameCarPlayer TargetPlayer, int ChallengeScore)
    {
        m_TargetPlayer = TargetPlayer;
        mChallengeDistanceLabel.text = ChallengeScore.ToString() + "m";
    }

    /// <summary>
    /// 逻辑代码，每帧监控漂移距离
    /// </summary>
    void Update()
    {
        if (m_TargetPlayer == null)
        {
            return;
        }
        // There is no game-over check, so the label keeps following the player; the cast
        // truncates, so 37.9 shows as 37m.
        mDriftLabel.text = (int)m_TargetPlayer.mCurrentDriftDistance + "m";
    }
}
