/*
 * One result line with a star. SetStarSprite chooses either an empty star with a tip or a filled
 * star, and showView later reveals the line with a fade. For a filled star the sprite is hidden,
 * the burst effect and sound follow 0.2 s later, and the star sprite appears after another 0.2 s.
 */
using UnityEngine;

public class UIResultCareerItem : MonoBehaviour
{
    //文字
    public UILabel m_tf;

    //星星背景
    public UISprite m_star_sp;

    //提示框
    public GameObject m_tip_go;

    public UILabel m_tip_label;

    public TweenAlpha_Extern m_tw;

    public GameObject m_starEff;

    private int m_type;

    void Awake()
    {
        m_tw.enabled = false;
        gameObject.SetActive(false);
        m_starEff.SetActive(false);

        if (m_tip_go != null)
        {
            m_tip_go.SetActive(false);
            m_tip_label.text = Localization.Get("RACE_RESULT_6");
        }
    }

    public void SetStarSprite(int type)
    {
        // showItem reads this value, so SetStarSprite must be called before the delayed reveal
        // runs.
        m_type = type;

        if (type == 0)
        {
            m_star_sp.spriteName = "UIUpdateAccessories_Star_Back";

            if (m_tip_go != null)
            {
                m_tip_go.SetActive(true);
            }

        }
        else
        {
            m_star_sp.spriteName = "UIUpdateAccessories_Star";

            if (m_tip_go != null)
            {
                m_tip_go.SetActive(false);
            }
        }
    }


    public void showView(float time)
    {
        // Invoke calls by method name, so renaming showItem silently breaks the delay.
        Invoke("showItem", time);
    }

    private void showItem()
    {
        gameObject.SetActive(true);
        m_tw.PlayForward();
        m_tw.enabled = true;
        
        
        if (m_type != 0)
        {
            m_star_sp.gameObject.SetActive(false);
            Invoke("showStarTw", 0.2f);
        }
    }

    private void showStarTw()
    {
        m_starEff.SetActive(true);
        Invoke("showStar", 0.2f);
        SoundManager.Singleton().m_SoundEffect.Play("UIResultStarExplode");
    }

    private void showStar()
    {
        m_star_sp.gameObject.SetActive(true);
    }
}
