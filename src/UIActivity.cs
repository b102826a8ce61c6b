using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The activity centre (UIMainInterface's activity button, the career map's activity sprite, the
/// refit sale links). ShowUI takes the id of the activity to show (ActivityDataManager.Act_*, as a
/// uint or an int; none shows the first); a tab is made for each activity of the Campaign table
/// that is open (ActivityDataManager.CheckOverTime) and has a page here, its page the child of
/// m_contentList at the id's place in PAGE_ACT_IDS.
/// </summary>
public class UIActivity : UIBase
{
    /// <summary>
    /// The activity of each page of m_contentList, in order.
    /// </summary>
    private static readonly uint[] PAGE_ACT_IDS =
    {
        ActivityDataManager.Act_Sign,
        ActivityDataManager.Act_Vip_Gift,
        ActivityDataManager.Act_Card,
        ActivityDataManager.Act_Card2,
        ActivityDataManager.Act_Recharge,
        ActivityDataManager.Act_RuneGift,
        ActivityDataManager.Act_Paint,
        ActivityDataManager.Act_Fleet_Welfare,
        ActivityDataManager.Act_Overflow_Refit,
        ActivityDataManager.Act_TopRank,
        ActivityDataManager.Act_RefitSale,
    };

    public UIActivityTagList m_tagList;
    public List<GameObject> m_contentList = new List<GameObject>();
    public int group;

    private List<UITagInfo> m_tagListInfo = new List<UITagInfo>();

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        uint vActID = 0;
        if (pSender is uint)
        {
            vActID = (uint)pSender;
        }
        else if (pSender is int)
        {
            vActID = (uint)(int)pSender;
        }
        InitTagInfo();
        m_tagList.m_tag_arr = m_tagListInfo;
        m_tagList.m_group = group;
        m_tagList.ShowList();
        int vSelect = m_tagListInfo.FindIndex(info => info.id == (int)vActID);
        m_tagList.select = vSelect < 0 ? 0 : vSelect;
    }

    public void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, GlobalConst.UIActivity);
    }

    private void InitTagInfo()
    {
        m_tagList.HideList();
        m_tagListInfo.Clear();
        for (int i = 0; i < PAGE_ACT_IDS.Length && i < m_contentList.Count; i++)
        {
            ActivityConfigInfo vConfig = DataConfigActivity.Singleton().GetActivityConfigInfo(PAGE_ACT_IDS[i]);
            m_contentList[i].SetActive(false);
            if (vConfig == null || ActivityDataManager.Instance.CheckOverTime(PAGE_ACT_IDS[i]))
            {
                continue;
            }
            UITagInfo vInfo = new UITagInfo();
            vInfo.id = (int)PAGE_ACT_IDS[i];
            vInfo.txt = vConfig.name;
            vInfo.content = m_contentList[i];
            m_tagListInfo.Add(vInfo);
        }
    }
}
