/*
 * Shows the player's fleet name, current rank and a reward table built from the car-team
 * competition's rank brackets. The bracket that contains the fleet's rank is highlighted, and its
 * reward is shown as the point total. Start fills everything once. On later enables, OnEnable
 * redraws, because OnDisable deactivates the pooled rows and sets m_isDis. Each bracket index gets
 * one row object, kept in m_itemDic and reused on every redraw. Update rewrites the draw-award
 * labels every frame, and a fleet-free event closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using zenvodor.app.scene;

public class UIFleet2Award : UIBase
{
    public UILabel m_txtName;
    public UILabel m_txtDrawAward;
    public UILabel m_txtDrawAwardTime;
    public UILabel m_txtRank;
    public UILabel m_txtPoint;
    public UIGrid m_grid;
    public UIFleet2AwardItem ItemPrefab;

    private FleetMyData m_fleetData;
    /// <summary>
    /// Stays false until the first OnDisable, so the first OnEnable skips the redraw; that OnEnable
    /// runs before Start has assigned m_fleetData.
    /// </summary>
    private bool m_inDrawAwardTime = false;
    private bool m_isDis = false;
    /// <summary>
    /// Rows keyed by bracket index; they survive disables and are only deactivated, never
    /// destroyed.
    /// </summary>
    private Dictionary<int, UIFleet2AwardItem> m_itemDic = new Dictionary<int, UIFleet2AwardItem>();

    // Use this for initialization
    void Awake()
    {
        
    }
    void Start()
    {
        m_txtPoint.text = "0";
        m_fleetData = FleetMyData.Instance();
        ShowFleetInfo();
        ShowItemList();
    }
    // Update is called once per frame
    void Update()
    {
        ShowTime();
    }

    void OnEnable()
    {
        if (m_isDis)
        {
            ShowItemList();
            ShowFleetInfo();
        }
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_FREE, OnFreeFleet); 
    }

    void OnDisable()
    {
        HideList();
        m_isDis = true;
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_FREE, OnFreeFleet);
    }

    /// <summary>
    /// 显示战队信息面板
    /// </summary>
    private void ShowFleetInfo()
    {
        // The rank number is shown only when the period matches and the rank is nonzero; otherwise
        // the localized placeholder text appears.
        var isTimeNotOut = FleetDataManager.Instance.isSamePeriod;

        m_txtName.text = m_fleetData.name;
        m_txtRank.text = (isTimeNotOut && m_fleetData.rank != 0) ? m_fleetData.rank.ToString() : Localization.Get("FLEET_AWARD_1");

    }

    /// <summary>
    /// 显示相应文字信息
    /// </summary>
    private void ShowTime()
    {
        m_inDrawAwardTime = DataConfigGame.Singleton().IsTeamRaceRewardTime;
        m_txtDrawAwardTime.text = DataConfigGame.CarTeam_gameRewardTimeTxt;
        m_txtDrawAward.text = Localization.Get("FLEET_AWARD_2");
    }

    /// <summary>
    /// 显示积分列表信息
    /// </summary>
    private void ShowItemList()
    {
        UIFleet2AwardItem item;

        RankDataInfo rankData = DataConfigRank.Singleton().GetTargetRank(CompetitionType.eCARTEAM_COMPETITION, 1);
        // str holds the previous bracket's upper bound, so each bracket starts one past it.
        uint str = 0;
        uint rankStart = 0;
        uint rankEnd = 0;
        bool isRank = false;
        uint gold = 0;
        // Trace with RankUInt {1, 10, 0}: the rows read "1", "2-10", then 10 plus the TXT_13
        // suffix, since an end of 0 means no upper bound. A rank of 5 matches only the second row,
        // so gold is RewardValue[1]. Rank 0 matches nothing because every start is at least 1,
        // which leaves gold at 0.
        for (int i = 0; i < rankData.RankUInt.Length; i++)
        {
            rankStart = str + 1;
            rankEnd = rankData.RankUInt[i];

            isRank = (FleetMyData.Instance().rank >= rankStart && (rankEnd == 0 || FleetMyData.Instance().rank <= rankEnd));
            if (isRank)
            {
                gold = rankData.RewardValue[i];
            }

            if (!m_itemDic.TryGetValue(i, out item))
            {
                item = CreateItem();
            }
            item.gameObject.SetActive(true);
            item.name = "member" + i;
            //1-100名 101 101
            item.m_txtRank.text = (rankEnd == 0)
                ? AwardTool.ChangeValue(str) + Localization.Get("TXT_13")
                : ((rankStart == rankEnd)
                    ? AwardTool.ChangeValue(rankStart)
                    : AwardTool.ChangeValue(rankStart) + "-" + AwardTool.ChangeValue((uint)rankEnd));
            item.m_txtBonus.text = AwardTool.ChangeValue(rankData.RewardValue[i]);
            item.m_select.gameObject.SetActive(isRank);
            str = rankEnd;
            
            m_itemDic[i] = item;
        }

        m_txtPoint.text = AwardTool.ChangeValue(gold);

        m_grid.Reposition();
    }
    private void HideList()
    {
        foreach (UIFleet2AwardItem item in m_itemDic.Values)
        {
            item.gameObject.SetActive(false);
        }
    }

    private UIFleet2AwardItem CreateItem()
    {
        UIFleet2AwardItem newItem = (UIFleet2AwardItem)Object.Instantiate(ItemPrefab);
        NGUITools.SetLayer(newItem.gameObject, m_grid.gameObject.layer);
        newItem.gameObject.AttachToFatherWithRestore(m_grid.gameObject);
        return newItem;
    }

    public void OnClickComeback()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIFleetAward");
    }

    public void OnClickDrawAward()
    {
        LogManager.Log("点击按钮-领取奖励");
        FleetDataManager.Instance.ReqDrawAward(true);
    }

    private object OnFreeFleet(object pSender)
    {
        // Hides this panel by its own object name when the fleet-free event arrives.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
        return null;
    }
}
