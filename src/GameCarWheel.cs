/*
 * Drives one visual wheel: it steers its own transform, spins its first child, and lays skid marks
 * and a hand-brake effect at a ground point. InitRayPoint must run before SetSkidMarks, which
 * otherwise logs and returns. InitHandBreakEffect is needed for the brake effect to show.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCarWheel : MonoBehaviour 
{

    protected GameCarSkidmarks mSkidMarks;
    protected int mLastSkid = -1;

    protected Transform mMoveWheel;
    protected Transform mCurrentTransform;

    private Transform RayPoint;

    private List<Vector3> PosList = new List<Vector3>();

    private EffectCarHandBreak mBreakEffect;

    void Awake()
    {
        mCurrentTransform = transform;
        // Requires at least one child, which is the part that spins.
        mMoveWheel = mCurrentTransform.GetChild(0);
    }

    void Start()
    {
        if (NGUITools.FindInParents<GameCarBase>(gameObject) == null)
        {
            return;
        }
    }

    public void InitRayPoint()
    {
        mSkidMarks = FindObjectOfType(typeof(GameCarSkidmarks)) as GameCarSkidmarks;
        RaycastHit hit;
        // Places RayPoint 0.1 above the road below the wheel, or at local (0, −1.26, 0) when no
        // road is hit.
        if (Physics.Raycast(mCurrentTransform.position, -Vector3.up, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Road")))
        {
            RayPoint = new GameObject().transform;
            OtherTool.FixTransformParent(transform, RayPoint);
            RayPoint.position = hit.point + Vector3.up * 0.1f;
        }
        else
        {
            RayPoint = new GameObject().transform;
            OtherTool.FixTransformParent(transform, RayPoint);
            RayPoint.localPosition = new Vector3(0f, -1.26f, 0f);
            LogManager.Log("Cant RayCast SkidMarks");
        }
    }

    public void InitHandBreakEffect(int TargetQuality)
    {
        mBreakEffect = ((Object)Instantiate(ResourcesManager.Singleton().LoadGameEffectObj("Game_HandBreakEffect"))as GameObject).GetComponent<EffectCarHandBreak>();
        OtherTool.FixTransformParent(transform, mBreakEffect.transform);
        mBreakEffect.name = "Game_HandBreakEffect";
        mBreakEffect.SetEmitRate(TargetQuality);
    }

    public void SetWheelRotate(float Angle)
    {
        mCurrentTransform.localEulerAngles = new Vector3(0f, Angle, 0f);
    }

    public void SetWheelMove(float Move)
    {
        // The rotation adds up with each call, so Move is degrees per call, not an absolute angle.
        mMoveWheel.Rotate(Vector3.left * Move);
    }

    public void SetSkidMarks(float Intensity, Vector3 BreakEffectForward)
    {
        if (mSkidMarks == null)
            return;

        if (RayPoint == null)
        {
            Debug.LogError("RayPoint == null,name:" + name);
            return;
        }
        // A mark is added only after RayPoint has moved more than one unit since the last mark;
        // tmpPos starts at the origin.
        if ((tmpPos - RayPoint.position).sqrMagnitude > 1)
        {
            // Passes the previous mark's index along with the new mark, and lowers the intensity
            // by 0.1.
            mLastSkid = mSkidMarks.AddSkidMark(RayPoint.position, Vector3.up, Intensity - 0.1f, mLastSkid);
            tmpPos = RayPoint.position;
        }

        if (mBreakEffect == null)
            return;

        // Above 0.3 the effect shows at RayPoint, facing along BreakEffectForward; otherwise it is
        // stopped.
        if (Intensity > 0.3f)
        {
            mBreakEffect.ShowBreakEffect(Intensity);
            mBreakEffect.transform.position = RayPoint.position;
            mBreakEffect.transform.LookAt(mBreakEffect.transform.position + BreakEffectForward);
        }
        else
        {
            mBreakEffect.StopBreakEffect();
        }
    }

    public void ClearSkildMarks()
    {
        // The next mark is added with −1 as its previous index, the same value used before any
        // mark was laid.
        mLastSkid = -1;
        if (mBreakEffect != null)
            mBreakEffect.StopBreakEffect();
    }

    private Vector3 tmpPos;
    private void OnDrawGizmos()
    {
    }
}
