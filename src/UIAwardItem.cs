/*
 * Shows one reward as an icon and a count, and on click asks for an item info box for that reward.
 * ShowInfo stores the reward and fills both widgets from the looked-up display info, or blanks
 * them when none is found. OnClickItem acts only when canClick is set and a reward has been
 * stored.
 */
using UnityEngine;

public class UIAwardItem : Controller
{
    public UITexture m_texIcon;
    public UILabel m_txtCount;
    public bool canClick = false;
    public RewardElemInfo m_info = null;

    public void ShowInfo(RewardElemInfo info)
    {
        m_info = info;
        RewardShowInfo _rewardShowInfo = AwardHandle.GetRewardShowInfo(m_info);
        if (_rewardShowInfo != null)
        {
            m_txtCount.text = m_info.value_str;
            m_texIcon.mainTexture = _rewardShowInfo.texture;
            m_texIcon.MakePixelPerfect();
        }
        else
        {
            m_txtCount.text = string.Empty;
            m_texIcon.mainTexture = null;
            return;
        }
    }

    public void OnClickItem()
    {
        if (!canClick || m_info == null)
        {
            return;
        }

        // The info box is requested only if the nearest parent UIBase lists it as a child UI;
        // otherwise the click does nothing.
        UIBase tmpBase = OtherTool.GetComponentInParent("UIBase", this.transform) as UIBase;
        if (tmpBase != null && tmpBase.m_Property.GetIsContainsChildUI("UIItemInfoBox"))
        {

            ShowUIInfo showInfo = new ShowUIInfo();
            showInfo.UIName = "UIItemInfoBox";
            showInfo.pSender = m_info;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
        }
    }
}
