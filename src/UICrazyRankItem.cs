/*
 * Fills one row of a ranking list from a RankItemInfo: the rank number, the score with a unit
 * suffix picked by rule type, the name, portrait, striped background, title and car. The row keeps
 * the character and portrait ids from the last ShowRankInfo call. While it is enabled, it uses
 * them to refresh the name and portrait when the received-name or loaded-portrait events arrive.
 * Clicking the row asks the UI system to open the player detail panel for that character.
 */
using zenvodor.app.scene;
using zenvodor.protocol.ls2c;
using UnityEngine;

public class UICrazyRankItem : Controller
{
    public UILabel playerNameLabel;
    public UILabel scoreLabel;
    public UILabel rankLabel;
    public UILabel titleLabel;
    public UILabel carLabel;
    public UITexture iconTexture;

    /// <summary>
    /// 玩家背景图片 1
    /// </summary>
    public GameObject bgSprite_2;
    /// <summary>
    /// 玩家背景图片 2
    /// </summary>
    public GameObject bgSprite_1;

    public GameObject mySprite;
    private string playerName;
    /// <summary>
    /// Kept from the last ShowRankInfo call so the event handlers and the click handler can act on
    /// this row's character later.
    /// </summary>
    private uint charIDx;
    private uint poriraitID;
    // Use this for initialization
    void Start()
    {
    }
    #region 生命周期
    // Update is called once per frame
    void Update()
    {
    }

    //UI被启用时触发
    void OnEnable()
    {
        // Handlers are added on enable and removed on disable, so a hidden row misses these
        // refresh events and keeps whatever it showed last.
        base.RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, OnHandleNameInfo);
        base.RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
    }

    //UI被禁用时触发
    void OnDisable()
    {
        base.UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, OnHandleNameInfo);
        base.UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
    }
    #endregion


    /// <summary>
    /// 展示排行榜信息
    /// </summary>
    /// <param name="info"></param>
    /// <param name="index"></param>
    public void ShowRankInfo(RankItemInfo info, int index, InstanceRuleType ruleType)
    {
        if (info == null) return;

        charIDx = info.char_idx;
        poriraitID = info.poriraitID;
        // Only the row whose character id equals the logged-in user's id shows mySprite.
        if (info.char_idx == DataUserManager.Singleton().GetUserInfo().ID)
        {
            mySprite.SetActive(true);
        }
        else
        {
            mySprite.SetActive(false);
        }

        // The portrait may not be available yet; on null the previous texture stays, and
        // OnHandleLoadedPortrait tries again after the load event.
        Texture2D iconTexture2D = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(info.poriraitID);
        if (iconTexture2D !=null)
        {
            iconTexture.mainTextureUnconvertedMaterial = iconTexture2D;
        }

        // index is zero-based, so index 0 shows rank 1.
        rankLabel.text = (index + 1).ToString();
        string label = info.score.ToString();
        // Race and drift use the same suffix key; rule types not listed show the bare score.
        switch (ruleType)
        {
            case InstanceRuleType.IRT_MAD_RACE:
                label += Localization.Get("TXT_19");
                break;
            case InstanceRuleType.IRT_MAD_DRIFT:
                label += Localization.Get("TXT_19");
                break;
            case InstanceRuleType.IRT_MAD_JET:
                label += Localization.Get("TXT_16");
                break;
            case InstanceRuleType.IRT_MAD_CHASE:
                label += Localization.Get("TXT_20");
                break;
            default:
                break;
        }
        scoreLabel.text = label;

        //玩家名字
        if (!string.IsNullOrEmpty(info.name))
        {
            playerName = info.name;
        }
        else
        {
            playerName = DataConfigPlayer.Singleton().GetPlayerName(info.char_idx);
        }

        playerNameLabel.text = this.playerName;

        //玩家所在的位置
        if ((index % 2) == 0)
        {
            bgSprite_1.SetActive(true);
            bgSprite_2.SetActive(false);
        }
        else
        {
            bgSprite_1.SetActive(false);
            bgSprite_2.SetActive(true);
        }

        //用户拥有的称号和车相框
        uint[] param_array = (uint[])(info.param);
        if (param_array != null && param_array.Length >= 2)
        {
            CarConfigInfo carInfo = DataConfigCar.Singleton().getCarConfigInfo(param_array[1]);
            if (carInfo != null)
            {
                carLabel.text = carInfo.Name;
            }
            else
            {
                carLabel.text = Localization.Get("TXT_11");
            }

            TitleConfigInfo titleInfo = DataConfigTitle.Singleton().GetInfoByValue(param_array[0]);
            if (titleInfo != null)
            {
                titleLabel.text = titleInfo.name;
            }
            else
            {
                titleLabel.text = Localization.Get("TXT_11");
            }
        }
        else
        {
            carLabel.text = Localization.Get("TXT_11");
            titleLabel.text = Localization.Get("TXT_11");
        }

        // onClick is assigned, not added to, so calling ShowRankInfo again leaves one click
        // handler on the row.
        UIEventListener.Get(gameObject).onClick = ShowPlayerInfo;
    }

    /// <summary>
    /// 显示玩家信息
    /// </summary>
    /// <param name="arg"></param>
    private void ShowPlayerInfo(GameObject arg)
    {
        LogManager.Log("显示玩家信息！");

        ShowUIInfo showUIInfo = new ShowUIInfo();
        showUIInfo.UIName = "UIPlayerDetailInfo";
        // pSender carries this row's character id to the detail panel.
        showUIInfo.pSender = charIDx;

        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
    }

    private System.Object OnHandleNameInfo(System.Object pSender)
    {
        playerNameLabel.text = DataConfigPlayer.Singleton().GetPlayerName(charIDx);
        return null;
    }

    private object OnHandleLoadedPortrait(object vArg)
    {
        // The event argument is ignored; each enabled row reloads its own portrait by the stored
        // id whenever any portrait finishes loading.
        Texture2D iconTexture2D = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(poriraitID);
        if (iconTexture2D != null)
        {
            iconTexture.mainTextureUnconvertedMaterial = iconTexture2D;
        }

        return null;
    }
}
