/*
 * Shows an integer as a row of digit labels that spin random digits, then settle one at a time
 * every SpaceTime seconds before the callback is invoked. SetLabelNumber builds one label per
 * digit and starts play; Update spins the labels that are still running and stops the next one
 * whenever the timer passes the interval.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Tool_Scroll_Label : MonoBehaviour
{
    public GameObject ScrollLabelPerfab;
    public int LabelSpace = 50;

    RegistFunction m_CallBack;
    List<UILabel> mScrollList = new List<UILabel>();
    List<int> mScrollNumber = new List<int>();

    float m_SpaceTime;
    float m_SpaceTimer;
    bool m_IsPlay;
    int CurrentStopIndex;

    public void SetLabelNumber(int Value, float SpaceTime, RegistFunction CallBack)
    {
        m_SpaceTime = SpaceTime;
        m_CallBack = CallBack;
        CurrentStopIndex = 0;
        for (int i = 0; i < mScrollList.Count; i++)
        {
            if (mScrollList[i] != null)
            {
                Destroy(mScrollList[i].gameObject);
            }
        }
        mScrollList.Clear();
        mScrollNumber.Clear();
        // Labels made by an earlier call are destroyed before the lists are cleared.
        StartScroll();

        // Digits are split off from the least significant end; for 305, label 0 gets 5 at x = 0,
        // label 1 gets 0 at x = 50 and label 2 gets 3 at x = 100.
        int tmpLength = GetNumberBit(Value);
        for (int i = 0; i < tmpLength; i++)
        {
            InitNewChild(i, Value % 10);
            Value /= 10;
        }
    }

    void StartScroll()
    {
        m_IsPlay = true;
    }

    void Update()
    {
        if (!m_IsPlay)
        {
            return;
        }
        // The timer is not reset by SetLabelNumber, so time left over from an earlier run counts
        // toward the first stop.
        m_SpaceTimer += Time.deltaTime;
        if (m_SpaceTimer > m_SpaceTime)
        {
            m_SpaceTimer = 0;
            StopCurrentLabel();
        }
        UpdateScroll();
    }

    void UpdateScroll()
    {
        for (int i = CurrentStopIndex; i < mScrollList.Count; i++)
        {
            // Random.Range with int bounds excludes the upper one, so spinning labels show 0 to 9;
            // settled labels, those below CurrentStopIndex, are left alone.
            mScrollList[i].text = Random.Range(0, 10).ToString();
        }
    }

    void StopCurrentLabel()
    {
        // Labels settle in list order, so the least significant digit stops first.
        mScrollList[CurrentStopIndex].text = mScrollNumber[CurrentStopIndex].ToString();
        CurrentStopIndex++;
        if (CurrentStopIndex >= mScrollList.Count)
        {
            m_IsPlay = false;
            // The callback runs once, with null, after the last label settles, and Update then
            // stops.
            m_CallBack(null);
            return;
        }
    }

    int GetNumberBit(int Value)
    {
        // Counts digits by repeated division; 305 takes two divisions and gives 3, and any value
        // up to 9, including 0 and negatives, gives 1.
        int mBit = 1;
        while (Value > 9)
        {
            Value /= 10;
            mBit++;
        }
        return mBit;
    }

    void InitNewChild(int Pos, int Number)
    {
        UILabel tmpLabel = (Instantiate(ScrollLabelPerfab) as GameObject).GetComponent<UILabel>();
        OtherTool.FixTransformParent(transform, tmpLabel.transform);
        tmpLabel.transform.localPosition = new Vector3(Pos * LabelSpace, 0, 0);
        mScrollList.Add(tmpLabel);
        mScrollNumber.Add(Number);
    }
}
