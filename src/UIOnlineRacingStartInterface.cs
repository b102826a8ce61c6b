/*
 * Drives the pre-race screen for an online race: it shows the race's grade range and name, the
 * player's current car model and stats, reward buttons and a rank list of up to five entries.
 * ShowUI stores the RaceInfo and loads the car from the car port, while Start fills the labels and
 * binds the click handlers. The next/previous buttons switch cars and the upgrade button opens the
 * car upgrade screen, behind an unlock check. The start button checks stamina and then hands the
 * same RaceInfo to the car selection screen; the return button hands it back to grade selection.
 */
using System.Collections.Generic;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;
using zenvodor.app.scene;
using zenvodor.protocol;
using System;
using UnityEngine;

public class UIOnlineRacingStartInterface : UIRaceStartBase
{

    public UILabel m_RaceNameLabel;

    public UILabel m_RaceLabel;

    public UILabel m_FirstLabel;

    public UILabel m_SecondLabel;

    public UILabel m_ThirdLabel;

    public UILabel m_DisLabel;

    public UILabel m_FleetSkillHint;

    public TweenColor tweenColor;

    public TweenPosition tweenPos;
    public TweenRotation tweenRotation;
    public GameObject showTargetButton;
    public UIButton startButton;
    public GameObject rewardButton_1;
    public UITexture rewardTexture_1;
    public UILabel introLabel_1;
    public GameObject flagObj_1;
    public GameObject rewardButton_2;
    public UITexture rewardTexture_2;
    public UILabel introLabel_2;
    public GameObject flagObj_2;
    public GameObject rewardButton_3;
    public UITexture rewardTexture_3;
    public UILabel introLabel_3;
    public UILabel tipLabel;
    public UIWidget targetWidget;
    public UIGrid uiGrid_Week;
    public UIScrollView scrollView;
    public UnityEngine.Object m_RangingItemPrefab;

    public UICarAttrPane m_carAttPane;

    public GameObject m_CarPanel;
    public GameObject m_CarCamera;


    public TweenPosition_Extern m_TweenPos;
    public GameObject m_ModifyButton;
    UIPlaySound playSound;
    public AudioClip hideMoreAudio;
    public AudioClip showMoreAudio;
    private ItemConfigInfo itemInfo;

    public GameObject m_NextButton;
    public GameObject m_PreButton;

    UICarPortCar m_CurrentCar;

    public uint times = 0;
    /// <summary>
    /// Whether the target panel is expanded. ShowTarget flips it, and it sets both the rotation
    /// direction and the sound for the next click.
    /// </summary>
    bool isShow = false;
    RaceDataInfo raceData;
    private RaceInfo raceInfo;

    int minWidth = 150;
    int maxWidth = 2010;

    /// <summary>
    /// Registration here must mirror OnDisable so the start button and level-init handlers are
    /// never bound twice.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        RegistFunctionWithButtonID(ButtonID.UICareerRacingPreparation.StartButton, StartGameButtonOnClick);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistFunctionWithButtonID(ButtonID.UICareerRacingPreparation.StartButton, StartGameButtonOnClick);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
    }

    protected override void Start()
    {
        base.Start();
        // InitButtonMessage also runs in Awake; this call repeats it 0.6 s after Start.
        Invoke("WaitInitButton", 0.6F);
        InitControl();
        LogManager.Log("m_RacingID:" + m_RacingID);
        showGuide();
    }

    void WaitInitButton()
    {
        InitButtonMessage(transform);
    }

    void Update()
    {

    }


    protected override void Awake()
    {
        base.Awake();
        InitButtonMessage(transform);
    }

    /// <summary>
    /// Maps car quality 1, 2 and 3 to a grade-range label; any other value, including 0, yields an
    /// empty string.
    /// </summary>
    private string GetRaceDegree(int quality)
    {
        string race = string.Empty;
        switch (quality)
        {
            case 1:
                race = "C级-B级";

                break;
            case 2:
                race = "A级-S级";

                break;
            case 3:
                race = "SS级-SSS级";

                break;
            default:
                break;

        }
        return race;
    }

    /// <summary>
    /// Reads raceInfo, which only ShowUI assigns, so ShowUI must have run with a RaceInfo before
    /// Start reaches this method.
    /// </summary>
    private void InitControl()
    {
        if (currentLevelData == null)
        {
            LogManager.Log("没有获取到关卡" + m_RacingID + "的数据！");
        }
        raceData = DataConfigRace.Singleton().GetTargetRace(7u, MainType.None);
        playSound = showTargetButton.GetComponent<UIPlaySound>();
        // Picks the clip for the next click on the target button: while the panel is shown the
        // next click hides it, so the hide sound is loaded.
        if (isShow)
        {
            playSound.audioClip = hideMoreAudio;
        }
        else
        {
            playSound.audioClip = showMoreAudio;
        }

        m_FleetSkillHint.text = string.Empty;
        tipLabel.text = Localization.Get("RACE_CAREER_TIPS1");

        #region target

        m_RaceNameLabel.text = this.GetRaceDegree(raceInfo.carQuality);
        m_RaceLabel.text = raceData.Name;
        m_FirstLabel.text = string.Empty;
        m_SecondLabel.text = string.Empty;
        m_ThirdLabel.text = string.Empty;
        m_DisLabel.gameObject.SetActive(false);

        #endregion

        rewardButton_1.SetActive(false);
        rewardButton_2.SetActive(false);
        rewardButton_3.SetActive(false);
        // Active buttons are packed left to right from x=170 in steps of 300, closing any gap. For
        // example, with only buttons 2 and 3 active, button 2 sits at 170 and button 3 at 470.
        int tempCount = 0;
        if (rewardButton_1.activeSelf)
        {
            rewardButton_1.transform.localPosition = new UnityEngine.Vector3(170, -589, 0);
            tempCount++;
        }
        if (rewardButton_2.activeSelf)
        {
            rewardButton_2.transform.localPosition = new UnityEngine.Vector3(170 + tempCount * 300, -589, 0);
            tempCount++;
        }
        if (rewardButton_3.activeSelf)
        {
            rewardButton_3.transform.localPosition = new UnityEngine.Vector3(170 + tempCount * 300, -589, 0);
        }
        

        UIEventListener.Get(rewardButton_1).onClick = ShowRewardItemInfo;
        UIEventListener.Get(rewardButton_2).onClick = ShowRewardItemInfo;
        UIEventListener.Get(rewardButton_3).onClick = ShowRewardItemInfo;
        UIEventListener.Get(m_ModifyButton).onClick = OnClickShowModify;
        UIEventListener.Get(m_NextButton).onClick = OnClickSwitchCarButton;
        UIEventListener.Get(m_PreButton).onClick = OnClickSwitchCarButton;


    }
    /// <summary>
    /// Buttons are matched by GameObject name, so if both had the same name the first branch would
    /// always win. The mesh and attribute refresh runs even if neither matches.
    /// </summary>
    private void OnClickSwitchCarButton(GameObject arg)
    {
        if (arg.name == m_NextButton.name)
        {
            m_CarPort.SetMoveRight();
            // The car port moves first, so GetCurrentCar already returns the newly selected car
            // whose TypeId is saved as the user's car.
            DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
        }
        else if (arg.name == m_PreButton.name)
        {
            m_CarPort.SetMoveLeft();
            DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
        }
        m_CurrentCar = m_CarPort.GetCurrentCar();
        InitCarMesh();
        InitCarAttribute(m_CurrentCar.m_CarParmmeter);
    }

    protected override int GetStartPos(int Current,int PlayerPos)
    {
        // A game-wide config flag decides whether start positions come from the AI placement rule
        // or from the base class.
        if (DataConfigGame.CarrerAIPosWithVIP)
        {
            return GetAIStartPos(Current,PlayerPos);
        }
        return base.GetStartPos(Current,PlayerPos);
    }

    private void OnClickShowModify(GameObject arg)
    {

        // Update[0] is used as a level id and Update[1] as a star count; a level id of 0 turns the
        // lock off. Otherwise the upgrade screen opens only after that level has been played at
        // that star count.
        if (DataConfigGame.Update[0] != 0u && !DataUserManager.Singleton().GetUserInstance().HadPlayedEle(DataConfigGame.Update[0], DataConfigGame.Update[1]))
        {
            LogManager.Log("生涯赛第" + DataConfigGame.Update[0] + "关没有" + DataConfigGame.Update[1] + "星通关！");
            string msg = Localization.Get("UITIP_SYSTEMLOCK_CONDITION");
            // The tip text fills {0} with the star count and {1} with the level's ExType.
            msg = msg.Replace("{0}", DataConfigGame.Update[1].ToString());
            msg = msg.Replace("{1}", DataConfigLevel.Singleton().GetLevelInfoByID(DataConfigGame.Update[0]).ExType.ToString());
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                                 Localization.Get("UITIP_HINT"),
                                 msg,
                                 new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true)
                             );
            return;
        }
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIUpdateCarInterface";
        info.pSender = this.m_CurrentCar.m_CarParmmeter;
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }

    void MoveControl()
    {
        // Scales the tween's end x and its duration by scale_x, so with scale_x 1.5 an end x of
        // 200 becomes 300 and a 1 s duration becomes 1.5 s. The tween itself is changed, so each
        // call multiplies again.
        tweenPos.to = new Vector3(tweenPos.to.x * scale_x, tweenPos.to.y, tweenPos.to.z);
        tweenPos.duration *= scale_x;
        tweenPos.PlayForward();



    }

    public void BgTextureColorChange()
    {
        // Both tweens are reset before playing, so each call restarts the animation from the
        // start.
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();
        tweenColor.ResetToBeginning();
        tweenColor.PlayForward();
    }

    private void ShowRewardItemInfo(GameObject arg)
    {
        // Without level data no reward id can be resolved, so nothing opens.
        if (currentLevelData == null)
        {
            return;
        }
        uint rewardId = 0;
        // Button 1 shows the game-wide target reward, button 2 the level's extra reward, and any
        // other sender the first Reward_Intro entry.
        if (arg.name == rewardButton_1.name)
        {
            rewardId = DataConfigGame.TargetReward;
        }
        else if (arg.name == rewardButton_2.name)
        {
            rewardId = currentLevelData.ExRW_ID;
        }
        else
        {
            rewardId = currentLevelData.Reward_Intro[0];
        }


        itemInfo = DataConfigItem.Singleton().getItemConfigInfo(rewardId);
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIItemInfoBox";
        info.pSender = itemInfo;
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }

    private void ShowTarget(GameObject arg)//True is hide ,false is show 
    {
        tweenRotation.duration = 0.4f;
        if (isShow)
        {
            // When expanded, the rotation plays forward to collapse; otherwise it plays in reverse
            // to expand.
            tweenRotation.PlayForward();
            isShow = false;
        }
        else
        {
            tweenRotation.PlayReverse();
            isShow = true;
        }
        if (isShow)
        {
            playSound.audioClip = hideMoreAudio;
        }
        else
        {
            playSound.audioClip = showMoreAudio;
        }
    }

    protected override object OnHandleCompletitionResetTime(object pSender)
    {
        base.OnHandleCompletitionResetTime(pSender);
        // Refreshes the cached career rank info for this race after the base reset handling.
        ks = m_UserInstance.GetRankInfo(m_RacingID, CompetitionType.eCAREER_COMPETITION, true);
        return null;
    }

    protected override object OnHandleRankListInstance(object pSender)
    {
        RepFriendCompDataList mRepFriendCompDataList = (pSender as RepFriendCompDataList);
        // Only a finished career-competition list redraws the ranks; other list types and partial
        // lists are ignored.
        if (mRepFriendCompDataList.data_type == CompetitionType.eCAREER_COMPETITION && mRepFriendCompDataList.is_finish == 1)
        {
            ks = m_UserInstance.GetRankInfo(m_RacingID, CompetitionType.eCAREER_COMPETITION, false);
            if (ks != null)
            {
                ShowRankItem(ks.m_RankDataList);
            }
        }

        return null;
    }

    protected override object OnHandleRankResultInstance(object pSender)
    {

        return base.OnHandleRankResultInstance(pSender);
    }

    private void ShowRankItem(List<RankItemInfo> ranks)
    {
        // DestroyImmediate, walking from the last child back, empties the grid at once, so
        // Reposition below lays out only the new items.
        for (int i = uiGrid_Week.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(uiGrid_Week.transform.GetChild(i).gameObject);
        }
        // At most five items are built. A null entry is skipped but keeps its index, so with entry
        // 2 null the items created carry indices 0, 1, 3 and 4.
        for (int i = 0; i < 5 && i < ranks.Count; i++)
        {
            if (ranks[i] == null)
                continue;
            GameObject tempobj = CreateNewItem(m_RangingItemPrefab, (uint)i, uiGrid_Week.transform, default(Vector3), default(Vector3));

        }

        uiGrid_Week.Reposition();
    }

    object OnHandleInitLevelFinish(object pSender)
    {
        // Builds the car only if ShowUI has not already done so, so the model is not created
        // twice.
        if (m_CurrentCar == null)
        {
            m_CurrentCar = m_CarPort.GetCurrentCar();
            InitCarMesh();
            InitCarAttribute(m_CurrentCar.m_CarParmmeter);
        }
        return null;
    }


    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        // Puts the car camera on the "Car" layer; InitCarMesh gives the model the car panel's
        // layer.
        OtherTool.SetLayer(m_CarCamera, LayerMask.NameToLayer("Car"));
        if (m_CarPort != null)
        {
            m_CurrentCar = m_CarPort.GetCurrentCar();
        }

        if (m_CurrentCar != null)
        {
            InitCarMesh();
            InitCarAttribute(m_CurrentCar.m_CarParmmeter);
        }

        // A null sender keeps the earlier raceInfo, so returning to this screen without data
        // reuses the last race.
        if (pSender == null)
            return;
        raceInfo = (RaceInfo)pSender;
    }

    protected object StartGameButtonOnClick(object arg)
    {
        LogManager.Log("开始游戏！");

        SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame");

        // With less than one point of stamina the player is sent to buy more and no selection
        // screen opens.
        if (userManager.GetUserInfo().PhysicalCount < 1f)
        {
            GoToBuyPhysical(0, null);
            return null;
        }


        // The girl list in use is saved here; OnHandleRepEnterSceneBase later cuts down its use
        // count when the scene is entered.
        girls = CarGirlDataManager.Singleton().GetUseGirlList();
        ShowUIInfo t=new ShowUIInfo();
        t.UIName="UIOnlineRaceCarSelection";
        t.pSender=raceInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, t);
        
        return null;
    }

    void GoToBuyPhysical(int index, object vObj)
    {
        // Only index 0 sends a buy request; other indices do nothing.
        if (index == 0)
        {
            ReqBuyPower();
        }
    }

    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        EnterScene mEnterScene = arg as EnterScene;
        // On relogin with no last scene, or when the cached scene is the main UI, the start button
        // is re-enabled and this entry does not count toward use or play times.
        if (NetReLoginFlow.Singleton().GetIsRelogin() == true)
        {
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
            {
                startButton.SetEnable(true);
                return null;
            }

        }
        // The girl use count is cut before the user-instance check, so it drops even when the play
        // count below is not updated.
        CarGirlDataManager.Singleton().CutDownGirlUseCount();
        if (m_UserInstance == null)
        {
            LogManager.LogError("m_UserInstance为空！");
            return null;
        }
        m_UserInstance.UpdateCareerCompitionTimes(m_RacingID);
        LogManager.Log("更新已玩次数！");
        return null;
    }


    //初始化车辆属性显示
    void InitCarAttribute(GameCarParameter m_CarParmmeter)
    {
        // A null parameter leaves the attribute panel showing its previous values.
        if (m_CarParmmeter == null)
        {
            return;
        }
        m_carAttPane.InitCarAttribute(m_CarParmmeter);
    }


    void InitCarMesh()
    {
        // Destroy only takes effect at the end of the frame, so the old models stay children of
        // the panel while the new one is added.
        if (m_CarPanel.transform.childCount != 0)
        {
            for (int i = m_CarPanel.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(m_CarPanel.transform.GetChild(i).gameObject);
            }
        }
        // Only the first high-detail prefab is used, and m_CurrentCar must be non-null when this
        // runs.
        string modelname = m_CurrentCar.m_CarConfig.PrefabHigh[0];
        GameObject modelobj = (GameObject)GameObject.Instantiate(ResourcesManager.Singleton().LoadGameCarObj(modelname));
        modelobj.transform.parent = m_CarPanel.transform;
        modelobj.transform.localPosition = Vector3.zero;
        modelobj.transform.localEulerAngles = Vector3.zero;
        modelobj.transform.localScale = Vector3.one;
        // The model takes the car panel's layer so the car camera, which renders that layer, draws
        // it.
        OtherTool.SetLayer(modelobj, m_CarPanel.layer);
        // The effect component gets the car's type id and parameter data so it matches the
        // selected car.
        modelobj.GetComponentInChildren<EffectCarPlant>().InitWithConfig(m_CurrentCar.m_CarConfig.TypeId, m_CurrentCar.m_CarParmmeter.m_Data, false);


        // Replays the panel's entry animation each time a car model is built.
        m_TweenPos.ResetToBeginning();
        m_TweenPos.PlayForward();
    }






    void OnClickReturn()
    {
        LogManager.Log("返回");
        // While a scene is downloading, leaving is not immediate. A tip offers cancel and confirm
        // buttons and passes CancelDownloadScene as its callback.
        if (IsDownloadingScene())
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                                Localization.Get("UITIP_HINT"),
                                Localization.Get("UITIP_SCENE_SCENE_IS_DOWNLOADING"),
                                new string[] { UITipButtonType.S_NoAction + UITipButtonFontColor.S_NoAction + Localization.Get("UITIP_CANCEL"), UITipButtonType.S_WithAction + UITipButtonFontColor.S_WithAction + Localization.Get("UITIP_SUBMIT") }, null, CancelDownloadScene)
                            );
        }
        else
        {
            ShowUIInfo info = new ShowUIInfo();
            info.UIName = "UIOnlineRaceGradeSelection";
            // Passes the same RaceInfo back so grade selection reopens for the same race.
            info.pSender = raceInfo;

            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);

        }


    }

    void showGuide()
    {
    }

}
