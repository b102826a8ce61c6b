/*
 * Shows the player's daily activity total and a progress bar, and builds one reward chest node per
 * configured reward. Start creates the nodes once and then polls every 0.1 seconds to refresh the
 * number and the bar. Each chest places itself along the LeftPos–RightPos segment by the same
 * fraction the bar uses, so the bar and the chests line up.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/************************************************************
 * 作用：日常活跃度奖励宝箱资源管理
 ***********************************************************/
public class UIActivityActiveInfo : MonoBehaviour
{
	public UILabel mActiveNumLabel;				// 当前已领取资源个数
	public UISlider mActiveNumBar;				// 进度条
		
	public GameObject mRewardItemPrefab;		// 领取领取资源物品

	public Transform mInitTargetNode;			// 奖励预设的父节点
	
	public Transform LeftPos;					// 中间线段的左点
	public Transform RightPos;					// 中间线段的右点
	
	/// <summary>
	/// Guards InitReward so a second call does not instantiate a duplicate set of chests.
	/// </summary>
	private bool mIsInit = false;
	
	private List<UIActivityActiveRewardItem> mItemList = new List<UIActivityActiveRewardItem>();

	void Start()
	{
		InitReward();
		mActiveNumBar.enabled = false;
		InvokeRepeating("UpdateInfo", 0.0f, 0.1f);
	}

	private void UpdateInfo()
	{
		uint nowLivelyValue = ActivityActiveDataManager.Singleton().GetPlayerTotalActiveValue();

		mActiveNumLabel.text = nowLivelyValue.ToString();
		
		// Each reward's Act_Point[0] is the activity needed and Act_Point[1] is the bar fraction
		// at that chest; configs are read by IDs 1..count in order.
		int rewardCount = DataConfigActiveReward.Singleton().GetRewardCount();
		float barValue = 0.0f;
		
		int startInttervalValue = 0;
		
		for (int i = 0; i < rewardCount; i++)
		{
			ActiveRewardConfigInfo infoWithID = DataConfigActiveReward.Singleton().GetConfigInfoWithID((uint)(i + 1));
			
			if (null != infoWithID)
			{
				// A threshold already passed moves the bar to that chest's fraction and becomes
				// the start of the next interval; a total beyond every threshold leaves the bar at
				// the last chest.
				if (infoWithID.Act_Point[0] < nowLivelyValue)
				{
					barValue = infoWithID.Act_Point[1];
					startInttervalValue = (int)infoWithID.Act_Point[0];
				}
				else
				{
					int currentInTterval = (int)nowLivelyValue - startInttervalValue;
					// Equal thresholds would divide by zero, so the bar jumps straight to the
					// chest. Otherwise it interpolates linearly: with the previous chest at 20
					// points and 0.25 and the next at 60 and 0.5, a total of 40 gives 0.25 + 20 ×
					// (0.25 / 40) = 0.375.
					if (infoWithID.Act_Point[0] == startInttervalValue)
						barValue = infoWithID.Act_Point[1];
					else
						barValue += (currentInTterval * ((infoWithID.Act_Point[1] - barValue) / (infoWithID.Act_Point[0] - startInttervalValue)));
					break;
				}
			}
		}
		
		// Capped at 1 in case the last fraction exceeds a full bar.
		mActiveNumBar.value = Mathf.Min(barValue, 1.0f);
	}
	
	// 初始化日常活跃度奖励节点信息
	private void InitReward()
	{
		if (mIsInit)
			return;
		
		mIsInit = true;
		
		int rewardInfoCount = DataConfigActiveReward.Singleton().GetRewardCount();
		
		// Reward IDs are 1-based, so loop index 0 builds chest 1.
		for (int currentRewardID = 0; currentRewardID < rewardInfoCount; currentRewardID++)
		{
			GameObject targetObj = Instantiate(mRewardItemPrefab) as GameObject;
			UIActivityActiveRewardItem targetObjScript = targetObj.GetComponent<UIActivityActiveRewardItem>();
			OtherTool.FixTransformParent(mInitTargetNode, targetObj.transform);

			targetObjScript.InitWithPosID(currentRewardID + 1, LeftPos, RightPos);
			
			mItemList.Add(targetObjScript);
		}
	}
}
