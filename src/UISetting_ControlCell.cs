/*
 * A selectable cell that shows one of two objects for its selected and unselected states.
 * ClickIcon forwards to the owning UISetting_Control, so InitWithFather must have run before any
 * click.
 */
using UnityEngine;

public class UISetting_ControlCell : MonoBehaviour
{

    public GameObject m_Enable;

    public GameObject m_Disable;

    private UISetting_Control m_Father;

    public void InitWithFather(UISetting_Control Father)
    {
        m_Father = Father;
    }

    public void SetIsSelect(bool IsSelect)
    {
        if (IsSelect)
        {
            m_Enable.SetActive(true);
            m_Disable.SetActive(false);
        }
        else
        {

            m_Enable.SetActive(false);
            m_Disable.SetActive(true);
        }
    }

    public void ClickIcon()
    {
        // The owner decides the selection and calls SetIsSelect on every cell, including this one.
        m_Father.ClickSwitch(this);
    }
}
