/*
 * Shows the player's weighted nitro count each frame once Init supplies a player.
 */
using UnityEngine;

/// <summary>
/// 显示氮气赛的UI
/// </summary>

public class UIMainGame_SubInfo_ShootNo2 : MonoBehaviour 
{
    // 最终获得最大的一次氮气数值
    public UILabel mNo2ScoreLabel;

    private GameCarPlayer m_TargetPlayer;

    /// <summary>
    /// 逻辑代码，最终获得最大的一次氮气数值
    /// </summary>
    void Update()
    {
        if (m_TargetPlayer == null)
        {
            return;
        }
        // Each multiplier's count is weighted by its level; for example, 2, 1 and 1 uses give 2 +
        // 2 + 3 = 7, and the sum is computed before the text is appended.
        mNo2ScoreLabel.text = m_TargetPlayer.mCurrentNo2Times_1 + m_TargetPlayer.mCurrentNo2Times_2 * 2 + m_TargetPlayer.mCurrentNo2Times_3 * 3 + " 次";
    }

    /// <summary>
    /// 初始化，需要检索谁的氮气次数倍数
    /// </summary>
    public void Init(GameCarPlayer TargetPlayer)
    {
        m_TargetPlayer = TargetPlayer;
    }
}
