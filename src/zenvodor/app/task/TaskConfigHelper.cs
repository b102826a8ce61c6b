/*
 * Byte-backed task constants: count limits, four task states and the main or side task kind.
 */
namespace zenvodor.app.task
{
    public enum TaskBase : byte
    {
	/// <summary>
	/// LIMIT_COUNT_MAX and PRAISE_COUNT_MAX share the value 3, so casting 3 back to TaskBase cannot
	/// tell them apart.
	/// </summary>
	LIMIT_COUNT_MAX	= 3,
	PRAISE_COUNT_MAX    = 3,//赞次数
	FINISH_COUNT_MAX        = 2
    }
    
    public enum TaskState : byte
    {
	//任务状态
	TASK_STATUE_EXECUTION        = 0,// 执行中
	TASK_STATUS_WAIT_AWARD 	     = 1,// 等待领奖
	TASK_STATUS_END 	     = 2,// 结束
	TASK_STATUS_DELETE           =3 // 删除
    }

    public enum TaskType : byte
	{
	TASK_TYPE_MAIN = 0,//主线任务
	TASK_TYPE_SUB = 1// 支线任务
    }
 }
