/*
 * Runs the out-of-time panel for the challenge mode scored by move distance, using the
 * Challenge_No2 price and time tables. ShowUI stops the fight and sets the cost icon, price and
 * added seconds. It greys out the buy button if the player can't pay, and compares the move
 * distance with the level maximum. A buy goes out as an event, and its market result comes back to
 * OnHandleBuyTimeSuccess while the panel is enabled. Both that path and closing finish through
 * TimeOut.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 挑战赛时间耗光UI
/// </summary>
public class UIMainGameTimeOver_ChallengeNo2 : UIMainGameTimeOver_Base
{
    /// <summary>
    /// 当前本关获得金钱文本
    /// </summary>
    public UILabel mMoneyLabel_1 = null;
    /// <summary>
    /// 下一关获得金钱文本
    /// </summary>
    public UILabel mMoneyLabel_2 = null;
    /// <summary>
    /// 信息文本_1
    /// </summary>
    public UILabel mInfoLabel_1 = null;
    /// <summary>
    /// 信息文本_2
    /// </summary>
    public UILabel mInfoLabel_2 = null;    
    /// <summary>
    /// 失败几秒文本
    /// </summary>
    public UILabel mLoseLabel = null;

    /// <summary>
    /// 购买按钮
    /// </summary>
    public UIButton mBuyButton = null;

    /// <summary>
    /// 花费标签
    /// </summary>
    public UILabel mCostLabel = null;

    /// <summary>
    /// 花费类型
    /// </summary>
    public UISprite mCostType = null;

    /// <summary>
    /// 失败倒计时
    /// </summary>
    private float mTimer = 0;

    /// <summary>
    /// 显示时间
    /// </summary>
    private float mShowTime = 0;

    /// <summary>
    /// 失败时间
    /// </summary>
    public float mLoseTime = 10;

    /// <summary>
    /// Currency type per slot, indexed by 2 - PlayerBuyCount; it builds the icon name and picks the
    /// currency to check.
    /// </summary>
    public int[] MoneyType;
    public int[] Money;
    public Color LoseLabelNumberolor;
    public Color LoseLabelTxtColor;
    public Color InfoLabelNumberolor;
    public Color InfoLabelTxtrolor;
    public Color RankLabelNumberolor;
    public Color RankLabelTxtrolor;

    /// <summary>
    /// 是否点击
    /// </summary>
    private bool IsClick = false;

    /// <summary>
    /// 激活时
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        // Registration lasts from enable to disable, matching UnRegistEvent below.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyTimeSuccess);
    }

    /// <summary>
    /// 关闭时
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyTimeSuccess);
    }

    /// <summary>
    /// 显示自己
    /// </summary>
    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);

        // With PlayerBuyCount at 1, MoneyType, the price table and the time table are all read at
        // index 1.
        mCostType.spriteName = "UIMainGameTimeOver_Icon_" + MoneyType[2 - PlayerBuyCount];
        mCostLabel.text = DataConfigGame.Challenge_No2_Time_Price[2 - PlayerBuyCount].ToString();
        mTimeLabel.text = "再跑" + DataConfigGame.Challenge_No2_Time_Add[2 - PlayerBuyCount].ToString() + "秒";

        //如果没钱,调完UISprite.m_IsGray取得灰色效果
        if (DataUserManager.Singleton().GetUserInfo().GetIsEnough((uint)MoneyType[2 - PlayerBuyCount], DataConfigGame.Challenge_No2_Time_Price[2 - PlayerBuyCount]) == false)
        {
            // The button is disabled and grayed only when GetIsEnough reports too little of that
            // currency.
            mBuyButton.SetEnable(false);
            mBuyButton.tweenTarget.GetComponent<UISprite>().m_IsGray = true;
        }

        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP);
        // The show stamp is real time, and the countdown resets to mLoseTime on every ShowUI.
        mShowTime = Time.realtimeSinceStartup;
        mTimer = mLoseTime;

        // The move distance is truncated to int before it is compared with m_maxDistance.
        int mPlayerDistance = (int)m_Player.mCurrentMoveDistance;
        int mMaxDis = (GameSceneManager.Singleton().mCurrentLevel as GameSceneMainGame).m_maxDistance;

        // A distance above the maximum shows Challenge_01; otherwise, e.g. max 800 and distance
        // 650, Challenge_02 shows 150.
        if (mMaxDis < mPlayerDistance)
        {
            mRankNumberLabel.text = Localization.Get("Challenge_01");
        }
        else
        {
            mRankNumberLabel.text =string.Format( Localization.Get("Challenge_02"), (int)(mMaxDis - mPlayerDistance));
        }

        mMoneyLabel_1.text = ((uint)m_Player.mCurrentGold).ToString();
        mMoneyLabel_2.text = GameCarPlayer.m_NextReward.ToString();
    }

    /// <summary>
    /// 购买时间成功
    /// </summary>
    private object OnHandleBuyTimeSuccess(object pSender)
    {
        // Reset on any result, so the player can retry after an error.
        IsClick = false;
        var data = pSender as zenvodor.protocol.ss2c.ShopHandleResult;
        if (data.err_type != zenvodor.app.shop.ShopError.SHOPERROR_NONE)
        {
            return null;
        }
        // The bought seconds come from the same index ShowUI displayed.
        TimeOut(true, (int)DataConfigGame.Challenge_No2_Time_Add[2 - PlayerBuyCount]);
        return null;
    }

    /// <summary>
    /// 点击购买
    /// </summary>
    public void ClickBuy()
    {
        if (IsClick == true)
        {
            return;
        }
        IsClick = true;
        // Each accepted click adds 5 to the show stamp.
        mShowTime += 5;

        //请求购买时间
        var reqInstanceBuyItem = new zenvodor.protocol.c2ss.ReqInstanceBuyItem();
        // The request object is sent empty; the reply arrives as kMSGIDX_REP_MARKET_RESULT.
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_INSTANCE_BUY_ITEM, reqInstanceBuyItem);
    }

    /// <summary>
    /// 点击关闭UI
    /// </summary>
    public override void ClickClose()
    {
        // Closing passes false to TimeOut along with the current slot's time amount.
        TimeOut(false, (int)DataConfigGame.Challenge_No2_Time_Add[2 - PlayerBuyCount]);
    }

    /// <summary>
    /// 获取奖励列表
    /// </summary>
    protected override List<StructBuyTimeReward> GetRewardList()
    {
        // The base class receives the challenge distance reward list from this override.
        return DataConfigGame.ChallengeBuyTimeDistanceRewardList;
    }
}
