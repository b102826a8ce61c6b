/*
 * Animates one tutorial finger. It can jump to a preset anchor and plays the "Pic" child's press
 * tween forward to press and in reverse to release. When the press tween is going forward, it
 * restarts the "Effect" child's alpha and scale tweens. The three public move tweens are driven
 * directly by the tutorial script.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIMainGame_GreenHand_Ani_Finger : MonoBehaviour
{
    public Transform[] FingerPos;

    public TweenPosition mRightFingerMove;
    public TweenPosition mRightFingerDriftStartMove;
    public TweenPosition mRightFingerDriftStartMove_B;

    Transform FingerPic;
    Transform FingerEffect;

    TweenPosition mFingerPicAction;
    List<UITweener> mEffectActionList = new List<UITweener>();

    void Awake()
    {
        // Children named "Effect" and "Pic" must exist with the expected tweens, or Awake or later
        // calls throw.
        FingerEffect = transform.FindChild("Effect");
        FingerPic = transform.FindChild("Pic");

        mFingerPicAction = FingerPic.GetComponent<TweenPosition>();

        mEffectActionList.Add(FingerEffect.GetComponent<TweenAlpha>());
        mEffectActionList.Add(FingerEffect.GetComponent<TweenScale>());
    }

    public void SetFingerPos(int Index)
    {
        // Moves the whole finger in world space to the chosen anchor; Index must be within
        // FingerPos.
        transform.position = FingerPos[Index].position;
    }

    public void SetFingerClick()
    {
        mFingerPicAction.PlayForward();
    }

    public void SetFingerOut()
    {
        mFingerPicAction.PlayReverse();
    }

    public void SetFingerToInit()
    {
        // Playing forward first sets the tween's direction, and then the tween is reset, disabled
        // and snapped to its start position so that it stays idle.
        mFingerPicAction.PlayForward();
        mFingerPicAction.ResetToBeginning();
        mFingerPicAction.enabled    = false;

        mFingerPicAction.transform.localPosition = mFingerPicAction.from;
    }

    public void OnHandleFingerClick()
    {
        // The tap effect plays only while the press tween's direction is forward, not while it is
        // releasing.
        if (mFingerPicAction.direction != AnimationOrTween.Direction.Forward)
            return;

        for (int i = 0; i < mEffectActionList.Count; ++i)
        {
            mEffectActionList[i].ResetToBeginning();
            mEffectActionList[i].PlayForward();
        }
    }
}
