using UnityEngine;

/// <summary>
/// The world league's weekly ranks: this week's (UIWorldMatchTopCur) and last week's
/// (UIWorldMatchTopLast) lists, one shown at a time; each asks for its list when shown.
/// </summary>
public class UIWorldMatchTop : UIBase
{
    public UIWorldMatchTopCur m_TopCur;
    public UIWorldMatchTopLast m_TopLast;

    void Start()
    {
        OnClickCur();
    }

    public void OnClickCur()
    {
        m_TopLast.gameObject.SetActive(false);
        m_TopCur.gameObject.SetActive(true);
    }

    public void OnClickLast()
    {
        m_TopCur.gameObject.SetActive(false);
        m_TopLast.gameObject.SetActive(true);
    }

    public void OnClickReturn()
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, transform.name);
    }
}
