/*
 * Shows a countdown of the remaining limit for the listed game types, and elapsed time for all
 * others.
 */
using UnityEngine;

public class UIMainGame_Component_Time : MonoBehaviour
{
	public TweenColor mTweenAction;

	public UILabel mTimeLabel;

	public void SetTime(float MoveTime, float LimitTime, uint GameType, uint RuleType)
	{
		// Countdown applies to type 2, type 3 with rules 10–12, types 1, 5, 6, 9, 10 and 12–15,
		// and type 11 with rules 16–18.
		if (GameType == 2 || (GameType == 3 && (RuleType == 10 || RuleType == 11 || RuleType == 12)) || (GameType == 5 || GameType == 10 || GameType == 9 || GameType == 15 || GameType == 6 || GameType == 1 || GameType == 12 || GameType == 13 || GameType == 14 || (GameType == 11 && (RuleType == 16 || RuleType == 18 || RuleType == 17))))
		{
			// Times are scaled by 100: a limit of 60 with 52.5 elapsed gives 750.
			int num = (int)((LimitTime - MoveTime) * 100f);
			mTimeLabel.text = OtherTool.intToDataTimeStr(num);
			// At 1000 or below the colour tween starts once; above 1000 it stops and the label's
			// colour returns to the tween's start colour. The enabled checks make each switch
			// happen only once.
			if (num <= 1000 && !mTweenAction.enabled)
			{
				mTweenAction.enabled = true;
				mTweenAction.ResetToBeginning();
				mTweenAction.Play(true);
			}
			else if (num > 1000 && mTweenAction.enabled)
			{
				mTweenAction.ResetToBeginning();
				mTweenAction.enabled = false;
				mTimeLabel.color = mTweenAction.from;
			}
		}
		else
		{
			// Elapsed time uses the same ×100 scaling as the countdown.
			mTimeLabel.text = OtherTool.intToDataTimeStr((int)(MoveTime * 100f));
		}
	}
}
