/// <summary>
/// Runs the pre-race screen for a big league competition: it shows the stage, its entry cost and
/// reward, a preview of the assigned car, a rank list and the player's own scores, and it gates and
/// starts the race. ShowUI stores the competition element and loads its level config into
/// clientCompetitionEle and currentLevelData; Start then reads both to fill the cost panel, labels
/// and rank list, so ShowUI must run first. OnEnable registers event handlers that refresh labels,
/// the list and the ticket count as server replies arrive. The start button runs a chain of checks
/// and then either requests the scene transfer or asks the player to use or buy a ticket.
/// GetLevelSendInfo packs the player car and position-scaled NPC stats into the race setup.
/// </summary>
public class UIBigLeagueRacingStartInterface : UIRaceStartBase
{
	public UnityEngine.GameObject m_RewardButton;

	public UIButton m_StartButton;

	public UIButton m_PreRankButton;

	public UILabel m_NameLabel;

	public UILabel m_RewardLabel;

	public UILabel m_PreRankButtonLabel;

	public UILabel m_MyRankLabel;

	public UILabel m_MyBestScoreLabel;

	public UILabel m_BestScoreLabel;

	public UILabel m_ButtonLabel;

	public UnityEngine.GameObject m_DiamondSprite;

	public UnityEngine.GameObject m_CoinSprite;

	public UILabel m_CostLabel;

	public UnityEngine.GameObject m_IntroLabel;

	public UILabel m_CarName;

	public UIGrid uiGrid;

	public UIScrollView scrollView;

	public UnityEngine.Object m_RangingItemPrefab;

	public LoopUIScrollView loopScrollView;

	public UILabel m_roadLabel;

	public UILabel m_roadNameLabel;

	public UITexture m_roadIcon;

	public UILabel m_timeLabel;

	public UILabel m_timeNameLabel;

	public UnityEngine.GameObject m_bottomObj;

	public UILabel m_itemLabel;

	public UICarAttrPane m_carAttPane;

	public UnityEngine.GameObject m_CarPanel;

	public UnityEngine.GameObject m_CarCamera;

	public TweenPosition_Extern m_TweenPos;

	/// <summary>
	/// Copied from clientCompetitionEle.times in ShowUI and OnHandleUpdateInstance; the labels and
	/// checks below read clientCompetitionEle.times directly.
	/// </summary>
	private uint times;

	/// <summary>
	/// Set by InitCostPanel. IsEnoughMoney treats 0 as free, 3 as diamonds and 4 as coins; any
	/// other non-zero value shows the coin icon but fails the money check.
	/// </summary>
	private uint m_CurrentCostType;

	/// <summary>
	/// Fee picked from EntryFee_Value2 by the current play count, so it can change after each race.
	/// </summary>
	private uint m_CurrentLevelEntryfee;

	private uint m_CurrentSelectCarID;

	private System.Collections.Generic.List<zenvodor.app.scene.ClientCompetitionEle> bigRewardData;

	/// <summary>
	/// Number of pooled rank rows built once in CreateList; LoopUIScrollView recycles them however
	/// many rank entries exist.
	/// </summary>
	private uint MAX_LIST_COUNT = 20u;

	protected override void Awake()
	{
		base.Awake();
		this.InitButtonMessage(base.transform);
		// The pooled rows must exist before the scroll view is given its callbacks, because both
		// callbacks fill those rows.
		this.CreateList();
		this.loopScrollView.SetDelegate(new LoopUIScrollView.OnItemChange(this.OnItemChange), null, new LoopUIScrollView.OnItemUpdate(this.OnItemUpdate));
	}

	protected override void Start()
	{
		base.Start();
		// Dereferences clientCompetitionEle and currentLevelData, so ShowUI must have set both
		// before Start.
		this.InitCostPanel();
		this.InitControl();
		this.currentRankInfo = this.m_UserInstance.GetRankInfo(0u, zenvodor.app.scene.CompetitionType.eBIG_LEAGUE, true);
		// Chosen by whether the user already has a positive rank in the list; setButtonLabel below
		// replaces this text in the same call.
		this.m_ButtonLabel.text = (this.currentRankInfo != null && this.currentRankInfo.GetRankWithID(DataUserManager.Singleton().GetUserInfo().ID) > 0) ? Localization.Get("ENTER_GAME_AGAIN", true) : Localization.Get("ENTER_GAME_FIRST", true);
		this.InitList();
		this.InitMyselfScoreInfo();
		this.setButtonLabel();
		// Fills the ticket label once at start; the item events registered in OnEnable keep it
		// current afterwards.
		this.onItemNumChange(null);
		// Click handlers are assigned in Start rather than OnEnable, so they are set once and
		// survive disable and enable.
		UIEventListener.Get(this.m_StartButton.gameObject).onClick = new UIEventListener.VoidDelegate(this.StartGameButtonOnClick);
		UIEventListener.Get(this.m_RewardButton).onClick = new UIEventListener.VoidDelegate(this.RaceRewardButtonOnClick);
		UIEventListener.Get(this.m_PreRankButton.gameObject).onClick = new UIEventListener.VoidDelegate(this.PreRankButtonOnClick);
	}

	private void Update()
	{
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		base.RegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, new RegistFunction(this.OnHandleUpdateInstance));
		base.RegistListen(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK, new RegistFunction(this.OnHandleRepRankList));
		base.RegistListen(GameEvent.EventItem.UPDATE_ITEM_COUNT, new RegistFunction(this.onItemNumChange));
		base.RegistListen(GameEvent.EventItem.ADD_ITEM, new RegistFunction(this.onItemNumChange));
		base.RegistListen(GameEvent.EventItem.DEL_ITEM, new RegistFunction(this.onItemNumChange));
		base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_TIMES_UPDATE, new RegistFunction(this.onJointimeChange));
		// Two character-field change events, at offsets 102 and 103, both lead to the delayed
		// button-label refresh.
		base.RegistListen(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 102u, new RegistFunction(this.onJointimeChange));
		base.RegistListen(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 103u, new RegistFunction(this.onJointimeChange));
		base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, new RegistFunction(this.OnHandleActivityStatusUpdate));
		base.RegistListen(GameEvent.WebEvent.kMSGIDX_REP_ACTIVITY_OPEN_INIT_LIST, new RegistFunction(this.OnHandleActivityStatusUpdate));
		// Runs on every enable, so a screen opened while the activity is closed sends the player
		// away at once.
		this.handleActivityOpen();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		base.UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_GLOBAL_INSTANCE, new RegistFunction(this.OnHandleUpdateInstance));
		base.UnRegistListen(GameEvent.EventItem.UPDATE_ITEM_COUNT, new RegistFunction(this.onItemNumChange));
		base.UnRegistListen(GameEvent.EventItem.ADD_ITEM, new RegistFunction(this.onItemNumChange));
		base.UnRegistListen(GameEvent.EventItem.DEL_ITEM, new RegistFunction(this.onItemNumChange));
		base.UnRegistListen(GameEvent.WebEvent.KMSGIDX_REP_BIG_LEAGUE_RANK, new RegistFunction(this.OnHandleRepRankList));
		base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_COMPETITION_TIMES_UPDATE, new RegistFunction(this.onJointimeChange));
		base.UnRegistListen(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 102u, new RegistFunction(this.onJointimeChange));
		base.UnRegistListen(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 103u, new RegistFunction(this.onJointimeChange));
		base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_NOTICE_ACTIVITY_UPDATE, new RegistFunction(this.OnHandleActivityStatusUpdate));
		base.UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_ACTIVITY_OPEN_INIT_LIST, new RegistFunction(this.OnHandleActivityStatusUpdate));
	}

	private object OnHandleActivityStatusUpdate(object pSender)
	{
		// Invoke finds the method by its name string, so renaming handleActivityOpen silently
		// stops this delayed check.
		base.Invoke("handleActivityOpen", 0.3f);
		return null;
	}

	private void handleActivityOpen()
	{
		// When the activity is closed, the player gets a tip and is sent to the main screen and
		// then to the big league screen.
		if (!DataUserManager.Singleton().GetUserActivity().IsRaceOpen(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_BIG_LEAGUE))
		{
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_CONTROL_3", true), new string[]
			{
				Localization.Get("UITIP_SUBMIT", true)
			}, null, null, null, true, true));
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIBigLeague");
		}
	}

	/// <summary>
	/// Ignores the sender, so any add, delete or count event refreshes the vice-ticket label, even
	/// for unrelated items.
	/// </summary>
	private object onItemNumChange(object pSender)
	{
		DataItemInfo itemInfo = ItemDataManager.Instance.GetItemInfo((int)DataConfigGame.BigLeagueViceTicketID);
		// An owned vice ticket shows its name with the held amount; with none owned, the name
		// comes from item config and the count reads 0.
		if (itemInfo != null)
		{
			this.m_itemLabel.text = itemInfo.itemConfig.Name + "  " + itemInfo.elem.amount;
		}
		else
		{
			ItemConfigInfo itemConfigInfo = DataConfigItem.Singleton().getItemConfigInfo(DataConfigGame.BigLeagueViceTicketID);
			this.m_itemLabel.text = itemConfigInfo.Name + "  0";
		}
		return null;
	}

	private object onJointimeChange(object pSender)
	{
		// Delayed by name through Invoke, like handleActivityOpen, so the method name must stay in
		// step with this string.
		base.Invoke("setButtonLabel", 0.2f);
		return null;
	}

	private void setButtonLabel()
	{
		// Refetches the competition by m_RacingID so the label reflects the latest play count, not
		// the element passed to ShowUI.
		this.clientCompetitionEle = this.m_UserInstance.GetBigLeagueCompetition(this.m_RacingID);
		this.m_timeLabel.text = this.clientCompetitionEle.times + string.Empty;
		// Only times 0 with league_ticket_flag 0 picks RACE_CONTROL_4; for example times 0 with
		// the flag at 1 still shows RACE_CONTROL_5.
		if (this.clientCompetitionEle.times <= 0 && DataUserManager.Singleton().GetUserInfo().league_ticket_flag == 0)
		{
			this.m_ButtonLabel.text = Localization.Get("RACE_CONTROL_4", true);
		}
		else
		{
			this.m_ButtonLabel.text = Localization.Get("RACE_CONTROL_5", true);
		}
	}

	private object OnHandleUpdateInstance(object pSender)
	{
		zenvodor.protocol.ss2c.RepGlobalInstanceList repGlobalInstanceList = (zenvodor.protocol.ss2c.RepGlobalInstanceList)pSender;
		// Replies for other competition types, and partial replies whose is_finish is not 1, are
		// ignored.
		if (repGlobalInstanceList.competition_type != zenvodor.app.scene.CompetitionType.eBIG_LEAGUE)
		{
			return null;
		}
		if (repGlobalInstanceList.is_finish != 1)
		{
			return null;
		}
		LogManager.Log("更新大奖赛关卡数据！");
		this.clientCompetitionEle = this.m_UserInstance.GetBigLeagueCompetition(this.m_RacingID);
		if (this.clientCompetitionEle == null)
		{
			LogManager.LogError("找不到本站的副本信息！");
			return null;
		}
		// The stage id and level config are reloaded from the fresh element, and InitControl
		// redraws the labels from them.
		this.m_RacingID = this.clientCompetitionEle.scene_id;
		this.currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(this.m_RacingID);
		this.times = this.clientCompetitionEle.times;
		this.InitControl();
		this.currentRankInfo = this.m_UserInstance.GetRankInfo(0u, zenvodor.app.scene.CompetitionType.eBIG_LEAGUE, true);
		return null;
	}

	protected override int GetStartPos(int Current, int PlayerPos)
	{
		// A config flag switches NPC grid placement to the base class's AI variant;
		// GetLevelSendInfo calls this for each NPC.
		if (DataConfigGame.BigRewardAIPosWithVIP)
		{
			return base.GetAIStartPos(Current, PlayerPos);
		}
		return base.GetStartPos(Current, PlayerPos);
	}

	private void InitControl()
	{
		if (this.currentLevelData == null)
		{
			LogManager.Log("没有获取到关卡" + this.m_RacingID + "的数据！");
		}
		this.m_NameLabel.text = "[69b2f3]" + Localization.Get("RACE_CONTROL_6", true) + "[-] [ffffff]";
		// Reward values above 100000 go through the RACE_CONTROL_7 format string; for example
		// 150000 is formatted, while 5000 is appended after the RACE_CONTROL_8 text.
		if (this.currentLevelData.RewardResource_Value[0] > 100000u)
		{
			this.m_RewardLabel.text = string.Format(Localization.Get("RACE_CONTROL_7", true), this.currentLevelData.RewardResource_Value[0]);
		}
		else
		{
			this.m_RewardLabel.text = "[dfe192]" + Localization.Get("RACE_CONTROL_8", true) + "：[ffffff]" + this.currentLevelData.RewardResource_Value[0].ToString();
		}
		this.m_timeLabel.text = this.clientCompetitionEle.times + string.Empty;
		UnityEngine.Texture texture = ResourcesManager.Singleton().LoadSmallMapTextureIconInResources(this.currentLevelData.MapPrefab);
		// The road icon changes only when a texture is found, so a failed load leaves the previous
		// image shown.
		if (texture != null)
		{
			this.m_roadIcon.mainTexture = texture;
			this.m_roadIcon.MakePixelPerfect();
		}
		string targetSceneName = DataConfigScene.Singleton().GetTargetSceneName(this.currentLevelData.MapPrefab);
		if (targetSceneName != string.Empty)
		{
			this.m_roadNameLabel.text = targetSceneName;
		}
		else
		{
			this.m_roadNameLabel.text = string.Empty;
		}
	}

	private void InitCostPanel()
	{
		// Clamps the play count to the last fee slot: with 3 fee entries, times 1 uses slot 1 and
		// times 5 uses slot 2, so the last fee repeats. EntryFee_Value2 and EntryFee_Type2 need at
		// least one entry each and the same length.
		int num = (this.clientCompetitionEle.times <= this.currentLevelData.EntryFee_Value2.Length - 1) ? ((int)this.clientCompetitionEle.times) : (this.currentLevelData.EntryFee_Value2.Length - 1);
		this.m_CurrentLevelEntryfee = this.currentLevelData.EntryFee_Value2[num];
		this.m_CurrentCostType = this.currentLevelData.EntryFee_Type2[num];
		// Cost type 0 hides the intro, both currency icons and the cost label; 3 shows the diamond
		// icon and any other value shows the coin icon.
		if (this.m_CurrentCostType == 0u)
		{
			this.m_IntroLabel.SetActive(false);
			this.m_DiamondSprite.SetActive(false);
			this.m_CoinSprite.SetActive(false);
			this.m_CostLabel.gameObject.SetActive(false);
		}
		else if (this.m_CurrentCostType == 3u)
		{
			this.m_DiamondSprite.SetActive(true);
			this.m_CoinSprite.SetActive(false);
		}
		else
		{
			this.m_DiamondSprite.SetActive(false);
			this.m_CoinSprite.SetActive(true);
		}
		// The fee text is written even when the label is hidden, so it is already correct if the
		// label is shown again.
		this.m_CostLabel.text = this.m_CurrentLevelEntryfee.ToString();
	}

	private void InitMyselfScoreInfo()
	{
		uint num = 0u;
		float num2 = 0f;
		// The loop stops at the first entry whose char_idx matches the user, and it does not run
		// when there is no rank info; a rank of 0 then means the user was not found.
		for (int i = 0; this.currentRankInfo != null && i < this.currentRankInfo.m_RankDataList.Count; i++)
		{
			if (this.currentRankInfo.m_RankDataList[i].char_idx == this.m_UserInfo.ID)
			{
				num = this.currentRankInfo.m_RankDataList[i].ranking;
				num2 = (float)System.Math.Round((double)this.currentRankInfo.m_RankDataList[i].score, 3);
				break;
			}
		}
		this.m_MyRankLabel.text = ((num == 0u) ? Localization.Get("RACE_RESULT_45", true) : num.ToString());
		// The personal best comes from param_2 in hundredths, so 12345 shows as 123.45; zero shows
		// the RACE_CONTROL_2 placeholder.
		num2 = (float)this.clientCompetitionEle.param_2 / 100f;
		this.m_MyBestScoreLabel.text = ((num2 == 0f) ? Localization.Get("RACE_CONTROL_2", true) : (num2.ToString() + Localization.Get("RACE_RESULT_4", true)));
		if (this.currentRankInfo != null && this.currentRankInfo.m_RankDataList.Count > 0)
		{
			// The top score defaults to the first rank entry in hundredths, but when
			// m_BigLeagueMaxDistance exists it overrides this.
			num2 = this.currentRankInfo.m_RankDataList[0].score / 100f;
		}
		else
		{
			num2 = 0f;
		}
		if (this.m_UserInstance.m_BigLeagueMaxDistance != null)
		{
			// The competition id indexes m_BigLeagueMaxDistance; an id past the array's end yields
			// 0 and therefore the placeholder text.
			if ((long)this.m_UserInstance.m_BigLeagueMaxDistance.Length > (long)((ulong)this.clientCompetitionEle.id))
			{
				num2 = (float)this.m_UserInstance.m_BigLeagueMaxDistance[this.clientCompetitionEle.id].distance / 100f;
			}
			else
			{
				num2 = 0f;
			}
		}
		this.m_BestScoreLabel.text = ((num2 == 0f) ? Localization.Get("RACE_CONTROL_2", true) : (num2.ToString() + Localization.Get("RACE_RESULT_4", true)));
	}

	private object OnHandleRepRankList(object pSender)
	{
		zenvodor.protocol.ss2c.RepBigLeagueRankList repBigLeagueRankList = pSender as zenvodor.protocol.ss2c.RepBigLeagueRankList;
		// Acts only on the final reply packet, then refetches rank info for levelIndex and
		// rebuilds the list and own scores from it.
		if (repBigLeagueRankList.is_finish == 1)
		{
			this.currentRankInfo = this.m_UserInstance.GetRankInfo((uint)this.levelIndex, zenvodor.app.scene.CompetitionType.eBIG_LEAGUE, false);
			this.InitList();
			this.InitMyselfScoreInfo();
		}
		return null;
	}

	private void ShowRankItem(System.Collections.Generic.List<RankItemInfo> ranks)
	{
		for (int i = this.uiGrid.transform.childCount - 1; i >= 0; i--)
		{
			// DestroyImmediate removes the old rows now, so Reposition below lays out only the new
			// ones.
			UnityEngine.Object.DestroyImmediate(this.uiGrid.transform.GetChild(i).gameObject);
		}
		if (ranks == null)
		{
			return;
		}
		int y = 0;
		for (int j = 0; j < ranks.Count; j++)
		{
			if (ranks[j] != null)
			{
				UnityEngine.GameObject gameObject = base.CreateNewItem(this.m_RangingItemPrefab, (uint)j, this.uiGrid.transform, default(UnityEngine.Vector3), default(UnityEngine.Vector3));
				gameObject.GetComponent<UIBigRewardRankItem>().ShowRankInfo(ranks[j], j, this.GetCurrentRankLevel(ranks[j].ranking));
				if (ranks[j].char_idx == DataUserManager.Singleton().GetUserInfo().ID)
				{
					y = j;
				}
			}
		}
		this.uiGrid.Reposition();
		// With more than 6 rows and the user past index 5, scrolls so the user's row sits five
		// rows below the top; for example index 9 scrolls to 4, otherwise to the top.
		if (ranks.Count > 6 && y > 5)
		{
			y -= 5;
		}
		else
		{
			y = 0;
		}
		this.scrollView.ScrollTo(y, false);
	}

	private uint GetCurrentRankLevel(uint ranking)
	{
		return 0u;
	}

	private void InitCarAttribute()
	{
		GameCarParameter gameCarParameter = new GameCarParameter();
		// Attributes are built from param_1, the car id the competition assigns, not from a car
		// the player picks.
		gameCarParameter.InitWithConfig(this.clientCompetitionEle.param_1, null, 0, 1f, true);
		this.m_carAttPane.InitCarAttribute(gameCarParameter, false);
	}

	private void InitCarMesh()
	{
		if (this.m_CarPanel.transform.childCount != 0)
		{
			for (int i = this.m_CarPanel.transform.childCount - 1; i >= 0; i--)
			{
				// Destroy is deferred to the end of the frame, so the old previews stay under
				// m_CarPanel briefly alongside the new one.
				UnityEngine.Object.Destroy(this.m_CarPanel.transform.GetChild(i).gameObject);
			}
		}
		// A UICarPortCar is attached to a new object under the panel to load the car config; its
		// first high-detail prefab name picks the model to instantiate.
		UICarPortCar uicarPortCar = new UnityEngine.GameObject().AddComponent<UICarPortCar>();
		OtherTool.FixTransformParent(this.m_CarPanel.transform, uicarPortCar.transform);
		uicarPortCar.InitCar(0, this.clientCompetitionEle.param_1, null);
		string sName = uicarPortCar.m_CarConfig.PrefabHigh[0];
		UnityEngine.GameObject gameObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(ResourcesManager.Singleton().LoadGameCarObj(sName, true));
		gameObject.transform.parent = this.m_CarPanel.transform;
		gameObject.transform.localPosition = UnityEngine.Vector3.zero;
		gameObject.transform.localEulerAngles = UnityEngine.Vector3.zero;
		gameObject.transform.localScale = UnityEngine.Vector3.one;
		// The model takes the panel's layer so the car camera, moved to the Car layer in ShowUI,
		// renders it.
		OtherTool.SetLayer(gameObject, this.m_CarPanel.layer);
		gameObject.GetComponentInChildren<EffectCarPlant>().InitWithConfig(uicarPortCar.m_CarConfig.TypeId, null, true);
		// The tween is rewound before playing, so each new preview animates from the start.
		this.m_TweenPos.ResetToBeginning();
		this.m_TweenPos.PlayForward();
	}

	public override void ShowUI(object pSender)
	{
		// A null sender keeps the element from the previous call, so reopening the screen reuses
		// the last competition.
		if (pSender != null)
		{
			this.clientCompetitionEle = (pSender as zenvodor.app.scene.ClientCompetitionEle);
		}
		// The camera layer is set before the null check, so it changes even when the screen then
		// bails out.
		OtherTool.SetLayer(this.m_CarCamera, UnityEngine.LayerMask.NameToLayer("Car"));
		if (this.clientCompetitionEle == null)
		{
			LogManager.LogError("找不到本站的副本信息！");
			return;
		}
		this.levelIndex = (int)this.clientCompetitionEle.id;
		// carIDs is appended to on each call; GetLevelSendInfo reads only its first entry.
		this.carIDs.Add(this.clientCompetitionEle.param_1);
		this.m_RacingID = this.clientCompetitionEle.scene_id;
		this.currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(this.m_RacingID);
		this.times = this.clientCompetitionEle.times;
		this.InitCarMesh();
		this.InitCarAttribute();
		LogManager.Log(string.Concat(new object[]
		{
			"当前关卡ID：",
			this.m_RacingID,
			"|当前选中车辆:",
			this.m_CurrentSelectCarID
		}));
	}

	private void OnClickReturn()
	{
		LogManager.Log("返回");
		base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
	}

	private void StartGameButtonOnClick(UnityEngine.GameObject arg)
	{
		LogManager.Log("开始游戏！");
		SoundManager.Singleton().m_SoundEffect.Play("Button_StartGame", -1f);
		// The checks run in order and each stops at its first failure: level config, activity
		// open, at least 1 stamina, then currency.
		if (this.currentLevelData == null)
		{
			LogManager.LogError("本地关卡配置数据为空！");
			return;
		}
		if (!DataUserManager.Singleton().GetUserActivity().IsRaceOpen(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_BIG_LEAGUE))
		{
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_CONTROL_3", true), new string[]
			{
				Localization.Get("UITIP_SUBMIT", true)
			}, null, null, null, true, true));
			return;
		}
		if (base.userManager.GetUserInfo().PhysicalCount < 1f)
		{
			// Passing index 0 makes GoToBuyPhysical request a power purchase at once, with no
			// confirmation tip.
			this.GoToBuyPhysical(0, null);
			return;
		}
		if (!this.IsEnoughMoney())
		{
			return;
		}
		// A positive play count pays the entry fee through the scene request; the button is
		// disabled first so a second tap cannot send a second request.
		if (this.clientCompetitionEle.times > 0)
		{
			this.m_StartButton.SetEnable(false);
			base.ReqTransferScene();
		}
		else
		{
			// With a zero count and league_ticket_flag 0, an owned main ticket is offered first;
			// otherwise a missing vice ticket leads to a purchase tip, and an owned one to a use
			// tip.
			if (DataUserManager.Singleton().GetUserInfo().league_ticket_flag == 0)
			{
				DataItemInfo itemInfo = ItemDataManager.Instance.GetItemInfo((int)DataConfigGame.BigLeagueTicketID);
				if (itemInfo != null)
				{
					base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_CONTROL_9", true), new string[]
					{
						Localization.Get("UITIP_SUBMIT", true)
					}, null, new UITipShowInfo.TipButtonClickCallBack(this.OnUITipButtonClicked2), null, true, true));
					return;
				}
			}
			DataItemInfo itemInfo2 = ItemDataManager.Instance.GetItemInfo((int)DataConfigGame.BigLeagueViceTicketID);
			if (itemInfo2 == null)
			{
				base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_BIGREWARD1", true), new string[]
				{
					Localization.Get("COMMON_BUY", true)
				}, null, new UITipShowInfo.TipButtonClickCallBack(this.OnUITipButtonClicked3), null, true, true));
				return;
			}
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_CONTROL_10", true), new string[]
			{
				Localization.Get("UITIP_SUBMIT", true)
			}, null, new UITipShowInfo.TipButtonClickCallBack(this.OnUITipButtonClicked1), null, true, true));
		}
	}

	private void OnUITipButtonClicked3(int index, object vObj)
	{
		LogManager.Log("点击了按钮" + index);
		// Index 0 is the tip's only button, the COMMON_BUY one, which starts a payment for the
		// extra-ticket shop entry.
		if (index == 0)
		{
			PayDataManager.Instance.Pay(DataConfigGame.BigLeagueExtraTicketShopID);
		}
	}

	private void OnUITipButtonClicked1(int index, object vObj)
	{
		LogManager.Log("点击了按钮" + index);
		if (index == 0)
		{
			// The item is looked up again on click, because the player may have used or lost it
			// while the tip was open.
			DataItemInfo itemInfo = ItemDataManager.Instance.GetItemInfo((int)DataConfigGame.BigLeagueViceTicketID);
			if (itemInfo != null)
			{
				ItemDataManager.Instance.ReqUseItem(itemInfo, 1, true);
			}
		}
	}

	private void OnUITipButtonClicked2(int index, object vObj)
	{
		LogManager.Log("点击了按钮" + index);
		if (index == 0)
		{
			// Uses one main ticket; the reply events then refresh the labels through
			// onJointimeChange and onItemNumChange.
			DataItemInfo itemInfo = ItemDataManager.Instance.GetItemInfo((int)DataConfigGame.BigLeagueTicketID);
			if (itemInfo != null)
			{
				ItemDataManager.Instance.ReqUseItem(itemInfo, 1, true);
			}
		}
	}

	private void StartGame(int index, object vObj)
	{
		if (index == 0)
		{
			LogManager.Log("参赛！");
			base.ReqTransferScene();
			this.m_StartButton.SetEnable(false);
		}
	}

	private void GoToBuyPhysical(int index, object vObj)
	{
		if (index == 0)
		{
			base.ReqBuyPower();
		}
	}

	protected override object OnHandleRepEnterSceneBase(object arg)
	{
		LogManager.Log("更新已玩次数！");
		base.OnHandleRepEnterSceneBase(arg);
		// The server-side play count is advanced only on the paid path, when times is positive,
		// not after a ticket entry.
		if (this.m_UserInstance != null && this.clientCompetitionEle != null && this.clientCompetitionEle.times > 0)
		{
			this.m_UserInstance.UpdateBigLeagueCompitionTimes(zenvodor.app.scene.CompetitionType.eBIG_LEAGUE, this.m_RacingID);
		}
		return null;
	}

	protected override DataLevelSendInfo GetLevelSendInfo()
	{
		DataLevelSendInfo result;
		try
		{
			DataLevelSendInfo dataLevelSendInfo = new DataLevelSendInfo();
			dataLevelSendInfo.ID = this.currentLevelData.ID;
			dataLevelSendInfo.MainType = (uint)this.currentLevelData.MainType;
			dataLevelSendInfo.MapPrefab = this.currentLevelData.MapPrefab.ToString();
			// Missing match parameters fall back to 2 laps and a 600 time limit.
			dataLevelSendInfo.LimitLap = ((this.currentLevelData.MatchParam_Value.Length >= 2) ? this.currentLevelData.MatchParam_Value[1] : 2u);
			dataLevelSendInfo.LimitTime = (float)((this.currentLevelData.MatchParam_Value.Length >= 1) ? this.currentLevelData.MatchParam_Value[0] : 600u);
			dataLevelSendInfo.IsCouldOverTake = false;
			dataLevelSendInfo.IsSupple = this.currentLevelData.PathDirector;
			dataLevelSendInfo.FixRotateCarFactor = this.currentLevelData.PathDirectorFix;
			dataLevelSendInfo.levelIndex = this.levelIndex;
			dataLevelSendInfo.level = this.currentInstanceLevel;
			dataLevelSendInfo.maxDistance = this.param;
			dataLevelSendInfo.mMainCharacterInfo.Add(new DataLevelCarSendInfo());
			dataLevelSendInfo.mMainCharacterInfo[0].CarID = this.carIDs[0];
			System.Collections.Generic.List<uint> list = new System.Collections.Generic.List<uint>();
			// Looks up the assigned car's units for slots 1 to 5 and keeps only those found;
			// without any, UnitInfo stays unset.
			for (uint num = 0u; num < 5u; num += 1u)
			{
				DataConfigMainUnitInfo dataConfigMainUnitInfo = DataConfigMainUnit.Singleton().getMainUnitConfigInfo(this.carIDs[0], num + 1u, 0u);
				if (dataConfigMainUnitInfo != null)
				{
					list.Add(dataConfigMainUnitInfo.ID);
				}
			}
			if (list.Count > 0)
			{
				dataLevelSendInfo.mMainCharacterInfo[0].UnitInfo = new DataCarInfo(0uL, this.carIDs[0], 0u, list.ToArray(), new uint[0]);
				dataLevelSendInfo.mMainCharacterInfo[0].UnitInfo.m_SuperSpeedUPTimes = new uint[]
				{
					0u,
					2u
				};
			}
			dataLevelSendInfo.SubType = this.currentLevelData.ExType;
			dataLevelSendInfo.mMainCharacterInfo[0].ControlLevel = 2u;
			dataLevelSendInfo.mMainCharacterInfo[0].DriveLevel = 3u;
			dataLevelSendInfo.mMainCharacterInfo[0].DriftLevel = 3u;
			dataLevelSendInfo.mMainCharacterInfo[0].No2Level_2 = 5u;
			dataLevelSendInfo.mMainCharacterInfo[0].No2Level_3 = 5u;
			dataLevelSendInfo.mMainCharacterInfo[0].Pos = DataConfigGame.CarrerPlayerPos;
			dataLevelSendInfo.rankInfo = this.currentRankInfo;
			dataLevelSendInfo.mEnemyInfo = new System.Collections.Generic.List<DataLevelEnemySendInfo>();
			// Exponent NPC_Count - 1 - i makes the last NPC full strength and earlier ones weaker;
			// with 3 NPCs, decay 0.1 and acceleration 10, NPCs 0, 1 and 2 get 8.1, 9 and 10.
			// AccelerationDecay uses 1 + decay, so it grows for earlier NPCs instead.
			for (int i = 0; i < (int)this.currentLevelData.NPC_Count; i++)
			{
				DataLevelEnemySendInfo dataLevelEnemySendInfo = new DataLevelEnemySendInfo();
				dataLevelEnemySendInfo.CarID = this.currentLevelData.NPC_Model[UnityEngine.Random.Range(0, this.currentLevelData.NPC_Model.Length)];
				GameCarParameter gameCarParameter = new GameCarParameter();
				// Built from the player's car, units and driver level; its values size the NPCs
				// when AI mode 1 is on and this car is fast enough.
				gameCarParameter.InitWithConfig(dataLevelSendInfo.mMainCharacterInfo[0].CarID, dataLevelSendInfo.mMainCharacterInfo[0].UnitInfo, DataUserManager.Singleton().GetUserInfo().driversLv, 1f, true);
				// Config stats are used unless AI mode is 1 and the player's max speed reaches
				// AI_Mode_Value[2]; then the NPCs copy the player car's stats with the same decay.
				if (this.currentLevelData.AI_Mode != 1 || gameCarParameter.GetMaxSpeed() < this.currentLevelData.AI_Mode_Value[2])
				{
					dataLevelEnemySendInfo.Acceleration = this.currentLevelData.NPC_Acceleration * UnityEngine.Mathf.Pow(1f - this.currentLevelData.NPC_Decay, (float)((long)((ulong)(this.currentLevelData.NPC_Count - 1u)) - (long)i));
					dataLevelEnemySendInfo.AccelerationDecay = this.currentLevelData.NPC_AccelerationDecay * UnityEngine.Mathf.Pow(1f + this.currentLevelData.NPC_Decay, (float)((long)((ulong)(this.currentLevelData.NPC_Count - 1u)) - (long)i));
					// A third match parameter, when present, sets a flat HP for every NPC and
					// overrides the decayed config value.
					dataLevelEnemySendInfo.Hp = ((this.currentLevelData.MatchParam_Value.Length >= 3) ? ((float)this.currentLevelData.MatchParam_Value[2]) : (this.currentLevelData.NPC_Hp * UnityEngine.Mathf.Pow(1f - this.currentLevelData.NPC_Decay, (float)((long)((ulong)(this.currentLevelData.NPC_Count - 1u)) - (long)i))));
					dataLevelEnemySendInfo.N2OMaxSpeedUp = this.currentLevelData.NPC_N2OMaxSpeedUp * UnityEngine.Mathf.Pow(1f - this.currentLevelData.NPC_Decay, (float)((long)((ulong)(this.currentLevelData.NPC_Count - 1u)) - (long)i));
					dataLevelEnemySendInfo.N2O = this.currentLevelData.NPC_N2O;
					dataLevelEnemySendInfo.N2OAccelerationUp = this.currentLevelData.NPC_N2OAccelerationUp;
				}
				else
				{
					dataLevelEnemySendInfo.Acceleration = gameCarParameter.GetAcceleration() * UnityEngine.Mathf.Pow(1f - this.currentLevelData.NPC_Decay, (float)((long)((ulong)(this.currentLevelData.NPC_Count - 1u)) - (long)i));
					dataLevelEnemySendInfo.AccelerationDecay = gameCarParameter.GetAccelerationFactor() * UnityEngine.Mathf.Pow(1f + this.currentLevelData.NPC_Decay, (float)((long)((ulong)(this.currentLevelData.NPC_Count - 1u)) - (long)i));
					dataLevelEnemySendInfo.Hp = ((this.currentLevelData.MatchParam_Value.Length >= 3) ? ((float)this.currentLevelData.MatchParam_Value[2]) : gameCarParameter.GetMaxHP());
					dataLevelEnemySendInfo.N2OMaxSpeedUp = gameCarParameter.GetNo2MaxSpeedUp() * UnityEngine.Mathf.Pow(1f - this.currentLevelData.NPC_Decay, (float)((long)((ulong)(this.currentLevelData.NPC_Count - 1u)) - (long)i));
					dataLevelEnemySendInfo.N2O = gameCarParameter.GetNo2MaxValue();
					dataLevelEnemySendInfo.N2OAccelerationUp = gameCarParameter.GetNo2SpeedUp(0) * UnityEngine.Mathf.Pow(1f - this.currentLevelData.NPC_Decay, (float)((long)((ulong)(this.currentLevelData.NPC_Count - 1u)) - (long)i));
					dataLevelEnemySendInfo.PropertyFactorMin = this.currentLevelData.AI_Mode_Value[0];
					dataLevelEnemySendInfo.PropertyFactorMax = this.currentLevelData.AI_Mode_Value[1];
					dataLevelEnemySendInfo.PropertyFactorTime = this.currentLevelData.AI_Mode_Value[3];
				}
				dataLevelEnemySendInfo.ControlLevel = this.currentLevelData.NPC_React;
				dataLevelEnemySendInfo.DriveLevel = this.currentLevelData.NPC_DriveTec;
				dataLevelEnemySendInfo.DriftLevel = this.currentLevelData.NPC_DriftTec;
				dataLevelEnemySendInfo.OverTakeTimeProbability = this.currentLevelData.NPC_AI[0];
				dataLevelEnemySendInfo.OverTakeMin = this.currentLevelData.NPC_AI[1];
				dataLevelEnemySendInfo.OverTakeMax = this.currentLevelData.NPC_AI[2];
				dataLevelEnemySendInfo.MinNo2Time = this.currentLevelData.NPC_AI[3];
				dataLevelEnemySendInfo.MaxNo2Time = this.currentLevelData.NPC_AI[4];
				dataLevelEnemySendInfo.MinWaitTime = this.currentLevelData.NPC_AI[5];
				dataLevelEnemySendInfo.MaxWaitTime = this.currentLevelData.NPC_AI[6];
				dataLevelEnemySendInfo.OverTakeProbability = this.currentLevelData.NPC_AI[7];
				dataLevelEnemySendInfo.OverTakeSpaceTime = this.currentLevelData.NPC_AI[8];
				dataLevelEnemySendInfo.Pos = this.GetStartPos(i, DataConfigGame.CarrerPlayerPos);
				dataLevelEnemySendInfo.AI_Mode = this.currentLevelData.AI_Mode;
				dataLevelSendInfo.mEnemyInfo.Add(dataLevelEnemySendInfo);
			}
			result = dataLevelSendInfo;
		}
		catch (System.Exception ex)
		{
			// On failure, the first missing car-port or profile object named in these checks is
			// reported by rethrowing with that name and the original exception; if none is
			// missing, null is returned.
			if (this.m_CarPort == null)
			{
				throw new System.Exception("m_CarPort is null!\n" + ex);
			}
			if (this.m_CarPort.GetCurrentCar() == null)
			{
				throw new System.Exception("m_CarPort.GetCurrentCar is null!\n" + ex);
			}
			if (this.m_CarPort.GetCurrentCar().m_CarConfig == null)
			{
				throw new System.Exception("m_CarPort.GetCurrentCar().m_CarConfig is null!\n" + ex);
			}
			if (this.m_CarPort.GetCurrentCar().m_CarParmmeter == null)
			{
				throw new System.Exception("m_CarPort.GetCurrentCar().m_CarParmmeter is null!\n" + ex);
			}
			if (ProfileDataManager.Instance == null)
			{
				throw new System.Exception("ProfileDataManager.Instance is null!\n" + ex);
			}
			return null;
		}
		return result;
	}

	private bool IsEnoughMoney()
	{
		// A zero play count skips the fee, because that path is paid with tickets in
		// StartGameButtonOnClick.
		if (this.clientCompetitionEle.times == 0)
		{
			return true;
		}
		LogManager.Log(string.Concat(new object[]
		{
			"Times:",
			this.clientCompetitionEle.times,
			" Cost:",
			this.m_CurrentLevelEntryfee
		}));
		// Example: cost type 3 with fee 50 and 40 diamonds fails and shows the no-diamond tip;
		// with 60 diamonds it passes.
		if (this.m_CurrentCostType == 0u || (this.m_CurrentCostType == 3u && base.userManager.GetUserInfo().DiamondCount >= this.m_CurrentLevelEntryfee) || (this.m_CurrentCostType == 4u && base.userManager.GetUserInfo().CoinCount >= this.m_CurrentLevelEntryfee))
		{
			return true;
		}
		if (this.m_CurrentCostType == 3u)
		{
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_NODIAMOND", true), new string[]
			{
				Localization.Get("UITIP_SUBMIT", true)
			}, null, new UITipShowInfo.TipButtonClickCallBack(this.GoToShop), 3, true, true));
		}
		else
		{
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("RACE_NOGOLD", true), new string[]
			{
				Localization.Get("UITIP_SUBMIT", true)
			}, null, new UITipShowInfo.TipButtonClickCallBack(this.GoToShop), 4, true, true));
		}
		return false;
	}

	private void PreRankButtonOnClick(UnityEngine.GameObject arg)
	{
		LogManager.Log("上届排行榜");
		base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIBigLeagueTop");
	}

	private void RaceRewardButtonOnClick(UnityEngine.GameObject arg)
	{
		ShowUIInfo showUIInfo = new ShowUIInfo();
		showUIInfo.UIName = "UIBigLeagueTopReward";
		base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
	}

	private bool IsRewardRaceOpen()
	{
		return DataUserManager.Singleton().GetUserActivity().IsRaceOpen(zenvodor.app.activity.ActivityType.ACTIVITY_TYPE_BIG_LEAGUE_SEND_AWARD);
	}

	private void InitList()
	{
		int num = (this.currentRankInfo != null) ? this.currentRankInfo.m_RankDataList.Count : 0;
		this.loopScrollView.Init(true);
		this.loopScrollView.UpdateListItem(num);
		int num2 = (this.currentRankInfo == null) ? 0 : this.currentRankInfo.selfIndex;
		// Starts at the top when there are six rows or fewer or the user is in the first six; when
		// the user is within the last six, starts at num - 6; otherwise at the user's index. For
		// example 30 rows with the user at 27 starts at 24, and with the user at 10 it starts at
		// 10.
		if (num <= 6 || this.currentRankInfo.selfIndex < 6)
		{
			num2 = 0;
		}
		else if (num - 1 - this.currentRankInfo.selfIndex < 6)
		{
			num2 = num - 6;
		}
		// With no rank info, num is 0, so the check above stops before reading selfIndex, and
		// index 0 is used.
		this.loopScrollView.GoToIndex((this.currentRankInfo == null) ? 0 : num2, 0);
	}

	private void CreateList()
	{
		for (int i = 0; i < (long)((ulong)this.MAX_LIST_COUNT); i++)
		{
			UnityEngine.GameObject gameObject = base.CreateNewItem(this.m_RangingItemPrefab, (uint)i, this.uiGrid.transform, default(UnityEngine.Vector3), default(UnityEngine.Vector3));
		}
		this.uiGrid.Reposition();
	}

	private void OnItemChange(UnityEngine.GameObject go)
	{
		UIBigRewardRankItem component = go.GetComponent<UIBigRewardRankItem>();
		this.ShowRankInfo(component);
	}

	private void OnItemUpdate(UnityEngine.GameObject go)
	{
		UIBigRewardRankItem component = go.GetComponent<UIBigRewardRankItem>();
		this.ShowRankInfo(component);
	}

	private void ShowRankInfo(UIBigRewardRankItem item)
	{
		if (item == null)
		{
			return;
		}
		// The data index comes from the row object's name, so pooled rows must be named by their
		// index; a non-numeric name makes int.Parse throw.
		int num = int.Parse(item.name);
		// Rows past the data are hidden; with 12 entries, a row named 15 is deactivated rather
		// than left showing old data.
		if (this.currentRankInfo == null || num >= this.currentRankInfo.m_RankDataList.Count)
		{
			item.gameObject.SetActive(false);
			return;
		}
		item.gameObject.SetActive(true);
		item.ShowRankInfo(this.currentRankInfo.m_RankDataList[num], num, this.GetCurrentRankLevel(this.currentRankInfo.m_RankDataList[num].ranking));
	}
}
