/*
 * Shows one team-map node like the great-map node, except that a score counts only when
 * FleetDataManager reports the same period. Otherwise the label shows the placeholder and the icon
 * is forced to its disabled state. Clicks are forwarded to the team page manager with this node's
 * level ID.
 */
using UnityEngine;

public class UITeamMapNodeControl : MonoBehaviour {
	public UIGreatMapNode_Icon m_Icon;
	public uint LevelIndexID;
	private UITeamMapPageManager m_Father;
	public UILabel m_NameLabel;
	public UILabel m_ScoreLabel;


	// Use this for initialization
	void Start () {

	}

	//--------------------------------Public Function----------------------------------------//
	/// <summary>
	/// 传入当前为第几关（1基），第一关传入1
	/// </summary>
	public void ShowStar(int IndexID,UITeamMapPageManager Father,LevelDataInfo CurrentLevelData,int Score,bool IsPlayAni)
	{
		LevelIndexID = CurrentLevelData.ID;
		m_Father = Father;
		//现实得分
		if (Score > 0 && FleetDataManager.Instance.isSamePeriod){
			m_ScoreLabel.text = string.Format(Localization.Get("UICareerRaceControl2",true),Score);
			m_ScoreLabel.color = Color.white;
			m_ScoreLabel.applyGradient = true;
            m_Icon.SetIsEnableIcon(Score, IsPlayAni);
		}else{
			m_ScoreLabel.text = Localization.Get("UICareerRaceControl3",true);
			m_ScoreLabel.color = Color.gray;
			m_ScoreLabel.applyGradient = false;
            // Passing 0 makes the icon show its disabled sprite whatever the real score is.
            m_Icon.SetIsEnableIcon(0, IsPlayAni);
		}
		
		// The title number comes from the caller, which numbers nodes across every page.
		m_NameLabel.text = string.Format(Localization.Get("UICareerRaceControl1",true),IndexID) + DataConfigScene.Singleton().GetTargetSceneName(CurrentLevelData.MapPrefab);
	}

	public void ClickButton(){
		m_Father.ClickNodeItem(LevelIndexID,true);
	}
}
