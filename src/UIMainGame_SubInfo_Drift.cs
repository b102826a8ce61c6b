/*
 * Shows the tracked player's current drift distance as a truncated whole number, refreshed every
 * frame once Init supplies a player, with no game-over check.
 */
using UnityEngine;

/// <summary>
/// 显示属性为甩尾的UI
/// </summary>

public class UIMainGame_SubInfo_Drift : Controller 
{
    // 开始漂移到至今为止的距离
    public UILabel mDriftLabel;

    private GameCarPlayer m_TargetPlayer;

    public void Init(GameCarPlayer TargetPlayer)
    {
        m_TargetPlayer = TargetPlayer;
    }

    /// <summary>
    /// 逻辑代码，每一帧针对漂移距离
    /// </summary>
    void Update()
    {
        if (m_TargetPlayer == null)
        {
            return;
        }
        mDriftLabel.text = (int)m_TargetPlayer.mCurrentDriftDistance + "m";
    }
}
