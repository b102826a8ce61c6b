/*
 * One tab button: ShowTag fills its label and id and links its content object to the toggle, and
 * OnChange reports toggle changes to the change callback and, when this tab turns on, to the
 * activation callback.
 */
using UnityEngine;

public class UITagItem : MonoBehaviour {

    public UILabel m_txt;

    public UISprite m_flag;

    public UITexture m_icon;

    public RegistFunction m_activation_fun;

    public RegistFunction m_change_fun;

    public UIToggle m_uiTog;

    public int tagID;

	// Use this for initialization
	void Start () 
    {
	    
        m_uiTog.GetComponentInChildren<UILabel>().color = ColorID.TAG_SELECTED;
        m_uiTog.optionCanBeNone = true;
        m_uiTog.canCancelSelect = false;
	}

    public void ShowTag(UITagInfo info)
    {
        tagLabel = info.txt;
        tagID = info.id;

        // The first entry of UIToggledObjects.activate becomes this tab's content, so switching
        // the toggle shows or hides it; the component and at least one slot must already exist.
        this.GetComponentInChildren<UIToggledObjects>().activate[0] = info.content;

    }

    public string tagLabel
    {
        get
        {
            return m_txt.text;
        }
        set
        {
            m_txt.text = value;
        }
    }

    public int group
    {
        get
        {
            return m_uiTog.group;
        }
        set
        {
            m_uiTog.group = value;
        }
    }

    public bool select
    {
        set { m_uiTog.value = value; }
        get { return m_uiTog.value; }
    }

    public void OnChange()
    {
        if (m_change_fun != null) 
        {
            m_change_fun(this);
        }

        // UIToggle.current is the toggle raising this change, which may differ from m_uiTog.
        UILabel label = UIToggle.current.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.color = ColorID.TAG_SELECTED;
        }

        if (m_uiTog.value)
        {
            UILabel txt = m_uiTog.GetComponentInChildren<UILabel>();
            if (txt != null)
            {
                txt.color = ColorID.TAG_SELECTED;
            }
            // The activation callback fires only when this tab turns on, not when it turns off.
            if (m_activation_fun != null)
            {
                m_activation_fun(this);
            }
        }
    }

}
