/*
 * Fills one parking slot in the car challenge view with the occupying player's name and portrait,
 * and with the fast-button cost when one is given. ShowRacingInfo uses the playerGlobalData that
 * FriendsDataManager returns when it has any; otherwise it shows localized default text. While the
 * slot is enabled, OnHandlePlayerInfo redraws it when player data for the stored m_CharIdx
 * arrives. The slot index, slot id and element are kept on the object.
 */
using UnityEngine;
using zenvodor.app.scene;
using static zenvodor.protocol.ss2c;
using static zenvodor.protocol.c2ss;
using static GameEvent;

public class UIShowParkingItemInfo : Controller
{
    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnEnable()
    {
        base.RegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, new RegistFunction(this.OnHandlePlayerInfo));
       
    }

    private void OnDisable()
    {
        base.UnRegistEvent(GameEvent.EventFriend.EVENT_PLAYER_UPDATE, new RegistFunction(this.OnHandlePlayerInfo));
    }

    public void ShowRacingInfo(int index, CarChallengeInfoEle ele, uint SlotID, uint fastCost)
    {
        if (fastCost > 0u)
        {
            this.m_fastBtnLabel.text = string.Format(Localization.Get("UICarChallenge9"), fastCost);
        }
        else
        {
            // A zero cost hides the button label's parent object instead of showing a price.
            this.m_fastBtnLabel.parent.gameObject.SetActive(false);
        }
        this.m_Index = index;
        this.mEle = ele;
        this.m_SlotID = SlotID;
        if (ele != null)
        {
            // A char_id of 0 shows CAR_CHALLENGE_0 and also stops ShowPlayerInfo from opening
            // anything. Any other id starts with UICarChallenge10 put into the CAR_CHALLENGE_1
            // format.
            if (ele.char_id == 0u)
            {
                this.m_NameLabel.text = Localization.Get("CAR_CHALLENGE_0");
            }
            else
            {
                this.m_NameLabel.text = string.Format(Localization.Get("CAR_CHALLENGE_1"), Localization.Get("UICarChallenge10"));
            }
            this.m_CharIdx = ele.char_id;
            // Data already held replaces that text at once; if there is none, the slot shows it
            // until an EVENT_PLAYER_UPDATE for this char_id arrives while enabled.
            playerGlobalData playerData = FriendsDataManager.Instance.GetPlayerGlobalData(ele.char_id);
            if (playerData != null)
            {
           
                Texture2D pic = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(playerData.pic_id);
                if (pic != null)
                {
                    this.m_Texture.mainTextureUnconvertedMaterial = pic;
                }
                if (!string.IsNullOrEmpty(playerData.name))
                {
                    this.m_NameLabel.text =  string.Format(Localization.Get("CAR_CHALLENGE_1"), playerData.name);
                }
                else
                {
                    this.m_NameLabel.text = Localization.Get("CAR_CHALLENGE_0");
                }
            } 
        }
        else
        {
            this.m_NameLabel.text = Localization.Get("CAR_CHALLENGE_0");
        }
    }

    private object OnHandlePlayerInfo(object pSender)
    {
        playerGlobalData playerData = pSender as playerGlobalData;
        // Updates for other players, or a payload that is not playerGlobalData, are ignored.
        if (playerData == null || playerData.char_id != this.m_CharIdx)
        {
            return null;
        }
        Texture2D pic = LoadingPortraitToLocation.Singleton().LoadingPictureByUserIdWithReturn(playerData.pic_id);
        if (pic != null)
        {
            this.m_Texture.mainTextureUnconvertedMaterial = pic;
        }
        if (!string.IsNullOrEmpty(playerData.name))
        {
            // This path writes the name with an NGUI colour code prefix instead of the
            // CAR_CHALLENGE_1 format, and an empty name falls back to UICarChallenge11.
            this.m_NameLabel.text = "[75C8FD]" + playerData.name;
        }
        else
        {
            this.m_NameLabel.text = Localization.Get("UICarChallenge11");
        }
        return null;
    }

    

    private void ShowPlayerInfo(GameObject arg)
    {
        // No player details are opened for a char_id of 0.
        if (this.m_CharIdx == 0u)
        {
            return;
        }
        LogManager.Log("显示玩家信息！");
        UIPlayerShowInfo uiplayerShowInfo = new UIPlayerShowInfo();
        uiplayerShowInfo.char_id = this.m_CharIdx;
        ShowUIInfo showUIInfo = new ShowUIInfo();
        showUIInfo.UIName = "UIPlayerDetailInfo";
        showUIInfo.pSender = uiplayerShowInfo;
        base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
    }

    public UILabel m_NameLabel;

    public UITexture m_Texture;

    public UILabel m_fastBtnLabel;

    private int m_Index;

    [HideInInspector]
    public uint m_CharIdx;

    [HideInInspector]
    public uint m_SlotID;

    public CarChallengeInfoEle mEle;
}
