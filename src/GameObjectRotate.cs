/*
 * Spins the object about its local Y axis at RotateSpeed degrees per second, zeroing X and Z.
 */
using UnityEngine;

public class GameObjectRotate : MonoBehaviour
{
    public float RotateSpeed;
    Transform cacheTransform;
    void Awake()
    {
        cacheTransform = transform;
    }
	void Update()
    {
        cacheTransform.localEulerAngles = new Vector3(0, (cacheTransform.localEulerAngles.y + RotateSpeed * Time.deltaTime) % 360, 0);
    }
}
