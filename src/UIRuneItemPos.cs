/*
 * One rune slot on the rune board. InitWithItem stores the position, lock state, owner and configs
 * and picks the frame sprite from the main type; the icon shows only when the slot is unlocked and
 * holds an item. Clicks go to the owning UIRune, and UIRuneProperty reads mItemConfigInfo to total
 * the board's stats.
 */
using UnityEngine;

public class UIRuneItemPos : MonoBehaviour
{
    public GameObject mSelectEffect;
    public UITexture mItemTex;
    public GameObject mLockSprite;
    public UISprite mBackSprite;
    bool mIsLock = true;
    UIRune mFather;
    uint mItemID;
    uint mPosID;
    /// <summary>
    /// Null for an empty slot; UIRuneProperty skips slots where it is null.
    /// </summary>
    [HideInInspector] public MysticUnitCfgInfo mItemConfigInfo = null;
    [HideInInspector] public MysticTreeCfgInfo mPosConfigInfo = null;
    public TweenAlpha mUnLockAlphaAni;
    public TweenScale mUnLockScaleAni;

    void Start()
    {

    }

    void Update()
    {

    }

    public void UnSelect()
    {
        mSelectEffect.SetActive(false);
    }

    public void ClickItem()
    {
        // With no owner the click is ignored; otherwise the owner is told first, then this slot
        // shows its selection.
        if (mFather == null)
        {
            return;
        }
        mFather.OnClickItem(this);
        mSelectEffect.SetActive(true);
    }

    public void SetItemID(uint ItemID)
    {
        // A locked slot keeps its icon hidden even when it holds an item.
        mItemTex.gameObject.SetActive(ItemID != 0 && !mIsLock);
        if (ItemID != 0)
        {
            mItemID = ItemID;
            mItemConfigInfo = DataConfigMysticUnit.Singleton().GetCfgInfo(ItemID);
            mItemTex.mainTexture = ResourcesManager.Singleton().LoadIconItemTexture(mItemConfigInfo.Icon,true);
        }
        else
        {
            mItemConfigInfo = null;
        }
    }

    public bool GetIsLock()
    {
        return mIsLock;
    }

    public bool GetIsHaveItem()
    {
        // Counts as filled only when the icon is visible and has a texture, so a locked slot never
        // reports an item.
        return mItemTex.gameObject.activeSelf && mItemTex.mainTexture != null;
    }

    public uint GetItemID()
    {
        return mItemID;
    }

    public uint GetQualifyRank()
    { 
        return mPosConfigInfo.LeagueRank;
    }

    public uint GetPosID()
    {
        return mPosID;
    }

    /// <summary>
    /// Only clears the flag and starts the tweens; the lock sprite stays visible until LockAniOver
    /// is called.
    /// </summary>
    public void SetUnLock()
    {
        mIsLock = false;

        mUnLockAlphaAni.PlayForward();
        mUnLockScaleAni.PlayForward();
    }

    public void LockAniOver()
    {
        mLockSprite.SetActive(mIsLock);
    }

    public void InitWithItem(uint PosID, uint MainType, uint ItemID, bool IsLock, UIRune TargetFather)
    {
        mPosID = PosID;
        mIsLock = IsLock;
        mLockSprite.SetActive(mIsLock);
        mFather = TargetFather;
        mItemTex.gameObject.SetActive(ItemID != 0 && !mIsLock);
        mPosConfigInfo = DataConfigMysticTree.Singleton().GetCfgInfo(PosID);
        // The frame sprite name is built from the main type, e.g. MainType 2 gives "box_2".
        mBackSprite.spriteName = "box_" + MainType;
        if (ItemID != 0)
        {
            mItemID = ItemID;
            mItemConfigInfo = DataConfigMysticUnit.Singleton().GetCfgInfo(ItemID);
            mItemTex.mainTexture = ResourcesManager.Singleton().LoadIconItemTexture(mItemConfigInfo.Icon,true);
        }
        else
        {
            mItemConfigInfo = null;
        }
    }
}
