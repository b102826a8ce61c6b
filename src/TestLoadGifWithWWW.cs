/*
 * At Start logs the reward UIResultRankAnimationHelper computes for a move time of 182.145; the
 * download handler logs the format GIFConvert detects in received bytes.
 */
using UnityEngine;

public class TestLoadGifWithWWW : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
        Debug.Log(UIResultRankAnimationHelper.IntegralHugeRewardByMoveTime(182.145f));

    }
    private object OnHandleDownLoadFinish(object pSender)
    {
        LogManager.Log(GIFConvert.GetFileFormatWithBytes((byte[])pSender));
        return null;
    }

    void WaitShow()
    {
        Debug.Log("AAAAAAAAA");
    }
}
