/*
 * Shows a given time as whole-number text, so 3 displays as "3".
 */
using Protocol = zenvodor.protocol;
using UnityEngine;

public class UIMainGame_PreContinue : MonoBehaviour 
{
    public UILabel mTimeLabel;

    public void SetLabelTime(int TargetTime)
    {
        mTimeLabel.text = TargetTime.ToString();
    }

}
