/*
 * Shows a tip about missing stars and sends the player on to the screen that tip points to. ShowUI
 * takes a UILackStarTipInfo and fills the labels from the tip config entry chosen by its index.
 * Either button sends a transfer request. While the screen is enabled, the enter-scene reply hides
 * it, reloads the career level and opens the screen the tip points to. The reply handler reads
 * m_info, so ShowUI must have received valid info before a button is pressed.
 */
using static zenvodor.protocol.c2ss;
using UnityEngine;

/// <summary>
/// index picks the same entry from each per-entry array of tipInfo: Titles, ActionTips,
/// StarsContent_Value, ButtonNames and UINames. value is the player's current count shown in the
/// progress label.
/// </summary>
public class UILackStarTipInfo
{
    public CareerTipConfigInfo tipInfo;

    public int index;

    public int value;

    public uint passId;

    public GameCarPlayer m_carPlayer;
}

public class UILackStarTip : UIBase
{
    public UILabel m_tip_1;
    public UILabel m_tip_2;
    public UILabel m_tip_3;
    public UILabel m_tip_4;
    public UILabel m_btn_label;

    private UILackStarTipInfo m_info;

    /// <summary>
    /// Set by the return button; it sends OnHandleEnterScene to the career map no matter what the
    /// tip target is.
    /// </summary>
    private bool isReturnMainInterface;

    //被激活时
    protected virtual void OnEnable()
    {
        // The handler is registered only while enabled, so an enter-scene reply that arrives while
        // the tip is inactive is not handled here.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    //反激活时
    protected virtual void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    private object OnHandleEnterScene(object pSender)
    {
        LogManager.Log("OnHandleEnterScene1:" + pSender);
        // During relogin the reply is ignored and the tip stays on screen.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }
        LogManager.Log("OnHandleEnterScene2:" + pSender);
        // The window hides itself by its object name before the level reload starts.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);

        DataLevelSendInfo LevelData = new DataLevelSendInfo();
        LevelData.ID = (uint)1000;
        LevelData.MainType = (uint)JalvoLiaMainType.EGMT_CAREERRANK;
        LevelData.SubType = 0;
        LevelData.MapPrefab = "Scene_0_1";
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, LevelData);

        if (isReturnMainInterface)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICareerMapInterface");
            return null;
        }
        else
        {
            // Any other UINames target shows nothing after the level reload.
            if (m_info.tipInfo.UINames[m_info.index] == "UICareerMapInterface")
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICareerMapInterface");
            }
            else if (m_info.tipInfo.UINames[m_info.index] == "UIUpdateCarInterface")
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UICareerMapInterface");

                ShowUIInfo Info = new ShowUIInfo();
                Info.UIName = "UIUpdateCarInterface";
                // The upgrade screen gets the car parameters from the race, so m_carPlayer must be
                // set.
                Info.pSender = m_info.m_carPlayer.mParameter;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, Info);
            }

            return null;
        }
    }

    public void ButtonOnClick(object pSender)
    {
        LogManager.Log("点击按钮！");
        // This leaves isReturnMainInterface unchanged, so the reply follows the tip's UINames
        // entry.
        ReqTransfer nReqData = new ReqTransfer();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, nReqData);
    }

    public void ReturnMainInterfaceBtn(object pSender)
    {
        LogManager.Log("返回主界面！");
        // The flag has to be set before the request goes out, because it is read only when the
        // enter-scene reply comes back.
        isReturnMainInterface = true;
        ReqTransfer nReqData = new ReqTransfer();
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, nReqData);
    }

    private void ShowInfo()
    {
        m_tip_1.text = m_info.tipInfo.Titles[m_info.index];
        m_tip_2.text = m_info.tipInfo.ActionTips[m_info.index];

        // Shows progress as (current/required), for example (2/3).
        m_tip_4.text = "(" + m_info.value + "/" + m_info.tipInfo.StarsContent_Value[m_info.index] + ")";
        // RewardTips is one string shared by all entries, so it is not indexed like the other
        // labels.
        m_tip_3.text = m_info.tipInfo.RewardTips;

        m_btn_label.text = m_info.tipInfo.ButtonNames[m_info.index];
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);

        m_info = pSender as UILackStarTipInfo;
        
        // With null info the labels keep their old text, but the sound still plays.
        if (m_info != null)
        {
            ShowInfo();
        }

        SoundManager.Singleton().m_SoundEffect.Play("UIWindowOpen");
    }


    public override void HideUI(string Name)
    {
        // Only forwards to the base class, and event unregistering is left to OnDisable.
        base.HideUI(Name);
    }
}
