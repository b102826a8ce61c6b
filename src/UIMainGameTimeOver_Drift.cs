/*
 * Shows the out-of-time panel for the mad-man drift race. It prices extra time from the
 * Classical_Drift tables and ranks the current drift distance against the level's leaderboard. It
 * tells the player the gap to the next record, whether their own or another player's. A buy
 * request is sent on click, and duplicate clicks are ignored until the market result arrives. A
 * successful result, or closing the panel, hands control to the base TimeOut with the
 * Classical_Drift time amount for the current slot.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 狂人赛时间耗光UI
/// </summary>
public class UIMainGameTimeOver_Drift : UIMainGameTimeOver_Base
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
    /// One entry per purchase slot, read at 2 - PlayerBuyCount; it gives both the cost icon suffix
    /// and the currency type for the affordability check.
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
        // Subscribed only while enabled; OnDisable removes the same handler.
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

        // PlayerBuyCount 2 reads slot 0 and PlayerBuyCount 0 reads slot 2 of every table here.
        mCostType.spriteName = "UIMainGameTimeOver_Icon_" + MoneyType[2 - PlayerBuyCount];
        mCostLabel.text = DataConfigGame.Classical_Drift_Time_Price[2 - PlayerBuyCount].ToString();
        mTimeLabel.text = "再跑" + DataConfigGame.Classical_Drift_Time_Add[2 - PlayerBuyCount].ToString() + "秒";

        //如果没钱,调完UISprite.m_IsGray取得灰色效果
        if (DataUserManager.Singleton().GetUserInfo().GetIsEnough((uint)MoneyType[2 - PlayerBuyCount], DataConfigGame.Classical_Drift_Time_Price[2 - PlayerBuyCount]) == false)
        {
            // An unaffordable price disables and grays the button; when the player can pay,
            // nothing here changes the button.
            mBuyButton.SetEnable(false);
            mBuyButton.tweenTarget.GetComponent<UISprite>().m_IsGray = true;
        }

        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP);
        mShowTime = Time.realtimeSinceStartup;
        // Real-time stamp and a countdown reset to mLoseTime each time the panel is shown.
        mTimer = mLoseTime;
        LevelRankInfo rankInfo = (GameSceneManager.Singleton().mCurrentLevel as GameSceneMainGame).rankInfo;
        // A rank line is computed only when rankInfo exists, has entries and its first entry is
        // not the current user; all other cases fall to MadMan_01.
        if (rankInfo != null && rankInfo.m_RankDataList.Count > 0 && rankInfo.m_RankDataList[0].char_idx != DataUserManager.Singleton().GetUserInfo().ID)
        {
            int rank = rankInfo.GetRankWithValue(m_Player.mCurrentDriftDistance);            
            // GetRankWithValue returns -1 when it finds no rank for this distance, and the generic
            // MadMan_01 text is shown.
            if (rank == -1)
            {
                mRankNumberLabel.text = Localization.Get("MadMan_01");
            }
            else
            {
                RankItemInfo rankItemInfo = rankInfo.GetValueWithRank(rank);
                // The label is activated only on this branch, where a rank was found.
                mRankNumberLabel.gameObject.SetActive(true);

                // mTargetScore takes the score of the record returned for this rank.
                mTargetScore = rankItemInfo.score;
                //我的记录在自己之下
                if (rankItemInfo.char_idx == DataUserManager.Singleton().GetUserInfo().ID)
                {
                    LogManager.Log("我的最好成绩：" + rankItemInfo.score + " " + m_Player.mCurrentDriftDistance);
                    // The entry found is the player's own best: MadMan_04 shows the distance gap,
                    // e.g. score 1200 and drift 950.4 give 249 after the int cast drops the
                    // fraction.
                    mRankNumberLabel.text =string.Format( Localization.Get("MadMan_04"), (int)(rankItemInfo.score - m_Player.mCurrentDriftDistance));
                }
                //别人的记录在自己之下
                else
                {
                    LogManager.Log("下一个别人的成绩：" + rankItemInfo.score + " " + m_Player.mCurrentDriftDistance);
                    // Another player's record: MadMan_05 gets rank + 1, so rank 0 displays as 1,
                    // then the gap to that score.
                    mRankNumberLabel.text =string.Format( Localization.Get("MadMan_05"),(rank + 1), (int)(rankItemInfo.score - m_Player.mCurrentDriftDistance));
                }
            }
        }
        else
        {
            mRankNumberLabel.text = Localization.Get("MadMan_01");
        }

        mMoneyLabel_1.text = ((uint)m_Player.mCurrentGold).ToString();
        mMoneyLabel_2.text = GameCarPlayer.m_NextReward.ToString();
    }

    /// <summary>
    /// 购买时间成功
    /// </summary>
    private object OnHandleBuyTimeSuccess(object pSender)
    {
        // Reset before the error check, so an error reply also unblocks ClickBuy.
        IsClick = false;
        var data = pSender as zenvodor.protocol.ss2c.ShopHandleResult;
        if (data.err_type != zenvodor.app.shop.ShopError.SHOPERROR_NONE)
        {
            return null;
        }
        // Extra time is granted only for SHOPERROR_NONE; other errors leave this handler with no
        // further effect.
        TimeOut(true, (int)DataConfigGame.Classical_Drift_Time_Add[2 - PlayerBuyCount]);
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
        // Pushes the show stamp 5 seconds later on each accepted click.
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
        // TimeOut gets false plus the current slot's Classical_Drift time amount.
        TimeOut(false, (int)DataConfigGame.Classical_Drift_Time_Add[2 - PlayerBuyCount]);
    }

    /// <summary>
    /// 获取奖励列表
    /// </summary>
    protected override List<StructBuyTimeReward> GetRewardList()
    {
        // The drift reward list the base class uses for this mode.
        return DataConfigGame.MadManBuyTimeDriftRewardList;
    }
}
