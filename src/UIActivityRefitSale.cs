/*
 * Drives the refit-sale panel for activity 19. Awake takes the first shop entry of shop list 14
 * and shows its price and gain. Start lists the activity rewards and sets up the buy button. The
 * button has three states, driven by whether the buff item is held, today's remaining purchases
 * and a pending-payment flag. A click uses a held buff item; otherwise it starts a payment and
 * greys the button until a pay result arrives. Shop, item and payment events registered in
 * OnEnable refresh the button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 改装打折
/// </summary>
[AddComponentMenu("Controller/UIActivity/UIActivityRefitSale")]
public class UIActivityRefitSale : UIActivityBase
{
    public UILabel txt_addMoney; //增加的钱

    public UILabel txt_gain; //增益收益（+10%）

    public UILabel txt_effect; //改装收益（+10%）

    public UILabel txt_remain; //剩余购买数量

    public UILabel txt_tip; //效果持续24小时

    public UILabel txt_btnName;

    public UIButton btn_addMoney;

    public GameObject tipObj;

    public UIGrid grid_item;

    public UIAwardItem prefab_item;

    /// <summary>
    /// The first entry of shop list 14, or null if that list is empty or missing.
    /// </summary>
    private ShopConfigInfo m_shop_config;

    private Dictionary<int, UIAwardItem> m_itemDic = new Dictionary<int, UIAwardItem>();

    /// <summary>
    /// True from starting a payment until a pay-success or pay-not-finished event clears it. While
    /// true, clicks only show a tip.
    /// </summary>
    private bool waitPayCallback;

    #region 继承函数

    protected void Awake()
    {

        txt_remain.text = string.Empty;

        tipObj.SetActive(false);
        act_id = 19;
        Init();

        // Only the first entry of shop list 14 is used.
        ArrayList list = DataConfigShop.Singleton().getShopInfoList(14);
		if (list != null && list.Count > 0)
		{
			m_shop_config = (ShopConfigInfo)list[0];
		}

		if (m_shop_config != null)
		{
			txt_addMoney.text = ShopDataManager.getCostString((ResourceType)m_shop_config.Buy_Resource_Type,(int)m_shop_config.Buy_Resource_Value);
            txt_gain.text = String.Format(Localization.Get("UIActivity_64"), m_shop_config.Gain_Resource_Value);
        }
		else
		{
			txt_addMoney.text = string.Empty;
            txt_gain.text = string.Empty;
		}

        txt_effect.text = Localization.Get("UIActivity_65");

        txt_tip.text = Localization.Get("UIActivity_67");
    }

	// Use this for initialization
	void Start () 
	{
        ShowAwardList();

        ShowRefitInfo();
	}
	
	// Update is called once per frame
	void Update () 
	{	
	
	}

    void OnEnable()
    {
        // Requests fresh refit-sale data on each enable. The REFIT_SALE_CALL_BACK listener below
        // redraws the button when it arrives.
        ShopDataManager.Singleton().GetRefitSaleData();
        RegistListen(GameEvent.EventShop.REFIT_SALE_CALL_BACK, OnHandleRefitSale);
        RegistListen(GameEvent.EventItem.ADD_ITEM, OnHandleAddItem);
        RegistListen(GameEvent.EventItem.DEL_ITEM, OnHandleDelItem);
        RegistEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED,OnHandlePayCallBack);
        RegistEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, OnHandlePayCallBack);

    }
	
	void OnDisable()
	{
        UnRegistListen(GameEvent.EventShop.REFIT_SALE_CALL_BACK, OnHandleRefitSale);
        UnRegistListen(GameEvent.EventItem.ADD_ITEM, OnHandleAddItem);
        UnRegistListen(GameEvent.EventItem.DEL_ITEM, OnHandleDelItem);
        UnRegistEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, OnHandlePayCallBack);
        UnRegistEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, OnHandlePayCallBack);
    }

    #endregion

    #region 显示函数

    private void ShowAwardList()
    {
        if (act_config != null)
        {

            int count = act_config.reward_list.Count;
            for (int i = 0; i < count; i++)
            {
                RewardShowInfo showInfo = AwardHandle.GetRewardShowInfo(act_config.reward_list[i]);

                UIAwardItem item;
                if(m_itemDic.TryGetValue(i, out item) == false)
                {
                    item = CreateAwardItem();
                    m_itemDic[i] = item;
                }
                item.name = "award" + i;
                item.gameObject.SetActive(true);
                // Rewards here are made clickable on each draw.
                item.canClick = true;
                item.ShowInfo(act_config.reward_list[i]);
            }
            grid_item.Reposition();
        }
    }

    private void ShowRefitInfo()
    {

        ShowButton();

    }

    private UIAwardItem CreateAwardItem()
    {
        UIAwardItem item = Instantiate(prefab_item) as UIAwardItem;
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, grid_item.gameObject);
        NGUITools.SetLayer(item.gameObject, grid_item.gameObject.layer);

        return item;
    }

    private void ShowButton()
    {
        bool isHave = ItemDataManager.Instance.GetIsHasItem(DataConfigGame.refitSaleBuffID);

        // A held buff item takes priority. The button stays live unless a payment is pending.
        if (isHave)
        {
            btn_addMoney.GetComponent<UISprite>().SetIsGray(waitPayCallback);
            txt_btnName.text = Localization.Get("UIActivity_69");
            return;
        }

        // If no purchase is left today, the button is greyed whatever the pending flag is.
        if (ShopDataManager.Singleton().todayBuyRefitBuffRemain <= 0)
        {
            btn_addMoney.GetComponent<UISprite>().SetIsGray(true);
            txt_btnName.text = Localization.Get("UIActivity_70");
            return;
        }

        btn_addMoney.GetComponent<UISprite>().SetIsGray(waitPayCallback);
        txt_btnName.text = Localization.Get("UIActivity_68"); 
    
    }


    #endregion

    #region 消息响应函数

    private object OnHandlePayCallBack(object pSender)
    {
        // Both success and not-finished results end the wait, so the button becomes usable again
        // either way.
        waitPayCallback = false;
        ShowButton();
        return null;
    }

    private object OnHandleRefitSale(object pSender)
    {
        ShowRefitInfo();
        return null;
    }

    private object OnHandleAddItem(object pSender)
    {
        // Only adds of the buff item matter. Sale data is refetched because a purchase changes
        // today's remaining count.
        if (pSender is uint && (uint)pSender == DataConfigGame.refitSaleBuffID)
        {
            ShopDataManager.Singleton().GetRefitSaleData();
            ShowButton();
        }
        return null;
    }

    private object OnHandleDelItem(object pSender)
    {
        if (pSender is uint && (uint)pSender == DataConfigGame.refitSaleBuffID)
        {
            ShowButton();
        }
        return null;
    }

    #endregion

    #region 按钮事件

    /// <summary>
    /// 加钱
    /// </summary>
    public void OnClickHanele()
    {
        string str = string.Empty;

        // The checks run in order: pending payment, missing config, held item, no purchases left,
        // and only then payment.
        if (waitPayCallback)
        {
            str = Localization.Get("UIActivity_16"); //购买未完成
			TipManager.Instance.ShowTip(str);
            return;
        }

        if (m_shop_config == null)
        {
            LogManager.LogError("读取shop配置信息出错");
            return;
        }

        DataItemInfo itemInfo = ItemDataManager.Instance.GetItemInfo((int)DataConfigGame.refitSaleBuffID);
        if (itemInfo != null)
        {
            // If the buff item is already held, one is used instead of buying another.
            ItemDataManager.Instance.ReqUseItem(itemInfo, 1, true);
            return;
        }

        if(ShopDataManager.Singleton().todayBuyRefitBuffRemain <= 0)
        {
            return;
        }

        PayDataManager.Instance.Pay(m_shop_config.ID);
        // Set after Pay is called, then the button is redrawn so it greys until a pay result event
        // arrives.
        waitPayCallback = true;
        ShowButton();
    }

    #endregion
}
