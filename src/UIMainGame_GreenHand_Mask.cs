/*
 * Fades a black mask in or out on events by stepping the tint alpha of the first child's material
 * each frame. Show sets a rate of ShowMaskSpeed per second and hide sets its negative, and Update
 * stops once alpha leaves the 0 to 1 range.
 */
using UnityEngine;

public class UIMainGame_GreenHand_Mask : Controller
{
    public float ShowMaskSpeed;

    private bool mIsPlay = false;
    private float mHideSpeed = 0;
    
    private Material mMaskMat;

    void OnEnable()
    {
        RegistEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_SHOW_GREENHAND_MASK, OnHandleShowGreenHandMask);
        RegistEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_HIDE_GREENHAND_MASK, OnHandleHideGreenHandMask);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_SHOW_GREENHAND_MASK, OnHandleShowGreenHandMask);
        UnRegistEvent(GameEvent.GreenHandEvent.EVENT_GREENHAND_HIDE_GREENHAND_MASK, OnHandleHideGreenHandMask);
    }

    void Start()
    {
        // Reading renderer.material gives this renderer its own material instance, so the fade
        // changes only this mask.
        mMaskMat = transform.GetChild(0).renderer.material;
    }

    private object OnHandleShowGreenHandMask(object pSender)
    {
        mIsPlay = true;
        mHideSpeed = ShowMaskSpeed;
        LogManager.Log("ShowMask");
        return null;
    }

    private object OnHandleHideGreenHandMask(object pSender)
    {
        mIsPlay = true;
        LogManager.Log("HideMask");
        mHideSpeed = -ShowMaskSpeed;
        return null;
    }

    // Update is called once per frame
    void Update()
    {
        if (!mIsPlay)
        {
            return;
        }

        // Steps are based on the target frame rate, not measured time: with ShowMaskSpeed 2 at 30
        // fps, each frame adds about 0.067.
        Color targetColor = new Color(0, 0, 0, mMaskMat.GetColor("_TintColor").a + mHideSpeed * (1.0f / Application.targetFrameRate));
        mMaskMat.SetColor("_TintColor", targetColor);

        // The last step is written before stopping, so alpha can end slightly below 0 or above 1.
        if (targetColor.a < 0 || targetColor.a > 1)
        {
            mIsPlay = false;
        }
    }
}
