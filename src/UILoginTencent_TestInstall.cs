/*
 * Shows one button per available login option, or a hint when none is available, and rechecks
 * whenever application focus changes.
 */
using UnityEngine;

public class UILoginTencent_TestInstall : Controller
{
	#region vasiable
	/// <summary>
	/// Indexed by option: 0 is Weixin, 1 is QQ and 2 is guest, so the array needs at least three
	/// entries.
	/// </summary>
	public GameObject[] mButton;
	public UILabel mHintLabel;
	public UIGrid mPos;
	#endregion

	#region Use this for initialization
	void Start ()
	{
		Init();
	}
	#endregion

	#region Init function
	void Init()
	{
		bool isInstallWeixin = TencentPlatform.Singleton().WGIsPlatformInstalled(EPlatform.ePlatform_Weixin);
		bool isInstallQQ = TencentPlatform.Singleton().WGIsPlatformInstalled(EPlatform.ePlatform_QQ);
		bool isGuestSupport = DataConfigAppMaster.Singleton().m_Info.GetPlatformTouristLogin();
		int installSum = 0;
		if (isInstallWeixin)
		{
			installSum += 1;
			mButton[0].SetActive(true);
		}
		else
		{
			mButton[0].SetActive(false);
		}

		if (isInstallQQ)
		{
			installSum += 1;
			mButton[1].SetActive(true);
		}
		else
		{
			mButton[1].SetActive(false);
		}

		if (isGuestSupport)
		{
			installSum += 1;
			mButton[2].SetActive(true);
		}
		else
		{
			mButton[2].SetActive(false);
		}
		
		if (installSum == 0)
		{
			mHintLabel.enabled = true;
			mHintLabel.text = Localization.Get("TENCENT_22");
		}
		else
		{
			mHintLabel.enabled = false;
		}

		// Re-lays out the grid after the buttons' active states have changed.
		mPos.Reposition();
	}
	#endregion

	#region OnApplicationFocus function
	/// <summary>
	/// This runs on both gaining and losing focus, so an app installed while the game was in the
	/// background is picked up on return.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
	{
		Init();
	}
	#endregion
}
