using UnityEngine;

/// <summary>
/// The coach of the tutorial race (prefab "UIMainGame_GreenHand_Gril_Hint"): the coach with her
/// speech bubble, the step's goal title ("目标成功", "跑完全程") and the step titles. The coach
/// comes up on EVENT_GREENHAND_SHOW_GREENHAND and goes on EVENT_GREENHAND_HIDE_GREENHAND, which the
/// tutorial steps send around each sequence; the race is stopped meanwhile (timeScale 0), so the
/// line timer counts frames like the steps' own timers.
/// </summary>
public class UIMainGame_GreenHand_Hint : UIBase
{
    public delegate void GrilSaidCallBack();

    public GameObject m_GrilRoot;
    public GameObject m_SaidRoot;
    public UILabel m_SaidLabel;

    /// <summary>
    /// Step titles; SetIsShowTitle shows one of them.
    /// </summary>
    public GameObject[] m_TitleList;

    public GameObject m_GameTitleRoot;
    public UILabel m_GameTitleLabel;
    public TweenScale m_GameTitleScaleAction;

    /// <summary>
    /// Tween that keeps the goal title moving while it stays up.
    /// </summary>
    public UITweener m_GameTitleAction;

    private Color m_GameTitleTop;
    private Color m_GameTitleBottom;

    private GrilSaidCallBack m_SaidCallBack;
    private float m_SaidTimer = -1f;

    void Awake()
    {
        m_GameTitleTop = m_GameTitleLabel.gradientTop;
        m_GameTitleBottom = m_GameTitleLabel.gradientBottom;
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_SHOW_GREENHAND, OnHandleShowGreenHand);
        RegistEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_HIDE_GREENHAND, OnHandleHideGreenHand);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_SHOW_GREENHAND, OnHandleShowGreenHand);
        UnRegistEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_HIDE_GREENHAND, OnHandleHideGreenHand);
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        m_GrilRoot.SetActive(false);
        m_GameTitleRoot.SetActive(false);
        SetIsShowTitle(-1);
    }

    private object OnHandleShowGreenHand(object pSender)
    {
        m_GrilRoot.SetActive(true);
        return null;
    }

    private object OnHandleHideGreenHand(object pSender)
    {
        m_SaidTimer = -1f;
        m_GrilRoot.SetActive(false);
        return null;
    }

    /// <summary>
    /// Shows or hides the coach's speech bubble.
    /// </summary>
    public void SetSaid(bool IsSaid)
    {
        m_SaidRoot.SetActive(IsSaid);
    }

    /// <summary>
    /// The coach says Content for Duration seconds (30 frames a second), then CallBack runs; a new
    /// line replaces a pending one.
    /// </summary>
    public void SetGrilSaid(string Content, float Duration, GrilSaidCallBack CallBack)
    {
        m_GrilRoot.SetActive(true);
        m_SaidRoot.SetActive(true);
        m_SaidLabel.text = Content;
        m_SaidCallBack = CallBack;
        m_SaidTimer = Duration;
    }

    /// <summary>
    /// Shows the step title at Index and hides the others; an index outside the list hides all.
    /// </summary>
    public void SetIsShowTitle(int Index)
    {
        for (int i = 0; i < m_TitleList.Length; ++i)
        {
            m_TitleList[i].SetActive(i == Index);
        }
    }

    public void SetIsShowGameTitle(bool IsShow)
    {
        m_GameTitleRoot.SetActive(IsShow);
    }

    /// <summary>
    /// Goal title in the label's own colours.
    /// </summary>
    public void SetGameTitle(string Title)
    {
        SetGameTitle(Title, m_GameTitleTop, m_GameTitleBottom);
    }

    public void SetGameTitle(string Title, Color32 Top, Color32 Bottom)
    {
        m_GameTitleLabel.text = Title;
        m_GameTitleLabel.gradientTop = Top;
        m_GameTitleLabel.gradientBottom = Bottom;
    }

    /// <summary>
    /// Pops the goal title in once.
    /// </summary>
    public void SetIsShowTitleScaleAction()
    {
        m_GameTitleScaleAction.ResetToBeginning();
        m_GameTitleScaleAction.PlayForward();
    }

    public void SetIsShowGameTitleAction(bool IsShow)
    {
        m_GameTitleAction.enabled = IsShow;
    }

    void Update()
    {
        if (m_SaidTimer <= 0f)
        {
            return;
        }
        m_SaidTimer -= 0.0333f;
        if (m_SaidTimer <= 0f)
        {
            m_SaidTimer = -1f;
            if (m_SaidCallBack != null)
            {
                m_SaidCallBack();
            }
        }
    }
}
