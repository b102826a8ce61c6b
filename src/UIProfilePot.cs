/*
 * Shows the player's profile summary and trophy wall. Start fills the fixed labels once from the
 * current user info: morale, PVP score and win rate, title, trophy and crown counts, signature and
 * ID. Each enable builds or reuses one achievement row per configured achievement type, and each
 * disable hides them. A signature change reply rereads the signature after a short delay.
 */
using static zenvodor.protocol.ss2c;
using UnityEngine;
using System.Collections.Generic;

public class UIProfilePot : Controller
{
    public UILabel HadPotNumLabel;//拥有奖杯的具体数量
    public UILabel HadPriceLabel;//拥有声望具体值 morale
    public UILabel m_txtPVPScore;//用户pvp的分数
    public UILabel m_txtWinRate;//赢比率
    public UILabel m_txtTitle;//称号 
    public UITexture m_titleIcon;//称号图标
    public UILabel m_signLabel;//用户的签名

    public UILabel m_txt_playerID;//用户的id
    public UITexture m_playerIcon;//用户或者对手得头像

    public GameObject m_myGrid;//成就条目的父窗口
    private int num;
    public UIHonorItem m_itemPrefab;//成就选项预制体

    private Dictionary<int, UIHonorItem> m_itemDic = new Dictionary<int, UIHonorItem>();
    private DataUserInfo user_info;

    public UILabel m_CrownLabel_1;
    public UILabel m_CrownLabel_2;
    public UILabel m_CrownLabel_3;

    //初始化数据
    void Start()
    {
        user_info = DataUserManager.Singleton().GetUserInfo();
        // The title is chosen from the PVP score.
        TitleConfigInfo titleCfg = DataConfigTitle.Singleton().GetInfoByValue(user_info.pvp_score);

        HadPriceLabel.text = AwardTool.ChangeValue(user_info.morale);//显示数值
        m_txtPVPScore.text = user_info.pvp_score.ToString();
        // The win ratio is scaled to a percentage and truncated; for example 7 wins of 20 gives
        // 35, shown as "35%".
        uint winRate = (uint)((float)user_info.pvp_win_times / (float)user_info.pvp_total_times * 100);
        // A rate of 0 shows localized text instead of "0%".
        m_txtWinRate.text = winRate == 0 ? Localization.Get("PLAYER_3") : winRate.ToString() + "%";
        m_playerIcon.mainTextureUnconvertedMaterial = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(user_info.pic_id); //加载贴图
        m_txtTitle.text = titleCfg.name;
        m_titleIcon.mainTexture = ResourcesManager.Singleton().LoadIconTitleTexture(titleCfg.icon);
        m_titleIcon.suitPic = true;
        m_titleIcon.MakePixelPerfect();
        HadPotNumLabel.text = user_info.cup.ToString();
        // An empty signature falls back to a default localized text.
        m_signLabel.text = user_info.sign_name != string.Empty ? user_info.sign_name : Localization.Get("SIGN_1");

        m_CrownLabel_1.text = user_info.gold_crown.ToString();
        m_CrownLabel_2.text = user_info.silver_crown.ToString();
        m_CrownLabel_3.text = user_info.copper_crown.ToString();

        m_txt_playerID.text = Localization.Get("TXT_6") + user_info.ID.ToString();

    }
    void OnEnable()
    {
        ShowPotList();
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SIGN_NAME_OP_RESULT, OnResultInfo);
    }
    void OnDisable()
    {
        HideList();
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SIGN_NAME_OP_RESULT, OnResultInfo);
    }

    object OnResultInfo(object pSender)
    {
        // Reads the new signature from user info 0.2 seconds later, in ShowNewSign.
        Invoke("ShowNewSign", 0.2f);
        return null;
    }

    void ShowNewSign()
    {
        m_signLabel.text = DataUserManager.Singleton().GetUserInfo().sign_name;
    }

    /// <summary>
    /// 显示成就列表
    /// </summary>
    void ShowPotList()
    {
        // The row count is the number of configured achievement types.
        int num = DataConfigAchievement.Singleton().m_typeList.Count;
        CreateList(num);
    }

    /// <summary>
    /// 生成成就列表
    /// </summary>
    /// <param name="num"></param>
    void CreateList(int num)
    {
        if (num != 0)
        {
            UIHonorItem honoritem;
            //先生成item列表
            for (int i = 0; i < num; i++)
            {
                // Rows are keyed by index and reused across enables; new ones are created under
                // m_myGrid.
                if (!m_itemDic.TryGetValue(i, out honoritem))
                {
                    honoritem = CreateItem();
                }
                // Reactivates rows that HideList disabled on the previous disable.
                honoritem.gameObject.SetActive(true);//没有的要启动
                honoritem.name = "honor" + i;
                honoritem.m_type = DataConfigAchievement.Singleton().m_typeList[i];
                DataAchievementInfo info = AchievementDataManager.Singleton().GetAchievementInfo(honoritem.m_type);
                // Achievements with no user record display as stage 0.
                int stage = (info != null) ? info.Elem.achievement_stage : 0;
                honoritem.ShowInfo(stage);
                m_itemDic[i] = honoritem;
            }
            // Repositioned after all rows are active so the grid lays out only visible items.
            m_myGrid.GetComponent<UIGrid>().Reposition();
        }
    }

    /// <summary>
    /// 隐藏成就列表
    /// </summary>
    void HideList()
    {
        if (m_itemDic == null)
        {
            return;
        }
        // Rows are only deactivated, not destroyed, so the next ShowPotList can reuse them.
        foreach (UIHonorItem item in m_itemDic.Values)
        {
            if (item != null)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 生成成就列表元素
    /// </summary>
    /// <returns></returns>
    UIHonorItem CreateItem()
    {
        UIHonorItem cardgo = GameObject.Instantiate(m_itemPrefab) as UIHonorItem;
        GameObjectTool.AttachToFatherWithRestore(cardgo.gameObject, m_myGrid.gameObject);
        NGUITools.SetLayer(cardgo.gameObject, m_myGrid.gameObject.layer);
        return cardgo;
    }

    /// <summary>
    /// 签名按钮
    /// </summary>
    public void ClickSignBtn()
    {
        LogManager.Log("sign btn clicked!");
        // The sign setting UI is only shown if the parent UIBase lists it as a child UI.
        UIBase tmpUIBase = OtherTool.GetComponentInParent("UIBase", transform) as UIBase;
        if (tmpUIBase != null && tmpUIBase.m_Property.GetIsContainsChildUI("UISignSetting"))
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UISignSetting");
        }
    }

    public void OnClickCrown()
    {
        LogManager.Log("click -> OnClickCrown");
        string str;
        str = Localization.Get("TIP_5");
        TipManager.Instance.ShowTip(str);
    }
}
