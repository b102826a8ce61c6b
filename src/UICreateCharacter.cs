/*
 * Runs the create-character screen: it checks the typed name, sends a create request, and reacts
 * to the server's reply and the following enter-scene message by starting the new-player level
 * animation. ShowUI puts a prompt in the name label and requests the user's profile, whose
 * nickname then fills the input. Button and event handlers are live only between OnEnable and
 * OnDisable.
 */
using System.Text.RegularExpressions;
using zenvodor.protocol;
using zenvodor.protocol.c2ls;
using static zenvodor.protocol.c2ss;
using zenvodor.protocol.ls2c;
using static zenvodor.protocol.ss2c;
using UnityEngine;

public class UICreateCharacter : UIBase
{
    public UILabel m_CharName;
    public UIInput m_CharInput;
    public uint m_CharId = 0;
    public bool m_CreateCharToSocketSuccess = false;

    private ReqCreateCharacter m_ReqCreateCharacter;
    private RepCharacterList m_CharList;

    /// <summary>
    /// Looked up on each read so the prompt follows the current language.
    /// </summary>
    private string CREATECHAR_Please_Enter_Name { get { return Localization.Get("CREATECHAR_Please_Enter_Name"); } }

    private string m_CharLableName
    {
        get
        {
            // Trim removes only outer spaces; OnCreateClicked strips inner whitespace as well.
            return m_CharInput.value.Trim();
        }
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    #region 生命周期
    //UI被启用时触发
    void OnEnable()
    {
        InitButtonMessage(transform);
        RegistFunctionWithButtonID(ButtonID.UICreateCharacter.Create, OnCreateClicked);

        //Web
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CREATE_CHARACTER, OnHandleCreateCharacter);
        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST, OnHandleCharacterList);
        base.RegistEvent(GameEvent.EventTencent.Event_Tencent_REP_QUERY_USERINFO, OnHandleRepQueryUserInfo);
    }

    //UI被禁用时触发
    void OnDisable()
    {
        UnRegistFunctionWithButtonID(ButtonID.UICreateCharacter.Create, OnCreateClicked);

        //Web
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CREATE_CHARACTER, OnHandleCreateCharacter);
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_CHARACTER_LIST, OnHandleCharacterList);
        base.UnRegistEvent(GameEvent.EventTencent.Event_Tencent_REP_QUERY_USERINFO, OnHandleRepQueryUserInfo);

        IxvoNoThirdParty.Singleton().m_RequestChangeOrAddRoleNameCallBack = null;
    }
    #endregion

    private object OnCreateClicked(System.Object arg)
    {
        string str = m_CharLableName;
        // Every whitespace character is removed, so "a b" becomes "ab" and an all-space name
        // becomes empty.
        str = Regex.Replace(str, "\\s", string.Empty);

        // Rejects a name that equals the prompt text itself.
        if (str == CREATECHAR_Please_Enter_Name)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                CREATECHAR_Please_Enter_Name,new string[]{Localization.Get("UITIP_OK")}));
            return null;
        }

        if (string.IsNullOrEmpty(str))
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                CREATECHAR_Please_Enter_Name, new string[] { Localization.Get("UITIP_OK") }));
            return null;
        }

        // The limit counts chars after whitespace removal: a 9-char name is refused with the
        // CREATECHAR_1 text formatted with 8.
        if (str.Length > 8)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                string.Format(Localization.Get("CREATECHAR_1"), 8), new string[] { Localization.Get("UITIP_OK") }));
            return null;
        }

        // Only names that pass the forbidden-word check are sent; the transparent loading overlay
        // shown here is hidden again by OnHandleEnterScene or by a failed create reply.
        if (!DataConfigForbidden.Singleton().ContainForbiddenWords(str))
        {
            m_ReqCreateCharacter = new ReqCreateCharacter();
            m_ReqCreateCharacter.char_data.name = str;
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
        return null;
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        LogManager.Log("============ShowUI Show: UICreateChar");
        // Sets the label, not the input; the query sent below later fills the input with the
        // nickname through OnHandleRepQueryUserInfo.
        m_CharName.text = CREATECHAR_Please_Enter_Name;

        //发送艳遇引擎创建角色事件
        base.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_BEFORE_CREATE_CHAR);

        base.SendEvent(GameEvent.EventTencent.Event_Tencent_REQ_QUERY_ME);
    }

    private object OnHandleEnterScene(object arg)
    {
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_LOADING_TRANSPARENT);

        // Requires a GameObject named Main that carries a MainGreenHand component.
        GameObject.Find("Main").GetComponent<MainGreenHand>().StartGreenHandLevelAni();
        base.SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, new SceneResLoaded());
        return null;
    }

    private object OnHandleCreateCharacter(System.Object arg)
    {
        RepCreateCharacter msg = arg as RepCreateCharacter;
        if (msg == null)
        {
            Debug.LogError("elem == null");
        }
        
		// Only e_result_ok counts as success; it leaves the loading overlay up until the
		// enter-scene reply hides it, while any other result hides it and shows the CREATECHAR_3
		// tip.
		switch (msg.e_result)
        {
            case RepCreateCharacter.e_result_.e_result_ok:
                {
                    SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_SUCCESS_CREATE_CHAR);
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

    private object OnHandleCharacterList(System.Object arg)
    {
        return null;
    }

    private object OnHandleRepQueryUserInfo(System.Object arg)
    {
        m_CharInput.value = TencentUserDataMgr.Singleton().m_PersonInfo.nickName;
        return null;
    }

    /// <summary>
    /// 清空玩家保存的信息，用于创建新角色
    /// </summary>
    private void DeleteAllPlayerPrefs()
    {
        // HasKey guards make this a no-op when nothing is saved.
        if (PlayerPrefs.HasKey("CarIDs")) //车的唯一存储标识
        {
            PlayerPrefs.DeleteKey("CarIDs");
        }

        if (PlayerPrefs.HasKey("GameStory"))  //剧情的唯一存储标识
        {
            PlayerPrefs.DeleteKey("GameStory");
        }
    }

    public void OnCharNameLabelSelected()
    {
    }
}
