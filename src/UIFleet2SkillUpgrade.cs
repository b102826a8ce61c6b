/*
 * Upgrade window for one fleet skill type. ShowInfo builds a car parameter object from the
 * player's current car twice: once with the skill list for GROUP_SKILL_NULL and once with the list
 * for the selected type. It reads six stats from each, rounded to two decimals, and lists up to
 * three that differ in label, current and next columns. With no next level, it moves the previous
 * next column into the current one instead. The window refreshes when the skill-upgrade event
 * names its type, and the upgrade button sends the request with the current level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zenvodor.app.team;

public class UIFleet2SkillUpgrade : UIBase
{
    /// <summary>
    /// Skill type shown here; set by ShowUI and read by ShowInfo and the event filter.
    /// </summary>
    public uint type;
    public UILabel txt_title;
    public UILabel txt_1;
    public UILabel txt_v_1;
    public UILabel txt_v_2;
    public UILabel txt_v_3;
    public UILabel txt2_v_1;
    public UILabel txt2_v_2;
    public UILabel txt2_v_3;
    public UIGrid txt_grid;
    public UIGrid cur_grid;
    public UILabel txt_cur_lv;
    public UILabel txt_cur_v1;
    public UILabel txt_cur_v2;
    public UILabel txt_cur_v3;

    public UIGrid txt2_grid;
    public UIGrid next_grid;
    public UILabel txt_next_lv;
    public UILabel txt_next_v1;
    public UILabel txt_next_v2;
    public UILabel txt_next_v3;

    public UISprite spr_icon;
    public UISprite spr_txt;

    public UILabel txt_cost;

    /// <summary>
    /// Four parallel lists of three labels each, filled in Start; ShowInfo indexes them together,
    /// so they must keep the same length.
    /// </summary>
    private List<UILabel> txtList = new List<UILabel>();
    private List<UILabel> txt2List = new List<UILabel>();
    private List<UILabel> cur_txtList = new List<UILabel>();
    private List<UILabel> next_txtList = new List<UILabel>();
	// Use this for initialization
	void Start()
    {
        txtList.Add(txt_v_1);
        txtList.Add(txt_v_2);
        txtList.Add(txt_v_3);

        txt2List.Add(txt2_v_1);
        txt2List.Add(txt2_v_2);
        txt2List.Add(txt2_v_3);

        cur_txtList.Add(txt_cur_v1);
        cur_txtList.Add(txt_cur_v2);
        cur_txtList.Add(txt_cur_v3);

        next_txtList.Add(txt_next_v1);
        next_txtList.Add(txt_next_v2);
        next_txtList.Add(txt_next_v3);

        txt_title.text = Localization.Get("FLEET_SKILL_UPGRADE_1");
        txt_1.text = Localization.Get("FLEET_SKILL_UPGRADE_5");
        // type has to be set by this point, by ShowUI or in the inspector, since this is the first
        // ShowInfo call.
        ShowInfo();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        RegistEvent(GameEvent.EventFleet.EVENT_FLEET_SKILL_UPGRADE, OnSkillUpgrade);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventFleet.EVENT_FLEET_SKILL_UPGRADE, OnSkillUpgrade);
    }

    public override void ShowUI(object pSender)
    {
        // Only a boxed uint is accepted; any other payload leaves type unchanged.
        if (pSender is uint)
        {
            type = (uint)pSender;
        }
    }

    public void ShowInfo()
    {
        // item is the config for the current level; its icon and upgrade cost are shown at the
        // end.
        uint lv = FleetMyData.Instance().GetSkillLv((GroupSkillType)type);
        FleetSkillConfigInfo item = DataConfigFleetSkill.Singleton().GetConfigDriverWithType(type, lv);

        txt_cur_lv.text = "LV" + lv;

        // Reference stats come from the current car and driver level, with the skill list returned
        // for GROUP_SKILL_NULL.
        GameCarParameter cur_c = new GameCarParameter();
        DataCarInfo cur_carInfo = DataUserManager.Singleton().GetUserCarPort().GetCurCarData();
        cur_c.InitWithConfig(cur_carInfo.m_CarID, cur_carInfo, DataUserManager.Singleton().GetUserInfo().driversLv, 1, true);
        cur_c.SetTeamSkillLevel(FleetMyData.Instance().GetSkillList(GroupSkillType.GROUP_SKILL_NULL));

        // 时速100
        float cur_time = (float)System.Decimal.Round((decimal)cur_c.GetTimeWithSpeed(100), 2);
        // 速度
        float cur_speed_max = (float)System.Decimal.Round((decimal)cur_c.GetMaxSpeed(), 2);
        // 小喷加速，  
        float cur_speed_no2 = (float)System.Decimal.Round((decimal)cur_c.GetNo2SpeedUp(0), 2);
        // 血量
        float cur_hp = (float)System.Decimal.Round((decimal)cur_c.GetMaxHP(), 2);
        // 小喷后速度
        float cur_speed_no2_max = (float)System.Decimal.Round((decimal)cur_c.GetNo2MaxSpeed(1), 2);
        // 碰撞减少速度
        float cur_speed_reduce = (float)System.Decimal.Round((decimal)cur_c.GetShowColliderSubSpeed(), 2) * 100;
        // A missing config for lv + 1 means there is no next level, so the else branch runs.
        FleetSkillConfigInfo item_next = DataConfigFleetSkill.Singleton().GetConfigDriverWithType(type, lv + 1);

        if (item_next != null)
        {
            txt_next_lv.text = "LV" + (lv + 1);

            GameCarParameter c = new GameCarParameter();
            c.InitWithConfig(cur_carInfo.m_CarID, cur_carInfo, DataUserManager.Singleton().GetUserInfo().driversLv, 1, true);
            // The preview object differs from the reference one only in the skill list, which here
            // is the one returned for the selected type.
            c.SetTeamSkillLevel(FleetMyData.Instance().GetSkillList((GroupSkillType)type));

            // 时速100
            float time = (float)System.Decimal.Round((decimal)c.GetTimeWithSpeed(100), 2);
            // 速度
            float speed_max = (float)System.Decimal.Round((decimal)c.GetMaxSpeed(), 2);
            // 小喷加速，  
            float speed_no2 = (float)System.Decimal.Round((decimal)c.GetNo2SpeedUp(0), 2);
            // 血量
            float hp = (float)System.Decimal.Round((decimal)c.GetMaxHP(), 2);
            // 小喷后速度
            float speed_no2_max = (float)System.Decimal.Round((decimal)c.GetNo2MaxSpeed(1), 2);
            // 碰撞减少速度
            float speed_reduce = (float)System.Decimal.Round((decimal)c.GetShowColliderSubSpeed(), 2) * 100;

            // Rows are built only for stats whose two-place rounded values differ, in a fixed
            // order from time-to-100 through collision speed loss, so a change that rounds away
            // produces no row.
            List<SkillNextShow> list = new List<SkillNextShow>();
            if (time != cur_time)
            {
                SkillNextShow skill = new SkillNextShow();
                skill.cur = cur_time;
                skill.next = time;
	            skill.txt = Localization.Get("FLEET_SKILL_V_1");
	            list.Add(skill);
            }
            if (speed_max != cur_speed_max)
            {
                SkillNextShow skill = new SkillNextShow();
                skill.cur = cur_speed_max;
                skill.next = speed_max;
                skill.txt = Localization.Get("FLEET_SKILL_V_2");
                list.Add(skill);
            }
            if (speed_no2 != cur_speed_no2)
            {
                SkillNextShow skill = new SkillNextShow();
                skill.cur = cur_speed_no2;
                skill.next = speed_no2;
                skill.txt = Localization.Get("FLEET_SKILL_V_3");
                list.Add(skill);
            }
            if (hp != cur_hp)
            {
                SkillNextShow skill = new SkillNextShow();
                skill.cur = cur_hp;
                skill.next = hp;
                skill.txt = Localization.Get("FLEET_SKILL_V_4");
                list.Add(skill);
            }
            if (speed_no2_max != cur_speed_no2_max)
            {
                SkillNextShow skill = new SkillNextShow();
                skill.cur = cur_speed_no2_max;
                skill.next = speed_no2_max;
                skill.txt = Localization.Get("FLEET_SKILL_V_5");
                list.Add(skill);
            }
            if (speed_reduce != cur_speed_reduce)
            {
                SkillNextShow skill = new SkillNextShow();
                skill.cur = cur_speed_reduce;
                skill.next = speed_reduce;
                skill.txt = Localization.Get("FLEET_SKILL_V_6");
                // The collision value was multiplied by 100 after rounding, for example 0.1234
                // becomes 0.12 and then about 12, hence the "%" suffix.
                skill.isEx = "%";
                list.Add(skill);
            }

            float minX = 0;
            for (int i = 0; i < list.Count; i++)
            {
                // Only three rows exist, so if more than three stats differ, the later ones in
                // check order are dropped.
                if (i >= txtList.Count || i >= txt2List.Count || i >= cur_txtList.Count || i >= next_txtList.Count)
                {
                    break;
                }
                txtList[i].text = list[i].txt;
                txt2List[i].text = list[i].txt;

                cur_txtList[i].text = list[i].cur.ToString() + list[i].isEx;
                next_txtList[i].text = list[i].next.ToString() + list[i].isEx;

                // minX ends as the widest label, for example widths 80 and 120 give 120, so both
                // value grids start at their label grid's x plus 150.
                if( txtList[i].width > minX)
                {
                    minX = txtList[i].width;
                }
            }
            // Rows left without a stat are blanked, from list.Count up to the shortest list
            // length.
            for (int i = list.Count; i < txtList.Count && i < txt2List.Count && i < cur_txtList.Count && i < next_txtList.Count; i++)
            {
                txtList[i].text = string.Empty;
                txt2List[i].text = string.Empty;
                cur_txtList[i].text = string.Empty;
                next_txtList[i].text = string.Empty;
            }
            cur_grid.transform.localPosition = new Vector3(txt_grid.transform.localPosition.x + minX + 30, cur_grid.transform.localPosition.y, 0);
            next_grid.transform.localPosition = new Vector3(txt2_grid.transform.localPosition.x + minX + 30, next_grid.transform.localPosition.y, 0);
        }
        else
        {
            // With no next level, the level label is cleared, the texts the previous ShowInfo put
            // in the right-hand columns move to the left ones, and the right ones are emptied;
            // indexing relies on txt2List being as long as the other three lists.
            txt_next_lv.text = string.Empty;
            int count = txt2List.Count;
            for (int i = 0; i < count; i++ )
            {
                txtList[i].text = txt2List[i].text;
                cur_txtList[i].text = next_txtList[i].text;

                txt2List[i].text = string.Empty;
                next_txtList[i].text = string.Empty;
            }
        }

        // Sprite names follow the same "icon" and "txt" prefix pattern as UIFleet2SkillItem.
        spr_icon.spriteName = "icon" + item.Icon;
        spr_txt.spriteName = "txt" + item.Icon;

        // FLEET_SKILL_UPGRADE_4 is used as a format string whose two arguments are the upgrade
        // cost and the current fleet funds.
        txt_cost.text = string.Format(Localization.Get("FLEET_SKILL_UPGRADE_4"), item.LevelUp_Value, FleetMyData.Instance().funds);
    }

    /// <summary>
    /// Sets one value-name label by stat number from 1 to 5; any other number changes nothing.
    /// </summary>
    private void SetTxtValueName(uint v)
    {
        switch (v)
        {
            case 1:
                txt_v_1.text = Localization.Get("FLEET_SKILL_V_1");
                break;
            case 2:
                txt_v_2.text = Localization.Get("FLEET_SKILL_V_2");
                break;
            case 3:
                txt_v_3.text = Localization.Get("FLEET_SKILL_V_3");
                break;
            case 4:
                txt_v_3.text = Localization.Get("FLEET_SKILL_V_4");
                break;
            case 5:
                txt_v_3.text = Localization.Get("FLEET_SKILL_V_5");
                break;
        }
    }

    public void OnClickUpgrade()
    {
        uint lv = FleetMyData.Instance().GetSkillLv((GroupSkillType)type);
        // The current level is sent as a byte, so only levels 0 to 255 pass unchanged; the window
        // redraws later through OnSkillUpgrade, not here.
        FleetDataManager.Instance.ReqUpgradeSkill((GroupSkillType)type, (byte)lv, true);
    }

	public void OnClickExit(){
		SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
	}

    private object OnSkillUpgrade(object pSender)
    {
        if (pSender == null)
        {
            return null;
        }
        if (pSender is GroupSkillType)
        {
			GroupSkillType group_skill_type = (GroupSkillType)pSender;
            // Redraw only for this window's type; other payloads are ignored.
            if ((int)group_skill_type == type)
            {
                ShowInfo();
            }
            
        }
        return null;
    }
}

/// <summary>
/// One preview row holding the label text, the current and next values, and a suffix in isEx, set
/// to "%" for the collision stat.
/// </summary>
public class SkillNextShow
{
    public float cur = 0;
    public float next = 0;
    public string txt = string.Empty;
    public string isEx = string.Empty;
}
