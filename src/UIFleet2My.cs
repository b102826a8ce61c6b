/*
 * Runs the player's own fleet page: a header with name, ID, rank, points and placard from
 * FleetMyData, a row for the local player, and a scrolling list of the other members.
 * ShowFleetInfo redraws the header and ShowMemberList the rows; fleet, rank, member-count,
 * member-list and activity events each call one or both. A repeating updateTime call, started in
 * OnEnable and restarted on data updates, shows the next rank refresh time and requests fresh
 * fleet data once the countdown runs out. Buttons open other screens, the placard editor only for
 * members passing CheckPower.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIFleet2My : Controller
{
    /// <summary>
    /// Caps created row objects; the scroll view still receives the full member count.
    /// </summary>
    private const uint MAX_SHOW = 20;

    public UIFleet2MemberItem ItemPrefab;
    public UIFleet2MemberItem selfMember;
    public UIGrid m_Grid;
    public UILabel m_txtName;
    public UILabel m_txtID;
    public UILabel m_txtGameTime;
    public UILabel m_txtRank;
    public UILabel m_txtPoint;
    public UILabel m_txtRankRefreshTime;
    public UILabel m_txtPlacard;
    public LoopUIScrollView m_scrollView;

    public UILabel txt_1;
    public UILabel txt_2;

    public UIInput m_txt_step;
    public UIInput m_txt_point;
    public UIButton m_btnTest;

    /// <summary>
    /// Copied from FleetDataManager.isSamePeriod in ShowFleetInfo and handed to every row; when
    /// false the header and rows show 0 points.
    /// </summary>
    private bool isSame = false;
    /// <summary>
    /// True only from Start until the first updateTime tick, so that tick never sends a data
    /// request.
    /// </summary>
    private bool isInit = false;

    /// <summary>
    /// Row objects by slot index, reused across rebuilds.
    /// </summary>
    private Dictionary<int, UIFleet2MemberItem> m_itemDic = new Dictionary<int, UIFleet2MemberItem>();
    private List<FleetMemberInfo> m_memberList = new List<FleetMemberInfo>();

    void Start()
    {
        isInit = true;
        m_scrollView.SetDelegate(OnItemChange, null, OnItemUpdate);
        ShowFleetInfo();
        ShowMemberList();
        m_txtRankRefreshTime.text = string.Empty;
    }

    void Update()
    {
    }

    void Awake()
    {
        txt_1.text = Localization.Get("CAR_TEAM_86");
        txt_2.text = Localization.Get("CAR_TEAM_87");
        m_txt_step.gameObject.SetActive(false);
        m_txt_point.gameObject.SetActive(false);
        m_btnTest.gameObject.SetActive(false);

        ShowTime();
    }

    void OnEnable()
    {
        // First tick after one second, then every half second; by then Awake and Start have run,
        // so isInit is already set on the first enable.
        InvokeRepeating("updateTime", 1, 0.5f);
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACTIVITY_OPEN_INIT_LIST, OnHandleActivityOpenInit);
        // The member-list reply uses RegistListen rather than RegistEvent and must be removed with
        // the matching UnRegistListen.
        base.RegistListen(GameEvent.WebEvent.kMSGIDX_REP_GROUP_MEMBER_LIST, OnHandleUpdateMemberList);
        base.RegistEvent(GameEvent.EventFleet.EVENT_FLEET_RANK_DATA_UPDATE, OnHandleUpdateRankData);
        base.RegistEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE, OnHandleUpdateData);
        // A power change refreshes only the header and the timer, not the member rows.
        base.RegistEvent(GameEvent.EventFleet.EVENT_FLEET_CHANG_EMEMBER_POWER, OnHandleUpdateData);
        base.RegistEvent(GameEvent.EventFleet.EVENT_FLEET_MEMBER_NUMBER_UPDATE, OnMemberUpdate);
    }

    void OnDisable()
    {
        CancelInvoke("updateTime");
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACTIVITY_OPEN_INIT_LIST, OnHandleActivityOpenInit);
        base.UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_GROUP_MEMBER_LIST, OnHandleUpdateMemberList);
        base.UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_RANK_DATA_UPDATE, OnHandleUpdateRankData);
        base.UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE, OnHandleUpdateData);
        base.UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_CHANG_EMEMBER_POWER, OnHandleUpdateData);
        base.UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_MEMBER_NUMBER_UPDATE, OnMemberUpdate);
    }

    private void ShowFleetInfo()
    {
        isSame = FleetDataManager.Instance.isSamePeriod;
        m_txtName.text = FleetMyData.Instance().name;
        m_txtID.text = Localization.Get("CAR_TEAM_41") + FleetMyData.Instance().fleet_id.ToString();
        // Outside the same period, or with no positive rank, the header shows the CAR_TEAM_44 text
        // and 0 points.
        if (!isSame || FleetMyData.Instance().rank <= 0)
        {
            m_txtRank.text = Localization.Get("CAR_TEAM_44");
            m_txtPoint.text = "0";
        }
        else
        {
            m_txtRank.text = FleetMyData.Instance().rank.ToString();
            m_txtPoint.text = FleetMyData.Instance().fleet_integer.ToString();
        }
        // An empty placard falls back to the CAR_TEAM_70 text.
        if (string.IsNullOrEmpty(FleetMyData.Instance().fleet_placard))
        {
            m_txtPlacard.text = Localization.Get("CAR_TEAM_70");
        }
        else
        {
            m_txtPlacard.text = FleetMyData.Instance().fleet_placard;
        }
    }

    private void ShowMemberList()
    {
        // The local player is drawn in its own selfMember row and then removed from the copied
        // list, so the scrolling list holds only others: 8 members give 7 rows.
        ShowSelfInfo();

        m_memberList.Clear();
        m_memberList.AddRange(FleetMyData.Instance().memberList);
        DelSelf();
        UIFleet2MemberItem item;
        int memberCount = m_memberList.Count;
        int showMax = Mathf.Min((int)MAX_SHOW, memberCount);
        for (int i = 0; i < showMax; i++)
        {
            if (!m_itemDic.TryGetValue(i, out item))
            {
                item = CreateItem();
            }
            m_itemDic[i] = item;
        }

        m_scrollView.Init();
        m_scrollView.UpdateListItem(memberCount);
        m_Grid.Reposition();
    }

    private void ShowSelfInfo()
    {
        selfMember.isSame = isSame;
        selfMember.ShowInfo(FleetMyData.Instance().GetMyMemberData);
    }

    private void DelSelf()
    {
        // Removes only the first entry flagged isSelf and stops at once, so the index shift after
        // RemoveAt never matters.
        for (int i = m_memberList.Count, j = 0; j < i; j++)
        {
            if (m_memberList[j].isSelf)
            {
                m_memberList.RemoveAt(j);
                break;
            }
        }
    }

    private UIFleet2MemberItem CreateItem()
    {
        UIFleet2MemberItem item = Instantiate(ItemPrefab) as UIFleet2MemberItem;
        NGUITools.SetLayer(item.gameObject, m_Grid.gameObject.layer);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_Grid.gameObject);
        return item;
    }

    private void HideList()
    {
        foreach (UIFleet2MemberItem item in m_itemDic.Values)
        {
            item.gameObject.SetActive(false);
        }
    }

    private void ShowTime()
    {
        m_txtGameTime.text = DataConfigGame.CarTeam_gameStartTimeTxt;
    }

    private void updateTime()
    {
        // nextRankRefreshTime decides when to stop; the label uses the preformatted string, or
        // CAR_TEAM_43 when that string is empty.
        int time = FleetMyData.Instance().nextRankRefreshTime;
        string tempStr = FleetMyData.Instance().nextRankRefreshTimeStr;
        if (!string.IsNullOrEmpty(tempStr))
        {
            m_txtRankRefreshTime.text = string.Format(Localization.Get("CAR_TEAM_42"), tempStr);
        }
        else
        {
            m_txtRankRefreshTime.text = Localization.Get("CAR_TEAM_43");
        }

        // The first tick after Start only stops the timer if time is already up; every later tick
        // also requests fresh fleet data before stopping.
        if (isInit)
        {
            isInit = false;
            if (time <= 0)
            {
                CancelInvoke("updateTime");
            }
        }
        else
        {
            if (time <= 0)
            {
                FleetDataManager.Instance.ReqMyFleetData(false);
                CancelInvoke("updateTime");
            }
        }
    }

    /// <summary>
    /// 去比赛
    /// </summary>
    public void OnClickGoGame()
    {
        LogManager.Log("点击按钮-去比赛");
        // CanGoPlayGame receives maintianingCallback, and the racing screen opens only when it
        // returns true.
        if (FleetDataManager.Instance.CanGoPlayGame(true, maintianingCallback))
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UITeamRacingInterface");
        }
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void OnClickDrawAward()
    {
        LogManager.Log("点击按钮-领奖");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleetAward");
    }

    /// <summary>
    /// 进入测试环境
    /// </summary>
    public void OnClickTest()
    {
        LogManager.Log("点击按钮-测试");

        // Empty fields mean step -1 and points 0; any other text must parse as a number or Parse
        // throws.
        int step = m_txt_step.text == string.Empty ? -1 : int.Parse(m_txt_step.text);
        uint integer = m_txt_point.text == string.Empty ? 0u : uint.Parse(m_txt_point.text);

        FleetNetManager.Instance.ReqChangeInteger(step, integer);
    }

    /// <summary>
    /// 修改宣言
    /// </summary>
    public void OnClickPlacard()
    {
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.BUTTON_NORMAL);
        // Only members passing CheckPower can open the placard editor; the click sound plays
        // either way.
        if (FleetDataManager.Instance.CheckPower())
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleetPlacard");
        }
    }

    private void OnItemChange(GameObject go)
    {
        UIFleet2MemberItem item = go.GetComponent<UIFleet2MemberItem>();
        ShowMemberInfo(item);
    }

    private void OnItemUpdate(GameObject go)
    {
        UIFleet2MemberItem item = go.GetComponent<UIFleet2MemberItem>();
        ShowMemberInfo(item);
    }

    private void ShowMemberInfo(UIFleet2MemberItem item)
    {
        if (item != null)
        {
            int index = int.Parse(item.name);

            // Slots past the end are hidden here, since UIFleet2MemberItem.ShowInfo does not hide
            // itself; with 7 members, slot 7 onward stays hidden.
            if (index >= m_memberList.Count)
            {
                item.gameObject.SetActive(false);
                return;
            }
            else
            {
                item.gameObject.SetActive(true);
                item.isSame = isSame;
                item.ShowInfo(m_memberList[index]);
            }
        }
    }

    private object maintianingCallback(object arg)
    {
        // Raised with 2u as the payload whenever CanGoPlayGame invokes this callback.
        SendEvent(GameEvent.EventFleet.EVENT_FLEET_CHAGE_TAG, 2u);
        return null;
    }

    private object OnHandleActivityOpenInit(object pSender)
    {
        ShowFleetInfo();
        ShowMemberList();
        return null;
    }

    private object OnHandleUpdateRankData(object pSender)
    {
        ShowFleetInfo();
        return null;
    }

    private object OnHandleUpdateData(object pSender)
    {
        // Restarts the timer with a half-second delay so a new refresh time is picked up;
        // cancelling first keeps a single schedule running.
        if (IsInvoking("updateTime"))
        {
            CancelInvoke("updateTime");
        }
        InvokeRepeating("updateTime", 0.5f, 0.5f);
        ShowFleetInfo();
        return null;
    }

    private object OnMemberUpdate(object pSender)
    {
        ShowMemberList();
        return null;
    }

    private object OnHandleUpdateMemberList(object pSender)
    {
        ShowMemberList();
        return null;
    }
}
