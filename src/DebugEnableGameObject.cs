/*
 * Logs through LogManager each time this component is enabled or disabled.
 */
using UnityEngine;

public class DebugEnableGameObject : MonoBehaviour {

    void OnEnable()
    {
        LogManager.Log("OnEnable");
    }
    void OnDisable()
    {
        LogManager.Log("OnDisable");
    }
}
