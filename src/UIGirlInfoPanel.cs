/*
 * Detail panel for one girl model. ShowUI takes the model ID and loads its config and the owned
 * girl's data; Start then fills labels, buttons and the progress bar through ShowInfo, so ShowUI
 * must run before Start. While enabled, the panel listens for girl list updates, selection changes
 * and new-girl unlocks. A list update reloads the config for the girl's current level and redraws
 * the panel. On a level gain it can play a voice and an effect, and it slides the bar from the old
 * exp to the new one. The new-girl popup opens only after both the unlock event and the end of a
 * bar slide have arrived, in either order.
 */
using System;
using UnityEngine;

public class UIGirlInfoPanel : UIBase
{
	private void Start()
	{
		this.m_txtRemainTime.gameObject.SetActive(false);
		this.m_txt1.text = Localization.Get("GIRL_9", true);
		this.m_btnCurrent.GetComponentInChildren<UILabel>().text = Localization.Get("GIRL_10", true);
		this.m_btnUp.GetComponentInChildren<UILabel>().text = Localization.Get("GIRL_11", true);
		base.SetTitle(Localization.Get("GIRL_4", true));
		this.ShowInfo();
		// Progress is exp over the next level's LevelupValue; with no next level the bar stays
		// full, as ShowInfo set it.
		this.RateSlider.value = ((this.m_nextConfig == null) ? 1f : (this.newSlider / (float)this.m_nextConfig.LevelupValue));
		this.RateSlider.changeFinish = new UIProgressBar.ChangeFinishFunction(this.SliderChangeFinish);
		if (DataConfigGame.Girl_intoPlaySound)
		{
			ModelSpeakConfigInfo randomInfo = DataConfigModelSpeak.Singleton().GetRandomInfo(2);
			if (randomInfo != null)
			{
				SoundManager.Singleton().m_SoundGirls.Play(randomInfo.File, -1f);
			}
		}
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
		base.InitButtonMessage(base.transform);
		base.RegistEvent(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_LIST, new RegistFunction(this.OnHandleReceiveGirlList));
		base.RegistEvent(GameEvent.EventGirl.SELECT_GIRL, new RegistFunction(this.OnHandleSelectGirl));
		base.RegistEvent(GameEvent.EventGirl.OPEN_NEW_GIRL, new RegistFunction(this.OnHandleOpenNewGirl));
	}

	private void OnDisable()
	{
		base.UnRegistEvent(GameEvent.WebEvent.kMSGIDX_CAR_GIRL_LIST, new RegistFunction(this.OnHandleReceiveGirlList));
		base.UnRegistEvent(GameEvent.EventGirl.SELECT_GIRL, new RegistFunction(this.OnHandleSelectGirl));
		base.UnRegistEvent(GameEvent.EventGirl.OPEN_NEW_GIRL, new RegistFunction(this.OnHandleOpenNewGirl));
	}

	public override void ShowUI(object pSender)
	{
		if (pSender is uint)
		{
			this.modelID = (uint)pSender;
			this.m_curConfig = DataConfigModel.Singleton().GetModelConfigInfo(this.modelID);
			// The girl data is looked up by MainID, which all levels of the same girl share, while
			// modelID names one level's config.
			this.m_info = CarGirlDataManager.Singleton().GetGirlInfo(this.m_curConfig.MainID);
		}
	}

	private void ShowInfo()
	{
		if (this.m_curConfig != null)
		{
			this.ShowTime();
			this.m_icon.mainTexture = ResourcesManager.Singleton().LoadIconGirlTexture(this.m_curConfig.Icon, true);
			this.m_txtName.text = this.m_curConfig.Name;
			this.m_txtLv.text = "LV" + this.m_curConfig.Level.ToString();
			// Each "#" in the intro becomes spacing plus an NGUI color tag; here the tag ends the
			// color, while the next level's text switches to f3b100.
			this.m_txtCurLvIntro.text = Localization.Get("GIRL_7", true) + this.m_curConfig.Intro.Replace("#", "    [-]");
			this.m_nextConfig = DataConfigModel.Singleton().GetModelConfigInfo(this.m_curConfig.NextModelID);
		}
		if (this.m_nextConfig != null)
		{
			this.m_btnUp.gameObject.SetActive(true);
			this.m_btnMaxLv.gameObject.SetActive(false);
			this.m_txtNextLvIntro.gameObject.SetActive(true);
			this.m_txtNextLvIntro.text = Localization.Get("GIRL_8", true) + this.m_nextConfig.Intro.Replace("#", "    [f3b100]");
			// The previous exp becomes the slide start for OnHandleReceiveGirlList; a girl not yet
			// owned counts as 0 exp.
			this.oldSlider = this.newSlider;
			this.newSlider = (float)((this.m_info == null) ? 0 : this.m_info.m_Elem.exp);
			// Shows the exp still needed, e.g. LevelupValue 100 and exp 35 show 65.
			this.m_txtUpNeed.text = (this.m_nextConfig.LevelupValue - (uint)this.newSlider).ToString();
		}
		else
		{
			this.m_btnUp.gameObject.SetActive(false);
			this.m_btnMaxLv.gameObject.SetActive(true);
			this.m_btnMaxLv.GetComponentInChildren<UILabel>().text = Localization.Get("GIRL_12", true);
			this.m_txtNextLvIntro.gameObject.SetActive(false);
			this.m_txtNextLvIntro.text = string.Empty;
			this.m_txtUpNeed.text = "0";
			this.RateSlider.value = 1f;
		}
		this.ShowSelectGirl();
	}

	private void ShowSelectGirl()
	{
		// Exactly one of the two current-girl buttons is visible, chosen by whether this girl's
		// MainID is the selected one.
		bool flag = this.m_curConfig.MainID == CarGirlDataManager.Singleton().m_selMainID;
		this.m_btnCurrent.gameObject.SetActive(!flag);
		this.m_btnCurrent2.gameObject.SetActive(flag);
	}

	private void ShowTime()
	{
	}

	private void OnClickReturn()
	{
		base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIGirlInfoPanel");
	}

	public void OnClickSetCurrent()
	{
		CarGirlDataManager.Singleton().ReqSelectCarGirl(this.m_curConfig.ID, true);
	}

	public void OnClickUp()
	{
		if (this.m_curConfig == null)
		{
			LogManager.LogError("DataConfigModel error, id = " + this.modelID);
			return;
		}
		// Item upgrades open UIGirlSendRose unless the player lacks enough and owns none of the
		// item, in which case a tip offers a relay through OnGoRelay; attribute upgrades are
		// requested at once with a count of 0.
		if (this.m_curConfig.upInfo.isItem)
		{
			if (!AwardHandle.IsEnough(this.m_curConfig.upInfo))
			{
				DataItemInfo itemInfo = ItemDataManager.Instance.GetItemInfo((int)this.m_curConfig.LevelupID);
				int hasItemCount = ItemDataManager.Instance.GetHasItemCount(this.m_nextConfig.LevelupID);
				int num = Mathf.Min((int)this.m_nextConfig.LevelupValue, hasItemCount);
				if (hasItemCount == 0)
				{
					string content = Localization.Get("GIRL_1", true);
					TipManager.Instance.ShowTip(content, new UITipShowInfo.TipButtonClickCallBack(this.OnGoRelay), new string[]
					{
						Localization.Get("GIRL_2", true)
					}, null);
					return;
				}
			}
			ShowUIInfo showUIInfo = new ShowUIInfo();
			showUIInfo.UIName = "UIGirlSendRose";
			showUIInfo.pSender = this.m_curConfig;
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
		}
		else if (this.m_curConfig.upInfo.isAttr)
		{
			CarGirlDataManager.Singleton().ReqUpLvGirl(this.m_curConfig.ID, 0, true);
		}
	}

	private void OnGoRelay(int index, object vObj)
	{
		// Index 0 is the tip's only button.
		if (index == 0)
		{
			CarGirlDataManager.Singleton().CanGoRelay(true);
		}
	}

	private object OnHandleReceiveGirlList(object pSender)
	{
		if (this.m_curConfig != null)
		{
			// The level before the refresh decides whether the level-up voice and effect play.
			int num = (int)this.m_curConfig.Level;
			DataGirlInfo girlInfo = CarGirlDataManager.Singleton().GetGirlInfo(this.m_curConfig.MainID);
			if (girlInfo != null)
			{
				// The manager's config for the girl's current level replaces the one this panel
				// was opened with.
				this.m_curConfig = girlInfo.m_Config;
			}
			this.ShowInfo();
			if (num < (long)((ulong)this.m_curConfig.Level))
			{
				ModelSpeakConfigInfo randomInfo = DataConfigModelSpeak.Singleton().GetRandomInfo(3);
				if (randomInfo != null)
				{
					SoundManager.Singleton().m_SoundGirls.Play(randomInfo.File, -1f);
				}
				EffectHelper.play(this.m_eff);
			}
			if (this.m_nextConfig != null)
			{
				// Levels gained, never negative, passed as SlideTo's last argument.
				uint duration = (uint)Math.Max(0, (int)this.m_curConfig.Level - num);
				// When exp did not rise, as after a reset on level-up, the bar starts from 0; e.g.
				// old 20, new 50 and LevelupValue 100 slide from 0.2 to 0.5 with magnitude 1/0.3,
				// about 3.33, and the magnitude is 10 when start and end match.
				float value = ((this.newSlider <= this.oldSlider) ? 0f : this.oldSlider) / (float)this.m_nextConfig.LevelupValue;
				float num2 = this.newSlider / (float)this.m_nextConfig.LevelupValue;
				float magnitude = ((num2 - value == 0f) ? 10f : (1f / (num2 - value)));
				this.RateSlider.SlideTo(value, num2, magnitude, duration);
			}
			else
			{
				this.RateSlider.SlideTo(1f, 1f);
			}
		}
		return null;
	}

	private object OnHandleSelectGirl(object pSender)
	{
		this.ShowSelectGirl();
		return null;
	}

	private object OnHandleOpenNewGirl(object pSender)
	{
		this.isNewGirlMsg = true;
		this.newGirlID = (uint)pSender;
		this.OpenNewGirl();
		return null;
	}

	private void SliderChangeFinish()
	{
		this.isChangeFinish = true;
		this.OpenNewGirl();
	}

	/// <summary>
	/// Both flags are reset before the popup is shown, so one unlock opens it only once.
	/// </summary>
	private void OpenNewGirl()
	{
		if (this.isNewGirlMsg && this.isChangeFinish)
		{
			this.isNewGirlMsg = false;
			this.isChangeFinish = false;
			ShowUIInfo showUIInfo = new ShowUIInfo();
			showUIInfo.UIName = "UINewGirlOpen";
			showUIInfo.pSender = this.newGirlID;
			base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
		}
	}

	public UILabel m_txt1;

	public UITexture m_icon;

	public GameObject m_eff;

	public UILabel m_txtName;

	public UILabel m_txtRemainTime;

	public UILabel m_txtCurLvIntro;

	public UILabel m_txtCurLvValue;

	public UILabel m_txtNextLvIntro;

	public UILabel m_txtNextLvValue;

	public UILabel m_txtLv;

	public UILabel m_txtUpNeed;

	public UIButton m_btnCurrent;

	public UIButton m_btnCurrent2;

	public UIButton m_btnUp;

	public UIButton m_btnMaxLv;

	public UIProgressBar RateSlider;

	private DataGirlInfo m_info;

	private ModelConfigInfo m_curConfig;

	private ModelConfigInfo m_nextConfig;

	private uint modelID;

	private bool updateTime;

	private float oldSlider;

	private float newSlider;

	private bool isChangeFinish;

	private bool isNewGirlMsg;

	private uint newGirlID;
}
