using System.Reflection;
using UnityEngine;

/// <summary>
/// Project NGUI extension: a list whose cells come from its delegate screen, in the manner of a
/// table view. The delegate may define (any access)
///   int CellCount()                                        - number of cells,
///   GameObject CellGameObject(GameObject cell, int index)  - fills (or, given null, makes) a cell,
///   bool CellClickedAtIndex(GameObject cell, int index)    - a cell was clicked.
/// A delegate without CellCount gets no cells. The cells go under the UIGrid below this object.
/// </summary>
public class YWScrollView : MonoBehaviour
{
    public UIBase m_Delegate;

    public UIGrid m_Grid;

    void Start()
    {
        ReloadData();
    }

    public void ReloadData()
    {
        if (m_Delegate == null)
        {
            return;
        }
        if (m_Grid == null)
        {
            m_Grid = GetComponentInChildren<UIGrid>();
        }
        object vCount = Call("CellCount");
        if (vCount == null || m_Grid == null)
        {
            return;
        }
        Transform vParent = m_Grid.transform;
        for (int i = 0; i < (int)vCount; i++)
        {
            GameObject vOld = i < vParent.childCount ? vParent.GetChild(i).gameObject : null;
            GameObject vCell = Call("CellGameObject", vOld, i) as GameObject;
            if (vCell == null)
            {
                continue;
            }
            if (vCell != vOld)
            {
                GameObjectTool.AttachToFatherWithRestore(vCell, m_Grid.gameObject);
            }
            int vIndex = i;
            UIEventListener.Get(vCell).onClick = delegate(GameObject go) { Call("CellClickedAtIndex", go, vIndex); };
        }
        m_Grid.repositionNow = true;
    }

    object Call(string vName, params object[] vArgs)
    {
        MethodInfo vMethod = m_Delegate.GetType().GetMethod(vName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return vMethod != null ? vMethod.Invoke(m_Delegate, vArgs) : null;
    }
}
