/*
 * Shows one reward of a welfare row as an icon and a count taken from the reward's value_str, and
 * clears both when no display info can be built for the reward.
 */
using UnityEngine;
/************************************************************
 * 作用：军队福利活动奖励列表item
 ***********************************************************/
public class UIActivityFleetWelfareAwardItem : Controller
{
	public UITexture m_texIcon;
	public UILabel m_txtCount;
	public RewardElemInfo m_info;

	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void ShowInfo(RewardElemInfo info)
	{
		m_info = info;
		RewardShowInfo showInfo = AwardHandle.GetRewardShowInfo(m_info);
		if(showInfo != null)
		{
			m_txtCount.text = m_info.value_str;
			m_texIcon.mainTexture = showInfo.texture;
			m_texIcon.MakePixelPerfect();
		}
		else
		{
			m_txtCount.text = string.Empty;
			m_texIcon.mainTexture = null;
		}
	}
}
