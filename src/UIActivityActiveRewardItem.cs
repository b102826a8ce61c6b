/*
 * A reward chest on the daily activity bar. InitWithPosID binds it to reward config PosID, places
 * it along the bar and sets its icon, count and required points. Update then recomputes its state
 * every frame from the activity data manager and switches the effects, button and tip text. When a
 * chest turns claimed after having been seen unclaimed, the reward popup opens; ClickItem sends
 * the claim request and plays a sound chosen by reward kind.
 */
using UnityEngine;

/************************************************************
 * 作用：日常活动奖励节点item
 ***********************************************************/
public class UIActivityActiveRewardItem : Controller
{
    //一个宝箱
    public UITexture mItemIcon;								// 纹理文件
    public UILabel mItemCountLabel;							// 资源个数
    public UILabel mItemNeedLabel;							// 活跃度需求
    public UILabel txtDrawTip;                              // 宝箱状态提示
    public GameObject mAlreadyArchiveObject;				// 已领取脚部提示物体
    public BoxCollider mClickButton;						// 领取按钮
    public GameObject mCouldArchiveEffect;					// 能领取特效

    /// <summary>
    /// Also the 1-based reward ID sent with the claim request and used to ask whether this chest
    /// was claimed.
    /// </summary>
    private int mPosID = -1;									// 宝箱计算P
    private ActiveRewardConfigInfo mDataInfo = null;				// 宝箱配置信息
    private ActivityActiveDataManager mActiveNetManager = null;	//技能数据管理器

    /// <summary>
    /// Last state shown, -1 until the first Update; used to detect the change to claimed.
    /// </summary>
    private int rewardState = -1;

    // 初始化奖励节点
    public void InitWithPosID(int PosID, Transform LeftPos, Transform RightPos)
    {
        mPosID = PosID;
        mActiveNetManager = ActivityActiveDataManager.Singleton();

        // If the manager is missing, mDataInfo stays null and Update does nothing.
        if (null == mActiveNetManager)
            return;

        mDataInfo = DataConfigActiveReward.Singleton().GetConfigInfoWithID((uint)PosID);
        // Act_Point[1] is a fraction along the segment: with Left at x=-200, Right at x=200 and a
        // fraction of 0.25, the chest is placed at x=-100.
        transform.localPosition = (RightPos.localPosition - LeftPos.localPosition) * mDataInfo.Act_Point[1] + LeftPos.localPosition;
        mItemNeedLabel.text = mDataInfo.Act_Point[0].ToString();

        RewardShowInfo info = AwardHandle.GetRewardShowInfo(mDataInfo.rewardInfo);
        mItemIcon.mainTexture = info.texture;
        mItemIcon.MakePixelPerfect();

        // The count label only appears for amounts above 1.
        if (mDataInfo.Reward_Value > 1)
        {
            mItemCountLabel.enabled = true;
            mItemCountLabel.text = mDataInfo.Reward_Value.ToString();
        }
        else
        {
            mItemCountLabel.enabled = false;
        }
    }

    public void Update()
    {
        if (null == mDataInfo)
            return;

        // Claimed wins over reachable, so a claimed chest stays in state 2 even though the points
        // still meet its threshold.
        if (mActiveNetManager.GetIsPlayerGetActiveItem(mPosID))
        {
            SetIsEnableArchiveButton(2);
        }
        else if (mActiveNetManager.GetPlayerTotalActiveValue() >= mDataInfo.Act_Point[0])
        {
            SetIsEnableArchiveButton(1);
        }
        else
        {
            SetIsEnableArchiveButton(0);
        }
    }
	
	// 设置领取按钮状态
	// ItemState-1-可以领取 2-已领取  0-未到活跃度
	private void SetIsEnableArchiveButton(int ItemState)
	{
		if (ItemState == 2)
		{
			mCouldArchiveEffect.SetActive(false);
			mAlreadyArchiveObject.SetActive(true);
			// Disabling the collider blocks clicks; ClickItem itself does not check the state.
			mClickButton.enabled = false;
            txtDrawTip.gameObject.SetActive(true);
            txtDrawTip.text = Localization.Get("UIActivity_11");
		}
		else if (ItemState == 1)
		{
			mAlreadyArchiveObject.SetActive(false);
			mClickButton.enabled = true;
			mCouldArchiveEffect.SetActive(true);
            txtDrawTip.gameObject.SetActive(true);
            txtDrawTip.text = Localization.Get("UIActivity_48");
		}
		else
		{
			mAlreadyArchiveObject.SetActive(false);
			mClickButton.enabled = false;
			mCouldArchiveEffect.SetActive(false);

            txtDrawTip.gameObject.SetActive(false);
		}

        // Requires a previous state other than -1 and 2, so a chest already claimed when the panel
        // opens shows no popup, and the popup appears once per transition.
        if (rewardState != -1 && rewardState != 2 && ItemState == 2)
            OnShowReward();

        rewardState = ItemState;
	}

    void OnShowReward()
    {
        ShowUIInfo uiinfo = new ShowUIInfo();
        uiinfo.UIName = "UIGetReward";
        uiinfo.pSender = mDataInfo.rewardInfo;

        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, uiinfo);
    }

    // 判定点击
    public void ClickItem()
    {
        mActiveNetManager.SendGetActiveItem(mPosID);

        // Item rewards with ID 3 or 4 get their own sound, other item IDs play nothing, and any
        // other reward kind plays the normal button sound.
        switch (mDataInfo.Reward_Type)
        {
            case (uint)RewardElemInfo.Kind.Item:        // 道具
                switch (mDataInfo.Reward_ID)
                {
                    case 3:     // 钻石
                        SoundManager.Singleton().m_SoundEffect.Play("Buy_Diamond");
                        break;
                    case 4:     // 金币
                        SoundManager.Singleton().m_SoundEffect.Play("Buy_Coin");
                        break;
                }
                break;
            default:
                SoundManager.Singleton().m_SoundEffect.Play("Button_Normal");
                break;
        }
    }
}
