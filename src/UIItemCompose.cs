/*
 * Drives a dialog that turns fragments of one item into a composed item. ShowUI stores the
 * fragment's DataItemInfo, and showInfo reads the owned count and the compose rule to fill names,
 * icons and the largest possible compose count. OnAdd and OnReduce move needComposeNum between 0
 * and canComposeNum, and each change reruns initNumLabel, which recomputes and shows the gold and
 * diamond costs. OnComposeClick checks bag space and both balances against those costs, spreads
 * the needed fragments over the owned stacks and sends a compose request. The reply comes back
 * through OnItemOperationResult, which closes the dialog on error or plays a sound and opens the
 * reward window half a second later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.item;
using zenvodor.app.shop;

public class UIItemCompose : UIBase
{

    public UILabel NameLabel, NameLabel2, ItemNumLabel, ItemNumLabel2;

    public UITexture ItemIcon,ItemIcon2;

    public UIButton ExitButton, OkButton, AddButton, ReduceButton;

    public UILabel ComposeNumLabel;

    public GameObject goldIcon, diamondIcon;
    public UILabel costLabel, diamond_label;

    public GameObject m_goldObj, m_diamondObj, m_effObj;

    /// <summary>
    /// Fragment item being composed, set by ShowUI; showInfo does nothing while it is null.
    /// </summary>
    DataItemInfo m_info;
    ItemConfigInfo m_config;
    /// <summary>
    /// Compose rule for m_config.ID, or null when none exists; initNumLabel stops early on null,
    /// and OnComposeClick never reaches it because the count is then 0.
    /// </summary>
    ComposeConfigInfo m_composeConfig;
    /// <summary>
    /// needComposeNum is the player's chosen amount, kept within 0..canComposeNum; canComposeNum is
    /// how many composes the owned fragments allow, capped at 99.
    /// </summary>
    int needComposeNum, canComposeNum;
    uint cost;
    /// <summary>
    /// Kept in a field because delayShow runs later through Invoke and has no parameter to receive
    /// the reply.
    /// </summary>
    RepItemShowResult result;

    // Use this for initialization
    void Start()
    {

    }

    void Awake()
    {
        // Cost labels and the gold, diamond and effect objects start blank and hidden until
        // initNumLabel or a compose request shows them.
        costLabel.text = string.Empty;
        diamond_label.text = string.Empty;
        m_diamondObj.SetActive(false);
        m_goldObj.SetActive(false);
        m_effObj.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        InitButtonMessage(this.transform);
        // Registered here and removed in OnDisable, so replies arriving while the dialog is
        // disabled never reach this handler.
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ITEM_CLIENT_RESULT, OnItemOperationResult);
    }

    void OnDisable()
    {
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ITEM_CLIENT_RESULT, OnItemOperationResult);
    }

    private object OnItemOperationResult(object pSender)
    {
        result = pSender as RepItemShowResult;
        // Only compose replies are handled; any other action type falls through and returns null.
        switch (result.action_type)
        {
            case ItemAction.ITEM_ACTION_COMPOSE:
                #region ItemCompose
                // A nonzero err_type closes the dialog with no sound and no reward window.
                if (result.err_type != 0)
                {
                    OnExit();
                    return null;
                }
                SoundManager.Singleton().m_SoundEffect.Play("Effects_Composite");
                // Invoke finds delayShow by its string name, so renaming that method means
                // changing this string too.
                Invoke("delayShow", 0.5f);
                #endregion
                break;
        }
        return null;
    }
    void delayShow()
    {
        List<RewardElemInfo> awardList = new List<RewardElemInfo>();
        // One reward entry of value 1 is built per composed item: an item_count of 3 gives three
        // entries carrying the same item_type_idx.
        for (int i = 0; i < result.composeItem.item_count; i++)
        {
            RewardElemInfo m = new RewardElemInfo();
            m.type = RewardType.ITEM;
            m.id = result.composeItem.item_type_idx;
            m.value = 1;
            awardList.Add(m);
        }
        ShowUIInfo showUIInfo = new ShowUIInfo();
        showUIInfo.UIName = "UIGetReward";
        showUIInfo.pSender = awardList;
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
    }


    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        // A pSender that is not a DataItemInfo makes m_info null, and showInfo then leaves the
        // previous display untouched.
        m_info = pSender as DataItemInfo;
        showInfo();
    }



    void showInfo()
    {
        if (m_info == null) return;
        // Owned count for this config ID, used both for the label and for the compose limit.
        int fragmentNum = DataUserManager.Singleton().GetItemDataManager().GetHasItemCount(m_info.itemConfig.ID);

        m_config = m_info.itemConfig;

        //----------------------获取合成所需要的碎片
        m_composeConfig = DataConfigCompose.Singleton().getConfigInfo(m_config.ID);
        // With no compose rule for this fragment the names, icons and fragment count keep their
        // old values; the compose count is reset to 0 with no cost shown.
        if (m_composeConfig == null)
        {
            needComposeNum = canComposeNum = 0;
            initNumLabel();
            return;
        }

        // Config of the item the rule produces; it supplies the right-hand name and icon.
        ItemConfigInfo m_composeLook = DataConfigItem.Singleton().getItemConfigInfo(m_composeConfig.Item_ID);
        // A count of zero shows an empty label rather than "0".
        ItemNumLabel.text = fragmentNum > 0 ? fragmentNum.ToString() : string.Empty;
        NameLabel.text = m_config.colorName;
        NameLabel2.text = m_composeLook.colorName;

        ItemIcon2.mainTexture = m_composeLook.mainTexture;
        ItemIcon2.MakePixelPerfect();

        ItemIcon.mainTexture = m_info.itemConfig.mainTexture;
        ItemIcon.MakePixelPerfect();

        // The quotient is truncated: 25 fragments with Com_Num 10 give 2, and anything above 99 is
        // clamped to 99.
        canComposeNum = (int)(fragmentNum / m_composeConfig.Com_Num);
        if (canComposeNum > 99)
        {
            canComposeNum = 99;
        }
        // The selection starts at the maximum, so the dialog opens ready to compose everything the
        // fragments allow.
        needComposeNum = canComposeNum > 0 ? canComposeNum : 0; ;
        initNumLabel();
    }

    //关闭窗口
    public void OnExit()
    {
        // Also used by the error path of OnItemOperationResult and by both tip-button callbacks to
        // close the dialog.
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIItemComposeBox");
    }

    public void OnAdd()
    {
        // Stops at canComposeNum but still refreshes the labels.
        if (needComposeNum < canComposeNum)
        {
            needComposeNum += 1;
        }
        initNumLabel();
    }

    void initNumLabel()
    {
        ComposeNumLabel.text = needComposeNum.ToString();
        ItemNumLabel2.text = needComposeNum.ToString();

        // Both costs and both widgets are cleared before the rule is read, so totals from an
        // earlier count never linger; with no rule the method stops right after this.
        diamondCost = 0;
        goldCost = 0;
        m_diamondObj.SetActive(false);
        m_goldObj.SetActive(false);
        diamond_label.text = string.Empty;
        costLabel.text = string.Empty;
        if (m_composeConfig == null)
            return;

        // With fewer than two cost entries both rows sit at the origin; with two or more, gold
        // moves down 50 and diamond up 50 so they do not overlap.
        if (m_composeConfig.m_rewardList.Count < 2)
        {
            m_goldObj.transform.localPosition = new Vector3(0, 0, 0);
            m_diamondObj.transform.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            m_goldObj.transform.localPosition = new Vector3(0, -50, 0);
            m_diamondObj.transform.localPosition = new Vector3(0, 50, 0);
        }
        foreach (var item in m_composeConfig.m_rewardList)
        {
            // Entries with id 57 set diamondCost and entries matching the coin mod type set
            // goldCost, each as needComposeNum times the per-compose value, e.g. 3 composes at 200
            // give 600; other ids are ignored.
            if (item.id == 57u)
            {
                // A cost type missing from the rule stays at 0 and hidden.
                diamondCost = (int)(needComposeNum * item.value);
                m_diamondObj.SetActive(true);
                diamond_label.text = AwardTool.ChangeValue((uint)diamondCost);
                continue;
            }
            if (item.id == (uint)CharModType.CHAR_MOD_TYPE_COIN)
            {
                goldCost = (int)(needComposeNum * item.value);
                m_goldObj.SetActive(true);
                costLabel.text = AwardTool.ChangeValue((uint)goldCost);
            }
        }
    }

    /// <summary>
    /// Totals for the current selection, rewritten by every initNumLabel call and compared with the
    /// balances in OnComposeClick.
    /// </summary>
    int diamondCost, goldCost;

    public void OnReduce()
    {
        // Stops at 0 but still refreshes the labels.
        if (needComposeNum > 0)
        {
            needComposeNum -= 1;
        }
        initNumLabel();
    }

    /// <summary>
    /// Callback for the tip shown when honor is below diamondCost: button 0 opens
    /// UIOnlineRaceModelSelection, button 1 opens the profile on its VIP tab, and both close this
    /// dialog.
    /// </summary>
    void OnUITipButtonClicked1(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)//去购买
        {
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIOnlineRaceModelSelection");
            OnExit();
        }
        else if (index == 1)//升级VIP
        {
            ShowUIInfo showUIInfo = new ShowUIInfo();
            showUIInfo.UIName = "Main_UIProfile";
            showUIInfo.pSender = UIProfile.TAG_VIP;
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
            OnExit();
        }
    }

    /// <summary>
    /// Callback for the low-coin tip: button 0 opens the shop on its gold page and closes this
    /// dialog; other buttons do nothing.
    /// </summary>
    void OnUITipButtonClicked2(int index, object vObj)
    {
        LogManager.Log("点击了按钮" + index);
        if (index == 0)//购买金币
        {
            ShowUIInfo showUIInfo = new ShowUIInfo();
            showUIInfo.UIName = "UIShop";
            showUIInfo.pSender = Convert.ToUInt32(ShopType.Shop_Gold);
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
            OnExit();
        }
    }

    /// <summary>
    /// 点击合成按钮
    /// </summary>
    public void OnComposeClick()
    {
        // The effect is hidden first and shown again only once a request has actually been sent.
        m_effObj.SetActive(false);
        // Checks run in order: free bag slot, honor against diamondCost, coins against goldCost,
        // then a zero count; the first failure shows its tip and stops.
        if (DataUserManager.Singleton().GetItemDataManager().GetCanUsePos() < 1)
        {
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("SHOP_1", true), new string[] { Localization.Get("UITIP_SUBMIT", true) }, null, null, null, true));
            return;
        }
        if (DataUserManager.Singleton().GetUserInfo().honor < (ulong)diamondCost)
        {
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("SHOP_23", true), new string[] { Localization.Get("STRING_eONLINE_COMPETITION", true), Localization.Get("RACE_REWARD_GOVIP", true) }, null, OnUITipButtonClicked1, null, true));
            return;
        }

        if (DataUserManager.Singleton().GetUserInfo().CoinCount < (ulong)goldCost)
        {
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("SHOP_21", true), new string[] { Localization.Get("COMMON_BUY", true) }, null, OnUITipButtonClicked2, null, true));
            return;
        }
        // A zero selection passes the balance checks because both costs are then 0, yet sends
        // nothing.
        if (needComposeNum < 1)
            return;

        // Owned stacks of the fragment, drawn from in list order.
        List<DataItemInfo> itemList = DataUserManager.Singleton().GetItemDataManager().GetItemList(m_config.ID);

        ReqItemCompose req = new ReqItemCompose();
        req.infoList = new List<ReqItemComposeElem>();
        req.rule_id = m_composeConfig.Rule_Id;
        req.count = (ushort)needComposeNum;
        ReqItemComposeElem itemInfo;
        DataItemInfo dataInfo;
        // Fragments still to take. With 2 composes at Com_Num 10 this is 20; stacks of 8 and 15
        // give 8 from the first (12 left) and 12 from the second, then the loop ends.
        uint curNum = (uint)(needComposeNum * m_composeConfig.Com_Num);
        for (int i = 0; i < itemList.Count; i++)
        {
            dataInfo = itemList[i];
            itemInfo = new ReqItemComposeElem();
            itemInfo.index = dataInfo.elem.slot_idx;
            // A stack holding at least what remains supplies the rest and ends the loop, so later
            // stacks are not listed in the request.
            if (curNum > dataInfo.elem.amount)
            {
                itemInfo.item_count = (ushort)dataInfo.elem.amount;
                curNum -= dataInfo.elem.amount;
                req.infoList.Add(itemInfo);
            }
            else
            {
                itemInfo.item_count = (ushort)curNum;
                req.infoList.Add(itemInfo);
                break;
            }
        }
        req.ToBin();
        base.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ITEM_COMPOSE_MATER, req);

        // The effect stays on until the next click on the compose button hides it.
        m_effObj.SetActive(true);
    }
}
