/*
 * Shows two rune gift entries for activity 24. Awake sets the id and runs Init, then Start sets
 * the tip text and fills both items from the activity config's goods.
 */
using UnityEngine;
using static zenvodor.protocol.ss2c;

//此小界面由符文礼包组成
public class UIActivityRuneGift : UIActivityBase 
{
	[HideInInspector]
	public UILabel txt_tip;
	
	[HideInInspector]
	public UIRuneGiftItem mItemA;
	[HideInInspector]
	public UIRuneGiftItem mItemB;
	
	void Awake()
	{
		act_id = 24u;
		Init();
	}
	
	// Use this for initialization
	void Start() 
	{
	
		txt_tip.text = Localization.Get("UIActivity_90");
		
		ActivityConfigInfo actInfo = DataConfigActivity.Singleton().GetActivityConfigInfo(24u);
		
		if(actInfo != null)
		{
			// Goods needs at least two entries.
			mItemA.InitWithConfig(actInfo.Goods[0],false);
			mItemB.InitWithConfig(actInfo.Goods[1],false);
		}
	}
}
