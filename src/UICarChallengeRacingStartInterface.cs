/*
 * Sets up the pre-race screen for a car challenge, then sends the requests that start it. ShowUI
 * receives a CarChallengeRacingStartInfo, loads the level data for its race id and builds the
 * chosen car's model and attribute pane. InitControl, run from Start, reads that level data to
 * fill the labels and the reward buttons. The start button sends a transfer request with the car,
 * slot and target. The transfer reply either caches the returned car data or closes the screen.
 * The enter-scene reply then starts level initialisation with the same target and slot, and opens
 * the in-race UIs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.scene;
using zenvodor;

public class UICarChallengeRacingStartInterface : UIRaceStartBase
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

    public AudioClip hideMoreAudio;
    public AudioClip showMoreAudio;

    public GameObject m_NextButton;
    public GameObject m_PreButton;

    private UIPlaySound playSound;

    /// <summary>
    /// Shared by several methods: InitControl overwrites it twice and ShowRewardItemInfo once more,
    /// so it holds whichever lookup ran last.
    /// </summary>
    private ItemConfigInfo itemInfo;
	/// <summary>
	/// Null until ShowUI finds the car in the car port or OnHandleInitLevelFinish takes the port's
	/// current car; InitCarMesh and OnClickShowModify read its config and parameters.
	/// </summary>
	private UICarPortCar m_CurrentCar = null;

    public uint times;
    /// <summary>
    /// Tracks whether the target panel is open; InitControl and ShowTarget use it to choose which
    /// clip playSound holds.
    /// </summary>
    private bool isShow = false;
    private RaceDataInfo raceData;
    /// <summary>
    /// Assigned only by ShowUI when its argument is not null; the start, enter-scene and return
    /// handlers read its car id and target info.
    /// </summary>
    private CarChallengeRacingStartInfo startInfo;
    private int minWidth = 150;
    private int maxWidth = 2010;

    /// <summary>
    /// Each handler registered here is removed in OnDisable with the same id and delegate, so a
    /// disabled screen gets no start clicks, level-init notices or transfer replies.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        RegistFunctionWithButtonID(ButtonID.UICareerRacingPreparation.StartButton, StartGameButtonOnClick);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_TRANSFER_RESULT, OnHandleRepTransferResult);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        UnRegistFunctionWithButtonID(ButtonID.UICareerRacingPreparation.StartButton, StartGameButtonOnClick);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleInitLevelFinish);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_TRANSFER_RESULT, OnHandleRepTransferResult);
    }
    protected override void Start()
    {
        base.Start();
        // Button messages are bound in Awake and again 0.6 seconds later; Invoke finds
        // WaitInitButton by its string name, so renaming the method silently stops the delayed
        // call.
        Invoke("WaitInitButton", 0.6f);
        InitControl();
        LogManager.Log("m_RacingID:" + (byte)m_RacingID);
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

		// The race entry is fetched with the fixed id 12 and MainType.None; only its Name is used,
		// for m_RaceLabel.
		raceData = DataConfigRace.Singleton().GetTargetRace(12, MainType.None);

        playSound = showTargetButton.GetComponent<UIPlaySound>();
        // isShow is false on first setup, so the show clip is chosen; this keeps the clip in step
        // with the state ShowTarget toggles.
        if (isShow)
        {
            playSound.audioClip = hideMoreAudio;
        }
        else
        {
            playSound.audioClip = showMoreAudio;
        }

        //等级开放
        m_FleetSkillHint.text = string.Empty;


        //初始化UI文字显示
        tipLabel.text = Localization.Get("RACE_CAREER_TIPS1");

        m_RaceNameLabel.text = currentLevelData.Name;
        m_RaceLabel.text = raceData.Name;

		//关卡目标标志显示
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


        //金币奖励
        if (DataConfigGame.TargetReward == 0)
        {
            rewardButton_1.SetActive(false);
        }
        else
        {
            uint gold = 0;
            for (int i = 0; i < currentLevelData.RewardResource_Value.Length; i++)
            {
                gold += currentLevelData.RewardResource_Value[i];
            }
            introLabel_1.text = string.Format(Localization.Get("UICarChallenge1"), gold < 100000 ? gold.ToString() : (gold / 10000.0f) + Localization.Get("TXT_24"));
            // Even with a reward configured, a total of zero hides the button.
            if (gold == 0)
            {
                rewardButton_1.SetActive(false);
            }
        }

        //添加外部道具奖励
        itemInfo = DataConfigItem.Singleton().getItemConfigInfo(currentLevelData.ExRW_ID);
        if (itemInfo != null)
        {
            Texture texture = itemInfo.mainTexture;
            rewardTexture_2.mainTexture = texture;
            rewardTexture_2.MakePixelPerfect();
        }
        else
        {
            rewardButton_2.SetActive(false);
        }

        //添加第一次奖励道具显示
        itemInfo = DataConfigItem.Singleton().getItemConfigInfo(currentLevelData.Reward_Intro[0]);
        if (itemInfo != null)
        {
            Texture texture = itemInfo.mainTexture;
            rewardTexture_3.mainTexture = texture;
            rewardTexture_3.MakePixelPerfect();
        }
        else
        {
            rewardButton_3.SetActive(false);
        }

        //重新调整奖励按钮位置
        int count = 0;
        //美元奖励
        if (rewardButton_1.activeSelf)
        {
            rewardButton_1.transform.localPosition = new Vector3((170), -589, 0);
            count++;
        }
        //外部道具奖励
        if (rewardButton_2.activeSelf)
        {
            rewardButton_2.transform.localPosition = new Vector3(170 + 300 * count, -589, 0);
            count++;
        }
        //特殊道具奖励
        if (rewardButton_3.activeSelf)
        {
            rewardButton_3.transform.localPosition = new Vector3(170 + 300 * count, -589, 0);
        }

        //显示道具信息
        UIEventListener.Get(rewardButton_1).onClick = ShowRewardItemInfo;
        UIEventListener.Get(rewardButton_2).onClick = ShowRewardItemInfo;
        UIEventListener.Get(rewardButton_3).onClick = ShowRewardItemInfo;

		//显示车辆改造细节界面
        UIEventListener.Get(m_ModifyButton).onClick = OnClickShowModify;

		// ShowUI deactivates both of these buttons.
		UIEventListener.Get(m_NextButton).onClick = OnClickSwitchCarButton;
		UIEventListener.Get(m_PreButton).onClick = OnClickSwitchCarButton;
	}

	private void OnClickSwitchCarButton(GameObject arg)
	{
	}

    /// <summary>
    /// When the CarrerAIPosWithVIP flag is set, start positions come from GetAIStartPos instead of
    /// the base rule.
    /// </summary>
    protected override int GetStartPos(int Current, int PlayerPos)
    {
        if (DataConfigGame.CarrerAIPosWithVIP) return GetAIStartPos(Current, PlayerPos);
        return base.GetStartPos(Current, PlayerPos);
    }

    private void OnClickShowModify(GameObject arg)
    {
        // A zero Update[0] means no lock. Otherwise the modify screen stays closed while
        // HadPlayedEle reports level Update[0] not cleared at Update[1]. A tip is shown instead,
        // with {0} set to that star count and {1} to the level's ExType.
        if (DataConfigGame.Update[0] != 0 && !DataUserManager.Singleton().GetUserInstance().HadPlayedEle(DataConfigGame.Update[0], (uint)DataConfigGame.Update[1]))
        {
            LogManager.Log("生涯赛第" + DataConfigGame.Update[0] + "关没有" + DataConfigGame.Update[1] + "星通关！");
            string text = Localization.Get("UITIP_SYSTEMLOCK_CONDITION");
            text = text.Replace("{0}", DataConfigGame.Update[1].ToString());
            text = text.Replace("{1}", DataConfigLevel.Singleton().GetLevelInfoByID(DataConfigGame.Update[0]).ExType.ToString());
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), text, new string[] { Localization.Get("UITIP_SUBMIT") }, null, null, null, true, true));
            return;
        }
        // Opens the upgrade screen with the current car's parameter object as its argument.
        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.UIName = "UIUpdateCarInterface";
		showInfo.pSender = m_CurrentCar.m_CarParmmeter;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
    }

    void MoveControl()
    {
        // The target x and the duration are multiplied by scale_x in place, so each further call
        // compounds the scaling.
        tweenPos.to = new Vector3(tweenPos.to.x * scale_x, tweenPos.to.y, tweenPos.to.z);
        tweenPos.duration *= scale_x;
        tweenPos.PlayForward();
    }

    public void BgTextureColorChange()
    {
        // Both tweens restart from their first frame, so repeated calls replay the full move and
        // colour change.
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();

        tweenColor.ResetToBeginning();
        tweenColor.PlayForward();
    }

    //显示道具详情界面接口
    private void ShowRewardItemInfo(GameObject arg)
    {
        uint id = 0;
        // Buttons are matched by name, so the three must have distinct names; any sender that
        // matches neither of the first two is treated as the third reward. The gold button opens
        // the item whose id is TargetReward.
        if (arg.name == rewardButton_1.name)
        {
            //金币界面
            id = DataConfigGame.TargetReward;
        }
        else if (arg.name == rewardButton_2.name)
        {
            id = currentLevelData.ExRW_ID;
        }
        else
        {
            id = currentLevelData.Reward_Intro[0];
        }

        itemInfo = DataConfigItem.Singleton().getItemConfigInfo(id);

        ShowUIInfo showinfo = new ShowUIInfo();
        showinfo.UIName = "UIItemInfoBox";
        showinfo.pSender = itemInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showinfo);
    }

    private void ShowTarget(GameObject arg)
    {
        // Each call flips the panel: if it is open, the rotation plays forward and the panel is
        // marked closed; otherwise the rotation plays in reverse. The clip is then set so the next
        // click's sound matches the new state.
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
        // After the base reset, the career rank info for this race is fetched again with the flag
        // true. OnHandleRankListInstance uses false.
        ks = m_UserInstance.GetRankInfo(m_RacingID, CompetitionType.eCAREER_COMPETITION, true);
        return null;
    }

    protected override object OnHandleRankListInstance(object pSender)
    {
        zenvodor.protocol.ss2c.RepFriendCompDataList datalist = pSender as zenvodor.protocol.ss2c.RepFriendCompDataList;
        // Rows are rebuilt only for a career-type list flagged finished (is_finish 1); other lists
        // are ignored.
        if (datalist.data_type == CompetitionType.eCAREER_COMPETITION && datalist.is_finish == 1)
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

    void ShowRankItem(List<RankItemInfo> ranks)
    {
        // Old rows are removed with DestroyImmediate, from last to first so child indexes stay
        // valid, and are gone before the new rows are added and Reposition runs.
        for (int i = uiGrid_Week.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(uiGrid_Week.transform.GetChild(i).gameObject);
        }

        // At most five rows are built. A null entry is skipped but still uses its index, so the
        // item indexes passed to CreateNewItem can have gaps.
        for (int i = 0; i < 5 && i < ranks.Count; i++)
        {
            if (ranks[i] == null) { continue; }
            GameObject child = CreateNewItem(m_RangingItemPrefab, (uint)i, uiGrid_Week.transform);
            child.GetComponent<UIPlayerInfo>().ShowRankInfo(ranks[i], currentLevelData);
        }

        uiGrid_Week.Reposition();
    }

	/// <summary>
	/// Falls back to the car port's current car only when ShowUI found no car, so the model and
	/// attributes are built at most once on this path.
	/// </summary>
	private object OnHandleInitLevelFinish(object pSender)
	{
		//初始化车辆信息
		if (m_CurrentCar == null)
		{
			m_CurrentCar = m_CarPort.GetCurrentCar();
			//初始化车辆模型
			InitCarMesh();
			//初始化属性界面
			InitCarAttribute(m_CurrentCar.m_CarParmmeter);
		}
		return null;
	}

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        // The car camera's layer is set before the null check, so it changes even when no start
        // info is passed.
        OtherTool.SetLayer(m_CarCamera, LayerMask.NameToLayer("Car"));

        if (pSender == null)
        {
            return;
        }
        // The argument must be a CarChallengeRacingStartInfo; the explicit cast throws for any
        // other type.
        startInfo = (CarChallengeRacingStartInfo)pSender;
        m_RacingID = startInfo.raceId;
        currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
        // StartGameButtonOnClick sends carIDs[0] as the car type id.
        carIDs.Add(startInfo.carId);
        if (m_CarPort != null)
        {
            m_CurrentCar = m_CarPort.GetPortWithCarID(startInfo.carId);
		}
        if (m_CurrentCar != null)
        {
            InitCarMesh();
            InitCarAttribute(m_CurrentCar.m_CarParmmeter);
        }

        m_PreButton.SetActive(false);
        m_NextButton.SetActive(false);
    }

    private object OnHandleRepTransferResult(object pSender)
    {
        RepComTransferResult msg = pSender as RepComTransferResult;
        // On success with a non-zero char_idx, the reply's car info, car-girl data, paint, suit
        // paint and avatar index are cached. On failure the screen sends a hide event with its own
        // name.
        if (msg.is_success == ErrorType.eCHALL_SUCCESS)
        {
            if (msg.car_info.char_idx != 0)
            {
                carChallengeInfoDB = msg.car_info;
                binLookCarGirlData = msg.bin_look_car_girl_data;
                mCacheCarPaintInfo = msg.mColorInfo;
                WholePaint = msg.suit_paint;
                PicID = msg.avatar_idx;
            }
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
        }
        return null;
    }

    protected object StartGameButtonOnClick(object arg)
    {
        LogManager.Log("开始游戏！");
        SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame");
        // With fewer than 1 physical point, the handler goes to buy power and sends no transfer
        // request.
        if (userManager.GetUserInfo().PhysicalCount < 1)
        {
            GoToBuyPhysical(0, null);
            return null;
        }
		girls = CarGirlDataManager.Singleton().GetUseGirlList();

        ReqTransfer normal = new ReqTransfer();
        normal.dst_scene_type_idx = currentLevelData.ID;
        zenvodor.app.scene.CarChallenge challeCondition = new zenvodor.app.scene.CarChallenge();
        // The target char id becomes 0 when the target has no mEle. The same id and slot are sent
        // again at level init in OnHandleRepEnterSceneBase.
        uint CarCharID = (uint)(startInfo.TargetInfo.mEle == null ? 0 : startInfo.TargetInfo.mEle.char_id);
        uint Slot = startInfo.TargetInfo.m_SlotID;
        challeCondition.car_tid = carIDs[0];
        challeCondition.slot_id = Slot;
        challeCondition.target_id = CarCharID;
        normal.condition.m_InnerUnion.carChallenge = challeCondition;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, normal);
        // The start button is disabled once the request is sent, so repeated clicks send no second
        // request; nothing in this class enables it again.
        startButton.SetEnable(false);
        return null;
    }

    void GoToBuyPhysical(int index, object vObj)
    {
        // Only index 0 triggers a power purchase.
        if (index == 0)
        {
            ReqBuyPower();
        }
    }

    protected override object OnHandleRepEnterSceneBase(object arg)
    {
        EnterScene netMsg = arg as EnterScene;

        //断线重连不发送
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            if (NetReLoginFlow.Singleton().m_LastSceneId == 0 || NetReLoginFlow.Singleton().m_LastCacheSceneId == GlobalCacheValueManager.MainUISceneId)
            {
                return null;
            }
        }

        if (CarGirlDataManager.Singleton() == null)
        {
            LogManager.LogError("CarGirlDataManager.Singleton is null!");
        }
        // The girl use count is cut once for every entry that passes the relogin check, including
        // devil and guide levels.
        CarGirlDataManager.Singleton().CutDownGirlUseCount();

        if (currentLevelData == null)
        {
           LogManager.LogError("currentLevelData is null!");
        }

        // Devil and guide levels get no level initialisation from here. Others get Parm set to the
        // target char id and Parm_B to the slot, then the main game UI opens. Car-challenge levels
        // also get the pre-start UI.
        if (currentLevelData.MainType != CompetitionType.TYPE_DEVIL && currentLevelData.MainType != CompetitionType.TYPE_GUIDE)
        {
            //插入关卡数据
            DataLevelSendInfo info = GetLevelSendInfo();
            if (info == null)
            {
                LogManager.LogError("DataLevelSendInfo is null!");
                return null;
            }

            uint CarCharID = (uint)(startInfo.TargetInfo.mEle == null ? 0 : startInfo.TargetInfo.mEle.char_id);
            uint Slot = startInfo.TargetInfo.m_SlotID;
            info.Parm = CarCharID;
            info.Parm_B = Slot;

            //发送关卡初始化
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, info);

            //显示时间底框底框
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame");
			if(currentLevelData.MainType == CompetitionType.eCAR_CHALLENGE_COMPETITION)
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_Pre_Start");
			}
        }
        return null;
    }


	private void InitCarAttribute(GameCarParameter m_CarParmmeter)
	{
		// Null parameters leave the attribute pane as it was.
		if (m_CarParmmeter == null)
		{
			return;
		}
        m_carAttPane.InitCarAttribute(m_CarParmmeter);
    }

	private void InitCarMesh()
	{

		//调取相应的车辆模型
		if (m_CarPanel.transform.childCount != 0)
		{
			for (int i = m_CarPanel.transform.childCount - 1; i >= 0; i--)
			{
				Destroy(m_CarPanel.transform.GetChild(i).gameObject);
			}
		}
		// The first high-detail prefab path is used. The instance is reset to the panel's origin
		// with unit scale and given the panel's layer, and its paint effect is set up from the
		// car's type id and data. The entry tween then replays.
		string carMeshPath = m_CurrentCar.m_CarConfig.PrefabHigh[0];
		GameObject carMesh;

		carMesh = (GameObject)Instantiate(ResourcesManager.Singleton().LoadGameCarObj(carMeshPath, true));
		carMesh.transform.parent = m_CarPanel.transform;
		carMesh.transform.localPosition = Vector3.zero;
		carMesh.transform.localEulerAngles = Vector3.zero;
		carMesh.transform.localScale = Vector3.one;
		OtherTool.SetLayer(carMesh, m_CarPanel.layer);
		carMesh.GetComponentInChildren<EffectCarPlant>().InitWithConfig(m_CurrentCar.m_CarConfig.TypeId, m_CurrentCar.m_CarParmmeter.m_Data, false);
		m_TweenPos.ResetToBeginning();
		m_TweenPos.PlayForward();
	}



    #region 按钮事件
    /// <summary>
    /// 返回按钮按下事件
    /// </summary>
    private void OnClickReturn()
    {
        LogManager.Log("返回");

        // While a scene is downloading, a tip offers cancel and submit; only submit runs
        // CancelDownloadScene, and the screen stays open.
        if (IsDownloadingScene())
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                Localization.Get("UITIP_SCENE_SCENE_IS_DOWNLOADING"), new string[] { 
                    UITipButtonType.S_NoAction + UITipButtonFontColor.S_NoAction + Localization.Get("UITIP_CANCEL"),
                    UITipButtonType.S_WithAction + UITipButtonFontColor.S_WithAction + Localization.Get("UITIP_SUBMIT") }, null, CancelDownloadScene,null,true,true));
            return;
        }

        // Otherwise the parking screen opens with this challenge's car id.
        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.UIName = "UICarChallengeParkingInterface";
        showInfo.pSender = startInfo.carId;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
    }
    #endregion

    void showGuide()
    {
    }
}
