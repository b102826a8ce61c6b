using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dialog of EVENT_UI_SHOW_UITIP: title, message and one button per label of m_HintArray,
/// named "UITip_Button0", "UITip_Button1"... Clicking button i closes the tip (unless the info
/// says otherwise) and then calls m_CallBack(i, m_UserInfo) and the delegate object's
/// OnUITipButtonClicked(i). Widgets missing from the prefab are
/// created here.
/// </summary>
public class UITip : UIBase
{
    public const string BUTTON_PREFIX = "UITip_Button";

    public UILabel m_TitleLabel;
    public UILabel m_MessageLabel;
    public UIPanel m_Panel;
    /// <summary>
    /// Parent of the buttons, laid out left to right.
    /// </summary>
    public Transform m_ButtonRoot;
    public float m_ButtonSpace = 240f;

    private UITipShowInfo m_Info;
    private List<GameObject> m_ButtonList = new List<GameObject>();

    void Awake()
    {
        if (m_TitleLabel == null)
        {
            m_TitleLabel = CreateChild("Title", transform).AddComponent<UILabel>();
        }
        if (m_MessageLabel == null)
        {
            m_MessageLabel = CreateChild("Message", transform).AddComponent<UILabel>();
        }
        if (m_ButtonRoot == null)
        {
            m_ButtonRoot = CreateChild("Buttons", transform).transform;
        }
    }

    private GameObject CreateChild(string vName, Transform vParent)
    {
        GameObject vObj = new GameObject(vName);
        vObj.transform.parent = vParent;
        vObj.transform.localPosition = Vector3.zero;
        vObj.transform.localScale = Vector3.one;
        vObj.layer = vParent.gameObject.layer;
        return vObj;
    }

    public int GetTag()
    {
        return m_Info != null ? m_Info.m_Tag : 0;
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        m_Info = pSender as UITipShowInfo;
        m_TitleLabel.text = m_Info.m_Title;
        m_MessageLabel.text = m_Info.m_Message;
        m_MessageLabel.pivot = m_Info.m_Pivot;
        if (m_Info.m_FontSize > 0)
        {
            m_MessageLabel.fontSize = m_Info.m_FontSize;
        }
        if (m_Panel != null && m_Info.m_Depth != 0)
        {
            m_Panel.depth = m_Info.m_Depth;
        }
        // A tip given no labels gets the one acknowledge button TipManager.ShowTip gives such a tip.
        string[] vHints = m_Info.m_HintArray ?? new string[] { Localization.Get(GlobalLanguage.COMMON_KNOW, true) };
        for (int i = 0; i < vHints.Length; i++)
        {
            GameObject vButton = GetButton(i);
            vButton.SetActive(true);
            vButton.transform.localPosition = new Vector3((i - (vHints.Length - 1) * 0.5f) * m_ButtonSpace, 0f, 0f);
            UILabel vLabel = vButton.GetComponentInChildren<UILabel>();
            if (vLabel != null)
            {
                vLabel.text = GetButtonText(vHints[i]);
            }
            RegistFunctionWithButtonID(vButton.name, OnClickButton);
        }
        for (int i = vHints.Length; i < m_ButtonList.Count; i++)
        {
            m_ButtonList[i].SetActive(false);
            UnRegistFunctionWithButtonID(m_ButtonList[i].name, OnClickButton);
        }
        InitButtonMessage(m_ButtonRoot);
    }

    /// <summary>
    /// Button i from the prefab ("UITip_Button&lt;i&gt;" under m_ButtonRoot), or a new one with a
    /// collider and a label.
    /// </summary>
    private GameObject GetButton(int vIndex)
    {
        while (m_ButtonList.Count <= vIndex)
        {
            string vName = BUTTON_PREFIX + m_ButtonList.Count;
            Transform vChild = m_ButtonRoot.Find(vName);
            GameObject vButton;
            if (vChild != null)
            {
                vButton = vChild.gameObject;
            }
            else
            {
                vButton = CreateChild(vName, m_ButtonRoot);
                vButton.AddComponent<BoxCollider>();
                vButton.AddComponent<UILabel>();
            }
            m_ButtonList.Add(vButton);
        }
        return m_ButtonList[vIndex];
    }

    /// <summary>
    /// The label without its UITipButtonType prefix; the colour prefix stays for the label to use.
    /// </summary>
    private static string GetButtonText(string vHint)
    {
        if (vHint == null)
        {
            return string.Empty;
        }
        if (vHint.StartsWith(UITipButtonType.S_NoAction))
        {
            return vHint.Substring(UITipButtonType.S_NoAction.Length);
        }
        if (vHint.StartsWith(UITipButtonType.S_WithAction))
        {
            return vHint.Substring(UITipButtonType.S_WithAction.Length);
        }
        return vHint;
    }

    private object OnClickButton(object pSender)
    {
        GameObject vButton = pSender as GameObject;
        int vIndex = m_ButtonList.IndexOf(vButton);
        if (vIndex < 0 || m_Info == null)
        {
            return null;
        }
        UITipShowInfo vInfo = m_Info;
        if (vInfo.m_IsPlaySound && SoundManager.Singleton() != null && SoundManager.Singleton().m_SoundEffect != null)
        {
            SoundManager.Singleton().m_SoundEffect.Play(SoundID.BUTTON_NORMAL);
        }
        if (vInfo.m_IsHideOnClick)
        {
            CloseTip();
        }
        if (vInfo.m_CallBack != null)
        {
            vInfo.m_CallBack(vIndex, vInfo.m_UserInfo);
        }
        MonoBehaviour vDelegate = vInfo.m_Delegate as MonoBehaviour;
        if (vDelegate != null)
        {
            vDelegate.SendMessage("OnUITipButtonClicked", vIndex, SendMessageOptions.DontRequireReceiver);
        }
        return null;
    }

    /// <summary>
    /// A tip is used once: closing destroys it.
    /// </summary>
    public void CloseTip()
    {
        m_Info = null;
        HideUI(name);
        Destroy(gameObject);
    }
}

/// <summary>
/// The line of EVENT_UI_SHOW_UITIPTEXT: shows the text and hides itself after the info's time.
/// </summary>
public class UITipText : UIBase
{
    public UILabel m_TextLabel;

    void Awake()
    {
        if (m_TextLabel == null)
        {
            m_TextLabel = gameObject.AddComponent<UILabel>();
        }
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        UITipTextShowInfo vInfo = pSender as UITipTextShowInfo;
        m_TextLabel.text = vInfo.m_Text;
        CancelInvoke("AutoHide");
        Invoke("AutoHide", vInfo.m_ShowTime);
    }

    private void AutoHide()
    {
        HideUI(name);
    }
}
