/*
 * Runs the driver training panel. On enable it requests the driver entry data and listens for
 * entry, train and user-info replies. Each reply stores exp, train_count and level and then calls
 * ShowInfo. ShowInfo recomputes five car attributes at the current and next driver level, fills
 * two grids of reused UIAttrItem rows, and refreshes the experience slider, level, cost and
 * training-count labels. Clicking train only sends a request. The screen changes when the train
 * reply arrives, which plays the experience and crit animations before redrawing.
 */
using static zenvodor.protocol.ss2c;
using System.Collections.Generic;
using UnityEngine;

public class UIDriversTrain : Controller
{
    /// <summary>
    /// Length of attrCar_list; both grids index slots 0 to ATTR_NUM-1 into it.
    /// </summary>
    const uint ATTR_NUM = 5;

    public UILabel txt_name;
    public UITexture tex_role;

    public UIGrid currentAttr_grid;
    public UIGrid nextAttr_grid;
    public UIAttrItem prefab_item;

    public UILabel txt_curLv;
    public UILabel txt_nextLv;
    public UILabel txt_upNeedWorth;
    public UITexture tex_cost;
    public UILabel txt_costValue;
    public UILabel txt_rate;
    public UISlider slider_rate;
    public UIButton btn_train;
    public UILabel txt_btnName;
    public UILabel txt_upTimes;

    public GameObject tw_addExpEff;
    public UILabel txt_addExp;
    public GameObject tw_critEff;
    public UILabel txt_crit;

    public GameObject tw_upEff;//特效 驾驶员升级
    public UILabel txt_1;//特效 驾驶员升级
    public GameObject up_obj;
    public GameObject max_obj;

    /// <summary>
    /// Rows are keyed by slot index so each refresh reuses the same instances instead of
    /// instantiating new ones.
    /// </summary>
    Dictionary<int, UIAttrItem> m_itemDic = new Dictionary<int, UIAttrItem>();
    Dictionary<int, UIAttrItem> m_item2Dic = new Dictionary<int, UIAttrItem>();

    DataUserInfo user_info;
    DriverLvConfigInfo driver_cfg;
    uint driver_lv;
    uint exp;
    uint train_count;

    /// <summary>
    /// The previous new_rate becomes cur_rate on the next refresh, so the slider animates from the
    /// last shown fill.
    /// </summary>
    float cur_rate;
    float new_rate;

    List<AttrCarInfo> attrCar_list = new List<AttrCarInfo>();

    // Use this for initialization
    void Start() {
        txt_btnName.text = Localization.Get("DRIVERS_TRAIN_3");
        slider_rate.value = 0;
        // Runs with exp and train_count still 0 until the entry reply arrives and redraws.
        ShowInfo();
    }

    // Update is called once per frame
    void Update() {

    }

    void OnEnable()
    {
        // Handlers registered here are removed in OnDisable, so replies are handled only while the
        // panel is enabled.
        ProfileDataManager.Instance.ReqDriverEntry();
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_DRIVER_ENTRY, onDriverEntry);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_DRIVER_TRAIN, onDriverTrain);
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 101, OnChangeUserInfo);//当用户信息改变
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_DRIVER_ENTRY, onDriverEntry);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_DRIVER_TRAIN, onDriverTrain);
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 101, OnChangeUserInfo);//当用户信息改变
    }

    void ShowInfo()
    {
        // driver_lv is reloaded from user info on every refresh, so it replaces the level that
        // onDriverTrain stored.
        user_info = DataUserManager.Singleton().GetUserInfo();
        driver_lv = user_info.driversLv;
        txt_name.text = user_info.UserName;
        tex_role.mainTexture = ResourcesManager.Singleton().LoadIconDriverTexture(user_info.sex.ToString());
        tex_role.suitPic = true;
        tex_role.MakePixelPerfect();

        // Must run before the two attribute displays, because they index attrCar_list by slot.
        CountCarData();
        ShowCurrentAttr();
        ShowNextAttr();

        ShowUpInfo();
    }

    void ShowUpInfo()
    {
        driver_cfg = DataConfigDriverLv.Singleton().GetConfigInfoByLv(driver_lv);
        if (driver_cfg != null)
        {
            bool can_train = ProfileDataManager.Instance.CheckDriverTrainMorale(false);
            cur_rate = new_rate;
            // Fraction of this level's experience, clamped to 0..1; for example 150 of 300 gives
            // 0.5.
            new_rate = Mathf.Max(0, Mathf.Min(1, (float)exp / (float)driver_cfg.Exp));
            // After a level-up the fraction drops, for example from 0.8 to 0.2, so the slider
            // restarts from 0 instead of running backwards.
            if (new_rate < cur_rate)
            {
                cur_rate = 0;
            }

            txt_curLv.text = "LV" + driver_cfg.Level;
            slider_rate.SlideTo(cur_rate, new_rate, 10);

            VipConfigInfo vip_cfg = DataConfigVip.Singleton().GetConfigInfo(user_info.VipLevel);
            // A missing VIP config leaves the limit at 0, so the "limit reached" text is chosen.
            uint maxTimes = 0;
            if (vip_cfg == null)
            {
                LogManager.LogError("vip_cfg is null, id = " + driver_lv);
            }
            else
            {
                maxTimes = vip_cfg.DriverUp;
            }
            // For example, 3 trainings with a limit of 5 gives the formatted count text; 5 or more
            // gives the fixed text.
            txt_upTimes.text = train_count >= maxTimes ? Localization.Get("DRIVERS_TRAIN_2") : string.Format(Localization.Get("DRIVERS_TRAIN_4"), train_count, maxTimes);
            btn_train.GetComponentInChildren<UISprite>().SetIsGray(!can_train);

            // No next-level config means max level; up_obj and max_obj are toggled to match.
            DriverLvConfigInfo next_cfg = DataConfigDriverLv.Singleton().GetConfigInfo(driver_cfg.NextLevelID);
            up_obj.SetActive(next_cfg != null);
            max_obj.SetActive(next_cfg == null);
            if (next_cfg != null)//还没满级
            {
                txt_rate.text = exp + "/" + driver_cfg.Exp;
                txt_nextLv.text = "LV" + next_cfg.Level;
                txt_upNeedWorth.text = string.Format(Localization.Get(can_train ? "DRIVERS_TRAIN_10" : "DRIVERS_TRAIN_11"), AwardTool.ChangeValue(driver_cfg.Morale));
                // Cost is looked up by level and by the index of the next training, train_count +
                // 1.
                DriverLvCostCfgInfo cost_cfg = DataConfigDriverLvCost.Singleton().GetCfgInfo(driver_lv, train_count + 1);
                if (cost_cfg == null)
                {
                    tex_cost.gameObject.SetActive(false);
                    txt_costValue.gameObject.SetActive(false);
                }
                else
                {
                    tex_cost.gameObject.SetActive(true);
                    txt_costValue.gameObject.SetActive(true);
                    tex_cost.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(cost_cfg.LevelUp_Resource_Type.ToString());
                    txt_costValue.text = cost_cfg.LevelUp_Resource_Value.ToString();
                }
                btn_train.GetComponentInChildren<UISprite>().SetIsGray(false);
            }
            else//已经满级
            {
                txt_rate.text = Localization.Get("DRIVERS_TRAIN_5");
                txt_btnName.text = Localization.Get("DRIVERS_TRAIN_5");
                btn_train.GetComponentInChildren<UISprite>().SetIsGray(true);
                txt_nextLv.text = string.Empty;
                txt_upNeedWorth.text = string.Empty;
                txt_costValue.text = string.Empty;
                txt_upTimes.text = string.Empty;
            }

        }
    }

    /// <summary>
    /// 显示当前属性
    /// </summary>
    void ShowCurrentAttr()
    {
        UIAttrItem item;
        for (int i = 0; i < ATTR_NUM; i++)
        {
            // Reuses the row for this slot if one exists, otherwise instantiates one under the
            // current grid.
            if (!m_itemDic.TryGetValue(i, out item))
            {
                item = CreateItem(currentAttr_grid);
            }
            m_itemDic[i] = item;
            item.ShowInfo(attrCar_list[i]);
        }
        currentAttr_grid.Reposition();
    }

    /// <summary>
    /// 显示下级属性
    /// </summary>
    void ShowNextAttr()
    {
        UIAttrItem item;
        for (int i = 0; i < ATTR_NUM; i++)
        {
            if (!m_item2Dic.TryGetValue(i, out item))
            {
                item = CreateItem(nextAttr_grid);
            }
            m_item2Dic[i] = item;
            // Must be set before ShowInfo, which reads it to decide whether to show the next-level
            // bar and difference.
            item.isShowNext = true;
            item.ShowInfo(attrCar_list[i]);
        }
        nextAttr_grid.Reposition();
    }

    /// <summary>
    /// 生成列表
    /// </summary>
    /// <param name="grid"></param>
    /// <returns></returns>
    UIAttrItem CreateItem(UIGrid grid)
    {
        // Returns null without a grid; callers call ShowInfo on the result directly.
        if (grid == null)
        {
            LogManager.LogError("grid is null");
            return null;
        }
        // The clone takes the grid's layer and is parented under it, so Reposition lays it out.
        UIAttrItem tmp_item = GameObject.Instantiate<UIAttrItem>(prefab_item);
        NGUITools.SetLayer(tmp_item.gameObject, grid.gameObject.layer);
        GameObjectTool.AttachToFatherWithRestore(tmp_item.gameObject, grid.gameObject);
        return tmp_item;
    }

    /// <summary>
    /// 计算车辆数据
    /// </summary>
    void CountCarData()
    {
        GameCarParameter gameCarPara = new GameCarParameter();
        DataCarInfo carProp = DataUserManager.Singleton().GetUserCarPort().GetCurCarData();
        // Car stats are computed with the driver level as a parameter, so the current and next
        // levels give different values.
        gameCarPara.InitWithConfig(carProp.m_CarID, carProp, (int)driver_lv, 1.0f, true);
        attrCar_list.Clear();
        for (int i = 0; i < ATTR_NUM; i++)
        {
            AttrCarInfo car_item = new AttrCarInfo();
            // Types 1 to 5 form the localization keys ATTR_NAME_1 to ATTR_NAME_5 in UIAttrItem.
            car_item.type = (uint)(i + 1);//key
            attrCar_list.Add(car_item);
        }
        uint next_level = driver_lv + 1;
        DriverLvConfigInfo cfg = DataConfigDriverLv.Singleton().GetConfigInfoByLv(next_level);
        // A second parameter set at driver_lv + 1 gives the next values; at max level the next
        // values copy the current ones, so UIAttrItem shows no difference.
        if (cfg != null)//下一级别信息
        {
            attrCar_list[0].cur_val = gameCarPara.GetUIAcceleration();
            // Time to reach speed 100, rounded to two decimals; isChange below makes slot 0
            // display this instead of cur_val.
            attrCar_list[0].cur2_val = (float)(decimal.Round((decimal)gameCarPara.GetTimeWithSpeed(100), 2));//换成界面显示数值
            attrCar_list[1].cur_val = gameCarPara.GetMaxSpeed();
            attrCar_list[2].cur_val = gameCarPara.GetNo2SpeedUp();
            attrCar_list[3].cur_val = gameCarPara.GetMaxHP();
            attrCar_list[4].cur_val = gameCarPara.GetNo2MaxSpeed(1);

            GameCarParameter gameCarPara2 = new GameCarParameter();
            gameCarPara2.InitWithConfig(carProp.m_CarID, carProp, (int)next_level, 1.0f, true);
            attrCar_list[0].next_val = gameCarPara2.GetUIAcceleration();
            attrCar_list[0].next2_val = (float)(decimal.Round((decimal)gameCarPara2.GetTimeWithSpeed(100), 2));//换成界面显示数值
            attrCar_list[1].next_val = gameCarPara2.GetMaxSpeed();
            attrCar_list[2].next_val = gameCarPara2.GetNo2SpeedUp();
            attrCar_list[3].next_val = gameCarPara2.GetMaxHP();
            attrCar_list[4].next_val = gameCarPara2.GetNo2MaxSpeed(1);
        }
        else//已经满级
        {
            attrCar_list[0].cur_val = attrCar_list[0].next_val = gameCarPara.GetUIAcceleration();
            attrCar_list[0].cur2_val = attrCar_list[0].next2_val = (float)(decimal.Round((decimal)gameCarPara.GetTimeWithSpeed(100), 2));//换成界面显示数值
            attrCar_list[1].cur_val = attrCar_list[1].next_val = gameCarPara.GetMaxSpeed();
            attrCar_list[2].cur_val = attrCar_list[2].next_val = gameCarPara.GetNo2SpeedUp();
            attrCar_list[3].cur_val = attrCar_list[3].next_val = gameCarPara.GetMaxHP();
            attrCar_list[4].cur_val = attrCar_list[4].next_val = gameCarPara.GetNo2MaxSpeed(1);
        }


        // The maxima come from the current-level parameters and are the bar denominators in
        // UIAttrItem.
        attrCar_list[0].max_val = (float)gameCarPara.GetLimitAcceleration();


        attrCar_list[0].isChange = true;
        attrCar_list[1].max_val = (float)gameCarPara.GetLimitSpeed();
        attrCar_list[2].max_val = (float)gameCarPara.GetLimitN2OAcceleration();
        attrCar_list[3].max_val = (float)gameCarPara.GetLimitHP();
        attrCar_list[4].max_val = (float)gameCarPara.GetLimitN2OMaxSpeedUp();
    }


    object OnChangeUserInfo(object pSender)
    {
        // The upgrade effect plays on every user-info change event, then the whole panel redraws.
        PlayUpEffect();//升级特效 
        ShowInfo();
        return null;
    }

    object onDriverEntry(object pSender)
    {
        // A payload of another type fails the cast and is ignored.
        zenvodor.protocol.ss2c.RepDriverEntry tmpMsg = pSender as zenvodor.protocol.ss2c.RepDriverEntry;
        if (tmpMsg != null)
        {
            exp = tmpMsg.curr_exp;
            train_count = tmpMsg.train_count;
            ShowInfo();
        }
        return null;
    }

    object onDriverTrain(object pSender)
    {
        zenvodor.protocol.ss2c.RepDriverTrain tmpMsg = pSender as zenvodor.protocol.ss2c.RepDriverTrain;
        if (tmpMsg != null)
        {
            driver_lv = tmpMsg.curr_level;
            exp = tmpMsg.curr_exp;
            train_count = tmpMsg.train_count;
            // The effects play before the redraw so they use the reply's add_exp and multi values.
            PlayEffect(tmpMsg);
            ShowInfo();
        }
        return null;
    }

    void PlayEffect(zenvodor.protocol.ss2c.RepDriverTrain tmpInfo)
    {
        // The tweens are reset to the beginning so that repeated trainings replay the animation
        // from the start.
        tw_addExpEff.SetActive(true);
        txt_addExp.text = "+" + tmpInfo.add_exp;
        TweenAlpha tmpTweenAlpha = tw_addExpEff.GetComponent<TweenAlpha>();
        if (tmpTweenAlpha != null)
        {
            tmpTweenAlpha.ResetToBeginning();
            tmpTweenAlpha.Play();
        }
        TweenPosition_Extern tmpTweenPos = tw_addExpEff.GetComponent<TweenPosition_Extern>();
        if (tmpTweenPos != null)
        {
            tmpTweenPos.ResetToBeginning();
            tmpTweenPos.Play();
        }
        // The crit effect only shows when the multiplier exceeds 1, and displays the multiplier.
        if (tmpInfo.multi > 1)
        {
            tw_critEff.SetActive(true);
            txt_crit.text = tmpInfo.multi.ToString();
            TweenScale_Extern tmpTweenScale = tw_critEff.GetComponent<TweenScale_Extern>();
            if (tmpTweenScale != null)
            {
                tmpTweenScale.ResetToBeginning();
                tmpTweenScale.Play();
            }

            TweenAlpha tmpTweenAlpha2 = tw_critEff.GetComponent<TweenAlpha>();
            if (tmpTweenAlpha2 != null)
            {
                tmpTweenAlpha2.ResetToBeginning();
                tmpTweenAlpha2.Play();
            }

            TweenPosition_Extern tmpTweenPos2 = tw_critEff.GetComponent<TweenPosition_Extern>();
            if (tmpTweenPos2 != null)
            {
                tmpTweenPos2.ResetToBeginning();
                tmpTweenPos2.Play();
            }
        }
    }

    void PlayUpEffect()
    {
        tw_upEff.SetActive(true);
        TweenAlpha tmpTweenAlpha = tw_upEff.GetComponent<TweenAlpha>();
        if (tmpTweenAlpha != null)
        {
            tmpTweenAlpha.ResetToBeginning();
            tmpTweenAlpha.Play();
        }
        TweenPosition_Extern tmpTweenPos = tw_upEff.GetComponent<TweenPosition_Extern>();
        if (tmpTweenPos != null)
        {
            tmpTweenPos.ResetToBeginning();
            tmpTweenPos.Play();
        }
    }

    /// <summary>
    /// 点击 训练
    /// </summary>
    public void OnClickTrain()
    {
        LogManager.Log("点击按钮 学习");
        // The panel updates only when the train reply arrives in onDriverTrain.
        ProfileDataManager.Instance.ReqDriverTrain();
    }
}
