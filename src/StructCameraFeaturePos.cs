/*
 * Serializable inspector data: camera positions, a look target, and a wait time.
 */
using UnityEngine;

[System.Serializable]
public class StructCameraFeaturePos
{
    public Transform[] CameraPos;
    public Transform LookPos;
    public float WaitTime;
    [HideInInspector]
    public float WaitTimer;
}
