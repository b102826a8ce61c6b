/*
 * Fills a debug list row: Set shows a UnitModType's name and numeric value, and Start shows the
 * shared static VALUE.
 */
using UnityEngine;
using zenvodor.app.unit;

/// <summary>
/// UIDebugCellItem.cs 
/// 调试界面滚动列表条目
///  
/// </summary>
/// 
public class UIDebugCellItem : MonoBehaviour
{
    public UILabel m_KeyLabel;
    public UILabel m_KeyIntLabel;
    public UILabel m_ValueLabel;

    public static int VALUE = 5000;
    void Start ()
    {
        m_ValueLabel.text = UIDebugCellItem.VALUE.ToString();
    }

    public void Set(UnitModType vUnitModType)
    {
        m_KeyLabel.text = vUnitModType.ToString();
        m_KeyIntLabel.text = ((int)vUnitModType).ToString();
    }
}
