/*
 * Draws two stacked 80-pixel buttons at the top-left; clicking either throws a
 * NullReferenceException with its own message.
 */
using UnityEngine;
using System;

public class TestCrash : MonoBehaviour
{

    void OnGUI()
    {
        if(GUI.Button(new Rect(0, 0, 80, 80), "Test"))
        {
            throw new NullReferenceException("Test1 Null reference exception");
        }
        if (GUI.Button(new Rect(0, 80, 80, 80), "Test"))
        {
            throw new NullReferenceException("Test2 Null reference exception");
        }
    }
}
