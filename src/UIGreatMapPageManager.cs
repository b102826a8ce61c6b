/*
 * Builds a daily-reward map page. For each level in PageInfo it creates a node and places it at
 * the matching entry of the chapter's baseline level list for StoryID. It takes the node's score
 * from param_2 of the user's record for that reward level and level ID. Consecutive nodes are
 * joined by paths, and clicks are passed to the owning interface's CliclLevel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGreatMapPageManager : Controller {
	public GameObject NodePrefab;
	public Transform InitNode;
	private UICareerMapPathManager m_PathControl;
	public UILabel chapterLabel;
	public Transform TargetArrow;
	public GameObject m_BgSprite;

	private UIDailyRewradLevelInterface m_Father;

	private List<UIGreatMapNodeControl> m_NodeList = new List<UIGreatMapNodeControl>();

	// Use this for initialization
	void Start () {
	}
	
	//------------------------------Public Function-----------------------------------------//
	/// <summary>
	/// 初始喜参数量列表
	/// </summary>
	public void InitLevelWithInfoList(int StoryID,List<LevelDataInfo> PageInfo,UIDailyRewradLevelInterface TargetFather,uint RaceLevel,UICareerMapPathManager PathControl,uint CurrentRefresh){
		m_Father = TargetFather;
		// Positions are read from this list by the same index as PageInfo, so it needs at least as
		// many entries as PageInfo.
		List<LevelDataInfo> LevelInfoList = DataConfigLevel.Singleton().GetLevelInfoByChapterID((uint)StoryID);
		//这里需要获得当前LevelInfo里的Star
		List<zenvodor.app.scene.ClientCompetitionEle> CompetitionEleList = DataUserManager.Singleton().GetUserInstance().GetTargetCompitionList((zenvodor.app.scene.CompetitionType)8,RaceLevel);
		//创建新的初始化内容
		m_PathControl = PathControl;
		GameObject NewInitObj;
		uint TotalStar = 0;
		TargetArrow.gameObject.SetActive(false);
		for (int i = 0; i < PageInfo.Count; i++){
			NewInitObj = Instantiate(NodePrefab) as GameObject;
			m_NodeList.Add(NewInitObj.GetComponent<UIGreatMapNodeControl>());
			NewInitObj.name = PageInfo[i].ID.ToString();
			// The ButtonID combines RaceLevel with the zero-based position.
			NewInitObj.GetComponent<UIButtonMessage>().ButtonID = "Button_" + RaceLevel.ToString() + "_" + i.ToString();
			OtherTool.FixTransformParent(this.transform,m_NodeList[m_NodeList.Count - 1].transform);
			m_NodeList[m_NodeList.Count - 1].transform.localPosition = LevelInfoList[i].position;
			//计算总共有多少颗星星
			zenvodor.app.scene.ClientCompetitionEle currentCE = DataUserManager.Singleton().GetUserInstance().GetDailyRewardCompitionWithID(RaceLevel,PageInfo[i].ID);
			TotalStar += currentCE.param_2;
				
			// param_2 is used as the score. Only the level matching CurrentRefresh animates.
			m_NodeList[m_NodeList.Count - 1].ShowStar(i + 1,this,PageInfo[i],(int)currentCE.param_2,CurrentRefresh == PageInfo[i].ID);
			if (i > 0){
				// Path i joins baseline position i-1 to position i.
				m_PathControl.SetPath(LevelInfoList[i-1].position,LevelInfoList[i].position,i,m_NodeList[m_NodeList.Count - 1].transform);
			}
		}
	}

	public void ClickNodeItem(uint LevelIndexID,bool canEnter)
	{
		m_Father.CliclLevel(LevelIndexID);
	}
}
