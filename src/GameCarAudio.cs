using UnityEngine;

/// <summary>
/// Sounds of one race car: the engine (an AudioSource on the car whose pitch follows the gear),
/// the brake/drift/friction loops and the one-shot cues of nitro, props, collisions, rank and laps.
/// The one-shots go through SoundManager's sound effects by name. The cars call the state cues
/// (time running out, full nitro, rank, last lap) every frame, so each plays only when its state
/// changes.
/// </summary>
public class GameCarAudio : MonoBehaviour
{
    /// <summary>
    /// Off for AI cars heard from afar and during the tutorial talk: the car's own cues are skipped.
    /// </summary>
    [HideInInspector]
    public bool mIsPlayCarEffect = true;
    /// <summary>
    /// The race girl's voice cues (rank, nitro full…).
    /// </summary>
    [HideInInspector]
    public bool mIsPlayGrilEffect = true;

    public AudioSource mEngineAudio;

    private bool mIsNoTime;
    private bool mIsFullNo2;
    private bool mIsEnoughNo2;
    private bool mIsLastLap;
    private bool mIsFinishLap;
    private bool mIsUpGear;
    private bool mIsSpace;
    private bool mIsDrift;
    private bool mIsFriction;
    private int mLastRank = -1;

    void Awake()
    {
        if (mEngineAudio == null)
        {
            mEngineAudio = GetComponent<AudioSource>();
        }
    }

    private void PlayCar(string Name)
    {
        if (mIsPlayCarEffect)
        {
            SoundManager.Singleton().m_SoundEffect.Play(Name);
        }
    }

    private void PlayGril(string Name)
    {
        if (mIsPlayGrilEffect)
        {
            SoundManager.Singleton().m_SoundEffect.Play(Name);
        }
    }

    //==============================引擎==============================
    /// <summary>
    /// Pitch moves from MinRadio to MaxRadio across the current gear (Value of MaxValue), raised by
    /// AddValue (0.1 per running nitro stack).
    /// </summary>
    public void SetEngineEffectPitch(float Value, float MaxValue, float MinRadio, float MaxRadio, float AddValue)
    {
        if (mEngineAudio == null)
        {
            return;
        }
        float Percent = MaxValue > 0f ? Mathf.Clamp01(Value / MaxValue) : 0f;
        mEngineAudio.pitch = Mathf.Lerp(MinRadio, MaxRadio, Percent) + AddValue;
    }

    public void SetEngineUpGear()
    {
        if (mIsUpGear)
        {
            return;
        }
        mIsUpGear = true;
        PlayCar("GameCarUpGear");
    }

    public void StopEngineUpGear()
    {
        mIsUpGear = false;
    }

    //==============================刹车/漂移==============================
    public void StartSpace(float Intensity)
    {
        if (!mIsSpace)
        {
            mIsSpace = true;
            PlayCar("GameCarBreak");
        }
    }

    public void EndSpace()
    {
        mIsSpace = false;
    }

    public void StartDrift(float Intensity)
    {
        if (!mIsDrift)
        {
            mIsDrift = true;
            PlayCar("GameCarDrift");
        }
    }

    public void EndDrift()
    {
        mIsDrift = false;
    }

    public void PlayDriftEffect()
    {
        PlayGril("GameGrilDrift");
    }

    public void StartFrcition(float Intensity)
    {
        if (!mIsFriction)
        {
            mIsFriction = true;
            PlayCar("GameCarFriction");
        }
    }

    public void EndFrcition()
    {
        mIsFriction = false;
    }

    //==============================氮气==============================
    public void PlayNo2Effect(int No2Level)
    {
        PlayCar("GameCarNo2_" + Mathf.Clamp(No2Level, 1, 4));
    }

    public void PlayShootNo2Effect()
    {
        PlayCar("GameCarShootNo2");
    }

    public void PlayFullNo2Effect()
    {
        mIsEnoughNo2 = true;
        if (mIsFullNo2)
        {
            return;
        }
        mIsFullNo2 = true;
        PlayGril("GameGrilFullNo2");
    }

    public void PlayEnoughNo2Effect()
    {
        mIsFullNo2 = false;
        if (mIsEnoughNo2)
        {
            return;
        }
        mIsEnoughNo2 = true;
        PlayGril("GameGrilEnoughNo2");
    }

    public void PlayMaxSpeedEffect()
    {
        PlayCar("GameCarMaxSpeed");
    }

    public void PlaySuperSpeedUpEffect(int Level)
    {
        PlayCar("GameCarSuperSpeedUp_" + Level);
    }

    //==============================比赛==============================
    public void PlayNoTimeEffect()
    {
        if (mIsNoTime)
        {
            return;
        }
        mIsNoTime = true;
        PlayGril("GameGrilNoTime");
    }

    public void StopNoTimeEffect()
    {
        mIsNoTime = false;
    }

    public void PlayRankEffect(int Rank)
    {
        if (Rank == mLastRank)
        {
            return;
        }
        // The first rank of the race is only recorded.
        bool IsFirst = mLastRank < 0;
        mLastRank = Rank;
        if (!IsFirst && Rank >= 1 && Rank <= 3)
        {
            PlayGril("GameGrilRank_" + Rank);
        }
    }

    public void PlayLastLapEffect()
    {
        if (mIsLastLap)
        {
            return;
        }
        mIsLastLap = true;
        PlayGril("GameGrilLastLap");
    }

    public void PlayFinishLapEffect()
    {
        if (mIsFinishLap)
        {
            return;
        }
        mIsFinishLap = true;
        SoundManager.Singleton().m_SoundEffect.Play("FinishGame");
    }

    public void PlayOverTakeEffect()
    {
        PlayGril("GameGrilOverTake");
    }

    //==============================碰撞==============================
    public void PlayCollisionEffect()
    {
        PlayCar("GameCarCollision");
    }

    public void PlayColliderEffect()
    {
        PlayCar("GameCarCollider");
    }

    public void PlayCollideEffect()
    {
        PlayCar("GameCarCollide");
    }

    public void PlayRigidColliderEffect()
    {
        PlayCar("GameCarRigidCollider");
    }

    public void PlayDestroyCarEffect()
    {
        PlayGril("GameGrilDestroyCar");
    }

    public void PlayDestroySelfEffect()
    {
        PlayCar("GameCarDestroySelf");
    }

    public void PlayDestroyTargetEffect()
    {
        PlayCar("GameCarDestroyTarget");
    }

    //==============================道具==============================
    public void StartPropsAudioNo2()
    {
        PlayCar("GamePropsNo2");
    }

    public void StartPropsAudioGold()
    {
        PlayCar("GamePropsGold");
    }

    public void StartPropsAudioAddTime()
    {
        PlayCar("GamePropsAddTime");
    }

    public void StartPropsAudioBox()
    {
        PlayCar("GamePropsBox");
    }

    public void StartPropsAudioFix()
    {
        PlayCar("GamePropsFix");
    }

    public void StartPropsAudioSpeedUP()
    {
        PlayCar("GamePropsSpeedUP");
    }

    public void StartPropsNoHurt()
    {
        PlayCar("GamePropsNoHurt");
    }

    public void StartPropsPickItem()
    {
        PlayCar("GamePropsPickItem");
    }

    public void PlayPropsFixEffect()
    {
        PlayGril("GameGrilPropsFix");
    }

    public void PlayPropsSpeedUpEffect()
    {
        PlayGril("GameGrilPropsSpeedUp");
    }
}
