/*
 * Shows one achievement row with its description, icon, gold reward and a state that is claimable,
 * finished, or in progress with a count and slider. The parent calls show with the data and
 * config. While the row is enabled, achievement-change messages of the same main type reload the
 * data from AchievementDataManager and redraw. Claiming sends a request and immediately plays a
 * gold effect that flies from coinSprite to the gold icon of the Main_UIProfile UI, then pulses
 * that icon. When AchievementDataManager.AchievementTest is true, two test buttons send
 * progress-test requests.
 */
using System;
using System.Collections;
using UnityEngine;
using zenvodor.app.achievement;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;

/// <summary>
/// 广告改装
/// </summary>
[AddComponentMenu("Controller/UIActivity/UIActivityRefitItem")]
public class UIActivityRefitItem : Controller
{

    public UILabel IntroLabel; // 完成条件

    public UILabel GoldNumLabel; // 完成奖励

    public UILabel RateLabel; // 完成进度

    public UIButton DrawButton; // 领取按钮 

    public UIButton TestButton;

    public UIButton Test2Button;

    public UIButton FinishedButton; // 完成按钮

    public UISlider RateSlider; // 进度条

    public GameObject coinSprite;

    public UITexture m_icon;

    /// <summary>
    /// Set by show. updateData and the click handlers all read it.
    /// </summary>
    public AchievementConfigInfo m_config;

    public GameObject m_eff;

    private TitlePanelControl titlePanel;

    /// <summary>
    /// Set by show and replaced on matching change messages.
    /// </summary>
    private DataAchievementInfo m_Data; // 成就数据

    /// <summary>
    /// Looked up once in Start. If it is null, the claim effect is skipped.
    /// </summary>
    private UIBase uiProfile;

	// Use this for initialization
	void Start () 
	{
        uiProfile = UIManager.Singleton().GetCurrentUIWithName("Main_UIProfile");
        // The test buttons are only visible when the test flag is on at Start.
        TestButton.gameObject.SetActive(AchievementDataManager.AchievementTest);
        Test2Button.gameObject.SetActive(AchievementDataManager.AchievementTest);
    }
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE, new RegistFunction(OnAchievementChange));
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE, new RegistFunction(OnAchievementChange));
    }

    // 成就信息改变
    private object OnAchievementChange(object pSender)
    {
        RepAchievementChange info = pSender as RepAchievementChange;
        // The row only reacts after show has supplied data, and only to its own main type.
        if (info != null && m_Data != null && info.type == m_config.MainType)
        {
            m_Data = AchievementDataManager.Singleton().GetAchievementInfo(info.type);
            // The fresh data is given the row's config again before redrawing.
            m_Data.Config = m_config;
            updateData();
        }
        return null;
    }

    public void show(DataAchievementInfo data, AchievementConfigInfo config)
    {
        m_Data = data;

        m_config = config;

        // Without data the config is still stored, but nothing is drawn.
        if (m_Data == null)
            return;

        if (m_config != null)
        {
            updateData();
        }
    }

    private void updateData()
    {
        IntroLabel.text = m_config.Intro;

        m_icon.mainTexture = ResourcesManager.Singleton().LoadIconAchievementTexture(m_config.Icon, true); 
        m_icon.MakePixelPerfect();

        GoldNumLabel.text = "+" + m_config.RewardValue.ToString();

        // The effect is turned off first and switched back on only in the claimable branch.
        m_eff.gameObject.SetActive(false);

        // With no Elem, only the description, icon and reward are refreshed, and the buttons keep
        // their last state.
        if (m_Data.Elem != null)
        {
            // The claimable state is checked before finished, so it wins if both are true.
            if (m_Data.IsCanDraw())
            {
                DrawButton.gameObject.SetActive(true);
                RateLabel.gameObject.SetActive(false);
                RateSlider.gameObject.SetActive(false);
                FinishedButton.gameObject.SetActive(false);
                m_eff.gameObject.SetActive(true);
            }
            else if (m_Data.IsFinished())
            {
                DrawButton.gameObject.SetActive(false);
                RateLabel.gameObject.SetActive(false);
                RateSlider.gameObject.SetActive(false);
                FinishedButton.gameObject.SetActive(true);
            }
            else
            {
                RateLabel.text = m_Data.Elem.progress_count.ToString();
                // The fill is the progress over the target. For example, 3 of 10 gives 0.3.
                RateSlider.value = (float)m_Data.Elem.progress_count / (float)m_config.TargetValue;

                DrawButton.gameObject.SetActive(false);
                RateLabel.gameObject.SetActive(true);
                RateSlider.gameObject.SetActive(true);
                FinishedButton.gameObject.SetActive(false);
            }
        }
    }

    public void OnClickDraw()
    {
        if (m_Data == null || m_Data.Elem == null)
            return;

		ReqGetAchievementAward req = new ReqGetAchievementAward();
        req.achievement_type = (AchievementType)m_Data.Elem.type;
        // The config's Progress is narrowed to a byte for the request.
        req.award_progress = (byte)m_config.Progress;

		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_GET_ACHIEVEMENT_AWARD, req);

        // The effect plays right after the request is sent, without waiting for a reply.
        PlayGainAwardEff();
    }

    public void OnTest()
    {
        if (m_Data == null || m_config == null)
            return;

        ReqAchievementTest req = new ReqAchievementTest();
        req.achievement_type = (AchievementType)(byte)m_config.MainType;
        // Sends one unit of test progress for this row's main type.
        req.progress_count = 1;
            
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ACHIEVEMENT_TEST, req);
    }

    public void OnTest2()
    {
        if (m_Data == null || m_config == null)
            return;

        ReqAchievementTest req = new ReqAchievementTest();
        req.achievement_type = (AchievementType)(byte)m_config.MainType;
        // Sends progress equal to the full target in one step.
        req.progress_count = m_config.TargetValue;

        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ACHIEVEMENT_TEST, req);
    }

    private void PlayGainAwardEff()
    {
        if (uiProfile == null)
            return;

        // The same 0.3 seconds is used for the effect's lifetime, the tween and the delay of
        // PlayGoldEff.
        float time = 0.3f;

        Vector3 startPos = coinSprite.transform.position;

        GameObject resultSprite = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(EffectID.GAIN_GOLD)) as GameObject;
        resultSprite.AddComponent<EffectAutoDestroy>();
        resultSprite.GetComponent<EffectAutoDestroy>().TimeOut = time;
        GameObjectTool.AttachToFatherWithRestore(resultSprite, gameObject);
        NGUITools.SetLayer(resultSprite, gameObject.layer);

        // The z of -3 is fixed, whatever coinSprite's z is.
        resultSprite.transform.position = new Vector3(startPos.x, startPos.y, -3);

        //获取当前ui摄像机
        Camera cameraUI = NGUITools.FindCameraForLayer(uiProfile.gameObject.layer);
        // The gold icon's world position is taken to screen space through the profile UI's camera,
        // then back to world space through this row's camera. This lets the tween end on the icon
        // even when the two layers use different cameras.
        Vector3 screenPos = cameraUI.WorldToScreenPoint(uiProfile.m_TitlePanelControl.m_goldIcon.transform.position);
        //获取目标摄像机
        Camera cameraObject = NGUITools.FindCameraForLayer(gameObject.layer);
        Vector3 endPos = cameraObject.ScreenToWorldPoint(screenPos);

        Hashtable hashtable = new Hashtable();
        hashtable.Add("position", endPos);
        hashtable.Add("time", time);
        hashtable.Add("easeType", iTween.EaseType.easeOutSine);

        iTween.MoveTo(resultSprite, hashtable);

        // Called by name, so the method must keep the name PlayGoldEff.
        Invoke("PlayGoldEff", time);
    }

    private void PlayGoldEff()
    {
        if (uiProfile != null)
        {
            uiProfile.m_TitlePanelControl.PlayGoldScale(false);
        }
    }
}
