/*
 * Drives the career race preparation screen for one level. ShowUI receives the level ID, loads
 * that level's data and the player's career record for it, and shows the current car from the car
 * port. Start then calls InitControl, which fills the star-rule labels, reward buttons and hint
 * text from that data. The switch and modify buttons change or upgrade the car, and the car model
 * and stat bars are rebuilt after each change. Pressing start requests a scene transfer, and
 * OnHandleRepEnterSceneBase answers the server reply by starting the fight and opening the in-race
 * UI.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static zenvodor.protocol.ss2c;
using zenvodor.app.unit;
using zenvodor.protocol;
using zenvodor.app.car;
using zenvodor.app.scene;

public class UICareerRacingStartInterface : UIRaceStartBase
{
    public UILabel m_RaceNameLabel;
    public UILabel m_RaceLabel;
    public UILabel m_FirstLabel;
    public UILabel m_SecondLabel;
    public UILabel m_ThirdLabel;
    public UILabel m_FleetSkillHint;
    public TweenColor tweenColor;
    public TweenPosition tweenPos;
    public UnityEngine.GameObject showTargetButton;
    public TweenRotation tweenRotation;
    public UIButton startButton;
    public UnityEngine.GameObject rewardButton_1;
    public UITexture rewardTexture_1;
    public UILabel introLabel_1;
    public UnityEngine.GameObject flagObj_1;
    public UnityEngine.GameObject rewardButton_2;
    public UITexture rewardTexture_2;
    public UILabel introLabel_2;
    public UnityEngine.GameObject flagObj_2;
    public UnityEngine.GameObject rewardButton_3;
    public UITexture rewardTexture_3;
    public UILabel introLabel_3;
    public UILabel tipLabel;
    public UIWidget targetWidget;
    public UIGrid uiGrid_Week;
    public UIScrollView scrollView;
    public UnityEngine.Object m_RangingItemPrefab;

    public UIProgressBar m_AccelerationBar;
    public UILabel m_AccelerationLabel;
    public UIProgressBar m_SpeedBar;
    public UILabel m_SpeedLabel;
    public UIProgressBar m_No2Bar;
    public UILabel m_No2Label;
    public UIProgressBar m_HpBar;
    public UILabel m_HpLabel;
    public UIProgressBar m_MaxSpeedBar;
    public UILabel m_MaxSpeedLabel;
    public UnityEngine.GameObject m_CarPanel;
    public UnityEngine.GameObject m_CarCamera;
    public TweenPosition_Extern m_TweenPos;
    public UnityEngine.GameObject m_ModifyButton;
    public UnityEngine.AudioClip hideMoreAudio;
    public UnityEngine.AudioClip showMoreAudio;

    public UnityEngine.GameObject m_NextButton;
    public UnityEngine.GameObject m_PreButton;

    private UIPlaySound playSound;
    private ItemConfigInfo itemInfo;
    /// <summary>
    /// Career record for the level being shown. It is found in ShowUI by instance_id and stays null
    /// when the player has no entry for this level.
    /// </summary>
    private CarrerClientEle currentEle;
    private UICarPortCar m_CurrentCar = null;
    /// <summary>
    /// Play count copied from the career record in ShowUI. It stays 0 when no record exists.
    /// </summary>
    public uint times = 0;
    int minWidth = 150;
    int maxWidth = 2010;
    /// <summary>
    /// Whether the target panel is expanded. ShowTarget flips it, and InitControl and ShowTarget
    /// use it to pick the click sound.
    /// </summary>
    bool isShow = false;

    private RaceDataInfo raceData;


    public UICareerRacingStartInterface()
        : base()
    {

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Handlers are attached on enable and removed on disable, so a hidden screen gets no start
        // clicks or level-init events.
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
        // Button messages are set up again 0.6 seconds after Start, on top of the setup in Awake,
        // so children created after Awake are also wired.
        Invoke("WaitInitButton",0.6f);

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
    /// Fills every static widget from currentLevelData and raceData, so it needs ShowUI to have set
    /// the level first.
    /// </summary>
    private void InitControl()
    {
        if (currentLevelData == null)
        {
            LogManager.Log("没有获取到关卡" + m_RacingID + "的数据！");
        }

        raceData = DataConfigRace.Singleton().GetTargetRace();
        
        playSound = showTargetButton.GetComponent<UIPlaySound>();
        // The clip is the sound of the next click: hideMoreAudio while the panel is expanded,
        // showMoreAudio while it is collapsed.
        if (isShow)
        {
            playSound.audioClip = hideMoreAudio;
        }
        else
        {
            playSound.audioClip = showMoreAudio;
        }

        m_FleetSkillHint.text = string.Empty;
        tipLabel.text = Localization.Get("RACE_CAREER_TIPS1", true);
        m_RaceNameLabel.text = currentLevelData.Name;
        m_RaceLabel.text = raceData.Name;
        // The first label gets the last star rule, the second gets index 1 and the third gets
        // index 0, so StarsRule needs at least two entries.
        m_FirstLabel.text = currentLevelData.StarsRule[currentLevelData.StarsRule.Length - 1];
        m_SecondLabel.text = currentLevelData.StarsRule[1];
        m_ThirdLabel.text = currentLevelData.StarsRule[0];

        if (DataConfigGame.TargetReward == 0)
        {
            rewardButton_1.SetActive(false);
        }
        else
        {
            // Adds up every resource reward value. Totals under 100000 are shown as they are,
            // while larger ones are divided by 10000 and get the TXT_24 suffix, so 250000 shows as
            // 25 followed by that suffix.
            uint rewardCount_1 = 0;
            for (int i = 0; i < currentLevelData.RewardResource_Value.Length; i++)
            {
                rewardCount_1 += currentLevelData.RewardResource_Value[i];
            }
            introLabel_1.text = string.Format(Localization.Get("UICarChallenge1", true), rewardCount_1 < 100000 ?
                rewardCount_1.ToString() : ((float)rewardCount_1 / 10000) + Localization.Get("TXT_24", true));
            // The first flag shows only when the recorded star count equals the level's full star
            // count.
            if (currentEle != null && currentEle.pass_info.star == currentLevelData.Stars)
            {
                flagObj_1.SetActive(true);
            }
            else
            {
                flagObj_1.SetActive(false);
            }
        }
        itemInfo = DataConfigItem.Singleton().getItemConfigInfo(currentLevelData.ExRW_ID);
        if (itemInfo != null)
        {
            Texture pic = itemInfo.mainTexture;
            rewardTexture_2.mainTexture = pic;
            rewardTexture_2.MakePixelPerfect();
            // The second reward's flag needs exactly 5 recorded stars.
            if (currentEle != null && currentEle.pass_info.star == 5)
            {
                flagObj_2.SetActive(true);
            }
            else
            {
                flagObj_2.SetActive(false);
            }
        }
        else
        {
            rewardButton_2.SetActive(false);
        }
        itemInfo = DataConfigItem.Singleton().getItemConfigInfo(currentLevelData.Reward_Intro[0]);
        if (itemInfo != null)
        {
            Texture pic = itemInfo.mainTexture;
            rewardTexture_3.mainTexture = pic;
            rewardTexture_3.MakePixelPerfect();     
        }
        else
        {
            rewardButton_3.SetActive(false);
        }
        // Visible reward buttons are packed left to right, 300 apart from x 170 at y -589, so a
        // hidden button leaves no gap. With button 1 hidden, button 2 sits at 170 and button 3 at
        // 470. This relies on the SetActive calls above having run first.
        int rewardNum = 0;
        if (rewardButton_1.activeSelf)
        {
            rewardButton_1.transform.localPosition = new Vector3(170, -589, 0);
            rewardNum++;
        }
        if (rewardButton_2.activeSelf)
        {
            rewardButton_2.transform.localPosition = new Vector3(170 + rewardNum * 300, -589, 0);
            rewardNum++;
        }
        if (rewardButton_3.activeSelf)
        {
            rewardButton_3.transform.localPosition = new Vector3(170 + rewardNum * 300, -589, 0);
        }

        UIEventListener.Get(rewardButton_1).onClick = ShowRewardItemInfo;
        UIEventListener.Get(rewardButton_2).onClick = ShowRewardItemInfo;
        UIEventListener.Get(rewardButton_3).onClick = ShowRewardItemInfo;
        UIEventListener.Get(m_ModifyButton).onClick = OnClickShowModify;

        UIEventListener.Get(m_NextButton).onClick = OnClickSwitchCarButton;
        UIEventListener.Get(m_PreButton).onClick = OnClickSwitchCarButton;
    }

    /// <summary>
    /// The two arrow buttons are told apart by object name. The car port scrolls one step, and the
    /// user's selected car is set to the type that is now current.
    /// </summary>
    private void OnClickSwitchCarButton(GameObject arg)
    {
        if (arg.name == m_NextButton.name)
        {
            m_CarPort.SetMoveRight();
            DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
        }
        else if (arg.name == m_PreButton.name)
        {
            m_CarPort.SetMoveLeft();
            DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
        }
        // Both directions end by rebuilding the displayed model and the stat bars for the newly
        // current car.
        m_CurrentCar = m_CarPort.GetCurrentCar();
        InitCarMesh();
        InitCarAttribute(m_CurrentCar.m_CarParmmeter);
    }

    protected override int GetStartPos(int Current, int PlayerPos)
    {
        // A game config flag chooses between AI-based start positions and the base rule.
        if (DataConfigGame.CarrerAIPosWithVIP)
        {
            return GetAIStartPos(Current, PlayerPos);
        }
        else
        {
            return base.GetStartPos(Current, PlayerPos);
        }
    }

    private void OnClickShowModify(GameObject arg)
    {
        // Update[0] holds a level ID and Update[1] a star count. When a level is set and
        // HadPlayedEle fails for that pair, a tip is shown instead of the upgrade screen. In the
        // tip, {0} is replaced by the star count and {1} by that level's ExType.
        if (DataConfigGame.Update[0] != 0
            && !DataUserManager.Singleton().GetUserInstance().HadPlayedEle(DataConfigGame.Update[0], (uint)DataConfigGame.Update[1]))
        {
            LogManager.Log("生涯赛第" + DataConfigGame.Update[0] + "关没有" + DataConfigGame.Update[1] + "星通关！");
            string content = Localization.Get("UITIP_SYSTEMLOCK_CONDITION", true);
            content = content.Replace("{0}", DataConfigGame.Update[1].ToString());
            content = content.Replace("{1}", DataConfigLevel.Singleton().GetLevelInfoByID((uint)DataConfigGame.Update[0]).ExType.ToString());
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                        Localization.Get("UITIP_HINT", true), content,
                        new string[] { Localization.Get("UITIP_SUBMIT", true) }, null, null, null, true, true));
        }
        else
        {
            ShowUIInfo uiInfo = new ShowUIInfo();
            uiInfo.UIName = UINameConst.UIUpdateCarInterface;
            // The upgrade screen receives the parameter object of the car currently on display.
            uiInfo.pSender = m_CurrentCar.m_CarParmmeter;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, uiInfo);
        }
    }

    private void MoveControl()
    {
        // The tween's target x and its duration are both multiplied by scale_x, which keeps the
        // slide speed the same at different widths.
        tweenPos.to = new Vector3(tweenPos.to.x * scale_x, tweenPos.to.y, tweenPos.to.z);
        tweenPos.duration = tweenPos.duration * scale_x;
        tweenPos.PlayForward();
    }

    public void BgTextureColorChange()
    {
        // Both tweens restart from their first frame, so calling this again replays the effect
        // instead of continuing it.
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();
        tweenColor.ResetToBeginning();
        tweenColor.PlayForward();
    }

    private void ShowRewardItemInfo(GameObject arg)
    {
        uint itemID = 0;
        // Buttons are matched by name, and any button other than the first two falls through to
        // the first Reward_Intro item.
        if (arg.name == rewardButton_1.name)
        {
            itemID = DataConfigGame.TargetReward;
        }
        else if (arg.name == rewardButton_2.name)
        {
            itemID = currentLevelData.ExRW_ID;
        }
        else
        {
            itemID = currentLevelData.Reward_Intro[0];
        }

        itemInfo = DataConfigItem.Singleton().getItemConfigInfo(itemID);//获取指定道具的信息
        ShowUIInfo uiInfo = new ShowUIInfo();
        uiInfo.UIName = "UIItemInfoBox";
        uiInfo.pSender = itemInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, uiInfo);
    }

    private void ShowTarget(GameObject arg)
    {
        // Collapsing plays the rotation forward and expanding plays it in reverse. The sound is
        // then set for the next click.
        tweenRotation.duration = 0.4f;
        if (isShow)
        {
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
        // Re-reads the cached rank info for this career level after the base class resets the
        // competition time.
        ks = m_UserInstance.GetRankInfo(m_RacingID, CompetitionType.eCAREER_COMPETITION);
        return null;
    }

    protected override object OnHandleRankListInstance(object pSender)
    {
        RepFriendCompDataList repData = pSender as RepFriendCompDataList;
        // Only career data with is_finish equal to 1 refreshes the list, so partial or other-type
        // replies are ignored.
        if (repData.data_type == CompetitionType.eCAREER_COMPETITION && repData.is_finish == 1)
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
        // Old rows are destroyed immediately rather than at the end of the frame, so Reposition
        // below lays out only the new rows.
        for (int i = uiGrid_Week.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(uiGrid_Week.transform.GetChild(i).gameObject);
        }
        // At most the first 5 entries are shown. Null entries are skipped, but each row still gets
        // its list index.
        for (int i = 0; i < 5 && i < ranks.Count; i++)
        {
            if (ranks[i] == null)
            { continue; }
            GameObject obj = CreateNewItem(m_RangingItemPrefab, (uint)i, uiGrid_Week.transform);
            obj.GetComponent<UIPlayerInfo>().ShowRankInfo(ranks[i], currentLevelData);
        }
        uiGrid_Week.Reposition();
    }

    private object OnHandleInitLevelFinish(object pSender)
    {
        // The car is built here only if ShowUI found none, which happens when the car port was not
        // ready when the screen opened.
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

        // Puts the car camera on the "Car" layer, the layer that InitCarMesh gives the model
        // through m_CarPanel.
        OtherTool.SetLayer(m_CarCamera, LayerMask.NameToLayer("Car"));

        if (m_CarPort != null)
        { m_CurrentCar = m_CarPort.GetCurrentCar(); }
        if (m_CurrentCar != null)
        {
            InitCarMesh();
            InitCarAttribute(m_CurrentCar.m_CarParmmeter);
        }

        // pSender must be a boxed uint level ID. The car is shown before this block, so the car
        // display does not depend on the level.
        if (pSender != null)
        {
            m_RacingID = (uint)pSender;
            currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
            if (DataUserManager.Singleton().GetUserInstance().CarrerList != null
                && DataUserManager.Singleton().GetUserInstance().CarrerList.Count != 0)
            {
                currentEle = DataUserManager.Singleton().GetUserInstance().CarrerList.Find(p => p.pass_info.instance_id == m_RacingID);
                if (currentEle != null)
                {
                    times = currentEle.times;
                }
            }

            // With one car or none there is nothing to switch to, so both arrow buttons are
            // hidden.
            if (DataUserManager.Singleton().GetUserCarPort().GetCarCount() <= 1)
            {
                m_PreButton.SetActive(false);
                m_NextButton.SetActive(false);
            }
        }
    }

    protected object StartGameButtonOnClick(object arg)
    {
        LogManager.Log("开始游戏！");
        SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame", -1);
        // With less than 1 stamina, the buy-stamina flow starts and no scene request is sent.
        if (userManager.GetUserInfo().PhysicalCount < 1)
        {
            GoToBuyPhysical(0, null);
            return null;
        }
        girls = CarGirlDataManager.Singleton().GetUseGirlList();
        ReqTransferScene();
        // The start button stays disabled until the scene reply arrives, so one press sends one
        // transfer request. The reply re-enables it only on the relogin path below.
        startButton.SetEnable(false);
        return null;
    }

    private void GoToBuyPhysical(int index, object vObj)
    {
        // Only index 0 triggers a power purchase, and every other index does nothing.
        if (index == 0)
        {
            ReqBuyPower();
        }
    }

    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        EnterScene cacheInfo = arg as EnterScene;
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            // After a relogin with no previous scene, or when the last cached scene was the main
            // UI, the start button is re-enabled and no race is started.
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
            {
                startButton.SetEnable(true);
                return null;
            }
        }

        CarGirlDataManager.Singleton().CutDownGirlUseCount();
        // Devil and guide levels skip the fight setup here but still go on to update the play
        // count.
        if (currentLevelData.MainType != CompetitionType.TYPE_DEVIL && currentLevelData.MainType != CompetitionType.TYPE_GUIDE)
        {
            DataLevelSendInfo levelData = GetLevelSendInfo();
            if (levelData == null)
            {
                // A null send-info ends the handler before the play count is updated.
                return null;
            }

            // Career boss levels are sent with sub-type 40 and all other levels with 10.
            if (currentLevelData.IsCarrerBoos)
            { levelData.SubType = 40; }
            else
            { levelData.SubType = 10; }
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, levelData);
            // Newbie competitions open the newbie in-race UI plus its hint, and all other types
            // open the normal main-game UI.
            if (currentLevelData.MainType == CompetitionType.eGREENHAND_COMPETITION)
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo(UINameConst.UIMainGame_GreenHand, true));
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, UINameConst.UIMainGame_GreenHand_Hint);
            }
            else
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, UINameConst.UIMainGame);
            }
        }

        if (m_UserInstance == null)
        {
            LogManager.LogError("m_UserInstance为空！");
            return null;
        }
        // The career play count is updated only after a scene reply gets this far, not when the
        // button is pressed.
        m_UserInstance.UpdateCareerCompitionTimes(m_RacingID);
        LogManager.Log("更新已玩次数！");
        return null;
    }

    private void InitCarAttribute(GameCarParameter m_CarParmmeter)
    {
        if (m_CarParmmeter == null)
        { return; }
        Color boundaryColor = new Color(80.0f / 255.0f, 216.0f / 255.0f, 248.0f / 255.0f, 1.0f);
        bool showUpdateValue = false;
        // limitValuePar refers to the same object as m_CarParmmeter, so every delta below is 0.
        // With showUpdateValue false, each yellow suffix is empty.
        GameCarParameter limitValuePar = m_CarParmmeter;

        // Each bar's value is the car's stat divided by the matching limit stat.
        m_AccelerationBar.value = limitValuePar.GetUIAcceleration() / limitValuePar.GetLimitAcceleration();
        // The acceleration label shows the time to reach speed 100, rounded to 2 decimals, so
        // 3.456 becomes 3.46.
        float deltaTime = (float)(decimal.Round((decimal)(m_CarParmmeter.GetTimeWithSpeed(100) - limitValuePar.GetTimeWithSpeed(100)), 2));
        m_AccelerationLabel.text = OtherTool.ConvertColorToNGUIColor(boundaryColor) + ((float)(decimal.Round((decimal)m_CarParmmeter.GetTimeWithSpeed(100), 2))).ToString()
            + OtherTool.ConvertColorToNGUIColor(Color.yellow) + ((showUpdateValue && deltaTime != 0) ? (" -" + deltaTime).ToString() : string.Empty);

        float deltaMaxSpeed = (float)(decimal.Round((decimal)(limitValuePar.GetMaxSpeed() - m_CarParmmeter.GetMaxSpeed()), 2));
        m_SpeedBar.value = limitValuePar.GetMaxSpeed() / limitValuePar.GetLimitSpeed();
        // The other labels cast their stat to int, which truncates it, so 312.9 shows as 312.
        m_SpeedLabel.text = OtherTool.ConvertColorToNGUIColor(boundaryColor) + ((int)m_CarParmmeter.GetMaxSpeed()).ToString()
            + OtherTool.ConvertColorToNGUIColor(Color.yellow) + ((showUpdateValue && deltaMaxSpeed != 0) ? " +" + deltaMaxSpeed : string.Empty);

        float deltaNo2SpeedUp = (float)(decimal.Round((decimal)(limitValuePar.GetNo2SpeedUp(0) - m_CarParmmeter.GetNo2SpeedUp(0)), 2));
        m_No2Bar.value = limitValuePar.GetNo2SpeedUp(0) / limitValuePar.GetLimitN2OAcceleration();
        m_No2Label.text = OtherTool.ConvertColorToNGUIColor(boundaryColor) + ((int)m_CarParmmeter.GetNo2SpeedUp(0)).ToString()
            + OtherTool.ConvertColorToNGUIColor(Color.yellow) + ((showUpdateValue && deltaNo2SpeedUp != 0) ? " +" + deltaNo2SpeedUp : string.Empty);

        float deltaMaxHp = (float)(decimal.Round((decimal)(limitValuePar.GetMaxHP() - m_CarParmmeter.GetMaxHP()), 2));
        m_HpBar.value = limitValuePar.GetMaxHP() / limitValuePar.GetLimitHP();
        m_HpLabel.text = OtherTool.ConvertColorToNGUIColor(boundaryColor) + ((int)m_CarParmmeter.GetMaxHP()).ToString()
            + OtherTool.ConvertColorToNGUIColor(Color.yellow) + ((showUpdateValue && deltaMaxHp != 0) ? " +" + deltaMaxHp : string.Empty);

        float deltaNo2MaxSpeedUp = (float)(decimal.Round((decimal)(limitValuePar.GetNo2MaxSpeed(1) - m_CarParmmeter.GetNo2MaxSpeed(1)), 2));
        m_MaxSpeedBar.value = limitValuePar.GetNo2MaxSpeed(1) / limitValuePar.GetLimitN2OMaxSpeedUp();
        m_MaxSpeedLabel.text = OtherTool.ConvertColorToNGUIColor(boundaryColor) + ((int)m_CarParmmeter.GetNo2MaxSpeed(1)).ToString()
            + OtherTool.ConvertColorToNGUIColor(Color.yellow) + ((showUpdateValue && deltaNo2MaxSpeedUp != 0) ? " +" + deltaNo2MaxSpeedUp : string.Empty);

    }

    private void InitCarMesh()
    {
        // Children are removed with Destroy, which takes effect at the end of the frame, before
        // the new model is added.
        if (m_CarPanel.transform.childCount != 0)
        {
            for (int i = m_CarPanel.transform.childCount - 1; i >= 0; i--)
            {
                GameObject.Destroy(m_CarPanel.transform.GetChild(i).gameObject);
            }
        }

        // Loads the first high-detail prefab of the current car and resets its local position,
        // rotation and scale under the panel.
        string path = m_CurrentCar.m_CarConfig.PrefabHigh[0];
        GameObject car = GameObject.Instantiate(ResourcesManager.Singleton().LoadGameCarObj(path, true)) as GameObject;
        car.transform.parent = m_CarPanel.transform;
        car.transform.localPosition = Vector3.zero;
        car.transform.localEulerAngles = Vector3.zero;
        car.transform.localScale = Vector3.one;
        // The model takes the panel's layer so the camera that renders that layer shows it.
        OtherTool.SetLayer(car, m_CarPanel.layer);
        car.GetComponentInChildren<EffectCarPlant>().InitWithConfig(m_CurrentCar.m_CarConfig.TypeId, m_CurrentCar.m_CarParmmeter.m_Data, false);

        // Restarts the slide-in tween each time a model is built.
        m_TweenPos.ResetToBeginning();
        m_TweenPos.PlayForward();
    }

    private void OnClickReturn()
    {
        LogManager.Log("返回");
        // While a scene is downloading, a two-button tip is shown and CancelDownloadScene is
        // passed as a callback. Otherwise the screen goes straight back to the career map.
        if (IsDownloadingScene())
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                Localization.Get("UITIP_HINT", true), Localization.Get("UITIP_SCENE_SCENE_IS_DOWNLOADING", true),
                new string[] { UITipButtonType.S_NoAction + UITipButtonFontColor.S_NoAction + Localization.Get("UITIP_CANCEL", true),
                    UITipButtonType.S_WithAction + UITipButtonFontColor.S_WithAction + Localization.Get("UITIP_SUBMIT" , true) },
                null, CancelDownloadScene, null, true, true));
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, UINameConst.UICareerMapInterface);
        }

    }

    private void showGuide()
    {
    }
}
