/*
 * Shows the player's world league grade after a world league race and then returns them to the
 * world match screen. ShowUI reads the current grade's config for the cup icon and name, and picks
 * the title and effect. It also binds both buttons to send a transfer request. The panel does not
 * close on click. While enabled, it waits for the enter-scene reply, then hides itself and asks to
 * load the lobby level with UIWorldMatch attached.
 */
using UnityEngine; 
using static zenvodor.protocol.c2ss;

/// <summary>
/// Shows the player's current world league grade with its cup icon; pSender must be a boxed uint
/// race count.
/// </summary>
public class UIGetNewGrade : UIBase {
	
	public UILabel NameLabel; 
    public UILabel TitleLabel;
    public UILabel shareLabel;
	
	public GameObject ShareButton; 
	public GameObject OKButton; 
	
	
    public UITexture Icon; 	
	public GameObject  EffObj;

	public override void ShowUI (object pSender)
	{
		base.ShowUI (pSender);

        // The config entry is chosen by the user's current world_grade, not by anything passed in
        // pSender.
        WorldMatchCfg worldCfg = DataConfigWorldMatch.Singleton().GetCfgInfoBySubType(DataUserManager.Singleton().GetUserInfo().world_grade);

        Icon.mainTexture = ResourcesManager.Singleton().LoadIconCupTexture(worldCfg.Icon, true);
        Icon.MakePixelPerfect();
        NameLabel.text = worldCfg.Name;
        OKButton.SetActive(false);
        // The "new grade" title and effect show when the grade rose above the stored record, or
        // when this was the last classification race.
        if (DataUserManager.Singleton().GetUserInstance().worldLeagueGradeRecord < DataUserManager.Singleton().GetUserInfo().world_grade
            || (uint)pSender == DataConfigGame.WorldMatchClassifyTimes
            )
        {
            TitleLabel.text = Localization.Get("WORLD_MATCH_34");
            EffObj.SetActive(true);
        }
        else
        {
            TitleLabel.text = Localization.Get("WORLD_MATCH_35");
            EffObj.SetActive(false);
        }
        shareLabel.text = Localization.Get("WORLD_MATCH_36");
		UIEventListener.Get(ShareButton.gameObject).onClick   = ShareButtonOnClick;
		UIEventListener.Get(OKButton.gameObject).onClick      = OnClickCloseButton;

        SoundManager.Singleton().m_SoundEffect.Play(SoundID.BUTTON_NORMAL, -1);

        //主动清除分级赛次数记录
        DataUserManager.Singleton().GetUserInfo().classify_times = 99;
	}	 
	
		
	// Use this for initialization 
	void Start () { 
 
	} 
	 
	// Update is called once per frame 
	void Update () { 
		 
	}
    protected virtual void OnEnable()
    {
        // Registration follows enable and disable, so the reply is handled only while this panel
        // is active.
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }
//退出
    protected virtual void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }
    object OnHandleEnterScene(object pSender)
    {
        LogManager.Log("OnHandleEnterScene1:" + pSender);
        // During a relogin the reply is ignored, so this panel stays open and no level load is
        // requested.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }
        LogManager.Log("OnHandleEnterScene2:" + pSender);
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);

        ShowUIInfo info = null;
     //退出的时候直接到世界赛界面
        info = new ShowUIInfo();
		info.UIName = "UIWorldMatch";
        DataLevelSendInfo levelInfo = new DataLevelSendInfo ();

        // These are the same fixed lobby values the other result screens send to reload the main
        // scene.
        levelInfo.ID = 1000;
        levelInfo.MainType = 13;
        levelInfo.SubType =  0;

        levelInfo.MapPrefab = "Scene_0_1";

        if (info != null)
        {
            // UIWorldMatch travels inside the level request rather than being sent as its own show
            // event.
            levelInfo.mCacheShowUIInfo.Add(info);
        }
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, levelInfo);

        return null;
    }

	private void ShareButtonOnClick(GameObject pSender)
	{
		//分享 埋点
        LogManager.Log("退出");       
		// Sharing sends the same transfer request as closing, so both lead to the same enter-scene
		// handling.
		ReqTransfer req = new ReqTransfer();
		SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);
		
	}
 
	 public   void OnClickCloseButton (GameObject pSender)
    	{
          //退出 埋点
			LogManager.Log("退出");   
			ReqTransfer req = new ReqTransfer();
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, req);
       }
} 
