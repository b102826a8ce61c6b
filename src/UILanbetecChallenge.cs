/*
 * Shows the travelled distance after a challenge run and lets the player leave or start a share.
 * ShowUI stores the GoldenResult_info, and m_Started lets whichever of ShowUI and Start runs
 * second fill the labels through OnCallbackShowMainAniOver. That method opens the click gate 0.2 s
 * later through Invoke, and every click handler returns early until then. Leaving sends a
 * ReqTransfer. When the enter-scene reply arrives while this screen is enabled and no relogin is
 * under way, the screen hides itself, loads the home level and shows the main interface.
 */
using ProtoBuf;
using zenvodor.protocol;
using static zenvodor.protocol.c2ss;
using UnityEngine;

public class UILanbetecChallenge :UIBase
{
	public UILabel m_title_label;
	public UILabel m_DistanceLabel;
	
	public UIButton m_Btn_Return;
	public UILabel m_btnReturnLabel;
    public UIButton m_Btn_Share;
    public UILabel m_btnShareLabel;

    private GoldenResult_info m_Info;
    private LevelDataInfo m_CurrentLevelInfo;
    
    /// <summary>
    /// Closed by ShowUI and Start, and opened only by setCanClickNext after the 0.2 s delay.
    /// </summary>
    private bool canClickNext;
    private bool m_Started;
	
	protected virtual void OnEnable()
    {
        // With a share app ID, both buttons sit side by side at x -300 and x 300; without one,
        // only return is shown, centred at x 0.
        if(!string.IsNullOrEmpty(DataConfigGame.LanbetecShareAppID))
        {
            this.m_Btn_Share.gameObject.SetActive(true);
            this.m_Btn_Return.gameObject.SetActive(true);
            this.m_Btn_Return.transform.localPosition = new Vector3(-300,-640,0);
            this.m_Btn_Share.transform.localPosition = new Vector3(300,-640,0);
        }
        else
        {
            this.m_Btn_Share.gameObject.SetActive(false);
            this.m_Btn_Return.gameObject.SetActive(true);
            this.m_Btn_Return.transform.localPosition = new Vector3(0,-640,0);
        }
        // Paired with the unregister in OnDisable, so only an enabled screen reacts to enter-scene
        // replies.
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    protected virtual void OnDisable()
    {
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    private object OnHandleEnterScene(object pSender)
    {
        LogManager.Log("OnHandleEnterScene1:" + pSender);
        // While a relogin is under way, the reply is ignored and this screen stays up.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
            return null;
        LogManager.Log("OnHandleEnterScene2:" + pSender);
        // Hides by this object's name before loading the fixed home level data and showing the
        // main interface.
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
        DataLevelSendInfo infoMainMenu = new DataLevelSendInfo();
        infoMainMenu.ID = 1000;
        infoMainMenu.MainType = (uint)GameModeType.GAME_MODEL_TYPE_HOME;
        infoMainMenu.SubType = 0;
        infoMainMenu.MapPrefab = "Scene_0_1";
        this.SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, infoMainMenu);
        this.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
        GlobalConst.isLanbetecShow = true;
        return null;
    }
	
	void Start ()
	{
		
		m_title_label.text = string.Empty;
		m_DistanceLabel.text = string.Empty;
		canClickNext = false;

        m_btnReturnLabel.text = Localization.Get("RACE_RESULT_1");
        m_btnShareLabel.text = Localization.Get("RACE_RESULT_53");

	    // Start runs after ShowUI has stored m_Info; if ShowUI returned early, m_Info is null and
	    // the result text stays empty.
	    m_Started = true;
	    if (m_Info != null)
	        OnCallbackShowMainAniOver();
	}

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        canClickNext = false;
        // Cancels any setCanClickNext still pending from an earlier showing, so a new result
        // cannot be clicked through before its own 0.2 s delay.
        CancelInvoke("setCanClickNext");
        m_Info = pSender as GoldenResult_info;
        if (m_Info == null)
        {
            Debug.LogError("m_Info == null, pSender:" + pSender);
            return;
        }
        if (m_Info.resultInfo == null)
        {
            Debug.LogError("m_Info.resultInfo == null, pSender:" + pSender);
            return;
        }
        m_CurrentLevelInfo = DataConfigLevel.Singleton().GetLevelInfoByID(m_Info.resultInfo.m_ID);
        SoundManager.Singleton().m_SoundEffect.Play("FinishGame");
        // If Start has not run yet, Start fills the labels instead once it does.
        if (m_Started)
            OnCallbackShowMainAniOver();
    }

    public void OnCallbackShowMainAniOver()
    {
        m_title_label.text = Localization.Get("RACE_RESULT_21");
        // The cast to long drops the fraction, so 1234.9 is shown as 1234 followed by the unit
        // text.
        m_DistanceLabel.text = (long)m_Info.carPlayerInfo.mCurrentMoveDistance + Localization.Get("RACE_RESULT_4");
        Invoke("setCanClickNext", 0.2f);
    }

    private void setCanClickNext()
    {
        canClickNext = true;

    }
    public void OnClickReturnBtn()
	{
        if(!canClickNext)
        {
            return;
        }
        // The screen closes only when the reply comes back through OnHandleEnterScene.
        ReqTransfer reqTransfer = new ReqTransfer();
        this.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, reqTransfer);
    }

    public void OnClickShareBtn()
    {
        if(!canClickNext)
        {
            return;
        }
        //forbid the button firstly
        m_Btn_Return.gameObject.SetActive(false);
        m_Btn_Share.gameObject.SetActive(false);

        this.SendEvent(GameEvent.SysEvent.EVENT_SYS_STAR_SHARE,null);
        Invoke("showWeChatShareButton", 1.5f);
    }
    public void OnClickMaskBg()
    {
        if(!canClickNext)
        {
            return;
        }
        // A mask click leaves the screen exactly as the return button does, behind the same gate.
        ReqTransfer reqTransfer = new ReqTransfer();
        this.SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, reqTransfer);
    }

    public void showWeChatShareButton()
    {
        m_Btn_Return.gameObject.SetActive(true);
        m_Btn_Share.gameObject.SetActive(true);
    }
}
