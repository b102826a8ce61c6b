/*
 * Spins the object about its local Z axis, lowering the angle by RotateSpeed degrees per second
 * and zeroing X and Y.
 */
using UnityEngine;

public class GameObjectRotate_Z : MonoBehaviour {
    public float RotateSpeed;
    Transform cacheTransform;
    void Awake()
    {
        cacheTransform = transform;
    }
    void Update()
    {
        cacheTransform.localEulerAngles = new Vector3(0,0, (cacheTransform.localEulerAngles.z - RotateSpeed * Time.deltaTime) % 360);
    }
}
