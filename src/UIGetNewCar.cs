/*
 * Shows popups announcing a newly obtained car. UIGetNewCar gets a car config through ShowUI,
 * shows its icon and name, and wires its buttons by the car's share flag. The OK handler then
 * picks the next screen from the popup's context, the car's cost types and the current scene.
 * UIGetNewCar_GreenHand always shows car 1001's name, and its OK button leads to the GreenHand
 * over screen.
 */
using zenvodor.app.scene;
using zenvodor.app.unit; 
using UnityEngine;

public class UIGetNewCar :  UIBase
{
	public GameObject ShareButton;
	public GameObject OKButton;
	
	public UITexture Icon;
	public UILabel nameLabel;
	public UILabel introLabel;
	public UILabel shareLabel;

	CarConfigInfo carConfig;

	void OnEnable()
	{
		
	}

	void OnDisable()
	{

	}

	void Start()
	{
		introLabel.text = Localization.Get("CAR_TIPS1");
		
	}

	void Update()
	{
		
	}

	private void ShareButtonOnClick(GameObject pSender)
	{
		// The share payload is a two-element array: the key "car_" plus the TypeId, and the flag
		// true.
		object[] obj = new object[2];
		obj[0] = "car_" + carConfig.TypeId;
		obj[1] = true;
		
		SendEvent(GameEvent.SysEvent.EVENT_SYS_WECHAT_SHARE_LOCA, obj);
	}

	private void OKButtonOnClick(GameObject pSender)
	{
        CarrerClientEle gift_car = DataUserManager.Singleton().GetUserInstance().GetCarrerInfoWithID(DataConfigGame.BuyCar[0]);
        LogManager.Log(gameObject.GetComponent<UIGetNewCar>().m_Property.transform.parent.parent.name);
       
        // Branches are checked in order and the first match wins. The guide branch applies when
        // the property's grandparent is UICareerMapInterface and the career entry is missing or
        // has times == 0. The GreenHand branch leaves this popup shown.
        if (gameObject.GetComponent<UIGetNewCar>().m_Property.transform.parent.parent.name == "UICareerMapInterface" && ( gift_car==null|| (gift_car!=null&&gift_car.times==0)))
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIGetNewCarInterface");
 
            UIGuideManager.Singleton().showGuideById(170);
        }
		else if (carConfig != null && IsRewardCar(carConfig))
		{
		    SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIGetNewCarInterface");
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIShowCarDetailInterface");
		}
        else if (GameSceneManager.Singleton().mCurrentLevel.GetType() == typeof(GameSceneGreenHand))//新手专用
        {
            SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_GreenHand_Over");
        }
		else
		{

			SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIGetNewCarInterface");
		}
        // After whichever branch ran, a user with fewer than two cars is shown the ShowCar2 guide.
        if (DataUserManager.Singleton().GetUserCarPort().GetCarCount() < 2)
        {
            UIGuideManager.Singleton().setCurGuideId((uint)GuideCameraPosSetting.ShowCar2);
            UIGuideManager.Singleton().showGuide();
        }
	}

	/// <summary>
	/// 是否是奖励汽车 即不可以直接购买
	/// </summary>
	private bool IsRewardCar(CarConfigInfo car)
	{
		// True if any CostType entry equals the reward-car value; an empty array gives false.
		for (int i = 0; i < car.CostType.Length; i++)
		{
			if (car.CostType[i] == (uint)CarBuyResource.Car_REWARD_CAR)
			{
				return true;
			}
		}

		return false;
	}


	protected void ShowCar(int index, object vObj)
	{
		LogManager.Log("进入汽车展示！");
		SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIShowCarDetailInterface");
	}

	public override void ShowUI(object pSender)
	{
		carConfig = pSender as CarConfigInfo;
		if (carConfig != null)
		{
            
            Texture tmpTexture = ResourcesManager.Singleton().LoadCarTextureIconInResources(carConfig.Icon.ToString());
            if (tmpTexture != null)
            {
                Icon.mainTexture = tmpTexture;
                Icon.MakePixelPerfect();
            }
            
			nameLabel.text = carConfig.Name;
		}

		// A null config also takes the else branch, so the popup still gets a working confirm
		// button.
		if (carConfig != null && carConfig.IsShare == (uint)DataConfigCar.FuncCarState.CarCanBeShare)//可分享
		{
			OKButton.SetActive(true);
			UIEventListener.Get(OKButton.gameObject).onClick = OKButtonOnClick;
			UIEventListener.Get(ShareButton.gameObject).onClick = ShareButtonOnClick;
			shareLabel.text = Localization.Get("TXT_22");
		}
		else
		{
			OKButton.SetActive(false);
			shareLabel.text = Localization.Get("UITIP_SUBMIT");
			// For non-shareable cars the share button alone confirms, labelled as submit, while
			// the OK button is hidden.
			UIEventListener.Get(ShareButton.gameObject).onClick = OKButtonOnClick;
		}
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.Achievement_Gain);
	}
}

/// <summary>
/// 只有展示汽车的，没有分享的，新手专用
/// </summary>
public class UIGetNewCar_GreenHand : UIBase
{
    public GameObject OKButton;

    public UITexture Icon;
    public UILabel nameLabel;
    public UILabel introLabel;

    CarConfigInfo carConfig;

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    void Start()
    {
        introLabel.text = Localization.Get("CAR_TIPS1");
        UIEventListener.Get(OKButton.gameObject).onClick = OKButtonOnClick;
    }

    void Update()
    {

    }

    private void OKButtonOnClick(GameObject pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIMainGame_GreenHand_Over");
    }


    protected void ShowCar(int index, object vObj)
    {
        LogManager.Log("进入汽车展示！");
        SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIShowCarDetailInterface");
    }

    public override void ShowUI(object pSender)
    {
        // pSender is ignored; the name always comes from car config 1001.
        nameLabel.text = DataConfigCar.Singleton().getCarConfigInfo(1001).Name;
        SoundManager.Singleton().m_SoundEffect.Play(SoundID.Achievement_Gain);
    }
}
