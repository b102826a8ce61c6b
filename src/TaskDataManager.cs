/*
 * Keeps the client's task state in step with server messages and answers queries about it. A full
 * list message rebuilds everything: deleted tasks are dropped, ended tasks go into a finished
 * dictionary, and the rest go into an active dictionary and an ordered list that share the same
 * TaskInfo objects. Change messages then either retire a task whose award was taken and add the
 * task sent with it, or update a task's state and progress. These steps raise TASK_DEL, TASK_ADD
 * or TASK_UPDATE. Handlers are registered in OnEnable and removed in OnDisable, so updates only
 * land while the component is enabled.
 */
using System.Collections.Generic;
using zenvodor.app.task;
using static zenvodor.protocol.ss2c;


public class TaskDataManager : DataUserBase
{

    private static TaskDataManager m_instance = null;
    public static TaskDataManager Instance { get { return m_instance; } }

    /// <summary>
    /// Each construction overwrites the static instance, so Instance returns the manager created
    /// most recently and is null before any is created.
    /// </summary>
    public TaskDataManager()
    {
        m_instance = this;
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SHOW_TASK_LIST_INFO, OnHandleTaskListInfo);
        RegistEvent(GameEvent.WebEvent.kMSGIDX_REP_TASK_CHANGE, OnHandleTaskChange);
        RegistEvent(GameEvent.EventTask.TASK_ADD, OnHandleTaskCheck);
        RegistEvent(GameEvent.EventTask.TASK_UPDATE, OnHandleTaskCheck);
    }


    void OnDisable()
    {
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_SHOW_TASK_LIST_INFO, OnHandleTaskListInfo);
        UnRegistEvent(GameEvent.WebEvent.kMSGIDX_REP_TASK_CHANGE, OnHandleTaskChange);
        UnRegistEvent(GameEvent.EventTask.TASK_ADD, OnHandleTaskCheck);
        UnRegistEvent(GameEvent.EventTask.TASK_UPDATE, OnHandleTaskCheck);
    }

    /// <summary>
    /// Active tasks keyed by id, holding the same objects as taskList. Only this dictionary is
    /// searched by GetTaskInfo and the query methods below.
    /// </summary>
    private Dictionary<uint, TaskInfo> m_taskInfoDic = new Dictionary<uint, TaskInfo>();
    /// <summary>
    /// Ids of tasks that have ended. RemoveTask checks it so that a second removal of the same id
    /// is only logged, and AddTask files ended tasks here without raising any event.
    /// </summary>
    private Dictionary<uint, TaskInfo> m_finishedDic = new Dictionary<uint, TaskInfo>();
    public static bool TaskTest = false;
    /// <summary>
    /// Same objects as the active dictionary, in message order after a full load.
    /// GetFinishedTaskAndGuide sorts it in place, which changes the order every other reader sees.
    /// </summary>
    public List<TaskInfo> taskList = new List<TaskInfo>();

    /// <summary>
    /// Set only by AddTask when a newly added task's config has first set. A full list load neither
    /// sets nor clears it.
    /// </summary>
    public uint first_task_id = 0;
    #region Task 通讯

    /// <summary>
    /// All three collections are cleared before the cast, so even a null message leaves the manager
    /// empty. The cast throws if the sender is of another type.
    /// </summary>
    private object OnHandleTaskListInfo(object pSender)
    {
        taskList.Clear();
        m_taskInfoDic.Clear();
        m_finishedDic.Clear();
        RepShowTaskList rep_msg = (RepShowTaskList)pSender;
        if (rep_msg == null)
        {
            return null;
        }

        // Loops over rep_msg.num entries rather than the list's length, so the list must hold at
        // least num items.
        for (int i = 0; i < rep_msg.num; i++)
        {
            uint id = rep_msg.list[i].id;

            if (rep_msg.list[i].state == TaskState.TASK_STATUS_DELETE)
            {
                continue;
            }

            TaskInfo taskInfo;

            // Ended tasks are only recorded as finished and never enter taskList. If the same id
            // appears twice, the first copy is kept.
            if (rep_msg.list[i].state == TaskState.TASK_STATUS_END)
            {
                if (!m_finishedDic.TryGetValue(id, out taskInfo))
                {
                    taskInfo = new TaskInfo();
                    taskInfo.setData(rep_msg.list[i]);
                    m_finishedDic.Add(id, taskInfo);
                }
                continue;
            }

            // An id already met in this message reuses its TaskInfo, and setData then overwrites
            // it with the later entry.
            if (!m_taskInfoDic.TryGetValue(rep_msg.list[i].id, out taskInfo))
            {
                taskInfo = new TaskInfo();
            }
            taskInfo.setData(rep_msg.list[i]);

            m_taskInfoDic[taskInfo.id] = taskInfo;
            taskList.Add(taskInfo);

        }

        SetIsInit(true);


        return null;
    }

    /// <summary>
    /// Reports the manager as ready even before any task list has arrived, whatever SetIsInit was
    /// given.
    /// </summary>
    public override bool GetIsInit()
    {
        return true;
    }

    private object OnHandleTaskChange(object pSender)
    {
        RepTaskChange rep_msg = (RepTaskChange)pSender;
        if (rep_msg == null)
        {
            return null;
        }
        // Looked up only among active tasks, so an ended or unknown id gives null here.
        TaskInfo taskInfo = GetTaskInfo(rep_msg.taskID);

        switch ((zenvodor.app.task.TaskUpdataEvent)rep_msg.updata_event)
        {
            // TASK_DRAW_AWARD is sent while the task is still active, so a listener that handles
            // it at once can still find it. RemoveTask then moves the task to the finished set,
            // and AddTask files rep_msg.info according to that record's own state.
            case zenvodor.app.task.TaskUpdataEvent.UPDATE_TASK_EVENT_AWARD://客户端领取完成
                {
                    SendEvent(GameEvent.EventTask.TASK_DRAW_AWARD, rep_msg.taskID);
                    
                    RemoveTask(rep_msg.taskID);
                    AddTask(rep_msg.info);
                }
                break;
            // A state change for a task that is not active is logged and dropped. Otherwise state
            // and progress are replaced, and the rate is recomputed before TASK_UPDATE goes out.
            case zenvodor.app.task.TaskUpdataEvent.UPDATA_TASK_EVENT_TASK_STATE://状态
                if (taskInfo == null)
                {
                    LogManager.LogError("OnHandleTaskChange->updata_event = " + rep_msg.updata_event + ", id = " + rep_msg.info.id + ",state = " + rep_msg.info.state);
                    return null;
                }
                taskInfo.UpdateState(rep_msg.info.state);
                taskInfo.UpdateProgress(rep_msg.info.progress_count);
                SendEvent(GameEvent.EventTask.TASK_UPDATE, taskInfo);
                break;
            // Any other event kind is only logged, and no collection changes.
            default:
                UnityEngine.Debug.LogError("[mira]服->OnHandleTaskChange->非法的的任务类型" + (uint)rep_msg.updata_event);
                break;
        }

        return null;
    }

    /// <summary>
    /// Runs on TASK_ADD and TASK_UPDATE. When a task is waiting for its award and its config has
    /// open_Bmw equal to 1, it sets GlobalConst.isFirstEnter to true. Nothing here ever sets it
    /// back to false.
    /// </summary>
    private object OnHandleTaskCheck(object pSender)
    {
        TaskInfo taskInfo = (TaskInfo)pSender;
        if (taskInfo != null)
        {
            if (taskInfo.isDrawState)
            {
                if (taskInfo.config.open_Bmw == 1)
                {
                    GlobalConst.isFirstEnter = true;
                }
            }
        }
        
        return null;
    }


    /// <summary>
    /// Id 0 is ignored, and an id already finished is only logged. An active task leaves taskList
    /// and the active dictionary, goes into the finished dictionary, and TASK_DEL is sent. An
    /// unknown id only logs an error.
    /// </summary>
    private void RemoveTask(uint id)
    {
        if (id == 0) return;

        TaskInfo taskInfo;
        if (m_finishedDic.TryGetValue(id, out taskInfo))
        {
            LogManager.Log("已经完成的任务 ID = " + id);
            return;
        }

        if (m_taskInfoDic.TryGetValue(id, out taskInfo))
        {
            taskList.Remove(taskInfo);
            m_taskInfoDic.Remove(id);
            m_finishedDic.Add(id, taskInfo);
            SendEvent(GameEvent.EventTask.TASK_DEL, taskInfo);
            return;
        }
        else
        {
            UnityEngine.Debug.LogError("删除错误,不存在的ID = " + id);
        }
    }

    /// <summary>
    /// An ended task is filed as finished without any event. A new active task goes into both
    /// active collections, may set first_task_id, and raises TASK_ADD. An active id that already
    /// exists is logged and left unchanged.
    /// </summary>
    private void AddTask(TaskInfo2c newInfo)
    {
        if (newInfo == null)
        {
            UnityEngine.Debug.LogError("AddTask 任务信息不能为空");
            return;
        }

        TaskInfo taskInfo;

        if (newInfo.state == TaskState.TASK_STATUS_END)
        {
            if (!m_finishedDic.TryGetValue(newInfo.id, out taskInfo))
            {
                taskInfo = new TaskInfo();
                taskInfo.setData(newInfo);
                m_finishedDic.Add(newInfo.id, taskInfo);
            }
            return;
        }

        if (!m_taskInfoDic.TryGetValue(newInfo.id, out taskInfo))
        {
            taskInfo = new TaskInfo();
            taskInfo.setData(newInfo);
            m_taskInfoDic.Add(newInfo.id, taskInfo);
            taskList.Add(taskInfo);
            if (taskInfo.config.first)
            {
                first_task_id = taskInfo.id;
            }
            SendEvent(GameEvent.EventTask.TASK_ADD, taskInfo);
            return;
        }

        UnityEngine.Debug.LogError("AddTask 已经存在的任务,不能重复添加 id = " + newInfo.id);

    }

    #endregion

    #region task to net

    /// <summary>
    /// Sends the request straight to TaskNetManager and does not call CanDrawTaskAward first.
    /// </summary>
    public void ReqGetTaskAward(uint id, byte type, uint pos, bool showWarn = true)
    {
        TaskNetManager.Instance.ReqGetTaskAward(id, type, pos);
    }

    /// <summary>
    /// 接收任务检查
    /// </summary>
    /// <param name="id"></param>
    /// <param name="showWarn"></param>
    /// <returns></returns>
    public bool CanAcceptTask(uint id, bool showWarn = true)
    {
        // Like CanPutInTask and CanQuitTask, this only checks that the id belongs to an active
        // task.
        if (CheckTask(id, showWarn) == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 放弃任务检查
    /// </summary>
    /// <param name="id"></param>
    /// <param name="showWarn"></param>
    /// <returns></returns>
    public bool CanPutInTask(uint id, bool showWarn = true)
    {
        if (CheckTask(id, showWarn) == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 提前完成检查
    /// </summary>
    /// <param name="id"></param>
    /// <param name="showWarn"></param>
    /// <returns></returns>
    public bool CanQuitTask(uint id, bool showWarn = true)
    {
        if (CheckTask(id, showWarn) == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 检查任务是否能操作
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public TaskInfo CheckTask(uint id, bool showWarn = true)
    {
        // Returns the active task or null, and logs an error on null whatever showWarn says.
        TaskInfo taskInfo = GetTaskInfo(id);
        string msgWarn = string.Empty;

        if (taskInfo == null)
        {
            LogManager.LogError("无法获取任务数据,id = " + id);
            return null;
        }

        return taskInfo;
    }


    /// <summary>
    /// 领取任务奖励检查
    /// </summary>
    /// <param name="id"></param>
    /// <param name="showWarn"></param>
    /// <returns></returns>
    public bool CanDrawTaskAward(uint id, bool showWarn = true)
    {
        TaskInfo taskInfo = CheckTask(id, showWarn);
        if (taskInfo == null)
        {
            return false;
        }
        string msgWarn = string.Empty;

        // The task must be waiting for its award. Only then is true returned; otherwise the
        // localized tip is shown when showWarn is set.
        if (!taskInfo.isDrawState)
        {
            if (showWarn)
            {
                msgWarn = Localization.Get("TASK_1",true);
                TipManager.Instance.ShowTip(msgWarn);
            }
            return false;
        }

        return true;
    }

    #endregion

    /// <summary>
    /// 根据ID获取任务信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public TaskInfo GetTaskInfo(uint id)
    {
        TaskInfo taskInfo;
        if (m_taskInfoDic.TryGetValue(id, out taskInfo))
        {
            return taskInfo;
        }
        return null;
    }

    /// <summary>
    /// 是否有己完成的任务
    /// </summary>
    /// <returns></returns>
    public bool HasFinishTask()
    {
        // True as soon as any active task is waiting for its award.
        foreach (TaskInfo taskInfo in m_taskInfoDic.Values)
        {
            if (taskInfo.isDrawState)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否需要显示特效
    /// </summary>
    /// <returns></returns>
    public bool NeedPlayEffect()
    {
        foreach (TaskInfo taskInfo in m_taskInfoDic.Values)
        {
            // Also true for a task whose config asks for the effect, even if it is not yet
            // complete.
            if (taskInfo.isDrawState || taskInfo.config.needShowEffect)
            {
                return true;
            }
        }
        return false;
    }

    #region 主线逻辑

    /// <summary>
    /// 判断主线是否有完成
    /// </summary>
    /// <param name="isMain"></param>
    /// <returns></returns>
    public bool MainFinishTask(bool isMain = true)
    {
        // With isMain false, any task waiting for an award counts. With isMain true, only one
        // whose MainType is the main type counts.
        foreach (TaskInfo taskInfo in m_taskInfoDic.Values)
        {
            if (taskInfo.isDrawState)
            {
                if (!isMain)
                {
                    return true;               //自动戳通关界面使用
                }

                if (taskInfo.MainType == (uint)TaskType.TASK_TYPE_MAIN)
                {
                    return true;               // 默认判断主线是否有已完成
                }
                    
            }
        }
        return false;
    }

    /// <summary>
    /// 获取主线任务
    /// </summary>
    /// <returns></returns>
    public TaskInfo GetMainTask()
    {
        // Returns whichever main-type task the dictionary yields first, or null when no main task
        // is active.
        foreach (TaskInfo taskInfo in m_taskInfoDic.Values)
        {
            if (taskInfo.MainType == (uint)TaskType.TASK_TYPE_MAIN)
            {
                return taskInfo;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取任务引导
    /// </summary>
    /// <returns></returns>
    public TaskInfo GetFinishedTaskAndGuide()
    {
        // Sorts taskList in place with TaskSort, then returns the first task that is waiting for
        // its award and has a nonzero EndGuide.
        taskList.Sort(new TaskSort());
        for (int i = 0; i < taskList.Count; i++)
        {
            if (taskList[i].isDrawState && taskList[i].config.EndGuide != 0)
            {
                return taskList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 判断ID是否为当前主线
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool IsCurrentMainTask(uint id)
    {
        TaskInfo taskInfo = GetMainTask();
        if (taskInfo != null)
        {
            return id == taskInfo.id;
        }
        return false;
    }

    /// <summary>
    /// 判断ID是否已通过
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool IsPassMainTask(uint id)
    {
        // Counts as passed when no main task is active or the current main id is greater. For
        // example, with current main task 105, id 103 gives true, while 105 or 110 gives false.
        TaskInfo taskInfo = GetMainTask();
        if (taskInfo == null || taskInfo.id > id)
        {

            return true;
        }
        return false;
    }


    #endregion
}
