using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawn point of the NPC traffic (a map's NPCPos_n objects). It serves only the race types listed
/// (an empty list serves all). Each child marks one NPC car; the car follows the road's center
/// path, driven backwards when IsRevertPath (oncoming traffic).
/// </summary>
public class GameStartNPCPos : MonoBehaviour
{
    public GameMainType[] m_MainType = new GameMainType[0];
    public uint[] m_SubType = new uint[0];
    public bool IsRevertPath;

    public List<StructNPCInitPos> GetInitStartPos()
    {
        List<StructNPCInitPos> PosList = new List<StructNPCInitPos>();
        List<Vector3> CenterPath = new List<Vector3>();
        if (GameSceneCenterPathManager.Singleton() != null)
        {
            CenterPath.AddRange(GameSceneCenterPathManager.Singleton().GetRoadPath());
        }
        if (IsRevertPath)
        {
            CenterPath.Reverse();
        }
        if (transform.childCount == 0)
        {
            StructNPCInitPos Pos = new StructNPCInitPos();
            Pos.InitPos = transform.position;
            Pos.CenterPath = CenterPath;
            PosList.Add(Pos);
            return PosList;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            StructNPCInitPos Pos = new StructNPCInitPos();
            Pos.InitPos = transform.GetChild(i).position;
            Pos.CenterPath = CenterPath;
            PosList.Add(Pos);
        }
        return PosList;
    }
}
