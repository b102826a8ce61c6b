/*
 * One item pop-up in a rank tag. It loads the icon named by the array's first entry, sizes it to
 * its pixels and replays the position and alpha tweens from the start.
 */
using UnityEngine;

public class UIMainGame_Rank_Component_Item:MonoBehaviour
{
    public UITexture mItemPic;
    public TweenPosition mTweenPos;
    public TweenAlpha mTweenAlpha;

    public void InitArchiveItem(int[] TargetItem)
    {
        mItemPic.mainTexture = ResourcesManager.Singleton().LoadIconItemTexture(TargetItem[0].ToString(), true);
        mItemPic.MakePixelPerfect();
        mTweenPos.ResetToBeginning();
        mTweenPos.PlayForward();

        mTweenAlpha.ResetToBeginning();
        mTweenAlpha.PlayForward();
    }
}
