using UnityEngine;

/// <summary>
/// The lap panel of the race HUD; the lap numbers are written by the HUD's own labels.
/// </summary>
public class UIMainGame_Component_Lap : MonoBehaviour
{
	public UILabel mLapLabel;
}
