/*
 * Starts the title animation, the AudioSource sound and the background tween immediately, then
 * calls the stored callback 0.8 s later.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 游戏单局开始表现
/// </summary>
public class UINormalResult_StartAni : MonoBehaviour
{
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
    public void SetShowAni(RegistFunction Callback)
    {
        this.m_Callback = Callback;

        m_TitleAni.enabled = true;
        GetComponent<AudioSource>().Play();

        m_BackObject.PlayForward();
        // Only WaitTitleShowOver is started here, so there is no 0.1 s title delay in this
        // sequence.
        StartCoroutine(WaitTitleShowOver());
    }


    public IEnumerator WaitShowTitleAni()
    {
        yield return new WaitForSeconds(0.1f);
    }

    public IEnumerator WaitTitleShowOver()
    {
        yield return new WaitForSeconds(0.8f);

        this.m_Callback(null);
    }
}
