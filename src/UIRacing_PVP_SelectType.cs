/*
 * MonoBehaviour whose Start method does nothing.
 */
using UnityEngine;

public class UIRacing_PVP_SelectType : MonoBehaviour {

	void Start () {
	
	}
}
