/*
 * Shows a popup listing what a level unlocks, one reward at a time. ShowUI stores the
 * LevelDataInfo and shows entry 0. Each OK click shows the next entry until the UnlockTiTle_1
 * entries run out. After that it either starts a guide, shows the level's story, or hides the
 * popup and, when the last reward shown was a car, opens the car purchase screen for it. index,
 * rewardType and carInfo are shared state: RefreshUIInfo advances index, and SetIconInfo records
 * the reward type and car that OKButtonOnClick later reads. Played stories are kept in PlayerPrefs
 * under "GameStory" as a comma-separated list of level IDs.
 */
using UnityEngine;
using static GameEvent;
using System;
using zenvodor.app.unit;

/// <summary>
/// 弹出特性解锁提示
/// </summary>
public class UIShowFuncitonInfoInterface : UIBase
{
    public UnityEngine.GameObject OKButton;
    public UITexture Icon;
    public UILabel nameLabel;
    public UILabel introLabel;
    public UnityEngine.GameObject effectObj;
    public UnityEngine.GameObject namePanel;

    #region 金币购车弹窗

    public UILabel halfIntroLabel;
    public UILabel buttonLabel;
    public UnityEngine.GameObject halfPanel;

    #endregion

    public TweenScale_Extern tweenScale;

    /// <summary>
    /// 等级信息
    /// </summary>
    private LevelDataInfo level;

    /// <summary>
    /// 索引
    /// </summary>
    private int index;

    /// <summary>
    /// 奖励类型
    /// </summary>
    private uint rewardType;

    /// <summary>
    /// 车辆信息
    /// </summary>
    private CarConfigInfo carInfo;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Assigning onClick with = replaces any handler previously set on this button's listener.
        UIEventListener.Get(OKButton.gameObject).onClick = OKButtonOnClick;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// OK按钮事件
    /// </summary>
    /// <param name="pSender"></param>
    private void OKButtonOnClick(GameObject pSender)
    {
        // index points at the next entry to show, because RefreshUIInfo increments it after
        // displaying. With 3 titles, the clicks after entries 0 and 1 show more, and the click
        // after entry 2 (index 3) moves on to the guide, story or close.
        if (index <= level.UnlockTiTle_1.Length - 1)
        {
            RefreshUIInfo();
        }
        else if (level.UnlockGuide[0] != 0)//是否需要新手引导
        {
            // A non-zero first UnlockGuide value is used as a guide ID. The guide takes priority
            // over the story and the car purchase, and the popup is hidden.
            UIGuideManager.Singleton().showGuideById(level.UnlockGuide[0]);
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIShowFuncitonInfoInterface");
        }
        else if (!ShowCareerStory(level))//是否需要剧情动画
        {
            // Reached only when no story was shown; when ShowCareerStory shows one, this popup is
            // not hidden here.
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIShowFuncitonInfoInterface");
            // rewardType comes from the last entry displayed, so the purchase screen opens only if
            // the final reward was a car; carInfo holds that car.
            if (rewardType == (uint)EIdName.Car)
            {//跳转购车界面
                ShowUIInfo pInfo = new ShowUIInfo();
                pInfo.UIName = "UIBuyCarInterface";
                pInfo.pSender = carInfo.TypeId;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, pInfo);
            }
        }
    }

    /// <summary>
    /// 显示界面信息
    /// </summary>
    public override void ShowUI(System.Object pSender)
    {
        // A sender that is not a LevelDataInfo leaves level null and shows nothing, but the gain
        // sound still plays.
        level = pSender as LevelDataInfo;
        if (level != null)
        {
            RefreshUIInfo();
        }
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.Achievement_Gain, -1);
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    private void RefreshUIInfo()
    {
        // UnlockTiTle_1, UnlockIntro, RewardParam_Type and RewardParam_Value are read with the
        // same index, so each must be at least as long as UnlockTiTle_1.
        introLabel.text = level.UnlockTiTle_1[index];
        nameLabel.text = level.UnlockIntro[index];

        SetIconInfo(level.RewardParam_Type[index], level.RewardParam_Value[index], Icon);

        // The scale tween is replayed only from the second entry on; the first entry appears
        // without it.
        if (index != 0)
        {
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
        }

        EffectHelper.play(effectObj);

        // Incremented last so OKButtonOnClick can compare it with the number of titles.
        ++index;
    }

    /// <summary>
    /// 设置图标信息
    /// </summary>
    /// <param name="RewardType">奖励类型</param>
    /// <param name="RewardValue">奖励值</param>
    /// <param name="TargetIcon">目标图片</param>
    private void SetIconInfo(uint RewardType, uint RewardValue, UITexture TargetIcon)
    {
        // The half-price panel is hidden first, and only the car branch shows it again.
        halfPanel.SetActive(false);

        // Stored even for unsupported types, so OKButtonOnClick sees the latest entry's type.
        rewardType = RewardType;

        if (RewardType == (uint)EIdName.Role)//奖励是角色
        {
            TargetIcon.mainTexture = ResourcesManager.Singleton().LoadIconGirlTexture(DataConfigModel.Singleton().GetModelConfigInfo(RewardValue).Icon);
        }
        else if (RewardType == (uint)EIdName.Car)//奖励是车辆
        {
            carInfo = DataConfigCar.Singleton().getCarConfigInfo(RewardValue);
            TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCarTextureIconInResources(carInfo.Icon);

            halfPanel.SetActive(true);
            namePanel.transform.localPosition = new Vector3(0, 10, 0);

            string text = Localization.Get("CAR_SALE_8");
            // HalfPriceTime is divided by 60 as a float, so 1800 gives "30" and 90 gives "1.5".
            // That string replaces {0} in the localized text.
            halfIntroLabel.text = text.Replace("{0}", ((float)DataConfigGame.HalfPriceTime / 60).ToString());
            
            buttonLabel.text = Localization.Get("UICareerRaceControl116");
        }
        else if (RewardType == (uint)EIdName.Level)//奖励是关卡
        {
            // Master and ChallengeMaster share the same node icon. An unknown level type returns
            // early, leaving the previous icon and skipping MakePixelPerfect.
            switch ((JalvoLiaMainType)RewardValue)
            {
                case JalvoLiaMainType.Master:
                    TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Race_Master");
                    break;
                case JalvoLiaMainType.ChallengeMaster:
                    TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Race_Master");
                    break;
                case JalvoLiaMainType.PVP:
                    TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Race_PVP");
                    break;
                case JalvoLiaMainType.Team:
                    TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Race_Team");
                    break;
                case JalvoLiaMainType.Great:
                    TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Race_Great");
                    break;
                case JalvoLiaMainType.Golden:
                    TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Gold");
                    break;
                case JalvoLiaMainType.Qualifying:
                    TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Race_World");
                    break;
                default:
                    return;
            }
        }
        else if (RewardType == (uint)EIdName.Skill)//奖励是技能
        {
            TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Skill");
        }
        else if (RewardType == (uint)EIdName.Lottery)
        {//奖励是转运
            TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Lottery");
        }
        else if (RewardType == (uint)EIdName.ChoiceCase)
        {//可装配的升级突破
            TargetIcon.mainTexture = ResourcesManager.Singleton().LoadCareerMapTextureIconInResources("Career_Map_Node_Update");
        }
        else
        {
            // Unknown reward types also keep the old icon and skip MakePixelPerfect.
            return;
        }

        // Resizes the widget to the loaded texture, so icons of different sizes display at their
        // own pixel size.
        TargetIcon.MakePixelPerfect();
    }

    private bool ShowCareerStory(LevelDataInfo arg)
    {
        LogManager.Log("显示剧情信息！");
        // Example: with ExType 7 (7 % 6 == 1), the story is skipped until HadPlayedGameStory finds
        // the level ID. Any other ExType shows the story whenever one exists.
        if (!DataConfigStory.Singleton().HasGameStory(arg.ID) ||
            ((arg.ExType % 6 == 1) && (!HadPlayedGameStory(arg.ID))))
        {//无对应的剧情资源或者该是因剧情条件开启，但是剧情尚未播放的情况下跳过
            return false;
        }
        ShowUIInfo pInfo = new ShowUIInfo();
        pInfo.pSender = arg.ID;
        pInfo.UIName = "UIGameStoryInterface";
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, pInfo);
        // The ID is appended each time a story is shown, even if it is already listed; repeats do
        // not affect the lookup in HadPlayedGameStory.
        AddNewPlayedGameStoryID(arg.ID);
        return true;
    }

    private bool HadPlayedGameStory(uint levelID)
    {
        string PlayedGameStories = PlayerPrefs.GetString("GameStory");
        LogManager.Log("GameStory:" + PlayedGameStories);
        string[] levelIDs = null;
        if (!string.IsNullOrEmpty(PlayedGameStories))
        {
            levelIDs = PlayedGameStories.Split(',');
            for (int i = 0; i < levelIDs.Length; i++)
            {
                // Compares whole entries, so the list "3,12" matches 12 but not 1 or 2. A missing
                // or empty key returns false.
                if (levelIDs[i] == levelID.ToString())
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void AddNewPlayedGameStoryID(uint levelID)
    {
        string PlayedGameStories = null;
        // A new list starts with the bare ID, and later IDs are appended with commas, so "3"
        // followed by 12 becomes "3,12".
        if (PlayerPrefs.HasKey("GameStory"))
        {
            PlayedGameStories = PlayerPrefs.GetString("GameStory");
            PlayedGameStories = string.Format("{0},{1}", PlayedGameStories, levelID);
        }
        else
        {
            PlayedGameStories = string.Format("{0}", levelID);
        }
        PlayerPrefs.SetString("GameStory", PlayedGameStories);
    }
    
}
