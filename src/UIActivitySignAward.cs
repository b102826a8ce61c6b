/*
 * One slot of the sign-in grid. InitInfo stores the day's config, picks which reward to show and
 * toggles the VIP double badge. Finished swaps the signed mark with the count label.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;

//签到物品
public class UIActivitySignAward : UIAwardItem
{
	public UISprite isSign;
	public LoginRewardConfigInfo m_config;
	public RewardElemInfo reward_info = null;
	
	//VIP礼包
	public GameObject doubleFlag;
	public UILabel txtVip;
	
	void Start()
	{
	}

	void Update()
	{
	}
	
	
	public void InitInfo(LoginRewardConfigInfo config)
	{	
		m_config = config;
		reward_info = m_config.reward;
		
		// A car reward the user already owns is replaced by rewardChange, and the sign panel
		// passes that replacement to the reward popup.
		if(m_config.reward.isCar)
		{
			bool isOwn = DataUserManager.Singleton().GetUserCarPort().GetIsOwnCar(config.reward.id);
    		if(isOwn)
			{
				reward_info = m_config.rewardChange;
			}
		}
		
		ShowInfo(reward_info);
		
		if(m_config.VipRewardLv > 0)
		{
			doubleFlag.SetActive(true);
			txtVip.text = string.Format(Localization.Get("UIActivity_46"),m_config.VipRewardLv);
		}
		else
		{
			doubleFlag.SetActive(false);
		}
	}
	
	public void Finished(bool bo)
	{
		isSign.gameObject.SetActive(bo);
		m_txtCount.gameObject.SetActive(!bo);
	}

}
