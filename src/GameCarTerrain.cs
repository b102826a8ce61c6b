/*
 * Keeps a car's height on the road. Before the base Update, it casts down onto the Road layer and
 * snaps or eases the car to the hit point, marking it as flying when it is well above. It falls
 * back to the closest path node's height when nothing is hit.
 */
using UnityEngine;

/// <summary>
/// 因为部分车辆和玩家一样，高度不需要处理，所以放在这里
/// </summary>
public class GameCarTerrain : GameCarPathNode
{
    public float CheckFlyDistance = 0.8f;
    public Transform RaycastInFlyPos;               // 检测是否在天空中浮动的点

    protected int FixHeightFactor = 1;
    protected int FixHeightFrame = 0;
    protected int FixOutPosFactor = 3;              // 检测飞车射线检测长度

    RaycastHit hit = new RaycastHit();

    public Vector3 LastPos;

    protected GameObject LastObj;

    protected override void Update()
    {
        FixCarHeight();
        base.Update();
    }

    /// <summary>
    /// 项目中给的版本飞车检测有问题，需要检测飞车状态修正高度
    /// </summary>
    protected virtual void FixCarHeight()
    {
        // The ray starts 15 above RaycastInFlyPos and reaches 25 along the car's down axis, so it
        // finds road from 15 above to 10 below that point.
        if (Physics.Raycast(RaycastInFlyPos.position + Vector3.up * 15, -transform.up, out hit, 25f, 1 << LayerMask.NameToLayer("Road")))
        {
            // Example: a car at 10 over road at 9.9 differs by −0.1, so it snaps to 9.91; over
            // road at 9.5 it differs by −0.5, so it eases down at Time.deltaTime × 6 and counts as
            // flying.
            if(hit.point.y - transform.position.y > -0.215f)
            {
                // Only player cars have their flying state cleared here.
                if(m_CarType == ECarType.Player && m_IsInFly)
                    m_IsInFly = false;

                transform.position = new Vector3(transform.position.x, hit.point.y + 0.01f, transform.position.z);
            }
            else
            {
                m_IsInFly = true;
                transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, hit.point.y + 0.01f, Time.deltaTime * 6), transform.position.z);
            }
            m_TerrainNormal = hit.normal;
            LastPos = hit.point;
            LastObj = hit.collider.gameObject;
        }
        else if (m_ClosePathNode != null)
        {
            transform.position = new Vector3(transform.position.x, m_ClosePathNode.transform.position.y + 0.01f, transform.position.z);
        }
    }

    private bool CheckIsInFly()
    {
        return Physics.Raycast(RaycastInFlyPos.position, Vector3.down, CheckFlyDistance);
    }
}
