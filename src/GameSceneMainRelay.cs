/*
 * Two race scenes built on GameSceneMainGame that differ in how start points are found and how AI
 * cars are created. GameSceneMainRelay collects StartPos_ children and gives the player the
 * CarrerPlayerPos start plus its children. It rebases the player's position index to that start
 * and can derive AI stats from the player cars. GameSceneMainRob collects Rob_ children and turns
 * off the player's throttle after spawning. It copies AI stats straight from the send info and
 * calls SetGameOver(true) on the player car when a car-destroy event carries the value 4.
 */
using UnityEngine;


//--------------全局类__接力赛场景--------------

/// <summary>
/// 接力赛场景
/// </summary>
public class GameSceneMainRelay : GameSceneMainGame
{
    /// <summary>
    /// Start points are found by name from StartPos_0 up to StartPos_19, stopping at the first gap,
    /// so StartPos_0, _1, _2 and _4 yield three entries. CarrerPlayerPos must index one of the
    /// found points, or the list lookups below throw.
    /// </summary>
    protected override void InitLevel()
    {
        for (int i = 0; i < 20; ++i)
        {
            Transform mChild = OtherTool.GetChildWithName("StartPos_" + i, transform);
            if (mChild == null)
            {
                break;
            }
            StartAIPosList.Add(mChild);
        }
        // The player list holds the chosen start point first, then each of its direct children in
        // order.
        StartPlayerPosList.Add(StartAIPosList[DataConfigGame.CarrerPlayerPos]);
        for (int i = 0; i < StartAIPosList[DataConfigGame.CarrerPlayerPos].childCount; ++i)
        {
            StartPlayerPosList.Add(StartAIPosList[DataConfigGame.CarrerPlayerPos].GetChild(i));
        }


        // NPC points are gathered the same way from NPCPos_0 onward until the first missing name.
        for (int i = 0; i < 88888; ++i)
        {
            Transform mChild = OtherTool.GetChildWithName("NPCPos_" + i, transform);
            if (mChild == null)
            {
                break;
            }
            StartNPCPosList.Add(mChild);
        }
    }
    /// <summary>
    /// 初始化 玩家
    /// </summary>
    protected override void InitMainCharacter(int Pos, int Number, DataLevelCarSendInfo Info, uint LapLimit, float LapTime, bool IsAutoDrive, bool IsSupple, float FixRotateFactor, bool IsOverMove, int CharacterLevel)
    {
        // Pos is rebased to the player's start slot and clamped at 0 before the base call: with
        // CarrerPlayerPos 3, Pos 5 becomes 2 and Pos 1 becomes 0.
        base.InitMainCharacter(Mathf.Max(0, Pos - DataConfigGame.CarrerPlayerPos), Number, Info, LapLimit, LapTime, IsAutoDrive, IsSupple, FixRotateFactor, IsOverMove, CharacterLevel);
    }
    /// <summary>
    /// 初始化 AI
    /// </summary>
    protected override void InitEnemy(int EnemyCount, int Pos, int Number, DataLevelEnemySendInfo Info, uint LapLimit, float LapTime, bool IsCouldOverTake, float PropertyFixFactor, int CharacterLevel)
    {
        GameCarAI mCarComponent = (Instantiate(ResourcesManager.Singleton().LoadGameCarObj("AI", true)) as GameObject).GetComponent<GameCarAI>();
        // The car is parented to its slot only long enough to zero its local position and
        // rotation, so it takes the slot's world pose. Reassigning the parent to the scene root
        // keeps that world pose.
        mCarComponent.transform.parent = StartAIPosList[Pos];
        mCarComponent.transform.localPosition = Vector3.zero;
        mCarComponent.transform.localEulerAngles = Vector3.zero;
        mCarComponent.transform.localScale = Vector3.one;
        mCarComponent.transform.parent = transform;
        mCarComponent.gameObject.layer = LayerMask.NameToLayer("Enemy");
        //初始車
        if (Info.UnitInfo != null)
        {
            // A car whose ActiveNet is nonzero starts with speed -1 instead of
            // CAR_START_MOVE_SPEED. This branch hands UnitInfo to InitCar, and no stats are set on
            // mParameter here.
            mCarComponent.InitCar(m_GameCarPlayer, Info.CarID, Pos, Info.UserID, Info.UserName, Number, Info.UnitInfo, LapLimit, LapTime,
                (int)Info.ActiveNet != 0 ? -1 : GlobalConst.CAR_START_MOVE_SPEED, IsCouldOverTake, Info.ActiveNet, Info.ModelID, 
                1, CharacterLevel
                );
        }
        else//DrivieTest用
        {
            // Without UnitInfo, null goes to InitCar and the acceleration stats are derived below
            // from the player cars.
            mCarComponent.InitCar(m_GameCarPlayer, Info.CarID, Pos, Info.UserID, Info.UserName, Number, null, LapLimit, LapTime,
                (int)Info.ActiveNet != 0 ? -1 : GlobalConst.CAR_START_MOVE_SPEED, IsCouldOverTake, Info.ActiveNet, Info.ModelID, 
                1, CharacterLevel
                );

            //计算平均属性
            float mAccekeration = 0, mACDecay = 0;
            // This needs at least one entry in m_UserCarList, because the sums are divided by its
            // count. With none, 0/0 gives NaN.
            for (int i = 0; i < m_UserCarList.Count; ++i)
            {
                mAccekeration += m_UserCarList[i].mParameter.GetAcceleration();
                mACDecay += m_UserCarList[i].mParameter.GetAccelerationFactor();
            }

            // The averages are scaled by the exponent EnemyCount-1-Pos. With EnemyCount 4 and Pos
            // 1 the exponent is 2, so acceleration is the average×0.9025 and decay the
            // average×1.1025. The AI at Pos 3 gets the plain averages.
            mCarComponent.mParameter.mAcceleration = mAccekeration / m_UserCarList.Count * Mathf.Pow(0.95f, (EnemyCount - 1 - Pos));
            mCarComponent.mParameter.mAccelerationFactor = mACDecay / m_UserCarList.Count * Mathf.Pow(1.05f, (EnemyCount - 1 - Pos));
            mCarComponent.mParameter.mNo2SpeedUp = Info.N2OAccelerationUp;
            mCarComponent.mParameter.mNo2MaxSpeedUp = Info.N2OMaxSpeedUp;
            mCarComponent.mParameter.mNo2MaxValue = Info.N2O;
            // InitParameter is called only after every mParameter field above is assigned.
            mCarComponent.mParameter.InitParameter();
        }

        // The level setters and overtake settings apply in both branches, after InitCar.
        mCarComponent.SetControlLevel(Info.ControlLevel);
        mCarComponent.SetDriverLevel(Info.DriveLevel);
        mCarComponent.SetDriftLevel(Info.DriftLevel);
        mCarComponent.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
        mCarComponent.SetNo2MaxSpeedLevel_3(Info.No2Level_3);

        mCarComponent.SetOverTakeInfo(Info.OverTakeTimeProbability, Info.OverTakeMin, Info.OverTakeMax, Info.MinNo2Time, Info.MaxNo2Time, Info.MinWaitTime, Info.MaxWaitTime, Info.OverTakeProbability, Info.OverTakeSpaceTime);

        // The init event goes out before the car is named and added to m_GameCarList and
        // m_AllGameCarList, so listeners receive it before it is in those lists.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_ENEMY, mCarComponent);

        mCarComponent.name = "AI_" + Pos;
        m_GameCarList.Add(mCarComponent);
        m_AllGameCarList.Add(mCarComponent);
    }

}


/// <summary>
/// 接力探险 仿GameSceneMainInstance
/// </summary>
public class GameSceneMainRob : GameSceneMainGame
{
    protected override void OnEnable()
    {
        base.OnEnable();
        // The destroy listener is added while the scene is enabled and removed in OnDisable,
        // alongside the base registrations.
        RegistListen(GameEvent.FightingEvent.EVENT_FIGHT_CAR_DESTROY, OnListenCarDestroy);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        UnRegistListen(GameEvent.FightingEvent.EVENT_FIGHT_CAR_DESTROY, OnListenCarDestroy);
    }
    private object OnListenCarDestroy(object pSender)
    {
        // pSender is unboxed as int, so the event must carry a boxed int. Only the value 4 sets
        // the player car to game over, and any other value is ignored.
        if ((int)pSender == 4)
        {
            m_GameCarPlayer.SetGameOver(true);
        }
        return null;
    }

    /// <summary>
    /// This is the same name search as the relay scene but on Rob_ names. Here the player list gets
    /// only the CarrerPlayerPos point, not its children.
    /// </summary>
    protected override void InitLevel()
    {
        for (int i = 0; i < 20; ++i)
        {
            Transform mChild = OtherTool.GetChildWithName("Rob_" + i, transform);
            if (mChild == null)
            {
                break;
            }
            StartAIPosList.Add(mChild);
        }
        StartPlayerPosList.Add(StartAIPosList[DataConfigGame.CarrerPlayerPos]);
        for (int i = 0; i < 88888; ++i)
        {
            Transform mChild = OtherTool.GetChildWithName("NPCPos_" + i, transform);
            if (mChild == null)
            {
                break;
            }
            StartNPCPosList.Add(mChild);
        }
    }
    protected override void InitMainCharacter(int Pos, int Number, DataLevelCarSendInfo Info, uint LapLimit, float LapTime, bool IsAutoDrive, bool IsSupple, float FixRotateFactor, bool IsOverMove, int CharacterLevel)
    {
        base.InitMainCharacter(Pos, Number, Info, LapLimit, LapTime, IsAutoDrive, IsSupple, FixRotateFactor, IsOverMove, CharacterLevel);
        // Throttle is disabled on the last entry of m_UserCarList, which is taken to be the car
        // the base call just spawned.
        m_UserCarList[m_UserCarList.Count - 1].SetIsEnableThrottle(false);
    }
    /// <summary>
    /// 初始化 AI
    /// </summary>
    protected override void InitEnemy(int EnemyCount, int Pos, int Number, DataLevelEnemySendInfo Info, uint LapLimit, float LapTime, bool IsCouldOverTake, float PropertyFixFactor, int CharacterLevel)
    {
        // Loads the "Rob" car object and takes its GameCarRob component through a GameCarAI
        // variable. Placement then follows the relay pattern.
        GameCarAI mCarComponent = (Instantiate(ResourcesManager.Singleton().LoadGameCarObj("Rob", true)) as GameObject).GetComponent<GameCarRob>();
        LogManager.Log(StartAIPosList[Pos]);
        mCarComponent.transform.parent = StartAIPosList[Pos];
        mCarComponent.transform.localPosition = Vector3.zero;
        mCarComponent.transform.localEulerAngles = Vector3.zero;
        mCarComponent.transform.localScale = Vector3.one;
        mCarComponent.transform.parent = transform;
        mCarComponent.gameObject.layer = LayerMask.NameToLayer("Enemy");

        // No UnitInfo is passed. Every stat, including max HP, is then copied straight from Info
        // before InitParameter.
        mCarComponent.InitCar(m_GameCarPlayer, Info.CarID, Pos, Info.UserID, Info.UserName, Number, null, LapLimit, LapTime,
(int)Info.ActiveNet != 0 ? -1 : GlobalConst.CAR_START_MOVE_SPEED, IsCouldOverTake, Info.ActiveNet, Info.ModelID,
1, CharacterLevel
);


        mCarComponent.mParameter.mAcceleration = Info.Acceleration;
        mCarComponent.mParameter.mAccelerationFactor = Info.AccelerationDecay;
        mCarComponent.mParameter.mNo2SpeedUp = Info.N2OAccelerationUp;
        mCarComponent.mParameter.mNo2MaxSpeedUp = Info.N2OMaxSpeedUp;
        mCarComponent.mParameter.mMaxHP = Info.Hp;
        mCarComponent.mParameter.mNo2MaxValue = Info.N2O;
        mCarComponent.mParameter.InitParameter();

        mCarComponent.SetControlLevel(Info.ControlLevel);
        mCarComponent.SetDriverLevel(Info.DriveLevel);
        mCarComponent.SetDriftLevel(Info.DriftLevel);
        mCarComponent.SetNo2MaxSpeedLevel_2(Info.No2Level_2);
        mCarComponent.SetNo2MaxSpeedLevel_3(Info.No2Level_3);
        // This calls SetActiveDestroy and sends EVENT_FIGHT_INIT_ROB in place of the relay's
        // init-enemy event.
        mCarComponent.SetActiveDestroy();
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_INIT_ROB, mCarComponent);

        mCarComponent.name = "AI_" + Pos;
        m_GameCarList.Add(mCarComponent);
        m_AllGameCarList.Add(mCarComponent);
    }
}
