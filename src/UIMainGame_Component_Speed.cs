/*
 * Sets NGUI sprite fill amounts and the speed bar colour from values passed by callers. The speed
 * bar and the second bar each take a fill fraction, and the colour comes from mColorRange.
 */
using UnityEngine;

public class UIMainGame_Component_Speed : MonoBehaviour
{
	public GameObject[] mSpeedBarList;

	public Color[] mColorRange;

	public float[] SpeedRange;

	public UISprite SpeedBar;

	public UISprite No2Bar;

	public void SetSpeed(float CurrentSpeed, float MaxSpeed, float LimitSpeed, int No2Level)
	{
	}

	private void SetSpeedShow(float TargetSpeed)
	{
		SpeedBar.fillAmount = TargetSpeed;
	}

	public void SetNo2Percent(float No2Percent)
	{
		SpeedBar.fillAmount = No2Percent;
	}

	public void SetNo2Level(int No2Level = 0)
	{
		// No2Level indexes mColorRange directly; a value outside the array throws
		// IndexOutOfRangeException.
		SpeedBar.color = mColorRange[No2Level];
	}

	public void SetNo2TimePercent(float No2Time)
	{
		// The fill is clamped to 0..1, so values outside that range show as empty or full.
		No2Bar.fillAmount = Mathf.Clamp01(No2Time);
	}
}
