/*
 * Dialog for choosing how many items to give for a girl's item upgrade. ShowUI caps the count at
 * the owned amount and starts it at the lesser of the owned amount and the remaining exp.
 * OnClickSend requests the upgrade with that count, closes the dialog and can play a voice.
 */
using UnityEngine;

public class UIGirlSendRose : UIBase
{
	private void Start()
	{
	}

	public override void ShowUI(object pSender)
	{
		this.m_config = (ModelConfigInfo)pSender;
		if (this.m_config != null)
		{
			ModelConfigInfo modelConfigInfo = DataConfigModel.Singleton().GetModelConfigInfo(this.m_config.NextModelID);
			DataItemInfo itemInfo = ItemDataManager.Instance.GetItemInfo((int)this.m_config.LevelupID);
			this.m_maxNum = (int)itemInfo.elem.amount;
			DataGirlInfo girlInfo = CarGirlDataManager.Singleton().GetGirlInfo(this.m_config.MainID);
			// e.g. LevelupValue 100, exp 80 and 30 owned items give a starting count of 20.
			int num = (int)((girlInfo == null) ? modelConfigInfo.LevelupValue : (modelConfigInfo.LevelupValue - girlInfo.m_Elem.exp));
			int num2 = Mathf.Min((int)itemInfo.elem.amount, num);
			this.m_num = num2;
			this.SetNum(num2);
		}
	}

	/// <summary>
	/// Clamping applies only to the shown text; m_num itself is not changed here.
	/// </summary>
	private void SetNum(int num)
	{
		if (num > this.m_maxNum)
		{
			num = this.m_maxNum;
		}
		if (num < 0)
		{
			num = 0;
		}
		this.m_numLabel.text = num.ToString();
	}

	public void OnClickPlus()
	{
		if (this.m_num < this.m_maxNum)
		{
			this.m_num++;
		}
		this.SetNum(this.m_num);
	}

	public void OnClickMinus()
	{
		// The minus button stops at 1.
		if (this.m_num > 1)
		{
			this.m_num--;
		}
		this.SetNum(this.m_num);
	}

	public void OnClickSend()
	{
		if (this.m_config != null)
		{
			CarGirlDataManager.Singleton().ReqUpLvGirl(this.m_config.ID, this.m_num, true);
		}
		this.OnClickClose();
		ModelSpeakConfigInfo randomInfo = DataConfigModelSpeak.Singleton().GetRandomInfo(3);
		if (randomInfo != null)
		{
			SoundManager.Singleton().m_SoundGirls.Play(randomInfo.File, -1f);
		}
	}

	public void OnClickClose()
	{
		base.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIGirlSendRose");
	}

	public UILabel m_numLabel;

	private ModelConfigInfo m_config;

	private int m_maxNum;

	private int m_num = 1;
}
