/*
 * Draws an iTween path in the editor through child transforms named DrawString followed by 0, 1, 2
 * and so on. The search stops at the first missing number or after 99 children.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game_Draw_Itween_Line : MonoBehaviour 
{
    public string DrawString;
    List<Transform> tmpList = new List<Transform>();

    void Init()
    {
        for (int i = 0; i < 99; i++)
        {
            Transform tmpTransform = transform.FindChild(DrawString + i);
            if (tmpTransform == null)
            {
                break;
            }
            tmpList.Add(tmpTransform);
        }
    }

    void OnDrawGizmos()
    {
        // The list is cleared before each draw, so it is rebuilt every time and picks up children
        // that were added or renamed.
        tmpList.Clear();
        if (tmpList.Count <= 0)
        {
            Init();
        }
        if (tmpList.Count <= 0)
        {
            return;
        }
        iTween.DrawPath(tmpList.ToArray());
    }
}
