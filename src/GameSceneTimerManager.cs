/*
 * Places add-time props along the level's center path and lets the player activate them one at a
 * time in path order. Start runs only when the current level's main and sub types pass the
 * optional filter arrays. It reads range, time and reward rows from the classics reward config,
 * walks the path from the node nearest this object to find where each prop goes, builds every prop
 * switched off, and then turns on the first one. Props call back through ActiveTimerWithPos to
 * move the current index forward, and the distance helpers measure path length between the car and
 * the current or next prop.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具时间管理器.
/// </summary>
public class GameSceneTimerManager : MonoBehaviour
{
    private static GameSceneTimerManager m_pInterface;  //接口
    public float[] m_RefreshPos;                        //道具ID列表
    public float[] m_TimerValue;                        //时间值列表
    public JalvoLiaMainType[] m_GameMainType;
    public JalvoLiaRuleType[] m_GameRuleType;

    public GameObject m_TimerPrefab;                    //加时器模型

    /// <summary>
    /// -1 means no prop has been passed yet; the prop after this index is the one that can be
    /// activated.
    /// </summary>
    private int m_CurrentPos;                            //当前使用加时器位置
    private List<GamePropsAddTime> m_TimerList = new List<GamePropsAddTime>();    //当前模块加时器列表

    private GameSceneCenterPathManager m_PathCenter = null;

    /// <summary>
    /// 获取接口.
    /// </summary>
    public static GameSceneTimerManager Singleton()
    {
        return m_pInterface;
    }

    /// <summary>
    /// 初始化接口.
    /// </summary>
    private void Awake()
    {
        m_pInterface = this;
    }

    /// <summary>
    /// 启动函数.
    /// </summary>
    void Start()
    {
        // An empty filter array lets any type pass; otherwise the level's main type, cast to uint,
        // must match one entry, and the sub type is checked against m_GameRuleType the same way.
        bool rule1 = m_GameMainType.Length > 0 ? false : true;
        for (int i = 0; i < m_GameMainType.Length; i++)
        {
            if ((uint)m_GameMainType[i] == GameSceneManager.Singleton().mCurrentLevel.m_MainType)
            {
                rule1 = true;
                break;
            }
        }

        bool rule2 = m_GameRuleType.Length > 0 ? false : true;
        for (int i = 0; i < m_GameRuleType.Length; i++)
        {
            if ((uint)m_GameRuleType[i] == GameSceneManager.Singleton().mCurrentLevel.m_SubType)
            {
                rule2 = true;
                break;
            }
        }

        // If either filter fails, nothing is built and the prop list stays empty.
        if (!rule1 || !rule2)
        {
            return;
        }

        m_PathCenter = GameSceneCenterPathManager.Singleton();

        List<float> distance = new List<float>();
        List<float> time = new List<float>();
        List<int> rewardMax = new List<int>();
        // The three lists keep the config row order, so row i gives the range, time and reward of
        // prop i.
        for (int i = 0; i < DataConfigClassicsReward.Singleton().infoList.Count; i++)
        {
            distance.Add(DataConfigClassicsReward.Singleton().infoList[i].Rang);
            time.Add(DataConfigClassicsReward.Singleton().infoList[i].AddTime);
            rewardMax.Add((int)DataConfigClassicsReward.Singleton().infoList[i].Reward);
        }
        if (m_PathCenter != null)
        {
            // The walk starts at the path node nearest this manager's own position.
            RefreshPropsTimer(m_PathCenter.GetRoadPath(), m_PathCenter.GetClosetNodeIndex(transform.position), distance.ToArray(), time.ToArray(), rewardMax.ToArray());
        }
    }

    #region Get Props Info

    /// <summary>
    /// 获取当前加时器.
    /// </summary>
    public GamePropsAddTime GetCurrentActiveProps()
    {
        if (m_CurrentPos < 0)
        {
            return null;
        }
        // No bounds check is made here; an index of -1 returns null.
        return m_TimerList[m_CurrentPos];
    }

    /// <summary>
    /// 获取下一个加时器.
    /// </summary>
    public GamePropsAddTime GetNextActiveProps()
    {
        // Returns null when the current prop is the last one or the list is empty.
        if (m_CurrentPos + 1 >= m_TimerList.Count)
        {
            return null;
        }
        return m_TimerList[m_CurrentPos + 1];
    }

    /// <summary>
    /// 获取车子到当前加时器的距离.
    /// </summary>
    private float GetCarToCurrentPropsDistance(GameCarPlayer TargetCar)
    {
        // Measures from the current prop's node to the car's nearest node;
        // GetNextPropsToCarDistance measures from the car to the next prop instead.
        return m_PathCenter.GetDistanceWithTwoIndex(GetCurrentActiveProps().m_PathNodeIndex, TargetCar.mCurrentClosetIndex);
    }

    /// <summary>
    /// 获取下一个加时器到车的距离.
    /// </summary>
    public float GetNextPropsToCarDistance(GameCarPlayer TargetCar)
    {
        return m_PathCenter.GetDistanceWithTwoIndex(TargetCar.mCurrentClosetIndex, GetNextActiveProps().m_PathNodeIndex);
    }



    #endregion

    #region Timer Manage

    /// <summary>
    /// 刷新加时器.
    /// </summary>
    private void RefreshPropsTimer(List<Vector3> CenterPosList, int StartIndex, float[] DistanceList, float[] TimeList, int[] RewardList)
    {
        // The sum is never reset, so each row's range is compared with the total length walked
        // from the first start node, and each search resumes at the node where the previous prop
        // was placed.
        float sum = 0;
        for (int i = 0; i < DistanceList.Length; i++)
        {
            for (int k = StartIndex; k < 99999; k++)
            {
                // Example: with segments 10 long and a range of 25, the sum goes 10, 20, 30, so
                // the prop is placed at StartIndex + 2 and faces node StartIndex + 3.
                sum += m_PathCenter.GetDistanceWithTwoIndex(k, k + 1);

                if (sum > DistanceList[i])
                {
                    StartIndex = k;
                    InitPropsWithPos(k, m_PathCenter.GetNodePosWithIndex(k), m_PathCenter.GetNodePosWithIndex(k + 1), i, DistanceList[i], TimeList[i], RewardList[i]);
                    break;
                }
            }
        }

        // Setting the index to -1 makes prop 0 the one that can be activated, and it is switched
        // on at once.
        ActiveTimerWithPos(-1);
    }

    /// <summary>
    /// 初始化道具.
    /// </summary>
    private void InitPropsWithPos(int Index, Vector3 Pos, Vector3 LookPos, int ID, float CurrentDistance, float CurrentTime, int CurrentReward)
    {
        GamePropsAddTime addTimer = (Instantiate(m_TimerPrefab) as GameObject).GetComponent<GamePropsAddTime>();
        OtherTool.FixTransformParent(transform, addTimer.transform);
        addTimer.transform.position = Pos;
        addTimer.transform.LookAt(LookPos);
        addTimer.InitWithFather(this, Index, CurrentDistance, CurrentTime, CurrentReward, ID);
        addTimer.name = "Props_Timer_" + ID;
        // Each prop starts off; only ActiveTimerWithPos turns one on.
        addTimer.SetIsActiveTime(false);               //关掉所有加时器
        OtherTool.SetLayer(addTimer.gameObject, LayerMask.NameToLayer("Props"));    //设置加时器层级
        m_TimerList.Add(addTimer);
    }

    /// <summary>
    /// 判断加时器是否可以激活.
    /// </summary>
    public bool GetIsCouldActiveWithPos(int Pos)
    {
        GameCarPlayer car = ((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer;

        // Activation needs Pos to be exactly one past the current index and inside the list, and
        // the player car to be absent or not yet over.
        return Pos == m_CurrentPos + 1 && Pos < m_TimerList.Count && (car == null ? true : !((GameSceneMainGame)GameSceneManager.Singleton().mCurrentLevel).m_GameCarPlayer.m_IsOver);
    }

    /// <summary>
    /// 开启对应编号的加时器.
    /// </summary>
    public void ActiveTimerWithPos(int Pos)
    {
        m_CurrentPos = Pos;
        // Because m_CurrentPos was just set to Pos, the index test always passes here, so only the
        // range and the player state decide whether the next prop is switched on.
        if (GetIsCouldActiveWithPos(Pos + 1))
        {
            m_TimerList[Pos + 1].SetIsActiveTime(true);
        }
    }

    #endregion
}
