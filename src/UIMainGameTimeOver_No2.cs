/*
 * Handles the mad-man out-of-time panel for the mode scored by GetNo2Score, with prices and times
 * from the Classical_No2 tables. ShowUI sets up the purchase slot and stops the fight. It then
 * looks up where the current score falls on the level ranking and writes the gap to the next
 * record into the rank label. ClickBuy sends a single buy request until the market result comes
 * back. OnHandleBuyTimeSuccess and ClickClose both finish in TimeOut, with true only after a
 * purchase with no error.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 狂人赛时间耗光UI
/// </summary>
public class UIMainGameTimeOver_No2 : UIMainGameTimeOver_Base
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
    /// The purchase slot is 2 - PlayerBuyCount; its entry names the cost icon and selects the
    /// currency checked in ShowUI.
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
        // Paired with OnDisable so that market results reach only an enabled panel.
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

        // With PlayerBuyCount 0, MoneyType, Classical_No2_Time_Price and Classical_No2_Time_Add
        // are all read at index 2.
        mCostType.spriteName = "UIMainGameTimeOver_Icon_" + MoneyType[2 - PlayerBuyCount];
        mCostLabel.text = DataConfigGame.Classical_No2_Time_Price[2 - PlayerBuyCount].ToString();
        mTimeLabel.text = "再跑" + DataConfigGame.Classical_No2_Time_Add[2 - PlayerBuyCount].ToString() + "秒";

        //如果没钱,调完UISprite.m_IsGray取得灰色效果
        if (DataUserManager.Singleton().GetUserInfo().GetIsEnough((uint)MoneyType[2 - PlayerBuyCount], DataConfigGame.Classical_No2_Time_Price[2 - PlayerBuyCount]) == false)
        {
            // Disabled and grayed only when the price cannot be paid.
            mBuyButton.SetEnable(false);
            mBuyButton.tweenTarget.GetComponent<UISprite>().m_IsGray = true;
        }

        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP);
        mShowTime = Time.realtimeSinceStartup;
        // The countdown starts again from mLoseTime, and the show stamp uses unscaled real time.
        mTimer = mLoseTime;
        LevelRankInfo rankInfo = (GameSceneManager.Singleton().mCurrentLevel as GameSceneMainGame).rankInfo;
        // Ranking text is built only for a non-empty ranking whose top entry is someone else;
        // otherwise MadMan_01 is shown.
        if (rankInfo != null && rankInfo.m_RankDataList.Count > 0 && rankInfo.m_RankDataList[0].char_idx != DataUserManager.Singleton().GetUserInfo().ID)
        {
            // Unlike the drift panel, the label is activated before the lookup, so the -1 branch
            // shows it too.
            mRankNumberLabel.gameObject.SetActive(true);
            // GetNo2Score is called again for each message below; all those calls must return the
            // same value for the log and the label to agree.
            int rank = rankInfo.GetRankWithValue(m_Player.GetNo2Score());            
            // A rank of -1 means the lookup found no place for this score.
            if (rank == -1)
            {
                mRankNumberLabel.text =Localization.Get("MadMan_01");
            }
            else
            {
                RankItemInfo rankItemInfo = rankInfo.GetValueWithRank(rank);

                // mTargetScore becomes the score of the record being chased.
                mTargetScore = rankItemInfo.score;
                //我的记录在自己之下
                if (rankItemInfo.char_idx == DataUserManager.Singleton().GetUserInfo().ID)
                {
                    LogManager.Log("我的最好成绩：" + rankItemInfo.score + " " + m_Player.GetNo2Score());
                    // The record is the player's own: MadMan_02 shows the remaining points,
                    // truncated by the int cast.
                    mRankNumberLabel.text =string.Format( Localization.Get("MadMan_02"), (int)(rankItemInfo.score - m_Player.GetNo2Score()));
                }
                //别人的记录在自己之下
                else
                {
                    LogManager.Log("下一个别人的成绩：" + rankItemInfo.score + " " + m_Player.GetNo2Score());
                    // MadMan_03 shows rank + 1 and the gap, e.g. rank 2, score 5000 and a current
                    // score of 4300 give 3 and 700.
                    mRankNumberLabel.text = string.Format( Localization.Get("MadMan_03"),(rank + 1), (int)(rankItemInfo.score - m_Player.GetNo2Score()));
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
        // Unblocks ClickBuy on every reply, including errors.
        IsClick = false;
        var data = pSender as zenvodor.protocol.ss2c.ShopHandleResult;
        if (data.err_type != zenvodor.app.shop.ShopError.SHOPERROR_NONE)
        {
            return null;
        }
        // Adds time only for SHOPERROR_NONE, using the slot ShowUI priced.
        TimeOut(true, (int)DataConfigGame.Classical_No2_Time_Add[2 - PlayerBuyCount]);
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
        // The show stamp moves 5 seconds later with each accepted click.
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
        // Closing without buying passes false and the current slot's Classical_No2 time amount.
        TimeOut(false, (int)DataConfigGame.Classical_No2_Time_Add[2 - PlayerBuyCount]);
    }

    /// <summary>
    /// 获取奖励列表
    /// </summary>
    protected override List<StructBuyTimeReward> GetRewardList()
    {
        // Supplies the No2 reward list to the base class.
        return DataConfigGame.MadManBuyTimeNo2RewardList;
    }
}
