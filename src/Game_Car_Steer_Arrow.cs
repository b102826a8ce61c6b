/*
 * Turns the arrow's first child to the wheel angle, keeps the arrow's rotation matched to the
 * target transform, and on alternate frames casts a ray along the child's forward direction. The
 * ray tints the material red when it hits the Collider, Npc or Enemy layers, and sets the default
 * tint otherwise. InitWithTargetRotate must be called before SetWheelAngle.
 */
using UnityEngine;

public class Game_Car_Steer_Arrow : MonoBehaviour 
{
    Transform mCurrentTransform;
    Transform mRotateTransform;
    Transform mTargetTransform;
    public Material mMat;

    public float RaycastDistance;
    public float RaycastStart;
    bool IsInit;
    Quaternion mCurrentRotate;

    void Start()
    {
        mCurrentTransform = transform;
        mRotateTransform = transform.GetChild(0);
    }

    public void InitWithTargetRotate(Transform RotateCarPos)
    {
        mTargetTransform = RotateCarPos;
    }

    public void SetWheelAngle(float WheelAngle)
    {
        mRotateTransform.localEulerAngles = new Vector3(0, WheelAngle, 0);
        mCurrentTransform.rotation = mTargetTransform.rotation; ;
    }

    void Update()
    {
        RaycastForward();
    }

    void InitRotate()
    {
        IsInit = true;
        mCurrentRotate = transform.rotation;
    }

    void RaycastForward()
    {
        // Only odd frames cast the ray, which halves the physics queries; the tint can therefore
        // lag by one frame.
        if (Time.frameCount % 2 == 0)
        {
            return;
        }
        // The ray starts RaycastStart ahead of the child and reaches RaycastDistance beyond that;
        // OnDrawGizmos draws the same segment in the editor.
        if (Physics.Raycast(mRotateTransform.position + mRotateTransform.forward * RaycastStart, mRotateTransform.forward, RaycastDistance, 1 << LayerMask.NameToLayer("Collider") | 1 << LayerMask.NameToLayer("Npc") | 1 << LayerMask.NameToLayer("Enemy")))
        {
            mMat.SetColor("_TintColor", Color.red);
        }
        else
        {
            mMat.SetColor("_TintColor", new Color32(0, 222, 255, 255));
        }
    }

     void OnDrawGizmos()
    {
        Gizmos.DrawLine(transform.GetChild(0).position + transform.GetChild(0).forward * RaycastStart, transform.GetChild(0).position + transform.GetChild(0).forward * (RaycastStart + RaycastDistance));
    }
}
