/*
 * Drives the panel for activity 9. On enable it fills a grid with one reward item per entry in
 * act_config.reward_list and sets the recharge button from one decimal digit of the user's
 * noble_gift_lv. Items are cached by index and reused. While the panel is enabled, a server change
 * to the MT_NOBLE_GIFT field re-runs ShowInfo so the button follows the new value. Clicking the
 * button, when that digit is 0 and CheckActivity passes, pays for the first shop id in
 * act_config.Goods.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 充值回馈
/// </summary>
[AddComponentMenu("Controller/UIActivity/UIActivityOverflowRefit")]
public class UIActivityOverflowRefit: UIActivityBase
{

	#region 继承函数

    public UILabel m_intro;//活动说明

    public UILabel m_tip; //保底次数

    public GameObject m_btnEffect;//按钮特效

    public UIButton m_btnRecharge;//充值按钮

    public UIGrid m_grid;

    public UIActivityRechargeAward m_awardItemPrefab;//奖品item

    /// <summary>
    /// Reward items keyed by their index in reward_list. Each is created once on first need, then
    /// only shown or hidden, never destroyed here.
    /// </summary>
    private Dictionary<int, UIActivityRechargeAward> m_itemAwardDic = new Dictionary<int, UIActivityRechargeAward>();
	
    /// <summary>
    /// Set by ShowInfo. OnClickRecharge reads it, so it only reflects the user state as of the last
    /// ShowInfo call.
    /// </summary>
    private int hasGift; //礼包是否购买：0未购买，1已购买

	protected void Awake()
	{
		// The id is assigned before Init is called, so Init already sees 9.
		act_id = 9;
		Init();
	}

	// Use this for initialization
	void Start () 
	{
		m_tip.text = Localization.Get("UIActivity_39"); //满十赠一
		m_intro.text = Localization.Get("UIActivity_40"); //可领相应礼品
	}
	
	// Update is called once per frame
	void Update () 
	{	
	
	}

	void OnEnable()
	{
		// The event id is the base change id plus the MT_NOBLE_GIFT field type, so only changes to
		// that one field trigger OnUserChange. OnDisable removes the same id.
		RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (ushort)MoneyType.MT_NOBLE_GIFT,new RegistFunction(OnUserChange));
		ShowInfo();
		// After ShowInfo this also reactivates every cached item, including any kept from an
		// earlier, longer reward list.
		ShowAwadList();
	}
	
	void OnDisable()
	{
		UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (ushort)MoneyType.MT_NOBLE_GIFT,new RegistFunction(OnUserChange));
		HideAwardList();
	}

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
                // Reuses the cached item for this index, so re-enabling the panel does not create
                // duplicate grid children.
                if (m_itemAwardDic.TryGetValue(i, out item) == false)
                {
                    item = CreateAwardItem();
                    m_itemAwardDic[i] = item;
                }
                item.name = "award" + i;
                item.gameObject.SetActive(true);
                item.ShowInfo(act_config.reward_list[i]);
            }

            // Runs after all items are active, so the grid lays out the full set.
            m_grid.Reposition();

        }

        //充值显示
        hasGift = (int)((float)userInfo.noble_gift_lv / 1000);
        // Together with the line above, this keeps the thousands digit. For example, noble_gift_lv
        // 12345 gives 12345 / 1000 = 12.345, truncated to 12, and 12 % 10 = 2; a nonzero digit
        // shows the greyed "claimed" state.
        hasGift = hasGift % 10;

        string tip = string.Empty;
		// Digit 0 is the only state where the button is live and its effect is shown.
		if(hasGift == 0)
        {
            tip = Localization.Get("UIActivity_18"); //前往充值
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
        foreach(UIActivityRechargeAward item in m_itemAwardDic.Values)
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

#endregion

	#region 按钮事件
	
	public void OnClickRecharge()
	{
		if (CheckActivity() == false)
		{
			return;
		}
		
        // In the claimed state the click does nothing after the activity check.
        if (hasGift == 0)
        {
            GoRecharge();
        }



	}
    #endregion

	#region 事件处理

    /// <summary>
    /// 充值
    /// </summary>
    private void GoRecharge()
    {
        // The activity is checked again here, so GoRecharge stays guarded even if called from
        // elsewhere.
        if (CheckActivity() == false)
        {
            return;
        }

        // Only the first entry of Goods is used as the shop id, so the list must hold at least one
        // entry.
        uint shopID = act_config.Goods[0];
        ShopConfigInfo shopInfo = DataConfigShop.Singleton().getShopConfigInfo(shopID);
        // A missing shop config logs the id and starts no payment.
        if (shopInfo == null)
        {
            LogManager.LogError("读取shop配置信息出错,ID = " + shopID);
            return;
        }
        else
        { 
            PayDataManager.Instance.Pay(shopID);
        }
    }

    private object OnUserChange(object pSender)
    {
        // Rebuilds the rewards and button from the fresh user info. The return value is ignored.
        ShowInfo();
        return null;
    }

	#endregion

}
