/*
 * Daily sign-in panel for activity 6. ShowInfo sets the button from online_awards, rebuilds the
 * day grid and places a highlight on the next day to claim. Clicking sends a claim request. The
 * award reply and a user-info field event each set a flag, and the panel redraws only once both
 * have arrived. After a successful reply, the reward popup opens. Diamond or gold rewards also fly
 * an effect to the matching icon on the main interface's title panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using zenvodor.app.award;
using static zenvodor.protocol.ss2c;


public class UIActivitySign : UIActivityBase 
{
	public UIButton m_btnSign;
	public UIGrid m_grid;
	public GameObject m_ItemEffect;
	
	private DataUserInfo user_info;
	/// <summary>
	/// Set by the award reply and cleared by RefreshInfo. Together with userChange it makes the
	/// redraw wait for both the reply and the user-info update.
	/// </summary>
	private bool signResult = false;
	private bool userChange = false;
	private UIMainInterface uiMain;
	/// <summary>
	/// Grid index of the first unfinished day, which is where the effect goes. ShowSignList sets
	/// it, and it is -1 when every day is finished.
	/// </summary>
	private int mLastRewardPos;
	
	void Awake()
	{
		act_id = 6u;
		Init();
	}
	
	// Use this for initialization
	void Start () 
	{
		// Kept for the fly-to-icon effect; PlayGainAwardEff does nothing while it is null.
		uiMain =(UIMainInterface) UIManager.Singleton().GetCurrentUIWithName("UIMainInterface");
		ShowInfo();
	}
	
	void OnEnable()
	{
		RegistEvent (GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO, new RegistFunction(OnHandleOnlineAwardsInfo));
		// Field-change offset 25 drives OnUserChange, the second half of the pair RefreshInfo
		// waits for.
		RegistEvent (GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 25u, new RegistFunction(OnUserChange));
	}
	
	void OnDisable()
	{
		UnRegistEvent (GameEvent.WebEvent.kMSGIDX_REP_ONLINE_AWARDS_INFO, new RegistFunction(OnHandleOnlineAwardsInfo));
		UnRegistEvent (GameEvent.WebEvent.EVENT_WEB_CHANGE_CHARINFOFIELD_FROM_SERVER + 25u, new RegistFunction(OnUserChange));
	}
	
	private void ShowInfo()
	{
		user_info = DataUserManager.Singleton().GetUserInfo();
		
		//控制按钮
		string txt = string.Empty;
		// A value of 1 means today's reward is still claimable, so the button is active. Any other
		// value grays it.
		if(user_info.online_awards == 1)
		{
			txt = Localization.Get("UIActivitySign_1");
			m_btnSign.GetComponent<UISprite>().SetIsGray(false);
		}
		else
		{
			txt = Localization.Get("UIActivitySign_2");
			m_btnSign.GetComponent<UISprite>().SetIsGray(true);
		}
		m_btnSign.GetComponentInChildren<UILabel>().text = txt;
		
		//控制物品列表
		ShowSignList();
		//控制奖励特效
		if(user_info.online_awards == 1 && mLastRewardPos != -1)
		{
			Transform target = m_grid.transform.GetChild(mLastRewardPos);
			if(target != null)
			{
				m_ItemEffect.SetActive(true);
				m_ItemEffect.transform.position = target.position;
			}
			else
			{
				m_ItemEffect.SetActive(false);
			}
		}
		else
		{
			m_ItemEffect.SetActive(false);
		}
		
	}
	
	private void ShowSignList()
	{
		int childCount = m_grid.transform.childCount;
		// Starts at 0, so when no day is finished the effect marks the first slot.
		mLastRewardPos = 0;
		for(int i=0; i<childCount;i++)
		{
			Transform child = m_grid.transform.GetChild(i);		
			if(child == null)
				continue;
			
			child.name = "award_"+i;
			UIActivitySignAward award = child.GetComponent<UIActivitySignAward>();
			
			if(award != null)
			{
				LoginRewardConfigInfo config;
				
				// isFirst means no claim is pending and zero days are counted, and then every slot
				// shows finished. Otherwise slot i is finished when last_enter_day_count > i. For
				// example, a count of 3 marks slots 0 to 2 and leaves mLastRewardPos at 3.
				bool isFirst = (user_info.online_awards == 0 && user_info.last_enter_day_count == 0)?true:false;
				bool isFinished = isFirst?true:(user_info.last_enter_day_count > i);
				
				// Config ids are 1-based, so slot 0 reads day 1.
				config = DataConfigLoginReward.Singleton().GetInfo((uint)(i+1));
				award.canClick = true;
				award.InitInfo(config);
				award.Finished(isFinished);
				if(isFinished)
				{
					mLastRewardPos = i+1;
				}
				
			}
		}
		// Every slot finished (7 of 7, say) turns into -1, which hides the effect in ShowInfo.
		if(mLastRewardPos == childCount)
		{
			mLastRewardPos = -1;
		}
		m_grid.Reposition();
	}
	
	private void RefreshInfo()
	{
		if(signResult && userChange)
		{
			// Both flags are cleared before redrawing, so the next claim needs a fresh reply and a
			// fresh field event.
			signResult = false;
			userChange = false;
			ShowInfo();
		}
	}
		
	//点击签到
	public void OnClickSign()
	{
		// A request goes out only while the activity check passes and online_awards is still 1.
		if(!CheckActivity())
			return;
			
		DataUserInfo user_info = DataUserManager.Singleton().GetUserInfo();
		if(user_info.online_awards == 1)
		{
			ActivityDataManager.Instance.ReqOnlineReceiveAwards();
		}
	}
	
	//签到结果
	private object OnHandleOnlineAwardsInfo(object pSender)
	{
		RepOnlineAwardsData result = (RepOnlineAwardsData)pSender;
		// Only an everyday-type accept-awards reply counts; other online award replies are
		// ignored.
		if(result != null && result.info.online_type == OnlineType.ONLINE_EVERYDAY_TYPE && result.info.op_type == OpOnlineAwardsType.OP_TYPE_ONLINE_ACCEPT_AWARDS)
		{
			LogManager.Log("签到成功");
			//发送签到协议成功后才能置为否
			signResult = true;
			// Cleared locally so the redraw grays the button and ShowRewardEffect sees the claimed
			// state.
			DataUserManager.Singleton().GetUserInfo().online_awards = 0;
			RefreshInfo();
			ShowRewardEffect();
		}
		return null;
	}
	
	//用户信息改变
	private object OnUserChange(object pSender)
	{
		userChange = true;
		RefreshInfo();
		return null;
	}
	
	private void ShowRewardEffect()
	{
		bool isFirst = (user_info.online_awards == 0 && user_info.last_enter_day_count == 0);
		int childCount = m_grid.transform.childCount;
		// Picks the slot just claimed: last_enter_day_count - 1, clamped to 0..childCount-1. A
		// count of 3 gives child 2, a count of 0 gives child 0, and isFirst gives the last child.
		int idx = isFirst? childCount : user_info.last_enter_day_count;
		Transform child = m_grid.transform.GetChild(Mathf.Min(childCount-1,Mathf.Max(0,idx-1)));
		if(child == null)
		{
			return;
		}
				
		UIActivitySignAward item = child.GetComponent<UIActivitySignAward>();
		if(item == null)
		{			
			return;
		}
		
		OnShowReward(item);
			
			
		PlayGainAwardEff(item.gameObject,item.m_config);
	}
	
	//显示奖励
	private void OnShowReward(UIActivitySignAward award)
	{
		if(award == null)
		{
			LogManager.LogError("RewardElemInfo is null, fun = OnShowReward");
			return;
		}
		
		List<RewardElemInfo> list = new List<RewardElemInfo>();
		list.Add(award.reward_info);
		
		//如果满足VIP条件则发两份
		if(award.m_config.VipRewardLv > 0 && DataUserManager.Singleton().GetUserInfo().VipLevel >= award.m_config.VipRewardLv)
		{
			list.Add(award.reward_info);
		}
			
		ShowUIInfo param = new ShowUIInfo();
		param.UIName = "UIGetReward";
		param.pSender = list;
			
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,param);
	}
	
	//播放领奖特效
	private void PlayGainAwardEff(GameObject award,LoginRewardConfigInfo config)
	{		
		if (uiMain == null || award == null || config == null)
            return;

        //仅铜币和钻石类型的奖励播放特效
        if (config.TypeArray != (uint)RewardType.RewardType_Diamond && config.TypeArray != (uint)RewardType.RewardType_Game)
            return;
		
        // The effect lives exactly as long as its tween, and the icon pulse is invoked after the
        // same delay.
        float moveTime = 0.3f;
        Vector3 startPos = award.transform.position;
        GameObject objEffect = Instantiate(ResourcesManager.Singleton().LoadGameEffectObj(EffectID.GAIN_GOLD)) as GameObject;
        objEffect.AddComponent<EffectAutoDestroy>();
        objEffect.GetComponent<EffectAutoDestroy>().TimeOut = moveTime;

        GameObjectTool.AttachToFatherWithRestore(objEffect, this.gameObject);
        NGUITools.SetLayer(objEffect, this.gameObject.layer);

        objEffect.transform.position = startPos;

        Hashtable args = new Hashtable();
        args.Add("time", moveTime);
        args.Add("easeType", iTween.EaseType.easeOutSine);

        // The target icon is projected to screen space with the main interface's camera and back
        // into world space with this panel's camera. The tween therefore ends over the icon while
        // keeping the effect's own z.
        Camera cl = NGUITools.FindCameraForLayer(uiMain.gameObject.layer);
        Vector3 iscrDest;
        iscrDest = new Vector3();

        if (config.TypeArray == (uint)RewardType.RewardType_Diamond)
        {
            iscrDest = cl.WorldToScreenPoint(uiMain.titlePanel.m_diamondIcon.transform.position);
        }
        else if (config.TypeArray == (uint)RewardType.RewardType_Game)
        {
            iscrDest = cl.WorldToScreenPoint(uiMain.titlePanel.m_goldIcon.transform.position);
        }

        Camera cbg = NGUITools.FindCameraForLayer(this.gameObject.layer);
        Vector3 wscrDest = cbg.ScreenToWorldPoint(iscrDest);
        if (config.TypeArray == (uint)RewardType.RewardType_Diamond)
        {
            args.Add("position", new Vector3(wscrDest.x, wscrDest.y, objEffect.transform.position.z));
            iTween.MoveTo(objEffect, args);
            // Invoke looks the method up by its name string, so PlayDiamondEff and PlayGoldEff
            // must keep their names.
            Invoke("PlayDiamondEff", moveTime);
        }
        else if (config.TypeArray == (uint)RewardType.RewardType_Game)
        {
            args.Add("position", new Vector3(wscrDest.x, wscrDest.y, objEffect.transform.position.z));
            iTween.MoveTo(objEffect, args);
            Invoke("PlayGoldEff", moveTime);
        }
		
	}
	private void PlayGoldEff()
	{
	    uiMain.titlePanel.PlayGoldScale(false);
	}
	
	private void PlayDiamondEff()
	{
	    uiMain.titlePanel.PlayDiamondScale();
	}
		
}
