using UnityEngine;

/// <summary>
/// Debug component the race HUD adds to itself when GlobalConst.IsDebugResult is set; it carries
/// no behaviour of its own.
/// </summary>
public class GUI_Debug_CarPhysical : MonoBehaviour
{
}
