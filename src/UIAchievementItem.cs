/*
 * Shows one achievement row and keeps it current. show() stores the player's progress record and
 * its stage config, and updateData redraws the row in one of three states: a claimable reward
 * (claim button plus glow), finished (finished marker), or in progress (count and fill bar). While
 * enabled, the row listens for achievement-change messages and re-reads its record from
 * AchievementDataManager when the change matches its config's main type. Clicking claim sends a
 * reward request and flies a coin effect to the gold icon on the profile screen's title panel,
 * which then scales. Test controls, shown only when AchievementDataManager.AchievementTest is set,
 * send progress overrides for this achievement.
 */
using System;
using System.Collections;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.achievement;
using UnityEngine;
public class UIAchievementItem : Controller
{
    //---------------------
    public UILabel IntroLabel;
    public UILabel GoldNumLabel;
    public UILabel RateLabel;
    public UIButton DrawButton;
    public UIButton TestButton;
    public UIButton Test2Button;
    public UIButton FinishedButton;
    public UISlider RateSlider;
    public GameObject coinSprite;
    public UITexture m_icon;
    /// <summary>
    /// Stage config the row is drawn from; its MainType decides which change messages this row
    /// reacts to.
    /// </summary>
    public AchievementConfigInfo m_config;
    //---------------------

    private TitlePanelControl titlePanel;

    /// <summary>
    /// Progress record from AchievementDataManager; null until show() gets one, and change messages
    /// are ignored while it is null.
    /// </summary>
    private DataAchievementInfo m_Data;
    public GameObject m_eff;

    /// <summary>
    /// Profile screen found by name in Start; the coin effect flies to the gold icon on its title
    /// panel.
    /// </summary>
    private UIBase uiProfile;

    //---------------------
    public UIInput m_testInput;

    //---------------------
    // Use this for initialization
    void Start()
    {
        //--------------
        uiProfile = UIManager.Singleton().GetCurrentUIWithName("Main_UIProfile");

        // Start runs once per object, so the test controls reflect the flag only as it was at that
        // moment.
        TestButton.gameObject.SetActive(AchievementDataManager.AchievementTest);
        Test2Button.gameObject.SetActive(AchievementDataManager.AchievementTest);
        m_testInput.gameObject.SetActive(AchievementDataManager.AchievementTest);

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        // Paired with the unregister in OnDisable, so a hidden row does not react to changes.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE, OnAchievementChange);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ACHIEVEMENT_CHANGE, OnAchievementChange);
    }

    object OnAchievementChange(object pSender)
    {
        RepAchievementChange change = pSender as RepAchievementChange;
        if (change != null && m_Data != null)
        {
            // Only changes for this row's main type trigger a redraw.
            if (change.type == m_config.MainType)
            {
                m_Data = AchievementDataManager.Singleton().GetAchievementInfo(change.type);
                // The row's own config is written onto the record the manager returns, so the
                // redraw stays on the stage this row was shown with.
                m_Data.Config = m_config;
                updateData();
            }
        }
        return null;
    }

    //--------------------------
    public void show(DataAchievementInfo data, AchievementConfigInfo config)
    {
        // Both values are stored before the checks; a null record or config skips the redraw and
        // leaves the widgets as they were.
        m_Data = data;
        m_config = config;

        if (m_Data == null)
            return;

        if (m_config != null)
        {
            updateData();
        }
    }

    private void updateData()
    {
        // Config-driven parts are redrawn on every call, whatever the progress state.
        IntroLabel.text = m_config.Intro;
        m_icon.mainTexture = ResourcesManager.Singleton().LoadIconAchievementTexture(m_config.Icon);
        m_icon.MakePixelPerfect();
        GoldNumLabel.text = "+" + m_config.RewardValue.ToString();

        // The glow is hidden first so that only the claimable branch turns it back on.
        m_eff.gameObject.SetActive(false);

        // With no server element, only the config parts are updated and the state widgets keep
        // their last visibility.
        if (m_Data.Elem != null)
        {
            // The claimable check comes before the finished check, so a record that reports both
            // shows the claim button.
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
            else//只需要处理进行中
            {
                RateLabel.text = m_Data.Elem.progress_count.ToString();
                // The float casts avoid integer division; e.g. progress 12 of target 25 gives
                // 0.48, where integer division would give 0.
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
        if (m_Data == null)
            return;
        if (m_Data.Elem == null)
            return;

        ReqGetAchievementAward reqmess = new ReqGetAchievementAward();
        // The type comes from the record while the stage comes from this row's config, narrowed to
        // a byte.
        reqmess.achievement_type = (AchievementType)m_Data.Elem.type;
        reqmess.award_progress = (byte)m_config.Progress;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_GET_ACHIEVEMENT_AWARD, reqmess);

        // The coin effect plays as soon as the request is sent, before any reply; the refresh
        // arrives later as a change message.
        PlayGainAwardEff();

    }

    //---------------------
    public void OnTest()
    {
        if (m_Data == null || m_config == null)
            return;

        uint valueNum = 0;
        // A failed parse leaves 0, so empty or non-numeric input falls through to the minimum
        // below; "30" sends 30, "abc" sends 1.
        uint.TryParse(m_testInput.label.text, out valueNum);

        ReqAchievementTest reqmess = new ReqAchievementTest();
        reqmess.achievement_type = (AchievementType)(byte)m_config.MainType;
        reqmess.progress_count = (uint)Mathf.Max(1, valueNum);
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ACHIEVEMENT_TEST, reqmess);
    }

    //---------------------
    public void OnTest2()
    {
        if (m_Data == null || m_config == null)
            return;

        ReqAchievementTest reqmess = new ReqAchievementTest();
        reqmess.achievement_type = (AchievementType)(byte)m_config.MainType;
        // Sends the stage's full target value as progress, which jumps the achievement straight to
        // its threshold.
        reqmess.progress_count = m_config.TargetValue;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ACHIEVEMENT_TEST, reqmess);
    }

    private void PlayGainAwardEff()
    {
        // One duration drives the effect's lifetime, the tween and the delayed gold-icon pulse, so
        // the effect is removed just as it lands.
        float moveTime = 0.3f;
        //1.特效           
        Vector3 startPos = coinSprite.transform.position;
        GameObject effobj = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(EffectID.GAIN_GOLD)) as GameObject;
        effobj.AddComponent("EffectAutoDestroy");
        effobj.GetComponent<EffectAutoDestroy>().TimeOut = moveTime;

        GameObjectTool.AttachToFatherWithRestore(effobj, this.gameObject);
        NGUITools.SetLayer(effobj, this.gameObject.layer);

        effobj.transform.position = new Vector3(startPos.x, startPos.y, -3);

        // The gold icon is drawn by another UI camera, so its position goes world to screen with
        // that camera and back to world with this row's camera.
        Camera uiCamera = NGUITools.FindCameraForLayer(uiProfile.gameObject.layer);
        Vector3 vec3 = uiCamera.WorldToScreenPoint( uiProfile.m_TitlePanelControl.m_goldIcon.transform.position);
        Camera currentCamera = NGUITools.FindCameraForLayer(this.gameObject.layer);
        Vector3 vec3New = currentCamera.ScreenToWorldPoint(vec3);
        //2.飞行
        Hashtable ht = new Hashtable();
        ht.Add("position", vec3New);
        ht.Add("time", moveTime);
        ht.Add("easeType", iTween.EaseType.easeOutSine);

        iTween.MoveTo(effobj, ht);
        // Invoke calls by method name, so renaming PlayGoldEff stops the pulse without any compile
        // error.
        Invoke("PlayGoldEff", moveTime);
    }
    void PlayGoldEff()
    {
        if (uiProfile != null)
           uiProfile.m_TitlePanelControl.PlayGoldScale(false);

    }
}
