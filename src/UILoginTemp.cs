/*
 * Runs a manual account and password login. It fills its labels from saved values, stores what is
 * entered and asks for a server connection through an event. Clicks are checked for forbidden
 * words and rate-limited. When the enter-scene reply arrives, it starts a fixed level and swaps
 * this UI for the main interface. Button and event handlers are added in OnEnable and removed in
 * OnDisable as matching pairs.
 */
using static zenvodor.protocol.ss2c;
using UnityEngine;

/// <summary>
/// 登录界面主脚本，游戏开始界面
/// </summary>
public class UILoginTemp : UIBase
{
    public UILabel m_Account;
    public UILabel m_Password;
    /// <summary>
    /// Real time of the last accepted login click; 0 means no click has been accepted yet.
    /// </summary>
    private float m_MarkTime;
    public string m_IP = "203.0.113.10";
    public string m_Port = "6666";

    private void Start()
    {
        m_Account.text = GlobalValueManager.GetAccount();
        m_Password.text = GlobalValueManager.GetPSW();
    }

    private void OnButtonClick()
    {
    }

    #region 脚本工具生成的代码
    private void OnEnable()
    {
        //初始化需要关注的消息
        InitButtonMessage(transform);
        //功能相关
        RegistFunctionWithButtonID(ButtonID.UILogin.Login, OnLoginClicked);

        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    private void OnDisable()
    {
        UnRegistFunctionWithButtonID(ButtonID.UILogin.Login, OnLoginClicked);

        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    /// <summary>
    /// Raises the login clicked event.
    /// </summary>
    /// <param name="arg">Argument.</param>
    private object OnLoginClicked(object arg)
    {
        if (DataConfigForbidden.Singleton().ContainForbiddenWords(m_Account.text.Trim()) || DataConfigForbidden.Singleton().ContainForbiddenWords(m_Password.text.Trim()))
        {
            Facade.Singleton().SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(
                Localization.Get("UITIP_HINT"),
                Localization.Get("CONTAIN_FORBIDDEN_WORDS"),
                new string[] { Localization.Get("UITIP_SUBMIT") },
                null,
                null,
                null,
                true,
                true));

            return null;
        }


        // Clicks closer than 7 seconds to the last accepted one are dropped. For example, after a
        // click accepted at 10.0s, a click at 15.0s is ignored (5 < 7). A click at 17.5s goes
        // through and moves the mark to 17.5.
        if (Mathf.Approximately(m_MarkTime, 0.0f))
        {
            m_MarkTime = Time.realtimeSinceStartup;
        }
        else
        {
            if ((Time.realtimeSinceStartup - m_MarkTime) < 7.0f)
            {
                return null;
            }
            m_MarkTime = Time.realtimeSinceStartup;
        }
        LogManager.Log("IP:" + m_IP + " Port:" + m_Port);
        GlobalValueManager.SetAccount(m_Account.text.Trim());
        GlobalValueManager.SetPSW(m_Password.text.Trim());
        GlobalValueManager.SetIP(m_IP);
        // int.Parse throws on a port that is not a number, by which point account, password and IP
        // have already been stored.
        GlobalValueManager.SetPort(int.Parse(m_Port));
        // 通知监听函数,请求连接服务器
        SendEvent(GameEvent.WebEvent.EVENT_WEB_REQUEST_CONNECT, new string[] { m_IP, m_Port });
        return null;
    }

    private object OnHandleEnterScene(object arg)
    {
        EnterScene elem = arg as EnterScene;
        if (elem is EnterScene == false)
            Debug.LogError("elem == null");

        var levelSendInfo = new DataLevelSendInfo();
        levelSendInfo.ID = (uint)1000;
        levelSendInfo.MainType = 13;
        levelSendInfo.SubType = 0;
        levelSendInfo.MapPrefab = "Scene_0_1";
        // The level is set up before this UI is hidden by its GameObject name and the main
        // interface is shown.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, levelSendInfo);

        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
        return null;
    }
  
    #endregion
}
