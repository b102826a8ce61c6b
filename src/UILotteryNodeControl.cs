/*
 * Keeps a singleton list of path nodes, read from children of m_nodes named Node_1, Node_2 and so
 * on, plus their local positions for interpolating along the path. Awake builds the node list,
 * caches the positions, then assigns lottery config entries to the nodes in order. Helpers walk
 * the m_next chain to light nodes or find the node a number of steps ahead. BuildPath is an editor
 * context-menu action that names tagged objects and links them into that chain.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILotteryNodeControl:MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the instance that awakes last is the one kept.
    /// </summary>
    public static UILotteryNodeControl m_instance;
    /// <summary>
    /// 调试模式
    /// </summary>
    public bool m_debug = false;

    /// <summary>
    /// 地图上的控制点
    /// </summary>
    public GameObject m_nodes;

    /// <summary>
    /// 节点总集
    /// </summary>
    public List<UILotteryNode> m_pathNodes = new List<UILotteryNode>();

    /// <summary>
    /// 路途点的位移信息
    /// </summary>
    private List<Vector3> cacheList = new List<Vector3>();

    private void Start()
    {
    }
    void Awake()
    {
        m_instance = this;
        SaveNode();
        InitPath();
        ShowNodeData();
    }
    /// <summary>
    /// 显示数据
    /// </summary>
    public void ShowNodeData()
    {
        // curIndex advances only on a match, so entries must be ordered by PathID: with PathIDs 1
        // and 3, node 1 gets the first entry, node 2 gets null and node 3 gets the second.
        int curIndex = 0;
        for (int i = 0; i < m_pathNodes.Count; i++)
        {
            UILotteryNode cur = m_pathNodes[i];
            if (cur != null)
            {
                LotteryConfigInfo pathInfo = DataConfigLottery.Singleton().GetConfigByIndex(curIndex);
                //根据自动生成的pathID对应 确保数据图片都有
                if (pathInfo != null && pathInfo.PathID == i + 1)
                {
                    cur.ShowInfo(pathInfo);
                    curIndex++;
                }
                else
                {
                    cur.ShowInfo(null);
                }
            }
        }
    }
    #region debug
    [ContextMenu("BuildPath")]
    private void BuildPath()
    {
        // Links each object to the one before it, in the order FindGameObjectsWithTag returns, and
        // renames it Node_(i+1) with m_index i, the name pattern SaveNode reads.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("pathnode");
        UILotteryNode parentNode = null;
        for (int i = 0; i < objs.Length; i++)
        {
            GameObject go = objs[i];
            UILotteryNode uiNode = go.GetComponent<UILotteryNode>();
            if (parentNode == null)
            {
                parentNode = uiNode;
            }
            else
            {
                uiNode.m_parent = parentNode;
                parentNode.m_next = uiNode;

                parentNode = uiNode;
            }
            uiNode.m_index = i;
            go.name = "Node_" + (i + 1);
        }
    }
    #endregion

    /// <summary>
    /// 保存numNode为UILotteryNode
    /// </summary>
    private void SaveNode()
    {
        int length = m_nodes.transform.childCount;
        // Looks children up by name from 1 to the child count, so the names must run from Node_1
        // without gaps.
        for (int i = 1; i <= length; i++)
        {
            Transform tran = m_nodes.transform.FindChild("Node_" + i);
            UILotteryNode script = m_nodes.transform.FindChild("Node_" + i).GetComponent<UILotteryNode>();

            if (script != null)
                m_pathNodes.Add(script);
        }
    }

    /// <summary>
    /// 初始化路径
    /// </summary>
    private void InitPath()
    {
        for (int i = 0; i < m_pathNodes.Count; i++)
        {
            cacheList.Add(m_pathNodes[i].transform.localPosition);
        }
    }

    public Vector3 GetNextPos(float Percent)
    {
        // Percent is a fraction of the whole cached path, passed to iTween's path interpolation.
        return iTween.PointOnPath(cacheList.ToArray(), Percent * 1F);
    }

    /// <summary>
    /// 设置特效显示
    /// </summary>
    /// <param name="startNode"></param>
    /// <param name="setp"></param>
    public void SetEffLight(UILotteryNode startNode, int setp)
    {
        // Lights the setp nodes after startNode, not startNode itself, and stops early at the end
        // of the chain.
        if (startNode == null) return;
        UILotteryNode NextNode = startNode;
        for (int i = 0; i < setp; i++)
        {
            NextNode = NextNode.m_next;
            if (NextNode == null)
                break;
            NextNode.ShowEff(true);
        }
    }

    /// <summary>
    /// 获取N步后的节点
    /// </summary>
    /// <param name="CurrentNode"></param>
    /// <param name="Step"></param>
    /// <returns></returns>
    public UILotteryNode GetNextNode(UILotteryNode CurrentNode, int Step)
    {
        // Recursive walk that stops at the last node, so a step count past the end returns that
        // end node.
        if (Step == 0)
        {
            return CurrentNode;
        }
        else if (CurrentNode.m_next == null)
        {
            return CurrentNode;
        }
        else
        {
            return GetNextNode(CurrentNode.m_next, Step - 1);
        }
    }

    public int GetNodeCount()
    {
        // One less than the number of positions, i.e. the highest valid node index.
        return cacheList.Count - 1;
    }

    public UILotteryNode GetNodeByIndex(uint index)
    {
        return m_pathNodes[(int)index];
    }


}
