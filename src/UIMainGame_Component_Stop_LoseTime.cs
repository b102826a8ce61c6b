/*
 * Each stop-lose-time hint shows the number, replays the fade from the start and plays the sound;
 * the label stays active after the fade.
 */
using UnityEngine;

public class UIMainGame_Component_Stop_LoseTime : Controller
{
	public UILabel mLoseLabel;

	public TweenAlpha mAlpha;

	public AudioSource mAudio;

	private void OnEnable()
	{
		RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_HINT_STOP_LOSE_TIME, OnHandleStopLoseTime);
	}

	private void OnDisable()
	{
		UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_HINT_STOP_LOSE_TIME, OnHandleStopLoseTime);
	}

	private object OnHandleStopLoseTime(object pSender)
	{
		mLoseLabel.gameObject.SetActive(true);
		// The payload must be a boxed int; any other type throws InvalidCastException.
		mLoseLabel.text = ((int)pSender).ToString();
		mAlpha.ResetToBeginning();
		mAlpha.PlayForward();
		mAudio.Play();
		return null;
	}
}
