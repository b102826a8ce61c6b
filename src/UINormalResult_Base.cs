/*
 * Sequences a result screen: Start plays the start animation, whose callback opens the main
 * animation with a 0.2 s delay. The main animation's callback ends in OnCallbackShowMainAniOver,
 * which subclasses override to act once both animations have finished.
 */
using UnityEngine;

public class UINormalResult_Base : UIBase
{
    public UINormalResult_StartAni m_StartAni;

    public UINormalResult_MainAni m_MainAni;

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        SetShowStartAni();
    }

	public virtual object OnCallbackStartAniOver(object pSender)
	{
		SetShowMainAni(0.2f);
		return null;
	}

	public virtual object OnCallbackShowMainAniOver(object pSender)
	{
		return null;
	}

	public void SetShowStartAni()
	{
		m_StartAni.SetShowAni(OnCallbackStartAniOver);
	}

	public void SetShowMainAni(float DelayTime)
	{
		m_MainAni.gameObject.SetActive(true);
		m_MainAni.SetShowAni(DelayTime, OnCallbackShowMainAniOver);
	}

	public virtual void OnClickNextButton()
	{
	}
}
