/*
 * Top-ranking screen with four tabs. Awake loads the four tab titles; ShowUI rebuilds the tab
 * descriptions with ids 1 to 4, pairs them by position with m_contentList, hands them to m_tagList
 * and selects the tab whose id matches the requested tagID. When a tab turns on, OnActivation
 * sends the data request for that ranking.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITopRank : UIBase {

    public UITagList m_tagList;

	public List<GameObject> m_contentList = new List<GameObject>();

	private List<string> m_tagTtitleList = new List<string>();

	private List<UITagInfo> m_tagListInfo = new List<UITagInfo>();

	/// <summary>
	/// These values match the tab ids 1-4 set in InitTagInfo and choose the request in
	/// OnActivation.
	/// </summary>
	public const uint FLEET_TOP = 1;
	public const uint INSTANCE_TOP = 2;
	public const uint MORALE_TOP = 3;
	public const uint PVP_TOP = 4;
	private const uint TAG_MAX_COUNT = 4;

    public static string BG_A = "UICommonForm_1";
    public static string BG_B = "UICommonForm_3";

    public static string BG_C = "UIClassicRace_7";

    public static string[] RANK_ICON = new string[]{"UICommon_3","UICommon_5","UICommon_4"};

	public int group = 0;

	private uint tagID;

	private int selTag = 0;

	// Use this for initialization
	void Awake () {
		m_tagTtitleList.Add(Localization.Get("TOP_RANK_TAG_1"));
		m_tagTtitleList.Add(Localization.Get("TOP_RANK_TAG_2"));
		m_tagTtitleList.Add(Localization.Get("TOP_RANK_TAG_3"));
		m_tagTtitleList.Add(Localization.Get("TOP_RANK_TAG_4"));
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

	public override void ShowUI( object pSender )
	{
		// Only a uint argument selects the opening tab; any other value leaves the previous tagID.
		// Each show builds the list again: hiding the screen hides the tag list (UITagList.OnDisable).
		if(pSender is uint)
		{
			tagID = (uint)pSender;
		}
		InitTagInfo();
		InitTagList();
	}


    void InitTagList()
	{
		m_tagList.m_tag_arr = m_tagListInfo;
		m_tagList.m_group = group;
		m_tagList.m_space = 390f;
		m_tagList.m_activationFun = OnActivation;
		m_tagList.ShowList();
		// Selection must come after ShowList, since the list ignores an index it has no item for.
		m_tagList.select = selTag;
	}

	void InitTagInfo()
	{
		m_tagList.HideList();
		m_tagListInfo.Clear();
		int i=0; 
		// Needs at least four titles and four content objects, indexed k-1.
		for (int k = 1; k <= TAG_MAX_COUNT; k++)
		{
			UITagInfo info = new UITagInfo();
			info.id = k;
			info.txt = m_tagTtitleList[k-1];
			info.content = m_contentList[k-1];
			m_tagListInfo.Add(info);
			// selTag becomes the position of the tab whose id equals tagID; if none matches, e.g.
			// tagID 0, selTag keeps its previous value, initially 0.
			if((int)tagID == info.id)
			{
				selTag = i;
			}
			++i;
		}
	}

	object OnActivation(object arg)
	{
		UITagItem tagItem = arg as UITagItem;
		if (tagItem == null)
		{
			 return null;
		}
		
		// Ids without a case fall through without a request.
		switch ((uint)tagItem.tagID)
		{
			case FLEET_TOP:
				FleetDataManager.Instance.ReqFleetLvList(1, 100, true);
				break;
			case INSTANCE_TOP:
				TopRankDataManager.Instance.ReqTopRankInstance(true);
				break;
			case MORALE_TOP:
				TopRankDataManager.Instance.ReqTopRankMorale(true);
				break;
			case PVP_TOP:
				TopRankDataManager.Instance.ReqTopRankPVP(true);
				break;
			default:
				break;
		}

		return null;
		
	}

	void OnClickReturn()
    {
        LogManager.Log("OnClickReturn！");
        // Asks for this screen to be hidden, identified by its GameObject name.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI,this.name);
    }
}
