/*
 * Base behaviour for collectible track props. In Awake it caches its child mesh, renderers and
 * origin transform. It hides on the level-init event, shows on the game-start event, and culls its
 * renderers by squared distance to the main camera every 30 frames. When ActiveProps is called,
 * Update pulls the mesh toward the target while shrinking it, restores the mesh, then calls
 * DestroyProps. With m_IsDestroyWithActive set, DestroyProps notifies the owning GamePropsRefresh
 * and returns the object to the GamePropsManager pool. m_IsActive gates both the culling and the
 * subclasses' trigger handling.
 */
using UnityEngine;

public class GamePropsBase : Controller 
{
    [HideInInspector]
    public GamePropsRefresh m_Father;
    public bool m_IsDestroyWithActive = false;
    protected Vector3 m_OriginPos = new Vector3();



    [HideInInspector]
    public EPropsType m_PropsType;//类型



    [HideInInspector]
    public bool m_IsUse = false;//是否在使用
    public int m_PropsID;
    protected bool m_IsActive = true;
    protected bool m_IsAction = false;//吃了道具
    protected float m_MoveTimer = 0f;//移动时间
    protected Transform m_Target;//移动的位置
    protected Transform m_CurrentMoveMesh;
    protected Vector3 m_OriginScale;//初始化大小
    /// <summary>
    /// Compared against a squared distance, so 144 means the pickup animation ends within 12 units
    /// of its aim point.
    /// </summary>
    protected float m_ActionDestroyDistance = 144;//吃后可消失距离

    private Transform m_CacheMainCamera;//主摄像机
    /// <summary>
    /// Both distances are squared: showing below 500000 (about 707 units) and hiding above 510000
    /// (about 714 units) leaves a band where neither switch fires, so a prop sitting near the limit
    /// does not flip on every check.
    /// </summary>
    public int m_ShowDistance = 500000;//显示距离
    public int m_HideDistance = 510000;//隐藏距离
    private Renderer[] m_CurrentShowMesh;//显示物体

    public ParticleSystem m_ParticalEffect;

    protected Transform kb;//transform
    protected StructPropsSendInfo m_CacheSendInfo = new StructPropsSendInfo();

    protected bool IsShowMesh = true;

    protected virtual void Awake()//初始化变量
    {
        m_CurrentMoveMesh = GetComponentInChildren<MeshFilter>().transform;
        m_OriginScale = m_CurrentMoveMesh.localScale;
        m_OriginPos = m_CurrentMoveMesh.localPosition;
        m_CurrentShowMesh = gameObject.GetComponentsInChildren<MeshRenderer>();
        kb = transform;
        // Below quality level 2 the particle object is switched off once here, and this class
        // never switches it back on; later culling only toggles its emission.
        if (m_ParticalEffect != null && GlobalValueManager.GetGlobalQuality() < 2)
        {
            m_ParticalEffect.gameObject.SetActive(false);
        }
    }

    public virtual void ActiveProps(Transform Target)//激活物品
    {
        // Clearing m_IsActive stops distance culling and makes subclass HitTrigger calls return
        // early until Update finishes the pickup.
        m_IsActive = false;
        m_IsAction = true;
        m_Target = Target;
        m_MoveTimer = 0f;
    }


    protected virtual void OnEnable()//监听
    {
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnListenInitLevelFinish);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, OnListenStartUI);
    }
    protected virtual void OnDisable() 
    {
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_LEVEL_FINISH, OnListenInitLevelFinish);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_START, OnListenStartUI);
    }
    protected virtual object OnListenInitLevelFinish(object pSender) 
    {
        //游戏加载完成
        if (Camera.main != null)
        {
            m_CacheMainCamera = Camera.main.transform;
        }
        SetHide();
        return null;
    }
    protected virtual object OnListenStartUI(object pSender)
    {
        //游戏开始
        SetShow();
        return null;
    }

    public virtual void SetShow()//设置显示
    {
        if (m_CurrentMoveMesh != null)
        {
            m_CurrentMoveMesh.gameObject.SetActive(true);
        }
        m_IsActive = true;
    }
    public virtual void SetHide()//设置隐藏
    {
        if (m_CurrentMoveMesh != null)
        {
            m_CurrentMoveMesh.gameObject.SetActive(false);
        }
        m_IsActive = false;
    }

    public virtual void InitWithFather(GamePropsRefresh Father)//刷新重置
    {
        m_Father = Father;
    }

    void UpdateShow()//显示出来
    {
        // Runs once every 30 frames, only while active and only when at least one mesh renderer
        // was found.
        if (!m_IsActive || Time.frameCount % 30 != 0 || m_CurrentShowMesh.Length <= 0) return;

        if (m_CacheMainCamera == null && Camera.main != null)//确定显示
        {
            m_CacheMainCamera = Camera.main.transform;
        }

        if (!IsShowMesh)
        {
            if ((kb.position - m_CacheMainCamera.position).sqrMagnitude < m_ShowDistance)
            {
                SetIsShowMeshRender(true);
            }
        }
        else if (IsShowMesh)
        {
            if ((kb.position - m_CacheMainCamera.position).sqrMagnitude > m_HideDistance)
            {
                SetIsShowMeshRender(false);
            }
        }
    }

    public virtual void SetIsShowMeshRender(bool IsShow)//设置显示渲染
    {
        IsShowMesh = IsShow;
        for (int i = 0; i < m_CurrentShowMesh.Length; ++i)
        {
            m_CurrentShowMesh[i].enabled = IsShow;
        }
        if (m_ParticalEffect != null)
        {
            m_ParticalEffect.enableEmission = IsShow;
        }
    }

    protected virtual void Update()//更新
    {
        UpdateShow();
        if (!m_IsAction) return;
        // The aim point sits 5 units below the target along the mesh's own up axis and 1 unit up
        // in world space.
        Vector3 targetPos = m_Target.position - m_CurrentMoveMesh.up * 5f + Vector3.up * 1f;
        // The lerp factor m_MoveTimer*6 reaches 1 after about 0.17 s, after which the mesh snaps
        // to the aim point each frame.
        m_CurrentMoveMesh.position = Vector3.Lerp(m_CurrentMoveMesh.position, targetPos, m_MoveTimer * 6f);
        m_CurrentMoveMesh.localScale -= Vector3.one * Time.deltaTime * 10f;
        m_MoveTimer += Time.deltaTime;//执行动作

        // Ends within the squared m_ActionDestroyDistance or after 0.533 s, whichever comes first;
        // local position and scale are restored before DestroyProps so a pooled prop comes back
        // full size.
        if ((m_CurrentMoveMesh.position - targetPos).sqrMagnitude < m_ActionDestroyDistance || m_MoveTimer > 0.533f)//移动后销毁
        {
            m_CurrentMoveMesh.localPosition = m_OriginPos;//现在位置
            m_IsActive = true;
            m_IsAction = false;
            m_CurrentMoveMesh.localScale = m_OriginScale;
            DestroyProps();//消失
        }
    }
    protected virtual void DestroyProps()//消失
    {
        // With the flag off, the prop simply becomes active again in place and stays out of the
        // pool.
        if (m_IsDestroyWithActive)
        {
            if (m_Father != null)
            {
                m_Father.ActiveProps(this);
            }
            GamePropsManager.Singleton().DestroyProps(this);
        }
    }
}
