/*
 * Fires the player's missiles at the boss tank. It learns the boss from the init-boss event. Each
 * trigger event carrying PlayerMissileInfo makes it spawn that many missiles from
 * GamePropsManager. Each missile flies a lane from m_Path to one of the boss's attack points, and
 * the missiles share 100 attack points and the item count between them. After firing, Update holds
 * this transform at the player's recorded distance along the center path until ActiveAutoMove
 * stops it. Lanes come from child transforms and are rebuilt in the editor when IsInit is ticked.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAttackPos : Controller {
    public List<PathSaveNode> m_Path = new List<PathSaveNode>();
    /// <summary>
    /// Working list for GetRandomPath, which removes and re-adds lanes; it holds the same
    /// PathSaveNode objects as m_Path.
    /// </summary>
    private List<PathSaveNode> m_RandomPath = new List<PathSaveNode>();

    public bool IsInit = false;

    private GameCarPlayer m_Father;
    private GameCarTank m_Target;

    public GamePropsBase m_MissionPrefab;

    private bool m_IsRefreshMove = false;

    protected virtual void OnEnable()
    {
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_BOSS, OnListenInitBoss);
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_TRIGGER_ATK_MISSILE, OnAttackBoss);
    }

    protected virtual void OnDisable()
    {
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, OnListenGameOver);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_INIT_BOSS, OnListenInitBoss);
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_TRIGGER_ATK_MISSILE, OnAttackBoss);
    }

    protected object OnListenGameOver(object pSender)
    {
        // Blocks every later SetAttack.
        IsGameOver = true;
        SetGameObjectActive(false);
        return null;
    }

    private object OnListenInitBoss(object pSender)
    {
        m_Target = (GameCarTank)pSender;
        return null;
    }

    private object OnAttackBoss(object pSender)
    {
        if (pSender is PlayerMissileInfo)
        {
            PlayerMissileInfo info = (PlayerMissileInfo)pSender;
            SetAttack(info);
        }

        return null;
    }

    // Use this for initialization
    protected virtual void Start()
    {
        m_RandomPath = m_Path.GetRange(0, m_Path.Count);//复制，不修改引用
        m_Father = this.transform.parent.GetComponent<GameCarPlayer>();
        mCenterPath = GameSceneCenterPathManager.Singleton();
        SetGameObjectActive(false);
    }

    private void SetGameObjectActive(bool IsActive)
    {

    }

    PathSaveNode beforeRandomNode;

    GameSceneCenterPathManager mCenterPath;

    bool IsGameOver = false;

    private float MoveDistance = 0;

    public virtual  void SetAttack(PlayerMissileInfo info)
    {
        if (IsGameOver)
            return;

        m_IsRefreshMove = true;
        int MissileNum = (int)info.m_missileCount;
        int ItemNum = (int)info.m_damageHp;
        for (int i = 0; i < MissileNum; i++)
        {
            GamePropsMissile targetProp = GamePropsManager.Singleton().GetNewProps(m_MissionPrefab) as GamePropsMissile;
            // A null prop skips the remaining missiles and also skips the MoveDistance update.
            if (targetProp == null)
                return;
            PathSaveNode RandomPath = GetRandomPath();
            // Missile i aims at attack point i of the boss's BossAttackPoint.
            BossAttackPoint attackPoint=m_Target.transform.GetComponentInChildren<BossAttackPoint>();
            targetProp.InitWithPos(this, m_Target.gameObject, attackPoint.GetTargetPoint(i), RandomPath.Path, RandomPath.ActionTime);

            // Attack split: 3 missiles get 33, 33, and 33+1 = 34, summing to 100; zero missiles
            // skip the loop.
            targetProp.SetAttackValue(i == MissileNum - 1 ? 100 / MissileNum + 100 % MissileNum : 100 / MissileNum);
            // Each missile before the last takes one item while any remain, and the last takes the
            // rest; 3 missiles with 5 items get 1, 1, 3, and with 1 item they get 1, 0, 0.
            if (ItemNum > 0 && i == MissileNum - 1)
            {
                //status and itemnum
                targetProp.SetItemCount(ItemNum);
            }
            else if (ItemNum > 0)
            {
                ItemNum--;
                targetProp.SetItemCount(1);
            }
            else
            {
                targetProp.SetItemCount(0);
            }

            // Missiles are parented under this transform.
            OtherTool.FixTransformParentWithOutLayer(transform, targetProp.transform);
        }
        // The player's current distance is recorded, so Update keeps this rig at that offset as
        // the player moves.
        MoveDistance = mCenterPath.GetDistanceWithIndex(m_Father.mCurrentClosetIndex, m_Father.mCurrentClosetIndex + 1, m_Father.transform.position);
    }


    // Update is called once per frame
    protected virtual void Update()
    {
        // Pressing S only writes a log line.
        if (Input.GetKeyDown(KeyCode.S))
        {
            LogManager.Log("Shoot" + gameObject.GetHashCode());
        }
        if (!m_IsRefreshMove)
            return;

        transform.position = mCenterPath.GetAroundPosWithDistance(m_Father.mCurrentClosetIndex, m_Father.mCurrentClosetIndex + 1, m_Father.transform.position, MoveDistance, 10);
        // Faces along the player's current path segment.
        transform.forward = (mCenterPath.GetNodePosWithIndex(m_Father.mCurrentClosetIndex + 1) - mCenterPath.GetNodePosWithIndex(m_Father.mCurrentClosetIndex));
    }

    public void ActiveAutoMove()
    {
        m_IsRefreshMove = false;
    }

    private void InitPath()
    {
        m_Path.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            m_Path.Add(new PathSaveNode());
            m_Path[m_Path.Count - 1].ActionTime = Mathf.Abs(i - transform.childCount / 2.0f)* 0.1f + 0.95f;
            for (int j = 0; j < transform.GetChild(i).childCount; j++)
            {
                m_Path[m_Path.Count - 1].Path.Add(transform.GetChild(i).GetChild(j));
            }
        }
    }

    protected PathSaveNode GetRandomPath()
    {
        int PathCount = m_RandomPath.Count;

        // The integer max is exclusive, so the list's last entry cannot be picked. The last pick
        // is held out, and the pick before it is appended at the end, so the two most recent lanes
        // are never chosen. With A,B,C,D: A is picked giving [B,C,D]; B is picked giving [C,D,A];
        // C or D comes next.
        PathSaveNode m_RandomNode = m_RandomPath[Random.Range(0, PathCount - 1)];
        m_RandomPath.Remove(m_RandomNode);

        if (beforeRandomNode != null && m_RandomPath.IndexOf(beforeRandomNode) == -1)
        {
            m_RandomPath.Add(beforeRandomNode);
        }

        beforeRandomNode = m_RandomNode;
        return m_RandomNode;
    }

    public void OnDrawGizmos()
    {
        if (IsInit)
        {
            IsInit = false;
            InitPath();
        }

        for (int i = 0;i < m_Path.Count;i++)
        {
            if (m_Path[i] != null && m_Path[i].Path.Count > 1)
            {
                iTween.DrawPath(m_Path[i].Path.ToArray());
            }
        }
    }

    void OnGUI()
    {
    }
}
