using UnityEngine;

/// <summary>
/// 经典赛地图: the levels of one classic sub-mode (the race-table row it is shown with; its RaceType
/// is the levels' ExType) as the nodes of UIClassicalMapPageManager, each with its score; a node
/// opens the level's start screen (UIClassicRacingStartInterface), whose return comes back here.
/// </summary>
public class UIClassicRacingLevelInterface : UIBase
{
    public UIClassicalMapPageManager m_PageManager;
    public UICareerMapPathManager m_PathManager;

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        RaceDataInfo raceInfo = pSender as RaceDataInfo;
        if (raceInfo == null)
        {
            return;
        }
        SetTitle(raceInfo.Name);
        // The nodes are built again, so the scores won since the last showing are seen; the node
        // template (NodePrefab) stays.
        foreach (UIClassicalMapNodeControl node in m_PageManager.GetComponentsInChildren<UIClassicalMapNodeControl>())
        {
            if (node.gameObject != m_PageManager.NodePrefab)
            {
                Destroy(node.gameObject);
            }
        }
        m_PageManager.InitLevelWithInfoList(raceInfo.RaceType, m_PathManager, 0);
    }

    void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIClassicRacingLevelInterface");
    }
}
