using System.Collections.Generic;

/// <summary>
/// The daily tasks of the day in day (ticks of its date).
/// </summary>
public class TaskData : IData
{
    public const string TASK_LIST_CHANGE = "task-list-change";

    public long day;
    public List<TaskInfo> tasks = new List<TaskInfo>();

    /// <summary>
    /// A new day starts the day's tasks afresh.
    /// </summary>
    public void Refresh(Dictionary<int, TaskConfig> configs)
    {
        long today = System.DateTime.Now.Date.Ticks;
        if (day != today)
        {
            day = today;
            tasks.Clear();
            foreach (var config in configs.Values)
            {
                tasks.Add(new TaskInfo { ID = config.ID });
            }
            changeProperty(TASK_LIST_CHANGE);
        }
        tasks.ForEach(task => task.config = configs[task.ID]);
    }

    public bool HasCompletedTask()
    {
        return tasks.Exists(task => task.state == 1);
    }
}
