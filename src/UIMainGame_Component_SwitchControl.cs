/*
 * While this panel is enabled the game is stopped, and it resumes when the panel is disabled.
 * Start reads the current control scheme and shows mEffect when that value is zero or less. A
 * click parses the scheme id from the clicked object's name.
 */
using UnityEngine;

public class UIMainGame_Component_SwitchControl : UIBase
{
	public GameObject mEffect;

	private int CurrentControl;

	private void Start()
	{
		CurrentControl = GlobalValueManager.GetIsEnableOtherControl();
		if (CurrentControl <= 0)
		{
			mEffect.SetActive(true);
		}
	}

	private void OnEnable()
	{
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP, null);
	}

	private void OnDisable()
	{
		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_CONTINUE, null);
	}

	public void ClickSwitch(object pSender)
	{
		LogManager.Log(pSender);
		// The scheme id comes from the clicked object's name, which must parse as an int.
		int num = int.Parse(((UnityEngine.Object)pSender).name);
		// Clicking the scheme already in use sends nothing; only a different id updates
		// CurrentControl and raises the switch event.
		if (num != CurrentControl)
		{
			CurrentControl = num;
			SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_CONTROL, num);
		}
	}
}
