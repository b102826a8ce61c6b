/*
 * Draws a top-down small map: the player's car and each enemy or boss get an arrow object whose X
 * and Z follow the real car every frame, while the arrow keeps its own height. Car init or switch
 * events store the player car, snap its arrow's yaw and raise EVENT_SCENE_SMALLMAPWORK. Each NPC
 * init event clones an arrow template and records it in a dictionary keyed by the NPC. NPC arrows
 * copy their car's yaw directly, but the player arrow turns gradually toward a target yaw taken
 * from the direction between the car's current and next path nodes, which is recomputed whenever
 * that car's path node changes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 小地图管理器
/// </summary>
public class SmallMapManager : Controller
{
    public Camera m_Camera;
    public GameCarPlayer m_Car;
    public GameObject m_CarArrow;
    public GameObject m_CreateNPCArrow;

    /// <summary>
    /// Keyed by the NPC's GameObject, so a second init for the same NPC replaces the stored arrow
    /// for that key.
    /// </summary>
    public Dictionary<GameObject, GameObject> m_NPC2ArrowObject = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// Yaw in degrees that the player arrow turns toward; set on car init and on path node changes,
    /// not every frame.
    /// </summary>
    private float m_TargetEulerAnglesY;

    /// <summary>
    /// Either 1 or -1 once rotation logic runs; multiplies the per-frame turn so the arrow turns up
    /// or down in yaw.
    /// </summary>
    public float m_RotateDir = 1;
    /// <summary>
    /// Turn speed in degrees per second; with 40 at 60 fps each frame turns about 0.67 degrees.
    /// </summary>
    public float m_RotateFactor = 40;

    private new void OnEnable()
    {
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnHandleCarInit);    //小地图工作部分
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnHandleCarInit);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_ENEMY, OnHandleNPCInit);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_BOSS, OnHandleNPCInit);

        RegistEvent(GameEvent.SceneEvent.EVENT_SCENE_CAR_NODE_CHANGE, OnHandlePlayerNodeChange );
    }

    new void OnDisable()
    {
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnHandleCarInit);    //小地图工作部分
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnHandleCarInit);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_ENEMY, OnHandleNPCInit);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_BOSS, OnHandleNPCInit);

        UnRegistEvent(GameEvent.SceneEvent.EVENT_SCENE_CAR_NODE_CHANGE, OnHandlePlayerNodeChange );
    }

    private object OnHandleCarInit(object arg)
    {
        m_Car = arg as GameCarPlayer;
        // Snaps the arrow to the car's current yaw first, so it does not slowly sweep from an old
        // heading after a car switch.
        m_CarArrow.transform.eulerAngles = new Vector3(m_CarArrow.transform.eulerAngles.x, m_Car.transform.eulerAngles.y, m_CarArrow.transform.eulerAngles.z);
        m_TargetEulerAnglesY = GeTargetEulerAnglesY( m_Car);
        // Tells listeners such as the small map UI that a player car now exists and the map can be
        // shown.
        SendEvent(GameEvent.SceneEvent.EVENT_SCENE_SMALLMAPWORK);
        return null;
    }

    private object OnHandleNPCInit(object arg)
    {
        GameCarAI vCarAi = arg as GameCarAI;

        // The clone is placed under the player arrow's parent and takes the template's local
        // position, scale and rotation.
        GameObject vNewCar = Instantiate(m_CreateNPCArrow) as GameObject;
        vNewCar.gameObject.SetActive(true);
        vNewCar.gameObject.transform.parent = m_CarArrow.transform.parent;
        vNewCar.gameObject.transform.localPosition = m_CreateNPCArrow.transform.localPosition;
        vNewCar.gameObject.transform.localScale = m_CreateNPCArrow.transform.localScale;
        vNewCar.gameObject.transform.localRotation = m_CreateNPCArrow.transform.localRotation;

        m_NPC2ArrowObject[vCarAi.gameObject] = vNewCar;
        return null;
    }

    /// <summary>
    /// 把玩家的位置映射到小地图上
    /// </summary>
    private void MapCarPosOnSmallMap()
    {
        if (m_Car != null)
        {
            SetPlayArrowPosByCar(m_Car.gameObject);

            // Skipped entirely until a player car exists, so NPC arrows stay at their spawn pose
            // until then.
            foreach( GameObject tKey in m_NPC2ArrowObject.Keys )
            {
                GameObject tValue = m_NPC2ArrowObject[tKey];
                tValue.transform.position = new Vector3( tKey.transform.position.x, tValue.transform.position.y, tKey.transform.position.z);
                tValue.transform.eulerAngles = new Vector3(tValue.transform.eulerAngles.x, tKey.transform.rotation.eulerAngles.y, tValue.transform.eulerAngles.z);
            }
        }
    }

    /// <summary>
    /// 把玩家的角度映射到小地图上 
    /// </summary>
    private void MapPalyerCarRotationOnSmallMap()
    {
        if (m_Car != null)
        {
            // Picks the shorter way across the 0/360 seam: arrow 10 and target 350 gives -1, so
            // the arrow turns 20 degrees down through 0 rather than 340 degrees up.
            if (m_CarArrow.transform.eulerAngles.y < 90 && m_TargetEulerAnglesY > 270)
            {
                m_RotateDir = -1;
            }
            else if (m_CarArrow.transform.eulerAngles.y > 270 && m_TargetEulerAnglesY < 90)
            {
                m_RotateDir = 1;
            }
            else
            {
                // Away from the seam the sign of the difference sets the direction: arrow 100,
                // target 150 gives -50, so the direction becomes 1 and yaw increases.
                float vSubValue = m_CarArrow.transform.eulerAngles.y - m_TargetEulerAnglesY;
                if (Mathf.Approximately(vSubValue, 0))
                    return;
                m_RotateDir = -1 * (vSubValue / Mathf.Abs(vSubValue));
            }

            // Turning stops inside a 1 degree band; a step of about 0.67 degrees per frame can
            // settle within it.
            if (Mathf.Abs(m_TargetEulerAnglesY - m_CarArrow.transform.eulerAngles.y) > 1)
            {
                m_CarArrow.transform.Rotate(Vector3.up * m_RotateDir * Time.deltaTime * m_RotateFactor, Space.World);
            }
        }
    }

    void Awake()
    {
        if (m_Camera == null)
        {
            // When no camera is assigned, the nearest Camera below this object is used.
            m_Camera = GameObjectTool.FindClosestComponentBranchDown<Camera>(this.gameObject);
        }

        // The camera renders only the SmallMap layer, so only map objects placed on that layer
        // appear.
        m_Camera.cullingMask = 1 << LayerMask.NameToLayer("SmallMap");
    }

    void Start()
    {
        Vector3 vNewPos = transform.localPosition;
        // Moves the map rig to local height 8000 while arrows keep their own Y and only copy the
        // cars' X and Z.
        vNewPos.y = 8000f;
        this.transform.localPosition = vNewPos;
    }

    void Update()
    {
        MapCarPosOnSmallMap();
        MapPalyerCarRotationOnSmallMap();
    }

    private void SetPlayArrowPosByCar(GameObject vObj)
    {
        m_CarArrow.transform.position = new Vector3(vObj.transform.position.x, m_CarArrow.transform.position.y, vObj.transform.position.z);
    }

    private object OnHandlePlayerNodeChange(object arg)
    {
        if (m_Car == null)
            return null;

        // Node change events for any car other than the player's are ignored.
        if (m_Car.gameObject != (arg as GameObject))
            return null;

        m_TargetEulerAnglesY  = GeTargetEulerAnglesY( m_Car );
        return null;
    }

    /// <summary>
    /// 取得物体看向它下一个路点需要旋转的角度
    /// </summary>
    private float GeTargetEulerAnglesY( GameCarPathNode vCar )
    {
        // A GameCarPlayer is passed in here, so the player car provides the closest and next path
        // node lookups.
        Transform tPathNodeA = vCar.GetClosePathNode().transform;
        Transform tPathNodeB = vCar.GetNextPathNode().transform;
        if (tPathNodeA == null || tPathNodeB == null)
        {
            // If either node transform is null, the car's own yaw becomes the target instead.
            return vCar.transform.eulerAngles.y;
        }

        // Flattened to the XZ plane so slopes between nodes do not affect the heading; the angle
        // is measured from world forward.
        Vector3 dirVec = tPathNodeB.position - tPathNodeA.position;
        dirVec.y = 0;
        return OtherTool.GetPositiveAngle(Vector3.forward, dirVec);
    }
}
