/*
 * Shows one fleet skill as a card. It reads the player's level for the skill type in m_type, looks
 * up that level's config, and fills the icon, name sprite, star bar, level, intro and upgrade
 * cost. When the config has no next entry, the cost area is swapped for a max-level marker. The
 * upgrade button asks the UI system to open the skill upgrade window for this type. While enabled,
 * the card listens for the skill-upgrade event; when its own type is upgraded it plays a sound and
 * a timed chain of effects, then redraws.
 */
using System.Collections;
using UnityEngine;
using zenvodor.app.team;

public class UIFleet2SkillItem : Controller
{
	public UILabel m_txtLv;
	public UILabel m_txtIntro;
	public UILabel m_txtCost;
	public UISprite spr_icon;
	public UISprite spr_txt;
	public UIAbilityItemStar m_StarBar;
    public GameObject m_objMaxLevel;
    public GameObject m_objCost;
    public UIButton m_btnUp;
    public GameObject front;

    private GameObject m_flyEff;
    private GameObject m_effLight;
    private GameObject m_effLvTxtLight;

    /// <summary>
    /// Skill type, cast to GroupSkillType for lookups; UIFleet2SkillPage sets -1 here on a
    /// transparent placeholder card.
    /// </summary>
    public int m_type;
    private uint m_level;
    private FleetSkillConfigInfo m_config;

    private string m_bigLightName = "jn_dgd_";
    private string m_littleLightName = "jn_xgd_";
    private string m_lvTxtLightName = "jn_djsg_";
    private string m_flyName = "jn_fxgq_";
	
	/// <summary>
	/// ShowInfo runs in Start rather than Awake because Unity calls Start after the creating code
	/// returns, so the m_type that UIFleet2SkillPage.Show assigns right after Instantiate is
	/// already in place.
	/// </summary>
	void Start()
	{
        ShowInfo();
	}

	void Update()
	{
		
	}

    void OnEnable()
    {
        // The event is registered only while the card is enabled and removed in OnDisable, so
        // hidden cards don't react to upgrades.
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_SKILL_UPGRADE, OnSkillUpgrade);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_SKILL_UPGRADE, OnSkillUpgrade);
    }

    private void InitStarBar()
    {
        if (m_StarBar != null && m_config != null)
        {
            // Star sprites are derived from the config icon: icon 3 gives "3-1" for lit stars and
            // "3-2" for empty ones.
            m_StarBar.StartSpriteName = m_config.Icon + "-1";
            m_StarBar.EmptySpriteName = m_config.Icon + "-2";
            m_StarBar.SetLevel(m_level, 0);
        }
    }

    private uint level
    {
        get { return m_level; }
        set { m_level = value; }
    }
    public void ShowInfo()
    {
        level = FleetMyData.Instance().GetSkillLv((GroupSkillType)m_type);
        m_config = DataConfigFleetSkill.Singleton().GetConfigDriverWithType((uint)m_type, m_level);
        // With no config for this type and level, return before touching any widget and leave the
        // card as it was.
        if (m_config == null)
        {
            return;
        }

        InitStarBar();
        spr_icon.spriteName = "icon" + m_config.Icon;
        spr_icon.MakePixelPerfect();
        spr_txt.spriteName = "txt" + m_config.Icon;
        m_txtLv.text = m_level.ToString() + Localization.Get("TXT_3");
        m_txtIntro.text = m_config.Intro;
        m_txtCost.text = Localization.Get("FLEET_SKILL_UPGRADE_6") + m_config.LevelUp_Value.ToString();

        // NextID 0 marks the last level: hide the cost and show the max-level marker.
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

    public void OnClickUpgrade()
    {
        LogManager.Log("OnClickUpgrade");
        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.UIName = "UIFleetSkillUpgrade";
        // Boxed as uint, because a boxed int would fail an `is uint` test such as the one in
        // UIFleet2SkillUpgrade.ShowUI.
        showInfo.pSender = (uint)m_type;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
    }

    private object OnSkillUpgrade(object pSender)
    {
        if (pSender == null)
        {
            return null;
        }
        // Only a boxed GroupSkillType equal to this card's own type triggers anything; other
        // payloads are ignored.
        if (pSender is GroupSkillType)
        {
            GroupSkillType type = (GroupSkillType)pSender;
            if ((int)type == m_type)
            {
                // SkillUpSucceed runs before ShowInfo, so ShowLightPointEff reads m_level and the
                // star bar before the refresh, while the delayed ShowFlyLightEff reads them after
                // it.
                SkillUpSucceed();
                ShowInfo();
            }
        }
        return null;
    }

    private void SkillUpSucceed()
    {
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.SKILL_UP_SUCCEED);
        // Types 6 and up play only the sound and skip the effect chain.
        if (m_type >= 6) // 后面的技能没有
        {
            return;
        }
        ShowLightPointEff();
    }

    private void ShowLightPointEff()
    {
        float timeOut = 2.0f;
        // Even levels pick the little light and odd levels the big one, then the type number is
        // appended: level 4 with type 2 loads m_littleLightName followed by "2".
        string effName = (m_level % 2 == 0) ? m_littleLightName : m_bigLightName;
        effName += m_type.ToString();
        // The light goes onto the star sprite for the current level; only x and y are copied, so
        // the effect keeps its own z after attaching.
        Vector3 imgPos = m_StarBar.GetSpriteByLv(m_level).transform.position;
		m_effLight = GameObject.Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(effName)) as GameObject;
		m_effLight.AddComponent<EffectAutoDestroy> ();
		// EffectAutoDestroy with TimeOut 2 removes the light after two seconds, so no cleanup is
		// done here.
		m_effLight.GetComponent<EffectAutoDestroy> ().TimeOut = timeOut;
        GameObjectTool.AttachToFatherWithRestore(m_effLight, gameObject);
		NGUITools.SetLayer(m_effLight, gameObject.layer);
        m_effLight.transform.position = new Vector3(imgPos.x, imgPos.y, m_effLight.transform.position.z);
        // Invoke works by method name, so renaming ShowFlyLightEff would silently stop the chain;
        // after the 0.2 s delay the point light is still alive.
        Invoke("ShowFlyLightEff", 0.2f);
    }

    private void ShowFlyLightEff()
    {
        float flyTime = 0.5f;
        string effName = m_flyName + m_type.ToString();
        Vector3 imgPos = m_StarBar.GetSpriteByLv(m_level).transform.position;
		m_flyEff = GameObject.Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(effName)) as GameObject;
		m_flyEff.AddComponent<EffectAutoDestroy> ();
		m_flyEff.GetComponent<EffectAutoDestroy> ().TimeOut = flyTime;
        GameObjectTool.AttachToFatherWithRestore(m_flyEff, gameObject);
		NGUITools.SetLayer(m_flyEff, gameObject.layer);
        // Takes its z from m_effLight, which ShowLightPointEff created 0.2 s earlier with a 2 s
        // lifetime, so that object still exists at this point.
        m_flyEff.transform.position = new Vector3(imgPos.x, imgPos.y, m_effLight.transform.position.z);

        Hashtable hashtable = new Hashtable();
        Vector3 txtPos = m_txtLv.transform.position;
        hashtable.Add("position", new Vector3( txtPos.x, txtPos.y, m_flyEff.transform.position.z));
        // The move takes flyTime - 0.2 = 0.3 s, so it ends before the flying light is destroyed at
        // 0.5 s.
        hashtable.Add("time", flyTime - 0.2f);
        hashtable.Add("easeType", iTween.EaseType.linear);
        iTween.MoveTo(m_flyEff, hashtable);

        // ShowLvTxtEff fires at 0.5 s, just as the flying light reaches the level label and is
        // removed.
        Invoke("ShowLvTxtEff", flyTime);
    }

    private void ShowLvTxtEff()
    {
        float timeOut = 2f;
        string effName = m_lvTxtLightName + m_type.ToString();
		m_effLvTxtLight = GameObject.Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(effName)) as GameObject;
		m_effLvTxtLight.AddComponent<EffectAutoDestroy> ();
		m_effLvTxtLight.GetComponent<EffectAutoDestroy> ().TimeOut = timeOut;
        GameObjectTool.AttachToFatherWithRestore(m_effLvTxtLight, gameObject);
		NGUITools.SetLayer(m_effLvTxtLight, gameObject.layer);
        Vector3 txtPos = m_txtLv.transform.position;
        // Placed over the level label with the prefab's own z, and destroyed after two seconds by
        // EffectAutoDestroy.
        m_effLvTxtLight.transform.position = new Vector3(txtPos.x, txtPos.y, m_effLvTxtLight.transform.position.z);
        
    }
}
