using UnityEngine;

/// <summary>
/// Dialog for editing the team notice.
/// </summary>
public class UIFleet2SetPlacard : UIBase {

	public UIInput m_inputPlacard;
    public UIButton m_btnSet;
	void Start () {
        m_inputPlacard.value = FleetMyData.Instance().fleet_placard;
        m_inputPlacard.label.text = FleetMyData.Instance().fleet_placard;
	}

	// Update is called once per frame
	void Update () {
        
	}

    public void OnClickExit()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, name);
    }

    public void OnClickSet()
    {
        // Reads the input value, not the label text, so the check below compares what was entered.
        string txt = m_inputPlacard.value;

        // An unchanged notice closes the dialog without sending a request.
        if (txt == FleetMyData.Instance().fleet_placard)
        {
            OnClickExit();
        }
        else
        {
            FleetDataManager.Instance.ReqSetGroupPlacard(txt, true);
            OnClickExit();
        }

    }
}
