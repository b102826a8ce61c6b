using UnityEngine;
using System.Collections.Generic;
using zenvodor.app.scene;

/// <summary>
/// 经典赛子赛事选择界面: one tile (UIRacingTypeControl) per classic sub-mode of the race table
/// (MainType.Classic rows, RaceType = the ExType of its levels), showing the stars won in it; a
/// tile that can be entered opens the sub-mode's map (UIClassicRacingLevelInterface) with its row.
/// </summary>
public class UIClassicRacingSelectionInterface : UIBase
{
    public UIGrid m_Grid;
    public GameObject itemPrefab;

    void Start()
    {
        RaceDataInfo raceInfo = DataConfigRace.Singleton().GetTargetRace((uint)CompetitionType.eCLASSICAL_COMPETITION, MainType.MainRace);
        SetTitle(raceInfo != null ? raceInfo.Name : "经典赛");

        List<RaceDataInfo> subRaces = DataConfigRace.Singleton().GetAllRaceInfo(MainType.Classic);
        for (int i = 0; i < subRaces.Count; i++)
        {
            GameObject newItem = (GameObject)Instantiate(itemPrefab);
            newItem.transform.parent = m_Grid.transform;
            NGUITools.SetLayer(newItem, m_Grid.gameObject.layer);
            newItem.transform.localPosition = Vector3.zero;
            newItem.transform.localScale = Vector3.one;
            newItem.name = subRaces[i].RaceType.ToString();
            newItem.GetComponent<UIRacingTypeControl>().ShowRaceInfo(subRaces[i]);
            UIEventListener.Get(newItem).onClick = SubRaceButtonOnClick;
        }
        m_Grid.repositionNow = true;
    }

    void SubRaceButtonOnClick(GameObject item)
    {
        if (!item.GetComponent<UIRacingTypeControl>().canEntry)
        {
            return;
        }
        ShowUIInfo showinfo = new ShowUIInfo();
        showinfo.UIName = "UIClassicRacingLevelInterface";
        showinfo.pSender = DataConfigRace.Singleton().GetTargetRace(uint.Parse(item.name), MainType.Classic);
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showinfo);
    }

    void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIClassicRacingSelectionInterface");
    }
}
