/*
 * Shows the post-race statistics screen and routes on to the mode-specific result. ShowUI keeps
 * the ResultCountInfo, rebuilds five rows under the grid and fills them with drift distance, top
 * speed, N2 count, Super N2 count and either copper or collisions, then arms the click gate 1.5
 * seconds later. OnClickMaskBg forwards the payload that matches m_RaceType, while gold and
 * collect races build their reward list here. While the screen is enabled, an enter-scene response
 * loads level 1000 and queues a follow-up UI for those two modes.
 */
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;

public class UIResultCount : UIBase {
	public GameObject m_itemPrefab;
	public UILabel m_titleTF;
	public UILabel m_tip_label;
	public UILabel m_timeTF;
	public UIGrid m_grid;
	/// <summary>
	/// Rows are read by fixed position: 0 drift, 1 top speed, 2 N2 total, 3 Super N2, 4 copper or
	/// collisions; fillInfo leaves the labels untouched when fewer than five exist.
	/// </summary>
	public List<UIResultCountItem> m_itemList = new List<UIResultCountItem>();
	
	private ResultCountInfo m_Info = null;
	/// <summary>
	/// Stays false until setCanClick runs, so clicks during the 1.5 second delay are ignored.
	/// </summary>
	private bool canClickNext;
	// Use this for initialization
	void Start ()
	{
		canClickNext = false;
		SoundManager.Singleton().m_SoundEffect.Play("UIResultCount");
	}

	void fillInfo()
	{
		m_tip_label.text = Localization.Get("RACE_RESULT_52");
		m_titleTF.text = Localization.Get("RACE_RESULT_54");
		// The move time is truncated to whole units before formatting.
		m_timeTF.text = Localization.Get("RACE_RESULT_36")+"  "+ TimeUtils.GetTimeFormat((uint)m_Info.carPlayerInfo.mCurrentMoveTime,false);

		if (m_itemList.Count < 5)
		{
			return;
		}
		UIResultCountItem itemTemp;
		itemTemp = m_itemList[0]; //漂移
		itemTemp.m_title_tf.text = Localization.Get("RACE_RESULT_37");
		// NGUI colour tags wrap each value; decimal.Round keeps two places, so 123.456 shows as
		// 123.46.
		itemTemp.m_value_tf.text = "[f0ee40]" + ((float)decimal.Round((decimal)m_Info.carPlayerInfo.mCurrentDriftDistance,2)) + Localization.Get("RACE_RESULT_4")+"[-]";

		itemTemp = m_itemList[1]; //最高速度
		itemTemp.m_title_tf.text = Localization.Get("RACE_RESULT_38");
		itemTemp.m_value_tf.text = "[ec971f]" + ((float)decimal.Round((decimal)m_Info.carPlayerInfo.mCurrentMaxSpeed, 2)) + "km/h[-]";

		itemTemp = m_itemList[2]; //N2总次数
		itemTemp.m_title_tf.text = Localization.Get("RACE_RESULT_39");
		// A plain count of all three boost levels, unlike the weighted sum on the classic screen.
		int n2Times = m_Info.carPlayerInfo.mCurrentNo2Times_3 + m_Info.carPlayerInfo.mCurrentNo2Times_2 + m_Info.carPlayerInfo.mCurrentNo2Times_1;
		itemTemp.m_value_tf.text = "[685df9]" + n2Times + " " + Localization.Get("RACE_RESULT_34") + "[-]";

		itemTemp = m_itemList[3]; //Super N2次数
		itemTemp.m_title_tf.text = Localization.Get("RACE_RESULT_41");
		itemTemp.m_value_tf.text = "[d98ff7]" + m_Info.carPlayerInfo.mCurrentNo2Times_3 + " " + Localization.Get("RACE_RESULT_34") + "[-]";
		// Race type 2 shows copper from m_GoldInfo, so that payload has to be filled for it.
		if (m_Info.m_RaceType == 2)
		{
			itemTemp = m_itemList[4]; //得铜
			itemTemp.m_title_tf.text = Localization.Get("RACE_RESULT_42");
			itemTemp.m_value_tf.text = "[f0ee40]" + m_Info.m_GoldInfo.m_repResult.copper + "[-]";
		}
		else
		{
			itemTemp = m_itemList[4]; //碰撞
			itemTemp.m_title_tf.text = Localization.Get("RACE_RESULT_43");
			itemTemp.m_value_tf.text = "[ec1f45]" + m_Info.carPlayerInfo.mCollideTimes + " " + Localization.Get("RACE_RESULT_34") + "[-]";
		}
		
		Invoke("setCanClick",1.5f);
	}

	private void setCanClick()
	{
		canClickNext = true;
	}

	private void creatList()
	{
		// Detaches and destroys the old rows and clears the list before building it again so a
		// repeat ShowUI does not stack old rows ahead of the five new ones.
		foreach (UIResultCountItem oldItem in m_itemList)
		{
			if (oldItem != null)
			{
				// Destroy only takes effect at the end of the frame, so the old row is detached
				// first to keep it out of the Reposition call made in this same frame.
				oldItem.transform.parent = null;
				GameObject.Destroy(oldItem.gameObject);
			}
		}
		m_itemList.Clear();
		
		GameObject go;
		RewardElemInfo rri;
        // Each row gets its position index through setIndex before it joins the list.
        for (int i = 0; i < 5; i++)
        {
            go = CreateItem(i);
            m_itemList.Add(go.GetComponent<UIResultCountItem>());
        }

		m_grid.Reposition();
	}
	
	private GameObject CreateItem(int index)
	{
		GameObject go = (GameObject)Object.Instantiate(m_itemPrefab);
		// Reparenting keeps the world transform, so local position and scale are reset below, and
		// the layer is copied so the row renders with the grid.
		go.transform.parent = m_grid.transform;
		NGUITools.SetLayer(go, m_grid.gameObject.layer);
		
		go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        go.GetComponent<UIResultCountItem>().setIndex(index);

		return go;
	}
	
	public void upPosTWEnd()
	{
		LogManager.Log("upPosTWEnd");
	}
	
	public override void ShowUI (object pSender)
	{
		base.ShowUI (pSender);
		
		if (pSender == null)
		{
			return;
		}
		
		// fillInfo and OnClickMaskBg read m_Info, so the payload is expected to be a
		// ResultCountInfo.
		m_Info = pSender as ResultCountInfo;
		
		// Rows are rebuilt before filling because fillInfo writes into m_itemList.
		creatList();
		
		fillInfo();
	}
	
	public void OnClickMaskBg()
	{
		LogManager.Log ("OnClickNextButton");
		if (!canClickNext)
		{
			return;
		}
		SoundManager.Singleton().m_SoundEffect.Play("Button_Normal");

		// In the race type codes, 0 and 20 both open the career screen, 2 and 14 build their own
		// reward list, each other listed code forwards its matching payload, and unknown codes do
		// nothing.
		switch (m_Info.m_RaceType)
		{
			case 0://生涯
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCareerNew", m_Info.m_CareerInfo));
				break;
			case 20://速度祭坛
				SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCareerNew", m_Info.m_CareerInfo));
				break;
			case 3://经典赛
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultClassicNew", m_Info.m_ClassicInfo));
				break;
            case 4://接力赛
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultRelayNew", m_Info.m_RelayInfo));
                break;
            case 6://车队赛跑
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCarTeamNew", m_Info.m_CarTeamInfo));
                break;
            case 8://大奖赛
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultGrandPrix", m_Info.m_GrandPrixInfo));
                break;
            case 15://大联赛
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultBigLeague", m_Info.m_BigLeaguePInfo));
                break;
            case 16://世界赛
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultWorldLeague", m_Info.m_WorldLeaguePInfo));
                break;
            case 10://漂移每日赛
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultDriftChallenge", m_Info.m_DriftChallengeInfo));
                break;
            case 9://速度每日赛
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultDistanceChallenge", m_Info.m_DistanceChallengeInfo));
                break;
            case 2://黄金赛
                gotoRewardView();
                break;
            case 14://收集赛
                gotoRewardView();
                break;
            case 7://PVP
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultOnline", m_Info.m_PVPInfo));
                break;
            case 11://疯狂飙车
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultMad", m_Info.m_MadManInfo));
                break;
            case 1://车队战
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultOwner", m_Info.m_OwnerInfo));
                break;
            case 12://赛车手对决
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCarMasterChallenge", m_Info.m_CarMasterChallengeInfo));
                break;
            case 13://车队对决
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIResultCarTeamChallenge", m_Info.m_CarTeamChallengeInfo));
                break;
            default:
				break;
		}
	}

    /// <summary>
    /// A gold race (2) with copper above zero gives one ATTR id 4 reward worth the copper itself,
    /// with only a bonus note added. A collect race (14) turns picked items into rewards and scales
    /// them. A gold race with zero copper ends with an empty list.
    /// </summary>
    private void gotoRewardView()
    {
        List<RewardElemInfo> rewardList = new List<RewardElemInfo>();
        RewardElemInfo rri;
        if (m_Info.m_RaceType == 2 && m_Info.m_GoldInfo.m_repResult.copper > 0)
        {//黄金赛
            rri = new RewardElemInfo();
            rri.type = RewardType.ATTR;
            rri.value = m_Info.m_GoldInfo.m_repResult.copper;
            rri.value_str = AwardTool.ChangeWan(m_Info.m_GoldInfo.m_repResult.copper);
            rri.id = 4;

            //匹配赛车 加成的显示
            double add = m_Info.carPlayerInfo.GetGoldRaceFactor();
            // The factor is shown as a percentage bonus, so 1.25 gives +25%; at 1.0 or below no
            // note is added.
            if (add > 1.0)
            {
                int addValue = (int)System.Math.Round((add - 1.0) * 100);
                rri.Ext_Intro_str = Localization.Get("RACE_RESULT_44") + "+" + addValue + "%";
            }

            rewardList.Add(rri);
        }
        else if (m_Info.m_RaceType == 14)
        {//收集赛
            // Picked items come from m_MaterInfo's player, while the scaling factor below comes
            // from m_Info's player. Keys 3 and 4 become ATTR rewards, and any other key becomes an
            // ITEM with that id.
            Dictionary<int, int> dic = m_Info.m_MaterInfo.carPlayerInfo.GetPickItemList();
            if (dic != null)
            {
                foreach (int key2 in dic.Keys)
                {
                    rri = new RewardElemInfo();
                    int itemCount2 = dic[key2];

                    if (key2 == 3)
                    {
                        rri.type = RewardType.ATTR;
                        rri.value = (uint)itemCount2;
                        rri.id = 3;
                        rewardList.Add(rri);
                        continue;
                    }
                    if (key2 == 4)
                    {
                        rri.type = RewardType.ATTR;
                        rri.value = (uint)itemCount2;
                        rri.id = 4;
                        rewardList.Add(rri);
                        continue;
                    }
                    rri.type = RewardType.ITEM;
                    rri.value = (uint)itemCount2;
                    rri.id = (uint)key2;
                    rewardList.Add(rri);
                }
            }
            // Merging before scaling means each summed value is rounded only once.
            rewardList = ResultClassicHelper.dealList(rewardList);

            int c = rewardList.Count;
            RewardElemInfo info;
            double raceNum = m_Info.carPlayerInfo.GetGoldRaceFactor();
            for (int i = 0; i < c; i++)
            {
                info = rewardList[i];
                // decimal.Round sends halves to the even number, so value 7 with factor 1.5 gives
                // 10.5, stored as 10.
                info.value = (uint)(decimal.Round((decimal)(info.value * raceNum)));

                if (raceNum > 1.0)
                {
                    int addValue = (int)System.Math.Round((raceNum - 1.0) * 100);
                    info.Ext_Intro_str = Localization.Get("RACE_RESULT_44") + "+" + addValue + "%";
                }
                
            }
        }


        // With nothing to show, a transfer request is sent instead of opening the reward screen.
        if (rewardList.Count < 1)
        {
            ReqTransfer rt = new ReqTransfer();
            SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TRANSFER, rt);
            return;
        }


        ShowUIInfo sui = new ShowUIInfo();
        sui.UIName = "UIResultCareerReward";
        UIResultRewardInfo rri2 = new UIResultRewardInfo();
        rri2.m_rewardInfoList = rewardList;
        rri2.m_RaceType = m_Info.m_RaceType;
        
        sui.pSender = rri2;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, sui);
    }

    /// <summary>
    /// The enter-scene handler is registered only while this screen is enabled, paired with
    /// OnDisable.
    /// </summary>
    protected virtual void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);

    }

    protected virtual void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_ENTER_SCENE, OnHandleEnterScene);
    }

    object OnHandleEnterScene(object pSender)
    {
        LogManager.Log("OnHandleEnterScene1:" + pSender);
        // Does nothing while a relogin is in progress.
        if (NetReLoginFlow.Singleton().GetIsRelogin())
        {
            return null;
        }
        LogManager.Log("OnHandleEnterScene2:" + pSender);

        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
        
        ShowUIInfo sui = null;
        // Gold and collect races add UIGlodenRacingInterface to the level request's
        // mCacheShowUIInfo; other race types add nothing.
        switch (m_Info.m_RaceType)
        {
            case 2:
                sui = new ShowUIInfo();
                sui.UIName = "UIGlodenRacingInterface";

                break;
            case 14:
                sui = new ShowUIInfo();
                sui.UIName = "UIGlodenRacingInterface";
                break;
            default:

                break;
        }

        // Requests level 1000 with main type 13, sub type 0 and map prefab Scene_0_1, whatever the
        // race type.
        DataLevelSendInfo dlsi = new DataLevelSendInfo();
        dlsi.ID = 1000;
        dlsi.MainType = 13;
        dlsi.SubType = 0;
        dlsi.MapPrefab = "Scene_0_1";


        if (sui != null)
        {
            dlsi.mCacheShowUIInfo.Add(sui);
        }
       
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL, dlsi);

        

        return null;
    }
}
