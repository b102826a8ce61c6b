using System.Collections.Generic;
using UnityEngine;
using zenvodor.app.scene;

/// <summary>
/// Start screen of the relay race, opened by UIRelayRaceControl's start button (and by the pause
/// menu's restart) with the three chosen car IDs. It shows the relay level (Instance.xml MainType 4)
/// and the cars in the order they drive, and starts the race: the three cars go into the level as
/// the player's cars (GameSceneMainRelay switches from one to the next).
/// </summary>
public class UIRelayRacingStartInterface : UIRaceStartBase
{
    public UILabel m_RaceNameLabel;
    public UILabel m_CarsLabel;
    public UIButton startButton;

    protected override void Start()
    {
        UIEventListener.Get(startButton.gameObject).onClick = StartGameButtonOnClick;
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        carIDs = pSender as List<uint>;
        if (carIDs == null)
        {
            carIDs = new List<uint>();
        }
        List<LevelDataInfo> vLevels = DataConfigLevel.Singleton().GetTargetRaceInfo(CompetitionType.eRELAY_COMPETITION);
        currentLevelData = vLevels.Count > 0 ? vLevels[0] : null;
        m_RacingID = currentLevelData == null ? 0 : currentLevelData.ID;
        m_RaceNameLabel.text = currentLevelData == null ? string.Empty : currentLevelData.Name;

        string vCars = string.Empty;
        for (int i = 0; i < carIDs.Count; i++)
        {
            CarConfigInfo vCar = DataConfigCar.Singleton().getCarConfigInfo(carIDs[i]);
            vCars += (i == 0 ? string.Empty : " | ") + (vCar == null ? carIDs[i].ToString() : vCar.Name);
        }
        m_CarsLabel.text = vCars;
        startButton.SetEnable(true);
    }

    void StartGameButtonOnClick(GameObject button)
    {
        if (currentLevelData == null)
        {
            return;
        }
        ReqTransferScene();
        startButton.SetEnable(false);
    }

    /// <summary>
    /// The level as UIRaceStartBase builds it for the first car, with the second and third cars
    /// added behind it on the same start slot.
    /// </summary>
    protected override DataLevelSendInfo GetLevelSendInfo()
    {
        DataLevelSendInfo vLevelInfo = base.GetLevelSendInfo();
        if (vLevelInfo == null)
        {
            return null;
        }
        DataLevelCarSendInfo vFirst = vLevelInfo.mMainCharacterInfo[0];
        for (int i = 1; i < carIDs.Count; i++)
        {
            DataLevelCarSendInfo vCar = new DataLevelCarSendInfo();
            vCar.CarID = carIDs[i];
            vCar.UnitInfo = userManager.GetUserCarPort().GetCarDataWithCarID(carIDs[i]);
            vCar.ModelID = vFirst.ModelID;
            vCar.UserID = vFirst.UserID;
            vCar.PictureId = vFirst.PictureId;
            vCar.CharacterLevel = vFirst.CharacterLevel;
            vCar.ControlLevel = vFirst.ControlLevel;
            vCar.DriveLevel = vFirst.DriveLevel;
            vCar.DriftLevel = vFirst.DriftLevel;
            vCar.No2Level_2 = vFirst.No2Level_2;
            vCar.No2Level_3 = vFirst.No2Level_3;
            vCar.FleetSkill = vFirst.FleetSkill;
            vCar.mRuneList = vFirst.mRuneList;
            vCar.Pos = vFirst.Pos;
            vLevelInfo.mMainCharacterInfo.Add(vCar);
        }
        return vLevelInfo;
    }
}
