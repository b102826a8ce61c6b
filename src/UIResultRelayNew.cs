/*
 * Shows the result of a relay race driven by three cars in turn. UIResultRelayInfo carries the
 * result, the list of car players and the server reply. ShowUI stores it, and Start fills in the
 * total time, the finishing place and each car's leg time. After 0.2 seconds the mask click
 * becomes active. OnClickMaskBg then collects the material and copper rewards, updates the local
 * rank list when this time beats the stored one, and opens the reward screen with the rank
 * animation data.
 */
using System.Collections.Generic;
using UnityEngine;
using zenvodor.protocol;
using System;
using zenvodor.app.scene;

/// <summary>
/// 接力赛结果界面需要的信息
/// </summary>
public class UIResultRelayInfo
{
    public StructResult_Info resultInfo;
    public List<GameCarPlayer> m_CarPlayerList;
    /// <summary>
    /// Returns the last car in the list, whose move time OnClickMaskBg uses as the relay's time;
    /// the list must not be empty.
    /// </summary>
    public GameCarPlayer m_CarPlayer
    {
        get
        {
            return m_CarPlayerList[m_CarPlayerList.Count - 1];
        }
    }
    public GameCarPlayer carPlayerInfo;
	public GameCarProps m_FirstCar;
    public zenvodor.protocol.ss2c.RepInstanceResult m_RepResult;
}

public class UIResultRelayNew : UIBase {
	
	#region UIComponent
	public UILabel    m_time_label;
    public UILabel m_car_name_1;
    public UILabel m_car_time_1;
    public UILabel m_car_name_2;
    public UILabel m_car_time_2;
    public UILabel m_car_name_3;
    public UILabel m_car_time_3;
    public UILabel m_rank_label;
    public UILabel m_tip_label;
	#endregion UIComponent
	
	UIResultRelayInfo m_Info;
	LevelDataInfo m_CurrentLevelInfo;
	bool canClickNext = false;
    /// <summary>
    /// Start resets the click flag and fills the labels, so ShowUI must have set m_Info first.
    /// </summary>
    void Start()
    {
        canClickNext = false;
        m_time_label.text = string.Empty;
        m_tip_label.text = Localization.Get("RACE_RESULT_52");
        OnCallbackShowMainAniOver();
    }
	public override void ShowUI (object pSender)
	{
		base.ShowUI (pSender);

        m_Info = pSender as UIResultRelayInfo;
		if(m_Info == null)
		{
			Debug.LogError ("m_Info == null, pSender:" + pSender);
			return;
		}
		if(m_Info.resultInfo == null)
		{
			Debug.LogError ("m_Info.resultInfo == null, pSender:" + pSender);
			return;
		}
		m_CurrentLevelInfo = DataConfigLevel.Singleton ().GetLevelInfoByID (m_Info.resultInfo.m_ID);
		SoundManager.Singleton().m_SoundEffect.Play("FinishGame",-1);  

	}

    /// <summary>
    /// 显示完主界面的动画，开始刷新数据
    /// </summary>
    public void OnCallbackShowMainAniOver()
    {
        // The uint cast truncates the total time to whole units.
        m_time_label.text = Localization.Get("RACE_RESULT_47") + " " + (uint)(m_Info.carPlayerInfo.mCurrentMoveTime) + Localization.Get("RACE_RESULT_27");
        // Puts the finishing number in place of XX in the localized text.
        m_rank_label.text = Localization.Get("RACE_RESULT_5").Replace("XX", m_Info.resultInfo.m_PlayerInfo.m_Number.ToString());
		Invoke ("setCanClickNext", 0.2f);
        // Indexes 0 to 2 are read, so the list needs at least three cars.
        m_car_name_1.text = m_Info.m_CarPlayerList[0].mParameter.m_Info.Name;
        m_car_name_2.text = m_Info.m_CarPlayerList[1].mParameter.m_Info.Name;
        m_car_name_3.text = m_Info.m_CarPlayerList[2].mParameter.m_Info.Name;
		// Each leg time is this car's move time minus the previous car's, and the first car's is
		// measured from zero. For move times of 30, 65 and 100 the legs show 30, 35 and 35, each
		// truncated by the int cast.
		float second = m_Info.m_CarPlayerList [2].mCurrentMoveTime;
		float fisrt = m_Info.m_CarPlayerList [1].mCurrentMoveTime;
		m_car_time_3.text = (int)(second-fisrt) + Localization.Get ("RACE_RESULT_27");
		second = m_Info.m_CarPlayerList [1].mCurrentMoveTime;
		fisrt = m_Info.m_CarPlayerList [0].mCurrentMoveTime;
		m_car_time_2.text = (int)(second-fisrt) + Localization.Get ("RACE_RESULT_27");
		second = m_Info.m_CarPlayerList [0].mCurrentMoveTime;
		fisrt = 0;
		m_car_time_1.text = (int)(second-fisrt) + Localization.Get ("RACE_RESULT_27");
	}
	
	/// <summary>
	/// 设置mask可以点击
	/// </summary>
	private void setCanClickNext(){
		canClickNext = true;
	}

	public void OnClickGetRewardBtn()
	{
		
	}

    /// <summary>
    /// 跳转界面
    /// </summary>
	public void OnClickMaskBg()
	{
		if(!canClickNext)
		{
			return;
		}
        if (m_Info == null || m_Info.m_RepResult == null)
        {
            return;
        }
        SoundManager.Singleton().m_SoundEffect.Play("Button_Normal", -1);
        List<RewardElemInfo> rewardinfo = new List<RewardElemInfo>();

        RewardElemInfo elem;

        // A material reward is added whenever the server sends a nonzero material id, with showNum
        // set to true.
        if (m_Info.m_RepResult.material_id != 0)
        {
            elem = new RewardElemInfo();
            elem.type = RewardType.ITEM;
            elem.value = m_Info.m_RepResult.material_amount;
            elem.id = m_Info.m_RepResult.material_id;
            elem.showNum = true;
            rewardinfo.Add(elem);
        }
        // Copper is added as an ATTR reward with id 4. Unlike the other result screens, the reward
        // screen below opens even when this list is empty.
        if (m_Info.m_RepResult.copper > 0)
        {
            elem = new RewardElemInfo();
            elem.type = RewardType.ATTR;
            elem.value = m_Info.m_RepResult.copper;
            elem.id = 4;
            rewardinfo.Add(elem);
        }
        

		ShowUIInfo showUI = new ShowUIInfo();
        showUI.UIName = "UIResultCareerReward";
		UIResultRewardInfo sendInfo = new UIResultRewardInfo();
		sendInfo.m_rewardInfoList = rewardinfo;

        UIResultRankAnimationInfo info = new UIResultRankAnimationInfo();

        //排行封装
        uint char_id = DataUserManager.Singleton().GetUserInfo().ID;
        LevelRankInfo rank = null;
        // A missing rank list is replaced by an empty one stored back on resultInfo, so a second
        // click reuses the same list.
        if (m_Info.resultInfo.rankInfo == null)
        {
            m_Info.resultInfo.rankInfo = new LevelRankInfo();
        }
        rank = m_Info.resultInfo.rankInfo;
        // The old position is read before any update, so the animation can move from it to the new
        // list.
        info.m_OldIndex = rank.GetPosWithID(char_id, out info.m_CanNotFind);
        float time = m_Info.m_CarPlayer.mCurrentMoveTime;
        bool isBreak = false;

        RankItemInfo self = rank.RankItemInfoByPlayerID(char_id);
        if (self != null)
        {
            // A lower time counts as better. The rank is updated only when this time is below the
            // stored score, or when the player has no entry yet. With a stored 95, a time of 90
            // updates the list and a time of 100 does not.
            if (time < self.score)
            {
                isBreak = true;
            }
        }
        else
        {
            isBreak = true;
        }

        if (isBreak)
        {
            // Writes the new time into the same list object that m_NewList takes next.
            rank.UpdateRankWithValue(char_id, DataUserManager.Singleton().GetUserInfo().UserName, time, GameSceneManager.Singleton().mCurrentLevel.MainType, 0, 0);
        }
        info.m_NewList = rank.m_RankDataList;
        // Casts the main type through int into the JalvoLiaMainType enum.
        info.m_GameMainType = (JalvoLiaMainType)(int)m_Info.resultInfo.m_MainType;
        List<uint> car_list = new List<uint>();
        // All three cars' type IDs go to the animation, in relay order.
        car_list.Add(m_Info.m_CarPlayerList[0].mParameter.m_Info.TypeId);
        car_list.Add(m_Info.m_CarPlayerList[1].mParameter.m_Info.TypeId);
        car_list.Add(m_Info.m_CarPlayerList[2].mParameter.m_Info.TypeId);
        info.m_CarList = car_list;

        sendInfo.m_RankInfo = info;
        sendInfo.m_RaceType = m_Info.resultInfo.m_MainType;
	    showUI.pSender = sendInfo;
		SendEvent (GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUI);
	}
}
