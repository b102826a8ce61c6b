/*
 * Lists the teams in FleetDataManager.fleetList through a recycling LoopUIScrollView, highlights
 * one chosen team, and offers create, join and find buttons while the player has no team. Each
 * OnEnable runs Init, which reads the list, and ShowCarTeamList then makes up to MAX_SHOW rows.
 * The scroll view calls OnItemChange and OnItemUpdate, which bind a row to the entry whose index
 * is the row's GameObject name. The selection is kept both as a FleetInfo and as a row, and
 * ShowFleetInfo re-applies the highlight by comparing each row's FleetInfo, so the mark follows
 * the team rather than the row object.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIFleet2List : Controller
{
    //
    // Unity UI
    //
    public UIFleet2Item ItemPrefab;
    public UIGrid m_Grid;
    public GameObject m_txtTip;
    public GameObject m_txtTitle;

    public UIButton m_btnCreate;
    public UIButton m_btnJoin;
    public UIButton m_btnFind;

    public LoopUIScrollView m_scrollView;
    public UILabel m_txt_1;
    public UILabel m_txt_2;
    public UILabel m_txt_3;
    public UILabel m_txt_4;

    //
    // Game Logic
    //
    private UIFleet2Item m_selectItem;
    private FleetInfo m_selectInfo;
    private bool m_hasFleet;
    private bool showMorale;
    /// <summary>
    /// Caps how many row objects are made, not how many entries the scroll view is told about.
    /// </summary>
    private const uint MAX_SHOW = 20;
    List<FleetInfo> m_fleet_list = new List<FleetInfo>();
    /// <summary>
    /// Keys are row slots from 0 to MAX_SHOW - 1. Rows stay here across refreshes and are reused.
    /// </summary>
    Dictionary<int, UIFleet2Item> m_itemDic = new Dictionary<int, UIFleet2Item>();
    private bool m_needClearList = true;

    void Awake()
    {
        showMorale = DataConfigGame.CarTeam_NeedWorth;
    }

	// Use this for initialization
	void Start ()
    {
        // The delegates are set once. Both the change callback and the update callback go through
        // ShowFleetInfo.
        m_scrollView.SetDelegate(OnItemChange, null, OnItemUpdate);

        m_txt_1.text = Localization.Get("FLEET_LIST_TITLE_1");
        m_txt_2.text = Localization.Get("FLEET_LIST_TITLE_2");
        m_txt_3.text = Localization.Get("FLEET_LIST_TITLE_3");
        m_txt_4.text = Localization.Get("FLEET_LIST_TITLE_4");
        if ( !showMorale )
        {
            // Without morale, the team-name caption is centred at x = 0. With morale it moves to
            // -256. The y is taken from m_txt_3.
            m_txt_2.transform.localPosition = new Vector3(0, m_txt_3.transform.localPosition.y, 0);
        }
        else
        {
            m_txt_2.transform.localPosition = new Vector3(-256, m_txt_3.transform.localPosition.y, 0);
        }  
        m_txt_3.gameObject.SetActive(showMorale);
	}

    #region Override Function

    void OnEnable()
    {
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_LIST_UPDATE, OnHandleCarTeamList);
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_INFO_BACK, OnHandleFindFleet);
        Init();	
	}
	
    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_LIST_UPDATE, OnHandleCarTeamList);
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_INFO_BACK, OnHandleFindFleet);    
        // Every active row is deactivated when the list is disabled. ShowFleetInfo activates rows
        // again.
        HideList();
	}

    #endregion

    #region Game Logic

    void Init()
    {
        m_hasFleet = FleetDataManager.Instance.HasCarTeam;
        // Only the row highlight is cleared. m_selectInfo is kept, so the same team is highlighted
        // again when its row is bound.
        if (m_selectItem != null)
        {
            m_selectItem.m_isSelect.gameObject.SetActive(false);
            m_selectItem = null;
        }
        m_btnCreate.gameObject.SetActive( !m_hasFleet );
        m_btnJoin.gameObject.SetActive( !m_hasFleet );
		m_btnFind.gameObject.SetActive( !m_hasFleet );

        m_fleet_list = FleetDataManager.Instance.fleetList;
        ShowCarTeamList();
    }

    void ShowCarTeamList()
    {
        int count = m_fleet_list.Count;
        bool hasData = count > 0;
        // For example, 35 teams give 20 rows and 5 teams give 5 rows. Rows made by an earlier,
        // longer list stay in m_itemDic.
        int showVolume = Mathf.Min((int)MAX_SHOW, count);
        UIFleet2Item item;
		for (int i = 0; i < showVolume; ++i)
        {
            if ( !m_itemDic.TryGetValue(i, out item))
			{
				item = CreateItem();
			}
			m_itemDic[i] = item;
        }

        m_scrollView.Init(true);
        // The scroll view gets the full count, not showVolume.
        m_scrollView.UpdateListItem(count);
        m_Grid.Reposition();

		// With an empty list, every row is hidden and only the tip text is shown instead of the
		// column titles.
		if(!hasData)
		{
			HideList();
		}
		
		m_txtTip.SetActive(!hasData);
		m_txtTitle.SetActive(hasData);

        if (m_txtTip.activeSelf) 
        {
			m_txtTip.GetComponentInChildren<UILabel>().text = Localization.Get("CAR_TEAM_40");
		}

    }

	UIFleet2Item CreateItem()
	{
		// Each new row gets the grid's layer and is attached under the grid.
		UIFleet2Item item = (UIFleet2Item)GameObject.Instantiate(ItemPrefab);
		NGUITools.SetLayer(item.gameObject, m_Grid.gameObject.layer);
		GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_Grid.gameObject);
		return item;
	}

    void HideList()
    {
		// GetComponentsInChildren with no argument returns only active rows, so rows that are
		// already inactive are skipped.
		UIFleet2Item[]items = m_Grid.gameObject.GetComponentsInChildren<UIFleet2Item>();
		foreach (UIFleet2Item item in items)
		{
			if (item == null)
			{
				continue;
			}
			item.gameObject.SetActive(false);
		}
    }

	object OnClickTeam( object arg )
	{
        UIFleet2Item item = (UIFleet2Item)arg;
        if (item == null)
        {
            return null;
        }

        // Clicking the already selected team does nothing and plays no sound.
        if (m_selectInfo != null && item.m_info == m_selectInfo)
        {
            return null;
        }

        m_selectInfo = item.m_info;
        SetSelectItem(item);
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.BUTTON_NORMAL);

		return null;
	}

    void OnItemChange( GameObject go )
    {
        UIFleet2Item item = go.GetComponent<UIFleet2Item>();
        ShowFleetInfo(item);
    }

    void OnItemUpdate(GameObject go)
    {
        UIFleet2Item item = go.GetComponent<UIFleet2Item>();
        ShowFleetInfo(item);
    }

    void ShowFleetInfo(UIFleet2Item item)
    {
        if (item != null)
        {
            // The row's GameObject name must be its list index as a number. A name that is not a
            // number makes int.Parse throw.
            int index = int.Parse(item.name);
            // A row past the end of the list is hidden and left unbound.
            if (index >= m_fleet_list.Count)
            {
                item.gameObject.SetActive(false);
                return;
            }
            item.gameObject.SetActive(true);
            // Odd indexes show m_bg and even indexes show m_bg2, so adjacent rows alternate.
            item.m_bg.gameObject.SetActive(index % 2 != 0);
            item.m_bg2.gameObject.SetActive(index % 2 == 0);
            item.m_callback = OnClickTeam;
            item.ShowInfo(m_fleet_list[index]);

            if (m_selectInfo != null && item.m_info == m_selectInfo)
            {
                SetSelectItem(item);
            }
            else
            {
                item.m_isSelect.gameObject.SetActive(false);
            }
        }
    }

    void SetSelectItem(UIFleet2Item item)
    {
        if (item == null)
        {
            return;
        }
        // Only one row is highlighted at a time. The previous row's mark is cleared first.
        if (m_selectItem != null)
        {
            m_selectItem.m_isSelect.gameObject.SetActive(false);
        }
        m_selectItem = item;
        m_selectItem.m_isSelect.gameObject.SetActive(true);
    }

    #endregion

    #region Game Event Response

	public void OnClickFind()
	{
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleetFind");
	}

    public void OnClickCreateCarTeam()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleetCreateWorld");
    }

    public void OnClickJoinCarTeam()
    {
        // With no team selected, fleet id 0 is sent.
        uint fleet_id = 0;
        if (m_selectInfo != null)
        {
            fleet_id = m_selectInfo.fleet_id;
        }
		
		FleetDataManager.Instance.ReqJoinFleet( fleet_id, null );
    }

    object OnHandleCarTeamList(object pSender)
    {
        m_fleet_list = FleetDataManager.Instance.fleetList;
        ShowCarTeamList();
        return null;
    }

	object OnHandleFindFleet( object pSender )
	{
		// UIFleet2Info also listens to this event. Here the returned team opens in the
		// "UIFleetInfo" panel.
		FleetInfo info = (FleetInfo)pSender;
		ShowUIInfo showinfo = new ShowUIInfo();
		showinfo.UIName = "UIFleetInfo";
		showinfo.pSender = info;
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showinfo);		
		return null;	
	}

    #endregion

    void OnGUI()
    {
        if (!GlobalConst.IsDebugResult || !LogManager.IsLog)
            return;
    }
}
