/*
 * Drives the VIP page: the list of level buttons, the gift text and draw state for the selected
 * level, and a line showing how many diamonds are still needed for the next level. Start picks the
 * level to focus from the static goToVipLv, falling back to the player's own level, then fills the
 * page, scrolls the list and resets goToVipLv; OnDisable resets it as well. m_VipLv is the
 * selected level that every show method reads, and clicking a level button changes it. Server
 * changes to VIP level, reward flags or money refresh the affected parts.
 */
using UnityEngine;
using System.Collections.Generic;
using Math = System.Math;
using zenvodor.protocol;

public class UIProfileNoble : Controller
{
    //UI

    public UILabel txtAddMoneyIntro;                   //增加钻石的格式化文本
    public UILabel m_txtNextVipLv;

    public UITexture texMoneyIcon;          //钻石图片

    public UILabel m_txtPrivilegeTitle;       //特权VIP的字眼
    public UILabel GiftLabel;              //vip等级对应的礼包
    public UILabel m_txtDrawButton;            //VIP领取按钮文本

    public GameObject BuyButton;            //购买vip按钮
    public UIButton m_btnDraw;              //领取vip按钮
    public UISprite m_drawBgLight;          //领取vip亮按钮
    public UISprite m_drawBgNoLight;        //领取vip暗按钮

    public UIScrollView ScrollView;         //滚动视图
    public UIVipItem VipItemPrefab;         //vip等级按钮
    public UIGrid m_grid;                   //g_vipList

    public GameObject m_intro;              //说明
    public UILabel BtnLabel;                //购买按钮文本

    //DATA

    private UIVipItem m_curVipItem;         //vip等级按钮
    private VipConfigInfo m_VipConfig;      //VIP配置数据
    private DataUserInfo m_UserInfo;
    private int m_VipLv;                    //玩家当前VIP等级
    private uint m_maxVipLv;               //最大VIP等级

    /// <summary>
    /// Set from outside before the page opens to focus a level; 0 means use the player's own level,
    /// at least 1.
    /// </summary>
    public static int goToVipLv;

    private Dictionary<int, UIVipItem> m_itemDic = new Dictionary<int, UIVipItem>();

    // Use this for initialization
    void Start()
    {
        texMoneyIcon.mainTexture = ResourcesManager.Singleton().LoadIconAttrTexture(((uint)zenvodor.app.unit.UnitBaseAttrType.vip).ToString());
        texMoneyIcon.MakePixelPerfect();//添加texture为源图大小
        m_UserInfo = DataUserManager.Singleton().GetUserInfo();
        m_maxVipLv = DataConfigVip.Singleton().maxLv;

        if (goToVipLv == 0)
        {
            // A player at VIP 0 still gets level 1 focused, since the list starts at 1.
            goToVipLv = Mathf.Max(1, (int)m_UserInfo.VipLevel);   //定位到自己的等级
        }
        m_VipLv = goToVipLv;
        showVipInfo();                                  //显示VIP信息
        showLvIntro();
        showVipList();                                  //显示VIP列表

        // The offset is 5 minus the level, capped at 0: level 3 gives 0 (no scroll) and level 8
        // gives -3.
        int y = System.Math.Min(0, 5-m_VipLv);
        ScrollView.ScrollTo(y, false);  //滚动到玩家等级
        goToVipLv = 0;

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)CharInfoField.vip_level, new RegistFunction(OnVipLvChange));
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)CharInfoField.vip_forever_reward_flag, new RegistFunction(OnVipDrawFlagChange));
        RegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)CharInfoField.resource_money, new RegistFunction(OnAddMoneyChange));
    }

    void OnDisable()
    {
        goToVipLv = 0;//vip界面关闭时，要将值归0
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)CharInfoField.vip_level, new RegistFunction(OnVipLvChange));
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)CharInfoField.vip_forever_reward_flag, new RegistFunction(OnVipDrawFlagChange));
        UnRegistEvent(GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + (uint)CharInfoField.resource_money, new RegistFunction(OnAddMoneyChange));
    }

    /// <summary>
    /// 显示VIP界面信息
    /// </summary>
    void showVipInfo()
    {
        m_VipConfig = DataConfigVip.Singleton().GetConfigInfo(m_VipLv);          //VIP配置数据
        m_txtPrivilegeTitle.text = string.Format(Localization.Get("UIProfile_15"), m_VipLv);
        showRewardIntro();
        showDrawState();
        showLvIntro();
    }

    void showLvIntro()
    {
        //显示vip等级提升
        int index = DataUserManager.Singleton().GetUserInfo().VipLevel;
        // The target is the selected level if it is above the player's level, otherwise the
        // player's next level, capped at maxLv. For a player at level 2: selecting 1 targets 3,
        // and selecting 5 targets 5.
        VipConfigInfo myViplvConfig = DataConfigVip.Singleton().GetConfigInfo((m_VipLv > index ? m_VipLv : index + 1) > (int)DataConfigVip.Singleton().maxLv ? (int)DataConfigVip.Singleton().maxLv : (m_VipLv > index ? m_VipLv : index + 1));
        m_intro.SetActive(true);
        // Diamonds still to buy, never negative: a target costing 1000 with 1200 already bought
        // gives 0.
        int nextLvDiamond = (int)(myViplvConfig.Diamomd - m_UserInfo.totalBuyDiamond) > 0 ? (int)(myViplvConfig.Diamomd - m_UserInfo.totalBuyDiamond) : 0;
        txtAddMoneyIntro.text = string.Format(Localization.Get("VIP_1"), index, nextLvDiamond);
        // The icon is placed just right of the text using the text's width, and the next-level
        // label just right of the icon, so the line reflows whenever the text changes.
        texMoneyIcon.transform.localPosition = new Vector3(txtAddMoneyIntro.transform.localPosition.x + txtAddMoneyIntro.width + (texMoneyIcon.width * 0.5f), texMoneyIcon.transform.localPosition.y, 0);
        m_txtNextVipLv.text = string.Format(Localization.Get("VIP_2"), myViplvConfig.ID);
        m_txtNextVipLv.transform.localPosition = new Vector3(texMoneyIcon.transform.localPosition.x + texMoneyIcon.width * 0.5f, m_txtNextVipLv.transform.localPosition.y, 0);
        if (myViplvConfig == null)
        {
            //已达到最高vip
            m_intro.SetActive(false);
        }
    }

    /// <summary>
    /// 显示VIP礼包描述信息
    /// </summary>
    void showRewardIntro()
    {
        string str = string.Empty;
        // Level 0 falls back to level 1's gift list, and each reward entry becomes one line.
        VipConfigInfo vipConfig = DataConfigVip.Singleton().GetConfigInfo(Mathf.Max(1, m_VipLv));
        for (int i = 0; i < vipConfig.RewardArr.Length; i++)
        {
            str += vipConfig.RewardArr[i]; //获得物品数量
            str += "\n";
        }
        GiftLabel.text = str;
    }

    //VIP领取按钮显示
    void showDrawState()
    {
        bool hasDraw = isDrawVipRewardFinished();
        // The label reads UIProfile_16 when the selected level's reward is already drawn or the
        // level is above the player's; otherwise it reads UIProfile_17.
        if (hasDraw || m_VipLv > (int)m_UserInfo.VipLevel)         //领取按钮 灰
        {
            BtnLabel.text = Localization.Get("UIProfile_16");
        }
        else
        {
            BtnLabel.text = Localization.Get("UIProfile_17");
        }
    }

    /// <summary>
    /// 显示VIP等级列表
    /// </summary>
    void showVipList()
    {
        int PlayerVipLv = DataUserManager.Singleton().GetUserInfo().VipLevel;
        UIVipItem item;
        // Levels run from 1 to m_maxVipLv inclusive and are keyed by level in m_itemDic, so items
        // are reused when the list is shown again.
        for (int i = 1; i <= m_maxVipLv; i++)
        {
            if (!m_itemDic.TryGetValue(i, out item))
            {
                item = CreateItem();
            }
            item.name = "item" + i;

            item.ShowInfo(i);

            if (m_VipLv == i)
            {
                m_curVipItem = item;
                m_curVipItem.SetSelect(true);
            }

            item.ClickFun = OnClickVipButton;
            m_itemDic[i] = item;
        }
        m_grid.Reposition();

    }

    UIVipItem CreateItem()
    {
        UIVipItem item = (UIVipItem)GameObject.Instantiate(VipItemPrefab);
        GameObjectTool.AttachToFatherWithRestore(item.gameObject, m_grid.gameObject);
        NGUITools.SetLayer(item.gameObject, m_grid.gameObject.layer);
        return item;
    }

    /// <summary>
    /// 点击钻石入口按钮 跳转商店
    /// </summary>
    public void OnClickBuyButton()
    {
        bool hasDraw = isDrawVipRewardFinished();
        // Same condition as showDrawState: when the button can't draw, it opens the diamond shop
        // instead.
        if (hasDraw || m_VipLv > (int)m_UserInfo.VipLevel)      //领取过该vip等级 表示以及达到该vip等级
        {
            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = "UIShop";
            showInfo.pSender = (uint)CShopType.ST_DIAMOND;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        }
        else
        {
            OnClickDrawButton();
        }
    }

    /// <summary>
    /// 点击VIP领取按钮
    /// </summary>
    public void OnClickDrawButton()
    {
        if (m_curVipItem == null)
        {
            LogManager.LogError("m_curVipItem is null");
            return;
        }
        // Checks run in this order: a level that is too high shows a tip, an already drawn reward
        // returns silently, and too few free bag slots shows a tip.
        if ((int)m_curVipItem.m_vipLv > (int)m_UserInfo.VipLevel)          //玩家vip等级不够
        {
            TipManager.Instance.ShowTipTxt(Localization.Get("UIProfile_18"));
            return;
        }
        if (isDrawVipRewardFinished())                          //相应vip等级的礼包已经被领取
        {
            return;
        }
        // Free slots must exceed the reward count, so 3 rewards need at least 4 free positions.
        if (DataUserManager.Singleton().GetItemDataManager().GetCanUsePos() <= m_VipConfig.RewardArr.Length)
        {
            TipManager.Instance.ShowTipTxt(Localization.Get("UIProfile_19"));
            return;
        }
        c2ss.ReqReceiveVIPPresent reward = new c2ss.ReqReceiveVIPPresent();
        // Each level has one bit: level 3 sets bit 3 (value 8), the same bit that
        // isDrawVipRewardFinished tests.
        reward.reward_flag = 1u << (int)m_curVipItem.m_vipLv;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_ACHIEVEMENT_TEST, reward);
    }

    /// <summary>
    /// 点击vip等级按钮
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    public object OnClickVipButton(object arg)
    {
        UIVipItem item = arg as UIVipItem;
        // Clicking the already selected button does nothing.
        if (item == null || m_curVipItem == item)
        {
            return null;
        }

        if (m_curVipItem != null)
        {
            m_curVipItem.SetSelect(false);
        }
        m_curVipItem = item;
        m_curVipItem.SetSelect(true);
        m_VipLv = m_curVipItem.m_vipLv;
        showVipInfo();
        return null;
    }

    object OnVipLvChange(object pSender)
    {
        m_UserInfo = DataUserManager.Singleton().GetUserInfo();
        showVipInfo();
        showLvIntro();

        // Scrolls to the player's new level, not the selected one, using the same offset formula
        // as Start.
        int y = System.Math.Min(0, 5 - m_UserInfo.VipLevel);
        ScrollView.ScrollTo(y, false);  //滚动到玩家等级
        return null;
    }

    object OnVipDrawFlagChange(object pSender)
    {
        showDrawState();
        return null;
    }

    object OnAddMoneyChange(object pSender)
    {
        showLvIntro();
        return null;
    }

    /// <summary>
    /// vip等级奖励是否领取过
    /// </summary>
    /// <returns></returns>
    private bool isDrawVipRewardFinished()
    {
        // If bit m_VipLv of vip_forever_reward_flag is set, the reward counts as drawn; for
        // example, level 2 tests mask 4.
        int flag = 1 << m_VipLv;
        return ((DataUserManager.Singleton().GetUserInfo().vip_forever_reward_flag & (uint)flag) == 0) ? false : true;
    }
}
