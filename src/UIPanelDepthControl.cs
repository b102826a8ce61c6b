/*
 * Sets panel depths from inspector lists when the component is enabled or disabled.
 */
using UnityEngine;
[System.Serializable]
public class PanelDepthControlNode
{
    public int DepthLayer;
    public UIPanel Target;
}
public class UIPanelDepthControl : MonoBehaviour
{
    /// <summary>
    /// Applied in OnEnable; listing a panel here and in mDisableList with different depths toggles
    /// it between two layers.
    /// </summary>
    public PanelDepthControlNode[] mEnableList;
    public PanelDepthControlNode[] mDisableList;
    void OnEnable()
    {
        // Both arrays are read without null checks, so they must be assigned, even if empty.
        for (int i = 0; i < mEnableList.Length; ++i)
        {
            mEnableList[i].Target.depth = mEnableList[i].DepthLayer;
        }
    }
    void OnDisable()
    {
        for (int i = 0; i < mDisableList.Length; ++i)
        {
            mDisableList[i].Target.depth = mDisableList[i].DepthLayer;
        }
    }
}
