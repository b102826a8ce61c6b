/*
 * Runs the pre-race screen for a single race level. The screen shows the level's star rules and
 * reward buttons, a 3D model and stat panel of the selected car with previous/next switching, and
 * up to five rank entries. ShowUI stores m_RacingID and currentLevelData from its argument, and
 * InitControl (called from Start) reads currentLevelData to fill the labels. The start button
 * checks stamina, requests a scene transfer and then disables itself. OnHandleRepEnterSceneBase
 * handles the server reply: for gold and material races it builds the level start data, sets the
 * countdown in kr and opens the in-game UI.
 */
using UnityEngine;
using zenvodor.app.scene;
using System.Collections.Generic;




public class UIGlodenRacingStartInterface : UIRaceStartBase
{
    public UILabel m_RaceNameLabel;
    public UILabel m_RaceLabel;
    public UILabel m_FirstLabel;
    public UILabel m_SecondLabel;
    public UILabel m_ThirdLabel;
    public UILabel m_DisLabel;
    public UILabel m_FleetSkillHint;
    public TweenColor tweenColor;  //背景颜色
    public TweenPosition tweenPos;  //背景位置
    public TweenRotation tweenRotation;  //更多火箭弹目标显示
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
    public Object m_RangingItemPrefab;  // 排行榜显示对象

    public UICarAttrPane m_carAttPane;
    public GameObject m_CarPanel;
    public GameObject m_CarCamera;
    public TweenPosition_Extern m_TweenPos;
    public GameObject m_ModifyButton;

    public AudioClip hideMoreAudio;  //收起目标时播的音效
    public AudioClip showMoreAudio;  //查看更多目标时播的音效
    public GameObject m_NextButton;
    public GameObject m_PreButton;
    private UIPlaySound playSound;
    private ItemConfigInfo itemInfo;
    private UICarPortCar m_CurrentCar;
    public uint times;

    /// <summary>
    /// Tracks whether the extra targets are expanded; it picks which clip showTargetButton plays,
    /// so the sound always matches what the next click will do.
    /// </summary>
    private bool isShow = false;
    private RaceDataInfo raceData;

    #region 初始化操作
    private int minWidth = 150;  // 车手头像中心点最小X坐标
    private int maxWidth = 2010;  // 车手头像中心点最大X坐标

    protected override void OnEnable()
    {
        base.OnEnable();
        // Registered here and removed in OnDisable with the same pair, so the start handler and
        // the level-init listener only fire while this screen is enabled.
        RegistFunctionWithButtonID(ButtonID.UICareerRacingPreparation.StartButton, StartGameButtonOnClick);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);//铺助战斗
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistFunctionWithButtonID(ButtonID.UICareerRacingPreparation.StartButton, StartGameButtonOnClick);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);//铺助战斗
    }

    protected override void Start()
    {
        base.Start();
        // InitButtonMessage runs a second time 0.6 seconds after Start, on top of the call in
        // Awake, and scans the same transform again.
        Invoke("WaitInitButton", 0.6f);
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

    private void InitControl()
    {
        if (currentLevelData == null)
        {
            LogManager.Log("没有获取到关卡" + m_RacingID + "的数据！");
        }
        raceData = DataConfigRace.Singleton().GetTargetRace(2, MainType.None);//目前只有双色球模式

        // False (collapsed) selects showMoreAudio; true selects hideMoreAudio. ShowTarget applies
        // the same rule after each toggle.
        playSound = showTargetButton.GetComponent<UIPlaySound>();
        if (isShow)
        {
            playSound.audioClip = hideMoreAudio;
        }
        else
        {
            playSound.audioClip = showMoreAudio;
        }
        m_FleetSkillHint.text = string.Empty;
        tipLabel.text = Localization.Get("RACE_CAREER_TIPS1");   // 目标tip 默认显示玩家相关
        m_RaceNameLabel.text = currentLevelData.Name;
        m_RaceLabel.text = raceData.Name;
        // A first rule of "0" counts as no rule, and m_DisLabel is hidden with it; e.g. StarsRule
        // {"0","A"} leaves the first label empty, hides m_DisLabel and shows "A" in the second
        // label.
        if (currentLevelData.StarsRule.Length >= 1 && currentLevelData.StarsRule[0] != "0")
        {
            m_FirstLabel.text = currentLevelData.StarsRule[0];
            m_DisLabel.gameObject.SetActive(true);
        }
        else
        {
            m_FirstLabel.text = string.Empty;
            m_DisLabel.gameObject.SetActive(false);
        }
        if (currentLevelData.StarsRule.Length >= 2)
        {
            m_SecondLabel.text = currentLevelData.StarsRule[1];
        }
        else
        {
            m_SecondLabel.text = string.Empty;
        }
        if (currentLevelData.StarsRule.Length >= 3)
        {
            m_ThirdLabel.text = currentLevelData.StarsRule[2];
        }
        else
        {
            m_ThirdLabel.text = string.Empty;
        }

        // A zero TargetReward hides the first button; otherwise its label shows the sum of all
        // RewardResource_Value entries.
        if (DataConfigGame.TargetReward == 0)
        {
            rewardButton_1.SetActive(false);
        }
        else
        {
            uint rewardCount = 0;
            for (int i = 0; i < currentLevelData.RewardResource_Value.Length; i++)
                rewardCount += currentLevelData.RewardResource_Value[i];
            // Totals under 100000 print as the plain integer; larger ones are divided by 10000 as
            // a float and get the TXT_ suffix, e.g. 99999 prints "99999" while 125000 prints
            // "12.5" plus the suffix.
            introLabel_1.text = string.Format(Localization.Get("UIGlodenRace_10"), rewardCount < 100000 ? rewardCount.ToString() : (((float)rewardCount / 10000) + Localization.Get("TXT_")));
            // The button is also hidden when TargetReward is set but the resource values add up to
            // zero.
            if (rewardCount == 0)
            {
                rewardButton_1.SetActive(false);
            }
        }

        // itemInfo is a shared field reused for each lookup; ShowRewardItemInfo later overwrites
        // it with the clicked reward's item.
        itemInfo = DataConfigItem.Singleton().getItemConfigInfo(currentLevelData.ExRW_ID);
        if (itemInfo != null)
        {
            Texture rewardTex2 = itemInfo.mainTexture;
            rewardTexture_2.mainTexture = rewardTex2;
            rewardTexture_2.MakePixelPerfect();
        }
        else
        {
            rewardButton_2.SetActive(false);
        }

        itemInfo = DataConfigItem.Singleton().getItemConfigInfo(currentLevelData.Reward_Intro[0]);
        if (itemInfo != null)
        {
            Texture rewardTex3 = itemInfo.mainTexture;
            rewardTexture_3.mainTexture = rewardTex3;
            rewardTexture_3.MakePixelPerfect();
        }
        else
        {
            rewardButton_3.SetActive(false);
        }
        // Packs the visible reward buttons left to right from x=170 in steps of 300 at y=-589;
        // e.g. with button 1 hidden, button 2 lands at 170 and button 3 at 470.
        int order = 0;
        if (rewardButton_1.activeSelf)
        {
            rewardButton_1.transform.localPosition = new Vector3(170, -589, 0);
            order++;
        }
        if (rewardButton_2.activeSelf)
        {
            rewardButton_2.transform.localPosition = new Vector3(170 + order * 300, -589, 0);
            order++;
        }
        if (rewardButton_3.activeSelf)
        {
            rewardButton_3.transform.localPosition = new Vector3(170 + order * 300, -589, 0);
        }
        // All three buttons share one handler, and ShowRewardItemInfo tells them apart by
        // GameObject name.
        UIEventListener.Get(rewardButton_1).onClick = ShowRewardItemInfo;
        UIEventListener.Get(rewardButton_2).onClick = ShowRewardItemInfo;
        UIEventListener.Get(rewardButton_3).onClick = ShowRewardItemInfo;

        // 修改
        UIEventListener.Get(m_ModifyButton).onClick = OnClickShowModify;
        UIEventListener.Get(m_NextButton).onClick = OnClickSwitchCarButton;    // 切换下一辆车
        UIEventListener.Get(m_PreButton).onClick = OnClickSwitchCarButton;  // 切换上一辆车
    }

    /// <summary>
    /// *** 切换车辆按钮 ***
    /// </summary>
    /// <param name="arg"></param>
    private void OnClickSwitchCarButton(GameObject arg)
    {
        // The two buttons are told apart by name, so they need different names; a click from any
        // other object skips the move but still refreshes the car below.
        if (arg.name == m_NextButton.name)
        {
            m_CarPort.SetMoveRight();
            // The car port moves first, so GetCurrentCar already returns the newly selected car
            // when the user's car port is switched to its type id.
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
        // When CarrerAIPosWithVIP is set, AI start slots come from GetAIStartPos instead of the
        // base rule.
        if (DataConfigGame.CarrerAIPosWithVIP)
            return GetAIStartPos(Current, PlayerPos);
        else
            return base.GetStartPos(Current, PlayerPos);
    }

    private void OnClickShowModify(GameObject arg)
    {
        // Update[0] is a level id and Update[1] a star count, as the log line below shows; a level
        // id of 0 turns the lock off, and otherwise the upgrade screen opens only after
        // HadPlayedEle confirms that level and star count.
        if ((DataConfigGame.Update[0] != 0
            && !DataUserManager.Singleton().GetUserInstance().HadPlayedEle(DataConfigGame.Update[0], DataConfigGame.Update[1])))
        {  
            LogManager.Log("生涯赛第" + DataConfigGame.Update[0] + "关没有" + DataConfigGame.Update[1] + "星通关！");
            string str = Localization.Get("UITIP_SYSTEMLOCK_CONDITION");
            // {0} in the tip text becomes the required star count and {1} becomes that level's
            // ExType.
            str = str.Replace("{0}", DataConfigGame.Update[1].ToString());
            str = str.Replace("{1}", DataConfigLevel.Singleton().GetLevelInfoByID(DataConfigGame.Update[0]).ExType.ToString());
            SendEvent<UITipShowInfo>(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), str, new string[] { Localization.Get("UITIP_SUBMIT") }));
        }
        else
        {
            ShowUIInfo _info = new ShowUIInfo();
            _info.UIName = "UIUpdateCarInterface";
            // The upgrade screen receives the parameters of the car now on display.
            _info.pSender = m_CurrentCar.m_CarParmmeter;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _info);
        }
    }

    /// <summary>
    /// 背景适应iPad等屏幕尺寸
    /// </summary>
    private void MoveControl()
    {
        // Both the target x and the duration are multiplied by scale_x, so distance and time grow
        // together; e.g. scale_x 1.2 turns to.x 100 into 120 and duration 0.5 into 0.6.
        tweenPos.to = new Vector3(tweenPos.to.x * scale_x, tweenPos.to.y, tweenPos.to.z);
        tweenPos.duration = tweenPos.duration * scale_x;
        tweenPos.PlayForward();
    }

    public void BgTextureColorChange()
    {
        // Resetting before playing makes each call replay both tweens from their start values
        // rather than resume them.
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();
        tweenColor.ResetToBeginning();
        tweenColor.PlayForward();
    }

    private void ShowRewardItemInfo(GameObject arg)
    {
        uint rewardId = 0;
        // Button 1 opens the TargetReward item, button 2 the ExRW_ID item, and any other caller
        // the first Reward_Intro entry.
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

        ShowUIInfo _info = new ShowUIInfo();
        _info.UIName = "UIItemInfoBox";
        _info.pSender = itemInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, _info);
    }

    private void ShowTarget(GameObject arg)
    {
        // Showing plays the rotation in reverse and hiding plays it forward; isShow is flipped
        // inside each branch so the clip choice below sees the new state.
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
    #endregion

    #region 排行榜

    /// <summary>
    /// 处理控制排行榜的逻辑
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    protected override object OnHandleCompletitionResetTime(object pSender)
    {
        base.OnHandleCompletitionResetTime(pSender);
        // Refreshes ks with rank type 0 and the flag set to true; the list is only drawn later, in
        // OnHandleRankListInstance.
        ks = m_UserInstance.GetRankInfo(m_RacingID, (CompetitionType)0, true);
        return null;
    }

    /// <summary>
    /// 血染冲门神榜数据
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    protected override object OnHandleRankListInstance(object pSender)
    {
        zenvodor.protocol.ss2c.RepFriendCompDataList rep = pSender as zenvodor.protocol.ss2c.RepFriendCompDataList;
        // Rank replies for other competition types, or with is_finish other than 1, are ignored
        // and the current list stays on screen.
        if (rep.data_type == CompetitionType.eCAREER_COMPETITION
            && rep.is_finish == 1)
        {
            ks = m_UserInstance.GetRankInfo(m_RacingID, (CompetitionType)0, false);
            if (ks != null)
            {
                ShowRankItem(ks.m_RankDataList);
            }
        }
        return null;
    }

    /// <summary>
    /// 处理领取排行榜数据
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    protected override object OnHandleRankResultInstance(object pSender)
    {

        return base.OnHandleRankResultInstance(pSender);
    }

    private void ShowRankItem(List<RankItemInfo> ranks)
    {
        // DestroyImmediate removes old rows at once, so the Reposition call at the end lays out
        // only the new rows; Destroy would leave them in place until the end of the frame.
        for (int i = uiGrid_Week.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(uiGrid_Week.transform.GetChild(i).gameObject);
        }
        // At most five rows are shown. A null entry is skipped but keeps its index, so each
        // created item still gets the list position as its index.
        for (int i = 0; i < 5 && i < ranks.Count; ++i)
        {
            if (ranks[i] == null)
            {
                continue;
            }

            GameObject obj = CreateNewItem(m_RangingItemPrefab, (uint)i, uiGrid_Week.transform, Vector3.zero, Vector3.zero);

            UIPlayerInfo info = obj.GetComponent<UIPlayerInfo>();
            info.ShowRankInfo(ranks[i], currentLevelData);
        }
        uiGrid_Week.Reposition();
    }
    #endregion

    #region 游戏关卡铺助面，处理关卡铺助面逻辑，目前不支持关卡铺助显示
    /// <summary>
    ///处理铺助面事件
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    private object OnHandleInitLevelFinish(object pSender)
    {
        //尚未初始化；初始化车辆
        if (m_CurrentCar == null)
        {
            m_CurrentCar = m_CarPort.GetCurrentCar();
            InitCarMesh();
            InitCarAttribute(m_CurrentCar.m_CarParmmeter);
        }
        return null;
    }

    #endregion
    #region 页面显示
    public override void ShowUI(System.Object pSender)
    {
        base.ShowUI(pSender);
        // The car camera goes onto the "Car" layer, which matches the layer InitCarMesh copies
        // from m_CarPanel onto the model.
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
        // Without an argument the car still refreshes, but m_RacingID, currentLevelData and the
        // switch buttons keep their previous state.
        if (pSender == null) return;
        m_RacingID = (uint)pSender;

        currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
        // With one car or none there is nothing to switch to, so both arrows are hidden.
        if (DataUserManager.Singleton().GetUserCarPort().GetCarCount() <= 1)
        {
            m_PreButton.SetActive(false);
            m_NextButton.SetActive(false);
        }
    }

    protected object StartGameButtonOnClick(object arg)
    {
        //判断体力   体力 <1   不足  弹出购买界面
        LogManager.Log("开始游戏！");
        SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame");

        // With less than one stamina point the buy flow opens and the start button stays enabled,
        // so the player can try again.
        if (userManager.GetUserInfo().PhysicalCount < 1.0f)
        {
            GoToBuyPhysical(0, null);
            return null;
        }
        girls = CarGirlDataManager.Singleton().GetUseGirlList();
        ReqTransferScene();
        // Disabled to block repeated transfer requests; the relogin branch of
        // OnHandleRepEnterSceneBase turns it back on.
        startButton.SetEnable(false);
        return null;
    }

    /// <summary>
    /// 添加设置进入塔内事件成功事件处理
    /// </summary>
    /// <param name="arg">传进来执行成功的数据</param>
    /// <returns></returns>
    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        // During a relogin, if the last scene id is 0 or the cached scene is the main UI scene,
        // the start button is re-enabled and nothing else happens.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
            {
                startButton.SetEnable(true);
                return null;
            }
        }

        zenvodor.protocol.ss2c.EnterScene enterScene = arg as zenvodor.protocol.ss2c.EnterScene;

        // Only career and gold instance rules go on; any other sub-rule returns without touching
        // the girl use count or kr.
        if (enterScene.instance_create_rules.sub_rule_type == zenvodor.app.scene.InstanceRuleType.IRT_CARRER
            || enterScene.instance_create_rules.sub_rule_type == zenvodor.app.scene.InstanceRuleType.IRT_GOLD)//生涯赛和金币赛
        {
        }
        else
        { 
            return null;
        }
        // The girl use count is reduced for every accepted reply, before the competition type is
        // checked.
        CarGirlDataManager.Singleton().CutDownGirlUseCount();

        if (currentLevelData.MainType == zenvodor.app.scene.CompetitionType.eGOLD_COMPETITION)//金币赛
        {
            DataLevelSendInfo sendInfo = GetLevelSendInfo();
            if (sendInfo == null)
                return null;

            kr = m_UserInstance.GetTargetCompitionList(zenvodor.app.scene.CompetitionType.eGOLD_COMPETITION, 0u)[0];
            GoldRaceConfigInfo info = DataConfigGoldRace.Singleton().GetGoldInfoWithTimes(kr.times); 

            for (int k = 0; k < sendInfo.mMainCharacterInfo.Count; k++)
            {
                // The reward factor is the config CountParam (1 without config) times
                // GoldActivityFactor while the double-award activity is open; e.g. CountParam 2
                // with factor 2 gives 4 for every main character.
                sendInfo.mMainCharacterInfo[k].GoldRaceFactor = (info != null ? info.CountParam : 1) * (DataUserManager.Singleton().GetUserActivity().IsRaceOpen(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_TEN_ONE_COPPER_INSTANCE_DOUBLE_AWARD) ? DataConfigGame.GoldActivityFactor : 1);
            }


            //切换场景设置倒计时 距离开始游戏参入的倒计时为5s
            kr.param_1 = (uint)(info == null ? 0 : info.CD + 5 + TimeUtils.CurrentServerTime);
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, sendInfo);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame");
        }
        else if (currentLevelData.MainType == zenvodor.app.scene.CompetitionType.eMATERIAL_COMPETITION)//材料赛
        {
            DataLevelSendInfo sendInfo = GetLevelSendInfo();
            if (sendInfo == null)
                return null;

            kr = m_UserInstance.GetTargetCompitionList(zenvodor.app.scene.CompetitionType.eMATERIAL_COMPETITION, 0u)[0];
            MaterialRaceConfigInfo info = DataConfigMaterialRace.Singleton().GetMaterialInfoWithTimes(kr.times);
            for (int k = 0; k < sendInfo.mMainCharacterInfo.Count; k++)
            {
                sendInfo.mMainCharacterInfo[k].GoldRaceFactor = (info != null ? info.CountParam : 1) * (DataUserManager.Singleton().GetUserActivity().IsRaceOpen(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_TEN_ONE_MATERIAL_INSTANCE_DOUBLE_AWARD) ? DataConfigGame.GoldActivityFactor : 1);
            }

            for (int k = 0; k < sendInfo.mEnemyInfo.Count; k++)
            {
                // Every enemy gets the same boss HP, looked up by the type id of the current car;
                // without a config entry the HP is 1000.
                MaterialRewardConfigInfo bossInfo = DataConfigMaterialReward.Singleton().getConfigInfo(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
                sendInfo.mEnemyInfo[k].Hp =  bossInfo == null ? 1000 : bossInfo.BoosHp;
            }

            //切换场景设置倒计时 距离开始游戏参入的倒计时为5s
            kr.param_1 = (uint)(info == null ? 0 : info.CD + 5 + TimeUtils.CurrentServerTime);
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, sendInfo);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame");
        }

        if (m_UserInstance == null)
        {
            LogManager.LogError("关卡数据为空");
            return null;
        }

        if (currentLevelData.MainType == zenvodor.app.scene.CompetitionType.eGOLD_COMPETITION)
        {
            // The competition count is updated with the scene id of the same kr entry used to set
            // up the race.
            m_UserInstance.UpdateCompitionTimes(zenvodor.app.scene.CompetitionType.eGOLD_COMPETITION, kr.scene_id);
        }
        else if (currentLevelData.MainType == zenvodor.app.scene.CompetitionType.eMATERIAL_COMPETITION)
        {
            m_UserInstance.UpdateCompitionTimes(zenvodor.app.scene.CompetitionType.eMATERIAL_COMPETITION, kr.scene_id);
        }

        return null;
    }

    private void GoToBuyPhysical(int index, System.Object vObj)
    {
        // Only index 0 sends the power purchase request; any other index does nothing.
        if (index == 0)
        {
            ReqBuyPower();
        }
    }

    private void InitCarAttribute(GameCarParameter m_CarParmmeter)
    {
        // A car without parameters leaves the attribute pane unchanged.
        if (m_CarParmmeter == null)
        {
            return;
        }

        m_carAttPane.InitCarAttribute(m_CarParmmeter, true);
    }
    private void InitCarMesh()
    {
        // Destroy takes effect at the end of the frame, so the old children stay briefly alongside
        // the new model added below.
        if (m_CarPanel.transform.childCount != 0)
        {
            for (int i = m_CarPanel.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(m_CarPanel.transform.GetChild(i).gameObject);
            }
        }

        //生成车辆模型
        string m_Address = m_CurrentCar.m_CarConfig.PrefabHigh[0];
        // Always loads the first high-detail prefab from the car config.
        GameObject g = (GameObject)Instantiate(ResourcesManager.Singleton().LoadGameCarObj(m_Address, true));
        g.transform.parent = m_CarPanel.transform;
        g.transform.localPosition = Vector3.zero;
        g.transform.localEulerAngles = Vector3.zero;
        g.transform.localScale = Vector3.one;
        // Copying m_CarPanel's layer onto the whole model keeps it visible to the camera that
        // renders that panel.
        OtherTool.SetLayer(g, m_CarPanel.layer);
        g.GetComponentInChildren<EffectCarPlant>().InitWithConfig(m_CurrentCar.m_CarConfig.TypeId, m_CurrentCar.m_CarParmmeter.m_Data, false);

        // Replays the slide-in tween from its start each time a car is built.
        m_TweenPos.ResetToBeginning();
        m_TweenPos.PlayForward();
    }
    /// <summary>
    /// 返回按钮功能
    /// </summary>
    private void OnClickReturn()
    {
        LogManager.Log("返回");


        if (IsDownloadingScene())
        {
            // While a scene is downloading, the tip offers cancel, which takes no action, and
            // submit, which runs CancelDownloadScene; otherwise the gold racing screen opens
            // directly.
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UITIP_SCENE_SCENE_IS_DOWNLOADING"),
                            new string[] { UITipButtonType.S_NoAction + UITipButtonFontColor.S_NoAction + Localization.Get("UITIP_CANCEL"),
                                UITipButtonType.S_WithAction + UITipButtonFontColor.S_WithAction + Localization.Get("UITIP_SUBMIT") }, null, CancelDownloadScene));
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIGlodenRacingInterface");
        }
    }
    #endregion

    #region    生涯赛新手引导
    private void showGuide()
    {
    }

    #endregion
}
