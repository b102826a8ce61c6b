/*
 * Donation dialog that lets the player give either tickets or diamonds, with diamonds gated by a
 * VIP level from config. ShowInfo reads the user info and the ticket count, then picks the
 * currency through SetSelectTicket or SetSelectDiamond. Those methods set the cap m_maxNum and
 * default the amount to it. The amount changes through the plus/minus buttons or typed input, both
 * clamped to the cap, and the donate button sends the matching request. Money, ticket-item and
 * fleet-free events refresh the counts or close the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using zenvodor.app.scene;

public class UIFleet2Donate : UIBase
{
    /// <summary>
    /// A selType of 0 means no choice has been made yet, and ShowInfo then picks a default.
    /// </summary>
    private const int TICKET = 1;
    private const int DIAMOND = 2;
    public UILabel m_title;
    public UILabel m_txt1;
    public UILabel m_txt2;
    public UILabel m_txt3;
    public UILabel m_txt4;
    public UILabel m_txt5;
    public UILabel m_txt6;
    public UILabel m_txt7;
    public UILabel m_txt8;
    public UILabel m_txt9;
    public GameObject objIcon;
    public UIButton m_btnDonate;
    public UILabel m_txtHasTicketCount;
    public UILabel m_txtHasDiamondCount;
    public UILabel m_txtFunds;
    public UIInput m_numLabel;
    public GameObject selTicket;
    public GameObject selDiamond;

    private int selType = 0;
    private int m_num = 1;
    /// <summary>
    /// Upper bound for the amount: the ticket count or the diamond count, depending on the current
    /// selection.
    /// </summary>
    private int m_maxNum = 0;

    private DataUserInfo user_info;


    void Start()
    {
        m_title.text = Localization.Get("FLEET_DONATE_1");
        m_txt1.text = Localization.Get("FLEET_DONATE_2");
        m_txt2.text = Localization.Get("FLEET_DONATE_3");
        m_txt3.text = Localization.Get("FLEET_DONATE_4");
        m_txt4.text = Localization.Get("FLEET_DONATE_5");
        m_txt5.text = Localization.Get("FLEET_DONATE_6");
        m_txt6.text = Localization.Get("FLEET_DONATE_7");
        m_txt7.text = Localization.Get("FLEET_DONATE_8");
        m_txt8.text = Localization.Get("FLEET_DONATE_9");



        // A required VIP level of 0 hides the VIP hint and its icon.
        bool active = DataConfigGame.CarTeam_donateDiamondNeedVipLv != 0;

        if (active)
        {
            objIcon.SetActive(true);
            m_txt9.gameObject.SetActive(true);
            m_txt9.text = string.Format(Localization.Get("FLEET_DONATE_11"), DataConfigGame.CarTeam_donateDiamondNeedVipLv);
            m_btnDonate.GetComponentInChildren<UILabel>().text = Localization.Get("FLEET_DONATE_10");
            // Offsets the icon to the left of the hint by the label's width plus a 5-unit gap.
            objIcon.transform.localPosition = new Vector3(m_txt9.transform.localPosition.x - m_txt9.width - 5, objIcon.transform.localPosition.y, 0);
        }
        else
        {
            objIcon.SetActive(false);
            m_txt9.gameObject.SetActive(false);
        }

        ShowInfo();
    }

    void OnEnable()
    {
        EventDelegate.Add(m_numLabel.onChange, OnChangeInput);
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)CHARINFO_FIELD.PBI_FIELD_MONEY, OnUserChange);
        RegistEvent(GameEvent.EventItem.UPDATE_ITEM_COUNT, OnItemUpdate);
        RegistEvent(GameEvent.EventItem.DEL_ITEM, OnItemUpdate);
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_FREE, OnFreeFleet);
    }

    void OnDisable()
    {
        EventDelegate.Remove(m_numLabel.onChange, OnChangeInput);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)CHARINFO_FIELD.PBI_FIELD_MONEY, OnUserChange);
        UnRegistEvent(GameEvent.EventItem.UPDATE_ITEM_COUNT, OnItemUpdate);
        UnRegistEvent(GameEvent.EventItem.DEL_ITEM, OnItemUpdate);
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_FREE, OnFreeFleet);
    }

    private void ShowInfo()
    {
        // OnClickDiamond and SetSelectDiamond also read this cached user_info, so ShowInfo must
        // run before either of them.
        user_info = DataUserManager.Singleton().GetUserInfo();
        uint vip_level = user_info.VipLevel;
        int ticketCount = ItemDataManager.Instance.GetHasItemCount(DataConfigGame.CarTeam_ticketID);

        m_txtHasTicketCount.text = ticketCount + "";
        m_txtHasDiamondCount.text = user_info.DiamondCount + "";

        if (selType == 0)
        {
            // Default choice: tickets whenever any are owned or the VIP level is too low for
            // diamonds. For example, 0 tickets with VIP 3 against a requirement of 5 still selects
            // tickets; diamonds are chosen only when both conditions fail.
            if (ticketCount > 0 || DataConfigGame.CarTeam_donateDiamondNeedVipLv > vip_level)
            {
                SetSelectTicket();
            }
            else {
                SetSelectDiamond();
            }
        }
        else if (selType == TICKET)
        {
            SetSelectTicket();
        }
        else if (selType == DIAMOND) {
            SetSelectDiamond();
        }
    }

    public void OnClickExit()
    {
        LogManager.Log("click -> OnClickExit");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
    }

    public void OnClickDonate()
    {
        LogManager.Log("click -> OnClickDonate");
        if (string.IsNullOrEmpty(m_numLabel.label.text))
        {
            return;
        }
        uint num = 0;
        // Non-numeric text parses to 0 and is then ignored.
        uint.TryParse(m_numLabel.label.text, out num);
        if (num <= 0)
        {
            return;
        }

        // The active selection marker decides which request is sent.
        if (selTicket.activeSelf)
        {
            FleetDataManager.Instance.ReqItemDonate(num,true);
        }
        else if (selDiamond.activeSelf)
        {
            FleetDataManager.Instance.ReqMoneyDonate(num,true);
        }
    }

    public void OnClickDiamond()
    {
        LogManager.Log("click -> OnClickDiamond");
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.BUTTON_NORMAL, -1);
        // Below the required VIP level a tip is shown and the selection stays unchanged.
        if (DataConfigGame.CarTeam_donateDiamondNeedVipLv > user_info.VipLevel)
        {
            string contentStr = string.Format(Localization.Get("FLEET_DONATE_11"), DataConfigGame.CarTeam_donateDiamondNeedVipLv);
            TipManager.Instance.ShowTip(contentStr);
        }
        else {
            SetSelectDiamond();
        }
        
    }

    public void OnClickTicket()
    {
        LogManager.Log("click -> OnClickTicket");
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.BUTTON_NORMAL, -1);
        SetSelectTicket();
    }

    private void SetSelectTicket()
    {
        selType = TICKET;
        selTicket.SetActive(true);
        selDiamond.SetActive(false);
        m_maxNum = ItemDataManager.Instance.GetHasItemCount(DataConfigGame.CarTeam_ticketID);
        m_txtFunds.text = m_maxNum + "";
        // The amount defaults to the full cap; with 7 tickets, the input shows 7.
        SetNum(m_maxNum);
        m_num = m_maxNum;
    }

    private void SetSelectDiamond()
    {
        selType = DIAMOND;
        selDiamond.SetActive(true);
        selTicket.SetActive(false);
        m_maxNum = (int)user_info.DiamondCount;
        m_txtFunds.text = m_maxNum + "";
        SetNum(m_maxNum);
        m_num = m_maxNum;
    }

    private void SetNum(int num)
    {
        // Clamps the displayed amount into the range 0 to m_maxNum.
        if (num > m_maxNum) num = m_maxNum;
        if (num < 0) num = 0;
        m_numLabel.text = num + "";
    }


    public void OnClickPlus()
    {
        LogManager.Log("click -> OnClickDiamond");
        if (m_num < m_maxNum)
        {
            m_num += 1;
        }
        SetNum(m_num);
    }

    public void OnClickMinus()
    {
        LogManager.Log("click -> OnClickDiamond");
        // Minus stops at 1; with a cap of 0, SetNum still shows 0.
        if (m_num > 1)
        {
            m_num -= 1;
        }
        SetNum(m_num);
    }

    private object OnFleetUpdate(object pSender)
    {
        m_txtFunds.text = FleetMyData.Instance().funds + "";
        return null;
    }

    private void OnChangeInput()
    {
        // Typed values above the cap are cut to it, so 50 with a cap of 12 becomes 12; unparsable
        // text becomes 0.
        if (UIInput.current)
        {
            int num = 0;
            int.TryParse(UIInput.current.label.text, out num);
            m_num = num;
            if (m_num > m_maxNum)
            {
                m_num = m_maxNum;
            }
            m_txtFunds.text = m_num + "";
            m_numLabel.text = m_num + "";
        }
    }

    private object OnUserChange(object pSender)
    {
        ShowInfo();
        return null;
    }

    private object OnItemUpdate(object pSender)
    {
        // The payload is unboxed as uint, so this event must carry the item id as a boxed uint;
        // only the ticket item triggers a refresh.
        if ((uint)pSender == DataConfigGame.CarTeam_ticketID)
        {
            ShowInfo();
        }
        return null;
    }

    private object OnFreeFleet(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
        return null;
    }

}
