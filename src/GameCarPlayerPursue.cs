/*
 * A player car variant that attaches a damage effect in Awake and raises the game-over event
 * before stopping fast, sound and friction effects. FixedUpdate steps the car at fixed delta while
 * time runs and the car is neither stopped nor destroyed, and applies a break effect on every
 * fixed step once it is destroyed. ShootMissile spends the whole missile count in one event whose
 * damage and count come from the reward config for this car's ID.
 */
using UnityEngine;
using System;

/// <summary>
/// 玩家赛车(竞速赛车物理模块)
/// </summary>
public class GameCarPlayerPursue : GameCarPlayer
{

    public GameCarPlayerPursue()
        : base()
    {
        
    }

    //--------------------------------------------
	//Unity函数
	
	protected override void Awake()
    {
        base.Awake();
        
        // Instantiates the damage prefab, takes its EffectCarDestroy component and parents it
        // under this car.
        mHurtEffect = (Instantiate(ResourcesManager.Singleton().LoadGameEffectObj("Car_Damage")) as GameObject).GetComponent<EffectCarDestroy>();
        OtherTool.FixTransformParent(transform, mHurtEffect.transform);
        mHurtEffect.name = "Car_DamageEffect";
    }
	
	protected override void MakeGameOver(bool IsSuccess)
    {
        // The event is sent before the local effects stop.
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_GAME_OVER, IsSuccess);

        if (mFastEffect != null)
        {
            mFastEffect.StopFastEffect();
        }

        if (mAudio != null)
        {
            mAudio.mIsPlayGrilEffect = false;
        }

        if (mAudio != null)
        {
            mAudio.mIsPlayCarEffect = false;
        }

        if (mColliderEffect != null)
        {
            mColliderEffect.StopFrictionEffect();
        }

    }

    public override void SetHP(float HPValue)
    {
        base.SetHP(HPValue);
        if (m_IsOver)
        {
            return;
        }
    }

    //游戏物理系
    //--------------------------------------------
    protected override void FixedUpdate()
    {
        if(Time.timeScale >= 0.05f && !m_IsStop && !m_IsDestroy)
        {
            UpdateCar(Time.fixedDeltaTime);
        }
        else if(m_IsDestroy)
        {
            ApplyBreakEffect();
        }
    }

    //道具发放
    //--------------------------------------------
    public override void ShootMissile()
    {
        if (GetMissileCount() <= 0)
        {
            return;
        }
        // All held missiles are used by one shot.
        mMissileCount = 0;
        PlayerMissileInfo Info = new PlayerMissileInfo();
        MaterialRewardConfigInfo RewardInfo = DataConfigMaterialReward.Singleton().getConfigInfo(mParameter.mCarID);
        // Damage is drawn only in golden material mode; Range's upper bound is exclusive, so a
        // length of 3 picks index 0, 1 or 2.
        if (mMainType == JalvoLiaMainType.GoldenMaterial && RewardInfo.Income.Length > 0)
        {
            Info.m_damageHp = RewardInfo.Income[UnityEngine.Random.Range(0, RewardInfo.Income.Length)];
        }
        Info.m_missileCount = RewardInfo.Missile;
        SendEvent(GameEvent.FightingEvent.EVENT_FIGHT_TRIGGER_ATK_MISSILE, Info);
    }

    public override void AddPickItem(int ItemID, int ItemCount)
    {
        base.AddPickItem(ItemID, ItemCount);
    }
}
