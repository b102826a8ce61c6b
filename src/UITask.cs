/*
 * Shows the task list on demand and after every task event, reusing row objects. ShowList sorts
 * TaskDataManager's list, fills one pooled UITaskItem per task, hides the surplus rows and toggles
 * the empty tip. Each UITaskItem keeps its TaskInfo so that its draw button can ask
 * TaskDataManager for that task's award.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Task screen (UIMainInterface's mission button): one row per task of TaskDataManager, main
/// line first and claimable first (TaskSort), with its progress; a finished task's draw button
/// claims its award. The list follows TASK_ADD, TASK_DEL, TASK_UPDATE and TASK_DRAW_AWARD.
/// </summary>
public class UITask : UIBase
{
    public UIGrid m_grid;
    public UITaskItem m_itemPrefab;
    public GameObject m_emptyTip;

    /// <summary>
    /// The row pool only grows; rows beyond the current task count are hidden rather than
    /// destroyed.
    /// </summary>
    private List<UITaskItem> m_itemList = new List<UITaskItem>();

    void Awake()
    {
        m_itemPrefab.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        RegistEvent(GameEvent.EventTask.TASK_ADD, OnHandleTaskChange);
        RegistEvent(GameEvent.EventTask.TASK_DEL, OnHandleTaskChange);
        RegistEvent(GameEvent.EventTask.TASK_UPDATE, OnHandleTaskChange);
        RegistEvent(GameEvent.EventTask.TASK_DRAW_AWARD, OnHandleTaskChange);
        InitButtonMessage(transform);
        RegistFunctionWithButtonID("UITask_CloseButton", OnClickReturn);
    }

    void OnDisable()
    {
        UnRegistEvent(GameEvent.EventTask.TASK_ADD, OnHandleTaskChange);
        UnRegistEvent(GameEvent.EventTask.TASK_DEL, OnHandleTaskChange);
        UnRegistEvent(GameEvent.EventTask.TASK_UPDATE, OnHandleTaskChange);
        UnRegistEvent(GameEvent.EventTask.TASK_DRAW_AWARD, OnHandleTaskChange);
    }

    public override void ShowUI(object pSender)
    {
        base.ShowUI(pSender);
        ShowList();
    }

    object OnHandleTaskChange(object pSender)
    {
        ShowList();
        return null;
    }

    void ShowList()
    {
        List<TaskInfo> vTaskList = TaskDataManager.Instance.taskList;
        // The sort works in place on TaskDataManager's own list, so other readers of taskList see
        // the new order too.
        vTaskList.Sort(new TaskSort());
        for (int i = 0; i < vTaskList.Count; i++)
        {
            // A row is created only when the pool is shorter than the list: with 5 tasks and 3
            // pooled rows, rows 3 and 4 are new.
            if (i >= m_itemList.Count)
            {
                UITaskItem vItem = (UITaskItem)Instantiate(m_itemPrefab);
                GameObjectTool.AttachToFatherWithRestore(vItem.gameObject, m_grid.gameObject);
                m_itemList.Add(vItem);
            }
            m_itemList[i].gameObject.SetActive(true);
            m_itemList[i].InitWithTask(vTaskList[i]);
        }
        // With 2 tasks and 5 pooled rows, rows 2 to 4 are hidden.
        for (int i = vTaskList.Count; i < m_itemList.Count; i++)
        {
            m_itemList[i].gameObject.SetActive(false);
        }
        m_emptyTip.SetActive(vTaskList.Count == 0);
        m_grid.Reposition();
    }

    object OnClickReturn(object pSender)
    {
        SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, this.name);
        return null;
    }
}

/// <summary>
/// One task row: type, name, intro, progress, and the draw button, which claims a finished task's
/// award (TaskDataManager.CanDrawTaskAward refuses the others with a tip).
/// </summary>
public class UITaskItem : Controller
{
    public UILabel m_typeLabel;
    public UILabel m_nameLabel;
    public UILabel m_introLabel;
    public UILabel m_progressLabel;
    public UISlider m_progressSlider;
    public GameObject m_drawButton;

    private TaskInfo m_task;

    public void InitWithTask(TaskInfo vTask)
    {
        m_task = vTask;
        // The row is renamed after its task id each time it is filled.
        name = "Task_" + vTask.id;
        m_typeLabel.text = vTask.typeName;
        m_nameLabel.text = vTask.config.Name;
        m_introLabel.text = vTask.config.Intro;
        // Only the first progress and target values are shown, e.g. a progress[0] of 3 and a
        // targetValue[0] of 10 give 3/10.
        m_progressLabel.text = vTask.progress[0] + "/" + vTask.config.targetValue[0];
        m_progressSlider.value = vTask.progressRate;
        // The handler is assigned rather than added, so a reused row replaces its old click
        // handler instead of stacking calls.
        UIEventListener.Get(m_drawButton).onClick = OnClickDraw;
    }

    void OnClickDraw(GameObject pSender)
    {
        if (!TaskDataManager.Instance.CanDrawTaskAward(m_task.id))
        {
            return;
        }
        // The request carries the task id, its main type narrowed to a byte, and its pos.
        TaskDataManager.Instance.ReqGetTaskAward(m_task.id, (byte)m_task.MainType, m_task.pos);
    }
}
