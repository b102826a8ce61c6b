/*
 * Builds one team-map page. The number of nodes is limited both by PageInfo and by the length of
 * the member's branch_integer array, which counts as 0 when there is no member data. Scores come
 * from branch_integer at the global index i + 6 * index, so each page covers six slots.
 * Odd-numbered pages mirror the background.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITeamMapPageManager : Controller {
	public GameObject NodePrefab;
	public Transform InitNode;
	private UICareerMapPathManager m_PathControl;
	public UILabel chapterLabel;
	public Transform TargetArrow;
	public GameObject m_BgSprite;

	private UITeamRacingInterface m_Father;

	private List<UITeamMapNodeControl> m_NodeList = new List<UITeamMapNodeControl>();

	// Use this for initialization
	void Start () {
	}
	
	//------------------------------Public Function-----------------------------------------//
	/// <summary>
	/// 初始喜参数量列表
	/// </summary>
	public void InitLevelWithInfoList(int index,int StoryID,List<LevelDataInfo> PageInfo,UITeamRacingInterface TargetFather,UICareerMapPathManager PathControl,uint CurrentRefresh){
		m_Father = TargetFather;
		//基线信息
		List<LevelDataInfo> LevelInfoList = DataConfigLevel.Singleton().GetLevelInfoByChapterID((uint)StoryID);
		if (LevelInfoList == null){
			Debug.LogError("Cant Get Story Info With:" + StoryID);
		}
		//创建新的初始化内容
		m_PathControl = PathControl;
		GameObject NewInitObj;
		uint TotalStar = 0;
		if (TargetArrow != null){
			TargetArrow.gameObject.SetActive(false);
		}
		// With 6 levels on the page and 4 branch entries, only 4 nodes are created.
		for (int i = 0; i < PageInfo.Count && i <  (((FleetMyData.Instance().GetMyMemberData == null) ? 0 : FleetMyData.Instance().GetMyMemberData.branch_integer.Length)); i++){
			NewInitObj = Instantiate(NodePrefab) as GameObject;
			m_NodeList.Add(NewInitObj.GetComponent<UITeamMapNodeControl>());
			NewInitObj.name = PageInfo[i].ID.ToString();
			NewInitObj.GetComponent<UIButtonMessage>().ButtonID = "Button_" + i.ToString();
			OtherTool.FixTransformParent(this.transform,m_NodeList[m_NodeList.Count - 1].transform);
			m_NodeList[m_NodeList.Count - 1].transform.localPosition = LevelInfoList[i].position;

			Debug.Log(i + 6 * index);
			// Scores from other periods add 0. On page 2, slot 3 reads global entry 15.
			TotalStar += FleetDataManager.Instance.isSamePeriod ? GetBranchInteger(i + 6 * index) : 0;
			// The title number is one-based across pages, so the first node on page 1 is numbered
			// 7.
			m_NodeList[m_NodeList.Count - 1].ShowStar(i + 1 + 6 * index,this,PageInfo[i],(int)GetBranchInteger(i + 6 * index),CurrentRefresh == PageInfo[i].ID);
			if (i > 0){
				m_PathControl.SetPath(LevelInfoList[i-1].position,LevelInfoList[i].position,i,m_NodeList[m_NodeList.Count - 1].transform);
			}
		}

		if (index % 2 == 1){
			// Turning the background 180 degrees around y mirrors it, so consecutive pages
			// alternate direction.
			m_BgSprite.transform.localEulerAngles = new Vector3(0,180,0);
		}
	}


	private uint GetBranchInteger(int Index){
		// Indexes past the end of the array give a score of 0.
		if(Index >= FleetMyData.Instance().GetMyMemberData.branch_integer.Length){
			return 0;
		}
		
		return FleetMyData.Instance().GetMyMemberData.branch_integer[Index];
	}

	public void ClickNodeItem(uint LevelIndexID,bool canEnter)
	{
		m_Father.CliclLevel(LevelIndexID);
	}
}
