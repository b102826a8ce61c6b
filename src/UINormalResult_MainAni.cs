/*
 * Slides the left info panel and right reward list in, plays the rank sound and calls the stored
 * callback after the given delay.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 游戏单局主界面动画
/// </summary>
public class UINormalResult_MainAni : MonoBehaviour {
    /// <summary>
    /// 左侧信息栏播放列表
    /// </summary>
    public TweenPosition m_LeftInfoAction;

    /// <summary>
    /// 右侧列表播放列表
    /// </summary>
    public TweenPosition m_RightRewardAction;

    /// <summary>
    /// 播放完动画回调
    /// </summary>
    private RegistFunction m_Callback;


    public void SetShowAni(float DelayTime, RegistFunction Callback) {
        m_LeftInfoAction.PlayForward();
        m_RightRewardAction.PlayForward();

        SoundManager.Singleton().m_SoundEffect.Play("UIResultRank");

        this.m_Callback = Callback;
        // The callback time comes only from DelayTime, not from when the two tweens finish; the
        // callback must be non-null.
        StartCoroutine(WaitAniOver(DelayTime));
    }


    private IEnumerator WaitAniOver(float DelayTime) {
        yield return new WaitForSeconds(DelayTime);

        m_Callback(null);
    }
}
