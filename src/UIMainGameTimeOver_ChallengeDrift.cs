/*
 * Shows the out-of-time panel for a challenge drift run. ShowUI prices the next time purchase from
 * the Challenge_Drift tables, pauses the fight and shows how much drift distance is left to pass
 * the level's maximum. ClickBuy sends a buy request and blocks repeat clicks until
 * OnHandleBuyTimeSuccess gets the market result. That handler and ClickClose both end in the base
 * TimeOut, and pass true only after a purchase with no error.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 挑战赛时间耗光UI
/// </summary>
public class UIMainGameTimeOver_ChallengeDrift : UIMainGameTimeOver_Base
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
    /// Read at 2 - PlayerBuyCount like the price tables; the entry is both the icon sprite suffix
    /// and the currency type passed to GetIsEnough.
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
        // Paired with the UnRegistEvent in OnDisable, so only an active panel handles market
        // results.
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

        // Every table here is read at 2 - PlayerBuyCount: a PlayerBuyCount of 2 reads index 0, and
        // 0 reads index 2.
        mCostType.spriteName = "UIMainGameTimeOver_Icon_" + MoneyType[2 - PlayerBuyCount];
        mCostLabel.text = DataConfigGame.Challenge_Drift_Time_Price[2 - PlayerBuyCount].ToString();
        mTimeLabel.text = "再跑" + DataConfigGame.Challenge_Drift_Time_Add[2 - PlayerBuyCount].ToString() + "秒";

        //如果没钱,调完UISprite.m_IsGray取得灰色效果
        if (DataUserManager.Singleton().GetUserInfo().GetIsEnough((uint)MoneyType[2 - PlayerBuyCount], DataConfigGame.Challenge_Drift_Time_Price[2 - PlayerBuyCount]) == false)
        {
            // The button is only ever disabled and grayed here when the price cannot be paid;
            // ShowUI never turns it back on.
            mBuyButton.SetEnable(false);
            mBuyButton.tweenTarget.GetComponent<UISprite>().m_IsGray = true;
        }

        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP);
        mShowTime = Time.realtimeSinceStartup;
        // mShowTime uses realtimeSinceStartup, which Time.timeScale does not affect; mTimer
        // restarts from mLoseTime, which is 10 unless set in the Inspector.
        mTimer = mLoseTime;

        int mPlayerDistance = (int)m_Player.mCurrentDriftDistance;
        int mMaxDis = (GameSceneManager.Singleton().mCurrentLevel as GameSceneMainGame).m_maxDistance;

        // Past m_maxDistance, Challenge_01 is shown with no number; otherwise Challenge_02 gets
        // the gap, e.g. max 500 and drift 320 give 180, and equal values give 0.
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
        // Cleared before the error check, so a failed purchase still lets ClickBuy send another
        // request.
        IsClick = false;
        var data = pSender as zenvodor.protocol.ss2c.ShopHandleResult;
        if (data.err_type != zenvodor.app.shop.ShopError.SHOPERROR_NONE)
        {
            return null;
        }
        // Time is added only when err_type is SHOPERROR_NONE.
        TimeOut(true, (int)DataConfigGame.Challenge_Drift_Time_Add[2 - PlayerBuyCount]);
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
        // Each accepted click moves the stored show stamp 5 seconds later.
        mShowTime += 5;

        //请求购买时间
        var reqInstanceBuyItem = new zenvodor.protocol.c2ss.ReqInstanceBuyItem();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_INSTANCE_BUY_ITEM, reqInstanceBuyItem);
    }

    /// <summary>
    /// 点击关闭UI
    /// </summary>
    public override void ClickClose()
    {
        // Closing calls TimeOut with false, passing the same amount a purchase would add.
        TimeOut(false, (int)DataConfigGame.Challenge_Drift_Time_Add[2 - PlayerBuyCount]);
    }

    /// <summary>
    /// 获取奖励列表
    /// </summary>
    protected override List<StructBuyTimeReward> GetRewardList()
    {
        // No reward list for this mode.
        return null;
    }
}
