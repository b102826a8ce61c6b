/*
 * Builds one chapter page of the career map and runs its reward and post-race prompts.
 * InitLevelWithInfoList creates a node per level and picks each node's state by comparing its
 * level ID with the just-played, furthest-reached and newly unlocked IDs. It also links reached
 * nodes with path segments, sums earned stars and decides whether the chapter reward can be
 * claimed. Timed coroutines signal the start and end of each animation through m_AniCallBack and
 * then show either an unlock explanation or the level's story. The reward claim is a request and
 * reply: GetRewardOnClick sends it, and OnHandleGetRewardResult acts on a reply only while
 * canGetReward is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using zenvodor.app.unit;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;

public class UICareerMapPageManager : Controller
{
    public GameObject NodePrefab;
    public Transform TargetArrow;
    public UITexture m_BgSprite;
    public Transform InitNode;
    public UILabel chapterLabel;
    public UILabel rewardLabel;

    public GameObject m_GotReward;//如果没有领取过，此为显示领取过奖励的面板
    public GameObject rewardPanel;//如果没有领取过此为领取奖励的面板

    public UIButton getRewardButton;

    public GameObject effect;

    /// <summary>
    /// Called with true when a timed animation starts and with false when it ends. If it is null,
    /// the end-of-animation prompts are skipped as well.
    /// </summary>
    public RegistFunction m_AniCallBack;

    public UILabel m_StarCount;


    private uint storyID;
    /// <summary>
    /// ID of the level just played; it decides the Refresh node and the prompt shown after the
    /// animation.
    /// </summary>
    private int hadPlayedLevelID;
    /// <summary>
    /// Level to animate as newly unlocked; 0 or less means none.
    /// </summary>
    private int newUnLockLevelID;
    /// <summary>
    /// Node and data held between WaitLastShowAni and PathAniCallback, which finishes that node's
    /// unlock once the path animation completes.
    /// </summary>
    private UICareerMapNodeControl CacheCurrentAniNode;
    private LevelDataInfo CacheCurrentData;

    /// <summary>
    /// Set only between sending a claim and receiving its reply; it gates OnHandleGetRewardResult.
    /// </summary>
    private bool canGetReward;//玩家是否可以领取奖励
    /// <summary>
    /// True while the chapter has full stars and its reward bit is still clear. It is cleared on
    /// sending, so a second click only opens the reward view.
    /// </summary>
    private bool canSendReward;
    private bool hadGetReward;
    private List<UICareerMapNodeControl> m_NodeList = new List<UICareerMapNodeControl>();


    private UICareerMapPathManager m_PathControl;

    private UICareerLevelPlayersInfo m_PlayersInfoControl;

    
    private UIResultRewardInfo rewardInfo;
    
    void Start()
    {
        
    }

    void OnEnable()
    {
        // The reply handler is registered only while the page is enabled, so a reply that arrives
        // while it is disabled is not handled.
        RegistEvent((ushort)GameEvent.WebEvent.kMSGIDX_REP_CARRER_CHATER_REWARD, OnHandleGetRewardResult);
    }

    void OnDisable()
    {
        UnRegistEvent((ushort)GameEvent.WebEvent.kMSGIDX_REP_CARRER_CHATER_REWARD, OnHandleGetRewardResult);
    }

    public void InitLevelWithInfoList(uint StoryID, UICareerLevelPlayersInfo PlayersInfoControl, UICareerMapPathManager PathControl, int CurrentRefresh, int CurrentLastLevel, int CurrentUnLockLevel = -1 ,RegistFunction CallBack = null)
    {

        List<LevelDataInfo> listLevel = DataConfigLevel.Singleton().GetLevelInfoByChapterID(StoryID);
        m_PathControl = PathControl;
        GameObject newNode;
        int StarCount = 0;
        TargetArrow.gameObject.SetActive(false);
        m_AniCallBack = CallBack;
        storyID = StoryID;
        // The reward view data is rebuilt for each chapter, marked as a chapter reward and filled
        // from the chapter's gift rewards.
        rewardInfo = new UIResultRewardInfo();
        rewardInfo.m_IsChapterReward = true;
        rewardInfo.m_rewardInfoList = DataConfigChapterGift.Singleton().GetGiftInfo(StoryID).Reward;
        hadPlayedLevelID = CurrentRefresh;
        newUnLockLevelID = CurrentUnLockLevel;
        for (int i = 0; i < listLevel.Count ; i ++)
        {
            newNode = UnityEngine.Object.Instantiate(NodePrefab) as GameObject;
            newNode.transform.localScale = new Vector3(1.2f,1.2f,1.2f);
            m_NodeList.Add(newNode.GetComponent<UICareerMapNodeControl>());
            // Each node is named by its level ID and given a button ID of the form
            // Button_<story>_<index>, such as Button_2_0 for the first level of story 2.
            newNode.name = listLevel[i].ID.ToString();
            newNode.GetComponent<UIButtonMessage>().ButtonID = "Button_" + StoryID + "_" + i;

            OtherTool.FixTransformParent(transform, m_NodeList[m_NodeList.Count - 1].transform);
            // The position is set after the parenting call, so it is read in the page's local
            // space.
            m_NodeList[m_NodeList.Count - 1].transform.localPosition = listLevel[i].position;
            // The just-played level is checked first, so it shows as Refresh even when it is also
            // at or below CurrentLastLevel, and it then never gets the arrow. Progress is decided
            // by comparing level IDs as numbers.
            if (CurrentRefresh == listLevel[i].ID)
            {
                CarrerClientEle thisCarrerInfo = DataUserManager.Singleton().GetUserInstance().GetCarrerInfoWithID(listLevel[i].ID);
                // A level with no saved record counts as 0 stars and 0 plays.
                StarCount += (thisCarrerInfo == null) ? 0 : thisCarrerInfo.pass_info.star;
                m_NodeList[m_NodeList.Count - 1].ShowStar(this, listLevel[i], ECareerMapNodeType.Refresh, (thisCarrerInfo == null)? 0 : thisCarrerInfo.pass_info.star, (thisCarrerInfo == null) ? 0 : (int)thisCarrerInfo.times);
                // With no pending unlock, the animation period lasts 0.2 s per star, so 3 stars
                // give 0.6 s; an unlock uses its own timer below instead.
                if (CurrentUnLockLevel <= 0)
                {
                    StartCoroutine(WaitTimeHideMask((thisCarrerInfo == null) ? 0 : thisCarrerInfo.pass_info.star * 0.2f));
                }
            }
            else if (CurrentLastLevel >= listLevel[i].ID)
            {

                if (CurrentLastLevel == listLevel[i].ID)
                {
                    // The furthest reached level gets the target arrow. Its rotation is held back
                    // when an unlock animation will move the arrow on.
                    TargetArrow.gameObject.SetActive(true);
                    TargetArrow.transform.localPosition = listLevel[i].position;
                    if (CurrentUnLockLevel <= 0)
                    {
                        m_NodeList[m_NodeList.Count - 1].ShowIsRotation(true);
                    }

                }
                CarrerClientEle thisCarrerInfo = DataUserManager.Singleton().GetUserInstance().GetCarrerInfoWithID(listLevel[i].ID);
                StarCount += (thisCarrerInfo == null) ? 0 : thisCarrerInfo.pass_info.star;
                m_NodeList[m_NodeList.Count - 1].ShowStar(this, listLevel[i], ECareerMapNodeType.Normal, (thisCarrerInfo == null) ? 0 : thisCarrerInfo.pass_info.star, (thisCarrerInfo == null) ? 0 : (int)thisCarrerInfo.times);
            }
            else if (CurrentLastLevel < listLevel[i].ID)
            {
                m_NodeList[m_NodeList.Count - 1].ShowStar(this, listLevel[i], ECareerMapNodeType.Lock, 0, 0);
            }
            // A path segment joins each reached level to the one before it; the first level has
            // none.
            if (i > 0 && CurrentLastLevel >= listLevel[i].ID)
            {
                m_PathControl.SetPath(listLevel[i - 1].position, listLevel[i].position, i ,m_NodeList[m_NodeList.Count - 1].transform);
            }
            if (CurrentUnLockLevel > 0 && CurrentUnLockLevel == listLevel[i].ID)
            {

                // Unlocking a level that has a predecessor animates the path first: the arrow is
                // hidden, the path animation starts after 1.3 s, and the animation period lasts
                // 4.2 s. A first level has no path, so it switches to UnLock at once with a 1.9 s
                // period.
                if (i > 0)
                {
                    CacheCurrentAniNode = m_NodeList[m_NodeList.Count - 1];
                    CacheCurrentData = listLevel[i];

                    TargetArrow.gameObject.SetActive(false);
                    StartCoroutine(WaitLastShowAni(listLevel[i - 1].position, listLevel[i].position, i ,m_NodeList[m_NodeList.Count - 1].transform));
                    StartCoroutine(WaitTimeHideMask(4.2f));
                }
                else
                {
                    m_NodeList[m_NodeList.Count - 1].ShowStar(this, listLevel[i], ECareerMapNodeType.UnLock, 0, 0);
                    StartCoroutine(WaitTimeHideMask(1.9f));
                }
            }
        }
        m_PlayersInfoControl = PlayersInfoControl;
        string sprites = "CareerMap_";
        // Backgrounds cycle through three textures by story ID: 1 gives CareerMap_1, 2 gives
        // CareerMap_2, 3 gives CareerMap_3, and 4 gives CareerMap_1 again.
        switch (StoryID%3)
        {
            case 0:
                sprites = sprites + 3;
                break;
            case 1:
                sprites = sprites + 1;
                break;
            case 2:
                sprites = sprites + 2;
                break;
        }
        Texture tempTexture = ResourcesManager.Singleton().LoadMapBGTextureInResources(sprites);
        m_BgSprite.mainTexture = tempTexture;
        // The reward is offered only when the summed stars are exactly 30.
        if (StarCount==30 )
        {
            // Each story owns one bit of chapterRewardFlag at position StoryID - 1, so story 3
            // tests mask 4. A clear bit means the reward has not been claimed.
            int storyid = (1 << (((int)StoryID) - 1));
            if ((((int)DataUserManager.Singleton().GetUserInfo().chapterRewardFlag) & storyid) == 0)
            {
                canSendReward = true;
                m_GotReward.SetActive(false);
                effect.SetActive(true);
            }
            else
            {
                canSendReward = false;
                m_GotReward.SetActive(true);
                effect.SetActive(false);
                hadGetReward = true;


            }
        }
        else
        {
            // Below 30 stars nothing can be claimed, and both reward indicators stay hidden.
            canSendReward = false;
            m_GotReward.SetActive(false);
            effect.SetActive(false);
        }
    }
    IEnumerator WaitLastShowAni(Vector3 LastPos, Vector3 CurrentPos, int Index,Transform TargetFather)
    {
        yield return new WaitForSeconds(1.3f);
        m_PathControl.StartPathAni(LastPos, CurrentPos, Index, PathAniCallback , TargetFather);
    }
    /// <summary>
    /// Called by the path manager when the unlock path animation ends. It relies on
    /// CacheCurrentAniNode and CacheCurrentData, which are set before WaitLastShowAni starts.
    /// </summary>
    object PathAniCallback(object pSender)
    {
        CacheCurrentAniNode.ShowStar(this, CacheCurrentData, ECareerMapNodeType.UnLock, 0, 0);
        CacheCurrentAniNode.ShowIsRotation(true);
        TargetArrow.gameObject.SetActive(true);
        TargetArrow.transform.localPosition = CacheCurrentData.position;
        return null;
    }

    /// <summary>
    /// Calls m_AniCallBack(true) at once and false after WaitTime seconds, then shows the post-race
    /// prompt; both steps need a non-null callback.
    /// </summary>
    IEnumerator WaitTimeHideMask(float WaitTime)
    {
        if (m_AniCallBack != null)
        {
            m_AniCallBack(true);
        }
        yield return new WaitForSeconds(WaitTime);
        if (m_AniCallBack != null)
        {
            m_AniCallBack(false);
            ShowUnlockAndStoryInfo();
        }
    }

    /// <summary>
    /// Enterable levels open the race start UI with the level ID. Other levels show a tip whose
    /// body is the level's Unlock_Intro lines joined with no separator.
    /// </summary>
    public void ClickNodeItem(uint LevelIndexID, bool canEnter)
    {
        if (canEnter)
        {
            ShowUIInfo ee = new ShowUIInfo();
            ee.UIName = "UICareerRacingStartInterface";
            ee.pSender = LevelIndexID;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,ee);
        }
        else
        {
            LevelDataInfo temp = DataConfigLevel.Singleton().GetLevelInfoByID(LevelIndexID);
            string Context = string.Empty ;
            for (int i = 0; i < temp.Unlock_Intro.Length; i++)
            {
                Context += temp.Unlock_Intro[i];
            }
            UITipShowInfo ee = new UITipShowInfo(Localization.Get("RACE_CAREER_CONDITION", true), Context, new string[] { Localization.Get("COMMON_KNOW", true) }, null, null, null, true, true);
            ee.m_Pivot = UIWidget.Pivot.Left;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, ee);
        }
    }
    public void InitPlayersInfo(List<FriendInfo> friends)
    {
        m_PlayersInfoControl.InitLevelPlayers(friends);

    }

    private void GetRewardOnClick(GameObject pSender)
    {

        // When nothing can be claimed, including after a claim has been sent or completed, the
        // click only opens the reward view.
        if (!canSendReward)
        {
            ShowUIInfo p = new ShowUIInfo();
            p.UIName = "UIResultCareerReward";
            p.pSender = rewardInfo;

            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, p);
        }
        else
        {
            LogManager.Log("领取奖励");
            
            // Sets canGetReward so the reply is accepted, and clears canSendReward and disables
            // the button so the request goes out only once. rule_idx carries the gift ID cast to a
            // byte.
            canGetReward = true;
            canSendReward = false;
            ReqChaterReward ee = new ReqChaterReward();
            ee.rule_idx = (byte)DataConfigChapterGift.Singleton().GetGiftInfo(storyID).ID;
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CHATER_REWARD, ee);
            getRewardButton.SetEnable(false);
        }
    }

    private object OnHandleGetRewardResult(object pSender)
    {
        // Replies that arrive while no claim from this page is pending are ignored.
        if (!canGetReward)
        {
           return null;
        }
        LogManager.Log("获得新道具:"+rewardInfo.m_rewardInfoList[0].id);
        RepCarrerChaterReward rev = pSender as RepCarrerChaterReward;
        // Only a success value of 1 marks the reward as taken; canGetReward is reset below in
        // either case.
        if (rev.is_success == 1)
        {
            m_GotReward.SetActive(true);
            effect.SetActive(false);
            hadGetReward = true;
            // Passes the claimed state to the reward view through m_Param.
            rewardInfo.m_Param = hadGetReward;
            ShowUIInfo ee = new ShowUIInfo();
            ee.UIName = "UIResultCareerReward";
            ee.pSender = rewardInfo;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, ee);
        }
        canGetReward = false;
        return null;
    }
    /// <summary>
    /// Runs after the animation period ends, for the just-played level. If the level has a
    /// non-empty first unlock title and HadPlayedEle returns true for it, the unlock function
    /// screen is shown; otherwise its story is.
    /// </summary>
    private void ShowUnlockAndStoryInfo()
    {
        LevelDataInfo tempDataInfo = DataConfigLevel.Singleton().GetLevelInfoByID((uint)hadPlayedLevelID);
        if (tempDataInfo == null)
        {
            return;
        }
        if (tempDataInfo.UnlockTiTle_1 != null 
            && !string.IsNullOrEmpty(tempDataInfo.UnlockTiTle_1[0]) 
            && DataUserManager.Singleton().GetUserInstance().HadPlayedEle((uint)hadPlayedLevelID, tempDataInfo.Stars))
        {
            ShowUnlockFunction(tempDataInfo);
        }
        else
        {
            ShowCareerStory(tempDataInfo);
        }
        

    }
    private void ShowCareerStory(LevelDataInfo arg)
    {
        LogManager.Log("显示剧情信息！");
        // A story is skipped when none exists, or when ExType % 6 is 1 and it has already been
        // recorded as played before.
        if (!DataConfigStory.Singleton().HasGameStory(arg.ID)
            || ((arg.ExType % 6) == 1 && HadPlayedGameStory(arg.ID)) )
        {
            return;
        }
        ShowUIInfo ee = new ShowUIInfo();
        ee.pSender = arg.ID ;
        ee.UIName = "UIGameStoryInterface";
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, ee);
        
        // The ID is appended every time the story is shown, so repeats add duplicates; lookups in
        // HadPlayedGameStory still work.
        AddNewPlayedGameStoryID(arg.ID);
    }
    private void ShowUnlockFunction(LevelDataInfo level)
    {
        ShowUIInfo ee = new ShowUIInfo();
        ee.pSender = level;
        ee.UIName = "UIShowFuncitonInfoInterface";
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, ee);
    }

    private bool HadPlayedGameStory(uint levelID)
    {
        // Played stories are kept as comma-separated level IDs under the GameStory key. Matching
        // is by whole entry, so with "3,12" stored, level 12 matches but level 1 does not.
        string isPlayedStory = PlayerPrefs.GetString("GameStory");
        LogManager.Log("GameStory:"+isPlayedStory );
        string[] str = null;
        if (!string.IsNullOrEmpty(isPlayedStory))
        {
            //创建数组
            str = isPlayedStory.Split(',');
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == levelID.ToString())
                {
                    return true;
                }
            }
        }
        return false;

    }
    private void AddNewPlayedGameStoryID(uint levelID)
    {
        string isPlayedStory;
        // The first ID is stored without a leading comma and later ones are appended after one, as
        // in "3" followed by "3,7".
        if (PlayerPrefs.HasKey("GameStory"))
        {
             isPlayedStory = PlayerPrefs.GetString("GameStory");
            isPlayedStory = isPlayedStory + "," + levelID.ToString();
        }
        else
        {
             isPlayedStory = levelID.ToString();
        }
        PlayerPrefs.SetString("GameStory",isPlayedStory);
    }
}
