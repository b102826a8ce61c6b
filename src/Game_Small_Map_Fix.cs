/*
 * Switches this camera's clear flags to Nothing 10 seconds after start, and after each pause or
 * resume sets SolidColor for 1.5 seconds before switching back to Nothing.
 */
using UnityEngine;

public class Game_Small_Map_Fix : MonoBehaviour 
{
    // Use this for initialization
	void Start () 
    {
        Invoke("SetCullFalg", 10);
    }

    Camera mCurrentCamera;

    /// <summary>
    /// Looks up the Camera component once and caches it; the getter returns null if there is none.
    /// </summary>
    Camera GetCamera()
    {
        if (mCurrentCamera == null)
        {
            mCurrentCamera = gameObject.GetComponent<Camera>();
        }
        return mCurrentCamera;
    }

    void SetCullFalg()
    {
        if (GetCamera() != null)
        {
            GetCamera().clearFlags = CameraClearFlags.Nothing;
        }
    }

    /// <summary>
    /// Unity calls this on both pause and resume, and IsPause is not checked, so either one
    /// restarts the 1.5 second SolidColor period.
    /// </summary>
    void OnApplicationPause(bool IsPause)
    {

        if (GetCamera() != null)
        {
            GetCamera().clearFlags = CameraClearFlags.SolidColor;
            Invoke("SetCullFalg", 1.5f);
        }
        return;

    }
}
