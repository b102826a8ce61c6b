/*
 * Flashes a lose-time number with a fade and a sound whenever the hint event arrives. Once an
 * instance update of type ET_ING_COMBAT_CALC arrives, the label hides and later hints are ignored.
 * A Counter records each flash, and OnFinishAni hides the label only when Counter.Remove returns
 * true.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;
using zenvodor.app.scene;

public class UIMainGame_Component_PVP_LoseTime : Controller
{
	public UILabel mLoseLabel;

	public TweenAlpha mAlpha;

	public AudioSource mAudio;

	private Counter mShowLabelCount = new Counter();

	private bool mIsReceiveResult;

	private void OnEnable()
	{
		RegistListen(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_UDPATE, OnHandlePVPInfo);
		RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_HINT_PVP_LOSE_TIME, OnHandlePVPLoseTime);
	}

	private void OnDisable()
	{
		UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_INSTANCE_UDPATE, OnHandlePVPInfo);
		UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_HINT_PVP_LOSE_TIME, OnHandlePVPLoseTime);
	}

	private object OnHandlePVPLoseTime(object pSender)
	{
		if (mIsReceiveResult)
		{
			return null;
		}
		mShowLabelCount.Add();
		mLoseLabel.gameObject.SetActive(true);
		// The payload must be a boxed int; any other type throws InvalidCastException.
		mLoseLabel.text = ((int)pSender).ToString();
		// Resetting before playing lets a new hint restart the fade even while an earlier one is
		// still running.
		mAlpha.ResetToBeginning();
		mAlpha.PlayForward();
		mAudio.Play();
		return null;
	}

	private object OnHandlePVPInfo(object pSender)
	{
		NotifyInstanceInfoUpdate notifyInstanceInfoUpdate = (NotifyInstanceInfoUpdate)pSender;
		if (notifyInstanceInfoUpdate.type == InstanceEventType.ET_ING_COMBAT_CALC)
		{
			mIsReceiveResult = true;
			mLoseLabel.gameObject.SetActive(false);
		}
		return null;
	}

	public void OnFinishAni()
	{
		if (mShowLabelCount.Remove())
		{
			mLoseLabel.gameObject.SetActive(false);
		}
	}
}
