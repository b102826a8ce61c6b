using UnityEngine;

/// <summary>
/// Shared header labels and scroll list for the leaderboard pages. MAX_SHOW caps how many row items
/// are created.
/// </summary>
public class UITopRankBase : Controller {

	public UILabel txt_title_1;
	public UILabel txt_title_2;
	public UILabel txt_title_3;
	public UILabel txt_title_4;
	public UILabel txt_intro;
    public UIGrid m_myGrid;
    public LoopUIScrollView m_scrollView;
    protected uint MAX_SHOW = 20;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
