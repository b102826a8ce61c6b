/*
 * Fills one row of a buff-level list from an UpdateBuffConfigInfo. A null config blanks both
 * labels and hides the arrow. Otherwise the row shows the level and the introduction, and the
 * background alternates by config ID.
 */
using UnityEngine;

public class BuffInfoItem : MonoBehaviour
{
    public UILabel m_tf_1, m_tf_2;
    public GameObject m_bg, m_arrow;

    private UpdateBuffConfigInfo m_config;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void setConfigInfo(UpdateBuffConfigInfo config, uint lowLv)
    {
        m_config = config;
        if (m_config == null)
        {
            m_tf_1.text = string.Empty;
            m_tf_2.text = string.Empty;

            m_arrow.SetActive(false);
        }
        else
        {
            m_arrow.SetActive(true);
            // Levels at or below lowLv use the labels' normal color. With lowLv 3, level 3 shows
            // plain, while level 4 is wrapped in the NGUI gray tag "[888888]...[-]".
            if (config.GetLevel <= lowLv)
            {
                m_tf_1.text = string.Format(Localization.Get("PART_57"), config.GetLevel);
                m_tf_2.text = config.Introduction;
            }
            else
            {
                m_tf_1.text = "[888888]" + string.Format(Localization.Get("PART_57"), config.GetLevel) + "[-]";

                m_tf_2.text = "[888888]" + config.Introduction + "[-]";
            }

            // The background is shown only for even IDs, so rows for consecutive IDs alternate.
            m_bg.SetActive(m_config.ID % 2 == 0);
        }
    }
}
