/*
 * Shows one great-map node: a localized one-based title plus the scene name, and the score or a
 * gray placeholder. Clicks are forwarded to the page manager with this node's level ID. ShowStar
 * must run before ClickButton, because it sets m_Father.
 */
using UnityEngine;

public class UIGreatMapNodeControl : MonoBehaviour {
	public UIGreatMapNode_Icon m_Icon;
	public uint LevelIndexID;
	private UIGreatMapPageManager m_Father;
	public UILabel m_NameLabel;
	public UILabel m_ScoreLabel;


	// Use this for initialization
	void Start () {

	}

	//--------------------------------Public Function----------------------------------------//
	/// <summary>
	/// 传入当前为第几关（1基），第一关传入1
	/// </summary>
	public void ShowStar(int IndexID,UIGreatMapPageManager Father,LevelDataInfo CurrentLevelData,int Score,bool IsPlayAni)
	{
		LevelIndexID = CurrentLevelData.ID;
		m_Father = Father;
		//现实得分
		if (Score > 0 ){
			m_ScoreLabel.text = string.Format(Localization.Get("UICareerRaceControl2",true),Score);
			m_ScoreLabel.color = Color.white;
			m_ScoreLabel.applyGradient = true;
		}else{
			m_ScoreLabel.text = Localization.Get("UICareerRaceControl3",true);
			m_ScoreLabel.color = Color.gray;
			m_ScoreLabel.applyGradient = false;
		}
		
		m_NameLabel.text = string.Format(Localization.Get("UICareerRaceControl1",true),IndexID) + DataConfigScene.Singleton().GetTargetSceneName(CurrentLevelData.MapPrefab);
		// The icon receives the raw score, so any positive score switches it to the enabled
		// sprite.
		m_Icon.SetIsEnableIcon(Score,IsPlayAni);
	}

	public void ClickButton(){
		m_Father.ClickNodeItem(LevelIndexID,true);
	}
}
