/*
 * Fleet management tab showing level, funds, officer counts, own contribution, morale and
 * join-type dropdowns, an enlist cooldown button and the member list. Start does the one-time
 * setup, sets isInit and fills everything through ShowInfo. ShowInfo returns early until isInit is
 * set, because Unity calls OnEnable before Start on first activation. Fleet and web events redraw
 * only the affected parts. The member list copies FleetMyData's members minus the player, and the
 * loop scroll view fills each row through OnItemChange and OnItemUpdate by the index held in the
 * row's name.
 */
using System.Collections.Generic;
using UnityEngine;
using zenvodor.app.team;
using System;

public class UIFleet2Manage : Controller
{
    /// <summary>
    /// Caps how many row objects are created in m_itemDic; the scroll view still receives the full
    /// member count.
    /// </summary>
    private const uint MAX_SHOW = 20;//一屏最大显示数量
    
    public UILabel m_txt1;
    public UILabel m_txt2;
    public UILabel m_txt3;
    public UILabel m_txt4;
    public UILabel m_txt10;
    public UILabel m_txt11;
    public UILabel txt_contribution;
    public UILabel m_txtTitle1;
    public UILabel m_txtTitle2;
    public UILabel m_txtTitle3;
    public UILabel m_txtTitle4;
    public UIButton m_btnUpgrade;
    public UIButton m_btnDonate;
    public UIButton m_btnMaintain;
    public UIButton m_btnEnlist;
    public UIButton m_btnImpeach;
    public UILabel m_txtLv;
    public UILabel m_txtFund;
    public UILabel m_txtViceLeader;
    public UILabel m_txtManager;
    public UIPopupList m_moralePopup;
    public UIPopupList m_managePopup;
    public UIFleet2ManageMemberItem m_memberPrefab;
    public UIFleet2ManageMemberItem selfMember;
    public UIGrid m_myGrid;                          //成员列表
    public LoopUIScrollView m_scrollView;

    private bool isInit;
    private bool hasPower;
    /// <summary>
    /// Read once in Awake, so the popup handler added in OnEnable and removed in OnDisable always
    /// match.
    /// </summary>
    private bool showMorale;
    private List<string> moralePopupArr = new List<string>();
    private List<string> managePopupArr = new List<string>();//加入车队方式
    /// <summary>
    /// Keyed by slot index from 0 to MAX_SHOW - 1; rows are reused across calls and created only
    /// for missing slots.
    /// </summary>
    private Dictionary<int, UIFleet2ManageMemberItem> m_itemDic = new Dictionary<int, UIFleet2ManageMemberItem>();
    /// <summary>
    /// Other members without the player's own entry; a row's index points into this list.
    /// </summary>
    private List<FleetMemberInfo> m_memberList = new List<FleetMemberInfo>();   

    private void Awake()
    {
        showMorale = DataConfigGame.CarTeam_NeedWorth;
    }

    private void Start()
    {
        m_moralePopup.gameObject.SetActive(showMorale);
        isInit = true;
        // Callbacks are set before ShowInfo, so they exist when ShowMemberList updates the scroll
        // view.
        m_scrollView.SetDelegate(OnItemChange, null, OnItemUpdate);

        m_txt1.text = Localization.Get("FLEET_MANAGE_1");
        m_txt2.text = Localization.Get("FLEET_MANAGE_2");
        m_txt3.text = Localization.Get("FLEET_MANAGE_15");
        m_txt4.text = Localization.Get("FLEET_MANAGE_14");
        m_txt10.text = Localization.Get("FLEET_MANAGE_4");
        m_txt10.gameObject.SetActive(showMorale);
        m_txt11.text = Localization.Get("FLEET_MANAGE_5");
        m_txtTitle1.text = Localization.Get("FLEET_MANAGE_10");
        m_txtTitle2.text = Localization.Get("FLEET_MANAGE_11");
        m_txtTitle3.text = Localization.Get("FLEET_MANAGE_12");
        m_txtTitle4.text = Localization.Get("FLEET_MANAGE_13");
        m_btnUpgrade.GetComponentInChildren<UILabel>().text = Localization.Get("FLEET_MANAGE_6");
        m_btnDonate.GetComponentInChildren<UILabel>().text = Localization.Get("FLEET_MANAGE_7");
        m_btnMaintain.GetComponentInChildren<UILabel>().text = Localization.Get("FLEET_MANAGE_8");

        InitMoralePopup();
        InitManagePopup();
        ShowInfo();
    }

    private void Update()
    {
       
    }

    /// <summary>
    /// Seconds left are enlist_time minus server time; enlist 1000 and now 940 shows 60 formatted.
    /// At 0 or below the label returns to its ready text, the button is no longer grey, and the
    /// repeat stops. InvokeRepeating and CancelInvoke find this method by its name string.
    /// </summary>
    private void RunningEnlistTime()
    {
        int remainTime = (int)(FleetMyData.Instance().enlist_time - TimeUtils.CurrentServerTime);
        if (remainTime > 0)
        {
            m_btnEnlist.GetComponentInChildren<UILabel>().text = TimeUtils.GetTimeFormat((uint)remainTime, false);
        }
        else
        {
            m_btnEnlist.GetComponentInChildren<UILabel>().text = Localization.Get("FLEET_MANAGE_9");
            m_btnEnlist.GetComponent<UISprite>().SetIsGray(false);
            CancelInvoke("RunningEnlistTime");
        }
    }

    private void OnEnable()
    {
        if (showMorale)
        {           
            m_moralePopup.onSelectionChange += OnMoralePopupChange;
        }
        m_managePopup.onSelectionChange += OnManagePopupChange;
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE, OnUpdateFleet);
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_MEMBER_NUMBER_UPDATE, OnMemberUpdate);
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_CHANG_EMEMBER_POWER, OnChangeMemberPower);
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_OPERATION_ERROR, OnOperationError);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GROUP_MEMBER_LIST, OnHandleUpdateMemberList);
        RegistEvent((uint)GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.app.player.User.CharInfoType.kClubDevo, OnUserChange);
    
        // Does nothing on the first enable, because isInit is still false; later enables redraw
        // everything.
        ShowInfo();
    }

    private void OnDisable()
    {
        if (showMorale)
        {
            m_moralePopup.onSelectionChange -= OnMoralePopupChange;
        }
        m_managePopup.onSelectionChange -= OnManagePopupChange;
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE, OnUpdateFleet);
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_MEMBER_NUMBER_UPDATE, OnMemberUpdate);
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_CHANG_EMEMBER_POWER, OnChangeMemberPower);
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_OPERATION_ERROR, OnOperationError);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_GROUP_MEMBER_LIST, OnHandleUpdateMemberList);
        UnRegistEvent((uint)GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.app.player.User.CharInfoType.kClubDevo, OnUserChange);
        // Row objects are deactivated and the countdown stops while the tab is hidden.
        HideList();
        CancelInvoke("RunningEnlistTime");
    }

    private void InitMoralePopup()
    {
        if (!showMorale)
        {
            return;
        }

        // Items and moralePopupArr are rebuilt in parallel, so position i matches config entry i
        // and FleetMyData.morale_index.
        m_moralePopup.items.Clear();
        moralePopupArr.Clear();
        uint[] config = DataConfigGame.CarTeam_Worth;
        for (int i = 0; i < config.Length; i++)
        {
            string moraleStr = AwardTool.ChangeValue(config[i], 0);
            moralePopupArr.Add(moraleStr);
            m_moralePopup.items.Add(moraleStr);
        }
    }

    private void InitManagePopup()
    {
        m_managePopup.items.Clear();
        managePopupArr.Clear();
        // Three join styles; position i is cast to GroupJoinType in OnManagePopupChange and
        // indexed by join_type in ShowFleetSet, so join_type must be 0 to 2.
        for (int i = 0; i < 3; i++)
        {
            string manageStr = FleetDataManager.Instance.GetJoinStyle(i);
            m_managePopup.items.Add(manageStr);
            managePopupArr.Add(manageStr);
        }
    }

    public void ShowInfo()
    {
        if (!isInit)
        {
            return;
        }

        ShowBaseInfo();
        ShowMemberList();
        ShowFleetSet();
        ShowEnlistTime();
    }

	private void ShowEnlistTime()
	{
		// An earlier repeat is cancelled before a new one starts, so only one countdown runs;
		// ticks start at once and follow every 0.5 seconds while the button is grey.
		if (FleetMyData.Instance().enlist_time > TimeUtils.CurrentServerTime)
		{
            CancelInvoke("RunningEnlistTime");
			InvokeRepeating("RunningEnlistTime", 0, 0.5f);
			m_btnEnlist.GetComponent<UISprite>().SetIsGray(true);
		}
		else
		{
			// The cooldown is already over, so one call sets the ready label.
			RunningEnlistTime();
		}
	}

    private void ShowBaseInfo()
    {
        m_txtLv.text = "LV" + FleetMyData.Instance().lv;
        m_txtFund.text = FleetMyData.Instance().funds.ToString();
        m_txtViceLeader.text = FleetMyData.Instance().viceLeaderNum + "/" + FleetMyData.Instance().maxViceLeaderNum;
        m_txtManager.text = FleetMyData.Instance().managerNum + "/" + FleetMyData.Instance().maxManageNum;
        txt_contribution.text = string.Format(Localization.Get("FLEET_MANAGE_22"), FleetMyData.Instance().GetMyMemberData.contribution);
    }

    private void ShowFleetSet()
    {        
        // hasPower decides whether both dropdowns accept input.
        hasPower = FleetMyData.Instance().hasPower;

        if (showMorale)
        {
            if (m_moralePopup!=null)
            {
                m_moralePopup.value = moralePopupArr[FleetMyData.Instance().morale_index];
                m_moralePopup.enabled = hasPower;
            }
        }
        
        if (m_managePopup!=null)
        {
            m_managePopup.value = managePopupArr[(int)FleetMyData.Instance().join_type];
            m_managePopup.enabled = hasPower;
        }        

        // Base info is redrawn here too, so ShowFleetSet alone brings the counts up to date.
        ShowBaseInfo();
    }

    private void ShowMemberList()
    {
        //显示自己
        ShowSelfInfo();

        //显示其他成员
        m_memberList.Clear();
        // Example: 25 members including the player leave 24 others. Rows are ensured for min(20,
        // 24) = 20 slots, and UpdateListItem gets 24.
        m_memberList.AddRange(FleetMyData.Instance().memberList);
        DelSelf();
        int num = m_memberList.Count;
        int showNumber = UnityEngine.Mathf.Min((int)MAX_SHOW, num);
        UIFleet2ManageMemberItem member;
        for (int i = 0; i < showNumber; ++i)
        {
            // Slots are only ensured here; their content comes through the scroll view callbacks.
            if (!m_itemDic.TryGetValue(i, out member))
            {
                member = this.CreateItem();
            }
            m_itemDic[i] = member;
        }

        m_scrollView.Init(true);
        m_scrollView.UpdateListItem(num);
        m_myGrid.Reposition();
    }

    private void ShowSelfInfo()
    {
        selfMember.ShowInfo(FleetMyData.Instance().GetMyMemberData);
    }

    private void DelSelf()
    {
        int length=m_memberList.Count;
        for (int i = 0; i < length; i++)
        {
            // Only the first entry marked isSelf is removed, and the break stops the loop right
            // after the list shrinks.
            if (m_memberList[i].isSelf)
            {
                m_memberList.RemoveAt(i);
                break;
            }
        }
    }    

    /// <summary>
    /// 创建对象
    /// </summary>
    private UIFleet2ManageMemberItem CreateItem()
    {
        UIFleet2ManageMemberItem item = Instantiate(m_memberPrefab) as UIFleet2ManageMemberItem;
        // The new row takes the grid's layer and is attached under the grid.
        NGUITools.SetLayer(item.gameObject, m_myGrid.gameObject.layer);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_myGrid.gameObject);
        return item;
    }

    /// <summary>
    /// 隐藏对象
    /// </summary>
    private void HideList()
    {              
        // Every grid child carrying a member row is hidden, whether or not it is in m_itemDic.
        int cnt = m_myGrid.transform.childCount;
        for (int i = 0; i < cnt; ++i)
        {
            Transform child = m_myGrid.GetChild(i);
            if (null == child)
            {
                continue;
            }

            UIFleet2ManageMemberItem item = child.GetComponent<UIFleet2ManageMemberItem>();
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
        }
    }
	
    #region 鼠标回调
    public void OnClickSkill()
    {
        LogManager.Log("点击->OnClickSkill");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleetSkill");
    }

    public void OnClickBuild()
    {
        LogManager.Log("点击->OnClickBuild");
        // Build, upgrade, maintain and enlist go on only when CheckPower returns true; skill, shop
        // and donate do not check it.
        if (FleetDataManager.Instance.CheckPower())
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleetBuild");
        }        
    }

    public void OnClickShop()
    {
        LogManager.Log("点击->OnClickShop");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleetShop");        
    }

    public void OnClickUpgrade()
    {
        LogManager.Log("点击->OnClickUpgrade");
        if (FleetDataManager.Instance.CheckPower())
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleetUpgrade");
        }
    }

    public void OnClickMaintain()
    {
        LogManager.Log("点击->OnClickMaintain");
        if (FleetDataManager.Instance.CheckPower())
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleetMaintain");
        }           
    }

    public void OnClickDonate()
    {
        LogManager.Log("点击->OnClickDonate");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleetDonate");
    }

    public void OnClickEnlist()
    {
        LogManager.Log("点击->OnClickGroupEmail");
        if (FleetDataManager.Instance.CheckPower())
        {
            FleetDataManager.Instance.ReqFleetEnlist();
        }       
    }

	public void OnClickMoralePopup()
	{
		// Only the sound depends on power; whether the dropdown reacts is set by ShowFleetSet.
		bool hasPower = FleetDataManager.Instance.CheckPower();
		if (hasPower)
		{
			SoundManager.Singleton().m_SoundEffect.Play(SoundID.UIMainInterface_ShowMore);
		}
	}

	public void OnClickManagerPopup()
	{
        bool hasPower = FleetDataManager.Instance.CheckPower();
		if (hasPower)
		{
			SoundManager.Singleton().m_SoundEffect.Play(SoundID.UIMainInterface_ShowMore);
		}
	}

    #endregion


    #region  UIScroll
    private void OnItemChange(GameObject go)
    {
        UIFleet2ManageMemberItem item = go.GetComponent<UIFleet2ManageMemberItem>();
        ShowMemberInfo(item);
    }

    private void OnItemUpdate(GameObject go)
    {
        UIFleet2ManageMemberItem item = go.GetComponent<UIFleet2ManageMemberItem>();
        ShowMemberInfo(item);
    }

    private void ShowMemberInfo(UIFleet2ManageMemberItem item)
    {
        if (item != null)
        {
            // The row's object name must hold its integer index, or int.Parse throws. Even rows
            // use box_3 and odd rows box_1, and an index past the list passes null.
            int index = int.Parse(item.name);
            item.m_background.spriteName = index % 2 == 0 ? "box_3" : "box_1";
            item.ShowInfo(m_memberList.Count>index ? m_memberList[index] : null);
        }
    }
    #endregion

    #region 下拉框回调
    public void OnMoralePopupChange(String arg)
    {
        LogManager.Log("点击->OnMoralePopupChange");
        if (string.IsNullOrEmpty(arg))
        {
            return;
        }

        // The position matches the CarTeam_Worth index built in InitMoralePopup.
        int index = m_moralePopup.items.IndexOf(arg);
        // A selection equal to the stored index sends no request.
        if (index == FleetMyData.Instance().morale_index)
        {
            return;
        }
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.BUTTON_NORMAL);
        FleetDataManager.Instance.ReqChangeWorth(index);
    }

    public void OnManagePopupChange(String arg)
    {
        LogManager.Log("点击->OnManagePopupChange");
        if (string.IsNullOrEmpty(arg))
        {
            return;
        }

        int index =m_managePopup.items.IndexOf(arg); 
        if (index == (int)FleetMyData.Instance().join_type)
        {
            return;
        }
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.BUTTON_NORMAL);
        // The position is taken as the join type's byte value.
        FleetDataManager.Instance.ReqChangeJoinStyle((GroupJoinType)((byte)index));
    }
    #endregion

    #region Event Callback
    private object OnUpdateFleet(object pSender)
    {
        ShowFleetSet();
        ShowBaseInfo();
        ShowEnlistTime();
        return null;
    }

    private object OnMemberUpdate(object pSender)
    {
        ShowMemberList();
        return null;
    }

    private object OnChangeMemberPower(object pSender)
    {
        FleetMemberInfo info = pSender as FleetMemberInfo;
        if (info != null)
        {
            // The player's own power change can change hasPower, so the dropdowns are
            // re-evaluated; for others only the officer counts are redrawn.
            if (info.isSelf)//自己
            {
                ShowFleetSet();
            }
            else
            {
                ShowBaseInfo();
            }
        }
        return null;
    }

    private object OnOperationError(object pSender)
    {      
        // Fleet data is requested again instead of changing the display here.
        FleetDataManager.Instance.ReqMyFleetData(false);
        return null;
    }

    private object OnHandleUpdateMemberList(object pSender)
    {
        ShowMemberList();
        return null;
    }
     
    private object OnUserChange(object pSender)
    {
        ShowBaseInfo();
        return null;
    }
   
    #endregion
    private void OnGUI()
    {
        // The debug button at (0, 200) opens the skill panel only when both debug flags are set.
        if (!GlobalConst.IsDebugResult)
        {
            return;
        }

        if (!LogManager.IsLog)
        {
            return;
        }

        if (GUI.Button(new Rect(0, 200, 100, 30), "车队技术"))
        {
            OnClickSkill();
        }      
    }
}
