/*
 * Scene-wide pool and registry for props, reached through the static Singleton set in Awake.
 * GetNewProps reuses an unused instance of the same component type or clones the template.
 * DestroyProps deactivates an instance and reparents it back into the pool, and SetPropsActive
 * forwards activation by ID. After the game-over event every prop is returned and the pool stops
 * handing out props; Update also advances a shared rotation angle.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePropsManager : Controller 
{
    private static GamePropsManager m_pInterface;

    private List<GamePropsBase> m_PropsList = new List<GamePropsBase>();
    public float m_RotateSpeed = 180f;
    private bool IsDestroy = false;
    [HideInInspector]
    public float GlobalRotate = 0f;   // 道具机关旋转角度

    public static GamePropsManager Singleton()
    {
        return m_pInterface;
    }

    void Awake()
    {
        m_pInterface = this;
    }

    void OnEnable()
    {
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
    }
    void OnDisable()
    {
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
    }

    void OnDestroy()
    {
        IsDestroy = true;
    }

    object OnListenGameOver(object pSender)
    {
        // Iterates backwards and catches per item so one failing object does not stop the rest
        // from being returned.
        for (int i = m_PropsList.Count - 1; i >= 0; --i)
        {
            try
            {
                DestroyProps(m_PropsList[i]);
            }
            catch (System.Exception e)
            {
                LogManager.Log("you are trying to destroy already destroy Target" + e);
            }
        }
        // From here on GetNewProps returns null.
        IsDestroy = true;
        return null;
    }

    void Update()
    {
        // Grows without wrapping at m_RotateSpeed degrees per second.
        GlobalRotate += Time.deltaTime * m_RotateSpeed;
    }

    public GamePropsBase GetNewProps(GamePropsBase Target)//获取新道具id1
    {
        if (IsDestroy) return null;
        for (int i = 0; i < m_PropsList.Count; ++i)
        {
            // Matching is by runtime component type, not by prefab, so two prefabs with the same
            // script share reusable instances.
            if (m_PropsList[i].GetType() == Target.GetType() && !m_PropsList[i].m_IsUse)
            {
                m_PropsList[i].gameObject.SetActive(true);
                m_PropsList[i].m_IsUse = true;
                return m_PropsList[i];
            }
        }
        GamePropsBase mProp = (GameObject.Instantiate(Target.gameObject) as GameObject).GetComponent<GamePropsBase>();
        mProp.m_IsUse = true;
        // IDs are 1, 2, 3 in creation order and stay with an instance when it is reused.
        mProp.m_PropsID = m_PropsList.Count + 1;
        mProp.transform.parent = transform;
        m_PropsList.Add(mProp);
        return mProp;
    }

    public void DestroyProps(GamePropsBase Target)//销毁道具
    {
        Target.m_IsUse = false;
        Target.gameObject.SetActive(false);
        Target.gameObject.transform.parent = transform;
    }

    public void SetPropsActive(int ID, Transform TargetTransform)//激活道具：id
    {
        for (int i = 0; i < m_PropsList.Count; ++i)
        {
            if (m_PropsList[i].m_PropsID == ID)
            {
                m_PropsList[i].ActiveProps(TargetTransform);
                return;
            }
        }
    }
}
