/*
 * Shows the players applying to join the fleet, copied from FleetDataManager.applyMemberList into
 * a LoopUIScrollView of UIFleet2MemberVerifyItem rows. ShowMemberList hides every row, takes a
 * fresh copy of the list, makes sure up to MAX_SHOW row objects exist, and gives the full count to
 * the scroll view, whose callbacks bind each row by the index in its name. Join notices and
 * apply-list events rebuild the list, while an operation error asks the server for the list again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 舰队成员审核界面
/// </summary>
public class UIFleet2MemberVerify : Controller
{
    /// <summary>
    /// Caps how many row objects are created; the scroll view still receives the full count, so 35
    /// applicants give 20 rows and UpdateListItem(35).
    /// </summary>
    private const uint MAX_SHOW = 20;

    public UIGrid m_myGrid;
    public LoopUIScrollView m_scrollView;
    public UIFleet2MemberVerifyItem ItemPrefab;

    private List<FleetMemberInfo> m_memberList = new List<FleetMemberInfo>();
    /// <summary>
    /// Row objects by slot index, kept across rebuilds so rows are reused rather than recreated.
    /// </summary>
    private Dictionary<int, UIFleet2MemberVerifyItem> m_itemDic = new Dictionary<int, UIFleet2MemberVerifyItem>();

    void Start()
    {
        m_scrollView.SetDelegate(OnItemChange, null, OnItemUpdate);
        ShowMemberList();
    }

    void Update()
    {
    }

    void OnEnable()
    {
        base.RegistEvent(GameEvent.EventFleet.EVENT_FLEET_NOTICE_MEMBER_JOIN, OnNoticeMemberJoin);
        base.RegistEvent(GameEvent.EventFleet.EVENT_FLEET_MEMBER_APPLY_LIST, OnHandleMemberApplyList);
        base.RegistEvent(GameEvent.EventFleet.EVENT_FLEET_OPERATION_ERROR, OnOperationError);
        // On first activation Unity runs OnEnable before Start, so the list is built here before
        // the scroll-view delegates exist and again in Start.
        ShowMemberList();
    }

    void OnDisable()
    {
        base.UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_NOTICE_MEMBER_JOIN, OnNoticeMemberJoin);
        base.UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_MEMBER_APPLY_LIST, OnHandleMemberApplyList);
        base.UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_OPERATION_ERROR, OnOperationError);
        HideList();
    }

    /// <summary>
    /// 显示舰队成员列表
    /// </summary>
    private void ShowMemberList()
    {
        // Every row starts hidden; ShowInfo makes a row visible again only when it is bound to
        // non-null data.
        HideList();

        m_memberList.Clear();

        UIFleet2MemberVerifyItem item;
        //获取成员信息
        m_memberList.AddRange(FleetDataManager.Instance.applyMemberList);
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

        m_myGrid.Reposition();
    }

    private void HideList()
    {
        Transform myTransform;
        UIFleet2MemberVerifyItem item;
        int count = m_myGrid.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            myTransform = m_myGrid.GetChild(i);
            if (myTransform == null)
            {
                continue;
            }

            item = myTransform.GetComponent<UIFleet2MemberVerifyItem>();
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    private UIFleet2MemberVerifyItem CreateItem()
    {
        UIFleet2MemberVerifyItem item = Instantiate(ItemPrefab) as UIFleet2MemberVerifyItem;
        NGUITools.SetLayer(item.gameObject, m_myGrid.gameObject.layer);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_myGrid.gameObject);
        return item;
    }

    private void OnItemChange(GameObject go)
    {
        UIFleet2MemberVerifyItem item = go.GetComponent<UIFleet2MemberVerifyItem>();
        ShowMemberInfo(item);
    }

    private void OnItemUpdate(GameObject go)
    {
        UIFleet2MemberVerifyItem item = go.GetComponent<UIFleet2MemberVerifyItem>();
        ShowMemberInfo(item);
    }

    private void ShowMemberInfo(UIFleet2MemberVerifyItem item)
    {
        if (item != null)
        {
            // int.Parse throws unless the row's GameObject name is a decimal integer; that number
            // is the row's position in m_memberList.
            int index = int.Parse(item.name);
            // Even indices get box_3 and odd ones box_1, giving alternating row backgrounds.
            item.m_background.spriteName = index % 2 == 0 ? "box_3" : "box_1";
            // Indices past the end pass null, which hides the row.
            item.ShowInfo(m_memberList.Count > index ? m_memberList[index] : null);
        }
    }

    /// <summary>
    /// 收到申请列表
    /// </summary>
    private object OnHandleMemberApplyList(object pSender)
    {
        ShowMemberList();
        return null;
    }

    /// <summary>
    /// 收到成员通知
    /// </summary>
    /// <returns></returns>
    private object OnNoticeMemberJoin(object pSender)
    {
        ShowMemberList();
        return null;
    }

    private object OnOperationError(object pSender)
    {
        FleetDataManager.Instance.ReqFleetApplyList(true, false);
        return null;
    }

    void OnGUI()
    {
        // Debug overlay, drawn only when both GlobalConst.IsDebugResult and LogManager.IsLog are
        // true.
        if (!GlobalConst.IsDebugResult || !LogManager.IsLog)
        {
            return;
        }
        GUI.TextField(new Rect(0, 0, 100, 20), "申请人数:" + m_memberList.Count.ToString());
    }
}
