using UnityEngine;

/// <summary>
/// The steering controls of the race HUD. Tilt steering hides the on-screen arrows; the second flag
/// picks the layout of the touch controls (arrows, or the slider of the other control scheme).
/// </summary>
public class UIMainGame_Component_Control : MonoBehaviour
{
	public GameObject mTouchControl;
	public GameObject mArrowControl;
	public GameObject mOtherControl;

	public void SetIsShowControl(bool IsShowTouch, bool IsOtherControl)
	{
		if (mTouchControl != null)
		{
			mTouchControl.SetActive(IsShowTouch);
		}
		if (mArrowControl != null)
		{
			mArrowControl.SetActive(IsShowTouch && !IsOtherControl);
		}
		if (mOtherControl != null)
		{
			mOtherControl.SetActive(IsShowTouch && IsOtherControl);
		}
	}
}
