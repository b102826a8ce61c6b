/*
 * Plays the result background's scale tween and a sound, then calls the given callback with null
 * after DelayTime seconds through a coroutine.
 */
using System.Collections;
using UnityEngine;

public class UIGameResult_MainAni : MonoBehaviour
{
    public TweenAlpha m_BackObject;

    public TweenScale m_BackScaleObject;

    RegistFunction m_Callback;

    public void SetShowAni(float DelayTime, RegistFunction Callback)
    {
        this.m_Callback = Callback;
        this.m_BackScaleObject.PlayForward();
        SoundManager.Singleton().m_SoundEffect.Play("UIShopBuySuccess");
        base.StartCoroutine(this.WaitBackAniOver(DelayTime));
    }

    private IEnumerator WaitBackAniOver(float DelayTime)
    {
        // Unity stops the coroutine if this object is deactivated, and then the callback never
        // runs.
        yield return new UnityEngine.WaitForSeconds(DelayTime);
        this.m_Callback.Invoke(null);
    }
}
