/*
 * Switches a node icon between its enabled and disabled sprites. When asked to animate an enabled
 * icon, it plays the destroy effect and a scale tween after a one-second delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIClassicalMapNode_Icon : MonoBehaviour 
{
    public UISprite m_EnableSprite;
    public UISprite m_DisableSprite;

    public EffectCarDestroy m_Effect;
    private bool mIsEnable;
    private TweenScale m_TweenAni;

	// Use this for initialization
	void Awake () 
    {
        // Cached once here so that WaitAniStart can play it.
        m_TweenAni = m_EnableSprite.GetComponent<TweenScale>();
	}

    public void SetIsEnableIcon(bool IsEnable,bool IsAni)
    {
        mIsEnable = IsEnable;
        if (IsEnable)
        {
            m_EnableSprite.gameObject.SetActive(true);
            m_DisableSprite.gameObject.SetActive(false);
            if (IsAni)
            {
                StartCoroutine(WaitAniStart());
            }
        }
        else
        {
            m_EnableSprite.gameObject.SetActive(false);
            m_DisableSprite.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Returns the last state passed to SetIsEnableIcon, or false before any call.
    /// </summary>
    public bool GetIsEnable()
    {
        return mIsEnable;
    }
    IEnumerator WaitAniStart()
    {
        yield return new WaitForSeconds(1.0f);
        m_Effect.ShowDestroyEffect();
        m_TweenAni.PlayForward();
        StartCoroutine(WaitShowLighttingAni());
    }
    IEnumerator WaitShowLighttingAni()
    {
        yield return new WaitForSeconds(1.0f);
    }
}
