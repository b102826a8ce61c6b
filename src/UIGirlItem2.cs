/*
 * One card in the girl list. ShowInfo prefers the owned girl's config for her current level over
 * the one passed in. It sets the lock state and which of the three buttons shows, fills the icon,
 * labels and exp bar, and plays an unlock effect for newly unlocked girls. OnClick activates an
 * owned but inactive girl, asks the manager to check an unowned locked one, or otherwise opens
 * UIGirlInfoPanel with the model ID. List updates refresh the card only when the first element's
 * ID matches its config.
 */
using UnityEngine;

public class UIGirlItem2 : Controller
{
	private void Start()
	{
	}

	private void OnEnable()
	{
		base.RegistEvent(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_LIST, new RegistFunction(this.OnHandleReceiveGirlList));
	}

	private void OnDisable()
	{
		base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_LIST, new RegistFunction(this.OnHandleReceiveGirlList));
	}

	public void ShowInfo(ModelConfigInfo config)
	{
		if (config != null)
		{
			this.m_info = CarGirlDataManager.Singleton().GetGirlInfo(config.MainID);
		}
		bool flag = false;
		this.m_config = ((this.m_info == null) ? config : this.m_info.m_Config);
		if (this.m_config != null)
		{
			this.m_UnlockConfig = DataConfigModel.Singleton().GetModelConfigInfo(this.m_config.UnlockModelID);
		}
		// Owned girls are locked only while inactive, showing the activation button and the needed
		// reward. Unowned girls with an unlock copy are open once HadPlayedEle is true for that
		// copy and star value and no unlock model config exists; otherwise they get the disabled
		// button and a gray icon. Unowned girls without an unlock copy keep the previous m_isLock.
		if (this.m_info != null)
		{
			this.m_isLock = false;
			if (this.m_info.isActive)
			{
				this.SetButton(0u);
				this.m_activatyObj.SetActive(false);
			}
			else
			{
				this.m_isLock = true;
				this.SetButton(1u);
				this.m_activatyObj.SetActive(true);
				RewardShowInfo rewardShowInfo = AwardHandle.GetRewardShowInfo(this.m_config.activeInfo);
				this.m_txtActivaty.text = Localization.Get("GIRL_13", true) + rewardShowInfo.Name;
			}
		}
		else if (this.m_config != null && this.m_config.UnlockCopyID != 0u)
		{
			bool flag2 = DataUserManager.Singleton().GetUserInstance().HadPlayedEle(this.m_config.UnlockCopyID, this.m_config.UnlockCopyIDStar);
			if (this.m_config != null && this.m_UnlockConfig == null && flag2)
			{
				this.m_isLock = false;
				this.SetButton(0u);
			}
			else
			{
				this.m_isLock = true;
				flag = true;
				this.SetButton(2u);
			}
		}
		if (this.m_config != null)
		{
			this.id = this.m_config.ID;
			this.m_icon.mainTexture = ResourcesManager.Singleton().LoadIconGirlTexture(this.m_config.Icon, true);
			this.m_icon.m_IsGray = flag;
			this.m_txtName.text = this.m_config.Name;
			this.m_txtLv.text = "LV" + this.m_config.Level.ToString();
			this.m_txtIntro.text = this.m_config.Intro2;
			ModelConfigInfo modelConfigInfo = DataConfigModel.Singleton().GetModelConfigInfo(this.m_config.NextModelID);
			if (modelConfigInfo != null)
			{
				// Bar fill is exp over the next level's LevelupValue, e.g. 30 of 120 gives 0.25;
				// at max level the bar is full.
				this.RateSlider.value = (float)((this.m_info == null) ? 0 : this.m_info.m_Elem.exp) / (float)modelConfigInfo.LevelupValue;
			}
			else
			{
				this.RateSlider.value = 1f;
			}
		}
		this.m_lock.gameObject.SetActive(this.m_isLock);
		// Invoke runs OpenLock 0.3 seconds later by its name as a string, so renaming OpenLock
		// breaks the call.
		bool newUnlockGirl = CarGirlDataManager.Singleton().GetNewUnlockGirl(this.id, true);
		if (newUnlockGirl)
		{
			base.Invoke("OpenLock", 0.3f);
		}
	}

	private void SetButton(uint state)
	{
		// The states match BTN_STATE_UP, BTN_STATE_ENABLE and BTN_STATE_UNABEL; each of them
		// leaves exactly one button active, and any other value changes nothing.
		switch (state)
		{
		case 0u:
			this.m_btnUp.gameObject.SetActive(true);
			this.m_btnEnable.gameObject.SetActive(false);
			this.m_btnUnabel.gameObject.SetActive(false);
			break;
		case 1u:
			this.m_btnUp.gameObject.SetActive(false);
			this.m_btnEnable.gameObject.SetActive(true);
			this.m_btnUnabel.gameObject.SetActive(false);
			break;
		case 2u:
			this.m_btnUp.gameObject.SetActive(false);
			this.m_btnEnable.gameObject.SetActive(false);
			this.m_btnUnabel.gameObject.SetActive(true);
			break;
		}
	}

	public void OnClick()
	{
		if (this.m_isLock)
		{
			string empty = string.Empty;
			if (this.m_info != null)
			{
				this.OnClickActivation();
			}
			else
			{
				CarGirlDataManager.Singleton().CheckGirl(this.m_config);
			}
		}
		else
		{
			ShowUIInfo showUIInfo = new ShowUIInfo();
			showUIInfo.UIName = "UIGirlInfoPanel";
			// id is the config's ID set by ShowInfo, which UIGirlInfoPanel's ShowUI reads as a
			// uint model ID.
			showUIInfo.pSender = this.id;
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
		}
	}

	public void OnClickActivation()
	{
		CarGirlDataManager.Singleton().ReqActivationGirl(this.id, true, true);
	}

	public void OpenLock()
	{
		EffectHelper.play(this.unlockEffect);
		SoundManager.Singleton().m_SoundEffect.Play(SoundID.Sound_Unlock, -1f);
	}

	private object OnHandleReceiveGirlList(object pSender)
	{
		if (this.m_config == null)
		{
			return null;
		}
		zenvodor.protocol.ss2c.NotifyCarGirlList notifyCarGirlList = pSender as zenvodor.protocol.ss2c.NotifyCarGirlList;
		if (notifyCarGirlList == null || notifyCarGirlList.elems[0] == null)
		{
			return null;
		}
		if (notifyCarGirlList.elems[0].ID != this.m_config.ID)
		{
			return null;
		}
		DataGirlInfo girlInfo = CarGirlDataManager.Singleton().GetGirlInfo(this.m_config.MainID);
		if (girlInfo != null)
		{
			this.ShowInfo(girlInfo.m_Config);
		}
		return null;
	}

	public UISprite m_base;

	public UITexture m_icon;

	public UISprite m_lock;

	public UILabel m_txtName;

	public UILabel m_txtLv;

	public UILabel m_txtIntro;

	public UILabel m_txtActivaty;

	public GameObject m_activatyObj;

	public UIButton m_btnUp;

	public UIButton m_btnEnable;

	public UIButton m_btnUnabel;

	public UISlider RateSlider;

	public GameObject unlockEffect;

	private const uint BTN_STATE_UP = 0u;

	private const uint BTN_STATE_ENABLE = 1u;

	private const uint BTN_STATE_UNABEL = 2u;

	private uint id;

	private bool m_isLock;

	private DataGirlInfo m_info;

	private ModelConfigInfo m_config;

	private ModelConfigInfo m_UnlockConfig;
}
