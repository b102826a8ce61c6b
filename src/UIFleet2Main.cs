/*
 * Fleet main screen that builds a tab bar from six tab ids and requests each tab's data when that
 * tab is activated. Which tabs appear depends on whether the player belongs to a fleet. ShowUI
 * takes an optional starting tab id. InitTagInfo filters the ids through CanAddTag into
 * m_tagListInfo and records where the wanted id landed. InitTagList then hands that list to
 * m_tagList, with OnActivation as the callback. Events rebuild the tabs when the club name field
 * changes, move the selection to a given id, and show the rank reward popup.
 */
using System.Collections.Generic;
using UnityEngine;
using zenvodor.app.scene;

public class UIFleet2Main : UIBase
{
    /// <summary>
    /// Tab ids run from 1 to 6, and each id is one more than its index in m_tagTtitleList and
    /// m_contentList.
    /// </summary>
    public const uint FLEET_GAME = 1;
    public const uint FLEET_MANAGE = 2;
    public const uint FLEET_WORLD = 3;
    public const uint MEMBER_VERIFY = 4;
    public const uint FLEET_RANK = 5;
    public const uint GAME_RANK = 6;
    private const uint TAG_MAX_COUNT = 6;//最大数量

    public UITagList m_tagList;
    public List<GameObject> m_contentList = new List<GameObject>();
    public int group;

    private List<string> m_tagTtitleList = new List<string>();
    private List<UITagInfo> m_tagListInfo = new List<UITagInfo>();

    private bool m_hasFleet;
    private uint tagID;
    private int selTag;
    private bool checkTime;
    private bool checkTime2;

    private void Awake()
    {
        // Titles are added in id order, so FLEET_TAG_6 titles id 4 (MEMBER_VERIFY), while
        // FLEET_TAG_4 and FLEET_TAG_5 title ids 5 and 6; reordering these lines relabels the tabs.
        m_tagTtitleList.Add(Localization.Get("FLEET_TAG_1"));
        m_tagTtitleList.Add(Localization.Get("FLEET_TAG_2"));
        m_tagTtitleList.Add(Localization.Get("FLEET_TAG_3"));
        m_tagTtitleList.Add(Localization.Get("FLEET_TAG_6"));
        m_tagTtitleList.Add(Localization.Get("FLEET_TAG_4"));
        m_tagTtitleList.Add(Localization.Get("FLEET_TAG_5"));
    }

    private void Start()
    {
        SetTitle(Localization.Get("CAR_TEAM_39"));
    }

    private void OnEnable()
    {
        // The event id is the char-info base id plus the club name field, so OnUserChange runs
        // only when that field changes; OnDisable removes the same three handlers.
        RegistEvent((uint)GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.app.player.User.CharInfoType.kClubName, OnUserChange);
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_RANK_AWARD_FINISHED, PopUpGetRankAward);
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_CHAGE_TAG, OnChangeTag);
    }

    private void OnDisable()
    {
        UnRegistEvent((uint)GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)zenvodor.app.player.User.CharInfoType.kClubName, OnUserChange);
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_RANK_AWARD_FINISHED, PopUpGetRankAward);
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_CHAGE_TAG, OnChangeTag);
    }

    /// <summary>
    /// A uint argument picks the tab to open first. Each show builds the list again: hiding the
    /// screen hides the tag list (UITagList.OnDisable).
    /// </summary>
    public override void ShowUI(object pSender)
    {
        // Any other argument keeps the tagID left by the previous show or by UpdateTagList.
        if (pSender != null && pSender is uint)
        {
            tagID = (uint)pSender;
        }
        InitTagInfo();
        InitTagList();
    }

    private void InitTagList()
    {
        m_tagList.m_tag_arr = m_tagListInfo;
        m_tagList.m_group = group;
        m_tagList.m_space = 390;
        m_tagList.m_activationFun = OnActivation;
        m_tagList.ShowList();
        // Assigned after ShowList, so the index refers to the list just built.
        m_tagList.select = selTag;
    }
   
    /// <summary>
    /// 初始化标签信息
    /// </summary>
    private void InitTagInfo()
    {
        m_tagList.HideList();
        m_tagListInfo.Clear();
        int tagIndex = 0;
        // m_contentList must hold at least six objects. Example: with a fleet the visible ids are
        // 1, 2, 4, 5, 6, so tagID 5 gives selTag 3; without one they are 3, 5, 6 and tagID 5 gives
        // selTag 1. If tagID is not visible, selTag keeps its earlier value.
        for (int i = 1; i <= TAG_MAX_COUNT; i++)
        {
            UITagInfo info = new UITagInfo();
            info.id = i;
            info.txt = m_tagTtitleList[i - 1];
            info.content = m_contentList[i - 1];
           
            if (CanAddTag((uint)info.id))
            {
                m_tagListInfo.Add(info);
                if (tagID == info.id)
                {
                    selTag = tagIndex;
                }
                tagIndex++;
            }
        }
    }

    /// <summary>
    /// 是否可以增加标签
    /// </summary>
    private bool CanAddTag(uint id)
    {
        bool hasCarTeam = FleetDataManager.Instance.HasCarTeam;

        // Fleet members get the game, management and member verification tabs, others get only the
        // regional list, and both rankings are shown to everyone.
        switch (id)
        {
            case FLEET_GAME:
            case FLEET_MANAGE:
            case MEMBER_VERIFY:
                return hasCarTeam;
            case FLEET_WORLD:
                return !hasCarTeam;
            case FLEET_RANK:
                return true;
            case GAME_RANK:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// 激活回调
    /// </summary>
    private object OnActivation(object arg)
    {
        UITagItem tag_item = arg as UITagItem;
        if (null == tag_item)
        {
            return null;
        }

        // The management tab sends no request from here.
        switch ((uint)tag_item.tagID)
        {
            case FLEET_GAME://车队游戏
                FleetDataManager.Instance.ReqMyFleetData(true);
                break;
            case FLEET_WORLD://区域车队
                HandleReqGlobalFleet();
                break;
            case FLEET_MANAGE://车队管理
                break;
            case FLEET_RANK://车队排名
                FleetDataManager.Instance.ReqFleetLvList(1, 100, true, true);
                break;
            case GAME_RANK://游戏排名 
                FleetDataManager.Instance.ReqFleetPointList(true, true);
                break;
            case MEMBER_VERIFY:
                // checkTime2 is false only on this tab's first activation in the component's life
                // and true afterwards; checkTime does the same for the regional list.
                FleetDataManager.Instance.ReqFleetApplyList(true, checkTime2);
                checkTime2 = true;
                break;
        }
                
        return null;
    }

    private void UpdateTagList()
    {
        // Resetting both to 0 selects the first visible tab after the rebuild, since CanAddTag may
        // now give a different set of tabs.
        tagID = 0;
        selTag = 0;
        InitTagInfo();
        InitTagList();
    }
   
    private int GetTagIndex(uint tag_id)
    {
        if (null == m_tagListInfo)
        {
            return -1;
        }

        // Gives the tab's position among the visible tabs, or -1 when CanAddTag filtered the id
        // out.
        for (int i = 0; i < m_tagListInfo.Count; ++i)
        {
            if (m_tagListInfo[i].id==tag_id)
            {
                return i;
            }
        }

        return -1;
    }

    private void HandleReqGlobalFleet()
    {
        FleetDataManager.Instance.ReqGlobalFleetList(true, checkTime);
        checkTime = true;
    }
      
    private object OnClickComebackButtonInDrawAwardPanel(object arg)
    {
        return null;
    }

    private void OnClickReturn()
    {
        LogManager.Log("Return！");  
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIFleet2");
    }

    private object OnUserChange(object pSender)
    {
        UpdateTagList();
        return null;
    }

    private object OnChangeTag(object pSender)
    {
        if (pSender is uint)
        {
            uint id = (uint)pSender;
            int index=GetTagIndex(id);

            // Ids of tabs that are not shown are ignored.
            if (index!=-1)
            {
                m_tagList.select = index;
            }
        }

        return null;
    }

    /// <summary>
    /// 领取奖励 弹出领取奖励框
    /// </summary>
    private object PopUpGetRankAward(object pSender)
    {
        uint fleetRank = FleetMyData.Instance().rank;
        RankDataInfo rankInfo = DataConfigRank.Singleton().GetTargetRank(CompetitionType.eCARTEAM_COMPETITION, 1);
        // Walks ranges in RankUInt, which is parallel to RewardType and RewardValue. Each lower
        // bound is the previous upper bound plus one, and an upper bound of 0 is open-ended. With
        // {1, 3, 10, 0}, rank 5 fails [1,1] and [2,3], then matches [4,10] and uses reward index
        // 2. Rank 20 matches [11, open], and rank 0 matches nothing.
        uint rankScope = 0;
        for (int i = 0; i < rankInfo.RankUInt.Length; i++)
        {
            rankScope += 1;
            uint upInt = rankInfo.RankUInt[i];
            if (fleetRank >= rankScope)
            {
                if (fleetRank <= upInt ||  upInt == 0)
                {
                    // Only the first matching range opens a popup, holding a single ATTR reward.
                    ShowUIInfo showInfo = new ShowUIInfo();
                    showInfo.UIName = "UIGetReward";
                    List<RewardElemInfo> rewardInfoList = new List<RewardElemInfo>();
                    RewardElemInfo rwInfo = new RewardElemInfo();
                    rwInfo.type = RewardType.ATTR;
                    rwInfo.id = rankInfo.RewardType[i];
                    rwInfo.value = rankInfo.RewardValue[i];
                    rewardInfoList.Add(rwInfo);
                    showInfo.pSender = rewardInfoList;
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
                    break;
                }
            }
            rankScope = rankInfo.RankUInt[i];
        }
        return null;
    }    
}
