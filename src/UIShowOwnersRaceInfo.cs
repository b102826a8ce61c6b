/*
 * Shows the unlock car and reward of one level, and whether the user owns that car, which switches
 * between modify and buy layouts. It then listens for the first-place ranking list and for name
 * arrivals to fill the first-place label. Clicking that label opens the detail view of the
 * first-place player.
 */
using UnityEngine;

/// <summary>
/// 显示玩家自己最好奖励的相关信息
/// </summary>
public class  UIShowOwnersRaceInfo :Controller
{

    public UILabel m_CarNameLabel;
    public UILabel m_RewardLabel;
    public UILabel m_RaceButtonLabel;
    public UILabel m_FirstLabel;
    public GameObject m_BgSprite_1;
    public GameObject m_BgSprite_2;
    public UIButton m_ModifyButton;
    public UIButton m_RaceButton;
	public GameObject m_NoHaveLabel;
    public UITexture m_CarTexture;
    public UISprite m_BGSprite;
    /// <summary>
    /// Unlock car of the level shown; the modify button and the ranking lookup use it.
    /// </summary>
    private uint m_CarID = 0;

    /// <summary>
    /// Char id of the first-place player, where 0 means none is known yet.
    /// </summary>
    private uint m_CharIDx =0;


    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {


        base.RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_BIG_AWARD_RANK_FRIST, OnHandleRankFirstList);
        base.RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL,OnHandleNameInfo);
    }

   

    void OnDisable(){
        base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_BIG_AWARD_RANK_FRIST, OnHandleRankFirstList);
        base.UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_RECEIVED_NAME_FROM_PORTAL, OnHandleNameInfo);
    }

    /// <summary>
    /// 显示车辆信息和最好奖励信息
    /// </summary>
    /// <param name="item"></param>
    /// <param name="info"></param>
    /// <param name="hadCar"></param>
    public void ShowRacingInfo(zenvodor.app.scene.ClientCompetitionEle item, LevelDataInfo info, bool hadCar)
    {
        if (item == null){

            LogManager.Log("当前关卡的服务端数据为空！");
            return;
        }

        if (info == null)
        {
            LogManager.Log("本地的关卡数据为空！");
            return;
        }

        // m_CarID is set only after both null checks pass; an early return leaves the previous
        // value in place.
        m_CarID = info.Unlock_CarsID;

        CarConfigInfo carInfo = DataConfigCar.Singleton().getCarConfigInfo(info.Unlock_CarsID);

        m_CarNameLabel.text = carInfo.Name;

        Texture carTex = ResourcesManager.Singleton().LoadCarTextureIconInResources(carInfo.Icon);
        if (carTex != null)
        {
            m_CarTexture.mainTexture = carTex;
            m_CarTexture.MakePixelPerfect();
        }

        // The modify handler is attached only in the owned layout. The unowned layout grays the
        // car and lowers opacity to about 0.39 for the background and 0.86 for the car texture.
        if (hadCar)
        {
            m_ModifyButton.gameObject.SetActive(true);
            m_NoHaveLabel.SetActive(false);
            m_RaceButtonLabel.text = "参赛";
            m_BgSprite_1.SetActive(false);
            m_BgSprite_2.SetActive(true);
            UIEventListener.Get(m_ModifyButton.gameObject).onClick = OnClickModifyCarButton; 
        }
        else
        {
            m_ModifyButton.gameObject.SetActive(false);
            m_NoHaveLabel.SetActive(true);
            m_RaceButtonLabel.text = "买车";
            m_CarTexture.m_IsGray = true;
            m_BgSprite_1.SetActive(true);
            m_BgSprite_2.SetActive(false);
            m_BGSprite.alpha = 100 / 255f;
            m_CarTexture.alpha = 220 / 255f;
        }

        // Values of 100000 and above are shown divided by 10000 with a unit suffix. For example,
        // 150000 gives "15" and 123456 gives "12.3456"; 99999 is shown as it is.
        if (info.RewardResource_Value[0] >= 100000)
        {
            m_RewardLabel.text = ((float)info.RewardResource_Value[0]/10000f).ToString() + "万";
        }
        else
        {
            m_RewardLabel.text = info.RewardResource_Value[0].ToString();
        }

    }
    private void OnClickModifyCarButton(GameObject arg)
    {
        

        ShowUIInfo tempII = new ShowUIInfo();
        tempII.UIName = "UIUpdateCarInterface";
        tempII.pSender = UICarPort.Singleton().GetPortWithCarID(m_CarID).m_CarParmmeter;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, tempII);
    }

    private object OnHandleRankFirstList(object pSender)
    {
        zenvodor.protocol.ss2c.RepBigAwardRankFristList info = pSender as zenvodor.protocol.ss2c.RepBigAwardRankFristList;
        // Lists for other competition types are ignored.
        if (info.instance_type != zenvodor.app.scene.CompetitionType.eCAR_MASTER_COMPETITION)
        {
            return null;
        }

        // The car id is turned into an index into elems. For example, m_CarID 1003 gives index 2.
        // An id below 1001, including 0 before ShowRacingInfo has run, gives a negative index and
        // the "no entrant" text.
        int tempIndex = (int)m_CarID - 1001;

        // An element of 0 is treated as no first-place player.
        if (tempIndex >= 0 && tempIndex <= (info.elems.Length -1) && info.elems[tempIndex] != 0)
        {
            m_CharIDx = info.elems[tempIndex];
            m_FirstLabel.text = DataConfigPlayer.Singleton().GetPlayerName(m_CharIDx);
            UIEventListener.Get(m_FirstLabel.gameObject).onClick = ShowPlayerInfo; 
        }
        else
        {
            m_FirstLabel.text = "未有人参赛";
        }
        return null;
    }


    private object OnHandleNameInfo(object pSender)
    {
        // Nothing to refresh until the ranking list has supplied a player.
        if (m_CharIDx == 0)
        {
            return null;
        }
        m_FirstLabel.text = DataConfigPlayer.Singleton().GetPlayerName(m_CharIDx);
        return null;
    }

    private void ShowPlayerInfo(GameObject arg)
    {
        // The label stays clickable only after a player was found; this guard covers the time
        // before that.
        if (m_CharIDx == 0)
        {
            return;
        }
        LogManager.Log("显示玩家信息！");
        UIPlayerShowInfo playerInfo = new UIPlayerShowInfo();
        playerInfo.car_id =  m_CarID;
        playerInfo.char_id = m_CharIDx;
        ShowUIInfo tempII = new ShowUIInfo();
        tempII.UIName = "UIPlayerDetailInfo";
        tempII.pSender = playerInfo;
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, tempII);

    }


   
}
