/*
 * Shows the popup for a newly gained achievement. ShowUI fills the title and icon from the config
 * passed in, hooks up the OK and share buttons only when the "iOSHK" platform config enables
 * sharing, and plays the gain sound. OK calls CheckAchievement, which reopens this popup with the
 * next pending new achievement or, when none remain, opens the profile screen on its TAG_POT tab.
 */
using System.Collections.Generic;
using zenvodor.protocol;
using UnityEngine;
using static zenvodor.protocol.c2ss;


public class UIGetAchievement : UIBase
{
    //=================================
    public UILabel NameLabel;
    public UILabel shareLabel;
    public GameObject ShareButton;
    public GameObject OKButton;
    public UITexture Icon;

    //=================================
    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);

        // A sender that is not an achievement config leaves the name and icon as they were.
        AchievementConfigInfo config = pSender as AchievementConfigInfo;
        if (config != null)
        {
            NameLabel.text = config.Title;
            Icon.mainTexture = ResourcesManager.Singleton().LoadIconAchievementTexture(config.Icon);
            Icon.MakePixelPerfect();
        }

        // Without the share flag, ShowUI attaches no click handlers to the two buttons.
        if (DataConfigAppPlatform.Singleton().GetConfigInfoWithName("iOSHK").EnableShare)
        {
            UIEventListener.Get(OKButton.gameObject).onClick = OnClickOKButton;
            UIEventListener.Get(ShareButton.gameObject).onClick = ShareButtonOnClick;
            shareLabel.text = Localization.Get("TXT_22");
        }

        SoundManager.Singleton().m_SoundEffect.Play(SoundID.Achievement_Gain, -1);

    }

    //=================================
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void ShareButtonOnClick(GameObject pSender)
    {       
        object[] param = new object[2];
        param[0] = "medal";
        param[1] = true;
        SendEvent(GameEvent.SysEvent.EVENT_SYS_WECHAT_SHARE_LOCA, param);
    }

    //---------------------------  
    public void OnClickOKButton(GameObject pSender)
    {
        LogManager.Log("按钮注册成功：点击知道了按钮！");
        CheckAchievement();
    }

    public void CheckAchievement()
    {
        AchievementConfigInfo config = AchievementDataManager.Singleton().GetFristNewAchievement(true);
        if (config != null)//还有新成就，继续显示
        {
            // Hiding then showing the same UI name reloads the popup with the next config as its
            // sender.
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIGetAchievement");
            ShowUIInfo showinfo = new ShowUIInfo();
            showinfo.UIName = "UIGetAchievement";
            showinfo.pSender = config;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showinfo);
        }
        else
        {
            List<object> UIData = new List<object>();
            ShowUIInfo showinfo = new ShowUIInfo();
            showinfo.UIName = "Main_UIProfile";
            // Profile screen payload: the tab tag first, then true.
            UIData.Add(UIProfile.TAG_POT);
            UIData.Add(true);
            showinfo.pSender = UIData;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showinfo);
        }
    }
}
