/*
 * On Start, destroys every GameObject listed in TargetControl and empties the list.
 */
using Protocol = zenvodor.protocol;
using System.Collections.Generic;
using UnityEngine;

public class UIMainGame_Platform_Control : MonoBehaviour
{
    public List<GameObject> TargetControl;

    void Start()
    {
        for (int i = 0; i < TargetControl.Count; i++)
        {
            GameObject.Destroy(TargetControl[i]);
        }

        TargetControl.Clear();
    }
}
