/*
 * Shows the gold race's reward bonus once at Init, and the player's gold in the race every frame
 * until the player is over.
 */
using UnityEngine;

/// <summary>
/// 显示黄金比赛的UI
/// </summary>

public class UIMainGame_SubInfo_Golden : MonoBehaviour 
{
    // 显示金币的文本
    public UILabel mMoveLabel;

    private GameCarPlayer m_TargetPlayer;

    // 乘法百分比
    public UILabel mUpLabel;
    public GameObject mUpObject;

    /// <summary>
    /// 初始化，检索其黄金比赛的涨幅
    /// </summary>
    public void Init(GameCarPlayer TargetPlayer)
    {
        m_TargetPlayer = TargetPlayer;

        if (m_TargetPlayer.GetGoldRaceFactor() > 1d)
        {
            // A factor of 1.25 shows as +25%; a factor of 1 or below hides the bonus object
            // instead.
            mUpLabel.text = "+" + (m_TargetPlayer.GetGoldRaceFactor() - 1d) * 100d + "%";
        }
        else
        {
            mUpObject.SetActive(false);
        }
    }

    void Update()
    {
        if (m_TargetPlayer == null || m_TargetPlayer.m_IsOver)
        {
            return;
        }
        mMoveLabel.text = string.Format(Localization.Get("MainGame_UI_Sub_Gold"), m_TargetPlayer.GetCurrentGoldInGoldRace());
    }
}
