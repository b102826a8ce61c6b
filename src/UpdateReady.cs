using UnityEngine;

/// <summary>
/// Marker component the car attributes panel (UIUpdateCarAttributesPanel.pUpdateReady) is wired to
/// in the prefab; the code reads nothing from it.
/// </summary>
public class UpdateReady : MonoBehaviour
{
}
