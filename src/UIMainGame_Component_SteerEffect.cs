/*
 * Toggles the first child effect as the nearest parent UIPanel's final alpha crosses 0.5: below it
 * the effect hides, at or above it shows. activeSelf is checked first so SetActive runs only on a
 * change. If Start finds no panel or no child, Update does nothing.
 */
using UnityEngine;

public class UIMainGame_Component_SteerEffect : MonoBehaviour
{
	private UIPanel mClosePanel;

	private GameObject mCurrentEffect;

	private void Start()
	{
		mClosePanel = NGUITools.FindInParents<UIPanel>(base.transform);
		if (base.transform.childCount > 0)
		{
			mCurrentEffect = base.transform.GetChild(0).gameObject;
		}
	}

	private void Update()
	{
		if (!(mClosePanel == null) && !(mCurrentEffect == null))
		{
			if (mClosePanel.finalAlpha < 0.5f && mCurrentEffect.activeSelf)
			{
				mCurrentEffect.SetActive(false);
			}
			else if (mClosePanel.finalAlpha >= 0.5f && !mCurrentEffect.activeSelf)
			{
				mCurrentEffect.SetActive(true);
			}
		}
	}
}
