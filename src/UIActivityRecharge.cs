/*
 * Drives the recharge reward panel for activity 2. It lists the rewards from
 * act_config.reward_list in a grid, reusing items cached by index. It sets the button to one of
 * three states from the user's totalBuyDiamond and costGiftCount. OnClickRecharge branches on the
 * same two values: with no purchases it opens the UIShop UI with pSender 5; with purchases but no
 * claim it asks ActivityDataManager to claim; otherwise it does nothing. While the panel is
 * enabled, server changes to either field re-run ShowInfo.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 充值回馈
/// </summary>
[AddComponentMenu("Controller/UIActivity/UIActivityRecharge")]
public class UIActivityRecharge: UIActivityBase
{

	#region 继承函数

    public UILabel m_intro;//活动说明

    public GameObject m_btnEffect;//按钮特效

    public UIButton m_btnRecharge;//充值按钮

    public UIGrid m_grid;

    public UIActivityRechargeAward m_awardItemPrefab;//奖品item

    /// <summary>
    /// Reward items keyed by reward index. They are created once, then only shown or hidden.
    /// </summary>
    private Dictionary<int, UIActivityRechargeAward> m_itemAwardDic = new Dictionary<int, UIActivityRechargeAward>();

	protected void Awake()
	{
		act_id = 2;
		Init();
	}

	// Use this for initialization
	void Start () 
	{
        m_intro.text = Localization.Get("UIActivity_33");
        // ShowInfo also runs from OnEnable, so on first display the view is built twice.
        ShowInfo();
	}
	
	void OnEnable()
	{
		// The event ids are the base change id plus a field type, so only updates to these two
		// user fields refresh the panel.
		RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (ushort)MoneyType.MT_ACC_TOTAL_BUY_DIAMOND,new RegistFunction(OnUserChange));
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (ushort)MoneyType.MT_COST_GIFT_COUNT, new RegistFunction(OnUserChange));
        ShowInfo();
        // This reactivates every cached item, including any beyond the current reward count.
        ShowAwadList();
	}
	
	void OnDisable()
	{
		UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (ushort)MoneyType.MT_ACC_TOTAL_BUY_DIAMOND, new RegistFunction(OnUserChange));
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (ushort)MoneyType.MT_COST_GIFT_COUNT, new RegistFunction(OnUserChange));
        HideAwardList();
	}
	
#endregion

    private void ShowInfo()
    {
		DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
        
        //活动礼品展示
        if (act_config != null)
        {

            int count = act_config.reward_list.Count;
            for (int i = 0; i < count; i++)
            {
                RewardShowInfo showInfo = AwardHandle.GetRewardShowInfo(act_config.reward_list[i]);

                UIActivityRechargeAward item;
                if (m_itemAwardDic.TryGetValue(i, out item) == false)
                {
                    item = CreateAwardItem();
                    m_itemAwardDic[i] = item;
                }
                item.name = "award" + i;
                item.gameObject.SetActive(true);
                item.ShowInfo(act_config.reward_list[i]);
            }

            m_grid.Reposition();
        }

        //充值显示
        string tip = string.Empty;
		// No diamonds bought yet, so the first state sends the player to recharge.
		if(userInfo.totalBuyDiamond <= 0)
        {
            tip = Localization.Get("UIActivity_18"); //前往充值
            m_btnRecharge.GetComponent<UISprite>().SetIsGray(false);
            m_btnEffect.SetActive(true);
		}

        else if (userInfo.costGiftCount <= 0)
        {
			tip = Localization.Get("UIActivity_17"); //领取奖励
            m_btnRecharge.GetComponent<UISprite>().SetIsGray(false);
            m_btnEffect.SetActive(true);
		}
        else
        {
            tip = Localization.Get("UIActivity_11"); //已领取
            m_btnRecharge.GetComponent<UISprite>().SetIsGray(true);
            m_btnEffect.SetActive(false);
		}
        m_btnRecharge.GetComponentInChildren<UILabel>().text = tip;

    }

    private UIActivityRechargeAward CreateAwardItem()
    {
        UIActivityRechargeAward item = Instantiate(m_awardItemPrefab) as UIActivityRechargeAward;
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_grid.gameObject);
        NGUITools.SetLayer(item.gameObject, m_grid.gameObject.layer);

        return item;
    }

    private void HideAwardList()
    {
        foreach (UIActivityRechargeAward item in m_itemAwardDic.Values)
        {
            item.gameObject.SetActive(false);
        }
    }

    private void ShowAwadList()
    {
        foreach (UIActivityRechargeAward item in m_itemAwardDic.Values)
        {
            item.gameObject.SetActive(true);
        }
    }

    #region 按钮事件
	
	public void OnClickRecharge()
	{
		if (CheckActivity() == false)
		{
			return;
		}
		DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();

        // These checks must stay in step with those in ShowInfo so the click matches the label
        // shown.
        if(userInfo.totalBuyDiamond <= 0)
        {
             GoRecharge();
        }
        else if(userInfo.costGiftCount <= 0)
        {
             GoGetAward();
        }
	}
	#endregion

	#region 事件处理
	/// <summary>
	/// 充值
	/// </summary>
	private void GoRecharge()
	{
		ShowUIInfo info = new ShowUIInfo();
		info.UIName = "UIShop";
        info.pSender = 5u;
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,info);
	}

    /// <summary>
    /// 领取奖励
    /// </summary>
	private void GoGetAward()
	{
        // The view refreshes only when the server reports a change to one of the subscribed
        // fields.
        ActivityDataManager.Instance.ReqAwardCostGift();
	}

	private object OnUserChange(object pSender)
	{
		ShowInfo();
		return null;
	}

	#endregion

}
