/*
 * Splits a list of paint entries into pages and keeps one grid object per page, stacked vertically
 * under m_listView. Only the centred page and its two neighbours are filled with data. setInfo
 * works out the page count, creates or trims the grids and fills pages around page 0.
 * InitTargetPage hands each page's slice of the list, with the selected id, to a UIColorGrid or a
 * UITextureGrid. The page changes either through the UICenterOnChild centring event or through
 * pageOn, and both paths keep currentPage and the filled pages in step. Awake must run before
 * setInfo, because Awake fetches m_CenterOnChild.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using zenvodor.protocol;

public class UICarPaintListView:Controller
{
	/// <summary>
	/// Page size is maxCol * maxRow, which gives 8 entries for colour grids and 4 for texture
	/// grids.
	/// </summary>
	private const uint maxRow = 4;
	public GameObject m_listView;
	public GameObject m_TextureGridPrefab;
	public GameObject m_ColorGridPrefab;
	public  int gridCount = 0;
	public Grid_Type m_gridType = Grid_Type.Grid_Type_Color;
	private int maxCol = 2;
	private int m_CurPage;
	private ArrayList m_ItemInfoList = new ArrayList();
	private ArrayList m_ItemList = new ArrayList();
	private UICenterOnChild m_CenterOnChild;
	private List<GameObject> gridList = new List<GameObject>();
	public bool m_isLeft = false;
	public Alin_Type m_alin_type;
	public RegistFunction callBackFun;
	/// <summary>
	/// Starts at -2 and becomes 0 once setInfo has run.
	/// </summary>
	public int currentPage = -2;
	public RegistFunction PageBackFun;
	private uint m_selectedID = 0;
	
	/// <summary>
	/// Stores the id and refills the pages around currentPage, so each item works out again whether
	/// it is the selected one.
	/// </summary>
	public void setSelectID(uint selectID = 0){
		m_selectedID = selectID;
		InitTargetPage(currentPage);
	}
	
	public void setInfo(ArrayList list,bool isLeft = false ,int type = 1,uint selectID = 0)
	{
		m_isLeft = isLeft;
		m_selectedID = selectID;
		// Grids of the other type are destroyed because they come from a different prefab. Grids
		// of the same type are kept for createList to reuse.
		if(((int)m_gridType) != type)
		{
			clearGrids();
		}
		m_gridType = (Grid_Type)type;
		m_ItemInfoList = list;
		if (m_gridType == Grid_Type.Grid_Type_Color)
		{
			maxCol = 2;
		} else
		{
			maxCol = 1;
		}
		// Ceiling division. For example, 17 colours at 8 per page give 17 % 8 = 1, so the count is
		// 17 / 8 + 1 = 3 pages, while 16 colours give exactly 2.
		gridCount = list.Count % (maxCol * maxRow) == 0 
					? (int)(list.Count / (maxCol * maxRow)) : (int)(list.Count / (maxCol * maxRow)) + 1;
		createList();
		currentPage = 0;
		InitTargetPage(currentPage);
		// Recenters now, then centres on the first page 0.2 s later through resizeList.
		m_CenterOnChild.Recenter();
		Invoke("resizeList",0.2f);
	}
	
	/// <summary>
	/// Reached only through Invoke by its string name, so renaming the method silently stops the
	/// delayed centring.
	/// </summary>
	private void resizeList()
	{
		if(m_listView.transform.childCount>0)
			m_CenterOnChild.CenterOn(m_listView.transform.GetChild(0));
	}
	void Awake()
	{
		// Subscribes to the centring event, so dragging to a page updates currentPage through
		// OnCenterChanged.
		m_CenterOnChild = m_listView.GetComponent<UICenterOnChild>();
		m_CenterOnChild.OnCenterChanged += OnCenterChanged;
	}
	
	void Start()
	{
	
	}
	
	private void clearGrids()
	{
		GameObject obj = null;
		// Walks backward so that RemoveAt does not shift entries that have not been visited yet.
		for (int i = gridList.Count - 1; i >= 0; --i)
		{
			obj = gridList[i];
			GameObject.Destroy(obj.gameObject);
			obj = null;
			gridList.RemoveAt(i);
		}
	}
	
	/// <summary>
	/// Destroys grids past gridCount, then creates only the missing ones of the current type.
	/// Existing grids keep their index, their name and their position.
	/// </summary>
	private void createList()
	{
		if (gridList.Count > gridCount) 
		{
			GameObject item = null;
			for (int i = gridList.Count - 1; i >= gridCount; --i) 
			{
				item = gridList[i];
				GameObject.Destroy(item.gameObject);
				item = null;
				gridList.RemoveAt(i);
			}
		}
		if (gridCount <= 0) 
		{
			return;
		}
		GameObject grid = null;
		for (int i = 0; i < gridCount; i++) 
		{
			if (gridList.Count <= i) 
			{
				if (m_gridType == Grid_Type.Grid_Type_Color)
				{
					grid = CreateColorGrid(i);
				} else
				{
					grid = CreateTextureGrid(i);
				}
				gridList.Add(grid);
			}
		}
	}
	
	/// <summary>
	/// Fills pages currentPage-1 through currentPage+1, clamped to the grids that exist. For
	/// example, with 3 grids and page 2, pageStart is 1 and pageEnd is 2 because 4 &gt; 3. An empty
	/// gridList returns at once.
	/// </summary>
	private void InitTargetPage(int currentPage)
	{
		UIGrid uiGrid = null;
		if (gridList.Count < 1) {
			return;
		}
		
		int pageStart = (currentPage == 0) ? 0 : currentPage - 1;
		int pageEnd = ((currentPage + 2) > gridList.Count) ? currentPage : currentPage + 1;
		int count = (int)(maxCol * maxRow);
		ArrayList curList;
		int startIndex = 0;
		for (int i = pageStart; i <= pageEnd; i++) {
			var grid = gridList[i];
			startIndex = i * count;
			// Every page before the last is full. The last page takes the remainder, for example
			// 17 items leave startIndex 16 and length 1, or a full page when the count divides
			// evenly.
			if (i < gridCount - 1) {
				curList = m_ItemInfoList.GetRange(startIndex, count);
			} else{
				int length = (m_ItemInfoList.Count % count) == 0 ? 
							count : m_ItemInfoList.Count % count;
				curList = m_ItemInfoList.GetRange(startIndex, length);
			}
			if (m_gridType == Grid_Type.Grid_Type_Color)
			{
				grid.GetComponent<UIColorGrid>().initData(i, curList,m_selectedID);
			} else {
				grid.GetComponent<UITextureGrid>().initData(i, curList,m_selectedID);
			}
			uiGrid = grid.GetComponentInChildren<UIGrid>();
			// Sets the column count: 2 columns for colours and 1 for textures.
			uiGrid.maxPerLine = maxCol;
		}
	}
	
	private void OnCenterChanged(GameObject centerObj)
	{
		// Grid objects are named by their page index in CreateColorGrid and CreateTextureGrid, so
		// the name of the centred object parses to its page number.
		this.currentPage = Convert.ToInt32(centerObj.name);
		if(gridCount > currentPage) {
			InitTargetPage(currentPage);
		}
		// The owner uses this hook to refresh its page buttons.
		if(PageBackFun!=null)
		{
			PageBackFun(null);
		}
	}
	
	/// <summary>
	/// Passing true moves to the next page and false to the previous one. currentPage stays within
	/// 0 to gridCount-1.
	/// </summary>
	public void pageOn(bool b = true)
	{
		if(b){
			if(currentPage < gridCount-1){
				currentPage++;
				changePage(currentPage);
			}
		}else{
			if(currentPage >0){
				currentPage--;
				changePage(currentPage);
			}
		}
	}
	
	private void changePage(int page)
	{
		LogManager.Log("翻页:"+page);
		this.currentPage = page;
		InitTargetPage(currentPage);
		if(m_listView.transform.childCount >0){
			// Centres on the child at the page's index, which relies on the child order matching
			// the page order.
			m_CenterOnChild.CenterOn(m_listView.transform.GetChild(currentPage));
		}
	}
	
	private GameObject CreateTextureGrid(int index)
	{
		GameObject obj = (GameObject)GameObject.Instantiate(m_TextureGridPrefab);
		obj.name = index.ToString();
		OtherTool.FixTransformParent(m_listView.transform, obj.transform);
		// Places each page 750 units below the previous one.
		obj.transform.localPosition = new Vector3(0f, -750 * index, 0f);
		// The grid passes this callback on to its items when initData fills them.
		obj.GetComponent<UITextureGrid>().callBackFun = callBackFun;
		obj.GetComponent<UITextureGrid>().m_alin_type = m_alin_type;
		return obj;
	}
	private GameObject CreateColorGrid(int index)
	{
		GameObject obj = (GameObject)GameObject.Instantiate(m_ColorGridPrefab);
		obj.name = index.ToString();
		OtherTool.FixTransformParent(m_listView.transform, obj.transform);
		obj.transform.localPosition = new Vector3(0f, -750 * index, 0f);
		obj.GetComponent<UIColorGrid>().callBackFun = callBackFun;
		obj.GetComponent<UIColorGrid>().m_alin_type = m_alin_type;
		return obj;
	}
}
