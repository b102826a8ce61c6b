/*
 * Drives one race card on the selection screen. ShowRaceInfo fills the labels and background from
 * a RaceDataInfo and decides whether the race can be entered. A race the user has just unlocked
 * starts greyed out, freezes the parent scroll view and runs the UnlockLevel coroutine. That
 * coroutine plays the unlock effect, then calls UnlockReady, which restores the colour, enables
 * the button and sets canEntry. SetAudioClip picks the click sound from canEntry, so it is called
 * after each change to that flag.
 */
using UnityEngine;
using System.Collections;
using zenvodor.app.scene;

public class UIRacingTypeControl : Controller
{
    public UILabel raceName;											//赛事名称
    public UILabel raceIntro;											//赛事简介
    public UIButton raceButton;											//赛事选择按钮
    public GameObject introButton;										//赛事能力简介按钮
    public GameObject cupSprite;										//金杯图片（暂时没用到）
    public UILabel unlockLabel;											//解锁提示
    public GameObject lockSprite;										//有锁的图片
    public UITexture bgTexture;											//背景图片
    public GameObject unlockEffect;										//解锁特效  
    public GameObject boxEffect;										//箱子的图片
    public GameObject starCountObj;										//经典赛才有的，星星个数
    public UILabel starCountLabel;										//经典赛才有的，星星个数

    public AudioClip  audioClip_1;										//可以进入时候的声音
    public AudioClip audioClip_2;										//不可进入时候的声音

    RaceDataInfo raceDataInfo;											//此赛事配置类型
    private UIScrollView scrollView;

    /// <summary>
    /// Read by the selection screen's click handler; false means clicks on this card do nothing.
    /// </summary>
    public bool canEntry;												//此赛事是否可以进入
    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// 控制面板信息
    /// </summary>
    /// <param name="raceInfo"></param>
    public void ShowRaceInfo(RaceDataInfo raceInfo)
    {
        raceName.text = raceInfo.Name;
        raceName.gradientTop = raceInfo.Name_RGB[0];
        raceName.gradientBottom = raceInfo.Name_RGB[1];
        raceIntro.text = raceInfo.Intro;
        raceIntro.color = raceInfo.Intro_RGB[0];

        // Falls back to UIRace_0 when the configured background cannot be loaded.
        Texture bgTag = ResourcesManager.Singleton().LoadRaceBGTextureIconInResources("UIRace_" + raceInfo.Background);
        if (bgTag != null)
        {
            bgTexture.mainTexture = bgTag;
        }
        else //如果没有该背景则读取默认背景UIRace_0
        {
            bgTag = ResourcesManager.Singleton().LoadRaceBGTextureIconInResources("UIRace_0");
            bgTexture.mainTexture = bgTag;
        }

        // A permanently locked race shows the coming-soon text and stays grey. Clicks are stopped
        // by canEntry alone, since the button itself is left enabled.
        if (raceInfo.LockEver)
        {
            lockSprite.SetActive(true);
            unlockLabel.text = "敬请期待！";
            bgTexture.m_IsGray = true;
            canEntry = false;

            // 150/255, about 0.59, gives the grey tint used for locked cards; unlocked cards use
            // white.
            bgTexture.GetComponent<UIWidget>().color = new Color(150.0f / 255.0f, 150.0f / 255.0f, 150.0f / 255.0f);
        }
        else
        {
            string tmpStr = string.Empty;
            LevelDataInfo tmpLevelDataInfo = null;

            if (raceInfo.TaskOpenID != 0)
            {
                tmpLevelDataInfo = DataConfigLevel.Singleton().GetLevelInfoByID(raceInfo.TaskOpenID);

                // Fills the localized unlock condition: {0} becomes OpenValue, and {1} becomes the
                // ExType of the level with ID TaskOpenID.
                tmpStr = Localization.Get("UITIP_SYSTEMLOCK_CONDITION");
                tmpStr = tmpStr.Replace("{0}", raceInfo.OpenValue.ToString());
                tmpStr = tmpStr.Replace("{1}", tmpLevelDataInfo.ExType.ToString());
            }

            bool hadExplored = DataUserManager.Singleton().GetUserInstance().HadPlayedEle(raceInfo.TaskOpenID, raceInfo.OpenValue);

            unlockLabel.text = tmpStr;

            // The race is open when no task is required, when the task has been played, or when
            // the debug flag is set.
            if (raceInfo.TaskOpenID == 0 ||
                hadExplored || GlobalConst.IsDebugResult)
            {
                //已经解锁
                if (DataUserManager.Singleton().GetUserInstance().unLockCompetition.Contains((zenvodor.app.scene.CompetitionType)(int)(byte)raceInfo.RaceType))
                {
                    // A race in the newly unlocked list plays its unlock animation. It starts
                    // locked, and the scroll view stays disabled until UnlockReady, so the page
                    // cannot be dragged during the animation.
                    lockSprite.SetActive(true);
                    raceButton.SetEnable(false);

                    canEntry = false;
                    bgTexture.m_IsGray = true;

                    bgTexture.GetComponent<UIWidget>().color = new Color(150.0f / 255.0f, 150.0f / 255.0f, 150.0f / 255.0f);

                    // The item sits under a grid, which sits under the scroll view, so the
                    // grandparent holds the UIScrollView.
                    scrollView = gameObject.transform.parent.parent.gameObject.GetComponent<UIScrollView>();

                    scrollView.enabled = false;
                    // Raises the grid's depth to 3 for the animation; UnlockReady sets it back to
                    // 0.
                    gameObject.transform.parent.GetComponent<UIWidget>().depth = 3;
                    StartCoroutine(UnlockLevel(0.3f));
                }
                else
                {
                    lockSprite.SetActive(false);
                    bgTexture.m_IsGray = false;
                    canEntry = true;
                    bgTexture.GetComponent<UIWidget>().color = new Color(1, 1, 1);
                }
            }
            else
            {
                canEntry = false;
                lockSprite.SetActive(true);
                bgTexture.m_IsGray = true;

                bgTexture.GetComponent<UIWidget>().color = new Color(150.0f / 255.0f, 150.0f / 255.0f, 150.0f / 255.0f);
            }
        }

        // Sets the sound from the current canEntry. UnlockReady calls this again once the card
        // unlocks.
        SetAudioClip();

        raceDataInfo = raceInfo;
        if (raceInfo.MainType == MainType.MainRace)
        {
            introButton.SetActive(true);
            starCountObj.SetActive(false);
            UIEventListener.Get(introButton).onClick = OpenRaceIntro;
        }
        else
        {
            introButton.gameObject.SetActive(false);
            raceIntro.gameObject.SetActive(false);

            starCountObj.SetActive(true);

            // Non-main races show the classic sub-race score out of 36, for example "12/36".
            starCountLabel.text = DataUserManager.Singleton().GetUserInstance().GetClassicSubTotalScore(CompetitionType.eCLASSICAL_COMPETITION, raceInfo.RaceType) + "/36";
        }


    }

    IEnumerator UnlockLevel(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        EffectHelper.play(unlockEffect);

        lockSprite.SetActive(false);
        SoundManager.Singleton().m_SoundEffect.Play("Sound_Unlock");

        // Waits for the effect's own duration before restoring the card.
        yield return new WaitForSeconds(EffectHelper.getDuration(unlockEffect));

        UnlockReady();
    }

    void UnlockReady()
    {
        bgTexture.m_IsGray = false;

        bgTexture.GetComponent<UIWidget>().color = new Color(1, 1, 1);

        boxEffect.SetActive(true);
        raceButton.SetEnable(true);

        canEntry = true;
        scrollView.enabled = true;

        gameObject.transform.parent.GetComponent<UIWidget>().depth = 0;

        SetAudioClip();

    }

    //用来打开赛事介绍界面
    void OpenRaceIntro(GameObject arg)
    {
        ShowUIInfo mInfo = new ShowUIInfo();
        mInfo.UIName = "UIShowRaceTips";
        mInfo.pSender = raceDataInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, mInfo);
    }


    //当能进入时播放声音
    private void SetAudioClip()
    {
        UIPlaySound tmpPS = gameObject.GetComponent<UIPlaySound>();
        if (canEntry)
        {
            tmpPS.audioClip = audioClip_1;
        }
        else
        {
            tmpPS.audioClip = audioClip_2;
        }
    }

}
