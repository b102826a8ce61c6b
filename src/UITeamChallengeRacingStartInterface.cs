/*
 * Runs the start screen for a fleet team challenge race: the level's star rules, reward icons, a
 * switchable car preview with its attribute pane and a top-five ranking. ShowUI receives a
 * TeamChallengeRacingStartInfo and sets m_RacingID, currentLevelData and the start info, which
 * InitControl and the start handler read. Clicking start sends a transfer request carrying the
 * target's slot, its char index and the fleet level. OnHandleRepTransferResult stores the
 * opponent's car data or sends the player back to scene 1000. OnHandleRepEnterSceneBase then
 * initialises the fight level and opens the main game UI. Handlers are registered in OnEnable and
 * removed in OnDisable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zenvodor.app.scene;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;

/// <summary>
/// m_RacingID, currentLevelData, m_CarPort, ks, m_UserInstance and the opponent-data fields used
/// below are not declared here and come from the base classes.
/// </summary>
public class UITeamChallengeRacingStartInterface : UIRaceStartBase
{
    public UILabel m_RaceNameLabel;//头文名称
    public UILabel m_RaceLabel;//头文类型文本
    public UILabel m_FirstLabel;//首名条件
    public UILabel m_SecondLabel;//二名条件
    public UILabel m_ThirdLabel;//三名条件
    public UILabel m_DisLabel;//积分不分
    public UILabel m_FleetSkillHint;//车队技能提示文字
    public TweenColor tweenColor;//变色动画组件
    public TweenPosition tweenPos;//位置动画组件
    public TweenRotation tweenRotation;//旋转动画组件
    public GameObject showTargetButton;//展示更多按钮
    public UIButton startButton;//开始游戏按钮

    #region 通关奖励
    public GameObject rewardButton_1;//通关奖励图片按钮
    public UITexture rewardTexture_1;//通关奖励图片
    public UILabel introLabel_1;
    public GameObject flagObj_1;
    public GameObject rewardButton_2;//通关奖励图片按钮
    public UITexture rewardTexture_2;//通关奖励图片
    public UILabel introLabel_2;
    public GameObject flagObj_2;
    public GameObject rewardButton_3;//通关奖励图片按钮
    public UITexture rewardTexture_3;//通关奖励图片
    public UILabel introLabel_3;
    #endregion

    public UILabel tipLabel;//提示信息文本
    public UIWidget targetWidget;//显示内容的容器，用于展开和收缩
    public UIGrid uiGrid_Week;//收缩时显示的容器（只有一个）
    public UIScrollView scrollView;
    /// <summary>
    /// Instantiated once per ranking row by ShowRankItem under uiGrid_Week.
    /// </summary>
    public UnityEngine.Object m_RangingItemPrefab;
    public UICarAttrPane m_carAttPane;
    /// <summary>
    /// 车辆展示车辆节点
    /// </summary>
    public GameObject m_CarPanel;
    public GameObject m_CarCamera;//车辆展示面板Camera对象
    public TweenPosition_Extern m_TweenPos;

    public GameObject m_ModifyButton;
    public AudioClip hideMoreAudio;
    public AudioClip showMoreAudio;
    public GameObject m_NextButton;
    public GameObject m_PreButton;
    private UIPlaySound playSound;
    ItemConfigInfo itemInfo;
    /// <summary>
    /// Assigned only when ShowUI gets a non-null sender; the start handler and the enter-scene
    /// handler both read its TargetInfo.
    /// </summary>
    TeamChallengeRacingStartInfo startInfo;
    /// <summary>
    /// Stays null until ShowUI, a level-init event or a car switch takes the car port's current
    /// car. OnHandleInitLevelFinish loads a car only while it is still null.
    /// </summary>
    UICarPortCar m_CurrentCar = null;//当前的车辆
    public uint times;
    /// <summary>
    /// True while the extra content is expanded. It selects the more button's click sound:
    /// hideMoreAudio when expanded, showMoreAudio otherwise.
    /// </summary>
    private bool isShow;
    private RaceDataInfo raceData;
    private int minWidth = 150;
    private int maxWidth = 2010;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Each registration here is undone in OnDisable with the same handler, so a disabled
        // screen stops reacting to transfer results, the start button and level-init events.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_TRANSFER_RESULT, OnHandleRepTransferResult);
        RegistFunctionWithButtonID(ButtonID.UICareerRacingPreparation.StartButton, StartGameButtonOnClick);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_TRANSFER_RESULT, OnHandleRepTransferResult);
        UnRegistFunctionWithButtonID(ButtonID.UICareerRacingPreparation.StartButton, StartGameButtonOnClick);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
    }
    //用于保险起见，防止加载UI后没有
    protected override void Start()
    {
        base.Start();
        // Button messages are initialised again 0.6 seconds later, in addition to the call in
        // Awake.
        Invoke("WaitInitButton", 0.6f);
        InitControl();
        LogManager.Log("m_RacingID:" + m_RacingID);
        showGuide();//引导步骤
    }
    void WaitInitButton()
    {
        InitButtonMessage(this.transform);
    }

    void Update()
    {
    }
    protected override void Awake()
    {
        base.Awake();
        InitButtonMessage(this.transform);//防止未初始化
    }

    /// <summary>
    /// Reads currentLevelData throughout; the null check at the top only writes a log.
    /// </summary>
    void InitControl()
    {

        if (currentLevelData == null)
        {
            LogManager.Log("没有获取到关卡" + m_RacingID + "的数据！");
        }
        // Race type 13 is looked up with MainType.None, and its Name fills the race-type label.
        raceData = DataConfigRace.Singleton().GetTargetRace(13, MainType.None);

        // showTargetButton must carry a UIPlaySound, because its clip is swapped here and in
        // ShowTarget according to isShow.
        playSound = showTargetButton.GetComponent<UIPlaySound>();

        if (isShow)
            playSound.audioClip = hideMoreAudio;
        else
            playSound.audioClip = showMoreAudio;
        m_FleetSkillHint.text = string.Empty;
        tipLabel.text = Localization.Get("RACE_CAREER_TIPS1");
        //题文名称
        m_RaceNameLabel.text = "";
        m_RaceLabel.text = raceData.Name;

        // A first rule of "0" counts as no first-place rule and also hides the points label. For
        // example, rules ["0","x"] leave the first label empty while the second shows "x".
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

        // A missing second or third rule leaves its label empty; a one-element StarsRule fills
        // only the first label.
        if (currentLevelData.StarsRule.Length >= 2)
        {
            m_SecondLabel.text = currentLevelData.StarsRule[1];
        }
        else
        {
            m_SecondLabel.text = "";
        }

        if (currentLevelData.StarsRule.Length >= 3)
        {
            m_ThirdLabel.text = currentLevelData.StarsRule[2];
        }
        else
        {
            m_ThirdLabel.text = "";
        }

        //通关奖励
        //masterID
        rewardButton_1.SetActive(false);
        //exID
        itemInfo = DataConfigItem.Singleton().getItemConfigInfo(currentLevelData.ExRW_ID);
        // Slot 1 is always hidden, so only the extra reward (ExRW_ID) and the first intro reward
        // can appear. A missing item config hides that button.
        if (itemInfo != null)
        {
            Texture item2 = itemInfo.mainTexture;
            rewardTexture_2.mainTexture = item2;
            rewardTexture_2.MakePixelPerfect();

        }
        else { rewardButton_2.SetActive(false); }
        //introItem
        itemInfo = DataConfigItem.Singleton().getItemConfigInfo(currentLevelData.Reward_Intro[0]);
        if (itemInfo != null)
        {
            Texture item3 = itemInfo.mainTexture;
            rewardTexture_3.mainTexture = item3;
            rewardTexture_3.MakePixelPerfect();

        }
        else
        {
            rewardButton_3.SetActive(false);
        }

        //位置调整

        int i = 0;
        // Visible buttons are packed left to right, starting at x=170 and spaced 300 apart. With
        // slot 1 hidden and both others shown, slot 2 lands at 170 and slot 3 at 470.
        if (rewardButton_1.activeSelf == true)
        {
            rewardButton_1.transform.localPosition = new Vector3(170f, -589f, 0f);
            i++;
        }
        if (rewardButton_2.activeSelf == true)
        {
            rewardButton_2.transform.localPosition = new Vector3(170 + i * 300, -589f, 0f);
            i++;
        }
        if (rewardButton_3.activeSelf == true)
        {
            rewardButton_3.transform.localPosition = new Vector3(170 + i * 300, -589f, 0f);
        }

        // All three buttons share one handler, which tells them apart by GameObject name.
        UIEventListener.Get(rewardButton_1).onClick = ShowRewardItemInfo;
        UIEventListener.Get(rewardButton_2).onClick = ShowRewardItemInfo;
        UIEventListener.Get(rewardButton_3).onClick = ShowRewardItemInfo;

        //进入页面时，改装新头文和新车辆刷新
        UIEventListener.Get(m_ModifyButton).onClick = OnClickShowModify;
        //车辆展示
        UIEventListener.Get(m_NextButton).onClick = OnClickSwitchCarButton;//下一辆车
        UIEventListener.Get(m_PreButton).onClick = OnClickSwitchCarButton;//前一辆车
    }

    /// <summary>
    /// The buttons are told apart by name, so next and previous must have different names. After
    /// the port moves, the user's active car is switched to the port's new current car, then the
    /// preview mesh and attributes are rebuilt for it.
    /// </summary>
    void OnClickSwitchCarButton(GameObject arg)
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
        m_CurrentCar = m_CarPort.GetCurrentCar();
        InitCarMesh();
        InitCarAttribute(m_CurrentCar.m_CarParmmeter);
    }

    /// <summary>
    /// When DataConfigGame.CarrerAIPosWithVIP is set, start positions come from GetAIStartPos
    /// instead of the base rule.
    /// </summary>
    protected override int GetStartPos(int Current, int PlayerPos)
    {
        if (DataConfigGame.CarrerAIPosWithVIP)
        {
            return GetAIStartPos(Current, PlayerPos);
        }
        else
        {
            return base.GetStartPos(Current, PlayerPos);
        }
    }
    void OnClickShowModify(GameObject arg)
    {
        // Modifying is locked until level Update[0] has been played with Update[1] stars; an
        // Update[0] of zero turns the lock off. The tip fills {0} with the star count and {1} with
        // that level's ExType.
        if (DataConfigGame.Update[0] != 0 && !DataUserManager.Singleton().GetUserInstance().HadPlayedEle(DataConfigGame.Update[0], DataConfigGame.Update[1]))
        {
            LogManager.Log("生涯赛第" + DataConfigGame.Update[0] + "关没有" + DataConfigGame.Update[1] + "星通关！");
            string s = Localization.Get("UITIP_SYSTEMLOCK_CONDITION");
            s = s.Replace("{0}", DataConfigGame.Update[1].ToString());
            s = s.Replace("{1}", DataConfigLevel.Singleton().GetLevelInfoByID(DataConfigGame.Update[0]).ExType.ToString());
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), s, new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
            return;
        }
        // Opens the upgrade screen for the car being previewed, passing its parameters as the
        // sender.
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIUpdateCarInterface";
        info.pSender = m_CurrentCar.m_CarParmmeter;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }
    void MoveControl()
    {
        // Scales the target x and the duration by the same scale_x factor, so the tween's speed
        // stays the same while the distance grows with the screen.
        tweenPos.to = new Vector3(tweenPos.to.x * scale_x, tweenPos.to.y, tweenPos.to.z);
        tweenPos.duration = tweenPos.duration * scale_x;
        tweenPos.PlayForward();
    }
    //背景颜色变换（播放一次）
    public void BgTextureColorChange()
    {
        //Tween占属性管理器中重置资源（用于某已在播放的tween再次播放）
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();

        tweenColor.ResetToBeginning();
        tweenColor.PlayForward();
    }

    void ShowRewardItemInfo(GameObject arg)
    {
        uint ID;
        // A button whose name matches neither slot 1 nor slot 2 falls through to the first intro
        // reward. Slot 1 maps to DataConfigGame.TargetReward.
        if (arg.name == rewardButton_1.name)
        {
            ID = DataConfigGame.TargetReward;
        }
        else if (arg.name == rewardButton_2.name)
        {
            ID = currentLevelData.ExRW_ID;
        }
        else
        {
            ID = currentLevelData.Reward_Intro[0];
        }
        itemInfo = DataConfigItem.Singleton().getItemConfigInfo(ID);
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIItemInfoBox";
        info.pSender = itemInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
    }
    //是否显示更多的关卡（Tween动画播放）
    void ShowTarget(GameObject arg)
    {
        //更多按钮背景翻转动画播放及相关逻辑处理
        tweenRotation.duration = 0.4f;
        // Playing forward collapses the content (isShow becomes false) and playing in reverse
        // expands it. The sound clip is then set for the next click.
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
            playSound.audioClip = hideMoreAudio;
        else
            playSound.audioClip = showMoreAudio;
    }
    //RacingStartInterface_Base对应模板函数
    protected override object OnHandleCompletitionResetTime(object pSender)
    {
        base.OnHandleCompletitionResetTime(pSender);
        // After the base reset handling, ks is refreshed from the user's stored career-competition
        // rank info for this race.
        ks = m_UserInstance.GetRankInfo(m_RacingID, CompetitionType.eCAREER_COMPETITION);
        return null;
    }
    //RacingStartInterface_Base对应模板函数
    protected override object OnHandleRankListInstance(object pSender)
    {
        RepFriendCompDataList data = pSender as RepFriendCompDataList;
        // Only a finished career-competition list refreshes the ranking. GetRankInfo is called
        // here with an extra false argument, and a null result leaves the grid as it was.
        if (data.data_type == CompetitionType.eCAREER_COMPETITION && data.is_finish == 1)
        {
            ks = m_UserInstance.GetRankInfo(m_RacingID, CompetitionType.eCAREER_COMPETITION, false);
            if (ks != null) ShowRankItem(ks.m_RankDataList);
        }
        return null;
    }
    protected override object OnHandleRankResultInstance(object pSender)
    {
        return base.OnHandleRankResultInstance(pSender);
    }
    void ShowRankItem(List<RankItemInfo> ranks)
    {
        // Old rows are destroyed immediately, from the back, so Reposition sees only the new rows.
        // At most the first five ranks are shown. Null entries are skipped, and their index is not
        // reused.
        for (int i = uiGrid_Week.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.DestroyImmediate(uiGrid_Week.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < 5 && i < ranks.Count; i++)
        {
            if (ranks[i] == null) continue;
            GameObject item = CreateNewItem(m_RangingItemPrefab, (uint)i, uiGrid_Week.transform, new Vector3(), new Vector3());
            item.GetComponent<UIPlayerInfo>().ShowRankInfo(ranks[i], currentLevelData);
        }
        uiGrid_Week.Reposition();
    }
    private object OnHandleInitLevelFinish(object pSender)
    {
        // Loads a car only when none has been chosen yet, so a car picked earlier through ShowUI
        // or the switch buttons is kept.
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
        // The car camera is moved to the Car layer before any preview mesh is built.
        OtherTool.SetLayer(m_CarCamera, LayerMask.NameToLayer("Car"));
        if (m_CarPort != null)
            m_CurrentCar = m_CarPort.GetCurrentCar();
        if (m_CurrentCar != null)
        {
            InitCarMesh();
            InitCarAttribute(m_CurrentCar.m_CarParmmeter);
        }
        // Without a sender, only the car preview is refreshed; the race id, level data and start
        // info keep their earlier values.
        if (pSender == null) return;
        startInfo = (TeamChallengeRacingStartInfo)pSender;
        m_RacingID = startInfo.race_id;
        currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
        // With one car or none there is nothing to cycle through, so both switch buttons are
        // hidden.
        if (DataUserManager.Singleton().GetUserCarPort().GetCarCount() <= 1)
        {
            m_PreButton.SetActive(false);
            m_NextButton.SetActive(false);
        }
    }

    protected object StartGameButtonOnClick(object arg)
    {
        LogManager.Log("开始游戏！");
        SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame");

        //体力不够直接跳出不进入挑战场景
        if (userManager.GetUserInfo().PhysicalCount < 1)
        {
            // With no stamina left, a buy-power request is made instead, and no transfer is sent.
            GoToBuyPhysical(0, null);
            return null;
        }
        //使用女郎
        girls = CarGirlDataManager.Singleton().GetUseGirlList();

        // The transfer targets the level's ID and carries a CarTeamChallenge condition with the
        // target's slot, its char index and the fleet level. The byte cast keeps only the low 8
        // bits of the level.
        ReqTransfer trans = new ReqTransfer();
        trans.dst_scene_type_idx = currentLevelData.ID;
        zenvodor.app.scene.CarTeamChallenge acceptInfo = new zenvodor.app.scene.CarTeamChallenge();
        uint char_id = (uint)(startInfo.TargetInfo.mEle == null ? 0 : startInfo.TargetInfo.mEle.char_id);
        uint slot_id = startInfo.TargetInfo.m_SlotID;
        acceptInfo.slot_id = slot_id;
        acceptInfo.group_lv = (byte)FleetMyData.Instance().lv;
        acceptInfo.target_id = startInfo.TargetInfo.m_CharIdx;
        trans.condition.m_InnerUnion.carTeamChallenge = acceptInfo;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, trans);
        // Disabled after sending, so further clicks cannot send a second transfer request.
        startButton.SetEnable(false);
        return null;
    }

    void GoToBuyPhysical(int index, object vObj)
    {
        // Matches the tip-button callback shape (index, object); only index 0 triggers the
        // buy-power request.
        if (index == 0)
        {
            ReqBuyPower();
        }
    }

    private object OnHandleRepTransferResult(object pSender)
    {
        RepComTransferResult data = pSender as RepComTransferResult;
        // On success, the opponent's car, car-girl, colour, whole-paint and avatar data are stored
        // in inherited fields, but only when char_idx is nonzero.
        if (data.is_success == ErrorType.eCHALL_SUCCESS)
        {
            if (data.car_info.char_idx != 0)
            {
                carChallengeInfoDB = data.car_info;
                binLookCarGirlData = data.bin_look_car_girl_data;
                mCacheCarPaintInfo = data.mColorInfo;
                WholePaint = data.suit_paint;//整体喷漆信息
                PicID = data.avatar_idx;//头像ID信息
            }
        }
        else if (data.is_success == ErrorType.eCHALL_NO_GUILD)
        {
            // When the player has no guild, the fleet data is requested again, a transfer to scene
            // 1000 is sent and a tip explains the reason.
            FleetDataManager.Instance.ReqMyFleetData(true);
            ReqTransfer req = new ReqTransfer();
            req.dst_scene_type_idx = 1000;
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_CARTEAMCHALLENGE5"), new string[] { Localization.Get("COMMON_KNOW") }, null, null, null, true, true));
        }
        else if (ErrorType.eCHALL_GUILD_LV_INVALID == data.is_success)
        {
            // When the fleet level is too low, the same transfer to scene 1000 is sent, and the
            // tip's action button opens UIFleet2 through OnGoToMyFleet.
            ReqTransfer req = new ReqTransfer();
            req.dst_scene_type_idx = 1000;
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);
            //车队等级不足，跳转至车队界面
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_CARTEAMCHALLENGE6"), new string[] { Localization.Get("COMMON_KNOW") }, null, OnGoToMyFleet, null, true, true));
        }
        else
        {
            // Any other result hides this screen, using its own name.
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
        }
        return null;
    }
    void OnGoToMyFleet(int index, object vObj)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIFleet2");
    }

    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        zenvodor.protocol.ss2c.EnterScene sceneResultInfo = arg as zenvodor.protocol.ss2c.EnterScene;


        //从杀死进程之后或者MainUI关闭之后的Relogin由Relogin流程负责自动进入MainUI
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            // Returning here skips both resource reporting and level setup.
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 ||
                NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
            {
                return null;
            }
        }

        // Scenes 3002 and 1000 only report that resources are loaded, and scene 1000 also closes
        // the team challenge racing interface. Every other scene goes on to level setup.
        if (sceneResultInfo.location.scene_obj_idx == 3002)
        {
            zenvodor.protocol.c2ss.SceneResLoaded resRep = new zenvodor.protocol.c2ss.SceneResLoaded();
            SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, resRep);
            return null;
        }
        //返回车队排位赛进int面
        else if (sceneResultInfo.location.scene_obj_idx == 1000)
        {
            zenvodor.protocol.c2ss.SceneResLoaded resRep = new zenvodor.protocol.c2ss.SceneResLoaded();
            SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, resRep);
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UICarTeamChallengeRacingInterface");
            return null;
        }

        if (CarGirlDataManager.Singleton() == null)
        {
            LogManager.LogError("CarGirlDataManager.Singleton is null!");
        }
        // Reached once for each scene entry that gets past the relogin and 3002/1000 checks above.
        CarGirlDataManager.Singleton().CutDownGirlUseCount();

        //静态关卡值
        if (currentLevelData == null)
        {
            LogManager.LogError("currentLevelData is null!");
        }
        // Devil and guide levels skip setup here. Other levels get the target char id in Parm and
        // the slot id in Parm_B, then the fight level is initialised and UIMainGame opens. Car
        // team challenge levels also open UIMainGame_Pre_Start.
        if (currentLevelData.MainType != CompetitionType.TYPE_DEVIL  &&
                    currentLevelData.MainType != CompetitionType.TYPE_GUIDE)
        {
            //准备要进入的关卡值
            DataLevelSendInfo DataLevelArg = GetLevelSendInfo();
            if (DataLevelArg == null)
            {
                LogManager.LogError("DataLevelSendInfo is null!");
                return null;
            }
            uint char_id = (uint)(startInfo.TargetInfo.mEle == null ? 0 : startInfo.TargetInfo.mEle.char_id);
            uint slot_id = startInfo.TargetInfo.m_SlotID;
            DataLevelArg.Parm = char_id;
            DataLevelArg.Parm_B = (uint)slot_id;
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, DataLevelArg);

            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame");

            if (currentLevelData.MainType == CompetitionType.eCAR_TEAM_CHALL_COMPETITION)
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_Pre_Start");
            }
        }
        return null;

    }
    void InitCarAttribute(GameCarParameter m_CarParmmeter)
    {
        // A null parameter leaves the attribute pane as it was.
        if (m_CarParmmeter == null) return;
        m_carAttPane.InitCarAttribute(m_CarParmmeter, true);
    }
    void InitCarMesh()
    {
        //删除已有车模
        if (m_CarPanel.transform.childCount != 0)
        {
            for (int i = m_CarPanel.transform.childCount - 1; i >= 0; i--)
            {
                GameObject.Destroy(m_CarPanel.transform.GetChild(i).gameObject);
            }
        }
        // Only the first high-detail prefab name is used. The instance is reset to the panel's
        // origin, zero rotation and unit scale, then moved to the panel's layer.
        string model = m_CurrentCar.m_CarConfig.PrefabHigh[0];
        GameObject go = Instantiate(ResourcesManager.Singleton().LoadGameCarObj(model)) as GameObject;
        go.transform.parent = m_CarPanel.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        OtherTool.SetLayer(go, m_CarPanel.layer);
        // Paint effects are applied from the car's type id and parameter data, so the prefab needs
        // an EffectCarPlant in its children. The slide-in tween restarts for every rebuilt car.
        go.GetComponentInChildren<EffectCarPlant>().InitWithConfig(m_CurrentCar.m_CarConfig.TypeId, m_CurrentCar.m_CarParmmeter.m_Data, false);
        m_TweenPos.ResetToBeginning();
        m_TweenPos.PlayForward();
    }
    private void OnClickReturn()
    {
        LogManager.Log("返回");
        // While a scene is downloading, the tip offers cancel or confirm, and confirm runs
        // CancelDownloadScene. Otherwise the racing interface is shown.
        if (IsDownloadingScene())
        {
            //提示玩家当前正在下载场景
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("UITIP_SCENE_SCENE_IS_DOWNLOADING"), new string[] { UITipButtonType.S_NoAction + UITipButtonFontColor.S_NoAction + Localization.Get("UITIP_CANCEL"),
                                                                                                                         UITipButtonType.S_WithAction + UITipButtonFontColor.S_WithAction + Localization.Get("UITIP_SUBMIT") }, null, CancelDownloadScene, null, true, true));
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICarTeamChallengeRacingInterface");
        }
    }
    #region 新手引导

    private void showGuide()
    {
    }
    #endregion
}
