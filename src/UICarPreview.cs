/*
 * Previews a car with a chosen paint from shop data. ShowUI takes a ShopConfigInfo, either
 * directly or through ShowBackInfo.arg, stores the car and paint ids, and requests the preview
 * scene. When the level-init-finished event arrives, the handler gets the preview port and, after
 * a short coroutine delay, loads the car, moves to its slot and calls ShowCarInfo. ShowCarInfo
 * paints the car and fills the names and the quality marker. It then compares the base and painted
 * car parameters across five attribute rows. OnClickReturn loads the other scene, hides this UI
 * and may reopen the activity screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using static zenvodor.protocol.ss2c;

public class UICarPreview : UIBase
{
    /// <summary>
    /// The number of attribute rows. CountCarData and ShowAttr both index rows 0 to 4, so this
    /// value must match the five entries filled there.
    /// </summary>
    const uint ATTR_NUM = 5;
    /// <summary>
    /// Shared by ShowUI, which sets the ids, by the delayed car setup and by the debug paint
    /// buttons.
    /// </summary>
    private PlayerCarInfo m_car_info = new PlayerCarInfo();
    public UILabel txt_paintName;
    public UILabel txt_carName;
    public List<GameObject> m_carQuality;
    public UIButton m_btnReturn;
    public UIGrid grid_attr;
    public UIAttrItem prefab_item;

    /// <summary>
    /// The quality marker currently shown, kept so the next ShowCarInfo can hide it first.
    /// </summary>
    GameObject m_beforeQuality;
    ShopConfigInfo m_shop_cfg;
    UICarPreviewPort m_CarPort;

    /// <summary>
    /// Rows are keyed by index and reused on each refresh, so repeated previews do not create new
    /// items.
    /// </summary>
    Dictionary<int, UIAttrItem> m_itemDic = new Dictionary<int, UIAttrItem>();
    List<AttrCarInfo> attrCar_list = new List<AttrCarInfo>();
    ShowBackInfo mBackInfo;
    void Start()
    {
        m_btnReturn.GetComponentInChildren<UILabel>().text = Localization.Get("TXT_8");
    }

    void OnEnable()
    {
        // The listener is active only while this UI is enabled, so a level init that finishes
        // while it is hidden does not start the car setup.
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleListenInitLevelFinish);
    }

    void OnDisable()
    {
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleListenInitLevelFinish);
    }

    private object OnHandleListenInitLevelFinish(object pSender)
    {
        if (m_CarPort == null)
        {
            m_CarPort = UICarPreviewPort.Singleton();
        }

        StartCoroutine(DelayInitCar());

        SoundManager.Singleton().m_SoundBackground.PlaySoundBackground(1000);

        return null;
    }

    IEnumerator DelayInitCar()
    {
        yield return new WaitForSeconds(0.05f);

        m_CarPort.OnInitCarData(m_car_info);

        m_CarPort.EnableShow();

        // A result of -1 means the car id has no slot in the port; the car is then not moved and
        // no info is shown.
        var pos = m_CarPort.GetPosByCarID(m_car_info.car_id);
        if (pos != -1)
        {
            m_CarPort.SetMovePos(pos);

            ShowCarInfo(m_car_info);
        }
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);

        // A null sender skips everything after the base ShowUI. A sender of any other type keeps
        // the m_shop_cfg from an earlier call.
        if (pSender == null) return;

        if (pSender is ShowBackInfo)
        {
            mBackInfo = (ShowBackInfo)pSender;

            if (mBackInfo == null)
            {
                LogManager.LogError("mBackInfo is null");
                return;
            }
            m_shop_cfg = mBackInfo.arg as ShopConfigInfo;
        }
        else if (pSender is ShopConfigInfo)
        {
            m_shop_cfg = pSender as ShopConfigInfo;
        }

        if (m_shop_cfg == null)
        {
            LogManager.LogError("ShopConfigInfo is null");
            return;
        }

        // The shop entry's Slot is used as the car id and its ID as the paint id.
        m_car_info.car_id = (uint)m_shop_cfg.Slot;
        m_car_info.paint_id = m_shop_cfg.ID;

        // Schedules RefreshPlayerInfo by name, 30 seconds after the preview opens.
        Invoke("RefreshPlayerInfo", 30);

        SoundManager.Singleton().m_SoundEffect.Play(SoundID.BUTTON_BuyCar, -1.0f);

        LoadScene();
    }

    private void LoadScene()
    {
        DataLevelSendInfo vLevelSendInfo = new DataLevelSendInfo();
        // Uses the same ID and types as OnClickReturn; only MapPrefab differs, and it picks the
        // preview scene.
        vLevelSendInfo.ID = 1001;
        vLevelSendInfo.MainType = 13;
        vLevelSendInfo.SubType = 0;
        vLevelSendInfo.MapPrefab = "Scene_CarPreview";
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, vLevelSendInfo);
    }

    private void ShowCarInfo(PlayerCarInfo vInfo)
    {
        // Applies the paint id to the current car model before the labels are filled.
        m_CarPort.GetCurrentCar().mCarPlant.SetTattooWithPos(7, 0, vInfo.paint_id);

        txt_paintName.text = vInfo.paint_cfg.Name;
        txt_carName.text = vInfo.car_cfg.Name;

        if (m_beforeQuality != null)
        {
            m_beforeQuality.SetActive(false);
        }
        // Quality is 1-based, so quality 1 selects m_carQuality[0].
        m_beforeQuality = m_carQuality[vInfo.car_cfg.Quality - 1];
        m_beforeQuality.SetActive(true);

        // CountCarData must run before ShowAttr, because ShowAttr reads the rebuilt attrCar_list.
        CountCarData();
        ShowAttr();
    }

    void ShowAttr()
    {
        for (int i = 0; i < ATTR_NUM; i++)
        {
            UIAttrItem item;
            // A row is created only for a missing index. CreateItem returns null when grid_attr is
            // null.
            if (!m_itemDic.TryGetValue(i, out item))
            {
                item = CreateItem(grid_attr);
            }

            m_itemDic[i] = item;
            item.isShowNext = true;
            item.ShowInfo(attrCar_list[i]);
        }
        grid_attr.Reposition();
    }

    UIAttrItem CreateItem(UIGrid grid)
    {
        if (grid == null)
        {
            LogManager.LogError("grid is null");
            return null;
        }
        var item = (UIAttrItem)GameObject.Instantiate(prefab_item);
        NGUITools.SetLayer(item.gameObject, grid.gameObject.layer);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, grid.gameObject);
        return item;
    }

    //计算各属性信息
    void CountCarData()
    {
        var vDriverInfo = DataUserManager.Singleton().GetUserInfo();
        int driver_lv = vDriverInfo.driversLv;

        // The list is rebuilt on every call. The old values come from a fresh parameter set for
        // the car with no paint. The new values come from the current car's own parameter object,
        // re-initialised with the paint ID.
        attrCar_list.Clear();
        GameCarParameter vOldCarParameter = new GameCarParameter();
        DataCarInfo vOldCarInfo = new DataCarInfo(m_car_info.car_id, (SRaceCarColorInfo)null);
        vOldCarParameter.InitWithConfig(vOldCarInfo.m_CarID, vOldCarInfo);

        GameCarParameter vNewCarPara = m_CarPort.GetCurrentCar().m_CarParmmeter;
        DataCarInfo vNewCarInfo = new DataCarInfo(m_car_info.car_id, (SRaceCarColorInfo)null);
        vNewCarInfo.m_PaintInfo.curr_idx = m_car_info.paint_cfg.ID;
        vNewCarPara.InitWithConfig(vNewCarInfo.m_CarID, vNewCarInfo);

        //init attrInfo
        for (int i = 0; i < ATTR_NUM; i++)
        {
            AttrCarInfo info = new AttrCarInfo();
            // Row types run from 1 to 5, one above the row index.
            info.type = (uint)(i + 1);
            attrCar_list.Add(info);
        }

        #region old attribute

        attrCar_list[0].cur_val = vOldCarParameter.GetUIAcceleration();                   //加速度
        // The 0-100 time is rounded through decimal to two places, so 3.456 becomes 3.46.
        attrCar_list[0].cur2_val = (float)System.Math.Round((decimal)vOldCarParameter.GetTimeWithSpeed(100.0f), 2);      //0-100km/h加速时间
        attrCar_list[1].cur_val = vOldCarParameter.GetMaxSpeed();                         //最高极速
        attrCar_list[2].cur_val = vOldCarParameter.GetNo2SpeedUp(0);                      //N20瞬时最高速加成
        attrCar_list[3].cur_val = vOldCarParameter.GetMaxHP();                            //耐久值
        attrCar_list[4].cur_val = vOldCarParameter.GetNo2MaxSpeed(1);                     //N20持续时最高速
        #endregion

        #region new attribute
        attrCar_list[0].next_val = vNewCarPara.GetUIAcceleration();                       //加速度
        attrCar_list[0].next2_val = (float)System.Math.Round((decimal)vNewCarPara.GetTimeWithSpeed(100.0f), 2);        //0-100km/h加速时间
        attrCar_list[1].next_val = vNewCarPara.GetMaxSpeed();                             //最高极速
        attrCar_list[2].next_val = vNewCarPara.GetNo2SpeedUp(0);                          //N20瞬时最高速加成
        attrCar_list[3].next_val = vNewCarPara.GetMaxHP();                                //耐久值
        attrCar_list[4].next_val = vNewCarPara.GetNo2MaxSpeed(1);                         //N20持续时最高速
        #endregion

        #region 上限
        // All upper limits come from the painted car's parameters. Only the acceleration row sets
        // isChange.
        attrCar_list[0].max_val = vNewCarPara.GetLimitAcceleration();                     //加速度
        attrCar_list[0].isChange = true;
        attrCar_list[1].max_val = vNewCarPara.GetLimitSpeed();                            //最高极速
        attrCar_list[2].max_val = vNewCarPara.GetLimitN2OAcceleration();                  //N20瞬时最高速加成
        attrCar_list[3].max_val = vNewCarPara.GetLimitHP();                               //耐久值
        attrCar_list[4].max_val = vNewCarPara.GetLimitN2OMaxSpeedUp();                    //N20持续时最高速
        #endregion
    }

    public void OnClickReturn()
    {
        DataLevelSendInfo vLevelSendInfo = new DataLevelSendInfo();
        vLevelSendInfo.ID = 1001;
        vLevelSendInfo.MainType = 13;
        vLevelSendInfo.SubType = 0;
        vLevelSendInfo.MapPrefab = "Scene_0_1";
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, vLevelSendInfo);

        // name is this GameObject's name, used here as the UI name to hide.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);

        // Only a back target of UIActivity is reopened, with backTab passed on as its sender.
        if (mBackInfo != null && mBackInfo.backName == "UIActivity")
        {
            ShowUIInfo vInfo = new ShowUIInfo();
            vInfo.UIName = mBackInfo.backName;
            vInfo.pSender = mBackInfo.backTab;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, vInfo);
        }
    }

    void OnGUI()
    {
        // The debug paint buttons are drawn only when both debug flags are on.
        if (!GlobalConst.IsDebugResult || !LogManager.IsLog)
        {
            return;
        }
        if (null != m_car_info)
        {
            var colors = DataConfigCarPaint.Singleton().getInfoListByCarId(m_car_info.car_id, 7);
            var count = colors.Count;
            for (int i = 0; i < count; i++)
            {
                var item = colors[i];
                // Each paint for this car gets a button 50 pixels below the previous one, starting
                // at y 150. Pressing it shows the car with that paint and stores the paint id in
                // m_car_info.
                if (GUI.Button(new Rect(0, 150 + i * 50, 60, 30), item.Name))
                {
                    var car = new PlayerCarInfo();
                    car.paint_id = item.ID;
                    car.car_id = item.Car_ID;
                    m_car_info.paint_id = item.ID;
                    ShowCarInfo(car);
                }
            }
        }
    }
}
