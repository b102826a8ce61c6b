/*
 * Result screen base that runs three animations in sequence through callbacks: the start animation
 * from Start, then the star animation, then the main animation, whose end hook does nothing unless
 * a subclass overrides it.
 */
using UnityEngine;

public class UIGameResult_Base : UIBase
{

	public UIGameResult_StartAni m_StartAni;

	public UIGameResult_StarAni m_StarAni;

	public UIGameResult_MainAni m_MainAni;

	void Awake()
	{
		// The star animation stays hidden until SetShowStarAni turns it on.
		m_StarAni.gameObject.SetActive (false);
	}

    void Start()
    {
        SetShowStartAni();
    }

	public virtual object OnCallbackStarAniOver(object pSender)
	{
		SetShowMainAni (0.2f);
		return null;
	}

	public virtual object OnCallbackStartAniOver(object pSender)
	{
		// Always asks for 5 stars here; since the method is virtual, subclasses can pass their own
		// count.
		SetShowStarAni (5);
		return null;
	}

	public virtual object OnCallbackShowMainAniOver(object pSender)
	{
		return null;
	}

	public void SetShowStarAni(int StarCount)
	{
		m_StarAni.gameObject.SetActive (true);
		m_StarAni.SetStar (new RegistFunction (OnCallbackStarAniOver), StarCount, 5);
	}

	public void SetShowStartAni()
	{
		m_StartAni.SetShowAni (new RegistFunction (OnCallbackStartAniOver));
	}

	public void SetShowMainAni(float DelayTime)
	{
		m_MainAni.gameObject.SetActive (true);
		m_MainAni.SetShowAni (DelayTime, new RegistFunction (OnCallbackShowMainAniOver));
	}

    public virtual void OnClickNextButton()
    {
    }
}
