/*
 * Detail panel for one rune slot. SetItem either clears the panel for ID 0 or loads the rune
 * config and fills the name, icon and attribute rows, enabling the change and off buttons. Those
 * buttons report the stored position ID back to the owning UIRune. ShowItem and HideItem play the
 * slide tween forward or back, and the IsShow flag keeps either direction from replaying.
 */
using UnityEngine;

public class UIRuneItemInfo : MonoBehaviour
{
    public UILabel mItemInfoName;

    public UIRuneItemInfoAtt[] mItemInfoAtt;

    public UIGrid mGrid;

    public UITexture mItemTex;

    public GameObject mSelectEffect;

    public TweenPosition mAni;

    public UIButton mChangeButton;

    public UIButton mOffButton;

    private UIRune mFather;

    /// <summary>
    /// Set only when a non-zero item is shown, and reset to 0 by ClearItem.
    /// </summary>
    private uint mPosID;

    public UILabel txt_change;
    public UILabel txt_Off;

    bool IsShow = false;

    /// <summary>
    /// Fills the button labels once; ClearItem and InitItem later switch the change label between
    /// RUNE_5 and RUNE_7.
    /// </summary>
    void Awake()
    {
        txt_change.text = Localization.Get("RUNE_5");
        txt_Off.text = Localization.Get("RUNE_10");
    }

    public virtual void InitWithFather(UIRune TargetFather)
    {
        ClearItem();
        mFather = TargetFather;
    }

    public void SetItem(uint ItemID, uint PosID = 0)
    {
        // An ID of 0 means an empty slot, so the panel is cleared and the position becomes 0
        // instead of PosID.
        if (ItemID == 0)
        {
            ClearItem();
        }
        else 
        {
            InitItem(ItemID);
            mPosID = PosID;
        }
    }

    public virtual void ClickOffButton()
    {
        mFather.OnClickOffItem(mPosID);
    }

    public virtual void ClickSwitchButton()
    {
        mFather.OnClickChangeItem(mPosID);
    }

    private void ShowItem()
    {
        if (IsShow)
        {
            return;
        }
        IsShow = true;
        mAni.PlayForward();
    }

    private void HideItem()
    {
        if (!IsShow)
        {
            return;
        }
        IsShow = false;
        mAni.PlayReverse();
    }

    /// <summary>
    /// Resets to the empty look: placeholder name, every attribute row hidden, both buttons
    /// disabled and grayed, no icon.
    /// </summary>
    protected void ClearItem()
    {
        mPosID = 0;
        mSelectEffect.SetActive(false);
        mItemInfoName.text = "----";
        for (int i = 0; i < mItemInfoAtt.Length; i++)
        {
            mItemInfoAtt[i].gameObject.SetActive(false);
        }
        txt_change.text = Localization.Get("RUNE_5");
        mChangeButton.isEnabled = false;
        mOffButton.isEnabled = false;
        mItemTex.mainTexture = null;
        mChangeButton.GetComponent<UISprite>().SetIsGray(true);
        mOffButton.GetComponent<UISprite>().SetIsGray(true);
    }

    private void InitItem(uint ItemID)
    {
        // i is the next free attribute row; row 0 shows the rune level as type 7, and each flagged
        // attribute takes the next row while rows remain.
        int i = 0;
        MysticUnitCfgInfo mConfigInfo = DataConfigMysticUnit.Singleton().GetCfgInfo(ItemID);
        mSelectEffect.SetActive(true);
        mChangeButton.isEnabled = true;
        mOffButton.isEnabled = true;
        mChangeButton.GetComponent<UISprite>().SetIsGray(false);
        mOffButton.GetComponent<UISprite>().SetIsGray(false);
        mItemTex.mainTexture = ResourcesManager.Singleton().LoadIconItemTexture(mConfigInfo.Icon,true);
        mItemInfoName.text = mConfigInfo.Name;
        mItemInfoAtt[i++].InitWithValue(true, 7, mConfigInfo.Level);
        if (mConfigInfo.AccelerationAddBool && i < mItemInfoAtt.Length)
        {
            mItemInfoAtt[i++].InitWithValue(true, 0, mConfigInfo.AccelerationAdd);
        }
        if (mConfigInfo.AccelerationDecayAddBool && i < mItemInfoAtt.Length)
        {
            mItemInfoAtt[i++].InitWithValue(true, 1, mConfigInfo.AccelerationDecayAdd);
        }
        if (mConfigInfo.N2OAccelerationUpAddBool && i < mItemInfoAtt.Length)
        {
            mItemInfoAtt[i++].InitWithValue(true, 2, mConfigInfo.N2OAccelerationUpAdd);
        }
        if (mConfigInfo.N2OAddBool && i < mItemInfoAtt.Length)
        {
            mItemInfoAtt[i++].InitWithValue(true, 3, mConfigInfo.N2OAdd);
        }
        if (mConfigInfo.N2O_RecoverBool && i < mItemInfoAtt.Length)
        {
            mItemInfoAtt[i++].InitWithValue(true, 4, mConfigInfo.N2O_Recover);
        }
        if (mConfigInfo.Ex_N2O_MaxSp1Bool && i < mItemInfoAtt.Length)
        {
            mItemInfoAtt[i++].InitWithValue(true, 5, mConfigInfo.Ex_N2O_MaxSp1);
        }
        if (mConfigInfo.Ex_N2O_MaxSp2Bool && i < mItemInfoAtt.Length)
        {
            mItemInfoAtt[i++].InitWithValue(true, 6, mConfigInfo.Ex_N2O_MaxSp2);
        }
        if (mConfigInfo.HPAddBool && i < mItemInfoAtt.Length)
        {
            mItemInfoAtt[i++].InitWithValue(true, 8, mConfigInfo.HPAdd);
        }

        // Rows after the last filled one are hidden; e.g. with 4 rows and only AccelerationAdd and
        // HPAdd flagged, the rows get level, type 0 and type 8, and row 3 is hidden.
        for (int j = i; j < mItemInfoAtt.Length; j++)
        {
            mItemInfoAtt[j].InitWithValue(false,0 , 0.0f);
        }
        // Lays the grid out again after rows were shown or hidden.
        mGrid.Reposition();

        txt_change.text = Localization.Get("RUNE_7");
    }
}
