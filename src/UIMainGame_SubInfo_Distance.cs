/*
 * Shows, each frame until the player is over, the distance from the tracked player to the next
 * prop as reported by GameSceneTimerManager.
 */
using UnityEngine;

/// <summary>
/// 显示与达到目前道具的距离
/// </summary>

public class UIMainGame_SubInfo_Distance : MonoBehaviour 
{
    public UILabel mDistanceLabel;

    private GameCarPlayer m_TargetPlayer;

    /// <summary>
    /// 初始化需要究竟跟踪谁
    /// </summary>
    public void Init(GameCarPlayer TargetPlayer)
    {
        m_TargetPlayer = TargetPlayer;
    }

    /// <summary>
    /// 每帧检测，让其与达到道具的距离
    /// </summary>
    void Update()
    {
        if (m_TargetPlayer == null || m_TargetPlayer.m_IsOver)
        {
            return;
        }

        // The distance is truncated, not rounded, to a whole number before "m" is added.
        mDistanceLabel.text = (int)GameSceneTimerManager.Singleton().GetNextPropsToCarDistance(m_TargetPlayer) + "m";
    }
}
