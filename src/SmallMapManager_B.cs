/*
 * Draws a small map with position-only markers: Awake clones a player marker from m_CreatCarObject
 * under a child named "Texture". Each enemy, robber or boss init event clones an NPC marker under
 * the same parent. Update copies each real car's X and Z onto its marker while the marker keeps
 * its own height. When the player car arrives, EVENT_SCENE_SMALLMAPWORK is raised so the map UI
 * can appear.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 小地图管理器
/// </summary>
public class SmallMapManager_B : Controller
{
    private Camera m_Camera;                        //小车摄像机
    private GameCarPlayer m_Car;                    //玩家小车
    private GameObject m_CarObject;                 //创建一个替玩家小车移动的GameObject
    private GameObject m_CarParent;
    public GameObject m_CreatCarObject;             //创建一个替玩家小车移动的GameObject
    public GameObject m_CreateNPCObject;
    /// <summary>
    /// Parallel with m_NPC2Object: the NPC at index i is tracked by the marker at the same index,
    /// and both lists are only appended to together.
    /// </summary>
    private List<GameObject> m_NPCObject = new List<GameObject>();
    private List<GameObject> m_NPC2Object = new List<GameObject>();

    #region 事件监听
    private new void OnEnable()
    {
        // Player init and switch share one handler, so a switch simply retargets the same marker.
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnHandleCarInit);    //小地图工作部分
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnHandleCarInit);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_ENEMY, OnHandleNPCInit);   
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_ROB, OnHandleNPCInit);
        RegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_BOSS, OnHandleNPCInit);
    }

    new void OnDisable()
    {
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_MAINCHARACTER, OnHandleCarInit);    //小地图工作部分
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_SWITCH_MAINACHARACTER, OnHandleCarInit);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_ENEMY, OnHandleNPCInit);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_ROB, OnHandleNPCInit);
        UnRegistEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_BOSS, OnHandleNPCInit);
    }

    private object OnHandleCarInit(object arg)
    {
        m_Car = arg as GameCarPlayer;
        SendEvent(GameEvent.SceneEvent.EVENT_SCENE_SMALLMAPWORK);
        return null;
    }

    private object OnHandleNPCInit(object arg)
    {
        GameCarAI vCarAi = arg as GameCarAI;

        // NPC markers are parented next to the player marker, which exists from Awake since Awake
        // runs before OnEnable registers this handler.
        GameObject vNewCar = Instantiate(m_CreateNPCObject) as GameObject;
        vNewCar.gameObject.SetActive(true);
        vNewCar.gameObject.transform.parent = m_CarObject.transform.parent;
        vNewCar.gameObject.transform.localPosition = m_CreateNPCObject.transform.localPosition;
        vNewCar.gameObject.transform.localScale = m_CreateNPCObject.transform.localScale;
        vNewCar.gameObject.transform.localRotation = m_CreateNPCObject.transform.localRotation;
        m_NPCObject.Add(vCarAi.gameObject);
        m_NPC2Object.Add(vNewCar);
        return null;
    }

    #endregion

    /// <summary>
    /// 把玩家的位置映射到小地图上
    /// </summary>
    private void MapCarPosOnSmallMap()
    {
        // The player marker moves only on even frames, while NPC markers below update every frame.
        if (Time.frameCount % 2 == 0)
        {
            if (m_Car != null)
            {

                //方式质变 只替换X Z
                m_CarObject.transform.position = new Vector3(m_Car.gameObject.transform.position.x, m_CarObject.transform.position.y, m_Car.gameObject.transform.position.z);

            }
        }
        //方式质变 只替换X Z
        for (int i = 0; i < m_NPC2Object.Count; i++)
        {
            // Only X and Z come from the real NPC; markers do not copy rotation.
            m_NPC2Object[i].transform.position = new Vector3(m_NPCObject[i].transform.position.x, m_NPC2Object[i].transform.position.y, m_NPCObject[i].transform.position.z);
        }
    }



    void Awake()
    {
        // The camera is always looked up below this object and limited to the SmallMap layer.
        m_Camera = GameObjectTool.FindClosestComponentBranchDown<Camera>(this.gameObject);
        m_Camera.cullingMask = 1 << LayerMask.NameToLayer("SmallMap");

        m_CarParent = GameObjectTool.FindClosestGameObjectBranchDown("Texture", this.gameObject);
        m_CarObject = Instantiate(m_CreatCarObject) as GameObject;
        // The player marker is attached under the "Texture" child found just above.
        GameObjectTool.AttachToFatherWithRestore(m_CarObject, m_CarParent);
    }

    void Start()
    {
        Vector3 vNewPos = transform.localPosition;
        // Lifts the map rig to local height 8000, away from the play area.
        vNewPos.y = 8000f;
        this.transform.localPosition = vNewPos;
    }

    void Update()
    {
        MapCarPosOnSmallMap();
    }
}
