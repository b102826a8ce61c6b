/*
 * Turns a die to show a given face: the roll animation's events first set the parent's X rotation
 * to the target angle, then run the stored callback.
 */
using UnityEngine;

public class UILottery_RotateDice : MonoBehaviour
{
    private float mTargetRotate;
    private Transform mCurrentTransform;
    private float mOriginRotate = -120;    //开始
    private float mRotateSpace = 60;      //每次旋转60度
    private RegistFunction mAniCallBack;
    private int mCacheDiceNumber;

    void Awake()
    {
        mCurrentTransform = transform;
    }

    public void SetStartDiceWithNumbet(int Number, RegistFunction Callback)
    {
        //播放之中禁止操作
        if (animation.isPlaying) return;
        // Faces 1 to 6 map to 0 to 5, so the angle is -120 + 60 times that, e.g. 4 gives 60
        // degrees; 7 wraps to face 1.
        Number = (Number - 1) % 6;

        mTargetRotate = mOriginRotate + Number * mRotateSpace;
        mAniCallBack = Callback;
        animation.enabled = true;
        animation.Play();
    }

    public void OnDiceChangeNumber()
    {
        mCurrentTransform.parent.localEulerAngles = new Vector3(mTargetRotate, 0, 0);
    }
    public void OnDiceAnimationOver()
    {
        if (mAniCallBack != null)
        {
            // The callback always receives null.
            mAniCallBack(null);
        }
    }
}
