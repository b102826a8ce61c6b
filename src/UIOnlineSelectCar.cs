/*
 * Builds the car choice screen for a race. ShowUI stores the race's RaceInfo and the full car
 * config list. Start then maps the race's car quality to one visible quality toggle and a set of
 * quality values, collects the matching cars, picks a default or carried-over selection, and lays
 * the cars out in a centered scroll view as pages of four. Car items are found again by GameObject
 * name, which holds the car TypeId, and pages by grid name, which holds the page index. ChangeCar
 * keeps the single choice in selectedCarIDs and mirrors it in the car_1 chip, and OKButtonOnClick
 * writes that choice into RaceInfo and opens the next screen.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;

public class UIOnlineSelectCar : UIBase
{

    public UIGrid uiGrid;
    public UIScrollView scrollView;

    public UnityEngine.Object gridPrefab;
    public UnityEngine.Object itemPrefab;
    public UnityEngine.Object item_AlphaPrefab;

    public UIToggle toggle_1;
    public UIToggle toggle_2;
    public UIToggle toggle_3;
    public UIToggle toggle_4;
    public UIToggle toggle_5;

    public GameObject car_1;

    public UILabel introLabel;

    public UIButton okButton;

    public GameObject m_ShowPagePanel;

    private GameObject currentTog;

    /// <summary>
    /// Number of page grids built by the last ShowCarsInfo call; it also serves as the index and
    /// name of the next grid created.
    /// </summary>
    private int gridCount = 0;

    /// <summary>
    /// Cached ratio of the UI camera's aspect to 1280/960, where 0 means it is not computed yet; it
    /// scales the horizontal spacing between pages.
    /// </summary>
    private float scale_x;

    /// <summary>
    /// Index of the shown page, taken from a grid's numeric name or from the page indicator.
    /// </summary>
    private int currentPage = -2;

    /// <summary>
    /// Cars per page: ShowCarsInfo starts a new grid every four items and pads the last grid up to
    /// this count.
    /// </summary>
    private int m_ColumnLimit = 4;

    private DataConfigCar configCarInstance;

    private DataUserCarPort carPort;

    private RaceInfo raceInfo;

    /// <summary>
    /// Chosen car TypeIds; ChangeCar clears the list before adding, so it holds at most one entry
    /// after a user pick, and entry 0 is what OKButtonOnClick writes back to RaceInfo.
    /// </summary>
    private List<uint> selectedCarIDs = new List<uint>();

    /// <summary>
    /// Cars allowed for this race's quality, rebuilt by ShowTargetQualityCar and passed to
    /// ShowCarsInfo.
    /// </summary>
    private List<CarConfigInfo> tempCars = new List<CarConfigInfo>();

    /// <summary>
    /// Full car config list loaded in ShowUI; it is used for name lookups when a chosen car may not
    /// be in tempCars.
    /// </summary>
    private List<CarConfigInfo> allCarInfos;

    private UICenterOnChild centerScript;

    private ShowCurrentPagePointsControl showPageScript;

    /// <summary>
    /// Car items in creation order, each named by its TypeId so selections can be matched back to
    /// items; padding items are not added.
    /// </summary>
    private List<GameObject> allCar = new List<GameObject>();

    /// <summary>
    /// Runs after ShowUI has filled raceInfo and allCarInfos, which ShowTargetQualityCar needs.
    /// carPort, centerScript and showPageScript are set first because building the cars reads all
    /// three.
    /// </summary>
    void Start()
    {
        carPort = DataUserManager.Singleton().GetUserCarPort();

        UIEventListener.Get(okButton.gameObject).onClick = OKButtonOnClick;

        centerScript = scrollView.GetComponent<UICenterOnChild>();
        // Subscribing before Recenter lets the first centering already update currentPage and the
        // page indicator.
        centerScript.OnCenterChanged += OnCenterChanged;
        centerScript.Recenter();

        if (m_ShowPagePanel != null)
        {
            showPageScript = m_ShowPagePanel.GetComponent<ShowCurrentPagePointsControl>();
            // The indicator calls ChangePage when a page dot is picked, and OnCenterChanged feeds
            // swipes back to it, so the two stay in step.
            showPageScript.ChangePage = ChangePage;
        }


        SetTitle("赛车选择");


        ShowTargetQualityCar();
       
		

        // Clicking the chip of the chosen car clears that choice through CloseSelectedCarPanel.
        UIEventListener.Get(car_1).onClick = CloseSelectedCarPanel;
        if (selectedCarIDs != null)
        {
            RefreshCarPanel();
        }
    }

    void Update()
    {

    }

    private void OnCenterChanged(GameObject centerObj)
    {
        // Grids are named by their page index in CreateNewGrid, so the centered grid's name is the
        // page number.
        currentPage = Convert.ToInt32(centerObj.name);
        showPageScript.CurrentPage = currentPage;
    }
    /// <summary>
    /// 更换页面
    /// </summary>
    /// <param name="m_Page"></param>
    private void ChangePage(int m_Page)
    {
        currentPage = m_Page;
        // Child index equals page number because grids are added in index order after ShowCarsInfo
        // removed all old children.
        centerScript.CenterOn(scrollView.transform.GetChild(currentPage));
        centerScript.mSelectIndex = currentPage;
    }


    private void CloseSelectedCarPanel(GameObject car)
    {


        // RefreshCarPanel renames the chip to the chosen car's TypeId, so the chip's name gives
        // the id to remove.
        selectedCarIDs.Remove(Convert.ToUInt32(car.name));

        //找到对应的田的car,还原状态
        LogManager.Log("XXXXXXXXXXXX:" + car.name);
        // Finds the grid item with the same TypeId name so its selected look is cleared as well.
        GameObject goCar = allCar.Find(p => p.name == car.name);
        if (goCar != null)
        {
            goCar.GetComponent<UIShowCarInfo>().CancelSelected();
        }


        car.SetActive(false);

        // With the list now empty this keeps the chip hidden; if other ids remained, the chip
        // would show the first of them.
        RefreshCarPanel();
    }

    private void ShowTargetQualityCar()
    {

        List<uint> quality_carIDs = null;

        // In this mode each carQuality picks one config quality value and relabels its toggle. For
        // example, carQuality 2 shows toggle_3 and lists only quality 4.
        if (raceInfo.m_RaceModel == zenvodor.app.scene.PvpModel.ePVP_DIAMOND_FOUR_MODEL)
        {
            if (raceInfo.carQuality == 0)
            {
                toggle_1.gameObject.SetActive(true);
                // Only one toggle is turned on, and it is always moved to the same slot, so the
                // shown grade sits in a fixed place.
                toggle_1.transform.localPosition = new Vector3(-860, -256, 0);
                toggle_1.value = true;
                quality_carIDs = new List<uint>() { 0};
            }
            else if (raceInfo.carQuality == 1)
            {
                toggle_2.gameObject.SetActive(true);
                toggle_2.transform.localPosition = new Vector3(-860, -256, 0);
                toggle_2.value = true;
                toggle_2.GetComponentInChildren<UILabel>().text = "A级";
                quality_carIDs = new List<uint>() {3 };
            }
            else if (raceInfo.carQuality == 2)
            {
                toggle_3.gameObject.SetActive(true);
                toggle_3.transform.localPosition = new Vector3(-860, -256, 0);
                toggle_3.value = true;
                toggle_3.GetComponentInChildren<UILabel>().text = "S级";
                quality_carIDs = new List<uint>() { 4};
            }
            else if (raceInfo.carQuality == 3)
            {
                toggle_4.gameObject.SetActive(true);
                toggle_4.transform.localPosition = new Vector3(-860, -256, 0);
                toggle_4.value = true;
                toggle_4.GetComponentInChildren<UILabel>().text = "SS级";
                quality_carIDs = new List<uint>() { 5};
            }
            else if (raceInfo.carQuality == 4)
            {
                toggle_5.gameObject.SetActive(true);
                toggle_5.transform.localPosition = new Vector3(-860, -256, 0);
                toggle_5.value = true;
                toggle_5.GetComponentInChildren<UILabel>().text = "SSS级";
                quality_carIDs = new List<uint>() { 6 };
            }
        }
        else
        {

            // Other modes pair two config qualities per grade. For example, carQuality 1 lists
            // qualities 1 and 2. A value outside 0 to 3 leaves quality_carIDs null, so no cars are
            // collected.
            if (raceInfo.carQuality == 0)
            {
                toggle_1.gameObject.SetActive(true);
                toggle_1.transform.localPosition = new Vector3(-860, -256, 0);
                toggle_1.value = true;
                quality_carIDs = new List<uint>() { 0 };
            }
            else if (raceInfo.carQuality == 1)
            {
                toggle_2.gameObject.SetActive(true);
                toggle_2.transform.localPosition = new Vector3(-860, -256, 0);
                toggle_2.value = true;
                quality_carIDs = new List<uint>() { 1, 2};
            }
            else if (raceInfo.carQuality == 2)
            {
                toggle_3.gameObject.SetActive(true);
                toggle_3.transform.localPosition = new Vector3(-860, -256, 0);
                toggle_3.value = true;
                quality_carIDs = new List<uint>() { 3, 4};
            }
            else if (raceInfo.carQuality == 3)
            {
                toggle_4.gameObject.SetActive(true);
                toggle_4.transform.localPosition = new Vector3(-860, -256, 0);
                toggle_4.value = true;
                quality_carIDs = new List<uint>() { 5, 6 };
            }
        }

        tempCars.Clear();
        // The null check in the loop condition skips collection when no quality matched, which
        // leaves tempCars empty.
        for (int i = 0; quality_carIDs != null && i < quality_carIDs.Count; i++)
        {
            List<CarConfigInfo> carInfos = configCarInstance.GetCarConfigsWithQuality((int)quality_carIDs[i]);
            for (int j = 0; j < carInfos.Count; j++)
            {
                // When DataConfigGame.Appear is 0, only cars the user owns are listed; otherwise
                // every car of the listed qualities is shown, owned or not.
                if (DataConfigGame.Appear == 0 && carPort.GetIsOwnCar(carInfos[j].TypeId) == false)
                {
                    continue;
                }

                tempCars.Add(carInfos[j]);
            }
        }

        // With no earlier choice in RaceInfo, the default is the last id in the list that
        // GetCarWithPerformance returns for these qualities. Otherwise the first id carried in
        // RaceInfo is reused without duplicating it.
        if (raceInfo.selectedCarIDs.Count == 0)
        {
            
            List<uint> allHadCar = UICarPort.Singleton().GetCarWithPerformance(quality_carIDs);
            if (allHadCar != null && allHadCar.Count > 0)
            {
                selectedCarIDs.Add(allHadCar[allHadCar.Count-1]);
            }
        }
        else
        {
            if (!selectedCarIDs.Contains(raceInfo.selectedCarIDs[0]))
            {
                selectedCarIDs.Add(raceInfo.selectedCarIDs[0]);
            }
        }
        // Runs after the selection is settled, so items are built already marked as selected and
        // the view centers on the page holding the chosen car.
        ShowCarsInfo(tempCars);

        LogManager.Log("selectedCarIDs:" + selectedCarIDs.Count);
        LogManager.Log("carInfos:" + tempCars.Count);
    }
    /// <summary>
     /// 初始化面板中的车辆信息
     /// </summary>
     /// <param name="cars">车辆列表</param>
    private void ShowCarsInfo(List<CarConfigInfo> cars)
    {
        // For an empty list nothing is destroyed or rebuilt, and the previous pages and page count
        // stay as they were.
        if (cars.Count == 0) return;
        // Walking backwards keeps the remaining indexes valid while removing. DestroyImmediate
        // makes childCount and GetChild reflect only the new grids right away, which ChangePage
        // and the final CenterOn rely on.
        for (int i = scrollView.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(scrollView.transform.GetChild(i).gameObject);
        }

        gridCount = 0;

        int targetGridIndex = 0;
        allCar.Clear();
        int itemCount = 1;
        UIGrid grid = null;
        for (int i = 0; i < cars.Count; i++)
        {
            // itemCount starts at 1, so a new grid opens at items 1, 5, 9 and so on. For example,
            // 6 cars give grid "0" with four cars and grid "1" with two.
            if (itemCount % m_ColumnLimit == 1)
            {
                grid = CreateNewGrid(gridPrefab, gridCount, scrollView.transform);

                gridCount++;
                grid.maxPerLine = 4;
                grid.repositionNow = true;

            }
            // The item's name is the car TypeId, which is how ChangeCar and CloseSelectedCarPanel
            // find it later.
            GameObject item = CreateNewItem(itemPrefab, cars[i].TypeId, grid.transform);

            allCar.Add(item);

            UIShowCarInfo showScript = item.GetComponent<UIShowCarInfo>();

            showScript.ShowCarInfo(cars[i], selectedCarIDs.Contains(cars[i].TypeId));
            showScript.ChangeCar = ChangeCar;



            // Records the page of a selected car, and the last match wins; the view is centered on
            // that page below.
            if (selectedCarIDs.Contains(cars[i].TypeId))
            {
                targetGridIndex = gridCount - 1;
            }

            itemCount++;
        }

        //如果当前也中不满4辆车，需要加入修饰item
        if (grid != null && grid.transform.childCount < m_ColumnLimit)
        {
            // Fills the last grid with padding items up to four. For example, a last grid holding
            // two cars gets two padding items.
            for (int i = grid.transform.childCount; i < m_ColumnLimit; i++)
            {
                CreateNewAlphaItem(item_AlphaPrefab, grid.transform);
            }
        }

        if (gridCount <= 0)
        {
            return;
        }

        // The page indicator gets one dot per grid built.
        showPageScript.PageCount = gridCount;
        centerScript.Recenter();
        centerScript.CenterOn(scrollView.transform.GetChild(targetGridIndex).transform);
        // currentPage is taken from the last grid created, and OnCenterChanged overwrites it
        // whenever the centered grid changes.
        currentPage = Convert.ToInt32(grid.name);
    }

    /// <summary>
    /// 切换汽车
    /// </summary>
    /// <param name="carID"></param>
    private void ChangeCar(uint carID, UIToggle toggle)
    {
        // Called by a car item when its toggle flips; toggle.value is the state the user just set.
        LogManager.Log("选择汽车 carID：" + carID + " 选择：" + toggle.value);

        // A car the user does not own cannot be chosen. CostType[0] decides the reply: 5 opens the
        // activity shop, 6 shows a tip naming the level whose ExType is read from CostValue[0],
        // and anything else offers purchase through GoToMainInterface with the carID.
        if (!DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(carID))
        {
            CarConfigInfo carConfig = GetTargetCarConfig(carID);
            if (carConfig.CostType[0] == 5)
            {
                
                ShowUIInfo tempII = new ShowUIInfo();
                tempII.UIName = "UIActivity";
                tempII.pSender = 5; // 5为活动商城 其他需要另修改
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, tempII); 
            }
            else if (carConfig.CostType[0] == 6)
            {
                string tip = Localization.Get("UITIP_NOSENDEDCAR", true);
                tip = tip.Replace("{0}", "[ffe052]" + carConfig.Name + "[-]");
                tip = tip.Replace("{1}", "[ffe052]第" + DataConfigLevel.Singleton().GetLevelInfoByID((uint)carConfig.CostValue[0]).ExType + "关[-]");
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), tip, new string[] { Localization.Get("UITIP_SUBMIT", true) }, null, null, null, true, true));
            }
            else
            {
                SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("UITIP_NOCURRENTCAR", true).Replace("{0}", allCarInfos.Find(p => p.TypeId == carID).Name), new string[] { Localization.Get("COMMON_TOBUY", true) }, null, GoToMainInterface, carID, true, true));
            }

            // Turns the toggle back off, so an unowned car never appears selected.
            toggle.value = false;
            return;
        }

        // Clears every earlier choice and its item's highlight first, which keeps at most one car
        // selected. For example, with car A chosen, tapping car B leaves only B; tapping B again
        // while it is on leaves nothing selected.
        if (selectedCarIDs.Count != 0)
        {
            for (int i = 0; i < selectedCarIDs.Count; i++)
            {
                //找到对应的田的car,还原状态
                GameObject goCar = allCar.Find(p => p.name == selectedCarIDs[i].ToString());
                if (goCar != null)
                {
                    goCar.GetComponent<UIShowCarInfo>().CancelSelected();
                }
            }

            selectedCarIDs.Clear();
        }

        // Because the list was just cleared, an unchecked toggle ends with no selection, and the
        // Remove below finds nothing.
        if (toggle.value == true)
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
        RefreshCarPanel();

        foreach (uint id in selectedCarIDs)
        {
            LogManager.Log("selectedCarIDs:" + id);
        }
    }

    /// <summary>
    /// index 0 is the only button of the purchase tip. vObj is the carID boxed as uint by
    /// ChangeCar, so the unboxing cast needs exactly that type.
    /// </summary>
    private void GoToMainInterface(int index, object vObj)
    {
        LogManager.Log("去主界面购买车辆！");

        if (index == 0)
        {
            uint carID = (uint)vObj;
            ShowUIInfo tempII = new ShowUIInfo();
            tempII.UIName = "UIBuyCarInterface";
            tempII.pSender = (uint)vObj;
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, tempII);
        }
    }

    /// <summary>
    /// 更新载客面板信息
    /// </summary>
    private void RefreshCarPanel()
    {
        // Only the first chosen id is shown. Its config must exist in allCarInfos, because the
        // name is read from the lookup result.
        if (selectedCarIDs.Count >= 1)
        {
            car_1.SetActive(true);
            CarConfigInfo carInfo = allCarInfos.Find(p => p.TypeId == selectedCarIDs[0]);
            car_1.transform.FindChild("Label").GetComponent<UILabel>().text = carInfo.Name;
            // The chip carries the TypeId as its name so CloseSelectedCarPanel can recover which
            // car to drop.
            car_1.name = carInfo.TypeId.ToString();
        }
        else
        {
            car_1.SetActive(false);
        }
    }

    //根据品质获取车辆信息
    private List<CarConfigInfo> GetCarConfigsWithQuality(int quality)
    {
        List<CarConfigInfo> carInfos = new List<CarConfigInfo>();
        if (quality == 0)
        {
            return allCarInfos;
        }
        for (int i = 0; i < allCarInfos.Count; i++)
        {
            if (allCarInfos[i].Quality == quality)
            {
                carInfos.Add(allCarInfos[i]);
            }
        }

        return carInfos;
    }
    /// <summary>
    /// 添加Grid预设
    /// </summary>
    /// <param name="gridPrefab"></param>
    /// <param name="gridIndex"></param>
    /// <param name="parentTrans"></param>
    protected UIGrid CreateNewGrid(UnityEngine.Object gridPrefab, int gridIndex, Transform parentTrans)
    {
        if (gridPrefab == null)
        {
            LogManager.Log("Waring:NO Grid Prefab!");
            return null;
        }

        // The camera ratio is computed once. For example, a 1920×1080 camera gives
        // (1920/1080)/(1280/960) ≈ 1.333.
        if (scale_x == 0)
        {
            Camera camera = GameObject.Find("UICamera_0").camera;
            scale_x = (float)camera.pixelWidth / camera.pixelHeight / (1280f / 960f);
        }

        //克隆预设
        GameObject gridItem = Instantiate(gridPrefab) as GameObject;
        gridItem.name = gridIndex.ToString();
        NGUITools.SetLayer(gridItem, parentTrans.gameObject.layer);
        gridItem.transform.parent = parentTrans;
        gridItem.transform.localScale = Vector3.one;
        // Pages sit side by side, about 2060 × scale_x units apart at a fixed height. With scale_x
        // 1.333, grid 1 is placed at x ≈ 2746.7.
        gridItem.transform.localPosition = new Vector3(scale_x * 2060f * gridIndex, 180, 0);

        return gridItem.GetComponent<UIGrid>();
    }

    /// <summary>
    /// 添加Item
    /// </summary>
    protected GameObject CreateNewItem(UnityEngine.Object itemPrefab, uint itemID, Transform parentTrans)
    {
        if (itemPrefab == null)
        {
            Debug.LogError("Waring:NO Item Prefab!");
            return null;
        }

        GameObject item = (GameObject)(GameObject)Instantiate(itemPrefab);
        item.transform.parent = parentTrans;
        NGUITools.SetLayer(item, parentTrans.gameObject.layer);
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        // Naming by TypeId is what allCar.Find and the chip lookups match against.
        item.name = itemID.ToString();

        return item;
    }

    /// <summary>
    /// 添加AlphaItem修饰
    /// </summary>
    protected GameObject CreateNewAlphaItem(UnityEngine.Object item_AlphaPrefab, Transform parentTrans)
    {

        if (item_AlphaPrefab == null)
        {
            LogManager.Log("Waring:NO Item_Alpha Prefab!");
            return null;
        }

        //克隆预设
        GameObject itemObj = (GameObject)(GameObject)Instantiate(item_AlphaPrefab);
        itemObj.transform.parent = parentTrans;
        NGUITools.SetLayer(itemObj, parentTrans.gameObject.layer);
        itemObj.transform.localPosition = Vector3.zero;
        itemObj.transform.localScale = Vector3.one;
        // The padding item gets a fixed name that is never a car TypeId, so id lookups by name do
        // not match it.
        itemObj.name = "ZAlphaItem";

        return itemObj;
    }

    /// <summary>
    /// 选择完成
    /// </summary>
    /// <param name="button"></param>
    private void OKButtonOnClick(GameObject button)
    {
        // An empty selection only shows a tip and leaves RaceInfo unchanged.
        if (selectedCarIDs.Count == 0)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT", true), Localization.Get("UITIP_NEEDCAR", true), new string[] { Localization.Get("UITIP_SUBMIT", true) }, null, null, null, true, true));
            return;
        }

        // Only slot 0 of RaceInfo.selectedCarIDs is written; any later entries are kept as they
        // are.
        if (raceInfo.selectedCarIDs.Count == 0)
        {
            raceInfo.selectedCarIDs.Add(selectedCarIDs[0]);
        }
        else
        {
            raceInfo.selectedCarIDs[0] = selectedCarIDs[0];
        }

        ShowUIInfo tempII = new ShowUIInfo();
        
		// The next screen depends on the competition type. Other types leave UIName unset, and the
		// event is still sent with raceInfo.
		if(raceInfo.competitionType == zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION){
			tempII.UIName = "UIDailyRewardLevelInterface";
		}else if(raceInfo.competitionType == zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION){
            tempII.UIName = "UIOnlineRaceStartInterface";
        }
        tempII.pSender = raceInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, tempII);
    }




    /// <summary>
    /// Start reads the fields set here, so this must run with a RaceInfo before Start. A null
    /// pSender sets nothing, and a non-RaceInfo sender leaves raceInfo null through the as cast.
    /// </summary>
    public override void ShowUI(object pSender)
    {
        if (pSender != null)
        {
            configCarInstance = DataConfigCar.Singleton();
            allCarInfos = configCarInstance.GetCarConfigsWithQuality(0);

            raceInfo = pSender as RaceInfo;
        }
    }

    /// <summary>
    /// 获取目标Car配置
    /// </summary>
    /// <param name="carID"></param>
    /// <returns></returns>
    private CarConfigInfo GetTargetCarConfig(uint carID)
    {
        // Linear search of the full config list by TypeId; it returns null when no entry matches.
        for (int i = 0; i < allCarInfos.Count; i++)
        {
            if (allCarInfos[i].TypeId == carID)
            {
                return allCarInfos[i];
            }
        }

        return null;

    }


    /// <summary>
    /// 返回按钮
    /// </summary>
    private void OnClickReturn()
    {
        LogManager.Log("返回！");

        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);

        raceInfo.selectedCarIDs.Clear();
        ShowUIInfo tempII = new ShowUIInfo();
        if(raceInfo.competitionType == zenvodor.app.scene.CompetitionType.eBIG_AWARD_COMPETITION){
			tempII.UIName = "UIDailyRewardRacingInterface";
		}else if(raceInfo.competitionType == zenvodor.app.scene.CompetitionType.eONLINE_COMPETITION){
            if (raceInfo.m_RaceModel == zenvodor.app.scene.PvpModel.ePVP_DIAMOND_FOUR_MODEL)
            {
                tempII.UIName = "UIOnlineRaceGradeSelectionDiamondFour";
            }
            else
            {
                tempII.UIName = "UIOnlineRaceGradeSelection";
            }
        }
        tempII.pSender = raceInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, tempII);
    }
}
