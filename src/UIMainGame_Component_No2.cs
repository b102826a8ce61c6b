using UnityEngine;

/// <summary>
/// The nitro gauge: the fill of the N2O tank, one lamp per shot ready, the colour of the current
/// nitro level, and the time left of the running boost.
/// </summary>
public class UIMainGame_Component_No2 : MonoBehaviour
{
	public UISprite mNo2Bar;
	public UISprite mNo2TimeBar;
	public GameObject[] mShootList;
	public Color[] mLevelColor;
	public GameObject mNextNo2Effect;
	public Transform mPointer;

	public void SetNo2Fill(float WheelAngle, int ShootCount, int No2Level, bool IsEnableNextNo2, float No2Value, float No2MaxValue)
	{
		if (mNo2Bar != null)
		{
			mNo2Bar.fillAmount = No2MaxValue > 0 ? Mathf.Clamp01(No2Value / No2MaxValue) : 0;
			if (mLevelColor != null && No2Level >= 0 && No2Level < mLevelColor.Length)
			{
				mNo2Bar.color = mLevelColor[No2Level];
			}
		}
		if (mShootList != null)
		{
			for (int i = 0; i < mShootList.Length; i++)
			{
				mShootList[i].SetActive(i < ShootCount);
			}
		}
		if (mNextNo2Effect != null)
		{
			mNextNo2Effect.SetActive(IsEnableNextNo2);
		}
		if (mPointer != null)
		{
			mPointer.localEulerAngles = new Vector3(0, 0, -WheelAngle);
		}
	}

	public void SetNo2Time(float No2TimePercent)
	{
		if (mNo2TimeBar != null)
		{
			mNo2TimeBar.fillAmount = Mathf.Clamp01(No2TimePercent);
		}
	}
}
