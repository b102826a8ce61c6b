/*
 * Shows a share panel with the challenge title and distance, plus friend and friend-circle
 * buttons. ShowUI stores the GoldenResult_info and fills the labels at once. If Start runs
 * afterwards, it clears them and fills them again from the stored data. The click gate opens as
 * soon as the labels are filled, with no delay, and return hides the panel by a fixed UI name. An
 * enter-scene reply that arrives while the panel is enabled and outside a relogin sends the player
 * to the home level and main interface.
 */
using ProtoBuf;
using zenvodor.protocol;
using UnityEngine;

public class UILanbetecChallengeShare :UIBase
{
	public UILabel m_title_label;
	public UILabel m_DistanceLabel;
	
	public UILabel m_Btn_FriendLabel;
    public UIButton m_btn_Friend;
    public UILabel m_Btn_FriendCircleLabel;
    public UIButton m_btn_FriendCircle;

    private GoldenResult_info m_Info;
    private LevelDataInfo m_CurrentLevelInfo;
    
    private bool canClickNext;
	
	protected virtual void OnEnable()
    {
        this.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    protected virtual void OnDisable()
    {
        this.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    private object OnHandleEnterScene(object pSender)
    {
        LogManager.Log("OnHandleEnterScene1:" + pSender);
        // During a relogin the reply is ignored and the panel stays open.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
            return null;
        LogManager.Log("OnHandleEnterScene2:" + pSender);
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
		// Disabling the UIButton components leaves the buttons' GameObjects active and visible.
		m_btn_Friend.enabled = false;
		m_btn_FriendCircle.enabled = false;
	  
	    // Needs m_Info from ShowUI; with null data the labels stay empty.
	    if (m_Info != null)
	        OnCallbackShowMainAniOver();
	}

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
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
        // Labels are filled as soon as valid data arrives; a later Start clears and refills them.
        OnCallbackShowMainAniOver();
    }

    public void OnCallbackShowMainAniOver()
    {
        m_title_label.text = Localization.Get("RACE_RESULT_21");
        // Truncated to a whole number by the cast to long before the unit text is appended.
        m_DistanceLabel.text = (long)m_Info.carPlayerInfo.mCurrentMoveDistance + Localization.Get("RACE_RESULT_4");
        // Called directly, so clicks are accepted as soon as the labels show.
        setCanClickNext();
    }

    private void setCanClickNext()
    {
        canClickNext = true;
    }
    public void OnClickReturnBtn()
	{
		// Hides by a fixed name, unlike OnHandleEnterScene, which hides by this.name.
		this.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIResultLanbetecChallengeShare");
    }

    public void OnClickFriendCircle()
	{
        if(!canClickNext)
        {
            return;
        }
    }

    public void OnClickFriend()
    {
        if(!canClickNext)
        {
            return;
        }
    }
}
