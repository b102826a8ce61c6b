/*
 * Animates one closing hint: StartIn plays the move-in sound and tween and remembers the parent
 * panel; later calls chain the wait and move-out tweens, and OnFinishMoveOut reports back so the
 * parent can count finished hints.
 */
using UnityEngine;

public class UIMainGame_GreenHand_Over_Hint : MonoBehaviour {

    public AudioClip MoveIn;
    public AudioClip MoveOut;

    public TweenPosition mMoveInAction;
    public TweenPosition mMoveOutAction;
    public TweenPosition mMoveWaitAction;

    private AudioSource mAudio;

    public float WaitTime;
    private float WaitTimer = 0f;

    /// <summary>
    /// Set by StartIn; OnFinishMoveOut needs it, so StartIn must run before the hint finishes
    /// moving out.
    /// </summary>
    UIMainGame_GreenHand_Over mFather;
    bool mIsWait = false;

    void Start()
    {
        mAudio = audio;
    }

    public void StartIn( UIMainGame_GreenHand_Over Father )
    {
        mAudio.clip = MoveIn;
        mAudio.Play();

        mMoveInAction.PlayForward();
        mFather = Father;
    }

    public void StartOut()
    {
        mMoveOutAction.PlayForward();
    }

    public void OnFinishMoveIn()
    {
        mMoveWaitAction.PlayForward();
    }

    public void OnFinishMoveOut()
    {
        mFather.OnFinishMove();
    }

    void Update()
    {
        if (!mIsWait)
        {
            return;
        }
        WaitTimer += RealTime.deltaTime;
        // Counts unscaled time and calls StartOut once, since mIsWait is cleared on the same
        // frame.
        if ( WaitTimer > WaitTime )
        {
            mIsWait = false;
                StartOut();

        }
    }

}
