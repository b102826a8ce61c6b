/*
 * Draws a five-point radar chart of a car's attributes. Awake fixes each vertex's full-scale
 * position, and setCarInfo fills each label and places each point scaled by its attribute percent.
 * showGraph then stretches and rotates one line sprite between each pair of neighboring points to
 * close the pentagon, and setVisible fades the chart with the child alpha tween. m_labelList,
 * m_pointList and m_lineList must each hold five entries in vertex order.
 */
using System.Collections.Generic;
using UnityEngine;

//飚车玩家属性图√
public class UICarAttGraphView : MonoBehaviour
{
    public UILabel[] m_labelList;
    public UISprite[] m_pointList;
    public UISprite[] m_lineList;

    /// <summary>
    /// Full-scale vertex offsets, one per attribute index 0 to 4, filled once in Awake.
    /// </summary>
    private List<Vector2> maxPosList = new List<Vector2>();
    /// <summary>
    /// Current vertex positions, rebuilt by initPosList in the same index order that showGraph
    /// connects.
    /// </summary>
    private List<Vector3> posList = new List<Vector3>();

    private bool isShow = false;
    private Color color = new Color(1, 1, 1);

    private GameCarParameter m_carInfo;
    public TweenScale_Extern m_scaleEff;

    private void Awake()
    {
        // Vertices run clockwise from the top: top, upper right, lower right, lower left, upper
        // left.
        Vector2 pos = new Vector2(0, 125);
        maxPosList.Add(pos);
        pos = new Vector2(133, 29);
        maxPosList.Add(pos);
        pos = new Vector2(84, -127);
        maxPosList.Add(pos);
        pos = new Vector2(-84, -127);
        maxPosList.Add(pos);
        pos = new Vector2(-133, 29);
        maxPosList.Add(pos);
    }

    private void Start()
    {
    }

    public void setVisible(bool b)
    {
        // The alpha tween is looked up on each call, so the view needs a TweenAlpha_Extern
        // somewhere under it.
        TweenAlpha_Extern ta = gameObject.GetComponentInChildren<TweenAlpha_Extern>();

        // Showing plays the fade forward and hiding plays it in reverse. isShow also decides
        // whether showGraph replays the scale tween.
        isShow = b;
        if (b)
        {
            ta.enabled = true;
            ta.PlayForward();
        }
        else
        {
            ta.enabled = true;
            ta.PlayReverse();
        }

        if (isShow)
        {
            // The scale tween restarts from its beginning each time the chart is shown, and effEnd
            // disables it again.
            m_scaleEff.enabled = true;
            m_scaleEff.ResetToBeginning();
            m_scaleEff.PlayForward();
        }

    }

    public void setCarInfo(GameCarParameter carInfo)
    {
        m_carInfo = carInfo;
        initPosList();
    }

    /// <summary>
    /// Each label puts a raw value in place of "XX" in its localized text, while its point is
    /// placed from a separate percent. The adds must follow maxPosList order, because showGraph
    /// joins posList[i] to posList[i + 1].
    /// </summary>
    private void initPosList()
    {
        posList.Clear();

        Vector3 pos;
        UILabel labelTmp;

        labelTmp = m_labelList[0];
        labelTmp.text = Localization.Get("PART_44").Replace("XX", m_carInfo.m_Info.N2O_Recover.ToString());
        pos = getAttPos(m_carInfo.GetUINo2RecoverPercent(), 0);
        posList.Add(pos);

        labelTmp = m_labelList[1];
        // The shown value is 200 minus both rotate decays, so decays of 30 and 50 display 120.
        labelTmp.text = Localization.Get("PART_45").Replace("XX", (200 - m_carInfo.mMaxDriftRotateDecay - m_carInfo.mMaxNormalRotateDecay).ToString());
        pos = getAttPos(m_carInfo.GetUIMaxDecayPercent(), 1);
        posList.Add(pos);

        labelTmp = m_labelList[2];
        labelTmp.text = Localization.Get("PART_46").Replace("XX", ((int)m_carInfo.GetNo2MaxSpeed(2)).ToString());
        pos = getAttPos(m_carInfo.GetUINo2MaxSpeedPercent(1), 2);
        posList.Add(pos);

        labelTmp = m_labelList[3];
        labelTmp.text = Localization.Get("PART_47").Replace("XX", ((int)m_carInfo.GetNo2MaxSpeed(3)).ToString());
        pos = getAttPos(m_carInfo.GetUINo2MaxSpeedPercent(2), 3);
        posList.Add(pos);

        labelTmp = m_labelList[4];
        labelTmp.text = Localization.Get("PART_48").Replace("XX", ((int)m_carInfo.GetNo2MaxValue()).ToString());
        pos = getAttPos(m_carInfo.GetUINo2MaxSpeedPercent(3), 4);
        posList.Add(pos);

        showGraph();
    }

    /// <summary>
    /// Scales the vertex's full-scale offset by percent, capped at 1, then moves the matching point
    /// sprite there and returns the position. For example, percent 0.5 at index 1 gives (66.5,
    /// 14.5, 0), and percent 1.4 gives the full (133, 29, 0).
    /// </summary>
    private Vector3 getAttPos(float percent, int index)
    {
        Vector2 maxPos = maxPosList[index];

        Vector3 pos;

        if (percent > 1f)
        {
            pos = new Vector3(maxPos.x*1, maxPos.y*1, 0);
        }
        else
        {
            pos = new Vector3(maxPos.x*percent, maxPos.y*percent, 0);
        }
        UISprite point = m_pointList[index];
        point.transform.localPosition = pos;
        return pos;
    }

    /// <summary>
    /// For each of the five edges, the line sprite is anchored at the first point, its width is set
    /// to the edge length, and it is rotated to point at the next point. Edge 4 wraps back to point
    /// 0.
    /// </summary>
    private void showGraph()
    {
        Vector3 pos1, pos2;
        UISprite lineTmp;
        float distance;
        float degree;
        for (int i = 0; i < 5; i++)
        {
            lineTmp = m_lineList[i];

            pos1 = posList[i];
            if (i < 4)
            {
                pos2 = posList[i + 1];
            }
            else
            {
                pos2 = posList[0];
            }
            lineTmp.transform.localPosition = pos1;

            // The Euclidean distance is truncated to an int for the width. From (0, 125) to (133,
            // 29) it is about 164.
            distance = Mathf.Sqrt(Mathf.Pow(pos2.x - pos1.x, 2f)
                                  + Mathf.Pow(pos2.y - pos1.y, 2f));
            lineTmp.width = (int) distance;

            // The angle comes from the asin of the vertical change over the length, converted to
            // degrees by 57.295776, with the quadrant chosen by the signs of dx and dy. Edge 0
            // drops 96 over 164 to the right, giving about -35.8 degrees.
            if (pos2.y > pos1.y)
            {
                if (pos2.x > pos1.x)
                {
                    degree = 57.295776f*Mathf.Asin((pos2.y - pos1.y)/distance);
                }
                else
                {
                    degree = 180 - 57.295776f*Mathf.Asin((pos2.y - pos1.y)/distance);
                }
            }
            else
            {
                if (pos2.x > pos1.x)
                {
                    degree = -57.295776f*Mathf.Asin(Mathf.Abs(pos2.y - pos1.y)/distance);
                }
                else
                {
                    degree = -180 + 57.295776f*Mathf.Asin(Mathf.Abs(pos2.y - pos1.y)/distance);
                }
            }

            // The rotation is reset first because Rotate is relative and would otherwise add to
            // the angle set by the previous call.
            lineTmp.transform.localRotation = Quaternion.identity;
            lineTmp.transform.Rotate(new Vector3(0, 0, degree));
        }
        if (isShow)
        {
            m_scaleEff.enabled = true;
            m_scaleEff.ResetToBeginning();
            m_scaleEff.PlayForward();
        }
    }

    /// <summary>
    /// Disables the scale tween that setVisible and showGraph enable and play.
    /// </summary>
    public void effEnd()
    {
        m_scaleEff.enabled = false;
    }
}
