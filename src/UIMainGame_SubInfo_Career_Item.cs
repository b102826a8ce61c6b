/*
 * Drives one star row: its goal text and the animations for gaining and losing the star. Init sets
 * the text once. SetIsEnableStar acts only when the state changes, starting the show or hide
 * tweens. Two seconds later it snaps the visuals to the matching end state through ForceSetShow or
 * ForceSetHide.
 */
using UnityEngine;

public class UIMainGame_SubInfo_Career_Item : MonoBehaviour 
{
    // 显示星星的贴图
    public UISprite mIconSprite;

    // 星星获得动画动画
    public Animator mAni;

    public TweenScale mStarShowAni;

    public TweenAlpha mStarHideAni;

    public TweenColor mLabelAni;

    // 描述
    public UILabel m_StarInfo;

    // 是否取得星星了
    private bool mIsEnable;

    // 动画是否播放过，比如说完美漂移，播放一次动画就可以了
    private bool mIsActiveStarAni;

    /// <summary>
    /// Reports whether the row has ever played its gain animation; the flag is set on the first
    /// gain and never cleared in this class, so losing the star later leaves it true.
    /// </summary>
    public bool GetIsActiveStarAni()
    {
        return mIsActiveStarAni;
    }

	/// <summary>
	/// 选择界面设置星星时单次调用
	/// </summary>
	/// <param name="HintInfo">Hint info.</param>
    public void Init(string HintInfo)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        m_StarInfo.text = HintInfo;
    }

	/// <summary>
	/// 设置间隔时间为2秒的动画
	/// </summary>
	/// <param name="IsEnable">If set to <c>true</c> is enable.</param>
	public void SetIsEnableStar(bool IsEnable)
	{
		// A call with an unchanged state does nothing, so the caller can pass the goal result
		// every frame without restarting the tweens.
		if (IsEnable == mIsEnable) 
		{
			return;
		}

		mIsEnable = IsEnable;

		if (IsEnable) 
		{
			mStarHideAni.enabled = false;

			mIconSprite.color = Color.white;

			mStarShowAni.ResetToBeginning();

			mStarShowAni.PlayForward();

			mLabelAni.PlayForward();

			mAni.gameObject.SetActive(true);

			mAni.Play("animation");

			mIsActiveStarAni = true;

			// Each direction schedules its own snap and cancels the other's pending one, so a
			// quick gain after a loss is not undone by ForceSetHide.
			Invoke("ForceSetShow", 2f);

			CancelInvoke("ForceSetHide");
			mStarShowAni.GetComponent<UISprite>().alpha = mStarHideAni.from;
			mStarShowAni.GetComponent<UISprite>().MakePixelPerfect();
			mStarShowAni.GetComponent<UISprite>().MarkAsChanged();
            
		} 
		else 
		{
			mLabelAni.PlayReverse();
            
            mStarHideAni.ResetToBeginning();
		    mStarHideAni.PlayForward();
		    Invoke ("ForceSetHide", 2f);
		    
		    CancelInvoke("ForceSetShow");
		}
	}

    void ForceSetHide()
    {
        mLabelAni.GetComponent<UILabel>().color = mLabelAni.from;
        mStarShowAni.GetComponent<UISprite>().alpha = mStarHideAni.to;
        mStarShowAni.transform.localScale = mStarShowAni.from;
    }
    
    void ForceSetShow()
    {
        mLabelAni.GetComponent<UILabel>().color = mLabelAni.to;
        mStarShowAni.GetComponent<UISprite>().alpha = mStarHideAni.from;
        mStarShowAni.transform.localScale = mStarShowAni.to;
        mStarShowAni.GetComponent<UISprite>().MarkAsChanged();
    }
}
