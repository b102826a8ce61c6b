/*
 * Shows the result panel of a career race: one row per star condition of the level, a cup, a
 * copper reward label and up to three buttons. ShowUI loads the level and tip config for the
 * result's level ID, builds the rows (creatList), and then fills them (initItems). While filling,
 * it picks the unmet condition with the highest weight as the lack-star tip. Timed Invokes reveal
 * the rows and, one second later, enable the buttons through setCanClick. Clicks are ignored until
 * then. An accepted click may set needRunAgin or needBuyCar and sends a transfer request. The
 * enter-scene reply, handled only while the panel is enabled, reads those flags and
 * m_LackStarTipInfo to pick the next level and UI.
 */
using static zenvodor.protocol.ss2c;
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.c2ss;
using zenvodor;
using zenvodor.app.scene;
using Object = UnityEngine.Object;

public class UIResultCareerNew :UIBase {

	/// <summary>
	/// Set by ShowUI from pSender. It is null when pSender is not a UIResultCareerInfo, and then no
	/// rows are built and no reveal is scheduled.
	/// </summary>
	private UIResultCareerInfo resultInfo;

	/// <summary>
	/// Rows in creation order, so entry i shows StarsContent[i]; it is rebuilt by every creatList
	/// call.
	/// </summary>
	private List<UIResultCareerItem> m_itemList;

	

	public UISprite m_cupSp;
	
	public TweenScale_Extern m_cupScaleTw;

	public GameObject m_btn;
	public UILabel m_btnLabel;

	public GameObject m_btn2;
	public UILabel m_btnLabel2;


	public GameObject m_btn3;
	public UILabel m_btnLabel3;

	public UILabel m_rewardCopperLabel;
	
	public GameObject m_cup_eff;

	public UIGrid m_grid;

	public GameObject m_itemPrefab;

	private LevelDataInfo m_CurrentLevelInfo;

	/// <summary>
	/// Gate read by every click handler; it stays false until setCanClick runs after the row
	/// reveal.
	/// </summary>
	private bool m_needShowNext = false;

	private CareerTipConfigInfo m_tipInfo;

	/// <summary>
	/// Built in initItems and set back to null unless an unmet condition was chosen and the star
	/// count is below ShowStarLimit; OnHandleEnterScene routes by it only when it is not null.
	/// </summary>
	private UILackStarTipInfo m_LackStarTipInfo;

	/// <summary>
	/// The value read by setCanClick's Invoke is the 1 that showResultItems writes just before
	/// scheduling it.
	/// </summary>
	private float delayTime = 2;

	/// <summary>
	/// Reset from StarsContent.Length in creatList and initItems, and used elsewhere as the
	/// full-star threshold for the star count.
	/// </summary>
	private int itemInfoCount = 3;

    /// <summary>
    /// Set by the buy-car and run-again click handlers and read by OnHandleEnterScene to choose the
    /// scene to open after the transfer.
    /// </summary>
    private bool needBuyCar = false;
    private bool needRunAgin = false;

	
	/// <summary>
	/// All buttons and the cup effect start hidden; setCanClick and showCupEff turn them on later.
	/// </summary>
	void Awake(){
        m_btn.SetActive(false);
        m_cup_eff.SetActive(false);
		m_cupScaleTw.enabled = false;
        m_btn2.SetActive(false);
        m_btnLabel2.text = Localization.Get("RACE_RESULT_7");

        m_btn3.SetActive(false);
        m_btnLabel3.text = Localization.Get("RACE_RESULT_8");
	}

    /// <summary>
    /// The enter-scene reply is only handled while this panel is enabled.
    /// </summary>
    protected virtual void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    protected virtual void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }


    bool mIsRequest = false;
	void Start(){
		m_needShowNext = false;
		SoundManager.Singleton().m_SoundEffect.Play("FinishGame");
	}

	private void creatList(){
		// Both creatList and initItems take the row count from the level config, so the two always
		// agree on it.
		itemInfoCount = m_CurrentLevelInfo.StarsContent.Length;
		// The rows of an earlier ShowUI are detached and destroyed, so a repeat ShowUI does not
		// stack the old rows under the new ones.
		if(m_itemList != null){
			foreach(UIResultCareerItem oldItem in m_itemList){
				if(oldItem != null){
					oldItem.transform.parent = null;
					GameObject.Destroy(oldItem.gameObject);
				}
			}
		}
		m_itemList = new List<UIResultCareerItem>();
		// Rows are centred around y = 0 by starting at half the count (integer division) and
		// stepping down. With 3 rows, startY is 1 and the spacing is 150, giving y = 150, 0 and
		// -150. With 4 rows, startY is 2 and the spacing is 100, giving y = 200, 100, 0 and -100.
		int startY = itemInfoCount/2;
		int offsetY;
		// More than three rows use the tighter 100 spacing so they fit in the same area.
		if(itemInfoCount>3){

			offsetY = 100;
		}else{
			
			offsetY = 150;

		}

		for(int i=0; i<itemInfoCount;i++){
			
			GameObject item = CreateItem(i);
			// Replaces the zero position CreateItem set, placing this row at its slot in the
			// column.
			item.transform.localPosition = new Vector3(0,startY*offsetY,0);
			m_itemList.Add(item.GetComponent<UIResultCareerItem>());

			
			startY -= 1; 
			
		}
		
	}
	
	/// <summary>
	/// The new instance is parented to the grid and given the grid's layer, so it is drawn by the
	/// same camera. Its local position and scale are reset so the prefab's own transform values do
	/// not carry over.
	/// </summary>
	private GameObject CreateItem(int index)
	{
		GameObject newObject = (GameObject)UnityEngine.GameObject.Instantiate(m_itemPrefab);
		newObject.transform.parent = m_grid.transform;
		NGUITools.SetLayer(newObject, m_grid.gameObject.layer);
		newObject.transform.localPosition = Vector3.zero;
		newObject.transform.localScale = Vector3.one;
		
		return newObject;
	}

	/// <summary>
	/// Requires creatList to have run first, because it indexes m_itemList from 0 to itemInfoCount
	/// - 1.
	/// </summary>
	private void initItems(){
        itemInfoCount = m_CurrentLevelInfo.StarsContent.Length;
		UIResultCareerItem item;

        List<int> ids = new List<int>();
        List<int> values = new List<int>();

        bool isAchieve = false;

		for(int i=0;i<itemInfoCount;i++){
			item = m_itemList[i];
            isAchieve = false;
            //判断是否完成
            for (int j = 0; j < resultInfo.resultInfo.m_StarDetail.Length; j++)
            {
                InsResultEle insResultEle = resultInfo.resultInfo.m_StarDetail[j];
                // A condition counts as met only if some star-detail entry matches both its
                // condition id and its value. Null entries are skipped.
                if (null == insResultEle) continue;
                if (m_CurrentLevelInfo.StarsContent[i] == insResultEle.condition && insResultEle.condition_val == m_CurrentLevelInfo.StarsContent_Value[i])
                {
                    item.SetStarSprite(1);
                    isAchieve = true;
                    break;
                }
            }
			
			item.m_tf.text = m_CurrentLevelInfo.StarsRule[i];
            // For each unmet condition, it keeps the row index and the player's current score for
            // that condition type, so the tip can show it.
            if (!isAchieve)
            {
                ids.Add(i);
                uint scoreType = m_CurrentLevelInfo.StarsContent[i];
                int value = (int)resultInfo.m_CarPlayer.GetPlayerScoreValue(scoreType);
                values.Add(value);
            }
		}
        
        m_LackStarTipInfo = new UILackStarTipInfo();
        m_LackStarTipInfo.tipInfo = m_tipInfo;
        m_LackStarTipInfo.index = -1;
		m_LackStarTipInfo.passId = resultInfo.resultInfo.m_ID;
        m_LackStarTipInfo.m_carPlayer = resultInfo.m_CarPlayer;

        // Picks the unmet condition with the largest StarsWeight_arr value. The comparison is
        // strict, so on a tie the earlier index wins. Example: unmet indices 0 and 2 with weights
        // "5" and "8" select index 2, and the tip then carries values[1].
        for (int i = 0; i < ids.Count; i++)
        {
            if (m_LackStarTipInfo.index == -1)
            {
                m_LackStarTipInfo.index = ids[i];
                m_LackStarTipInfo.value = values[i];
            }
            else
            {
                if (int.Parse(m_tipInfo.StarsWeight_arr[m_LackStarTipInfo.index]) < int.Parse(m_tipInfo.StarsWeight_arr[ids[i]]))
                {
                    m_LackStarTipInfo.index = ids[i];
                    m_LackStarTipInfo.value = values[i];
                }
            }
        }
        
        // Without an unmet condition, or once the star count reaches ShowStarLimit, the tip is
        // dropped and the main button falls back to the default label.
        if (m_LackStarTipInfo.index != -1 && resultInfo.m_RepResult.star < m_LackStarTipInfo.tipInfo.ShowStarLimit)
        {
            m_btnLabel.text = m_LackStarTipInfo.tipInfo.ButtonNames[m_LackStarTipInfo.index];
        }
        else
        {
            m_LackStarTipInfo = null;
            m_btnLabel.text = Localization.Get("RACE_RESULT_1");
        }

		// Full stars mean the star count reaches the number of conditions. The cup is then
		// coloured and scaled, and its effect is turned on half a second later.
		if(resultInfo.m_RepResult.star>=itemInfoCount){


			m_cupSp.SetIsGray(false);
			m_cupScaleTw.enabled = true;

            Invoke("showCupEff", 0.5f);
		}else{
			m_cupSp.SetIsGray(true);
		}


        //展示奖励
        RewardElemInfo copper = getRewardCopperInfo();
        if (copper != null)
        {
            // Replace applies only to the last literal, so only its "XX" placeholder becomes the
            // copper value wrapped after the coloured currency name.
            m_rewardCopperLabel.text = "[ffec86]" + Localization.Get("CURRENCY_GOLD") + "[-]  XX".Replace("XX", copper.value.ToString());
        }
        else
        {
            m_rewardCopperLabel.text = Localization.Get("RACE_RESULT_9");
        }

	}

    private void showCupEff()
    {

        m_cup_eff.SetActive(true);
    }

	/// <summary>
	/// Every ShowUI rebuilds the rows and the tip from the new result, so it can run more than once
	/// on the same panel.
	/// </summary>
	public override void ShowUI(object pSender){

		base.ShowUI(pSender);
		
		resultInfo = pSender as UIResultCareerInfo;

        if (resultInfo != null)
        {

            // Both configs are looked up by the level ID that the server result carries.
            m_CurrentLevelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(resultInfo.resultInfo.m_ID);
            m_tipInfo = DataConfigCareerTip.Singleton().getConfigInfo(resultInfo.resultInfo.m_ID);
            creatList();
            initItems();
        }
		
		
		// Scheduled only when pSender was a UIResultCareerInfo.
		if (resultInfo != null)
			Invoke("showResultItems", 0.4f);

	}

	public override void HideUI(string Name)
	{
		base.HideUI(Name);
		
	}

	/// <summary>
	/// Rows start their show animation 0.15 s apart: rows 0, 1 and 2 start at 0, 0.15 and 0.3 s.
	/// The buttons are enabled one second after the stagger starts.
	/// </summary>
	private void showResultItems(){

		for(int i =0;i<itemInfoCount;i++){
			UIResultCareerItem item = m_itemList[i];
            item.showView((float)(0.15 * i));
		}

        delayTime = 1;

        Invoke("setCanClick", delayTime);

	}

	private void setCanClick(){
		m_needShowNext = true;

		m_btn.SetActive(true);

		// At full stars, btn3 becomes the share button and sits beside the main button at x = -300
		// and x = 300. Otherwise btn2 is shown, and btn3 appears only when the car port reports at
		// least one buyable car.
		if(resultInfo.m_RepResult.star>=itemInfoCount)//满星时，显示分享界面
        {

            m_btn2.SetActive(false);
            m_btn3.SetActive(true);
            m_btnLabel3.text = Localization.Get("RACE_RESULT_10");
            m_btn.transform.localPosition = new Vector3(300, -525, 0);
            m_btn3.transform.localPosition = new Vector3(-300, -525, 0);

        }
        else
        {

            m_btn2.SetActive(true);
            
            if (DataUserManager.Singleton().GetUserCarPort().GetCouldBuyCarCount() > 0)
            {
                m_btn3.SetActive(true);
            }
            else
            {
                m_btn3.SetActive(false);
            }
            
        }
            
	}

    //获取铜钱数
    private RewardElemInfo getRewardCopperInfo()
    {
        // Returns the first entry with the copper id from the processed reward list, or null when
        // there is none; initItems then shows a no-reward text.
        List<RewardElemInfo> m_rewardInfoList = getRewardList();

        foreach (RewardElemInfo info in m_rewardInfoList)
        {
            if (info.id == UserConstant.TYPE_COPPER)
            {
                return info;
            }
        }

        return null;
    }

    /// <summary>
    /// Gathers the level's extra reward (when material_id is above zero), the server copper, each
    /// picked-up item, and the gold collected during the race. Picked-up diamonds and copper are
    /// typed ATTR and all other ids ITEM. The result returned by ResultClassicHelper.dealList is
    /// what callers see.
    /// </summary>
    private List<RewardElemInfo> getRewardList()
    {
        List<RewardElemInfo> rewrads = new List<RewardElemInfo>();

        RewardElemInfo element;
        //美术资源宝箱奖励
        if (resultInfo.m_RepResult.material_id > 0)
        {
            element = new RewardElemInfo();
            element.type = AwardHandle.GetRewardType(m_CurrentLevelInfo.ExRW_Type);
            element.value = m_CurrentLevelInfo.ExRW_Value;
            element.id = m_CurrentLevelInfo.ExRW_ID;
            element.showNum = true;

            rewrads.Add(element);
        }
        //铜钱奖励
        if (resultInfo.m_RepResult.copper > 0)
        {
            element = new RewardElemInfo();
            element.type = RewardType.ATTR;
            element.value = resultInfo.m_RepResult.copper;
            element.id = UserConstant.TYPE_COPPER;

            rewrads.Add(element);
        }

        Dictionary<int, int> itemSum = resultInfo.m_CarPlayer.GetPickItemList();

        // GetPickItemList may return null, and then no picked-up rewards are added.
        if (itemSum != null)
        {
            foreach (int id in itemSum.Keys)
            {
                element = new RewardElemInfo();
                int value = itemSum[id];
                if (id == UserConstant.TYPE_DIAMOND)
                {
                    element.type = RewardType.ATTR;
                    element.value = (uint)value;
                    element.id = UserConstant.TYPE_DIAMOND;
                    rewrads.Add(element);
                }
                else if (id == UserConstant.TYPE_COPPER)
                {
                    element.type = RewardType.ATTR;
                    element.value = (uint)value;
                    element.id = UserConstant.TYPE_COPPER;
                    rewrads.Add(element);
                }
                else
                {
                    element.type = RewardType.ITEM;
                    element.value = (uint)value;
                    element.id = (uint)id;
                    rewrads.Add(element);
                }
            }
        }

        //吃到的金币，客户端模拟加成，仅显示
        if (resultInfo.m_CarPlayer.mCurrentGold > 0)
        {
            element = new RewardElemInfo();
            element.type = RewardType.ATTR;
            element.value = (uint)resultInfo.m_CarPlayer.mCurrentGold;
            element.id = UserConstant.TYPE_COPPER;
            
            rewrads.Add(element);
        }

        rewrads = ResultClassicHelper.dealList(rewrads);

        return rewrads;
    }

    /// <summary>
    /// At full stars with sharing enabled in the platform config, this sends a share event with
    /// ["star", true] and no transfer. Otherwise it marks needBuyCar, so the enter-scene reply
    /// opens the buy-car screen.
    /// </summary>
    public void OnClickBuyCar()
    {
        LogManager.Log("点击再来一次");
        if (!m_needShowNext)
        {
            return;
        }

       
        //满星时，显示分享界面
        if (resultInfo.m_RepResult.star >= itemInfoCount && DataConfigAppPlatform.Singleton().GetConfigInfoWithName("iOSHK").EnableShare)
        {
            object[] configObject = new object[2];
            configObject[0] = "star";
            configObject[1] = true;
            SendEvent(GameEvent.SysEvent.EVENT_SYS_WECHAT_SHARE_LOCA, configObject);
        }
        else
        {
            needBuyCar = true;
            mIsRequest = true;
            ReqTransfer req = new ReqTransfer();
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);
        }

    }
    /// <summary>
    /// Marks needRunAgin so the enter-scene reply reopens the race start screen for the current
    /// level.
    /// </summary>
    public void OnClickRunAgain()
    {
        LogManager.Log("点击再来一次");
        if (!m_needShowNext)
        {
            return;
        }

        needRunAgin = true;
        mIsRequest = true;
        ReqTransfer req = new ReqTransfer();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);
        
    }
	/// <summary>
	/// Sets neither flag, so the enter-scene reply follows the lack-star tip if there is one, or
	/// else opens the career map. Nothing is sent without a server result.
	/// </summary>
	public void OnClickMaskBg()
	{
		LogManager.Log ("点击了界面");

        if (!m_needShowNext)
        {
            return;
        }

        if (resultInfo == null || null == resultInfo.m_RepResult)
        {
            return;
        }

        mIsRequest = true;
		ReqTransfer req = new ReqTransfer();
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);
		
	}

    /// <summary>
    /// Skips everything during a relogin. Otherwise it hides this panel and picks one route in this
    /// order: the lack-star tip (only when no button flag is set), run again, buy car, then the
    /// default career map. Every route except buy car first sends the career map level init.
    /// </summary>
    private object OnHandleEnterScene(object pSender)
    {
        LogManager.Log("OnHandleEnterScene1:" + pSender);
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }
        LogManager.Log("OnHandleEnterScene2:" + pSender);
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);

        DataLevelSendInfo data = new DataLevelSendInfo();
        data.ID = DataConfigGame.CareerMapID;
        data.MainType = (uint)GameSceneManager.GameSceneType.RACE_CAREER;
        data.SubType = 0;
        data.MapPrefab = "Scene_0_1";
        if (m_LackStarTipInfo != null && m_LackStarTipInfo.index != -1 && !needRunAgin && !needBuyCar)
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, data);
            // UINames is indexed like ButtonNames. A name other than these two sends only the
            // level init and opens no UI.
            if (m_LackStarTipInfo.tipInfo.UINames[m_LackStarTipInfo.index] == "UICareerMapInterface")
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICareerMapInterface");
            }
            else if (m_LackStarTipInfo.tipInfo.UINames[m_LackStarTipInfo.index] == "UIUpdateCarInterface")
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICareerMapInterface");
                ShowUIInfo ui = new ShowUIInfo();
                ui.UIName = "UIUpdateCarInterface";
                ui.pSender = m_LackStarTipInfo.m_carPlayer.mParameter;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, ui);
            }
        }
        else if (needRunAgin)
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, data);
            ShowUIInfo ui = new ShowUIInfo();
            ui.UIName = "UICareerRacingStartInterface";
            ui.pSender = GameSceneManager.Singleton().mCurrentLevel.m_ID;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, ui);
        }
        else if (needBuyCar)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
            ShowUIInfo ui = new ShowUIInfo();
            ui.UIName = "UIBuyCarInterface";
            // When no best unlocked car exists, pSender stays null and the buy-car UI opens
            // without a preselected car.
            if (DataUserManager.Singleton().GetUserInstance().GetBestUnlockedCar() != null)
            {
                ui.pSender = DataUserManager.Singleton().GetUserInstance().GetBestUnlockedCar().TypeId;
            }
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, ui);
        }
        else
        {
            SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, data);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICareerMapInterface");
        }
        return null;
    }

}
