/*
 * Runs the shop's car-selection screen. ShowUI asks the level system to load the shop scene,
 * optionally with a preselected car id. When the init-finished event arrives, or Start finds the
 * shop scene already present, the handler binds the car-port singleton, the attributes panel and
 * the page-dot control. After that, the previous/next buttons, the page dots and the toggles move
 * the car port and copy the new current car into the attributes panel, the user's car-port data
 * and the page indicator. Event listeners are registered 0.3 s after enable and removed on
 * disable. Returning is blocked with a guide while the user owns no cars.
 */
using System;
using UnityEngine;
using zenvodor.app.scene;
using zenvodor.app.unit;
using zenvodor.app.shop;

public class UIBuyCarInterface : UIBase
{
    public GameObject previousButton;
    public GameObject nextButton;
    private DataUserInfo userInfo;
    private UIShopCarPort m_CarPort;
    private UIBuyCarAttributesPanel m_AttributesPanel;
    private ShowCurrentPagePointsControl showPage;
    public GameObject bottomPanel;
    
    public UIBuyCarInterface()
    { }

    public void SwitchInterface(bool showBottom)
    {
        if (showBottom)
        {
            
            // Slides the bottom panel to a target 360 units below its current local position;
            // hiding just deactivates it with no animation.
            UISlideIn(bottomPanel, new Vector3(bottomPanel.transform.localPosition.x, bottomPanel.transform.localPosition.y - 360, bottomPanel.transform.localPosition.z));
        }
        else
        {
            bottomPanel.SetActive(false);
        }
    }

    private void Awake()
    {
        UIEventListener.Get(previousButton).onClick = PreviousCarButtonOnClick;
        UIEventListener.Get(nextButton).onClick = NextCarButtonOnClick;
    }

    #region override UIBASE

    public override void ShowUI(object pSender)
    {
        LogManager.Log("MainInterface : ShowUI");

        DataLevelSendInfo sendInfo = new DataLevelSendInfo();
        uint selcarId = 0;
        if (pSender != null)
        {
            try
            {
                // Unboxing to uint only succeeds for a boxed uint; any other type throws
                // InvalidCastException, which is treated the same as no preselection (0).
                selcarId = (uint)pSender;
            }
            catch (Exception)
            {
                selcarId = 0;
            }
        }
        sendInfo.ID = 1001;
        sendInfo.MainType = (uint)zenvodor.app.scene.SceneType.SceneTypeShop;
        sendInfo.SubType = 0;
        sendInfo.MapPrefab = "Scene_Shop";
        // A zero id leaves Parm at its default, so only a real car id is forwarded to the shop
        // level.
        if (selcarId != 0)
        {
            sendInfo.Parm = (int)selcarId;
        }
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, sendInfo);
    }

    /// <summary>
    /// Lazily caches the car port, attributes panel and page control; the button handlers below use
    /// these fields without checks, so they rely on this having run once.
    /// </summary>
    private object OnHandleListenInitLevelFinish(object pSender)
    {
        if (m_CarPort == null)
        {
            m_CarPort = UIShopCarPort.Singleton();
        }
        if (m_AttributesPanel == null)
        {
            m_AttributesPanel = gameObject.GetComponentInChildren<UIBuyCarAttributesPanel>();
        }
        m_AttributesPanel.SwitchCar(m_CarPort.GetCurrentCar());

        m_CarPort.EnableShow();
        if (showPage == null)
        {
            showPage = OtherTool.GetChildWithName("ShowPagePanel", transform).GetComponent<ShowCurrentPagePointsControl>();
        }
        if (showPage != null)
        {
            showPage.toggleSpan = 90f;
            showPage.canClick = true;
            // The page dots mirror the car port's count and position, and ChangePage sends a dot
            // selection back into ChangeCar.
            showPage.PageCount = m_CarPort.GetCarCount();
            showPage.CurrentPage = m_CarPort.GetCurrentPos();
            showPage.ShowSwitchButton = false;
            showPage.ChangePage = ChangeCar;
        }
        
        SoundManager.Singleton().m_SoundGirls.Play(m_CarPort.GetCurrentCar().m_CarConfig.Audio_ID);
        return null;
    }

    #endregion

    void Start()
    {
        userInfo = DataUserManager.Singleton().GetUserInfo();
        // When the shop scene object is already there, the finish handler is called directly
        // rather than waiting for the event.
        if (GameObject.Find("Scene_Shop") != null)//重新加载过场景了
        {
            OnHandleListenInitLevelFinish(null);
        }
        SetTitle(Localization.Get("UIBuyCarInterface1"));
    }

    void Update()
    {
    }

    /// <summary>
    /// 可能上一个界面还没有销毁,注册新面板的事件消息 暂时 0.3秒 后（取消上一个页面的注册）再去注册
    /// </summary>
    private void OnEnable()
    {
        // Unity's Invoke finds the method by name, so renaming registerEvent would stop
        // registration without a compile error.
        Invoke("registerEvent", 0.3f);
    }
    bool IsInit=false;

    void registerEvent()
    {
        // Keeps registration to once per enabled period; OnDisable clears the flag so the next
        // enable registers again.
        if (IsInit==true)
        {
            return;
        }
        IsInit = true;
        InitButtonMessage(transform);

        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleListenInitLevelFinish);
        RegistFunctionWithButtonID(ButtonID.UIMainInterface.ShowCarDetailButton, ShowCarDetailButtonOnClick);
    }

    private void OnDisable()
    {
        IsInit = false;
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnHandleListenInitLevelFinish);
        UnRegistFunctionWithButtonID(ButtonID.UIMainInterface.ShowCarDetailButton, ShowCarDetailButtonOnClick);
    }

    #region  Button onClick Function

    public void PreviousCarButtonOnClick(GameObject arg)
    {
        // Moves only when the car port allows it, then re-reads the current car and pushes it to
        // the attributes panel, the user's car port (by TypeId) and the page dots, and plays that
        // car's voice clip.
        if (m_CarPort.GetIsMoveLeft())
        {
            m_CarPort.SetMoveLeft();
            UICarPortCar currentCar = m_CarPort.GetCurrentCar();
            m_AttributesPanel.SwitchCar(currentCar);
            DataUserManager.Singleton().GetUserCarPort().SwitchCar(currentCar.m_CarConfig.TypeId);
            showPage.CurrentPage = m_CarPort.GetCurrentPos();
            SoundManager.Singleton().m_SoundGirls.Play(currentCar.m_CarConfig.Audio_ID);
        }
    }
    public void NextCarButtonOnClick(GameObject arg)
    {
        // Mirror of the previous-car handler, stepping right.
        if (m_CarPort.GetIsMoveRight())
        {
            m_CarPort.SetMoveRight();
            UICarPortCar currentCar = m_CarPort.GetCurrentCar();
            m_AttributesPanel.SwitchCar(currentCar);
            DataUserManager.Singleton().GetUserCarPort().SwitchCar(currentCar.m_CarConfig.TypeId);
            showPage.CurrentPage = m_CarPort.GetCurrentPos();
            SoundManager.Singleton().m_SoundGirls.Play(currentCar.m_CarConfig.Audio_ID);
        }
    }


    private object ShowCarDetailButtonOnClick(object arg)
    {
        LogManager.Log("打开汽车展示界面！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIShowCarDetailInterface");
        return null;
    }
    int ClickCount = 0;
    /// <summary>
    /// debug,报名台
    /// </summary>
    private void DoubleClickDebugButton()
    {
        ClickCount++;
        if (GlobalConst.IsDebugResult)
        {
            // Opens the debug screen only in debug builds, on a click count of at least two while
            // the current car's mCarID is 1016; ClickCount is never reset, so every later click
            // also qualifies.
            if (ClickCount >= 2 && m_CarPort.GetCurrentCar().m_CarParmmeter.mCarID == 1016)
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIDebug");
            }
        }
    }

    #region 女郎

    private object ShowGirlsButtonOnClick(object arg)
    {
        LogManager.Log("打开女郎界面！");
       
        ShowUIInfo info = new ShowUIInfo();
        info.UIName = "UIShop";
        // The shop type is passed as a uint sender to the UIShop screen.
        info.pSender = Convert.ToUInt32(ShopType.Shop_Girl);

        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        return null;
    }
    #endregion


    private bool GetIsInGreenHand()
    {
        // True when the user's car port reports zero or fewer cars.
        return DataUserManager.Singleton().GetUserCarPort().GetCarCount() <= 0;
    }

    private void ShowGuide()
    {
        UIGuideManager.Singleton().setCurGuideId((uint)GuideCameraPosSetting.ChangeCarBack);
        UIGuideManager.Singleton().showGuide();
    }


    /// <summary>
    /// With no cars the return shows the guide instead. Otherwise it hides this UI by its
    /// GameObject name and reloads level 1001 with prefab Scene_0_1, using the shop's MainType.
    /// </summary>
    private void OnClickReturn()
    {
        LogManager.Log("返回！");

        if (GetIsInGreenHand() ==true)
        {
            ShowGuide();
            return;
        }

        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
        //返回到主界面。

        DataLevelSendInfo sendInfo = new DataLevelSendInfo();
        sendInfo.ID = 1001;
        sendInfo.MainType = (uint)zenvodor.app.scene.SceneType.SceneTypeShop;
        sendInfo.SubType = 0;
        sendInfo.MapPrefab = "Scene_0_1";
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, sendInfo);
    }

    public void OnToggleChanged(GameObject Target)
    {
        // Toggle GameObject names must be integer page indexes; int.Parse throws FormatException
        // for any other name.
        m_CarPort.SetMovePos(int.Parse(Target.name));
        showPage.CurrentPage= int.Parse(Target.name);
        m_AttributesPanel.SwitchCar(m_CarPort.GetCurrentCar());
        DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
    }

    /// <summary>
    /// Same selection sequence as OnToggleChanged, but driven by the page control's index, and
    /// without playing a sound.
    /// </summary>
    private void ChangeCar(int currentCar)
    {
        m_CarPort.SetMovePos(currentCar);
        showPage.CurrentPage = currentCar;
        m_AttributesPanel.SwitchCar(m_CarPort.GetCurrentCar());
        DataUserManager.Singleton().GetUserCarPort().SwitchCar(m_CarPort.GetCurrentCar().m_CarConfig.TypeId);
    }

    #endregion
}
