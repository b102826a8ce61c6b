/*
 * Builds outgoing task request messages and passes them to the event system under web request
 * event ids, keeping no task state of its own. The constructor stores the latest instance as the
 * static Instance, and TaskDataManager.ReqGetTaskAward forwards award claims through it.
 */
using zenvodor.app.car;
using static zenvodor.protocol.c2ss;
using static zenvodor.protocol.ss2c;


public class TaskNetManager : DataUserBase
{
    private static TaskNetManager m_instance = null;
    public static TaskNetManager Instance { get { return m_instance; } }

    public TaskNetManager()
    {
        m_instance = this;
    }

    #region 请求相关
    /// <summary>
    /// 领取任务奖励
    /// </summary>
    /// <param name="id"></param>
    public void ReqGetTaskAward(uint id, byte type, uint pos)
    {
        ReqGetTaskAward p = new ReqGetTaskAward();
        p.id = id;
        p.task_type = type;
        // pos is cut to a byte, so values above 255 wrap.
        p.pos = (byte)pos;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_GET_TASK_AWARD, p);
    }

    //测试
    public void ReqTaskTest(uint id, byte type, uint progress)
    {
        // Test request that sends a task id, type and progress count under its own test event id.
        ReqTaskTest p = new ReqTaskTest();
        p.task_id = id;
        p.task_type = type;
        p.progress_count = progress;
        SendEvent(GameEvent.WebEvent.kMSGIDX_REQ_TASK_TEST, p);
    }
    #endregion
}
