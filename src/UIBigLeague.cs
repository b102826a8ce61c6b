/*
 * Runs the main big league panel, which shows the summed top-three prize on a row of digit rollers
 * and a join button that reflects the entry state. On start it zeroes the rollers, requests join
 * times, fills the localized labels, shows the prizes and sets the button. ShowPrize builds the
 * zero-padded total in val and schedules GoToTargetValue after DataConfigGame.BigLeaguePlayTime
 * seconds, which rolls each roller to its digit. A join-times reply, or an instance update for the
 * big league competition type, restarts this roll. Pay events and ticket-flag changes only redraw
 * the button, which waitPayCallback grays while a purchase is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using zenvodor.protocol;
using static zenvodor.protocol.ss2c;

public class UIBigLeague : UIBase
{
    /// <summary>
    /// Rollers in display order; roller i shows the i-th character of val, so the list must not
    /// hold more entries than val has characters.
    /// </summary>
    public List<UINumberRoll> m_rmbLabelList = new List<UINumberRoll>();
    /// <summary> 所有滚筒的滚动时间 </summary>
    public float m_dur = 0.5f;
    /// <summary> 每个间隔耗费的秒数 </summary>
    public float m_space = .01f;
    /// <summary> 每个滚筒间隔递增/减的间隔时间 </summary>
    public float m_weaken = 0.02f;
    public float m_playTime = 2f;
    public UILabel m_titileLabel;
    public UILabel m_no1NameLabel;
    public UILabel m_no2NameLabel;
    public UILabel m_no3NameLabel;
    public UILabel m_no1Label;
    public UILabel m_no2Label;
    public UILabel m_no3Label;
    public UILabel m_btnShowRewardLabel;
    public UILabel m_btnIntroLabel;
    public UILabel m_btnJoinLabel;
    public UILabel txt_btnTop;
    /// <summary>
    /// Prize total as a zero-padded decimal string, written by ShowPrize and read by
    /// GoToTargetValue.
    /// </summary>
    private string val;
    /// <summary>
    /// Set in OnHandlePay and cleared by either pay event; ShowButton grays the join button from
    /// it, and OnClickBtnJoin refuses to continue while it is true.
    /// </summary>
    private bool waitPayCallback = false;//等待支付回调
    void Start()
    {
        // Zeroing the rollers and setting their durations before ShowPrize schedules the delayed
        // roll makes them start from 0.
        SetInitNumber();
        ReqData();
        m_btnShowRewardLabel.text = Localization.Get("BIG_LEAGUE_9");
        m_btnIntroLabel.text = Localization.Get("BIG_LEAGUE_10");
        txt_btnTop.text = Localization.Get("BIG_LEAGUE_11");
        m_titileLabel.text = Localization.Get("BIG_LEAGUE_2");
        m_no1NameLabel.text = Localization.Get("BIG_LEAGUE_3");
        m_no2NameLabel.text = Localization.Get("BIG_LEAGUE_4");
        m_no3NameLabel.text = Localization.Get("BIG_LEAGUE_5");
        ShowPrize();
        ShowButton();
    }
    /// <summary>
    /// The reply arrives in OnHandleLeagueJoinTimes, which resets the rollers and replays the prize
    /// roll.
    /// </summary>
    private void ReqData()
    {
        zenvodor.protocol.c2ss.ReqLeagueJoinTimes req = new zenvodor.protocol.c2ss.ReqLeagueJoinTimes();
        req.ToBin();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_LEAGUE_JOIN_TIMES, req);
    }
    void Update()
    {

    }
    void OnEnable()
    {
        // Each registration here is removed one for one in OnDisable; one pay handler serves both
        // the unfinished and the successful pay event.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_LEAGUE_JOIN_TIMES, OnHandleLeagueJoinTimes);
        RegistEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, OnHandlePayCallBack);
        RegistEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, OnHandlePayCallBack);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);
        RegistListen(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.app.charinfo_notify_info.kFIELD_IDX_LEAGUE_TICKET_FLAG, onJointimeChange);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_LEAGUE_JOIN_TIMES, OnHandleLeagueJoinTimes);
        UnRegistEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, OnHandlePayCallBack);
        UnRegistEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, OnHandlePayCallBack);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, OnHandleUpdateInstance);
        UnRegistListen(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.app.charinfo_notify_info.kFIELD_IDX_LEAGUE_TICKET_FLAG, onJointimeChange);
    }

    /// <summary>
    /// 滚到指定值
    /// </summary>
    private void GoToTargetValue()
    {
        LogManager.Log(val.ToString());
        int cout = m_rmbLabelList.Count;
        for (int i = 0; i < cout; i++)
        {
            // For example, val "012345" sends roller 0 to 0 and roller 5 to 5.
            m_rmbLabelList[i].GoToName(uint.Parse(val.Substring(i, 1)));
        }
    }

    /// <summary>
    /// 从0开始滚动装置
    /// </summary>
    void Reset()
    {
        // SetInitNumber restores zero and the staggered durations before each roller's own Reset
        // restarts it.
        SetInitNumber();
        int cout = m_rmbLabelList.Count;
        for (int i = 0; i < cout; i++)
        {
            m_rmbLabelList[i].Reset();
        }
    }
    /// <summary>
    /// 设置每个装置的num为0且设置每个装置的动画时间
    /// </summary>
    void SetInitNumber()
    {
        int cout = m_rmbLabelList.Count;
        for (int i = 0; i < cout; i++)
        {
            m_rmbLabelList[i].SetNum = 0;
            // Duration grows by 0.02 s per roller: roller 0 gets 0.2 s and roller 5 gets 0.3 s, so
            // later rollers take longer.
            m_rmbLabelList[i].init_dur = 0.2f + 0.02f * i;
            m_rmbLabelList[i].mCurrentIndex = i;
        }
    }

    void ShowPrize()
    {
        // Cancelling first keeps only one pending roll when ShowPrize runs again after a
        // join-times reply.
        CancelInvoke("GoToTargetValue");
        m_no1Label.text = DataUserManager.Singleton().GetUserInstance().GetBigLeagueTop3Reward(1).ToString();
        m_no2Label.text = DataUserManager.Singleton().GetUserInstance().GetBigLeagueTop3Reward(2).ToString();
        m_no3Label.text = DataUserManager.Singleton().GetUserInstance().GetBigLeagueTop3Reward(3).ToString();
        // The three rewards are parsed back from the label text and summed; for example 5000, 3000
        // and 2000 give "10000", which the loop pads to "010000".
        val = (int.Parse(m_no1Label.text) + int.Parse(m_no2Label.text) + int.Parse(m_no3Label.text)).ToString();
        while (val.Length < 6)
        {
            val = val.Insert(0, "0");
        }
        Invoke("GoToTargetValue", DataConfigGame.BigLeaguePlayTime);
    }

    /// <summary>
    /// 返回游戏入口次数
    /// </summary>
    private object OnHandleLeagueJoinTimes(object pSender)
    {
        // The direct cast means the null check only covers a null sender.
        RepLeagueJoinTimes rep = (RepLeagueJoinTimes)pSender;
        if (rep != null)
        {
            Reset();
            ShowPrize();
        }
        return null;
    }
    private object OnHandlePayCallBack(object pSender)
    {
        waitPayCallback = false;
        ShowButton();
        return null;
    }
    private object OnHandleUpdateInstance(object pSender)
    {
        RepGlobalInstanceList instance = (RepGlobalInstanceList)pSender;
        // Only big league instances trigger a new join-times request.
        if (instance.competition_type == zenvodor.app.scene.CompetitionType.eBIG_LEAGUE)
        {
            ReqData();
        }
        return null;
    }

    /// <summary>
    /// 判断入场券状况并设置参加按钮
    /// 有门票道具或门票标记：按钮文字是参加比赛 return true
    /// 否则：按钮文字是购买参加 return false
    /// </summary>
    private bool ShowButton()
    {
        DataItemInfo item = ItemDataManager.Instance.GetItemInfo((int)DataConfigGame.BigLeagueTicketID);
        // The gray state follows waitPayCallback first and stays that way only when the player has
        // no ticket item and league_ticket_flag is 0.
        m_btnJoinLabel.parent.GetComponentInChildren<UISprite>().SetIsGray(waitPayCallback);
        if (item == null)
        {
            DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
            if (userInfo.league_ticket_flag == 0)
            {
                m_btnJoinLabel.text = Localization.Get("BIG_LEAGUE_7");
                return false;
            }
        }
        // Holding a ticket item or a nonzero ticket flag clears the pending-payment gray, so the
        // button is active whenever entry is possible.
        m_btnJoinLabel.parent.GetComponentInChildren<UISprite>().SetIsGray(false);
        m_btnJoinLabel.text = Localization.Get("BIG_LEAGUE_6");
        return true;
    }

    /// <summary>
    /// Called when the league ticket flag field of the character info changes on the server.
    /// </summary>
    private object onJointimeChange(object pSender)
    {
        ShowButton();
        return null;
    }
    public void OnClickShowReward()
    {
        LogManager.Log("查看奖励！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIBigLeagueTopReward");
    }

    public void OnClickShowIntro()
    {
        LogManager.Log("查看介绍！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIBigLeagueIntro");
    }
    public void OnClickLastTop()
    {
        LogManager.Log("排行榜单！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIBigLeagueTop");
    }
    public void OnClickBtnJoin()
    {
        LogManager.Log("参加！");
        // The checks run in order: pending payment, then whether the race is open, then the
        // ticket; the racing interface opens only after all three pass.
        if (waitPayCallback)
        {
            string tip = Localization.Get("UIActivity_16");
            TipManager.Instance.ShowTip(tip, null, null, null);
            return;
        }
        if (!DataUserManager.Singleton().GetUserActivity().IsRaceOpen(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_BIG_LEAGUE))
        {
            TipManager.Instance.ShowTip(Localization.Get("BIG_LEAGUE_20"), null, null, null);
            return;
        }
        DataItemInfo item = ItemDataManager.Instance.GetItemInfo((int)DataConfigGame.BigLeagueTicketID);
        if (item == null)
        {
            DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();
            if (userInfo.league_ticket_flag == 0)
            {
                string context = Localization.Get("BIG_LEAGUE_16");
                // The tip offers a single purchase button, which reaches OnHandlePay as index 0.
                TipManager.Instance.ShowTip(context, OnHandlePay, new string[] { Localization.Get("BIG_LEAGUE_17") }, null);
                return;
            }
        }
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIBigRewardRacingInterface");
    }

    private void OnHandlePay(int index, object vObj)
    {
        // Only index 0 starts payment; the button then grays until a pay event clears
        // waitPayCallback.
        if (index == 0)
        {
            PayDataManager.Instance.Pay(DataConfigGame.BigLeagueJoinTicketShopID);
            waitPayCallback = true;
            ShowButton();
        }
    }
    public void OnClickReturn()
    {
        LogManager.Log("返回！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, transform.name);
    }
    private void OnGUI()
    {
        // Both the debug flag and logging must be on for the two test buttons to be drawn.
        if (!GlobalConst.IsDebugResult || !LogManager.IsLog)
        {
            return;
        }
        if (GUI.Button(new Rect(0, 130, 60, 30), "滚动"))
        {
            Reset();
        }
        if (GUI.Button(new Rect(0, 200, 60, 30), "结果"))
        {
            // Schedules the roll to the current val without recomputing the prizes.
            Invoke("GoToTargetValue", DataConfigGame.BigLeaguePlayTime);
        }
    }
}
