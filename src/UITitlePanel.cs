/*
 * Lets the player pick a title from the honor config list, or pick none, previews the chosen
 * title's effect, and sends the choice when OK is pressed. type and subType hold the current title
 * and honorList holds the honors the player owns; all three are set from outside before ShowInfo
 * builds the list. The pending choice is held in selectTitle and in the NotSelect item's Select
 * flag, and the click handlers keep the two exclusive. OnClickOK sends a request only when the
 * chosen type differs from type, then calls ClickFun with the panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using zenvodor.app.unit;
using static zenvodor.protocol.ss2c;


public class UITitlePanel : Controller
{
    public UILabel txt_1;
    public UITexture tex_role;
    public UILabel txt_name;
    public UILabel txt_btnName;
    public UIGrid grid_my;
    public UITitleItem ItemPrefab;
    public UITitleItem NotSelect;
    public RegistFunction ClickFun;

    public GameObject titleEffect;

    /// <summary>
    /// 0 means no title is worn.
    /// </summary>
    public uint type = 0;          //当前选中的
    public uint subType = 0;

    public List<RepHonorGainItem> honorList = new List<RepHonorGainItem>();

    private UITitleItem selectTitle = null;
    private Dictionary<int, UITitleItem> m_itemDic = new Dictionary<int, UITitleItem>();

    private string m_eff_name;
    // Use this for initialization
    void Start()
    {
        txt_1.text = Localization.Get("UIProfile_10");
        txt_btnName.text = Localization.Get("UIProfile_11");
        NotSelect.txt_title.text = Localization.Get("UIProfile_12");
    }

    public void ShowInfo()
    {
        DataUserInfo info = DataUserManager.Singleton().GetUserInfo();

        txt_name.text = info.UserName;
        tex_role.mainTexture = ResourcesManager.Singleton().LoadIconDriverTexture(info.sex.ToString());
        tex_role.suitPic = true;
        tex_role.MakePixelPerfect();

        //初始化
        ShowList();


    }

    private void ShowList()
    {
        if (selectTitle != null)
        {
            selectTitle = null;
        }
        // All existing items are hidden first, and each index present in the config is shown
        // again, so surplus pooled items stay hidden.
        HideList();

        UITitleItem item;
        bool isFirst = false;
        int listIndex = 0;

        int count = DataConfigHonor.Singleton().m_InfoList.Count;
        for (int i = 0; i < count; i++)
        {
            if (!m_itemDic.TryGetValue(i, out item))
            {
                item = CreateItem();
            }

            HonorCfgInfo honor_cfg = DataConfigHonor.Singleton().GetInfoByIndex(i);

            item.gameObject.SetActive(true);
            item.ShowInfo(honor_cfg);
            // Rows alternate background sprites, with even indices using BG_B.
            item.spr_background.spriteName = (i % 2 == 0 ? UITopRank.BG_B : UITopRank.BG_A);
            item.ClickFun = OnClickSelectTitle;

            // Only the row matching both the current type and subType starts selected.
            bool setSelect = type == honor_cfg.Type && subType == honor_cfg.SubType;
            item.Select = setSelect;
            item.IsGetTitle = GetIsOpen(honor_cfg);
            if (setSelect)
            {
                selectTitle = item;
            }
            m_itemDic[i] = item;
        }
        grid_my.Reposition();

        ShowTitleEffect(type, subType);

        // With no current title, the none option is selected instead.
        if (type == 0)
        {
            NotSelect.Select = true;
        }
    }

    private void HideList()
    {
        int childCount = grid_my.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = grid_my.GetChild(i);
            if (child == null)
            {
                continue;
            }
            UITitleItem item = child.GetComponent<UITitleItem>();
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    private UITitleItem CreateItem()
    {
        UITitleItem item = (UITitleItem)GameObject.Instantiate(ItemPrefab);
        NGUITools.SetLayer(item.gameObject, grid_my.gameObject.layer);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, grid_my.gameObject);
        return item;
    }

    //判断是否开启
    private bool GetIsOpen(HonorCfgInfo honor_cfg)
    {
        DataUserInfo user_info = DataUserManager.Singleton().GetUserInfo();
        for (int i = 0; i < honorList.Count; i++)
        {
            if (honorList[i] == null)
            {
                continue;
            }
            // A PVP score title is owned when the player holds that honor type and their pvp_score
            // qualifies for this config; any other type needs the held ranking to equal the
            // config's SubType.
            if (honor_cfg.Type == (uint)RankHonorType.HonorType_PVP_Score)
            {
                if ((uint)honorList[i].honor_type == honor_cfg.Type && (honor_cfg.isQualify(user_info.pvp_score)))
                {
                    return true;
                }
            }
            else
            {
                if ((uint)honorList[i].honor_type == honor_cfg.Type && honor_cfg.SubType == honorList[i].ranking)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public object OnClickSelectTitle(object pSender)
    {
        UITitleItem item = (UITitleItem)pSender;
        LogManager.Log("OnClickSelectTitle");
        if (item == null || selectTitle == item)
        {
            return null;
        }

        // A title the player doesn't own shows its intro as a tip and can't be selected.
        if (!item.IsGetTitle)
        {
            TipManager.Instance.ShowTip(item.honor_cfg.Intro);
            return null;
        }

        //清除上次选中
        if (selectTitle != null)
        {
            selectTitle.Select = false;
        }

        //选中
        selectTitle = item;
        selectTitle.Select = true;
        ShowTitleEffect(selectTitle.honor_cfg.Type, selectTitle.honor_cfg.SubType);
        if (NotSelect.Select == true)
        {
            NotSelect.Select = false;
        }
        return null;
    }

    public void OnClickNotSelect()
    {
        LogManager.Log("OnClickNotSelect");
        // Toggling none on clears the row selection and the effect; toggling it off leaves nothing
        // selected until a row is clicked.
        NotSelect.Select = !NotSelect.Select;
        if (NotSelect.Select == true)
        {
            DestroyEffect();
            //赋值纠正
            if (selectTitle != null)
            {
                selectTitle.Select = false;
                selectTitle = null;
            }
            // Clearing m_eff_name lets ShowTitleEffect load the same effect again later.
            m_eff_name = string.Empty;
        }
    }

    public void OnClickOK()
    {
        LogManager.Log("OnClickOK");
        if (NotSelect.Select)
        {
            // Choosing none sends the invalid type only when a title is currently worn.
            if (type != 0)
            {
                ProfileDataManager.Instance.ReqHonorSelected(RankHonorType.RankHonorType_Invalid);
            }
        }
        else
        {
            if (selectTitle != null)
            {
                // Only the type is compared and sent, so picking a different subType of the same
                // type sends no request.
                if (selectTitle.honor_cfg.Type != type)
                {
                    ProfileDataManager.Instance.ReqHonorSelected((RankHonorType)selectTitle.honor_cfg.Type);
                }
            }
        }
        m_eff_name = string.Empty;
        if (ClickFun != null)
        {
            ClickFun(this);
        }
    }

    /// <summary>
    /// 删除特效
    /// </summary>
    private void DestroyEffect()
    {
        // Only the first child is destroyed, since ShowTitleEffect attaches one effect at a time.
        if (titleEffect.gameObject.transform.childCount > 0)
            GameObject.Destroy(titleEffect.gameObject.transform.GetChild(0).gameObject);
    }

    //显示非正能量称号
    private void ShowTitleEffect(uint type, uint rank)
    {
        DestroyEffect();
        if (type == 0 || rank == 0)
        {
            return;
        }
        // The effect name is TITLE_NAME_1, then the type, then "_0", then the rank; for example,
        // type 2 rank 3 gives TITLE_NAME_1 + "2_03".
        string temp_name = UIDriverFile.TITLE_NAME_1 + type + "_0" + rank;
        // A name equal to the last one loaded skips loading.
        if (m_eff_name == temp_name)
        {
            return;
        }
        m_eff_name = temp_name;
        GameObject temp_eff = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(temp_name)) as GameObject;
        GameObjectTool.AttachToFatherWithRestore(temp_eff, titleEffect);
        NGUITools.SetLayer(temp_eff, titleEffect.layer);

    }
}
