/*
 * Byte-backed task update events; only 1 (state) and 6 (award) are defined, nothing between.
 */
namespace zenvodor.app.task
{
	public enum TaskUpdataEvent : byte
	{
		UPDATA_TASK_EVENT_TASK_STATE			= 1,			//更新任务状态
		UPDATE_TASK_EVENT_AWARD		= 6,// 更新任务奖励
	}
}
