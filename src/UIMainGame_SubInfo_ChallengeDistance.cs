/*
 * Shows a distance challenge's target and the player's travelled distance in kilometres, refreshed
 * each frame until the player is over.
 */
using UnityEngine;

/// <summary>
/// 竞技场中的距离显示
/// </summary>

public class UIMainGame_SubInfo_ChallengeDistance : MonoBehaviour 
{
    // 当前的距离
    public UILabel mDistanceLabel;

    // 要到达达的距离
    public UILabel mChallengeDistanceLabel;

    // 移动的长度
    public UILabel mMoveLabel;

    private GameCarPlayer m_TargetPlayer;

    public void Init(GameCarPlayer TargetPlayer, int ChallengeScore)
    {
        m_TargetPlayer = TargetPlayer;
        mChallengeDistanceLabel.text = ChallengeScore.ToString() + "m";
    }

    void Update()
    {
        if (m_TargetPlayer == null || m_TargetPlayer.m_IsOver)
        {
            return;
        }
        
        // The distance is divided by 1000 and rounded to two decimals; for example, 12346 shows as
        // 12.35 km.
        mMoveLabel.text = "行驶 " + (float)System.Decimal.Round((decimal)(m_TargetPlayer.mCurrentMoveDistance / 1000f),2) + "km";
    }
}
