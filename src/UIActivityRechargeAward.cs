/*
 * Displays one reward entry: ShowInfo keeps the RewardElemInfo and fills the count, name, extra
 * title, description and icon from AwardHandle's display info, or blanks all of them when no
 * display info is found.
 */
using UnityEngine;

/// <summary>
/// 充值回馈奖励列表中的item
/// </summary>
[AddComponentMenu("Controller/UIActivity/UIActivityRechargeAward")]
public class UIActivityRechargeAward : MonoBehaviour
{
    public UITexture m_texIcon;//资源图片

    public UILabel m_txtCount;//资源数量
    public UILabel m_txtName;//资源名
    public UILabel m_txtTitle;//资源额外说明
    public UILabel m_txtIntro;//资源说明

    /// <summary>
    /// The last entry passed to ShowInfo. It is set even when no display info exists for it.
    /// </summary>
    public RewardElemInfo m_info; //资源信息

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    /// <summary>
    /// 界面显示
    /// </summary>
    /// <param name="info"></param>
    public void ShowInfo(RewardElemInfo info)
    {
        m_info = info;
        RewardShowInfo showInfo = AwardHandle.GetRewardShowInfo(m_info);
        if (showInfo != null)
        {
            // The count text comes from the entry's own value_str, not from the display info.
            m_txtCount.text = m_info.value_str;
            m_txtName.text = showInfo.Name;
            m_txtTitle.text = showInfo.ex_intro;
            m_txtIntro.text = showInfo.intro;
            m_texIcon.mainTexture = showInfo.texture;
            m_texIcon.MakePixelPerfect();
        }
        else
        {
            // Clearing every field means a reused item shows nothing stale for an unknown reward.
            m_txtCount.text = string.Empty;
            m_txtName.text = string.Empty;
            m_txtTitle.text = string.Empty;
            m_txtIntro.text = string.Empty;
            m_texIcon.mainTexture = null;
        }
    }
}
