using UnityEngine;

/// <summary>
/// The gold picked up in the race. Shown only in the races that have gold to pick up (gold race
/// and gold garage).
/// </summary>
public class UIMainGame_Component_Gold : MonoBehaviour
{
	public UILabel mGoldLabel;

	public void InitWithComponent(uint MainType, uint SubType)
	{
		bool IsShow = MainType == (uint)GameMainType.MainType_2_Gold || MainType == (uint)GameMainType.MainType_14_Material;
		gameObject.SetActive(IsShow);
		SetGold(0);
	}

	public void SetGold(uint Gold)
	{
		if (mGoldLabel != null)
		{
			mGoldLabel.text = Gold.ToString();
		}
	}
}
