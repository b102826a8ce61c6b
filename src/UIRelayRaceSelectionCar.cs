using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Car picker of the relay race, opened by a car slot of UIRelayRaceControl with the RaceInfo whose
/// selectedCarIDs is the control's own list. It lists the owned cars; a click on one adds it to the
/// list (at most three) or takes it out, and the return goes back to the control, which shows the
/// list as it now is.
/// </summary>
public class UIRelayRaceSelectionCar : UIBase
{
    public GameObject m_CarItemPrefab;
    public UILabel m_CountLabel;

    private RaceInfo m_RaceInfo;
    private List<GameObject> m_ItemList = new List<GameObject>();

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        m_RaceInfo = pSender as RaceInfo;
        if (m_RaceInfo == null)
        {
            m_RaceInfo = new RaceInfo();
        }
        m_CarItemPrefab.SetActive(false);
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            Destroy(m_ItemList[i]);
        }
        m_ItemList.Clear();

        List<uint> vCarIDs = UICarPort.Singleton().GetCarWithPerformance(UICarPort.Singleton().GetCarCount());
        for (int i = 0; i < vCarIDs.Count; i++)
        {
            GameObject vItem = Instantiate(m_CarItemPrefab) as GameObject;
            vItem.transform.parent = transform;
            vItem.transform.localScale = Vector3.one;
            vItem.name = vCarIDs[i].ToString();
            vItem.SetActive(true);
            UIEventListener.Get(vItem).onClick = OnClickCar;
            m_ItemList.Add(vItem);
        }
        RefreshItems();
    }

    void RefreshItems()
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            uint vCarID = uint.Parse(m_ItemList[i].name);
            CarConfigInfo vCar = DataConfigCar.Singleton().getCarConfigInfo(vCarID);
            int vIndex = m_RaceInfo.selectedCarIDs.IndexOf(vCarID);
            m_ItemList[i].transform.FindChild("Label").GetComponent<UILabel>().text = (vCar == null ? vCarID.ToString() : vCar.Name) + (vIndex < 0 ? string.Empty : " (" + (vIndex + 1) + ")");
        }
        m_CountLabel.text = m_RaceInfo.selectedCarIDs.Count + "/3";
    }

    void OnClickCar(GameObject button)
    {
        uint vCarID = uint.Parse(button.name);
        if (m_RaceInfo.selectedCarIDs.Contains(vCarID))
        {
            m_RaceInfo.selectedCarIDs.Remove(vCarID);
        }
        else if (m_RaceInfo.selectedCarIDs.Count < 3)
        {
            m_RaceInfo.selectedCarIDs.Add(vCarID);
        }
        RefreshItems();
    }

    void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIRelayRaceSelectionCar");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIRelayRaceInterface", m_RaceInfo));
    }
}
