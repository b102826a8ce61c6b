/*
 * Drives the create-character panel with a portrait choice. The player cycles portraits, picks one
 * from the portrait list panel, or takes a random name. The start button sends a create request
 * carrying the name, the portrait index and the platform id. The server's create reply becomes
 * success or an error tip, and the enter-scene reply either starts the new-player level animation
 * or sets up a fixed first level and switches to the main interface. OnInputValueChange caps the
 * name length as the player types.
 */
using System.Text.RegularExpressions;
using zenvodor.protocol.c2ls;
using static zenvodor.protocol.c2ss;
using zenvodor.protocol.ls2c;
using static zenvodor.protocol.ss2c;
using UnityEngine;

public class UIPPCreateCharacter : UIBase
{
    public UIInput m_CharInput;

    //三个按钮
    public GameObject moreButton;
    public GameObject randomButton;
    public GameObject nextButton;

    //开始游戏按钮
    public GameObject startButton;

    public UITexture myPortrait;

    public uint m_CharId = 0;
    public bool m_CreateCharToSocketSuccess = false;
    /// <summary>
    /// Index into the default portraits, kept in 0..PlayerPortraitCount-1 by the next button; it is
    /// sent as a byte, so values from 256 up would wrap.
    /// </summary>
    private int selectPortraitID = 0;
    private ReqCreateCharacter m_ReqCreateCharacter;
    private RepCharacterList m_CharList;
    /// <summary>
    /// Upper limit that OnInputValueChange enforces on the trimmed name.
    /// </summary>
    private int maxChars = 6;
    private string CREATECHAR_Please_Enter_Name { get { return Localization.Get("CREATECHAR_Please_Enter_Name"); } }

    private string m_CharLableName
    {
        get
        {
            return m_CharInput.value.Trim();
        }

        // Writes straight to the input, which lets the trimming loop and the random-name button
        // change what is shown.
        set { m_CharInput.value = value; }
    }

    #region Awake Start Update
    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {
        // Click handlers are assigned once in Start, while server events are added and removed
        // with OnEnable and OnDisable.
        UIEventListener.Get(startButton).onClick = OnCreateClicked;
        UIEventListener.Get(moreButton).onClick = OnClickShowMoreIcon;
        UIEventListener.Get(nextButton).onClick = OnClickNextIcon;
        UIEventListener.Get(randomButton).onClick = OnClickRandomName;
        // Portrait textures are looked up by the index as a string, so index 0 loads "0".
        myPortrait.mainTexture = ResourcesManager.Singleton().LoadDefaultPortraitTextureIconInResources(selectPortraitID.ToString());
    }

    // Update is called once per frame
    void Update()
    {
    }
    #endregion

    #region 生命周期
    //UI被启用时触发
    void OnEnable()
    {
        //Web
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CREATE_CHARACTER, OnHandleCreateCharacter);
    }

    //UI被禁用时触发
    void OnDisable()
    {
        //Web
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CREATE_CHARACTER, OnHandleCreateCharacter);
    }
    #endregion

    #region 前端调度服务器创建角色

    private void OnCreateClicked(GameObject arg)
    {

        string str = m_CharLableName;
        // Whitespace is stripped completely; this path has no length check, the cap is applied by
        // OnInputValueChange.
        str = Regex.Replace(str, "\\s", string.Empty);

        if (str == CREATECHAR_Please_Enter_Name)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
               CREATECHAR_Please_Enter_Name, new string[] { Localization.Get("UITIP_OK") }));
            return;
        }

        if (string.IsNullOrEmpty(str))
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
              CREATECHAR_Please_Enter_Name, new string[] { Localization.Get("UITIP_OK") }));
            return;
        }

        if (!DataConfigForbidden.Singleton().ContainForbiddenWords(str))
        {
            m_ReqCreateCharacter = new ReqCreateCharacter();
            m_ReqCreateCharacter.char_data.name = str;
            // The selected portrait index is narrowed to a byte and the platform id to a ushort.
            m_ReqCreateCharacter.char_data.avatar_idx = (byte)selectPortraitID;
            m_ReqCreateCharacter.char_data.qudao_id = (ushort)DataConfigAppMaster.Singleton().m_Info.GetPlatformID();
            base.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_CREATE_CHARACTER, m_ReqCreateCharacter);
            base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_LOADING_TRANSPARENT);
        }
        else
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
               Localization.Get("CREATECHAR_2"), new string[] { Localization.Get("UITIP_OK") }));
        }

        // 创建角色后，删除之前保存为空的角色号
        DeleteAllPlayerPrefs();
    }

    public void OnClickReturn()
    {
        //退出游戏的方法，回到登录界面
        base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TOTAL_LOGOUT);
    }
    /// <summary>
    /// 显示当前面板
    /// </summary>
    /// <param name="pSender"></param>
    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);

        LogManager.Log("ShowUI Show: UICreateChar");

        //发送艳遇引擎创建角色事件
        base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_BEFORE_CREATE_CHAR);
        base.SendEvent(GameEvent.EventTencent.Event_Tencent_REQ_QUERY_ME);
    }

    /// <summary>
    /// 接收服务器返回的用户基本信息
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    private object OnHandleRepCharInfo(object arg)
    {
        DataUserInfo userInfo = DataUserManager.Singleton().GetUserInfo();

        //Vivo SDK 用户上报
        SDKVivoManager.Singleton().ReportRole(userInfo.ID.ToString(), "0", GlobalCacheValueManager.serverRealmID.ToString(), userInfo.UserName);


        return null;
    }

    /// <summary>
    /// 接收进入游戏的消息 - 直接进入场景1-1
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    private object OnHandleEnterScene(object arg)
    {
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
        
        //IOS发送创建角色成功事件
        base.SendEvent(GameEvent.SysEvent.EVENT_SYS_PLATFORM_IOS_INIT,"3");
        
        // With the platform's green-hand flag on, the new-player animation path is taken and the
        // fixed level setup below is skipped.
        if (DataConfigAppMaster.Singleton().m_Info.GetPlatformGreenHandLogin())
        {
            GameObject.Find("Main").GetComponent<MainGreenHand>().StartGreenHandLevelAni();
            base.SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, new SceneResLoaded());
            return null;
        }

        // msg is only logged when null; the level data below is built from fixed values, not from
        // the message.
        EnterScene msg = arg as EnterScene;
        if (msg == null)
        {
            Debug.LogError("elem == null");
        }

        // 第一次登陆游戏的时候，如果服务器打开了绿手（第一个新手教学场景的标记），那么就打开
        // 否则的就进入必修的第二个场景开始教学。

        // 服务器传过来直接打开的场景
        DataLevelSendInfo data = new DataLevelSendInfo();
        data.ID = 1000;
        data.MainType = 13;
        data.SubType = 0;
        data.MapPrefab = "Scene_0_1";

        /// 发送进入关卡初始化事件 ///
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, data);
        // 注销 创建角色UI
        LogManager.Log("OnHandleEnterScene Hide: UICreateChar");
        // Passes this GameObject's name as the UI to hide.
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);

        // 进入游戏大厅界面
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");

        return null;
    }

    /// <summary>
    /// 接收服务器发送的创建角色请求
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    private object OnHandleCreateCharacter(System.Object arg)
    {
        RepCreateCharacter msg = arg as RepCreateCharacter;
        if (msg == null)
        {
            Debug.LogError("elem == null");
        }

        // A sensitive-word result gets the CREATECHAR_4 tip, any other non-ok result the
        // CREATECHAR_3 tip and an error log; both hide the loading overlay so the player can
        // retry, while ok leaves it up for the enter-scene reply.
        switch (msg.e_result)
        {
            case RepCreateCharacter.e_result_.e_result_ok:
                {
                    SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SUCCESS_CREATE_CHAR);
                }
                break;
            case RepCreateCharacter.e_result_.e_result_sensitive_word:
                {
                    base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                  Localization.Get("CREATECHAR_4"), new string[] { Localization.Get("UITIP_OK") }));
                }
                break;
            default:
                {
                    base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);
                    SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                  Localization.Get("CREATECHAR_3"), new string[] { Localization.Get("UITIP_OK") }));
                    Debug.LogError("create error:" + msg.e_result);
                }
                break;
        }
        return null;
    }
    #endregion

    public void OnInputValueChange()
    {
        // Drops one char from the end until the length is at most maxChars: a 9-char name takes
        // three passes to become 6. Each pass reads the trimmed value, so trailing spaces go too.
        if (m_CharLableName.Length > maxChars)
        {
            while (m_CharLableName.Length > maxChars)
            {
                m_CharLableName = m_CharLableName.Substring(0, m_CharLableName.Length - 1);
            }
        }

    }

    /// <summary>
    /// 点击3次按钮
    /// </summary>
    /// <param name="arg"></param>
    private void OnClickShowMoreIcon(GameObject arg)
    {
        ShowUIInfo showUIInfo = new ShowUIInfo();
        showUIInfo.UIName = "UIShowAllPortrait";
        // The list panel receives this callback as pSender and calls it with the chosen index.
        showUIInfo.pSender = new RegistFunction(SelectPortraitCallBack);

        base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
    }

    /// <summary>
    /// 头像选择更换头像
    /// </summary>
    /// <param name="arg"></param>
    private void OnClickNextIcon(GameObject arg)
    {
        selectPortraitID++;

        // Wraps past the last portrait back to 0: with 10 portraits, index 9 goes to 0.
        if (selectPortraitID > DataConfigGame.PlayerPortraitCount - 1)
        {
            selectPortraitID = 0;
        }

        myPortrait.mainTexture = ResourcesManager.Singleton().LoadDefaultPortraitTextureIconInResources(selectPortraitID.ToString());
    }

    /// <summary>
    /// 改变随机命名
    /// </summary>
    /// <param name="arg"></param>
    private void OnClickRandomName(GameObject arg)
    {
        // Replaces whatever was typed with a name from the player config.
        m_CharLableName = DataConfigPlayer.Singleton().GetRandomName;
    }

    /// <summary>
    /// 回调选择的头像索引
    /// </summary>
    /// <param name="arg"></param>
    /// <returns></returns>
    private object SelectPortraitCallBack(System.Object arg)
    {
        // Unboxes arg as an int; the list panel passes the index parsed from the item name.
        selectPortraitID = (int)arg;
        LogManager.Log("回调选择的头像索引：" + selectPortraitID);
        myPortrait.mainTexture = ResourcesManager.Singleton().LoadDefaultPortraitTextureIconInResources(selectPortraitID.ToString());
        return null;
    }

    /// <summary>
    /// 清空玩家保存的信息，用于创建新角色
    /// </summary>
    private void DeleteAllPlayerPrefs()
    {
        if (PlayerPrefs.HasKey("CarIDs")) //车的唯一存储标识
        {
            PlayerPrefs.DeleteKey("CarIDs");
        }

        if (PlayerPrefs.HasKey("GameStory"))  //剧情的唯一存储标识
        {
            PlayerPrefs.DeleteKey("GameStory");
        }
    }
}
