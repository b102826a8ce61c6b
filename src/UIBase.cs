using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every screen. UIManager loads a screen by prefab name (afresh when it was hidden,
/// except the main interface), activates it and calls ShowUI with the argument of EVENT_UI_SHOW_UI;
/// EVENT_UI_HIDE_UI calls HideUI, which deactivates it. Buttons: InitButtonMessage puts a
/// UIButtonMessage on each button under a root, sending
/// ClickButton to this screen; RegistFunctionWithButtonID maps a button id (the button's
/// GameObject name, or the ButtonID set on its UIButtonMessage) to the handler, which gets the
/// clicked GameObject.
/// </summary>
public class UIBase : Controller
{
    /// <summary>
    /// Per-screen settings (child screens it may open, how the 3-D scene shows behind it). UIManager
    /// adds one when the prefab has none.
    /// </summary>
    public UIProperty m_Property;
    public TitlePanelControl m_TitlePanelControl;
    /// <summary>
    /// True until the first ShowUI and again after HideUI.
    /// </summary>
    [HideInInspector]
    public bool IsHide = true;

    private Dictionary<string, RegistFunction> m_ButtonFunctionMap = new Dictionary<string, RegistFunction>();

    public virtual void ShowUI(object pSender)
    {
        IsHide = false;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Name is the screen name carried by EVENT_UI_HIDE_UI.
    /// </summary>
    public virtual void HideUI(string Name)
    {
        IsHide = true;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Every object under vRoot with a collider or a UIButton (and every one that already carries a
    /// UIButtonMessage) sends its clicks to this screen. A UIButtonMessage without a ButtonID takes
    /// the object's name; one the prefab wired to another method keeps it. Calling it again on the
    /// same root changes nothing.
    /// </summary>
    public void InitButtonMessage(Transform vRoot)
    {
        foreach (Transform vChild in vRoot.GetComponentsInChildren<Transform>(true))
        {
            GameObject vObj = vChild.gameObject;
            UIButtonMessage vMessage = vObj.GetComponent<UIButtonMessage>();
            if (vMessage == null)
            {
                if (vObj.GetComponent<Collider>() == null && vObj.GetComponent<UIButton>() == null)
                {
                    continue;
                }
                vMessage = vObj.AddComponent<UIButtonMessage>();
            }
            else if (!string.IsNullOrEmpty(vMessage.functionName) && vMessage.functionName != GlobalConst.UIBUTTONEVENT_FUNCTIONNAME)
            {
                continue;
            }
            vMessage.target = gameObject;
            vMessage.functionName = GlobalConst.UIBUTTONEVENT_FUNCTIONNAME;
            if (string.IsNullOrEmpty(vMessage.ButtonID))
            {
                vMessage.ButtonID = vObj.name;
            }
        }
    }

    /// <summary>
    /// One handler per id; registering again replaces it.
    /// </summary>
    public void RegistFunctionWithButtonID(string vButtonID, RegistFunction vFunction)
    {
        m_ButtonFunctionMap[vButtonID] = vFunction;
    }

    /// <summary>
    /// Removes the id's handler only when it is vFunction.
    /// </summary>
    public void UnRegistFunctionWithButtonID(string vButtonID, RegistFunction vFunction)
    {
        RegistFunction vCurrent;
        if (m_ButtonFunctionMap.TryGetValue(vButtonID, out vCurrent) && vCurrent == vFunction)
        {
            m_ButtonFunctionMap.Remove(vButtonID);
        }
    }

    /// <summary>
    /// Receiver of GlobalConst.UIBUTTONEVENT_FUNCTIONNAME, sent by the UIButtonMessage of the
    /// clicked object. Ids nobody registered are ignored.
    /// </summary>
    public void ClickButton(GameObject vButton)
    {
        if (vButton == null)
        {
            return;
        }
        string vButtonID = vButton.name;
        UIButtonMessage vMessage = vButton.GetComponent<UIButtonMessage>();
        if (vMessage != null && !string.IsNullOrEmpty(vMessage.ButtonID))
        {
            vButtonID = vMessage.ButtonID;
        }
        RegistFunction vFunction;
        if (m_ButtonFunctionMap.TryGetValue(vButtonID, out vFunction))
        {
            vFunction(vButton);
        }
    }

    /// <summary>
    /// Shows the title in this screen's title bar (TitlePanelControl.OnReceiveMsgSetText).
    /// </summary>
    public void SetTitle(string vTitle)
    {
        BroadcastMessage("OnReceiveMsgSetText", vTitle, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Shows vTarget and slides it from vFrom (local position) back to where it stands.
    /// </summary>
    public void UISlideIn(GameObject vTarget, Vector3 vFrom, float vDuration = 0.3f)
    {
        Vector3 vTo = vTarget.transform.localPosition;
        vTarget.SetActive(true);
        vTarget.transform.localPosition = vFrom;
        TweenPosition vTween = TweenPosition.Begin(vTarget, vDuration, vTo);
        vTween.from = vFrom;
    }
}
