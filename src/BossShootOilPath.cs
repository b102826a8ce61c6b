/*
 * Spawns oil drum props along lanes that are authored as child transforms; each PathSaveNode holds
 * one lane's ordered waypoints and its travel time. After SetRefresh turns refreshing on, Update
 * spawns drums at random intervals. Each spawn asks GamePropsManager for a drum and starts it on a
 * random lane index from 0 to 5. In the editor, ticking IsInit rebuilds m_Path from the children
 * on the next gizmo draw, and lanes with two or more points are drawn with iTween. A private
 * free/used pool sits alongside, and disabling the component hides every drum in the used list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PathSaveNode
{
    public float ActionTime = 1.0f;
    public List<Transform> Path = new List<Transform>();
}

public class BossShootOilPath : MonoBehaviour
{
    public List<PathSaveNode> m_Path = new List<PathSaveNode>();

    public bool IsInit = false;

    public GamePropsOilDrum mPrefab;

    private float mRefreshTime = 1.0f;

    private float mNextRefreshTime;
    private float mNextLightTime = 2.0f;

    private bool mIsRefresh = false;

    private List<GamePropsOilDrum> m_UseOilList = new List<GamePropsOilDrum>();
    private List<GamePropsOilDrum> m_FreeOilList = new List<GamePropsOilDrum>();

    void Awake()
    {

    }

    public void SetRefresh(bool IsRefresh,float RefreshTime)
    {
        mIsRefresh = IsRefresh;
        mRefreshTime = RefreshTime;

        // The first spawn falls between a fifth of RefreshTime and all of it; with RefreshTime 10
        // that is 2 to 10 s from now.
        mNextRefreshTime = Random.Range(mRefreshTime / 5.0f, mRefreshTime) + Time.time;
        mNextLightTime = mNextRefreshTime - 2.0f;
    }

    void OnDisable()
    {
        // Iterates backwards because HideOil removes entries from m_UseOilList while the loop
        // runs.
        for (int i = m_UseOilList.Count - 1;i >=0;i--)
            HideOil(m_UseOilList[i]);
    }

    void Update()
    {
        if (!mIsRefresh)
            return;

        if (Time.time >=  mNextRefreshTime)
        {
            // The integer range gives 0 to 5, so m_Path needs at least six lanes or
            // GetPathWithIndex throws.
            int ChildNum = Random.Range(0, 6);


            // Later intervals may be as short as a tenth of RefreshTime, which is shorter than the
            // first one.
            mNextRefreshTime = Random.Range(mRefreshTime / 10.0f, mRefreshTime) + Time.time;
            mNextLightTime = mNextRefreshTime - 2.0f;

            GamePropsOilDrum targetProp = GamePropsManager.Singleton().GetNewProps(mPrefab) as GamePropsOilDrum;
            // The next spawn time is already moved forward, so a failed fetch waits a whole new
            // interval.
            if (targetProp == null)
                return;
            targetProp.InitWithCenterPathIndex(ChildNum, GetPathWithIndex(ChildNum).Path, GetPathWithIndex(ChildNum).ActionTime);
        }
        else if (Time.time >= mNextLightTime)
        {
        }
    }

    public PathSaveNode GetPathWithIndex(int Index)
    {
        return m_Path[Index];
    }

    private void InitPath()
    {
        m_Path.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            m_Path.Add(new PathSaveNode());
            // Outer lanes take longer; with five children, index 2 gets |2-2.5|*0.1+0.95 = 1.0 and
            // index 0 gets 1.2.
            m_Path[m_Path.Count - 1].ActionTime = Mathf.Abs(i - transform.childCount / 2.0f) * 0.1f + 0.95f;
            for (int j = 0; j < transform.GetChild(i).childCount; j++)
            {
                m_Path[m_Path.Count - 1].Path.Add(transform.GetChild(i).GetChild(j));
            }
        }
    }

    public void OnDrawGizmos()
    {
        if (IsInit)
        {
            IsInit = false;
            InitPath();
        }

        for (int i = 0; i < m_Path.Count; i++)
        {
            if (m_Path[i] != null && m_Path[i].Path.Count > 1)
            {
                iTween.DrawPath(m_Path[i].Path.ToArray());
            }
        }
    }

    private GamePropsOilDrum ShowOil()
    {
        GamePropsOilDrum target = GetFreeOil();

        if (m_FreeOilList.Contains(target))
            m_FreeOilList.Remove(target);
        if (!m_UseOilList.Contains(target))
            m_UseOilList.Add(target);

        return target;
    }

    public void HideOil(GamePropsOilDrum Target)
    {
        Target.gameObject.SetActive(false);


        if (!m_FreeOilList.Contains(Target))
            m_FreeOilList.Add(Target);
        if (m_UseOilList.Contains(Target))
            m_UseOilList.Remove(Target);
    }

    /// <summary>
    /// Returns the first free drum without removing it; ShowOil is what moves it to the used list.
    /// </summary>
    private GamePropsOilDrum GetFreeOil()
    {
        if (m_FreeOilList.Count > 0)
            return m_FreeOilList[0];

        // New instances go into the free list, so both branches return through index 0.
        GamePropsOilDrum createProp = ((GameObject)(MonoBehaviour.Instantiate(mPrefab.gameObject) as GameObject)).GetComponent<GamePropsOilDrum>();
        m_FreeOilList.Add(createProp);

        return m_FreeOilList[0];
    }
}
