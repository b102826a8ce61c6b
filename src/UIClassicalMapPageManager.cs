/*
 * Builds one classical-map page. InitLevelWithInfoList fetches the levels for competition type 3
 * and the given ExType and creates a node for each one at its configured position. It reads the
 * user's stored score for each level and has the node show its stars. It also asks the shared path
 * manager to draw a path from the previous level to the current one. Clicks come back through
 * ClickNodeItem, which asks the UI system to show the classic race start screen for that level ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIClassicalMapPageManager : Controller 
{
	public GameObject NodePrefab;
	public Transform InitNode;
	private UICareerMapPathManager m_PathControl;
	public UILabel chapterLabel;
	public Transform TargetArrow;
	public GameObject m_BgSprite;

	private List<UIClassicalMapNodeControl> m_NodeList = new List<UIClassicalMapNodeControl>();

	// Use this for initialization
	void Start () {
	}
	
	//------------------------------Public Function-----------------------------------------//
	/// <summary>
	/// 初始喜参数量列表
	/// </summary>
	public void InitLevelWithInfoList(uint ExType,UICareerMapPathManager PathControl,uint CurrentRefresh)
	{
		List<LevelDataInfo> CurrentLevelDataList = DataConfigLevel.Singleton().GetTargetRaceInfo( (zenvodor.app.scene.CompetitionType)3, ExType, false);
		//创建新的初始化内容
		m_PathControl = PathControl;
		GameObject NewInitObj;
		uint TotalStar = 0;
		TargetArrow.gameObject.SetActive(false);
		for (int i = 0; i < CurrentLevelDataList.Count; i++){
			NewInitObj = Instantiate(NodePrefab) as GameObject;
			NewInitObj.transform.localScale = new Vector3(1.12f,1.12f,1.12f);
			m_NodeList.Add(NewInitObj.GetComponent<UIClassicalMapNodeControl>());
			NewInitObj.name = CurrentLevelDataList[i].ID.ToString();
			// The ButtonID combines ExType with the zero-based position; for example, the first
			// node of type 2 gets Button_2_0.
			NewInitObj.GetComponent<UIButtonMessage>().ButtonID = "Button_" + ExType.ToString() + "_" + i.ToString();
			// The node is parented before localPosition is set, so its position is relative to
			// this page.
			OtherTool.FixTransformParent(this.transform,m_NodeList[m_NodeList.Count - 1].transform);
			m_NodeList[m_NodeList.Count - 1].transform.localPosition = CurrentLevelDataList[i].position;

			uint CurrentScore = DataUserManager.Singleton().GetUserInstance().GetClassicLevelScore(CurrentLevelDataList[i].ID);
			TotalStar += CurrentScore;

			// The level number is passed as i + 1, which is one-based. The last argument is true
			// only for the level whose ID matches CurrentRefresh, so only that node animates.
			m_NodeList[m_NodeList.Count - 1].ShowStar(ExType,i + 1,this,CurrentLevelDataList[i],(int)CurrentScore,CurrentRefresh == CurrentLevelDataList[i].ID);
			if (i > 0){
				// Path i joins level i-1 to level i, so n levels produce n-1 paths.
				m_PathControl.SetPath(CurrentLevelDataList[i-1].position,CurrentLevelDataList[i].position,i,m_NodeList[m_NodeList.Count - 1].transform);
			}
		}
	}

	public void ClickNodeItem(uint LevelIndexID,bool canEnter)
	{
		ShowUIInfo info = new ShowUIInfo();
		info.UIName = "UIClassicRacingStartInterface";
		info.pSender = LevelIndexID;

		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI,info);
	}
}
