using System.Collections.Generic;

/// <summary>
/// The daily tasks of the day in day (ticks of its date).
/// </summary>
public class TaskData : IData
{
    public const string TASK_LIST_CHANGE = "task-list-change";

    public long day;
    public List<TaskInfo> tasks = new List<TaskInfo>();

    public bool HasCompletedTask()
    {
        return tasks.Exists(task => task.state == 1);
    }
}
