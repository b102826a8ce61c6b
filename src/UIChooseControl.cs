/*
 * Lets the player pick a control mode from child icons and keeps the choice in GlobalValueManager.
 * Start links every child icon back to this panel, highlights the first one and resets the stored
 * mode to 0. Each icon click comes back through ClickSwitch, and ClickReturn later reads the
 * stored mode to start the level. While enabled, the panel also answers the enter-scene reply with
 * SceneResLoaded unless a relogin is running.
 */
using UnityEngine;
using Protocol = zenvodor.protocol;

public class UIChooseControl : UIBase 
{
	public UIChooseControl_Icon[] mChild;
	
	private int CurrentControl;
	
    public GameObject mEnterButton;
	public GameObject mExitButton;
	
	void Start()
    {
        CurrentControl = 0;

		// Child order decides which icon Start highlights by index, while clicks identify the mode
		// by the icon's name.
		mChild = this.gameObject.GetComponentsInChildren<UIChooseControl_Icon>();
		for(int i = 0;i<mChild.Length;i++)
		{
			mChild[i].InitWithFather(this);
		    if(CurrentControl==i||(i==0&&CurrentControl<0))
			{
				mChild[i].SetIsSelect(true);
			}
			else
			{
				mChild[i].SetIsSelect(false);
			}
		}

        GlobalValueManager.SetIsEnableOtherControl(0);
        mExitButton.SetActive(false);
        mEnterButton.transform.localPosition = new Vector3(0f,-647f,0f);
	}

    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    private object OnHandleEnterScene(object pSender)
    {       
        bool ISRelogin =NetReLoginFlow.Singleton().GetIsRelogin();
	    if(ISRelogin)return null;
		
        SendEvent(GameEvent.WebEvent.kMSGIDX_SCENE_RES_LOADED, new Protocol.c2ss.SceneResLoaded());

        return null;
    }

	public void ClickSwitch(UIChooseControl_Icon pSender)
	{
        LogManager.Log(pSender);
        // Icon names must be integer text: an icon named "1" selects mode 1, and any other name
        // throws here.
        int TargetControl = int.Parse(pSender.name);
		if(TargetControl!=CurrentControl)
		{
			CurrentControl = TargetControl;
		}
		
		for(int i = 0;i<mChild.Length;i++)
		{
			if(mChild[i]==pSender)
			{
				mChild[i].SetIsSelect(true);
			}
			else
			{
				mChild[i].SetIsSelect(false);
			}
		}

        GlobalValueManager.SetIsEnableOtherControl(TargetControl);
	}
	
	public void ClickExit()
	{
        DataLevelSendInfo info = new DataLevelSendInfo();
	    info.ID = 1000;  
	    info.MainType = 13;
	    info.SubType = 0;
	    info.MapPrefab = "Scene_0_1";
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL,info);

        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainInterface");
		GlobalConst.isNewHand = true;
	}
	
	public void ClickReturn()
	{
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
        GameObject.Find ("Main").GetComponent<MainGreenHand>().StartGreenHandLevel (GlobalValueManager.GetIsEnableOtherControl () == 0);
        // The guide flag is the mode plus one, so mode 0 gives 1 and mode 1 gives 2.
        UIGuideManager.Singleton().setGreenHandGuideUserControlFlag(GlobalValueManager.GetIsEnableOtherControl()+1);
	}
}
