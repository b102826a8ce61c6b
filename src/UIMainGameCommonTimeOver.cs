/*
 * Shows a buy-time panel when a run's time runs out. The price, the currency icon and the added
 * seconds are chosen by the player's buy count, and subclasses supply the price, the seconds, the
 * score text and the target. ShowUI stops the fight, fills the labels and greys out the buy button
 * when the user lacks the currency. ClickBuy sends one buy request. On a successful market result
 * the handler sets the target score and resumes the run through TimeOut with the bought seconds,
 * while ClickClose resumes it with a failed-buy event.
 */
using UnityEngine;

public class UIMainGameCommonTimeOver : UIMainGameTimeOver_Base
{
	public UILabel mMoneyLabel_1;
	public UILabel mMoneyLabel_2;
	public UILabel mInfoLabel_1;
	public UILabel mInfoLabel_2;
	public UILabel mLoseLabel;
	public UIButton mBuyButton;
	public UILabel mCostLabel;
	public UISprite mCostType;
	float mTimer;
	float mShowTime;
	public int[] MoneyType;
	public int[] Money;

	public float mLoseTime = 10;
	public Color LoseLabelNumberolor;
	public Color LoseLabelTxtColor;
	public Color InfoLabelNumberolor;
	public Color InfoLabelTxtrolor;
	public Color RankLabelNumberolor;
	public Color RankLabelTxtrolor;
	bool IsClick = false;

	protected override void OnEnable()
	{
		base.OnEnable();
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyTimeSuccess);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyTimeSuccess);
	}

	/// <summary>
	/// 获取当前分数
	/// </summary>
	/// <returns></returns>
	public virtual string GetCurrentScoreMessage()
	{
		return string.Empty;
	}

	/// <summary>
	/// 获取目标分数总表
	/// </summary>
	/// <returns></returns>
	public virtual string GetTargetScoreMessage()
	{
		return string.Empty;
	}

	/// <summary>
	/// 获取购买时间的价格
	/// </summary>
	/// <returns></returns>
	public virtual int GetTimePrice()
	{
		return 0;
	}

	/// <summary>
	/// 获取购买时间增加时间量
	/// </summary>
	/// <returns></returns>
	public virtual int GetTimeAdd()
	{
		return 0;
	}

	public override void ShowUI(object pSender)
	{
		base.ShowUI(pSender);

		// The index 2 - PlayerBuyCount maps the buy count onto MoneyType: a count of 2 reads
		// element 0 and a count of 0 reads element 2, so MoneyType needs an entry for every count
		// that can occur.
		mCostType.spriteName = "UIMainGameTimeOver_Icon_" + MoneyType[2 - PlayerBuyCount];

		mCostLabel.text = GetTimePrice().ToString();
		mTimeLabel.text = "再跑" + GetTimeAdd() + "秒";
		// Disables and greys the button when the user's balance of that currency is below the
		// price; nothing in this class enables it again.
		if (!DataUserManager.Singleton().GetUserInfo().GetIsEnough((uint)MoneyType[2 - PlayerBuyCount], (uint)GetTimePrice()))
		{
			mBuyButton.SetEnable(false);
			mBuyButton.tweenTarget.GetComponent<UISprite>().m_IsGray = true;
		}

		SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_STOP);
		// realtimeSinceStartup ignores the time scale, so the recorded moment is unaffected by the
		// stopped fight; the countdown restarts from mLoseTime.
		mShowTime = Time.realtimeSinceStartup;
		mTimer = mLoseTime;

		mRankNumberLabel.text = GetCurrentScoreMessage();
	}

	object OnHandleBuyTimeSuccess(object pSender)
	{
		// The click guard is cleared on every market result, success or error, so ClickBuy can
		// send another request after a failure.
		IsClick = false;

		zenvodor.protocol.ss2c.ShopHandleResult recv = pSender as zenvodor.protocol.ss2c.ShopHandleResult;
		zenvodor.app.shop.ShopError type = recv.err_type;
		switch (type)
		{
			case zenvodor.app.shop.ShopError.SHOPERROR_NONE:
				// The target score is set before TimeOut hides the panel, and both use the
				// PlayerBuyCount captured in ShowUI, so the added seconds match the label.
				SetTargetScore(PlayerBuyCount);
				TimeOut(true, GetTimeAdd());
				break;
			default:
				break;
		}
		return null;
	}

	public void ClickBuy()
	{
		// IsClick blocks repeat requests until a market result arrives.
		if (IsClick)
		{
			return;
		}
		IsClick = true;

		// Moves the recorded show time 5 seconds later.
		mShowTime += 5;
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_INSTANCE_BUY_ITEM, new zenvodor.protocol.c2ss.ReqInstanceBuyItem());
	}

	/// <summary>
	/// 获取目标分数
	/// </summary>
	/// <returns></returns>
	public virtual int GetTargetScore()
	{
		return 0;
	}

	public override void ClickClose()
	{
		// Closing reports a failed buy, but it still passes the time amount and resumes the fight
		// through TimeOut.
		TimeOut(false, GetTimeAdd());
	}
}
