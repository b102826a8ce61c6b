using UnityEngine;

/// <summary>
/// A place on the map where a prop lies (m_Prefab, taken from GamePropsManager). When its prop has
/// been used (ActiveProps) a new one appears after m_RefreshTime seconds.
/// </summary>
public class GamePropsRefresh : MonoBehaviour
{
    public GamePropsBase m_Prefab;
    public float m_RefreshTime = 5f;

    private GamePropsBase m_CurrentProps;
    private float m_RefreshTimer = -1f;

    void Start()
    {
        CreateProps();
    }

    void Update()
    {
        if (m_RefreshTimer < 0)
        {
            return;
        }
        m_RefreshTimer -= Time.deltaTime;
        if (m_RefreshTimer < 0)
        {
            CreateProps();
            if (m_CurrentProps != null)
            {
                m_CurrentProps.SetShow();
            }
        }
    }

    private void CreateProps()
    {
        if (m_Prefab == null || GamePropsManager.Singleton() == null)
        {
            return;
        }
        m_CurrentProps = GamePropsManager.Singleton().GetNewProps(m_Prefab);
        if (m_CurrentProps == null)
        {
            return;
        }
        m_CurrentProps.transform.position = transform.position;
        m_CurrentProps.transform.rotation = transform.rotation;
        m_CurrentProps.InitWithFather(this);
    }

    /// <summary>
    /// Its prop has been used: count down to the next one.
    /// </summary>
    public void ActiveProps(GamePropsBase Target)
    {
        if (Target != m_CurrentProps)
        {
            return;
        }
        m_CurrentProps = null;
        m_RefreshTimer = m_RefreshTime;
    }
}
