/*
 * Draws a row of dot objects between two level positions on the career map, either all at once or
 * fading in one after another. Both public entry points go through InitPath, which spaces the dots
 * with GetCreateCount and creates each one with GetNewPoint. An animated run calls the stored
 * callback once the last dot's tween finishes.
 */
using UnityEngine;

public class UICareerMapPathManager : MonoBehaviour {

    public TweenColor m_PointPrefab;

    public float m_PointSpace;

    public float m_AroundDistance;

    public float m_PointShowTime = 0.1f;

    /// <summary>
    /// Only one callback is held; a later StartPathAni replaces it, so whichever run finishes calls
    /// the newest callback.
    /// </summary>
    private RegistFunction m_Callback;

    public void StartPathAni(Vector3 StartPos, Vector3 EndPos, int LevelIndex,RegistFunction Callback, Transform TargetFather)
    {
        m_Callback = Callback;
        InitPath(StartPos, EndPos, LevelIndex, true,TargetFather);
    }

    public void SetPath(Vector3 StartPos, Vector3 EndPos, int LevelIndex, Transform TargetFather)
    {

        InitPath(StartPos, EndPos, LevelIndex, false, TargetFather);
    }
    private void InitPath(Vector3 StartPos, Vector3 EndPos, int LevelIndex, bool IsAni, Transform TargetFather)
    {
        int Count = 0;
        Vector3 StartPoint = Vector3.zero;
        float CurrentPointSpace = m_PointSpace;
        GetCreateCount(StartPos, EndPos, out StartPoint, out Count, out CurrentPointSpace);
        // With no dots to animate, the callback fires at once so the caller's unlock step still
        // runs.
        if (IsAni && Count == 0)
        {
            OnAniOver();
        }

        for (int i = 0; i < Count; i++)
        {
            TweenColor Point = GetNewPoint(LevelIndex, i);

            // Dots are parented to the level node's parent, beside the node rather than under it.
            Point.transform.parent = TargetFather.parent;

            Point.transform.localPosition = (StartPoint+(EndPos - StartPos).normalized * CurrentPointSpace * i);
            Point.transform.localPosition = new Vector3(Point.transform.localPosition.x,Point.transform.localPosition.y, 0);
            if(IsAni)
            {
                // Dot i starts after i times m_PointShowTime, so dots appear one by one from the
                // start end.
                Point.delay = m_PointShowTime * i;
                Point.PlayForward();
                Point.ResetToBeginning();
            }
            if(IsAni && i == Count -1)
            {
                Point.onFinished.Add(new EventDelegate());
                EventDelegate.Set(Point.onFinished,OnAniOver);
            }
        }
    }

    private void OnAniOver()
    {
        if(m_Callback != null)
        {
            m_Callback(null);
        }
    }

   /// <summary>
   /// Leaves a gap of m_AroundDistance at both ends and fits whole m_PointSpace steps into the
   /// rest, then stretches the step to fill it. Distance 300, gap 50 and space 40 give 200/40 = 5
   /// dots, 40 apart, the first 50 units from the start. Distances under twice the gap give no
   /// dots.
   /// </summary>
   private void GetCreateCount(Vector3 StartPos, Vector3 EndPos,out Vector3 StartPoint,out int CreateCount,out float PointSpace)
    {
        float Distance = (EndPos - StartPos).magnitude;
        Vector3 Dir = (EndPos - StartPos)/Distance;

        if (Distance < 2 * m_AroundDistance)
        {
            StartPoint = Vector3.zero;
            CreateCount = 0;
            PointSpace = 0;
            return;
        }
        StartPoint = Dir * m_AroundDistance + StartPos;
        CreateCount = (int)((Distance - 2 * m_AroundDistance) / m_PointSpace);
        PointSpace= (Distance - 2 * m_AroundDistance) / CreateCount;
    }

    /// <summary>
    /// 加载新点
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="Index"></param>
    /// <returns></returns>
    private TweenColor GetNewPoint(int ID,int Index)
    {
        GameObject newItem = GameObject.Instantiate(m_PointPrefab.gameObject) as GameObject; 
        TweenColor ColorChanger =   newItem.GetComponent<TweenColor>();
        OtherTool.FixTransformParent(this.transform, ColorChanger.transform);
        ColorChanger.gameObject.name = ID+"_"+Index;
        return ColorChanger;
    }
}
