/*
 * Fills one grade-leaderboard row from a RankItemInfo and keeps it current afterwards.
 * ShowRankInfo writes the portrait, rank, total score, name, background, local-player highlight
 * and six stage scores, then stores the player's char_idx in playerIdx. The click handler and both
 * event handlers read that stored ID, so ShowRankInfo must run before they do anything useful.
 * Rows are pooled by the grade screen, so each call overwrites what an earlier player left.
 */
using UnityEngine;

/// <summary>
/// One row of the grade leaderboard: name, portrait, total score and six per-stage scores.
/// </summary>
public class UIDailyRewardRankItemInfo : Controller
{
    public UILabel playerNameLabel;
    public UILabel scoreLabel;
    public UILabel rankLabel;
    
    public UITexture iconTexture;

    public GameObject bgSprite_1;
    public GameObject bgSprite_2;

    public GameObject selectedSprite;

    public UILabel scoreLabel_1;   
    public UILabel scoreLabel_2;   
    public UILabel scoreLabel_3;   
    public UILabel scoreLabel_4;   
    public UILabel scoreLabel_5;   
    public UILabel scoreLabel_6;

    /// <summary>
    /// Until ShowRankInfo first runs this is 0, and the handlers would look up player 0.
    /// </summary>
    private uint playerIdx;
    private string playerName;

    void Start () 
    {}

    void Update () 
    {}

    void OnEnable()
    {
        // The name and portrait may arrive after the row is drawn. These events refill them for
        // the current playerIdx.
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, OnHandleNameInfo);
        RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, OnHandleNameInfo);
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
    }

    /// <summary>
    /// A null rankItem returns before anything is written, so a reused pooled row keeps its
    /// previous player's content.
    /// </summary>
    public void ShowRankInfo(RankItemInfo rankItem,int index)
    {
        if (rankItem==null)
        {
            return;
        }
        playerIdx = rankItem.char_idx;
        Texture2D tempTexture = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(playerIdx);
        // A null portrait leaves the old texture in place; OnHandleLoadedPortrait may replace it
        // when the portrait arrives.
        if (tempTexture != null)
        {
            iconTexture.mainTextureUnconvertedMaterial = tempTexture;
        }
        rankLabel.text = rankItem.ranking.ToString();
        scoreLabel.text = rankItem.score.ToString();
        // An empty name from the server falls back to the locally cached player name.
        if (string.IsNullOrEmpty(rankItem.name))
        {
            playerName = DataConfigPlayer.Singleton().GetPlayerName(rankItem.char_idx);
        }
        else
        {
            playerName = rankItem.name;
        }
        playerNameLabel.text = playerName;

        // Alternate rows use different backgrounds, based on index parity.
        if (index % 2 == 0)
        {
            bgSprite_1.SetActive(true);
            bgSprite_2.SetActive(false);
        }
        else
        {
            bgSprite_1.SetActive(false);
            bgSprite_2.SetActive(true);
        }

        // Highlights only the row whose char_idx matches the local user's ID.
        if (DataUserManager.Singleton().GetUserInfo().ID == rankItem.char_idx)
        {
            selectedSprite.SetActive(true);
        }
        else
        {
            selectedSprite.SetActive(false);
        }

        // param must be a float[] of at least six entries, one per stage.
        float[] tempFloat = rankItem.param as float[];
        scoreLabel_1.text = tempFloat[0].ToString();
        scoreLabel_2.text = tempFloat[1].ToString();
        scoreLabel_3.text = tempFloat[2].ToString();
        scoreLabel_4.text = tempFloat[3].ToString();
        scoreLabel_5.text = tempFloat[4].ToString();
        scoreLabel_6.text = tempFloat[5].ToString();

        // Assigning onClick replaces any earlier handler, so a reused row never stacks several
        // clicks.
        UIEventListener.Get(gameObject).onClick = ShowPlayerInfo;
    }

    void ShowPlayerInfo(GameObject arg)
    {
        LogManager.Log("显示玩家信息！");
        ShowUIInfo tempInfo = new ShowUIInfo();
        tempInfo.UIName = "UIPlayerDetailInfo";
        tempInfo.pSender = playerIdx;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, tempInfo);
    }

    /// <summary>
    /// Formats seconds as minutes and seconds without zero padding; for example, 125 gives "2:5"
    /// and 0 or less gives an empty string.
    /// </summary>
    string GetTimeString(int second)
    {
        if (second<=0)
        {
            return string.Empty;
        }
        string tempStr = string.Empty;
        int minute = second / 60;
        int tempSecond = second % 60;
        tempStr = minute + ":" + tempSecond;
        LogManager.Log("当前时间：" + tempStr + "/" + second);
        return tempStr;
    }

    object OnHandleNameInfo(object pSender)
    {
        // Every enabled row re-reads its own cached name on any name event, whichever player it
        // was for.
        playerNameLabel.text = DataConfigPlayer.Singleton().GetPlayerName(playerIdx);
        return null;
    }

    object OnHandleLoadedPortrait(object vArg)
    {
        // A null result leaves the current portrait unchanged.
        Texture2D tempTexture = GetPortraitFile.Singleton().GetWithId(playerIdx);
        if (tempTexture != null)
        {
            iconTexture.mainTextureUnconvertedMaterial = tempTexture;
        }
        return null;
    }
}
