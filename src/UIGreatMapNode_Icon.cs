/*
 * Switches between an enabled and a disabled sprite according to the score. When animation is
 * requested, it waits one second and then plays the destruction effect and the enabled sprite's
 * scale tween. Awake caches that tween before SetIsEnableIcon can use it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGreatMapNode_Icon : MonoBehaviour {
	public UISprite m_EnableSprite;
	public UISprite m_DisableSprite;
	public EffectCarDestroy m_Effect;

	private TweenScale m_TweenAni ;
	void Awake(){
		m_TweenAni = m_EnableSprite.GetComponent<TweenScale>();
	}

	public void SetIsEnableIcon(int Score,bool IsAni){
		if (Score > 0){
			m_EnableSprite.gameObject.SetActive(true);
			m_DisableSprite.gameObject.SetActive(false);
			if (IsAni){
				// The coroutine runs on this component, so the delay only finishes while the
				// object stays active.
				StartCoroutine(WaitAniStart());
			}
		}else{
			m_EnableSprite.gameObject.SetActive(false);
			m_DisableSprite.gameObject.SetActive(true);
		}
	}
	private IEnumerator WaitAniStart(){
		yield return new WaitForSeconds(1.0f);
		m_Effect.ShowDestroyEffect();
		m_TweenAni.PlayForward();
	}
}
