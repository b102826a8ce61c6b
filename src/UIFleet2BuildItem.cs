/*
 * One upgrade slot for a fleet building type. It reads the shop level and the config for its type,
 * then shows the icon, stars, level, description, and either the cost or the required team level.
 * A max-level marker appears when no next config exists. Clicking upgrade sends a request with the
 * type and the current level. When a fleet-data update shows a higher shop level, a timed chain of
 * effects plays (star light, then a fly-to-level effect, then a glow on the level label) and the
 * display refreshes. Slots with a negative m_type are placeholders and skip subscribing to
 * updates.
 */
using UnityEngine;
using System.Collections;
using zenvodor.app.scene;

public class UIFleet2BuildItem : Controller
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
    /// Set by the page: either a building type from config or -1 for an empty placeholder slot.
    /// </summary>
    public int m_type;
    /// <summary>
    /// Cached shop level; OnUpdateFleet compares it with the live value to detect an upgrade.
    /// </summary>
    private uint m_level;
    private FleetBuildCfgInfo m_config;

    /// <summary>
    /// Effect resource prefixes; the building type number is appended, so type 2 gives "jn_fxgq_2"
    /// for the fly effect.
    /// </summary>
    private string m_bigLightName = "jn_dgd_";
    private string m_littleLightName = "jn_xgd_";
    private string m_lvTxtLightName = "jn_djsg_";
    private string m_flyName = "jn_fxgq_";

    // Use this for initialization
    void Start()
    {
        ShowInfo();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        if (m_type < 0)
        {
            return;
        }
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE, OnUpdateFleet);
    }

    void OnDisable()
    {
        if (m_type < 0)
        {
            return;
        }
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_DATA_UPDATE, OnUpdateFleet);
    }

    private void InitStarBar()
    {
        if (m_StarBar != null && m_config != null)
        {
            // Star sprites come from the config icon, with "-1" for filled and "-2" for empty.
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
        // The level comes from the single shop level, not from a per-type value, and the config is
        // looked up by type together with that level.
        level = FleetMyData.Instance().shop_lv;
        m_config = DataConfigFleetBuild.Singleton().GetCfgInfo((uint)m_type, m_level);
        if (m_config == null)
        {
            return;
        }
        InitStarBar();
        spr_icon.spriteName = "build" + m_config.Icon;
        spr_icon.MakePixelPerfect();

        spr_txt.spriteName = "build_txt" + m_config.Icon;
        spr_txt.MakePixelPerfect();

        m_txtLv.text = m_level + Localization.Get("TXT_3");
        m_txtIntro.text = m_config.Text;


        // Below the config's required team level, the cost label shows that requirement instead of
        // the upgrade value.
        if (FleetMyData.Instance().lv < m_config.TeamLevel)
        {
            m_txtCost.text = string.Format(Localization.Get("FLEET_BUILD_1"), m_config.TeamLevel);
        }
        else
        {
            m_txtCost.text = string.Format(Localization.Get("FLEET_BUILD_2"), m_config.LevelupValue);
        }

        // The config with the next Id is treated as the next level; when none exists, the slot
        // shows max level and hides the cost.
        FleetBuildCfgInfo cfg = DataConfigFleetBuild.Singleton().GetCfgInfo(m_config.Id + 1);
        if (cfg == null)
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
        FleetDataManager.Instance.ReqUpgradeShop((uint)m_type, level, true);

    }

    private object OnUpdateFleet(object pSender)
    {
        if (m_type >= (int)BuildType.Max || m_type < 0)
        {
            return null;
        }
        // The effects start before ShowInfo. ShowLightPointEff therefore reads the old m_level,
        // while the effects delayed by Invoke read the level ShowInfo has just raised.
        if (level < FleetMyData.Instance().shop_lv)
        {
            SkillUpSucceed();
            ShowInfo();
        }
        return null;
    }


    private void SkillUpSucceed()
    {
        if (m_type >= (int)BuildType.Max || m_type < 0)
        {
            return;
        }
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.SKILL_UP_SUCCEED, -1);
        ShowLightPointEff();
    }

    /// <summary>
    /// 显示出现的亮点效果
    /// </summary>
    private void ShowLightPointEff()
    {
        float time = 2f;
        // Even levels use the small light and odd levels the big one; level 4 on type 1 gives
        // "jn_xgd_1".
        string resourceName = (m_level % 2 == 0) ? m_littleLightName : m_bigLightName;
        resourceName += "" + m_type;
        Vector3 lightPos = m_StarBar.GetSpriteByLv(m_level).transform.position;
        m_effLight = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(resourceName)) as GameObject;
        m_effLight.AddComponent("EffectAutoDestroy");
        (m_effLight.GetComponent<EffectAutoDestroy>()).TimeOut = time;
        m_effLight.AttachToFatherWithRestore(this.gameObject);
        NGUITools.SetLayer(m_effLight, this.gameObject.layer);
        m_effLight.transform.position = new Vector3(lightPos.x, lightPos.y, m_effLight.transform.position.z);

        // Invoke finds the method by its string name, so renaming ShowFlyLightEff or ShowLvTxtEff
        // breaks the chain.
        this.Invoke("ShowFlyLightEff", 0.2f);
    }

    /// <summary>
    /// 显示飞到经验条的效果
    /// </summary>
    private void ShowFlyLightEff()
    {
        float time = 0.5f;
        string resourceName = m_flyName + m_type;
        Vector3 lightPos = m_StarBar.GetSpriteByLv(m_level).transform.position;
        m_flyEff = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(resourceName)) as GameObject;
        m_flyEff.AddComponent("EffectAutoDestroy");
        (m_flyEff.GetComponent<EffectAutoDestroy>()).TimeOut = time ;
        m_flyEff.AttachToFatherWithRestore(this.gameObject);
        NGUITools.SetLayer(m_flyEff, this.gameObject.layer);
        m_flyEff.transform.position = new Vector3(lightPos.x, lightPos.y, m_effLight.transform.position.z);


        Hashtable ht = new Hashtable();
        Vector3 lvTxtPos = m_txtLv.transform.position;
        ht.Add("position",new Vector3(lvTxtPos.x,lvTxtPos.y,m_flyEff.transform.position.z));
        // The move lasts 0.3 s (0.5 minus 0.2), so it finishes before ShowLvTxtEff starts at 0.5
        // s.
        ht.Add("time",time - 0.2f);
        ht.Add("easeType",iTween.EaseType.linear);
        iTween.MoveTo(m_flyEff,ht);

        this.Invoke("ShowLvTxtEff", time);
    }

    /// <summary>
    /// 显示在等级字上的效果
    /// </summary>
    private void ShowLvTxtEff()
    {
        float time = 2f;
        string resourceName = m_lvTxtLightName + m_type;
        m_effLvTxtLight = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(resourceName)) as GameObject;
        m_effLvTxtLight.AddComponent("EffectAutoDestroy");
        (m_effLvTxtLight.GetComponent<EffectAutoDestroy>()).TimeOut = time;
        m_effLvTxtLight.AttachToFatherWithRestore(this.gameObject);
        NGUITools.SetLayer(m_effLvTxtLight, this.gameObject.layer);
        Vector3 lvTxtPos = m_txtLv.transform.position;
        m_effLvTxtLight.transform.position = new Vector3(lvTxtPos.x, lvTxtPos.y, m_effLvTxtLight.transform.position.z);
    }
}
