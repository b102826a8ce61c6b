/*
 * Shows the player's investment offer, a countdown, and the reward when an investment completes.
 * The user's investFlag selects the offer from the shop list; when no offer remains, the finished
 * sprite replaces the prices and the button. Update refreshes the countdown every frame. Clicking
 * invest only sends a request. The screen changes when the invest-flag change event arrives, which
 * plays an effect and, after the effect's duration, pops up the silver reward.
 */
using System.Collections;
using UnityEngine;
using zenvodor.app;
using zenvodor.app.activity;

public class UIInvest : UIBase
{
    public UILabel txt_cost;
    public UILabel txt_gain;
    public UILabel txt_time;
    public UILabel txt_title;
    public UILabel txt_btnName;
    public UIButton btn_Handle;
    public UISprite spr_txt1;
    public UISprite spr_txt2;
    public UISprite spr_finished;
    public UISprite spr_1;
    public UISprite spr_2;
    public UISprite spr_time;
    public GameObject gain_eff;
    public UISprite spr_3;
    public UILabel txt_2;


    /// <summary>
    /// The investFlag value as last displayed. OnChangeInvest compares it with the new value to
    /// detect a rise.
    /// </summary>
    private uint cur_flag;
    private ShopConfigInfo m_shop_config;
    /// <summary>
    /// Reward amount saved for PopupReward, which runs later through Invoke.
    /// </summary>
    private uint gainReward;

    void Start()
    {
        txt_btnName.text = Localization.Get("UIActivity_76", true);
        txt_title.text = Localization.Get("UIActivity_75", true);
        txt_2.text = DataConfigGame.investGain.ToString();
        // Puts spr_3 5 units past the right end of txt_2, measured from its x plus its width.
        spr_3.transform.localPosition = new Vector3(txt_2.transform.localPosition.x + txt_2.width + 5, spr_3.transform.localPosition.y, 0);
        ShowInverInfo();
    }


    void Update()
    {
        ShowTime();
    }

    void OnEnable()
    {
        // The event id is the base field-change id plus the INVEST_FLAG value, so only changes to
        // that field reach OnChangeInvest.
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)eUserInfoChargeType.INVEST_FLAG, OnChangeInvest);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)eUserInfoChargeType.INVEST_FLAG, OnChangeInvest);
    }

    /// <summary>
    /// Selects the entry at index investFlag. For example, a flag of 2 with five entries selects
    /// the third entry; a flag of 5 or more selects none and shows the finished state.
    /// </summary>
    private void ShowInverInfo()
    {
        DataUserInfo _info = DataUserManager.Singleton().GetUserInfo();
        cur_flag = _info.investFlag;
        ArrayList tmp_shop_list = DataConfigShop.Singleton().getShopInfoList(13);

        m_shop_config = null;
        for (int i = 0, total = tmp_shop_list.Count; i < total; i++)
        {
            if (i >= cur_flag)
            {
                m_shop_config = (ShopConfigInfo)tmp_shop_list[i];
                break;
            }
        }

        if (m_shop_config != null)
        {
            spr_txt1.gameObject.SetActive(true);
            spr_txt2.gameObject.SetActive(true);
            spr_1.gameObject.SetActive(true);
            spr_2.gameObject.SetActive(true);
            spr_finished.gameObject.SetActive(false);
            txt_cost.text = m_shop_config.Buy_Resource_Value.ToString();
            txt_gain.text = m_shop_config.Gain_Resource_Value.ToString();
            btn_Handle.gameObject.SetActive(true);
            // Each element is positioned from the previous element's x plus its width. The sprites
            // overlap by 10, and there is a 10-unit gap after the cost label, so the row follows
            // the length of the cost text.
            spr_1.transform.localPosition = new Vector3(spr_txt1.transform.localPosition.x + spr_txt1.width - 10, spr_1.transform.localPosition.y, 0);
            txt_cost.transform.localPosition = new Vector3(spr_1.transform.localPosition.x + spr_1.width - 10, txt_cost.transform.localPosition.y, 0);
            spr_txt2.transform.localPosition = new Vector3(txt_cost.transform.localPosition.x + txt_cost.width + 10, spr_txt2.transform.localPosition.y, 0);
            spr_2.transform.localPosition = new Vector3(spr_txt2.transform.localPosition.x + spr_txt2.width - 10, spr_2.transform.localPosition.y, 0);
            txt_gain.transform.localPosition = new Vector3(spr_2.transform.localPosition.x + spr_2.width - 10, txt_gain.transform.localPosition.y, 0);
        }
        else
        {
            spr_txt1.gameObject.SetActive(false);
            spr_txt2.gameObject.SetActive(false);
            spr_1.gameObject.SetActive(false);
            spr_2.gameObject.SetActive(false);
            spr_finished.gameObject.SetActive(true);
            txt_cost.text = string.Empty;
            txt_gain.text = string.Empty;
            btn_Handle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// While the activity is open, the remaining time comes from its countdown. Otherwise it is the
    /// time left until create_time plus the open and effect periods, clamped at 0. Example:
    /// creation at 1000, open 500 and effect 300 give an end of 1800; at server time 1700, 100
    /// seconds remain, which falls in the minutes branch.
    /// </summary>
    private void ShowTime()
    {
        ActivityInfo _info = DataUserManager.Singleton().GetUserActivity().GetActivityInfo(ActivityType.ACTIVITY_TYPE_INVESTMENT_CAR);
        uint _time = 0;
        if (_info != null && _info.activityStatus == ActivityEvent.ACTIVITY_EVENT_TYPE_OPEN)
        {
            _time = TimeUtils.RemainTime(_info.countdown_time, _info.receiveTime);
        }
        else
        {
            DataUserInfo user = DataUserManager.Singleton().GetUserInfo();
            uint endTime = user.create_time + DataConfigGame.InvestGainOpenTime + DataConfigGame.InvestGainEffectTime;
            _time = endTime > TimeUtils.CurrentServerTime ? endTime - TimeUtils.CurrentServerTime : 0;
        }

        // One hour or more shows hours, one minute or more shows minutes, and anything less shows
        // seconds. Each branch picks its unit sprite and moves it 10 units past the number.
        if (_time >= 3600)
        {
            txt_time.text = TimeUtils.GetHours(_time).ToString();
            spr_time.transform.localPosition = new Vector3(txt_time.transform.localPosition.x + txt_time.width + 10, spr_time.transform.localPosition.y, 0);
            spr_time.spriteName = "invest_4";
            spr_time.MakePixelPerfect();
        }
        else if (_time >= 60)
        {
            txt_time.text = TimeUtils.GetMinutes(_time).ToString();
            spr_time.transform.localPosition = new Vector3(txt_time.transform.localPosition.x + txt_time.width + 10, spr_time.transform.localPosition.y, 0);
            spr_time.spriteName = "invest_5";
            spr_time.MakePixelPerfect();
        }
        else
        {
            txt_time.text = TimeUtils.GetSeconds(_time).ToString();
            spr_time.transform.localPosition = new Vector3(txt_time.transform.localPosition.x + txt_time.width + 10, spr_time.transform.localPosition.y, 0);
            spr_time.spriteName = "invest_6";
            spr_time.MakePixelPerfect();
        }
    }

    /// <summary>
    /// The reward is read from the offer shown before ShowInverInfo replaces m_shop_config and
    /// cur_flag, so these two steps must stay in this order. If the flag did not rise, the display
    /// is only refreshed.
    /// </summary>
    object OnChangeInvest(object pSender)
    {
        DataUserInfo info = DataUserManager.Singleton().GetUserInfo();
        if (cur_flag < info.investFlag)
        {
            this.gainReward = 0;
            if (m_shop_config != null)
            {
                this.gainReward = m_shop_config.Gain_Resource_Value;
            }
            gain_eff.SetActive(true);
            EffectHelper.play(gain_eff);
            float time = EffectHelper.getDuration(gain_eff);
            // Invoke looks up PopupReward by name, so renaming that method stops the popup. The
            // delay equals the effect's duration.
            Invoke("PopupReward", time);
        }
        ShowInverInfo();
        return null;
    }

    /// <summary>
    /// Hides the effect and shows UIItemInfoBox with a silver attribute reward of gainReward.
    /// </summary>
    void PopupReward()
    {
        gain_eff.SetActive(false);
        RewardElemInfo _rewardElemInfo = new RewardElemInfo();
        _rewardElemInfo.type = RewardType.ATTR;
        _rewardElemInfo.id = (uint)eUserType.SILVER_COUNT;
        _rewardElemInfo.value = this.gainReward;
        _rewardElemInfo.showAward = true;
        ShowUIInfo _showInfo = new ShowUIInfo();
        _showInfo.UIName = "UIItemInfoBox";
        _showInfo.pSender = _rewardElemInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _showInfo);
    }

    public void OnClickExit()
    {
        LogManager.Log("Return！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
    }

    public void OnClickInvest()
    {
        if (m_shop_config == null)
        {
            LogManager.LogError("m_shop_config is null");
            return;
        }
        // Only sends the request; the display updates when the invest-flag event arrives.
        ActivityDataManager.Instance.ReqInvest(m_shop_config.ID, true);
    }
}
