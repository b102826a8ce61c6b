/*
 * Keeps the small map's root hidden from Awake until EVENT_SCENE_SMALLMAPWORK arrives, which the
 * small map managers send once a player car is set, then shows it.
 */
using UnityEngine;
/// <summary>
/// 小地图
/// </summary>
public class UISmallMap : Controller 
{
    public GameObject m_Root;

    void Awake()
    {
        //不显示小地图  防止有些状态下显示出来了
        m_Root.SetActive(false);
    }

	void Start () 
    {
	}

    private new void OnEnable()
    {
        RegistEvent(GameEvent.SceneEvent.EVENT_SCENE_SMALLMAPWORK, OnHandleSmallMapWork);
    }

    private new void OnDisable()
    {
        UnRegistEvent(GameEvent.SceneEvent.EVENT_SCENE_SMALLMAPWORK, OnHandleSmallMapWork);
    }

    private object OnHandleSmallMapWork(object arg)
    {
        m_Root.SetActive(true);

        return null;
    }
}
