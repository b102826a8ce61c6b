/*
 * One leaderboard row. ShowInfo writes a TopWorldMatchInfo into the sprites and labels, or blanks
 * the labels when given null.
 */
using UnityEngine;

public class UIWorldMatchTopItem : Controller
{
	public UISprite spr_rank;
	public UISprite background;
	public UILabel txt_rank;
	public UILabel txt_name;
	public UILabel txt_score;
	public UILabel txt_win_times;
	public UITexture m_playerIcon;

	public TopWorldMatchInfo m_info;
	void Start()
	{
		
	}

	void OnEnable()
	{
		
	}

	void OnDisable()
	{
		
	}

	public void ShowInfo(TopWorldMatchInfo info)
	{
		m_info = info;
		// A null info clears only the four text labels; the rank sprite and the portrait keep
		// their previous values.
		if(m_info == null)
		{
			txt_rank.text = string.Empty;
			txt_name.text = string.Empty;
			txt_score.text = string.Empty;
			txt_win_times.text = string.Empty;
			return;
		}

		WorldMatchCfg cfg = DataConfigWorldMatch.Singleton().GetCfgInfoBySubType(m_info.grade);
		// A missing grade config logs and returns with m_info already replaced but the labels
		// still showing the previous entry.
		if(cfg == null)
		{
			LogManager.LogError("world_cfg is null,id = " + m_info.grade);
			return;
		}

		// Ranks 1 to 3 use the sprite RANK_ICON[rank-1], so rank 2 uses index 1. Rank 0 means
		// unranked and shows localized text.
		if(m_info.rank != 0 && m_info.rank <= 3)
		{
			spr_rank.gameObject.SetActive(true);
			txt_rank.gameObject.SetActive(false);
			
			spr_rank.spriteName = UITopRank.RANK_ICON[(int)Mathf.Max(0, m_info.rank-1)];
		}
		else
		{
			txt_rank.gameObject.SetActive(true);
			spr_rank.gameObject.SetActive(false);
			txt_rank.text = m_info.rank == 0 ? Localization.Get("CAR_TEAM_44") : m_info.rank.ToString();
		}
		m_playerIcon.mainTextureUnconvertedMaterial = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(m_info.avatar_idx);
		txt_name.text = m_info.char_name;
		txt_score.text = m_info.score.ToString();
		// This label shows the grade config's Name.
		txt_win_times.text = cfg.Name;
	}
}
