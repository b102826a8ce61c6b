/*
 * Holds a race result set in the inspector and copies it onto a GameCarPlayer through GetResult.
 */
using UnityEngine;

public class MainGameResult : MonoBehaviour {

	public int ranking;
	public float move_distance;
	public float cost_time;
	public int pickup_copper;
	public float max_speed;
	public int certain_time_destory_car;
	public int crash_count;
	public float left_hp;
	public int trigger_N2_times;
	public float drift_distance;
	public int destroy_sp;
	/// <summary>
	/// Copies the values, with trigger_N2_times and max_speed each filling two player fields, then
	/// clears GlobalConst.UpLoadRecordPath and adds a fixed pick item.
	/// </summary>
	public void GetResult(GameCarPlayer Target)
	{
		Target.mCurrentRankNumber = ranking;
		Target.mCurrentMoveTime = cost_time;
		Target.mCurrentMoveDistance = move_distance;
		Target.mCurrentGold = pickup_copper;
		Target.mHP = left_hp;
		Target.mCollideTimes = crash_count;
		Target.mCurrentNo2Times_1 = trigger_N2_times;
		Target.mCurrentNo2Times = trigger_N2_times;
		Target.mCurrentDestroyCarRob = certain_time_destory_car;
		Target.mCurrentMaxSpeed = max_speed;
		Target.mCurrentMaxSpeedWithNo2 = max_speed;
		Target.mCurrentDriftDistance = drift_distance;
		Target.mCurrentDestroyCarRob = destroy_sp;
		GlobalConst.UpLoadRecordPath = false;
		Target.AddPickItem(10021, 48);
	}
}
