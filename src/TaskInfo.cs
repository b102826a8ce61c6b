/*
 * Client view of one task: the id, state, progress counters and position sent by the server, plus
 * the config row found from the id. setData fills all of these from a server record and recomputes
 * the completion rate. UpdateProgress and UpdateState change parts of it later. TaskSort orders
 * tasks by main type, then puts tasks waiting for an award first, then orders by id.
 */
using System.Collections.Generic;
using zenvodor.app.task;
using static zenvodor.protocol.ss2c;
using UnityEngine;

public class TaskInfo
{
    public TaskInfo() { }

    private uint m_id;
    public uint id
    {
        get
        {
            return m_id;
        }
        // Setting id also reloads config, so config always matches the id. A missing row leaves
        // config null and logs an error.
        set
        {
            m_id = value;
            config = DataConfigTask.Singleton().GetConfigInfo(id);
            if (config == null)
            {
                UnityEngine.Debug.LogError("找不到配置信息 id = " + id);
            }
        }
    }

    public TaskState state = TaskState.TASK_STATUE_EXECUTION;

    public uint pos;

    public TaskConfigInfo config;

    private float m_progressRate = 0;
    /// <summary>
    /// setData and UpdateProgress store the given array itself, replacing this two-slot default.
    /// </summary>
    public uint[] progress = new uint[2];

    public void setData(TaskInfo2c info)
    {
        if (info == null)
        {
            return;
        }

        id = info.id;
        state = info.state;
        progress = info.progress_count;
        pos = info.pos;
        SetFinishRate();
    }

    public void UpdateProgress(uint[] progress)
    {
        this.progress = progress;
        SetFinishRate();
    }

    /// <summary>
    /// The rate is the mean of progress divided by target over the config's targets, and extra
    /// progress entries are skipped. For example, targets [10,4] with progress [5,4] give (0.5+1)/2
    /// = 0.75. With no config, the rate is 0.
    /// </summary>
    private void SetFinishRate()
    {
        if (config == null)
        {
            m_progressRate = 0;
            return;
        }
        int count = config.targetValue.Length;
        float rate = 0;
        for (int i = 0; i < progress.Length; i++)
        {
            if (i < count)
            {
                if (progress[i] > config.targetValue[i])
                {
                    LogManager.LogError("id => " + id + "\tname => " + config.Name + "\nserver -> 第" + (i + 1) + "个目标值 =>" + progress[i] + " 超过client的目标值 =>" + config.targetValue[i]);
                }
                rate += (float)progress[i] / (float)config.targetValue[i];
            }
        }

        m_progressRate = rate / count;
    }

    public float progressRate
    {
        get
        {
            // Capped at 1, because server progress can exceed the client target.
            return Mathf.Min(1, m_progressRate);
        }
    }

    public void UpdateState(TaskState state)
    {
        this.state = state;
    }

    public uint MainType
    {
        get
        {
            return config == null ? 0 : config.MainType;
        }
    }

    /// <summary>
    /// 任务已完成 但奖励未被领取
    /// </summary>
    public bool isDrawState
    {
        get
        {
            return state == TaskState.TASK_STATUS_WAIT_AWARD;
        }
    }

    /// <summary>
    /// 任务已接收 未完成
    /// </summary>
    public bool isDoing
    {
        get
        {
            return state == TaskState.TASK_STATUE_EXECUTION;
        }
    }

    public string typeName
    {
        get
        {
            // Returns the main or sub label, and the generic text for any other type.
            switch (config.MainType)
            {
                case (uint)TaskType.TASK_TYPE_MAIN:
                    return Localization.Get("TASK_2",true);
                case (uint)TaskType.TASK_TYPE_SUB:
                    return Localization.Get("TASK_3",true);
            }
            return Localization.Get("TXT_10",true);
        }
    }
}



public class TaskSort : IComparer<TaskInfo>
{
    public int Compare(TaskInfo x, TaskInfo y)
    {
        if (x.MainType == y.MainType)
        {
            if (x.isDrawState && !y.isDrawState)//按顺序完成任务
            {
                return -1;
            }
            if (!x.isDrawState && y.isDrawState)//按顺序完成任务
            {
                return 1;
            }
            // The id difference wraps in uint and is then cast to int. For example, ids 3 and 7
            // give -4, so the lower id sorts first.
            return (int)(x.id - y.id);
        }
        return (int)(x.MainType - y.MainType);
    }
}
