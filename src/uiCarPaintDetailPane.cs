/*
 * Shows a confirmation pane for a car paint job, with one line per painted part. ShowUI takes a
 * CarPaintPaneInfo, lays out the labels and, through getStringByInfo, adds up the diamond and gold
 * cost. ClickPaintBtn checks those totals against the player's balances. If a balance is short it
 * shows a tip whose buttons open the shop, or the diamond PvP race for diamonds. Otherwise it
 * switches the car to paint index 0 when needed and sends the paint request. CarPaintHelper turns
 * a part position into its localized name.
 */
using UnityEngine;
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using zenvodor.app.shop;

public class UICarPaintDetailPane : UIBase {
	public UILabel[] m_LabelList;
	public UILabel m_btnLabel;
	public UILabel m_titleLabel;
	public GameObject m_leftObj;
	public GameObject m_line;
	private List<PaintRaceCarElemInfo> m_infoList;
	private CarPaintPaneInfo m_paneInfo;

	// Use this for initialization
	void Start () {
		m_btnLabel.text = Localization.Get("PART_94");
		m_titleLabel.text = Localization.Get("PART_95");
	}

	/// <summary>
	/// Callback for the tip shown when diamonds are short. Button 0 closes this pane and opens the
	/// diamond shop, and button 1 goes to diamond PvP race selection.
	/// </summary>
	private void OnUITipButtonClicked2(int index, System.Object vObj)
	{
		LogManager.Log("点击了按钮" + index);
		if(index == 0) //确定
		{
			ClickCloseBtn();
            ShowUIInfo showUIInf = new ShowUIInfo();
            showUIInf.UIName = "UIShop";
            showUIInf.pSender = System.Convert.ToUInt32(ShopType.Shop_Diamond);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInf);
		}
		else if(index == 1)
		{
			// When race type 7 is not open for the user, only a notice is shown and no race screen
			// is opened.
			if(!DataUserManager.Singleton().GetUserInstance().IsRaceOpen(7))
			{
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"), Localization.Get("RACE_DIAMOND_PVP_CLOSE"), new string[]{Localization.Get("UITIP_SUBMIT")}, null, null, null, true, true));
				return;
			}
			// From the shop or player scene, a level with fixed parameters is set up first, before
			// the race selection UI is shown.
			if(GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
			{
				DataLevelSendInfo tInfo = new DataLevelSendInfo();
				tInfo.ID = 1001;
				tInfo.MainType = 13;
				tInfo.SubType = 0;
				tInfo.MapPrefab = "Scene_0_1";
				SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, tInfo);
			}
			ShowUIInfo showUIInf = new ShowUIInfo();
			showUIInf.UIName = "UIOnlineRaceGradeSelection";
			RaceInfo raceInfo = new RaceInfo();
			raceInfo.competitionType = zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION;
			raceInfo.m_RaceModel = zenvodor.app.scene.PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
			showUIInf.pSender = raceInfo;
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInf);
		}
	}
	
	/// <summary>
	/// Callback for the tip shown when gold is short; button 0 closes this pane and opens the gold
	/// shop.
	/// </summary>
	private void OnUITipButtonClicked1(int index, System.Object vObj)
	{
		LogManager.Log("点击了按钮" + index);
		if(index == 0) //确定
		{
			ClickCloseBtn();
			//前往金币商店
			ShowUIInfo showUIInf = new ShowUIInfo();
            showUIInf.UIName = "UIShop";
            showUIInf.pSender = System.Convert.ToUInt32(ShopType.Shop_Gold);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInf);
		}
	}

	public void ClickPaintBtn(){
		LogManager.Log("paint btn clicked!");
		//确定 判断钱够不够 够的话请求数据 不够的话  弹出提示
		if(diamond > DataUserManager.Singleton().GetUserInfo().DiamondCount)
		{	 
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"), Localization.Get("SHOP_0"), new string[]{Localization.Get("COMMON_BUY"),Localization.Get("RACE_DIAMOND_ONLINE")}, null, OnUITipButtonClicked2, null, true, true));
			return;
		}
		
		if(gold > DataUserManager.Singleton().GetUserInfo().CoinCount)
		{	 
			SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY"), Localization.Get("SHOP_21"), new string[]{Localization.Get("COMMON_BUY")}, null, OnUITipButtonClicked1, null, true, true));
			return;
		}

		// When a suit paint other than index 0 is equipped, a switch to index 0 is requested
		// before the paint request is sent.
		if(m_paneInfo.m_carInfo.m_Data.m_PaintInfo.curr_idx != 0)
		{
			//切换装备涂装
			ShopDataManager.Singleton().reqSwitchSuitPaint(0,m_paneInfo.m_carInfo.m_Data.m_UniID);
		}
		//	Send message
		ReqPaintRaceCar msg = new ReqPaintRaceCar();
		msg.carId = m_paneInfo.m_carInfo.m_Data.m_UniID;	
		// The count is narrowed to ushort and sent with the same list shown in the pane.
		msg.num = (ushort)m_paneInfo.infoList.Count;
		msg.infoList = m_paneInfo.infoList;
		msg.ToBin();
		SendEvent(GameEvent.WebEvent.KMSGIDX_REQ_PAINT_RACE_CAR, msg);
		ClickCloseBtn();
	}

	public void ClickCloseBtn(){
		LogManager.Log("close btn clicked!");
		SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UICarPaintDetailPane");
	}

	private string getStringByInfo(PaintRaceCarElemInfo info){
		// Looks up the paint cost by the car's type ID and the part position. Adding to the totals
		// here means the totals are right only after initUIByInfo has run.
		CarPaintConfigInfo paintCfgInfo = DataConfigCarPaint.Singleton().getInfoByCarIdAndPathType(m_paneInfo.m_carInfo.m_Info.TypeId,info.pos);
		string partName = CarPaintHelper.getPaintName(info.pos);
		// Builds text such as "<part name>  <cost><currency name>".
		partName = partName + "  " + paintCfgInfo.Cost_Value + ShopDataManager.getCurrcyName((ResourceType)paintCfgInfo.Cost_Type);

		//计算钻石价格和金币价格
		if(paintCfgInfo.Cost_Type == 3)//钻石
		{
			diamond+=paintCfgInfo.Cost_Value;
		}else if(paintCfgInfo.Cost_Type == 4)//金币
		{
			gold+=paintCfgInfo.Cost_Value;
		}
		
		
		return partName;
	}

	/// <summary>
	/// Totals of the shown bill, filled by getStringByInfo.
	/// </summary>
	private ulong diamond = 0;
	private ulong gold = 0;
	/// <summary>
	/// Resets the totals first, because getStringByInfo only ever adds to them.
	/// </summary>
	private void initUIByInfo(){
		diamond = 0;
		gold = 0;
		PaintRaceCarElemInfo tempInfo;
		UILabel tempLabel;
		int i=0;
		// With more than 3 parts, each one gets a label in order up to six, the rest are blanked,
		// the left group moves to x -300 and the divider is shown. For example, 5 parts fill
		// labels 0–4 and blank label 5.
		if(m_infoList.Count > 3){
			for(; i<m_infoList.Count;i++){
				tempInfo = m_infoList[i];
				tempLabel = m_LabelList[i];
				tempLabel.text = getStringByInfo(tempInfo);
			}
			for(; i<6;i++){
				tempLabel = m_LabelList[i];
				tempLabel.text = string.Empty;
			}
			m_leftObj.transform.localPosition = new Vector3(-300,150,0);
			m_line.SetActive(true);
		}else{
			m_leftObj.transform.localPosition = new Vector3(0,150,0);
			m_line.SetActive(false);
			// With 3 or fewer parts, they use the even labels 0, 2 and 4 and the odd labels are
			// blanked. For example, 2 parts fill labels 0 and 2 and blank 1, 3, 4 and 5.
			for(i=0; i<m_infoList.Count;i++){
				tempInfo = m_infoList[i];
				tempLabel = m_LabelList[i*2];
				tempLabel.text = getStringByInfo(tempInfo);
				tempLabel = m_LabelList[i*2+1];
				tempLabel.text = string.Empty;
			}
			for(; i<3; i++){
				tempLabel = m_LabelList[i*2];
				tempLabel.text = string.Empty;
				tempLabel = m_LabelList[i*2+1];
				tempLabel.text = string.Empty;
			}
		}
	}

	public override void ShowUI(object pSender)
	{
		base.ShowUI(pSender);
		// A sender that is not a CarPaintPaneInfo leaves the labels and totals as they were.
		m_paneInfo = pSender as CarPaintPaneInfo;
		if(m_paneInfo != null){
			m_infoList = m_paneInfo.infoList;
			initUIByInfo();
		}
	}

	public override void HideUI(string Name)
	{
		base.HideUI(Name);
	}
}
public class CarPaintHelper{
	/// <summary>
	/// Maps paint positions 1–6 to their localized names; any other position returns an empty
	/// string.
	/// </summary>
	public static string getPaintName(int pos){
		string str = string.Empty;
		switch(pos){
			case 1:
				str = Localization.Get("CAR_PAINT_1_1");
				break;
			case 2:
				str = Localization.Get("CAR_PAINT_1_2");
				break;
			case 3:
				str = Localization.Get("CAR_PAINT_2");
				break;
			case 4:
				str = Localization.Get("CAR_PAINT_3");
				break;
			case 5:
				str = Localization.Get("CAR_PAINT_4");
				break;
			case 6:
				str = Localization.Get("CAR_PAINT_5");
				break;
		}
		return str;
	}
}
