/*
 * Shows the player's driver profile card. Init runs on every enable and fills the portrait,
 * world-grade icon and labelled stats from the user info in DataUserManager, and Start requests
 * the morale ranking and the honour list. Stat buttons send profile tab-change events. Honour
 * replies fill honorList and the selected title type and rank, which ShowTitleEffect turns into an
 * effect prefab named from those two values and uses to reposition the title button. OnClickTitle
 * passes that state to the title panel and swaps it in for the card until the panel calls
 * OnTitleComeBack.
 */
using UnityEngine;
using System.Collections.Generic;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.unit;


public class UIDriverFile : Controller
{
    public UILabel txt_1;
    public UILabel txt_2;
    public UITexture tex_role;
    public UILabel txt_name;
    public UILabel txt_ID;
    public UILabel txt_fleet;
    public UILabel txt_morale;
    public UILabel txt_rank;
    public UILabel txt_drive;
    public UILabel txt_skill;
    public UILabel txt_vip;
    public UITexture tex_vip;
    public UILabel txt_cup;
    public UITexture tex_grade;
    public UIButton btn_title;
    public UIButton btn_morale;
    public UIButton btn_drive;
    public UIButton btn_skill;
    public UIButton btn_vip;
    public UIButton btn_cup;
    public GameObject fileObj;
    public UITitlePanel titlePanel;
    public GameObject titleEffect;

    /// <summary>
    /// Prefix of title effect prefab names; ShowTitleEffect appends the honour type and rank.
    /// </summary>
    public static string TITLE_NAME_1 = "chenghao_effect_LV";
    /// <summary>
    /// Name of the effect currently attached under titleEffect; empty when none is shown.
    /// </summary>
    string m_eff_name;
    /// <summary>
    /// Selected honour type and its ranking; 0 in either means no title effect is shown.
    /// </summary>
    uint type = 0;
    uint subType = 0;

    /// <summary>
    /// One list instance is refilled in place on each honour reply and handed by reference to the
    /// title panel, so the panel sees later refills.
    /// </summary>
    List<RepHonorGainItem> honorList = new List<RepHonorGainItem>();

    // Use this for initialization
    void Start()
    {
		// The replies come back through events that OnEnable registers; Unity runs OnEnable before
		// Start, so the first replies are caught.
		TopRankDataManager.Instance.ReqTopRankMorale (false);
		ProfileDataManager.Instance.ReqHonorGain (true);

		txt_1.text = Localization.Get("DRIVER_FILE_1");
		txt_2.text = Localization.Get("DRIVER_FILE_16");
		txt_vip.text = Localization.Get("DRIVER_FILE_9");
		btn_morale.GetComponentInChildren<UILabel>().text = Localization.Get("DRIVER_FILE_11");
		btn_drive.GetComponentInChildren<UILabel>().text = Localization.Get("DRIVER_FILE_12");
		btn_skill.GetComponentInChildren<UILabel>().text = Localization.Get("DRIVER_FILE_13");
		btn_vip.GetComponentInChildren<UILabel>().text = Localization.Get("DRIVER_FILE_14");
		btn_cup.GetComponentInChildren<UILabel>().text = Localization.Get("DRIVER_FILE_15");
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.EventTop.EVENT_TOP_RANK_MORALE, OnHandleTopRankMorale);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_HONOR_GAIN, onHonorGain);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_HONOR_SELECTED, onHonorSelected);
		// Init runs on each enable, so the card re-reads user info every time it is shown.
		Init ();
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventTop.EVENT_TOP_RANK_MORALE, OnHandleTopRankMorale);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_HONOR_GAIN, onHonorGain);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_HONOR_SELECTED, onHonorSelected);
    }

    void Init()
    {
        DataUserInfo userinfo = DataUserManager.Singleton().GetUserInfo();

        // The portrait texture is chosen by the string form of the user's sex value.
        tex_role.mainTexture = ResourcesManager.Singleton().LoadIconDriverTexture(userinfo.sex.ToString());
        tex_role.suitPic = true;
        tex_role.MakePixelPerfect();

        WorldMatchCfg world_cfg = DataConfigWorldMatch.Singleton().GetCfgInfoBySubType(userinfo.world_grade_show);
        // When no world config matches, the error is logged and the grade icon keeps its previous
        // texture.
        if (world_cfg == null)
        {
            LogManager.LogError("world_cfg is null, id = " + userinfo.world_grade_show);
        }
        else
        {
            tex_grade.mainTexture = ResourcesManager.Singleton().LoadIconCupTexture(world_cfg.Icon);
            tex_grade.suitPic = true;
            tex_grade.MakePixelPerfect();
        }

        txt_name.text = string.Format(Localization.Get("DRIVER_FILE_2"), userinfo.UserName);
        txt_ID.text = string.Format(Localization.Get("DRIVER_FILE_3"), userinfo.ID);
        txt_fleet.text = string.Format(Localization.Get("DRIVER_FILE_4"), FleetMyData.Instance().name);
        txt_morale.text = string.Format(Localization.Get("DRIVER_FILE_5"), AwardTool.ChangeValue(userinfo.morale, 0));
        ShowMorale();
        txt_drive.text = string.Format(Localization.Get("DRIVER_FILE_7"), userinfo.driversLv);
        // The skill figure is the sum of five ability levels; e.g. levels 3, 2, 4, 1 and 0 show
        // 10.
        int skill = userinfo.reaction_level + userinfo.control_level + userinfo.drift_level + userinfo.injection_two_level + userinfo.injection_ultimate_level;
        txt_skill.text = string.Format(Localization.Get("DRIVER_FILE_8"), skill);
        tex_vip.mainTexture = ResourcesManager.Singleton().LoadIconVipTexture(userinfo.VipLevel.ToString());
        txt_cup.text = string.Format(Localization.Get("DRIVER_FILE_10"), userinfo.cup);
    }

    object OnHandleTopRankMorale(object pSender)
    {
        // The event payload is ignored; the rank is re-read from TopRankDataManager's cache.
        ShowMorale();
        return null;
    }

    void ShowMorale()
    {
		// A rank of 0 means unranked and shows the CAR_TEAM_44 text instead of a formatted rank.
		txt_rank.text  = TopRankDataManager.Instance.selfTopMoraleRank == 0 ? Localization.Get("CAR_TEAM_44") : string.Format(Localization.Get("DRIVER_FILE_6"), TopRankDataManager.Instance.selfTopMoraleRank);
    }

    public void OnClickMorale()
    {
        LogManager.Log("OnClickMorale");
        // Each stat button sends the same tab-change event with a different UIProfile tag, and the
        // profile screen switches tabs from that.
        SendEvent(GameEvent.UIEvent.EVENT_UI_CHANGE_PROFILE_TAG, UIProfile.TAG_WORTH);
    }

    public void OnClickDriver()
    {
        LogManager.Log("OnClickDriver");
        SendEvent(GameEvent.UIEvent.EVENT_UI_CHANGE_PROFILE_TAG, UIProfile.TAG_TRAIN);
    }

    public void OnClickSkill()
    {
        LogManager.Log("OnClickSkill");
        SendEvent(GameEvent.UIEvent.EVENT_UI_CHANGE_PROFILE_TAG, UIProfile.TAG_ABILITY);
    }

    public void OnClickVip()
    {
        LogManager.Log("OnClickVip");
        SendEvent(GameEvent.UIEvent.EVENT_UI_CHANGE_PROFILE_TAG, UIProfile.TAG_VIP);
    }
    public void OnClickCup()
    {
        LogManager.Log("OnClickCup");
        SendEvent(GameEvent.UIEvent.EVENT_UI_CHANGE_PROFILE_TAG, UIProfile.TAG_POT);
    }

    public void OnClickGrade()
    {
        LogManager.Log("OnClickGrade");
        DataUserInfo userinfo = DataUserManager.Singleton().GetUserInfo();
        // A grade of 0 means no world grade, and the click does nothing.
        if (userinfo.world_grade_show == 0)
            return;

        WorldMatchCfg world_cfg = DataConfigWorldMatch.Singleton().GetCfgInfoBySubType(userinfo.world_grade_show);
        if (world_cfg == null)
        {
            LogManager.LogError("world_cfg is null, id = " + userinfo.world_grade_show);
            return;
        }

        string str = string.Format(Localization.Get("WORLD_MATCH_33"), world_cfg.Name);
        // The tip shows the grade's name and a single button labelled with TXT_9.
        TipManager.Instance.ShowTip(str, null, new string[] { Localization.Get("TXT_9") });
    }

    public void OnClickTitle()
    {
        LogManager.Log("OnClickTitle");
        fileObj.SetActive(false);
        titlePanel.gameObject.SetActive(true);
        // The panel gets the current selection and the shared honour list before ShowInfo builds
        // its contents.
        titlePanel.type = type;
        titlePanel.subType = subType;
        // The panel calls this back to restore the card, undoing the two visibility swaps above.
        titlePanel.ClickFun = OnTitleComeBack;
        titlePanel.honorList = honorList;
        titlePanel.ShowInfo();
    }

    public object OnTitleComeBack(object pSender)
    {
        LogManager.Log("OnTitleComeBack");
        fileObj.SetActive(true);
        titlePanel.gameObject.SetActive(false);
        return null;
    }

    object onHonorGain(object pSender)
    {
        RepHonorGainList request = (RepHonorGainList)pSender;
        // The list is replaced wholesale with the reply's elements.
        honorList.Clear();
        honorList.AddRange(request.elems);
        // An invalid selection removes any title effect and restores the button's default
        // placement.
        if (request.selected_type == RankHonorType.RankHonorType_Invalid)
        {
            DestroyEffect();
        }
        if (request != null)
        {
            // Every entry whose type matches the selection sets type and rank and rebuilds the
            // effect; if several match, the last one's ranking stays.
            for (int i = 0; i < request.num; i++)
            {
                if (request.elems[i].honor_type == request.selected_type)
                {
                    type = (uint)request.selected_type;
                    subType = request.elems[i].ranking;
                    ShowTitleEffect(type, subType);
                }
            }
        }
        return null;
    }

    object onHonorSelected(object pSender)
    {
        RepHonorSelected request = (RepHonorSelected)pSender;
        if (request != null)
        {
            // Failed selections change nothing.
            if (request.is_succ == 1)
            {
                type = (uint)request.select_type;
                // Type 0 means the title was cleared, so the rank is cleared too and
                // ShowTitleEffect removes the effect.
                if (type == 0)
                {
                    subType = 0;
                }
                else
                {
                    // The rank comes from the first stored entry of the selected type; if none
                    // matches, subType keeps its previous value.
                    for (int i = 0; i < honorList.Count; i++)
                    {
                        if (honorList[i] == null)
                            continue;

                        if ((uint)honorList[i].honor_type == type)
                        {
                            subType = honorList[i].ranking;
                            break;
                        }
                    }
                }
                ShowTitleEffect(type, subType);
            }
        }
        return null;
    }

    void DestroyEffect()
    {
        // Destroys the first child of titleEffect, which is where ShowTitleEffect attaches its
        // effect.
        if(titleEffect.gameObject.transform.childCount > 0)
        {
            GameObject.Destroy(titleEffect.gameObject.transform.GetChild(0).gameObject);
        }
        m_eff_name = string.Empty;
        // Default title button placement and scale, used when no effect is shown.
        btn_title.transform.localPosition = new Vector3(105, -95, 0);
        btn_title.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    void ShowTitleEffect(uint type, uint rank)
    {
        // Runs first, so the effect is always removed and m_eff_name is cleared.
        DestroyEffect();
        
        // With no type or rank, no effect is created and the button stays at the default set by
        // DestroyEffect.
        if (type == 0 || rank == 0)
        {
            m_eff_name = string.Empty;
            return;
        }

        // e.g. type 2, rank 3 gives "chenghao_effect_LV2_03"; a rank of 12 gives
        // "chenghao_effect_LV2_012".
        string eff_name = TITLE_NAME_1 + type + "_0" + rank;
        // DestroyEffect has already cleared m_eff_name, so the effect is always recreated here.
        if (m_eff_name == eff_name)
        {
            return;
        }
        m_eff_name = eff_name;
        GameObject effobj = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(eff_name)) as GameObject; 
        GameObjectTool.AttachToFatherWithRestore(effobj, titleEffect);
        NGUITools.SetLayer(effobj, titleEffect.layer);

        // While an effect is shown, the button sits 100 units lower than its default and is scaled
        // to 0.8.
        btn_title.transform.localPosition = new Vector3(105, -195, 0);
        btn_title.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }
}
