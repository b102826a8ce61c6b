/*
 * Shows the detail panel for the car port singleton's current car and hands off to the shop or the
 * sharing screens. ShowUI switches the car port display on and, only when called with no argument,
 * plays the current car's voice clip after checking the car and its config. Returning hides the
 * panel and switches the display off. The share button starts hidden and appears once a
 * screenshot-finished event arrives, and that event also opens the large picture share UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIShowCarDetail : UIBase
{
    public UnityEngine.Object togglePrefab;
    public GameObject colorPanel;
    public UILabel costLabel;
    public GameObject printButton;
    private Transform m_Trans;
    private UICarPort m_CarPort;
    private UICarPortCar currentCar;
    private int currentColor = 0;
    private int oldCurrent = 0;
    private Renderer carRender;
    private Renderer carRender_Low;
    private Vector3 startPos = new Vector3(-940, 530, 0);
    private List<Material> mats = new List<Material>();
    private List<Material> mats_Low = new List<Material>();


    /// <summary>
    /// 截图分享按钮
    /// </summary>
    public GameObject m_ShareButtonGameObj;

    // Use this for initialization
    void Awake()
    {

    }

    void OnEnable()
    {
        m_Trans = base.transform;
        RegistEvent(GameEvent.EventTencent.Event_Tencent_SHARE_SCREEN_SHOT_FINISH, OnHandleScreenShotFinish);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_SHARE_SCREEN_SHOT_FINISH, OnHandleScreenShotFinish);
    }

    // Use this for initialization
    void Start()
    {
        SetTitle(Localization.Get("UIShowCarDetail_1"));
        m_ShareButtonGameObj.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {

    }
    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);

        // If the car port is missing, nothing is enabled. A missing car or car config only skips
        // the sound.
        m_CarPort = UICarPort.Singleton();
        if (m_CarPort == null)
        {
            LogManager.LogError("m_CarPort is null!");
            return;
        }
        m_CarPort.EnableShow();
        if (pSender == null)   //当为空时，发送语音
        {
            if (m_CarPort.GetCurrentCar() == null)
            {
                LogManager.LogError("m_CarPort.GetCurrentCar is null!");
                return;
            }
            if (m_CarPort.GetCurrentCar().m_CarConfig == null)
            {
                LogManager.LogError("m_CarPort.GetCurrentCar().m_CarConfig is null!");
                return;
            }
            SoundManager.Singleton().m_SoundGirls.Play(m_CarPort.GetCurrentCar().m_CarConfig.Audio_ID);
        }
    }

    /// <summary>
    /// Only index 0 acts, and vObj must be a boxed int. The shop receives a boxed uint, which
    /// UIShop takes as its type: vObj 3 opens type 5, and any other int opens type 1.
    /// </summary>
    protected void GoToShop(int index, object vObj)
    {
        if (index == 0)
        {
            LogManager.Log("进入商城！");
            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = "UIShop";
            showInfo.pSender = (uint)((int)vObj == 3 ? 5 : 1);
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        }
    }

    /// <summary>
    /// m_CarPort is set in ShowUI, so this relies on ShowUI having run with a car port present.
    /// </summary>
    void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIShowCarDetailInterface");
        m_CarPort.DisableShow();
        LogManager.Log("返回！");
    }

    public void OnClickShareButton()
    {
        LogManager.Log("OnClickShareButton");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIShareLogo");
        SendEvent(GameEvent.SysEvent.EVENT_SYS_STAR_SHARE, null);
    }

    private object OnHandleScreenShotFinish(object arg)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UITencentShareBigPic");
        if (m_ShareButtonGameObj != null)
        {
            m_ShareButtonGameObj.gameObject.SetActive(true);
        }
        return null;
    }

}
