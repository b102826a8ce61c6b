/*
 * Fills one row of a big league race list from a competition element, its level config and its car
 * config, and keeps that element so the challenge button can pass it on. ShowRacingInfo must run
 * before OnBtnClicked, which sends the stored element as the sender when asking for the big league
 * start interface to be shown.
 */
using UnityEngine;
using zenvodor.app.scene;

public class UIBigLeagueRacingItem : Controller
{
    public UILabel m_mapNameLabel;//赛事地图名字
    public UILabel m_mapLabel;//地图联系，可以忽略
    public UILabel m_CarNameLabel;//车辆名称
    public UILabel m_Label;//冠军的奖励称号
    public UILabel m_RewardLabel;//奖励奔驰的值

    public UILabel m_timeLastLabel;//剩余
    public UILabel m_btnLabel;//按键文字

    public UIButton m_btn;//按键

    public UITexture m_BgTexture;//赛车图标的贴图

    private int m_Index;//当前赛事的Index

    private ClientCompetitionEle competitionInfo;//当前的赛事信息

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {

    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
    //按下挑战的反应
    public void OnBtnClicked()
    {
        LogManager.Log("挑战赛事");

        ShowUIInfo showinfo = new ShowUIInfo();
        showinfo.UIName = "UIBigLeagueRacingStartInterface";
        showinfo.pSender = competitionInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showinfo);

    }

    //显示赛事信息
    public void ShowRacingInfo(ClientCompetitionEle item, int raceIndex)
    {
        // Stored before the level lookup, so even when the method returns early, a later click
        // still sends this element.
        competitionInfo = item;

        //地图信息
        LevelDataInfo levelDataInfo = DataConfigLevel.Singleton().GetLevelInfoByID(item.scene_id);

        if (levelDataInfo == null)
        {
            LogManager.Log("本地的关卡数据为空！");
            // Returning here leaves every label and the texture showing whatever they held before.
            return;
        }

        //车型信息
        CarConfigInfo carInfo = DataConfigCar.Singleton().getCarConfigInfo(item.param_1);
        m_Index = raceIndex;

        m_mapNameLabel.text = DataConfigScene.Singleton().GetTargetSceneName(levelDataInfo.MapPrefab);//地图名称
        m_CarNameLabel.text = carInfo.Name;

        Texture tex = ResourcesManager.Singleton().LoadCarTextureIconInResources(carInfo.Icon);
        // With no texture loaded, the previous texture stays in place.
        if (tex!=null)
        {
            m_BgTexture.mainTexture = tex;
            m_BgTexture.MakePixelPerfect();
        }
        m_timeLastLabel.text = Localization.Get("RACE_CONTROL_1", true) + item.times;
        // param_2 is divided by 100, so 250 shows as 2.5 followed by the RACE_RESULT_4 text; zero
        // or negative shows the RACE_CONTROL_2 text instead.
        float tempReward=(float)item.param_2 / 100f;
        m_RewardLabel.text = tempReward <= 0 ? Localization.Get("RACE_CONTROL_2", true) : tempReward.ToString()+Localization.Get("RACE_RESULT_4", true);
    }
}
