/*
 * Shows a level as star icons: up to four normal stars, or five for a main unit, with any level
 * above that shown as purple stars. Empty star outlines appear only for main units, capped by
 * maxStar. Awake and SetLevel both reset the display to zero, and SetLevel then draws the new
 * level.
 */
using static zenvodor.protocol.ss2c;
using UnityEngine;

public class UIUpdateCarItemStar : MonoBehaviour
{
    public UISprite[] mStarList;
    public UISprite[] mEmptyStarList;
    public UISprite[] mPupleStarList;
    private bool IsInit = false;

    //是否主要部件
    private bool m_isMainUnit = false;
    private int m_maxStar;

    void Awake()
    {
        Init();
    }

    public void SetLevel(uint Level, bool isMainUnit = false, int maxStar = 10)
    {
        m_isMainUnit = isMainUnit;
        m_maxStar = maxStar;
        Init();
        SetStarShow(Level);
    }

    void Init()
    {
        IsInit = true;

        SetStarShow(0);
    }

    /// <summary>
    /// 设置星级显示
    /// </summary>
    void SetStarShow(uint ShowCount)
    {
        uint normalCount = 4;
        if (m_isMainUnit)
        {
            normalCount = 5;
        }
        for (int i = 0; i < mStarList.Length; i++)
        {
            if (ShowCount > i && i < normalCount)
            {
                mStarList[i].gameObject.SetActive(true);
            }
            else
            {
                mStarList[i].gameObject.SetActive(false);
            }
        }

        // E.g. a main unit at level 7 shows five normal stars and two purple stars; a level below
        // normalCount gives a negative count and no purple stars.
        int newShowCount = (int)ShowCount - (int)normalCount;
        for (int i = 0; i < mPupleStarList.Length; i++)
        {
            if (newShowCount > i)
            {
                mPupleStarList[i].gameObject.SetActive(true);
            }
            else
            {
                mPupleStarList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < mEmptyStarList.Length; i++)
        {
            // Empty outlines appear only at indices below both normalCount and m_maxStar, and only
            // for main units.
            if (normalCount > i)
            {
                if (m_isMainUnit && i < m_maxStar)
                {
                    mEmptyStarList[i].gameObject.SetActive(true);
                }
                else
                {
                    mEmptyStarList[i].gameObject.SetActive(false);
                }
            }
            else
            {
                mEmptyStarList[i].gameObject.SetActive(false);
            }
        }
    }
}
