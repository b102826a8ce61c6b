/*
 * Lets the player pick one car for a big-reward race. ShowUI receives a RaceInfo and loads every
 * car config; Start then looks up the competition for that quality and lays the level's allowed
 * cars out in pages of four inside a centered scroll view, preselecting one car. Item objects are
 * named by car TypeId and page grids by page index, and those names are parsed back to find cars
 * and pages. Clicks on items go through ChangeCar, which keeps selectedCarIDs to at most one owned
 * car, and RefreshCarPanel mirrors that car on car_1. The OK button forwards that car and the
 * quality to the race start screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;
using zenvodor.app.scene;
using Object = UnityEngine.Object;

public class UIBigRewardSelectCar : UIBase
{
    public UIGrid uiGrid;
    public UIScrollView scrollView;
    public Object gridPrefab;
    public Object itemPrefab;
    public Object item_AlphaPrefab;
    public UIToggle toggle_1;
    public UIToggle toggle_2;
    public UIToggle toggle_3;
    public UIToggle toggle_4;
    public GameObject car_1;
    public UILabel introLabel;
    public UIButton okButton;
    public GameObject m_ShowPagePanel;

    private GameObject currentTog;
    /// <summary>
    /// Number of page grids built by the last ShowCarsInfo call; it is also the index the next grid
    /// is named and positioned with.
    /// </summary>
    private int gridCount;

    /// <summary>
    /// Screen aspect relative to 4:3, computed on the first grid creation; zero means it has not
    /// been computed yet.
    /// </summary>
    private float scale_x;

    private DataConfigCar configCarInstance;
    private DataUserCarPort carPort;
    /// <summary>
    /// Chosen car IDs; only index 0 is shown and sent on, and ChangeCar empties the list before
    /// each add.
    /// </summary>
    private List<uint> selectedCarIDs = new List<uint>();
    private RaceInfo raceInfo;
    private List<CarConfigInfo> allCarInfos;
    private List<CarConfigInfo> tempCars = new List<CarConfigInfo>();
    /// <summary>
    /// Item objects of the current pages, named by TypeId and searched by name so their selection
    /// can be cleared.
    /// </summary>
    private List<GameObject> allCar = new List<GameObject>();

    private UICenterOnChild centerScript;
    private ShowCurrentPagePointsControl showPageScript;

    /// <summary>
    /// Index of the centered page, updated by OnCenterChanged, ChangePage and ShowCarsInfo.
    /// </summary>
    private int currentPage = -2;
    /// <summary>
    /// Cars per page: ShowCarsInfo starts a new grid every four cars and pads the last page up to
    /// this count.
    /// </summary>
    private int m_ColumnLimit = 4;

    /// <summary>
    /// Relies on ShowUI having run with a non-null sender first, because raceInfo and allCarInfos
    /// are set there and read by ShowTargetQualityCar and RefreshCarPanel.
    /// </summary>
    void Start()
    {
        carPort = DataUserManager.Singleton().GetUserCarPort();
        UIEventListener.Get(okButton.gameObject).onClick = OKButtonOnClick;

        centerScript = scrollView.GetComponent<UICenterOnChild>();
        centerScript.OnCenterChanged += OnCenterChanged;
        centerScript.Recenter();
        if (m_ShowPagePanel != null)
        {
            showPageScript = m_ShowPagePanel.GetComponent<ShowCurrentPagePointsControl>();
            // The page indicator calls back into ChangePage when the player picks a page on it.
            showPageScript.ChangePage = ChangePage;
        }
        SetTitle(Localization.Get("UIDailyRewardRacing_4"));
        ShowTargetQualityCar(raceInfo.carQuality);

        // Clicking the selected-car panel deselects that car; car_1's name holds its TypeId, set
        // by RefreshCarPanel.
        UIEventListener.Get(car_1).onClick = CloseSelectedCarPanel;
        if (selectedCarIDs != null)
        {
            // Shows whatever car ShowTargetQualityCar preselected.
            RefreshCarPanel();
        }
    }

    void Update()
    {
    }

    //选择中心发生变化
    void OnCenterChanged(GameObject centerObj)
    {
        // CreateNewGrid names each grid by its page index, so the name parses to the page number,
        // e.g. "2" gives page 2.
        currentPage = Convert.ToInt32(centerObj.name);
        showPageScript.CurrentPage = currentPage;
    }

    //修改当前的页数
    void ChangePage(int m_Page)
    {
        currentPage = m_Page;
        // The scroll view's children are the page grids in creation order, so the child index
        // equals the page number.
        centerScript.CenterOn(scrollView.transform.GetChild(currentPage));
        centerScript.mSelectIndex = currentPage;
    }

    //关闭已选择车辆
    void CloseSelectedCarPanel(GameObject car)
    {
        // car.name is the TypeId written by RefreshCarPanel; because only one ID is kept, removing
        // it empties the selection.
        selectedCarIDs.Remove(Convert.ToUInt32(car.name));
        LogManager.Log("XXXXXXXXXXXX:" + car.name);
        // The matching page item has the same name, so its toggle is cleared as well.
        GameObject changeCar = allCar.Find(p => p.name == car.name);
        if (changeCar != null)
        {
            changeCar.GetComponent<UIShowCarInfo>().CancelSelected();
        }
        car.SetActive(false);
        RefreshCarPanel();
    }

    //显示对应等级车的车辆
    void ShowTargetQualityCar(int LevelIndex)
    {
        // LevelIndex is the race's car quality; if no competition entry is found, the method
        // aborts before any page is built.
        ClientCompetitionEle ele = DataUserManager.Singleton().GetUserInstance().GetDailyRewardCompetition(LevelIndex);
        if (ele == null)
        {
            LogManager.LogError("找不到本站的副本信息！");
            return;
        }

        LevelDataInfo levelData = DataConfigLevel.Singleton().GetLevelInfoByID(ele.scene_id);

        // The first toggle is forced on, placed and labelled with the level name.
        toggle_1.gameObject.SetActive(true);
        toggle_1.transform.localPosition = new Vector3(-860f, -256f, 0);
        toggle_1.value = true;
        toggle_1.GetComponentInChildren<UILabel>().text = levelData.Name;

        // Only the cars this level allows are listed, and each ID is mapped to its config in the
        // same order.
        List<uint> carIDs = new List<uint>(levelData.CarLimit);

        List<CarConfigInfo> carInfos = new List<CarConfigInfo>();
        for (int a = 0; carIDs != null && a < carIDs.Count; a++)
        {
            carInfos.Add(DataConfigCar.Singleton().getCarConfigInfo(carIDs[a]));
        }

        //如果以前没有存档车辆数据，则直接选择最后一个性能最好的。
        if (raceInfo.selectedCarIDs.Count == 0)
        {
            // Takes the last element of the list returned for these IDs; a null or empty result
            // leaves nothing selected.
            List<uint> carIDList = UICarPort.Singleton().GetCarWithPerformance(carIDs, 1);

            if (carIDList != null && carIDList.Count != 0)
            {
                selectedCarIDs.Add(carIDList[carIDList.Count - 1]);
            }
        }
        else
        {
            // A saved choice is reused even if the level's list lacks it; only its first ID is
            // taken.
            if (!selectedCarIDs.Contains(raceInfo.selectedCarIDs[0]))
            {
                selectedCarIDs.Add(raceInfo.selectedCarIDs[0]);
            }
        }

        ShowCarsInfo(carInfos);
        LogManager.Log("selectedCarIDs:" + selectedCarIDs.Count);
        LogManager.Log("carInfos:" + tempCars.Count);
    }

    /// <summary>
    /// 显示车辆信息
    /// </summary>
    /// <param name="cars">车辆</param>
    void ShowCarsInfo(List<CarConfigInfo> cars)
    {
        // An empty list keeps the existing pages and leaves the page count untouched.
        if (cars.Count == 0)
        {
            return;
        }

        //销毁原有的物体
        for (int i = scrollView.transform.childCount - 1; i >= 0; i--)
        {
            // DestroyImmediate removes the old grids at once, so the child indexes used later
            // refer only to the new pages.
            DestroyImmediate(scrollView.transform.GetChild(i).gameObject);
        }
        gridCount = 0;

        int currentIndex = 0;
        allCar.Clear();
        // num counts items from 1, and num % 4 == 1 holds at 1, 5, 9, so a new grid opens before
        // every fourth car. Example: 6 cars give grids 0 and 1, and the second grid holds items 5
        // and 6.
        int num = 1;
        UIGrid grid = null;
        for (int i = 0; i < cars.Count; i++)
        {
            //碟子个数有限制
            if (num % m_ColumnLimit == 1)
            {
                grid = CreateNewGrid(gridPrefab, gridCount, scrollView.transform);
                gridCount += 1;
                grid.maxPerLine = 4;
                grid.repositionNow = true;
            }

            GameObject newItem = CreateNewItem(itemPrefab, cars[i].TypeId, grid.transform);
            allCar.Add(newItem);
            UIShowCarInfo script = newItem.GetComponent<UIShowCarInfo>();
            // The item's toggle starts on when its car is already selected, and its ChangeCar
            // callback is wired to this class.
            script.ShowCarInfo(cars[i], selectedCarIDs.Contains(cars[i].TypeId));
            //让他设置是否选择，选择的话，改变选择车辆面板

            script.ChangeCar = ChangeCar;

            //记录当前选择车辆页数
            if (selectedCarIDs.Contains(cars[i].TypeId))
            {
                // Remembers the page of the selected car so that this page gets centered at the
                // end.
                currentIndex = gridCount - 1;
            }

            num += 1;
        }

        //添加空白车辆信息页
        //填空白个数
        if (grid != null && grid.transform.childCount < m_ColumnLimit)
        {
            // Fills the last page with transparent items so it always has four slots; with 6 cars,
            // two fillers are added.
            for (int i = grid.transform.childCount; i < m_ColumnLimit; i++)
            {
                CreateNewAlphaItem(item_AlphaPrefab, grid.transform);
            }
        }

        if (gridCount <= 0)
        {
            return;
        }

        // The page count is given to the indicator before the selected car's page, currentIndex,
        // is centered.
        showPageScript.PageCount = gridCount;
        centerScript.Recenter();
        centerScript.CenterOn(scrollView.transform.GetChild(currentIndex).transform);
        // grid is the last page created, so currentPage becomes gridCount - 1 here.
        currentPage = Convert.ToInt32(grid.name);
    }

    /// <summary>
    /// 改变所选择的汽车
    /// </summary>
    void ChangeCar(uint carID, UIToggle toggle)
    {
        LogManager.Log("选择汽车 carID：" + carID + " 选择：" + toggle.value);
        // A car the player doesn't own never enters the selection: a prompt chosen by its first
        // cost type is shown and the toggle is switched back off.
        if (!DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(carID))
        {
            CarConfigInfo info = GetTargetCarConfig(carID);
            // Cost type 5 opens the activity screen with 5 as the sender.
            if (info.CostType[0] == 5)
            {
                ShowUIInfo UIinfo = new ShowUIInfo();
                UIinfo.UIName = "UIActivity";
                UIinfo.pSender = 5;
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, UIinfo);
            }
            else if (info.CostType[0] == 6)
            {
                // Cost type 6: the tip names the car in a colored tag and shows the ExType of the
                // level whose ID is the first cost value.
                string infos = Localization.Get("UITIP_NOSENDEDCAR");
                infos = infos.Replace("{0}", "[ffe052]" + info.Name + "[-]");
                string string1 = Localization.Get("UIDailyRewardRacing_5");
                infos = infos.Replace("{1}", string.Format(string1, DataConfigLevel.Singleton().GetLevelInfoByID((UInt32)info.CostValue[0]).ExType));
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                    infos, new string[] { Localization.Get("UITIP_SUBMIT") }));
            }
            else
            {
                // Any other cost type offers a purchase; GoToMainInterface receives the button
                // index and carID.
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                    Localization.Get("UITIP_NOCURRENTCAR").Replace("{0}", allCarInfos.Find(p => p.TypeId == carID).Name), new string[] { Localization.Get("COMMON_TOBUY") },
                    null, GoToMainInterface, carID));
            }
            toggle.value = false;
            return;
        }

        // Every previously selected item is deselected and the list is emptied before the new
        // state is applied, so at most one ID remains, and switching a toggle off leaves the
        // selection empty.
        if (selectedCarIDs.Count != 0)
        {
            for (int i = 0; i < selectedCarIDs.Count; i++)
            {
                GameObject changeCar = allCar.Find(p => p.name == selectedCarIDs[i].ToString());
                if (changeCar != null)
                {
                    changeCar.GetComponent<UIShowCarInfo>().CancelSelected();
                }
            }
            selectedCarIDs.Clear();
        }
        if (toggle.value)
        {
            if (!selectedCarIDs.Contains(carID))
            {
                selectedCarIDs.Add(carID);
            }
        }
        else
        {
            if (selectedCarIDs.Contains(carID))
            {
                selectedCarIDs.Remove(carID);
            }
        }
        // Shows car_1 with the remaining ID, or hides it.
        RefreshCarPanel();
        foreach (uint id in selectedCarIDs)
        {
            LogManager.Log("selectedCarIDs:" + id);
        }
    }

    ///前往主界面
    void GoToMainInterface(int index, object vObj)
    {
        LogManager.Log("去主界面购买车辆！");
        if (index == 0) //0代表跳转，1代表取消
        {
            // vObj is the carID passed with the purchase tip, unboxed as uint.
            uint car = (uint)vObj;
            ShowUIInfo info = new ShowUIInfo();
            info.UIName = "UIBuyCarInterface";
            info.pSender = (uint)vObj;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        }
    }

    ///用来刷新已选车辆的模型信息
    void RefreshCarPanel()
    {
        // Only the first selected ID is shown; its TypeId is written to car_1's name so
        // CloseSelectedCarPanel can parse it back.
        if (selectedCarIDs.Count >= 1)
        {
            car_1.SetActive(true);
            CarConfigInfo sccc = allCarInfos.Find(p => p.TypeId == selectedCarIDs[0]);
            car_1.transform.FindChild("Label").GetComponent<UILabel>().text = sccc.Name;
            car_1.name = sccc.TypeId.ToString();
        }
        else
        {
            car_1.SetActive(false);
        }
    }

    /// <summary>
    /// 得到本品质下所有的车辆信息
    /// </summary>
    /// <param name="quality"></param>
    /// <returns>本品质下所有的车辆信息</returns>
    List<CarConfigInfo> GetCarConfigsWithQuality(int quality)
    {
        List<CarConfigInfo> tempList = new List<CarConfigInfo>();
        // Quality 0 returns allCarInfos itself rather than a filtered copy, so changes to that
        // result change the cached list.
        if (quality == 0)
        {
            return allCarInfos;
        }
        for (int index = 0; index < allCarInfos.Count; index++)
        {
            if (allCarInfos[index].Quality == quality)
            {
                tempList.Add(allCarInfos[index]);
            }
        }
        return tempList;
    }

    /// <summary>
    /// 创建UIGrid容器
    /// </summary>
    /// <param name="gridPrefab">容器预设</param>
    /// <param name="gridIndex">在container下的索引</param>
    /// <param name="parentTrans">父类</param>
    /// <returns>创建出来的UIGrid组件</returns>
    protected UIGrid CreateNewGrid(Object gridPrefab, int gridIndex, Transform parentTrans)
    {
        if (gridPrefab == null)
        {
            LogManager.Log("Waring:NO Grid Prefab!");
            return null;
        }
        // Computed once as the aspect ratio divided by 4/3; at 1920x1080 this is 1.778 / 1.333 ≈
        // 1.333.
        if (scale_x == 0)
        {
            Camera cam = GameObject.Find("UICamera_0").camera;
            scale_x = (float)cam.pixelWidth / cam.pixelHeight / (4.0f / 3.0f);
        }

        GameObject newItemObj = Instantiate(gridPrefab) as GameObject;
        // Named by page index; OnCenterChanged and ShowCarsInfo parse this name back.
        newItemObj.name = gridIndex.ToString();
        NGUITools.SetLayer(newItemObj, parentTrans.gameObject.layer);
        newItemObj.transform.parent = parentTrans;
        //物体位置影响的不仅仅是物体坐标的问题，而涉及到了包围盒的计算问题
        newItemObj.transform.localScale = Vector3.one;
        // Pages sit side by side 2060 units apart, widened by scale_x: at 1.333, page 2 is at x ≈
        // 5493, y 180.
        newItemObj.transform.localPosition = new Vector3(2060 * gridIndex * scale_x, 180, 0.0f);
        return newItemObj.GetComponent<UIGrid>();
    }

    /// <summary>
    /// 创建子项
    /// </summary>
    /// <param name="itemPrefab">子项预设，可以为UIButtons或者其自定义预设</param>
    /// <param name="itemID">子项ID</param>
    /// <param name="parentTrans">父类</param>
    /// <returns>创建出来的子项</returns>
    protected GameObject CreateNewItem(Object itemPrefab, uint itemID, Transform parentTrans)
    {
        if (itemPrefab == null)
        {
            Debug.LogError("Waring:NO Item Prefab!");
            return null;
        }
        GameObject newItem;
        newItem = (GameObject)Instantiate(itemPrefab);
        newItem.transform.parent = parentTrans;
        //注意层级问题，如果出现Inspector窗口看不到物体，检查层级关系
        NGUITools.SetLayer(newItem, parentTrans.gameObject.layer);
        newItem.transform.localPosition = Vector3.zero;
        newItem.transform.localScale = Vector3.one;
        
        // The item is named by car TypeId; lookups in allCar and CloseSelectedCarPanel rely on
        // this name.
        newItem.name = itemID.ToString();

        return newItem;
    }

    /// <summary>
    /// 创建整页的透明子项
    /// </summary>
    /// <param name="item_AlphaPrefab">子项预设，可以为UIButtons或者其自定义预设</param>
    /// <param name="parentTrans">父类</param>
    /// <returns>创建出来的子项</returns>
    protected GameObject CreateNewAlphaItem(Object item_AlphaPrefab, Transform parentTrans)
    {
        if (item_AlphaPrefab == null)
        {
            LogManager.Log("Waring:NO Item_Alpha Prefab!");
            return null;
        }
        GameObject newItem = (GameObject)Instantiate(item_AlphaPrefab);
        newItem.transform.parent = parentTrans;
        //注意层级问题，如果出现Inspector窗口看不到物体，检查层级关系
        NGUITools.SetLayer(newItem, parentTrans.gameObject.layer);
        newItem.transform.localPosition = Vector3.zero;
        newItem.transform.localScale = Vector3.one;
        newItem.name = "ZAlphaItem";

        return newItem;
    }

    /// <summary>
    /// OK按钮
    /// </summary>
    void OKButtonOnClick(GameObject button)
    {
        // With nothing selected, only a hint is shown.
        if (selectedCarIDs.Count == 0)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                    Localization.Get("UITIP_NEEDCAR"), new string[] { Localization.Get("UITIP_SUBMIT") }));
        }
        else
        {
            ShowUIInfo info = new ShowUIInfo();
            // A new RaceInfo carries only the first selected car, plus the quality from the field
            // this.raceInfo, to the start screen.
            RaceInfo raceInfo = new RaceInfo();
            raceInfo.selectedCarIDs.Add(selectedCarIDs[0]);
            raceInfo.carQuality = this.raceInfo.carQuality;

            info.UIName = "UIBigRewardRacingStartInterface";
            info.pSender = raceInfo;

            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, info);
        }
    }

    /// <summary>
    /// 重写显示界面方法，传数据到页面
    /// </summary>
    /// <param name="pSender">数据</param>
    public override void ShowUI(object pSender)
    {
        // A null sender leaves raceInfo and allCarInfos unset, and Start reads both.
        if (pSender != null)
        {
            configCarInstance = DataConfigCar.Singleton();
            // Quality 0 requests every car config, so the purchase prompt and the car panel can
            // find any TypeId.
            allCarInfos = configCarInstance.GetCarConfigsWithQuality(0);
            this.raceInfo = pSender as RaceInfo;
        }
    }

    /// <summary>
    /// Linear search by TypeId; returns null if the ID is absent.
    /// </summary>
    CarConfigInfo GetTargetCarConfig(uint carID)
    {
        for (int i = 0; i < allCarInfos.Count; i++)
        {
            if (allCarInfos[i].TypeId == carID)
            {
                return allCarInfos[i];
            }
        }
        return null;
    }

    private void OnClickReturn()
    {
        LogManager.Log("返回！");
        // Asks to hide this screen by its GameObject name.
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, base.name);
    }
}
