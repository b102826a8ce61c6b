using UnityEngine;

/// <summary>
/// The car's HP bar (fill = HP / MaxHP) with the HP as a number.
/// </summary>
public class UIMainGame_Component_HP : MonoBehaviour
{
	public UISprite mHPBar;
	public UILabel mHPLabel;

	public void SetHP(float HP, float MaxHP)
	{
		if (mHPBar != null)
		{
			mHPBar.fillAmount = MaxHP > 0 ? Mathf.Clamp01(HP / MaxHP) : 0;
		}
		if (mHPLabel != null)
		{
			mHPLabel.text = ((int)Mathf.Max(HP, 0)).ToString();
		}
	}
}
