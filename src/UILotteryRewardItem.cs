/*
 * Fills one reward slot with an icon and a count from a lottery config. It shows either the main
 * reward or the extra reward, and Sort exposes the stored reward's type as a number.
 */
using UnityEngine;

public class UILotteryRewardItem : MonoBehaviour {

    public UILabel m_countTxt;
    public UITexture m_icon;
    LotteryConfigInfo2 config;

    private void Start()
    {
        
    }
    public void ShowInfo(LotteryConfigInfo2 info,bool isCreateCar)
    {
        if (info == null)
        {
            return;
        }
        config = info;
        RewardShowInfo rewardInfo;
        // A car reward shows its extra reward and first extra value unless the caller asks for the
        // car itself; every other case shows the main reward and its first value.
        if(config.LotReward.type == (RewardType)RewardType.CAR && !isCreateCar)
        {
            rewardInfo = AwardHandle.GetRewardShowInfo(config.LotExReward);
            m_countTxt.text = AwardTool.ChangeValue(config.Ex_ValueArr[0] , 0);
        }else
        {
            
            rewardInfo = AwardHandle.GetRewardShowInfo(config.LotReward);
            m_countTxt.text = AwardTool.ChangeValue(config.ValueArr[0] , 0);
        }
        
        if(rewardInfo != null)
        {
            m_icon.mainTexture = rewardInfo.texture;
            m_icon.MakePixelPerfect();
        }
    }

    public uint Sort
    {
        get
        {
            // The enum is cast through int to uint; 0 is returned while no config has been shown
            // yet.
            if(config != null)
            return (uint)(int)config.LotReward.type;
            return 0;
        }
    }
	
}
