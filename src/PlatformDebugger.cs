/*
 * Writes third-party debug strings to LogManager with a ThirdPartyLog: prefix.
 */
using UnityEngine;

public class PlatformDebugger : MonoBehaviour
{
	void Start()
	{
	}

	void U3DThirdPartyCommunicate_DebugLog(string arg)
	{  
		LogManager.Log("ThirdPartyLog:" + arg);
	}
}
