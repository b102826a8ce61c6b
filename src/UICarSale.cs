/*
 * Shows one car offered for sale and lets the player pay for it. ShowInfo walks the sale list from
 * ShopDataManager and picks the first entry that still has stock, has both shop and car configs,
 * is not owned, and ranks above the player's highest car order. ShowCar then spawns the model and
 * fills the labels. A sale callback event rebuilds the display. The buy button starts a payment
 * and stays greyed until a pay-success or pay-not-finished event clears waitPayCallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICarSale : UIBase
{
    public GameObject carPanel;
    public GameObject carCamera;
    public UILabel txt_title;
    public UILabel txt_btn_name;
    public UILabel txt_car_name;
    public UILabel txt_car_speed;
    public UILabel txt_remain;
    public List<GameObject> m_carQuality;
    public UILabel txt_gain;
    public UILabel txt_1;
    public UISprite spr_txt1;
    public UIButton btn_recharge;
    private GameObject m_beforeQuality;
    private GameObject m_car;

    //car sale info
    private CarConfigInfo m_car_config;
    private ShopConfigInfo m_shop_config;
    /// <summary>
    /// Holds the stock of the last entry examined. When a car is chosen, this is that car's stock,
    /// which InitCarIntro displays.
    /// </summary>
    private uint remainNum;
    // 按下充值，正在等待充值回调
    private bool waitPayCallback;

    /// <summary>
    /// Local copy of the shop manager's sale list, refilled on every ShowInfo call.
    /// </summary>
    private List<DataCarSaleNodeInfo> mCarSaleList = new List<DataCarSaleNodeInfo>();

    void Start()
    {
        txt_title.text = Localization.Get("CAR_SALE_3", true);
        txt_1.text = Localization.Get("CAR_SALE_5", true);
        txt_btn_name.text = string.Empty;

        ShowInfo();
    }

    void Update()
    {

    }

    void OnEnable()
    {
        RegistListen(GameEvent.EventShop.CAR_SALE_CALL_BACK, OnHandleCarSale);
        RegistEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, OnHandlePayCallBack);
        RegistEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, OnHandlePayCallBack);
    }

    void OnDisable()
    {
        UnRegistListen(GameEvent.EventShop.CAR_SALE_CALL_BACK, OnHandleCarSale);
        UnRegistEvent(GameEvent.SysEvent.ACT_CARD_PAY_NOT_FINISHED, OnHandlePayCallBack);
        UnRegistEvent(GameEvent.SysEvent.kMSGIDX_REQ_PAY_SUCCESS, OnHandlePayCallBack);
    }

    /// <summary>
    /// Puts the car camera on the Car layer each time the UI is shown.
    /// </summary>
    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        OtherTool.SetLayer(carCamera, LayerMask.NameToLayer("Car"));
    }

    /// <summary>
    /// Clears the selection and destroys the previous model first, so repeated sale callbacks
    /// neither stack cars nor keep a sold-out offer. If no entry qualifies, nothing new is drawn.
    /// </summary>
    private void ShowInfo()
    {
        mCarSaleList.Clear();
        m_shop_config = null;
        m_car_config = null;
        if (m_car != null)
        {
            GameObject.Destroy(m_car);
            m_car = null;
        }
        mCarSaleList.AddRange(ShopDataManager.Singleton().mCarSaleList);
        for (int i = 0; i < mCarSaleList.Count; i++)
        {
            remainNum = mCarSaleList[i].remainNum;
            if (remainNum <= 0)
            {
                continue;
            }
            ShopConfigInfo _shop_config = DataConfigShop.Singleton().getShopConfigInfo(mCarSaleList[i].productId);
            if (_shop_config == null)
            {
                LogManager.LogError("shop_config is null");
                continue;
            }
            if (IsHasCar(_shop_config.Gain_Resource_Type))
            {
                continue;
            }
            CarConfigInfo _car_config = DataConfigCar.Singleton().getCarConfigInfo(_shop_config.Gain_Resource_Type);
            if (_car_config == null)
            {
                LogManager.LogError("car_cfg is null,id = " + _shop_config.Gain_Resource_Type);
                continue;
            }
            // Skips cars whose order does not exceed the highest order the player already has, so
            // only a higher-ranked car is offered.
            if (ShopDataManager.Singleton().GetHighCarOrder() >= _car_config.Order)
            {
                continue;
            }
            m_shop_config = _shop_config;
            m_car_config = _car_config;
            break;
        }
        // 如果没有，则不显示
        if (m_car_config != null)
        {
            ShowCar();
        }
    }

    /// <summary>
    /// Greys the recharge button while a payment is pending.
    /// </summary>
    private void ShowButton()
    {
        btn_recharge.GetComponentInChildren<UISprite>().SetIsGray(waitPayCallback);
    }

    /// <summary>
    /// Both the unfinished-payment event and the success event end the wait, so the button becomes
    /// usable again in either case.
    /// </summary>
    object OnHandlePayCallBack(object pSender)
    {
        waitPayCallback = false;
        ShowButton();
        return null;
    }

    object OnHandleCarSale(object pSender)
    {
        ShowInfo();
        return null;
    }

    private void ShowCar()
    {
        InitCarMesh();
        InitCarIntro();
        if (m_shop_config != null)
        {
            txt_btn_name.text = string.Format(Localization.Get("CAR_SALE_2", true), m_shop_config.Buy_Resource_V);
            txt_gain.text = m_shop_config.Gain_Value.ToString();
            // Places the currency sprite 10 units past the gain label, measured from the label's x
            // plus its width.
            spr_txt1.transform.localPosition = new Vector3(txt_gain.transform.localPosition.x + txt_gain.width + 10, spr_txt1.transform.localPosition.y, spr_txt1.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Uses the config's first high prefab and first colour value. The DataCarInfo gets id 0 and
    /// two one-element arrays that hold 0.
    /// </summary>
    private void InitCarMesh()
    {
        if (m_car_config == null) { return; }
        string prefab = m_car_config.PrefabHigh[0];
        GameObject car = (GameObject)GameObject.Instantiate(ResourcesManager.Singleton().LoadGameCarObj(prefab, true));
        m_car = car;
        car.transform.parent = carPanel.transform;
        car.transform.localPosition = Vector3.zero;
        car.transform.localEulerAngles = Vector3.zero;
        car.transform.localScale = Vector3.one;
        OtherTool.SetLayer(car, carPanel.layer);
        DataCarInfo _dataCarInfo = new DataCarInfo(0, m_car_config.TypeId, m_car_config.Colour_Cost_Value[0], new uint[1], new uint[1]);
        car.GetComponentInChildren<EffectCarPlant>().InitWithConfig(m_car_config.TypeId, _dataCarInfo, false);
    }

    private void InitCarIntro()
    {
        if (m_car_config == null)
        {
            LogManager.LogError("carConfigInfo is null");
            return;
        }
        txt_car_name.text = m_car_config.Name;
        // Derived display speed, truncated to an int. For example, Acceleration 100 with
        // AccelerationDecay 0.3 gives 100 * log10(1.235 + 9.3) ≈ 102.26, shown as 102.
        int speed = (int)(m_car_config.Acceleration * Math.Log10(1.235 + 31 * m_car_config.AccelerationDecay));
        txt_car_speed.text = string.Format(Localization.Get("CAR_SALE_4", true), speed);
        txt_remain.text = string.Format(Localization.Get("CAR_SALE_1", true), remainNum);        
        if (m_beforeQuality != null)
        {
            m_beforeQuality.SetActive(false);
        }
        // Quality is 1-based, so quality 1 shows element 0. The previous marker is hidden first so
        // only one stays active, and its scale tween restarts from the beginning.
        m_beforeQuality = m_carQuality[m_car_config.Quality - 1];
        m_beforeQuality.SetActive(true);
        TweenScale scale = m_beforeQuality.GetComponent<TweenScale>();
        if (scale != null)
        {
            scale.ResetToBeginning();
            scale.PlayForward();
        }
    }

    private bool IsHasCar(uint car_id)
    {
        bool isown = DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(car_id);
        return isown;
    }

    public void OnClickExit()
    {
        LogManager.Log("Return！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
    }

    /// <summary>
    /// Rejects a second tap while a payment is pending. It then re-checks ownership, in case the
    /// car was obtained after it was displayed, and if so asks the shop manager for fresh sale
    /// data. Otherwise it starts the payment and greys the button.
    /// </summary>
    public void OnClickBuyCar()
    {
        if (waitPayCallback)
        {
            string tip = Localization.Get("UIActivity_16", true);
            TipManager.Instance.ShowTip(tip, null, null, null);
            return;
        }
        if (m_shop_config == null)
        {
            LogManager.LogError("读取shop配置信息出错");
            return;
        }
        if (IsHasCar(m_shop_config.Gain_Resource_Type))
        {
            string tip = Localization.Get("CAR_SALE_6", true);
            TipManager.Instance.ShowTip(tip, null, null, null);
            ShopDataManager.Singleton().GetCarSaleData();
            return;
        }
        PayDataManager.Instance.Pay(m_shop_config.ID);
        waitPayCallback = true;
        ShowButton();
    }
}
