/*
 * Builds the paint list for one car and handles selecting, switching and buying paints.
 * RefreshCarPaintPanel merges the car's paint config entries with the paints the car owns and
 * places owned ones ahead of unowned ones. It puts a base-paint entry with ID 0 on top, then
 * fillItemlist rebuilds one item object per entry and selects the equipped or first one. Selecting
 * an entry updates the action button and cost, previews its stats in the attribute pane and shows
 * it on the car model. Clicking the button switches to an owned paint or buys one with diamonds; a
 * successful purchase result then triggers a delayed switch.
 */
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.ss2c;
using zenvodor.app.scene;

/// <summary>
/// Pairs a paint's config entry with the car's ownership data; m_info stays null when the car does
/// not own that paint.
/// </summary>
public class CarPaintItemInfo
{
    public CarPaintConfigInfo m_configInfo;
    public CarPaintInfoObj m_info;
}

public class UICarPaintView : Controller
{
    public GameObject m_itemPrefab;
    public UIGrid m_grid;
    public UILabel m_btnLabel;
    public UILabel m_costLabel;
    public GameObject m_diamondIcon;
    public GameObject m_goldIcon;
    public GameObject m_scrollPane;
    GameCarParameter curCarInfo;
    private List<CarPaintItemInfo> m_InfoList = new List<CarPaintItemInfo>();
    //刷新涂装属性
    public UICarPaintAttPane m_attPane;
    private uint curPaintId;//当前选择的涂装
    public NotifyRaceCarSuitPaintList m_PaintInfo;

    private List<GameObject> itemList = new List<GameObject>();

    private CarPaintItemInfo m_curItemInfo;//当前选中的

    private uint curBuyPaintId;//缓存购买的涂装id

	// Use this for initialization
	void Start () {
	    
	}

    void OnEnable()
    {
        // The purchase result handler is registered only while the view is enabled, so results
        // that arrive while it is disabled are not handled here.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_RACE_CAR_SUIT_PAINT_RESULT, OnBuyPaintResultInfo);
    }
    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_RACE_CAR_SUIT_PAINT_RESULT, OnBuyPaintResultInfo);
    }

    private object OnBuyPaintResultInfo(object pSender)
    {
        RepRaceCarSuitPaintResult info = (RepRaceCarSuitPaintResult)pSender;
        string tip = string.Empty;
        // Result 1 is handled as success, and when op_type is also 1, switchCarPaint is called by
        // name through Invoke after 0.2 seconds. Any other result shows the PART_70 tip for 2
        // seconds.
        if (info.result == 1)
        {
            if (info.op_type == 1)
            {
                Invoke("switchCarPaint", 0.2f);
            }
        }
        else
        {
            tip = Localization.Get("PART_70", true);
        }

        if (tip != string.Empty)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIPTEXT, new UITipTextShowInfo(tip, 2f));
        }
        return null;
    }

    private void switchCarPaint()
    {
        // Uses the ID that OnClickButton stored when it requested the purchase, then clears it.
        ShopDataManager.Singleton().reqSwitchSuitPaint(curBuyPaintId, curCarInfo.m_Data.m_UniID);
        curBuyPaintId = 0;
    }

    public void RefreshCarPaintPanel(GameCarParameter carInfo, uint select_graph_id = 0)
    {
        curCarInfo = carInfo;
        var list = DataConfigCarPaint.Singleton().getInfoListByCarId(carInfo.m_Info.TypeId, 7);

        m_PaintInfo = carInfo.m_Data.m_PaintInfo;
        if (m_PaintInfo != null)
        {
            // An explicit select_graph_id takes priority over the equipped index; if the car has
            // no paint info, curPaintId keeps its value from the previous refresh.
            if (select_graph_id != 0)
            {
                curPaintId = select_graph_id;
            }
            else
            {
                curPaintId = m_PaintInfo.curr_idx;
            }
        }

        //最开始传入0代表增加基础涂装
        m_attPane.RefreshCarAttributePanel(carInfo, curPaintId);

        //set info
        m_InfoList.Clear();

        //重置scrollpanel位置
        m_scrollPane.transform.localPosition = new Vector3(0, 0, 0);
        // Both the panel position and its clip offset are zeroed so the list starts at the top; an
        // NGUI scroll view moves the two together.
        m_scrollPane.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);

        CarPaintItemInfo item_info;
        CarPaintConfigInfo one_config;
        CarPaintInfoObj one_info;
        bool isBuy = false;
        m_curItemInfo = null;
        for (int i = 0; i < list.Count; i++)
        {
            item_info = new CarPaintItemInfo();
            item_info.m_configInfo = list[i];
            if (m_PaintInfo != null)
            {
                // Looks for this config ID among the first amount owned elements and copies the
                // first match into a new object.
                for (int j = 0; j < m_PaintInfo.amount; j++)
                {
                    one_info = m_PaintInfo.elems[j];
                    if (list[i].ID == one_info.paint_idx)
                    {
                        item_info.m_info = new CarPaintInfoObj();
                        item_info.m_info.paint_idx = one_info.paint_idx;
                        item_info.m_info.create_time = one_info.create_time;
                        item_info.m_info.dur_time = one_info.dur_time;
                        item_info.m_info.paint_time_type = one_info.paint_time_type;
                        break;
                    }
                }
            }
            else
            {
                item_info.m_info = null;
            }
            if (item_info.m_info != null)
            {
                // Unowned entries are appended at the end. Owned ones are inserted at the front,
                // or at index 1 once the equipped paint holds the front. E.g. config [A owned, B,
                // C owned and equipped, D owned] builds [A], [A,B], [C,A,B], [C,D,A,B]. The base
                // entry then makes it [Base,C,D,A,B].
                if (m_InfoList.Count > 0)
                {
                    if (isBuy)
                    {
                        m_InfoList.Insert(1, item_info);
                    }
                    else
                    {
                        m_InfoList.Insert(0, item_info);
                    }
                }
                else
                {
                    m_InfoList.Add(item_info);
                }
                // Remembering the equipped entry lets fillItemlist select it after the rebuild.
                if (list[i].ID == m_PaintInfo.curr_idx)
                {
                    isBuy = true;
                    m_curItemInfo = item_info;
                }
            }
            else
            {
                m_InfoList.Add(item_info);
            }
        }

        // The base entry has no ownership data, but its ID of 0 makes the button logic treat it
        // like an owned paint.
        item_info = new CarPaintItemInfo();
        item_info.m_configInfo = new CarPaintConfigInfo(null);
        item_info.m_configInfo.ID = 0;
        item_info.m_configInfo.Name = Localization.Get("PART_71", true);
        m_InfoList.Insert(0, item_info);

        fillItemlist();
    }

    private void fillItemlist()
    {
        GameObject item;
        if (itemList.Count > 0)
        {
            // Old items are detached before Destroy because Unity destroys objects only at the end
            // of the frame, and the grid would otherwise still lay them out.
            for (int i = itemList.Count, n = 0; n < i; n++)
            {
                item = itemList[n];
                item.transform.parent = null;
                Object.Destroy(item.gameObject);
                item = null;
            }
            itemList.Clear();
        }

        if (m_InfoList.Count > 0)
        {
            CarPaintItemInfo one_info;
            for (int i = 0; i < m_InfoList.Count; i++)
            {
                one_info = m_InfoList[i];
                if (itemList.Count > i)
                {
                    item = itemList[i];
                }
                else
                {
                    item = CreateItem(i);
                    itemList.Add(item);
                }
                // Each entry gets its list index as button ID and setSelectedInfo as its click
                // callback.
                item.GetComponent<UICarpaintItem>().setButtonId(i);
                item.GetComponent<UICarpaintItem>().setInfo(one_info, curCarInfo);
                item.GetComponent<UICarpaintItem>().ClickFun = setSelectedInfo;
            }
        }

        m_grid.Reposition();
        // After layout, selects the equipped paint if one was found, otherwise entry 0, which is
        // the base paint.
        if (m_InfoList.Count > 0)
        {
            if (m_curItemInfo != null)
            {
                setSelectedInfo(m_curItemInfo);
            }
            else
            {
                setSelectedInfo(m_InfoList[0]);
            }
        }
    }

    private object setSelectedInfo(object arg)
    {
        m_curItemInfo = arg as CarPaintItemInfo;
        if (m_curItemInfo != null)
        {
            // Owned paints and the base entry show the PART_72 label with no cost; any other paint
            // shows its diamond cost and PART_73.
            if (m_curItemInfo.m_info != null || m_curItemInfo.m_configInfo.ID == 0)
            {
                m_diamondIcon.SetActive(false);
                m_goldIcon.SetActive(false);
                m_costLabel.text = string.Empty;
                m_btnLabel.text = Localization.Get("PART_72", true);
            }
            else
            {
                m_diamondIcon.SetActive(true);
                m_goldIcon.SetActive(false);
                m_costLabel.text = m_curItemInfo.m_configInfo.Cost_Value + string.Empty;
                m_btnLabel.text = Localization.Get("PART_73", true);
            }
        }
        // Previews the selected paint's stats and shows it on the displayed car; equipping only
        // happens through OnClickButton.
        m_attPane.RefreshCarAttributePanel(curCarInfo, m_curItemInfo.m_configInfo.ID);

        UICarPort.Singleton().GetCurrentCar().mCarPlant.SetTattooWithPos(7, 0, m_curItemInfo.m_configInfo.ID);
        setItemSelected(m_curItemInfo);
        return null;
    }

    /// <summary>
    /// Highlights every item whose config ID matches and clears the highlight on the rest.
    /// </summary>
    private void setItemSelected(CarPaintItemInfo info)
    {
        m_curItemInfo = info;
        CarPaintItemInfo one_info;
        foreach (GameObject one_go in itemList)
        {
            one_info = one_go.GetComponent<UICarpaintItem>().getInfo();
            if (one_info != null && one_info.m_configInfo.ID == info.m_configInfo.ID)
            {
                one_go.GetComponent<UICarpaintItem>().setSelected(true);
            }
            else
                one_go.GetComponent<UICarpaintItem>().setSelected(false);
        }
    }

    private GameObject CreateItem(int index = 0)
    {
        // Parents the new item under the grid and gives it the grid's layer. Local position and
        // scale are reset because setting the parent keeps world values.
        GameObject item = (GameObject)GameObject.Instantiate(m_itemPrefab);
        item.transform.parent = m_grid.transform;
        NGUITools.SetLayer(item, m_grid.gameObject.layer);
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        return item;
    }

    /// <summary>
    /// button clicked,,,,
    /// </summary>
    public void OnClickButton()
    {
        LogManager.Log("btn clicked!!!!");
        // The stored purchase ID is cleared on every click, so after a result the switch goes only
        // to the paint from the latest buy request.
        curBuyPaintId = 0;
        if (m_curItemInfo != null)
        {
            if (m_curItemInfo.m_info != null || m_curItemInfo.m_configInfo.ID == 0)
            {
                // The paint is already equipped, so no request is sent.
                if (curCarInfo.m_Data.m_PaintInfo != null && curCarInfo.m_Data.m_PaintInfo.curr_idx == m_curItemInfo.m_configInfo.ID) return;
                ShopDataManager.Singleton().reqSwitchSuitPaint(m_curItemInfo.m_configInfo.ID, curCarInfo.m_Data.m_UniID);
            }
            else
            {
                //余额不足
                if (m_curItemInfo.m_configInfo.Cost_Value > DataUserManager.Singleton().GetUserInfo().DiamondCount)
                {
                    // Not enough diamonds: shows a two-button tip, whose answer
                    // OnUITipButtonClicked2 handles by index, and sends no purchase.
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("COMMON_BUY", true), Localization.Get("SHOP_0", true), new string[] { Localization.Get("COMMON_BUY", true), Localization.Get("RACE_DIAMOND_ONLINE", true) }, null, OnUITipButtonClicked2, null, true, true));
                    return;
                }
                ShopDataManager.Singleton().reqBuyPaint(m_curItemInfo.m_configInfo.ID, 1);
                // Stored so OnBuyPaintResultInfo can switch to this paint once the purchase
                // succeeds.
                curBuyPaintId = m_curItemInfo.m_configInfo.ID;
            }
        }
    }

    void OnUITipButtonClicked2(int index, object obj = null)
    {
        LogManager.Log("点击了按钮" + index);
        // Button 0 opens the shop screen; button 1 goes to the online race grade selection if that
        // race type is open.
        if (index == 0)
        {
            //购买
            ShowUIInfo info = new ShowUIInfo();
            info.UIName = "UIShop";
            info.pSender = (uint)5;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);

        }
        else if (index == 1)
        {
            //跳转到至尊竞速
            if (!DataUserManager.Singleton().GetUserInstance().IsRaceOpen((uint)CompetitionType.eONLINE_COMPETITION))
            {
                this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                                   Localization.Get("UITIP_HINT", true),
                                   Localization.Get("RACE_DIAMOND_PVP_CLOSE", true),
                                   new string[] { Localization.Get("UITIP_SUBMIT", true) }));
                return;
            }
            // From the shop or player scene, a fixed level-init event is sent before the selection
            // screen opens.
            if (GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Shop" || GameSceneManager.Singleton().mCurrentLevel.name == "Scene_Player")
            {
                DataLevelSendInfo sendInfo = new DataLevelSendInfo();
                sendInfo.ID = 1001;
                sendInfo.MainType = 13;
                sendInfo.SubType = 0;
                sendInfo.MapPrefab = "Scene_0_1";
                SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, sendInfo);
            }
            ShowUIInfo mShowInfo = new ShowUIInfo();
            mShowInfo.UIName = "UIOnlineRaceGradeSelection";
            RaceInfo race_info = new RaceInfo();
            race_info.competitionType = zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION;
            race_info.m_RaceModel = PvpModel.ePVP_DIAMOND_DOUBLE_MODEL;
            mShowInfo.pSender = race_info;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, mShowInfo);
        }
    }
}
