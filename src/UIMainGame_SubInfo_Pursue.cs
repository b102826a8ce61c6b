/*
 * Shows the pursued target's HP bar, easing toward its current HP share each frame, and stops the
 * bar's colour tween three seconds after a target is set. Init only stores the references; the
 * player reference is kept but not read in this class.
 */
using UnityEngine;

/// <summary>
/// 显示犯人追逐模式的UI
/// </summary>

public class UIMainGame_SubInfo_Pursue : Controller
{
    // 犯人的血槽
    public UISprite mHPSprite;
    public TweenColor mTweenColor;

    private GameCarTank m_Target;

    private GameCarPlayer m_TargetPlayer;

    private float m_TweenTimer;

    /// <summary>
    /// 初始化，检索其犯人的模型
    /// </summary>
    public void Init(GameCarPlayer TargetPlayer, GameCarTank Target)
    {
        m_Target = Target;
        m_TargetPlayer = TargetPlayer;
    }

    /// <summary>
    /// 逻辑代码，只要血量方面的计算
    /// </summary>
    void Update()
    {
        if (m_Target == null)
        {
            return;
        }

        mHPSprite.fillAmount = Mathf.Lerp(mHPSprite.fillAmount, m_Target.mHP / m_Target.mParameter.GetMaxHP(), Time.deltaTime * 2f);


        // A negative timer means the tween has already been stopped; the timer is 0 at start and
        // counts only once a target is set.
        if (m_TweenTimer < 0)
        {
            return;
        }

        m_TweenTimer += Time.deltaTime;

        if (m_TweenTimer > 3f)
        {
            m_TweenTimer = -1f;
            if (mTweenColor == null)
            {
                return;
            }
            mTweenColor.enabled = false;
            // Resets the colour to the tween's start so the bar does not stay mid-blend.
            mTweenColor.GetComponent<UISprite>().color = mTweenColor.from;
        }
    }
}
