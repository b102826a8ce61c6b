/*
 * Shows a treasure race's boss HP bar, the bonus percentage and the pick count of one item. Init
 * stores the player and the boss and sets the bonus text. Update eases the HP bar, refreshes the
 * count and, three seconds after a boss is set, stops the colour tween for good.
 */
using UnityEngine;

/// <summary>
/// 显示黄金宝箱的UI
/// </summary>

public class UIMainGame_SubInfo_Material : Controller 
{
    // 黄金BOSS的血槽
    public UISprite mHPSprite;
    public TweenColor mTweenColor;

    private GameCarTank m_Target;

    // 乘法百分比
    public UILabel mUpLabel;
    public GameObject mUpObject;

    // 幸运骰子个数
    public UILabel mItemCountLabel;

    private GameCarPlayer m_TargetPlayer;

    private float m_TweenTimer;

    /// <summary>
    /// 逻辑代码，黄金宝箱赛的数值更新
    /// </summary>
    void Update()
    {
        if (m_Target == null)
        {
            return;
        }

        mHPSprite.fillAmount = Mathf.Lerp(mHPSprite.fillAmount, m_Target.mHP / m_Target.mParameter.GetMaxHP(), Time.deltaTime * 2f);

        if (m_TargetPlayer != null && !m_TargetPlayer.m_IsOver)
        {
            // The count is for item ID 10021 and stops updating once the player is over.
            mItemCountLabel.text = string.Format(Localization.Get("MainGame_UI_Sub_Item"), m_TargetPlayer.GetTargetItemPickCount(10021));
        }

        // The timer starts at 0 and counts only while a boss is set; once past 3 it becomes -1,
        // which ends all further timer work.
        if (m_TweenTimer < 0)
        {
            return;
        }

        m_TweenTimer += Time.deltaTime;

        if (m_TweenTimer > 3f)
        {
            m_TweenTimer = -1;
            if (mTweenColor == null)
            {
                return;
            }
            mTweenColor.enabled = false;
            // Restores the sprite's starting colour so the tween does not leave it mid-blend.
            mTweenColor.GetComponent<UISprite>().color = mTweenColor.from;
        }
    }

    /// <summary>
    /// 初始化，以及浏览其黄金比赛数值
    /// </summary>
    public void Init(GameCarPlayer TargetPlayer, GameCarTank Target)
    {
        m_Target = Target;
        m_TargetPlayer = TargetPlayer;
        // Needs a non-null player; a factor of 1.5 shows +50%, and 1 or less hides the bonus
        // object.
        if (m_TargetPlayer.GetGoldRaceFactor() > 1d)
        {
            mUpLabel.text = "+" + (m_TargetPlayer.GetGoldRaceFactor() - 1d) * 100d + "%";
        }
        else
        {
            mUpObject.SetActive(false);
        }
    }
}
