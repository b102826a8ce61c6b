/*
 * Bobs the object up and down by easing its height toward 6, then toward 0, flipping the target
 * whenever the height is within 0.1 of it.
 */
using UnityEngine;

public class GamePropsJump : MonoBehaviour 
{
    private float mCurrentJumpHeight = 0f;
    private Vector3 OriginPos;
    public float JumpSpeed = 0.4f;
    private float JumpHeight = 6f;

    void Start()
    {
        OriginPos = transform.localPosition;
    }

	void Update()
    {
        // This eases exponentially; with JumpSpeed 0.4 each half cycle takes about ln(60)/0.4,
        // roughly 10 seconds.
        mCurrentJumpHeight = Mathf.Lerp(mCurrentJumpHeight, JumpHeight, Time.deltaTime * JumpSpeed);
        transform.localPosition = OriginPos + Vector3.up * mCurrentJumpHeight;
        if (Mathf.Abs(mCurrentJumpHeight - JumpHeight) < 0.1f) 
        {
            if (JumpHeight > 1f)
            {
                JumpHeight = 0f;
            }
            else
            {
                JumpHeight = 6f;
            }
        }
	}
}
