using UnityEngine;

/// <summary>
/// Race controls of the tutorial race (prefab "UIMainGame_GreenHand"): the ordinary controls, plus
/// the masks the tutorial steps put over the score and the nitro button, and callbacks a step
/// arms on the brake and nitro buttons. A callback stays armed until the step replaces or clears it.
/// </summary>
public class UIMainGame_GreenHand_B : UIMainGame_B
{
    public delegate void ClickCallBack();

    public GameObject m_CarrerScoreMask;
    public GameObject m_No2HintMask;

    /// <summary>
    /// Whether nitro has been pressed in this race (the last step fails without it).
    /// </summary>
    [HideInInspector]
    public bool m_CachePressNo2;

    private ClickCallBack m_ClickBreakCallBack;
    private ClickCallBack m_ClickNo2CallBack;

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        m_CachePressNo2 = false;
        m_CarrerScoreMask.SetActive(false);
        m_No2HintMask.SetActive(false);
    }

    public void SetClickBreakCallBack(ClickCallBack CallBack)
    {
        m_ClickBreakCallBack = CallBack;
    }

    public void SetClickNo2CallBack(ClickCallBack CallBack)
    {
        m_ClickNo2CallBack = CallBack;
    }

    public void SetIsShowCarrerScoreMask(bool IsShow)
    {
        m_CarrerScoreMask.SetActive(IsShow);
    }

    public void SetIsShowNo2HintMask(bool IsShow)
    {
        m_No2HintMask.SetActive(IsShow);
    }

    public override void OnClickSpace()
    {
        base.OnClickSpace();
        if (m_ClickBreakCallBack != null)
        {
            m_ClickBreakCallBack();
        }
    }

    public override void OnPressNo2()
    {
        base.OnPressNo2();
        m_CachePressNo2 = true;
        if (m_ClickNo2CallBack != null)
        {
            m_ClickNo2CallBack();
        }
    }
}
