/*
 * Draws two centred buttons, DoA above DoB; clicking either has no effect.
 */
using UnityEngine;

public class TestShack : MonoBehaviour
{
	
	void OnGUI ()
	{
	    if(GUI.Button(new Rect(Screen.width/2-40,Screen.height/2-170,80,80), "DoA"))
	    {
	       
	    }
	    if (GUI.Button(new Rect(Screen.width / 2 - 40, Screen.height / 2 - 85, 80, 80), "DoB"))
	    {
	        
	    }
	}
}
