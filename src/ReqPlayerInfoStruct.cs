/*
 * Tracks whether a player-info request was made, and when to remove it.
 */
using UnityEngine;
using zenvodor.protocol;

public class ReqPlayerInfoStruct
{
    public ReqPlayerInfoStruct(float TargetTime)
    {
        RemoveTime = TargetTime;
    }

    public bool IsRequest;
    public float RemoveTime;
}
