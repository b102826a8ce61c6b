/*
 * Calls the native monitor function from the ywMonitor library, only on Android, and logs the
 * boolean it returns.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class U3DMonitor : MonoBehaviour {
    [DllImport("ywMonitor", CallingConvention = CallingConvention.Cdecl)]
    static extern bool monitor();

	// Use this for initialization
	public static void InitMonitor()
    {
		if (Application.platform == RuntimePlatform.Android) {
			Init ();
		}
	}

    private static void Init()
    {
		Debug.Log("InitMonitor:"+monitor());
	}
}
