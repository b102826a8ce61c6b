/*
 * Shows one guide text with an optional button and forwards button clicks to UIGuideManager's
 * updateGuide, but only after showFlag has allowed it; hide clears the text and deactivates the
 * view.
 */
using UnityEngine;

public class GuideTxtView : MonoBehaviour
{
	private void Start()
	{
		// Skips hiding when showIntroText already ran before Start, so an early call is not
		// undone.
		if (!this.isShowed)
		{
			this.m_label.text = string.Empty;
			base.gameObject.SetActive(false);
		}
	}

	public void showIntroText(string txt, string btn = "", bool showFlag = false)
	{
		this.m_eff.enabled = false;
		base.gameObject.SetActive(true);
		this.m_clickFlag.SetActive(false);
		this.m_label.text = txt;
		this.m_eff.enabled = true;
		this.isShowed = true;
		// Each new text blocks clicks until showFlag is called again.
		this.canClick = false;
		if (btn != null && btn != string.Empty)
		{
			this.m_btnObj.SetActive(true);
			if (btn.Length > 0)
			{
				// Button widths grow with the caption length, e.g. "OK" gives a 140 wide label and
				// a 336 wide sprite.
				this.m_btnObj.GetComponentInChildren<UILabel>().width = 70 * btn.Length;
				this.m_btnObj.GetComponent<UISprite>().width = 68 * btn.Length + 200;
			}
			this.m_btnObj.GetComponentInChildren<UILabel>().text = btn;
		}
		else
		{
			this.m_btnObj.SetActive(false);
		}
	}

	public void showFlag()
	{
		this.canClick = true;
	}

	public void hide()
	{
		this.m_label.text = string.Empty;
		this.m_eff.enabled = false;
		base.gameObject.SetActive(false);
	}

	public void clickBtn()
	{
		LogManager.Log("guide btn clicked!");
		if (this.canClick)
		{
			UIGuideManager.Singleton().updateGuide();
		}
	}

	public UILabel m_label;

	public TypewriterEffect m_eff;

	public GameObject m_clickFlag;

	private bool isShowed;

	public GameObject m_btnObj;

	private bool canClick;
}
