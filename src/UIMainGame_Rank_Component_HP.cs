/*
 * Animated HP bar for a rank tag. SetHP sets the slider at once and shows the change in green or
 * red. Update then moves a trailing fill toward the new fraction and plays the hide tween when it
 * arrives.
 */
using Protocol = zenvodor.protocol;
using UnityEngine;

public class UIMainGame_Rank_Component_HP : MonoBehaviour 
{
    public UISlider mHPSlider;
    public UISprite mFullHPSprite;
    public UISprite mNextHPSprite;
    public UILabel mNumberLabel;

    private float mWaitTimer = 0.2f;
    private float mTargetHPSpriteValue;
    private float mSubHPSpeed = 0;
    private bool mIsPlay;

    public TweenAlpha mShowAction;
    public TweenAlpha mHideAction;

    void Awake()
    {
        mTargetHPSpriteValue = mNextHPSprite.fillAmount;
        mHPSlider.GetComponent<UISprite>().color = new Color(255, 255, 255, 0);
    }

    public void SetHP(float AddValue, float HP, float MaxHP)
    {
        if (AddValue < 0)
        {
            mFullHPSprite.color = Color.red;
            mNumberLabel.color = Color.red;
            // The change is cut to two decimals toward zero, so -12.345 shows as -12.34.
            mNumberLabel.text = (((int)(AddValue * 100)) / 100f).ToString();
        }
        else
        {
            mFullHPSprite.color = Color.green;
            mNumberLabel.color = Color.green;
            mNumberLabel.text = "+" + (((int)(AddValue * 100)) / 100f);
        }


        // The trailing fill starts from the old slider value, so a loss shows as a shrinking
        // strip.
        mNextHPSprite.fillAmount = mHPSlider.value;
        mHPSlider.value = HP / MaxHP;

        mTargetHPSpriteValue = mHPSlider.value;

        mShowAction.ResetToBeginning();
        mShowAction.PlayForward();

        mHideAction.enabled = false;
        // A gain snaps the trailing fill to the new value and finishes on the next frame. A loss
        // waits 0.4 s before it drains.
        if (mTargetHPSpriteValue > mNextHPSprite.fillAmount)
        {
            mNextHPSprite.fillAmount = mTargetHPSpriteValue;
            mIsPlay = true;
            mWaitTimer = -0.2f;
        }
        else
        {
            mIsPlay = true;
            mWaitTimer = 0.4f;
        }
    }

    void Update()
    {
        if (!mIsPlay)
        {
            return;
        }
        mWaitTimer -= Time.deltaTime;
        if (mWaitTimer < 0)
        {
            // Each frame covers 3·deltaTime of the remaining gap, about 5% at 60 fps, and the
            // drain ends once it is within 0.01.
            mNextHPSprite.fillAmount = Mathf.Lerp(mNextHPSprite.fillAmount, mTargetHPSpriteValue, Time.deltaTime * 3);
            if (Mathf.Abs(mNextHPSprite.fillAmount - mTargetHPSpriteValue) <= 0.01f)
            {
                mNextHPSprite.fillAmount = mTargetHPSpriteValue;
                mIsPlay = false;
                mHideAction.ResetToBeginning();
                mHideAction.PlayForward();
            }
        }
    }
}
