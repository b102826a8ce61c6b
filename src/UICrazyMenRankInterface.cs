/*
 * Shows the leaderboards for four mad-race rule types, one toggle each, and starts a race of the
 * selected type. ShowUI turns an int page into a target toggle. Start wires the toggles and calls
 * SwitchRaceGrade, which maps the toggle to a rule type and fills the grid from the user
 * instance's cached rank data. Rank rows come from a capped object pool: hidden rows are
 * deactivated and moved out of the grid, then reused later. Server replies for the rank list and
 * for the madman activity closing refresh the same list. The start button looks up the level from
 * the first competition entry, then either asks to buy power or requests the scene transfer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static GameEvent;
using static zenvodor.protocol.ss2c;
using zenvodor.app.scene;

public class UICrazyMenRankInterface : UIRaceStartBase
{
    public GameObject itemPrefab;
    public GameObject gridPrefab;

    public GameObject tog_1;
    public GameObject tog_2;
    public GameObject tog_3;
    public GameObject tog_4;

    public UILabel m_DescLabel;
    public UIGrid grid;
    public UIScrollView scrollView;
    public UIButton startGameButton;

    private Transform centerOnObj;
    private GameObject targetTog;
    private GameObject currentTog;
    private int currentPage;
    private InstanceRuleType currentRuleType;
    private DataUserInstance m_UserInstance;

    /// <summary>
    /// Rank rows for reuse, at most 55 of them; GetRankItem hands out the first inactive one.
    /// </summary>
    private List<GameObject> rankObjPool = new List<GameObject>();

    protected override void Awake()
    {
        base.Awake();
        InitButtonMessage(transform);
    }

    protected override void Start()
    {
        base.Start();
        SetTitle(Localization.Get("UICrazyMenRankInterface_1"));
        m_DescLabel.text = Localization.Get("RACE_MAD_REWARD");

        m_UserInstance = DataUserManager.Singleton().GetUserInstance();

        // All four toggles share one handler, which tells them apart by GameObject name.
        UIEventListener.Get(tog_1).onClick = SwitchRaceGrade;
        UIEventListener.Get(tog_2).onClick = SwitchRaceGrade;
        UIEventListener.Get(tog_3).onClick = SwitchRaceGrade;
        UIEventListener.Get(tog_4).onClick = SwitchRaceGrade;

        // ShowUI skips SwitchRaceGrade while m_UserInstance is null, so the first page chosen
        // before Start is loaded here.
        SwitchRaceGrade(targetTog);

        UIEventListener.Get(startGameButton.gameObject).onClick = OnClickStartGameButton;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_MADMAN_RACE_LIST, OnHandleMadMenRankList);
        RegistListen(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, OnHandleActivityStatusUpdate);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_MADMAN_RACE_LIST, OnHandleMadMenRankList);
        UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, OnHandleActivityStatusUpdate);
    }

    object OnHandleMadMenRankList(object pSender)
    {
        // The reply payload is ignored; the list is re-read from the user instance for the current
        // rule type.
        ks = m_UserInstance.GetRankInfo((uint)currentRuleType, CompetitionType.eMADMAN_COMPETITION);
        ShowRankItem(ks == null ? null : ks.m_RankDataList);

        return null;
    }

    object OnHandleActivityStatusUpdate(object pSender)
    {
        RepActivityStatusUpdate ac = pSender as RepActivityStatusUpdate;

        // Refreshes only when the madman activity reports a close event; every other update is
        // ignored.
        if (ac.activity_type == zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_MADMAN && ac.status == zenvodor.app.activity.ActivityEvent.ACTIVITY_EVENT_TYPE_CLOSE)
        {
            ks = m_UserInstance.GetRankInfo((uint)currentRuleType, CompetitionType.eMADMAN_COMPETITION);
            ShowRankItem(ks == null ? null : ks.m_RankDataList);

            LogManager.Log("刷新排行榜！");
        }

        return null;
    }


    void SwitchRaceGrade(GameObject arg)
    {
        // Returns early when the same toggle is chosen again, so repeated ShowUI calls for one
        // page do not reload the list.
        if (currentTog != null && currentTog.name == arg.name)
        {
            return;
        }

        currentTog = arg;

        // Compared by name; tog_4, or any object whose name matches none of the first three
        // toggles, selects IRT_MAD_CHASE.
        if (currentTog.name == tog_1.name)
        {
            currentRuleType = InstanceRuleType.IRT_MAD_RACE;
        }
        else if (currentTog.name == tog_2.name)
        {
            currentRuleType = InstanceRuleType.IRT_MAD_DRIFT;
        }
        else if (currentTog.name == tog_3.name)
        {
            currentRuleType = InstanceRuleType.IRT_MAD_JET;
        }
        else
        {
            currentRuleType = InstanceRuleType.IRT_MAD_CHASE;
        }

        ks = m_UserInstance.GetRankInfo((uint)currentRuleType, CompetitionType.eMADMAN_COMPETITION, true);

        ShowRankItem(ks==null?null:ks.m_RankDataList);
    }

    void ShowRankItem(List<RankItemInfo> items)
    {
        // Walks the children backwards because DestroyRankItem moves each child out of the grid,
        // which shifts the indices of the rest.
        for (int i = grid.transform.childCount - 1; i >= 0; i--)
        {
            DestroyRankItem(grid.transform.GetChild(i).gameObject);
        }

        int index = 0;
        // Null entries are skipped, but the list position i still goes to ShowRankInfo, so the
        // displayed positions keep any gaps.
        for (int i = 0; items != null && i < items.Count; i++)
        {
            if (items[i] == null)
            {
                continue;
            }

            GameObject item = GetRankItem();
            item.name = items[i].char_idx.ToString();
            item.GetComponent<UICrazyRankItem>().ShowRankInfo(items[i], i, currentRuleType);

            // Remembers the position of the current user's row; if the ID appears more than once,
            // the last match wins.
            if (items[i].char_idx == DataUserManager.Singleton().GetUserInfo().ID)
            {
                index = i;
            }
        }

        grid.Reposition();

        // Example: with 20 rows and the user at 12, the list scrolls to 7, putting the user five
        // rows below the scroll target; with 6 or fewer rows, or the user in the first six, it
        // scrolls to 0.
        if (items != null && items.Count > 6 && index > 5)
        {
            index -= 5;
        }
        else
        {
            index = 0;
        }

        scrollView.ScrollTo(index);
    }

    GameObject GetRankItem()
    {
        for (int i = 0; i < rankObjPool.Count; i++)
        {
            GameObject obj = rankObjPool[i];

            if (!obj.activeSelf)
            {
                // A reused row is reactivated and put back under the grid before it is returned.
                obj.SetActive(true);
                obj.transform.parent = grid.transform;

                return obj;
            }
        }

        GameObject retObj = CreateNewItem(itemPrefab, 0, grid.transform);

        // Rows created after the pool holds 55 are returned but never added to it.
        if (rankObjPool.Count < 55)
        {
            rankObjPool.Add(retObj);
        }

        return retObj;
    }

    void DestroyRankItem(GameObject item)
    {
        item.SetActive(false);
        // Moving the row under the scroll view takes it out of the grid's children, so
        // grid.Reposition no longer lays it out.
        item.transform.parent = scrollView.transform;
    }

    void OnClickStartGameButton(GameObject arg)
    {
        // Only the first competition entry for the rule type is used.
        List<ClientCompetitionEle> eles = m_UserInstance.GetTargetCompitionList(CompetitionType.eMADMAN_COMPETITION, (uint)currentRuleType);

        if (eles == null || eles.Count == 0)
        {
            LogManager.LogError("没有获取到服务端关卡数据！");
            return;
        }
        else
        {
            kr = eles[0];
            m_RacingID = kr.scene_id;
            currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
            // levelIndex follows the toggle order 0 to 3; any other rule type keeps the previous
            // value.
            switch (currentRuleType)
            {
                case InstanceRuleType.IRT_MAD_RACE:
                    levelIndex = 0;
                    break;
                case InstanceRuleType.IRT_MAD_DRIFT:
                    levelIndex = 1;
                    break;
                case InstanceRuleType.IRT_MAD_JET:
                    levelIndex = 2;
                    break;
                case InstanceRuleType.IRT_MAD_CHASE:
                    levelIndex = 3;
                    break;
                default:
                    break;
            }

            LogManager.Log("开始游戏！ m_RacingID:" + m_RacingID);
        }

        SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame");

        // The start sound has already played when a missing level ends the method here.
        if (currentLevelData == null)
            return;

        // With no physical points left, GoToBuyPhysical(0, null) requests power; otherwise the
        // button stays disabled after the transfer request.
        if (userManager.GetUserInfo().PhysicalCount < 1)
        {
            GoToBuyPhysical(0, null);
        }
        else
        {
            ReqTransferScene();
            startGameButton.SetEnable(false);
        }
    }

    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        LogManager.Log("更新已玩次数！");
        base.OnHandleRepEnterSceneBase(arg);

        // The start button is re-enabled here only on a relogin where there is no last scene or
        // the cached scene is the main UI scene.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 ||
                NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
            {
                startGameButton.SetEnable(true);
                return null;
            }
        }

        return null;
    }

    void GoToBuyPhysical(int index, object vObj)
    {
        if (index == 0)
        {
            ReqBuyPower();
        }
    }


    public override void ShowUI(object pSender)
    {
        if (pSender != null)
        {
            // The cast needs a boxed int; a null sender keeps the previous page.
            currentPage = (int)pSender;
        }

        // A page outside 0 to 3 keeps the previous targetTog.
        switch (currentPage)
        {
            case 0:
                targetTog = tog_1;
                break;
            case 1:
                targetTog = tog_2;
                break;
            case 2:
                targetTog = tog_3;
                break;
            case 3:
                targetTog = tog_4;
                break;
            default:
                break;
        }

        // Setting the UIToggle value shows the page as selected before its data is loaded.
        targetTog.GetComponent<UIToggle>().value = true;

        if (m_UserInstance != null)
        {
            SwitchRaceGrade(targetTog);
        }
    }

    void OnClickReturn()
    {
        LogManager.Log("返回赛事界面！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UICrazyMenRankInterface");
    }
}
