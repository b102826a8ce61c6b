/*
 * Starts the CodeStage cheat detectors and reacts when any of them fires. Start gives each
 * obscured value type a random crypto key, then registers one callback per detector. Each callback
 * sets its public flag and logs a warning. In release builds it also notifies UIGuideManager once
 * per cooldown and shows a tip through SendEvent. The IsSend flags hold that cooldown, and
 * ResetSendType clears all three together 30 seconds later.
 */
using UnityEngine;


public class DetectorsListen : Controller {
	#region detectors
	/// <summary>
	/// 
	/// Public flags set when hacker or cheating tools usage were detected.
	/// 
	/// These flags can be checked periodically to restrict or sanction cheaters.
	/// 
	/// </summary>
	[HideInInspector]
	public bool injectionDetected, speedHackDetected, obscuredTypeCheatDetected;
	/// <summary>
	/// Guard flags so each detector notifies UIGuideManager at most once until ResetSendType runs.
	/// </summary>
	private bool IsSendA, IsSendB, IsSendC;

	/// <summary>
	/// Keys are set before detection starts. Ranges differ per type; the byte key, for example,
	/// comes from 20 to 239 because the int Range excludes its upper bound.
	/// </summary>
	private void Start()
	{
		// sending some random encryption keys to be sure that each obscured type we use will be randomly encrypted
		CodeStage.ObscuredFloat.SetNewCryptoKey(UnityEngine.Random.Range(50, 950));
		CodeStage.ObscuredInt.SetNewCryptoKey(UnityEngine.Random.Range(50, 950));
		CodeStage.ObscuredLong.SetNewCryptoKey(UnityEngine.Random.Range(50, 950));
		CodeStage.ObscuredULong.SetNewCryptoKey((ulong) UnityEngine.Random.Range(50, 95000));
		CodeStage.ObscuredByte.SetNewCryptoKey((byte) UnityEngine.Random.Range(20, 240));
		CodeStage.ObscuredUInt.SetNewCryptoKey((uint) UnityEngine.Random.Range(50, 9500));

		CodeStage.SpeedHackDetector.StartDetection(OnSpeedHackDetected);
		CodeStage.InjectionDetector.StartDetection(OnInjectionDetected);
		CodeStage.ObscuredCheatingDetector.StartDetection(OnObscuredTypeCheatingDetected);
	}

	private void OnSpeedHackDetected()
	{
		speedHackDetected = true;
		Debug.LogWarning("Speed hack detected!");

		if (GlobalConst.IsRelease)
		{
			// The guard limits only the UIGuideManager call; the tip below is sent on every
			// detection.
			if (UIGuideManager.Singleton() != null && IsSendA == false)
			{
				IsSendA = true;
				UIGuideManager.Singleton().setDetectorsSpeedFlag();
				// Invoke finds ResetSendType by name, so renaming that method stops the reset.
				// Because one reset clears all three flags, another detector's timer can re-enable
				// this one early.
				Invoke("ResetSendType", 30);
			}
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, 
				new UITipShowInfo(Localization.Get("RACE_CONTROL_12"),
					Localization.Get("NET_ERROR_4"),
					new string[]{Localization.Get("COMMON_KNOW")},
					null,
					null,
					null,
					true,
					true));
		}
	}

	private void OnInjectionDetected()
	{
		injectionDetected = true;
		Debug.LogWarning("Injection detected!");

		if (GlobalConst.IsRelease)
		{
			if (UIGuideManager.Singleton() != null && IsSendB == false)
			{
				IsSendB = true;
				UIGuideManager.Singleton().setDetertorsInjectionFlag();
				Invoke("ResetSendType", 30);
			}
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, 
				new UITipShowInfo(Localization.Get("RACE_CONTROL_12"),
					Localization.Get("NET_ERROR_4"),
					new string[]{Localization.Get("COMMON_KNOW")},
					null,
					null,
					null,
					true,
					true));
		}
			
	}

	private void OnObscuredTypeCheatingDetected()
	{
		obscuredTypeCheatDetected = true;
		Debug.LogWarning("Obscured type cheating detected!");

		if (GlobalConst.IsRelease)
		{
			if (UIGuideManager.Singleton() != null && IsSendC == false)
			{
				IsSendC = true;
				UIGuideManager.Singleton().setDetertorsCheatingFlag();
				Invoke("ResetSendType", 30);
			}
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, 
				new UITipShowInfo(Localization.Get("RACE_CONTROL_12"),
					Localization.Get("NET_ERROR_4"),
					new string[]{Localization.Get("COMMON_KNOW")},
					null,
					null,
					null,
					true,
					true));
		}
	}

	/// <summary>
	/// Clears the guards of all detectors at once.
	/// </summary>
	private void ResetSendType()
	{
		IsSendA = false;
		IsSendB = false;
		IsSendC = false;
	}
	#endregion
}
