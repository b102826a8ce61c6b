/*
 * Plays the round-start effect: the background scale tween starts at once, the title sprite
 * animation and this object's AudioSource follow 0.1 s later, and the stored callback fires 0.8 s
 * after that, about 0.9 s after SetShowAni.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 游戏单局开始表现
/// </summary>
public class UIGameResult_StartAni : MonoBehaviour {
    /// <summary>
    /// 标题动画
    /// </summary>
    public UISpriteAnimation m_TitleAni;

    /// <summary>
    /// 背景动画节点
    /// </summary>
    public TweenScale m_BackObject;

    /// <summary>
    /// 回调
    /// </summary>
    private RegistFunction m_Callback;

    /// <summary>
    /// 播放开始界面动画
    /// </summary>
    public void SetShowAni(RegistFunction Callback) {
        this.m_Callback = Callback;
        m_BackObject.PlayForward();
        StartCoroutine(WaitShowTitleAni());
    }


    public IEnumerator WaitShowTitleAni() {
        yield return new WaitForSeconds(0.1f);

        m_TitleAni.enabled = true;
        GetComponent<AudioSource>().Play();
        StartCoroutine(WaitTitleShowOver());
    }

    public IEnumerator WaitTitleShowOver() {
        yield return new WaitForSeconds(0.8f);

        // Called without a null check, so SetShowAni must be given a callback.
        this.m_Callback(null);
    }
}
