/*
 * Account page of the settings screen. It shows the current user's name, ID and portrait, and
 * shows or hides the binding, forum, FAQ and activity-code entries based on app and game config.
 * The page also hosts logout, binding, link, share and activity-code actions. Start sets the
 * portrait once, and a portrait-loaded event can replace it for the stored picture id. A redeemed
 * code's reward is shown when SHOW_ACTIVITY_CODE_REWARD arrives: its code config id is turned into
 * a reward list for the UISetting_CodeReward panel.
 */
using UnityEngine;


using System.Collections.Generic;



public class UISetting_Account : Controller
{
    /// <summary>
    /// Kept so the portrait-loaded handler looks up the same picture id that Start used.
    /// </summary>
    private uint m_char_id;

    public UITexture m_PlayerIcon;

    public UILabel m_PlayerName;

    public UILabel m_PlayerID;

    public UILabel m_QQLabel;

    public UILabel m_ButtonLabel_Change;

    public UILabel m_ButtonLabel_Binding;

    public UILabel m_Activity;

    public UIButton m_Binding;

    public GameObject gameObjectLunTan;

    public GameObject gameObjectFAQ;

    public GameObject ActivityCode;

    public GameObject IOSShow;

    public UISetting_CodeReward ActivityCodeReward;

    private void Awake()
    {
        m_ButtonLabel_Change.text = Localization.Get("UISettingAccountChange");
        m_ButtonLabel_Binding.text = Localization.Get("UISettingAccountBinding");
        // The button is visible only when the platform allows tourist login and the login type is
        // 2. The binding-success handler later changes its enabled state, not its visibility.
        m_Binding.gameObject.SetActive(DataConfigAppMaster.Singleton().m_Info.GetPlatformTouristLogin() && GlobalValueManager.GetLoginType() == 2);
        gameObjectLunTan.GetComponentInChildren<UILabel>().text = Localization.Get("UISettingAccountLunTan");

        ActivityCode.SetActive(DataConfigGame.m_ISActivityCodeOpen);
        // The reward panel stays hidden until a reward event arrives.
        ActivityCodeReward.gameObject.SetActive(false);
       
         // Forum and FAQ entries appear only when their URL is configured as a non-empty string.
         gameObjectLunTan.SetActive(!string.IsNullOrEmpty(DataConfigAppMaster.Singleton().m_Info.GetPlatformBBSURI()));
        gameObjectFAQ.SetActive(!string.IsNullOrEmpty(DataConfigAppMaster.Singleton().m_Info.GetPlatformFAQURL()));
    }

    private void Start()
    {
        ShowUIPlayerInfo();
    }

    private void ShowUIPlayerInfo()
    {
        m_char_id = DataUserManager.Singleton().GetUserInfo().pic_id;
        
        m_QQLabel.text = string.Empty;
        
        m_PlayerID.text = "ID : " + DataUserManager.Singleton().GetUserInfo().ID.ToString();
        m_PlayerName.text = DataUserManager.Singleton().GetUserInfo().UserName;
        // This is the first portrait; OnHandleLoadedPortrait may replace it when the load event
        // fires.
        m_PlayerIcon.mainTextureUnconvertedMaterial = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(m_char_id);
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
        RegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BINDING_SUCCESS, OnHandleChangeButtonState);

        RegistEvent(GameEvent.EventActivity.SHOW_ACTIVITY_CODE_REWARD, OnHandleShowReward);

    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_LoadedPortrait, OnHandleLoadedPortrait);
        UnRegistEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BINDING_SUCCESS, OnHandleChangeButtonState);
         UnRegistEvent(GameEvent.EventActivity.SHOW_ACTIVITY_CODE_REWARD, OnHandleShowReward);
    }

    private object OnHandleLoadedPortrait(object vArg)
    {
        // The event argument is ignored; a null texture leaves the current portrait in place.
        Texture2D portrait = GetPortraitFile.Singleton().GetWithId(m_char_id);
        if (portrait != null)
        {
            m_PlayerIcon.mainTextureUnconvertedMaterial = portrait;
        }

        return null;
    }

    private object OnHandleChangeButtonState(object vArg)
    {
        // After a successful binding the button is enabled only when the login type is 2.
        m_Binding.SetEnable(GlobalValueManager.GetLoginType() == 2);
        return null;
    }

    private object OnHandleShowReward(object vArg)
    {

        ActivityCodeReward.gameObject.SetActive(true);
        List<RewardElemInfo> rewarList = new List<RewardElemInfo>();



        // vArg must be a boxed uint code id. RewardType and RewardValue are read at each RewardID
        // index, so they need at least as many entries. A config with 2 reward ids yields 2 list
        // entries.
        ActiveCodeConfigInfo ConfigItem = DataConfigActiveCode.Singleton().GetActiveCodeConfigInfo((uint)vArg);
        for (int i = 0; i < ConfigItem.RewardID.Count; i++)
        {

            RewardElemInfo ee = new RewardElemInfo();
            ee.id = ConfigItem.RewardID[i];
            ee.type = AwardHandle.GetRewardType(ConfigItem.RewardType[i]);
            ee.value = ConfigItem.RewardValue[i];
            rewarList.Add(ee);

        }


        // SetData clears the grid first, so repeated events replace rather than append rewards.
        ActivityCodeReward.SetData(rewarList);
        return null;
    }


    public void Logout()
    {
        
        // Steps run in order: reset user data, clear the switch-user init flag and mark the game
        // uninitialised. Only then does the change-user event return to login.
        DataUserManager.Singleton().ResetData();
        DataUserManager.Singleton().GetUserInstance().SetIsInitInSwitchUser(false);
        NetGameFlow.Singleton().m_InitGame = false;
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CHANGE_USER, UserChangeType.Back_To_Login);
    }

    public void OnBinding()
    {
        SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_BINDING_LOGIN, null);
    }

    public void OnButtonClick_ClosedReward()
    {
        ActivityCodeReward.gameObject.SetActive(false);
    }

    public void OpenURLBBS()
    {
        Application.OpenURL(DataConfigAppMaster.Singleton().m_Info.GetPlatformBBSURI());
    }

    public void OpenURLTiaoLi()
    {
        Application.OpenURL(DataConfigAppMaster.Singleton().m_Info.URL_TiaoLi);
    }


    public void OpenURLYinSi()
    {
        Application.OpenURL(DataConfigAppMaster.Singleton().m_Info.URL_YinSi);
    }
    public void  OnActivitySend()
    {
        // The code typed into the m_Activity label is sent as-is.
        ActivityDataManager.Instance.ReqDrawCodeAward(m_Activity.text, true);
    }

    public void OnShareF()
    {
        IOSWeChatUtil.IOSWeChatAppShare(0, "全民漂移", "全民漂移，装逼必备！赶紧下载，带你装逼带你飞！");
    }

    public void OnShareQ()
    {
      IOSWeChatUtil.IOSWeChatAppShare(1, "自从玩了全民漂移，走路都带漂移了！", "");
    }

    public void OnFAQ()
    {
        // The FAQ URL must be stored on IxvaNia before the announcement UI opens with the "FAQ"
        // argument.
        IxvaNia.currWebURL = DataConfigAppMaster.Singleton().m_Info.GetPlatformFAQURL();
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,new ShowUIInfo("UIAnnouncement","FAQ"));
    }
}
