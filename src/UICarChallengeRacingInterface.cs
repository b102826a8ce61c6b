/*
 * Drives the car challenge level list. Start asks the server for a transfer to scene type 3001
 * behind an input mask with a 10 second timeout, and the enter-scene reply reports resources
 * loaded and lifts the mask. The refresh event reloads level data sorted by ExType and lays the
 * items out in pages of four. It also wires the page indicator and centering. A click on an item
 * picks one action from car ownership and the server competition entry: buy the car, a waiting
 * tip, claiming an award, a cooldown tip, an out-of-attempts tip, or opening the parking
 * interface. InitControl must run before InitScrollViewItem, because the latter reads m_LevelData
 * and carPort.
 */
using System;
using System.Collections.Generic;
using zenvodor.app.scene;
using zenvodor.app.shop;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using UnityEngine;

public class UICarChallengeRacingInterface : UIRaceBase
{
	public UnityEngine.Object gridPrefab;

	public UnityEngine.Object itemPrefab;

	public UnityEngine.Object item_AlphaPrefab;

	public GameObject scrollView;

	public UISprite m_DockPanel_1;

	public UISprite m_DockPanel_2;

	public GameObject m_FrontMask;

	public GameObject m_ShowPagePanel;

	/// <summary>
	/// Number of page grids built by the last InitScrollViewItem; used as the indicator's page
	/// count.
	/// </summary>
	private int gridCount;

	/// <summary>
	/// First grid built, so a refresh re-centers on page one.
	/// </summary>
	private GameObject centerOnGrid;

	private UICenterOnChild centerScript;

	private ShowCurrentPagePointsControl showPageScript;

	private DataUserCarPort carPort;

	/// <summary>
	/// Competition entry for the car of the last clicked level, or null.
	/// </summary>
	private ClientCompetitionEle kr;

	/// <summary>
	/// Items per page grid; with 1-based index i, a new grid starts when i % 4 == 1, i.e. at items
	/// 1, 5 and 9.
	/// </summary>
	private int m_ColumnLimit = 4;

	/// <summary>
	/// Stays -2 until ChangePage or OnCenterChanged sets a real page.
	/// </summary>
	private int currentPage = -2;

	/// <summary>
	/// Handlers are only attached while the component is enabled; OnDisable detaches the same four.
	/// </summary>
	private void OnEnable()
	{
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyCarResult);
		RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleRepEnterScene);
		RegistListen(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_AWARD_RESULT, OnHandleGetAwardResult);
		RegistListen(GameEvent.UIEvent.EVENT_UI_REFRESH_CAR_CHALLENGE, OnHandleUpdateInstance);
	}

	private void OnDisable()
	{
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_MARKET_RESULT, OnHandleBuyCarResult);
		UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleRepEnterScene);
		UnRegistListen(GameEvent.WebEvent.kMSGIDX_REP_CAR_CHALLENGE_AWARD_RESULT, OnHandleGetAwardResult);
		UnRegistListen(GameEvent.UIEvent.EVENT_UI_REFRESH_CAR_CHALLENGE, OnHandleUpdateInstance);
	}

	private void Start()
	{
		ReqResourcesLoad();
	}

	private void Update()
	{
	}

	public override void ShowUI(object pSender)
	{
		base.ShowUI(pSender);
		try
		{
			// list[0] fills the second format slot and list[1] is parsed as a level id; any index
			// or parse failure is logged by the catch below instead of propagating.
			if (pSender != null)
			{
				List<string> list = pSender as List<string>;
				if (list != null && list.Count > 0)
				{
					LevelDataInfo levelInfoByID = DataConfigLevel.Singleton().GetLevelInfoByID(uint.Parse(list[1]));
					string arg = string.Format(Localization.Get("RACE_CARCHANLLENGE_BEATED1"), (levelInfoByID != null) ? levelInfoByID.Name : "车主", list[0]);
					UITipShowInfo pSender2 = new UITipShowInfo(Localization.Get("UITIP_HINT"), arg, new string[1]
					{
						Localization.Get("COMMON_KNOW")
					}, null, null, null, boostCloseBtnTween: true, clickTween: true);
					SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, pSender2);
				}
			}
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError(ex);
		}
	}

	private void ReqResourcesLoad()
	{
		// The mask blocks input until the enter-scene reply arrives; the delayed ServerNoResponse
		// lifts it after 10 seconds if none comes, and OnHandleRepEnterScene cancels that call.
		m_FrontMask.SetActive(true);
		ReqTransfer reqTransfer = new ReqTransfer();
		reqTransfer.dst_scene_type_idx = 3001u;
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, reqTransfer);
		Invoke("ServerNoResponse", 10f);
	}

	private void ServerNoResponse()
	{
		// Only hides the mask; the request is not retried.
		if (m_FrontMask.activeSelf)
		{
			m_FrontMask.SetActive(false);
		}
	}

	private void InitControl()
	{
		m_LevelData = DataConfigLevel.Singleton().GetTargetRaceInfo(CompetitionType.eCAR_CHALLENGE_COMPETITION);
		SortLevelItem();
		carPort = DataUserManager.Singleton().GetUserCarPort();
		// Width scales with scale_x and truncates, e.g. 513 * 1.5 = 769.5 becomes 769.
		m_DockPanel_1.SetDimensions((int)(513f * scale_x), 82);
		m_DockPanel_2.SetDimensions((int)(513f * scale_x), 82);
	}

	/// <summary>
	/// Page indicator callback; scroll view children are grids in creation order, so child index
	/// equals page index.
	/// </summary>
	private void ChangePage(int m_Page)
	{
		currentPage = m_Page;
		centerScript.CenterOn(scrollView.transform.GetChild(currentPage));
		centerScript.mSelectIndex = currentPage;
	}

	private object OnHandleRepEnterScene(object pSender)
	{
		// Resources loaded is reported for every enter-scene reply, whatever the destination.
		SceneResLoaded sceneResLoaded = new SceneResLoaded();
		SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, sceneResLoaded);
		EnterScene enterScene = pSender as EnterScene;
		// 1000 is the scene type OnClickReturn requests, so returning closes this UI.
		if (enterScene.location.scene_obj_idx == 1000)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UICarChallengeRacingInterface");
		}
		m_FrontMask.SetActive(false);
		CancelInvoke("ServerNoResponse");
		return null;
	}

	private object OnHandleUpdateInstance(object pSender)
	{
		LogManager.Log("更新车主挑战赛关卡数据！");
		InitControl();
		InitScrollViewItem();
		if (m_ShowPagePanel != null)
		{
			showPageScript = m_ShowPagePanel.GetComponent<ShowCurrentPagePointsControl>();
			// Dot spacing scales with screen width like the dock panels.
			showPageScript.toggleSpan = 85f * scale_x;
			showPageScript.PageCount = gridCount;
			showPageScript.ShowSwitchButton = false;
			showPageScript.ChangePage = ChangePage;
		}
		centerScript = scrollView.GetComponent<UICenterOnChild>();
		centerScript.OnCenterChanged += OnCenterChanged;
		centerScript.Recenter();
		// After a rebuild the view is centered on the first grid, not on the page shown before.
		if (centerOnGrid != null)
		{
			centerScript.CenterOn(centerOnGrid.transform);
		}
		centerScript.mSelectIndex = currentPage;
		return null;
	}

	private object OnHandleBuyCarResult(object pSend)
	{
		ShopHandleResult shopHandleResult = pSend as ShopHandleResult;
		// Three outcomes: success, not enough money, and any other error as a generic failure tip.
		if (shopHandleResult.err_type == ShopError.SHOPERROR_NONE)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_NEWCAR"), Localization.Get("UITIP_HADNEWCAR"), new string[1]
			{
				Localization.Get("UITIP_SUBMIT")
			}, null, null, null, boostCloseBtnTween: true, clickTween: true));
			LogManager.Log("车辆购买成功！");
		}
		else if (shopHandleResult.err_type == ShopError.SHOPERROR_NOT_ENOUGH_MONEY)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_17"), new string[1]
			{
				Localization.Get("UITIP_SUBMIT")
			}, null, null, null, boostCloseBtnTween: true, clickTween: true));
			LogManager.Log("金币或者钻石不足！");
		}
		else
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("SHOP_8"), new string[1]
			{
				Localization.Get("UITIP_SUBMIT")
			}, null, null, null, boostCloseBtnTween: true, clickTween: true));
			LogManager.Log("参数出错，操作失败！");
		}
		return null;
	}

	private void OnCenterChanged(GameObject centerObj)
	{
		if (!(centerObj == null))
		{
			// Relies on each centered grid's name being an integer page index; showPageScript is
			// only set when m_ShowPagePanel exists.
			currentPage = Convert.ToInt32(centerObj.name);
			showPageScript.CurrentPage = currentPage;
		}
	}

	/// <summary>
	/// Full i/j exchange sort giving ascending ExType, e.g. [3,1,2]: i=1 swaps with j=0 to [1,3,2],
	/// i=2 swaps with j=1 to [1,2,3]; O(n²) comparisons.
	/// </summary>
	private void SortLevelItem()
	{
		LevelDataInfo levelDataInfo = default(LevelDataInfo);
		for (int i = 0; i < m_LevelData.Count; i++)
		{
			for (int j = 0; j < m_LevelData.Count; j++)
			{
				if (m_LevelData[i].ExType < m_LevelData[j].ExType)
				{
					levelDataInfo = m_LevelData[i];
					m_LevelData[i] = m_LevelData[j];
					m_LevelData[j] = levelDataInfo;
				}
			}
		}
	}

	private void InitScrollViewItem()
	{
		// With no levels the old items stay on screen untouched.
		if (m_LevelData.Count == 0)
		{
			LogManager.LogError("Waring:NO Level Data!");
			return;
		}
		// Destroying from the last child backward keeps indices valid, and it is done immediately
		// so that child indices refer only to the new grids.
		for (int num = scrollView.transform.childCount - 1; num >= 0; num--)
		{
			UnityEngine.Object.DestroyImmediate(scrollView.transform.GetChild(num).gameObject);
		}
		UIGrid uIGrid = null;
		ClientCompetitionEle clientCompetitionEle = null;
		gridCount = 0;
		// Example: 6 levels build grids at i=1 and i=5, so gridCount is 2 and the second grid
		// holds items 5 and 6.
		for (int i = 1; i <= m_LevelData.Count; i++)
		{
			if (i % m_ColumnLimit == 1)
			{
				uIGrid = CreateNewGrid(gridPrefab, gridCount, scrollView.transform);
				// Hardcoded 4 matches m_ColumnLimit; both must change together.
				uIGrid.maxPerLine = 4;
				uIGrid.repositionNow = true;
				gridCount++;
				if (i == 1)
				{
					centerOnGrid = uIGrid.gameObject;
				}
			}
			// The entry is looked up by the level's unlock car id, not its level id.
			clientCompetitionEle = m_UserInstance.GetSingleCompetitionEleWithID(CompetitionType.eCAR_CHALLENGE_COMPETITION, m_LevelData[i - 1].Unlock_CarsID);
			// LevelButtonOnClick parses the item's name as the level id, so the item must be named
			// from this ID.
			GameObject gameObject = CreateNewItem(itemPrefab, m_LevelData[i - 1].ID, uIGrid.transform);
			RegistNewButtonEvent(gameObject);
			bool getIsOwnCar = carPort.GetIsOwnCar(m_LevelData[i - 1].Unlock_CarsID);
			gameObject.GetComponent<UIShowCarChallengeItemInfo>().ShowRacingInfo(clientCompetitionEle, m_LevelData[i - 1], getIsOwnCar);
		}
		// Pads the last grid with filler items up to four, e.g. two fillers for the 6-level case
		// above.
		if (uIGrid != null && uIGrid.transform.childCount < m_ColumnLimit)
		{
			for (int j = uIGrid.transform.childCount; j < m_ColumnLimit; j++)
			{
				CreateNewAlphaItem(item_AlphaPrefab, uIGrid.transform);
			}
		}
	}

	private void RegistNewButtonEvent(GameObject arg)
	{
		UIEventListener.Get(arg).onClick = LevelButtonOnClick;
	}

	private void LevelButtonOnClick(GameObject level)
	{
		m_RacingID = Convert.ToUInt32(level.name);
		currentLevelData = DataConfigLevel.Singleton().GetLevelInfoByID(m_RacingID);
		List<ClientCompetitionEle> targetCompitionList = m_UserInstance.GetTargetCompitionList(CompetitionType.eCAR_CHALLENGE_COMPETITION, currentLevelData.Unlock_CarsID);
		// kr is cleared when no entry exists for this car, so it never holds the state of a level
		// picked earlier.
		if (targetCompitionList != null && targetCompitionList.Count != 0)
		{
			kr = targetCompitionList[0];
		}
		else
		{
			kr = null;
		}
		LogManager.Log("当前关卡：" + m_RacingID);
		string arg = string.Empty;
		// The checks run in a fixed order: a positive param_1 (waiting) wins over an award claim,
		// and both win over cooldown or entry.
		if (carPort.GetIsOwnCar(currentLevelData.Unlock_CarsID))
		{
			if (kr != null && kr.param_1 > 0)
			{
				LogManager.Log("倒计时阶段！");
				arg = Localization.Get("RACE_CARCHANLLENGE_WAITING");
				arg = arg.Replace("{0}", "车主");
				UITipShowInfo pSender = new UITipShowInfo(Localization.Get("UITIP_HINT"), arg, new string[1]
				{
					Localization.Get("COMMON_KNOW")
				}, null, null, null, boostCloseBtnTween: true, clickTween: true);
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, pSender);
			}
			else if (kr != null && kr.param_1 == 0 && kr.scene_id > 0)
			{
				LogManager.Log("领取奖励！");
				ReqAward(currentLevelData.Unlock_CarsID);
			}
			else if (kr != null && kr.param_2 > 0)
			{
				LogManager.Log("挑战失败CD阶段！");
				arg = Localization.Get("RACE_CARCHANLLENGE_COOLDOWN");
				UITipShowInfo pSender2 = new UITipShowInfo(Localization.Get("UITIP_HINT"), arg, new string[1]
				{
					Localization.Get("COMMON_KNOW")
				}, null, null, null, boostCloseBtnTween: true, clickTween: true);
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, pSender2);
			}
			else
			{
				LogManager.Log("进入挑战！");
				VIPRaceConfigInfo vIPRaceConfigInfo = DataConfigVIPRace.Singleton().GetVIPRaceConfigInfo((uint)currentLevelData.MainType, currentLevelData.ExType, (uint)DataUserManager.Singleton().GetUserInfo().VipLevel);
				// Attempts left are the VIP-level Count when no entry exists, otherwise Count
				// minus times; e.g. Count 3 with times 3 gives 0 and blocks entry.
				if ((kr == null) ? (vIPRaceConfigInfo.Count <= 0u) : (vIPRaceConfigInfo.Count - kr.times <= 0u))
				{
					// A positive Count means the attempts are used up; Count 0 means this VIP
					// level gets none, so the tip names a required VIP level and offers
					// GoToVipPanel.
					if (vIPRaceConfigInfo.Count > 0)
					{
						arg = Localization.Get("RACE_CARCHANLLENGE_USEOUT");
						arg = arg.Replace("{0}", "车主");
						UITipShowInfo pSender3 = new UITipShowInfo(Localization.Get("UITIP_HINT"), arg, new string[1]
						{
							Localization.Get("COMMON_KNOW")
						}, null, null, null, boostCloseBtnTween: true, clickTween: true);
						SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, pSender3);
					}
					else
					{
						arg = Localization.Get("RACE_CARCHANLLENGE_REWARDTIMES");
						arg = arg.Replace("{0}", currentLevelData.Name);
						// The lookup without a VIP level supplies the level shown in the tip; when
						// none is found the fixed text " 12" is used.
						VIPRaceConfigInfo vIPRaceConfigInfo2 = DataConfigVIPRace.Singleton().GetVIPRaceConfigInfo((uint)currentLevelData.MainType, currentLevelData.ExType);
						arg = arg.Replace("{1}", (vIPRaceConfigInfo2 != null) ? (" " + vIPRaceConfigInfo2.Level) : " 12");
						UITipShowInfo pSender4 = new UITipShowInfo(Localization.Get("UITIP_HINT"), arg, new string[1]
						{
							Localization.Get("COMMON_KNOW")
						}, null, GoToVipPanel, null, boostCloseBtnTween: true, clickTween: true);
						SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, pSender4);
					}
				}
				else
				{
					// Entry allowed: the parking interface receives the unlock car id.
					ShowUIInfo showUIInfo = new ShowUIInfo();
					showUIInfo.UIName = "UICarChallengeParkingInterface";
					showUIInfo.pSender = currentLevelData.Unlock_CarsID;
					SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
				}
			}
		}
		else
		{
			LogManager.Log("前往买车界面！");
			GoToBuyCarInterface(currentLevelData.Unlock_CarsID);
		}
	}

	private void GoToBuyCarInterface(uint carID)
	{
		LogManager.Log("去买车界面购买车辆！");
		ShowUIInfo showUIInfo = new ShowUIInfo();
		showUIInfo.UIName = "UIBuyCarInterface_CarChallenge";
		showUIInfo.pSender = carID;
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
	}

	private void GoToVipPanel(int index, object vObj)
	{
		// Only the first button opens the profile VIP tab; other indexes just close the tip.
		if (index == 0)
		{
			ShowUIInfo showUIInfo = new ShowUIInfo();
			showUIInfo.UIName = "Main_UIProfile";
			showUIInfo.pSender = UIProfile.TAG_VIP;
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
		}
	}

	private void ReqAward(uint carID)
	{
		ReqCarChallengeAcceptAward reqCarChallengeAcceptAward = new ReqCarChallengeAcceptAward();
		reqCarChallengeAcceptAward.car_tid = carID;
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CAR_CHALLENGE_ACCEPT_AWARD, reqCarChallengeAcceptAward);
	}

	private object OnHandleGetAwardResult(object pSender)
	{
		RepCarChallengeAwardResult repCarChallengeAwardResult = pSender as RepCarChallengeAwardResult;
		// Only result_type 1 counts as success; any other value shows the failure tip.
		if (repCarChallengeAwardResult.result_type == 1)
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_CLASSIC_GETREWARDSUCCESS"), new string[1]
			{
				Localization.Get("COMMON_KNOW")
			}, null, null, null, boostCloseBtnTween: true, clickTween: true));
		}
		else
		{
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_CARCHANLLENGE_REWARD_FAILURE"), new string[1]
			{
				Localization.Get("COMMON_KNOW")
			}, null, null, null, boostCloseBtnTween: true, clickTween: true));
		}
		return null;
	}

	private void OnClickReturn()
	{
		LogManager.Log("返回！");
		// Unlike ReqResourcesLoad, no mask or timeout guards this request; the reply is handled by
		// OnHandleRepEnterScene.
		ReqTransfer reqTransfer = new ReqTransfer();
		reqTransfer.dst_scene_type_idx = 1000u;
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, reqTransfer);
	}
}
