/*
 * Builds a 3D number by instantiating one digit prefab per decimal digit, spacing them leftward
 * from the first child. When the list holds more than ten prefabs, prefab 10 is appended after the
 * last digit, and the row is then recentred on this transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePropsFont_3D : MonoBehaviour //道具立体显示
{
    public GameObject[] mNumPrefabList;
    Transform InitNode;
    public float NumberSpace; // 两个数字之间的间隔
    public void InitWithNumber(int Number)
    {
        InitNode = transform.GetChild(0);
        float ShowDistance = 0f;
        // mNumPrefabList is indexed by digit value, so entries 0 to 9 must be digit prefabs; 250
        // gives [2,5,0], placed at -1, -2 and -3 NumberSpace from the start node.
        int[] mNumberArray = GetNumberArray(Number);
        for (int i = 0; i < mNumberArray.Length; ++i)
        {
            GameObject o = (GameObject.Instantiate(mNumPrefabList[mNumberArray[i]]) as GameObject);
            OtherTool.FixTransformParent(transform, o.transform);
            o.transform.localPosition = InitNode.localPosition - Vector3.right * (i + 1) * NumberSpace;

            ShowDistance = o.transform.localPosition.x;
        }

        if (mNumPrefabList.Length > 10)
        {
            GameObject o = (GameObject.Instantiate(mNumPrefabList[10]) as GameObject);
            OtherTool.FixTransformParent(transform, o.transform);
            o.transform.localPosition = InitNode.localPosition - Vector3.right * (mNumberArray.Length + 1) * NumberSpace;
            ShowDistance = o.transform.localPosition.x;
        }
        transform.localPosition = new Vector3((ShowDistance + InitNode.localPosition.x) / 2f, transform.localPosition.y, 0f);
    }

    int[] GetNumberArray(int Number)
    {
        List<int> NumberList = new List<int>();
        // Zero or negative numbers give an empty array, so no digits are created.
        while (Number > 0)
        {
            NumberList.Add(Number % 10);
            Number = Number / 10;
        }
        NumberList.Reverse();
        return NumberList.ToArray();
    }
}
