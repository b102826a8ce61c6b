/*
 * Runs the relay-race screen where the player fills three car slots before starting. ShowUI fills
 * the shared carIDs list either from a RaceInfo sender or, when there is none, from PlayerPrefs,
 * falling back to three cars from UICarPort when fewer than three are saved. RefreshCarPanel then
 * draws the slots. Each slot button opens the car-selection UI with a RaceInfo whose
 * selectedCarIDs refers to this same list. Start works only with three cars: it saves them under
 * the key "CarIDs", tagged with the user ID, and opens the start interface with the list.
 */
using System.Collections.Generic;
using UnityEngine;

using zenvodor.app.scene;
using zenvodor.protocol;
using System;
using System.Linq;

public class UIRelayRaceControl : UIBase
{
    public UIButton button_1;
    public UIButton button_2;
    public UIButton button_3;
    public UIButton startGame;
    public UILabel introLabel;

    /// <summary>
    /// Working list of chosen car IDs, shared by reference with raceInfo.selectedCarIDs once a slot
    /// has been clicked.
    /// </summary>
    List<uint> carIDs;
    DataConfigCar configCarInstance;
    DataUserInfo userInfo;
    RaceInfo raceInfo;

    private List<ClientCompetitionEle> m_ServerRelayInfo;
    


    void Start()
    {
        UIEventListener.Get(button_1.gameObject).onClick = OpenSelectCarInterface;
        UIEventListener.Get(button_2.gameObject).onClick = OpenSelectCarInterface;
        UIEventListener.Get(button_3.gameObject).onClick = OpenSelectCarInterface;
        UIEventListener.Get(startGame.gameObject).onClick = StartGameButtonOnClick;
        SetTitle("赛车选择");
        showGuide();

    }
    /// <summary>
    /// Checks the three relay guide bits in order and, for the first one not yet set, sets it and
    /// shows its guide; only one guide step is shown per Start.
    /// </summary>
    void showGuide()
    {
        if ((UIGuideManager.GUIDE_Relay_1 & UIGuideManager.GuideFlag) == 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Relay_1);
            UIGuideManager.Singleton().setCurGuideId(1011u);
            UIGuideManager.Singleton().showGuide();
            return;
        }

        if ((UIGuideManager.GUIDE_Relay_2 & UIGuideManager.GuideFlag) == 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Relay_2);
            UIGuideManager.Singleton().setCurGuideId(1021u);
            UIGuideManager.Singleton().showGuide();
            return;
        }

        if ((UIGuideManager.GUIDE_Relay_3 & UIGuideManager.GuideFlag) == 0)
        {
            UIGuideManager.Singleton().setGuideFlag(UIGuideManager.GUIDE_Relay_3);
            UIGuideManager.Singleton().setCurGuideId(1031u);
            UIGuideManager.Singleton().showGuide();
            return;
        }
    }
    

    void Update()
    {

    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        // The user info and car config singletons are fetched once and cached for later calls.
        if (userInfo == null)
        {
            userInfo = DataUserManager.Singleton().GetUserInfo();
        }

        if (configCarInstance == null)
        {
            configCarInstance = DataConfigCar.Singleton();
        }

        if (pSender == null)
        {
            // Saved IDs count only when they belong to the current user; a partial or missing save
            // is replaced by three cars from UICarPort's performance lookup.
            carIDs = GetSavedCarIDs();
            if(carIDs.Count < 3)
            {
				carIDs = UICarPort.Singleton().GetCarWithPerformance(3);
			}
        }
        else
        {
            // A non-null sender is read as a RaceInfo, and its selectedCarIDs list becomes the
            // working list.
            raceInfo = pSender as RaceInfo;
            carIDs = raceInfo.selectedCarIDs;
        }

        RefreshCarPanel();
    }

    /// <summary>
    /// Fills slots from left to right, e.g. two IDs fill slots 1 and 2 and leave slot 3 empty with
    /// the label "已拥有 2/3"; a count above three matches no branch, so only the label changes.
    /// </summary>
    void RefreshCarPanel()
    {
        if (carIDs.Count == 0)
        {
            FreshButton(button_1.gameObject, null, false);
            FreshButton(button_2.gameObject, null, false);
            FreshButton(button_3.gameObject, null, false);
        }
        else if (carIDs.Count == 1)
        {
            FreshButton(button_1.gameObject, configCarInstance.getCarConfigInfo(carIDs[0]), true);
            FreshButton(button_2.gameObject, null, false);
            FreshButton(button_3.gameObject, null, false);
        }
        else if (carIDs.Count == 2)
        {
            FreshButton(button_1.gameObject, configCarInstance.getCarConfigInfo(carIDs[0]), true);
            FreshButton(button_2.gameObject, configCarInstance.getCarConfigInfo(carIDs[1]), true);
            FreshButton(button_3.gameObject, null, false);
        }
        else if (carIDs.Count == 3)
        {
            FreshButton(button_1.gameObject, configCarInstance.getCarConfigInfo(carIDs[0]), true);
            FreshButton(button_2.gameObject, configCarInstance.getCarConfigInfo(carIDs[1]), true);
            FreshButton(button_3.gameObject, configCarInstance.getCarConfigInfo(carIDs[2]), true);
        }

        introLabel.text = "已拥有 " + carIDs.Count + "/3";
    }

    /// <summary>
    /// Panel_1 is the empty-slot view and Panel_2 the car view; when isShow is true, carInfo must
    /// not be null.
    /// </summary>
    void FreshButton(GameObject button, CarConfigInfo carInfo, bool isShow)
    {
        GameObject panel_1 = button.transform.FindChild("Panel_1").gameObject;
        GameObject panel_2 = button.transform.FindChild("Panel_2").gameObject;

        if (isShow)
        {
            panel_1.SetActive(false);
            panel_2.SetActive(true);

            panel_2.transform.FindChild("CarNameLabel").GetComponent<UILabel>().text = carInfo.Name;
            panel_2.transform.FindChild("LevelLabel").GetComponent<UILabel>().text = GetQuality(carInfo.Quality);

            Texture texTemp = ResourcesManager.Singleton().LoadCarTextureIconInResources(carInfo.Icon);
            UITexture uiTexture = panel_2.GetComponentInChildren<UITexture>();

            // If the car's icon does not load, the texture named "default" is used instead.
            if (texTemp != null)
            {
                uiTexture.mainTexture = texTemp;
                uiTexture.MakePixelPerfect();
            }
            else
            {
                texTemp = ResourcesManager.Singleton().LoadCarTextureIconInResources("default");
                uiTexture.mainTexture = texTemp;
                uiTexture.MakePixelPerfect();
            }
        }
        else
        {
            panel_1.SetActive(true);
            panel_2.SetActive(false);
        }
    }

    void StartGameButtonOnClick(object arg)
    {
        LogManager.Log("开始游戏！");
        // With fewer than three cars a tip is shown and nothing is saved or opened.
        if (carIDs.Count < 3)
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, new UITipShowInfo(Localization.Get("UITIP_HINT"),
                Localization.Get("RACE_RELAY_NOENOUGHCAR"),
                new string[] { Localization.Get("UITIP_SUBMIT") }
                , null, null, null, true, true));
            return;
        }

        // Saves before opening the start interface, so the next ShowUI without a sender restores
        // this selection.
        SaveCarIDs();

        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.UIName = "UIRelayRacingStartInterface";
        showInfo.pSender = carIDs;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
    }

    /// <summary>
    /// Maps quality 1 to 6 onto the grades C, B, A, S, SS and SSS; any other value gives an empty
    /// string.
    /// </summary>
    string GetQuality(int quality)
    {
        string strQuality = string.Empty;

        switch (quality)
        {
            case 1:
                strQuality = "C级";
                break;
            case 2:
                strQuality = "B级";
                break;
            case 3:
                strQuality = "A级";
                break;
            case 4:
                strQuality = "S级";
                break;
            case 5:
                strQuality = "SS级";
                break;
            case 6:
                strQuality = "SSS级";
                break;
            default:
                break;
        }

        return strQuality;
    }

    void OpenSelectCarInterface(GameObject button)
    {
        // A RaceInfo is created on the first click and reused afterwards, with relay type and
        // carQuality set to 0.
        if (raceInfo == null)
        {
            raceInfo = new RaceInfo();
            raceInfo.competitionType = CompetitionType.eRELAY_COMPETITION;
            raceInfo.carQuality = 0;
        }
        raceInfo.selectedCarIDs = carIDs;

        ShowUIInfo showInfo = new ShowUIInfo();
        showInfo.UIName = "UIRelayRaceSelectionCar";
        showInfo.pSender = raceInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showInfo);
    }

    /// <summary>
    /// Writes "userID,car1,car2,...", e.g. user 42 with cars 7, 8 and 9 gives "42,7,8,9"; the old
    /// key is deleted first.
    /// </summary>
    void SaveCarIDs()
    {
        string carIDString = userInfo.ID.ToString() + ",";
        for (int i = 0; i < carIDs.Count; i++)
        {
            carIDString += carIDs[i].ToString();
            if (i != carIDs.Count - 1)
            {
                carIDString += ",";
            }
        }
        LogManager.Log("carIDString:" + carIDString);

        PlayerPrefs.DeleteKey("CarIDs");
        PlayerPrefs.SetString("CarIDs", carIDString);
    }



    /// <summary>
    /// Reverses SaveCarIDs: the first token must equal the current user ID, otherwise an empty list
    /// is returned. For example, "42,7,8,9" gives [7,8,9] for user 42 and [] for user 43, and empty
    /// tokens are skipped.
    /// </summary>
    List<uint> GetSavedCarIDs()
    {
        List<uint> carIDs = new List<uint>();

        string carIDString = PlayerPrefs.GetString("CarIDs");
        string[] ids = null;
        if(!string.IsNullOrEmpty(carIDString))
        {
            ids = carIDString.Split(',');
        }

        if (ids != null && ids.Length != 0)
        {
            for (int i = 0; i < ids.Length; i++)
            {
                if (i == 0 && uint.Parse(ids[i]) != userInfo.ID)
                {
                    return carIDs;
                }

                if (!string.IsNullOrEmpty(ids[i]))
                {
                    if (i != 0)
                        carIDs.Add(uint.Parse(ids[i]));
                }
            }
        }

        return carIDs;
    }

   /// <summary>
   /// Hides the screen named "UIRelayRaceInterface" rather than using this object's name.
   /// </summary>
   void OnClickReturn()
    {
        LogManager.Log("返回！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIRelayRaceInterface");
    }
}
