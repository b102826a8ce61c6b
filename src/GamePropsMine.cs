/*
 * Falling oil-drum hazard. Init places it 20 units up with a small random horizontal offset, and
 * Update eases it down to its parent's origin. It explodes on arrival or on a hit while active.
 * The explosion hides the mesh and shows the effect; 0.8 seconds later it calls DestroyProps and
 * the callback given to Init.
 */
using UnityEngine;
public class GamePropsMine : GamePropsBase //地雷
{
    public float m_HurtValue;
    public EffectCarDestroy m_EffectNode;
    public GameObject m_MeshNode;
    RegistFunction m_Callback;//销毁后方法


    bool mIsActiveBomb = false;

    protected override void Awake()
    {
        // base.Awake is not called, so the mesh, renderer and camera caches stay unset; Update is
        // overridden and never runs the base loop that reads them.
        m_PropsType = EPropsType.OilDrum;
    }
    float mDestroyTimer = 0f;

    public void Init(RegistFunction Callback)//开始游戏
    {
        // The integer Random.Range excludes its upper bound, so x and z are whole numbers from -4
        // to 3.
        transform.localPosition = new Vector3(Random.Range(-4, 4), 20, Random.Range(-4, 4));
        m_Callback = Callback;//开启方法
        mIsActiveBomb = false;
        mDestroyTimer = 0f;
        m_MeshNode.SetActive(true);
        OtherTool.SetLayer(gameObject, LayerMask.NameToLayer("Props"));
    }

    public void HitTrigger(GamePropsTrigger Target)
    {
        if (!m_IsActive) return;
        ActiveProps(Target.m_CurrentInfo.gameObject.transform);
        m_CacheSendInfo.m_Target = Target.m_CurrentInfo.gameObject;
        m_CacheSendInfo.m_PropsType = m_PropsType;
        m_CacheSendInfo.pSender = m_HurtValue;
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_CAR_ACTIVE_PROPS, m_CacheSendInfo);
    }

    public override void ActiveProps(Transform Target)//激活物品
    {
        SetBomb();
    }

    void SetBomb()
    {
        mIsActiveBomb = true;
        m_MeshNode.SetActive(false);
        m_EffectNode.ShowDestroyEffect();
    }



    protected override void Update()
    {
        UpdateMove();
        UpdateDestroy();
    }

    void UpdateMove()
    {
        if (mIsActiveBomb) return;
        transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero, Time.deltaTime * 4);
        // A squared distance of 0.7 is about 0.84 units from the origin.
        if (transform.localPosition.sqrMagnitude < 0.7f)
        {
            SetBomb();
        }
    }

    void UpdateDestroy()
    {
        if (!mIsActiveBomb) return;
        mDestroyTimer += Time.deltaTime;
        if (mDestroyTimer > 0.8f)
        {
            DestroyProps();//销毁物体
            m_Callback.Invoke(null);
        }
    }
}
