/*
 * Shows one drive-ability card. It reads the card's current and selected level from
 * ProfileDataManager, then fills labels, icons, star bars and the lock, cost and max-level state
 * from the DataConfigDriver row for that type and level. A TweenRotation flips the card in two
 * 90-degree halves, swapping front and rear at the midpoint, so a selected level between 0 and the
 * current level can be picked on the back. Both level-up and level-select requests go to the
 * server, and OnDriveResult handles the reply: it either commits the selection or starts the
 * chained light, fly, level-text and set-button effects. m_type has to be set before Start runs,
 * because GetLevel derives the drive type from it.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using zenvodor;
using zenvodor.app.unit;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;

public class UIAbilityItem : Controller
{
    public UILabel m_txtLv;
    public UILabel m_txt2Lv;
    public UILabel m_txtSelectLv;
    public UILabel m_txtIntro;
    public UILabel m_txtUnlockIntro;
    public UILabel m_txtCost;

    public UIButton m_btnSet;
    public UISprite m_spriteIcon;
    public UISprite m_sprite2Icon;

    public UIAbilityItemStar m_StarBar;
    public UIAbilityItemStar m_StarBar2;

    public GameObject m_objMaxLevel;
    public GameObject m_objCost;
    public GameObject m_objLock;

    public UIButton m_btnUp;

    public GameObject front;
    public GameObject rear;

    /** 设置提示相关 --------------------------------------*/

    public GameObject m_tipSet;            // 使用的提示
    /// <summary>
    /// Hidden in Awake and played once by ShowSetEff, after a successful upgrade that started from
    /// level 1.
    /// </summary>
    public UISpriteAnimation m_setEff;     // 设置按钮光的效果
    public GameObject unlockEffect;     

    /** 私有：等级相关特效及按钮响应 ---------------------*/
    GameObject m_flyEff;            // 光点升级时的飞行特效
    GameObject m_effLight;          // 光点亮起时的特效
    GameObject m_effLvTxtLight;     // 太阳点升级时的文本特效

    /// <summary>
    /// Effect name prefixes; the show methods append m_type before loading, and ShowLightPointEff
    /// picks the big or little light by level parity.
    /// </summary>
    private string m_bigLightName = "jn_dgd_";
    private string m_littleLightName = "jn_xgd_";
    private string m_lvTxtLightName = "jn_djsg_";
    private string m_flyName = "jn_fxgq_";

    /// <summary>
    /// True from the start of a flip until OnMove180Finish; while set, the upgrade, set and OK
    /// buttons do nothing.
    /// </summary>
    bool m_isPlayReturn = false;
    TweenRotation m_tw;

    /// <summary>
    /// Zero-based drive type, derived in GetLevel as m_type minus 1; it is cast to DriveType for
    /// requests and compared with reply types.
    /// </summary>
    int m_driveType = -1;

    /// <summary>
    /// UIAbilityPage writes -1 here for an empty slot.
    /// </summary>
    public int m_type;              // 1-5: 反应,操控,漂移，喷射二，喷射终极
    uint m_level;                   // 当前等级
    /// <summary>
    /// m_selectLv is the selection the server has confirmed; m_tmpLv is the pending value edited by
    /// plus and minus and sent on OK. They are equal when nothing is pending.
    /// </summary>
    uint m_selectLv = 0;            // 已设置等级
    uint m_tmpLv = 0;               // 可设置等级

    /// <summary>
    /// True when CanUnlockDrive rejects the current level; OpenLock compares the new unlock state
    /// against this old value.
    /// </summary>
    bool m_isLock = false;

    DriverConfigInfo m_config;     // 升级前，用来显示当前信息
    /// <summary>
    /// Only assigned when the config has a nonzero UnLockID and the lookup succeeds; while it is
    /// null, OpenLock does nothing.
    /// </summary>
    DriverConfigInfo unlockConfig;  // 解锁物信息
    
    /// <summary>
    /// Set in OnDriveResult when an upgrade from level 1 succeeds. While set, SkillUpSucceed skips
    /// the immediate tip; ShowSetEff clears it, and OnEnable resets it.
    /// </summary>
    bool m_needShowSetEff = false;

    /// <summary>
    /// Taken from m_config.CanSetLevel in Start only. It stays false when showInfo found no config,
    /// which keeps the set button, the set effect and the tip hidden.
    /// </summary>
    bool canSetLv = false;

    /// <summary>
    /// Both faces are switched on while GetLevel and showInfo fill the card, then the rear is
    /// hidden so the card starts front-up.
    /// </summary>
    void Start()
    {
        front.SetActive(true);
        rear.SetActive(true);
        m_tw = gameObject.GetComponentInChildren<TweenRotation>();
       
        GetLevel();
        showInfo();

        if (m_config != null)
        {
            canSetLv = m_config.CanSetLevel;
        }

        // The set button appears only for a nonzero level on a config that allows level setting.
        m_btnSet.gameObject.SetActive(level == 0? false : canSetLv);
        front.SetActive(true);
        rear.SetActive(false);
    }

    void Awake()
    {
        m_setEff.gameObject.SetActive(false);
    }

    void Update() { }

    void OnEnable()
    {
        // The same two handlers are removed in OnDisable, so replies and profile updates reach the
        // card only while it is active.
        m_needShowSetEff = false;
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_DRIVE_RESULT, OnDriveResult);
        RegistEvent(GameEvent.EventUserOpt.USER_UPDATE_DRIVE_LV, OnHandleReceiveUserInfo);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_DRIVE_RESULT, OnDriveResult);
        UnRegistEvent(GameEvent.EventUserOpt.USER_UPDATE_DRIVE_LV, OnHandleReceiveUserInfo);
    }

    void GetLevel()
    {
        // Example: an m_type of 3 gives drive type 2, the index the profile lookups use.
        m_driveType = m_type - 1;

        level = ProfileDataManager.Instance.GetDriveLevel((uint)m_driveType);

        // The pending and the confirmed selection both start from the stored selected level.
        m_tmpLv = m_selectLv = ProfileDataManager.Instance.GetSelectDriveLevel(m_driveType);
    }

    /// <summary>
    /// Sprite names are the config's Icon followed by -1 for lit points and -2 for empty ones. Both
    /// bars get the same level and selection.
    /// </summary>
    void InitStarBar()
    {
        if (m_StarBar != null && m_config != null)
        {
            m_StarBar.StartSpriteName = m_config.Icon + "-1";
            m_StarBar.EmptySpriteName = m_config.Icon + "-2";

            m_StarBar.SetLevel(level, m_selectLv);
        }

        if (m_StarBar2 != null && m_config != null)
        {
            m_StarBar2.StartSpriteName = m_config.Icon + "-1";
            m_StarBar2.EmptySpriteName = m_config.Icon + "-2";

            m_StarBar2.SetLevel(level,m_selectLv);
        }
    }

    /// <summary>
    ///保存设置的已选等级
    /// </summary>
    void SaveSetSelectLv()
    {
        // Runs only after the server confirms a select. It writes m_tmpLv, as a byte, into the
        // profile field for this drive type and into m_selectLv; a type outside the five cases
        // changes nothing.
        switch ((DriveType)(byte)m_driveType)
        {
            case DriveType.DRIVE_TYPE_REACTION:
                m_selectLv = ProfileDataManager.Instance.select_reaction_level = (byte)m_tmpLv;
                break;

            case DriveType.DRIVE_TYPE_CONTROL:
                m_selectLv = ProfileDataManager.Instance.select_control_level = (byte)m_tmpLv;
                break;

            case DriveType.DRIVE_TYPE_DRIFT:
                m_selectLv = ProfileDataManager.Instance.select_drift_level = (byte)m_tmpLv;
                break;

            case DriveType.DRIVE_TYPE_INJECTION_TWO:
                m_selectLv = ProfileDataManager.Instance.select_injection_two_level = (byte)m_tmpLv;
                break;

            case DriveType.DRIVE_TYPE_INJECTION_ULTIMATE:
                m_selectLv = ProfileDataManager.Instance.select_injection_ultimate_level = (byte)m_tmpLv;
                break;
        }
    }

    uint level
    {
        get { return m_level; }
        set
        {
            m_level = value;
        }
    }

    /// <summary>
    /// Re-reads level and config on each call; it is called from Start, on profile updates, and by
    /// name after the unlock effect. With no config for this type and level it returns and leaves
    /// the previous display.
    /// </summary>
    public void showInfo()
    {
        level = ProfileDataManager.Instance.GetDriveLevel((uint)m_driveType);
        m_config = DataConfigDriver.Singleton().GetConfigDriverWithType((uint)m_type, level);
        
        if (m_config == null) { return; }

        // Resetting both values discards any plus or minus edits that were not sent.
        m_selectLv = m_tmpLv = ProfileDataManager.Instance.GetSelectDriveLevel(m_driveType);

        InitStarBar();

        m_txtLv.text = level.ToString() + Localization.Get("TXT_3");        // 级
        m_txt2Lv.text = level.ToString() + Localization.Get("TXT_3");        // 级

        m_txtSelectLv.text = m_selectLv.ToString() + Localization.Get("TXT_3"); // 级
        m_txtIntro.text = m_config.Intro;
        m_txtCost.text = AwardTool.ChangeValue(m_config.UpgradeCost_Value);

        m_spriteIcon.spriteName = "icon" + m_config.Icon;
        m_sprite2Icon.spriteName = "icon" + m_config.Icon;

        // The unlock text joins two optional parts: the prerequisite ability's name and level, and
        // the stage still to be cleared. If both are empty, the label keeps its earlier text.
        string str = string.Empty;
        if (m_config.UnLockID != 0)
        {
            unlockConfig = DataConfigDriver.Singleton().GetConfigInfo(m_config.UnLockID);
            if (unlockConfig != null)
            {
                str += unlockConfig.Name + Localization.Get("SKILL_1") + unlockConfig.Level + Localization.Get("TXT_3") + "\n";
            }
        }

        if (m_config.UnlockCopy != 0)
        {
            // The stage part is added only when the required stage has not been played at the
            // required star count.
            bool opened = DataUserManager.Singleton().GetUserInstance().HadPlayedEle(m_config.UnlockCopy, m_config.UnlockCopyStar);
            if (!opened)
            {
                LevelDataInfo unlockConfi = DataConfigLevel.Singleton().GetLevelInfoByID(m_config.UnlockCopy);
                str += Localization.Get("SKILL_3") + unlockConfi.Name + "\n" + Localization.Get("SKILL_2");
            }
        }

        if (!string.IsNullOrEmpty(str))
        {
            m_txtUnlockIntro.text = str;
        }

        // The lock comes from CanUnlockDrive for the current level, not from whether unlock text
        // was built.
        m_isLock = !ProfileDataManager.Instance.CanUnlockDrive((uint)m_type, m_level, false);

        m_txtIntro.SetIsGray(m_isLock);

        m_spriteIcon.SetIsGray(m_isLock);

        m_objLock.SetActive(m_isLock);

        if (m_isLock == true)
        {
            m_objCost.SetActive(false);
            m_objMaxLevel.SetActive(false);
        }
        else
        {
            // A NextID of 0 is treated as the top level: the max-level marker replaces the cost.
            if (m_config.NextID == 0)
            {
                m_objCost.SetActive(false);
                m_objMaxLevel.SetActive(true);
            }
            else
            {
                m_objCost.SetActive(true);
                m_objMaxLevel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sends the upgrade request with the current level; the outcome comes back through
    /// OnDriveResult.
    /// </summary>
    public void OnUpButton()
    {
        if (m_isPlayReturn)
            return;
        DriveDataManager.Instance.ReqDriveLevel((uint)m_type, level,true);
    }

    /// <summary>
    /// 设置按钮--点击后旋转木板弹出设置界面
    /// </summary>
    public void OnClickButtonSetLv()
    {
        // First half of the flip: 0 to 90 degrees in 0.5 s. OnMove90Finish is invoked when it ends
        // and turns the card on to 180.
        if (m_isPlayReturn)
            return;

        m_isPlayReturn = true;
        m_tipSet.SetActive(false);
        if (m_tw)
        {
            m_tw.enabled = true;
            m_tw.ResetToBeginning();
            
            m_tw.from = new Vector3(0, 00, 0);
            m_tw.to = new Vector3(0, 90, 0);
            m_tw.delay = 0;
            m_tw.duration = 0.5f;

            m_tw.Play();

            Invoke("OnMove90Finish", m_tw.delay + m_tw.duration);
        }
    }
    
    /// <summary>
    /// 确认按钮--点击后旋转木板弹回主界面
    /// </summary>
    public void OnClickButtonOK()
    {
        // Reverse flip: 180 to 90 degrees, then OnBack90Finish turns to 0. The delay is the 0 left
        // by the earlier halves.
        if (m_isPlayReturn)
            return;

        m_isPlayReturn = true;
        m_tw.enabled = true;
        m_tw.ResetToBeginning();

        m_tw.from = new Vector3(0, 180, 0);
        m_tw.to = new Vector3(0, 90, 0);
        m_tw.duration = 0.5f;

        m_tw.Play();

        Invoke("OnBack90Finish", m_tw.delay + m_tw.duration);

        // The card flips back in every case; a request goes out only when the pending level
        // differs from the confirmed one.
        if (m_tmpLv == m_selectLv)
        {
            return;
        }
       
        // The selection is not stored here; SaveSetSelectLv commits it when a successful reply
        // arrives.
        ReqDriveLevel req = new ReqDriveLevel();
        req.opt_type = DriveLevelOptType.EDriveLevelOptType_Select;
        req.drive_type = (DriveType)(byte)m_driveType;
        req.level = (byte)m_tmpLv;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_DRIVE_LEVEL, req);
    }

    /// <summary>
    /// Capped at the current level. Example: at level 4 with m_tmpLv 4, lv becomes 5 and the click
    /// is ignored.
    /// </summary>
    public void OnClickButtonPlusLevel()
    {
        int lv = (int)m_tmpLv + 1;

        if (lv > level)
        {
            return;
        }

        SetSelectLv(lv);
    }

    public void OnClickButtonMinusLevel()
    {
        // Computed as int so that 0 minus 1 gives -1 and is rejected, where a uint would wrap
        // round.
        int lv = (int)m_tmpLv - 1;
        if (lv < 0)
        {
            return;
        }

        SetSelectLv(lv);
    }

    /// <summary>
    /// Shows the pending level on the label and on both bars; m_selectLv stays as it was until the
    /// server confirms.
    /// </summary>
    void SetSelectLv(int lv)
    {
        m_tmpLv = (uint)lv;
        m_txtSelectLv.text = lv + Localization.Get("TXT_3"); //级
        m_StarBar.SetLevel(level, m_tmpLv);
        m_StarBar2.SetLevel(level, m_tmpLv);
    }

    // 木板90度后解锁,开始转木板
    void OnMove90Finish()
    {
        // At 90 degrees the faces swap, then the second half turns from 90 to 180.
        ShowRear();
        m_tw.enabled = true;
        m_tw.ResetToBeginning();
 
        m_tw.from = new Vector3(0, 90, 0);
        m_tw.to = new Vector3(0, 180, 0);
        m_tw.delay = 0;
        m_tw.duration = 0.5f;

        m_tw.Play();

        Invoke("OnMove180Finish", m_tw.delay + m_tw.duration);
    }

    // 木板0度,转木板结束
    void OnMove180Finish()
    {
        // End of every flip, whichever direction it went, because OnBack90Finish also schedules
        // this.
        m_isPlayReturn = false;
    }

    // 木板90度后解锁,开始转木板
    void OnBack90Finish()
    {
        ShowFront();

        m_tw.enabled = true;
        m_tw.ResetToBeginning();
      
        m_tw.from = new Vector3(0, 90, 0);
        m_tw.to = new Vector3(0, 0, 0);
        m_tw.delay = 0;
        m_tw.duration = 0.5f;

        m_tw.Play();
        Invoke("OnMove180Finish", m_tw.delay + m_tw.duration);
    }

    void ShowRear()
    {
        front.SetActive(false);
        rear.SetActive(true);
    }

    void ShowFront()
    {
        front.SetActive(true);
        rear.SetActive(false);
    }

    /// <summary>
    /// 响应驾驶技能升级回包
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    object OnDriveResult(object pSender)
    {
        // Each card registers for the same reply event, so replies for other drive types are
        // ignored.
        RepDriveResult rep = pSender as RepDriveResult;

        if (rep == null)
            return null;

        // {0:驾驶反应,1:驾驶控制,2:驾驶漂移,3:喷气阶2,4:喷气终极}
        if (rep.drive_type != (DriveType)(byte)m_driveType)
        {
            return null;
        }
        
        switch (rep.opt_type)
        {
            case DriveLevelOptType.EDriveLevelOptType_Select:
                {
                    if (rep.result == DriveResultType.DRIVE_RESULT_TYPE_SUCCED)
                    {
                        SaveSetSelectLv();
                    }
                }
                break;

            case DriveLevelOptType.EDriveLevelOptType_UpLevel:
                {
                    if ((uint)rep.drive_type == m_driveType)
                    {
                        if (rep.result == DriveResultType.DRIVE_RESULT_TYPE_SUCCED)
                        {

                            // The level is checked before it is replaced, so the set effect is
                            // queued when the upgrade started from level 1.
                            if (level == 1)
                            {
                                m_needShowSetEff = true;
                            }
                            level = rep.level;
                            SkillUpSucceed();
                        }
                    }
                }
                break;
        }

        return null;
    }

    /// <summary>
    /// 接受用户数据更新回包
    /// </summary>
    /// <param name="pSender"></param>
    /// <returns></returns>
    object OnHandleReceiveUserInfo(object pSender)
    {
        // OpenLock must run first: it compares the new unlock state with the m_isLock left by the
        // previous showInfo, which showInfo then recomputes.
        OpenLock();
    	showInfo();
        return null;
    }

    /// <summary>
    /// Plays the sound and starts the effect chain. When the set effect is pending, the tip waits
    /// for ShowSetButton.
    /// </summary>
    void SkillUpSucceed()
    {
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.SKILL_UP_SUCCEED);

        ShowLightPointEff();

            if (m_needShowSetEff == true)
                return;

        ShowSetTip();
    }

    void ShowLightPointEff()
    {
        // Chain timing: the light lasts 2 s; after 0.2 s the fly effect runs for 0.5 s; then the
        // level-text effect starts, and 0.5 s later ShowSetEff runs.
        float duration = 0.3f + 1.7f;

        // Even levels use the little light and odd levels the big one. Example: level 3 with
        // m_type 2 loads the big prefix followed by "2".
        string name = m_level%2 == 0? m_littleLightName:m_bigLightName;
        name += m_type.ToString();

        // GetSpriteByLv maps odd levels into the lit list and even levels into the empty list.
        Vector3 starPos = m_StarBar.GetSpriteByLv(m_level).transform.position;;

        m_effLight = UnityEngine.Object.Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(name)) as GameObject;
        m_effLight.AddComponent("EffectAutoDestroy");
        m_effLight.GetComponent<EffectAutoDestroy>().TimeOut = duration;

        GameObjectTool.AttachToFatherWithRestore(m_effLight, gameObject);
	    NGUITools.SetLayer(m_effLight, this.gameObject.layer);
        // Only x and y come from the star; the effect keeps its own z.
        m_effLight.transform.position = new Vector3(starPos.x, starPos.y, m_effLight.transform.position.z);

        Invoke("ShowFlyLightEff", 0.2f);
    }

    void ShowFlyLightEff()
    {
        float duration = 0.5f;

        string name = m_flyName + m_type.ToString();

        Vector3 starPos = m_StarBar.GetSpriteByLv(m_level).transform.position;
        m_flyEff = UnityEngine.Object.Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(name)) as GameObject;

        m_flyEff.AddComponent("EffectAutoDestroy");
        m_flyEff.GetComponent<EffectAutoDestroy>().TimeOut = duration;

        GameObjectTool.AttachToFatherWithRestore(m_flyEff, gameObject);
        NGUITools.SetLayer(m_flyEff, this.gameObject.layer);

        m_flyEff.transform.position = new Vector3(starPos.x, starPos.y, m_effLight.transform.position.z);

        Hashtable ht = new Hashtable();
        Vector3 toPos = m_txtLv.transform.position;
        ht.Add("position", new Vector3(toPos.x, toPos.y, m_flyEff.transform.position.z));
        // The move takes 0.3 s, so the effect reaches the level label before its 0.5 s
        // auto-destroy.
        ht.Add("time", duration - 0.2f);
        ht.Add("easeType", iTween.EaseType.linear);

        iTween.MoveTo(m_flyEff, ht);

        // Starts the level-text effect as the fly effect expires.
        Invoke("ShowLvTxtEff", duration);
    }

    void ShowLvTxtEff()
    {
        float duration = 0.3f + 1.7f;

        string name = m_lvTxtLightName + m_type.ToString();

        m_effLvTxtLight = UnityEngine.Object.Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(name)) as GameObject;

        m_effLvTxtLight.AddComponent("EffectAutoDestroy");
        m_effLvTxtLight.GetComponent<EffectAutoDestroy>().TimeOut = duration;

        GameObjectTool.AttachToFatherWithRestore(m_effLvTxtLight, gameObject);
        NGUITools.SetLayer(m_effLvTxtLight, this.gameObject.layer);


        Vector3 toPos = m_txtLv.transform.position;
        m_effLvTxtLight.transform.position = new Vector3(toPos.x, toPos.y, m_effLvTxtLight.transform.position.z);

        Invoke("ShowSetEff", 0.2f + 0.3f);
    }


    void ShowSetEff()
    {
        // Plays once: it needs level setting allowed and the pending flag, and it clears that
        // flag.
        if (canSetLv == false)
            return;

        if (m_needShowSetEff == false)
            return;

        m_needShowSetEff = false;

        if (m_setEff != null)
        {
            m_setEff.namePrefix = "set_";
            m_setEff.framesPerSecond = 12;
            m_setEff.loop = false;
            m_setEff.GetComponent<UISprite>().MakePixelPerfect();
            m_setEff.gameObject.SetActive(true);

            // When the non-looping animation ends, the effect is hidden and the button and tip are
            // shown.
            m_setEff.OnPlayFinished = delegate()
            {
                ShowSetButton();
            };

            // The level is nonzero after the upgrade, so this follows canSetLv.
            m_btnSet.gameObject.SetActive(level == 0? false : canSetLv);
            
        }
    }

    void ShowSetButton()
    {
        m_setEff.gameObject.SetActive(false);
        m_btnSet.gameObject.SetActive(true);

        ShowSetTip();
    }

    void ShowSetTip()
    {
        // Restarts the tip's alpha tween from its beginning on each call; clicking set hides the
        // tip again.
        if (canSetLv == false)
            return;

        m_tipSet.SetActive(true);
        TweenAlpha_Extern tween = m_tipSet.GetComponent<TweenAlpha_Extern>();
        tween.enabled = true;
        tween.ResetToBeginning();
    }

    void PlayBtnClickEff()
    {
    }

    void RemoveBtnClickEff()
    {
    }

    /**
     *  用于解锁
     */
    public void OpenLock()
    {

        // Only cards with a prerequisite ability take part.
        if (unlockConfig == null)
            return;

        // Depends on the hierarchy: the great-grandparent holds UIProfileDrivingAbility and the
        // parent holds UIAbilityPage. Only cards on the current page play the effect.
        if (transform.parent.parent.parent.GetComponent<UIProfileDrivingAbility>()
                            .m_curPage != (transform.parent.GetComponent<UIAbilityPage>()).m_page)
            return;

        bool temp = ProfileDataManager.Instance.CanUnlockDrive((uint)m_type, m_level, false);

        // Plays the unlock effect only when a locked card becomes unlockable, and refreshes by
        // name once the effect's duration has passed.
        if (temp && m_isLock)
        {
            EffectHelper.play(unlockEffect);
            float x = EffectHelper.getDuration(unlockEffect);
            Invoke("showInfo", x);

        }
    }

}
