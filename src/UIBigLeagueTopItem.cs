/*
 * Draws one ranking row. Ranks 1 to 3 show a medal sprite from UITopRank.RANK_ICON, and other
 * ranks show text, with rank 0 as a localized label. Distance is divided by 100 and rounded to two
 * decimals. The method also asks FriendsDataManager for the player's global data and loads the
 * portrait by avatar index.
 */
using UnityEngine;

public class UIBigLeagueTopItem : Controller
{
    public UISprite spr_rank;
    public UISprite background;
    public UILabel txt_rank;
    public UILabel txt_name;
    public UILabel txt_ins;
    public UITexture m_playerIcon;
    private TopBigLeagueInfo m_info;
    void Start()
    {

    }
    void Update()
    {

    }
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void ShowInfo(TopBigLeagueInfo info)
    {
        m_info = info;
        if (m_info == null)
        {
            txt_rank.text = string.Empty;
            txt_name.text = string.Empty;
            txt_ins.text = string.Empty;
            return;
        }
        if (m_info.rank != 0 && m_info.rank <= 3)
        {
            spr_rank.gameObject.SetActive(true);
            txt_rank.gameObject.SetActive(false);
            // Rank 1 maps to icon index 0 and rank 3 to index 2.
            spr_rank.spriteName = UITopRank.RANK_ICON[(int)Mathf.Max(0, m_info.rank - 1)];
        }
        else
        {
            txt_rank.gameObject.SetActive(true);
            spr_rank.gameObject.SetActive(false);
            txt_rank.text = m_info.rank == 0 ? Localization.Get("CAR_TEAM_44") : m_info.rank.ToString();
        }
        // For example, distance 123456 becomes 1234.56, and 1000000 becomes 10000, a whole
        // multiple of 10000 that AwardTool.ChangeValue formats instead.
        float dist = (float)decimal.Round((decimal)(m_info.distance / 100f), 2);
        string str = dist.ToString();
        if (dist % 10000 == 0)
        {
            str = AwardTool.ChangeValue((uint)dist, 0, true);
        }
        // A ranked row with zero distance gets the no-distance text; a rank 0 row shows the
        // distance text even at zero.
        if (m_info.rank != 0 && m_info.distance == 0)
        {
            txt_ins.text = Localization.Get("IRT_NO_DIST");
        }
        else
        {
            txt_ins.text = str + Localization.Get("IRT_CLASSICAL_DIST");
        }
        FriendsDataManager.Instance.GetPlayerGlobalData(m_info.char_idx);
        txt_name.text = m_info.char_name;
        m_playerIcon.mainTextureUnconvertedMaterial = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(m_info.avatar_idx);
    }
}
