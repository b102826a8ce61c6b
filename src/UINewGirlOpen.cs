/*
 * Popup for a newly opened girl. ShowUI stores the model ID and config, and Start shows the icon
 * and plays the gain sound, so ShowUI must run first for the icon to appear.
 */
using UnityEngine;

public class UINewGirlOpen : UIBase
{
	private void Start()
	{
		this.ShowInfo();
		SoundManager.Singleton().m_SoundEffect.Play(SoundID.Achievement_Gain, -1f);
		// The OK and share buttons get click handlers only when the "iOSHK" platform config
		// enables sharing.
		if (DataConfigAppPlatform.Singleton().GetConfigInfoWithName("iOSHK").EnableShare)
		{
			UIEventListener.Get(this.OKButton.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickCheck);
			UIEventListener.Get(this.ShareButton.gameObject).onClick = new UIEventListener.VoidDelegate(this.ShareButtonOnClick);
			this.shareLabel.text = Localization.Get("TXT_22", true);
		}
	}

	public override void ShowUI(object pSender)
	{
		if (pSender is uint)
		{
			this.id = (uint)pSender;
			this.m_config = DataConfigModel.Singleton().GetModelConfigInfo(this.id);
		}
	}

	private void ShowInfo()
	{
		if (this.m_config != null)
		{
			this.m_icon.mainTexture = ResourcesManager.Singleton().LoadIconGirlTexture(this.m_config.Icon, true);
		}
	}

	private void ShareButtonOnClick(GameObject pSender)
	{
		object[] pSender2 = new object[]
		{
			"girl",
			true
		};
		// The share event carries "girl" and true as its arguments.
		base.SendEvent(GameEvent.SysEvent.EVENT_SYS_WECHAT_SHARE_LOCA, pSender2);
	}

	public void OnClickCheck(GameObject pSender)
	{
		ShowUIInfo showUIInfo = new ShowUIInfo();
		// OK opens UIGirl with the stored model ID.
		showUIInfo.UIName = "UIGirl";
		showUIInfo.pSender = this.id;
		base.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, showUIInfo);
	}

	public GameObject ShareButton;

	public GameObject OKButton;

	public UILabel shareLabel;

	public UITexture m_icon;

	private uint id;

	private ModelConfigInfo m_config;
}
