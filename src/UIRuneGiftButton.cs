/*
 * Drives the action button of one gift item. InitWithValue sets its look from a state and a cost,
 * and a click hands the stored state back to the owning UIRuneGiftItem.
 */
using UnityEngine;

public class UIRuneGiftButton : MonoBehaviour
{
    public UISprite mButtonSprite;
    public UIButton mButton;
    public GameObject mBuyNode;
    public GameObject mGetNode;
    public UISprite mMoneyTypeSprite;
    public UILabel mMoneyValue;
    private UIRuneGiftItem mFather;
    private int mButtonState = 1;
    // 0. Buy, 1 Get, 2 Gray

    public void InitWithValue (int ButtonState, uint CostType, uint CostValue, UIRuneGiftItem TargetFather)
    {
        mFather = TargetFather;
        mButtonState = ButtonState;
        if(ButtonState == 0)
        {
            // In the buy state, a nonzero cost type shows the price with the diamond icon for type
            // 3 and the gold icon otherwise; cost type 0 shows the get node.
            if(CostType != 0)
            {
                mButton.isEnabled = true;
                mBuyNode.gameObject.SetActive(true);
                mGetNode.gameObject.SetActive(false);
                mMoneyTypeSprite.spriteName = CostType == 3 ? "UI_Common_Icon_Diamond" : "UI_Common_Icon_Gold_1";
                mMoneyValue.text = CostValue.ToString();
            }
            else
            {
                mButton.isEnabled = true;
                mBuyNode.gameObject.SetActive(false);
                mGetNode.gameObject.SetActive(true);
            }
            
        }
        else
        {
            // Every state other than 0 shows the get node, disabled and grayed.
            mBuyNode.gameObject.SetActive(false);
            mGetNode.gameObject.SetActive(true);
            mButton.isEnabled = false;
            mButtonSprite.SetIsGray(true);
        }
    }

    public void ClickButton()
    {
        mFather.ClickBuy(mButtonState);
    }
}
