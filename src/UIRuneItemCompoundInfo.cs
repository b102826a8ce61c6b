/*
 * Variant of the rune item panel for the compound screen: it clears the panel on setup and
 * forwards the off and switch clicks, with its position ID, to a UIRuneCompound instead of a
 * UIRune.
 */
using UnityEngine;

public class UIRuneItemCompoundInfo : UIRuneItemInfo
{
    private UIRuneCompound m_Father;
    private uint mPosID;

    public void InitWithFather(UIRuneCompound TargetFather)
    {
        ClearItem();
        m_Father = TargetFather;
    }

    public override void ClickOffButton()
    {
        m_Father.OnClickOffItem(mPosID);
    }

    public override void ClickSwitchButton()
    {
        m_Father.OnClickChangeItem(mPosID);
    }
}
